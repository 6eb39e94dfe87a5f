/*
 * Names a type by assembly file name and full type name, and derives from the file name a
 * lower-case assembly ID and the file names to try when loading. The constructor rejects empty
 * input and any name containing ':', '\' or '/'. It records the extension only when it is .dll or
 * .exe, and strips that extension from the ID. Equals and GetHashCode let instances serve as
 * dictionary keys, as ActivationService uses them. Two instances are equal when their ID and type
 * name match, whatever extension each was given.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.Reflection
{
    /// <summary>
    ///Definisce le informazioni necessarie
    /// ad identificare univocamente un tipo .NET.
    /// </summary>
    public class TypeInfo
    {
        #region Private constants

        private const string K_DLL_EXTENSION = ".dll";
        private const string K_EXE_EXTENSION = ".exe";

        #endregion Private Constants

        #region Private Members
        private readonly string m_strAssemblyID;
        private readonly string m_strFullTypeName;
        private readonly string m_strFileExtension;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Inizializza la TypeInfo con il nome dell'assembly e
        /// il nome completo del tipo nell'Assemblu.
        /// </summary>
        /// <param name="strAsmFileName">Nome di un Assembly o di un file sul disco
        /// contenente un Assembly, con o senza estensione.
        /// Non può contenere un percorso.</param>
        /// <param name="strFullTypeName">Nome completo del tipo in un Assembly.</param>
        public TypeInfo(string strAsmFileName, string strFullTypeName)
        {
            #region Preconditions

            Check.ValidateNotNullPrecondition(strAsmFileName);
            Check.ValidateNotNullPrecondition(strFullTypeName);

            // A drive colon or either slash character counts as a path, so "bin/Tool.dll" and
            // "C:Tool.dll" throw.
            Check.ValidatePrecondition(!_IsFullOrRelativePath(strAsmFileName));

            #endregion Preconditions

            #region Code

            m_strFullTypeName = strFullTypeName;
            m_strFileExtension = _GetFileExtension(strAsmFileName);
            m_strAssemblyID = _GetAssemblyID(strAsmFileName);

            #endregion Code
        }
        #endregion Constructors
        #region Private Routines

        private bool _IsFullOrRelativePath(string strAsmFileName)
        {
            #region Code

            int nPos = strAsmFileName.IndexOfAny(":\\/".ToCharArray());

            #endregion 

            return (nPos > -1);
        }

        /// <summary>
        /// Matching ignores case, so "Tool.DLL" gives ".dll"; any other ending, such as "Tool.txt"
        /// or no extension, gives an empty string.
        /// </summary>
        private string _GetFileExtension(string strAsmFileName)
        {
            #region Code

            string strFileExt = strAsmFileName.ToLower();
            if (strFileExt.EndsWith(K_DLL_EXTENSION))
                return K_DLL_EXTENSION;

            if (strFileExt.EndsWith(K_EXE_EXTENSION))
                return K_EXE_EXTENSION;
            #endregion 

            return string.Empty;
        }

        /// <summary>
        /// Lower-cases the name and drops the extension; both .dll and .exe are four characters
        /// long. E.g. "Tool.DLL" and "TOOL" both give "tool", while "Tool.txt" stays "tool.txt".
        /// </summary>
        private string _GetAssemblyID(string strAsmFileName)
        {
            #region Code

            string strAsmName = strAsmFileName.ToLower();
            if (strAsmName.EndsWith(K_DLL_EXTENSION) || strAsmName.EndsWith(K_EXE_EXTENSION))
                strAsmName = strAsmName.Substring(0, strAsmName.Length - 4);
            #endregion
            return strAsmName;
        }

        #endregion Private Routines

        #region Internal API Properties

        /// <summary>
        /// With a known extension there is one candidate, e.g. "tool.dll". Without one there are
        /// two, "tool.dll" then "tool.exe", which ActivationService tries in that order. A new list
        /// is built on every read.
        /// </summary>
        internal ReadOnlyCollection<string> FileNames
        {
            get
            {
                #region Code

                var lst = new System.Collections.Generic.List<string>(2);
                if (string.IsNullOrEmpty(m_strFileExtension))
                {
                    lst.Add(m_strAssemblyID + K_DLL_EXTENSION);
                    lst.Add(m_strAssemblyID + K_EXE_EXTENSION);
                }
                else
                    lst.Add(m_strAssemblyID + m_strFileExtension);

                #endregion

                return new ReadOnlyCollection<string>(lst);
            }
        }

        internal string AssemblyID
        {
            get { return m_strAssemblyID; }
        }

        internal string FullTypeName
        {
            get { return m_strFullTypeName; }
        }

        #endregion Internal API Properties
        #region Public API Methods
        public override string ToString()
        {
            #region Code

            var sb = new StringBuilder();
            sb.Append("AssemblyID:");
            sb.Append(m_strAssemblyID);
            sb.Append("; ");
            sb.Append("TypeName:");
            sb.Append(m_strFullTypeName);

            #endregion

            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            #region Code

            var other = obj as TypeInfo;
            if (other == null)
                return false;
            // The ID is already lower case, so ignoring case here changes nothing for instances
            // built by this constructor; type names compare case-sensitively.
            if (string.Compare(AssemblyID, other.AssemblyID, true) != 0)
                return false;
            if (string.Compare(FullTypeName, other.FullTypeName, false) != 0)
                return false;

            #endregion 

            return true;
        }

        public override int GetHashCode()
        {
            #region Code
            // Consistent with Equals, because both parts are compared exactly once the ID has been
            // lower-cased; equal instances always give the same concatenated string.
            var strObjHash = AssemblyID + m_strFullTypeName;
            #endregion
            return strObjHash.GetHashCode();
        }

        #endregion Public API Methods
    }
}
