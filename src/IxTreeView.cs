using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Linq;

namespace Agilent.TMFramework.Connectivity
{
  /// <summary>
  /// Control for displaying TreeNodes through the OnContextMenu and
  /// OnLabelEdit events. Keeps track of IxTreeNode objects that are
  /// visible and editable by the user
  /// </summary>
  public class IxTreeView : System.Windows.Forms.UserControl
  {
    // arrays allocated to keep track of TreeNodes in static list
    const int s_indexTableInitialSize = 256;
    const int m_nodeTableInitialSize = 32;

    #region Members
    // Control and its components
    System.Windows.Forms.TreeView m_treeView;
    System.Windows.Forms.ImageList m_treeImageList;
    System.Windows.Forms.ContextMenu m_treeContextMenu;
    ///<summary>
    ///Required designer variable
    ///</summary>
    private System.ComponentModel.IContainer components = null;

    // Image index table for the associated ImageList
    Hashtable m_imageIndexMap;
    // ContextMenu query
    IxTreeNode m_contextIxTreeNode = null;
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_treeView = new System.Windows.Forms.TreeView();
      this.m_treeImageList = new System.Windows.Forms.ImageList( this.components );
      this.m_treeContextMenu = new System.Windows.Forms.ContextMenu();
      this.SuspendLayout();
      // 
      // m_treeView
      // 
      this.m_treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_treeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_treeView.Font = new System.Drawing.Font( "Tahoma", 8.25F );
      this.m_treeView.HideSelection = false;
      this.m_treeView.ImageIndex = 0;
      this.m_treeView.ImageList = this.m_treeImageList;
      this.m_treeView.Indent = 19;
      this.m_treeView.ItemHeight = 18;
      this.m_treeView.Location = new System.Drawing.Point( 0, 0 );
      this.m_treeView.Name = "m_treeView";
      this.m_treeView.SelectedImageIndex = 0;
      this.m_treeView.Size = new System.Drawing.Size( 264, 328 );
      this.m_treeView.Sorted = true;
      this.m_treeView.TabIndex = 0;
      // 
      // m_treeImageList
      // 
      this.m_treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.m_treeImageList.ImageSize = new System.Drawing.Size( 16, 16 );
      this.m_treeImageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // IxTreeView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add( this.m_treeView );
      this.DoubleBuffered = true;
      this.Name = "IxTreeView";
      this.Size = new System.Drawing.Size( 264, 328 );
      this.ResumeLayout( false );

    }
    #endregion

    #region Construction
    /// <summary>
    /// Constructs the Control with its image index table and
    /// tree view.
    /// Hooks event handler delegates.
    /// </summary>
    public IxTreeView()
    {
      // build components
      InitializeComponent();

      // setup image table
      m_imageIndexMap = new Hashtable( s_indexTableInitialSize );
      

      // link tree control to components
      m_treeView.ContextMenu = m_treeContextMenu;

      // hook context menu event to TreeView
      m_treeView.ContextMenu.Popup += new EventHandler( ReceiveContextMenuEvent );

      // hook selection event to TreeView
      m_treeView.AfterSelect += new TreeViewEventHandler( ReceiveAfterSelectEvent );

      // hook label rename event to TreeView
      m_treeView.AfterLabelEdit += new NodeLabelEditEventHandler( ReceiveLabelEditEvent );

    }
    #endregion

    #region Disposal
    /// <summary>
    /// Dispose of unmanaged resources held by the Control
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // components owns the image list. The tree view is disposed by the base class through the
      // Controls collection.
      if ( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion

    #region Properties
    /// <summary>
    /// Returns TreeView heirarchical structure
    /// </summary>
    public System.Windows.Forms.TreeNodeCollection RootTreeCollection
    {
      get
      {
        return m_treeView.Nodes;
      }
    }
    /// <summary>
    /// Returns the root node of the physical structure in the system.
    /// Executes a linear search through the RootTreeCollection.
    /// </summary>
    public IxTreeNode PhysicalStructureRoot
    {
      get
      {
        // The query casts every root node to IxTreeNode and reads its IocElement. It matches the
        // exact type IocSystem only, so subclasses are not found, and it yields null when there is
        // no match.
        var candidates =
          from IxTreeNode s in RootTreeCollection
          where s.IocElement.GetType() == typeof(IocSystem)
          select s;
        return candidates.FirstOrDefault();
      }
    }
    /// <summary>
    /// Selected IxTreeNode
    /// </summary>
    public IxTreeNode SelectedIxTreeNode
    {
      get
      {
        // This is a hard cast, so the selected node must be an IxTreeNode or null.
        return (IxTreeNode)m_treeView.SelectedNode;
      }
      set
      {
        m_treeView.SelectedNode = value;
      }
    }
    /// <summary>
    /// Node of interest in the ContextMenu callback 
    /// </summary>
    public IxTreeNode ContextIxTreeNode
    {
      get
      {
        return m_contextIxTreeNode;
      }
      set
      {
        m_contextIxTreeNode = value;
      }
    }
    #endregion

    #region API
    /// <summary>
    /// Get the IxTreeNode at a position in client coordinates
    /// </summary>
    public IxTreeNode GetNodeAt( Point pt )
    {
      return (IxTreeNode)m_treeView.GetNodeAt( pt );
    }
    /// <summary>
    /// Starts label editing of the node's name; changes are expressed back through
    /// the AfterLabelEdit callback
    /// </summary>
    /// <param name="node">node to rename</param>
    public void RenameIxTreeNode( IxTreeNode node )
    {
      // safety; ignore calls with an empty node or object
      if ( node == null )
        return;
      // Without an element there is no name to start the edit from.
      if ( node.IocElement == null )
        return;

      // enable label editing
      m_treeView.LabelEdit = true;

      // ignore calls on existing label edits
      if ( !node.IsEditing )
      {
        // The node is selected and its text reset to ExplicitName before BeginEdit, so editing
        // starts from the explicit name rather than the displayed text. A null name starts the
        // edit empty.
        m_treeView.SelectedNode = node;
        string name = node.IocElement.ExplicitName;
        if ( name == null )
          name = string.Empty;
        node.Text = name;
        node.BeginEdit();
      }
    }
    /// <summary>
    /// Because TreeView.OnSelectChanged does not fire when selection change is
    /// a TreeNode without a parent
    /// </summary>
    /// <param name="node">node reported as selected</param>
    public void FireUnknownSelectNodeEvent( IxTreeNode node )
    {
      // TreeViewAction.Unknown marks the selection as raised from code rather than by mouse or
      // keyboard.
      OnSelectNodeEvent( this, new TreeViewEventArgs( node, TreeViewAction.Unknown ) );
    }
    /// <summary>
    /// Get an ImageList index for the provided element.
    /// Remotely-shared interfaces get the icon with the shared decoration.
    /// </summary>
    public int GetImageIndex( IocElement element, IocElementDisplayState state )
    {
      // if the element type is not yet in the table, add its icons
      string elementKey = CreateElementKey( element );
      // The first element of a type loads the icons for all of its states at once, not just the
      // one asked for.
      if ( !m_imageIndexMap.Contains( elementKey ) )
        AddIocElementIcons( element );

      // lookup it's index
      string iconKey = CreateIconKey( element, state );

      // special case - decoration for remotely-shared interfaces
      if ( element is IocInterface && ((IocInterface)element).RemotelyShared )
        iconKey = CreateIconKeyForSharedAttribute( element, state );

      try
      {
        // The Hashtable indexer returns null for a missing key, and unboxing null throws. The
        // catch below turns that into a logged error and index 0.
        return (int)m_imageIndexMap[iconKey];
      }
      catch ( Exception ex )
      {
        IoLog.Error( ex.ToString(), "IxTreeView.GetIMageIndex" );
        // Falls back to the first image in the list.
        return 0;
      }
    }
    #endregion

    #region Implementation
    /// <summary>
    /// String used to index the m_imageIndexMap
    /// </summary>
    private string CreateElementKey( IocElement element )
    {
      // The key is the runtime type name, so icons are cached per type. Every later element of
      // that type reuses the icons fetched from the first one seen.
      return element.GetType().ToString();
    }
    private string CreateIconKey( IocElement element, IocElementDisplayState state )
    {
      return this.CreateElementKey( element ) + "." + state.ToString();
    }
    private string CreateIconKeyForSharedAttribute( IocElement element, IocElementDisplayState state )
    {
      return this.CreateIconKey( element, state ) + ".Shared";
    }
    /// <summary>
    /// Adds the icons of every display state of the element's type to the ImageList
    /// </summary>
    private void AddIocElementIcons( IocElement element )
    {
      // reserve a spot at the table for this element
      string elementKey = CreateElementKey( element );
      // The element-type key, with a placeholder value of 0, marks the type as loaded. Later calls
      // in GetImageIndex skip straight to the per-state keys.
      if ( !m_imageIndexMap.Contains( elementKey ) )
      {
        // reserve the entry
        m_imageIndexMap.Add( elementKey, 0 );

        // add each of the element's states
        AddIocElementIcon( element, IocElementDisplayState.Disabled );
        AddIocElementIcon( element, IocElementDisplayState.Failed );
        AddIocElementIcon( element, IocElementDisplayState.Warning );
        AddIocElementIcon( element, IocElementDisplayState.New );
        AddIocElementIcon( element, IocElementDisplayState.Unknown );
        AddIocElementIcon( element, IocElementDisplayState.ParentDisabled );
        AddIocElementIcon( element, IocElementDisplayState.Verified );
        AddIocElementIcon( element, IocElementDisplayState.Default );      
      }
    }
    private void AddIocElementIcon( IocElement element, IocElementDisplayState state )
    {
      // add the normal icon
      string iconKey = CreateIconKey( element, state );
      Icon icon = element.GetIcon( state );
      // Images.Add appends, so the count read just before it is the new image's index. For an
      // interface type loaded first, the eight states give indices 0 to 15, with the normal and
      // shared icons alternating.
      int index = m_treeImageList.Images.Count;
      m_treeImageList.Images.Add( icon );
      m_imageIndexMap.Add( iconKey, index );

      // interfaces also get an icon with the shared decoration
      if ( element is IocInterface )
      {
        IocInterface iocInterface = (IocInterface)element;
        iconKey = CreateIconKeyForSharedAttribute( element, state );
        icon = iocInterface.GetIconWithSharedDecoration( state );
        index = m_treeImageList.Images.Count;
        m_treeImageList.Images.Add( icon );
        m_imageIndexMap.Add( iconKey, index );
      }
    }
    #endregion

    #region Event Generation - Select Node
    /// <summary>
    /// Event sent when a user selects a node.
    /// </summary>
    public event TreeViewEventHandler SendSelectNodeEvent;

    /// <summary>
    /// Sends a message to all hooked handlers of SendSelectNodeEvent.
    /// </summary>
    public void OnSelectNodeEvent( object sender, TreeViewEventArgs e )
    {
      // A null delegate means no handler is hooked.
      if ( SendSelectNodeEvent != null )
        SendSelectNodeEvent( this, e );
    }
    #endregion

    #region Event Generation - Context Menu
    /// <summary>
    /// Event sent when a user requests a context menu for a node.
    /// The sender is the node of interest.
    /// </summary>
    public event ContextMenuEventHandler SendContextMenuEvent;
    public void OnContextMenuEvent( object sender, ContextMenuEventArgs e )
    {
      // validate inputs
      if ( sender == null || e == null )
        return;

      // route event to client
      if ( SendContextMenuEvent != null )
        SendContextMenuEvent( sender, e );
    }
    #endregion

    #region Event Generation - Rename Node
    /// <summary>
    /// Event sent when a user wishes to changes the name of a node
    /// </summary>
    public event NodeLabelEditEventHandler SendRenameNodeEvent;
    /// <summary>
    /// Unlike the context menu event, handlers receive this control as sender. The node is in
    /// e.Node.
    /// </summary>
    public void OnRenameNodeEvent( object sender, NodeLabelEditEventArgs e )
    {
      // route event to client
      if ( SendRenameNodeEvent != null )
        SendRenameNodeEvent( this, e );
    }
    #endregion

    #region Event Handling - ContextMenu
    /// <summary>
    /// Handles Popup event fired by the provided ContextMenu object.
    /// Clears the menu, finds the node under the mouse and forwards
    /// the request to the SendContextMenuEvent handlers.
    /// </summary>
    private void ReceiveContextMenuEvent( object sender, System.EventArgs e )
    {
      // validate inputs
      if ( sender == null || e == null )
        return;

      // get the tree node of interest
      if ( sender == m_treeContextMenu )
      {
        // always clear out existing menu commands
        m_treeContextMenu.MenuItems.Clear();

        // find the new node
        Point pt = Control.MousePosition;
        // MousePosition is in screen coordinates, while GetNodeAt needs tree client coordinates.
        Point relativePt = m_treeView.PointToClient( pt );
        // This is null when the click is on empty space. The menu then stays cleared and no event
        // is sent, and ContextIxTreeNode reads null until the next popup.
        m_contextIxTreeNode = (IxTreeNode)m_treeView.GetNodeAt( relativePt );

        // create fake arguments
        if ( m_contextIxTreeNode != null )
        {
          // The node, not this control, is passed as sender, as the SendContextMenuEvent summary
          // states.
          OnContextMenuEvent( m_contextIxTreeNode, new ContextMenuEventArgs( m_treeContextMenu ) );
        }
      }
      else
      {
        IoLog.Error( string.Format( "Unrecognized sender of type {0}", sender.GetType().ToString() ), "IxTreeView.ReceiveContextMenuEvent" );
      }
    }
    #endregion

    #region Event Handling - AfterSelect
    /// <summary>
    /// Receives message from TreeView that a node selection has changed
    /// </summary>
    private void ReceiveAfterSelectEvent( object sender, TreeViewEventArgs e )
    {
      // validate inputs
      if ( sender == null || e == null )
        return;
      // do not re-dispatch root TreeNode messages
      if ( !(e.Node is IxTreeNode) )
        return;

      // forward event to hooks
      OnSelectNodeEvent( this, e );
    }
    #endregion

    #region Event Handling - AfterLabelEdit
    /// <summary>
    /// Label editing is only switched on by RenameIxTreeNode and off again here after forwarding. A
    /// click alone therefore never starts a rename.
    /// </summary>
    void ReceiveLabelEditEvent( object sender, NodeLabelEditEventArgs e )
    {
      // forward event to hooks
      OnRenameNodeEvent( this, e );

      // disable editing
      m_treeView.LabelEdit = false;
    }
    #endregion
  } // public class IxTreeView : System.Windows.Forms.UserControl
}
