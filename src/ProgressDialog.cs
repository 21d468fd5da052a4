using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Modal dialog that shows a discovery running on another thread: its phase, the current step
	/// with its count, and a Cancel button that asks the discovery to stop. The discovery's events
	/// may come from any thread; they only update the state that a timer on the dialog's thread
	/// shows. The dialog closes itself once the discovery completes and it has been shown for at
	/// least the minimum display time.
	/// </summary>
	public class ProgressDialog : Form, IProgressDialog
	{
		private IContainer components;
		private Label m_descriptionLabel;
		private Label m_phaseLabel;
		private Label m_stepLabel;
		private ProgressBar m_progressBar;
		private Button m_cancelButton;
		private Timer m_timer;

		private readonly object m_lock = new object();
		private readonly int m_minDisplayMs;
		private readonly int m_cancelTimeoutMs;
		private ProgressEventHandler m_sendProgressEventList;

		// State of the current run, written by ReceiveProgressEvent and shown by the timer.
		private string m_phase;
		private string m_step;
		private int m_count;
		private int m_max;
		private bool m_completed;
		private bool m_cancelRequested;
		private bool m_abortSent;
		private DateTime m_shownTime;
		private DateTime m_cancelTime;

		/// <param name="title">The dialog's title.</param>
		/// <param name="description">The text shown above the progress.</param>
		/// <param name="minDisplayMs">The dialog stays at least this long once shown (ms).</param>
		/// <param name="cancelTimeoutMs">A cancel that has not finished after this long is followed by an abort request (ms).</param>
		public ProgressDialog(string title, string description, int minDisplayMs, int cancelTimeoutMs)
		{
			InitializeComponent();
			this.Text = title;
			m_descriptionLabel.Text = description;
			m_minDisplayMs = Math.Max(0, minDisplayMs);
			m_cancelTimeoutMs = Math.Max(0, cancelTimeoutMs);
			ResetRun();
		}

		#region IProgressDialog Members

		/// <summary>
		/// The dialog's own events (ProgressCancelClicked, ProgressAbortClicked). The discovery
		/// subscribes before each run, so a new subscriber also starts a new run: the state left
		/// by an earlier run is dropped.
		/// </summary>
		public event ProgressEventHandler SendProgressEvent
		{
			add
			{
				lock (m_lock)
				{
					ResetRun();
					m_sendProgressEventList += value;
				}
			}
			remove
			{
				lock (m_lock)
				{
					m_sendProgressEventList -= value;
				}
			}
		}

		public void ReceiveProgressEvent(object sender, ProgressEventArgs e)
		{
			lock (m_lock)
			{
				switch (e.Type)
				{
					case ProgressEventType.ProgressPhase:
					case ProgressEventType.ProgressCancelling:
						m_phase = e.Description ?? string.Empty;
						m_step = string.Empty;
						m_count = -1;
						m_max = -1;
						break;
					case ProgressEventType.OverallProgress:
						m_step = e.Description ?? string.Empty;
						m_count = e.Count;
						m_max = e.Max;
						break;
					case ProgressEventType.ProgressCompleted:
					case ProgressEventType.ProgressCancelled:
						m_completed = true;
						break;
				}
			}
		}

		/// <summary>
		/// Shows the dialog until the run completes; returns at once if it already has.
		/// </summary>
		public void ShowProgress()
		{
			lock (m_lock)
			{
				if (m_completed)
				{
					return;
				}
			}
			ShowDialog();
		}

		#endregion

		private void ResetRun()
		{
			m_phase = string.Empty;
			m_step = string.Empty;
			m_count = -1;
			m_max = -1;
			m_completed = false;
			m_cancelRequested = false;
			m_abortSent = false;
		}

		private void OnProgressEvent(ProgressEventType type)
		{
			ProgressEventHandler handler;
			lock (m_lock)
			{
				handler = m_sendProgressEventList;
			}
			if (handler != null)
			{
				handler(this, new ProgressEventArgs(type, this.Text, -1, -1, -1));
			}
		}

		private void RequestCancel()
		{
			lock (m_lock)
			{
				if (m_cancelRequested || m_completed)
				{
					return;
				}
				m_cancelRequested = true;
				m_cancelTime = DateTime.Now;
			}
			m_cancelButton.Enabled = false;
			OnProgressEvent(ProgressEventType.ProgressCancelClicked);
		}

		private void ProgressDialog_Shown(object sender, EventArgs e)
		{
			m_shownTime = DateTime.Now;
			m_cancelButton.Enabled = true;
			m_progressBar.Value = 0;
			UpdateDisplay();
			m_timer.Start();
		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			UpdateDisplay();
		}

		/// <summary>
		/// Shows the run's state; closes the dialog when the run is done, and asks for an abort
		/// when a cancel takes longer than the cancel timeout.
		/// </summary>
		private void UpdateDisplay()
		{
			bool close;
			bool abort = false;
			lock (m_lock)
			{
				m_phaseLabel.Text = m_phase;
				m_stepLabel.Text = (m_count < 0) ? m_step
					: string.Format((m_max > 0) ? "{0} ({1}/{2})" : "{0} ({1})", m_step, m_count, m_max);
				if (m_max > 0 && m_count >= 0)
				{
					m_progressBar.Maximum = m_max;
					m_progressBar.Value = Math.Min(m_count, m_max);
				}
				close = m_completed && (DateTime.Now - m_shownTime).TotalMilliseconds >= m_minDisplayMs;
				if (m_cancelRequested && !m_completed && !m_abortSent
					&& (DateTime.Now - m_cancelTime).TotalMilliseconds >= m_cancelTimeoutMs)
				{
					m_abortSent = true;
					abort = true;
				}
			}
			if (abort)
			{
				OnProgressEvent(ProgressEventType.ProgressAbortClicked);
			}
			if (close)
			{
				m_timer.Stop();
				Close();
			}
		}

		private void m_cancelButton_Click(object sender, EventArgs e)
		{
			RequestCancel();
		}

		/// <summary>
		/// The dialog cannot be closed while the discovery runs: closing it asks for a cancel.
		/// </summary>
		private void ProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			bool completed;
			lock (m_lock)
			{
				completed = m_completed;
			}
			if (!completed && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				RequestCancel();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressDialog));
			this.m_descriptionLabel = new Label();
			this.m_phaseLabel = new Label();
			this.m_stepLabel = new Label();
			this.m_progressBar = new ProgressBar();
			this.m_cancelButton = new Button();
			this.m_timer = new Timer(this.components);
			this.SuspendLayout();
			// 
			// m_descriptionLabel
			// 
			resources.ApplyResources(this.m_descriptionLabel, "m_descriptionLabel");
			this.m_descriptionLabel.Name = "m_descriptionLabel";
			// 
			// m_phaseLabel
			// 
			resources.ApplyResources(this.m_phaseLabel, "m_phaseLabel");
			this.m_phaseLabel.Name = "m_phaseLabel";
			// 
			// m_stepLabel
			// 
			resources.ApplyResources(this.m_stepLabel, "m_stepLabel");
			this.m_stepLabel.AutoEllipsis = true;
			this.m_stepLabel.Name = "m_stepLabel";
			// 
			// m_progressBar
			// 
			resources.ApplyResources(this.m_progressBar, "m_progressBar");
			this.m_progressBar.Name = "m_progressBar";
			// 
			// m_cancelButton
			// 
			resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Click += new EventHandler(this.m_cancelButton_Click);
			// 
			// m_timer
			// 
			this.m_timer.Interval = 100;
			this.m_timer.Tick += new EventHandler(this.m_timer_Tick);
			// 
			// ProgressDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.m_descriptionLabel);
			this.Controls.Add(this.m_phaseLabel);
			this.Controls.Add(this.m_stepLabel);
			this.Controls.Add(this.m_progressBar);
			this.Controls.Add(this.m_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormClosing += new FormClosingEventHandler(this.ProgressDialog_FormClosing);
			this.Shown += new EventHandler(this.ProgressDialog_Shown);
			this.ResumeLayout(false);
		}
	}
}
