/*
 * Resource manager that never returns null from the culture lookup. Missing keys give "*NOSTRING:
 * key", and text that is empty or made only of {0} placeholders gives "NOSTRING: key". Literal
 * backslash-n sequences become newlines, and with TextID set the key is prefixed to the text.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace calravia.common.ResManager
{
    public class ResXResourceManager:BTResourceManager
    {
        #region constructor

        public ResXResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
            
        }
        #endregion


        public override string GetString(string name, CultureInfo culture)
        {
            string resString = base.GetString(name, culture);

            if (resString == null)
            {
                return string.Format("*NOSTRING: {0}", name); 
            }

            resString = resString.Replace("\\n", "\n");

            // e.g. "{0}{0}" reduces to empty and counts as missing.
            if (resString == string.Empty || (resString.Replace("{0}", string.Empty)) == string.Empty)
            {
                return string.Format("NOSTRING: {0}", name);
            }
            
            if (TextID)
            {
                return string.Format("{0} - {1}", name, resString); 
            }
            
            return resString;
        }
    }
}
