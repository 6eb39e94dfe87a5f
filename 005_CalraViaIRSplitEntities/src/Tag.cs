/*
 * Pairs a tag type with a value of that type; construction rejects null parts and any value whose
 * Type is not the given tag type. Equality and hashing use only the value, so two tags with equal
 * values compare equal whatever type reference they hold.
 */
using System;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
	public class Tag
	{
		private readonly TagType m_tagType;
		private readonly TagValue m_tagValue;

		public Tag(TagType tagType, TagValue tagValue)
		{
			Check.ValidateNotNullPrecondition(tagType);
			Check.ValidateNotNullPrecondition(tagValue);
			Check.ValidatePrecondition(tagValue.Type == tagType);

			m_tagType = tagType;
			m_tagValue = tagValue;
		}

		public TagType Type
		{
			get
			{
				return m_tagType;
			}
		}

		public TagValue Value
		{
			get
			{
				return m_tagValue;
			}
		}

		public override string ToString()
		{
			// Joins both parts through their ToString with ": " between them.
			return m_tagType + ": " + m_tagValue;
		}

		public override bool Equals(object obj)
		{
			Tag tag = obj as Tag;
			if (tag == null)
			{
				return false;
			}

			return Value.Equals(tag.Value);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}
	}
}
