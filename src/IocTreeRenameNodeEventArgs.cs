using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{ 
    /// <summary>
    /// Event class with payload a node-newName name pair.
    /// </summary>
    /// <remarks>
    /// Generating this event means that the clients should do
    /// what they need to do to Rename the node as appropriate, either
    /// directly or by invoking a transaction operation.
    /// </remarks>
    public class IocTreeRenameNodeEventArgs : EventArgs
    {
        #region Public Members
        /// <summary>
        /// The node to rename.
        /// </summary>
        public IxTreeNode Node;
        /// <summary>
        /// The value to rename the node to.
        /// </summary>
        public string NewName = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Sole constructor - supplies a node-newName pair.
        /// </summary>
        /// <param name="node">The Node to rename</param>
        /// <param name="newName">The value to rename the node to</param>
        public IocTreeRenameNodeEventArgs(IxTreeNode node, string newName)
        {
            Node = node;
            NewName = newName;
        }
        #endregion
    }      
}
