/*
 * Converts model values to and from the text and XML forms used for persistence. Booleans become
 * "1"/"0" and decimals use a fixed Italian culture. Segment durations become a pipe-separated list
 * of integers, and search tags become a SearchTags element holding Tag children with Id and Value
 * attributes. Each Serialize has a matching Deserialize, and keeping the pairs symmetric is what
 * lets saved data be read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Serializing
{
    internal static class SerializationHelper
    {
        /// <summary>
        /// A fixed culture rather than the current one, so decimals format and parse the same on
        /// every machine; it-IT uses a comma as decimal separator, so 21.5 is written as "21,5".
        /// </summary>
        private static readonly CultureInfo ms_culture = CultureInfo.GetCultureInfo("it-IT");

        internal const string k_searchTagsElem = "SearchTags";
        private const string k_searchTagElem = "Tag";
        private const string k_tagTypeIdAtt = "Id";
        private const string k_tagValueAtt = "Value";
        private const char k_segmentSeparator = '|';

        internal static string Serialize(bool value)
        {
            return value ? "1" : "0";
        }

        internal static string Serialize(decimal value)
        {
            return value.ToString(ms_culture);
        }

        /// <summary>
        /// Only each segment's duration, as returned by ToMicroSeconds, is written; the separator
        /// goes before every segment but the first, so durations 9000, 4500 and 560 give
        /// "9000|4500|560", and an empty sequence gives "".
        /// </summary>
        internal static string Serialize(IEnumerable<OnOffSegment> segments)
        {
            var builder = new StringBuilder();
            int segCount = 0;
            foreach (var seg in segments)
            {
                if (segCount > 0) { builder.Append(k_segmentSeparator); }
                builder.Append(seg.Duration.ToMicroSeconds());
                segCount++;
            }
            return builder.ToString();
        }

        internal static XElement Serialize(IEnumerable<Tag> searchTags)
        {
            var tagsElem = new XElement(k_searchTagsElem);
            foreach (var tag in searchTags)
            {
                // The tag type is written as the numeric value of its id enum, which
                // DeserializeSearchTags reads back through Enum.Parse.
                tagsElem.Add(new XElement(k_searchTagElem, new XAttribute(k_tagTypeIdAtt, (int)tag.Type.Id), new XAttribute(k_tagValueAtt, tag.Value.TextualValue)));
            }
            return tagsElem;
        }

        internal static SearchTags DeserializeSearchTags(XmlElement searchTagsElem)
        {
            Check.ValidateNotNullPrecondition(searchTagsElem);
            // Rejects any element not named SearchTags before any child is read.
            Check.ValidatePrecondition(searchTagsElem.Name == k_searchTagsElem);

            SearchTags result = new SearchTags();

            // The relative XPath "Tag" selects only direct Tag children; other child elements are
            // ignored.
            foreach (XmlElement tagElem in searchTagsElem.SelectNodes(k_searchTagElem))
            {
                string idStr = tagElem.GetAttribute(k_tagTypeIdAtt);
                string valStr = tagElem.GetAttribute(k_tagValueAtt);

                // A missing Id attribute makes GetAttribute return an empty string, which
                // Enum.Parse rejects with an exception.
                var id = (eTagTypeId)Enum.Parse(typeof(eTagTypeId), idStr);
                TagType type = Singleton<TagTypeRepository>.Instance.GetTagType(id);

                TagValue value = type.CreateValue(valStr);

                result.AddTag(type, value);
            }
            return result;
        }

        /// <summary>
        /// Parts that do not parse as int, such as the empty parts in "" or "10||20", are skipped.
        /// The running counter passed as the first constructor argument advances only on parsed
        /// parts, so "10||20" yields two segments with counters 0 and 1.
        /// </summary>
        internal static List<OnOffSegment> DeserializeSegments(string segments)
        {
            Check.ValidateNotNullPrecondition(segments);
            var res = new List<OnOffSegment>();
            int count = 0;
            foreach (var part in segments.Split(k_segmentSeparator))
            {
                int val;
                if (int.TryParse(part, out val))
                {
                    res.Add(new OnOffSegment(count++, val));
                }
            }
            return res;
        }

        /// <summary>
        /// Anything other than exactly "1", including null or "true", reads as false.
        /// </summary>
        public static bool DeserializeBool(string value)
        {
            return value == "1";
        }

        public static decimal DeserializeDecimal(string value)
        {
            return decimal.Parse(value, ms_culture);
        }
    }
}
