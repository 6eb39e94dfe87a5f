/*
 * Represents a database model belonging to a Brand. It owns a lazily loaded list of WaveForms and
 * a ModeCapabilities set, and keeps both in step with the current persistence provider. WaveForms
 * reads from storage on first access, under a lock. After that, AddWaveForm and RemoveWaveForm
 * update memory, storage and events together. CreateNewWaveForm and CreateWaveForm only build
 * objects and never attach or persist them. Renames and mode-capability changes are written back
 * immediately and announced: renames through the repository, capability changes through
 * ModeCapabilitiesChanged. A shared NullModel instance stands in where no real model exists and is
 * detected with IsNull.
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

    public class Model : Entity, IModel
    {
        #region fields

        /// <summary>
        /// Guards the one-time wave load and the add and remove changes to m_waveForms; events are
        /// raised after the lock is released.
        /// </summary>
        private readonly object m_locker = new object();
        private string       m_name;
        private readonly List<WaveForm> m_waveForms;
        private readonly ModeCapabilities m_modeCapabilities;
        private readonly Brand m_parentBrand;
        private bool m_wavesLoaded;

        #endregion

        #region null model

        /// <summary>
        /// Built by the private constructor, which does not subscribe to its capability changes, so
        /// edits to its capabilities are never persisted.
        /// </summary>
        private static readonly Model ms_nullModel = new Model();

        #endregion

        #region ctors

        /// <summary>
        /// Placeholder values: id int.MaxValue, a fresh GUID, an empty name, and an empty-named
        /// brand of the CalraViaPublic database type.
        /// </summary>
        private Model() :
            base(int.MaxValue, Guid.NewGuid())
        {
            m_waveForms         = new List<WaveForm>();
            m_modeCapabilities  = ModeCapabilities.Create();
            m_parentBrand       = new Brand(
                Int32.MaxValue, 
                Guid.NewGuid(),
                string.Empty, 
                eDatabaseType.CalraViaPublic);
            m_name              = string.Empty;
        }

        public Model(
            int id, 
            Guid guid, 
            string name,
            Brand brand) :
            base(id, guid)
        {
            Check.ValidateNotNullPrecondition(
                name, 
                "Model name cannot be null");

            Check.ValidateNotNullPrecondition(
                brand, 
                "Brand cannot be null");

            m_name             = name;
            m_parentBrand      = brand;
            m_waveForms        = new List<WaveForm>();
            m_modeCapabilities = ModeCapabilities.Create();

            // This subscription is what sends capability edits to storage through
            // _Handle_ModeCapabilityChanged.
            m_modeCapabilities.ModeCapabilityChanged += 
                _Handle_ModeCapabilityChanged;
        }

        public Model(
            int id, 
            Guid guid, 
            string name,
            Brand brand,
            IEnumerable<ModeCapability> modeCapList) :
            base(id, guid)
        {
            Check.ValidateNotNullPrecondition(
                name, 
                "Model name cannot be null");

            Check.ValidateNotNullPrecondition(
                brand, 
                "Brand cannot be null");

            Check.ValidateNotNullPrecondition(
                modeCapList, 
                "ModeCapability list cannot be null");

            m_name             = name;
            m_parentBrand      = brand;
            m_waveForms        = new List<WaveForm>();
            // Adopts the supplied capabilities, which must cover every eModeId value or
            // construction fails.
            m_modeCapabilities = ModeCapabilities.Create(modeCapList);

            m_modeCapabilities.ModeCapabilityChanged += 
                _Handle_ModeCapabilityChanged;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads WaveForms only to trigger the one-time load; C# locks are re-entrant, so calling
        /// this while already holding m_locker is allowed.
        /// </summary>
        private void _ForceWavesLoading()
        {
            // thread-safety is ok, it's a property read
            var waveLoaded = WaveForms;
        }

        #endregion

        #region events

        public event EventHandler<EventArgs<WaveForm>> 
            WaveFormAdded;

        public event EventHandler<EventArgs<WaveForm>> 
            WaveFormRemoved;

        public event EventHandler<EventArgs<WaveForm>> 
            WaveFormChanged;

        public event EventHandler ModeCapabilitiesChanged;

        #endregion

        #region properties

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // Only a real change is persisted and raises the repository's changed event;
                // assigning the same name is silent, and a null value is stored like any other.
                bool hasChanged = m_name != value;
                
                m_name = value;

                if (hasChanged)
                {
                    PersistenceProvider.CurrentProvider.ModelPersister.Update(this);

                    EntityRepository.Instance.RaiseEntityChangedEvent(this);
                }
            }
        }
        
        public string BrandName
        {
            get
            {
                return m_parentBrand.Name;
            }
        }

        public ReadOnlyCollection<WaveForm> WaveForms
        {
            get
            {

                // The first read clears the list, loads this model's wave forms, sets each owner
                // and subscribes to its Changed event, then marks the list loaded; every read
                // returns a new view over the same live list, built outside the lock.
                lock (m_locker)
                {
                    // load data only once
                    if (false == m_wavesLoaded)
                    {
                        m_waveForms.Clear();
                        
                        var wf = PersistenceProvider.CurrentProvider.WaveFormPersister.Select(this);
                        
                        m_waveForms.AddRange(wf);

                        // set the owner model
                        foreach (var item in m_waveForms)
                        {
                            item.SetOwner(this);
                            item.Changed += _Handle_WaveForm_Changed;
                        }

                        m_wavesLoaded = true;
                    }
                }
                
                return new ReadOnlyCollection<WaveForm>(m_waveForms);
            }
        }

        #endregion

        #region methods

        public bool WaveFormExists(OnOffSegmentList segmentList)
        {
            return Model.WaveFormExists(this, segmentList);
        }

        /// <exception cref="EntityException">
        /// thrown with eEntitiesExceptionType.WaveFormExist if a 
        /// WaveForm with the same values already exist.
        /// </exception>
        public void AddWaveForm(WaveForm waveForm)
        {
            lock (m_locker)
            {
                // Loading first means the duplicate check and the append both see the stored wave
                // forms, and a later first load cannot replace the list after this append.
                _ForceWavesLoading();
                
                // add only if parentmodel wave list doesn't already 
                // contain the new one.
                bool checkUniqueness =
                    EntityRepository.Instance.Settings.CheckWaveUniquenessOnAdding;
                
                // When the setting is off, duplicates are accepted and inserted.
                if (checkUniqueness)
                {
                    if (this.WaveFormExists(waveForm.OnOffSegments))
                    {
                        // This is raised inside the lock, before anything is added, stored or
                        // announced.
                        ThrowManager.Throw(
                            eEntitiesExceptionType.WaveFormExist,
                            new Exception("WaveForm already exists."));
                    }
                }

                waveForm.SetOwner(this);
                m_waveForms.Add(waveForm);

                waveForm.Changed += 
                    _Handle_WaveForm_Changed;

                PersistenceProvider.CurrentProvider.WaveFormPersister.Insert(waveForm, this);
            }

            // Announced after the lock is released, first to repository subscribers and then to
            // this model's WaveFormAdded subscribers.
            EntityRepository.Instance.RaiseEntityAddedEvent(waveForm);

            if (WaveFormAdded != null)
            {
                WaveFormAdded(
                    this, 
                    new EventArgs<WaveForm>(waveForm));
            }
        }

        /// <summary>
        /// The id comes from the persister and the hash from CalculateSegmentsHash, but the wave
        /// form is neither attached to this model nor stored until AddWaveForm is called.
        /// </summary>
        public WaveForm CreateNewWaveForm(
            UInt16 carrierFrequency, 
            IEnumerable<OnOffSegment> segmentList,
            SearchTags searchTags)
        {
            int id = PersistenceProvider.
                CurrentProvider.WaveFormPersister.GetNextId();

            int hashValue = OnOffSegmentList.CalculateSegmentsHash(segmentList);

            var result = new WaveForm(
                id,
                Guid.NewGuid(),
                carrierFrequency,
                segmentList,
                searchTags,
                hashValue);

            return result;
        }

        /// <summary>
        /// Uses the hash value the caller passes in instead of computing one, and touches neither
        /// storage nor this model's list.
        /// </summary>
        public WaveForm CreateWaveForm(
            int id, 
            Guid guid, 
            UInt16 carrierFrequency, 
            IEnumerable<OnOffSegment> segmentList,
            SearchTags searchTags,
            int hashValue)
        {
            var result = new WaveForm(
                id,
                guid,
                carrierFrequency,
                segmentList, 
                searchTags,
                hashValue);

            return result;
        }

        public void RemoveWaveForm(WaveForm waveForm)
        {
            lock (m_locker)
            {
                Check.ValidateNotNullPrecondition(waveForm);

                // Only a wave form owned by this model can be removed; its owner is cleared before
                // it leaves the list and storage.
                Check.ValidatePrecondition((object)waveForm.Owner == this);

                waveForm.SetOwner(null);
                m_waveForms.Remove(waveForm);

                waveForm.Changed -=
                    _Handle_WaveForm_Changed;
                
                PersistenceProvider.CurrentProvider.WaveFormPersister.Delete(waveForm);
            }

            EntityRepository.Instance.RaiseEntityRemovedEvent(waveForm);

            if (WaveFormRemoved != null)
            {
                WaveFormRemoved(
                    this,
                    new EventArgs<WaveForm>(waveForm));
            }
        }

        #endregion

        #region interface IModel

        public ModeCapabilities ModeCapabilities
        {
            get
            {
                return m_modeCapabilities;
            }
        }

        /// <summary>
        /// Gets the model type
        /// </summary>
        public eModelType Type
        {
            get { return eModelType.Database; }
        }

        /// <summary>
        /// Tries the get wave form.
        /// </summary>
        /// <param name="waveGuid">The wave GUID.</param>
        public WaveForm TryGetWaveForm(Guid waveGuid)
        {
            var wfs = from WaveForm wf in this.WaveForms
                      where wf.GUID == waveGuid
                      select wf;

            // Null when the GUID matches no wave form or more than one; reading WaveForms triggers
            // the load if needed.
            if (wfs.Count() == 1)
            {
                return wfs.First();
            }
            else
            {
                return null;
            }
        }

        public bool IsNull
        {
            // Reference comparison with the shared instance; the cast to object bypasses any
            // overloaded equality operator.
            get { return (object)this == Model.NullModel; }
        }

        public WaveForm TryGetWaveForm(SearchTags searchTags)
        {
            Check.ValidateNotNullPrecondition(searchTags);

            // Matches through SearchTags.Equals; as with the GUID lookup, more than one match
            // returns null.
            var wfs = from wf in this.WaveForms
                      where wf.SearchTags.Equals(searchTags)
                      select wf;

            if (wfs.Count() == 1)
            {
                return wfs.First();
            }
            else
            {
                return null;
            }

        }

        #endregion

        #region events handling

        /// <summary>
        /// The changed capability is persisted for this model before ModeCapabilitiesChanged is
        /// raised, and that event does not say which mode changed.
        /// </summary>
        private void _Handle_ModeCapabilityChanged(
            object sender, 
            EventArgs<ModeCapability> e)
        {
            PersistenceProvider.CurrentProvider.
                ModelPersister.UpdateModeCapability(this, e.Value);

            if (ModeCapabilitiesChanged != null)
            {
                ModeCapabilitiesChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Re-raises a wave form's Changed event as WaveFormChanged with the wave form as payload;
        /// nothing is persisted here.
        /// </summary>
        private void _Handle_WaveForm_Changed(object sender, EventArgs e)
        {
            var waveForm = (WaveForm)sender;

            if (WaveFormChanged != null)
            {
                WaveFormChanged(this, new EventArgs<WaveForm>(waveForm));
            }
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Matching has two stages: a cheap hash compare with each stored SegmentsHash, then the
        /// tolerance-based OnOffSegmentList.Equals only on a hash hit. The hash puts each duration
        /// into a bucket of 100 microseconds, so lists within tolerance but in different buckets,
        /// such as 199 and 200 microseconds, are not found.
        /// </summary>
        internal static bool WaveFormExists(IModel model, OnOffSegmentList segmentList)
        {
            bool result = false;

            // Uses the overridden GetHashCode, which is CalculateSegmentsHash, so it compares
            // directly with SegmentsHash values built by CreateNewWaveForm.
            int newWaveHashCode = segmentList.GetHashCode();

            foreach (WaveForm existingWave in model.WaveForms)
            {
                if (existingWave.SegmentsHash == newWaveHashCode)
                {
                    result = existingWave.OnOffSegments.Equals(segmentList);
                }

                if (result)
                {
                    break;
                }
            }

            return result;
        }

        #endregion

        #region Entity's overrides

        public Brand Brand
        {
            get
            {
                return m_parentBrand;
            }
        }

        public static Model NullModel
        {
            get
            {
                return ms_nullModel;
            }
        }

        /// <summary>
        /// Returns only the name, so the null model prints as an empty string.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }

        public override eEntityType EntityType
        {
            get
            {
                return eEntityType.Model;
            }
        }

        #endregion

    }
}
