namespace Agilent.TMFramework.Connectivity
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	/// <summary>
	/// This static class provides utility functions for working with an IocModel.
	/// </summary>
	public static class IocModelUtility
	{
		#region Methods

		/// <summary>
		/// Extracts the VisaInterfaceId from an address string
		/// </summary>
		/// <param name="address">A SICL address string, Visa address string, or similar address string.</param>
		/// <returns>A SICL or Visa interface id string.</returns>
		public static string ExtractVisaInterfaceIdFromAddress(string address)
		{
			// Value Result
			// null  null
			// ""    ""
			if (address == null)
			{
				return null;
			}

			if (address == string.Empty)
			{
				return string.Empty;
			}

			string retText = string.Empty;

			// Keep the part before "::", because
			// of ASRL45::INSTR, etc.
			int i = address.IndexOf("::");
			if (i >= 0)
			{
				retText = address.Substring(0, i);
			}
			else
			{
				// Keep what we've got, if no "::" to work with.
				retText = address;
			}

			return retText;
		}

		/// <summary>
		/// Updates the parameters of an interface, and all its dependent interfaces and their children,
		/// in a recursive fashion.
		/// </summary>
		/// <param name="model">The IocModel the interface is part of.</param>
		/// <param name="interfacex">The subject IocInterface (which is modified).</param>
		/// <param name="VisaInterfaceId">The new VisaInterfaceId.</param>
		/// <remarks>When any interface has its VisaInterfaceId modified, this function must be called.</remarks>
		public static void UpdateVisaInterfaceIdAndChildren(IocModel model, IocInterface interfacex, string VisaInterfaceId)
		{
			if (model == null)
			{
				return;
			}
			if (interfacex == null)
			{
				return;
			}

			// Make the changes to the parameters that need to happen.
			model.UpdateVisaIdOfSubTree(interfacex, VisaInterfaceId, interfacex.ParentHashKey);
		}

		/// <summary>
		/// Returns all interfaces that are dependent on the subject interface.
		/// </summary>
		/// <param name="model">The IocModel the interface is part of.</param>
		/// <param name="interfacex">The subject IocInterface.</param>
		/// <returns>An array of IocInterface objects, or null if error.</returns>
		/// <remarks>An empty array is returned when there are no dependent interfaces.</remarks>
		public static IocInterface[] GetDependentInterfaces(IocModel model, IocInterface interfacex)
		{
			if (interfacex == null)
			{
				return null;
			}

			if (model == null)
			{
				return null;
			}

			// Check every interface of the model for a dependency on interfacex.
			IocElement[] elements = model.GetInterfaces();

			// Each element is cast with as; a non-interface element would give null and throw
			// inside the Where, so GetInterfaces is relied on to return only interfaces.
			IEnumerable<IocInterface> retlist = elements
				.Select(i => new { e = i, i = i as IocInterface })
				.Where(a => ((a.i.IsEquivalent(interfacex) == false) && a.i.IsDependentOn(interfacex)))
				.Select(a => a.i);

			return retlist.ToArray();
		}

		/// <summary>
		/// Replaces one interface object with another one in the dependent interface parameters
		/// on the dependent interfaces. Any instances of the old interface are replaced with the new
		/// interface. If any dependent interfaces contain the old interface object,
		/// they will have the new interface object put in their place (in their Dependency arrays).
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <param name="newInterface">An IocInterface to match the parameters of the old IocInterface.</param>
		/// <param name="oldInterface">The old IocInterface object to find and replace.</param>
		/// <remarks>Elements associated with the subject interface are updated (e.g., the dependent interfaces).
		/// This function WILL raise the ElementUpdateEvent for the dependent interfaces (those that were modified).</remarks>
		public static void UpdateDependentInterfaces(IocModel model, IocInterface newInterface, IocInterface oldInterface)
		{
			if (newInterface == null || oldInterface == null)
			{
				return;
			}

			if (model == null)
			{
				return;
			}

			IocInterface[] dependentInterfaces = GetDependentInterfaces(model, oldInterface);

			if (dependentInterfaces != null)
			{
				foreach (IocInterface i in dependentInterfaces)
				{
					// Copy before changing so the update event can carry the old state.
					IocElement old = i.MakeCopy();

					// Put the new interface in place of the old one in the dependencies.
					i.UpdateDependencies(newInterface);

					// Raise the ElementUpdatedEvent for the modified interface.
					i.OnElementUpdateEvent(old);
				}
			}
		}

		/// <summary>
		/// Retrieves the Primary Addresses already assigned to GPIB instruments owned by the same interface.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <param name="ParentHashKey">This string identifies the GPIB Interface.</param>
		/// <returns>A hash table.</returns>
		/// <remarks>Removes "-1" entries.</remarks>
		public static Hashtable GetGpibPrimaryAddressesAlreadyAssigned(IocModel model, string ParentHashKey)
		{
			Hashtable retList = new Hashtable();

			if (ParentHashKey == null || ParentHashKey == string.Empty)
			{
				return retList;
			}

			if (model == null)
			{
				return retList;
			}

			IocInterface theInterface = model.FindElement(ParentHashKey) as IocInterface;

			if (theInterface == null)
			{
				return retList;
			}

			foreach (IocElement e in model.GetDevices())
			{
				IocDevice d = (IocDevice)e;

				if (d is IocInstrumentGpib)
				{
					IocInstrumentGpib gpibInstr = (IocInstrumentGpib)d;
					string interfaceId = ExtractVisaInterfaceIdFromAddress(gpibInstr.VisaAddress);

					// Add Primary Addresses, except already declared ones, and
					// check that they are on the same interface.
					string sKey = gpibInstr.PrimaryAddress.ToString();

					// Instruments are matched to the interface by the part of their VISA address
					// before "::", for example "GPIB0::7::INSTR" gives "GPIB0".
					if (interfaceId == theInterface.VisaInterfaceId &&
						sKey != "-1" &&
						!retList.ContainsKey(sKey))
					{
						// Keys are the string form of the address and values the int, so callers
						// can look up by text and still read the number.
						retList.Add(sKey, gpibInstr.PrimaryAddress);
					}
				}
			}

			return retList;
		}

		/// <summary>
		/// Retrieves the Secondary Addresses already assigned to GPIB instruments with the associated primary address.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <param name="parentHashKey">This string identifies the GPIB Interface.</param>
		/// <param name="primaryAddress">A primary bus address (in decimal.)</param>
		/// <returns>A hash table.</returns>
		/// <remarks>Removes "-1" entries, which refer to devices that don't have secondary address conflicts.</remarks>
		public static Hashtable GetGpibSecondaryAddressesAlreadyAssignedForPrimary(IocModel model, string parentHashKey, int primaryAddress)
		{
			Hashtable retList = new Hashtable();

			if (parentHashKey == null || parentHashKey == string.Empty)
			{
				return retList;
			}

			if (model == null)
			{
				return retList;
			}

			IocInterface theInterface = model.FindElement(parentHashKey) as IocInterface;

			if (theInterface == null)
			{
				return retList;
			}

			foreach (IocElement e in model.GetDevices())
			{
				IocDevice d = (IocDevice)e;

				if (d is IocInstrumentGpib)
				{
					IocInstrumentGpib gpibInstr = (IocInstrumentGpib)d;
					string interfaceId = ExtractVisaInterfaceIdFromAddress(gpibInstr.VisaAddress);
					int instrPrimaryAddress = gpibInstr.PrimaryAddress;

					// Add Secondary Addresses, except already declared ones, and
					// check that they are on the same interface, and same primary address.
					string sKey = gpibInstr.SecondaryAddress.ToString();

					// A secondary address clashes only with instruments on the same interface and
					// with the same primary address.
					if (interfaceId == theInterface.VisaInterfaceId &&
						instrPrimaryAddress == primaryAddress &&
						sKey != "-1" &&
						!retList.ContainsKey(sKey))
					{
						retList.Add(sKey, gpibInstr.SecondaryAddress);
					}
				}
			}

			return retList;
		}

		/// <summary>
		/// Retrieves a hashtable of the VISA alias names already assigned in the configuration model.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <returns>A hashtable of the VISA alias names already assigned.</returns>
		public static Hashtable GetVisaAliasesAlreadyAssigned(IocModel model)
		{
			Hashtable alreadyAssigned = new Hashtable();

			if (model == null)
			{
				return alreadyAssigned;
			}

			foreach (IocElement e in model.GetVisaAliases())
			{
				IocVisaAlias alias = (IocVisaAlias)e;

				// Alias hash keys are collected as the taken names; empty keys are skipped.
				if (!string.IsNullOrEmpty(alias.HashKey) && !alreadyAssigned.ContainsKey(alias.HashKey))
				{
					alreadyAssigned.Add(alias.HashKey, alias.HashKey);
				}
			}

			return alreadyAssigned;
		}

		/// <summary>
		/// Retrieves a hashtable of the Visa Interface Ids already assigned in the Configuration Data Store.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <returns>A hashtable of the visa interface ids already assigned.</returns>
		/// <remarks>
		/// Both Visa interface ids and HashKeys are the same for Interface elements.
		/// </remarks>
		public static Hashtable GetVisaInterfaceIdsAlreadyAssigned(IocModel model)
		{
			Hashtable alreadyAssigned = new Hashtable();

			if (model == null)
			{
				return alreadyAssigned;
			}

			foreach (IocElement e in model.GetInterfaces())
			{
				IocInterface interfaceObj = (IocInterface)e;

				if (!string.IsNullOrEmpty(interfaceObj.VisaInterfaceId) &&
					!alreadyAssigned.ContainsKey(interfaceObj.VisaInterfaceId))
				{
					alreadyAssigned.Add(interfaceObj.VisaInterfaceId, interfaceObj.VisaInterfaceId);
				}
			}

			return alreadyAssigned;
		}

		/// <summary>
		/// Retrieves a hashtable of the VISA interfaceIds already assigned for a specified
		/// interface type.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <param name="visaInterfaceType">This VisaInterfaceType selects the interfaceIds
		/// used in the hashtable.</param>
		/// <returns>A hashtable of the visa interface ids already assigned of the
		/// specified interface type.</returns>
		public static Hashtable GetVisaInterfaceIdsAlreadyAssignedOfType(IocModel model, VisaInterfaceType visaInterfaceType)
		{
			string name = visaInterfaceType.ToString(); // For debugging.
			Hashtable alreadyAssigned = new Hashtable();

			if (model == null)
			{
				return alreadyAssigned;
			}

			foreach (IocElement e in model.GetInterfaces())
			{
				IocInterface interfaceObj = (IocInterface)e;

				// Ids of type None are never collected, even when None is the type asked for.
				if (interfaceObj.VisaInterfaceType != VisaInterfaceType.None &&
					interfaceObj.VisaInterfaceType == visaInterfaceType &&
					!alreadyAssigned.ContainsKey(interfaceObj.VisaInterfaceId))
				{
					alreadyAssigned.Add(interfaceObj.VisaInterfaceId, interfaceObj.VisaInterfaceId);
				}
			}

			return alreadyAssigned;
		}

		/// <summary>
		/// Makes a VisaAlias unique for use by an IocModel
		/// </summary>
		/// <param name="model">The model where the VisaAliasElement will reside</param>
		/// <param name="visaAlias">The VisaAlias string, which will be made unique.</param>
		/// <returns>The VisaAlias string which is unique</returns>
		/// <remarks>Returns an empty string in cases of input errors.</remarks>
		public static string MakeVisaAliasUniqueForUseByModel(IocModel model, string visaAlias)
		{
			if (visaAlias == null || visaAlias == string.Empty)
			{
				return string.Empty;
			}
			if (model == null)
			{
				return string.Empty;
			}

			// Make the visaAlias unique
			Hashtable aliasesTable = IocModelUtility.GetVisaAliasesAlreadyAssigned(model);

			// Make this visa alias unique
			return IocModelUtility.GenerateUniqueName(visaAlias, aliasesTable);
		}

		/// <summary>
		/// Makes a visaInterfaceId unique for use by an IocModel
		/// </summary>
		/// <param name="model">The model where the VisaInterfaceId will reside</param>
		/// <param name="visaInterfaceId">The InterfaceId string, which will be made unique.</param>
		/// <returns>The VisaInterfaceId string which is unique</returns>
		/// <remarks>Returns an empty string in cases of input errors.</remarks>
		public static string MakeVisaInterfaceIdUniqueForUseByModel(IocModel model, string visaInterfaceId)
		{
			if (visaInterfaceId == null || visaInterfaceId == string.Empty)
			{
				return string.Empty;
			}
			if (model == null)
			{
				return string.Empty;
			}

			// Make the interfaceId unique.
			VisaInfo visaInfo = new VisaInfo(visaInterfaceId);
			int BoardNumber = visaInfo.BoardNumber;
			// Only ids of the same interface type are checked for clashes.
			Hashtable interfacesTable = IocModelUtility.GetVisaInterfaceIdsAlreadyAssignedOfType(model, visaInfo.InterfaceType);
			string interfaceTypeString = visaInfo.InterfaceTypeString;
			if (BoardNumber >= 0)
			{
				// Keep the board number, moving to the next free one when it is already used.
				while (AliasNameExists(interfacesTable, string.Format("{0}{1}", interfaceTypeString, BoardNumber.ToString())))
				{
					BoardNumber++;
				}
				return string.Format("{0}{1}", interfaceTypeString, BoardNumber.ToString());
			}
			return IocModelUtility.GenerateUniqueName(interfaceTypeString, interfacesTable);
		}

		/// <summary>
		/// Sets all instruments not using ignored interfaces.
		/// Marks those using ignored interfaces.
		/// </summary>
		/// <param name="model">The model to check</param>
		public static void MarkDevicesOnIgnoredInterfaces(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			IocElement[] elements = model.GetDevices();

			foreach (object e in elements)
			{
				IocDevice d = e as IocDevice;

				if (d != null)
				{
					IocElement parentElement = model.FindElement(d.ParentHashKey);

					if (parentElement != null)
					{
						// A device whose parent cannot be found keeps its previous
						// ParentIsDisabled value.
						d.ParentIsDisabled = parentElement.Disabled;
					}
				}
			}
		}

		/// <summary>
		/// Sets all devices and interfaces to failed unless
		/// they are ignored or their parent is ignored.
		/// </summary>
		/// <param name="model">The model to check</param>
		public static void MarkUnignoredElementsAsFailed(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			// This only applies to IocDevices and IocInterfaces
			model.ProcessAllElements(delegate(IocElement e)
			{
				// The system element is never marked; disabled elements and devices under a
				// disabled parent are also left as they are.
				if (e is IocSystem)
				{
					return;
				}
				if (e.Disabled)
				{
					return;
				}

				IocDevice d = e as IocDevice;

				if (d != null && d.ParentIsDisabled)
				{
					return;
				}

				// Mark everything as failed.
				e.Verified = false;
				e.Failed = true;
				e.VisaVerified = false;
				e.Warning = false;

				if (d != null)
				{
					d.AlternateIdnVerified = false;
					d.MacVerified = false;
				}
			});
		}

		/// <summary>
		/// Marks all elements of the model as IoLibs discovered.
		/// </summary>
		/// <param name="model">The IocModel.</param>
		public static void MarkModelAsIoLibDiscovered(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			// Mark every element in the model as IoLibs discovered
			model.ProcessAllElements(delegate(IocElement e)
			{
				e.IoLibVerified = true;
			});
		}

		/// <summary>
		/// Marks all elements of the model as IVI-COM discovered.
		/// </summary>
		/// <param name="model">The IocModel.</param>
		public static void MarkModelAsIviDiscovered(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			// Mark every element in the model as IVI discovered
			model.ProcessAllElements(delegate(IocElement e)
			{
				e.IviVerified = true;
			});
		}

		/// <summary>
		/// Marks all elements of the model as VISA Discovered Successfully. 
		/// </summary>
		/// <param name="model">An IocModel</param>
		public static void MarkModelAsVisaDiscovered(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			// Mark every element in the model as VISA discovered
			model.ProcessAllElements(delegate(IocElement e)
			{
				e.VisaVerified = true;
			});
		}

		/// <summary>
		/// Marks all elements of the model as PXI Discovered
		/// </summary>  
		/// <param name="model">An IocModel</param>
		public static void MarkModelAsPxiDiscovered(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			// Mark every element in the model as PXI discovered
			model.ProcessAllElements(delegate(IocElement e)
			{
				e.PxiVerified = true;
			});
		}

		/// <summary>
		/// Notifies Visa Discovery that the discovery of every interface and device
		/// of the model was cancelled.
		/// </summary>
		/// <param name="model">An IocModel</param>
		public static void MarkModelAsVisaCanceled(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			// Mark every interface and device in the model as VISA discovery cancelled
			foreach (IocElement e in model.GetInterfaces())
			{
				IocInterface i = (IocInterface)e;

				VisaDiscovery.InterfaceDiscoveryCancelled(i);
			}

			foreach (IocElement e in model.GetDevices())
			{
				IocDevice d = (IocDevice)e;

				VisaDiscovery.InstrumentDiscoveryCancelled(d);
			}
		}

		/// <summary>
		/// Merges the newModel into the oldModel - merges interfaces and devices. Clears the 'new' state
		/// of any elements kept from the old model, and sets them 'new' if they did not already exist.
		/// </summary>
		/// <param name="oldModel">The existing IocModel that is the target of the merger (and gets changed).</param>
		/// <param name="newModel">The other IocModel which gets merged into the old OcModel, in case of conflicts
		/// between properties (or transferred entirely if it does not already exist).</param>
		public static void MergeModel(IocModel oldModel, IocModel newModel)
		{
			if (newModel == null || oldModel == null)
			{
				return;
			}

			IocElement[] rootElements = newModel.GetRootElements();

			foreach (IocElement e in rootElements)
			{
				// markNew=true, clearNew=true: unmatched elements become new, matched ones are
				// cleared.
				MergeAnElementAndItsChildren(oldModel, newModel, e, true, true);
			}
		}

		/// <summary>
		/// Merges the newModel into the oldModel - merges interfaces and devices. Specifically for initial
		/// discovery, clears the 'new' state of any elements, and does not apply the 'new' state.
		/// </summary>
		/// <param name="oldModel">The existing IocModel that is the target of the merger (and gets changed).</param>
		/// <param name="newModel">The other IocModel which gets merged into the old OcModel, in case of conflicts
		/// between properties (or transferred entirely if it does not already exist).</param>
		/// <remarks>Use this only for initial discovery.</remarks>
		public static void MergeModelForInitialDiscovery(IocModel oldModel, IocModel newModel)
		{
			if (newModel == null || oldModel == null)
			{
				return;
			}

			// Change the name of the existing model to the new discovered Name
			if (oldModel.Name == string.Empty)
			{
				oldModel.Name = newModel.Name;
			}

			// Change the description of the existing model to the new discovered description
			if (oldModel.Description == string.Empty)
			{
				oldModel.Description = newModel.Description;
			}

			IocElement[] rootElements = newModel.GetRootElements();

			foreach (IocElement e in rootElements)
			{
				// markNew=false, clearNew=true: nothing is flagged new on first discovery.
				MergeAnElementAndItsChildren(oldModel, newModel, e, false, true);
			}
		}

		/// <summary>
		/// Merges the newModel element, and its children, into the oldModel.
		/// </summary>
		/// <param name="oldModel">The target IocModel.</param>
		/// <param name="newModel">The IocModel containing the element to merger.</param>
		/// <param name="element">The IocElement to merge in IncModel.</param>
		/// <param name="markNew">True to mark the new element as a new element.</param>
		/// <param name="clearNew">True to clear the new element if it already existed.</param>
		private static void MergeAnElementAndItsChildren(IocModel oldModel, IocModel newModel, IocElement element, bool markNew, bool clearNew)
		{
			// Anything that is not an interface is merged as a device, including aliases or other
			// element kinds in the tree.
			if (element is IocInterface)
			{
				MergeAnInterface(oldModel, markNew, clearNew, (IocInterface)element);
			}
			else
			{
				MergeADevice(oldModel, markNew, clearNew, element);
			}

			// The element is merged before its children, so the parent is present in the target
			// before any child that refers to it by ParentHashKey.
			IocElement[] children = newModel.GetChildren(element.HashKey);

			foreach (IocElement e in children)
			{
				MergeAnElementAndItsChildren(oldModel, newModel, e, markNew, clearNew);
			}
		}

		/// <summary>
		/// Merges the visa model into the existing model - merges interfaces and devices.
		/// Sets the 'new' state of any new elements. Leaves the 'failed' state alone.
		/// </summary>
		/// <param name="existingModel">The existing IocModel that is the target of the merger (and gets changed).</param>
		/// <param name="visaModel">The other IocModel which gets merged into the old OcModel, in case of conflicts
		/// between properties (or transferred entirely if it does not already exist).</param>
		/// <remarks>Use this for MergeModels that are used in VISA Discovery.</remarks>
		public static void MergeModelForVisaDiscovery(IocModel existingModel, IocModel visaModel)
		{
			if (existingModel == null || visaModel == null)
			{
				return;
			}

			IocElement[] rootElements = visaModel.GetRootElements();

			foreach (IocElement e in rootElements)
			{
				// markNew=true, clearNew=false: new elements are flagged, and an added element
				// keeps whatever New it arrived with only when markNew is false.
				MergeAnElementAndItsChildren(existingModel, visaModel, e, true, false);
			}
		}

		/// <summary>
		/// Merges a submodel into the oldModel. Does not mark anything as new. Usually, used for reconfig.
		/// </summary>
		/// <param name="oldModel">The IocModel that is the target of the merger (and gets changed).</param>
		/// <param name="submodel">The IocModel which gets merged into the old IocModel, in case of conflicts
		/// between properties (or transferred entirely if it does not already exist). Use the convention of starting from a
		/// device and include all the children.</param>
		/// <remarks>This function is intended more for lone-wolf devices, but can also work with an interface and children. Bear in mind that
		/// merging an interface and its children could upset the dependencies, by removing a dependent interface, for instance.</remarks>
		public static void MergeSubmodel(IocModel oldModel, IocModel submodel)
		{
			if (submodel == null || oldModel == null)
			{
				return;
			}

			IocElement[] rootElements = submodel.GetRootElements();

			foreach (IocElement e in rootElements)
			{
				// Both flags false: added elements keep their own New state.
				MergeAnElementAndItsChildren(oldModel, submodel, e, false, false);
			}
		}

		/// <summary>
		/// Finds the number of direct children for a particular interface.
		/// </summary>
		/// <param name="model">An IocModel containing all the elements (Interfaces and Devices).</param>
		/// <param name="interfacex">The interface of interest.</param>
		/// <returns>The number of direct children devices or zero.</returns>
		public static int NumberDirectChildrenDevicesOnInterface(IocModel model, IocInterface interfacex)
		{
			int retVal = 0;

			if (interfacex == null || model == null)
			{
				return retVal;
			}

			string hashKey = interfacex.HashKey;

			if (model.FindElement(hashKey) == null)
			{
				return retVal;
			}

			IocElement[] devices = model.GetDevices();

			foreach (IocElement e in devices)
			{
				// Only direct children are counted; devices whose parent is another device are
				// not.
				IocDevice d = (IocDevice)e;

				if (d.ParentHashKey == hashKey)
				{
					retVal++;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Clears the Failed, Warning, Verified, IoLibVerified, VisaVerified and IviVerified
		/// states of all elements in the IocModel.
		/// </summary>
		/// <param name="model">An IocModel</param>
		public static void ResetTestedStateOfAllElements(IocModel model)
		{
			if (model == null)
			{
				return;
			}

			model.ProcessAllElements(delegate(IocElement e)
			{
				e.Failed = false;
				e.Warning = false;
				e.Verified = false;
				e.IoLibVerified = false;
				e.VisaVerified = false;
				e.IviVerified = false;
			});
		}

		/// <summary>
		/// Change the sicl interface Id of an IocInterface in a model, including children elements that have the siclName parameter.
		/// Change related IocVisaAlias objects as necessary.
		/// </summary>
		/// <param name="model">The IocModel the interface is part of.</param>
		/// <param name="interfacex">The subject IocInterface (which is modified).</param>
		/// <param name="siclName">The new SiclName.</param>
		public static void UpdateSiclInterfaceIdAndChildren(IocModel model, IocInterface interfacex, string siclName)
		{
			if (model == null)
			{
				return;
			}
			if (interfacex == null || siclName == null || siclName == string.Empty)
			{
				return;
			}

			if (interfacex.HashKey == null)
			{
				return;
			}

			if (model.ContainsKey(interfacex.HashKey) == false)
			{
				return;
			}

			// Remember the old name of the interface, in case uses the old name.
			string oldName = interfacex.SiclInterfaceId;

			// Make the device interfaceName changes to the devices
			interfacex.SiclInterfaceId = siclName;

			foreach (IocElement e in model.GetDevices())
			{
				IocDevice d = (IocDevice)e;
				// Devices are matched on the old SICL id across the whole model, not only direct
				// children of this interface.
				if (d.SiclInterfaceId == oldName)
				{
					d.SiclInterfaceId = siclName;
				}
			}

			// Make the changes the VisaAlias objects, as necessary
			foreach (IocElement e in model.GetVisaAliases())
			{
				IocVisaAlias alias = (IocVisaAlias)e;

				// Update configuration visa elements and their SICL addresses
				if (alias.SiclAddress.IndexOf(oldName) != -1)
				{
					string parentKey = alias.ParentHashKey;

					if (model.ContainsKey(parentKey))
					{
						// Parent exists.
						IocDevice parentElement = model.FindElement(parentKey) as IocDevice;

						if (parentElement != null)
						{
							// Update SICL info.
							alias.SiclAddress = parentElement.SiclAddress;
						}
					}
					else
					{
						IoLog.Error(string.Format("Missing parent IocDevice element {0}", parentKey), "IocModelUtility.UpdateSiclName");
					}
				}
			}
		}

		/// <summary>
		/// Changes the VISA Alias name of a VISA alias element. Updates the Hash Keys of the model elements.
		/// </summary>
		/// <param name="model">The IocModel.</param>
		/// <param name="visaAliasElement">The subject visa alias element.</param>
		/// <param name="visaAliasName">The new VisaAlias name.</param>
		public static void UpdateVisaAlias(IocModel model, IocVisaAlias visaAliasElement, string visaAliasName)
		{
			if (model == null)
			{
				return;
			}

			// visaAliasElement is not checked for null and will throw if it is.
			model.UpdateVisaAlias(visaAliasElement.HashKey, visaAliasName);
		}

		/// <summary>
		/// Retrieves a hashtable of the VISA LUs already assigned in the Configuration Data Store.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <returns>A hashtable of the LUs already assigned.</returns>
		public static Hashtable GetLogicalUnitsAlreadyAssigned(IocModel model)
		{
			Hashtable alreadyAssigned = new Hashtable();

			if (model == null)
			{
				return alreadyAssigned;
			}

			foreach (IocElement e in model.GetInterfaces())
			{
				IocInterface interfaceObj = (IocInterface)e;

				if (interfaceObj.LogicalUnit != null &&
					interfaceObj.LogicalUnit != string.Empty &&
					!alreadyAssigned.ContainsKey(interfaceObj.LogicalUnit))
				{
					alreadyAssigned.Add(interfaceObj.LogicalUnit, interfaceObj.LogicalUnit);
				}
			}

			return alreadyAssigned;
		}

		/// <summary>
		/// Retrieves a hashtable of the SICL interface Ids already assigned in the model.
		/// </summary>
		/// <param name="model">An IocModel.</param>
		/// <returns>A hashtable of the SICL interfaceIds already assigned.</returns>
		public static Hashtable GetSiclInterfaceIdsAlreadyAssigned(IocModel model)
		{
			Hashtable alreadyAssigned = new Hashtable();

			if (model == null)
			{
				return alreadyAssigned;
			}

			foreach (IocElement e in model.GetInterfaces())
			{
				IocInterface interfaceObj = (IocInterface)e;

				if (interfaceObj.SiclInterfaceId != null &&
					interfaceObj.SiclInterfaceId != string.Empty &&
					!alreadyAssigned.ContainsKey(interfaceObj.SiclInterfaceId))
				{
					alreadyAssigned.Add(interfaceObj.SiclInterfaceId, interfaceObj.SiclInterfaceId);
				}
			}

			return alreadyAssigned;
		}

		/// <summary>
		/// Adds a VisaAlias to the IocModel
		/// </summary>
		/// <param name="iocm">The IocModel in which to add the VisaAlias</param>
		public static void AutoAddAlias(IocModel iocm)
		{
			if (iocm == null)
			{
				return;
			}

			// Check each instrument to see if it needs a default visa alias
			IocElement[] visa = iocm.GetVisaAliases();

			IocElement[] elements = iocm.GetDevices();

			try
			{
				// Find existing Autoaddalias instruments
				var instrumentsForAlias = from e in elements
										  where e is IocInstrument &&
										  (e as IocInstrument).AutoAddAlias == true
										  select e as IocInstrument;

				foreach (IocInstrument instrument in instrumentsForAlias)
				{
					// Should find zero items, but don't want to rely on that.
					var matchingAliases = from el in iocm.GetVisaAliases()
										  where el is IocVisaAlias &&
										  (el as IocVisaAlias).VisaAddress.Equals(instrument.VisaAddress, StringComparison.InvariantCultureIgnoreCase)
										  select (IocVisaAlias)el;

					if (matchingAliases.FirstOrDefault<IocVisaAlias>() == null)
					{
						// Generate the new string
						string aliasBase = instrument.GetDefaultAliasBase();
						// Numbering starts at 1, so the first alias is the base plus "1", for
						// example a base of "Scope" gives "Scope1", then "Scope2" if that key is
						// taken.
						int i = 0;
						string aliasEntry = string.Empty;

						do
						{
							i++;
							aliasEntry = string.Format("{0}{1}", aliasBase, i.ToString());
						} while (iocm.ContainsKey(aliasEntry));

						// Nothing there so add it
						IocVisaAlias alias = new IocVisaAlias();
						alias.VisaAddress = instrument.VisaAddress;
						alias.SiclAddress = instrument.SiclAddress;
						alias.VisaAlias = aliasEntry;
						iocm.AddElement(alias);
						IoLog.Message(string.Format("Adding VisaAlias {0} to {1}", alias.VisaAlias, alias.VisaAddress), "VisaDiscovery.AutoAddAlias");
						// The alias is saved to the configuration store one at a time, right after
						// being added to the model.
						IocAgent.ConfigurationDataManager.SaveElement(alias);
					}
				}
			}
			catch (Exception ex)
			{
				IoLog.Message(ex.ToString(), "IocModelUtility.AutoAddAlias");
			}
		}

		/// <summary>
		/// Generates a unique name from a hash table by appending 1, 2, 3...
		/// to the base name when it already exists in the hash table (order is
		/// case insensitive).
		/// </summary>
		/// <param name="baseName">The base name</param>
		/// <param name="usedNames">A hash table of name already used
		/// or null if no names are being used.</param>
		/// <returns>A unique name</returns>
		private static string GenerateUniqueName(string baseName, Hashtable usedNames)
		{
			string uniqueNameString = baseName;

			if (usedNames == null)
			{
				// Return baseName.
				return baseName;
			}

			// The base name is returned unchanged when it is free; suffixes are tried only on a
			// clash, for example "GPIB" then "GPIB_1", "GPIB_2".
			if (AliasNameExists(usedNames, uniqueNameString))
			{
				// Start the search with 1 and iterate until uniqueness is achieved.
				for (int i = 1; i < 1000; i++)
				{
					// Get new string to analyze.
					uniqueNameString = string.Format("{0}_{1}", baseName, i.ToString());

					// Test this string.
					if (AliasNameExists(usedNames, uniqueNameString))
					{
						continue;
					}
					else
					{
						// Jump out - this string works.
						break;
					}
				}
			}

			return uniqueNameString;
		}

		/// <summary>
		/// Determines if a name is contained in an alias context.
		/// An alias name is case insensitive.
		/// </summary>
		/// <param name="usedNames">A table containing case sensitive names.</param>
		/// <param name="name">A name to search for.</param>
		/// <returns>True if present; otherwise, false.</returns>
		private static bool AliasNameExists(Hashtable usedNames, string name)
		{
			if (usedNames == null)
			{
				return false;
			}

			// Hashtable keys are case sensitive, so only the exact, all-upper and all-lower
			// spellings are matched; a mixed-case variant such as "Gpib" against a stored "GPIB"
			// with different casing is not caught.
			if (usedNames.ContainsKey(name))
			{
				return true;
			}

			else if (usedNames.ContainsKey(name.ToUpperInvariant()))
			{
				return true;
			}

			else if (usedNames.ContainsKey(name.ToLowerInvariant()))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Merges a device into the IocModel
		/// </summary>
		/// <param name="model">The IocModel which will contain the merged device</param>
		/// <param name="markNew">True to mark the new element as a new element.</param>
		/// <param name="clearNew">True to clear the new state of a new element.</param>
		/// <param name="newDevice">The new device element with associated parameters.</param>
		private static void MergeADevice(IocModel model, bool markNew, bool clearNew, IocElement newDevice)
		{
			// A PXI instrument may be stored under its alternate tree view key, so a direct miss
			// is retried through that key before the device is treated as new.
			IocElement existingDevice = model.FindElement(newDevice);
			if (existingDevice == null && newDevice.IsPxi)
			{
				// The PXI element has not been found directly, see if the element already exists in a different view 
				// (i.e. based on its alternatetreeviewkey)
				IocElement existingAlternateDevice = model.FindElement(newDevice.AlternateTreeViewKey);

				IocInstrumentPxi pxiInstr = existingAlternateDevice as IocInstrumentPxi;

				if (pxiInstr != null)
				{
					// Remove, the old visa address uses the sicl address, which is incorrect
					pxiInstr.UseLiteralVisaAddress = false;
					pxiInstr.VisaAddress = String.Empty;
				}

				// Search again after the change; if it still misses, the device is added as new.
				existingDevice = model.FindElement(newDevice);
			}

			if (existingDevice == null)
			{
				// markNew wins over clearNew; when both are false the New flag the element arrived
				// with is kept.
				if (markNew)
				{
					newDevice.New = true;
				}
				else if (clearNew)
				{
					newDevice.New = false;
				}

				// Move the new element into the model.
				model.AddElement(newDevice);
			}
			else
			{
				// An old element was found that matches the new one.
				IocElement old = existingDevice.MakeCopy();

				if (existingDevice.IsEquivalent(newDevice))
				{
					// Matches to the level of precision defined in IsEquivalent. Update the found attributes.
					if (!existingDevice.IsIdentical(newDevice))
					{
						// Only device types that declare ParentIsDisabled get it set, found by
						// reflection, so refresh it from the current parent before merging in the
						// new values.
						PropertyInfo pInfo = existingDevice.GetType().GetProperty("ParentIsDisabled");

						if (pInfo != null)
						{
							IocElement parentElement = model.FindElement(existingDevice.ParentHashKey);
							// A missing parent counts as enabled.
							bool isDisabled = (parentElement != null && parentElement.Disabled);
							pInfo.SetValue(existingDevice, isDisabled, null);
						}

						existingDevice.MergeElement(newDevice);
					}

					// A device that matched an existing one is never left marked new, whatever
					// markNew says.
					existingDevice.New = false;

					// This raises the update events for the device.
					existingDevice.OnElementUpdateEvent(old);
				}
				else
				{
					IoLog.Error(string.Format("Mismatch of IocDevice elements {0} != {1}", existingDevice.HashKey, newDevice.HashKey), "IocModel.MergeADevice");
				}
			}
		}

		/// <summary>
		/// Merges an interface into the IocModel
		/// </summary>
		/// <param name="model">The IocModel which will contain the merged element</param>
		/// <param name="markNew">True to mark the new element as a new element.</param>
		/// <param name="clearNew">True to clear the new state of a new element.</param>
		/// <param name="newInterface">The new IocInterface object with associated parameters.</param>
		private static void MergeAnInterface(IocModel model, bool markNew, bool clearNew, IocInterface newInterface)
		{
			// The model is looked up by the element itself, not by key, so the match rule is the
			// one FindElement applies; the cast throws if the match is a device rather than an
			// interface.
			IocInterface existingInterface = (IocInterface)model.FindElement(newInterface);

			if (existingInterface == null)
			{
				AddNewInterface(model, markNew, clearNew, newInterface);
			}
			else
			{
				// Update this existing interface to it's proper subtype.
				if (existingInterface != null && newInterface == null)
				{
					IocInterface tempInterface = newInterface.MakeCopy() as IocInterface;

					if (tempInterface != null)
					{
						IoLog.Message(string.Format("Upgrading a previous IocInterface object to {0}", newInterface.GetType().ToString()), "IocModel.MergeInterfaces");
						tempInterface.ParentHashKey = existingInterface.ParentHashKey;

						if (tempInterface.GetType().ToString().Contains("GpibUsb"))
						{
							tempInterface.DeviceDiscoveryEnabled = true;
							tempInterface.ExplicitName = "USB/GPIB";
						}
						model.ReplaceElement(tempInterface);

						// Make sure we have the new object.
						existingInterface = (IocInterface)model.FindElement(newInterface);
					}
				}

				IocElement old = existingInterface.MakeCopy();

				// IsEquivalent decides whether the found element really is the same interface;
				// when it is not, nothing is merged and only an error is logged, leaving the model
				// unchanged.
				if (existingInterface.IsEquivalent(newInterface))
				{
					// Matches to the level of precision defined in IsEquivalent. Update the found attributes.

					if (existingInterface.GetType() == newInterface.GetType())
					{
						// Merge parameters
						if (!existingInterface.IsIdentical(newInterface))
						{
							existingInterface.MergeElement(newInterface);
						}
					}
					else
					{
						// Interface changed from one type to another and is not IocInterface object, 
						// so delete the old one and add the new one.
						if (newInterface.GetType() != typeof(IocInterface))
						{
							// Delete before add, so the model never holds two elements under the
							// same key at once.
							model.DeleteElement(existingInterface);
							AddNewInterface(model, markNew, clearNew, newInterface);
						}
					}

					// This raises the update events for the interface.
					existingInterface.New = false;
					existingInterface.OnElementUpdateEvent(old);
				}
				else
				{
					IoLog.Error(string.Format("Mismatch of IocInterface elements {0} != {1}", existingInterface.HashKey, newInterface.HashKey), "IocModel.MergeInterfaces");
				}
			}
		}

		/// <summary>
		/// Adds a new interface to the IocModel
		/// </summary>
		/// <param name="model">The IocModel where the interface will be added</param>
		/// <param name="markNew">True to mark the new element as a new element.</param>
		/// <param name="clearNew">True to clear the new state of the new element.</param>
		/// <param name="newInterface">The IocInterface new element.</param>
		private static void AddNewInterface(IocModel model, bool markNew, bool clearNew, IocInterface newInterface)
		{
			if (model == null)
			{
				return;
			}

			if (newInterface == null)
			{
				return;
			}

			if (markNew)
			{
				newInterface.New = true;
			}
			else if (clearNew)
			{
				newInterface.New = false;
			}

			// Move the new element into the model.
			model.AddElement(newInterface);
		}
		#endregion
	}
}
