namespace calravia.GaldeTix.validation {
	/// <summary>
	/// Storage class for a Warning dependent.
	/// </summary>
	public class WarningDependent : Warning {

		/// <summary>
		/// Constructor.
		/// </summary>
		public WarningDependent(string sourceKey, string msg) : base(sourceKey, msg) {}

	}
}
