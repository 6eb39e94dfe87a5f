using System.Collections.ObjectModel;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Downloads the compiled project image to the device on the PelsaRio port and shows the
    /// progress. StartDownload is called before the dialog is shown.
    /// </summary>
    internal class FwDatabaseDownloadDialog : OperationProgressDialog
    {
        internal FwDatabaseDownloadDialog()
            : base(FwDatabaseDownloadEngine.Instance, "Download project to device", Texts.txtWaveDownloadInProgress,
                   Texts.msgFwDatabaseDownloadOk, Texts.msgFwDatabaseDownloadFailed)
        {
        }

        /// <summary>
        /// Starts the download of the given image. Returns false when it cannot start.
        /// </summary>
        public bool StartDownload(ReadOnlyCollection<byte> fwDatabase)
        {
            return _StartOperation(fwDatabase);
        }
    }
}
