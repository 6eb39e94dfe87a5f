/*
 * Validation error severities; Warning, value 0, is the default.
 */
namespace CalraVia.IRSplit.Core.Validators
{
    public enum eErrorLevel
    {
        Warning,
        Critical
    }
}
