/*
 * Runs the driver update and IO library version update controllers and dialogs against file URLs
 * in the stubs folder. Each test calls Services(), which builds the program's services and points
 * the catalogue and version settings at fixtures or at a chosen URL. The controllers push their
 * results into DriverView and VersionView, which only record them, so tests assert on plain
 * fields. The constructor and Dispose give each test its own temporary folder and point
 * XDG_CONFIG_HOME into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity;
using Agilent.TMFramework.Connectivity.DriverUpdate;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs.DriverUpdate;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs.IolsVersionUpdate;
using Agilent.TMFramework.Connectivity.InstrumentDriverInfo;
using Xunit;

/// <summary>
/// The driver update and IO library version update dialogs over the fixtures in stubs/web: the driver
/// catalogue, the version XML and the sample IVI configuration store.
/// </summary>
[Collection("IoConfigStore")]
public class DriverUpdateTests : IDisposable
{
	/// <summary>
	/// Reads the expected status text from the resource table of the assembly that holds IocModel,
	/// so the assertion does not hard-code the text.
	/// </summary>
	private static readonly string s_newVersion = new ResourceManager("Agilent.TMFramework.Connectivity.Res", typeof(IocModel).Assembly).GetString("VersionUpdate_NewUpdateAvailable");
	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets a fresh, uniquely named
	/// folder.
	/// </summary>
	private readonly string m_dir = Path.Combine(Path.GetTempPath(), "DriverUpdateTests-" + Guid.NewGuid().ToString("N"));

	public DriverUpdateTests()
	{
		Directory.CreateDirectory(m_dir);
		// The variable is process-wide; the shared collection keeps these tests from running
		// alongside others in it while the variable points here.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_dir, "config"));
	}

	public void Dispose()
	{
		// Recursive delete removes the config folder and the Bin copy along with the root.
		Directory.Delete(m_dir, true);
	}

	[Fact]
	public void DriverUpdateDialog_ListsTheCatalogueWithTheInstrumentModelPreselected()
	{
		using (DriverUpdateDialog dialog = new DriverUpdateDialog(Services(WebFixture("drivers.xml")), "DMM-100"))
		{
			// Show followed by DoEvents lets pending window messages run, so the dialog's controls
			// are filled before they are read.
			dialog.Show();
			Application.DoEvents();
			ListBox models = dialog.Controls.OfType<ListBox>().Single();
			// The expected models are in alphabetical order; DMM-100 is preselected because it was
			// passed to the constructor.
			Assert.Equal(new[] { "D200", "DMM-100", "DMM-200", "M100", "PSU-30", "SCOPE-4", "SIGGEN-2" }, models.Items.Cast<string>());
			Assert.Equal("DMM-100", models.SelectedItem);
			// Three rows, the same count the next test gets from RecordsForSelectedInstrument for
			// DMM-100.
			Assert.Equal(3, dialog.Controls.OfType<DataGridView>().Single().Rows.Count);
		}
	}

	[Fact]
	public void RecordsForSelectedInstrument_MarkOnlyTheInstalledVersionOfTheSameDriverType()
	{
		DriverUpdateController controller = new DriverUpdateController(Services(WebFixture("drivers.xml")), new DriverView());
		controller.GetAllDriverInfo();
		// The controller creates its factory over the registry; its installed-driver model is refilled
		// here from the sample IVI configuration store over a driver folder holding its one module file.
		string bin = Path.Combine(m_dir, "Bin");
		Directory.CreateDirectory(bin);
		// Gives Bin a file named AcmeDmm_64.dll, the module file the stub store's entry is found
		// against.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ivi.ConfigServer.Interop.dll"), Path.Combine(bin, "AcmeDmm_64.dll"));
		// Cleared first, so the model holds only what the stub store and Bin yield.
		controller.InstalledDrivers.Clear();
		InstalledDriverModelFactory factory = new InstalledDriverModelFactory();
		factory.ConfigStorePath = StubFile("Ivi.ConfigServer.Interop", "IviConfigurationStore.xml");
		factory.InstalledDriverPaths = new List<string> { bin };
		factory.DiscoverDrivers(controller.InstalledDrivers);

		Assert.Equal(new[] { "AcmeDmm 1.0.0.0 True", "AcmeDmm 1.1.0.0 False", "AcmeDmmPanel 2.0.0.0 False" },
			controller.RecordsForSelectedInstrument("DMM-100").Select(r => r.Id + " " + r.Version + " " + r.Installed));
		// Registered in the store under a full path, but its module file is missing.
		Assert.False(controller.RecordsForSelectedInstrument("PSU-30").Single().Installed);
	}

	[Fact]
	public void SelectInstrument_FindsAModelListedAfterACommaInTheCatalogue()
	{
		DriverView view = new DriverView();
		DriverUpdateController controller = new DriverUpdateController(Services(WebFixture("drivers.xml")), view);
		controller.GetAllDriverInfo();
		controller.BindUiData();
		// Passed in lower case; the expected grid holds two versions for DMM-200.
		controller.SelectInstrument("dmm-200");
		Assert.Contains("DMM-200", view.Instruments.Select(i => i.InstrumentName));
		Assert.Equal(new[] { "1.0.0.0", "1.1.0.0" }, view.Grid.Select(r => r.Version));
	}

	[Fact]
	public void EmptyCatalogueUrl_ReportsTheDataAccessError()
	{
		DriverView view = new DriverView();
		// An empty string is not null, so the ?? in Services keeps it and the catalogue URL stays
		// empty.
		DriverUpdateController controller = new DriverUpdateController(Services(""), view);
		controller.GetAllDriverInfo();
		controller.BindUiData();
		Assert.True(view.DataError);
		// With no catalogue loaded, a lookup for any model yields an empty list rather than
		// throwing.
		Assert.Empty(controller.RecordsForSelectedInstrument("DMM-100"));
	}

	[Fact]
	public void VersionDialog_ShowsTheNewerVersionOfTheFixture()
	{
		using (IolsVersionUpdateDialog dialog = new IolsVersionUpdateDialog(Services(null)))
		{
			// CurrentVersion is set through the view interface the dialog implements.
			IIolsVersionUpdateDialog view = dialog;
			view.CurrentVersion = "17.3.0.0";
			dialog.Show();
			Application.DoEvents();
			Assert.Equal("18.2.0.0", view.AvailableVersion);
			Assert.Equal(s_newVersion, view.UpdateStatusDescription);
		}
	}

	[Theory]
	[InlineData("17.3.0.0", "available", "18.2.0.0")]
	[InlineData("18.2.0.0", "current", "18.2.0.0")]
	[InlineData("18.10.0.0", "current", "18.10.0.0")]
	public void VersionCheck_OffersOnlyANewerVersion(string installed, string state, string shown)
	{
		VersionView view = CheckVersion(Services(null), installed);
		Assert.Equal(state, view.State);
		Assert.Equal(shown, view.AvailableVersion);
	}

	[Fact]
	public void VersionCheck_ReportsAnUnreadableServer()
	{
		// A file URL to a file that does not exist makes the check report the server as
		// unavailable.
		Assert.Equal("unavailable", CheckVersion(Services(null, new Uri(Path.Combine(m_dir, "missing.xml")).AbsoluteUri), "17.3.0.0").State);
	}

	[Fact]
	public void SkipAndDisable_AreKeptAcrossARestart()
	{
		IolsVersionUpdateController controller = new IolsVersionUpdateController(new VersionView(), Services(null));
		controller.InstalledVersion = "17.3.0.0";
		controller.GetVersionInfo();
		// The skip is chosen after GetVersionInfo has found the newer version to skip.
		controller.ChangeSkippedVersion(true);

		// Each Services() builds a new SettingsManager, which reads the settings files again.
		Assert.Equal("skipped", CheckVersion(Services(null), "17.3.0.0").State);
		// A fresh controller on fresh services stores the disable choice; the next check reports
		// disabled and sets UpdateCheckDisabled.
		new IolsVersionUpdateController(new VersionView(), Services(null)).ChangeDownloadEnableState(true);
		VersionView view = CheckVersion(Services(null), "17.3.0.0");
		Assert.Equal("disabled", view.State);
		Assert.True(view.UpdateCheckDisabled);
	}

	/// <summary>
	/// The view is read as soon as GetVersionInfo returns, so the test relies on the check
	/// completing within that call.
	/// </summary>
	private static VersionView CheckVersion(ApplicationServices services, string installed)
	{
		VersionView view = new VersionView();
		IolsVersionUpdateController controller = new IolsVersionUpdateController(view, services);
		controller.InstalledVersion = installed;
		controller.GetVersionInfo();
		return view;
	}

	/// <summary>
	/// The program's services with the catalogue and version URLs set (null keeps the version fixture).
	/// </summary>
	private static ApplicationServices Services(string catalogueUrl, string versionUrl = null)
	{
		// Null for either URL falls back to its fixture through ??; any other value, empty
		// included, is stored as given.
		ApplicationServices services = Program.CreateServices();
		services.SettingsManager.ConfigSettings.SetValue("DriverUpdate.DriverInformationDownload", catalogueUrl ?? WebFixture("drivers.xml"));
		services.SettingsManager.ConfigSettings.SetValue("VersionUpdate.VersionUpdateUrl", versionUrl ?? WebFixture("iols-version.xml"));
		return services;
	}

	private static string WebFixture(string name)
	{
		// AbsoluteUri turns the local path into a file URL.
		return new Uri(StubFile("web", name)).AbsoluteUri;
	}

	private static string StubFile(params string[] parts)
	{
		DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
		// Walks up from the output folder until a parent holds a stubs folder, so tests find the
		// fixtures wherever the build puts its output.
		while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
		{
			dir = dir.Parent;
		}
		return Path.Combine(new[] { dir.FullName, "stubs" }.Concat(parts).ToArray());
	}

	/// <summary>
	/// Keeps the instrument list, the grid rows and the error flag the controller binds; detail
	/// status and forced selection are ignored.
	/// </summary>
	private sealed class DriverView : IDriverUpdateDialog
	{
		public List<DownloadInstrumentRecord> Instruments;
		public List<DriverDisplayRecord> Grid;
		public bool DataError;

		public void BindDriverList(List<DownloadInstrumentRecord> instruments) { Instruments = instruments; }
		public void SetDataAccessError(bool error) { DataError = error; }
		public void SetDetailStatus(string text, bool downloadEnabled) { }
		public void ForceSelectInstrument(string instrumentModel) { }
		public void BindSelectedInstrumentGrid(List<DriverDisplayRecord> drivers) { Grid = drivers; }
	}

	/// <summary>
	/// Each state callback writes a fixed word into State so tests can compare strings; ShowDialog
	/// returns None without showing anything.
	/// </summary>
	private sealed class VersionView : IIolsVersionUpdateDialog
	{
		public string State;

		public void StartActivityIndicator() { }
		public void StopActivityIndicator() { }
		public void NewVersionAvailable(string statusDescription, string versionId) { UpdateStatusDescription = statusDescription; AvailableVersion = versionId; }
		public string UpdateStatusDescription { get; set; }
		public string CurrentVersion { get; set; }
		public string AvailableVersion { get; set; }
		public bool VersionSkipped { get; set; }
		public bool UpdateCheckDisabled { get; set; }
		public void SetUnavailableState() { State = "unavailable"; }
		public void SetAvailableState() { State = "available"; }
		public void SetStateIsCurrent() { State = "current"; }
		public void SetUpdatesDisabled() { State = "disabled"; }
		public void SetVersionSkipped() { State = "skipped"; }
		public DialogResult ShowDialog() { return DialogResult.None; }
	}
}
