/*
 * A user control that shows one element's title, description, status text and status icon, and
 * raises an event when the user asks to modify properties or clear a warning. UpdatePropertiesView
 * fills these from the element's display state and verified sub-state through the static
 * status-string and icon lookups, then calls the overridable UpdateDetailedView hook. The icons
 * are loaded lazily, once, into a static table that every instance shares. The DetailedView flag
 * is also static, so it carries across views. Subclasses call the base update first and then
 * replace the title and description with their own.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// This is the user control that implements the root element properties view.
    /// </summary>
    /// <remarks>This class must follow very closely with the VS.NET generated control or
    /// it will not work.</remarks>
    public class IocElementPropertiesView : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Button m_viewDetailsButton;
        private System.Windows.Forms.Label labelViewTitle;
        private System.Windows.Forms.Label lblDescriptionShadow;
        private System.Windows.Forms.Label lblWarningShadow;
        private System.Windows.Forms.Button buttonModify;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.ToolTip m_toolTips;
        private System.Windows.Forms.PictureBox pbStatus;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Backing store for DetailedView and DetailedViewPersistentState, shared by every view
        /// instance. ViewDetails uses the per-instance m_detailedView instead, and the two flags
        /// are independent.
        /// </summary>
        private static bool s_detailedView;

        /// <summary>
        /// Backing delegate for the explicit event accessors below. It stays null until a handler
        /// subscribes.
        /// </summary>
        private IocElementPropertiesViewEventHandler m_propertiesViewEvent;

        public event IocElementPropertiesViewEventHandler SendPropertiesViewEvent
        {
            add
            {
                m_propertiesViewEvent += value;
            }
            remove
            {
                m_propertiesViewEvent -= value;
            }
        }

        /// <summary>
        /// The null check means a view with no subscribers ignores Modify and ClearWarning clicks
        /// instead of throwing.
        /// </summary>
        protected virtual void OnPropertiesViewEvent(IocElementPropertiesViewEventArgs e)
        {
            if (m_propertiesViewEvent != null)
                m_propertiesViewEvent(this, e);
        }

        protected IocElement m_IocElement;
        protected IocModel m_IocModel;
        /// <summary>
        /// Set from services in the three-argument constructor, or replaced by
        /// UseStandAloneHelpFile. It stays null after the parameterless constructor.
        /// </summary>
        protected HelpWrapper m_help = null;
        protected SettingsManager m_settings;
        protected ApplicationServices m_services;
        protected bool m_detailedView;

        #region Properties

        public IocElement IocElement
        {
            get { return m_IocElement; }
        }

        public static bool DetailedViewPersistentState
        {
            get { return s_detailedView; }
            set { s_detailedView = value; }
        }

        /// <summary>
        /// Reads and writes the static flag, so setting it on one view changes what every other
        /// view sees.
        /// </summary>
        public bool DetailedView
        {
            get 
            {
                return DetailedViewPersistentState;
            }
            set { DetailedViewPersistentState = value; }
        }

        public string ViewTitle
        {
            get { return labelViewTitle.Text; }
            set { labelViewTitle.Text = value; }
        }

        public bool ViewTitleVisible
        {
            get { return labelViewTitle.Visible; }
            set { labelViewTitle.Visible = value; }
        }

        public string ViewDescription
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public bool ViewDescriptionVisible
        {
            get { return lblDescription.Visible; }
            set { lblDescription.Visible = value; }
        }

        public string ViewStatus
        {
            get { return lblWarning.Text; }
            set { lblWarning.Text = value; }
        }

        public bool ViewStatusVisible
        {
            get { return lblWarning.Visible; }
            // Toggles the shadow label together with the warning text so that the shadow is never
            // shown on its own. ViewDescriptionVisible has no such pairing with
            // lblDescriptionShadow.
            set { lblWarning.Visible = value; lblWarningShadow.Visible = value; }
        }

        /// <summary>
        /// Write-only. Assigning null clears the picture box image.
        /// </summary>
        public Bitmap StatusIconBitmap
        {
            set { pbStatus.Image = value; }
        }

        public bool StatusIconVisible
        {
            get { return pbStatus.Visible; }
            set { pbStatus.Visible = value; }
        }

        public bool ViewDetails
        {
            get { return m_detailedView; }
            set { m_detailedView = value; }
        }

        public bool ChangePropertiesVisible
        {
            get { return buttonModify.Visible; }
            set { buttonModify.Visible = value; }
        }

        #endregion

        #region ElementStatus

        /// <summary>
        /// Keyed by each IocElementDisplayState member name. A value is a Bitmap, or null when the
        /// image resource for that state was not found.
        /// </summary>
        private static Hashtable s_statusIcons;

        /// <summary>
        /// The first call fills the table. The lookup uses the enum's name, so Failed reads key
        /// "Failed", which was loaded from the "Error" image. A state whose image was missing
        /// returns null, because casting null to Bitmap succeeds.
        /// </summary>
        public static Bitmap GetElementStatusIconForDisplayState(IocElementDisplayState displayState)
        {
            if (s_statusIcons == null)
            {
                LoadIcons(typeof(IocElementPropertiesView));
            }
            string key = displayState.ToString();
            return (Bitmap)s_statusIcons[key];
        }
        /// <summary>
        /// Maps a display state to a localized status string. Only Unknown and Verified look at
        /// verifiedState: Unknown with NoCheckAllowed picks the "checks off" text, and Verified
        /// picks its text by sub-state.
        /// </summary>
        public static string GetStatusStringForDisplayState(IocElementDisplayState displayState, IocElementVerifiedSubState verifiedState)
        {
            string sState;

            switch (displayState)
            {
                case IocElementDisplayState.Default:
                    //Default IocElementPropertiesView warning
                    sState = ResMgr.GetString("Element_TextForIcon_None");
                    break;

                case IocElementDisplayState.Disabled:
                    // IocElementPropertiesView warning indicated that element was disabled
                    sState = ResMgr.GetString("Element_TextForIcon_Disabled");
                    break;

                case IocElementDisplayState.ParentDisabled:
                    // element is fine, but parent is disabled
                    sState = ResMgr.GetString("Element_TextForIcon_ParentDisabled");
                    break;

                case IocElementDisplayState.Failed:
                    // IocElementPropertiesView status string indicating element could not be verified
                    sState = ResMgr.GetString("Element_TextForIcon_Failed");
                    break;

                case IocElementDisplayState.New:
                    sState = ResMgr.GetString("Element_TextForIcon_New");
                    break;

                case IocElementDisplayState.Unknown:
                    sState = (verifiedState == IocElementVerifiedSubState.NoCheckAllowed)
                      ? ResMgr.GetString("Element_TextForIcon_UnknownStateAndChecksOff")
                      : ResMgr.GetString("Element_TextForIcon_Unknown");
                    break;

                case IocElementDisplayState.Verified:
                    // The sub-states are tested in order. Any sub-state not listed here,
                    // NoCheckAllowed for example, falls through to the "verified nothing" text.
                    if (verifiedState == IocElementVerifiedSubState.NoSubState)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_Verified");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.AllVerified)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_FullyVerified");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.ListenerCheckOnly)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_VerifiedListner");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.IdnCheckOnly)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_VerifiedIdn");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.PlugAndPlayVerified)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_VerifiedPlugAndPlay");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.RegistryInfoOnly)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_RegistryVerifiedOnly");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.MacAddressVerified)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_MacAddressVerified");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.WebPageVerified)
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_WebInfoVerified");
                    }
                    else if (verifiedState == IocElementVerifiedSubState.PxiRmVerified)
                    {
                        sState = ResMgr.GetString("PxiVerifiedState_ResourceManager");
                    }
                    else
                    {
                        sState = ResMgr.GetString("Element_TextForIcon_VerifiedNothing");
                    }
                    break;

                case IocElementDisplayState.Warning:
                    sState = ResMgr.GetString("Element_TextForIcon_Warning");
                    break;

                // Display-state values not covered above get the same text as Default.
                default:
                    sState = ResMgr.GetString("Element_TextForIcon_None");
                    break;
            }
            return sState;
        }
        /// <summary>
        /// Builds each resource name as the type's namespace + ".Model.Images." + base name +
        /// ".png". For example, Verified in namespace Agilent.TMFramework.Connectivity becomes
        /// "Agilent.TMFramework.Connectivity.Model.Images.Check.png". Unknown and ParentDisabled
        /// share one image. Default, and any name not listed, use an empty base name.
        /// </summary>
        private static void LoadIcons(Type t)
        {
            string ns = t.Namespace;
            string ext = ".png";

            // The table is created before it is filled. Enum.GetNames returns distinct names, so
            // the Add calls below never hit a duplicate key.
            s_statusIcons = new Hashtable();

            string[] states = Enum.GetNames(typeof(Agilent.TMFramework.Connectivity.IocElementDisplayState));
            foreach (string s in states)
            {
                string resourceNameBaseString = string.Empty;

                switch (s)
                {
                    case "Verified":
                        resourceNameBaseString = "Check";
                        break;

                    case "Failed":
                        resourceNameBaseString = "Error";
                        break;

                    case "Unknown":
                    case "ParentDisabled":
                        resourceNameBaseString = "Unknown";
                        break;

                    case "Disabled":
                        resourceNameBaseString = "forbidden";
                        break;

                    case "New":
                        resourceNameBaseString = "star_yellow";
                        break;

                    case "Warning":
                        resourceNameBaseString = "warning";
                        break;

                    case "Default":
                        resourceNameBaseString = string.Empty;
                        break;

                    default:
                        resourceNameBaseString = string.Empty;
                        break;
                }

                string name = ns + @".Model.Images." + resourceNameBaseString + ext;
                Stream stream = t.Assembly.GetManifestResourceStream(name);
                Bitmap bmp;
                // GetManifestResourceStream returns null when no resource has that name. The state
                // is then stored with a null bitmap rather than left out, so lookups return null
                // instead of missing the key.
                if (stream != null)
                {
                    bmp = new Bitmap(stream);
                }
                else
                {
                    bmp = null;
                }
                s_statusIcons.Add(s, bmp);
            }
        }

        #endregion

        public IocElementPropertiesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// services must be non-null, because its help wrapper and settings manager are read here
        /// without a check.
        /// </summary>
        public IocElementPropertiesView(IocElement element, IocModel model, ApplicationServices services)
        {
            InitializeComponent();

            m_IocElement = element;
            m_IocModel = model;
            m_services = services;
            m_help = services.HelpWrapper;
            m_settings = services.SettingsManager;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocElementPropertiesView));
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_viewDetailsButton = new System.Windows.Forms.Button();
            this.buttonModify = new System.Windows.Forms.Button();
            this.labelViewTitle = new System.Windows.Forms.Label();
            this.pbStatus = new System.Windows.Forms.PictureBox();
            this.lblDescriptionShadow = new System.Windows.Forms.Label();
            this.lblWarningShadow = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(151)))), ((int)(((byte)(183)))), ((int)(((byte)(245)))));
            this.lblDescription.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblDescription.Name = "lblDescription";
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.AutoEllipsis = true;
            this.lblWarning.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(151)))), ((int)(((byte)(183)))), ((int)(((byte)(245)))));
            this.lblWarning.CausesValidation = false;
            this.lblWarning.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblWarning.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.UseMnemonic = false;
            // 
            // m_viewDetailsButton
            // 
            resources.ApplyResources(this.m_viewDetailsButton, "m_viewDetailsButton");
            this.m_viewDetailsButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_viewDetailsButton.Name = "m_viewDetailsButton";
            this.m_toolTips.SetToolTip(this.m_viewDetailsButton, resources.GetString("m_viewDetailsButton.ToolTip"));
            this.m_viewDetailsButton.UseVisualStyleBackColor = false;
            this.m_viewDetailsButton.Click += new System.EventHandler(this.m_viewDetailsButton_Click);
            // 
            // buttonModify
            // 
            resources.ApplyResources(this.buttonModify, "buttonModify");
            this.buttonModify.AutoEllipsis = true;
            this.buttonModify.BackColor = System.Drawing.SystemColors.Control;
            this.buttonModify.CausesValidation = false;
            this.buttonModify.Name = "buttonModify";
            this.m_toolTips.SetToolTip(this.buttonModify, resources.GetString("buttonModify.ToolTip"));
            this.buttonModify.UseVisualStyleBackColor = false;
            this.buttonModify.Click += new System.EventHandler(this.buttonModify_Click);
            // 
            // labelViewTitle
            // 
            resources.ApplyResources(this.labelViewTitle, "labelViewTitle");
            this.labelViewTitle.AutoEllipsis = true;
            this.labelViewTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelViewTitle.CausesValidation = false;
            this.labelViewTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelViewTitle.ForeColor = System.Drawing.Color.White;
            this.labelViewTitle.Name = "labelViewTitle";
            this.labelViewTitle.UseMnemonic = false;
            // 
            // pbStatus
            // 
            this.pbStatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbStatus, "pbStatus");
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.TabStop = false;
            // 
            // lblDescriptionShadow
            // 
            resources.ApplyResources(this.lblDescriptionShadow, "lblDescriptionShadow");
            this.lblDescriptionShadow.BackColor = System.Drawing.Color.DarkGray;
            this.lblDescriptionShadow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDescriptionShadow.Name = "lblDescriptionShadow";
            // 
            // lblWarningShadow
            // 
            resources.ApplyResources(this.lblWarningShadow, "lblWarningShadow");
            this.lblWarningShadow.BackColor = System.Drawing.Color.DarkGray;
            this.lblWarningShadow.CausesValidation = false;
            this.lblWarningShadow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblWarningShadow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWarningShadow.Name = "lblWarningShadow";
            this.lblWarningShadow.UseMnemonic = false;
            // 
            // IocElementPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.lblWarningShadow);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDescriptionShadow);
            this.Controls.Add(this.labelViewTitle);
            this.Controls.Add(this.m_viewDetailsButton);
            this.Controls.Add(this.buttonModify);
            this.Controls.Add(this.pbStatus);
            this.DoubleBuffered = true;
            this.Name = "IocElementPropertiesView";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.IocElementPropertiesView_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// This method handles update of the view.
        /// We don't want to have wizard pages handle ViewDetails and show more or less of the dialog.
        /// </summary>
        public virtual void UpdatePropertiesView()
        {
            // The resource string is a format whose {0} is replaced by the element's DisplayName.
            string viewTitle = Agilent.TMFramework.Connectivity.ResMgr.GetString("Element_ViewTitle");
            viewTitle = String.Format(viewTitle, m_IocElement.DisplayName);
            this.ViewTitle = viewTitle;
            ViewTitleVisible = true;

            string viewDescription = Agilent.TMFramework.Connectivity.ResMgr.GetString("Element_ViewDescription");
            this.ViewDescription = viewDescription;
            ViewDescriptionVisible = true;

            // Use DisplayState/VerifiedState to determine what status string to display.
            IocElementDisplayState displayState = m_IocElement.DisplayState;
            IocElementVerifiedSubState verifiedState = m_IocElement.VerifiedState;

            // Get the string...
            string displayString = GetStatusStringForDisplayState( displayState, verifiedState );
            this.ViewStatus = displayString;
            ViewStatusVisible = true;

            // Get the icon as a Bitmap
            if (displayState == IocElementDisplayState.Default)
            {
                StatusIconVisible = false;
            }
            else
            {
                StatusIconVisible = true;
                Bitmap bitmapToDisplay = GetElementStatusIconForDisplayState(displayState);
                StatusIconBitmap = bitmapToDisplay;
                m_toolTips.SetToolTip(pbStatus, displayString);
            }
            
            // The details button appears only when there is something to show. Failed with a
            // non-empty reason is checked first, then Warning with a non-empty augmented reason.
            // Both reason strings must be non-null when their flag is set, because Length is read
            // directly.
            if (m_IocElement.Failed && m_IocElement.FailedReason.Length > 0)
            {
                m_viewDetailsButton.Visible = true;
            }
            else if (m_IocElement.Warning && m_IocElement.AugmentedWarningReason.Length > 0)
            {
                m_viewDetailsButton.Visible = true;
            }
            else
            {
                m_viewDetailsButton.Visible = false;
            }
            
            // The hook is called last, so overrides see the title, description and status already
            // set.
            UpdateDetailedView();
        }

        /// <summary>
        /// Empty in the base. Subclasses override it to show or hide their extra controls.
        /// </summary>
        public virtual void UpdateDetailedView()
        {
        }

        /// <summary>
        /// Returns baseTitle unchanged when it has no "{0}". Otherwise it fills the placeholder
        /// with FriendlyName, or with HashKey when FriendlyName is empty. For example, "{0}
        /// Properties" with an empty friendly name becomes the hash key followed by " Properties".
        /// Both names must be non-null.
        /// </summary>
        public string FormatPropertyViewTitleWithDisplayName(string baseTitle, IocElement element)
        {
            if (baseTitle.IndexOf("{0}") < 0)
                return baseTitle;
            else
            {
                if (element.FriendlyName.Length > 0)
                    return String.Format(baseTitle, element.FriendlyName);
                else
                    return String.Format(baseTitle, element.HashKey);
            }
        }

        /// <summary>
        /// Raises the Change button to the top of the z-order, for example above controls a
        /// subclass has added over it.
        /// </summary>
        public void BringChangeButtonToFront()
        {
            buttonModify.BringToFront();
        }

        /// <summary>
        /// Empty in the base. Subclasses override it to open their own help topic.
        /// </summary>
        public virtual void ShowHelp()
        { }

        /// <summary>
        /// Updates the specified tooltip to contain the full text of the supplied TextBox if
        /// such text has caused the TextBox to scroll. Otherwise, the tooltip is set to the
        /// supplied default text.
        /// </summary>
        /// <param name="textBox">The TextBox to examine.</param>
        /// <param name="defaultTip">The tip to supply when the TextBox isn't scrolling.</param>
        /// <param name="tipControl">The tooltip to update.</param>
        public void UpdateTooltip(TextBox textBox, string defaultTip, ToolTip tipControl)
        {
            // With empty text, the method returns before touching the tooltip, so defaultTip is
            // not applied and any earlier tip stays.
            if(textBox.Text.Length == 0)
            {
                return;
            }
            // measure the unformatted text to determine if ttSymbol has scrolled.
            using(Graphics g = this.CreateGraphics())
            {
                SizeF stringSize = new SizeF();
                stringSize = g.MeasureString(textBox.Text, textBox.Font);
                // The text is measured with this control's Graphics but the text box's font. The
                // measured width is truncated to an int and compared with the box's outer width.
                // Example: 120.7 measured against a width of 120 gives 120, which does not exceed
                // 120, so the default tip is used.
                if((int)stringSize.Width > textBox.Size.Width)
                {
                    tipControl.SetToolTip(textBox, textBox.Text);
                }
                else
                {
                    tipControl.SetToolTip(textBox, defaultTip);
                }
            }
        }

        protected void UseStandAloneHelpFile(string HelpFilePath)
        {
            // A null or empty path leaves the current help wrapper in place.
            if(HelpFilePath == null || HelpFilePath == string.Empty)
                return;
            m_help = new HelpWrapper(HelpFilePath);
        }

        /// <summary>
        /// An empty topic does nothing. Otherwise m_help must already have been set, either by the
        /// three-argument constructor or by UseStandAloneHelpFile.
        /// </summary>
        protected void ShowAceHelp(string topic)
        {
            if(topic.Length == 0)
            {
                return;
            }
            m_help.ShowHelp(this,HelpNavigator.KeywordIndex, topic);
        }
        
        #region Event Procedure

        /// <summary>
        /// The view only announces the request. The subscriber opens the editor or changes the
        /// element.
        /// </summary>
        private void buttonModify_Click(object sender, EventArgs e)
        {
            IocElementPropertiesViewEventArgs args = new IocElementPropertiesViewEventArgs(IocElementPropertiesViewEventType.ModifyProperties);
            OnPropertiesViewEvent(args);
        }

        /// <summary>
        /// Opens the warnings dialog modally. ClearWarning is raised only when the user closes it
        /// with OK and has chosen to clear the resource. Cancel, or OK without that choice, raises
        /// nothing.
        /// </summary>
        private void m_viewDetailsButton_Click(object sender, EventArgs e)
        {
            // Show the Warnings dialog
            IocElementWarningsDialog warningsDialog = new IocElementWarningsDialog(m_IocElement, m_help);
            DialogResult answer = warningsDialog.ShowDialog();
            if (answer == DialogResult.OK)
            {
                if (warningsDialog.ClearResource)
                {
                    IocElementPropertiesViewEventArgs args = new IocElementPropertiesViewEventArgs(IocElementPropertiesViewEventType.ClearWarning);
                    OnPropertiesViewEvent(args);
                }
            }
        }

        /// <summary>
        /// Paints a vertical light-to-dark gradient behind the title. When the control is scrolled,
        /// DisplayRectangle.Y is negative, and the gradient is drawn at that offset only while part
        /// of the title is still in view. Example: a title 24 px high scrolled by 10 gives Y = -10
        /// and is drawn; scrolled by 30, it is skipped.
        /// </summary>
        private void IocElementPropertiesView_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = ((Control)sender).DisplayRectangle;
            Rectangle title = this.labelViewTitle.ClientRectangle;
            if (title.Height > Math.Abs(rect.Y))
            {
                Color Top = ControlPaint.Light(Color.CornflowerBlue);
                Color Bottom = ControlPaint.Dark(Color.CornflowerBlue, 0.05f);
                title.Y = rect.Y;

                using (LinearGradientBrush gradientBrush = new LinearGradientBrush(title,
             Top, Bottom, 90, false))
                {
                    e.Graphics.FillRectangle(gradientBrush, title);
                }
            }
        }
        
        #endregion
    }
}
