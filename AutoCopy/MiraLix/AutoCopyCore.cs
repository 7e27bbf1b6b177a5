/*
 * Exports a measurement file in up to three ways, each switched on by its own setting: a per-piece
 * CSV, summary rows appended to one CSV per job, and a JSON send over TCP. EstraiDatiNuovoFile
 * loads the file at most once and shares that object across the three steps. It returns an error
 * message, where an empty string means every enabled step succeeded. The path helpers join folders
 * with backslashes, and job names are cleaned before they become file names. The class also offers
 * a raw TCP request/reply helper and a log file under the user's application data folder that is
 * trimmed to 1000 lines.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VelraTia;
using SelbeTro;
using MiraLix.Properties;
using RenveZo;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraLix
{
    public class AutoCopyCore
    {
        /// <summary>
        /// Values map to the labels "Error", "Note" and "Info" in LevelToString; any other value is
        /// written as "log".
        /// </summary>
        public enum logLevel
        {
            errore = 0,
            avviso = 1,
            info = 2
        }

        /// <summary>
        /// Returns "" on success, otherwise one message; a later failure overwrites an earlier
        /// message. The instrument argument is not read here.
        /// </summary>
        public static string EstraiDatiNuovoFile(DatiPortaBackup instrument, string fullName, string rootFolder, string instrumentFolder, string subFolder, string fileName)
        {
            // Shared by all three export steps, so the file is parsed at most once per call, by
            // whichever enabled step runs first.
            LanvotroFile file = null;
            string result = string.Empty;

            // Default we dont know what's happening
            bool ok = true;
            // A failure in this step sets ok but no message, so the caller gets the generic text
            // at the end. An invalid file here is skipped silently.
            if (Properties.Settings.Default.CreaFileCsvOfPiece)
            {
                // load file only if dosndt already loaded
                if (file == null)
                {
                    file = new LanvotroFile(fullName);
                }
                if (file?.DataValid == true)
                {
                    string path;


                    // Both branches start from rootFolder\instrumentFolder; only the second
                    // appends subFolder, for example C:\out\M1\2024 with subFolder "2024".
                    if (Properties.Settings.Default.NoSubFolderCsv)
                    {
                        path = Path.Combine(rootFolder, instrumentFolder);
                    }
                    else
                    {
                        path = Path.Combine(rootFolder, instrumentFolder);
                        path = UnisciFolders(path, subFolder);
                    }

                    string csvFile = UnisciFolders(path, fileName + ".csv");
                    if (!CoreCsvFile.CreaFileCsvFromFile(file, csvFile))
                    {
                        ok = false;
                    }
                }
            }


            // Unlike the per-piece step, an unreadable file here produces an explicit message.
            if (Properties.Settings.Default.CreateFileCsvOfJob)
            {
                // load file only if dosndt already loaded
                if (file == null)
                {
                    file = new LanvotroFile(fullName);
                }


                if (file?.DataValid == true)
                {

                    string path = Path.Combine(rootFolder, instrumentFolder);

                    // The loop continues after a failed job, so every job is attempted. Two jobs
                    // whose cleaned names match append to the same CSV.
                    foreach (PressClass.Job job in file.Jobs)
                    {
                        string validName = ValidaNomeFile(job.Name);
                        string nomeFileCsv = UnisciFolders(path, validName + ".csv");
                        if (!CoreCsvFile.AddMainDataToCsv(file, job.Id, nomeFileCsv))
                        {
                            result = CoreCsvFile.lastError;
                            ok = false;
                        }
                    }
                }
                else
                {
                    result = "The file " + fullName + " could not be opened";
                    ok = false;
                }
            }
            if (Properties.Settings.Default.SendFileJson)
            {
                // load file only if dosndt already loaded
                if (file == null)
                {
                    file = new LanvotroFile(fullName);
                }
                // SendFileJson throws on connection or write errors rather than returning false,
                // so the catch is what turns them into a message. An unreadable file is not sent.
                if (file?.DataValid == true)
                {
                    try
                    {
                        SendFileJson(file, Properties.Settings.Default.JsonServerIP, Properties.Settings.Default.JsonServerPort);
                    }
                    catch (Exception ex)
                    {
                        result = ex.Message;
                        ok = false;
                    }
                }
                else
                {
                    result = "The file " + fullName + " could not be opened";
                    ok = false;
                }
            }
            // something is wrong but we dont know
            if (!ok && result == string.Empty)
            {
                result = "Error during data export.";
            }
            return result;
        }



        /// <summary>
        /// Opens a new connection per call and writes the BeforeJson text, then the JSON followed
        /// by a newline, then the AfterJson text. It only ever returns true; failures surface as
        /// exceptions.
        /// </summary>
        public static bool SendFileJson(PressClass.Piece pezzo, string serverIp, int serverPort)
        {
            using (TcpClient client = new TcpClient(serverIp, serverPort))
            using (NetworkStream stream = client.GetStream())
            using (StreamWriter writer = new StreamWriter(stream))
            {
                string jsonString = SerializeJson(pezzo, new CsvConfig());

                writer.Write(CreateStringWhitEscape(Properties.Settings.Default.BeforeJson, pezzo));
                writer.WriteLine(jsonString);
                writer.Write(CreateStringWhitEscape(Properties.Settings.Default.AfterJson, pezzo));
                writer.Flush();
            }

            return true;
        }

        public static void WriteFileJson(string fileName, PressClass.Piece pezzo, CsvConfig config)
        {
            string jsonString = SerializeJson(pezzo, config);
            File.WriteAllText(fileName, jsonString);
        }

        /// <summary>
        /// Only the piece object goes to Json.NET with its default settings; config does not change
        /// the output.
        /// </summary>
        public static string SerializeJson(PressClass.Piece pezzo, CsvConfig config)
        {
            // Serializzazione dell'oggetto in una stringa JSON.
            return JsonConvert.SerializeObject(pezzo);
        }
        #region funzioni di utilita
        // gestisce la presena della barra finale
        public static string AggiungiBarra(string percorso)
        {
            // An empty path stays empty rather than becoming "\\", so a relative join does not
            // start at the drive root.
            if (percorso.Length > 0)
            {
                if (percorso[percorso.Length - 1] != '\\')
                    percorso += "\\";
            }
            return percorso;
        }
        // gestisce la presena della barra finale e iniziale
        public static string UnisciFolders(string percorso1, string percorso2)
        {
            // If percorso2 is empty, percorso1 comes back unchanged and gets no trailing
            // backslash.
            string result = percorso1;

            if (percorso2.Length > 0)
            {
                result = AggiungiBarra(result);
                // Drops one leading backslash so the join has exactly one separator: "C:\\a" +
                // "\\b.csv" gives "C:\\a\\b.csv".
                if (percorso2[0] == '\\')
                    result += percorso2.Substring(1);
                else
                    result += percorso2;
            }
            return result;
        }

        // toglie caratteri non validi per nome di file (dalla docuentazione di Windows)
        public static string ValidaNomeFile(string stringaSporca)
        {
            // A null name becomes "", which makes the job CSV path end in a bare ".csv".
            if (stringaSporca == null)
            {
                return "";
            }
            string stringaPulita = stringaSporca.Trim();
            char[] caratteriInvalidi = Path.GetInvalidFileNameChars();
            char carattereSostituzione = '_';
            // Each invalid character becomes '_' after trimming, for example "Job:1/A" becomes
            // "Job_1_A" on Windows.
            foreach (char carattere in caratteriInvalidi)
            {
                stringaPulita = stringaPulita.Replace(carattere, carattereSostituzione);
            }

            return stringaPulita;
        }
        private static string CreateStringWhitEscape(string textWhitEscape, PressClass.Piece pezzo)
        {
            // Settings store escapes as literal text such as backslash-n; these are turned into
            // the real characters, and "<name>" becomes the piece's InstrumentName.
            return textWhitEscape
                .Replace("\\n", "\n")
                .Replace("\\r", "\r")
                .Replace("\\x02", "\x02")
                .Replace("\\x03", "\x03")
                .Replace("\\x16", "\x16")
                .Replace("<name>", pezzo.InstrumentName);
        }

        // funzioni di appoggio

        public static string SendTcp(string message, string ipAddress, int tcpPort, int timeOut = 1000, bool waitAnswer = true)
        {
            // Every failure, including a bad address, a refused connection or a timeout, ends in
            // the catch and the method returns "".
            try
            {
                // Configurazione dell'indirizzo del server e della porta
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ipAddress), tcpPort);

                // Creazione del socket
                using (Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Both timeouts are in milliseconds and apply to Send and Receive.
                    clientSocket.ReceiveTimeout = timeOut;
                    clientSocket.SendTimeout = timeOut;

                    // Connessione al server
                    clientSocket.Connect(endPoint);

                    // Se la connessione ha avuto successo
                    if (clientSocket.Connected)
                    {
                        // Conversione del messaggio in un array di byte
                        byte[] messageBytes = Encoding.UTF8.GetBytes(message);

                        // Invio senza attesa
                        clientSocket.Send(messageBytes);
                        // Attesa di una risposta
                        if (waitAnswer)
                        {
                            // Reads only what a single Receive call returns, at most
                            // ReceiveBufferSize bytes.
                            byte[] responseBuffer = new byte[clientSocket.ReceiveBufferSize];
                            int bytesRead = clientSocket.Receive(responseBuffer);

                            // Conversione della risposta in una stringa
                            string response = Encoding.UTF8.GetString(responseBuffer, 0, bytesRead);

                            // Restituzione della risposta se non è nulla
                            if (!string.IsNullOrEmpty(response))
                            {
                                return response;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            // Also reached when waitAnswer is false or the reply is empty, so "" does not tell
            // those cases apart from an error.
            return "";
        }



        /// <summary>
        /// Each call appends one line, then rewrites the whole file if needed. Errors are written
        /// to the console and never thrown.
        /// </summary>
        public static void AggiungiRigaAFileDiLog(string percorsoFile, logLevel livello, string nuovaRiga)
        {
            try
            {
                // verifica che la directory di base esista
                VerificaECreaPercorso(percorsoFile);
                // Assicura che la nuovaRiga non contenga CR o LF
                if (!string.IsNullOrEmpty(nuovaRiga))
                {
                    // Flattening line breaks keeps one entry per line, which the line-count
                    // trimming below depends on.
                    nuovaRiga = nuovaRiga.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
                }
                File.AppendAllText(percorsoFile, $"[{DateTime.Now}] {LevelToString(livello)}: {nuovaRiga}\n");

                // Legge tutte le righe del file
                string[] righe = File.ReadAllLines(percorsoFile);

                // Pulisce le righe non più interessanti
                if (righe.Count() > 1000)
                {
                    // Only the oldest line is removed, which is enough because each call adds a
                    // single line: 1001 lines become 1000.
                    IEnumerable<string> righeAggiornate = righe.Skip(1);
                    File.WriteAllLines(percorsoFile, righeAggiornate);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore durante l'aggiunta della riga di log: " + ex.Message);
            }
        }
        private static string LevelToString(logLevel livello)
        {
            switch (livello)
            {
                case logLevel.errore:
                    {
                        return "Error";
                    }
                case logLevel.avviso:
                    {
                        return "Note";
                    }
                case logLevel.info:
                    {
                        return "Info";
                    }
            }
            return "log";
        }
        private static void VerificaECreaPercorso(string percorso)
        {
            // Only the folder part is created; the file itself is created by AppendAllText.
            string directory = Path.GetDirectoryName(percorso);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        public static string LogFileFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lanvotro", "AutoCopy");
        }

        public static string LogFileFullName(DatiPortaBackup instrument)
        {
            string percorsoCompleto = Path.Combine(LogFileFolder(), instrument.LogFileName());
            return percorsoCompleto;
        }
        #endregion
    }
}
