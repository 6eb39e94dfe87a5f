namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Storage class for a Warning.
	/// </summary>
	public class Warning : ItemStatus {

		/// <summary>
		/// Constructor.
		/// </summary>
		public Warning(string sourceKey, string msg) : base(sourceKey, msg) {}

	}
}
