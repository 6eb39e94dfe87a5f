namespace CalraVia.IRSplit.Resx {
    using System;
    using System.IO;
    
    
    /// <summary>
    ///  Sounds played by the multi-capture wizard. The three WAV files under Resx/Sounds are
    ///  embedded in the assembly as CalraVia.IRSplit.Resx.Sounds.&lt;name&gt;.wav; each property
    ///  returns a new stream over one of them, as a resx audio entry would.
    /// </summary>
    internal class Sounds {
        
        internal Sounds() {
        }
        
        private static UnmanagedMemoryStream _GetStream(string name) {
            return (UnmanagedMemoryStream)typeof(Sounds).Assembly.GetManifestResourceStream("CalraVia.IRSplit.Resx.Sounds." + name + ".wav");
        }
        
        /// <summary>
        ///  Looks up a localized resource of type System.IO.UnmanagedMemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        internal static UnmanagedMemoryStream siren {
            get {
                return _GetStream("siren");
            }
        }
        
        /// <summary>
        ///  Looks up a localized resource of type System.IO.UnmanagedMemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        internal static UnmanagedMemoryStream tada {
            get {
                return _GetStream("tada");
            }
        }
        
        /// <summary>
        ///  Looks up a localized resource of type System.IO.UnmanagedMemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        internal static UnmanagedMemoryStream whizpop {
            get {
                return _GetStream("whizpop");
            }
        }
    }
}
