namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks which kind of project to create: an advanced project on a database model, or a base project.
    /// </summary>
    internal class NewProjectDialog : ChoiceDialog
    {
        internal enum eProjectKind
        {
            Advanced = 0,
            Base = 1
        }

        internal NewProjectDialog()
            : base("New project", "Which kind of project do you want to create?", "Advanced project (from the database)", "Base project", true)
        {
        }

        /// <summary>
        /// Advanced or Base, as chosen by the user.
        /// </summary>
        internal eProjectKind Result
        {
            get { return _FirstChosen ? eProjectKind.Advanced : eProjectKind.Base; }
        }
    }
}
