namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// Product line code, the low nibble of the device's serial-number byte (brand code in the high
    /// nibble).
    /// </summary>
    public enum eLineCode : byte
    {
        Unsupported = 0x0F
    }
}
