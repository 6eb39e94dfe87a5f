using System.IO;
using System.Xml;

namespace calravia.common.utils.resources
{
    /// <summary>
    /// Reads properties from an XML file by slash paths such as "resource/key".
    /// </summary>
    public class XmlPropertiesFileParser
    {
        private readonly XmlDocument _doc = new XmlDocument();

        /// <summary>
        /// Throws FileNotFoundException when the file does not exist.
        /// </summary>
        public XmlPropertiesFileParser(string xmlFilePath)
        {
            if (!File.Exists(xmlFilePath))
            {
                throw new FileNotFoundException("File not found", xmlFilePath);
            }
            _doc.Load(xmlFilePath);
        }

        /// <summary>
        /// Returns the trimmed text of the node at path, or defaultValue when the node is absent.
        /// </summary>
        public string GetProperty(string path, string defaultValue)
        {
            XmlNode node = _doc.SelectSingleNode(path);
            return node == null ? defaultValue : node.InnerText.Trim();
        }

        public static int GetIntPropertyValue(string text, int defaultValue)
        {
            int val;
            return int.TryParse(text, out val) ? val : defaultValue;
        }
    }
}
