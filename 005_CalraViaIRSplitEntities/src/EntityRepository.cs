/*
 * Holds the single in-memory list of Brands, filled lazily from the current persistence provider,
 * and keeps it in step with storage when brands are added or removed. The Brands getter loads the
 * list on its first read. AddBrand forces that load before appending, so a later first-time load
 * cannot replace the new in-memory brand. Models are reached through each brand, so model lookups
 * scan every brand in turn. Add, remove and change notifications are broadcast through three
 * events, both for brands here and for entities such as Model that call the Raise methods.
 * Settings and localizer come from the config given at construction.
 */
namespace CalraVia.IRSplit.Entities
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CalraVia.IRSplit.Common;
    using CalraVia.IRSplit.Common.Diagnostics;
    using CalraVia.IRSplit.Common.Patterns;
    using CalraVia.IRSplit.Entities.Persistence;

    #endregion

    public class EntityRepository : 
        SingletonEx<EntityRepository, EntityRepositoryConfig>
    {
        #region fields

        private readonly List<Brand>    m_brands;

        /// <summary>
        /// Set by the first Brands read; ForceReload refills the list but does not touch this flag.
        /// </summary>
        private bool m_brandsLoaded;

        private EventHandler<EventArgs<Entity>>
            m_entityAddedDelegate;
        private EventHandler<EventArgs<Entity>>
            m_entityRemovedDelegate;
        private EventHandler<EventArgs<Entity>>
            m_entityChangedDelegate;

        private readonly EntityRepositoryConfig m_config;

        #endregion

        #region ctor

        /// <summary>
        /// A null config fails the precondition check before any field is set.
        /// </summary>
        private EntityRepository(EntityRepositoryConfig config)
        {
            Check.ValidateNotNullPrecondition(config);

            m_brands    = new List<Brand>();
            m_config    = config;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads Brands only to trigger the one-time load; the returned view is discarded.
        /// </summary>
        private void _ForceBrandsLoading()
        {
            // thread-safety is ok, it's a property read
            var brandLoaded = Brands;
        }

        #endregion

        #region properties

        internal IEntitiesSettings Settings
        {
            get
            {
                return m_config.Settings;
            }
        }

        internal IEntitiesLocalizer Localizer
        {
            get
            {
                return m_config.Localizer;
            }
        }
        
        #endregion

        #region methods

        /// <summary>
        /// Refills the list from storage whether or not it was loaded, discarding the brand
        /// instances held in memory; no event is raised for the reload.
        /// </summary>
        internal void ForceReload()
        {
            m_brands.Clear();
            m_brands.AddRange(PersistenceProvider.CurrentProvider.BrandPersister.Select());
        }

        /// <summary>
        /// Called by models as well as by this class; a null entity fails the precondition even
        /// when nobody is subscribed.
        /// </summary>
        internal void RaiseEntityAddedEvent(Entity entity)
        {
            Check.ValidateNotNullPrecondition(entity);

            if (m_entityAddedDelegate != null)
            {
                var args = new EventArgs<Entity>(entity);
                m_entityAddedDelegate(this, args);
            }
        }

        internal void RaiseEntityRemovedEvent(Entity entity)
        {
            Check.ValidateNotNullPrecondition(entity);

            if (m_entityRemovedDelegate != null)
            {
                var args = new EventArgs<Entity>(entity);
                m_entityRemovedDelegate(this, args);
            }
        }

        internal void RaiseEntityChangedEvent(Entity entity)
        {
            Check.ValidateNotNullPrecondition(entity);

            if (m_entityChangedDelegate != null)
            {
                var args = new EventArgs<Entity>(entity);
                m_entityChangedDelegate(this, args);
            }
        }

        #endregion

        #region Entities events

        public event EventHandler<EventArgs<Entity>> EntityAdded
        {
            add
            {
                m_entityAddedDelegate += value;
            }
            remove
            {
                m_entityAddedDelegate -= value;
            }
        }

        public event EventHandler<EventArgs<Entity>> EntityRemoved
        {
            add
            {
                m_entityRemovedDelegate += value;
            }
            remove
            {
                m_entityRemovedDelegate -= value;
            }
        }
        
        public event EventHandler<EventArgs<Entity>> EntityChanged
        {
            add
            {
                m_entityChangedDelegate += value;
            }
            remove
            {
                m_entityChangedDelegate -= value;
            }
        }
        
        #endregion

        #region Brands management methods

        /// <summary>
        /// Returns null both when no brand has the GUID and when more than one does; Count() walks
        /// the whole list before First() walks it again.
        /// </summary>
        public Brand TryGetBrand(Guid brandGuid)
        {
            var query = 
                (from Brand b in this.Brands
                where b.GUID == brandGuid
                select b);

            if (query.Count() == 1)
            {
                return query.First();
            }
            else
            {
                return null;
            }
        }

        public Brand AddBrand(string name, eDatabaseType databaseType)
        {
            // If the list were still unloaded, the next Brands read would clear it and replace
            // this in-memory instance with whatever storage returns.
            this._ForceBrandsLoading();

            // The id comes from the persister and the GUID is generated locally; the brand is then
            // added to memory, inserted into storage and announced, in that order.
            var id   = PersistenceProvider.CurrentProvider.BrandPersister.GetNextId();
            var guid = Guid.NewGuid();
            
            var brand = new Brand(id, guid, name, databaseType);

            m_brands.Add(brand);

            PersistenceProvider.CurrentProvider.BrandPersister.Insert(brand);

            this.RaiseEntityAddedEvent(brand);

            return brand;
        }

        public void RemoveBrand(Brand brand)
        {
            // List.Remove returns false for a brand not in memory, and that result is ignored, so
            // Delete and the removed event still run.
            m_brands.Remove(brand);

            PersistenceProvider.CurrentProvider.BrandPersister.Delete(brand);

            this.RaiseEntityRemovedEvent(brand);
        }

        /// <summary>
        /// Each read wraps the live list in a new read-only view, so later adds and removes show
        /// through a view returned earlier.
        /// </summary>
        public ReadOnlyCollection<Brand> Brands
        {
            get
            {
                if (false == m_brandsLoaded)
                {
                    m_brands.Clear();
                    m_brands.AddRange(PersistenceProvider.CurrentProvider.BrandPersister.Select());
                    m_brandsLoaded = true;
                }

                return new ReadOnlyCollection<Brand>(m_brands);
            }
        }
        #endregion

        #region general methods
        
        /// <summary>
        /// Searches brands in list order and returns the first matching model from the first brand
        /// that holds one; null if no brand matches.
        /// </summary>
        public Model TryGetModel(Guid modelGuid)
        {
            IEnumerable<Model> query;

            foreach (var brand in this.Brands)
            {
                var models = brand.Models;
                
                query = from Model m in models
                                  where m.GUID == modelGuid
                                  select m;

                if (query.Count() > 0)
                {
                    return query.First();
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup as TryGetModel, but a missing model fails the postcondition check instead of
        /// returning null.
        /// </summary>
        public Model GetModel(Guid modelId)
        {
            var model = TryGetModel(modelId);

            Check.ValidateNotNullPostcondition(model);

            return model;
        }

        #endregion
        
    }
}
