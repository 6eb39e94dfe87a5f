/*
 * Moves device models between the in-memory entity repository and exported files, and answers a
 * few lookups over that repository. Export serializes a model, either straight to the path picked
 * in a save dialog or to a temporary file that is then zipped with a password into that path.
 * Import reads such a file back, unzipping first when its extension matches the zipped one, then
 * rebuilds the model under an existing or newly added brand. The asynchronous import reports
 * through a static event whose subscribers are dropped after each completion.
 */
namespace CalraVia.IRSplit.Core
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Common;
    using Common.Diagnostics;
    using Common.IO;
    using Common.IO.Compression;
    using Common.Patterns;
    using Entities;
    using Exporting;
    using Security;
    using Serializing;
    using UI.Common.Forms;

    public static class DatabaseTasks
    {
        #region private static fields

        /// <summary>
        /// Captured once at type initialization and used by the lookup and import methods; a few
        /// members fetch the same singleton directly instead.
        /// </summary>
        private static readonly EntityRepository ms_entityRepository = Singleton<EntityRepository>.Instance;
        
        /// <summary>
        /// Backing delegate for ImportModelCompleted. _ImportModelAsync invokes it and then sets it
        /// to null, so a subscription fires for the next completed import only.
        /// </summary>
        private static EventHandler<EventArgs<ImportModelResult>> ms_importModelCompletedDelegate;
        #endregion

        #region private static methods

        /// <summary>
        /// First looks for a brand with the exported brand's GUID in any database. Failing that, it
        /// takes the first brand in databaseType whose name matches case-insensitively, so "Alpha"
        /// matches "ALPHA". Returns null when neither search finds one.
        /// </summary>
        private static Brand _TryFindOwnerBrand(ExportedModel expModel, eDatabaseType databaseType)
        {
            //first search by brand id
            IEnumerable<Brand> foundBrandsGuid = ms_entityRepository.Brands.Where(b => b.GUID == expModel.Brand.Guid);
            if (foundBrandsGuid.Count() > 0)
            {
                return foundBrandsGuid.First();
            }
            //then by brand name
            IEnumerable<Brand> foundBrandsName = ms_entityRepository.Brands.Where(b => b.Name.ToLower() == expModel.Brand.Name.ToLower() && b.DatabaseType == databaseType);
            Brand ownerBrand = foundBrandsName.FirstOrDefault();
            return ownerBrand;
        }

        /// <summary>
        /// Walks the brands of the given database in repository order and returns model 0 of the
        /// first brand that has any model; returns null when none does.
        /// </summary>
        private static Model _TryGetFirstAvailableModel(eDatabaseType databaseType)
        {
            IEnumerable<Brand> brands = Singleton<EntityRepository>.Instance.Brands.Where(b => b.DatabaseType == databaseType);
            foreach (Brand br in brands)
            {
                if (br.Models.Count() > 0)
                {
                    Model firstModel = br.Models[0];
                    return firstModel;
                }
            }
            return null;
        }

        #endregion

        #region public static event

        public static event EventHandler<EventArgs<ImportModelResult>> ImportModelCompleted
        {
            add { ms_importModelCompletedDelegate += value; }
            remove { ms_importModelCompletedDelegate -= value; }
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Shows a save dialog filtered to the zipped or plain extension, chosen by
        /// AppSettings.CompressFiles; cancelling returns CancelledByUser without writing anything.
        /// </summary>
        public static eExportModelResult ExportModel(IModel model, eDatabaseType sourceDatabaseType)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.InitialDirectory = AppFolderManager.MyDocumentsFolder;
                sfd.FileName = model.Name;
                AppSettings appSettings = Singleton<AppSettings>.Instance;
                DialogFilterBuilder filterBuilder = new DialogFilterBuilder();
                if (appSettings.CompressFiles)
                {
                    filterBuilder.AddFileExtensions(appSettings.ZippedExportedModelFileExtension);
                }
                else
                {
                    filterBuilder.AddFileExtensions(appSettings.PlainExportedModelFileExtension);
                }
                sfd.Filter = filterBuilder.ToDialogFilter();
                DialogResult result = sfd.ShowDialog();
                if (result != DialogResult.OK) return eExportModelResult.CancelledByUser;

                FileInfo fileInfo = new FileInfo(sfd.FileName);
                if (appSettings.CompressFiles)  //zip compression
                {
                    string tempFolder = AppFolderManager.GetFolder(eAppFolderType.TemporaryFolder);
                    string tempDestFilename = Path.Combine(tempFolder, fileInfo.Name);
                    // The uncompressed copy goes to the temporary folder under the chosen file
                    // name minus one trailing 'z', matched case-insensitively, so remote.xyz
                    // becomes remote.xy. The zip is then written to the dialog path and the
                    // temporary copy deleted before the inner export's result is returned.
                    if (tempDestFilename.ToLower().EndsWith("z"))
                    {
                        tempDestFilename = tempDestFilename.Substring(0, tempDestFilename.Length - 1);////trim the last z
                    }
                    eExportModelResult retVal = ExportModel(model, tempDestFilename, sourceDatabaseType);
                    ZipCompressionService.Compress(tempDestFilename, sfd.FileName,
                                                   PasswordRepository.ExportedModelPassword);
                    File.Delete(tempDestFilename); // remove temp uncompressed file
                    return retVal;
                }

                return ExportModel(model, sfd.FileName, sourceDatabaseType);
            }
        }

        /// <summary>
        /// Both arguments must be non-null. Ok is returned whenever Serialize returns normally, so
        /// an exception from the serializer is the only way a failure reaches the caller.
        /// </summary>
        public static eExportModelResult ExportModel(IModel model, string fileName, eDatabaseType sourceDatabaseType)
        {
            Check.ValidateNotNullPrecondition(model);
            Check.ValidateNotNullPrecondition(fileName);
            ExportedModelSerializer.Serialize(model, fileName, sourceDatabaseType);
            return eExportModelResult.Ok;
        }

        /// <summary>
        /// A model with the same GUID already in the repository short-circuits with
        /// ModelAlreadyExists carrying expModel, and nothing is changed.
        /// </summary>
        public static ImportModelResult ImportModel(ExportedModel expModel, eDatabaseType currentDatabaseType)
        {
            //se il modello esiste già lo restituisco semplicemente
            Model model = ms_entityRepository.TryGetModel(expModel.Guid);
            if (model != null)
            {
                return new ImportModelResult(eImportModelResult.ModelAlreadyExists, expModel);
            }
            //otherwise
            eDatabaseType destDb = currentDatabaseType;
            // Models exported from InstallerPersonal always go back into InstallerPersonal
            // whatever the current database is; all others go into currentDatabaseType.
            if (expModel.SourceDatabaseType == eDatabaseType.InstallerPersonal)
            {
                destDb = eDatabaseType.InstallerPersonal;
            }
            Brand ownerBrand = _TryFindOwnerBrand(expModel, destDb);

            //creo la marca nel caso (installerprivate) o se non l'ho trovata (non installerprivate)
            if (ownerBrand == null)
            {
                ownerBrand = ms_entityRepository.AddBrand(expModel.Brand.Name, destDb);
            }

            //faccio salvare le modifiche (ciclo su wave)
            model = ownerBrand.ImportModel(expModel.Guid, expModel.Name);
            // Each exported wave becomes a new waveform on the model, keeping its carrier
            // frequency, segments, search tags and description.
            foreach (ExportedWave expWave in expModel.Waves)
            {
                //creo l'onda e le aggiungo alla destinazione
                WaveForm wf = model.CreateNewWaveForm(expWave.CarrierFreq, expWave.Segments, expWave.SearchTags);
                wf.Description = expWave.Desc;
                model.AddWaveForm(wf);
            }
            foreach (ExportedModeCapability expModeCap in expModel.ModeCaps)
            {
                // The exported capability id is cast to eModeId and used as a key into the model's
                // existing capability table. The exported values are then copied onto that entry.
                var modeId = (eModeId) expModeCap.Id;
                var destModeCap = model.ModeCapabilities[modeId];
                expModeCap.CopyTo(destModeCap);
            }
            //restituisco l'oggetto creato
            return new ImportModelResult(eImportModelResult.Ok);
        }

        /// <summary>
        /// Thread-pool callback. data must be an object array holding the ExportedModel at index 0
        /// and the eDatabaseType at index 1, as built by ImportModelAsync. Handlers run on the pool
        /// thread with a null sender, and all subscribers are removed afterwards.
        /// </summary>
        private static void _ImportModelAsync(object data)
        {
            object[] args = (object[]) data;
            ExportedModel exportedModel = (ExportedModel) args[0];
            eDatabaseType newDatabaseType = (eDatabaseType) args[1];
            ImportModelResult result = ImportModel(exportedModel, newDatabaseType);
            if (ms_importModelCompletedDelegate != null)
            {
                ms_importModelCompletedDelegate(null, new EventArgs<ImportModelResult>(result));
            }
            ms_importModelCompletedDelegate = null;
        }

        /// <summary>
        /// Returns at once; the outcome arrives only through ImportModelCompleted, which has to be
        /// subscribed again before each call.
        /// </summary>
        public static void ImportModelAsync(ExportedModel exportedModel, eDatabaseType databaseType)
        {
            ThreadPool.QueueUserWorkItem(_ImportModelAsync, new object[] {exportedModel, databaseType});
        }

        /// <summary>
        /// A null load result is reported as an Error result rather than as an exception.
        /// </summary>
        public static ImportModelResult ImportModel(string fileName, eDatabaseType currentDatabaseType)
        {
            ExportedModel expModel = TryLoadExportedModel(fileName);
            if (expModel == null)
            {
                return new ImportModelResult(eImportModelResult.Error);
            }
            return ImportModel(expModel, currentDatabaseType);
        }

        public static ExportedModel TryLoadExportedModel(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            ExportedModel expModel;
            // Compared case-insensitively with FileInfo.Extension, which includes the leading dot.
            if (fileInfo.Extension.ToLower() == Singleton<AppSettings>.Instance.ZippedExportedModelFileExtension.ToLower())
            {
                string tempFolder = AppFolderManager.GetFolder(eAppFolderType.TemporaryFolder);
                // A new GUID as the file name gives each call its own temporary file. The
                // decompressed file is deleted once it has been deserialized.
                string tempDestFilename = Path.Combine(tempFolder, Guid.NewGuid().ToString());
                ZipCompressionService.Decompress(fileName, tempDestFilename, PasswordRepository.ExportedModelPassword);
                expModel = ExportedModelSerializer.Deserialize(tempDestFilename);
                File.Delete(tempDestFilename);
            }
            else
            {
                expModel = ExportedModelSerializer.Deserialize(fileName);
            }
            return expModel;
        }

        public static bool ModelExists(ExportedModel expModel)
        {
            return ms_entityRepository.TryGetModel(expModel.Guid) != null;
        }

        /// <summary>
        /// Search order: CalraViaPersonal with no policy check, then CalraViaPublic if the current
        /// user's database policy allows viewing it. InstallerPersonal comes last, if allowed and
        /// skipInstallerPersonalDb is false. Returns null when every allowed database yields
        /// nothing.
        /// </summary>
        public static Model TryGetFirstAvailableModel(bool skipInstallerPersonalDb)
        {
            //prima controlla InstallerPrivate
            Model firstModel = _TryGetFirstAvailableModel(eDatabaseType.CalraViaPersonal);
            if (firstModel != null)
            {
                return firstModel;
            }
            // The policy returned for ePolicyId.Database is cast directly, so any other policy
            // type throws InvalidCastException.
            DatabasePolicy databasePolicy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
            if (databasePolicy.CanViewDatabase(eDatabaseType.CalraViaPublic))
            {
                firstModel = _TryGetFirstAvailableModel(eDatabaseType.CalraViaPublic);
                if (firstModel != null)
                {
                    return firstModel;
                }
            }
            if (!skipInstallerPersonalDb && databasePolicy.CanViewDatabase(eDatabaseType.InstallerPersonal))
            {
                firstModel = _TryGetFirstAvailableModel(eDatabaseType.InstallerPersonal);
                if (firstModel != null)
                {
                    return firstModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses GetModel rather than TryGetModel, and the removal goes through the model's own
        /// brand.
        /// </summary>
        public static void DeleteModel(Guid modelId)
        {
            EntityRepository entityRepository = Singleton<EntityRepository>.Instance;
            Model model = entityRepository.GetModel(modelId);
            model.Brand.RemoveModel(model);
        }

        #endregion
    }
}
