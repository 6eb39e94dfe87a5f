/*
 * How many values an argument takes, from NONE (0) to ONE_OR_MORE (3).
 */
namespace calravia.common.utils.commandline
{
    public enum ArgumentValueExpected
    {
        NONE = 0,
        ONE_MANDATORY,
        ONE_OPTIONAL,
        ONE_OR_MORE
    }
}
