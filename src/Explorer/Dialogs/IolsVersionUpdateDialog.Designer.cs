namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs
{
    partial class IolsVersionUpdateDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IolsVersionUpdateDialog));
            this._lblUpdateStatus = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._lblCurrentVersion = new System.Windows.Forms.Label();
            this._lblAvailableVersion = new System.Windows.Forms.Label();
            this._btnViewReadme = new System.Windows.Forms.Button();
            this._cbSkipVersion = new System.Windows.Forms.CheckBox();
            this._btnQuit = new System.Windows.Forms.Button();
            this._btnDownload = new System.Windows.Forms.Button();
            this._btnNotNow = new System.Windows.Forms.Button();
            this._cbDisableUpdateChecks = new System.Windows.Forms.CheckBox();
            this.activityIndicator1 = new Agilent.TMFramework.Connectivity.Model.Controls.ActivityIndicator();
            this._btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lblUpdateStatus
            // 
            this._lblUpdateStatus.AutoSize = true;
            this._lblUpdateStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblUpdateStatus.Location = new System.Drawing.Point(43, 9);
            this._lblUpdateStatus.Name = "_lblUpdateStatus";
            this._lblUpdateStatus.Size = new System.Drawing.Size(47, 15);
            this._lblUpdateStatus.TabIndex = 0;
            this._lblUpdateStatus.Text = "label1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(43, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Installed version: ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(43, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Available version: ";
            // 
            // _lblCurrentVersion
            // 
            this._lblCurrentVersion.AutoSize = true;
            this._lblCurrentVersion.Location = new System.Drawing.Point(137, 46);
            this._lblCurrentVersion.Name = "_lblCurrentVersion";
            this._lblCurrentVersion.Size = new System.Drawing.Size(41, 13);
            this._lblCurrentVersion.TabIndex = 3;
            this._lblCurrentVersion.Text = "version";
            // 
            // _lblAvailableVersion
            // 
            this._lblAvailableVersion.AutoSize = true;
            this._lblAvailableVersion.Location = new System.Drawing.Point(137, 77);
            this._lblAvailableVersion.Name = "_lblAvailableVersion";
            this._lblAvailableVersion.Size = new System.Drawing.Size(41, 13);
            this._lblAvailableVersion.TabIndex = 4;
            this._lblAvailableVersion.Text = "version";
            // 
            // _btnViewReadme
            // 
            this._btnViewReadme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnViewReadme.Enabled = false;
            this._btnViewReadme.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnViewReadme.Location = new System.Drawing.Point(354, 77);
            this._btnViewReadme.Name = "_btnViewReadme";
            this._btnViewReadme.Size = new System.Drawing.Size(106, 23);
            this._btnViewReadme.TabIndex = 5;
            this._btnViewReadme.Text = "View Readme";
            this._btnViewReadme.UseVisualStyleBackColor = true;
            this._btnViewReadme.Click += new System.EventHandler(this._btnViewReadme_Click);
            // 
            // _cbSkipVersion
            // 
            this._cbSkipVersion.AutoSize = true;
            this._cbSkipVersion.Location = new System.Drawing.Point(46, 143);
            this._cbSkipVersion.Name = "_cbSkipVersion";
            this._cbSkipVersion.Size = new System.Drawing.Size(103, 17);
            this._cbSkipVersion.TabIndex = 6;
            this._cbSkipVersion.Text = "Skip this version";
            this._cbSkipVersion.UseVisualStyleBackColor = true;
            this._cbSkipVersion.CheckedChanged += new System.EventHandler(this._cbSkipVersion_CheckedChanged);
            // 
            // _btnQuit
            // 
            this._btnQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnQuit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnQuit.Location = new System.Drawing.Point(385, 237);
            this._btnQuit.Name = "_btnQuit";
            this._btnQuit.Size = new System.Drawing.Size(75, 23);
            this._btnQuit.TabIndex = 8;
            this._btnQuit.Text = "Quit";
            this._btnQuit.UseVisualStyleBackColor = true;
            // 
            // _btnDownload
            // 
            this._btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnDownload.Enabled = false;
            this._btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnDownload.Location = new System.Drawing.Point(212, 237);
            this._btnDownload.Name = "_btnDownload";
            this._btnDownload.Size = new System.Drawing.Size(75, 23);
            this._btnDownload.TabIndex = 9;
            this._btnDownload.Text = "Download";
            this._btnDownload.UseVisualStyleBackColor = true;
            this._btnDownload.Click += new System.EventHandler(this._btnDownload_Click);
            // 
            // _btnNotNow
            // 
            this._btnNotNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnNotNow.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this._btnNotNow.Enabled = false;
            this._btnNotNow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnNotNow.Location = new System.Drawing.Point(76, 237);
            this._btnNotNow.Name = "_btnNotNow";
            this._btnNotNow.Size = new System.Drawing.Size(73, 23);
            this._btnNotNow.TabIndex = 10;
            this._btnNotNow.Text = "Not Now";
            this._btnNotNow.UseVisualStyleBackColor = true;
            this._btnNotNow.Visible = false;
            // 
            // _cbDisableUpdateChecks
            // 
            this._cbDisableUpdateChecks.AutoSize = true;
            this._cbDisableUpdateChecks.Location = new System.Drawing.Point(46, 178);
            this._cbDisableUpdateChecks.Name = "_cbDisableUpdateChecks";
            this._cbDisableUpdateChecks.Size = new System.Drawing.Size(184, 17);
            this._cbDisableUpdateChecks.TabIndex = 7;
            this._cbDisableUpdateChecks.Text = "Disable automatic update checks";
            this._cbDisableUpdateChecks.UseVisualStyleBackColor = true;
            this._cbDisableUpdateChecks.CheckedChanged += new System.EventHandler(this._cbDisableUpdateChecks_CheckedChanged);
            // 
            // activityIndicator1
            // 
            this.activityIndicator1.BackColor = System.Drawing.Color.Transparent;
            this.activityIndicator1.Counter = 0;
            this.activityIndicator1.Location = new System.Drawing.Point(7, 8);
            this.activityIndicator1.Name = "activityIndicator1";
            this.activityIndicator1.Size = new System.Drawing.Size(32, 34);
            this.activityIndicator1.TabIndex = 11;
            this.activityIndicator1.TimeStep = 200;
            // 
            // _btnHelp
            // 
            this._btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnHelp.Location = new System.Drawing.Point(299, 237);
            this._btnHelp.Name = "_btnHelp";
            this._btnHelp.Size = new System.Drawing.Size(75, 23);
            this._btnHelp.TabIndex = 12;
            this._btnHelp.Text = "Help";
            this._btnHelp.UseVisualStyleBackColor = true;
            this._btnHelp.Click += new System.EventHandler(this._btnHelp_Click);
            // 
            // IolsVersionUpdateDialog
            // 
            this.AcceptButton = this._btnDownload;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnQuit;
            this.ClientSize = new System.Drawing.Size(484, 272);
            this.Controls.Add(this._btnHelp);
            this.Controls.Add(this.activityIndicator1);
            this.Controls.Add(this._btnNotNow);
            this.Controls.Add(this._btnDownload);
            this.Controls.Add(this._btnQuit);
            this.Controls.Add(this._cbDisableUpdateChecks);
            this.Controls.Add(this._cbSkipVersion);
            this.Controls.Add(this._btnViewReadme);
            this.Controls.Add(this._lblAvailableVersion);
            this.Controls.Add(this._lblCurrentVersion);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._lblUpdateStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IolsVersionUpdateDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "IO Library Update Status";
            this.Load += new System.EventHandler(this.IolsVersionUpdateDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IolsVersionUpdateDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _lblUpdateStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _lblCurrentVersion;
        private System.Windows.Forms.Label _lblAvailableVersion;
        private System.Windows.Forms.Button _btnViewReadme;
        private System.Windows.Forms.CheckBox _cbSkipVersion;
        private System.Windows.Forms.CheckBox _cbDisableUpdateChecks;
        private System.Windows.Forms.Button _btnQuit;
        private System.Windows.Forms.Button _btnDownload;
        private System.Windows.Forms.Button _btnNotNow;
        private Agilent.TMFramework.Connectivity.Model.Controls.ActivityIndicator activityIndicator1;
        private System.Windows.Forms.Button _btnHelp;
    }
}
