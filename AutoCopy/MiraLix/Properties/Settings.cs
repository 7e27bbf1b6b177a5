/*
 * The user settings of AutoCopy that the settings form and AutoCopyCore read and write. They are
 * kept per user by the framework's settings provider, and Save() writes them.
 */
using System.Configuration;

namespace MiraLix.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes a setting that was never assigned as empty, so each one
        /// is assigned its own value before saving.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoStart
        {
            get { return (bool)this["AutoStart"]; }
            set { this["AutoStart"] = value; }
        }

        /// <summary>
        /// Seconds between two transfer cycles.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("60")]
        public int ScanTime
        {
            get { return (int)this["ScanTime"]; }
            set { this["ScanTime"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CreaFileCsvOfPiece
        {
            get { return (bool)this["CreaFileCsvOfPiece"]; }
            set { this["CreaFileCsvOfPiece"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CreateFileCsvOfJob
        {
            get { return (bool)this["CreateFileCsvOfJob"]; }
            set { this["CreateFileCsvOfJob"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool NoSubFolderCsv
        {
            get { return (bool)this["NoSubFolderCsv"]; }
            set { this["NoSubFolderCsv"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DataExportOnly
        {
            get { return (bool)this["DataExportOnly"]; }
            set { this["DataExportOnly"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SendFileJson
        {
            get { return (bool)this["SendFileJson"]; }
            set { this["SendFileJson"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string JsonServerIP
        {
            get { return (string)this["JsonServerIP"]; }
            set { this["JsonServerIP"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5000")]
        public int JsonServerPort
        {
            get { return (int)this["JsonServerPort"]; }
            set { this["JsonServerPort"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BeforeJson
        {
            get { return (string)this["BeforeJson"]; }
            set { this["BeforeJson"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AfterJson
        {
            get { return (string)this["AfterJson"]; }
            set { this["AfterJson"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AckTextJson
        {
            get { return (string)this["AckTextJson"]; }
            set { this["AckTextJson"] = value; }
        }

        /// <summary>
        /// Where the instrument discovery probes are sent: the broadcast address on a real LAN.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("255.255.255.255")]
        public string DiscoveryAddress
        {
            get { return (string)this["DiscoveryAddress"]; }
            set { this["DiscoveryAddress"] = value; }
        }
    }
}
