using System.Collections.Generic;
using Agilent.TMFramework.Connectivity.DriverUpdate;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs.DriverUpdate
{
	/// <summary>
	/// The view of the driver update dialog, as DriverUpdateController drives it.
	/// </summary>
	public interface IDriverUpdateDialog
	{
		void BindDriverList(List<DownloadInstrumentRecord> instruments);
		void SetDataAccessError(bool error);
		void SetDetailStatus(string text, bool downloadEnabled);
		void ForceSelectInstrument(string instrumentModel);
		void BindSelectedInstrumentGrid(List<DriverDisplayRecord> drivers);
	}
}
