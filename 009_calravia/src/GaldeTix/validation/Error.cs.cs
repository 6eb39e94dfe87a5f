namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Storage class for an Error.
	/// </summary>
	public class Error : ItemStatus {

		/// <summary>
		/// Constructor.
		/// </summary>
		public Error(string sourceKey, string msg) : base(sourceKey, msg) {}

	}
}
