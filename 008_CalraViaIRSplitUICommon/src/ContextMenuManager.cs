using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common
{
    /// <summary>
    /// Gestisce il menu contestuale che risponde al tasto destro del mouse.
    /// </summary>
    /// <remarks>
    /// <para>Non e' vincolato al particolare context menu dell'interfaccia, ma permette di gestire qualsiasi context menu</para>
    /// <para>1) ogni voce del menu deve essere di tipo <see cref="ToolStripMenuItem"/> ed avere un ID univoco e non nullo.</para>
    /// <para>2) le voci devono essere separate dai separatori, i quali separano tutto cio che rimane compreso fra di essi.</para>
    /// <para>3) Se il sotto-menu di una voce contiene dei separatori, allora va separato dagli altri fratelli anche la voce specifica.</para>
    /// <para><see cref="T:ContextMenuStrip"/> e <see cref="T:ToolStripMenuItem"/> vengono equiparati nel senso che sono entrambi menu.</para>
    /// </remarks>
    public class ContextMenuManager
    {
        #region Custom Types

        public class CommandEventArgs : EventArgs
        {

            #region Private Fields

            private readonly int m_nCommandID;

            #endregion

            #region Create & Destroy

            public CommandEventArgs(int nCmdID)
            {
                m_nCommandID = nCmdID;
            }

            #endregion

            #region Public Interfaces

            public int CommandID
            {
                get { return m_nCommandID; }
            }

            #endregion
        }

        private class ToolStripGroup
        {

            #region Private Fields

            private readonly object m_oOwner;
            private readonly ToolStripSeparator m_oSeparator;
            private readonly List<ToolStripMenuItem> m_oToolStripMenuItemList;

            #endregion

            #region Create & Destroy

            /// <summary>
            /// The item list is copied, so later changes to the caller's list do not alter the
            /// group.
            /// </summary>
            internal ToolStripGroup(ToolStripSeparator oSeparator, IEnumerable<ToolStripMenuItem> oToolStripMenuItemList, object oOwner)
            {
                if (oSeparator == null || oToolStripMenuItemList == null || oOwner == null)
                    throw new InvalidOperationException("Violated Precondition");

                m_oOwner = oOwner;
                m_oSeparator = oSeparator;
                m_oToolStripMenuItemList = new List<ToolStripMenuItem>(oToolStripMenuItemList);
            }

            #endregion

            #region Private Methods

            private string _GetOwnerName()
            {
                if (m_oOwner is ContextMenuStrip)
                    return ((ContextMenuStrip)m_oOwner).Name;

                return m_oOwner.ToString();
            }

            /// <summary>
            /// One available item is enough to make the whole group count as visible.
            /// </summary>
            private bool _IsSomeToolStripMenuItemAvailable()
            {
                // basta che uno sia disponibile perche' tutto il gruppo sia considerato visibile
                foreach (ToolStripMenuItem oToolStripMenuItem in m_oToolStripMenuItemList)
                    if (oToolStripMenuItem.Available)
                        return true;
                return false;
            }

            #endregion

            #region Internal Interfaces

            internal bool IsVisible
            {
                get { return _IsSomeToolStripMenuItemAvailable(); }
            }

            internal void HideSeparator()
            {
                m_oSeparator.Available = false;
            }

            internal void ShowSeparator()
            {
                m_oSeparator.Available = true;
            }

            /// <summary>
            /// Returns a new read-only wrapper around the live list on each call; callers cannot
            /// change a group's items through it.
            /// </summary>
            internal System.Collections.ObjectModel.ReadOnlyCollection<ToolStripMenuItem> MenuItems
            {
                get { return new System.Collections.ObjectModel.ReadOnlyCollection<ToolStripMenuItem>(m_oToolStripMenuItemList); }
            }

            #endregion

            #region Object Services

            public override string ToString()
            {
                StringBuilder csb = new StringBuilder();
                csb.Append("Owner: ");
                csb.Append(_GetOwnerName());
                csb.Append(" - Items: ");

                int i = 0;
                foreach (ToolStripMenuItem oToolStripMenuItem in m_oToolStripMenuItemList)
                {
                    if (i > 0)
                        csb.Append(", ");
                    csb.Append(oToolStripMenuItem.Name);
                    i++;
                }
                return csb.ToString();
            }

            #endregion
        }

        #endregion

        #region Private Fields

        private readonly ContextMenuStrip m_oContextMenuStrip;
        private readonly ToolStripMenuItem m_oFakeMenuItem;
        private readonly Dictionary<object, List<ToolStripGroup>> m_oGroupMap = new Dictionary<object, List<ToolStripGroup>>();
        private readonly Dictionary<ToolStripMenuItem, int> m_oCommandMap = new Dictionary<ToolStripMenuItem, int>();
        private readonly Dictionary<int, ToolStripMenuItem> m_oToolStripMenuItemMap = new Dictionary<int, ToolStripMenuItem>();

        #endregion

        #region Create & Destroy

        internal ContextMenuManager(ContextMenuStrip oContextMenuStrip)
        {
            if (oContextMenuStrip == null)
                throw new InvalidOperationException("Violated Precondition");

            m_oContextMenuStrip = oContextMenuStrip;
            oContextMenuStrip.Opening += _Handle_ContextMenu_Opening;
            oContextMenuStrip.Closed += _Handle_ContextMenu_Closed;

            _AddGroups(m_oContextMenuStrip.Items, m_oContextMenuStrip);
            _RegisterEventHandlers();

            // The placeholder is added after grouping and handler registration, so it belongs to
            // no group and raises no command.
            m_oFakeMenuItem = CreateFakeMenuItem();
            m_oContextMenuStrip.Items.Add(m_oFakeMenuItem);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Splits an item collection into groups, each starting at a separator and running up to
        /// the next one, and recurses into every submenu with that menu item as owner. Any
        /// non-separator item is cast to ToolStripMenuItem, so another item type throws
        /// InvalidCastException.
        /// </summary>
        private void _AddGroups(ToolStripItemCollection oToolStripItemList, object oGroupOwner)
        {
            ToolStripSeparator oSeparator = null;
            List<ToolStripMenuItem> oMenuItemList = new List<ToolStripMenuItem>();

            foreach (ToolStripItem oToolStripItem in oToolStripItemList)
            {
                ToolStripSeparator oSeparatorCandidate = oToolStripItem as ToolStripSeparator;

                if (oSeparatorCandidate != null)
                {
                    // create and register a group
                    if (oSeparator != null)
                    {
                        if (!m_oGroupMap.ContainsKey(oGroupOwner))
                            m_oGroupMap.Add(oGroupOwner, new List<ToolStripGroup>());
                        m_oGroupMap[oGroupOwner].Add(new ToolStripGroup(oSeparator, oMenuItemList, oGroupOwner));
                    }

                    oSeparator = oSeparatorCandidate;
                    oMenuItemList = new List<ToolStripMenuItem>();

                }
                else
                {
                    ToolStripMenuItem oMenuItem = (ToolStripMenuItem)oToolStripItem;
                    if (oMenuItem.DropDownItems != null)
                        _AddGroups(oMenuItem.DropDownItems, oMenuItem);

                    oMenuItemList.Add(oMenuItem);
                }

                // This runs after each item, so the first item of every collection must be a
                // separator, or the constructor throws.
                if (oToolStripItemList.Count > 0 && oSeparator == null)
                    throw new InvalidOperationException("ToolStripMenuItems must be preceded by a separator");
            }

            // create and register the last group
            if (oSeparator != null && oMenuItemList.Count > 0)
            {
                if (!m_oGroupMap.ContainsKey(oGroupOwner))
                    m_oGroupMap.Add(oGroupOwner, new List<ToolStripGroup>());
                m_oGroupMap[oGroupOwner].Add(new ToolStripGroup(oSeparator, oMenuItemList, oGroupOwner));
            }
        }

        /// <summary>
        /// Searches the whole tree of submenus by reference. A null or empty collection gives false
        /// before the null check on the searched item.
        /// </summary>
        private bool _Exists(ToolStripMenuItem oItemToFind, ToolStripItemCollection oToolStripItemList)
        {

            if (oToolStripItemList == null)
                return false;
            if (oToolStripItemList.Count == 0)
                return false;
            if (oItemToFind == null)
                throw new InvalidOperationException("Violated Precondition");

            foreach (ToolStripItem oCurrent in oToolStripItemList)
            {
                if (ReferenceEquals(oCurrent, oItemToFind))
                    return true;

                if (oCurrent is ToolStripMenuItem)
                {
                    bool bResult = _Exists(oItemToFind, ((ToolStripMenuItem)oCurrent).DropDownItems);
                    if (bResult)
                        return true;
                }
            }

            return false;
        }

        private void _RegisterEventHandlers()
        {
            // Handlers are attached once, at construction, so items added to the menu later never
            // raise CommandInvoked.
            foreach (ToolStripMenuItem oMenuItem in AllMenuItems)
                oMenuItem.Click += _Handle_ToolStripMenuItem_Click;
        }

        private void _RaiseCommandInvokedEvent(int nCommandID)
        {
            if (CommandInvoked != null)
                CommandInvoked(this, new CommandEventArgs(nCommandID));
        }

        /// <summary>
        /// Returns true when any ContextMenuOpening handler set Cancel; it starts as false.
        /// </summary>
        private bool _RaiseContextMenuOpening()
        {
            CancelEventArgs oCancelEventArgs = new CancelEventArgs(false);
            if (ContextMenuOpening != null)
                ContextMenuOpening(this, oCancelEventArgs);
            return oCancelEventArgs.Cancel;
        }

        private bool _HasSubItems(ToolStripMenuItem oToolStripMenuItem)
        {
            if (oToolStripMenuItem.DropDownItems == null)
                return false;
            return oToolStripMenuItem.DropDownItems.Count > 0;
        }

        private bool _IsAnyGroupVisible()
        {
            foreach (ToolStripGroup oGroup in AllGroups)
                if (oGroup.IsVisible)
                    return true;

            return false;
        }

        #endregion

        #region Private Members

        private IEnumerable<ToolStripMenuItem> AllMenuItems
        {
            get
            {
                foreach (ToolStripGroup oGroup in AllGroups)
                    foreach (ToolStripMenuItem oMenuItem in oGroup.MenuItems)
                        yield return oMenuItem;
            }
        }

        private IEnumerable<ToolStripGroup> AllGroups
        {
            get
            {
                foreach (List<ToolStripGroup> oGroupList in m_oGroupMap.Values)
                    foreach (ToolStripGroup oGroup in oGroupList)
                        yield return oGroup;
            }
        }

        /// <summary>
        /// Also makes every owner item up the chain available, because an item inside a hidden
        /// submenu parent could not be reached.
        /// </summary>
        private void _Show(ToolStripItem oMenuItem)
        {
            oMenuItem.Available = true;
            if (oMenuItem.OwnerItem != null)
                _Show(oMenuItem.OwnerItem);
        }

        /// <summary>
        /// Throws for an ID that was never registered, so Show and SetEnabled fail instead of
        /// ignoring an unknown ID.
        /// </summary>
        private ToolStripMenuItem _GetMenuItem(int nCommandID)
        {
            ToolStripMenuItem oMenuItem = null;
            m_oToolStripMenuItemMap.TryGetValue(nCommandID, out oMenuItem);
            if (oMenuItem == null)
                throw new InvalidOperationException("Unregistered CommandID");
            return oMenuItem;
        }

        #endregion

        #region Public Interfaces

        /// <summary>
        /// Builds a blank entry whose name carries a new GUID, so it does not collide with the
        /// names of real items.
        /// </summary>
        public static ToolStripMenuItem CreateFakeMenuItem()
        {
            string csFakeName = Guid.NewGuid().ToString();
            ToolStripMenuItem oFakeMenuItem = new ToolStripMenuItem(csFakeName);
            oFakeMenuItem.Name = "FakeItem-" + csFakeName;
            oFakeMenuItem.Size = new Size(152, 22);
            oFakeMenuItem.Text = "";
            return oFakeMenuItem;
        }

        /// <summary>
        /// Ogni controllo del tipo <see cref="ToolStripMenuItem"/> che non sia separatore o guscio esterno puo' avere un CommandID associato.
        /// </summary>
        /// <param name="nCommandID">CommandID non nullo</param>
        /// <param name="oToolStripMenuItem">Controllo associato ma che non puo' avere sotto-voci altrimenti lancia un'eccezione</param>
        public void RegisterCommand(int nCommandID, ToolStripMenuItem oToolStripMenuItem)
        {
            if (m_oCommandMap.ContainsKey(oToolStripMenuItem))
                throw new InvalidOperationException("Violated Precondition");
            if (m_oToolStripMenuItemMap.ContainsKey(nCommandID))
                throw new InvalidOperationException("Violated Precondition");
            if (!_Exists(oToolStripMenuItem, m_oContextMenuStrip.Items))
                throw new InvalidOperationException("Violated Precondition");
            if (_HasSubItems(oToolStripMenuItem))
                throw new InvalidOperationException("CommandID cannot be associated with a \"ToolStripMenuItem\" that has children");

            // register in both directions
            m_oCommandMap.Add(oToolStripMenuItem, nCommandID);
            m_oToolStripMenuItemMap.Add(nCommandID, oToolStripMenuItem);
        }

        /// <summary>
        /// Rende visibili le voci di menu corrispondenti, per visibili si intende disponibili per essere cliccate.
        /// <seealso cref="Show(int)"/>
        /// </summary>
        public void SetVisible(IEnumerable<int> oCommandIDs)
        {
            if (oCommandIDs == null)
                throw new InvalidOperationException("Violated Precondition");

            foreach (int nCommandID in oCommandIDs)
                Show(nCommandID);
        }

        /// <summary>
        /// Rende visibile la voce di menu corrispondente, per visibile si intende disponibile per essere cliccata.
        /// </summary>
        public void Show(int nCommandID)
        {
            _Show(_GetMenuItem(nCommandID));
        }

        /// <summary>
        /// Se pari a false non fa nulla
        /// </summary>
        /// <see cref="Show(int)"/>
        public void SetVisible(int nCommandID, bool bVisible)
        {
            if (bVisible)
                Show(nCommandID);
        }

        /// <summary>
        /// Rende attive e disattiva le voci di menu corrispondenti.
        /// </summary>
        public void SetEnabled(IEnumerable<int> oCommandIDs, bool bEnabled)
        {
            if (oCommandIDs == null)
                throw new InvalidOperationException("Violated Precondition");
            foreach (int nCommandID in oCommandIDs)
                SetEnabled(nCommandID, bEnabled);
        }

        /// <summary>
        /// Rende attiva o disattiva la voce di menu corrispondente.
        /// </summary>
        public void SetEnabled(int nCommandID, bool bEnabled)
        {
            ToolStripMenuItem oMenuItem = _GetMenuItem(nCommandID);
            oMenuItem.Enabled = bEnabled;
        }

        /// <summary>
        /// Evento di callback per l'utilizzatore, viene alzato quando una qualsiasi voce registrata è cliccata.
        /// <seealso cref="CommandEventArgs"/>
        /// </summary>
        public event EventHandler<CommandEventArgs> CommandInvoked;

        /// <summary>
        /// Evento di callback per l'utilizzatore, viene alzato quando il menu contestuale viene aperto.
        /// </summary>
        public event CancelEventHandler ContextMenuOpening;

        #endregion

        #region Event Handling

        /// <summary>
        /// Every grouped item is hooked, but only items with a registered ID raise CommandInvoked;
        /// clicks on other items are ignored.
        /// </summary>
        private void _Handle_ToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            ToolStripMenuItem oMenuItem = (ToolStripMenuItem)sender;
            int nCommandID = 0;
            bool bFound = m_oCommandMap.TryGetValue(oMenuItem, out nCommandID);
            if (bFound)
                _RaiseCommandInvokedEvent(nCommandID);
        }

        private void _Handle_ContextMenu_Opening(Object sender, CancelEventArgs e)
        {
            // The placeholder item is taken out before anything is shown, so it never appears in
            // an open menu. It is added back when the menu closes or when opening stops because no
            // group is visible or a subscriber cancels it.
            m_oContextMenuStrip.Items.Remove(m_oFakeMenuItem);

            // reset visibility of all menu items
            foreach (ToolStripMenuItem oMenuItem in AllMenuItems)
                oMenuItem.Available = false;

            // call the callback
            if (_RaiseContextMenuOpening())
            {
                m_oContextMenuStrip.Items.Add(m_oFakeMenuItem);
                e.Cancel = true;
                return;
            }

            // do not show empty menu
            if (!_IsAnyGroupVisible())
            {
                m_oContextMenuStrip.Items.Add(m_oFakeMenuItem);
                e.Cancel = true;
                return;
            }

            // Separators are decided per owner (the strip itself or one submenu), in the order the
            // groups were found. A group's separator shows only when the group is visible and an
            // earlier group of the same owner is visible. Example: groups A hidden, B visible, C
            // visible; all separators are hidden except C's.
            foreach (List<ToolStripGroup> oGroupList in m_oGroupMap.Values)
            {
                bool bIsAnyPreviousVisible = false;
                foreach (ToolStripGroup oGroup in oGroupList)
                {
                    // show/hide separator
                    if (!oGroup.IsVisible)
                    {
                        oGroup.HideSeparator();
                    }
                    else
                    {
                        if (!bIsAnyPreviousVisible)
                            oGroup.HideSeparator();
                        else
                            oGroup.ShowSeparator();
                        bIsAnyPreviousVisible = true;
                    }
                }
            }
        }

        private void _Handle_ContextMenu_Closed(Object sender, ToolStripDropDownClosedEventArgs e)
        {
            m_oContextMenuStrip.Items.Add(m_oFakeMenuItem);
        }

        #endregion
    }
}
