using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A progress event: its kind, a description and how far the step is (count between min and
	/// max; -1 where a value is not given).
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		private readonly ProgressEventType m_type;
		private readonly string m_description;
		private readonly int m_count;
		private readonly int m_min;
		private readonly int m_max;

		public ProgressEventArgs(ProgressEventType type, string description, int count, int min, int max)
		{
			m_type = type;
			m_description = description;
			m_count = count;
			m_min = min;
			m_max = max;
		}

		public ProgressEventType Type
		{
			get { return m_type; }
		}

		public string Description
		{
			get { return m_description; }
		}

		public int Count
		{
			get { return m_count; }
		}

		public int Min
		{
			get { return m_min; }
		}

		public int Max
		{
			get { return m_max; }
		}
	}
}
