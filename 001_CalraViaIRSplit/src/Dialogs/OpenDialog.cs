using CalraVia.IRSplit.Common.Types;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks whether to open the database view or a project file.
    /// </summary>
    internal class OpenDialog : ChoiceDialog
    {
        internal OpenDialog()
            : base("Open", "What do you want to open?", "The database", "A project file", false)
        {
        }

        /// <summary>
        /// Database or Project, as chosen by the user.
        /// </summary>
        internal eContextMode Result
        {
            get { return _FirstChosen ? eContextMode.Database : eContextMode.Project; }
        }
    }
}
