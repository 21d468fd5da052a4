/*
 * Draws a ring of eight dots with one of them highlighted. Each 200 ms timer tick advances the
 * highlighted index modulo eight and repaints, and painting shows nothing while the timer is off.
 * Start and Stop switch the timer, repaint and raise ActivityBegin or ActivityComplete. Counter,
 * with its increment and decrement, is kept apart from the animation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
	/// <summary>
	/// A ring of dots, one of them highlighted and moving on every time step while work is in
	/// progress. Counter is kept for the owner's count of outstanding work.
	/// </summary>
	public class ActivityIndicator : UserControl
	{
		private const int Dots = 8;
		private readonly Timer _timer = new Timer();
		private int _step;

		public ActivityIndicator()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			_timer.Interval = 200;
			_timer.Tick += delegate
			{
				// From 7 the step wraps to 0, so the highlight circles the ring.
				_step = (_step + 1) % Dots;
				Invalidate();
			};
		}

		/// <summary>Raised by Start.</summary>
		public event EventHandler ActivityBegin;
		/// <summary>Raised by Stop.</summary>
		public event EventHandler ActivityComplete;

		public int Counter { get; set; }

		/// <summary>Milliseconds between animation steps.</summary>
		public int TimeStep
		{
			get { return _timer.Interval; }
			// Values below 1 become 1, as a Forms timer rejects an interval under 1.
			set { _timer.Interval = Math.Max(1, value); }
		}

		[Browsable(false)]
		public bool Running { get { return _timer.Enabled; } }

		public void IncrementCounter()
		{
			Counter++;
		}

		public void DecrementCounter()
		{
			Counter--;
		}

		public void Start()
		{
			_timer.Start();
			Invalidate();
			if (ActivityBegin != null)
			{
				ActivityBegin(this, EventArgs.Empty);
			}
		}

		public void Stop()
		{
			_timer.Stop();
			Invalidate();
			if (ActivityComplete != null)
			{
				ActivityComplete(this, EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!_timer.Enabled)
			{
				return;
			}
			// For a 50-pixel control each dot is 10 pixels and the ring's radius is 20. The outer
			// dot edges then touch the square: 25 + 20 - 5 + 10 = 50.
			int size = Math.Min(Width, Height);
			float dot = size / 5f;
			float radius = (size - dot) / 2f;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			for (int i = 0; i < Dots; i++)
			{
				// Dot 0 sits to the right of the centre; since y grows downward, the dots run
				// clockwise.
				double angle = 2 * Math.PI * i / Dots;
				float x = Width / 2f + radius * (float)Math.Cos(angle) - dot / 2;
				float y = Height / 2f + radius * (float)Math.Sin(angle) - dot / 2;
				using (Brush brush = new SolidBrush(i == _step ? Color.SteelBlue : Color.LightGray))
				{
					e.Graphics.FillEllipse(brush, x, y, dot, dot);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
