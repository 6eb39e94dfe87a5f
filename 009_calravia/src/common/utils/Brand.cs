namespace calravia.common.utils
{
    /// <summary>
    /// Abilitazione del tipo di Brand selezionato - QA_2015_002
    /// 
    /// </summary>
    public enum BrandCode
    {
        /// <summary>
        /// Undefined is -1, so that the default value 0 means BT rather than no brand.
        /// </summary>
        Undefined = -1,
        BT = 0,
        LG = 1,
        TG = 2
    }
    /// <summary>
    /// i valori sono uguali a Brandcode
    /// </summary>
    public enum Brand
    {
        /// <summary>
        /// Each value matches the BrandCode with the same number, so casting between the two enums
        /// keeps the brand.
        /// </summary>
        Undefined = -1,
        CalraVia = 0,
        Calberix = 1,
        Dorvitec = 2
    }
}
