namespace CalraVia.IRSplit
{
    /// <summary>
    /// Kind of the current project, as derived by the context from its type and scenarios.
    /// </summary>
    internal enum eProjectMode
    {
        Undefined = 0,
        Advanced,
        BaseAcquisition,
        BaseFromDatabase
    }
}
