namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A dialog that shows the progress of a discovery running on another thread and lets the
	/// user cancel it. It receives the discovery's progress events and sends its own (cancel).
	/// </summary>
	public interface IProgressDialog
	{
		/// <summary>Events from the dialog, such as ProgressCancelClicked.</summary>
		event ProgressEventHandler SendProgressEvent;

		/// <summary>Takes a progress event of the discovery; may be called from any thread.</summary>
		void ReceiveProgressEvent(object sender, ProgressEventArgs e);

		/// <summary>Shows the dialog modally until the discovery reports ProgressCompleted.</summary>
		void ShowProgress();
	}
}
