namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Info item status.
	/// </summary>
	public class Info : ItemStatus {
		/// <summary>
		/// Constructor.
		/// </summary>
		public Info(string sourceKey, string msg) : base(sourceKey, msg) {}
	}
}
