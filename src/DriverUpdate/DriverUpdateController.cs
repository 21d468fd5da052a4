using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs.DriverUpdate;
using Agilent.TMFramework.Connectivity.InstrumentDriverInfo;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.DriverUpdate
{
	/// <summary>
	/// controller for the driver update display dialog
	/// </summary>
	public class DriverUpdateController
	{
		#region constructors
		/// <summary>
		/// Constructor - create the driver update controller object
		/// </summary>
		public DriverUpdateController( ApplicationServices services ) {
			// Without a view, every method that updates the dialog returns early. WebTimeout and
			// DriverInfoUrl keep their defaults (0 and null) unless set.
			_services = services;
		}

		/// <summary>
		/// Constructor - create the driver update controller object
		/// </summary>
		public DriverUpdateController( ApplicationServices services, IDriverUpdateDialog view ) {
			_services = services;
			_view = view;

			// load configuration settings (if any are defined)
			const int defaultTimeout = 5000;
			InitialInstrumentModel = string.Empty;

			int timeout;
			// A missing or non-integer setting falls back to 5000 ms.
			if ( int.TryParse( _services.SettingsManager.ConfigSettings.GetValue( @"VersionUpdate.WebTimeoutMilliseconds" ), out timeout ) == false ) {
				timeout = defaultTimeout;
			}
			WebTimeout = timeout;
			DriverInfoUrl = _services.SettingsManager.ConfigSettings.GetValue( @"DriverUpdate.DriverInformationDownload" );
		}
		#endregion

		#region instance properties

		/// <summary>
		/// Timeout - the maximum amount of time allowed for web communcations (in milliseconds).
		/// If commununications does not complete within this time period, a TimeoutException will occur
		/// </summary>
		public int WebTimeout { get; set; }

		/// <summary>
		/// Download url - the web address for information about driver downloads
		/// </summary>
		public string DriverInfoUrl { get; set; }

		/// <summary>
		/// Initial instrument - the instrument that the currently loaded hardware may
		/// require driver updates.  If that instrument is not applicable to the currently loaded
		/// configuration, this property will hold an empty string
		/// </summary>
		public string InitialInstrumentModel { get; set; }
		#endregion

		#region operations

		/// <summary>
		/// bind the user interface data for use
		/// </summary>
		public void BindUiData() {
			if ( _view == null ) {
				return;
			}

			// GetAllDriverInfo must have run first, or _downloadableDrivers is still null.
			List<DownloadInstrumentRecord> instrumentDisplays = _downloadableDrivers.GetAllInstruments();
			_view.BindDriverList( instrumentDisplays );

			// check if we successfully loaded anything
			if ( instrumentDisplays.Count == 0 ) {
				// An empty instrument list is treated as a failure to reach the download data.
				_view.SetDataAccessError( true );
			}
		}

		/// <summary>
		/// pre-select something (if necessary)
		/// </summary>
		public void PreselectOpportunity() {
			if ( _view != null ) {
				string info = string.Empty;
				// An empty model selects the generic message; otherwise the model name is
				// formatted into it.
				if ( InitialInstrumentModel.Length > 0 ) {
					info = string.Format( ResMgr.GetString( @"DriverUpdateDialog_NoDriver" ), InitialInstrumentModel );
					_view.SetDetailStatus( info, false );
				} else {
					info = ResMgr.GetString( @"DriverUpdateDialog_NoModel" );
					_view.SetDetailStatus( info, false );
				}

				_view.ForceSelectInstrument( InitialInstrumentModel );
			}
		}

		/// <summary>
		/// select the instrument with the supplied name
		/// </summary>
		public void SelectInstrument( string instrumentName ) {
			if ( _view == null ) {
				return;
			}
			// The name is upper-cased with the invariant culture, so "abc" is looked up as "ABC".
			List<DriverDisplayRecord> driverList = RecordsForSelectedInstrument( instrumentName.ToUpperInvariant() );
			_view.BindSelectedInstrumentGrid( driverList );

			// This is null when the instrument has no records, which clears the detail status.
			DriverDisplayRecord selectedDriver = driverList.FirstOrDefault();
			SelectDriver( selectedDriver );
		}

		/// <summary>
		/// trigger updates reflecting the newly selected driver record
		/// </summary>
		public void SelectDriver( DriverDisplayRecord selectedDriver ) {
			if ( _view == null ) {
				return;
			}
			// This is stored even when null, so DoDownload does nothing after a deselection.
			_selectedDriver = selectedDriver;

			if ( selectedDriver == null ) {
				_view.SetDetailStatus( string.Empty, false );
				return;
			}
			// The second argument is true only for drivers not yet installed.
			_view.SetDetailStatus( selectedDriver.Description, !selectedDriver.Installed );
		}

		/// <summary>
		/// trigger driver downloading
		/// </summary>
		public void DoDownload() {
			// _selectedDriver is set only through SelectDriver, so without a view this always
			// returns here.
			if ( _selectedDriver == null ) {
				return;
			}

			InvokeUrl( _selectedDriver.Url );
		}

		/// <summary>
		/// defer to the web to determine what driver requirements may exist
		/// </summary>
		public void GoToMainDriverSite() {
			string url = _services.SettingsManager.ConfigSettings.GetValue( @"DriverUpdate.MainDriverUrl" );
			InvokeUrl( url );
		}

		/// <summary>
		/// load driver data for display and access
		/// </summary>
		public void GetAllDriverInfo() {
			_downloadableDrivers = LoadDriverDownloadData();
			_installedDrivers = LoadInstalledDriverData();
		}

		/// <summary>
		/// report (to the online help system) a request for help
		/// </summary>
		public void HelpRequested() {
			const string linkage = @"driver: update";
			// The view must also be a Control, or this cast throws InvalidCastException.
			_services.HelpWrapper.ShowHelp( (Control)_view, HelpNavigator.KeywordIndex, linkage );
		}
		#endregion

		#region queries

		/// <summary>
		/// summary information about the installed driver collection
		/// </summary>
		public DriverModel InstalledDrivers { get { return _installedDrivers; } }

		/// <summary>
		/// summary information about the supported installable driver collection
		/// </summary>
		public DriverDownloadModel DownloadableDrivers { get { return _downloadableDrivers; } }

		/// <summary>
		/// threads through the downloadable instrument advise and installed driver records.  Derives a list of DriverDisplayRecord objects suitable for UI display
		/// </summary>
		public List<DriverDisplayRecord> RecordsForSelectedInstrument( string instrumentName ) {
			List<DownloadInstrumentRecord> downloadableDriversForInstrument = _downloadableDrivers.GetInstruments( instrumentName );
			if ( downloadableDriversForInstrument.Count == 0 ) {
				return new List<DriverDisplayRecord>();
			}

			List<DriverDisplayRecord> driverRecords;
			try {
				List<DriverInfo> installedDrivers = _installedDrivers.GetDrivers( instrumentName );
				// A download record counts as installed only if an installed driver has the same
				// version and both type strings contain the same family token (case-sensitive).
				// For example, installed "IVI-C" matches download "IVI-COM", but installed "Panel"
				// never matches download "IVI".
				var installedInstances = from d in downloadableDriversForInstrument
										 join i in installedDrivers on d.Driver.Version	// match up records with the same version
											 equals i.Version
										 where ( i.ApiType.Contains( @"IVI" ) && d.Driver.Type.Contains( @"IVI" ) ) ||		// match up info for like drivertypes (ie. IVI vs. SFP etc.)
											   ( i.ApiType.Contains( @"Panel" ) && d.Driver.Type.Contains( @"Panel" ) ) ||	// for ex. Don't treat a fxnSFP driver as feature-complete because
											   ( i.ApiType.Contains( @"SFP" ) && d.Driver.Type.Contains( @"SFP" ) ) ||		// an ivi-sfp driver is present.  
											   ( i.ApiType.Contains( @"Multi" ) && d.Driver.Type.Contains( @"Multi" ) )
										 select d;

				// loop through these installed instances and make note in the list
				foreach ( var item in installedInstances ) {
					// Flags are only ever set to true here, never cleared.
					item.IsInstalled = true;
				}

				// convert all this data to the format for display binding
				var allRecords = downloadableDriversForInstrument
					.Where( a => a != null )
					.Select( a => new DriverDisplayRecord( a ) );
				// Null download records are dropped before display records are built.
				driverRecords = allRecords.ToList();

			} catch ( ApplicationException ex ) {
				// Only ApplicationException is suppressed; other exceptions propagate. The empty
				// result leaves the grid empty and no driver preselected.
				IoLog.Message( string.Format( "Exception trapped and supressed:\n{0}", ex.Message ),
									   @"DriverUpdateController.RecordsForSelectedInstrument" );
				// in the event an activation error occurs, do not pre-select any named drivers in the display
				driverRecords = new List<DriverDisplayRecord>();
			}
			return driverRecords;
		}
		#endregion

		#region helper methods

		private static void InvokeUrl( string url ) {
			Uri uri;
			// Only absolute http or https addresses are launched. Relative paths, file paths and
			// other schemes are logged and ignored.
			if ( !Uri.TryCreate( url, UriKind.Absolute, out uri ) ||
				 ( uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps ) ) {
				IoLog.Error( string.Format( "Error accessing driver update web page at {0}\n{1}", url, "The address is not an http or https web address." ),
							 @"DriverUpdateController" );
				return;
			}

			try {
				// Process.Start on a web address hands it to the shell, which opens the default
				// browser.
				Process.Start( new ProcessStartInfo( uri.AbsoluteUri ) );
			} catch ( Exception e ) {
				IoLog.Error( string.Format( "Error accessing driver update web page at {0}\n{1}", url, e.Message ),
							 @"DriverUpdateController" );
			}
		}

		// invoke loading of information about the latest instrument drivers, available over the web
		private DriverDownloadModel LoadDriverDownloadData() {
			return LoadDriverDownloadData( WebTimeout, DriverInfoUrl );
		}

		// invoke loading of information about the latest instrument drivers, available over the web
		private DriverDownloadModel LoadDriverDownloadData( int timeout, string webUrl ) {
			DriverDownloadModel dModel = new DriverDownloadModel();

			// No web request is made for an empty URL, and the model stays empty.
			if ( !string.IsNullOrEmpty( webUrl ) ) {
				var w = new WebDriverInfo();
				dModel = w.GetDownloadableDriverModel( webUrl, timeout );
			}

			return dModel;
		}

		// invoke loading of information about the instrument drivers discovered already on this system
		private DriverModel LoadInstalledDriverData() {
			var dModel = new DriverModel();
			var f = new InstalledDriverModelFactory();
			f.DiscoverDrivers( dModel );
			return dModel;
		}
		#endregion

		#region private data

		private ApplicationServices _services;
		private DriverModel _installedDrivers;
		private DriverDownloadModel _downloadableDrivers;
		private IDriverUpdateDialog _view;
		private DriverDisplayRecord _selectedDriver;
		#endregion
	}
}
