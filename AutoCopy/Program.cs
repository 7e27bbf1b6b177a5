/*
 * Starts AutoCopy: prepares the CSV writer, loads the instrument list and the destination
 * settings from the TOML file in the log folder, then opens the main window.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("AutoCopy.Tests")]

namespace VelraTia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The per-piece CSV reads the config that only SetConfig creates.
            SelbeTro.CoreCsvFile.SetConfig("");
            string fileImpostazioni = Path.Combine(MiraLix.AutoCopyCore.LogFileFolder(), "AutoCopy.toml");
            BackupWorker.LoadSettings(fileImpostazioni);
            Application.Run(new FinestraPrincipale(fileImpostazioni));
        }
    }
}
