using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Core.Globalization
{
    /// <summary>
    /// Repository di oggetti Language, uno per ogni lingua supportata dal programma.
    /// </summary>
    public class LanguageRepository : Singleton<LanguageRepository>
    {
        private readonly Dictionary<eLanguageId, Language> m_languageMap =
            new Dictionary<eLanguageId, Language>();

        private LanguageRepository()
        {
            // Each id must be added only once; Dictionary.Add throws on a duplicate.
            _AddLanguage(eLanguageId.English, "en");
            _AddLanguage(eLanguageId.Italian, "it");
            _AddLanguage(eLanguageId.Arabic, "ar");
            // The Chinese entries pass their ini value explicitly; for the others the culture name
            // is also the ini value.
            _AddLanguage(eLanguageId.ChineseTraditional, "zh-CHT", "zh-CHT");
            _AddLanguage(eLanguageId.ChineseSimplified, "zh-CHS", "zh-CHS");
            _AddLanguage(eLanguageId.Nederlands, "nl");
            _AddLanguage(eLanguageId.French, "fr");
            _AddLanguage(eLanguageId.German, "de");
            _AddLanguage(eLanguageId.Greek, "el");
            _AddLanguage(eLanguageId.Croatian, "hr");
            _AddLanguage(eLanguageId.Hungarian, "hu");
            _AddLanguage(eLanguageId.Polish, "pl");
            _AddLanguage(eLanguageId.Portuguese, "pt");
            _AddLanguage(eLanguageId.Russian, "ru");
            _AddLanguage(eLanguageId.Slovenian, "sl");
            _AddLanguage(eLanguageId.Spanish, "es");
            _AddLanguage(eLanguageId.Turkish, "tr");
        }

        /// <summary>
        /// Aggiunge la lingua specificata alla lista delle lingue supportate.
        /// </summary>
        /// <param name="languageId"></param>
        /// <param name="cultureId"></param>
        private void _AddLanguage(eLanguageId languageId, string cultureId)
        {
            _AddLanguage(languageId, cultureId, cultureId);
        }

        private void _AddLanguage(eLanguageId languageId, string cultureId, string iniFileValue)
        {
            // GetCultureInfo throws for a culture name the system does not know, which aborts
            // construction of the repository.
            m_languageMap.Add(languageId, new Language(languageId, CultureInfo.GetCultureInfo(cultureId), iniFileValue));
        }

        /// <summary>
        /// Restituisce l'elenco delle lingue supportate.
        /// </summary>
        public ReadOnlyCollection<Language> Languages
        {
            // Returns a new copy on each call, so callers cannot change the map.
            get { return new ReadOnlyCollection<Language>(new List<Language>(m_languageMap.Values)); }
        }

        /// <summary>
        /// Restituisce un oggetto Language a partire dall'ID passato.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Language GetLanguage(eLanguageId id)
        {
            #region Csl

            return m_languageMap[id];

            #endregion
        }

        /// <summary>
        /// Restituisce la lingua il cui valore nel file .ini corrisponde a quello passato, oppure null se non esiste.
        /// </summary>
        /// <returns></returns>
        public Language TryGetLanguageFromIniValue(string value)
        {
            foreach (var language in m_languageMap.Values)
            {
                // Case-insensitive match, so "EN" and "en" both select English; a null value
                // matches no entry.
                if (string.Compare(language.IniFileValue, value, true) == 0)
                {
                    return language;
                }
            }

            return null;
        }
    }
}
