namespace CalraVia.IRSplit.UI.Common.Controls
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Threading;
  using System.Windows.Forms;

  using CalraVia.IRSplit.UI.Common.Globalization;

  /// <summary>
  /// Treeview extended class.
  /// </summary>
  [Localization( IsLocalizable = true, AreChildrenLocalizable = false )]
  public class TreeViewEx : TreeView
  {
    #region NativeWindow Class

    /// <summary>
    /// Subclasses the tree's label edit box to see each typed character before the box handles it.
    /// </summary>
    private class LabelEditNativeWindow : NativeWindow
    {
      #region private constants
      private const Int32 WM_CHAR = 258;
      #endregion

      #region events
      /// <summary>
      /// Char validation event.
      /// </summary>
      public event EventHandler<LabelEditCharValidatingEventArgs> CharValidating;
      #endregion

      /// <summary>
      /// WndProc.
      /// </summary>
      protected override void WndProc(ref Message m)
      {
        switch (m.Msg)
        {
          case WM_CHAR:
            // WM_CHAR carries the character code in WParam.
            LabelEditCharValidatingEventArgs args = new LabelEditCharValidatingEventArgs((char)(int)m.WParam);
            if (CharValidating != null)
            {
              CharValidating(this, args);
            }
            if (args.Cancel)
            {
              // A cancelled character is swallowed: DefWndProc is skipped, so the edit box never
              // gets it.
              return;
            }
            DefWndProc(ref m);
            break;
          default:
            DefWndProc(ref m);
            break;

        }
      }
    }
    #endregion

    #region private constants
    private const Int32 TVM_FIRST = 0x1100;
    /// <summary>
    /// Message that returns the handle of the label edit box currently in use.
    /// </summary>
    private const Int32 TVM_GETEDITCONTROL = (TVM_FIRST + 15);
    private const Int32 EM_SETSEL = 0x00B1;
    private const Int32 EM_LIMITTEXT = 0x00C5;
    #endregion

    #region DLL external functions
    [DllImport( "user32.dll", CharSet = CharSet.Ansi )]
    private static extern IntPtr SendMessage( IntPtr hWnd, Int32 msg, IntPtr len, IntPtr order );

    [DllImport( "user32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "GetWindowText" )]
    static extern int GetWindowText( IntPtr hWnd, StringBuilder lpString, int nMaxCount );

    [DllImport( "user32.dll", EntryPoint = "SetWindowText" )]
    static extern bool SetWindowText( IntPtr hWnd, string lpString );

    #endregion

    #region private attributes
    private IntPtr m_oEditWnd = IntPtr.Zero;
    private Boolean m_bLabelEditMode = false;
    private Keys m_eLastKeyPressed;
    private Boolean m_bExpandNodeOnDoubleClick = true;
    private Boolean m_bDoubleClick = false;
    private IDragDropBehaviour m_oDragDropBehaviour = null;
    private readonly LabelEditNativeWindow m_oNativeWindow = new LabelEditNativeWindow();
    #endregion

    #region events
    /// <summary>
    /// Event fired when a node is dropped with valid operation.
    /// </summary>
    public event EventHandler<TreeViewDragDropEventArgs> DropTreeNodeEvent;
    /// <summary>
    /// Event fired before editing node labels.
    /// </summary>
    public event EventHandler<ValidatingLabelEditTextEventArgs> ValidatingLabelEditText;
    /// <summary>
    /// Event fired after editing node labels.
    /// </summary>
    public event EventHandler<ValidatedLabelEditTextEventArgs> ValidatedLabelEditText;
    /// <summary>
    /// Event fired during editing node labels.
    /// </summary>
    public event EventHandler<LabelEditCharValidatingEventArgs> LabelEditCharValidating;

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public TreeViewEx()
      : this (null)
    {
    }      

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="oDragDropBehaviour">behaviour class for drag and drop support.</param>
    public TreeViewEx( IDragDropBehaviour oDragDropBehaviour )
    {
      SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.EnableNotifyMessage | ControlStyles.OptimizedDoubleBuffer, true );

      SetDragDropBehaviour( oDragDropBehaviour );

      _RegisterEventHandlers();
    }

    /// <summary>
    /// Register event handlers.
    /// </summary>
    private void _RegisterEventHandlers()
    {
      this.ItemDrag += _Handle_TreeView_ItemDrag;
      this.DragEnter += _Handle_TreeView_DragEnter;
      this.DragOver += _Handle_TreeView_DragOver;
      this.DragDrop += _Handle_TreeView_DragDrop;
      this.BeforeLabelEdit += _Handle_TreeView_BeforeLabelEdit;
      this.AfterLabelEdit += _Handle_TreeView_AfterLabelEdit;
      m_oNativeWindow.CharValidating += _Handle_NativeWindow_CharValidating;
    }

    /// <summary>
    /// OnBeforeCollapse.
    /// </summary>
    /// <param name="e">TreeViewCancelEventArgs instance containing the event data.</param>
    protected override void OnBeforeCollapse( TreeViewCancelEventArgs e )
    {
      // With double click expansion disabled, a double click neither collapses nor expands the
      // node.
      if( !m_bExpandNodeOnDoubleClick && m_bDoubleClick )
      {
        e.Cancel = true;
      }
      base.OnBeforeCollapse( e );
    }

    /// <summary>
    /// OnBeforeExpand.
    /// </summary>
    /// <param name="e">TreeViewCancelEventArgs instance containing the event data.</param>
    protected override void OnBeforeExpand( TreeViewCancelEventArgs e )
    {
      if( !m_bExpandNodeOnDoubleClick && m_bDoubleClick )
      {
        e.Cancel = true;
      }
      base.OnBeforeExpand( e );
    }

    /// <summary>
    /// OnDoubleClick.
    /// </summary>
    /// <param name="e">EventArgs instance containing the event data.</param>
    protected override void OnDoubleClick( EventArgs e )
    {
      // Flag is cleared when the double click completes, so later expand or collapse from the
      // keyboard or glyph is allowed.
      m_bDoubleClick = false;
      base.OnDoubleClick( e );
    }

    /// <summary>
    /// OnMouseDown.
    /// </summary>
    /// <param name="e">MouseEventArgs instance containing the event data.</param>
    protected override void OnMouseDown( MouseEventArgs e )
    {
      base.OnMouseDown( e );
      // Clicks is 2 on the second press, which comes before BeforeExpand/BeforeCollapse fire.
      if( e.Clicks >= 2 )
      {
        m_bDoubleClick = true;
      }

      TreeNode tnCurrNode;

      tnCurrNode = GetNodeAt( e.X, e.Y );

      if( tnCurrNode != null )
      {
        // Any mouse button selects the node under the pointer, so right clicks also move the
        // selection.
        SelectedNode = tnCurrNode;
      }
    }

    /// <summary>
    /// ProcessCmdKey.
    /// </summary>
    /// <param name="msg">Windows Messag.</param>
    /// <param name="keyData">key code.</param>
    /// <returns>true - success, false - failed.</returns>
    protected override Boolean ProcessCmdKey( ref Message msg, System.Windows.Forms.Keys keyData )
    {
      if( m_bLabelEditMode )
      {
        // Remembered so AfterLabelEdit can tell an Escape cancel from a commit.
        m_eLastKeyPressed = keyData;
      }
      return base.ProcessCmdKey( ref msg, keyData );
    }

    #region private events handlers
    /// <summary>
    /// ItemDrag.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// ItemDragEventArgs instance containing the event data.
    /// </param>
    private void _Handle_TreeView_ItemDrag( Object sender, ItemDragEventArgs e )
    {
      if( m_oDragDropBehaviour == null )
      {
        return;
      }

      TreeNode oCurrentNode = (TreeNode)e.Item;

      if( m_oDragDropBehaviour.CanDrag( oCurrentNode ) )
      {
        // Copy is offered, but DragOver only ever sets Move or None.
        DoDragDrop( oCurrentNode, DragDropEffects.Copy | DragDropEffects.Move );
      }
    }

    /// <summary>
    /// DragOver.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// DragEventArgs instance containing the event data.
    /// </param>
    private void _Handle_TreeView_DragOver( Object sender, DragEventArgs e )
    {
      if( m_oDragDropBehaviour == null )
      {
        return;
      }

      if( !e.Data.GetDataPresent( "System.Windows.Forms.TreeNode", true ) )
      {
        return;
      }

      TreeNode oDragNode = (TreeNode)e.Data.GetData( "System.Windows.Forms.TreeNode" );
      Point oDropPoint = ((TreeView)sender).PointToClient( new Point( e.X, e.Y ) );
      // The node under the pointer becomes selected while dragging, and DragDrop later uses
      // SelectedNode as the target.
      TreeNode oDropNode = GetNodeAt( oDropPoint );
      if( oDropNode != null )
      {
        SelectedNode = oDropNode;
      }
      // If the pointer is over no node, the last selected node stays the target.
      TreeNode oCurrentNode = SelectedNode;

      if(!m_oDragDropBehaviour.CanDrop( oDragNode, oCurrentNode ))
      {
        e.Effect = DragDropEffects.None;
        return;
      }

      // Walking up from the target rejects dropping a node onto itself or its own descendant,
      // which would detach the subtree from the tree.
      while (oCurrentNode != null)
      {
        if (oCurrentNode == oDragNode)
        {
          e.Effect = DragDropEffects.None;
          return;
        }
        oCurrentNode = oCurrentNode.Parent;
      }
      e.Effect = DragDropEffects.Move;
    }

    /// <summary>
    /// DragEnter.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// DragEventArgs instance containing the event data.
    /// </param>
    private void _Handle_TreeView_DragEnter( Object sender, DragEventArgs e )
    {
      if( e.Data.GetDataPresent( "System.Windows.Forms.TreeNode", true ) )
      {
        e.Effect = DragDropEffects.Move;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// DragDrop.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// DragEventArgs instance containing the event data.
    /// </param>
    private void _Handle_TreeView_DragDrop( Object sender, DragEventArgs e )
    {
      if( m_oDragDropBehaviour == null )
      {
        return;
      }

      if( !e.Data.GetDataPresent( "System.Windows.Forms.TreeNode", true ) )
      {
        return;
      }

      TreeNode oDragNode = (TreeNode)e.Data.GetData( "System.Windows.Forms.TreeNode" );

      TreeNode oDroppedNode = SelectedNode;

      if( m_oDragDropBehaviour.CanDrop( oDragNode, oDroppedNode ) )
      {
        // The target's index is read before removal; if the dragged node is an earlier sibling,
        // the insert lands one slot after the target.
        int nDropIndex = SelectedNode.Index;

        oDragNode.Remove();

        // Inserted next to the target among its siblings, not as its child.
        if( SelectedNode.Parent == null )
        {
          Nodes.Insert( nDropIndex, oDragNode );
        }
        else
        {
          SelectedNode.Parent.Nodes.Insert( nDropIndex, oDragNode );
        }

        SelectedNode = oDragNode;
        new TreeViewEventArgs( oDragNode );

        if( DropTreeNodeEvent != null )
        {
          DropTreeNodeEvent( this, new TreeViewDragDropEventArgs( oDragNode, oDroppedNode ) );
        }
      }
    }

    /// <summary>
    /// AfterLabelEdit.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// NodeLabelEditEventArgs instance containing the event data.
    /// </param>
    private void _Handle_TreeView_AfterLabelEdit( Object sender, NodeLabelEditEventArgs e )
    {
      m_bLabelEditMode = false;
      m_oNativeWindow.ReleaseHandle();

      // Validation runs only when someone subscribes, the label changed and the edit did not end
      // with Escape; otherwise the tree's default commit applies.
      if( ValidatingLabelEditText != null && e.Label != null && (m_eLastKeyPressed & System.Windows.Forms.Keys.KeyCode) != Keys.Escape )
      {
        String strOldText = e.Node.Text;
        // The proposed label is shown during validation, while CancelEdit stops the tree from
        // applying e.Label itself.
        e.Node.Text = e.Label;

        // Cancel the label edit action, inform the user, and 
        // place the node in edit mode again. 
        e.CancelEdit = true;

        ValidatingLabelEditTextEventArgs args = new ValidatingLabelEditTextEventArgs(e.Label, e.Node);

        if( ValidatingLabelEditText != null )
        {
          ValidatingLabelEditText( this, args );
        }

        // Manage cancel event
        if( !args.Cancel )
        {
          // The handler may rewrite NewValue; that text is what the node ends up with.
          e.Node.Text = args.NewValue;
          // The validated event is deferred to a pool thread, which marshals back to the UI
          // thread, so it fires after this edit has fully ended.
          ThreadPool.QueueUserWorkItem( _AsyncRaiseValidatedLabelEditTextEvent, new ValidatedLabelEditTextEventArgs( e.Label, strOldText, e.Node ) );
        }
        else
        {
          LabelEdit = true;
          // On veto the node is put back into edit mode with the rejected text, so the user can
          // correct it.
          e.Node.BeginEdit();
          SetLabelEditText( e.Label );
          // The node's own text is restored after the edit box was loaded with the rejected label.
          e.Node.Text = strOldText;
        }
      }
    }

    private void _AsyncRaiseValidatedLabelEditTextEvent( Object oData )
    {
      if (ValidatedLabelEditText == null)
      {
        return;
      }

      // Called from the thread pool; Invoke reruns this method on the UI thread and blocks until
      // the handlers finish.
      if (InvokeRequired)
      {
        WaitCallback handler = new WaitCallback(_AsyncRaiseValidatedLabelEditTextEvent);
        Invoke(handler, new object[] { oData });
        return;
      }

      ValidatedLabelEditText(this, (ValidatedLabelEditTextEventArgs)oData);
    }

    /// <summary>
    /// BeforeLabelEdit.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// NodeLabelEditEventArgs instance containing the event data.
    /// </param>
    private void _Handle_TreeView_BeforeLabelEdit( Object sender, NodeLabelEditEventArgs e )
    {
      // The edit box exists by the time BeforeLabelEdit fires, so its handle can be fetched and
      // subclassed here.
      m_oEditWnd = SendMessage( this.Handle, TVM_GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero );
      m_oNativeWindow.AssignHandle( m_oEditWnd );
      m_eLastKeyPressed = Keys.None;
      m_bLabelEditMode = true;
    }

    /// <summary>
    /// NativeWindow char validating event.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// LabelEditCharValidatingEventArgs instance containing the event data.
    /// </param> 
    void _Handle_NativeWindow_CharValidating( Object sender, LabelEditCharValidatingEventArgs e )
    {
      if( LabelEditCharValidating != null )
      {
        LabelEditCharValidating( this, e );
      }
    }

    #endregion

    #region public methods
    /// <summary>
    /// Set expand node on double click.
    /// </summary>
    /// <param name="expand">flag.</param>
    public void SetExpandNodeOnDoubleClick( bool expand )
    {
      m_bExpandNodeOnDoubleClick = expand;
    }

    /// <summary>
    /// Set drag drop behaviour.
    /// </summary>
    /// <param name="oDragDropBehaviour">behaviour class instance.</param>
    public void SetDragDropBehaviour( IDragDropBehaviour oDragDropBehaviour )
    {
      m_oDragDropBehaviour = oDragDropBehaviour;
    }

    /// <summary>
    /// Set label edit text.
    /// </summary>
    /// <param name="value">text.</param>
    public void SetLabelEditText( string value )
    {
      if( !m_bLabelEditMode )
      {
        return;
      }

      SetWindowText( m_oEditWnd, value );
      if( !String.IsNullOrEmpty( value ) )
      {
        // Puts the caret at the end of the text with nothing selected.
        SendMessage( m_oEditWnd, EM_SETSEL, (IntPtr)value.Length, IntPtr.Zero );
      }
    }

    /// <summary>
    /// Get label edit text.
    /// </summary>
    /// <returns>edit text.</returns>
    public string GetLabelEditText()
    {
      if( !m_bLabelEditMode )
      {
        return String.Empty;
      }
      // Text longer than 255 characters comes back truncated.
      StringBuilder sb = new StringBuilder( 256 );
      GetWindowText( m_oEditWnd, sb, 256 );
      return sb.ToString();
    }

    /// <summary>
    /// BeginNodeEditing.
    /// </summary>
    /// <param name="oNodeToEdit">
    /// Node to edit.
    /// </param>
    /// <param name="strInitText">
    /// Initial text.
    /// </param>
    /// <param name="nMaxLength">
    /// Maximum text length.
    /// </param>
    public void BeginNodeEditing( TreeNode oNodeToEdit, String strInitText, Int32 nMaxLength )
    {
      BeginNodeEditing( oNodeToEdit, strInitText );
      // Applied after the edit box exists, since BeginEdit creates it through BeforeLabelEdit.
      SendMessage( m_oEditWnd, EM_LIMITTEXT, (IntPtr)nMaxLength, IntPtr.Zero );
    }

    /// <summary>
    /// BeginNodeEditing.
    /// </summary>
    /// <param name="oNodeToEdit">
    /// Node to edit.
    /// </param>
    /// <param name="strInitText">
    /// Initial text.
    /// </param>
    public void BeginNodeEditing( TreeNode oNodeToEdit, String strInitText )
    {
      BeginNodeEditing( oNodeToEdit );
      SetLabelEditText( strInitText );
    }

    /// <summary>
    /// BeginNodeEditing.
    /// </summary>
    /// <param name="oNodeToEdit">
    /// Node to edit.
    /// </param>
    public void BeginNodeEditing( TreeNode oNodeToEdit )
    {
      // LabelEdit must be on, or BeginEdit on the node throws.
      LabelEdit = true;
      oNodeToEdit.BeginEdit();
    }
    #endregion
  }
}
