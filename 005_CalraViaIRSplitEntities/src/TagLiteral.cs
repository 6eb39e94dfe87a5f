using CalraVia.IRSplit.Common.Globalization;

namespace CalraVia.IRSplit.Entities
{
	#region TagLiteral class
	/// <summary>
	/// Represents one valid value of an enumerated tag type.
	/// </summary>
	public class TagLiteral : ILocalizableElement
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TagLiteral"/> class.
		/// </summary>
		/// <param name="id">The literal identifier.</param>
		/// <param name="name">The literal name.</param>
		public TagLiteral(int id, string name)
		{
			m_id = id;
			m_name = name;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the literal identifier.
		/// </summary>
		public int Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// Gets the literal name.
		/// </summary>
		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Gets the enumerated tag type owning the literal.
		/// </summary>
		public EnumTagType Owner
		{
			get { return m_owner; }
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Sets the enumerated tag type owning the literal.
		/// </summary>
		internal void InitOwner(EnumTagType owner)
		{
			m_owner = owner;
		}
		#endregion

		#region ILocalizableElement Implementation
		/// <summary>
		/// Gets the localized text for the current element
		/// </summary>
		public string LocalizedText
		{
			get { return EntityRepository.Instance.Localizer.GetLocalizedText(this); }
		}
		#endregion ILocalizableElement Implementation

		#region Private Fields
		readonly int m_id;
		readonly string m_name;
		EnumTagType m_owner;
		#endregion
	}
	#endregion TagLiteral
}
