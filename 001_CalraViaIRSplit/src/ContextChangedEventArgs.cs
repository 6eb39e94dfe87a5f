/*
 * Carries three flags telling a handler whether the mode, the model or the project differs from
 * before the edit; they are fixed at construction and exposed read-only, so a handler can skip
 * refreshing the parts that did not change.
 */
using System;

namespace CalraVia.IRSplit
{
    /// <summary>
    /// Tells which parts of the context differ from the state before the edit.
    /// </summary>
    internal class ContextChangedEventArgs : EventArgs
    {
        private readonly Boolean m_modeChanged;
        private readonly Boolean m_modelChanged;
        private readonly Boolean m_projectChanged;

        internal ContextChangedEventArgs(Boolean modeChanged, Boolean modelChanged, Boolean projectChanged, Boolean isImportingChanged)
        {
            m_modeChanged = modeChanged;
            m_modelChanged = modelChanged;
            m_projectChanged = projectChanged;
        }

        internal Boolean ModeChanged
        {
            get { return m_modeChanged; }
        }

        internal Boolean ModelChanged
        {
            get { return m_modelChanged; }
        }

        internal Boolean ProjectChanged
        {
            get { return m_projectChanged; }
        }
    }
}
