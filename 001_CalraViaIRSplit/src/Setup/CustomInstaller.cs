using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Reflection;
using CalraVia.IRSplit.Core;


namespace CalraVia.IRSplit.Setup
{
    /// <summary>
    /// Custom Installer.
    /// This class is used to define custom actions on install/uninstall
    /// </summary>
    [RunInstaller(true)]
    public class CustomInstaller : Installer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;


        /// <summary>
        /// C'tor
        /// </summary>
        public CustomInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
            AfterInstall += _Handle_Installer_AfterInstall;
        }

        #region Private methods

        /// <summary>
        /// Runs after the installer has placed its files. It copies the bundled database into the
        /// per-application database folder so the program can write to it.
        /// </summary>
        private void _Handle_Installer_AfterInstall(object sender, InstallEventArgs e)
        {
            string sourceMdbPath = Path.Combine(AssemblyUtility.GetExecutingAssemblyDirectory(), AppSettings.k_databaseFile);

            var sourceDbFile = new FileInfo(sourceMdbPath);
            //remove readonly attribute from database file
            sourceDbFile.IsReadOnly = false;

            // The product name and manufacturer must be set before InitAppFolders, because the
            // folder paths come from them.
            AppFolderManager.ProductName = Program.ProductName;
            AppFolderManager.Manufacturer = Program.Manufacturer;
            AppFolderManager.InitAppFolders();

            var targetDatabaseDir = AppFolderManager.DatabaseFolder;

            if (!Directory.Exists(targetDatabaseDir))
            {
                Directory.CreateDirectory(targetDatabaseDir);
            }

            //assign ntfs user rights to database folder
            try
            {
                Process ntfsRights = new Process();
                // /T recurses into the tree, /E edits the ACL instead of replacing it, and /G
                // Users:F grants the Users group full control. This lets non-admin users write to
                // the database.
                string argument = string.Format(" \"{0}\" /T /E /G Users:F", targetDatabaseDir);
                ntfsRights.StartInfo = new ProcessStartInfo("cacls.exe", argument);
                // The process is not waited on, so the copy below can run before the rights are
                // applied.
                ntfsRights.Start();
            }
            catch (Exception)
            {
            }

            var targetMdbPath = AppSettings.GetDatabaseFilePath();
            // Copies the shipped database only when none is present, so reinstalling keeps existing
            // data.
            if (!File.Exists(targetMdbPath))
            {
                File.Copy(sourceMdbPath, targetMdbPath, true);
            }

            Logger.WriteInfo("Application installed");
        }

        #endregion Private methods

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion Component Designer generated code
    }
}
