/*
 * Builds the instrument panel's tab control in code and fills the drivers tab lazily.
 * UpdatePropertiesView refreshes the addresses and clears the listed flag. The driver list is then
 * rebuilt at once if its tab is showing, otherwise on the next switch to that tab through
 * SelectedIndexChanged. The address controls exist only in the generic view, so m_visaAddress
 * stays null in subclasses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.InstrumentDriverInfo;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Root view of every instrument panel: a tab control with the instrument tab, which the
    /// subclasses fill, and a tab listing the installed drivers that can control the instrument.
    /// Shown as is for an instrument without a view of its own, with its VISA and SICL addresses.
    /// </summary>
    public class IocInstrumentPropertiesView : IocElementPropertiesView
    {
        protected TabControl m_tabInstrDriver;
        protected TabPage m_instrumentPropertiesTab;
        protected TabPage m_installedDriversTab;
        private ListView m_driverList;
        private VisaAddressControl m_visaAddress;
        private SiclAddressControl m_siclAddress;
        /// <summary>
        /// Set after a listing and reset on each view update, so a list left over from an earlier
        /// update is rebuilt when the tab is next shown.
        /// </summary>
        private bool m_driversListed;

        public IocInstrumentPropertiesView()
        {
            InitializeComponent();
        }

        public IocInstrumentPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            // Only the generic instrument view shows the addresses here; subclasses lay out their
            // own controls on the instrument tab.
            if (GetType() == typeof(IocInstrumentPropertiesView))
            {
                m_visaAddress = new VisaAddressControl();
                m_visaAddress.Bounds = new Rectangle(8, 8, 380, 20);
                m_siclAddress = new SiclAddressControl();
                m_siclAddress.Bounds = new Rectangle(8, 32, 380, 20);
                m_instrumentPropertiesTab.Controls.Add(m_visaAddress);
                m_instrumentPropertiesTab.Controls.Add(m_siclAddress);
            }
        }

        private void InitializeComponent()
        {
            this.m_tabInstrDriver = new TabControl();
            this.m_instrumentPropertiesTab = new TabPage();
            this.m_installedDriversTab = new TabPage();
            this.m_driverList = new ListView();
            this.m_tabInstrDriver.SuspendLayout();
            this.SuspendLayout();

            this.m_tabInstrDriver.Name = "m_tabInstrDriver";
            this.m_tabInstrDriver.Bounds = new Rectangle(4, 96, 412, 320);
            this.m_tabInstrDriver.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_tabInstrDriver.Controls.Add(this.m_instrumentPropertiesTab);
            this.m_tabInstrDriver.Controls.Add(this.m_installedDriversTab);
            this.m_tabInstrDriver.SelectedIndexChanged += new EventHandler(this.m_tabInstrDriver_SelectedIndexChanged);

            this.m_instrumentPropertiesTab.Name = "m_instrumentPropertiesTab";
            this.m_instrumentPropertiesTab.Text = "Instrument";
            this.m_instrumentPropertiesTab.BackColor = Color.FromArgb(195, 215, 253);

            this.m_installedDriversTab.Name = "m_installedDriversTab";
            this.m_installedDriversTab.Text = "Installed Drivers";
            this.m_installedDriversTab.Controls.Add(this.m_driverList);

            this.m_driverList.Dock = DockStyle.Fill;
            this.m_driverList.View = View.Details;
            this.m_driverList.FullRowSelect = true;
            this.m_driverList.Columns.Add("Type", 90);
            this.m_driverList.Columns.Add("Version", 70);
            this.m_driverList.Columns.Add("Description", 230);

            this.Controls.Add(this.m_tabInstrDriver);
            this.m_tabInstrDriver.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            IocDevice device = m_IocElement as IocDevice;
            // Both address controls are created together, so testing one covers both; an element
            // that is not a device leaves them unchanged.
            if (m_visaAddress != null && device != null)
            {
                m_visaAddress.VisaAddress = device.VisaAddress;
                m_siclAddress.SiclAddress = device.SiclAddress;
            }
            m_driversListed = false;
            if (m_tabInstrDriver.SelectedTab == m_installedDriversTab)
                ListInstalledDrivers();
        }

        /// <summary>
        /// Lists the drivers the first time the drivers tab is shown, since finding them reads the
        /// installed driver store.
        /// </summary>
        private void m_tabInstrDriver_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null element test covers the parameterless constructor, which has no element to
            // list drivers for.
            if (m_tabInstrDriver.SelectedTab == m_installedDriversTab && !m_driversListed && m_IocElement != null)
                ListInstalledDrivers();
        }

        private void ListInstalledDrivers()
        {
            // Cleared first because the list is refilled after each update that reaches it.
            m_driverList.Items.Clear();
            // Reads the installed driver information and asks IocUtility for the summary list for
            // this element; each item becomes one row, with columns in the order type, version,
            // description.
            foreach (SummaryDriverItem item in IocUtility.GetSummaryDriverListForInstrument(m_IocElement, IocUtility.DiscoverInstalledDriverInfo()))
                m_driverList.Items.Add(new ListViewItem(new string[] { item.Type, item.Version, item.Description }));
            m_driversListed = true;
        }
    }
}
