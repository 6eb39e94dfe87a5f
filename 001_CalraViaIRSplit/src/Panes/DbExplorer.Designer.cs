using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;

using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.UI.Common;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Core.Exporting;
using CalraVia.IRSplit.UI.Common.Forms;

namespace CalraVia.IRSplit.Panes
{
	partial class DbExplorer : IContainer
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		#region IContainer Membri di
		void IContainer.Add(IComponent component)
		{
			throw new InvalidOperationException();
		}

		void IContainer.Add(IComponent component, string name)
		{
			throw new InvalidOperationException();
		}

		void IContainer.Remove(IComponent component)
		{
			throw new InvalidOperationException();
		}

		ComponentCollection IContainer.Components
		{
			get { return this.components.Components; }
		} 
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbExplorer));
            this.treeViewEx1 = new CalraVia.IRSplit.UI.Common.Controls.TreeViewEx();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRenameModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenameBrand = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveBrand = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddBrand = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddModel = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.btnImport = new DevComponents.DotNetBar.ButtonItem();
            this.btnExport = new DevComponents.DotNetBar.ButtonItem();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeViewEx1
            // 
            resources.ApplyResources(this.treeViewEx1, "treeViewEx1");
            this.treeViewEx1.BackColor = System.Drawing.Color.OldLace;
            this.treeViewEx1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeViewEx1.HideSelection = false;
            this.treeViewEx1.ImageList = this.imageList1;
            this.treeViewEx1.Name = "treeViewEx1";
            this.treeViewEx1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._Handle_TreeViewEx1_AfterSelect);
            this.treeViewEx1.KeyDown += new System.Windows.Forms.KeyEventHandler(this._Handle_TreeView_KeyDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRenameModel,
            this.mnuRenameBrand,
            this.mnuRemoveBrand,
            this.mnuRemoveModel,
            this.mnuAddBrand,
            this.mnuSeparator1,
            this.mnuAddModel});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this._Handle_ContextMenuStrip1_Opening);
            // 
            // mnuRenameModel
            // 
            this.mnuRenameModel.Name = "mnuRenameModel";
            resources.ApplyResources(this.mnuRenameModel, "mnuRenameModel");
            this.mnuRenameModel.Click += new System.EventHandler(this._Handle_MnuRenameModel_Click);
            // 
            // mnuRenameBrand
            // 
            this.mnuRenameBrand.Name = "mnuRenameBrand";
            resources.ApplyResources(this.mnuRenameBrand, "mnuRenameBrand");
            this.mnuRenameBrand.Click += new System.EventHandler(this._Handle_MnuRenameBrand_Click);
            // 
            // mnuRemoveBrand
            // 
            this.mnuRemoveBrand.Name = "mnuRemoveBrand";
            resources.ApplyResources(this.mnuRemoveBrand, "mnuRemoveBrand");
            this.mnuRemoveBrand.Click += new System.EventHandler(this._Handle_MnuRemoveBrand_Click);
            // 
            // mnuRemoveModel
            // 
            this.mnuRemoveModel.Name = "mnuRemoveModel";
            resources.ApplyResources(this.mnuRemoveModel, "mnuRemoveModel");
            this.mnuRemoveModel.Click += new System.EventHandler(this._Handle_MnuRemoveModel_Click);
            // 
            // mnuAddBrand
            // 
            this.mnuAddBrand.Name = "mnuAddBrand";
            resources.ApplyResources(this.mnuAddBrand, "mnuAddBrand");
            this.mnuAddBrand.Click += new System.EventHandler(this._Handle_MnuAddBrand_Click);
            // 
            // mnuSeparator1
            // 
            this.mnuSeparator1.Name = "mnuSeparator1";
            resources.ApplyResources(this.mnuSeparator1, "mnuSeparator1");
            // 
            // mnuAddModel
            // 
            this.mnuAddModel.Name = "mnuAddModel";
            resources.ApplyResources(this.mnuAddModel, "mnuAddModel");
            this.mnuAddModel.Click += new System.EventHandler(this._Handle_MnuAddModel_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Folder.gif");
            this.imageList1.Images.SetKeyName(1, "Model.gif");
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnImport,
            this.btnExport});
            this.bar1.Name = "bar1";
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.bar1.TabStop = false;
            // 
            // btnImport
            // 
            this.btnImport.Image = ((System.Drawing.Image)(resources.GetObject("btnImport.Image")));
            this.btnImport.ImagePaddingHorizontal = 8;
            this.btnImport.Name = "btnImport";
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Click += new System.EventHandler(this._Handle_BtnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
            this.btnExport.ImagePaddingHorizontal = 8;
            this.btnExport.Name = "btnExport";
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Click += new System.EventHandler(this._Handle_BtnExport_Click);
            // 
            // DbExplorer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.bar1);
            this.Controls.Add(this.treeViewEx1);
            this.Name = "DbExplorer";
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		private CalraVia.IRSplit.UI.Common.Controls.TreeViewEx treeViewEx1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem mnuAddBrand;
		private System.Windows.Forms.ToolStripMenuItem mnuRemoveBrand;
		private System.Windows.Forms.ToolStripMenuItem mnuRenameBrand;
		private System.Windows.Forms.ToolStripMenuItem mnuAddModel;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveModel;
        private System.Windows.Forms.ToolStripMenuItem mnuRenameModel;
        private System.Windows.Forms.ToolStripSeparator mnuSeparator1;
        private System.Windows.Forms.ImageList imageList1;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem btnExport;
        private DevComponents.DotNetBar.ButtonItem btnImport;
	}
}
