using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Encapsulates all necessary data to maintain a VISA alias and methods to examine the data object.
	/// </summary>
	public class IocVisaAlias : IocElement
	{
		public IocVisaAlias()
		{
		}

		/// <summary>
		/// Gets the string to display in the IO tree.
		/// </summary>
		public override string DisplayName
		{
			// The alias name is shown with no extra qualifier text.
			get {return FormatDisplayName(this.VisaAlias, null);}
		}

		/// <summary>
		/// Gets and sets the friendly name for the IOC element.
		/// </summary>
		public override string FriendlyName
		{
			get {return this.VisaAlias;}
			set {this.VisaAlias = value;}
		}

		/// <summary>
		/// Gets the default display state.
		/// </summary>
		public override IocElementDisplayState DisplayState
		{
			// An alias always reports the default state, whatever its address or parent.
			get {return IocElementDisplayState.Default;}
		}

		/// <summary>
		/// Gets and sets VISA alias name.
		/// </summary>
		public string VisaAlias
		{
			get {return m_visaAlias;}
			set 
			{
				m_visaAlias = value;
				// The alias name doubles as the hash key and the explicit name, so renaming an
				// alias changes how it is looked up.
				HashKey = value;
				m_explicitName = value;
			}
		}

		private string m_visaAlias = string.Empty;

		/// <summary>
		/// Gets and sets VISA alias GPIB address.
		/// </summary>
		public string VisaAddress
		{
			get {return m_visaAddress;}
			set
			{
				m_visaAddress = value;
				// The address is the parent hash key, which ties the alias to the instrument with
				// the same VISA address in the tree.
				ParentHashKey = value;
			}
		}


		private string m_visaAddress = string.Empty;

		/// <summary>
		/// Gets and sets SICL address.
		/// </summary>
		public string SiclAddress
		{
			get {return m_siclAddress;}
			set {m_siclAddress = value;}
		}

		private string m_siclAddress = string.Empty;

		/// <summary>
		/// Gets the IocElementType that defines the type of element the object represents
		/// </summary>
		public override IocElementType PrimaryElementType {get {return (IocElementType.VisaAlias);}}

		/// <summary>
		/// Only an IocInstrument can be the parent; any other element type, or null, returns false.
		/// </summary>
		public override bool IsMyParent(IocElement element) 
		{
			IocInstrument inst = element as IocInstrument;
			if (inst == null)
				return false;
			// Parent matching is by exact string equality of the VISA address, so any difference
			// in case or spelling leaves the alias without a parent.
			if (inst.VisaAddress == this.VisaAddress) 
				return true;
			return false;
		}

		/// <summary>
		/// Determines if another element is the same as this element.
		/// </summary>
		/// <param name="element">The mystery element to check against.</param>
		/// <returns>True if the element is the same as this element.</returns>
		public override bool IsIdentical(IocElement element)
		{
			// The base comparison runs even when the element is not an alias; both checks must
			// pass for a true result.
			bool iocBaseCheckPass = base.IsIdentical(element);
			bool thisElementCheckPass = false; 
			if (element is IocVisaAlias)
			{
				IocVisaAlias testElement = (IocVisaAlias)element;
				thisElementCheckPass = m_visaAlias == testElement.m_visaAlias &&
					this.VisaAddress == testElement.VisaAddress &&
					m_siclAddress == testElement.m_siclAddress;
			}

			if (iocBaseCheckPass)
				return thisElementCheckPass;
			else 
				return false;
		}

		/// <summary>
		/// Examines the given element and determines if it is equivalent to this element.  The concept of equivalence
		/// would, for most IocElements, compare the data enough to recognize that you are truly asking about the same
		/// resource.  As an example, two IocDevice objects with the same logical name but entirely different support
		/// data (TcpConnections, InterfaceParameters, etc.) would be equivalent.  This is mainly used for conflict resolution.
		/// </summary>
		/// <param name="element">The element to compare to this element.</param>
		/// <returns>True if the element type is the same as this one and the 'unique' elements are the same; otherwise false.</returns>
		public override bool IsEquivalent(IocElement element)
		{
			// Equivalence looks only at the alias name, so two aliases with the same name but
			// different addresses count as the same resource during conflict resolution.
			if (!(element is IocVisaAlias))
				return false;
			if (this.VisaAlias != ((IocVisaAlias)element).VisaAlias)
				return false;
			return true;
		}

		/// <summary>
		/// Creates a new object with the same values as this object.
		/// </summary>
		/// <returns>A mirrored IocVisaAlias object.</returns>
		public override IocElement MakeCopy()
		{
			IocVisaAlias newAlias = new IocVisaAlias();
			CopyData(newAlias);
			return newAlias;
		}

		/// <summary>
		/// Merges the EXPLICIT mergable values of a given element to this element.
		/// </summary>
		/// <param name="element">The element used to merge.</param>
		public override void MergeElement(IocElement element)
		{
			base.MergeElement(element);
			if (element is IocVisaAlias)
			{
				IocVisaAlias testElement = (IocVisaAlias)element;
				// Merging fills in data only when this alias has no name yet; an alias that
				// already has a name keeps its own addresses even if the other element's differ.
				if (m_visaAlias == string.Empty)
				{
					// The fields are set directly, so HashKey, ParentHashKey and the explicit name
					// are not updated by the merge.
					m_visaAlias = testElement.m_visaAlias;
					m_visaAddress = testElement.m_visaAddress;
					m_siclAddress = testElement.m_siclAddress;
				}
			}
		}

		/// <summary>
		/// A abstract way of creating a properties view object for the element.
		/// </summary>
		/// <param name="model">The IocModel object.</param>
		/// <param name="services">Application services passed to the IoConfigurationModule</param>
		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocVisaAliasPropertiesView tempView = new IocVisaAliasPropertiesView(this, model, services);
			tempView.Hide(); 
			return tempView;
		}

		/// <summary>
		/// The element's method to create a default properties dialog for this instance.
		/// </summary>
		/// <param name="model">The IocModel object.</param>
		/// <param name="services">Application services passed to the IoConfigurationModule</param>
		/// <returns>A Default IocElementPropertiesDialog object.</returns>
		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocVisaAliasPropertiesDialog tempDialog = new IocVisaAliasPropertiesDialog(this, model, services);
			tempDialog.Hide(); 
			// The dialog is filled from the element before it is returned, so the caller receives
			// it already populated.
			tempDialog.UpdatePropertiesDialog();
			return tempDialog;
		}

		/// <summary>
		/// Gets the proper icon (16x16) for this element based upon the supplied IocElementDisplayState value.
		/// </summary>
		/// <param name="State">The IocElementDisplayState type.</param>
		/// <returns>The icon for a VisaAlias element.</returns>
		public override System.Drawing.Icon GetIcon(IocElementDisplayState State)
		{
			System.Drawing.Icon tempIcon = null;

			switch (State)
			{
				case IocElementDisplayState.Disabled:
				{
					break;
				}
				case IocElementDisplayState.ParentDisabled:
				{
					break;
				}
				case IocElementDisplayState.Failed:
				{
					break;
				}
				case IocElementDisplayState.Warning:
				{
					break;
				}
				case IocElementDisplayState.Verified:
				{
					break;
				}
				case IocElementDisplayState.New:
				{
					break;
				}
				case IocElementDisplayState.Unknown:
				{
					break;
				}
			}
			// Every display state, including ones without a case here, ends up with the same
			// default alias icon.
			tempIcon = (System.Drawing.Icon)ResMgr.GetObject("Icon_VisaAlias_Default");
			return tempIcon;
		}
		#region Protected Helper Methods

		/// <summary>
		/// Copies the data in the current object to another.
		/// </summary>
		/// <param name="element">The element to copy to.</param>
		protected void CopyData(IocVisaAlias element)
		{
			base.CopyData(element);
			// Fields are copied directly rather than through the properties, so the hash keys come
			// only from base.CopyData.
			element.m_siclAddress = m_siclAddress;
			element.m_visaAddress = m_visaAddress;
			element.m_visaAlias = m_visaAlias;
		}
		#endregion Protected Helper Methods

		#region Debug Methods
		/// <summary>
		/// Development debug method for examining the state of the class.
		/// </summary>
		/// <returns>A string containing the contents of the class.</returns>
		public override string DumpString()
		{
			string retVal = base.DumpString();

			// SiclAddress is not included in this dump.
			retVal += "\nIocVisaAlias:\n" +
				"   VisaAlias = " + this.VisaAlias + "\n" +
				"   VisaAddress = " + this.VisaAddress + "\n";

			return retVal;
		}
		#endregion Debug Methods
	}
}
