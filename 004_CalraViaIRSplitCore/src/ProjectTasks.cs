/*
 * Static operations on a Project: compile it to an in-memory image or to a binary file with an
 * optional text log, save it as XML or as a password-protected zip, open either form again, and
 * validate it. Save zips when CompressFiles is set, and Open unzips when the file has the zipped
 * extension. Both use the project password and the temporary folder for the intermediate XML.
 * Settings are read from the AppSettings singleton on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.IO.Compression;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Compiling;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Core.Serializing;
using CalraVia.IRSplit.Core.Validators;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.UI.Common.Forms;
using System.Text;
using Error = CalraVia.IRSplit.Core.Validators.Error;

namespace CalraVia.IRSplit.Core
{
    public static class ProjectTasks
    {
        #region Consts

        private const string k_compiledStreamFileExt = ".compiled";
        private const string k_logFileExt = ".log";

        #endregion

        /// <summary>
        /// Compiles without touching disk. The second argument is the negation of UseScenarios and
        /// the threshold comes from the settings, as in CompileToFile, so keep the two calls in
        /// step.
        /// </summary>
        public static Memory Compile(Project project)
        {
            Check.ValidateNotNullPrecondition(project);
            var compiler = new ProjectCompiler();
            var memory = compiler.Compile(project, !project.UseScenarios, Singleton<AppSettings>.Instance.SegmentClusterPercentageThreshold);
            return memory;
        }

        /// <summary>
        /// Interactive variant: the dialog opens in the documents folder with the project name, and
        /// Cancel does nothing. Any exception from compiling or writing is shown in an error box
        /// instead of reaching the caller.
        /// </summary>
        public static void CompileToFile(Project project)
        {
            Check.ValidateNotNullPrecondition(project);

            using (var dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.InitialDirectory = AppFolderManager.MyDocumentsFolder;
                dialog.DefaultExt = k_compiledStreamFileExt;
                // The filter is description|pattern, and here both parts are *.compiled.
                dialog.Filter = "*" + k_compiledStreamFileExt + "|*" + k_compiledStreamFileExt;
                dialog.FileName = project.Name;
                var result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string compiledStreamFileName = dialog.FileName;
                    // The log name appends the log extension to the full chosen name, so
                    // Demo.compiled gets Demo.compiled.log.
                    string logFileName = dialog.FileName + k_logFileExt;
                    try
                    {
                        CompileToFile(project, compiledStreamFileName, logFileName);
                    }
                    catch (Exception ex)
                    {
                        MsgBox.ShowError(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Writes the compiled bytes to compiledStreamFileName, replacing any existing file. It
        /// then writes the log tree only when logFileName is neither null nor empty. Exceptions
        /// propagate to the caller.
        /// </summary>
        public static void CompileToFile(Project project, string compiledStreamFileName, string logFileName)
        {
            var compiler = new ProjectCompiler();
            var memory = compiler.Compile(project, !project.UseScenarios, Singleton<AppSettings>.Instance.SegmentClusterPercentageThreshold);

            ReadOnlyCollection<byte> bytes = memory.GetBytes();

            using (var stream = new FileStream(compiledStreamFileName, FileMode.Create))
            {
                var binaryWriter = new BinaryWriter(stream);
                binaryWriter.Write(bytes.ToArray());
                binaryWriter.Close();
            }

            if (!string.IsNullOrEmpty(logFileName))
            {
                LogInfo virtualStream = memory.GetLog();

                using (var stream = new FileStream(logFileName, FileMode.Create))
                {
                    var stWriter = new StreamWriter(stream);
                    // Rendering starts at level 0, so a dashed separator precedes each top-level
                    // field.
                    stWriter.Write(_CreateLoggingInfo(virtualStream, 0).ToString());
                    stWriter.Close();
                }
            }
        }

        /// <summary>
        /// Reuses the stored file name when there is one. Otherwise it goes through SaveAs, and if
        /// the user cancels there, the project stays unsaved and keeps its dirty flag.
        /// </summary>
        public static void Save(Project project)
        {
            Check.ValidateNotNullPrecondition(project);

            if (!string.IsNullOrEmpty(project.FileName))
            {
                Save(project, project.FileName);
                return;
            }
            SaveAs(project);
        }

        /// <summary>
        /// Serializes the project and writes it to fileName, or to a zip when CompressFiles is set.
        /// The project takes the final name and loses its dirty flag only after the write has
        /// succeeded.
        /// </summary>
        public static void Save(Project project, string fileName)
        {
            Check.ValidateNotNullPrecondition(project);
            Check.ValidateNotNullPrecondition(fileName);

            var xDocument = ProjectSerializer.Serialize(project);

            var settings = Singleton<AppSettings>.Instance;
            if (settings.CompressFiles)
            {
                var fileInfo = new FileInfo(fileName);
                // The extensions are compared case-insensitively, and any other extension is
                // swapped for the zipped one. For example, Demo.txt becomes Demo plus the zipped
                // extension, and a name with no extension simply gets it appended.
                if (fileInfo.Extension.ToLower() != settings.ZippedProjectFileExtension.ToLower())
                {
                    var filePathWithoutExt = fileInfo.FullName.Substring(0, fileInfo.FullName.Length - fileInfo.Extension.Length);
                    fileName = filePathWithoutExt + settings.ZippedProjectFileExtension;
                }

                // fileInfo still holds the name as passed, so the intermediate XML takes that name
                // in the temporary folder. A trailing z or Z is dropped, so a hypothetical
                // Demo.abz is written as Demo.ab before zipping.
                string extractedFolder = AppFolderManager.GetFolder(eAppFolderType.TemporaryFolder);

                var xDocumentFile = Path.Combine(extractedFolder, fileInfo.Name);
                if (xDocumentFile.ToLower().EndsWith("z"))
                    xDocumentFile = xDocumentFile.Substring(0, xDocumentFile.Length - 1);
                xDocument.Save(xDocumentFile);

                // Zips the XML into the final file under the same password Open decompresses with,
                // then removes the intermediate copy.
                ZipCompressionService.Compress(xDocumentFile, fileName, PasswordRepository.ProjectPassword);
                File.Delete(xDocumentFile);
            }
            else
                xDocument.Save(fileName);

            project.FileName = fileName;
            project.ClearDirtyFlag();
        }

        /// <summary>
        /// The filter and default extension follow CompressFiles, so the offered file type matches
        /// what Save will write. Cancelling saves nothing.
        /// </summary>
        public static void SaveAs(Project prj)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.InitialDirectory = AppFolderManager.MyDocumentsFolder;

                var settings = Singleton<AppSettings>.Instance;
                var builder = new DialogFilterBuilder();
                if (settings.CompressFiles)
                {
                    builder.AddFileExtensions(settings.ZippedProjectFileExtension);
                    dialog.DefaultExt = settings.ZippedProjectFileExtension;
                }
                else
                {
                    builder.AddFileExtensions(settings.PlainProjectFileExtension);
                    dialog.DefaultExt = settings.PlainProjectFileExtension;
                }

                dialog.Filter = builder.ToDialogFilter();
                dialog.FileName = prj.Name;
                var result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                    Save(prj, dialog.FileName);
            }
        }

        /// <summary>
        /// Returns the project, or null when Deserialize yields null, with any errors in
        /// resultErrorList. FileName is set to the path passed in even for a zip, so a later Save
        /// goes back there.
        /// </summary>
        public static Project Open(string fileName, out ReadOnlyCollection<Error> resultErrorList)
        {
            Check.ValidateNotNullPrecondition(fileName);
            Check.ValidatePrecondition(File.Exists(fileName));

            var errors = new List<Error>();
            // The read-only collection is a live view over errors, so errors that Deserialize adds
            // below appear in it.
            resultErrorList = new ReadOnlyCollection<Error>(errors);

            string currentFileName = fileName;

            var fileInfo = new FileInfo(fileName);
            string tmpFileName = null;
            // A zip is recognized by extension alone, compared case-insensitively. CompressFiles
            // is not consulted, so both forms open whatever the setting is.
            if (fileInfo.Extension.ToLower() == Singleton<AppSettings>.Instance.ZippedProjectFileExtension.ToLower())
            {
                string extractedFolder = AppFolderManager.GetFolder(eAppFolderType.TemporaryFolder);

                // A fresh Guid name keeps the extracted copy from clashing with other files in the
                // temporary folder.
                tmpFileName = Path.Combine(extractedFolder, Guid.NewGuid().ToString());
                // Decompresses with the same ProjectPassword that Save compresses with.
                ZipCompressionService.Decompress(fileName, tmpFileName, PasswordRepository.ProjectPassword);
                fileName = tmpFileName;
            }

            Project prj;
            using (var stream = new FileStream(fileName, FileMode.Open))
            {
                prj = ProjectSerializer.Deserialize(stream, errors);
                if (prj != null)
                {
                    prj.FileName = currentFileName;
                    prj.ShrinkScenarios();
                    // The dirty flag is cleared last, so the project opens as unmodified whatever
                    // ShrinkScenarios changed.
                    prj.ClearDirtyFlag();
                }
            }
            // The delete comes after the using block, because the open FileStream would otherwise
            // still hold the file.
            if (tmpFileName != null)
                File.Delete(tmpFileName);

            return prj;
        }

        /// <summary>
        /// Builds a project validator and runs it, then returns its IsValid result and hands back
        /// its ErrorList.
        /// </summary>
        public static bool Validate(Project project, out ReadOnlyCollection<Error> errorList)
        {
            Validator validator = Validator.CreateProjectValidator(project);
            validator.Validate();
            errorList = validator.ErrorList;
            return validator.IsValid;
        }

        /// <summary>
        /// Renders a log node and then its fields, depth-first. Each node gives one line: the name
        /// with hex offset and size, the name again, then =&gt; and the hex value. For a node
        /// Header at address 16 with size 4, the line starts Header (Offset: 10 Size: 4)Header
        /// =&gt; . Level adds no indentation; it only puts a dashed line before each direct field
        /// of the root.
        /// </summary>
        private static StringBuilder _CreateLoggingInfo(LogInfo logInfo, int level)
        {
            var sb = new StringBuilder();

            sb.Append(string.Format("{0} (Offset: {1} Size: {2})",
                                    logInfo.Name,
                                    logInfo.Address.ToString("X"),
                                    logInfo.Size.ToString("X")));
            sb.Append(logInfo.Name);
            sb.Append("  => ");
            sb.Append(logInfo.HexValue);
            sb.AppendLine();
            foreach (LogInfo li in logInfo.Fields)
            {
                if (level == 0)
                    sb.AppendLine("------------------------------------------------------------------------------------------------------");
                sb.Append(_CreateLoggingInfo(li, level + 1).ToString());
            }

            return sb;
        }
    }
}
