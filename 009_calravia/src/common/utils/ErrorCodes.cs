/*
 * Numeric error codes passed as int alongside typeof(ErrorCodes) to BTException; 0 is the normal
 * application exit, the 10000 block covers file, updater and launcher failures, and 1112-1115
 * cover integrity checks.
 */
namespace calravia.common.utils
{
    public enum ErrorCodes
    {
        undefined = -1,

        // generic error
        noErrorExitCodeForApplication = 0,

        // other
        noError = 10000,
        cantDeleteDir = 10001,
        unableToExtractFile = 10002,
        unableToZipFile = 10003,
        destinationDirNotFound = 10004,
        unableToWriteToStream = 10005,
        unableToCreateFile = 10006,
        fileNotFound = 10007,
        unableToCopyFolder = 10008,
        cantCreateDir = 10009,
        componentNotFound = 10010,

        /// <summary>
        /// BTUpdater throws 10011 for configuration read failures, 10012 when wrapping unexpected
        /// exceptions, 10013-10017 for server layout checks and 10019-10020 when a child process
        /// fails.
        /// </summary>
        readConfigSettingsError = 10011,
        BTUpdaterCodeError = 10012,
        BTUpdaterExpectedOneFile = 10013,
        BTUpdaterServerRootDirNotExists = 10014,
        BTUpdaterApplicationDirNotExists = 10015,
        BTUpdaterXMLParameterDirNotExists = 10016,
        BTUpdaterResourcesDirNotExists = 10017,
        RunConsoleInternalCodeError = 10018,
        RunConsoleAppNativeProblem = 10019,
        RunConsoleAppProblem = 10020,
        ProtocolMgrFirmwareUpdateError = 10021,

        // launcher context
        LoggerError = 10022,
        ConfirmNotRootDirClientLauncher = 10023,
        NofileConfigurationLauncher = 10024,
        NoFileConfigXMLResource = 10025,
        XMLResourceError = 10026,

        // integrity check
        internalErrorDuringExtrafileAnalysis = 1112,
        extraStructNotValid_NoDir = 1113,
        extraStructNotValid_NoDescriptor = 1114,
        extraStructNotValid_DescriptorNotValid = 1115
    }
}
