namespace Agilent.TMFramework.Connectivity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// This file contains the implementation of the IO Configuration Model class. This class
    /// exposes the underlying representation of the IO Configuration data.
    /// </summary>
    public sealed class IocModel
    {
        /// <summary>
        /// Callback invoked once for every element in the store by ProcessAllElements; it must not
        /// add or remove elements, because the dictionary's value collection is enumerated directly
        /// while it runs.
        /// </summary>
        public delegate void ElementProcess(IocElement element);
        /// <summary>
        /// Callback invoked for each element whose ParentHashKey equals the given parent key
        /// exactly; ProcessChildElements does not upper-case the key, so callers must pass it
        /// already in the stored form.
        /// </summary>
        public delegate void ChildElementProcess(IocElement element);

        /// <summary>
        /// These are temporary variables that may be reorganized in the future.
        /// </summary>
        string m_name = String.Empty;
        string m_description = string.Empty;
        IocSystem m_systemElement = null;
        bool m_remotelyShared = false;
        /// <summary>
        /// Every element of the configuration, keyed by its hash key in upper case (for example
        /// "GPIB0" rather than "gpib0"). The tree is not stored separately: each element points to
        /// its parent through ParentHashKey, and children are found by scanning this table.
        /// </summary>
        Dictionary<string, IocElement> m_mergedTable = new Dictionary<string, IocElement>();

        /// <summary>
        /// constructor
        /// </summary>
        public IocModel()
        {
        }

        /// <summary>
        /// name of the configuration, not used at this time
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// descriptino of the configuration, not used at this time.
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// True as soon as at least one stored element has its Dirty flag set; the whole table is
        /// scanned on each read.
        /// </summary>
        public bool DirtyResources
        {
            get
            {
                // Search for the dirty flag being set in any of the elements...
                bool res = false;
                var Dirties = from v in m_mergedTable.Values where v.Dirty select v;
                if (Dirties.Count() > 0)
                {
                    res = true;
                }
                return res;
            }
        }

        /// <summary>
        /// is there new data in this model
        /// </summary>
        public bool NewResources
        {
            get
            {
                var Fresh = from v in m_mergedTable.Values where v.New select v;
                if (Fresh.Count() == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Get a count of Model elements
        /// </summary>
        public int Count
        {
            get
            {
                return m_mergedTable.Count;
            }
        }

        /// <summary>
        /// read/write property for the one IocSystem element
        /// </summary>
        public IocSystem SystemElement
        {
            get { return m_systemElement; }
            // Setting a new system first removes the old system together with its whole sub-tree,
            // because DeleteElement deletes the children as well. Setting null therefore only
            // removes the old system, and the stored system reference is replaced only when
            // AddElement takes in an IocSystem.
            set
            {
                // Delete the existing system
                if (m_systemElement != null)
                {
                    DeleteElement(m_systemElement);
                }
                // Add the new system
                if (value != null)
                {
                    AddElement(value);
                }
            }
        }

        /// <summary>
        /// Determine if this model is shared in a remote session or not.  This will
        /// effect how detail windows behave (do not show them) and how frozen they won't
        /// be invoked anyhow
        /// </summary>
        public bool RemotelyShared
        {
            get { return m_remotelyShared; }
            // The flag is passed on only to interfaces that report themselves as remotely
            // sharable, and each of those raises an update event. Every element in the interface
            // list is an IocInterface, so the as-cast cannot give null here.
            set
            {
                m_remotelyShared = value;
                var Interfaces = GetInterfaces();
                foreach (IocElement element in Interfaces)
                {
                    IocInterface iface = element as IocInterface;
                    if (iface.IsRemotelySharable())
                    {
                        iface.RemotelyShared = value;
                        iface.OnElementUpdateEvent(null);
                    }
                }
            }
        }

        /// <summary>
        /// Does the containter contain an element with a matching hash key.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool ContainsElement(IocElement element)
        {
            if (element == null)
            {
                return false;
            }
            bool result = false;
            if (m_mergedTable.ContainsKey(element.HashKey))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Does the mergedStore contain an elment with a specific primary hash key
        /// </summary>
        public bool ContainsKey(string key)
        {
            // validate the parameters
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }
            // canonicailize this hash_key
            string myKey = key.ToUpperInvariant();
            if (m_mergedTable.ContainsKey(myKey))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does the mergedStore contain an elment with a specific secondary hash key
        /// </summary>
        public bool ContainsAlternateKey(string altKey)
        {
            // validate the parameters
            if (string.IsNullOrEmpty(altKey))
            {
                return false;
            }
            // canonicailize this hash_key
            string newKey = altKey.ToUpperInvariant();
            // Only the argument is upper-cased, so an element matches only if its
            // AlternateTreeViewKey is already stored in upper case.
            var AltKeyElements = from e in m_mergedTable.Values where e.AlternateTreeViewKey == newKey select e;
            IocElement res = AltKeyElements.FirstOrDefault();
            if (res != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does the container contain an element that is "equivalent" to the
        /// element passed in.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool ContainsEquivalent(IocElement element)
        {
            if (element == null)
            {
                return false;
            }
            return ContainsEquivalent(element.HashKey);
        }

        /// <summary>
        /// Does the container contain an element that is "equivalent" to the
        /// element identified by the passed in hash key.
        /// </summary>
        public bool ContainsEquivalent(string hashKey)
        {
            // validate the parameters
            if (string.IsNullOrEmpty(hashKey))
            {
                return false;
            }
            // canonicailize this hash_key
            string myKey = hashKey.ToUpperInvariant();
            return m_mergedTable.ContainsKey(myKey);
        }

        /// <summary>
        /// Find and return an IocElement with a specific hash key, or null.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IocElement FindElement(string key)
        {
            // validate the parameters
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            IocElement res = null;
            // canonicailize this hash_key
            string myKey = key.ToUpperInvariant();
            if (ContainsKey(myKey))
            {
                res = m_mergedTable[myKey];
            }
            return res;
        }

        /// <summary>
        /// Find an alternate element using an alternate key.
        /// </summary>
        public IocElement FindElementAlternate(string key)
        {
            // validate the parameters
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            string newKey = key.ToUpperInvariant();
            var Alternates = from e in m_mergedTable.Values where e.AlternateTreeViewKey == newKey select e;
            return Alternates.FirstOrDefault();
        }

        /// <summary>
        /// Find and return an IocElement that is equivalent to the element passed in.  If the element is not found
        /// then NULL is returned.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public IocElement FindElement(IocElement element)
        {
            if (element == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(element.HashKey))
            {
                return null;
            }
            return FindElement(element.HashKey);
        }

        /// <summary>
        /// Add an element to the container.
        /// </summary>
        /// <param name="element"></param>
        public void AddElement(IocElement element)
        {
            // validate the parameters
            if (element == null)
            {
                return;
            }
            AddElement(element.HashKey, element);
        }

        private void AddElement(string key, IocElement element)
        {
            // validate the parameters
            if (key == null)
            {
                return;
            }
            if (key == String.Empty)
            {
                return;
            }
            if (element == null)
            {
                return;
            }
            // canonicailize this hash_key
            string myKey = key.ToUpperInvariant();
            try
            {
                // If the element already exists delete it
                if (ContainsKey(myKey))
                {
                    // An existing entry with the same key is dropped with DeleteOnlyElement, which
                    // leaves that entry's children in place. Those children are not re-parented.
                    DeleteOnlyElement(myKey);
                }
                m_mergedTable.Add(myKey, element);
                // The model subscribes to every element it stores, so element events can be
                // relayed to the model's own listeners; every removal path must unsubscribe again.
                element.SendIocElementEvent += ReceiveIocElementEvent;
                // Special case: If the event is adding a system element set it here
                if (element is IocSystem)
                {
                    m_systemElement = element as IocSystem;
                }
                // Logic to try and compose the hierarchical model, as events come in...
                AssociateParentToElement(element);
            }
            catch (System.Exception E)
            {
                // The added element stays in the table even when parent matching throws; the
                // exception is wrapped with the key as given, before upper-casing.
                throw new System.ApplicationException(string.Format("Error adding element with key: {0}", key), E);
            }
            // Notify
            OnIocElementEvent(this, new IocElementEventArgs(IocElementEventType.AddElement, element));
        }

        /// <summary>
        /// Returns a new model holding everything that was removed, with the RemotelyShared setting
        /// copied across. A null argument gives an empty model.
        /// </summary>
        public IocModel DeleteElement(IocElement element)
        {
            if (element == null)
            {
                return new IocModel { RemotelyShared = RemotelyShared };
            }
            return DeleteElement(element.HashKey);
        }

        /// <summary>
        /// Removes a single entry and unsubscribes from it, but does not touch its children and
        /// raises no event.
        /// </summary>
        private IocElement DeleteOnlyElement(string key)
        {
            // validate the parameters
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            // canonicailize this hash_key
            string myKey = key.ToUpperInvariant();
            IocElement res = null;
            if (ContainsKey(myKey))
            {
                res = m_mergedTable[myKey];
                // protect against being passed in a null reference.
                if (res == null)
                {
                    return null;
                }
                // Remove the event from the element itself
                res.SendIocElementEvent -= ReceiveIocElementEvent;
                m_mergedTable.Remove(myKey);
            }
            return res;
        }

        private IocModel DeleteElement(string key)
        {
            IocModel res = new IocModel() { RemotelyShared = RemotelyShared };
            // validate the parameters
            if (string.IsNullOrEmpty(key))
            {
                return res;
            }
            // canonicailize this hash_key
            string myKey = key.ToUpperInvariant();
            DeleteElementAndChildren(myKey, res);
            return res;
        }

        /// <summary>
        /// Delete the element and all of its children, collecting the deleted elements in the model.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="model"></param>
        private void DeleteElementAndChildren(string key, IocModel model)
        {
            // find element with the specified key
            if (!m_mergedTable.ContainsKey(key))
            {
                return;
            }
            IocElement delElem = m_mergedTable[key];
            if (delElem == null)
            {
                return;
            }
            try
            {
                // Get the children first so we can delete them
                IocElement[] children = GetChildren(key);
                // Delete each of the children first!!
                foreach (IocElement child in children)
                {
                    DeleteElementAndChildren(child.HashKey, model);
                }
                // Checked again because a recursive call can already have removed this key, for
                // example when an element is listed as a descendant of itself.
                if (!m_mergedTable.ContainsKey(key))
                {
                    return;
                }
                IocElement res = m_mergedTable[key];
                // Remove the element from the store
                m_mergedTable.Remove(key);
                // Notify others of the delete upon successfull delete of the element.
                OnIocElementEvent(this, new IocElementEventArgs(IocElementEventType.DeleteElement, delElem));
                // Remove the event from the element itself
                res.SendIocElementEvent -= ReceiveIocElementEvent;
                // Adding to the collecting model subscribes that model to the element, so the
                // element stays attached to it after it has left this model.
                model.AddElement(res);
            }
            catch (Exception eX)
            {
                String errMsg = eX.Message;
            }
        }

        /// <summary>
        /// Delete the children of this element
        /// </summary>
        /// <param name="key"></param>
        public void DeleteChildren(string key)
        {
            // Get the children first
            IocElement[] children = GetChildren(key);
            // The removed elements are collected into this model and then thrown away; the caller
            // receives nothing.
            IocModel model = new IocModel();
            // Delete each of the children first!!
            foreach (IocElement child in children)
            {
                DeleteElementAndChildren(child.HashKey, model);
            }
        }

        /// <summary>
        /// Returns an array of child objects.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IocElement[] GetChildren(string key)
        {
            var Kids = GetChildrenEnumerable(key);
            IocElement[] res = Kids.ToArray();
            return res;
        }

        public void ReplaceElement(IocElement newElement)
        {
            ReplaceElement(newElement, true);
        }

        /// <summary>
        /// Replaces only an element that is already stored under the same hash key; an unknown key
        /// does nothing. The lookup uses the key without upper-casing it, and the old element's
        /// tree links are not checked.
        /// </summary>
        public void ReplaceElement(IocElement newElement, bool notify)
        {
            if (newElement == null)
            {
                return;
            }
            IocElement oldElement = null;
            if (m_mergedTable.ContainsKey(newElement.HashKey))
            {
                oldElement = m_mergedTable[newElement.HashKey];
            }
            if (oldElement == null)
            {
                return;
            }
            // Remove the old element and add the new one
            oldElement.SendIocElementEvent -= ReceiveIocElementEvent;
            m_mergedTable[newElement.HashKey] = newElement;
            newElement.SendIocElementEvent += ReceiveIocElementEvent;
            if (notify)
            {
                OnIocElementEvent(new IocElementEventArgs(IocElementEventType.ReplaceElement, newElement, oldElement));
            }
        }

        public void ProcessAllElements(ElementProcess function)
        {
            foreach (IocElement element in m_mergedTable.Values)
            {
                function(element);
            }
        }

        public void ProcessChildElements(string parentKey, ChildElementProcess function)
        {
            // The parent key is compared exactly as given, without upper-casing.
            var Kids = from k in m_mergedTable.Values where k.ParentHashKey == parentKey select k;
            foreach (IocElement K in Kids)
            {
                function(K);
            }
        }

        /// <summary>
        /// Get the Set of Interfaces in this IocModel
        /// </summary>
        /// <returns>Array of Interfaces or empty</returns>
        public IocElement[] GetInterfaces()
        {
            var matchingInterfaces = GetInterfacesEnumerable();
            IocElement[] results = matchingInterfaces.ToArray();
            return results;
        }

        private IEnumerable<IocElement> GetInterfacesEnumerable()
        {
            var matchingInterfaces = from i in m_mergedTable.Values where i is IocInterface select i;
            return matchingInterfaces;
        }

        /// <summary>
        /// Get the set of Devices
        /// </summary>
        /// <returns></returns>
        public IocElement[] GetDevices()
        {
            var matchingDevices = GetDevicesEnumerable();
            IocElement[] res = matchingDevices.ToArray();
            return res;
        }

        private IEnumerable<IocElement> GetDevicesEnumerable()
        {
            var matchingDevices = from i in m_mergedTable.Values where i is IocDevice select i;
            return matchingDevices;
        }

        /// <summary>
        /// Get the Set of VISA aliases in this IocModel
        /// </summary>
        /// <returns>Array of VISA aliases or empty</returns>
        public IocElement[] GetVisaAliases()
        {
            var asList = GetVisaAliasesEnumerable();
            IocElement[] res = asList.ToArray();
            return res;
        }

        private IEnumerable<IocElement> GetVisaAliasesEnumerable()
        {
            var matchingAliases = from i in m_mergedTable.Values where i is IocVisaAlias select i;
            return matchingAliases;
        }

        public IocModel GetSubmodel(IocElement element)
        {
            IocModel res = new IocModel() { RemotelyShared = RemotelyShared };
            if (element == null)
            {
                return res;
            }
            GetSubModel(element, res);
            return res;
        }

        public IocModel DeleteNewElements()
        {
            IocModel res = new IocModel() { RemotelyShared = RemotelyShared };
            // The new elements are copied into an array first, because deleting them inside the
            // loop changes the table. When a new element has already been removed as a descendant
            // of an earlier one, DeleteElement finds nothing, and AddElement then simply replaces
            // the entry in the result model.
            var newElements = from v in m_mergedTable.Values where v.New select v;
            IocElement[] allNew = newElements.ToArray();
            foreach (IocElement n in allNew)
            {
                DeleteElement(n);
                res.AddElement(n);
            }
            return res;
        }

        public void UpdateVisaIdOfSubTree(IocElement element, string newVisaId, string newParentHashKey)
        {
            // validate input parameters
            if (element == null || string.IsNullOrEmpty(newVisaId))
            {
                return;
            }
            // calculate key values for the specified device
            if (element.HashKey == null)
            {
                return;
            }
            // make sure that the specified device is whinin this iocmodel
            if (!m_mergedTable.ContainsKey(element.HashKey))
            {
                return;
            }
            string orgHashKey = element.HashKey;
            // check whether the device element is having a property VisaInterfaceId
            PropertyInfo visaIdProp = element.GetType().GetProperty("VisaInterfaceId");
            IocElement currentElem;
            // get the element belonging to m_mergedTable
            IocElement attachedElem;
            PropertyInfo parentAddress;
            String newVisaParentAddress;
            try
            {
                // find the current element belonging to this model
                currentElem = FindElement(element);
                if (currentElem == null)
                {
                    return;
                }
                // Remove the event from the element itself
                currentElem.SendIocElementEvent -= ReceiveIocElementEvent;
                // The entry is removed before the fields that feed HashKey are changed, and then
                // re-added under the key that results, so the table never holds an entry under a
                // stale key.
                m_mergedTable.Remove(orgHashKey);
                // Logic to determine if this is an alias (child update is the parents address)
                // or some other type of device.  The alias case is uncommon (in the generic sense)
                // but quite possible....
                if (currentElem is IocVisaAlias)
                {
                    attachedElem = FindElement(newParentHashKey);
                    if (attachedElem != null)
                    {
                        // VisaAddress is a device property
                        parentAddress = attachedElem.GetType().GetProperty("VisaAddress");
                        if (parentAddress != null)
                        {
                            newVisaParentAddress = parentAddress.GetValue(attachedElem, null).ToString();
                            // Now set the new address and visa_id in the trio of the alias
                            IocVisaAlias alias = (IocVisaAlias)element;
                            alias.VisaAddress = newVisaParentAddress;
                        }
                    }
                }
                else
                {
                    currentElem.ParentHashKey = newParentHashKey;
                }
                if (visaIdProp != null)
                {
                    visaIdProp.SetValue(currentElem, newVisaId, null);
                }
                m_mergedTable.Add(currentElem.HashKey, currentElem);
                currentElem.SendIocElementEvent += ReceiveIocElementEvent;
                // Loop for each children to update their visaId
                IocElement[] children = GetChildren(orgHashKey);
                foreach (IocElement child in children)
                {
                    UpdateVisaIdOfSubTree(child, newVisaId, currentElem.HashKey);
                }
            }
            catch (System.Exception eX)
            {
                String errorMessage = eX.Message;
                // Any failure is logged and swallowed. The element may already have been removed
                // from the table by then, and it is not put back.
                IoLog.Error(string.Format("Internal exception eaten:\n{0}", errorMessage), "IocModel.UpdateVisaIdFoSubTree");
            }
        }

        public void UpdateSubTreeAfterDeviceKeyChanges(IocElement device, string oldVisaAddress, string newVisaAddress)
        {
            // validate input parameters
            if (device == null || string.IsNullOrEmpty(oldVisaAddress) || string.IsNullOrEmpty(newVisaAddress))
            {
                return;
            }
            // calculate key values for the specified device
            if (device.HashKey == null)
            {
                return;
            }
            // Update the Device
            IocDevice foundDevice = FindElement(oldVisaAddress) as IocDevice;
            if (foundDevice != null)
            {
                m_mergedTable.Remove(foundDevice.HashKey);
                foundDevice.VisaAddress = newVisaAddress;
                if (foundDevice.FriendlyName == oldVisaAddress)
                {
                    foundDevice.FriendlyName = newVisaAddress;
                }
                m_mergedTable.Add(foundDevice.HashKey, foundDevice);
            }
            // Elements that are neither devices nor aliases are left unchanged, and the alias and
            // device entries are re-keyed without unsubscribing from and re-subscribing to their
            // events.
            IocElement[] children = GetChildren(oldVisaAddress);
            // And then for every child, update it
            foreach (IocElement child in children)
            {
                if (child is IocDevice)
                {
                    string childAddress = (child as IocDevice).VisaAddress;
                    UpdateSubTreeAfterDeviceKeyChanges(child, childAddress, childAddress);
                }
                else if (child is IocVisaAlias)
                {
                    IocVisaAlias myAlias = child as IocVisaAlias;
                    m_mergedTable.Remove(myAlias.HashKey);
                    myAlias.VisaAddress = newVisaAddress;
                    m_mergedTable.Add(myAlias.HashKey, myAlias);
                }
            }
        }

        /// <summary>
        /// Updates the visa alias of the IocVisaAlias that identified by the VisaAlias Key
        /// </summary>
        public void UpdateVisaAlias(string visaAliasKey, string visaAliasName)
        {
            // validate input parameters
            if (string.IsNullOrEmpty(visaAliasKey))
            {
                return;
            }
            if (string.IsNullOrEmpty(visaAliasName))
            {
                return;
            }
            // The raw key is checked here, but FindElement upper-cases it, so a key given in lower
            // case passes this check only if the table happens to store it that way.
            if (!m_mergedTable.ContainsKey(visaAliasKey))
            {
                return;
            }
            IocVisaAlias myAlias = FindElement(visaAliasKey) as IocVisaAlias;
            if (myAlias == null)
            {
                return;
            }
            // first remove this from the key
            m_mergedTable.Remove(visaAliasKey);
            myAlias.SendIocElementEvent -= ReceiveIocElementEvent;
            myAlias.VisaAlias = visaAliasName;
            m_mergedTable.Add(myAlias.HashKey, myAlias);
            myAlias.SendIocElementEvent += ReceiveIocElementEvent;
        }

        /// <summary>
        /// Get the root elements of the tree that are candidates for displaying to the customer như Lan client, Lan Server
        /// </summary>
        public IocElement[] GetRootElements()
        {
            // look for the element with parentkey not exists in the model, then it'll be the root element
            var rootElems = from v in m_mergedTable.Values where !m_mergedTable.ContainsKey(v.ParentHashKey) select v;
            IocElement[] res = rootElems.ToArray();
            return res;
        }

        /// <summary>
        /// Get an array of IocInterface that match the itype argument.
        /// </summary>
        public IocElement[] GetInterfaces(string interfaceType)
        {
            var matchedInterfaces = GetInterfacesEnumerable(interfaceType);
            IocElement[] res = matchedInterfaces.ToArray();
            return res;
        }

        private IEnumerable<IocElement> GetInterfacesEnumerable(string interfaceType)
        {
            // A null type gives a null sequence, and GetInterfaces(null) then throws
            // ArgumentNullException from ToArray. An empty type returns all interfaces.
            if (interfaceType == null)
            {
                return null;
            }
            if (interfaceType == String.Empty)
            {
                return GetInterfaces();
            }
            var matchedInterfaces = from i in m_mergedTable.Values where i is IocInterface && ((IocInterface)i).InterfaceType == interfaceType select i;
            return (matchedInterfaces);
        }

        /// <summary>
        /// This function facilitates the matching of child nodes when they are introduced to the model
        /// </summary>
        bool AssociateParentToElement(IocElement element)
        {
            if (element == null)
            {
                return false;
            }
            if (element.ParentHashKey == null)
            {
                // Normalised to "", so that the root lookup in GetRootElements can call
                // ContainsKey, which throws on a null key.
                element.ParentHashKey = string.Empty;
            }
            bool isAssociated = false;
            // The first element that IsMyParent accepts becomes the parent. When no element is
            // accepted, any existing ParentHashKey is kept.
            var parents = from v in m_mergedTable.Values where element.IsMyParent(v) select v;
            IocElement elem = parents.FirstOrDefault();
            if (elem != null)
            {
                element.ParentHashKey = elem.HashKey;
                isAssociated = true;
            }
            // if its a System-element, just register the parent as an empty-string and return "TRUE"
            if (!isAssociated && element is IocSystem)
            {
                element.ParentHashKey = string.Empty;
                return true;
            }
            return isAssociated;
        }

        /// <summary>
        /// Copy the element and all of its children into the model.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="model"></param>
        private void GetSubModel(IocElement element, IocModel model)
        {
            if (ContainsElement(element))
            {
                // The element stored in this model is copied, not the one passed in, and adding it
                // subscribes the target model to it. The elements themselves are shared between
                // the two models, not duplicated.
                IocElement storedElement = m_mergedTable[element.HashKey];
                model.AddElement(storedElement);
                var kids = GetChildrenEnumerable(element);
                foreach (IocElement kid in kids)
                {
                    GetSubModel(kid, model);
                }
            }
        }

        /// <summary>
        /// Collect an IEnumerable of children of the given element parameter.
        /// </summary>
        IEnumerable<IocElement> GetChildrenEnumerable(IocElement element)
        {
            var KidsOf = from v in m_mergedTable.Values where v.ParentHashKey == element.HashKey select v;
            return KidsOf;
        }

        /// <summary>
        /// Get an IEnumerable<IocElement> container containing all the children of the
        /// element identified by the name passed in.
        /// </summary>
        IEnumerable<IocElement> GetChildrenEnumerable(string key)
        {
            // The key is upper-cased for every comparison, and a null key throws.
            var Kids = from v in m_mergedTable.Values where v.ParentHashKey == key.ToUpperInvariant() select v;
            return (Kids);
        }

        /// <summary>
        /// Use the IocModelUtility class to help replace the portiion of the VISA Address
        /// or Alias that should change to reflect the new logical name passed in.
        /// </summary>
        string ReplaceVisaInterfaceIdInAddress(string address, string name)
        {
            // input validation may eventually move to a central module....
            if (address == null)
            {
                return null;
            }
            if (address == string.Empty)
            {
                return (string.Empty);
            }
            if (name == null || name == string.Empty)
            {
                return (address);
            }
            string originalAddressVisaId = IocModelUtility.ExtractVisaInterfaceIdFromAddress(address);
            // now replace that found string with the new string
            string superRes = address.Replace(originalAddressVisaId, name);
            // and return the results of the string replace
            return (superRes);
        }

        #region "IocElement Event Support"

        public event IocElementEventHandler SendIocElementEvent;

        /// <summary>
        /// Send a IocElementEvent
        /// </summary>
        private void OnIocElementEvent(IocElementEventArgs e)
        {
            if (SendIocElementEvent != null)
            {
                SendIocElementEvent(this, e);
            }
        }

        /// <summary>
        /// Send a IocElementEvent
        /// </summary>
        private void OnIocElementEvent(object sender, IocElementEventArgs e)
        {
            if (SendIocElementEvent != null)
            {
                SendIocElementEvent(sender, e);
            }
        }

        /// <summary>
        /// Receive an IocElement event, once per element in the collection. This function allows the collection to be
        /// hierarchical.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ReceiveIocElementEvent(object sender, IocElementEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }
            if (e.Element == null)
            {
                return;
            }
            // Only events that carry a previous state are relayed to listeners; any other element
            // event is dropped.
            if (e.PreviousStateOfElement == null)
            {
                return;
            }
            // The model itself is passed on as the sender, so listeners see the model rather than
            // the element that raised the event.
            OnIocElementEvent(this, e);
        }

        #endregion
    }
}
