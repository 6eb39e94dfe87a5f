/*
 * Maps each application folder type to a fixed path and prepares those folders on disk. _Init
 * builds the map once, under a lock, from Manufacturer and ProductName. It puts the log folder
 * under the user's Documents, the user-settings folder beside the per-user config file, and the
 * rest under the common application data folder. GetFolder and InitAppFolders build the map on
 * first use, while CreateFolder, ClearFolder and UninitAppFolders read it directly. Temporary
 * folders are emptied by InitAppFolders and UninitAppFolders; Permanent and Session folders are
 * only created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;

using calravia.common.utils;
using calravia.common.Exceptions;


namespace CalraVia.IRSplit.Common.IO
{

    public class AppFolderManager
    {
        #region fields

        private static readonly object ms_lock = new object();
        /// <summary>
        /// Set last in _Init; while it is false, MyDocumentsFolder and ApplicationDataFolder return
        /// empty strings and the map is empty.
        /// </summary>
        private static bool ms_initialized;
        private static string ms_myDocumentsFolder = String.Empty;
        private static string ms_appDataFolder = String.Empty;
        /// <summary>
        /// Holds one Folder per type; Dictionary.Add throws on a repeated key, so each type may
        /// appear only once in _Init.
        /// </summary>
        private static readonly Dictionary<eAppFolderType, Folder> ms_foldersMap = new Dictionary<eAppFolderType, Folder>();

        #endregion

        #region private

        /// <summary>
        /// Manufacturer and ProductName must be set first: the paths are fixed from their values at
        /// this point, later changes have no effect, and Path.Combine throws on null.
        /// </summary>
        private static void _Init()
        {
            // Must follow this initialization order

            Folder folder;

            lock (ms_lock)
            {
                // Second check inside the lock: two threads can both pass the unlocked test in
                // GetFolder, and only the first may fill the map, or Add would throw on duplicate
                // keys.
                if (ms_initialized)
                {
                    return;
                }

                // get My Documents folder
                ms_myDocumentsFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Manufacturer), ProductName);

                // get Application Data folder
                ms_appDataFolder = _GetApplicationDataFolder(Manufacturer, ProductName);

                // ---
                folder = new Folder(eAppFolderType.TemporaryFolder, Path.Combine(ms_appDataFolder, "tmp"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.ServicePackFolder, Path.Combine(ms_appDataFolder, "sp_files"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.SystemFolder, Path.Combine(ms_appDataFolder, "system"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.ScenarioEditor, Path.Combine(ms_appDataFolder, "scenEdit"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.LogFolder, Path.Combine(ms_myDocumentsFolder, "log"), eAppFolderAttribute.Permanent);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.IniFolder, Path.Combine(ms_appDataFolder, "ini"), eAppFolderAttribute.Permanent);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.CfgRestore, Path.Combine(ms_appDataFolder, "cfgRestore"), eAppFolderAttribute.Permanent);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.EmailNotificationFolder, Path.Combine(ms_appDataFolder, "email"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.BabelFishFolder, Path.Combine(ms_appDataFolder, "babelFish"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.Localizer, Path.Combine(ms_appDataFolder, "loc"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.GuiTemplateWorkingFolder, Path.Combine(ms_appDataFolder, "guiTemplate"), eAppFolderAttribute.Session);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.GuiTemplateWorkingFolderLocalizer, Path.Combine(ms_appDataFolder, "guiTemplateLoc"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.FileVault, Path.Combine(ms_appDataFolder, "vault"), eAppFolderAttribute.Temporary);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.MessagesFolder, Path.Combine(ms_appDataFolder, "messages"), eAppFolderAttribute.Permanent);
                ms_foldersMap.Add(folder.FolderType, folder);

                // ---
                folder = new Folder(eAppFolderType.UserSettings, _GetDefaultExeConfigPath(ConfigurationUserLevel.PerUserRoamingAndLocal), eAppFolderAttribute.Permanent);
                // Unlike the others, this path is the directory of the .NET per-user configuration
                // file, not a subfolder of the data folders.
                ms_foldersMap.Add(folder.FolderType, folder);

                // --- the application data folder itself (app.ini)
                folder = new Folder(eAppFolderType.ApplicationData, ms_appDataFolder, eAppFolderAttribute.Permanent);
                ms_foldersMap.Add(folder.FolderType, folder);

                // Set only after all sixteen entries are added; once it is true, GetFolder and
                // InitAppFolders skip _Init.
                ms_initialized = true;
            }
        }

        /// <summary>
        /// Returns the directory holding the configuration file for the given user level. When
        /// opening the configuration throws ConfigurationException, the file name recorded in the
        /// exception is used instead, so a malformed file still yields its folder.
        /// </summary>
        private static string _GetDefaultExeConfigPath(ConfigurationUserLevel userLevel)
        {
            string configPath;
            System.Configuration.Configuration config;
            try
            {
                // A ConfigurationException derived exception raised when the details of the configuration settings are incomplete.
                config = ConfigurationManager.OpenExeConfiguration(userLevel);
                configPath = config.FilePath;
            }
            catch (ConfigurationException ex)
            {
                configPath = ex.Filename;
            }

            var fileInfo = new FileInfo(configPath);
            return fileInfo.Directory.FullName;
        }


        private static string _GetApplicationDataFolder(string manufacturer, string productName)
        {
            // Example: with Manufacturer "M" and ProductName "P", the result is the common
            // application data folder followed by M\P.
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), manufacturer), productName);
        }
    
        #endregion

        #region public

        public static string MyDocumentsFolder
        {
            get { return ms_myDocumentsFolder; }
        }

        public static string ApplicationDataFolder
        {
            get { return ms_appDataFolder; }
        }

        public static string GetFolder(eAppFolderType folderType)
        {
            // Put here for performance reasons, to avoid any locking
            // checking ms_initialized only once we are already initialized
            // instead of having the method ENTER its own lock every time it is called
            if (!ms_initialized)
            {
                _Init();
            }
            // A type with no entry in the map throws KeyNotFoundException.
            return ms_foldersMap[folderType].Path;
        }

        /// <summary>
        /// Reads the map directly, so GetFolder or InitAppFolders must have run first; it empties
        /// the folder's contents and then creates the folder.
        /// </summary>
        public static void CreateFolder(eAppFolderType folder)
        {
            ClearFolder(folder, BTUtil.DeleteOptions.BT_DIACTORY_CONTENT);
            BTUtil.CreateFolder(ms_foldersMap[folder].Path);
        }

        public static void ClearFolder(eAppFolderType folder, BTUtil.DeleteOptions options)
        {
            BTUtil.ClearFolder(ms_foldersMap[folder].Path, options);
        }

        public static void InitAppFolders()
        {
            // With mask 0, every folder type with a nonzero value is processed.
            InitAppFolders(0);
        }

        /// <summary>
        /// This method should be used at appliction startup to ensure temporary path (based on folder attribute) will be clean
        /// and all needed sub-directories will be created 
        /// </summary>
        public static void InitAppFolders(int foldersToExclude)
        {
            if (!ms_initialized)
            {
                _Init();
            }

            foreach (Folder folder in ms_foldersMap.Values)
            {
                // A folder is skipped only when all bits of its type value are set in the mask;
                // for example, mask 6 skips types valued 2, 4 or 6 but not 1 or 8.
                if ((foldersToExclude & (int)folder.FolderType) != (int)folder.FolderType)
                {
                    if (folder.FolderAttribute == eAppFolderAttribute.Temporary)
                    {
                        // Temporary folders lose their contents before creation; Permanent and
                        // Session folders keep theirs.
                        BTUtil.ClearFolder(folder.Path, BTUtil.DeleteOptions.BT_DIACTORY_CONTENT);
                    }

                    BTUtil.CreateFolder(folder.Path);
                }
            }
        }

        /// <summary>
        /// This method should be used at application end to ensure temporary paths (based on folder attribute) will be clean
        /// </summary>
        public static void UninitAppFolders()
        {
            // Only Temporary folders are emptied; nothing runs _Init here, so before the map is
            // built the loop does nothing.
            foreach (Folder folder in ms_foldersMap.Values)
            {
                if (folder.FolderAttribute == eAppFolderAttribute.Temporary)
                {
                    BTUtil.ClearFolder(folder.Path, BTUtil.DeleteOptions.BT_DIACTORY_CONTENT);
                }
            }
        }

        public static void CopyFolder(eAppFolderType sourceFolder, eAppFolderType destFolder)
        {
            try
            {
                // Any failure from either lookup or from the copy is replaced by a BTException
                // with the product-upgrade error code, and the original exception is not kept.
                BTUtil.CopyFolder(GetFolder(sourceFolder), GetFolder(destFolder));
            }
            catch (Exception)
            {
                throw new BTException((int)BTException.ProductUpgradeError.FAIL_TO_UPGRADE_PRODUCT);
            }
        }
    
        #endregion

        /// <summary>
        /// Read by _Init to build every path, so it has to be assigned before the first folder
        /// lookup.
        /// </summary>
        public static string ProductName { get; set; }

        public static string Manufacturer { get; set; }

        public static string DatabaseFolder
        {
            get
            {
                // Not part of the map and not created by InitAppFolders; before _Init has run,
                // ApplicationDataFolder is empty and this returns just "db".
                return Path.Combine(ApplicationDataFolder, "db");
            }
        }
    }
}
