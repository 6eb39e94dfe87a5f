namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Storage class for an Error Internal.
	/// </summary>
	public class ErrorInternal : Error {

		/// <summary>
		/// Constructor.
		/// </summary>
		public ErrorInternal(string sourceKey, string msg) : base(sourceKey, msg) {}

	}
}
