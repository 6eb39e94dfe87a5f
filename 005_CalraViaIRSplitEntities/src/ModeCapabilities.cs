/*
 * Keeps one ModeCapability per eModeId value, keyed by id, and relays each capability's Changed
 * event as a single ModeCapabilityChanged event that names the capability. Create() builds a
 * default set with every non-deprecated mode enabled. Create(list) adopts capabilities supplied by
 * the caller and requires every enum value to be covered. CreateFake builds an all-disabled set
 * whose items are not wired to the relay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
    public class ModeCapabilities : IEnumerable<ModeCapability>
    {
        #region fields

        private readonly Dictionary<eModeId, ModeCapability> m_capabilityMap;
        
        #endregion

        #region ctors

        private ModeCapabilities(bool attachEventHandler)
        {
            m_capabilityMap = new Dictionary<eModeId, ModeCapability>();

            var modeIdValues = Enum.GetValues(typeof(eModeId));

            foreach (eModeId modeId in modeIdValues)
            {
                var modeCap = new ModeCapability(modeId);
                // Deprecated modes start disabled and all others start enabled.
                modeCap.IsEnabled = (false == modeCap.IsDeprecated);

                // CreateFake passes false, so it can then disable every item without raising
                // ModeCapabilityChanged.
                if (attachEventHandler)
                {
                    modeCap.Changed += new EventHandler(_Handle_ModeCapability_Changed);
                }

                m_capabilityMap.Add(modeId, modeCap);
                    
            }
        }
        
        private ModeCapabilities(IEnumerable<ModeCapability> modeCaps)
        {
            m_capabilityMap = new Dictionary<eModeId, ModeCapability>();

            foreach (ModeCapability caps in modeCaps)
            {
                caps.Changed += 
                    _Handle_ModeCapability_Changed;

                // A duplicate Id in the supplied list makes Dictionary.Add throw
                // ArgumentException.
                m_capabilityMap.Add(caps.Id, caps);
            }

            // paranoic check. if the provider returned mismatching 
            // mode/caps list. shouldn't happen
            {
                var modeIdValues = Enum.GetValues(typeof(eModeId));

                foreach (eModeId modeId in modeIdValues)
                {
                    // Every enum value must have an entry; otherwise the indexer would throw
                    // KeyNotFoundException for the missing mode.
                    Check.ValidatePrecondition(m_capabilityMap.ContainsKey(modeId));
                }
            }
        }

        #endregion

        #region events handling

        private void _Handle_ModeCapability_Changed(
            object sender,
            EventArgs e)
        {
            var cap = (ModeCapability)sender;

            if (ModeCapabilityChanged != null)
            {
                var args = new EventArgs<ModeCapability>(cap);
                ModeCapabilityChanged(this, args);
            }
        }

        #endregion

        #region events

        internal event EventHandler<EventArgs<ModeCapability>>
            ModeCapabilityChanged;

        #endregion

        #region indexer

        /// <summary>
        /// Plain dictionary lookup; an id with no entry throws KeyNotFoundException.
        /// </summary>
        public ModeCapability this[eModeId id]
        {
            get
            {
                return m_capabilityMap[id];
            }
        }

        #endregion

        #region factory methods

        public static ModeCapabilities Create()
        {
            return new ModeCapabilities(true);
        }

        public static ModeCapabilities Create(IEnumerable<ModeCapability> modeCaps)
        {
            return new ModeCapabilities(modeCaps);
        }

        public static ModeCapabilities CreateFake()
        {
            var result =  new ModeCapabilities(false);
            foreach(var cap in result)
            {
                cap.IsEnabled = false;
            }
            return result;
        }

        #endregion

        #region IEnumerable<ModeCapability> interface methods
        
        /// <summary>
        /// Yields the values in dictionary order, which is not guaranteed to follow eModeId order.
        /// </summary>
        public IEnumerator<ModeCapability> GetEnumerator()
        {
            return m_capabilityMap.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.m_capabilityMap.Values.GetEnumerator();
        }

        #endregion
    }
}
