/*
 * Exit values for command-line argument failures, starting at 12000: loading and parsing errors
 * run from 12000 to 12011, and internal errors begin at 12100.
 */
namespace calravia.common.utils.commandline
{
    /// <summary>
    /// ErrorExitValue from 12000
    /// </summary>
    public enum ArgumentErrorCodes
    {
        DefaultArgValuesNotFound = 12000,
        DefaultArgValuesLoadError = 12001,
        ExpectedStringArgument = 12002,
        ExpectedStringsArgument = 12003,
        ExpectedIntegerArgument = 12004,
        ExpectedBooleanArgument = 12005,

        ExpectedArgumentSet = 12006,
        ExpectedArgumentWithPrefix = 12007,
        UnexpectedArgument = 12008,
        ExpectedMandatoryValueForArgument = 12009,
        ExpectedDefaultArgKey = 12010,
        WrongUsage = 12011,

        InternalError = 12100,
        InternalSemanticError = 12101,
    }
}
