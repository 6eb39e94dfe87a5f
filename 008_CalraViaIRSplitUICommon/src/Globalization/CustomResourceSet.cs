using System;
using System.Resources;
using System.Globalization;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
	/// <summary>
	/// This class is the key point to understand in the whole satellie library about xml-localization.
	/// <para>
	/// In .NET, when you ask for a resourceset, the framework will query depending on the CultureInfo for the file:
	/// - Reource.(CultureInfo.TwoLetter).xml
	/// - Resource.xml
	/// - Failover with invariant value (if defined in the xml file).
	/// then if everything else fails:
	/// - Resource.(CultureInfo.TwoLetter).resx
	/// - Resource.resx
	/// - Resource.(CultureInfo.TwoLetter).xml
	/// - Reources.xml
	/// </para>
	/// 
	/// Read the following to understand what's inside ResourceManager -> GetResourceSet(...)
	/// http://www.codeproject.com/KB/dotnet/GetResourceSetForNeutralCu.aspx
	/// 
	/// </summary>
	public class CustomResourceSet : ResourceSet
	{
		/// <summary>
		/// All resource data for this set is read through a CustomResourceReader built for the
		/// given culture and resource type.
		/// </summary>
		public CustomResourceSet(CultureInfo cultureInfo, Type resourceType)
			: base(new CustomResourceReader(cultureInfo, resourceType))
		{
		
		}

		/// <summary>
		/// Reports CustomResourceReader as the reader type that matches this set.
		/// </summary>
		public override Type GetDefaultReader()
		{
			//it's necessary, and since we wrote the CustomResourceReader class for this purpose, we return its type.
			return typeof(CustomResourceReader);
		}
	}
}
