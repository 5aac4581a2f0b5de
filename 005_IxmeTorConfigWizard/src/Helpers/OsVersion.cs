using System;

namespace IxmeTor.ConfigWizard.Helpers
{
    /// <summary>
    /// The Windows version the install steps tell apart (the firewall step and the database login
    /// depend on it); any other system is Unknown.
    /// </summary>
    public static class OsVersion
    {
        public enum Version { WinXP, Win2003, Vista, Unknown }

        /// <summary>5.1 is XP, 5.2 Server 2003, 6 and later Vista or a later Windows.</summary>
        public static Version GetOsVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return Version.Unknown;
            if (os.Version.Major == 5)
                return os.Version.Minor == 1 ? Version.WinXP : os.Version.Minor == 2 ? Version.Win2003 : Version.Unknown;
            return os.Version.Major >= 6 ? Version.Vista : Version.Unknown;
        }
    }
}
