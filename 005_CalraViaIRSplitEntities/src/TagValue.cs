namespace CalraVia.IRSplit.Entities
{
	#region TagValue abstract class
	/// <summary>
	/// Represents an abstract tag value, bound to the tag type that created it.
	/// </summary>
	public abstract class TagValue
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TagValue"/> class.
		/// </summary>
		/// <param name="type">The tag type of the value.</param>
		protected TagValue(TagType type)
		{
			m_type = type;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the tag type of the value.
		/// </summary>
		public TagType Type
		{
			get { return m_type; }
		}

		/// <summary>
		/// Gets the textual representation of value.
		/// </summary>
		public abstract string TextualValue
		{
			get;
		}

		/// <summary>
		/// Gets a flag value indicating is value is invalid.
		/// </summary>
		public abstract bool IsInvalid
		{
			get;
		}
		#endregion

		#region Private Fields
		readonly TagType m_type;
		#endregion
	}
	#endregion TagValue
}
