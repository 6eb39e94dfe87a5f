using System.Text;
using System.Resources;
using System.Reflection;

namespace calravia.common.ResManager
{
    /// <summary>
    /// Base for the translated-text managers; TextID prefixes each returned text with its key so a
    /// screen shows which resource produced it.
    /// </summary>
    public abstract class BTResourceManager:ResourceManager
    {

        private bool _textID = false;
        
        public bool TextID
        {
            get { return _textID; }
            set { _textID = value; }
        }
        
        public BTResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
            
        }

        public BTResourceManager()
            : base()
        {
            
        }

        public bool Contains(string key)
        {
            // Calls the base lookup directly so a missing key yields null instead of the derived
            // classes' NOSTRING placeholder (the culture overload, as GetString(key) dispatches
            // to the derived override).
            string resString = base.GetString(key, null);
            return !(resString == null);
        }

    }
}
