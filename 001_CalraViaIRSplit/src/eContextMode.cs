namespace CalraVia.IRSplit.Common.Types
{
    /// <summary>
    /// What the main window shows. Undefined is the value before the first edit.
    /// </summary>
    internal enum eContextMode
    {
        Undefined = 0,
        Database,
        Project
    }
}
