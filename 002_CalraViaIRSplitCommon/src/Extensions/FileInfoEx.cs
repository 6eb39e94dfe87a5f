/*
 * Builds new FileInfo objects whose path has an extension removed or appended; the original
 * FileInfo is left unchanged.
 */
using System.IO;

using CalraVia.IRSplit.Common.Diagnostics;


namespace CalraVia.IRSplit.Common.Extensions
{
    public static class FileInfoEx
    {

        public static FileInfo RemoveExtension(this FileInfo fileInfo)
        {
            Check.ValidateNotNullPrecondition(fileInfo);

            // Removes only the last extension: "C:\a\b.tar.gz" becomes "C:\a\b.tar".
            string filePath = fileInfo.FullName.Substring(0, fileInfo.FullName.Length - fileInfo.Extension.Length);

            var newFileInfo = new FileInfo(filePath);
            return newFileInfo;
        }

        public static FileInfo AddExtension(this FileInfo fileInfo, string extension)
        {
            Check.ValidateNotNullPrecondition(fileInfo);
            Check.ValidateNotNullPrecondition(extension);

            // Both "txt" and ".txt" append ".txt"; an empty string appends a lone dot.
            if (extension.StartsWith(".") == false)
            {
                extension = "." + extension;
            }

            string filePath = fileInfo.FullName + extension;

            var newFileInfo = new FileInfo(filePath);
            return newFileInfo;
        }

    }
}
