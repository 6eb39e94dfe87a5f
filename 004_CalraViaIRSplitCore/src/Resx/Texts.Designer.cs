namespace CalraVia.IRSplit.Core.Resx {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file .ResX, quindi rieseguire ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalraVia.IRSplit.Core.Resx.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse tramite la classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è stato trovato un brand associato. ATTENZIONE: impossibile caricare i modelli..
        /// </summary>
        internal static string msgDatabaseBrandNotFound {
            get {
                return ResourceManager.GetString("msgDatabaseBrandNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è stato trovato un modello.
        /// </summary>
        internal static string msgDatabaseModelNotFound {
            get {
                return ResourceManager.GetString("msgDatabaseModelNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Trovati segnali duplicati.
        /// </summary>
        internal static string msgFoundDuplicatedWaves {
            get {
                return ResourceManager.GetString("msgFoundDuplicatedWaves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Trovati segnali con tags di ricerca uguali.
        /// </summary>
        internal static string msgFoundWavesWithTheSameSearchTags {
            get {
                return ResourceManager.GetString("msgFoundWavesWithTheSameSearchTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scenario non ha comando associato.
        /// </summary>
        internal static string msgMissingCommand {
            get {
                return ResourceManager.GetString("msgMissingCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è stato trovato un segnale di spegnimento associato alla modalità riscaldamento oppure alla modalità raffreddamento oppure alla modalità ventilazione oppure alla modalità deumidificazione ..
        /// </summary>
        internal static string msgMissingPowerOffWave {
            get {
                return ResourceManager.GetString("msgMissingPowerOffWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sono stati trovati più segnali di spegnimento associati alla stessa modalità (caldo, freddo, ventilazione o deumidificazione).
        /// </summary>
        internal static string msgMoreThanOnePowerOffWaveExists {
            get {
                return ResourceManager.GetString("msgMoreThanOnePowerOffWaveExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scenario non associato a segnale.
        /// </summary>
        internal static string msgScenarioNotAssociatedWithWave {
            get {
                return ResourceManager.GetString("msgScenarioNotAssociatedWithWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Segnale associato con scenario non trovato.
        /// </summary>
        internal static string msgWaveAssociatedWithScenarioNotFound {
            get {
                return ResourceManager.GetString("msgWaveAssociatedWithScenarioNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La lista dei segnali non può essere vuota.
        /// </summary>
        internal static string msgWaveFormListCannotBeEmpty {
            get {
                return ResourceManager.GetString("msgWaveFormListCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Segnale non valido riferito a modalità .
        /// </summary>
        internal static string msgWaveNotConsistentWithModeCaps {
            get {
                return ResourceManager.GetString("msgWaveNotConsistentWithModeCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Segnale non valido riferito a ventola in modalità dipendente.
        /// </summary>
        internal static string msgWaveNotConsistentWithModeCapsFanSpeed {
            get {
                return ResourceManager.GetString("msgWaveNotConsistentWithModeCapsFanSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Segnale non valido riferito a swing in modalità dipendente.
        /// </summary>
        internal static string msgWaveNotConsistentWithModeCapsSwing {
            get {
                return ResourceManager.GetString("msgWaveNotConsistentWithModeCapsSwing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Segnale non valido riferito a temperatura in modalità dipendente.
        /// </summary>
        internal static string msgWaveNotConsistentWithModeCapsTemperature {
            get {
                return ResourceManager.GetString("msgWaveNotConsistentWithModeCapsTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inglese.
        /// </summary>
        internal static string txtEnglish {
            get {
                return ResourceManager.GetString("txtEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Italiano.
        /// </summary>
        internal static string txtItalian {
            get {
                return ResourceManager.GetString("txtItalian", resourceCulture);
            }
        }
    }
}
