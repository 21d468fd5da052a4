namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// The kinds of progress events that pass between a discovery and its progress dialog.
	/// </summary>
	public enum ProgressEventType
	{
		/// <summary>A step of the discovery: the description names it; count, min and max give how far it is (-1 = not given).</summary>
		OverallProgress,
		/// <summary>A new phase of the discovery begins; the description names it.</summary>
		ProgressPhase,
		/// <summary>The discovery has finished (whether completed or cancelled).</summary>
		ProgressCompleted,
		/// <summary>A cancel request is being carried out.</summary>
		ProgressCancelling,
		/// <summary>The discovery stopped because it was cancelled.</summary>
		ProgressCancelled,
		/// <summary>Sent by the dialog: the user asked to cancel.</summary>
		ProgressCancelClicked,
		/// <summary>Sent by the dialog: a cancel did not finish within the dialog's cancel timeout.</summary>
		ProgressAbortClicked
	}
}
