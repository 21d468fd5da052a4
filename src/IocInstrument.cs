using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A device that is an instrument: it can identify itself, by its *IDN? answer
	/// ("manufacturer,model,serial number,firmware revision") or by an alternate identification
	/// (e.g. its web page), and it can be given VISA aliases.
	/// </summary>
	public class IocInstrument : IocDevice
	{
		private string m_hostName = string.Empty;
		private string m_idnString = string.Empty;
		private string m_idnAlternate = string.Empty;
		private bool m_autoIdentifyEnabled;
		private bool m_useAlternateIdentification;
		private bool m_autoAddAlias;

		public IocInstrument()
		{
		}

		#region Properties
		/// <summary>
		/// Gets/Sets the host the instrument is reached through (remote and LAN instruments).
		/// </summary>
		public virtual string HostName
		{
			get { return m_hostName; }
			set { m_hostName = (value != null) ? value : string.Empty; }
		}

		/// <summary>
		/// Gets/Sets the *IDN? answer.
		/// </summary>
		public virtual string IdnString
		{
			get { return m_idnString; }
			set { m_idnString = (value != null) ? value.Trim() : string.Empty; }
		}

		/// <summary>
		/// True when an *IDN? answer is known.
		/// </summary>
		public bool IdnAvailable
		{
			get { return IdnString.Length > 0; }
		}

		/// <summary>
		/// Gets/Sets the alternate identification, in *IDN? form.
		/// </summary>
		public string IdnAlternate
		{
			get { return m_idnAlternate; }
			set { m_idnAlternate = (value != null) ? value.Trim() : string.Empty; }
		}

		/// <summary>
		/// True when an alternate identification is known.
		/// </summary>
		public bool IdnAlternateAvailable
		{
			get { return m_idnAlternate.Length > 0; }
		}

		/// <summary>
		/// When true, and no *IDN? answer is known, the identification fields come from IdnAlternate.
		/// </summary>
		public bool UseAlternateIdentification
		{
			get { return m_useAlternateIdentification; }
			set { m_useAlternateIdentification = value; }
		}

		/// <summary>
		/// True when the instrument may be asked to identify itself.
		/// </summary>
		public bool AutoIdentifyEnabled
		{
			get { return m_autoIdentifyEnabled; }
			set { m_autoIdentifyEnabled = value; }
		}

		/// <summary>
		/// True when a default VISA alias is to be made for the instrument after discovery.
		/// </summary>
		public bool AutoAddAlias
		{
			get { return m_autoAddAlias; }
			set { m_autoAddAlias = value; }
		}

		/// <summary>
		/// The model named by the identification is the name when no other is given.
		/// </summary>
		public override string DefaultFriendlyName
		{
			get { return IdnModelNumber; }
		}

		/// <summary>The manufacturer (first identification field).</summary>
		public virtual string IdnManufacturerName
		{
			get { return IdnField(0); }
		}

		/// <summary>The model (second identification field).</summary>
		public virtual string IdnModelNumber
		{
			get { return IdnField(1); }
		}

		/// <summary>The serial number (third identification field).</summary>
		public virtual string IdnSerialNumber
		{
			get { return IdnField(2); }
		}

		/// <summary>The firmware revision (fourth identification field).</summary>
		public virtual string IdnFirmwareRevision
		{
			get { return IdnField(3); }
		}
		#endregion

		#region Public Methods
		public override string GetDefaultAliasBase()
		{
			return ResMgr.GetString("Instrument_DefaultAliasBase");
		}

		public override bool IsIdentical(IocElement element)
		{
			IocInstrument i = element as IocInstrument;
			return base.IsIdentical(element) && i != null
				&& m_hostName == i.m_hostName
				&& m_idnString == i.m_idnString
				&& m_idnAlternate == i.m_idnAlternate
				&& m_autoIdentifyEnabled == i.m_autoIdentifyEnabled
				&& m_useAlternateIdentification == i.m_useAlternateIdentification
				&& m_autoAddAlias == i.m_autoAddAlias;
		}

		public override IocElement MakeCopy()
		{
			IocInstrument copy = new IocInstrument();
			CopyData(copy);
			return copy;
		}

		/// <summary>
		/// A fresh identification from the other instrument replaces this one's; the host name is
		/// taken when this one has none.
		/// </summary>
		public override void MergeElement(IocElement element)
		{
			base.MergeElement(element);
			IocInstrument i = element as IocInstrument;
			if (i == null)
			{
				return;
			}
			if (i.m_idnString.Length > 0) m_idnString = i.m_idnString;
			if (i.m_idnAlternate.Length > 0) m_idnAlternate = i.m_idnAlternate;
			if (m_hostName.Length == 0) m_hostName = i.m_hostName;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInstrumentPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesDialog dialog = new IocInstrumentPropertiesDialog(this, model, services);
			dialog.Hide();
			dialog.UpdatePropertiesDialog();
			return dialog;
		}

		public override string DumpString()
		{
			return base.DumpString() +
				"\nIocInstrument:\n" +
				"   IdnString = " + IdnString + "\n" +
				"   IdnAlternate = " + m_idnAlternate + "\n" +
				"   AutoIdentifyEnabled = " + m_autoIdentifyEnabled + "\n";
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Copies the data of this instrument into another.
		/// </summary>
		protected void CopyData(IocInstrument element)
		{
			base.CopyData(element);
			element.m_hostName = m_hostName;
			element.m_idnString = m_idnString;
			element.m_idnAlternate = m_idnAlternate;
			element.m_autoIdentifyEnabled = m_autoIdentifyEnabled;
			element.m_useAlternateIdentification = m_useAlternateIdentification;
			element.m_autoAddAlias = m_autoAddAlias;
		}
		#endregion

		private string IdnField(int index)
		{
			string idn = IdnString;
			if (idn.Length == 0 && m_useAlternateIdentification)
			{
				idn = m_idnAlternate;
			}
			string[] fields = idn.Split(',');
			return (idn.Length > 0 && index < fields.Length) ? fields[index].Trim() : string.Empty;
		}
	}
}
