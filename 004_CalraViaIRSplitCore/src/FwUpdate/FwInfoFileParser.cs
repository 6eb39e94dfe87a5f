using System;
using System.IO;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Core.FwUpdate
{
    /// <summary>
    /// Classe di utilità per il parsing del file <c>fwinfo.txt</c> associato al file del firmware.
    /// </summary>
    public class FwInfoFileParser
    {
        /// <summary>
        /// La metastringa associata all'articolo relativo al firmware.
        /// 
        /// NOTA: la tag deve essere identica a quella che appare nel file <c>fwinfo.txt</c>.
        /// </summary>
        private const string k_productId = "[ARTICOLO]=";

        /// <summary>
        /// La metastringa associata al campo che contiene la versione del firmware.
        /// 
        /// NOTA: la tag deve essere identica a quella che appare nel file <c>fwinfo.txt</c>.
        /// </summary>
        private const string k_fwVersion = "[FW_VER]=";

        /// <summary>
        /// Il numero di caratteri in cui viene letta la versione del firmware nel file <c>fwinfo.txt</c>.
        /// </summary>
        private const int k_fwVersionLenght = 6;

        private bool m_parsed;
        private readonly string m_filePath;
        private string m_productId;
        private Version m_fwVersion;


        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="filePath">The path to the file to be parsed.</param>
        /// <exception cref="PreconditionException">filePath is null.</exception>
        public FwInfoFileParser(string filePath)
        {
            Check.ValidateNotNullPrecondition(filePath);
            m_filePath = filePath;
        }

        /// <summary>
        /// Indica se i valori ritenuti obbligatori sono stati determinati correttamente.
        /// </summary>
        /// <returns></returns>
        private bool _CheckMandatoryValues()
        {
            if (string.IsNullOrEmpty(m_productId))
            {
                return false;
            }

            if (m_fwVersion == null)
            {
                return false;
            }

            return true;
        }

        private Version _TryParseVersion(string value)
        {
            //Le prime 2 cifre della stringa di versione contengono la prima cifra di versione,
            //le seconde 2 cifre contengono la seconda cifra di versione e le ultime due cifre
            //il build number.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // Exactly six characters in the form MMmmbb, for example "010203" gives version 1.2.3.
            if (value.Length != k_fwVersionLenght)
            {
                return null;
            }

            Version version = null;
            try
            {
                // Non-numeric pairs make int.Parse throw, and the method then returns null.
                version =
                    new Version(int.Parse(value.Substring(0, 2)), int.Parse(value.Substring(2, 2)),
                                int.Parse(value.Substring(4, 2)));
            }
            catch (Exception)
            {
            }

            return version;
        }

        /// <summary>
        /// Tenta di effettuare il parsing del file <c>fwinfo.txt</c>.
        /// </summary>
        /// <returns></returns>
        public bool TryParse()
        {
            if (!File.Exists(m_filePath))
            {
                return false;
            }

            using (var sr = new StreamReader(m_filePath))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // Only leading whitespace is removed, so tags must start the line, and
                    // matching is case-sensitive.
                    line = line.TrimStart();
                    if (line.StartsWith(k_productId))
                    {
                        // Replace removes every occurrence of the tag in the line, not only the
                        // leading one.
                        m_productId = line.Replace(k_productId, string.Empty).Trim();
                    }
                    else if (line.StartsWith(k_fwVersion))
                    {
                        string versionString =
                            line.Replace(k_fwVersion, string.Empty).TrimStart();
                        // A later FW_VER line overwrites an earlier one unless reading has already
                        // stopped.
                        m_fwVersion = _TryParseVersion(versionString);
                    }

                    // Reading stops as soon as both values are found, so later duplicate tags are
                    // ignored.
                    if (_CheckMandatoryValues())
                    {
                        break;
                    }
                }

                sr.Close();
            }

            // Marked parsed even when values are missing, so the getters may then return null.
            m_parsed = true;
            return _CheckMandatoryValues();
        }

        /// <summary>
        /// La versione del firmware.
        /// <para>NOTA: il valore deve essere richiesto soltanto dopo che il file è stato <see cref="TryParse"/>ato correttamente.</para>
        /// </summary>
        public Version FwVersion
        {
            get
            {
                // Reading before TryParse fails this precondition.
                Check.ValidatePrecondition(m_parsed);
                return m_fwVersion;
            }
        }

        /// <summary>
        /// La descrizione del codice articolo associato al PC.
        /// <para>NOTA: il valore deve essere richiesto soltanto dopo che il file è stato <see cref="TryParse"/>ato correttamente.</para>
        /// </summary>
        public string ProductId
        {
            get
            {
                Check.ValidatePrecondition(m_parsed);
                return m_productId;
            }
        }
    }
}
