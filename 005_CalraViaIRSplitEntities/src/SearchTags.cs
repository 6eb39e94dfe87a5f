/*
 * Holds a set of tags keyed by tag type, at most one per type, used to describe a search. A set
 * can be frozen with MarkAsReadOnly; the shared Empty instance is frozen as soon as it is created.
 * The AddTag overloads build or accept a Tag and reject duplicates and frozen sets. Equality
 * compares tag values per type, and IsEmpty relies on it. ToString writes either the Power tag
 * alone or a fixed sequence of four other tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Entities
{
    public class SearchTags : IEnumerable<Tag>
    {
        #region - Fields -

        /// <summary>
        /// An empty SearchTags
        /// </summary>
        private static readonly SearchTags ms_empty;

        /// <summary>
        /// Keyed by tag type id, so a set holds at most one tag per type. AddTag enforces this with
        /// a precondition before Dictionary.Add.
        /// </summary>
        private readonly Dictionary<eTagTypeId, Tag> m_searchTagMap;

        private bool m_isReadOnly;

        #endregion

        #region - Constructors -

        static SearchTags()
        {
            // The shared Empty instance is frozen at once, so no caller can add tags to it through
            // Empty.
            ms_empty = new SearchTags();
            ms_empty.MarkAsReadOnly();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTags"/> class.
        /// </summary>
        public SearchTags()
        {
            m_searchTagMap = new Dictionary<eTagTypeId, Tag>();
        }

        #endregion

        #region - Serialization Private Route -
        /// <summary>
        /// Produces text such as {type: value} followed by a space, built from the string forms of
        /// the tag's Type and Value. A null tag yields an empty string, so tags missing in ToString
        /// simply leave nothing.
        /// </summary>
        private string _SerializeTag(Tag tag)
        {
            if (tag == null)
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append(tag.Type);
            builder.Append(": ");
            builder.Append(tag.Value);
            builder.Append("} ");
            return builder.ToString();
        }
        #endregion

        #region - Public Interface -

        /// <summary>
        /// The reference check is a shortcut. Otherwise, Equals against the tagless Empty succeeds
        /// only when this set has zero tags.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if( ReferenceEquals(this, ms_empty))
                {
                    return true;
                }

                return ms_empty.Equals(this);
            }
        }

        public static SearchTags Empty
        {
            get{ return ms_empty; }
        }

        /// <summary>
        /// Nothing here clears the flag, so freezing is one-way. Only the AddTag overloads check
        /// it.
        /// </summary>
        public void MarkAsReadOnly()
        {
            m_isReadOnly = true;
        }

        public bool IsReadOnly
        {
            get{ return m_isReadOnly; }
        }

        public IEnumerable<Tag> Tags
        {
            get{ return m_searchTagMap.Values; }
        }

        /// <summary>
        /// Gets the tag with the specified tagTypeId.
        /// </summary>
        /// <param name="tagType">Id of the tagType.</param>
        /// <returns>The found <see cref="Tag"/>.</returns>
        public Tag TryGetTag(eTagTypeId tagType)
        {
            // TryGetValue leaves result null when the type is absent, so callers get null instead
            // of an exception.
            Tag result;
            m_searchTagMap.TryGetValue(tagType, out result);

            return result;
        }

        /// <summary>
        /// Gets the tag with the specified tagTypeId.
        /// </summary>
        /// <param name="tagType">Id of the tagType.</param>
        /// <returns>The found <see cref="Tag"/>.</returns>
        public Tag GetTag(eTagTypeId tagType)
        {
            Tag result = TryGetTag(tagType);

            #region - Contract -

            // Unlike TryGetTag, a missing tag makes this postcondition fail.
            Check.ValidateNotNullPostcondition(result);

            #endregion

            return result;
        }

        /// <summary>
        /// Adds the specified tag.
        /// </summary>
        /// <param name="tag">To tag.</param>
        public void AddTag(Tag tag)
        {
            #region - Contract -

            Check.ValidatePrecondition(!m_isReadOnly);
            Check.ValidatePrecondition(!m_searchTagMap.ContainsKey(tag.Type.Id));

            #endregion

            m_searchTagMap.Add(tag.Type.Id, tag);
        }

        public void AddTag(TagType tagType, TagValue tagValue)
        {
            #region - Contract -

            Check.ValidatePrecondition(!m_isReadOnly);
            Check.ValidatePrecondition(
                !m_searchTagMap.ContainsKey(tagType.Id));

            #endregion

            m_searchTagMap.Add(tagType.Id, new Tag(tagType, tagValue));
        }

        public void AddTag(eTagTypeId tagTypeId, object value)
        {
            #region - Contract -

            Check.ValidatePrecondition(!m_isReadOnly);
            Check.ValidatePrecondition(
                !m_searchTagMap.ContainsKey(tagTypeId));

            #endregion

            // Looks the type up in the TagTypeRepository singleton, whose indexer fails for an
            // unknown id. That type then turns the raw value into a TagValue.
            TagType tagType = Singleton<TagTypeRepository>.Instance[tagTypeId];
            TagValue tagValue = tagType.CreateValue(value);
            m_searchTagMap.Add(tagTypeId, new Tag(tagType, tagValue));
        }

        #endregion

        #region Implementation of IEnumerable

        public IEnumerator<Tag> GetEnumerator()
        {
            return m_searchTagMap.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_searchTagMap.Values.GetEnumerator();
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // When a Power tag is present, it is the whole text. Otherwise Mode, Temperature,
            // FanSpeed and Swing are written in that fixed order, each skipped if absent. Other
            // tag types never appear.
            Tag specialTag = TryGetTag(eTagTypeId.Power);
            if( specialTag != null)
            {
                builder.Append(_SerializeTag(specialTag));
            }
            else
            {
                Tag toAdd = TryGetTag(eTagTypeId.Mode);
                builder.Append(_SerializeTag(toAdd));
                toAdd = TryGetTag(eTagTypeId.Temperature);
                builder.Append(_SerializeTag(toAdd));
                toAdd = TryGetTag(eTagTypeId.FanSpeed);
                builder.Append(_SerializeTag(toAdd));
                toAdd = TryGetTag(eTagTypeId.Swing);
                builder.Append(_SerializeTag(toAdd));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Equal counts, plus every key of this set being found in the other, imply the same key
        /// sets. Values are compared with TagValue.Equals, so for NumericTagValue two out-of-range
        /// values of a type with HasInvalid count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SearchTags tags = obj as SearchTags;

            if (tags == null)
            {
                return false;
            }

            // Size
            if (m_searchTagMap.Count != tags.m_searchTagMap.Count)
            {
                return false;
            }

            // Content
            foreach (Tag thisTag in m_searchTagMap.Values)
            {
                if (!tags.m_searchTagMap.ContainsKey(thisTag.Type.Id))
                {
                    return false;
                }

                Tag objTag = tags.m_searchTagMap[thisTag.Type.Id];
                if (!thisTag.Value.Equals(objTag.Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An XOR of tag hashes does not depend on dictionary order, and an empty set hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;

            foreach (Tag tag in m_searchTagMap.Values)
            {
                result ^= tag.GetHashCode();
            }

            return result;
        }

        #endregion
    }
}
