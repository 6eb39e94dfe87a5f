/*
 * Immutable record of one argument test: a command-line string, its description and the exit value
 * expected; the constructor takes the description before the arguments.
 */
namespace calravia.common.utils.commandline.testcase
{
    /// <summary>
    /// Test case for arguments
    /// </summary>
    public class ArgTestCase
    {

        public int ExitValueExpected { get; private set; }
        public string Arguments { get; private set; }
        public string Description { get; private set; }

        public ArgTestCase(int exitValExpected, string descr, string cmdArgs)
        {
            ExitValueExpected = exitValExpected;
            Arguments = cmdArgs;
            Description = descr;
        }
    }
}
