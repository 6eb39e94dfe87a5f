/*
 * Declares the command-line argument table for the executable aliased "Updater": one boolean
 * switch that takes no value, and four arguments that each require exactly one value.
 */
namespace calravia.common.utils.commandline
{
    public class ArgsUpdater
    {
        public const string theExeMainAlias = "Updater";

        /// <summary>
        /// Each ARGPOS value equals the position of the matching entry in theArgs (/PARAM at 0
        /// through /LOGDIR at 4), so inserting or reordering entries means changing these constants
        /// too.
        /// </summary>
        public const int ARGPOS_USAGE = 0;
        public const int ARGPOS_CLIROOTDIR = 1;
        public const int ARGPOS_CLICONFIGXML = 2;
        public const int ARGPOS_CONSOLLEVEL = 3;
        public const int ARGPOS_LOGDIR = 4;

        #region DEFINITION OF ALL PARAMETER BEGIN

        /// <summary>
        /// The third constructor argument is false only for /PARAM, the one entry expecting no
        /// value.
        /// </summary>
        public static Argument[] theArgs = new Argument[]{
            new Argument(
                    ArgumentType.BOOLEAN, "/PARAM",
                    false, ArgumentValueExpected.NONE, "Show usage command line options"
                    ),
            // argument ClientRootDirectory; i.e. value expected c:\temp\path
            new Argument(
                    ArgumentType.STRING,  "/CLIROOTDIR",
                    true, ArgumentValueExpected.ONE_MANDATORY, "Client root directory"
                    ),
            new Argument(
                    ArgumentType.STRING,  "/CLICONFIGXML",
                    true, ArgumentValueExpected.ONE_MANDATORY, "XML configuration filename expected into the client root directory."
                    ),
            new Argument(
                    ArgumentType.INTEGER, "/CONSOLLEVEL",
                    true, ArgumentValueExpected.ONE_MANDATORY, "Set console level to value at startup "
            ),
            new Argument(
                    ArgumentType.STRING,  "/LOGDIR",
                    true, ArgumentValueExpected.ONE_MANDATORY, "Client log directory"
                    )
        };

        #endregion DEFINITION OF ALL PARAMETER END
    }
}
