/*
 * Zips and unzips data with DotNetZip. Compress and Decompress move a single file or stream into
 * or out of a one-entry archive, and the file forms delegate to the stream forms. Extract unpacks
 * a whole archive into a folder after checking that each entry stays inside it. A password is
 * applied only when it is non-empty.
 */
using System.IO;
using System.Linq;

using Ionic.Zip;

using CalraVia.IRSplit.Common.Diagnostics;


namespace CalraVia.IRSplit.Common.IO.Compression
{
    public static class ZipCompressionService
    {
        private const string k_entryName = "_";


        #region public

        public static void Compress(string inputFilePath, string outputFilePath, string password)
        {
            Check.ValidateNotNullPrecondition(inputFilePath);
            Check.ValidateNotNullPrecondition(outputFilePath);
            Check.ValidatePrecondition(File.Exists(inputFilePath));

            // Only the file name, without its folder, becomes the entry name inside the archive.
            var inputFileInfo = new FileInfo(inputFilePath);

            using (Stream inputStream = new FileStream(inputFilePath, FileMode.Open))
            {
                // FileMode.Create replaces any existing output file.
                using (Stream outputStream = new FileStream(outputFilePath, FileMode.Create))
                {
                    Compress(inputStream, outputStream, inputFileInfo.Name, password);

                    outputStream.Flush();
                    outputStream.Close();
                }
            }
        }

        public static void Decompress(string inputFilePath, string outputFilePath, string password)
        {
            Check.ValidateNotNullPrecondition(inputFilePath);
            Check.ValidateNotNullPrecondition(outputFilePath);
            Check.ValidatePrecondition(File.Exists(inputFilePath));

            using (Stream inputStream = new FileStream(inputFilePath, FileMode.Open))
            {
                using (Stream outputStream = new FileStream(outputFilePath, FileMode.Create))
                {
                    Decompress(inputStream, outputStream, password);

                    outputStream.Flush();
                    outputStream.Close();
                }
            }
        }

        #endregion public


        #region private

        /// <summary>
        /// AddEntry only records the stream; DotNetZip reads it when Save runs, so inputStream must
        /// stay readable until this returns. With no password, the entry is stored unencrypted.
        /// </summary>
        public static void Compress(Stream inputStream, Stream outputStream, string entryName, string password)
        {
            Check.ValidateNotNullPrecondition(inputStream);
            Check.ValidateNotNullPrecondition(outputStream);
            Check.ValidateNotNullPrecondition(entryName);

            using (var zipFile = new ZipFile())
            {
                if (string.IsNullOrEmpty(password) == false)
                {
                    zipFile.Password = password;
                }

                zipFile.CompressionLevel = Ionic.Zlib.CompressionLevel.Default;
                zipFile.AddEntry(entryName, inputStream);

                zipFile.Save(outputStream);
            }
        }

        public static void Decompress(Stream inputStream, Stream outputStream, string password)
        {
            Check.ValidateNotNullPrecondition(inputStream);
            Check.ValidateNotNullPrecondition(outputStream);

            using (var zipFile = ZipFile.Read(inputStream))
            {
                // Only one-entry archives, as Compress writes them, are accepted; any other count
                // fails the check before anything is written.
                Check.ValidatePrecondition(zipFile.Entries.Count == 1);

                if (string.IsNullOrEmpty(password) == false)
                {
                    // Set after reading but before Extract, which is when the password is needed
                    // to decrypt the entry.
                    zipFile.Password = password;
                }

                ZipEntry zipEntry = zipFile.Entries.First();
                zipEntry.Extract(outputStream);
            }
        }

        public static void Extract(string zipFilePath, string extractFolderPath, string password)
        {
            Check.ValidateNotNullPrecondition(zipFilePath);
            Check.ValidateNotNullPrecondition(extractFolderPath);
            Check.ValidatePrecondition(File.Exists(zipFilePath));

            using (var zip = new ZipFile(zipFilePath))
            {
                if (string.IsNullOrEmpty(password) == false)
                {
                    zip.Password = password;
                }

                // An empty folder path means the current directory; the full path is used only for
                // the containment check.
                string folderFullPath = Path.GetFullPath(string.IsNullOrEmpty(extractFolderPath)
                                                             ? Directory.GetCurrentDirectory()
                                                             : extractFolderPath);

                foreach (ZipEntry entry in zip)
                {
                    // Each entry is checked just before its own extraction. An entry resolving
                    // outside the folder, such as "../x", throws IOException after earlier entries
                    // are already written.
                    if (_IsInsideFolder(folderFullPath, entry.FileName) == false)
                    {
                        throw new IOException("The zip entry \"" + entry.FileName + "\" points outside the extraction folder.");
                    }

                    entry.Extract(extractFolderPath);
                }
            }
        }

        /// <summary>
        /// Resolves the entry against the folder and accepts it when it lands on the folder itself
        /// or below it, ignoring case. Example: folder "C:\out" accepts "a\b.txt" as
        /// "C:\out\a\b.txt" but rejects "..\x" as "C:\x". Appending the separator keeps
        /// "C:\outside" from matching "C:\out".
        /// </summary>
        private static bool _IsInsideFolder(string folderFullPath, string entryName)
        {
            string targetPath = Path.GetFullPath(Path.Combine(folderFullPath, entryName));
            string folderPath = folderFullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            return targetPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .Equals(folderPath, System.StringComparison.OrdinalIgnoreCase) ||
                   targetPath.StartsWith(folderPath + Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase);
        }
    
        #endregion private

    }
}
