using System;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Text box class to support transparent background.
	/// </summary>
	internal class TransparentTextBox : System.Windows.Forms.TextBox
	{
		public TransparentTextBox()
		{
		}

		/// <summary>
		/// Overridden method to prevent the painting of the background.
		/// </summary>
		/// <param name="pevent">Paint event arguments</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Do nothing to prevent default behavior.
		}

	}


	/// <summary>
	/// This class is a mirror which contains only the necessary data to get from
	/// system to system via configuration transport methods.
	/// This class is transformed from/to xml via the XmlSerializer object.
	/// </summary>
	[Serializable]
	public class IoResourceSummary
	{
		public IoResourceSummary()
		{
			// The timestamp is local time, taken when the summary object is built, including when
			// the serializer builds it during load.
			this.ConfigurationTime = System.DateTime.Now;
			// The machine name defaults to this computer; a loaded summary overwrites it with the
			// stored value.
			this.SystemName = System.Windows.Forms.SystemInformation.ComputerName;
			// The arrays start empty rather than null, so the Add methods and consumers can
			// enumerate them without null checks.
			this.Instruments = new IoResourceSummaryInstrument[0];
			this.Interfaces = new IoResourceSummaryInterface[0];
			this.Aliases = new IoResourceSummaryAlias[0];
		}
		public string SystemName = string.Empty;
		public DateTime ConfigurationTime;		//Local time this data was collected

		public IoResourceSummaryInstrument[] Instruments;
		public IoResourceSummaryInterface[] Interfaces;
		public IoResourceSummaryAlias[] Aliases;

		public void AddInstrument(IoResourceSummaryInstrument dev)
		{
			// Arrays are kept as the public fields because the XmlSerializer writes them directly;
			// each add copies the whole array, so adding n items costs O(n²) overall.
			ArrayList list = new ArrayList(this.Instruments);
			list.Add(dev);
			this.Instruments = (IoResourceSummaryInstrument[])list.ToArray(typeof(IoResourceSummaryInstrument));
		}

		public void AddInterface(IoResourceSummaryInterface summaryInterface)
		{
			ArrayList list = new ArrayList(this.Interfaces);
			list.Add(summaryInterface);
			this.Interfaces = (IoResourceSummaryInterface[])list.ToArray(typeof(IoResourceSummaryInterface));
		}

		public void AddAlias(IoResourceSummaryAlias alias)
		{
			ArrayList list = new ArrayList(this.Aliases);
			list.Add(alias);
			this.Aliases = (IoResourceSummaryAlias[])list.ToArray(typeof(IoResourceSummaryAlias));
		}

	}

	[Serializable]
	public class IoResourceSummaryAlias
	{
		/// <summary>
		/// Only the alias name and its VISA address are carried across; the SICL address is
		/// dropped.
		/// </summary>
		public IoResourceSummaryAlias(IocVisaAlias alias)
		{
			this.AliasName = alias.VisaAlias;
			this.InstrumentVisaName = alias.VisaAddress;
		}

		/// <summary>
		/// The parameterless constructor is needed by the XmlSerializer to rebuild the object.
		/// </summary>
		public IoResourceSummaryAlias()
		{
		}

		public string AliasName = string.Empty;
		public string InstrumentVisaName = string.Empty;
	}
}
