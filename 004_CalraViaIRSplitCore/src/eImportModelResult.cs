/*
 * Import outcomes; Ok, value 0, is the default.
 */
namespace CalraVia.IRSplit.Core
{
    public enum eImportModelResult
    {
        Ok,
        ModelAlreadyExists,
        Error
    }
}
