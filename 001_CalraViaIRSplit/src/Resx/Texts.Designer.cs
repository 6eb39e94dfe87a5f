namespace CalraVia.IRSplit.Resx {
    using System;
    
    
    /// <summary>
    ///  Resource design-tool class. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///  Returns the cached ResourceManager instance used by this class. 
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalraVia.IRSplit.Resx.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  Overrides the current thread's CurrentUICulture property for all
        ///  resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to At least one fan mode must be enabled.
        /// </summary>
        internal static string msgAtLeastOneFanModeMustBeEnabled {
            get {
                return ResourceManager.GetString("msgAtLeastOneFanModeMustBeEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to At least one mode capability must be enabled.
        /// </summary>
        internal static string msgAtLeastOneModeCapabilityMustBeEnabled {
            get {
                return ResourceManager.GetString("msgAtLeastOneModeCapabilityMustBeEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Brand name already exists. Please choose another brand name.
        /// </summary>
        internal static string msgBrandNameAlreadyExists {
            get {
                return ResourceManager.GetString("msgBrandNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Brand name is mandatory.
        /// </summary>
        internal static string msgBrandNameIsMandatory {
            get {
                return ResourceManager.GetString("msgBrandNameIsMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cannot open Com Port. Please make a proper setting for Com Port.
        /// </summary>
        internal static string msgCannotOpenComPort {
            get {
                return ResourceManager.GetString("msgCannotOpenComPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project cannot be compiled due to the following compilation errors.
        /// </summary>
        internal static string msgCompilingFailed {
            get {
                return ResourceManager.GetString("msgCompilingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to You are going to remove a Brand. This operation may affect one or more Scenarios.
        ///
        ///Select: &apos;OK&apos; to continue, &apos;Cancel&apos; to abort..
        /// </summary>
        internal static string msgConfirmBrandRemoval {
            get {
                return ResourceManager.GetString("msgConfirmBrandRemoval", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to You are going to replace the firmware of the device with an earlier version. Some parameters of the Scenario could be lost.
        ///
        ///Select: &apos;OK&apos; to continue, &apos;Cancel&apos; to abort..
        /// </summary>
        internal static string msgConfirmFirmwareDowngrade {
            get {
                return ResourceManager.GetString("msgConfirmFirmwareDowngrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to You are going to remove a Model. This operation may affect one or more Scenarios..
        ///
        ///Select: &apos;OK&apos; to continue, &apos;Cancel&apos; to abort..
        /// </summary>
        internal static string msgConfirmModelRemoval {
            get {
                return ResourceManager.GetString("msgConfirmModelRemoval", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to You are going to remove a Command Set. This operation may affect one or more Scenarios..
        ///
        ///Select: &apos;OK&apos; to continue, &apos;Cancel&apos; to abort..
        /// </summary>
        internal static string msgConfirmMultiWaveRemoval {
            get {
                return ResourceManager.GetString("msgConfirmMultiWaveRemoval", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to The current project is not saved. Do you want to save it now?.
        /// </summary>
        internal static string msgConfirmSaveProject {
            get {
                return ResourceManager.GetString("msgConfirmSaveProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to You are going to remove a Wave. This operation may affect one or more Scenarios..
        ///
        ///Select: &apos;OK&apos; to continue, &apos;Cancel&apos; to abort..
        /// </summary>
        internal static string msgConfirmSingleWaveRemoval {
            get {
                return ResourceManager.GetString("msgConfirmSingleWaveRemoval", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to IRSplit device found on serial port number .
        /// </summary>
        internal static string msgDeviceFound {
            get {
                return ResourceManager.GetString("msgDeviceFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Device Info Request cannot be started due to the following reason..
        /// </summary>
        internal static string msgDeviceInfoRequestCannotStart {
            get {
                return ResourceManager.GetString("msgDeviceInfoRequestCannotStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Device Info Request has been completed successfully. Data have been saved on the project..
        /// </summary>
        internal static string msgDeviceInfoRequestCompleted {
            get {
                return ResourceManager.GetString("msgDeviceInfoRequestCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to An error occurred during the Device Info Request. Error code:.
        /// </summary>
        internal static string msgDeviceInfoRequestFailed {
            get {
                return ResourceManager.GetString("msgDeviceInfoRequestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to IRSplit device not found on serial port:.
        /// </summary>
        internal static string msgDeviceNotFound {
            get {
                return ResourceManager.GetString("msgDeviceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to This Wave has NOT been captured due to an error during the operation. You can capture it again..
        /// </summary>
        internal static string msgErrorOccurredDuringWaveCapturing {
            get {
                return ResourceManager.GetString("msgErrorOccurredDuringWaveCapturing", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project is ready to be downloaded..
        /// </summary>
        internal static string msgEverythingIsOK {
            get {
                return ResourceManager.GetString("msgEverythingIsOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to FW Database download cannot be started due to the following reason..
        /// </summary>
        internal static string msgFwDatabaseDownloadCannotStart {
            get {
                return ResourceManager.GetString("msgFwDatabaseDownloadCannotStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to An error occurred during the FW Database download. Error code:.
        /// </summary>
        internal static string msgFwDatabaseDownloadFailed {
            get {
                return ResourceManager.GetString("msgFwDatabaseDownloadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to FW Database has been downloaded successfully..
        /// </summary>
        internal static string msgFwDatabaseDownloadOk {
            get {
                return ResourceManager.GetString("msgFwDatabaseDownloadOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to FW Update download cannot be started due to the following reason..
        /// </summary>
        internal static string msgFwUpdateDownloadCannotStart {
            get {
                return ResourceManager.GetString("msgFwUpdateDownloadCannotStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to An error occurred during the FW Update download. Error code:.
        /// </summary>
        internal static string msgFwUpdateDownloadFailed {
            get {
                return ResourceManager.GetString("msgFwUpdateDownloadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to FW Update has been downloaded successfully..
        /// </summary>
        internal static string msgFwUpdateDownloadOk {
            get {
                return ResourceManager.GetString("msgFwUpdateDownloadOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to High Default Temperature value must be greater than Low Default Temperature value.
        /// </summary>
        internal static string msgHighTempMustBeGreaterThanLowTemp {
            get {
                return ResourceManager.GetString("msgHighTempMustBeGreaterThanLowTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to The selected firmware update is invalid.
        /// </summary>
        internal static string msgInvalidFirmwareUpdateFile {
            get {
                return ResourceManager.GetString("msgInvalidFirmwareUpdateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Low Default Temperature value must be lower than High Default Temperature value.
        /// </summary>
        internal static string msgLowTempMustBeLowerThanHighTemp {
            get {
                return ResourceManager.GetString("msgLowTempMustBeLowerThanHighTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Memory overflow. Please remove unused waves..
        /// </summary>
        internal static string msgMemoryOverflow {
            get {
                return ResourceManager.GetString("msgMemoryOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Model already exists. Please choose another model name.
        /// </summary>
        internal static string msgModelAlreadyExists {
            get {
                return ResourceManager.GetString("msgModelAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Database has been successfully exported..
        /// </summary>
        internal static string msgModelExportedSuccessfully {
            get {
                return ResourceManager.GetString("msgModelExportedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Database has been successfully imported..
        /// </summary>
        internal static string msgModelImportedSuccessfully {
            get {
                return ResourceManager.GetString("msgModelImportedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Database cannot be imported due to the following error..
        /// </summary>
        internal static string msgModelImportingFailed {
            get {
                return ResourceManager.GetString("msgModelImportingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Model name already exists. Please choose another model name.
        /// </summary>
        internal static string msgModelNameAlreadyExists {
            get {
                return ResourceManager.GetString("msgModelNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Model name is mandatory..
        /// </summary>
        internal static string msgModelNameIsMandatory {
            get {
                return ResourceManager.GetString("msgModelNameIsMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to The following waves have NOT been captured due to an error:.
        /// </summary>
        internal static string msgMultiCaptureReport {
            get {
                return ResourceManager.GetString("msgMultiCaptureReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to This Set has more than one wave associated to it. 
        ///
        ///Do NOT proceed further if this is a &apos;Single Command Remote Control&apos; Test..
        /// </summary>
        internal static string msgMultiCaptureWarning {
            get {
                return ResourceManager.GetString("msgMultiCaptureWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to NO wave has been chosen for capture..
        /// </summary>
        internal static string msgNoCommandSelected {
            get {
                return ResourceManager.GetString("msgNoCommandSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to No models found into the database..
        /// </summary>
        internal static string msgNoModelFoundIntoDatabase {
            get {
                return ResourceManager.GetString("msgNoModelFoundIntoDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Capturing operation has been completed. 
        ///
        ///No more waves to capture..
        /// </summary>
        internal static string msgNoMoreWavesToCapture {
            get {
                return ResourceManager.GetString("msgNoMoreWavesToCapture", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Only one instance of IRSplit can be launched.
        /// </summary>
        internal static string msgOnlyOneInstanceCanBeLaunched {
            get {
                return ResourceManager.GetString("msgOnlyOneInstanceCanBeLaunched", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please wait while an IRSplit device is searched for...
        /// </summary>
        internal static string msgPleaseWaitWhileQueryingDevice {
            get {
                return ResourceManager.GetString("msgPleaseWaitWhileQueryingDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please wait while serial ports are searched for....
        /// </summary>
        internal static string msgPleaseWaitWhileSearchingPort {
            get {
                return ResourceManager.GetString("msgPleaseWaitWhileSearchingPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project cannot be compiled..
        /// </summary>
        internal static string msgProjectCannotBeCompiled {
            get {
                return ResourceManager.GetString("msgProjectCannotBeCompiled", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project cannot be downloaded..
        /// </summary>
        internal static string msgProjectCannotBeDownloaded {
            get {
                return ResourceManager.GetString("msgProjectCannotBeDownloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project cannot be loaded..
        /// </summary>
        internal static string msgProjectCannotBeLoaded {
            get {
                return ResourceManager.GetString("msgProjectCannotBeLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project cannot be loaded due to the following critical errors.
        /// </summary>
        internal static string msgProjectCannotBeLoadedDueToTheFollowingCriticalErrors {
            get {
                return ResourceManager.GetString("msgProjectCannotBeLoadedDueToTheFollowingCriticalErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project has been loaded with the following warnings.
        /// </summary>
        internal static string msgProjectHasBeenLoadedWithTheFollowingWarnings {
            get {
                return ResourceManager.GetString("msgProjectHasBeenLoadedWithTheFollowingWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project name is mandatory..
        /// </summary>
        internal static string msgProjectNameIsMandatory {
            get {
                return ResourceManager.GetString("msgProjectNameIsMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Do you want to continue?.
        /// </summary>
        internal static string msgPromptContinue {
            get {
                return ResourceManager.GetString("msgPromptContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Max number of simbols exceeded for this wave. Please try keeping your hand farther from the Remote Control..
        /// </summary>
        internal static string msgSymbolCountOverflow {
            get {
                return ResourceManager.GetString("msgSymbolCountOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Timeout error during one or more waves capturing.
        /// </summary>
        internal static string msgTimeoutCapturingWave {
            get {
                return ResourceManager.GetString("msgTimeoutCapturingWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Too many commands selected for capture. Please remove some selections..
        /// </summary>
        internal static string msgTooManyCommandsSelected {
            get {
                return ResourceManager.GetString("msgTooManyCommandsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wave already exists. Please choose another wave name.
        /// </summary>
        internal static string msgWaveAlreadyExists {
            get {
                return ResourceManager.GetString("msgWaveAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wave has been captured successfully..
        /// </summary>
        internal static string msgWaveCapturedSuccessfully {
            get {
                return ResourceManager.GetString("msgWaveCapturedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wave PlayBack cannot be started due to the following reason..
        /// </summary>
        internal static string msgWavePlayBackCannotStart {
            get {
                return ResourceManager.GetString("msgWavePlayBackCannotStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to An error occurred during the Wave playback. Error code:.
        /// </summary>
        internal static string msgWavePlayBackFailed {
            get {
                return ResourceManager.GetString("msgWavePlayBackFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Waves PlayBack in progress....
        /// </summary>
        internal static string msgWavePlayBackInProgress {
            get {
                return ResourceManager.GetString("msgWavePlayBackInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wave has been played successfully..
        /// </summary>
        internal static string msgWavePlayBackOk {
            get {
                return ResourceManager.GetString("msgWavePlayBackOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Waves mismatch. Please checked the proper association between Waves and Set of Commands of the Commands list..
        /// </summary>
        internal static string msgWavesMismatch {
            get {
                return ResourceManager.GetString("msgWavesMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Add Brand.
        /// </summary>
        internal static string txtAddBrand {
            get {
                return ResourceManager.GetString("txtAddBrand", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Add Model.
        /// </summary>
        internal static string txtAddModel {
            get {
                return ResourceManager.GetString("txtAddModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Brands.
        /// </summary>
        internal static string txtBrands {
            get {
                return ResourceManager.GetString("txtBrands", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Your Personal Database.
        /// </summary>
        internal static string txtCalraViaPersonalDatabase {
            get {
                return ResourceManager.GetString("txtCalraViaPersonalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up the localized title of the public database.
        /// </summary>
        internal static string txtCalraViaPublicDatabase {
            get {
                return ResourceManager.GetString("txtCalraViaPublicDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cannot bind the selected wave to the current scenario..
        /// </summary>
        internal static string txtCannotBindWaveToScenario {
            get {
                return ResourceManager.GetString("txtCannotBindWaveToScenario", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Capture multiple waves.
        /// </summary>
        internal static string txtCaptureMultipleWaves {
            get {
                return ResourceManager.GetString("txtCaptureMultipleWaves", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Capture single wave.
        /// </summary>
        internal static string txtCaptureSingleWave {
            get {
                return ResourceManager.GetString("txtCaptureSingleWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Capturing 1st Wave.
        /// </summary>
        internal static string txtCapturing1stWave {
            get {
                return ResourceManager.GetString("txtCapturing1stWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Capturing 2nd Wave.
        /// </summary>
        internal static string txtCapturing2ndWave {
            get {
                return ResourceManager.GetString("txtCapturing2ndWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Celsius degrees [ °C ].
        /// </summary>
        internal static string txtCelsiusUnitLabel {
            get {
                return ResourceManager.GetString("txtCelsiusUnitLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Database Explorer.
        /// </summary>
        internal static string txtDbExplorerPaneTitle {
            get {
                return ResourceManager.GetString("txtDbExplorerPaneTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Advanced Project.
        /// </summary>
        internal static string txtDefaultAdvancedProjectName {
            get {
                return ResourceManager.GetString("txtDefaultAdvancedProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Base Project.
        /// </summary>
        internal static string txtDefaultBaseProjectName {
            get {
                return ResourceManager.GetString("txtDefaultBaseProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to NOT ASSIGNED.
        /// </summary>
        internal static string txtDefaultBrandName {
            get {
                return ResourceManager.GetString("txtDefaultBrandName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to NOT ASSIGNED.
        /// </summary>
        internal static string txtDefaultModelName {
            get {
                return ResourceManager.GetString("txtDefaultModelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Result of the Device Info Request:.
        /// </summary>
        internal static string txtDeviceInfoRequestResultHeader {
            get {
                return ResourceManager.GetString("txtDeviceInfoRequestResultHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Download Configuration.
        /// </summary>
        internal static string txtDownloadConfigurationRangeCaption {
            get {
                return ResourceManager.GetString("txtDownloadConfigurationRangeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Error List.
        /// </summary>
        internal static string txtErrorListPaneTitle {
            get {
                return ResourceManager.GetString("txtErrorListPaneTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Error.
        /// </summary>
        internal static string txtErrorMessageTitle {
            get {
                return ResourceManager.GetString("txtErrorMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Firmware Update.
        /// </summary>
        internal static string txtFirmwareUpdateRangeCaption {
            get {
                return ResourceManager.GetString("txtFirmwareUpdateRangeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Firmware version:.
        /// </summary>
        internal static string txtFirmwareVersion {
            get {
                return ResourceManager.GetString("txtFirmwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Hardware version:.
        /// </summary>
        internal static string txtHardwareVersion {
            get {
                return ResourceManager.GetString("txtHardwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Information.
        /// </summary>
        internal static string txtInformationMessageTitle {
            get {
                return ResourceManager.GetString("txtInformationMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Installer Personal Database.
        /// </summary>
        internal static string txtInstallerPersonalDatabase {
            get {
                return ResourceManager.GetString("txtInstallerPersonalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Mode capabilities.
        /// </summary>
        internal static string txtModeCapsPaneTitle {
            get {
                return ResourceManager.GetString("txtModeCapsPaneTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Model supported firmware:.
        /// </summary>
        internal static string txtModelSupportedVersionCaption {
            get {
                return ResourceManager.GetString("txtModelSupportedVersionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Multiple Capture Final Report.
        /// </summary>
        internal static string txtMultiCapureFinalReportTitle {
            get {
                return ResourceManager.GetString("txtMultiCapureFinalReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Multiple Capture Partial Report.
        /// </summary>
        internal static string txtMultiCapurePartialReportTitle {
            get {
                return ResourceManager.GetString("txtMultiCapurePartialReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Not assigned.
        /// </summary>
        internal static string txtNotAssigned {
            get {
                return ResourceManager.GetString("txtNotAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project Info.
        /// </summary>
        internal static string txtProjectInfoPaneTitle {
            get {
                return ResourceManager.GetString("txtProjectInfoPaneTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Project not saved.
        /// </summary>
        internal static string txtProjectNotSaved {
            get {
                return ResourceManager.GetString("txtProjectNotSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Rename Brand.
        /// </summary>
        internal static string txtRenameBrand {
            get {
                return ResourceManager.GetString("txtRenameBrand", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Rename Model.
        /// </summary>
        internal static string txtRenameModel {
            get {
                return ResourceManager.GetString("txtRenameModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Scenario Editor.
        /// </summary>
        internal static string txtScenarioEditorPaneTitle {
            get {
                return ResourceManager.GetString("txtScenarioEditorPaneTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to OK.
        /// </summary>
        internal static string txtSupportedVersionFormButtonCaption {
            get {
                return ResourceManager.GetString("txtSupportedVersionFormButtonCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Supported Versions.
        /// </summary>
        internal static string txtSupportedVersionFormTitle {
            get {
                return ResourceManager.GetString("txtSupportedVersionFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Digit a valid Temperature value..
        /// </summary>
        internal static string txtTemperatureInvalidValue {
            get {
                return ResourceManager.GetString("txtTemperatureInvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Upload Configuration.
        /// </summary>
        internal static string txtUploadConfigurationRangeCaption {
            get {
                return ResourceManager.GetString("txtUploadConfigurationRangeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Warning.
        /// </summary>
        internal static string txtWarningMessageTitle {
            get {
                return ResourceManager.GetString("txtWarningMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wave download is in progress....
        /// </summary>
        internal static string txtWaveDownloadInProgress {
            get {
                return ResourceManager.GetString("txtWaveDownloadInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Waves List.
        /// </summary>
        internal static string txtWaveEditorPaneTitle {
            get {
                return ResourceManager.GetString("txtWaveEditorPaneTitle", resourceCulture);
            }
        }
    }
}
