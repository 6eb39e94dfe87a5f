/*
 * Keeps process-wide language state and loads localized string resources. Ten static flags, one
 * per Languages member, start true. The embedded-resource InitLanguage overload probes a satellite
 * assembly named "<assembly>.resources.<language>" for each member and clears the flag of each one
 * whose file is missing. IsAvailableLanguage reads the flags back. Each InitLanguage overload
 * loads a satellite for the requested language, wraps it in a TxtResourceManager with base name
 * "strings" and records the language in CurrentLanguage; only the embedded-resource overload
 * swallows load failures and falls back.
 */
using System;
using System.Reflection;
using System.IO;
using System.Resources;

namespace calravia.common.ResManager
{
    public class LanguageManager
    {
        /// <summary>
        /// Availability flags, one per language; every one starts true and nothing in this class
        /// sets one back to true once cleared.
        /// </summary>
        private static bool _ar = true;
        private static bool _zn_TW = true;
        private static bool _zn_CN = true; 
        private static bool _it = true;
        private static bool _fr = true;
        private static bool _en = true;
        private static bool _de = true;
        private static bool _es = true;
        private static bool _nl = true;
        private static bool _pt = true;


        /// <summary>
        /// _defaultLanguage is a constant, so this starts as "en" regardless of field order; only
        /// the InitLanguage overloads change it.
        /// </summary>
        private static string _currentLanguage = _defaultLanguage;
        public static string CurrentLanguage
        {
            get { return _currentLanguage;}
        }

        private const string _defaultLanguage = "en";

        /// <summary>
        /// Member names use underscores, which is why InitLanguage turns a culture such as "zh-CN"
        /// into "zh_CN" before building assembly names.
        /// </summary>
        public enum Languages
        {
            ar = 0,
            zh_CN,
            zh_TW,
            en,
            it,
            fr,
            de,
            es,
            nl,
            pt,
        }

        public static void UnavailableLanguage(Languages lang)
        {
            switch (lang)
            {
                case Languages.zh_CN:
                    _zn_CN = false;
                    break;
                case Languages.zh_TW:
                    _zn_TW = false; 
                    break;
                case Languages.it:
                    _it = false;
                    break;
                case Languages.fr:
                    _fr = false;
                    break;
                case Languages.en:
                    _en = false; 
                    break;
                case Languages.de:
                    _de = false; 
                    break;
                case Languages.es:
                    _es = false;
                    break;
                case Languages.nl:
                    _nl = false;
                    break;
                case Languages.pt:
                    _pt = false;
                    break;
                case Languages.ar:
                    _ar = false;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Any value outside the listed members falls through to false.
        /// </summary>
        public static bool IsAvailableLanguage(Languages lang)
        {
            switch (lang)
            {
                case Languages.zh_TW:
                    if (_zn_TW) return true;
                    break;
                case Languages.zh_CN:
                    if (_zn_CN) return true;
                    break;
                case Languages.it:
                    if (_it) return true;
                    break;
                case Languages.fr:
                    if (_fr) return true;
                    break;
                case Languages.en:
                    if (_en) return true;
                    break;
                case Languages.de:
                    if (_de) return true;
                    break;
                case Languages.es:
                    if (_es) return true;
                    break;
                case Languages.nl:
                    if (_nl) return true;
                    break;
                case Languages.pt:
                    if (_pt) return true;
                    break;
                case Languages.ar:
                    if (_ar) return true;
                    break;
            }
            return false;
        }

        public static TxtResourceManager InitLanguage(string iniLang, Assembly runningAssembly)
        {
            // e.g. "it-IT" becomes "it_IT", which is then part of the satellite name.
            iniLang = iniLang.Replace('-', '_');
            Assembly objAssembly;
            string ApplicationPath = System.IO.Path.GetDirectoryName(runningAssembly.Location);

            // For a running assembly Tool.exe and "it-IT" this gives Tool.resources.it_IT, looked
            // for as a .dll beside the running assembly.
            string assembly = string.Format("{0}.resources.{1}", Path.GetFileNameWithoutExtension(runningAssembly.Location), iniLang);
            AssemblyName assemblyName = new AssemblyName();
            assemblyName.Name = assembly;
            assemblyName.CodeBase = ApplicationPath;
            string file = Path.Combine(ApplicationPath, assemblyName + ".dll");
            // LoadFrom reads that exact file; if it fails the exception propagates and
            // CurrentLanguage keeps its previous value, because the assignment comes after.
            objAssembly = Assembly.LoadFrom(file);
            _currentLanguage = iniLang;
            TxtResourceManager rm = new TxtResourceManager("strings", objAssembly);
            return rm;
        }

        /// <summary>
        /// Unlike the other overloads this one leaves hyphens in iniLang and loads by name through
        /// the runtime's normal probing, with no error handling.
        /// </summary>
        public static TxtResourceManager InitLanguage(string iniLang, string dllPrefix)
        {
            Assembly objAssembly;
            TxtResourceManager rm = null;
            objAssembly = Assembly.Load(dllPrefix + ".resources." + iniLang);
            _currentLanguage = iniLang;
            rm = new TxtResourceManager("strings", objAssembly);
            return rm;
        }

        /// <summary>
        /// Inizialize the language
        /// </summary>
        /// <param name="iniLang">Language to load, eg it-IT</param>
        /// <param name="runningAssembly">Running assembly</param>
        /// <param name="embeddedResourceName">The embedded resources name</param>
        /// <returns>The resourceManager</returns>
        public static TxtResourceManager InitLanguage(string iniLang, Assembly runningAssembly, string embeddedResourceName)
        {
            iniLang = iniLang.Replace('-', '_');

            if(runningAssembly == null)
            {
                throw new ArgumentException("running assembly can't be null", "runningAssembly");
            }

            if(string.IsNullOrEmpty(iniLang))
            {
                throw new ArgumentException("ini lang can't be null", "iniLang");
            }

            Assembly objAssembly;
            TxtResourceManager rm = null;

            if(!string.IsNullOrEmpty(embeddedResourceName))
            {
                // The embedded manager is the fallback returned when no satellite for iniLang gets
                // loaded.
                rm = new TxtResourceManager(embeddedResourceName, runningAssembly);
            }

            #region Recongition Available Languages
            // The assembly's file name without extension, used as the satellite prefix.
            string assemblyFileName = System.IO.Path.GetFileNameWithoutExtension(runningAssembly.Location);
            // Each probe only records availability; the loaded assembly is discarded, and only
            // FileNotFoundException is caught, so other load errors propagate.
            foreach (string lang in Enum.GetNames(typeof(Languages)))
            {
                try 
	            {	        
		            objAssembly = Assembly.Load(assemblyFileName + ".resources." + lang);
                }
                catch(FileNotFoundException)
                {
                    // Maps the probed name back to its Languages member to clear that flag.
                    LanguageManager.Languages l = (Languages)Enum.Parse(typeof(LanguageManager.Languages), lang);
                    UnavailableLanguage(l);
                }
            }
            #endregion

            // Reset first so CurrentLanguage reads "en" unless the load below succeeds.
            _currentLanguage = _defaultLanguage;
            // The satellite is skipped only when English is requested and an embedded resource
            // exists, in which case the embedded strings serve as English.
            if (iniLang != _defaultLanguage || string.IsNullOrEmpty(embeddedResourceName))
            {
                try
                {
                    // Any load failure is swallowed, leaving rm as the embedded manager, or null
                    // if no embedded name was given.
                    objAssembly = Assembly.Load(assemblyFileName + ".resources." + iniLang);
                    _currentLanguage = iniLang;
                    rm = new TxtResourceManager("strings", objAssembly);
                }
                catch
                {
                }
            }
            // Null when no embedded name was given and no satellite could be loaded.
            return rm;
        }
    }
}
