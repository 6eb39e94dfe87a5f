/*
 * Describes one selectable language by its eLanguageId, a CultureInfo and a string used as its
 * ini-file value. Name maps the id to a display label, and ToString returns that label. Equals and
 * GetHashCode rest on the id alone, so two instances with the same id but different cultures or
 * ini values compare equal and hash alike.
 */
using System;
using System.Globalization;
using System.Text;

namespace CalraVia.IRSplit.Core.Globalization
{
    public class Language
    {
        private readonly eLanguageId m_id;
        private readonly CultureInfo m_cultureInfo;
        private readonly string m_iniFileValue;

        /// <summary>
        /// Internal, so instances are created only inside this assembly.
        /// </summary>
        internal Language(eLanguageId languageId, CultureInfo cultureInfo, string iniFileValue)
        {
            m_id = languageId;
            m_cultureInfo = cultureInfo;
            m_iniFileValue = iniFileValue;
        }

        public string IniFileValue
        {
            get
            {
                return m_iniFileValue;
            }
        }

        public CultureInfo CultureInfo
        {
            get
            {
                return m_cultureInfo;
            }
        }

        public eLanguageId Id
        {
            get
            {
                return m_id;
            }
        }

        public string Name
        {
            get
            {
                // The label is built anew on every read; this encoding is used only by the cases
                // that decode byte arrays.
                Encoding encoding = new UTF8Encoding();
                switch (m_id)
                {
                    case eLanguageId.English:
                        return "English";
                    case eLanguageId.Italian:
                        return "Italiano";
                    case eLanguageId.Arabic:
                        // Some labels are kept as UTF-8 byte arrays rather than string literals
                        // and are decoded with the encoding above.
                        byte[] arabicBytes = { 0xd8, 0xb9, 0xd8, 0xb1, 0xd8, 0xa8, 0xd9, 0x8a, 0xd8, 0xa9 };
                        return encoding.GetString(arabicBytes);
                    case eLanguageId.ChineseTraditional:
                        byte[] chineseTradBytes = { 0xe7, 0xb9, 0x81, 0xe9, 0xab, 0x94, 0xe4, 0xb8, 0xad, 0xe6, 0x96, 0x87 };
                        return encoding.GetString(chineseTradBytes);
                    case eLanguageId.ChineseSimplified:
                        byte[] chineseSimBytes = { 0xe7, 0xae, 0x80, 0xe4, 0xbd, 0x93, 0xe4, 0xb8, 0xad, 0xe6, 0x96, 0x87 };
                        return encoding.GetString(chineseSimBytes);
                    case eLanguageId.Nederlands:
                        return "Nederlands";
                    case eLanguageId.French:
                        return "Français";
                    case eLanguageId.German:
                        return "Deutsch";
                    case eLanguageId.Greek:
                        byte[] greekBytes = { 0xce, 0x95, 0xce, 0xbb, 0xce, 0xbb, 0xce, 0xb7, 0xce, 0xbd, 0xce, 0xb9, 0xce, 0xba, 0xce, 0xac };
                        return encoding.GetString(greekBytes);
                    case eLanguageId.Croatian:
                        return "Hrvatski";
                    case eLanguageId.Hungarian:
                        return "Magyar";
                    case eLanguageId.Polish:
                        return "Polski";
                    case eLanguageId.Portuguese:
                        return "Português";
                    case eLanguageId.Russian:
                        byte[] russianBytes = { 0xd1, 0x80, 0xd1, 0x83, 0xd1, 0x81, 0xd1, 0x81, 0xd0, 0xba, 0xd0, 0xb8, 0xd0, 0xb9, 0x20, 0xd1, 0x8f, 0xd0, 0xb7, 0xd1, 0x8b, 0xd0, 0xba };
                        return encoding.GetString(russianBytes);
                    case eLanguageId.Slovenian:
                        byte[] slovenianBytes = { 0x53, 0x6c, 0x6f, 0x76, 0x65, 0x6e, 0xc5, 0xa1, 0xc4, 0x8d, 0x69, 0x6e, 0x61 };
                        return encoding.GetString(slovenianBytes);
                    case eLanguageId.Spanish:
                        return "Español";
                    case eLanguageId.Turkish:
                        return "Türkçe";
                    // An id without a case here, including a number cast to eLanguageId that is
                    // not a defined member, throws. A new eLanguageId member therefore needs a
                    // case here, or Name and ToString will fail for it.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The as cast makes a null or non-Language argument return false, while an instance of a
        /// subclass with the same id counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Language;
            if (other == null)
            {
                return false;
            }
            return m_id == other.Id;
        }

        /// <summary>
        /// Hashes only the id to stay consistent with Equals, which lets Language serve as a
        /// dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }
    }
}
