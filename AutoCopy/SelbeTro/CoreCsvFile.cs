/*
 * Turns measurement files read by LanvotroFile into semicolon-separated text in one of two ways: a
 * full file per part with header fields and optional curve points, or one summary row per part
 * appended to a per-job file. CreaFileCsvFromFolder walks a folder, raises SetupProgress once with
 * the file count and Progress before each file, and then calls CreaFileCsvFromFile or
 * AddMainDataToCsv depending on tipoFileCsv. All state is static. config is shared by every call
 * and must be set by SetConfig before the per-part path runs. lastError keeps the last failure of
 * AddMainDataToCsv. Subscribers receive both events on the thread that runs the scan.
 */
using PressClass;
using System;
using System.IO;

namespace SelbeTro
{
    public static class CoreCsvFile
    {





        /// <summary>
        /// Set only by AddMainDataToCsv, as the exception message followed by ": " and the target
        /// path; nothing clears it, so it keeps the latest failure even after later successes.
        /// </summary>
        public static string lastError { get; set; }

        /// <summary>
        /// Raised with the zero-based index and full path of a file just before it is read, on the
        /// scanning thread; with 10 files the last value is 9.
        /// </summary>
        public static event Action<int, string> Progress;

        public static String GetConfig()
        {
            string result = "";
            return result;
        }
        /// <summary>
        /// Replaces the shared config with a new CsvConfig whose PuntiCurva and CreaFileCsv are
        /// both true, whatever text is passed.
        /// </summary>
        public static void SetConfig(string configText)
        {
            config = new CsvConfig();
            config.PuntiCurva = true;
            config.CreaFileCsv = true;
        }

        /// <summary>
        /// Shared by every writer and null until SetConfig runs; the per-part path reads its
        /// PuntiCurva through SerializeCsv.
        /// </summary>
        private static CsvConfig config;

        /// <summary>
        /// Raised once per scan with the number of files found, before the first Progress.
        /// </summary>
        public static event Action<int> SetupProgress;

        /// <summary>
        /// Crea il file .csv dal file formato Lanvotro
        /// </summary>
        /// <param name="alfaFile"></param>
        /// <param name="fileCsv"></param>
        public static bool CreaFileCsvFromFile(RenveZo.LanvotroFile alfaFile, string fileCsv)
        {

            // Any failure while writing is reported only as false; lastError is not set on this
            // path.
            try
            {
                CoreCsvFile.WriteFileCsvOfPiece(fileCsv, alfaFile, config);
            }
            catch
            {

                return false;
            }

            //set creation time of the file... (optional)

            try
            {
                // Stamps creation and last-write time with alfaFile.Data, the same value written
                // as Date and Time in the file; failures here are swallowed, so the result stays
                // true once the content is written.
                System.IO.File.SetCreationTime(fileCsv, alfaFile.Data);
                System.IO.File.SetLastWriteTime(fileCsv, alfaFile.Data);
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Appends one summary row for the given station; the folder scan passes each job's Id
        /// here. Any exception, for example a file held open elsewhere, gives false and fills
        /// lastError.
        /// </summary>
        public static bool AddMainDataToCsv(RenveZo.LanvotroFile alfaFile, int numeroStazione, string fileCsv)
        {
            try
            {
                CoreCsvFile.WriteFileCsvOfJob(fileCsv, alfaFile, numeroStazione, config);
                return true;
            }
            catch (Exception ex)
            {
                lastError = ex.Message + ": " + fileCsv;
                return false;
            }
        }

        /// <summary>
        /// Field separator for the job summary writer; SerializeCsv writes its semicolons
        /// literally.
        /// </summary>
        private static string s
        {
            get { return ";"; }
        }

        /// <summary>
        /// Aggiunge al file csv una riga con i dati principali della stazione indicata
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pezzo"></param>
        /// <param name="numeroStazione"></param>
        /// <param name="config"></param>
        public static void WriteFileCsvOfJob(string fileName, Piece pezzo, int numeroStazione, CsvConfig config)
        {


            // The header is built only when the file does not exist yet, so its columns follow the
            // curves and checkpoints of the first part appended to that file.
            if (!File.Exists(fileName))
            {
                // Create a file to write to.
                string myTitleLine = "PartNumber" + s + "Result" + s + "Instrument";
                // Each curve of the station adds three columns. When the job has more than one
                // phase it also adds a phase-name column and a phase suffix, and each checkpoint
                // adds two more columns. One curve, one phase and two checkpoints give
                // PartNumber;Result;Instrument;Peak force;Peak position;Contact
                // position;CheckPoint 1 setting;CheckPoint 1 value;CheckPoint 2 setting;CheckPoint
                // 2 value;File name.
                for (int i = 0; i < pezzo.Curves.Count; i++)
                {
                    if (pezzo.Curves[i].Station == numeroStazione)
                    {
                        Job job = pezzo.Job(pezzo.Curves[i].Station);
                        int fase = pezzo.Curves[i].Phase;
                        string numeroFase = "";
                        if (job.Phases.Count > 1)
                        {
                            numeroFase = " " + fase.ToString();
                            myTitleLine += s + "Phase" + numeroFase + " name";
                        }
                        myTitleLine += s + "Peak force" + numeroFase + s + "Peak position" + numeroFase + s + "Contact position" + numeroFase;
                        if (job.Phase(fase) != null)
                        {
                            for (int j = 0; j < job.Phase(fase).CheckPointList.Count; j++)
                            {
                                myTitleLine += s + $"CheckPoint {j + 1} setting{numeroFase}";
                                myTitleLine += s + $"CheckPoint {j + 1} value{numeroFase}";
                            }
                        }
                    }
                }
                myTitleLine += s + "File name";
                // WriteAllText creates the file holding only this header line, and the row built
                // below is appended after it.
                File.WriteAllText(fileName, myTitleLine + Environment.NewLine);

            }

            // Stays null until the first curve of the station, which is when the part columns are
            // added. If no curve matches, null concatenation yields an empty string and the row is
            // just a separator and the file name.
            string myLine = null;
            for (int i = 0; i < pezzo.Curves.Count; i++)
            {
                if (pezzo.Curves[i].Station == numeroStazione)
                {
                    var job = pezzo.Job(pezzo.Curves[i].Station);
                    var curva = pezzo.Curves[i];
                    int fase = curva.Phase;
                    if (myLine == null)
                    {
                        // Serial number and instrument name are wrapped in double quotes, and the
                        // result is written bare as OK or KO from ResultOK.
                        string esito = pezzo.ResultOK ? "OK" : "KO";
                        myLine += "\"" + $"{pezzo.SerialNumber.Trim()}" + "\""
                            + s + $"{esito}" + s +
                            "\"" + $"{job.InstrumentName}" + "\"";
                    }
                    // In multi-phase jobs the column titled Phase n name receives the curve's
                    // phase number.
                    if (job.Phases.Count > 1)
                    {
                        myLine += s + pezzo.Curves[i].Phase;
                    }
                    { myLine += s + $"{curva.PeakValueY}" + s + $"{curva.PeakValueX}" + s + $"{curva.ContactPosition}"; }
                    // The peak and contact values were just added by interpolation, which formats
                    // them with the current culture. If the phase is missing, no checkpoint cells
                    // are added, matching the header built the same way.
                    if (job.Phase(fase) != null)
                    {

                        for (int j = 0; j < job.Phase(fase).CheckPointList.Count; j++)
                        {
                            // Every checkpoint contributes exactly two cells, setting then
                            // measured value, so the columns line up with the header. Vertical takes
                            // Parameters[3], Horizzontal takes Parameters[0], and any other type gets
                            // two empty cells. An index beyond curva.CheckPointValue leaves its
                            // value cell empty.
                            switch (job.Phase(fase).CheckPointList[j].Type)
                            {
                                case CheckPoint.EnumType.Vertical:
                                    myLine += s + $"{job.Phase(fase).CheckPointList[j].Parameters[3]}";
                                    if (j < curva.CheckPointValue.Count)
                                        myLine += s + $"{curva.CheckPointValue[j].Valore1}";
                                    else
                                        myLine += s;
                                    // continue moves on to the next checkpoint, which has the same
                                    // effect as break inside this loop.
                                    continue;
                                case CheckPoint.EnumType.Horizzontal:
                                    myLine += s + $"{job.Phase(fase).CheckPointList[j].Parameters[0]}";
                                    if (j < curva.CheckPointValue.Count)
                                        myLine += s + $"{curva.CheckPointValue[j].Valore1}";
                                    else
                                        myLine += s;
                                    continue;
                                default:
                                    myLine += s + s;
                                    break;
                            }
                        }
                    }
                }

            }
            // The file name ends every row, even when no curve matched the station.
            myLine += s + pezzo.FileName;
            // Write this line to a file.
            File.AppendAllText(fileName, myLine + Environment.NewLine);
        }

        /// <summary>
        /// Crea il file .csv dal file formato Lanvotro
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pezzo"></param>
        public static void WriteFileCsvOfPiece(string fileName, Piece pezzo, CsvConfig config)
        {
            // CreateText truncates an existing file, so rerunning a scan overwrites each per-part
            // CSV; the writer is disposed, and so flushed, even if serialization throws.
            using (StreamWriter w = System.IO.File.CreateText(fileName))
                SerializeCsv(w, pezzo, config);
        }

        /// <summary>
        /// Produces the same text as WriteFileCsvOfPiece without touching the disk.
        /// </summary>
        public static string WriteCsvInStringa(Piece pezzo, CsvConfig config)
        {
            string result;
            using (StringWriter sw = new StringWriter())
            {
                SerializeCsv(sw, pezzo, config);
                result = sw.ToString();
            }
            return result;
        }

        public static void SerializeCsv(TextWriter sw, Piece pezzo, CsvConfig config)
        {
            // Six label;value lines always come first. In a custom date format the slash is
            // replaced by the current culture's date separator.
            sw.WriteLine("Date;" + pezzo.Data.ToString("dd/MM/yyyy"));
            sw.WriteLine("Time;" + pezzo.Data.ToString("HH:mm:ss"));
            sw.WriteLine("Order;" + pezzo.OrderCode);
            sw.WriteLine("Part code;" + pezzo.SerialNumber);
            sw.WriteLine("Operator;" + pezzo.UserCode);
            sw.WriteLine("Reject Causes;" + pezzo.ResultCode.ToString());

            // Scrittura dei punti delle curve nel file CSV


            // Scrittura delle linee successive (dati reali)
            if (config.PuntiCurva)
            {
                // Each curve gets a line of unit labels followed by one line per point holding
                // elapsed time, X and Y.
                for (int i = 0; i < pezzo.CurveCount(); i++)
                {
                    string timeUnit = Definizioni.UnitToString(Unit.un_sec);
                    string myHeader = $"{timeUnit};{Definizioni.UnitToString(pezzo.Curves[i].UnitX)};{Definizioni.UnitToString(pezzo.Curves[i].UnitY)}";
                    sw.WriteLine(myHeader);
                    // Time per point in microseconds: point j is written at j*dt/1e6 seconds, so
                    // dt 500 and j 3 give 0.0015. The 0.#### format keeps up to four decimals and
                    // drops trailing zeros.
                    float dt = pezzo.Curves[i].Microseconds;

                    for (int j = 0; j < pezzo.Curves[i].Points.Count; j++)
                    {
                        float Px = pezzo.Curves[i].Points[j].X;
                        float Py = pezzo.Curves[i].Points[j].Y;
                        myHeader = $"{j * dt / 1e6f:0.####};{Px:0.####};{Py:0.####}";
                        sw.WriteLine(myHeader);
                    }


                }
            }
        }

        public static void CreaFileCsvFromFolder(string folder, tipoFileCsv tipoCsv, bool subFolder, System.Threading.CancellationTokenSource cancellationToken)
        {
            try
            {

                // A three-letter extension pattern also matches longer extensions such as .prvx,
                // which is why each name is checked again below for exactly .prv. When subFolder
                // is set, the search recurses into subfolders.
                string[] elenco = System.IO.Directory.GetFiles(folder, "*.prv"
                    , subFolder ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                SetupProgress?.Invoke(elenco.Length);
                for (int conta = 0; conta < elenco.Length; conta++)
                {
                    string file = elenco[conta];
                    // Reported before the file is read, so the value counts files started rather
                    // than finished.
                    SelbeTro.CoreCsvFile.Progress?.Invoke(conta, file);
                    if (System.IO.Path.GetExtension(file).Equals(".prv", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // If reading the file throws, the exception leaves the loop and ends the
                        // whole scan. Write failures only return false, the result is not checked,
                        // and the scan goes on.
                        RenveZo.LanvotroFile alfaFile = new RenveZo.LanvotroFile(file);
                        string fileCsv;
                        switch (tipoCsv)
                        {
                            case tipoFileCsv.CsvOgniFilePrv:
                                // The CSV sits next to its .prv with the same base name, so
                                // a\b\x.prv gives a\b\x.csv.
                                fileCsv = System.IO.Path.ChangeExtension(file, ".csv");
                                CoreCsvFile.CreaFileCsvFromFile(alfaFile, fileCsv);
                                break;
                            case tipoFileCsv.CsvSingolo:
                                // One row per job goes into a file named after the job in the
                                // scanned root folder, even for .prv files found in subfolders, so
                                // parts of the same job from anywhere in the tree share one file.
                                foreach (var job in alfaFile.Jobs)
                                {
                                    var sanitized = ValidaNomeFile(job.Name);
                                    fileCsv = System.IO.Path.Combine(folder, sanitized + ".csv");
                                    CoreCsvFile.AddMainDataToCsv(alfaFile, job.Id, fileCsv);
                                }
                                break;
                            default:
                                fileCsv = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "testAutoCopy.csv");
                                break;
                        }
                    }
                    // Cancellation is checked only after a file is done, so the current file
                    // always completes before the loop stops.
                    if (cancellationToken != null && cancellationToken.IsCancellationRequested)
                    {

                        break;
                    }
                }

            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Trims the name and replaces each character that is invalid in file names with an
        /// underscore. A null name gives an empty string, and the file is then just .csv. Distinct
        /// names can collide: A/B and A:B both become A_B.
        /// </summary>
        private static string ValidaNomeFile(string stringaSporca)
        {
            if (stringaSporca == null) return "";
            string pulito = stringaSporca.Trim();
            char[] vietati = System.IO.Path.GetInvalidFileNameChars();
            char sostituto = '_';
            foreach (var c in vietati)
            {
                pulito = pulito.Replace(c, sostituto);
            }
            return pulito;
        }

        private static void CreaFileCsvFromFileCollection(string[] elenco, tipoFileCsv tipoCsv, System.Threading.CancellationTokenSource cancellationToken)
        {

            try
            {


                for (int conta = 0; conta < elenco.Length; conta++)
                {
                    string file = elenco[conta];
                    SelbeTro.CoreCsvFile.Progress?.Invoke(conta, file);
                    if (System.IO.Path.GetExtension(file).Equals(".prv", StringComparison.CurrentCultureIgnoreCase))
                    {
                        RenveZo.LanvotroFile alfaFile = new RenveZo.LanvotroFile(file);
                        switch (tipoCsv)
                        {
                            case tipoFileCsv.CsvOgniFilePrv:
                                string pathCsv = System.IO.Path.ChangeExtension(file, ".csv");
                                break;
                            case tipoFileCsv.CsvSingolo:
                                string pathCsv1 = Path.Combine(Path.GetTempPath(), "testAutoCopy.csv");
                                break;
                            default:
                                string pathCsv2 = Path.Combine(Path.GetTempPath(), "testAutoCopy.csv");
                                break;
                        }
                    }
                    if (cancellationToken != null && cancellationToken.IsCancellationRequested)
                    {

                        break;
                    }
                }

            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
