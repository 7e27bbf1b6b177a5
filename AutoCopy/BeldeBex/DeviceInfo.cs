/*
 * Keeps user-written descriptions of instruments, keyed by identifiers such as "MAC:..." or
 * "USB:...", in a text file under the machine-wide application data folder. The constructor loads
 * the file once into a dictionary. AggiungiDevice updates the dictionary and rewrites the whole
 * file, while InfoDevice reads only the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BeldeBex
{
    /// <summary>
    /// Persist and handle informanion info about identified device
    /// </summary>
    public class DeviceInfo
    {
        private static readonly string FolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lanvotro");
        private static readonly string FilePath = Path.Combine(FolderPath, "devices.txt");
        private Dictionary<string, string> dispositivi;

        public DeviceInfo()
        {
            dispositivi = new Dictionary<string, string>();
            CaricaDati();
        }

        /** Load all devices saved in file FilePath according format:
         * Identification1 = "Description"
         * Identification2 = "Manual issue"
         */
        private void CaricaDati()
        {
            // A missing file is created empty, so the dictionary starts empty and later loads find
            // the file.
            if (!File.Exists(FilePath))
            {
                Directory.CreateDirectory(FolderPath);
                File.Create(FilePath).Close();
                return;
            }

            string[] lines = File.ReadAllLines(FilePath);
            foreach (string line in lines)
            {
                // Only the first " = " splits, so a description may itself contain it, and lines
                // without it are skipped. Example: the line "USB:MR5123" = "Bench 2" yields key
                // USB:MR5123 and value Bench 2. A repeated key keeps the value from its last line.
                string[] parti = line.Split(new[] { " = " }, 2, StringSplitOptions.None);
                if (parti.Length == 2)
                {
                    string chiave = parti[0].Trim().Trim('"');
                    // Only the one pair of quotes SalvaDati writes is removed, so quotes that
                    // belong to the description stay.
                    string valore = parti[1].Trim();
                    if (valore.Length >= 2 && valore[0] == '"' && valore[valore.Length - 1] == '"')
                        valore = valore.Substring(1, valore.Length - 2);
                    dispositivi[chiave] = valore;
                }
            }
        }

        /** Store all devices info in file FilePath
         */
        private void SalvaDati()
        {
            Directory.CreateDirectory(FolderPath);
            // append: false truncates first, so after each save the file holds exactly the
            // dictionary.
            using (StreamWriter sw = new StreamWriter(FilePath, append: false))
            {
                foreach (var kvp in dispositivi)
                {
                    sw.WriteLine($"\"{kvp.Key}\" = \"{kvp.Value}\"");
                }
            }
        }

        /** Add an identified device to the list, and store it on disk
         */
        public void AggiungiDevice(string identificativo, string descrizione)
        {
            identificativo = identificativo.Trim();
            // A key that is empty after trimming is not stored, yet the file below is still
            // rewritten.
            if (!string.IsNullOrEmpty(identificativo))
            {
                dispositivi[identificativo] = descrizione;
            }
            SalvaDati();
        }

        /** Get device info for device with identificativo code
        */
        public string InfoDevice(string identificativo)
        {
            if (dispositivi.TryGetValue(identificativo, out string descrizione))
            {
                return descrizione;
            }
            return "";
        }
    }
}
