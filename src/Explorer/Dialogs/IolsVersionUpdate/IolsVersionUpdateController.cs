using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs.IolsVersionUpdate
{
	/// <summary>
	/// Controller of the IO library version update dialog: reads the version XML named by the
	/// VersionUpdate.VersionUpdateUrl setting, picks the record for this system, compares it with the
	/// installed version and sets the dialog's state.
	/// </summary>
	public class IolsVersionUpdateController
	{
		private readonly IIolsVersionUpdateDialog _view;
		private readonly ApplicationServices _services;
		private DownloadRecord _available;

		public IolsVersionUpdateController(IIolsVersionUpdateDialog view, ApplicationServices services)
		{
			_view = view;
			_services = services;
		}

		/// <summary>
		/// The IO library version installed on this system.
		/// </summary>
		public string InstalledVersion { get; set; }

		/// <summary>
		/// The record offered to the user, or null when none is newer.
		/// </summary>
		public DownloadRecord AvailableRecord { get { return _available; } }

		/// <summary>
		/// Fetches the version information and sets the dialog's state from it.
		/// </summary>
		public void GetVersionInfo()
		{
			_view.StartActivityIndicator();
			try
			{
				bool disabled;
				bool.TryParse(_services.SettingsManager.UserSettings.GetValue(SettingsConstants.UserSetting_VersionUpdate_UpdatesDisabled), out disabled);
				if (disabled)
				{
					_view.UpdateCheckDisabled = true;
					_view.UpdateStatusDescription = ResMgr.GetString(ResMgr.VersionUpdate_UpdatesDisabled);
					_view.SetUpdatesDisabled();
					return;
				}

				IolsVersionUpdateModel model;
				try
				{
					model = ReadModel(ReadContent());
				}
				catch (Exception e)
				{
					IoLog.Error(e.Message, "IolsVersionUpdateController.GetVersionInfo");
					_view.UpdateStatusDescription = ResMgr.GetString(ResMgr.VersionUpdate_ServerUnavailable);
					_view.SetUnavailableState();
					return;
				}
				_services.SettingsManager.UserSettings.SetValue(SettingsConstants.UserSetting_VersionUpdate_PreviousUpdateTime, DateTime.Now.ToString("o"));

				_available = SelectNewerRecord(model, InstalledVersion, Environment.OSVersion.Platform.ToString(), Environment.Is64BitOperatingSystem ? "64" : "32");
				if (_available == null)
				{
					_view.AvailableVersion = InstalledVersion;
					_view.UpdateStatusDescription = ResMgr.GetString(ResMgr.VersionUpdate_HaveLatest);
					_view.SetStateIsCurrent();
				}
				else if (_available.Version == _services.SettingsManager.UserSettings.GetValue(SettingsConstants.UserSetting_VersionUpdate_SkippedVersion))
				{
					_view.AvailableVersion = _available.Version;
					_view.UpdateStatusDescription = ResMgr.GetString(ResMgr.VersionUpdate_VersionSkipped);
					_view.SetVersionSkipped();
				}
				else
				{
					_view.NewVersionAvailable(ResMgr.GetString(ResMgr.VersionUpdate_NewUpdateAvailable), _available.Version);
					_view.SetAvailableState();
				}
			}
			finally
			{
				_view.StopActivityIndicator();
			}
		}

		/// <summary>
		/// Picks the compatibility record for this system and returns its download record when that
		/// version is newer than the installed one; otherwise null.
		/// </summary>
		public static DownloadRecord SelectNewerRecord(IolsVersionUpdateModel model, string installedVersion, string os, string bits)
		{
			CompatibilityRecord rec = model.Compatibilities.FirstOrDefault(c =>
				Matches(c.Os, os) && Matches(c.Bits, bits) &&
				(Matches(c.InstalledVersion, installedVersion) || (installedVersion ?? "").StartsWith(c.InstalledVersion + ".")));
			DownloadRecord download;
			if (rec == null || !model.DownloadRecords.TryGetValue(rec.BestVersion ?? "", out download))
			{
				return null;
			}
			Version best, installed;
			if (!Version.TryParse(download.Version, out best))
			{
				return null;
			}
			return !Version.TryParse(installedVersion, out installed) || best > installed ? download : null;
		}

		private static bool Matches(string pattern, string value)
		{
			return string.IsNullOrEmpty(pattern) || pattern == "*" || string.Equals(pattern, value, StringComparison.OrdinalIgnoreCase);
		}

		private string ReadContent()
		{
			string url = _services.SettingsManager.ConfigSettings.GetValue(SettingsConstants.ConfigSetting_VersionUpdate_WebUrl);
			int timeout;
			if (!int.TryParse(_services.SettingsManager.ConfigSettings.GetValue(SettingsConstants.ConfigSetting_VersionUpdate_WebTimeoutMilliseconds), out timeout))
			{
				timeout = 5000;
			}
			WebRequest request = WebRequest.Create(url);
			request.Timeout = timeout;
			using (WebResponse response = request.GetResponse())
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Reads the version XML: Download elements (Name, Version, FrameworkVersion, DownloadUrl,
		/// ReadmeUrl), keyed by Version, and Compatibility elements (Os, Bits, InstalledVersion, BestVersion).
		/// </summary>
		public static IolsVersionUpdateModel ReadModel(string xml)
		{
			var model = new IolsVersionUpdateModel();
			XElement root = XDocument.Parse(xml).Root;
			foreach (XElement d in root.Elements("Download"))
			{
				var rec = new DownloadRecord
				{
					Name = (string)d.Attribute("Name"),
					Version = (string)d.Attribute("Version"),
					FrameworkVersion = (string)d.Attribute("FrameworkVersion"),
					DownloadUrl = (string)d.Attribute("DownloadUrl"),
					ReadmeUrl = (string)d.Attribute("ReadmeUrl")
				};
				model.DownloadRecords[rec.Version] = rec;
			}
			foreach (XElement c in root.Elements("Compatibility"))
			{
				model.Compatibilities.Add(new CompatibilityRecord
				{
					Os = (string)c.Attribute("Os"),
					Bits = (string)c.Attribute("Bits"),
					InstalledVersion = (string)c.Attribute("InstalledVersion"),
					BestVersion = (string)c.Attribute("BestVersion")
				});
			}
			return model;
		}

		public void ViewReadme()
		{
			if (_available != null)
			{
				OpenUrl(_available.ReadmeUrl);
			}
		}

		public void InitiateDownload()
		{
			if (_available != null)
			{
				OpenUrl(_available.DownloadUrl);
			}
		}

		/// <summary>
		/// Keeps the user's choice to turn automatic update checks off (true) or on.
		/// </summary>
		public void ChangeDownloadEnableState(bool disabled)
		{
			_services.SettingsManager.UserSettings.SetValue(SettingsConstants.UserSetting_VersionUpdate_UpdatesDisabled, disabled ? "true" : "false");
		}

		/// <summary>
		/// Keeps (or clears) the offered version as the one the user skips.
		/// </summary>
		public void ChangeSkippedVersion(bool skip)
		{
			string version = skip && _available != null ? _available.Version : string.Empty;
			_services.SettingsManager.UserSettings.SetValue(SettingsConstants.UserSetting_VersionUpdate_SkippedVersion, version);
		}

		public void HelpRequested()
		{
			_services.HelpWrapper.ShowHelp((Control)_view, HelpNavigator.KeywordIndex, HelpConstants.IolsVersionUpdateHelpLink);
		}

		private static void OpenUrl(string url)
		{
			try
			{
				Process.Start(new ProcessStartInfo(url));
			}
			catch (Exception e)
			{
				IoLog.Error(string.Format("Error opening {0}\n{1}", url, e.Message), "IolsVersionUpdateController");
			}
		}
	}
}
