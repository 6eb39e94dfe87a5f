using System;
using System.Configuration;
using System.IO;
using System.Threading;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Configuration;
using CalraVia.IRSplit.Common.Data;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Reflection;
using CalraVia.IRSplit.Core.Globalization;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Network.PelsaRio.Settings;

namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// Classe che memorizza tutti i parametri applicazione.
    /// </summary>
    public class AppSettings : Singleton<AppSettings>,
        IEntitiesSettings,
        IPelsarioSettings
    {
        #region Private Constants

        /// <summary>
        /// Il timeout per l'uscita dalla procedura di cattura di un segnale dal telecomando passato il quale il driver chiude la porta di ricezione dell'Ircube.
        /// </summary>
        /// <value>A good value is 20s.</value>
        private const int k_waveCaptureTimeout = 20000; //20s 

        /// <summary>
        ///  La sezione in cui viene memorizzata la scelta della lingua corrente nel file app.ini.
        /// </summary>
        private const string k_iniLocalizationSection = "Localization";

        /// <summary>
        ///  La chiave in cui viene memorizzata la scelta della lingua corrente nel file app.ini.
        /// </summary>
        private const string k_iniLanguageKey = "Language";

        /// <summary>
        /// L'estensione dei file dei modelli esportati senza compressione.
        /// </summary>
        private const string k_plainExportedModelFileExtension = ".expmod";


        /// <summary>
        /// L'estensione dei file dei modelli esportati con compressione.
        /// </summary>
        private const string k_zippedExportedModelFileExtension = ".expmodz";

        /// <summary>
        /// Indica se i file dei progetti devono essere compressi o no.
        /// </summary>
        private const string k_compressFilesKey = "compressFiles";

        /// <summary>
        /// Indica qual'è la soglia del numero di cluster dopo il quale il segnale viene tagliato.
        /// </summary>
        private const string k_waveSegmentClusterPercentageThresholdKey = "waveSegmentClusterPercentageThreshold";

        /// <summary>
        /// Indica se i segnali devono essere compressi o no.
        /// <para>NOTA: Il clustering e la riduzione non hanno alcun effetto se la compressione di un segnale è attiva.</para>
        /// </summary>
        private const string k_compressWaveskey = "compressWaves";

        /// <summary>
        /// La chiave dinamica della stringa di connessione.
        /// </summary>
        private const string k_dynamicConnStringKey = "dynamicConnString";

        /// <summary>
        /// La chiave statica della stringa di connessione.
        /// </summary>
        private const string k_connStringKey = "connString";

        /// <summary>
        /// L'estensione per i progetti non compressi.
        /// </summary>
        private const string k_plainProjectFileExtension = ".irsplit";

        /// <summary>
        /// L'estensione per i progetti compressi.
        /// </summary>
        private const string k_zippedProjectFileExtension = ".irsplitz";

        /// <summary>
        /// Il nome del file di database.
        /// </summary>
        public const string k_databaseFile = "IrSplit.mdb";
		/// <summary>
		/// Il minimo valore percentuale per il campo 'ponderatore tolleranza matching' (PTM).
		/// </summary>
		public const int k_minWaveMatchTolerancePerc = 15;
	   /// <summary>
		/// Il massimo valore percentuale per il campo 'ponderatore tolleranza matching' (PTM).
		/// </summary>
		public const int k_maxWaveMatchTolerancePerc = 30;

        #endregion

        #region Private Data

        //NOTA: vedi documentazione di ogni proprietà per il suo significato.
        private readonly int m_segmentClusterPercentageThreshold;
        /// <summary>
        /// Stays null when the configured database file is missing, which makes ConnectionString
        /// fall back to the dynamic string.
        /// </summary>
        private readonly string m_connString;
        private readonly string m_dynamicConnString;

        /// <summary>
        /// The mutable fields below are the runtime user settings written back by Save.
        /// </summary>
        private string m_waveCapturePortName;
        private string m_pelsarioPortName;
        private eWaveCaptureSource m_waveCaptureSource;
        private int m_waveMatchTolerancePerc;
        private eLanguageId m_languageId;
        /// <summary>
        /// Read once at construction from the application configuration; changes to the config take
        /// effect only after restart.
        /// </summary>
        private readonly bool m_compressWaves;
        private readonly bool m_compressFiles;
        private readonly byte m_brandCode;
        #endregion

        #region Event Members

        /// <summary>
        /// Raised only when the id actually changes and no LanguageChanging handler cancelled the
        /// change.
        /// </summary>
        public EventHandler LanguageChanged;
        public EventHandler<CancelableEventArgs<Language>> LanguageChanging;
        #endregion

        #region Constructors

        /// <summary>
        /// Ctor. Inizializza il singleton.
        /// </summary>
        private AppSettings()
        {
            // Default used when app.ini is missing or holds a value no supported language matches.
            m_languageId = eLanguageId.English;

            // The brand code comes from the assembly metadata, not from the configuration file.
            var appParamsAssemblyParser = new AppParamsAssemblyParser();
            appParamsAssemblyParser.Parse();
            m_brandCode = appParamsAssemblyParser.BrandCode;

            //Legge i parametri di configurazione
            var appConfig = new AppSettingsReader();
            // The casts throw if the key is missing or not convertible, so these config entries
            // are required.
            m_segmentClusterPercentageThreshold = (int) appConfig.GetValue(k_waveSegmentClusterPercentageThresholdKey,
                                                                           typeof (int));

            m_compressWaves = (bool) appConfig.GetValue(k_compressWaveskey, typeof (bool));
            m_compressFiles = (bool) appConfig.GetValue(k_compressFilesKey, typeof (bool));

            //Legge gli user settings (quelli che possono essere cambiati a run time e salvati).
            UserSettings usrSettings = UserSettings.Default;

            m_waveCapturePortName = usrSettings.waveCaptureComPort;
            m_pelsarioPortName = usrSettings.pelsarioComPort;

            string strWaveCaptureSource = usrSettings.waveCaptureSource;
            // Enum.Parse throws on a stored name that is not an eWaveCaptureSource member, which
            // aborts construction of the singleton.
            m_waveCaptureSource = (eWaveCaptureSource) Enum.Parse(typeof (eWaveCaptureSource), strWaveCaptureSource);

            m_waveMatchTolerancePerc = usrSettings.percentageWaveMatchTolerance;

			// Clamps the stored tolerance into 15..30; for example a saved 40 becomes 30 and a
			// saved 5 becomes 15.
			if (m_waveMatchTolerancePerc < k_minWaveMatchTolerancePerc)
			{
				m_waveMatchTolerancePerc = k_minWaveMatchTolerancePerc;
			}
			else if (m_waveMatchTolerancePerc > k_maxWaveMatchTolerancePerc)
			{
				m_waveMatchTolerancePerc = k_maxWaveMatchTolerancePerc;
			}

            //Legge la stringa di connesione dalla configurazioe.
            string connectionString = ConfigurationManager.ConnectionStrings[k_connStringKey].ConnectionString;

            //Se il file a cui punta la stringa di connessione esiste, usa tale stringa come stringa di connessione.
            string filePath = ConnectionStringHelper.TryExtractDataSourcePart(connectionString);
            // The static string is kept only when its data source names an existing file.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                m_connString = connectionString;
            }

            //Legge la stringa di connessione dinamica dalla configurazioe.
            string dynamicConnString = ConfigurationManager.ConnectionStrings[k_dynamicConnStringKey].ConnectionString;
            //Sostituisce il placeholder con il percorso effettivo corrente di installazione dell'applicazione.
            m_dynamicConnString = string.Format(dynamicConnString, GetDatabaseFilePath());

            //Legge l'ultima lingua salvata dal file .ini
            string iniFilePath = _GetIniFilePath();
            // A missing app.ini is normal on first run; the language stays English.
            if (File.Exists(iniFilePath))
            {
                var ifm = new IniFileManager(iniFilePath);
                string iniValue = ifm.GetString(k_iniLocalizationSection, k_iniLanguageKey);

                // Unknown or empty ini values yield null and leave the current language unchanged.
                var language = LanguageRepository.Instance.TryGetLanguageFromIniValue(iniValue);
                if (language != null)
                {
                    m_languageId = language.Id;
                }
            }
        }


        /// <summary>
        /// Restituisce il percorso assoluto del file .ini (non deve necessariamente esistere).
        /// </summary>
        /// <returns>Il percorso assoluto del file .ini.</returns>
        private string _GetIniFilePath()
        {
            string applicationDataFolder = AppFolderManager.GetFolder(eAppFolderType.ApplicationData);
            return Path.Combine(applicationDataFolder, "app.ini");
        }
        #endregion

        #region Properties

        /// <summary>
        /// Restituisce il timeout di cattura di un segnale.
        /// </summary>
        /// <value>Il tempo di timeout.</value>
        public int WaveCaptureTimeout
        {
            get { return k_waveCaptureTimeout; }
        }

        #region -- Configuration parameters --
        /// <summary>
        /// Restituisce un valore che indica se si deve comprimere (vero) o no (falso) i file del progetto.
        /// </summary>
        public bool CompressFiles
        {
            get { return m_compressFiles; }
        }

        /// <summary>
        /// Restituisce un valore che indica se si deve comprimere (vero) o no (falso) i segnali.
        /// </summary>
        public bool CompressWaves
        {
            get { return m_compressWaves; }
        }
        #endregion

        /// <summary>
        /// Salva le impostazioni utente.
        /// </summary>
        public void Save()
        {
            #region Csl

            //Salva le impostazioni utente (quelle configurabili a runtime).
            UserSettings usrSettings = UserSettings.Default;

            // Stored as the enum name so the constructor can read it back with Enum.Parse.
            usrSettings.waveCaptureSource = m_waveCaptureSource.ToString();
            usrSettings.waveCaptureComPort = m_waveCapturePortName;
            usrSettings.pelsarioComPort = m_pelsarioPortName;
            usrSettings.percentageWaveMatchTolerance = m_waveMatchTolerancePerc;

            usrSettings.Save();

            string iniFilePath = _GetIniFilePath();
            var ifm = new IniFileManager(iniFilePath);
            // The language goes to app.ini rather than the user settings, so it is read from there
            // at startup.
            ifm.Write(k_iniLocalizationSection, k_iniLanguageKey, Language.IniFileValue);

            #endregion
        }

        /// <summary>
        /// Restituisce/imposta il nome del porta seriale su cui è connesso il PelsaRio.
        /// </summary>
        /// <value>Il nome della porta seriale.</value>
        /// <exception cref="PreconditionException">value is null.</exception>
        /// <exception cref="PreconditionException">value</exception>
        public string PelsarioPortName
        {
            get { return m_pelsarioPortName; }

            set
            {
                Check.ValidateNotNullPrecondition(value);
                // Only port names are accepted: "COM3" on Windows, "/dev/ttyACM0" under Mono.
                Check.ValidatePrecondition(value.StartsWith("COM") || value.StartsWith("/dev/"));

                m_pelsarioPortName = value;
            }
        }

        /// <summary>
        /// Restituisce/imposta il nome del porta seriale su cui è connesso il Wave Capture Device.
        /// </summary>
        /// <value>Il nome della porta seriale.</value>
        /// <exception cref="PreconditionException">value is null.</exception>
        /// <exception cref="PreconditionException">value</exception>
        public string WaveCapturePortName
        {
            get { return m_waveCapturePortName; }

            set
            {
                Check.ValidateNotNullPrecondition(value);
                // Same rule as PelsarioPortName: non-null and a port name.
                Check.ValidatePrecondition(value.StartsWith("COM") || value.StartsWith("/dev/"));

                m_waveCapturePortName = value;
            }
        }

        /// <summary>
        /// Restituisce la stringa di connessione da usare per aprire il database. 
        /// <para>Se nel file di configurazione del progetto la stringa di connessione conteneva un puntatore ad un database e il file puntato esiste, la proprietà restituisce la stringa di connessione statica altrimenti la stringa dinamica.</para>
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (!string.IsNullOrEmpty(m_connString))//Se è stata definita una stringa di connessione statica
                {
                    return m_connString; //Restituisce la stringa di connessione statica
                }

                return m_dynamicConnString;//Altrimenti restituisce la stringa di connessione dinamica
            }
        }

        #region Last Used Values

        /// <summary>
        /// Restituisce/imposta il tipo di sorgente di cattura di un segnale.
        /// </summary>
        /// <value>Il tipo di sorgente di cattura</value>
        public eWaveCaptureSource WaveCaptureSource
        {
            get { return m_waveCaptureSource; }
            set { m_waveCaptureSource = value; }
        }
        #endregion

        #region File Extensions
        public string PlainProjectFileExtension
        {
            get { return k_plainProjectFileExtension; }
        }

        public string ZippedProjectFileExtension
        {
            get { return k_zippedProjectFileExtension; }
        }

        public string PlainExportedModelFileExtension
        {
            get { return k_plainExportedModelFileExtension; }
        }

        public string ZippedExportedModelFileExtension
        {
            get { return k_zippedExportedModelFileExtension; }
        }
        #endregion

        public ushort DefaultCarrierFrequency
        {
            get { return (ushort) eCarrierFrequency.CF_38KHz; }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Restituisce un valore che contiene il percorso assoluto del file che contiene le informazioni del databease IrSplit.
        /// La proprietà non valida la validità del percorso.
        /// </summary>
        /// <returns>Il percorso assoluto del file di database</returns>
        public static string GetDatabaseFilePath()
        {
            return Path.Combine(AppFolderManager.DatabaseFolder, k_databaseFile);
        }
        #endregion

        #region IEntitiesSettings

        /// <summary>
        /// Restituisce/imposta la lingua corrente.
        /// </summary>
        public Language Language
        {
            // Throws if the id is not registered in LanguageRepository.
            get { return LanguageRepository.Instance.GetLanguage(m_languageId); }
            set
            {
#pragma warning disable 219
                // A cancel from LanguageChanging does not undo this, because the new id is
                // assigned and saved before the event is raised.
                bool isLanguageChanged = m_languageId != value.Id;

                var e = new CancelableEventArgs<Language>(value);
                m_languageId = value.Id;
                Save();

                // The event fires only on a real change, so setting the same language never raises
                // it and cannot be cancelled.
                if (isLanguageChanged && LanguageChanging != null)
                {
                    LanguageChanging(this, e);
                }

                if (e.Cancel)
                {
                    return;
                }

                // Sets the UI culture of the calling thread only; other threads keep their
                // culture.
                Thread.CurrentThread.CurrentUICulture = value.CultureInfo;

                if (isLanguageChanged && LanguageChanged != null)
                {
                    LanguageChanged(this, EventArgs.Empty);
                }
#pragma warning restore 219
            }
        }

        public int SegmentClusterPercentageThreshold
        {
            get { return m_segmentClusterPercentageThreshold; }
        }

	    /// <summary>
	    /// Stored as an integer percentage and exposed as a fraction: a stored 20 reads as 0.20.
	    /// </summary>
	    public double WaveMatchTolerancePerc
	    {
		    get
		    {
			    double ptm = m_waveMatchTolerancePerc;
			    return ptm/100.0;
		    }

			// Accepts 0..1 and rounds, so 0.257 stores 26; the 15..30 clamp is applied only
			// when loading, not here.
			set
			{
				Check.ValidatePrecondition(value >= 0 && value <= 1);
				m_waveMatchTolerancePerc = (int) Math.Round(value*100);
			}
	    }

	    public bool CheckWaveUniquenessOnAdding
        {
            get { return false; }
        }
        public ushort ObjectModel
        {
            get { return (ushort)eObjectModel.IRCUBE; }
        }

        public byte BrandCode
        {
            get { return m_brandCode; }
        }

        public byte LineCode
        {
            get { return (byte)eLineCode.Unsupported; }
        }
        #endregion
    }
}
