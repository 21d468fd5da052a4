using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Modeless report of how the instruments are seen by the main VISA and by this program's VISA:
    /// a VisaSummary of both discoveries, shown one row per INSTR/SOCKET resource through the
    /// VisaOpenRollup table, with the selected row's details below the grid. The report is built
    /// once the dialog is shown; ReportComplete tells the caller when it is there.
    /// </summary>
    public class VisaOpenReportDialog : Form
    {
        /// <summary>Columns of the rollup table that the grid shows; the rest stay hidden.</summary>
        static readonly string[] ShownColumns = {
            VisaOpenRollup.StatusIconCol, VisaOpenRollup.VisaIdCol, VisaOpenRollup.VisaAliasCol,
            VisaOpenRollup.VisaManagerCol, VisaOpenRollup.ViFindRsrcCol, VisaOpenRollup.StatusMessageCol,
            VisaOpenRollup.ShortDiscussionCol };

        ApplicationServices m_services;
        IocModel m_model;
        bool m_reportComplete;
        Label m_header = new Label();
        DataGridView m_grid = new DataGridView();
        TextBox m_detail = new TextBox();
        ImageList m_statusImages = CreateStatusImages();

        public static VisaOpenReportDialog CreateInstance(ApplicationServices services)
        {
            return new VisaOpenReportDialog(services);
        }

        protected VisaOpenReportDialog(ApplicationServices services)
        {
            m_services = services;
            Text = "VISA Report";
            ClientSize = new Size(760, 460);
            Padding = new Padding(8);
            m_header.Dock = DockStyle.Top;
            m_header.Height = 64;
            m_header.Text = ResMgr.GetString("VisaOpenDialog_Creating");
            m_grid.Dock = DockStyle.Fill;
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_grid.MultiSelect = false;
            m_grid.SelectionChanged += delegate { ShowDetail(); };
            m_detail.Dock = DockStyle.Bottom;
            m_detail.Multiline = true;
            m_detail.ReadOnly = true;
            m_detail.ScrollBars = ScrollBars.Vertical;
            m_detail.Height = 90;
            Button close = new Button();
            close.Text = "Close";
            close.Dock = DockStyle.Bottom;
            close.Click += delegate { Close(); };
            CancelButton = close;
            Controls.Add(m_grid);
            Controls.Add(m_detail);
            Controls.Add(close);
            Controls.Add(m_header);
            Shown += delegate { BeginInvoke(new MethodInvoker(BuildReport)); };
        }

        /// <summary>The model whose interfaces tell which resources are exported; may stay null.</summary>
        public IocModel MasterModel
        {
            set { m_model = value; }
        }

        /// <summary>True once the report has been built and shown.</summary>
        public bool ReportComplete
        {
            get { return m_reportComplete; }
        }

        void BuildReport()
        {
            VisaSummary summary = VisaSummary.CreateInstance(m_model, m_services);
            m_header.Text = CreateHeader(summary) + Environment.NewLine
                + String.Format(ResMgr.GetString("VisaOpenDialog_DateTime"), DateTime.Now);
            m_grid.DataSource = CreateRollup(summary, m_statusImages).DataTable;
            foreach (DataGridViewColumn column in m_grid.Columns)
            {
                column.Visible = Array.IndexOf(ShownColumns, column.DataPropertyName) >= 0;
            }
            m_reportComplete = true;
        }

        void ShowDetail()
        {
            DataRowView view = m_grid.CurrentRow != null ? m_grid.CurrentRow.DataBoundItem as DataRowView : null;
            m_detail.Text = view != null ? VisaOpenRollup.GetRowDetailedDiscussion(view.Row) : String.Empty;
        }

        /// <summary>Describes which VISA is the main one and the passport state.</summary>
        public static string CreateHeader(VisaSummary summary)
        {
            if (summary.PublicVendorIsMissing)
            {
                return ResMgr.GetString("VisaOpenDialog_NoPrimaryVendor") + Environment.NewLine
                    + ResMgr.GetString("VisaOpenDialog_NoPrimaryVendorDiscussion");
            }
            if (summary.PublicVisaIsAgilent)
            {
                return ResMgr.GetString("VisaOpenDialog_AgilentOnly");
            }
            return String.Format(ResMgr.GetString("VisaOpenDialog_MultiVendor_Header"), summary.PublicVisaManufacturerName)
                + Environment.NewLine + ResMgr.GetString("VisaOpenDialog_Passport" + summary.PassportState);
        }

        /// <summary>
        /// One rollup entry per summary record, its texts taken from the resources of its case
        /// number (VisaOpen_Case{nn}_*); a case with no texts gets the invalid-status texts and is
        /// logged.
        /// </summary>
        public static VisaOpenRollup CreateRollup(VisaSummary summary, ImageList statusImages)
        {
            bool passportEnabled = summary.PassportState == VisaSummary.PassportStateEnum.Enabled;
            List<VisaOpenRollupStruct> rows = new List<VisaOpenRollupStruct>();
            foreach (VisaRecord record in summary.PublicVisaRecordArray)
            {
                VisaOpenRollupStruct s = new VisaOpenRollupStruct(record, passportEnabled);
                string prefix = String.Format("VisaOpen_Case{0:x2}_", s.CaseNumber);
                string message = ResText(prefix + "Message");
                s.StatusDescription = ResText(prefix + "StatusDescription") ?? String.Empty;
                s.ShortDescription = ResText(prefix + "ShortDescription") ?? message;
                s.DetailDescription = ResText(prefix + "DetailDescription") ?? ResText(prefix + "DetailedDescription") ?? String.Empty;
                if (s.ShortDescription == null)
                {
                    s.StatusDescription = ResMgr.GetString("VisaOpen_InvalidStatus_StatusDescription");
                    s.ShortDescription = ResMgr.GetString("VisaOpen_InvalidStatus_ShortDescription");
                    IoLog.Message(String.Format(ResMgr.GetString("VisaOpen_InvalidCaseLog"), s.CaseNumber, s.ResourceDescriptor),
                        "VisaOpenReportDialog");
                }
                s.StatusSymbol = StatusSymbolOf(s);
                rows.Add(s);
            }
            return new VisaOpenRollup(rows, statusImages, summary.PublicVisaManufacturerName);
        }

        /// <summary>A collision is a problem; any other status than OK a warning.</summary>
        static VisaOpenRollup.DisplayedStatus StatusSymbolOf(VisaOpenRollupStruct s)
        {
            if (s.CollisionState != VisaRecord.CollisionStateEnum.None)
            {
                return VisaOpenRollup.DisplayedStatus.Problem;
            }
            switch (s.ResourceStatus)
            {
                case VisaRecord.StatusEnum.OK:
                    return VisaOpenRollup.DisplayedStatus.Ok;
                case VisaRecord.StatusEnum.Unknown:
                    return VisaOpenRollup.DisplayedStatus.Unknown;
                default:
                    return VisaOpenRollup.DisplayedStatus.Warning;
            }
        }

        /// <summary>The resource text of a key, or null when the table has none.</summary>
        static string ResText(string key)
        {
            string text = ResMgr.GetString(key);
            return text == "??" ? null : text;
        }

        /// <summary>
        /// The status images at the positions VisaOpenRollup reads: 0 Ok (green), 1 Problem (red),
        /// 2 Warning (yellow), 5 Unknown (gray); 3 and 4 are unused.
        /// </summary>
        static ImageList CreateStatusImages()
        {
            ImageList images = new ImageList();
            foreach (Color color in new[] { Color.Green, Color.Red, Color.Gold, Color.Empty, Color.Empty, Color.Gray })
            {
                Bitmap b = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(b))
                {
                    if (color != Color.Empty)
                    {
                        using (Brush brush = new SolidBrush(color))
                        {
                            g.FillEllipse(brush, 2, 2, 12, 12);
                        }
                    }
                }
                images.Images.Add(b);
            }
            return images;
        }
    }
}
