/*
 * Holds every tag type, keyed by id, in one shared instance reached through Singleton. The private
 * constructor loads all types once from the current persistence provider's TagTypePersister, and
 * lookups after that never go back to storage. The indexer and GetTagType return the type for an
 * id, and TagTypes returns a copy of all of them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities.Persistence;

namespace CalraVia.IRSplit.Entities
{
    public class TagTypeRepository : Singleton<TagTypeRepository>
    {
        #region - Fields -

        private readonly Dictionary<eTagTypeId, TagType> m_tagTypeMap;

        #endregion

        #region - Constructors -

        private TagTypeRepository()
        {
            this.m_tagTypeMap = new Dictionary<eTagTypeId, TagType>();
            this._loadTypes();
        }

        #endregion

        #region - Properties -

        /// <summary>
        /// Gets the <see cref="CalraVia.IRSplit.Entities.TagType"/> with the specified id.
        /// </summary>
        public TagType this[eTagTypeId id]
        {
            get { return this.GetTagType(id); }
        }

        public ReadOnlyCollection<TagType> TagTypes
        {
            get
            {
                // Copies the values into a new list, so the returned collection is a snapshot that
                // later changes to the map would not affect.
                return new ReadOnlyCollection<TagType>(
                    new List<TagType>(this.m_tagTypeMap.Values));
            }
        }

        #endregion

        #region - Public Interface -

        /// <summary>
        /// Gets the type of the tag with the specuified id.
        /// </summary>
        /// <param name="id">The id of the <see cref="TagType"/> to find.</param>
        /// <returns>The found <see cref="TagType"/></returns>
        public TagType GetTagType(eTagTypeId id)
        {
            TagType tagType;

            this.m_tagTypeMap.TryGetValue(id, out tagType);

            #region - Contract -

            // An id with no loaded type makes this postcondition fail rather than returning null.
            // Both the indexer and SearchTags.AddTag depend on this.
            Check.ValidateNotNullPostcondition(tagType);

            #endregion

            return tagType;
        }

        #endregion

        #region - Private Interface -

        private void _loadTypes()
        {
            foreach( TagType tagType in PersistenceProvider.CurrentProvider.TagTypePersister.SelectAll())
            {
                // Dictionary.Add throws ArgumentException if the persister returns two types with
                // the same id.
                this.m_tagTypeMap.Add(tagType.Id, tagType);
            }
        }

        #endregion
    }
}
