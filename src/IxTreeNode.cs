using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// A SRT node class has a pair of references, one to the parent node view control,
    /// one to the <see cref="IocElement"/> itself.
    /// </summary>
    public sealed class IxTreeNode : TreeNode
    {
        #region Private members

        /// <summary>
        /// This is null until a caller sets it. Controller code checks for null before using it.
        /// </summary>
        private IocElement m_iocElement;
        #endregion

        #region Constructors

        /// <summary>
        /// One and only constructor, no-arguments. Neither of the references are
        /// set during construnction.
        /// </summary>
        public IxTreeNode()
        {
        }
        #endregion

        #region Public members

        /// <summary>
        /// Read-write accessor to the element reference.
        /// </summary>
        public IocElement IocElement
        {
            get { return m_iocElement; }
            set { m_iocElement = value; }
        }
        #endregion 
    }
}
