using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Globalization;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Entities
{
	#region TagType abstract class
	/// <summary>
	/// Represents an abstract tag type.
	/// </summary>
	public abstract class TagType : ILocalizableElement
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TagType"/> class.
		/// </summary>
		/// <param name="id">The tag identifier.</param>
		/// <param name="kind">The tag kind.</param>
		protected TagType(eTagTypeId id, string kind)
		{
			m_id = id;
			m_kind = kind;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a tag value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The tag value.</returns>
		abstract public TagValue CreateValue(object value);

		#endregion

		#region Properties

		/// <summary>
		/// Gets the type of tag.
		/// </summary>
		public string Kind
		{
			get { return m_kind; }
		}

		/// <summary>
		/// Gets tag identifier.
		/// </summary>
		public eTagTypeId Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// Gets the default value of the tag.
		/// </summary>
		/// <returns>The default tag value.</returns>
		abstract public TagValue DefaultValue
		{
			get;
		}

		/// <summary>
		/// Gets the flag that tells if current type supports invalid value.
		/// </summary>
		/// <returns><code>true</code> if the type has an invalid value, <code>false</code> otherwise.</returns>
		abstract public bool HasInvalid
		{
			get;
		}

		/// <summary>
		/// Gets the invalid value of the type.
		/// </summary>
		/// <returns>The tag value.</returns>
		abstract public TagValue InvalidValue
		{
			get;
		}
		#endregion

		#region Private Fields
		readonly eTagTypeId m_id;
		readonly string m_kind;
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

		#region Object Overrides
		/// <summary>
		/// Gets the localized text for the element
		/// </summary>
		/// <returns>The localized text for the element</returns>
		public override string ToString()
		{
			return this.LocalizedText;
		}
		#endregion Object Overrides
	}
	#endregion TagType

	#region NumericTagType class
	/// <summary>
	/// Represents a numeric tag type.
	/// </summary>
	public class NumericTagType : TagType
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="NumericTagType"/> class.
		/// </summary>
		/// <param name="id">The tag identifier.</param>
		/// <param name="kind">The tag kind.</param>
		/// <param name="minValue">The minimum value.</param>
		/// <param name="maxValue">The maximum value.</param>
		/// <param name="decimals">The number of decimals.</param>
		public NumericTagType(eTagTypeId id, string kind, decimal minValue, decimal maxValue, byte decimals)
			: base(id, kind)
		{
			m_minValue = minValue;
			m_maxValue = maxValue;
			m_decimals = decimals;
			// The default value is the minimum of the range.
			m_defaultValue = new NumericTagValue(this, m_minValue);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of decimals.
		/// </summary>
		public byte Decimals
		{
			get { return m_decimals; }
		}

		/// <summary>
		/// The maximum value of this numeric tag.
		/// </summary>
		public decimal MaxValue
		{
			get { return m_maxValue; }
		}

		/// <summary>
		/// The minimum value of this numeric tag.
		/// </summary>
		public decimal MinValue
		{
			get { return m_minValue; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Creates a tag value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The tag value.</returns>
		public override TagValue CreateValue(object value)
		{
			Check.ValidatePrecondition(value is IConvertible || value is string, "Invalid format for parameter 'value'");

			decimal val;

			if (value is string)
			{
				// Parsed with the current culture, so a decimal separator that differs from the
				// culture's fails or misreads the value.
				bool valid = decimal.TryParse((string)value, out val);
				Check.ValidatePrecondition(valid, "Invalid format for parameter 'value'");
			}
			else
			{
				// Get the format information for the current culture.
				System.Globalization.NumberFormatInfo culture = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
				val = ((IConvertible)value).ToDecimal(culture);
			}

			return new NumericTagValue(this, val);
		}

		/// <summary>
		/// Gets the default value of the tag.
		/// </summary>
		/// <returns>The default tag value.</returns>
		public override TagValue DefaultValue
		{
			get 
			{
				return m_defaultValue;
			}
		}

		/// <summary>
		/// Gets the flag that tells if current type supports invalid value.
		/// </summary>
		/// <returns><code>true</code> if the type has an invalid value, <code>false</code> otherwise.</returns>
		public override bool HasInvalid
		{
			get 
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the invalid value of the type.
		/// </summary>
		/// <returns>The tag value.</returns>
		public override TagValue InvalidValue
		{
			get
			{
				// The invalid marker is one below the minimum, so it lies outside the valid range.
				// Example: a minimum of 16 gives an invalid value of 15.
				return new NumericTagValue(this, m_minValue - 1);
			}
		}
		#endregion

		#region Private Fields
		readonly byte m_decimals;
		readonly decimal m_maxValue;
		readonly decimal m_minValue;
		readonly NumericTagValue m_defaultValue;
		#endregion
	}
	#endregion NumericTagType

	#region EnumTagValue class
	/// <summary>
	/// Represents an enumerated tag value.
	/// </summary>
	public class EnumTagValue : TagValue
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumTagValue"/> class.
		/// </summary>
		/// <param name="type">The tag type.</param>
		/// <param name="tagLiteral">The tag literal.</param>
		public EnumTagValue(EnumTagType type, TagLiteral tagLiteral)
			: base(type)
		{
			m_tagLiteral = tagLiteral;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the tag value in literal format.
		/// </summary>
		public TagLiteral TagLiteral
		{
			get { return m_tagLiteral; }
		}

		/// <summary>
		/// Gets the textual representation of value.
		/// </summary>
		public override string TextualValue
		{
			get { return m_tagLiteral.Id.ToString(); }
		}

		/// <summary>
		/// Gets a flag value indicating is value is invalid.
		/// </summary>
		public override bool IsInvalid
		{
			get
			{
				if (!this.Type.HasInvalid)
				{
					return false;
				}
				// Reached only for types with HasInvalid; EnumTagType returns false there, so its
				// InvalidValue, which throws, is never asked for from this path.
				return this.Equals(this.Type.InvalidValue);
			}
		}
		#endregion

		/// <summary>
		/// String representation of the EnumTagValue
		/// </summary>
		/// <returns>The localized text of the tag literal.</returns>
		public override string ToString()
		{
			return m_tagLiteral.LocalizedText;
		}

		#region Private Fields
		readonly TagLiteral m_tagLiteral;
		#endregion

		public override bool Equals(object obj)
		{
			EnumTagValue ev = obj as EnumTagValue;
			if (ev == null) return false;
			if (this.Type.Id != ev.Type.Id) return false;
			// Two invalid values compare equal whatever their literals are; this only applies to
			// types that support an invalid value.
			if (this.Type.HasInvalid && this.IsInvalid && ev.IsInvalid) return true;
			return (this.TagLiteral.Id == ev.TagLiteral.Id);
		}
		public override int GetHashCode()
		{
			// Combines the type id and the literal id, matching the fields Equals compares.
			return this.Type.Id.GetHashCode() ^ this.TagLiteral.Id.GetHashCode();
		}
	}
	#endregion EnumTagValue

	#region EnumTagType
	/// <summary>
	/// Represents an enumerated tag type.
	/// </summary>
	public class EnumTagType : TagType
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumTagType"/> class.
		/// </summary>
		/// <param name="id">The identifier of the tag type.</param>
		/// <param name="kind">The kind of tag type.</param>
		/// <param name="literals">A collection of tag literals representing valid values.</param>
		public EnumTagType(eTagTypeId id, string kind, IEnumerable<TagLiteral> literals)
			: base(id, kind)
		{
			Check.ValidateNotNullPrecondition(literals);

			m_literalMap = new Dictionary<int, TagLiteral>();
			foreach(TagLiteral literal in literals)
			{
				// Dictionary.Add throws on a duplicate literal Id, so each Id may appear only once
				// per type.
				m_literalMap.Add(literal.Id, literal);
				literal.InitOwner(this);
			}

			// The first literal becomes the default; an empty collection makes Enumerable.First
			// throw. The literals are enumerated twice, once in the loop and once here.
			m_defaultValue = new EnumTagValue(this, Enumerable.First(literals));
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets a collection with all valid tag literals.
		/// </summary>
		/// <returns>A collection of tag literals.</returns>
		public IEnumerable<TagLiteral> Literals
		{
			get { return m_literalMap.Values; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Creates a tag value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The tag value.</returns>
		/// <remarks>
		/// Parameter <paramref name="value"/> can be an enumeration identifier or
		/// a tag literal.
		/// </remarks>
		public override TagValue CreateValue(object value)
		{
			TagLiteral literal = null;

			// Accepts an int id, a TagLiteral instance belonging to this type, or a numeric
			// string; anything else violates the precondition.
			if (value is int)
			{
				int valueId = (int)value;
				bool valid = m_literalMap.TryGetValue(valueId, out literal);
				Check.ValidatePrecondition(valid, "Literal value not found in current type");
			}
			else if (value is TagLiteral)
			{
				literal = value as TagLiteral;
				// ContainsValue uses the literal's own equality and scans the map linearly.
				bool valid = m_literalMap.ContainsValue(literal);
				Check.ValidatePrecondition(valid, "Literal value not found in current type");
			}
			else if (value is string)
			{
				int valueId;
				bool valid = Int32.TryParse((string)value, out valueId);
				Check.ValidatePrecondition(valid, "Invalid format for parameter 'value'");

				valid = m_literalMap.TryGetValue(valueId, out literal);
				Check.ValidatePrecondition(valid, "Literal value not found in current type");
			}
			else
			{
				throw new ViolatedPreconditionException("Value type not supported");
			}

			return new EnumTagValue(this, literal);

		}

		/// <summary>
		/// Gets the default value of the tag.
		/// </summary>
		/// <returns>The default tag value.</returns>
		public override TagValue DefaultValue
		{
			get
			{
				return m_defaultValue;
			}
		}

		/// <summary>
		/// Gets the flag that tells if current type supports invalid value.
		/// </summary>
		/// <returns><code>true</code> if the type has an invalid value, <code>false</code> otherwise.</returns>
		public override bool HasInvalid
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the invalid value of the type.
		/// </summary>
		/// <returns>The tag value.</returns>
		public override TagValue InvalidValue
		{
			get
			{
				throw new InvalidOperationException("This Tag Type doesn't have an invalid value");
			}
		}
		#endregion

		#region Private Fields
		readonly Dictionary<int, TagLiteral> m_literalMap;
		readonly TagValue m_defaultValue;
		#endregion
	}
	#endregion EnumTagType
}
