/*
 * Immutable description of one application folder: its folder type, path and attribute, all set by
 * the constructor and exposed read-only. ToString returns the path, so a Folder can stand in
 * wherever its path text is expected.
 */
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.IO
{
    public class Folder
    {
        #region Private Members

        private readonly string m_path;
        private readonly eAppFolderAttribute m_folderAttribute;
        private readonly eAppFolderType m_folderType;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// No argument is validated; a null path is stored as given, and ToString then returns
        /// null.
        /// </summary>
        public Folder(eAppFolderType folderType, string path, eAppFolderAttribute folderAttribute)
        {
            m_path = path;
            m_folderAttribute = folderAttribute;
            m_folderType = folderType;
        }

        #endregion Constructors

        #region Public API Properties

        public string Path
        {
            get { return m_path; }
        }


        public eAppFolderAttribute FolderAttribute
        {
            get { return m_folderAttribute; }
        }


        public eAppFolderType FolderType
        {
            get { return m_folderType; }
        }

        #endregion Public Properties
        #region Public API Methods
        public override string ToString()
        {
            return m_path;
        }

        #endregion


    }
}
