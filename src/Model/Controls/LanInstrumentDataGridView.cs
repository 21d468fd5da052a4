using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
	/// <summary>
	/// The grid of LAN instruments (rows are ItemData): a check box to select, the address, the
	/// description and a link that asks for the instrument's web page.
	/// </summary>
	public class LanInstrumentDataGridView : UserControl
	{
		public delegate void InstrumentWebPageRequestDelegate(int row);

		/// <summary>Raised with the row index when a web page link is clicked.</summary>
		public event InstrumentWebPageRequestDelegate InstrumentWebPageRequestEvent;

		private readonly DataGridView _grid = new DataGridView();

		public LanInstrumentDataGridView()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			_grid.Dock = DockStyle.Fill;
			_grid.AutoGenerateColumns = false;
			_grid.AllowUserToAddRows = false;
			_grid.AllowUserToDeleteRows = false;
			_grid.RowHeadersVisible = false;
			_grid.BackgroundColor = Color.White;
			_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			_grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Selected", DataPropertyName = "Selected", HeaderText = string.Empty, Width = 30 });
			_grid.Columns.Add(TextColumn("AddressBlock", "Address", 220));
			_grid.Columns.Add(TextColumn("CompositeDescription", "Description", 300));
			_grid.Columns["CompositeDescription"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			DataGridViewLinkColumn link = new DataGridViewLinkColumn { Name = "WebPage", HeaderText = "Web page", Width = 80 };
			_grid.Columns.Add(link);
			_grid.CellFormatting += delegate(object sender, DataGridViewCellFormattingEventArgs e)
			{
				if (e.ColumnIndex == link.Index && e.RowIndex >= 0)
				{
					e.Value = "Web page";
				}
			};
			_grid.CellContentClick += Grid_CellContentClick;
			_grid.CellContentClick += delegate(object sender, DataGridViewCellEventArgs e)
			{
				// The check box is written to the row at once, so Selected follows the click.
				if (e.RowIndex >= 0 && _grid.Columns[e.ColumnIndex].Name == "Selected")
				{
					DataGridViewCell cell = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
					object edited = cell.EditedFormattedValue;
					_grid.EndEdit();
					if (!Equals(cell.Value, edited))
					{
						cell.Value = edited;
					}
				}
			};
			Controls.Add(_grid);
		}

		public object DataSource
		{
			get { return _grid.DataSource; }
			set { _grid.DataSource = value; }
		}

		/// <summary>The grid inside, for tests and layout.</summary>
		public DataGridView Grid { get { return _grid; } }

		private static DataGridViewTextBoxColumn TextColumn(string property, string header, int width)
		{
			return new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = header, Width = width, ReadOnly = true };
		}

		private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && _grid.Columns[e.ColumnIndex].Name == "WebPage" && InstrumentWebPageRequestEvent != null)
			{
				InstrumentWebPageRequestEvent(e.RowIndex);
			}
		}
	}
}
