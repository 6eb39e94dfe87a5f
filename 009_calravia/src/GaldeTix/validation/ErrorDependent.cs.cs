namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Storage class for an Error Dependent.
	/// </summary>
	public class ErrorDependent : Error {

		/// <summary>
		/// Constructor.
		/// </summary>
		public ErrorDependent(string sourceKey, string msg) : base(sourceKey, msg) {}

	}
}
