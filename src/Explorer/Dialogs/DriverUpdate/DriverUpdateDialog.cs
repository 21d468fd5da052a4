using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.DriverUpdate;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs.DriverUpdate
{
	/// <summary>
	/// Lists the instrument models of the driver catalogue and, for the selected model, its drivers
	/// with the installed ones marked; Download opens the selected driver's page.
	/// </summary>
	public class DriverUpdateDialog : Form, IDriverUpdateDialog
	{
		private readonly DriverUpdateController _controller;
		private readonly ListBox _instruments = new ListBox { Dock = DockStyle.Left, Width = 180, Sorted = true };
		private readonly DataGridView _drivers = new DataGridView
		{
			Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
			SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
		};
		private readonly Label _detail = new Label { Dock = DockStyle.Bottom, Height = 40 };
		private readonly Label _dataError = new Label { Dock = DockStyle.Top, Height = 20, ForeColor = Color.Red, Visible = false, Text = "The driver information could not be read." };
		private readonly Button _download = new Button { Text = "&Download", Enabled = false, AutoSize = true };

		/// <summary>
		/// Creates the dialog; instrumentModel is the IDN model of the selected instrument, or empty.
		/// </summary>
		public DriverUpdateDialog(ApplicationServices services, string instrumentModel)
		{
			Text = "Update Drivers";
			Size = new Size(720, 420);
			StartPosition = FormStartPosition.CenterParent;
			var mainSite = new Button { Text = "&Main driver site", AutoSize = true };
			var help = new Button { Text = "&Help", AutoSize = true };
			var close = new Button { Text = "&Close", AutoSize = true, DialogResult = DialogResult.Cancel };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			// With right-to-left flow, Close ends up rightmost and Download leftmost.
			buttons.Controls.AddRange(new Control[] { close, help, mainSite, _download });
			// The fill-docked grid is added first so it docks last and takes only the space the
			// list, the two labels and the button row leave; with another order it would cover
			// them.
			Controls.AddRange(new Control[] { _drivers, _instruments, _dataError, _detail, buttons });
			CancelButton = close;

			_controller = new DriverUpdateController(services, this);
			// A null model becomes empty, so the controller always gets a string.
			_controller.InitialInstrumentModel = instrumentModel ?? string.Empty;
			// Clearing or rebinding the list raises this with no selected item; the null check
			// keeps those changes from reaching the controller.
			_instruments.SelectedIndexChanged += (s, e) => { if (_instruments.SelectedItem != null) _controller.SelectInstrument((string)_instruments.SelectedItem); };
			// CurrentRow is null while the grid is empty or being rebound, and the controller then
			// gets null.
			_drivers.SelectionChanged += (s, e) => _controller.SelectDriver(_drivers.CurrentRow == null ? null : (DriverDisplayRecord)_drivers.CurrentRow.DataBoundItem);
			_download.Click += (s, e) => _controller.DoDownload();
			mainSite.Click += (s, e) => _controller.GoToMainDriverSite();
			help.Click += (s, e) => _controller.HelpRequested();
			Load += (s, e) =>
			{
				// The order matters: the data is read, then bound, then preselected.
				// ForceSelectInstrument can only match models already in the list.
				_controller.GetAllDriverInfo();
				_controller.BindUiData();
				_controller.PreselectOpportunity();
			};
		}

		public void BindDriverList(List<DownloadInstrumentRecord> instruments)
		{
			_instruments.Items.Clear();
			// Several records can share an instrument name, so names are made distinct. The list
			// is sorted, so the input order does not matter.
			_instruments.Items.AddRange(instruments.Select(i => i.InstrumentName).Distinct().Cast<object>().ToArray());
		}

		public void SetDataAccessError(bool error)
		{
			_dataError.Visible = error;
		}

		public void SetDetailStatus(string text, bool downloadEnabled)
		{
			_detail.Text = text;
			_download.Enabled = downloadEnabled;
		}

		public void ForceSelectInstrument(string instrumentModel)
		{
			// No match, including an empty model, leaves the current selection unchanged.
			int index = _instruments.FindStringExact(instrumentModel);
			if (index >= 0)
			{
				_instruments.SelectedIndex = index;
			}
		}

		public void BindSelectedInstrumentGrid(List<DriverDisplayRecord> drivers)
		{
			_drivers.DataSource = drivers;
			// A column exists only if the record type has that property, so each one is checked
			// before it is hidden.
			foreach (string hidden in new[] { "Url", "SupportedInstrumentModels", "InstrumentName", "Description" })
			{
				if (_drivers.Columns.Contains(hidden))
				{
					_drivers.Columns[hidden].Visible = false;
				}
			}
		}
	}
}
