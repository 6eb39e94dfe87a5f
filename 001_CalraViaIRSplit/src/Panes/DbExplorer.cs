/*
 * Shows the brand and model databases the current user may view as a tree: one root node per
 * database, a Brands grouping child under it, then brand nodes and their model nodes, each keyed
 * by its entity GUID. Entity nodes are added, removed and renamed only from the entity
 * repository's added, removed and changed events; the menu and key handlers just call the
 * repository or the entities after a confirmation or name dialog. Context changes switch between
 * an editable database mode and read-only project modes, detach or reinsert the personal installer
 * database node, and show or hide the pane. The context menu is rebuilt on each opening from the
 * selected node's kind and the database policy, and model import runs asynchronously, reported
 * through ImportStarted and ImportCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Exporting;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Dialogs;
using CalraVia.IRSplit.UI.Common;
using CalraVia.IRSplit.UI.Common.Controls;
using CalraVia.IRSplit.UI.Common.Forms;
using CalraVia.IRSplit.UI.Common.Tools;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Panes
{
    internal partial class DbExplorer : PaneContent
    {
        #region Fields (8)

        /// <summary>
        /// Assigned after the tree is first populated; _PopulateTreeView does not read it.
        /// </summary>
        private readonly IContext m_context;
        /// <summary>
        /// Holds at most one entry: the Tag of the selected node, which may be a database type, a
        /// Brand, a Model, or null for a Brands grouping node.
        /// </summary>
        private readonly List<object> m_selectedItemList = new List<object>();
        /// <summary>
        /// Root node of each database the user can view. A detached personal installer node stays
        /// in the map, so language changes and added brands still reach it.
        /// </summary>
        private readonly Dictionary<eDatabaseType, TreeNode> m_dbNodeMap = new Dictionary<eDatabaseType, TreeNode>();
        /// <summary>
        /// Taken out of the context menu at each opening and put back only when an opening finds no
        /// menu item to show.
        /// </summary>
        private readonly ToolStripMenuItem m_fakeMenuItem;
        /// <summary>
        /// Cleared only while the tree is synchronized to the context's model, so that selection
        /// change is stored but not announced.
        /// </summary>
        private bool m_raisingSelectionChangedEventEnabled = true;
        /// <summary>
        /// True in every mode except database mode; it blocks both the context menu and the Delete
        /// key.
        /// </summary>
        private bool m_readOnly;
        /// <summary>
        /// Personal installer database node detached in advanced project mode, or null when nothing
        /// is detached.
        /// </summary>
        private TreeNode m_removedNode;
        /// <summary>
        /// Root index the detached node had before removal; set to -1 after it is restored and read
        /// only while m_removedNode is set.
        /// </summary>
        private int m_removedNodeIndex;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Builds the tree from the repository for the current user's database policy, then listens
        /// for entity, language and context changes to keep it up to date.
        /// </summary>
        internal DbExplorer(IContext context)
        {
            Check.ValidateNotNullPrecondition(context);
            // Must run first: the handlers and _PopulateTreeView below use the designer-created
            // tree and menu items.
            this.InitializeComponent();
            this.m_fakeMenuItem = ContextMenuManager.CreateFakeMenuItem();
            // These singleton events are how nodes get added, removed and renamed after the
            // initial population.
            Singleton<EntityRepository>.Instance.EntityAdded += _Handle_EntityRepository_EntityAdded;
            Singleton<EntityRepository>.Instance.EntityRemoved += _Handle_EntityRepository_EntityRemoved;
            Singleton<EntityRepository>.Instance.EntityChanged += _Handle_EntityRepository_EntityChanged;
            Singleton<AppSettings>.Instance.LanguageChanged += _Handle_AppSettings_LanguageChanged;
            this._PopulateTreeView();
            this.m_context = context;
            this.m_context.Changed += _Handle_Context_Changed;

            // Assign icons to menu items
            mnuAddBrand.Image = _GetImage16x16(Resx.Imgs.Add);
            mnuAddModel.Image = _GetImage16x16(Resx.Imgs.Add);
            mnuRemoveBrand.Image = _GetImage16x16(Resx.Imgs.Remove);
            mnuRemoveModel.Image = _GetImage16x16(Resx.Imgs.Remove);
            mnuRenameBrand.Image = _GetImage16x16(Resx.Imgs.Rename);
            mnuRenameModel.Image = _GetImage16x16(Resx.Imgs.Rename);
        }

        #endregion Constructors

        #region Events (2)

        /// <summary>
        /// Raised right after an asynchronous import has been started.
        /// </summary>
        internal event EventHandler ImportStarted;

        /// <summary>
        /// Raised once per import when DatabaseTasks reports completion, carrying its result.
        /// </summary>
        internal event EventHandler<EventArgs<ImportModelResult>> ImportCompleted;

        #endregion Events

        #region Properties (2)

        /// <summary>
        /// Requires a selected node: it climbs to the root, whose Tag always holds the database
        /// type. For a model node this goes model, brand, Brands grouping node, database node.
        /// </summary>
        internal eDatabaseType CurrentDatabaseType
        {
            get
            {
                TreeNode node = this._GetAncestralParentNode(treeViewEx1.SelectedNode);
                return (eDatabaseType)node.Tag;
            }
        }

        /// <summary>
        /// Returns null both when nothing is selected and when a Brands grouping node is selected,
        /// because that node's Tag is null.
        /// </summary>
        public override object SelectedItem
        {
            get 
            {
                if (this.m_selectedItemList.Count == 0)
                    return null;
                else
                    return m_selectedItemList[0];
            }
        }

        #endregion Properties

        #region Methods (22)

        /// <summary>
        /// Turns an icon resource into the 16x16 image used by the menu items.
        /// </summary>
        private Image _GetImage16x16(Icon icon)
        {
            return icon.ConvertIconToImage(IconHelper.Sizes.Size16x16);
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it re-invokes itself through Invoke and
        /// returns the node created there. The GUID key is what _FindNode later searches for, and
        /// image index 1 is the model image.
        /// </summary>
        private TreeNode _AddModelNode(TreeNode brandNode, Model model)
        {
            if (this.InvokeRequired)
            {
                return (TreeNode)Invoke(new Func<TreeNode, Model, TreeNode>(this._AddModelNode), brandNode, model);
            }
            TreeNode modelNode = brandNode.Nodes.Add(model.GUID.ToString(), model.Name);
            modelNode.SelectedImageIndex = 1;
            modelNode.ImageIndex = 1;
            modelNode.Tag = model;

            return modelNode;
        }

        /// <summary>
        /// Works like _AddModelNode, with image index 0, the folder image also used by database and
        /// Brands nodes.
        /// </summary>
        private TreeNode _AddBrandNode(TreeNode parentNode, Brand brand)
        {
            if (this.InvokeRequired)
            {
                return (TreeNode)Invoke(new Func<TreeNode, Brand, TreeNode>(this._AddBrandNode), parentNode, brand);
            }
            TreeNode brandNode = parentNode.Nodes.Add(brand.GUID.ToString(), brand.Name);
            brandNode.SelectedImageIndex = 0;
            brandNode.ImageIndex = 0;
            brandNode.Tag = brand;

            return brandNode;
        }

        /// <summary>
        /// Counts only menu items set to show; separators are ignored, so a menu holding just a
        /// separator counts as empty.
        /// </summary>
        private int _CountAvailableMenuItems(ContextMenuStrip contextMenu)
        {
            int itemsCount = 0;
            foreach (ToolStripItem item in contextMenu.Items)
            {
                // Available rather than Visible, because Visible reads false until the menu is
                // actually shown, and this runs during Opening.
                if (item is ToolStripMenuItem && item.Available)
                    itemsCount++;
            }
            return itemsCount;
        }

        /// <summary>
        /// Removes the node with the given GUID key together with its subtree; the key must match
        /// exactly one node.
        /// </summary>
        private void _RemoveNode(string nodeKey)
        {
            TreeNode treeNode = this._FindNode(nodeKey);
            if (treeNode.Parent != null)
                treeNode.Parent.Nodes.Remove(treeNode);
            else
                treeViewEx1.Nodes.Remove(treeNode);
        }

        /// <summary>
        /// Searches every level of the tree. Only brand and model nodes get keys, and each key is a
        /// GUID, so a single match is expected; zero or more matches fail the precondition.
        /// </summary>
        private TreeNode _FindNode(string nodeKey)
        {
            TreeNode[] nodes = treeViewEx1.Nodes.Find(nodeKey, true);
            Check.ValidatePrecondition(nodes.Length == 1);
            return nodes[0];
        }

        /// <summary>
        /// Rebuilds the whole tree and node map from scratch, then records and announces the
        /// selection.
        /// </summary>
        private void _PopulateTreeView()
        {
            treeViewEx1.Nodes.Clear();
            this.m_dbNodeMap.Clear();
            // The policy decides which databases get a root node at all; databases skipped here
            // have no entry in m_dbNodeMap.
            DatabasePolicy dbPolicy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);

            // Roots are added in enum value order, which fixes the index recorded when the
            // personal installer node is detached.
            foreach (eDatabaseType databaseType in Enum.GetValues(typeof(eDatabaseType)))
            {
                // All is the union of the databases, not a database of its own
                if (databaseType == eDatabaseType.All)
                    continue;
                // If the user cannot view a particular database, skip it
                if (!dbPolicy.CanViewDatabase(databaseType))
                    continue;

                // Database nodes get no key, so _FindNode never matches them; their Tag holds the
                // database type instead.
                TreeNode dbNode = treeViewEx1.Nodes.Add(this._GetDatabaseNodeText(databaseType));
                this.m_dbNodeMap.Add(databaseType, dbNode);
                dbNode.Tag = databaseType;
                dbNode.SelectedImageIndex = 0;
                dbNode.ImageIndex = 0;

                // Always the first child of its database node; the language and EntityAdded
                // handlers reach it through Nodes[0]. Its Tag stays null.
                TreeNode brandsNode = dbNode.Nodes.Add(Resx.Texts.txtBrands);
                brandsNode.SelectedImageIndex = 0;
                brandsNode.ImageIndex = 0;

                IEnumerable<Brand> brands = Singleton<EntityRepository>.Instance.Brands;
                // Each brand belongs to exactly one database, so it appears under one root only.
                IEnumerable<Brand> brandsForDatabase = brands.Where(b => b.DatabaseType == databaseType);
                foreach (Brand brand in brandsForDatabase)
                {
                    TreeNode brandNode = this._AddBrandNode(brandsNode, brand);
                    foreach (Model model in brand.Models)
                    {
                        this._AddModelNode(brandNode, model);
                    }
                }

                brandsNode.Expand();
            }
            // The tree was just cleared, so the stored selection reflects whatever node the tree
            // reports as selected after rebuilding.
            this._StoreSelection();
            this._RaiseSelectionChangedEvent();
        }

        /// <summary>
        /// Returns the localized caption for a database root, also reused when the language
        /// changes.
        /// </summary>
        private string _GetDatabaseNodeText(eDatabaseType databaseType)
        {
            switch (databaseType)
            {
                case eDatabaseType.CalraViaPublic:
                    return Resx.Texts.txtCalraViaPublicDatabase;
                case eDatabaseType.InstallerPersonal:
                    return Resx.Texts.txtInstallerPersonalDatabase;
                case eDatabaseType.CalraViaPersonal:
                    return Resx.Texts.txtCalraViaPersonalDatabase;
                default:
                    // All and any unmapped type throw. _PopulateTreeView skips All for this
                    // reason.
                    throw new ArgumentOutOfRangeException("databaseType");
            }
        }

        /// <summary>
        /// Replaces the stored selection with the selected node's Tag, or leaves it empty when
        /// nothing is selected.
        /// </summary>
        private void _StoreSelection()
        {
            this.m_selectedItemList.Clear();
            if (treeViewEx1.SelectedNode != null)
                this.m_selectedItemList.Add(treeViewEx1.SelectedNode.Tag);
        }

        /// <summary>
        /// Returns the root of the node's branch, or the node itself when it is already a root.
        /// </summary>
        private TreeNode _GetAncestralParentNode(TreeNode node)
        {
            TreeNode parent = node.Parent;
            while (parent != null)
            {
                node = parent;
                parent = node.Parent;
            }
            return node;
        }

        /// <summary>
        /// Asks for confirmation, then removes the brand from the repository; the tree node goes
        /// only through the EntityRemoved handler.
        /// </summary>
        private void _RemoveBrand(Brand brand)
        {
            string msg = string.Format(Resx.Texts.msgConfirmBrandRemoval, brand.Name);
            if (MsgBox.PromptYesNo(msg) == DialogResult.No)
                return;

            Singleton<EntityRepository>.Instance.RemoveBrand(brand);
        }

        /// <summary>
        /// Expects the model to be the selected node: both callers, the menu item and the Delete
        /// key, act on the selection, so its parent is the owning brand node.
        /// </summary>
        private void _RemoveModel(Model model)
        {
            string msg = string.Format(Resx.Texts.msgConfirmModelRemoval, model.Name);
            if (MsgBox.PromptYesNo(msg) == DialogResult.No)
                return;

            TreeNode brandNode = treeViewEx1.SelectedNode.Parent;
            Brand brand = (Brand)brandNode.Tag;
            brand.RemoveModel(model);
        }

        /// <summary>
        /// Puts a node detached in advanced mode back at its old root position; does nothing if
        /// none is detached.
        /// </summary>
        private void _TryRestorePersonalInstallerDbNode()
        {
            // Restore node
            if (this.m_removedNode != null)
            {
                // The index was recorded before removal, so inserting there restores the original
                // order, for example index 1 between the public and personal databases.
                treeViewEx1.Nodes.Insert(this.m_removedNodeIndex, this.m_removedNode);
                this.m_removedNodeIndex = -1;
                this.m_removedNode = null;
            }
        }

        /// <summary>
        /// Refreshes only fixed captions; brand and model nodes show entity names, which do not
        /// depend on the language.
        /// </summary>
        private void _Handle_AppSettings_LanguageChanged(object sender, EventArgs e)
        {
            // Database text
            foreach (TreeNode dbNode in this.m_dbNodeMap.Values)
            {
                dbNode.Text = this._GetDatabaseNodeText((eDatabaseType)dbNode.Tag);
                dbNode.Nodes[0].Text = Resx.Texts.txtBrands;
            }
        }

        /// <summary>
        /// Database mode returns early with editing enabled; each other branch falls through to the
        /// read-only setup and then shows or hides the pane by project type.
        /// </summary>
        private void _Handle_Context_Changed(object sender, ContextChangedEventArgs e)
        {
            // 
            // DATABASE MODE
            // 
            if (this.m_context.DatabaseMode)
            {
                this.m_readOnly = false;
                btnImport.Enabled = true;
                // Export needs a model in the context, so it stays disabled while the current
                // model is the null model.
                btnExport.Enabled = !this.m_context.CurrentModel.IsNull;
                this.m_ownerPane.ShowPaneContent();

                this._TryRestorePersonalInstallerDbNode();
                return;
            }
            // 
            // ADVANCED MODE
            // 
            else if (this.m_context.ProjectMode == eProjectMode.Advanced)
            {
                // Remove personal installer database node
                int i = 0;
                // A copied list is enumerated because removing a node from the collection being
                // iterated would break the loop. If the node is already detached, nothing matches
                // and the saved node is kept.
                foreach (TreeNode dbNode in this.treeViewEx1.Nodes.Cast<TreeNode>().ToList())
                {
                    eDatabaseType databaseType = (eDatabaseType)dbNode.Tag;
                    if (databaseType == eDatabaseType.InstallerPersonal)
                    {
                        // i counts every root before removal, so it is the position the node had,
                        // for instance 1 if it was the second root.
                        this.m_removedNodeIndex = i;
                        this.m_removedNode = dbNode;
                        dbNode.Remove();
                    }
                    i++;
                }
            }
            // 
            // DATABASE IN PROJECT MODE (READ ONLY)
            // 
            else if (this.m_context.ProjectMode == eProjectMode.BaseFromDatabase)
            {
                this._TryRestorePersonalInstallerDbNode();
            }

            // Reached in every project mode, whichever branch ran above.
            this.m_readOnly = true;
            btnImport.Enabled = false;
            btnExport.Enabled = false;

            // 
            // PROJECT MODE
            // 
            if (this.m_context.CurrentProject.Type == eProjectType.Database)
            {
                this.m_ownerPane.ShowPaneContent();
                // Syncing only happens for a real model that is not already the stored selection,
                // compared by reference.
                if (!this.m_context.CurrentModel.IsNull)
                {
                    // Synchronize tree-view with current selected model
                    if (!object.ReferenceEquals(this.SelectedItem, this.m_context.CurrentModel))
                    {
                        // Do not raise SelectionChanged event
                        this.m_raisingSelectionChangedEventEnabled = false;
                        // The model must have a node; a model from a database without a root would
                        // fail _FindNode's precondition.
                        TreeNode currentModelNode = this._FindNode(this.m_context.CurrentModel.GUID.ToString());
                        treeViewEx1.SelectedNode = currentModelNode;
                        currentModelNode.EnsureVisible();
                        // Restore
                        this.m_raisingSelectionChangedEventEnabled = true;
                    }
                }
            }
            // 
            // CONSULTATION MODE
            // 
            else
            {
                this.m_ownerPane.HidePaneContent();
            }
        }

        /// <summary>
        /// Keeps node captions in step with renamed brands and models.
        /// </summary>
        private void _Handle_EntityRepository_EntityChanged(object sender, EventArgs<Entity> e)
        {
            Entity entity = e.Value;
            // Waves have no nodes in this tree.
            if (entity.EntityType == eEntityType.WaveForm)
                return;

            // Any brand or model change must have a node with its GUID key, otherwise the lookup
            // fails its precondition.
            TreeNode node = this._FindNode(e.Value.GUID.ToString());
            if (entity.EntityType == eEntityType.Brand)
            {
                node.Text = ((Brand)entity).Name;
            }
            else if (entity.EntityType == eEntityType.Model)
            {
                node.Text = ((Model)entity).Name;
            }
        }

        /// <summary>
        /// Other entity types are ignored because only brands and models have nodes.
        /// </summary>
        private void _Handle_EntityRepository_EntityRemoved(object sender, EventArgs<Entity> e)
        {
            if (e.Value.EntityType == eEntityType.Brand || e.Value.EntityType == eEntityType.Model)
            {
                string GUID = e.Value.GUID.ToString();
                this._RemoveNode(GUID);
            }
        }

        /// <summary>
        /// Adds the node for a newly added brand or model and selects it, which runs AfterSelect
        /// and announces the new selection.
        /// </summary>
        private void _Handle_EntityRepository_EntityAdded(object sender, EventArgs<Entity> e)
        {
            // The whole handler is marshalled to the UI thread, because the repository can raise
            // the event from another thread.
            if (this.InvokeRequired)
            {
                Invoke(new Action<object, EventArgs<Entity>>(this._Handle_EntityRepository_EntityAdded), sender, e);
                return;
            }
            if (e.Value.EntityType == eEntityType.Brand)
            {
                Brand brand = (Brand)e.Value;
                // The brand's database must have a root in the map, that is, be one the user can
                // view.
                TreeNode dbNode = this.m_dbNodeMap[brand.DatabaseType];
                // Nodes[0] is the Brands grouping node created in _PopulateTreeView.
                TreeNode brandsNode = dbNode.Nodes[0];
                TreeNode brandNode = this._AddBrandNode(brandsNode, brand);
                // Select the new node
                this.treeViewEx1.SelectedNode = brandNode;
            }
            else if (e.Value.EntityType == eEntityType.Model)
            {
                Model model = (Model)e.Value;
                TreeNode brandNode = this._FindNode(model.Brand.GUID.ToString());
                TreeNode modelNode = this._AddModelNode(brandNode, model);
                // Select the new node
                this.treeViewEx1.SelectedNode = modelNode;
            }
        }

        /// <summary>
        /// Rebuilds the menu on each opening: all items hidden, then only those the selected node
        /// kind and the policy allow are shown.
        /// </summary>
        private void _Handle_ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // If in read only mode, or with no node to act on, cancel the context menu
            if (this.m_readOnly || treeViewEx1.SelectedNode == null)
            {
                e.Cancel = true;
                return;
            }

            ContextMenuStrip contextMenu = (ContextMenuStrip)sender;

            // Taken out before counting, so the count reflects only the real menu items.
            contextMenu.Items.Remove(this.m_fakeMenuItem);

            // Starting from all hidden means items left over from the previous node kind never
            // show.
            mnuRenameBrand.Visible =
            mnuRenameModel.Visible =
            mnuAddModel.Visible =
            mnuRemoveModel.Visible =
            mnuAddBrand.Visible =
            mnuRemoveBrand.Visible =
            mnuSeparator1.Visible = false;

            // Read before the branches below, because every policy check is made for the database
            // the selected node lives under.
            eDatabaseType databaseType = this.CurrentDatabaseType;
            DatabasePolicy dbPolicy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);

            // If the selected node represents a database and not brand nor model
            if (treeViewEx1.SelectedNode.Tag == null)
            {
                mnuAddBrand.Visible = dbPolicy.CanAddBrand(databaseType);
            }
            // It can be a brand or a model
            else if (treeViewEx1.SelectedNode.Tag is Entity)
            {
                Entity entity = (Entity)treeViewEx1.SelectedNode.Tag;
                // If brand context menu
                if (entity.EntityType == eEntityType.Brand)
                {
                    mnuRenameBrand.Visible = dbPolicy.CanRenameBrand(databaseType);
                    mnuRemoveBrand.Visible = dbPolicy.CanRemoveBrand(databaseType);
                    // In menu order the separator sits between the brand rename/remove items and
                    // Add model, so it shows only when one of those is shown.
                    mnuSeparator1.Visible = mnuRenameBrand.Available || mnuRemoveBrand.Available;
                    mnuAddModel.Visible = dbPolicy.CanAddModel(databaseType);
                }
                // If model context menu
                else
                {
                    mnuRenameModel.Visible = dbPolicy.CanRenameModel(databaseType);
                    mnuRemoveModel.Visible = dbPolicy.CanRemoveModel(databaseType);
                }
            }

            // With nothing to show, the fake item is put back and the opening is cancelled, so no
            // empty menu appears.
            if (this._CountAvailableMenuItems(contextMenu) == 0)
            {
                contextMenu.Items.Add(this.m_fakeMenuItem);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Available only on a Brands grouping node. The validator checks the new name against the
        /// selected database in creation mode.
        /// </summary>
        private void _Handle_MnuAddBrand_Click(object sender, EventArgs e)
        {
            ITextValidator txtValidator = new BrandNameValidator(BrandNameValidator.eContext.CreatingNewBrand, this.CurrentDatabaseType);
            using (var form = new RenameDialog(txtValidator))
            {
                form.Text = Resx.Texts.txtAddBrand;
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    // Only the repository is changed; the EntityAdded handler adds and selects the
                    // new brand node.
                    Singleton<EntityRepository>.Instance.AddBrand(form.Result, this.CurrentDatabaseType);
                }
            }
        }

        /// <summary>
        /// The menu item is shown only for brand nodes, so the cast holds.
        /// </summary>
        private void _Handle_MnuRemoveBrand_Click(object sender, EventArgs e)
        {
            Brand brand = (Brand)treeViewEx1.SelectedNode.Tag;
            this._RemoveBrand(brand);
        }

        /// <summary>
        /// The validator is given the brand being renamed so that its current name can be treated
        /// as its own. The new name reaches the tree only through the EntityChanged handler.
        /// </summary>
        private void _Handle_MnuRenameBrand_Click(object sender, EventArgs e)
        {
            Brand brand = (Brand)treeViewEx1.SelectedNode.Tag;
            ITextValidator txtValidator = new BrandNameValidator(BrandNameValidator.eContext.RenamingExistingBrand, this.CurrentDatabaseType, brand);
            using (var form = new RenameDialog(txtValidator))
            {
                form.Text = Resx.Texts.txtRenameBrand;
                form.SetInitialValue(brand.Name);
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    brand.Name = form.Result;
                }
            }
        }

        /// <summary>
        /// Shown only when a brand node is selected, so its Tag is the brand that receives the new
        /// model.
        /// </summary>
        private void _Handle_MnuAddModel_Click(object sender, EventArgs e)
        {
            Brand brand = (Brand)treeViewEx1.SelectedNode.Tag;
            ITextValidator txtValidator = new ModelNameValidator(ModelNameValidator.eContext.CreatingNewModel, brand);
            using (var form = new RenameDialog(txtValidator))
            {
                form.Text = Resx.Texts.txtAddModel;
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    brand.AddModel(form.Result);
                }
            }
        }

        private void _Handle_MnuRemoveModel_Click(object sender, EventArgs e)
        {
            Model model = (Model)treeViewEx1.SelectedNode.Tag;
            this._RemoveModel(model);
        }

        /// <summary>
        /// Like brand renaming, but names are checked within the owning brand.
        /// </summary>
        private void _Handle_MnuRenameModel_Click(object sender, EventArgs e)
        {
            Model model = (Model)treeViewEx1.SelectedNode.Tag;
            Brand brand = model.Brand;
            ITextValidator txtValidator = new ModelNameValidator(ModelNameValidator.eContext.RenamingExistingModel, brand, model);
            using (var form = new RenameDialog(txtValidator))
            {
                form.SetInitialValue(model.Name);
                form.Text = Resx.Texts.txtRenameModel;
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    model.Name = form.Result;
                }
            }
        }

        /// <summary>
        /// The selection is always stored, even while announcing is suspended, so SelectedItem
        /// stays correct during context synchronization.
        /// </summary>
        private void _Handle_TreeViewEx1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this._StoreSelection();
            if (this.m_raisingSelectionChangedEventEnabled)
                this._RaiseSelectionChangedEvent();
        }

        /// <summary>
        /// Exports the context's current model, not the selected node, into the file for the
        /// selected database. Only success is reported here; any other result gets no message from
        /// this handler.
        /// </summary>
        private void _Handle_BtnExport_Click(object sender, EventArgs e)
        {
            eExportModelResult exportResult = DatabaseTasks.ExportModel(this.m_context.CurrentModel, this.CurrentDatabaseType);
            if (exportResult == eExportModelResult.Ok)
            {
                MsgBox.ShowInfo(Resx.Texts.msgModelExportedSuccessfully);
            }
        }

        /// <summary>
        /// Loads an exported model file, optionally replaces an existing model with the same GUID,
        /// then starts the import into the selected database asynchronously.
        /// </summary>
        private void _Handle_BtnImport_Click(object sender, EventArgs e)
        {
            string path;
            // The model is imported into the database of the selected node, so one must be selected.
            if (treeViewEx1.SelectedNode == null)
                return;
            // Read before the replaced model is deleted: deleting it removes the selected node.
            eDatabaseType databaseType = this.CurrentDatabaseType;
            // The policy is asked as the context menu asks it for the selected database.
            DatabasePolicy dbPolicy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
            if (!dbPolicy.CanAddModel(databaseType))
                return;

            using (var fileDlg = new OpenFileDialog())
            {
                AppSettings settings = Singleton<AppSettings>.Instance;
                DialogFilterBuilder filterBuilder = new DialogFilterBuilder();
                // The filter accepts both the plain and the zipped export file extensions from the
                // settings.
                filterBuilder.AddFileExtensions(settings.PlainExportedModelFileExtension, settings.ZippedExportedModelFileExtension);
                fileDlg.Filter = filterBuilder.ToDialogFilter();
                if (fileDlg.ShowDialog() != DialogResult.OK)
                    return;
                path = fileDlg.FileName;
            }

            // A null result means the file could not be read as an exported model.
            ExportedModel exportedModel = DatabaseTasks.TryLoadExportedModel(path);
            if (exportedModel == null)
            {
                MsgBox.ShowError(Resx.Texts.msgModelImportingFailed);
                return;
            }
            if (DatabaseTasks.ModelExists(exportedModel))
            {
                // Replacing needs removal rights on the database the existing model lives in,
                // which may differ from the import target.
                if (!dbPolicy.CanRemoveModel(Singleton<EntityRepository>.Instance.TryGetModel(exportedModel.Guid).Brand.DatabaseType))
                    return;
                DialogResult dlgResult = MsgBox.PromptYesNo(Resx.Texts.msgModelAlreadyExists);
                if (dlgResult == DialogResult.No)
                    return;
                // Remove model
                DatabaseTasks.DeleteModel(exportedModel.Guid);
            }
            // Subscribed before starting, so a completion raised straight away is not missed; the
            // handler unsubscribes itself.
            DatabaseTasks.ImportModelCompleted += _Handle_DatabaseTasks_ImportModelCompleted;
            DatabaseTasks.ImportModelAsync(exportedModel, databaseType);
            if (this.ImportStarted != null)
                this.ImportStarted.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards the result in new event arguments with this pane as sender.
        /// </summary>
        private void _Handle_DatabaseTasks_ImportModelCompleted(object sender, EventArgs<ImportModelResult> e)
        {
            // Unsubscribing first makes each subscription from _Handle_BtnImport_Click deliver
            // exactly one completion.
            DatabaseTasks.ImportModelCompleted -= _Handle_DatabaseTasks_ImportModelCompleted;
            if (this.ImportCompleted != null)
                this.ImportCompleted.Invoke(this, new EventArgs<ImportModelResult>(e.Value));
        }

        /// <summary>
        /// Delete removes the selected brand or model, with confirmation, under the same rules as
        /// the context menu; other keys are ignored.
        /// </summary>
        private void _Handle_TreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.m_readOnly)
                return;

            if (e.KeyCode == Keys.Delete)
            {
                // Database and Brands grouping nodes are not entities and are left alone.
                Entity entity = treeViewEx1.SelectedNode.Tag as Entity;
                if (entity == null)
                    return;
                // Asked as the context menu asks it for the selected database.
                DatabasePolicy dbPolicy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
                if (entity.EntityType == eEntityType.Brand && dbPolicy.CanRemoveBrand(this.CurrentDatabaseType))
                {
                    this._RemoveBrand((Brand)entity);
                }
                else if (entity.EntityType == eEntityType.Model && dbPolicy.CanRemoveModel(this.CurrentDatabaseType))
                {
                    this._RemoveModel((Model)entity);
                }
            }
        }

        #endregion Methods
    }
}
