/*
 * Policy identifiers; Database is what DatabasePolicy.Id returns.
 */
namespace CalraVia.IRSplit.Core.Security
{
    public enum ePolicyId
    {
        Database
    }
}
