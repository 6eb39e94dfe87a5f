namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// Carrier frequencies of the IR waves, in Hz (the compiler stores them divided by 10).
    /// </summary>
    public enum eCarrierFrequency
    {
        CF_38KHz = 38000
    }
}
