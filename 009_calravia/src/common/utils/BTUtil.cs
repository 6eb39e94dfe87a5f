using System;
using System.IO;
using calravia.common.Exceptions;

namespace calravia.common.utils
{
    /// <summary>
    /// Folder helpers; failures are thrown as BTException with an ErrorCodes value.
    /// </summary>
    public class BTUtil
    {
        public enum DeleteOptions
        {
            /// <summary>
            /// Deletes the files and the subfolders of the folder, and keeps the folder itself.
            /// </summary>
            BT_DIACTORY_CONTENT
        }

        /// <summary>
        /// Creates the folder and its parents; an existing folder is left as it is.
        /// </summary>
        public static void CreateFolder(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.cantCreateDir, path + ": " + ex.Message, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Empties the folder as options says; a folder that does not exist is left alone.
        /// </summary>
        public static void ClearFolder(string path, DeleteOptions options)
        {
            if (!Directory.Exists(path))
            {
                return;
            }
            try
            {
                foreach (string file in Directory.GetFiles(path))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                foreach (string dir in Directory.GetDirectories(path))
                {
                    Directory.Delete(dir, true);
                }
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.cantDeleteDir, path + ": " + ex.Message, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Copies the whole tree of sourcePath into destPath, overwriting files already there.
        /// </summary>
        public static void CopyFolder(string sourcePath, string destPath)
        {
            try
            {
                Directory.CreateDirectory(destPath);
                foreach (string file in Directory.GetFiles(sourcePath))
                {
                    File.Copy(file, Path.Combine(destPath, Path.GetFileName(file)), true);
                }
                foreach (string dir in Directory.GetDirectories(sourcePath))
                {
                    CopyFolder(dir, Path.Combine(destPath, Path.GetFileName(dir)));
                }
            }
            catch (BTException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.unableToCopyFolder, sourcePath + ": " + ex.Message, typeof(ErrorCodes));
            }
        }
    }
}
