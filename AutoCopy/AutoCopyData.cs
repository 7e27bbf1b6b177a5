/*
 * Destination settings of the backup, shared by BackupWorker and the settings form, and kept by
 * BackupWorker.SaveSettings and LoadSettings.
 */
namespace VelraTia
{
    public static class AutoCopyData
    {
        public static DatiAutoCopy Settings = new DatiAutoCopy();

        public class DatiAutoCopy
        {
            /// <summary>
            /// Each instrument gets its own sub-folder in it.
            /// </summary>
            public string RootDestinationFolder { get; set; } = "C:\\Lanvotro\\";
            /// <summary>
            /// True: files are moved and renamed; false: copied with the instrument's folders.
            /// </summary>
            public bool MoveFiles { get; set; } = true;
            public bool NoSubFolder { get; set; } = true;
        }
    }
}
