using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Explorer.TreeMVC
{
    /// <summary>
    /// The Shared Resource Tree controller takes the role common to many other implementations
    /// of the standard Model View Controller pattern(MVC).
    /// </summary>
    public class IxTreeController
    {

        #region Private members

        /// <summary>
        /// The tree model object keeps collections of IocElements. Almost any IxOperation will also create and changes in the
        /// Model System of Objects (IocSystem). Tree model also maps IocElements to Nodes in the tree.
        /// The tree manages a dictionary of the tree nodes by a "hash code".
        /// </summary>
        private IxTreeModel m_model;

        /// <summary>
        /// The Shared Resource Tree view object, <see cref="IxTreeView"/>.
        /// </summary>
        private IxTreeView m_view;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor taking the tree view to control.
        /// </summary>
        /// <param name="view"></param>
        /// <remarks>
        /// Sets the tree model and builds a base Model System of Objects (IocSystem)
        /// </remarks>
        public IxTreeController(IxTreeView view)
        {
            // The model is created before AddResource runs, because AddResource reads the node
            // dictionary.
            m_view = view;
            m_model = new IxTreeModel();

            IocSystem iocSystem = new IocSystem();
            // The IocSystem has no parent key, so it is added at the top level of the tree.
            this.AddResource(iocSystem);
            // Selection starts on the physical structure root instead of the node that was just
            // added.
            m_view.SelectedIxTreeNode = m_view.PhysicalStructureRoot;
        }
        #endregion

        #region Public members

        /// <summary>
        /// Read-only accessor to an instance of the tree model into the socket 
        /// manager.
        /// </summary>
        public IxTreeModel Model
        {
            get { return m_model; }
        }

        /// <summary>
        /// Receive IocElementEvent from the Model System of Objects, which will
        /// usually be routed here from the Tree Model's system of objects.
        /// </summary>
        /// <param name="sender">The sender of this event, usually the Model.
        /// </param>
        /// <param name="e">THhe event information, including the IocElement and
        /// reason for this event.</param>
        public void ReceiveIocElementEvent(
            object sender,
            IocElementEventArgs e)
        {
            // Validate inputs, ignore everything but IocModel, and handle different event types.
            // IocElement events also include IocElementEventTypes.UpdateElement.
            if ( sender == null || e == null )
            {
                return;
            }
            if ( e.Element == null )
            {
                return;
            }
            // Events without a previous state are dropped, even for added elements.
            if (e.PreviousStateOfElement == null )
            {
                return;
            }
            if (sender is IocModel)
            {
                switch (e.EventType)
                {
                    case IocElementEventType.AddElement:
                        this.AddResource(e.Element);
                        break;
                    case IocElementEventType.UpdateElement:
                        this.UpdateResource(e.Element);
                        break;
                    // Modify and update events are handled the same way: the node's visual state
                    // is refreshed.
                    case IocElementEventType.ModifyElement:
                        this.UpdateResource(e.Element);
                        break;
                    case IocElementEventType.DeleteElement:
                        this.DeleteResource(e.Element);
                        break;
                    case IocElementEventType.ReplaceElement:
                        this.ReplaceResource(e.Element);
                        break;
                    default:
                        // Unknown event types are logged and ignored so that one bad event does
                        // not stop the tree.
                        IoLog.Error(
                            "Unrecognized IocElementEventType " + e.EventType.ToString()
                            , "IxTreeController.ReceiveIocElementEvent");
                        break;
                }
            }
            else
            {
                IoLog.Error(
                    "Unrecognized sender of type " + sender.GetType().ToString(),
                    "IxTreeController.ReceiveIocElementEvent");
            }
        }

        /// <summary>
        /// Given an <paramref name="node"/>, set the Tree view's selected IxTreeNode.
        /// </summary>
        /// <param name="node">A Tree Node to select.</param>
        public void SetSelectedIxTreeNode(IxTreeNode node)
        {
            if (node == null)
                return;

            SetSelectedIxTreeNode(node.IocElement);
        }

        /// <summary>
        /// Given an <paramref name="element"/>, set the Tree View's selected node.
        /// </summary>
        /// <param name="element">An <see cref="IocElement"/> that has been selected.</param>
        public void SetSelectedIxTreeNode(IocElement element)
        {
            if (element == null)
            {
                return;
            }
            if (element.Hidden)
            {
                return;
            }
            IxTreeNode node = null;
            // Lookup goes by the element's HashKey, converted to upper case by the dictionary.
            if (m_model.NodeDictionary.ContainsEquivalentKey(element))
            {
                node = m_model.NodeDictionary.GetEquivalentValue(element);
            }
            else if (element.ParentHashKey.Length > 0)
            {
                // An element with no node of its own selects its parent node instead. That
                // recursion ends at a node the tree already holds.
                IxTreeNode parentNode = m_model.NodeDictionary.GetEquivalentValue(element.ParentHashKey);
                if (parentNode != null)
                {
                    this.SetSelectedIxTreeNode(parentNode);
                }
            }
            else
            {
                IoLog.Error(
                    "Unrecognized element " + element.TreeViewKey + " of type " + element.GetType().ToString(),
                    "IxTreeController.SetSelectedIxTreeNode");
            }
            if (node != null)
            {
                // Setting the same node again would not raise the view's selection change, so the
                // event is fired by hand after a refresh.
                if (!ReferenceEquals(node, m_view.SelectedIxTreeNode))
                {
                    m_view.SelectedIxTreeNode = node;
                }
                else
                {
                    UpdateIxTreeNodeVisualState(node);
                    m_view.FireUnknownSelectNodeEvent(node);
                }
            }
        }

        /// <summary>
        /// Update a given node.
        /// </summary>
        /// <param name="node">A SRT node to update.</param>
        public void UpdateIxTreeNode(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            if (node.IocElement.Hidden)
            {
                return;
            }
            this.UpdateIxTreeNodeVisualState(node);
        }

        /// <summary>
        /// Update the Tree View.
        /// </summary>
        public void UpdateIxTreeView()
        {
            UpdateIxTreeView(m_view.PhysicalStructureRoot);
        }

        /// <summary>
        /// Update nodes in a given tree root.
        /// </summary>
        /// <param name="rootNode">A SRT node that is the root of a branch of nodes
        /// to update.</param>
        public void UpdateIxTreeView(IxTreeNode rootNode)
        {
            this.UpdateIxTreeNode(rootNode);
            // Recursion goes down every child. A null rootNode throws here, because
            // UpdateIxTreeNode's null check only returns.
            foreach(IxTreeNode childNode in rootNode.Nodes)
            {
                this.UpdateIxTreeView(childNode);
            }
        }

        /// <summary>
        /// Add a resource node to the tree view.
        /// </summary>
        /// <param name="element">The <see cref="IocElement"/> that
        /// is being added to the view.</param>
        public void AddResource(IocElement element)
        {
            if (element == null)
            {
                return;
            }
            if (element.Hidden)
            {
                return;
            }
            IxTreeNode newNode = new IxTreeNode();
            newNode.IocElement = element;
            newNode.Text = element.DisplayName;
            newNode.Name = element.TreeViewKey;
            // An empty ParentHashKey gives a null parent here. A null ParentHashKey throws in
            // ToUpper.
            IxTreeNode parentNode =
                m_model.NodeDictionary.GetEquivalentValue(element.ParentHashKey);

            // A top-level element that is already mapped keeps its existing node and only rebinds
            // the element, so a repeated add does not duplicate the root.
            if ((parentNode == null) && String.IsNullOrEmpty(element.ParentHashKey))
            {
                if (m_model.NodeDictionary.ContainsEquivalentKey(element))
                {
                    newNode = m_model.NodeDictionary.GetEquivalentValue(element);
                    newNode.IocElement = element;
                }
                else
                {
                    m_view.RootTreeCollection.Add(newNode);
                    // The key is stored upper case so that lookups ignore case.
                    m_model.NodeDictionary.AddNormalized(newNode.IocElement.HashKey, newNode);
                }
                this.UpdateIxTreeNodeVisualState(newNode);
            }
            else if (parentNode != null)
            {
                this.InsertIxTreeNodeAlphabetically(parentNode, newNode);
                // AddNormalized throws if the key is already present, so adding a non-top-level
                // element twice fails here.
                m_model.NodeDictionary.AddNormalized(newNode.IocElement.HashKey, newNode);
                this.UpdateIxTreeNodeVisualState(newNode);
                // Only newly created elements force their ancestors open so they become visible.
                if (element.New)
                {
                    ExpandIxTreeNodeAncestors(newNode);
                }
            }
        }

        /// <summary>
        /// Update a resouce node in the tree view.
        /// </summary>
        /// <param name="element">The <see cref="IocElement"/> that changed and
        /// needs a view update.</param>
        public void UpdateResource(IocElement element)
        {
            if (element == null)
            {
                return;
            }
            IxTreeNode existingNode = null;
            if(element.Hidden)
            {
                if (m_model.NodeDictionary.ContainsEquivalentKey(element))
                {
                    existingNode = m_model.NodeDictionary.GetEquivalentValue(element);
                    // since the node is going to be deleted, fetch the node that follows this node
                    IxTreeNode updateNode = null;
                    if (existingNode != null)
                    {
                        // The following sibling is fetched before the delete, because NextNode is
                        // lost once the node is removed.
                        updateNode = (IxTreeNode)existingNode.NextNode;
                    }
                    this.DeleteResource(element);
                    if (updateNode != null)
                    {
                        this.UpdateIxTreeNodeVisualState(updateNode);
                    }
                }
            }
            else if (m_model.NodeDictionary.ContainsEquivalentKey(element))
            {
                existingNode = m_model.NodeDictionary.GetEquivalentValue(element);
                if(existingNode != null)
                {
                    this.UpdateIxTreeNodeVisualState(existingNode);
                }
                
            }
            else
            {
                // An unknown, visible element is treated as an add.
                this.AddResource(element);
                return;
            }
        }

        /// <summary>
        /// Expand node.
        /// </summary>
        /// <param name="element">Element to expand.</param>
        public IxTreeNode ExpandResource(IocElement element)
        {
            if (element == null)
            {
                return null;
            }
            if (element.Hidden)
            {
                return null;
            }
            IxTreeNode existingNode = null;
            if (m_model.NodeDictionary.ContainsEquivalentKey(element))
            {
                existingNode = m_model.NodeDictionary.GetEquivalentValue(element);
                if (existingNode != null)
                {
                    existingNode.Expand();
                }
            }
            return existingNode;
        }

        /// <summary>
        /// Remove this node from view and from the tree model.
        /// </summary>
        /// <param name="element">An <see cref="IocElement"/> that needs
        /// to be removed from view.</param>
        public void DeleteResource(IocElement element)
        {
            if (element == null)
            {
                return;
            }
            // DeleteElement removes the children before the node itself.
            this.DeleteElement(element); // recursive
        }

        /// <summary>
        /// Replace a resource node in the tree view.
        /// </summary>
        /// <param name="element">The <see cref="IocElement"/> that
        /// to replace.</param>
        /// <remarks>
        /// This implementation has been found to be necessary so that
        /// the tree view can maintain top level text box edit position when
        /// another element is edited and requires an update.
        /// RenameTopLevel will bring the text box right back before it
        /// even shuts off.
        /// </remarks>
        public void ReplaceResource(IocElement element)
        {
            if (element == null)
            {
                return;
            }

            // Check if the element is hidden
            if (element.Hidden)
            {
                return;
            }

            if ( m_model.NodeDictionary.ContainsEquivalentKey( element ))
            {
                 // The existing node is kept and only its element is swapped, so edit state on
                 // that node survives.
                 IxTreeNode existingNode =
                   m_model.NodeDictionary.GetEquivalentValue(element);
                 if( existingNode != null )
                 {
                     existingNode.IocElement = element;
                     this.UpdateIxTreeNodeVisualState(existingNode);
                 }
            }
            else
            {
                IoLog.Error(
                    "Unrecognized element " + element.TreeViewKey + " of type " + element.GetType().ToString(),
                    "IxTreeController.UpdateResource");
            }
        }
        #endregion

        #region Node visual state manipulation members

        /// <summary>
        /// Update a node's visual state - image index and text.
        /// </summary>
        /// <param name="node">The node whose parameters
        /// need to be updated.</param>
        private void UpdateIxTreeNodeVisualState(IxTreeNode node)
        {
            if(node == null)
            {
                return;
            }
            if( node.IocElement == null )
            {
                return;
            }
            IocElement element = node.IocElement;
            node.Text = element.DisplayName;
            node.Name = element.TreeViewKey;
            // Both image indexes get the same value, so the icon does not change on selection.
            node.ImageIndex
                = m_view.GetImageIndex(element, 
                                 element.DisplayState);
            node.SelectedImageIndex = node.ImageIndex;
        }

        /// <summary>
        /// Insert an IxTreeNode to its correct alphabetical location under its parent.
        /// </summary>
        /// <param name="parentNode">A <see cref="IxTreeNode"/> to use as the parent of the child node.</param>
        /// <param name="childNode">A <see cref="IxTreeNode"/> that will eventually be added to the parent.</param>
        private void InsertIxTreeNodeAlphabetically(IxTreeNode parentNode, IxTreeNode childNode)
        {
            if (parentNode == null || childNode == null)
                return;

            // This is a linear scan that puts the child before the first sibling that sorts after
            // it. With siblings "A" and "C", "B" goes at index 1, and equal names go after their
            // match.
            if (parentNode.Nodes.Count > 0)
            {
                foreach (IxTreeNode node in parentNode.Nodes)
                {
                    if (string.Compare(childNode.Text, node.Text, StringComparison.CurrentCultureIgnoreCase) < 0)
                    {
                        // Enforce alphabetical ordering.
                        parentNode.Nodes.Insert(node.Index, childNode);
                        // Returning at once matters because the collection has just changed, so
                        // iterating further would fail.
                        return;
                    }
                }
            }
            parentNode.Nodes.Add(childNode);
        }

        /// <summary>
        /// Expand all of a node's ancestors.
        /// </summary>
        /// <param name="node">The node to expand.</param>
        private void ExpandIxTreeNodeAncestors(IxTreeNode node)
        {
            // The cast assumes every ancestor is an IxTreeNode.
            IxTreeNode parentNode = (IxTreeNode)node.Parent;
            if (parentNode != null)
            {
                parentNode.Expand();
                // Expansion stops at the physical structure root and does not go on to its
                // parents.
                if (!ReferenceEquals(parentNode, m_view.PhysicalStructureRoot))
                {
                    this.ExpandIxTreeNodeAncestors(parentNode);
                }
            }
        }
        #endregion

        #region Implementation members 
        /// <summary>
        /// Remove whatever view for element and its children, and is recusrsive as necessary.
        /// </summary>
        /// <param name="element">An <see cref="IocElement"/> that needs
        /// its child element view nodes removed from view.</param>
        private void DeleteElement(IocElement element)
        {
            if (element == null)
            {
                return;
            }
            if (m_model.NodeDictionary.ContainsEquivalentKey(element))
            {
                IxTreeNode node = m_model.NodeDictionary.GetEquivalentValue(element);
                if (node == null)
                {
                    return;
                }
                // Children are copied first because the recursive calls remove them from
                // node.Nodes while the loop runs.
                IxTreeNode[] children = new IxTreeNode[node.Nodes.Count];
                node.Nodes.CopyTo(children, 0);
                foreach (IxTreeNode child in children)
                {
                    this.DeleteElement(child.IocElement);    // recursive
                }
                // The key is removed in upper case, matching how it was stored.
                m_model.NodeDictionary.Remove(element.HashKey.ToUpper());
                IxTreeNode parentNode = (IxTreeNode)node.Parent;
                if (parentNode != null)
                {
                    // Top-level nodes have no Parent, so they stay in the view's root collection.
                    parentNode.Nodes.Remove(node);
                }
            }
        }
        #endregion
    }
}
