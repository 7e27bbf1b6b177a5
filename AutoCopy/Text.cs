/*
 * Turns fixed identifiers into the English text the user interface shows, so every caption, label
 * and message is kept in one place. GetText maps each IDText member to its string, and GetTypeName
 * does the same for DeviceType values. GetDeviceStatusText maps DeviceStatus values onto the
 * matching IDText entries and then calls GetText. Nothing is stored between calls: each method is
 * a single switch over literals, so the methods can be called in any order and from any thread.
 */
namespace VelraTia
{
    /// <summary>
    /// The class is static and has no fields, so nothing needs to be constructed or initialised
    /// before the lookups are used.
    /// </summary>
    public static class Text
    {
        /// <summary>
        /// Each member is a key for GetText. The order of the members is not relied on here,
        /// because every lookup goes by name through the switch. A new member added without a
        /// matching case still works, but the caller then sees the bare member name: a member Foo
        /// would display as "Foo".
        /// </summary>
        public enum IDText
        {
            MainTitle,
            ColumnFolder, ColumnName, ColumnIPaddress, ColumnMacAddress, ColumnType, ColumnStatus,
            DeviceNotFound, DeviceOnLine, DeviceNotReachable, DeviceWrongPort, DeviceSearching,
            GenericError,
            StartBackup, StopBackup, BackupCompleted,
            AddInstrument, AddInstrumentError, AddressError,
            RemoveInstrument, AskRemoveInstrument,
            DestinationFolderDescription, InvalidFolderName, BoxFolder,
            BoxMode, CopyFile, MoveFile, LabelDestinationFolder, BrowseButton, CancelButton, OkButton,
            BoxDataExport,
            AutoCreaCsvPrv, AutoCreaCsvJob, OpzioniCsvButton, CreaCsvPrvFromFolder, CreaCsvJobFromFolder, OpenFolderCreaCsvJob, OpenFolderCreaCsvPrv, LabelCreaCsvJob, LabelCreaCsvPrv,
            OpenFolderFileName, AutoStart,
            LabelScanTime,
            AutoSendJson, BeforeJson, AfterJson, AckJson, ServerJsonIp, ServerJsonPort, DataExportOnly,
            NoFolderName, InstrumentNameUnknow,
            IconTextWorking, IconTextStandby,
            OpenFolderCommand, OpenLogCommand, OpenFolderError,
            NoSubFolderFiles, NoSubFolderCsv,
            AskConfirmToExitTit, AskConfirmToExit
        };
        /// <summary>
        /// Returns the text for ID with a single switch. Every member now declared has its own
        /// case, so the default branch is reached only for values cast from numbers outside the
        /// enum; for example, (IDText)999 yields "999".
        /// </summary>
        public static string GetText(IDText ID)
        {
            switch (ID)
            {
                // Titolo finestra principale.
                case IDText.MainTitle: return "Lanvotro AutoCopy";
                // Intestazioni delle colonne.
                case IDText.ColumnFolder: return "Folder";
                case IDText.ColumnName: return "Instrument name";
                case IDText.ColumnIPaddress: return "Port";
                case IDText.ColumnMacAddress: return "Mac address";
                case IDText.ColumnType: return "Type";
                case IDText.ColumnStatus: return "Status";
                // Stato degli strumenti.
                case IDText.DeviceNotFound: return "Not found";
                case IDText.DeviceOnLine: return "Online";
                case IDText.DeviceNotReachable: return "Unreachable";
                case IDText.DeviceWrongPort: return "Wrong port";
                case IDText.DeviceSearching: return "Searching";
                // Errore generico di funzionamento.
                case IDText.GenericError: return "Error";
                // Copia dei files.
                case IDText.StartBackup: return "Start transfer";
                case IDText.StopBackup: return "Stop transfer";
                case IDText.BackupCompleted: return "Completed";
                // Aggiunta di uno strumento.
                case IDText.AddInstrument: return "Add instrument";
                // This message and the next start with the same sentence and differ only in the
                // hint. Which one the caller returns decides what the user is told about the
                // rejected port.
                case IDText.AddInstrumentError: return "The instrument cannot be added. Check that the inserted port is correct.";
                case IDText.AddressError: return "The instrument cannot be added. Check that the port is not already present.";
                // Cancellazione dello strumento.
                case IDText.RemoveInstrument: return "Remove instrument";
                case IDText.AskRemoveInstrument: return "Are you sure you want to remove the selected instrument from the list?";
                // Messaggi box di dialogo folder.
                case IDText.DestinationFolderDescription: return "Select the folder where to save the files of all the instruments. Each instrument will have its own sub-folder.";
                case IDText.InvalidFolderName: return "The folder name is not a valid name.";
                case IDText.BoxFolder: return "Root folder";
                case IDText.BoxMode: return "File transfer method";
                // An ampersand before a letter marks that letter as the keyboard access key on
                // controls that support mnemonics, so "&copy" makes C the shortcut. A literal
                // ampersand would have to be doubled.
                case IDText.CopyFile: return "Make a &copy without rearranging files and folders";
                case IDText.MoveFile: return "&Move files and rearrange files and folders";
                case IDText.LabelDestinationFolder: return "Destination &folder";
                case IDText.BrowseButton: return "&Browse";
                case IDText.CancelButton: return "&Cancel";
                case IDText.OkButton: return "&OK";
                case IDText.BoxDataExport: return "Export data";
                case IDText.AutoCreaCsvPrv: return "Create a CSV file for &all new transferred files";
                case IDText.AutoCreaCsvJob: return "Add a line to the job CSV file for all new &transferred files";
                case IDText.AutoSendJson: return "Send &Json data over TCP";
                case IDText.BeforeJson: return "Text &before Json:";
                case IDText.AfterJson: return "Text &after Json:";
                case IDText.AckJson: return "Acknoledge text:";
                case IDText.ServerJsonIp: return "Server Json Ip:";
                case IDText.ServerJsonPort: return "Port;";
                case IDText.DataExportOnly: return "Perform data exportation &only";
                case IDText.OpzioniCsvButton: return "Options...";
                case IDText.CreaCsvPrvFromFolder: return "Create a CSV file for all files in the folder...";
                case IDText.CreaCsvJobFromFolder: return "Create a CSV file for all files in the folder...";
                case IDText.OpenFolderCreaCsvPrv: return "Select the folder containing the files";
                case IDText.OpenFolderCreaCsvJob: return "Select the folder containing the files";
                case IDText.LabelCreaCsvPrv: return "With this tool it is possible to generate a csv file for each prv file present in a folder. The csv file will be created as specified in the configuration options for \"CSV of piece\".";
                case IDText.LabelCreaCsvJob: return "With this tool it is possible to generate a csv file with one line for each prv file present in a folder. The csv file will be created as specified in the configuration options for \"CSV of job\".";
                case IDText.OpenFolderFileName: return "Folder";
                case IDText.AutoStart: return "Launch AutoCopy at startup and start downloading files";
                case IDText.LabelScanTime: return "Scan &time";
                // Nomi per le cartelle e gli strumenti.
                case IDText.NoFolderName: return "<Auto>";
                case IDText.InstrumentNameUnknow: return "<Unknow>";
                // Testi per l'icona nella tray bar.
                case IDText.IconTextWorking: return "Lanvotro AutoCopy - Working";
                case IDText.IconTextStandby: return "Lanvotro AutoCopy - Standby";
                // Comandi delle preferenze di Lanvotro AutoCopy.
                case IDText.OpenFolderCommand: return "Open file &path...";
                case IDText.OpenLogCommand: return "Open &log file...";
                case IDText.OpenFolderError: return "The folder cannot be opened";
                case IDText.NoSubFolderFiles: return "Do not use subfolders";
                case IDText.NoSubFolderCsv: return "Do not use subfolders to save CSV files";
                case IDText.AskConfirmToExit: return "Are you sure you want to exit the program? This action will also stop data transfer.";
                case IDText.AskConfirmToExitTit: return "Exit";
                // Falling back to the enum text means a value without a case is shown as an
                // identifier instead of throwing an exception.
                default: return ID.ToString();
            }
        }
        // Nomi delle tipologie di strumenti.
        public static string GetTypeName(DeviceType Type)
        {
            // Model labels come straight from literals here, not through GetText, so they are not
            // part of the IDText table.
            switch (Type)
            {
                case DeviceType.Unknow: return "Unknow";
                case DeviceType.CheckPoint1: return "Check Point 1";
                case DeviceType.CheckPoint4: return "Check Point 4";
                case DeviceType.CSQVisual: return "CSQ-Visual";
                // PressRight1 and PressRight2 both produce "Press-Right", so the displayed label
                // alone does not tell them apart. Code that needs the distinction has to use the
                // DeviceType value itself.
                case DeviceType.PressRight1: return "Press-Right";
                case DeviceType.PressRight2: return "Press-Right";
                case DeviceType.TRO2: return "TRO 2";
                case DeviceType.TROAutomation: return "TRO Automation";
                case DeviceType.VisualPoint: return "Visual Point";
                // Reached only by values outside the enum, since all nine declared members have
                // cases; (DeviceType)42 gives "42".
                default: return Type.ToString();
            }
        }
        // Stato del dispositivo: raggiungibile, non raggiungibile, in ricerca, ...
        public static string GetDeviceStatusText(DeviceStatus status)
        {
            // Each status goes through GetText instead of returning a literal, so a status and its
            // IDText entry always share the same string. BackupCompleted, for example, shows the
            // same "Completed" used for a finished transfer.
            switch (status)
            {
                case DeviceStatus.NotFound: return GetText(IDText.DeviceNotFound);
                case DeviceStatus.NotReachable: return GetText(IDText.DeviceNotReachable);
                case DeviceStatus.OnLine: return GetText(IDText.DeviceOnLine);
                case DeviceStatus.WrongPort: return GetText(IDText.DeviceWrongPort);
                case DeviceStatus.Searching: return GetText(IDText.DeviceSearching);
                case DeviceStatus.BackupCompleted: return GetText(IDText.BackupCompleted);
            }
            // Statuses without a case fall through to here and are shown by name: Working has no
            // case, so it displays as "Working". Values outside the enum display as their number.
            return status.ToString();
        }
    }
}
