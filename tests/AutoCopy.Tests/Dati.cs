using System;
using System.IO;
using Xunit;

// BackupWorker, CoreCsvFile and the settings are static, and the instrument stand-in is one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoCopy.Tests
{
    /// <summary>
    /// Paths of the test data, a fresh folder per test, and the stand-in instrument's FTP root.
    /// </summary>
    static class Dati
    {
        public static string File(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        public static string NuovaCartella()
        {
            string cartella = Path.Combine(Path.GetTempPath(), "autocopy-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cartella);
            return cartella;
        }

        /// <summary>
        /// The folder that stubs/instrument/start.sh serves on 127.0.0.1, emptied.
        /// </summary>
        public static string RadiceStrumento()
        {
            string radice = Environment.GetEnvironmentVariable("LANVOTRO_FTP_ROOT") ?? "/tmp/lanvotro/instrument";
            foreach (var d in Directory.GetDirectories(radice)) Directory.Delete(d, true);
            foreach (var f in Directory.GetFiles(radice)) System.IO.File.Delete(f);
            return radice;
        }

        /// <summary>
        /// Puts a copy of a data file on the stand-in instrument at a path under its root.
        /// </summary>
        public static void SulloStrumento(string radice, string percorso, string dataFile)
        {
            string destinazione = Path.Combine(radice, percorso);
            Directory.CreateDirectory(Path.GetDirectoryName(destinazione));
            System.IO.File.Copy(File(dataFile), destinazione, true);
        }
    }
}
