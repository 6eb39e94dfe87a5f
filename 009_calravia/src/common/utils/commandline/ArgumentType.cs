/*
 * Value kinds an argument can carry; STRING is 0 and the rest follow.
 */
namespace calravia.common.utils.commandline
{
    public enum ArgumentType
    {
        STRING = 0,
        INTEGER,
        BOOLEAN,
        STRING_ARRAY
    }
}
