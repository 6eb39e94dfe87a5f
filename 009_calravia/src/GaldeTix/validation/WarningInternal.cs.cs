namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Storage class for a Warning internal.
	/// </summary>
	public class WarningInternal : Warning {

		/// <summary>
		/// Constructor.
		/// </summary>
		public WarningInternal(string sourceKey, string msg) : base(sourceKey, msg) {}

	}
}
