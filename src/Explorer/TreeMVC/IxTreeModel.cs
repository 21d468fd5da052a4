using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.TMFramework.Connectivity;

namespace Agilent.TMFramework.Connectivity.Explorer.TreeMVC
{
    /// <summary>
    /// The Tree model object keeps a collection of IocElements. Almost any IxOperation will also create and changes in the
    /// Model System of Objects (IocSystem).  Tree model also maps IocElements to Nodes in the tree.
    /// The tree manages a dictionary of the tree nodes by a "hash code".
    /// </summary>
    public sealed class IxTreeModel
    {
        #region Private members

        /// <summary>
        /// Keys are element HashKeys converted to upper case, and values are the matching nodes.
        /// </summary>
        private TreeDictionary m_nodeDictionary; 

        #endregion

        #region Constructors

        /// <summary>
        /// Argumentless constructor - overloads the normal compiler default
        /// constructors.
        /// </summary>
        public IxTreeModel()
        {
            m_nodeDictionary = new TreeDictionary();
        }

        #endregion 

        #region Public members

        /// <summary>
        /// Read only accessor to the node dictionary.
        /// </summary>
        public TreeDictionary NodeDictionary
        {
            get { return m_nodeDictionary; }
        }

        #endregion
    };

    /// <summary>
    /// Maintain a <see cref="Dictionary{TKey,TValue}"/> between hash codes and nodes. 
    /// </summary>
    public sealed class TreeDictionary
        : System.Collections.Generic.Dictionary<string, IxTreeNode>
    {
        /// <summary>
        /// Test if the hash code representation of an element is already in the dictionary.
        /// </summary>
        public bool ContainsEquivalentKey(IocElement element)
        {
            bool returnValue = false;
            // This key is converted to upper case, as in GetEquivalentValue, so a mixed-case
            // HashKey is found here.
            string hashKey = element.HashKey.ToUpper();
            if (this.ContainsKey(hashKey))
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Return an equivalent value.
        /// </summary>
        public IxTreeNode GetEquivalentValue(IocElement element)
        {
            return this.GetEquivalentValue(element.HashKey);
        }

        /// <summary>
        /// Return an equivalent value by string.
        /// </summary>
        public IxTreeNode GetEquivalentValue(string key)
        {
            IxTreeNode returnValue = null;
            // A missing key gives null instead of throwing. A null key throws in ToUpper.
            this.TryGetValue(key.ToUpper(), out returnValue);
            return returnValue;
        }

        /// <summary>
        /// Add normalized.
        /// </summary>
        public void AddNormalized(string key, IxTreeNode value)
        {
            // Add throws on a duplicate key after conversion to upper case.
            this.Add(key.ToUpper(), value);
        }
    } 
}
