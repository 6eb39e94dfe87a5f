using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
	/// <summary>
	/// An association between a resource key and its unique id.
	/// </summary>
	internal class LocalizationKeyPair
	{
		/// <summary>
		/// Both fields are readonly and checked in the constructor, so a pair is immutable and
		/// never holds null.
		/// </summary>
		private readonly StandardResourceKey m_resourceKey;
		private readonly string m_uniqueId;
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizationKeyPair"/> class.
		/// </summary>
		/// <param name="resourceKey">The resource key.</param>
		/// <param name="uniqueId">The unique id.</param>
		internal LocalizationKeyPair(StandardResourceKey resourceKey, string uniqueId)
		{
			Check.ValidateNotNullPrecondition(resourceKey);
			Check.ValidateNotNullPrecondition(uniqueId);

			m_resourceKey = resourceKey;
			m_uniqueId = uniqueId;
		}
		#endregion

		#region Public and internal properties
		/// <summary>
		/// Gets the unique id.
		/// </summary>
		/// <value>The unique id.</value>
		public string UniqueId
		{
			get { return m_uniqueId; }
		}

		/// <summary>
		/// Gets the resource key.
		/// </summary>
		/// <value>The resource key.</value>
		internal StandardResourceKey ResourceKey
		{
			get { return m_resourceKey; }
		}
		#endregion

		#region Public and internal methods
		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			// Produces the resource key text followed by the id in braces, for example "key {id}".
			StringBuilder builder = new StringBuilder();
			builder.Append(m_resourceKey.ToString());
			builder.Append(" {");
			builder.Append(m_uniqueId);
			builder.Append("}");
			return builder.ToString();
		}
		#endregion
	}
}
