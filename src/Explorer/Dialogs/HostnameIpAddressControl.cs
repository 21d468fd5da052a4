using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs
{
	/// <summary>
	/// An edit box for an IPv4 address (or, unless ShowIpAddressOnly is set and while hostname
	/// editing is enabled, a host name).
	/// </summary>
	public class HostnameIpAddressControl : UserControl
	{
		private readonly TextBox _textBox = new TextBox();
		private bool _hostnameEdit;

		public HostnameIpAddressControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			_textBox.Dock = DockStyle.Fill;
			_textBox.TextChanged += delegate
			{
				if (IpAddressChanged != null)
				{
					IpAddressChanged(this, EventArgs.Empty);
				}
			};
			Controls.Add(_textBox);
			Height = _textBox.PreferredHeight;
		}

		/// <summary>Raised on every edit of the text.</summary>
		public event EventHandler IpAddressChanged;

		public bool ReadOnly
		{
			get { return _textBox.ReadOnly; }
			set { _textBox.ReadOnly = value; }
		}

		/// <summary>When set, only an IP address is accepted.</summary>
		public bool ShowIpAddressOnly { get; set; }

		/// <summary>The text as entered.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string IpAddress
		{
			get { return _textBox.Text.Trim(); }
			set { _textBox.Text = value; }
		}

		/// <summary>
		/// The entered address, or null when the text is no valid address (or host name, where
		/// allowed).
		/// </summary>
		[Browsable(false)]
		public IPAddressEX IpAddressEx
		{
			get
			{
				IPAddressEX address = IPAddressEX.ParseIpAddress(IpAddress);
				if (address != null && address.IsValidIpAddress)
				{
					return address;
				}
				if (_hostnameEdit && !ShowIpAddressOnly && IpAddress.Length > 0)
				{
					address = IPAddressEX.ParseHostname(IpAddress);
					return address != null && address.IsValidHostname ? address : null;
				}
				return null;
			}
		}

		public void EnableHostnameEdit()
		{
			_hostnameEdit = true;
		}

		public void EnableIPEdit()
		{
			_hostnameEdit = false;
		}
	}
}
