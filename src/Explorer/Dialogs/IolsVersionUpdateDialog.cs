using Agilent.TMFramework.Connectivity.Explorer.Dialogs.IolsVersionUpdate;
using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs
{
    /// <summary>
    /// Dialog to display the installed and available IO library versions and to allow the user to download the installer.
    /// </summary>
    public partial class IolsVersionUpdateDialog : Form, IIolsVersionUpdateDialog
    {
        private IolsVersionUpdateController _controller;

        /// <summary>
        /// Constructor for this dialog.  It creates and inits the controller.
        /// </summary>
        public IolsVersionUpdateDialog(ApplicationServices services)
        {
            InitializeComponent();

            // Created after InitializeComponent so every control exists before the controller
            // holds this view.
            _controller = new IolsVersionUpdateController(this, services);
        }

        #region IIolsVersionUpdateDialog Members

        /// <summary>
        /// Tells the ActivityIndicator to Start.
        /// </summary>
        public void StartActivityIndicator()
        {
            activityIndicator1.Visible = true;
            activityIndicator1.Start();
        }

        /// <summary>
        /// Tells the ActivityIndicator to Stop.
        /// </summary>
        public void StopActivityIndicator()
        {
            activityIndicator1.Stop();
            activityIndicator1.Visible = false;
        }

        /// <summary>
        /// Tells the dialog to prompt the user to download.
        /// </summary>
        /// <param name="statusDescription">The type of update that is available</param>
        /// <param name="versionId">The version that is available</param>
        public void NewVersionAvailable(string statusDescription, string versionId)
        {
            _lblUpdateStatus.Text = statusDescription;
            _lblAvailableVersion.Text = versionId;

            _btnDownload.Enabled = true;
            _btnNotNow.Enabled = true;
            _btnViewReadme.Enabled = true;
            _cbSkipVersion.Enabled = true;
            label2.Enabled = true;
        }

        /// <summary>
        /// Sets the update status text.
        /// </summary>
        public string UpdateStatusDescription
        {
            set { _lblUpdateStatus.Text = value; }
            get { return _lblUpdateStatus.Text; }
        }

        /// <summary>
        /// Sets the current version text.
        /// </summary>
        public string CurrentVersion
        {
            set { _lblCurrentVersion.Text = value; }
            get { return _lblCurrentVersion.Text; }
        }

        /// <summary>
        /// Sets the available version text.
        /// </summary>
        public string AvailableVersion
        {
            set { _lblAvailableVersion.Text = value; }
            get { return _lblAvailableVersion.Text; }
        }

        /// <summary>
        /// Sets the Skip Version checkbox.
        /// </summary>
        public bool VersionSkipped
        {
            // Assigning a different value raises CheckedChanged and so calls ChangeSkippedVersion
            // on the controller. UpdateCheckDisabled does the same with ChangeDownloadEnableState.
            set { _cbSkipVersion.Checked = value; }
            get { return _cbSkipVersion.Checked; }
        }

        /// <summary>
        /// Sets the Check for Updates checkbox.
        /// </summary>
        public bool UpdateCheckDisabled
        {
            set { _cbDisableUpdateChecks.Checked = value; }
            get { return _cbDisableUpdateChecks.Checked; }
        }

        /// <summary>
        /// Disables any controls that shouldn't be activated because of an error condition.  This is public
        /// to enable calling after a web service error occurs.
        /// </summary>
        public void SetUnavailableState()
        {
            // No available version is known after an error, so its label is hidden.
            _lblAvailableVersion.Visible = false;
            _btnViewReadme.Enabled = false;
            _cbSkipVersion.Enabled = false;
            // The disable-checks box stays enabled in every state so the user can always change
            // that setting.
            _cbDisableUpdateChecks.Enabled = true;
            _btnNotNow.Enabled = false;
            _btnDownload.Enabled = false;
        }

        private void IolsVersionUpdateDialog_Load(object sender, EventArgs e)
        {
            // The installed version is read back from the label. CurrentVersion must therefore be
            // set before the dialog is shown, or the controller gets the designer placeholder
            // "version".
            _controller.InstalledVersion = _lblCurrentVersion.Text;
            _controller.GetVersionInfo();
        }

        /// <summary>
        /// Enables the controls that apply when a new update is available.
        /// </summary>
        public void SetAvailableState()
        {
            _lblAvailableVersion.Visible = true;
            _btnViewReadme.Enabled = true;
            _cbSkipVersion.Enabled = true;
            _cbDisableUpdateChecks.Enabled = true;
            _btnNotNow.Enabled = true;
            _btnDownload.Enabled = true;
        }

        /// <summary>
        /// Disables any controls that shouldn't be activated because of a current version is installed.
        /// </summary>
        public void SetStateIsCurrent()
        {
            _lblAvailableVersion.Visible = true;
            _btnViewReadme.Enabled = false;
            _cbSkipVersion.Enabled = false;
            _cbDisableUpdateChecks.Enabled = true;
            _btnNotNow.Enabled = false;
            _btnDownload.Enabled = false;
        }

        /// <summary>
        /// Disables any controls that shouldn't be activated because of the user disabling future update checks.
        /// </summary>
        public void SetUpdatesDisabled()
        {
            _lblAvailableVersion.Visible = false;
            _btnViewReadme.Enabled = false;
            _cbSkipVersion.Enabled = false;
            _cbDisableUpdateChecks.Enabled = true;
            _btnNotNow.Enabled = false;
            _btnDownload.Enabled = false;
        }

        /// <summary>
        /// Disables any controls that shouldn't be activated because of a new version being skipped.
        /// </summary>
        public void SetVersionSkipped()
        {
            _lblAvailableVersion.Visible = false;
            _btnViewReadme.Enabled = false;
            _cbSkipVersion.Enabled = false;
            // Setting Checked raises CheckedChanged, which calls ChangeSkippedVersion(true) on the
            // controller. The event fires even though the box is disabled at this point.
            _cbSkipVersion.Checked = true;
            _cbSkipVersion.Enabled = true;
            _cbDisableUpdateChecks.Enabled = true;
            _btnNotNow.Enabled = false;
            _btnDownload.Enabled = false;
        }

        /// <summary>
        /// This is an explicit implementation, so the unqualified call binds to Form.ShowDialog and
        /// not back to this method.
        /// </summary>
        DialogResult IIolsVersionUpdateDialog.ShowDialog()
        {
            return ShowDialog();
        }
        #endregion

        /// <summary>
        /// Pass the View Readme button click to the controller.
        /// </summary>
        private void _btnViewReadme_Click(object sender, EventArgs e)
        {
            _controller.ViewReadme();
        }

        /// <summary>
        /// Pass the Download button click to the controller.
        /// </summary>
        private void _btnDownload_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so the dialog closes once this handler returns. It
            // is also the AcceptButton, so Enter triggers it while it is enabled.
            _controller.InitiateDownload();
        }

        /// <summary>
        /// Pass the Check for Updates checkbox click to the controller.
        /// </summary>
        private void _cbDisableUpdateChecks_CheckedChanged(object sender, EventArgs e)
        {
            // true means automatic update checks are turned off.
            _controller.ChangeDownloadEnableState(_cbDisableUpdateChecks.Checked);
        }

        /// <summary>
        /// Pass the Skip Version checkbox click to the controller.
        /// </summary>
        private void _cbSkipVersion_CheckedChanged(object sender, EventArgs e)
        {
            _controller.ChangeSkippedVersion(_cbSkipVersion.Checked);
        }

        /// <summary>
        /// Pass the help request to the controller.
        /// </summary>
        private void IolsVersionUpdateDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _controller.HelpRequested();
            // Marking the event handled keeps the help request from being passed on to the parent
            // control.
            hlpevent.Handled = true;
        }

        private void _btnHelp_Click(object sender, EventArgs e)
        {
            // This takes the same path as F1 help. The button has no DialogResult, so the dialog
            // stays open.
            _controller.HelpRequested();
        }
    }
}
