/*
 * Export outcomes; CancelledByUser, value 0, is the default.
 */
namespace CalraVia.IRSplit.Core
{
    public enum eExportModelResult
    {
        CancelledByUser,
        Ok
    }
}
