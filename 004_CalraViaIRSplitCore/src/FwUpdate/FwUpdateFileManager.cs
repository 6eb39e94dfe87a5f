/*
 * Extracts a password-protected zip firmware update package into a new GUID-named folder under the
 * application's temporary folder. It then checks that the folder holds an info file and exactly
 * one .hex file. DecompressAndValidate must return true before FwInfoFilePath or HexFilePath are
 * read, because both getters check the validated flag as a precondition. The extracted files stay
 * on disk until DeleteExtractFolder runs, and Dispose and the finalizer both call it.
 */
using System;
using System.IO;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Common.IO.Compression;
using CalraVia.IRSplit.Core.Security;

namespace CalraVia.IRSplit.Core.FwUpdate
{
    public class FwUpdateFileManager : IDisposable
    {
        private readonly string m_filePath;

        /// <summary>
        /// Reset to false at the start of every DecompressAndValidate call, so a failed later
        /// attempt makes the path getters fail their precondition even after an earlier success.
        /// </summary>
        private bool m_validated = false;
        private string m_extractFolder;

        private string m_fwInfoFilePath;
        private string m_hexFilePath;

        private string k_infoFileName = "info.txt";        

        public FwUpdateFileManager(string filePath)
        {            
            m_filePath = filePath;
        }

        ~FwUpdateFileManager()
        {
            _Dispose(false);
        }

        private string _TryGetInfoFile(string extractFolder)
        {
            DirectoryInfo di = new DirectoryInfo(extractFolder);
            foreach (FileInfo fi in di.GetFiles())
            {
                // The match ignores case, so INFO.TXT is found too. Only files directly in the
                // folder are searched, and the first match wins.
                if (string.Compare(fi.Name, k_infoFileName, true) == 0)
                    return fi.FullName;
            }

            return string.Empty;
        }

        private string _TryGetHexFile(string extractFolder)
        {
            DirectoryInfo di = new DirectoryInfo(extractFolder);
            FileInfo[] fileInfo = di.GetFiles("*.hex");
            // Zero .hex files and several .hex files both give an empty path, which makes
            // DecompressAndValidate return false.
            if (fileInfo.Length != 1)
                return string.Empty;

            return fileInfo[0].FullName;
        }

        private void _Dispose(bool disposing)
        {
            DeleteExtractFolder();
        }

        public bool DecompressAndValidate()
        {
            m_validated = false;
            // A fresh GUID on each call gives every extraction its own folder under the temporary
            // folder.
            m_extractFolder = Path.Combine(AppFolderManager.GetFolder(eAppFolderType.TemporaryFolder), Guid.NewGuid().ToString());

            try
            {
                ZipCompressionService.Extract(m_filePath, ExtractFolder, PasswordRepository.FwUpdateFile);
            }
            catch (Exception)
            {
                // Any extraction failure, such as a wrong password or a damaged archive, returns
                // false. The folder path is already set, so DeleteExtractFolder still removes
                // whatever was written.
                return false;
            }

            m_fwInfoFilePath = _TryGetInfoFile(ExtractFolder);
            if (string.IsNullOrEmpty(m_fwInfoFilePath))
                return false;

            m_hexFilePath = _TryGetHexFile(ExtractFolder);
            if (string.IsNullOrEmpty(m_hexFilePath))
                return false;

            m_validated = true;
            return m_validated;
        }   

        public string FwInfoFilePath
        {
            get
            {
                Check.ValidatePrecondition(m_validated);
                return m_fwInfoFilePath;
            }
        }

        public string HexFilePath
        {
            get
            {
                Check.ValidatePrecondition(m_validated);
                return m_hexFilePath;
            }
        }

        public string ExtractFolder
        {
            get { return m_extractFolder; }
        }

        public void DeleteExtractFolder()
        {
            // These checks let the method run before any extraction, or a second time, without
            // throwing.
            if (!string.IsNullOrEmpty(m_extractFolder) && Directory.Exists(m_extractFolder))
                Directory.Delete(m_extractFolder, true);
        }

        #region IDisposable Members

        public void Dispose()
        {            
            _Dispose(true);

            // The folder is already gone, so the finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
