namespace Agilent.TMFramework.AppUtil
{
    /// <summary>
    /// Where a user setting is kept: with the user's own choices or with the application-wide
    /// values (both persist in the user's home, in separate files).
    /// </summary>
    public enum SettingsScope
    {
        User,
        Application
    }
}
