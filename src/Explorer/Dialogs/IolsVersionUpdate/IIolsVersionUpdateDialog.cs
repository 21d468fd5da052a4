using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs.IolsVersionUpdate
{
	/// <summary>
	/// The view of the IO library version update dialog, as the controller drives it.
	/// </summary>
	public interface IIolsVersionUpdateDialog
	{
		void StartActivityIndicator();
		void StopActivityIndicator();
		void NewVersionAvailable(string statusDescription, string versionId);
		string UpdateStatusDescription { get; set; }
		string CurrentVersion { get; set; }
		string AvailableVersion { get; set; }
		bool VersionSkipped { get; set; }
		bool UpdateCheckDisabled { get; set; }
		void SetUnavailableState();
		void SetAvailableState();
		void SetStateIsCurrent();
		void SetUpdatesDisabled();
		void SetVersionSkipped();
		DialogResult ShowDialog();
	}
}
