using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Agilent.TMFramework.AppUtil;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Holds the two persisted setting stores of the program: the user settings and the
    /// configuration settings.
    /// </summary>
    public class SettingsManager
    {
        private readonly UserSettings m_userSettings = new UserSettings();
        private readonly ConfigSettings m_configSettings = new ConfigSettings();

        /// <summary>
        /// The folder of the settings files, in the user's home.
        /// </summary>
        public static string Folder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IoConfig"); }
        }

        public UserSettings UserSettings { get { return m_userSettings; } }
        public ConfigSettings ConfigSettings { get { return m_configSettings; } }
    }

    /// <summary>
    /// Key/value strings persisted in one file of the settings folder. Every change is written at once.
    /// </summary>
    public class ConfigSettings
    {
        private readonly string m_file;
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        public ConfigSettings() : this("ConfigSettings.xml")
        {
        }

        protected ConfigSettings(string fileName)
        {
            m_file = Path.Combine(SettingsManager.Folder, fileName);
            if (File.Exists(m_file))
            {
                foreach (XElement e in XDocument.Load(m_file).Root.Elements("setting"))
                {
                    m_values[(string)e.Attribute("key")] = (string)e.Attribute("value");
                }
            }
        }

        /// <summary>
        /// The value of the key, or null when it is not set.
        /// </summary>
        public virtual string GetValue(string key)
        {
            string value;
            return m_values.TryGetValue(key, out value) ? value : null;
        }

        public virtual void SetValue(string key, string value)
        {
            m_values[key] = value ?? string.Empty;
            Save();
        }

        public bool FindSetting(string key)
        {
            return GetValue(key) != null;
        }

        private void Save()
        {
            Directory.CreateDirectory(SettingsManager.Folder);
            XElement root = new XElement("settings");
            foreach (KeyValuePair<string, string> pair in m_values)
            {
                root.Add(new XElement("setting", new XAttribute("key", pair.Key), new XAttribute("value", pair.Value)));
            }
            root.Save(m_file);
        }
    }

    /// <summary>
    /// The user settings: one store per scope. A value is read from the User scope first, then from
    /// the Application scope; a value is set in the scope that already holds the key, else in User.
    /// </summary>
    public class UserSettings : ConfigSettings
    {
        private readonly ConfigSettings m_application = new ApplicationScopeSettings();

        public UserSettings() : base("UserSettings.xml")
        {
        }

        public override string GetValue(string key)
        {
            return base.GetValue(key) ?? m_application.GetValue(key);
        }

        public override void SetValue(string key, string value)
        {
            if (base.GetValue(key) == null && m_application.FindSetting(key))
            {
                m_application.SetValue(key, value);
            }
            else
            {
                base.SetValue(key, value);
            }
        }

        public bool FindSetting(string key, SettingsScope scope)
        {
            return scope == SettingsScope.User ? base.GetValue(key) != null : m_application.FindSetting(key);
        }

        public void AddSetting(string key, string value, SettingsScope scope)
        {
            if (scope == SettingsScope.User)
            {
                base.SetValue(key, value);
            }
            else
            {
                m_application.SetValue(key, value);
            }
        }

        private sealed class ApplicationScopeSettings : ConfigSettings
        {
            public ApplicationScopeSettings() : base("ApplicationSettings.xml")
            {
            }
        }
    }
}
