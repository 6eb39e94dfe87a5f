namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// Object model that the device reports in its object-model reply and that the program expects.
    /// </summary>
    public enum eObjectModel : ushort
    {
        IRCUBE = 0x1C01
    }
}
