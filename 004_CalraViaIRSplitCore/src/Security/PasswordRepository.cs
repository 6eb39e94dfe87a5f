namespace CalraVia.IRSplit.Core.Security
{
    /// <summary>
    /// Provides the standard passwords used in IR Split.
    /// </summary>
    public static class PasswordRepository
    {
        #region Public Properties

        /// <summary>
        /// Gets the password for a firmware update.
        /// </summary>
        public static string FwUpdateFile
        {
            get { return "<FW_UPDATE_PASSWORD>"; }
        }

        /// <summary>
        /// Gets the password for an exported model.
        /// </summary>
        public static string ExportedModelPassword
        {
            get { return "<EXPORTED_MODEL_PASSWORD>"; }
        }

        /// <summary>
        /// Gets the password for a project.
        /// </summary>
        public static string ProjectPassword
        {
            get { return "<PROJECT_PASSWORD>"; }
        }

        /// <summary>
        /// Gets the password for the database.
        /// </summary>
        public static string DatabasePassword
        {
            get { return "<DATABASE_PASSWORD>"; }
        }
        
        #endregion // Public Properties
    }
}
