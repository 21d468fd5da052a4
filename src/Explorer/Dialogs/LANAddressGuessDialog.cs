using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs
{
	/// <summary>
	/// Offers an address range for the LAN search, one per network of this computer: the host
	/// addresses of the network, or of the /24 around this computer's address when the network
	/// is wider.
	/// </summary>
	public class LANAddressGuessDialog : Form
	{
		private readonly ApplicationServices _services;
		private readonly ListBox _networks = new ListBox();
		private readonly List<IPAddressEX[]> _ranges = new List<IPAddressEX[]>();

		public LANAddressGuessDialog(ApplicationServices services)
		{
			_services = services;
			Text = "Suggested LAN Address Ranges";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 230);
			Label label = new Label { Text = "Choose the network to search:", Location = new Point(12, 12), AutoSize = true };
			_networks.SetBounds(12, 36, 396, 140);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(170, 190) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(252, 190) };
			Button help = new Button { Text = "Help", Location = new Point(334, 190) };
			help.Click += delegate { _services.HelpWrapper.ShowHelp(this, HelpNavigator.KeywordIndex, HelpConstants.LanAddressRangeGuessDialogHelpLink); };
			Controls.AddRange(new Control[] { label, _networks, ok, cancel, help });
			AcceptButton = ok;
			CancelButton = cancel;
			foreach (KeyValuePair<IPAddress, IPAddress> network in LanNetworks.All())
			{
				uint first, last;
				LanNetworks.HostRange(network.Key, network.Value, out first, out last);
				IPAddressEX start = IPAddressEX.ParseIpAddress(LanNetworks.FromUInt(first).ToString());
				IPAddressEX end = IPAddressEX.ParseIpAddress(LanNetworks.FromUInt(last).ToString());
				_ranges.Add(new[] { start, end });
				_networks.Items.Add(String.Format("{0} - {1}   (this computer: {2})", start.IpAddressString, end.IpAddressString, network.Key));
			}
			if (_networks.Items.Count > 0)
			{
				_networks.SelectedIndex = 0;
			}
		}

		/// <summary>The first address of the chosen range, or null.</summary>
		public IPAddressEX StartValue
		{
			get { return _networks.SelectedIndex < 0 ? null : _ranges[_networks.SelectedIndex][0]; }
		}

		/// <summary>The last address of the chosen range, or null.</summary>
		public IPAddressEX EndValue
		{
			get { return _networks.SelectedIndex < 0 ? null : _ranges[_networks.SelectedIndex][1]; }
		}
	}
}
