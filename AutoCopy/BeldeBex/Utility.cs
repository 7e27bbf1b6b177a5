/*
 * Small folder-path helpers that add, remove or join around a trailing backslash, plus a folder
 * rename that reports its outcome on the console instead of to the caller.
 */
using System;
using System.IO;
using System.Linq;

namespace BeldeBex {
    public static class Utility {
        /// <summary>
        /// An empty path stays empty instead of becoming a lone backslash.
        /// </summary>
        public static string AggiungiBarra(string percorso) {
            if (percorso.Count() > 0) {
                if (percorso[percorso.Count() - 1] != '\\') {
                    percorso += '\\';
                }
            }
            return percorso;
        }

        /// <summary>
        /// Removes at most one trailing backslash, so a doubled one leaves a single backslash
        /// behind.
        /// </summary>
        public static string EliminaBarra(string percorso) {
            if (percorso.Count() > 0) {
                if (percorso[percorso.Count() - 1] == '\\') {
                    percorso = percorso.Substring(0, percorso.Count() - 1);
                }
            }
            return percorso;
        }

        /// <summary>
        /// Drops one leading backslash from the second part, so C:\data and \jobs give
        /// C:\data\jobs. An empty second part returns the first unchanged, and an empty first part
        /// yields the second part without a leading backslash.
        /// </summary>
        public static string UnisciFolders(string percorso1, string percorso2) {
            string ret = percorso1;
            if (percorso2.Count() > 0) {
                ret = AggiungiBarra(ret);
                if (percorso2[0] == '\\') {
                    ret += percorso2.Substring(1);
                } else {
                    ret += percorso2;
                }
            }
            return ret;
        }

        /// <summary>
        /// The new name is placed beside the old folder, and errors are written to the console and
        /// swallowed. A trailing backslash on the old path makes GetDirectoryName return the folder
        /// itself, so strip it first with EliminaBarra.
        /// </summary>
        public static void RinominaCartella(string vecchioPercorso, string nuovoNome) {
            try {
                string newPath = Path.Combine(Path.GetDirectoryName(vecchioPercorso), nuovoNome);
                Directory.Move(vecchioPercorso, newPath);
                Console.WriteLine("Cartella rinominata con successo. Nuovo percorso: " + newPath);
            } catch (Exception ex) {
                Console.WriteLine("Si è verificato un errore: " + ex.Message);
            }
        }
    }
}
