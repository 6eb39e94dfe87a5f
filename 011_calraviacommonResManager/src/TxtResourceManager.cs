/*
 * Resource manager that replaces missing keys with "NOSTRING: key" and, when TextID is set,
 * prefixes the key to each string. The params overload formats the text with arguments, and the
 * single-string and int overloads wrap their argument into that array.
 */
using System;
using System.Resources;
using System.Reflection;

namespace calravia.common.ResManager
{
    public class TxtResourceManager:BTResourceManager
    {
        public override string GetString(string val)
        {
            string resString = base.GetString(val);

            if (resString == null)
            {
                // Only this overload echoes missing keys to the console.
                Console.WriteLine(">>>" + val);
                return string.Format("NOSTRING: {0}",val);
            }

            if (TextID)
            {
                return string.Format("{0} - {1}", val,resString);
            }

            return resString;
        }

        public string GetString(string val,string arg)
        {
            return GetString(val, new string[]{arg});
        }

        public string GetString(string val, int arg)
        {
            return GetString(val, new string[] {Convert.ToString(arg)});
        }

        public string GetString(string val,params string[] args)
        {
            // base here is ResourceManager's lookup, not this class's override, so the text is
            // neither echoed nor prefixed twice.
            string resString = base.GetString(val);
            
            if (resString == null)
            {
                return string.Format("NOSTRING: {0}", val);
            }
            
            if (args != null && args.Length > 0)
            {
                // Arguments are substituted before the TextID prefix is added, so the key never
                // becomes part of the format string.
                resString = string.Format(resString, args);
            }

            if (TextID)
            {
                return string.Format ("{0} - {1}",val,resString);
            }

            return resString;
        }
        #region constructor
        public TxtResourceManager(string str, Assembly A)
            : base(str, A)
        {
            
        }

        public TxtResourceManager()
            : base()
        {

        }
        #endregion
    }
}
