namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Base storage class for a status item: the key of the item it refers to and its message.
	/// </summary>
	public class ItemStatus {

		public string SourceKey { get; private set; }

		public string Msg { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public ItemStatus(string sourceKey, string msg) {
			SourceKey = sourceKey;
			Msg = msg;
		}
	}
}
