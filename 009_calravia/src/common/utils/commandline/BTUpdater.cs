/*
 * Synchronises a client directory tree from a server tree by copying files that are missing on the
 * client or whose server copy has a later UTC write time. readServerTreeCfg must run first: it
 * stores the server root from configuration key rootdirBTCServer and reads every subdir key.
 * checkAndUpdateServer then checks the root and walks five areas: root files, the application tree
 * with all subdirectories, DLLs registered with regsvr32, XML parameters and per-plugin resource
 * folders. It returns true if any file was copied. Failures surface as BTException carrying an
 * ErrorCodes value, and other exceptions are wrapped as BTUpdaterCodeError or
 * readConfigSettingsError.
 */
using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using calravia.common.Exceptions;

namespace calravia.common.utils.commandline
{
    public class BTUpdater
    {
        #region SERVER PARAMETERS

        /// <summary>
        ///         Server root directory for updating
        /// </summary>
        static string rootdirBTCServer;

        /// <summary>
        /// Server read parameters for updating
        /// </summary>
        public static void readServerTreeCfg()
        {
            try
            {
                ContextCommon.consoleTrace.debug("Reading server tree configuration ... ");
                rootdirBTCServer = ContextCommon.getCfgKey("rootdirBTCServer");
                // Each subdir key is read here only so a configuration error surfaces before any
                // copying; the returned names are discarded and rebuilt with a path prefix in
                // checkAndUpdateServer.
                getSubdirCfg(subdirExpected.Application, false, null);
                getSubdirCfg(subdirExpected.ApplicationUpdater, false, null);
                getSubdirCfg(subdirExpected.ResourcesRoot, false, null);
                getSubdirCfg(subdirExpected.XMLParameter, false, null);
                getSubdirCfg(subdirExpected.DllRegsvr32, false, null);
            }
            catch (BTException be)
            {
                // Rethrown as is so a BTException keeps its own code rather than being rewrapped
                // by the general catch as readConfigSettingsError.
                throw be;
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.readConfigSettingsError, ex.Message, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Member names are appended to "subdir" to form configuration keys, e.g. XMLParameter
        /// reads key subdirXMLParameter, so renaming a member changes the key looked up.
        /// </summary>
        public enum subdirExpected
        {
            Application = 1,
            ApplicationUpdater = 2,
            XMLParameter = 3,
            ResourcesRoot = 4,
            DllRegsvr32 = 5,
        }

        #endregion SERVER PARAMETERS


        #region SERVER UPDATING PROCEDURES

        public static bool checkAndUpdateServer()
        {
            // Each area's result is kept in its own variable and combined afterwards, so all five
            // areas are synchronised even when an earlier one already copied files; chaining the
            // calls with || would skip the rest.
            bool someUpdating1, someUpdating2, someUpdating3, someUpdating4, someUpdating5;
            bool someUpdating=false;
            try
            {

                ContextCommon.consoleTrace.debug("Checking server tree configuration on " + rootdirBTCServer);
                // The server root must already exist; rootdirBTCServer is only set by
                // readServerTreeCfg, which therefore has to run first.
                if (!Directory.Exists(rootdirBTCServer))
                {
                    throw new BTException((int)ErrorCodes.BTUpdaterServerRootDirNotExists, rootdirBTCServer, typeof(ErrorCodes));
                }
                // Root files go first, then the application, DLL, XML parameter and resource
                // areas; the first exception stops the remaining areas.
                someUpdating1 = checkAndUpdateServerRoot();
                // Each pair resolves one configured subdir under the server root and under the
                // client launcher root, e.g. root S with subdirApplication set to app gives S, the
                // separator, then app.
                someUpdating2 = checkAndUpdateServerApplication(getSubdirCfg(subdirExpected.Application, true, rootdirBTCServer), getSubdirCfg(subdirExpected.Application, true, ContextCommon.clientLauncherRootDir));
                someUpdating3 = checkAndUpdateServerDllRegsvr32(getSubdirCfg(subdirExpected.DllRegsvr32, true, rootdirBTCServer), getSubdirCfg(subdirExpected.DllRegsvr32, true, ContextCommon.clientLauncherRootDir));
                someUpdating4 = checkAndUpdateServerXMLParameter(getSubdirCfg(subdirExpected.XMLParameter, true, rootdirBTCServer), getSubdirCfg(subdirExpected.XMLParameter, true, ContextCommon.clientLauncherRootDir));
                // Passing true makes any resource plugin folder that does not hold exactly one
                // file abort the whole update.
                someUpdating5 = checkAndUpdateServerResources(getSubdirCfg(subdirExpected.ResourcesRoot, true, rootdirBTCServer), getSubdirCfg(subdirExpected.ResourcesRoot, true, ContextCommon.clientLauncherRootDir), true);
                someUpdating = someUpdating1 || someUpdating2 || someUpdating3 || someUpdating4 || someUpdating5;

                return someUpdating;
            }
            catch (BTException be)
            {
                throw be;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions become BTUpdaterCodeError carrying only the message text.
                throw new BTException((int)ErrorCodes.BTUpdaterCodeError, ex.Message, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Processes each top-level plugin folder under dirSrv separately: creates the client
        /// counterpart, then syncs that folder's own files but not its subfolders, expecting
        /// exactly one file per plugin folder.
        /// </summary>
        private static bool checkAndUpdateServerResources(string dirSrv, string dirCli, bool stopWhenServerResourceFirmwareDirHasNotOneFile)
        {
            if (!Directory.Exists(dirSrv))
            {
                throw new BTException((int)ErrorCodes.BTUpdaterResourcesDirNotExists, dirSrv, typeof(ErrorCodes));
            }
            bool result = false;
            string[] pluginDirs = Directory.GetDirectories(dirSrv, "*", SearchOption.TopDirectoryOnly);
            foreach (string pluginDir in pluginDirs)
            {
                string pluginDirName = Path.GetFileName(pluginDir);
                string pluginDirCli= dirCli + Path.DirectorySeparatorChar + pluginDirName;
                BTUtil.CreateFolder(pluginDirCli);
                // The stop flag doubles as the clean flag, so with true the client plugin folder
                // is emptied before its newer file is copied, leaving only the server's single
                // file; |= keeps true once any plugin was updated.
                result |= checkAndUpdateFromADir(pluginDir, pluginDirCli, false, true, stopWhenServerResourceFirmwareDirHasNotOneFile, false);
            }
            return result;
        }

        /// <summary>
        /// Syncs only the top-level files of the XML parameter folder, without regsvr32
        /// registration.
        /// </summary>
        private static bool checkAndUpdateServerXMLParameter(string dirSrv, string dirCli)
        {
            if (!Directory.Exists(dirSrv))
            {
                throw new BTException((int)ErrorCodes.BTUpdaterXMLParameterDirNotExists, dirSrv, typeof(ErrorCodes));
            }
            bool result = checkAndUpdateFromADir(dirSrv, dirCli, false);
            return result;
        }

        /// <summary>
        /// Unlike the other areas, the application area is copied with every subdirectory.
        /// </summary>
        private static bool checkAndUpdateServerApplication(string dirSrv, string dirCli)
        {
            if (!Directory.Exists(dirSrv))
            {
                throw new BTException((int)ErrorCodes.BTUpdaterApplicationDirNotExists, dirSrv, typeof(ErrorCodes));
            }
            return checkAndUpdateFromADir(dirSrv, dirCli, true);
        }

        /// <summary>
        /// Copies only files directly in the server root; its subfolders are not walked here.
        /// </summary>
        private static bool checkAndUpdateServerRoot()
        {
            return checkAndUpdateFromADir(rootdirBTCServer, ContextCommon.clientLauncherRootDir, false);
        }

        /// <summary>
        /// Convenience overload: no one-file check and no regsvr32 registration.
        /// </summary>
        public static bool checkAndUpdateFromADir(string fromDirTreePath, string toDirPath, bool allSubDirs)
        {
            return checkAndUpdateFromADir(fromDirTreePath, toDirPath, allSubDirs, false, false, false);
        }
        /// <summary>
        /// Overload that can register copied files with regsvr32, with the one-file check off.
        /// </summary>
        public static bool checkAndUpdateFromADir(string fromDirTreePath, string toDirPath, bool allSubDirs, bool alsoRunRegsvrForUpdate)
        {
            return checkAndUpdateFromADir(fromDirTreePath, toDirPath, allSubDirs, false, false, alsoRunRegsvrForUpdate);
        }
        /// <summary>
        /// Syncs fromDirTreePath into toDirPath and, when allSubDirs is true, every nested
        /// directory too; returns true if any file was copied. With expectedOneFileInDirs, each
        /// directory must hold exactly one file, and the stop flag chooses between throwing and
        /// logging; the stop flag is also passed on as the clean-before-copy flag.
        /// </summary>
        public static bool checkAndUpdateFromADir(string fromDirTreePath, string toDirPath, bool allSubDirs, bool expectedOneFileInDirs, bool stopWhenServerResourceFirmwareDirHasNotOneFile, bool alsoRunRegsvrForUpdate)
        {
            bool result = false;
            try
            {
                ContextCommon.log.Debug("Checking for update into " + fromDirTreePath);
                // The target is created before copying, so File.Copy never meets a missing
                // directory at the top level.
                BTUtil.CreateFolder(toDirPath);
                string[] filelist = Directory.GetFiles(fromDirTreePath, "*", SearchOption.TopDirectoryOnly);
                if (expectedOneFileInDirs && (filelist.Length != 1))
                {
                    if (stopWhenServerResourceFirmwareDirHasNotOneFile)
                    {
                        throw new BTException((int)ErrorCodes.BTUpdaterExpectedOneFile, fromDirTreePath, typeof(ErrorCodes));
                    }
                    else
                    {
                        ContextCommon.consoleTrace.error("Expected one file into " + fromDirTreePath);
                    }
                }
                result |= checkAndUpdateAllFilesFromADir(filelist, toDirPath, alsoRunRegsvrForUpdate, stopWhenServerResourceFirmwareDirHasNotOneFile);
                if (allSubDirs)
                {
                    // AllDirectories yields every nested directory at any depth, so one flat loop
                    // with a top-level file list per directory covers the whole tree without
                    // recursion.
                    string[] subDirList = Directory.GetDirectories(fromDirTreePath, "*", SearchOption.AllDirectories);
                    foreach (string subDir in subDirList)
                    {
                        // Strips the source prefix to get the relative part, e.g. fromDirTreePath
                        // S\app and subDir S\app\lib\x give \lib\x, which is appended to toDirPath
                        // C\app to form C\app\lib\x.
                        string toSubDirPath = toDirPath + subDir.Substring(fromDirTreePath.Length);
                        BTUtil.CreateFolder(toSubDirPath);
                        filelist = Directory.GetFiles(subDir, "*", SearchOption.TopDirectoryOnly);
                        if (expectedOneFileInDirs && (filelist.Length != 1))
                        {
                            if (stopWhenServerResourceFirmwareDirHasNotOneFile)
                            {
                                throw new BTException((int)ErrorCodes.BTUpdaterExpectedOneFile, subDir, typeof(ErrorCodes));
                            }
                            else
                            {
                                ContextCommon.consoleTrace.error("Expected one file into " + subDir);
                            }
                        }
                        result |= checkAndUpdateAllFilesFromADir(filelist, toSubDirPath, alsoRunRegsvrForUpdate, stopWhenServerResourceFirmwareDirHasNotOneFile);
                    }
                }
            }
            catch (BTException be)
            {
                throw be;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a directory that cannot be listed, is wrapped as
                // BTUpdaterCodeError.
                throw new BTException((int)ErrorCodes.BTUpdaterCodeError, ex.Message, typeof(ErrorCodes));
            }
            return result;
        }

        /// <summary>
        /// Check and copy file if is newer then existing file (timestamp greater) 
        /// or doesn't exist at all into the target folder
        /// </summary>
        private static bool checkAndUpdateAllFilesFromADir(string[] listFiles, string toDirPath, bool alsoRunRegsvrForUpdate, bool cleanToDirPathIfNeededOneFile)
        {
            // Returns true when at least one file was copied into toDirPath.
            bool updated = false;
            try
            {
                FileInfo f1info;
                string f2path;
                FileInfo f2info;
                int ret;
                foreach (string fileCli in listFiles)
                {
                    f1info = new FileInfo(fileCli);
                    // The target keeps the source file name; the target directory is decided by
                    // the caller.
                    f2path = Path.Combine(toDirPath, f1info.Name);

                    if (File.Exists(f2path))
                    {
                        f2info = new FileInfo(f2path);
                        // Only a strictly later UTC write time on the server file triggers a copy;
                        // equal or older timestamps leave the client copy as is, even if the
                        // contents differ.
                        ret = f1info.LastWriteTimeUtc.CompareTo(f2info.LastWriteTimeUtc);
                        if (ret > 0)
                        {
                            ContextCommon.log.Info("Updating     file " + f1info.Name + " into " + toDirPath);
                            // When set, all content of toDirPath is deleted first, so a one-file
                            // folder never keeps an older file under a different name.
                            if (cleanToDirPathIfNeededOneFile)
                            {
                                ContextCommon.log.Info("Deleting directory " + toDirPath);
                                BTUtil.ClearFolder(toDirPath, BTUtil.DeleteOptions.BT_DIACTORY_CONTENT);
                            }
                            // Overwrite is enabled because the target file exists on this path.
                            File.Copy(fileCli, f2path, true);
                            updated = true;
                            // Registration happens on the copied target file, after the copy
                            // succeeded.
                            if (alsoRunRegsvrForUpdate == true) RunRegsvr(f2path);
                        }
                    }
                    else
                    {
                        // A file missing on the client is always copied, regardless of timestamps.
                        ContextCommon.log.Info("Updating new file " + f1info.Name + " into " + toDirPath);
                        if (cleanToDirPathIfNeededOneFile)
                        {
                            ContextCommon.log.Info("Deleting directory " + toDirPath);
                            BTUtil.ClearFolder(toDirPath, BTUtil.DeleteOptions.BT_DIACTORY_CONTENT);
                        }
                        File.Copy(fileCli, f2path, true);
                        updated = true;
                        if (alsoRunRegsvrForUpdate == true) RunRegsvr(f2path);
                    }
                }
            }
            catch (BTException be)
            {
                throw be;
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.BTUpdaterCodeError, ex.Message, typeof(ErrorCodes));
            }

            return updated;

        }

        /// <summary>
        ///         Return directory server path <br />
        ///         pathPrefix is removed when prefixDir set to false <br />
        ///         ex. com.calravia.client_remote.SE.core.update
        /// </summary>
        /// <param name="subdir">Label Key Server Config</param>
        /// <param name="withPathPrefix"> false/true for semetric client/server</param>
        /// <param name="pathPrefix">Return full directory server path root/sub/sub</param>
        public static string getSubdirCfg(subdirExpected subdir, bool withPathPrefix, string pathPrefix)
        {
            // Builds pathPrefix, the separator and the value of key subdir plus the member name
            // when withPathPrefix is true, otherwise just the key value, e.g. (Application, true,
            // C) gives C\app if subdirApplication is app on Windows; pathPrefix is not read when
            // withPathPrefix is false, so null is accepted there.
            try
            {
                string subdirPath = string.Empty;
                if (withPathPrefix) subdirPath += pathPrefix + Path.DirectorySeparatorChar;
                subdirPath += ContextCommon.getCfgKey("subdir" + subdir.ToString());
                return subdirPath;
            }
            catch (BTException be)
            {
                throw be;
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.readConfigSettingsError, ex.Message, typeof(ErrorCodes));
            }
        }

        private static bool checkAndUpdateServerDllRegsvr32(string dirSrv, string dirCli)
        {
            if (!Directory.Exists(dirSrv))
            {
                throw new BTException((int)ErrorCodes.BTUpdaterApplicationDirNotExists, dirSrv, typeof(ErrorCodes));
            }
            // Top-level files only; every copied file is registered with regsvr32.
            return checkAndUpdateFromADir(dirSrv, dirCli, false, true);
        }

        private static void RunRegsvr(string tofile)
        {
            try
            {
                // Any existing registration is removed silently first (/s /u); a failure here is
                // only logged, so a file that cannot be unregistered still goes on to
                // registration.
                RunCommand("regsvr32.exe", "/s /u", tofile);
            }
            catch (BTException be)
            {
                ContextCommon.log.Error("Deregistering " + be.Message);
                ContextCommon.log.ErrorExc("Deregistering " + tofile, be);
            }
            catch (Exception ex)
            {
                ContextCommon.log.Error("Deregistering " + tofile + ": " + ex.Message);
            }
            try
            {
                // A registration failure is logged and rethrown, which aborts the rest of the
                // update through the callers.
                RunCommand("regsvr32.exe", "/s", tofile);
            }
            catch (BTException be)
            {
                ContextCommon.log.ErrorExc("Registering " + tofile, be);
                throw be;
            }
            catch (Exception ex)
            {
                ContextCommon.log.Error("Registering " + tofile + ": " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Runs command with the options followed by the file in double quotes, e.g. (regsvr32.exe,
        /// /s, C:\a b\x.dll) gives /s "C:\a b\x.dll", so a path with spaces stays one argument;
        /// waits for exit and treats any nonzero exit code as failure.
        /// </summary>
        private static void RunCommand(string command, string argOptions, string argFile)
        {
            Process proc = new Process();
            try
            {
                string args = argOptions + " \"" + argFile + '\"';
                ContextCommon.log.Info("Running command " + command + " " + args);
                proc.StartInfo.FileName = command;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.Arguments = args;
                // UseShellExecute must be false for output redirection to be allowed, and together
                // with CreateNoWindow it keeps the process windowless.
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();
                proc.WaitForExit();
                ContextCommon.log.Info(proc.ExitCode + "=ExitCode command " + command + " " + args);
                if (proc.ExitCode != 0)
                {
                    throw new BTException((int)ErrorCodes.RunConsoleAppNativeProblem, "ExitCode=" + proc.ExitCode, typeof(ErrorCodes));
                }
            }
            catch (System.ComponentModel.Win32Exception er)
            {
                // Raised when the executable cannot be started, for example when it is not found;
                // reported with the same code as a nonzero exit.
                throw new BTException((int)ErrorCodes.RunConsoleAppNativeProblem, er.Message, typeof(ErrorCodes));
            }
            catch (BTException be)
            {
                throw be;
            }
            catch (Exception ex)
            {
                throw new BTException((int)ErrorCodes.RunConsoleAppProblem, ex.Message, typeof(ErrorCodes));
            }
            finally
            {
                // Close runs on every path, including a failed Start, releasing the Process
                // resources.
                proc.Close();
            }
        }
        #endregion SERVER UPDATING PROCEDURES
    }
}
