namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A discovery source that reports its progress and can be cancelled. The IO library agents
	/// report through it while they read or configure.
	/// </summary>
	public interface IProgressUpdate
	{
		/// <summary>The progress events (OverallProgress) of this source.</summary>
		event ProgressEventHandler SendProgressEvent;

		/// <summary>Reports a step by its description only.</summary>
		void LogProgress(string description);

		/// <summary>Reports a step with its count between min and max (-1 = not given).</summary>
		void LogProgress(string description, int min, int count, int max);

		/// <summary>True if a cancel was requested; the request is cleared.</summary>
		bool CancelDiscoveryTestAndReset();

		/// <summary>Sets or clears the cancel request.</summary>
		void CancelDiscovery(bool cancel);
	}
}
