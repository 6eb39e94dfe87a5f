/*
 * Reads branding settings from an XML resource embedded in AppParams.dll, which must sit in the
 * same folder as the executing assembly. Parse loads that assembly from its file and opens the
 * resource named appParams.xml. It copies the brand name, brand site link and software friendly
 * name from appParams/application, and takes a brand code from
 * appParams/protocol/device/deviceCodeUSB. The properties only expose the values Parse stores, so
 * they read null, or 0 for BrandCode, until Parse has run.
 */
namespace CalraVia.IRSplit.Core
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml.XPath;
    using Common;
    using Common.Diagnostics;
    using Common.Reflection;

    public class AppParamsAssemblyParser
    {

        #region private const fields

        private const string k_appParamsDllName = "AppParams.dll";
        private const string k_appParamsXmlName = "appParams.xml";

        private const string k_rootNode = "appParams";
        private const string k_applicationNode = "application";
        private const string k_protocolNode = "protocol";
        private const string k_brandNode = "brand";
        private const string k_linkNode = "link";
        private const string k_softwareFriendlyNameNode = "softwareFriendlyName";

        #endregion

        #region private fields

        private byte m_brandCode;
        private string m_brandName;
        private string m_brandSiteUrl;
        private string m_softwareFriendlyName;

        #endregion

        #region public properties

        public string SoftwareFriendlyName
        {
            get { return m_softwareFriendlyName; } 
        }

        public string BrandSiteUrl
        {
            get { return m_brandSiteUrl; }
        }

        public string BrandName
        {
            get { return m_brandName; }
        }

        public void Parse()
        {
            string assemblyDir = AssemblyUtility.GetExecutingAssemblyDirectory();
            string appParamsDllPath = Path.Combine(assemblyDir, k_appParamsDllName);

            //test file existence
            if (!File.Exists(appParamsDllPath))
            {
                // The missing path becomes the exception message, so the message shows which
                // folder was searched.
                throw new FileNotFoundException(appParamsDllPath);
            }

            //load assembly
            Assembly appParamsAssembly = Assembly.LoadFile(appParamsDllPath);

            //now parse file
            using (Stream appParamsXml = appParamsAssembly.GetManifestResourceStream(k_appParamsXmlName))
            {
                // GetManifestResourceStream returns null when no resource has exactly this name,
                // and that case is turned into an exception here.
                if (appParamsXml == null)
                {
                    throw new NullReferenceException();
                }
                XPathDocument xPathDocument = new XPathDocument(appParamsXml);
                XPathNavigator rootXpathNav = xPathDocument.CreateNavigator();
                // If the application element or any child read below is missing, SelectSingleNode
                // returns null and the following InnerXml access throws. InnerXml also returns the
                // content as markup, so escaped characters such as &amp; stay escaped in the
                // stored strings.
                XPathNavigator applicationXPathNav = rootXpathNav.SelectSingleNode("appParams/application");
                XPathNavigator brandXPathNav = applicationXPathNav.SelectSingleNode(k_brandNode);
                m_brandName = brandXPathNav.InnerXml;
                XPathNavigator linkXPathNav = applicationXPathNav.SelectSingleNode(k_linkNode);
                m_brandSiteUrl = linkXPathNav.InnerXml;
                XPathNavigator softwareFriendlyNameXPathNav = applicationXPathNav.SelectSingleNode(k_softwareFriendlyNameNode);
                m_softwareFriendlyName = softwareFriendlyNameXPathNav.InnerXml;
                XPathNavigator codeXPathNav = rootXpathNav.SelectSingleNode("appParams/protocol/device/deviceCodeUSB");
                string brandCodeValue = codeXPathNav.InnerXml;
                // The code must have exactly three dot-separated parts, and only the first becomes
                // BrandCode: "12.34.56" gives 12. A first part that is not numeric or is above 255
                // makes Byte.Parse throw.
                string[] tokens = brandCodeValue.Split('.');
                Check.ValidatePrecondition(tokens.Length == 3);
                m_brandCode = Byte.Parse(tokens[0]);
                appParamsXml.Close();
            }
        }

        public byte BrandCode
        {
            get { return m_brandCode; }
        }

        #endregion
    }
}
