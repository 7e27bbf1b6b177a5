/*
 * Walks an instrument's FTP tree three levels deep: root folders, then second-level folders whose
 * names parse as a FolderCode, then C-numbered .prv curves, and copies each valid curve into the
 * local backup folder. Backup calls Work repeatedly, and each Work call does one unit of work,
 * either one listing or one file. The three item lists and their index cursors are the shared
 * state that carries progress from call to call. Each curve is downloaded to one temp file, read
 * and dated through FileDataBasic, copied under a computed name and reported through
 * FileTransferred. In move mode the instrument's copy is then deleted.
 */
using System.Net.NetworkInformation;
using BeldeBex;
using JalvoTia;
using FtpItem = BeldeBex.JalvizoFtp.FtpItem;
using System.Text;

namespace ZalleRia
{
    public class LanvotroFtp
    {
        /// <summary>
        /// Cursor state for the walk: itemsRoot holds the root listing, foldersJob the listing of
        /// the current root folder, and itemsJob the listing of the current second-level folder. An
        /// empty list means that level must be read next, and Work clears a list once its index
        /// runs past the end.
        /// </summary>
        private List<FtpItem> itemsRoot = new List<FtpItem>();
        private List<FtpItem> foldersJob = new List<FtpItem>();
        private List<FtpItem> itemsJob = new List<FtpItem>();

        /// <summary>
        /// Indexes into the three lists. -1 means the list has just been read; the cursor block at
        /// the end of the same Work call moves it to 0 before anything at that position is used.
        /// </summary>
        private int indexCartelleLavori = -1;
        private int indexCartelleFasi = -1;
        private int indexCurve = -1;
        /// <summary>
        /// Name of the root folder a file was last copied from, so that the next root listing puts
        /// it first. Only the constructor resets it, so it carries over between Backup calls.
        /// </summary>
        private string LastFolder; 

        /// <summary>
        /// Last instrument name reported through NewInstrumentName, and the file date it came with.
        /// The name is cleared at the start of every pass but the date never is, so after a new
        /// pass only files newer than the last report can raise the event again.
        /// </summary>
        private string LastInstrumentName;
        private DateTime LastInstrumentNameDate = new DateTime(0);
        /// <summary>
        /// Cancellation flag. CancelBackup sets it, Backup reads it between Work calls, and Backup
        /// clears it again when it starts.
        /// </summary>
        private bool Annulla;

        public event EventHandler<FileTransferredEventArgs>? FileTransferred;
        private InstrumentInfo instrument;
        private Settings settings;

        public event Action<string>? NewError;
        public event Action<string>? NewStatus;
        public event Action<string, DateTime>? NewInstrumentName;
        /// <summary>
        /// Folder code of the second-level folder being walked. It is parsed when that folder is
        /// listed and then used for every curve in it, so it must stay unchanged while itemsJob is
        /// processed.
        /// </summary>
        private FolderCode infoBase;

        public LanvotroFtp(string folderName, PhysicalAddress MACaddress, string ipAddress)
        {
            Annulla = false;
            instrument = new InstrumentInfo(folderName, MACaddress, ipAddress);
            LastFolder = "";
        }

        /// <summary>
        /// Runs one full pass of the tree from the root: Work clears itemsRoot only after the last
        /// root item, and that ends the loop. A cancel takes effect only after the Work unit in
        /// progress.
        /// </summary>
        public void Backup(Settings settings)
        {
            Annulla = false;
            // Kept on the instance because name building, CopiaFile and the copy-mode checks read
            // these settings throughout the walk.
            this.settings = settings;
            // A pass cut short by a cancel leaves its lists filled, so every pass starts from the
            // root.
            itemsRoot.Clear();
            foldersJob.Clear();
            itemsJob.Clear();
            indexCartelleLavori = -1;
            indexCartelleFasi = -1;
            indexCurve = -1;
            // Login is done once per Backup, and every later listing, download and delete in the
            // pass goes through this same client object.
            instrument.client.Login("", "");
            do
            {
                Work();
            } while (itemsRoot.Count > 0 && !Annulla);
        }

        /// <summary>
        /// Creates a clock folder only when no root folder already starts with SET_ORA, so repeated
        /// calls add no second folder while one is present. If the root listing fails and returns
        /// null, nothing is done.
        /// </summary>
        public void SetClock()
        {
            bool prima = true;
            instrument.client.Login("", "");
            List<FtpItem> t = instrument.client.GetList("/");
            if (t == null)
            {
                return;
            }
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].IsFolder && IsFileSincClock(t[i]))
                {
                    prima = false;
                }
            }
            if (!prima)
            {
                return;
            } //prima sola volta

            if (prima)
            {
                SicronizzaOrologio();
            }
        }

        /// <summary>
        /// Only sets the flag; the current Work unit still runs to its end.
        /// </summary>
        public void CancelBackup()
        {
            Annulla = true;
        }


        /// <summary>
        /// Does one unit of the walk per call. The do-while acts on the shallowest level whose list
        /// is empty: it lists the root, else the current root folder, else the current second-level
        /// folder, and once all three lists are filled it copies the current curve. The cursor
        /// block at the bottom then advances the indexes. Items that need no FTP work, such as
        /// root-level files or unrecognised folders, leave work false, so the loop moves on to the
        /// next item within the same call.
        /// </summary>
        private void Work()
        {
            string str = "";
            bool work = false;
            bool erroreCopy = false;
            // Clearing the name at the start of a pass lets the first readable file of the pass
            // report its instrument again, subject to the date rule in ScaricaFile.
            if (itemsRoot.Count == 0)
            {
                LastInstrumentName = "";
            }
            // Example: a root with one folder, which holds one valid folder with one curve, takes
            // four calls: the root listing, the folder listing, the second-level listing, and then
            // the copy, which also empties all three lists and ends the pass.
            do
            {
                if (itemsRoot.Count == 0)   //legge la lista dei lavori
                {
                    Console.WriteLine("");
                    str = "Reading contents of root folder of " + instrument.ip.ToString();
                    Console.WriteLine(str);
                    // A failed listing comes back as null and is treated as an empty root, and an
                    // empty root ends the pass in this same call.
                    itemsRoot = instrument.client.GetList("/");
                    if (itemsRoot == null)
                    {
                        itemsRoot = new List<FtpItem>(0);
                    }
                    for (int i = 0; i < itemsRoot.Count; i++)
                    {
                        if (itemsRoot[i].IsFolder)
                        {
                            str = "Folder " + i.ToString() + ": " + itemsRoot[i].Name;
                            // The folder last copied from is inserted at index 0 so that it is
                            // walked first. Its original entry shifts to i+1, and i++ steps over
                            // it so this printout does not reach it again. The folder stays in the
                            // list twice.
                            if (itemsRoot[i].Name.Equals(LastFolder, StringComparison.CurrentCultureIgnoreCase))
                            {
                                itemsRoot.Insert(0, itemsRoot[i]);
                                i++;
                            }
                        }
                        else
                        {
                            str = "File " + i.ToString() + ": " + itemsRoot[i].Name;
                        }
                        Console.WriteLine(str);
                    }
                    // Setting work ends the do-while after this listing, and the reset to -1 lets
                    // the cursor block move the index to the first root item.
                    work = true;
                    indexCartelleLavori = -1;
                } else if (foldersJob.Count == 0)
                {
                    // Only folders are listed. A root-level file leaves work false, and the cursor
                    // block moves on to the next root item in the same call.
                    if (itemsRoot[indexCartelleLavori].IsFolder)
                    {
                        var percorso = "\\" + itemsRoot[indexCartelleLavori].Name;
                        str = "Reading contents of folder " + percorso;
                        NewStatus?.Invoke(str);

                        // The status text uses backslashes for display only; the FTP path is built
                        // with forward slashes and a trailing slash.
                        foldersJob = instrument.client.GetList("/" + itemsRoot[indexCartelleLavori].Name + "/");
                        if (foldersJob == null)
                        {
                            foldersJob = new List<FtpItem>(0);
                        }
                        work = true;
                        indexCartelleFasi = -1;
                    }
                } else if (itemsJob.Count == 0)   //legge i lavori
                {
                    if (foldersJob[indexCartelleFasi].IsFolder)
                    {
                        // A second-level folder is listed only if its name parses as a FolderCode.
                        // Any other folder is logged and skipped, and no listing is made for it.
                        infoBase = new FolderCode(foldersJob[indexCartelleFasi].Name);
                        if (infoBase.valid)
                        {
                            var percorso = "\\" + itemsRoot[indexCartelleLavori].Name + "\\" + foldersJob[indexCartelleFasi].Name;
                            str = "Reading contents of folder " + percorso;
                            
                            NewStatus?.Invoke(str);
                            // A null result is replaced by an empty list below. An empty itemsJob
                            // makes the cursor block go straight to the next second-level folder.
                            itemsJob = instrument.client.GetList("/" + itemsRoot[indexCartelleLavori].Name + "/" + foldersJob[indexCartelleFasi].Name + "/");
                            work = true;
                            indexCurve = -1;
                            if (itemsJob != null)
                            {
                                if (itemsJob.Count == 0)
                                {
                                    if (DeleteFolderIfEmpty(foldersJob[indexCartelleFasi].Name))
                                    {
                                        str = "Deleted folder" + foldersJob[indexCartelleFasi].Name;
                                    }
                                    else
                                    {
                                        str = "Cannot delete the folder" + foldersJob[indexCartelleFasi].Name;
                                    }
                                }
                            }
                            else
                            {
                                itemsJob = new List<FtpItem>(0);
                            }
                        }
                        else
                        {
                            str = "The folder name was not recognized " + foldersJob[indexCartelleFasi].Name;
                            Console.WriteLine(str);
                        }
                    }
                }
                else
                {
                    // Display path of the current curve, used only in status and console messages.
                    var percorso = "\\" + itemsRoot[indexCartelleLavori].Name + "\\" + foldersJob[indexCartelleFasi].Name + "\\" + itemsJob[indexCurve].Name;

                    if (itemsJob[indexCurve].IsFile)
                    {
                        // CurveInfo accepts only names of the form C<digits>.prv. Anything else is
                        // logged and skipped without setting work, so the loop moves on within the
                        // same call.
                        CurveInfo info = new CurveInfo(itemsJob[indexCurve], infoBase, instrument);

                        if (info.valid)
                        {
                            str = "Copying\n" + percorso;
                            NewStatus?.Invoke(str);

                            // A successful copy records this root folder as LastFolder. In copy
                            // mode this also happens when the curve was skipped because the backup
                            // already holds it. A failure sets erroreCopy, which is local to this
                            // call.
                            if (BackupCurve(info))
                            {
                                str = "File copy successful " + percorso;
                                Console.WriteLine(str);
                                LastFolder = itemsRoot[indexCartelleLavori].Name;
                            }
                            else
                            {
                                str = "File copy failed " + percorso;
                                Console.WriteLine(str);
                                erroreCopy = true;
                            }
                            // work is set whether or not the copy succeeded, so every attempted
                            // file ends the call, and the cursor still moves past it.
                            work = true;
                        }
                        else
                        {
                            str = "The file name is incorrect " + percorso;
                            Console.WriteLine(str);
                        }
                    }
                    else
                    {
                        str = "NON E UN FILE? " + percorso;
                    }
                }

                //scorro
                if (itemsJob.Count > 0)
                {
                    // Cursor block, deepest level first. When indexCurve passes the end, itemsJob
                    // is cleared, and that lets the next test advance indexCartelleFasi in this
                    // same call. In the same way, an exhausted foldersJob lets indexCartelleLavori
                    // advance.
                    indexCurve++;
                    if (indexCurve >= itemsJob.Count)
                    {
                        itemsJob.Clear();
                        if(indexCurve > 0)
                        {
                            if (DeleteFolderIfEmpty(foldersJob[indexCartelleFasi].Name))
                            {
                                str = "Deleted folder " + foldersJob[indexCartelleFasi].Name;
                            }
                            else
                            {
                                str = "Cannot delete the folder " + foldersJob[indexCartelleFasi].Name;
                            }
                            Console.WriteLine(str);
                        }
                    }
                }

                if (foldersJob.Count > 0 && itemsJob.Count == 0)
                {
                    indexCartelleFasi++;
                    if (indexCartelleFasi >= foldersJob.Count)
                    {
                        foldersJob.Clear();
                    }
                }
                if (itemsRoot.Count > 0 && foldersJob.Count == 0)
                {
                    indexCartelleLavori++;
                    // When the root is exhausted, itemsRoot is cleared and the loop ends even if
                    // no work was done. The empty list is how Backup learns that the pass is over.
                    if (indexCartelleLavori >= itemsRoot.Count)
                    {
                        itemsRoot.Clear();
                        break;
                    }
                }


            } while (!work);

            //fine processo
            if (itemsRoot.Count == 0 && !erroreCopy) 
                {
                 // Only the call that ends the pass reports Completed, and only when that call's
                 // own copy attempt did not fail. Failures in earlier calls do not suppress it.
                 NewStatus?.Invoke("Completed");
            }
        }

        private void DoNewStatusEvent(string logText, string text)
        {
        }

        //  – SET_ORA– yyyy – mm – dd – HH – mm – ss

        private bool IsFileSincClock(FtpItem ftpItem)
        {
            // Case-insensitive prefix match, so any name beginning with SET_ORA counts, whatever
            // follows it.
            return ftpItem.Name.StartsWith("SET_ORA", StringComparison.CurrentCultureIgnoreCase);
        }

        private void SicronizzaOrologio()
        {
            DateTime temp = DateTime.Now;
            // The folder name carries the PC's local time to the second, in the form
            // SET_ORA-yyyy-MM-dd-HH-mm-ss, which matches the prefix tested by IsFileSincClock.
            string folder = "/" + "SET_ORA" + "-" + temp.ToString("yyyy-MM-dd-HH-mm-ss");
            instrument.client.CreateFolder(folder);

        }

        /// <summary>
        /// Downloads fileSorg into fileDest, reads it back through FileDataBasic, and stamps the
        /// local copy's creation and write times with the date from the file's data. errore is 0 on
        /// success, 1 when the transfer fails, 2 when the data is not valid, and 3 when the dates
        /// cannot be set. In cases 1 to 3 an error is raised and null is returned, so callers only
        /// get data that was both downloaded and dated.
        /// </summary>
        private FileDataBasic? ScaricaFile(string fileSorg, string fileDest, out int errore)
        {
            FileDataBasic? fd = null;
            if (instrument.client.Download(fileSorg, fileDest))
            {
                fd = new FileDataBasic(fileDest);
                if (fd.DataValid)
                {
                    try
                    {
                        File.SetCreationTime(fileDest, fd.DateFile);
                        File.SetLastWriteTime(fileDest, fd.DateFile);
                        errore = 0;
                    }
                    catch
                    {
                        errore = 3;
                        RaiseError("Setting the date of file date fails\n" + fileDest);
                        fd = null;
                    }
                    // A name is reported only when it differs from the last one and the file date
                    // is later than the last reported date. For example, after A is reported at
                    // date 10, a file from B dated 8 raises nothing, while one from B dated 12
                    // reports B.
                    if (fd != null && LastInstrumentName != fd.InstrumentName && fd.DateFile > LastInstrumentNameDate)
                    {
                        NewInstrumentName?.Invoke(fd.InstrumentName, fd.DateFile);
                        LastInstrumentName = fd.InstrumentName;
                        LastInstrumentNameDate = fd.DateFile;
                    }
                }
                else
                {
                    errore = 2;
                    RaiseError("Error opening file \n" + fileSorg);
                    fd = null;
                }
            }
            else
            {
                errore = 1;
                RaiseError("Error transferring file\n" + fileSorg);
                fd = null;
            }
            return fd;
        }


        /// <summary>
        /// Builds the move-mode destination BackupFolder/&lt;instrument
        /// folder&gt;[/&lt;sub-folders&gt;]/&lt;name&gt;.&lt;fileExt&gt; and returns its parts
        /// through the out parameters for the FileTransferred event. The instrument folder falls
        /// back from the user folder to the sanitised instrument name in the file, then to the MAC
        /// string. If all three are empty, or the suffixes (1) to (1000) are all taken, the result
        /// is an empty string, which CopiaFile rejects.
        /// </summary>
        private string CalcolaNomeFileSpostato(CurveInfo info, FileDataBasic dati, string fileExt
            , out string instrumentFolder
            , out string fileName
            , out string subFolder)
        {
            bool err = true;
            string path = settings.BackupFolder;
            string fileNewName = "";
            fileName = "";
            subFolder = ValidaNomeFile(dati.JobName);
            //prendo la cartella principale dello strumento
            instrumentFolder = instrument.userInstrumentFolder;
            if (instrumentFolder == "")
            {
                instrumentFolder = ValidaNomeFile(dati.InstrumentName);
            }
            if (instrumentFolder == "")
            {
                instrumentFolder = instrument.macToString;
            }
            if (instrumentFolder == "")
            {
                err = false;
            }

            int fase;
            int ripetizione;
            bool ripetizioneQuelliFase;
            // Phase and repetition come from the file's own data when a piece spans several files,
            // and otherwise from the letters of the enclosing FolderCode. Phases count from 1
            // while PhaseName is indexed from 0, so a phase of 0 adds nothing to the name.
            if (dati.PieceMultiFile)
            {
                fase = dati.PhaseNumberOfFile;
                ripetizione = dati.RepetitionNumberOfFile;
                ripetizioneQuelliFase = dati.PhaseOfFileHasRepetitions;
            }
            else
            {
                fase = info.infoFolder.fase;
                ripetizione = info.infoFolder.ripetizione;
                ripetizioneQuelliFase = (ripetizione > 0);
            }

            if (err)
            {
                path = Path.Combine(settings.BackupFolder, instrumentFolder);
            }

            if (err)
            {
                string sub = ValidaNomeFile(dati.OrderNumber);
                if (sub.Length > 0)
                {
                    subFolder = Utility.UnisciFolders(subFolder, sub);
                }

                // With a piece code, the sub-folder path is job[/order]/SN, and it is used only
                // when NoSubFolder is false. The file is named after the code: code X7, phase 2
                // named Top and folder repetition 1 give X7-Top-01.prv. A repetition taken from
                // file data is incremented before formatting, so 0 also gives 01.
                string filesn = ValidaNomeFile(dati.PieceCode);     //supporto BARCODE

                if (filesn.Length > 0)
                {
                    subFolder = Utility.UnisciFolders(subFolder, "SN");
                    if (!settings.NoSubFolder)
                    {
                        path = Utility.UnisciFolders(path, subFolder);
                    }

                    string filePartialNewName = filesn;
                    if (fase > 0)
                    {
                        filePartialNewName += "-" + ValidaNomeFile(dati.PhaseName[fase - 1]);
                    }

                    if (ripetizioneQuelliFase)
                    {
                        if (dati.PieceMultiFile)
                        {
                            ripetizione++;
                        }

                        filePartialNewName += "-" + ripetizione.ToString("D2");
                    }
                    fileName = filePartialNewName;
                    fileNewName = Utility.UnisciFolders(path, fileName + "." + fileExt);


                    // If the name is already taken, the suffixes (1) to (1000) are tried in turn,
                    // for example X7-Top-01 (1).prv.
                    int n = 0;
                    while (File.Exists(fileNewName))
                    {
                        n++;
                        if (n > 1000)
                        {
                            err = false;
                            break;
                        }

                        fileName = filePartialNewName + " (" + n.ToString() + ")";
                        fileNewName = Utility.UnisciFolders(path, fileName + "." + fileExt);
                    };
                }
                else
                {
                    //NoSN

                    if (fase > 0)
                    {
                        // Without a piece code, the phase name becomes a further sub-folder
                        // instead of part of the file name.
                        subFolder = Utility.UnisciFolders(subFolder, ValidaNomeFile(dati.PhaseName[fase - 1]));
                    }
                    
                    if (!settings.NoSubFolder)
                    {
                        path = Utility.UnisciFolders(path, subFolder);
                    }

                    // The file is named C plus Progressive in eight digits, so Progressive 120042
                    // gives C00120042.prv.
                    string filePartialNewName = ("C" + info.Progressive.ToString("D8"));
                    fileName = filePartialNewName;
                    fileNewName = Utility.UnisciFolders(path, fileName + "." + fileExt);
                    int n = 0;
                    while (File.Exists(fileNewName))
                    {
                        n++;
                        if (n > 1000)
                        {
                            err = false;
                            break;
                        }

                        fileName = filePartialNewName + " (" + n.ToString() + ")";
                        fileNewName = Utility.UnisciFolders(path, fileName + "." + fileExt);
                    };
                }
            }
            return err ? fileNewName : "";
        }


        /// <summary>
        /// Copies the temp file to fileDest, overwriting any file already there. It returns false
        /// for an empty destination, for a destination that resolves outside BackupFolder, and when
        /// creating the folder or copying fails. NewError is raised in those last three cases.
        /// </summary>
        private bool CopiaFile(string fileSorg, string fileDest)
        {
            bool err = fileDest.Length > 0;
            if (err && !DentroCartellaBackup(fileDest))
            {
                RaiseError("Destination is not inside the backup folder (" + fileDest + ")");
                err = false;
            }
            if (err)
            {
                string fold = Path.GetDirectoryName(fileDest);
                try
                {
                    Directory.CreateDirectory(fold);
                }
                catch (Exception err0)
                {
                    RaiseError(err0.Message + "(" + fold + ")");
                    err = false;
                }

                if (err)
                {
                    // Set before the copy, so it names the target even when the copy then fails.
                    instrument.LastTransferredFile = fileDest;
                    try
                    {
                        File.Copy(fileSorg, fileDest, true);
                    }
                    catch (Exception err0)
                    {
                        RaiseError(err0.Message + "(" + fileDest + ")");
                        err = false;
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Full paths are compared, so a name containing .. is judged by where it really resolves.
        /// The separator appended to the base stops a sibling folder whose name merely starts with
        /// the same text from matching. Case is ignored, an empty BackupFolder means the current
        /// directory, and any path error counts as outside.
        /// </summary>
        private bool DentroCartellaBackup(string fileDest)
        {
            try
            {
                string baseDir = Path.GetFullPath(string.IsNullOrEmpty(settings.BackupFolder) ? "." : settings.BackupFolder);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(fileDest);
                return full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the curve was copied, and in copy mode also when it was skipped
        /// because the backup already holds it. Returns false when the names are invalid or the
        /// download or copy fails. In move mode (Sposta), the instrument's file is deleted after a
        /// successful copy and report, and a failed delete only raises an error.
        /// </summary>
        private bool BackupCurve(CurveInfo info)
        {
            bool err = true;
            
            if (info.FileNameValid)
            {
                if (settings.Sposta)
                {
                    int errCode;
                    // Both modes download to one fixed temp path, so only one curve can be in
                    // progress at a time.
                    string cartellaPrv = ScaricaFileInTemp(info, out FileDataBasic? dati, out errCode);
                    err = (cartellaPrv != null && dati != null);
                    if (err)
                    {
                        //calcola la cartella di destinazione e il nome del file
                        string fileNewName = CalcolaNomeFileSpostato(info, dati, "prv", out string instrumentFolder, out string fileName, out string subFolder);
                        err = CopiaFile(cartellaPrv, fileNewName);
                        if (err)
                        {
                            //segnala il file trasferito
                            FileTransferredEventArgs e = new FileTransferredEventArgs();
                            e.instrumentIpAddress = info.instrument.ip;
                            e.nomeCompleto = fileNewName;
                            e.backupFolder = settings.BackupFolder;
                            e.instrumentFolder = instrumentFolder;
                            // With NoSubFolder the file went straight into the instrument folder,
                            // so the event reports an empty sub-folder to match.
                            if (!settings.NoSubFolder)
                            {
                                e.subFolder = subFolder;
                            }
                            else
                            {
                                e.subFolder = "";
                            }
                            e.fileName = fileName;
                            e.deleteFile = false;
                            e.error = false;
                            OnRaiseFileTranferredEvent(e);
                            // The delete uses the FTP path from CurveInfo.FullName and runs after
                            // the FileTransferred handlers have been called.
                            if (!info.instrument.client.DeleteFile(info.FullName))
                            {
                                RaiseError("Could not move the file " + fileNewName);
                            }
                        }
                        else
                        {
                            err = false;
                        }
                    }
                    else
                    {
                        err = false;
                    }
                }
                else
                {
                    //solo copia
                    if (FileDaCopiare(info))
                    {
                        int errCode;
                        string cartellaPrv = ScaricaFileInTemp(info, out FileDataBasic? dati, out errCode);
                        err = (cartellaPrv != null && dati != null);
                        if (err)
                        {
                            //cartella assoluta
                            string FilePath = info.FilePath.Replace('/', '\\');

                            //cartella relativa
                            string FolderRelativePath = PercorsoDelloStrumento(info, dati);
                            string fileNewPath = Path.Combine(settings.BackupFolder, FolderRelativePath);

                            fileNewPath = Utility.UnisciFolders(fileNewPath, FilePath);

                            try
                            {
                                // A failure here is ignored; CopiaFile creates the folder again
                                // and reports its own error.
                                Directory.CreateDirectory(fileNewPath);
                            }
                            catch
                            {
                                //err[errore creazione cartella]
                            }

                            string fileNewName = Utility.UnisciFolders(fileNewPath, info.FileName);

                            err = CopiaFile(cartellaPrv, fileNewName);
                            if (err)
                            {
                                string fileName = Path.GetFileNameWithoutExtension(info.FileName);

                                //segnala il file trasferito
                                FileTransferredEventArgs e = new FileTransferredEventArgs();
                                e.instrumentIpAddress = info.instrument.ip;
                                e.nomeCompleto = fileNewName;
                                e.backupFolder = settings.BackupFolder;
                                e.instrumentFolder = FolderRelativePath;
                                e.subFolder = FilePath;
                                e.fileName = fileName;
                                e.deleteFile = false;   //delete disabilitata
                                e.error = false;
                                OnRaiseFileTranferredEvent(e);
                            }
                            else
                            {
                                RaiseError("Download file error\n" + fileNewName);
                            }
                        }
                    }
                }
            }
            else
            {
                err = false;
            }
            return err;
        }

        /// <summary>
        /// Clears lastError and calls the handlers with a null sender. A lastError set by a handler
        /// counts as failure: it is raised through NewError and false is returned. With no handler
        /// attached, the method returns true.
        /// </summary>
        protected virtual bool OnRaiseFileTranferredEvent(FileTransferredEventArgs e)
        {
            e.lastError = string.Empty;
            EventHandler<FileTransferredEventArgs> handler = FileTransferred;
            if (handler != null)
            {
                handler(null, e);

                if (e.lastError != string.Empty)
                {
                    RaiseError(e.lastError + "\n" + e.subFolder + "\n" + e.fileName);
                    return false;
                }
            }
            return true;
        }

        private bool TestFilePresente(CurveInfo info, string CartellaStrumento)
        {
            string path = info.FilePath.Replace('/', '\\');
            string testFile = Utility.UnisciFolders(Utility.UnisciFolders(CartellaStrumento, path), info.FileName);
            if (File.Exists(testFile))
            {
                FileInfo fileLocale = new FileInfo(testFile);
                if (info.Size == fileLocale.Length)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Always uses the fixed name LanvotroFTP_TempFile.prv in the user's temp folder. Returns
        /// null, with dati null and errCode from ScaricaFile, when the download, read or dating
        /// fails.
        /// </summary>
        private string? ScaricaFileInTemp(CurveInfo info, out FileDataBasic? dati, out int errCode)
        {
            errCode = 0;

            string cartellaPrv = Path.Combine(Path.GetTempPath(), "LanvotroFTP_TempFile.prv");
            dati = ScaricaFile(info.FullName, cartellaPrv, out errCode);
            if (dati == null)
            {
                //err[errore file]
                return null;
            }
            return cartellaPrv;
        }

        /// <summary>
        /// With a user folder, only that folder is checked. Otherwise every top-level folder of
        /// BackupFolder whose name ends with the lower-case IP, or with the MAC string, is checked.
        /// This matches the &lt;instrument name&gt; - &lt;ip&gt; folders made by
        /// PercorsoDelloStrumento, whatever instrument name they carry. If listing BackupFolder
        /// throws, for instance because it does not exist yet, the error is printed and the curve
        /// is copied.
        /// </summary>
        private bool FileDaCopiare(CurveInfo info)
        {
            //se esiste una cartella user 
            if (instrument.userInstrumentFolder != "")
            {
                var b = Path.Combine(settings.BackupFolder, instrument.userInstrumentFolder);

                return !TestFilePresente(info, b);

            }

            bool diCopiare = true;
            string path = settings.BackupFolder;
            string instrumentFolder = instrument.userInstrumentFolder;
            if (instrumentFolder == "")
            {
                instrumentFolder = instrument.ip.ToLower();
            }
            if (instrumentFolder == "")
            {
                instrumentFolder = instrument.macToString;
            }

            try
            {
                foreach (var strumento in Directory.GetDirectories(path))
                {
                    if (strumento.EndsWith(instrumentFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        //stesso strumento

                        //cartella assoluta
                        if (TestFilePresente(info, strumento))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Si è verificato un errore: " + e.Message);
            }
            return diCopiare;
        }

        private string? AggiungiStringaAlNomeCartella(string percorsoCartella, string stringaDaAggiungere)
        {
            try
            {
                // Ottiene il nome della cartella corrente
                string nomeCartella = Path.GetFileName(percorsoCartella);

                // Ottiene il percorso della cartella superiore
                string percorsoSuperiore = percorsoCartella.Substring(0, percorsoCartella.LastIndexOf(nomeCartella));

                // Aggiunge la stringa desiderata al nome della cartella
                string nuovoNomeCartella = stringaDaAggiungere + " " + nomeCartella;

                // Ritorna il percorso completo con il nuovo nome della cartella
                return Path.Combine(percorsoSuperiore, nuovoNomeCartella);
            }
            catch (Exception e)
            {
                Console.WriteLine("Si è verificato un errore: " + e.Message);
                return null;
            }
        }
        private string? CercaCartellaStrumento(CurveInfo info)
        {
            string path = settings.BackupFolder;

            //prendo la cartella strumento
            string instrumentFolder = instrument.userInstrumentFolder;

            //prendo la cartella principale dello strumento
            if (instrumentFolder == "")
            {
                instrumentFolder = instrument.ip.ToLower();
            }
            if (instrumentFolder == "")
            {
                instrumentFolder = instrument.macToString;
            }

            try
            {
                //cerca la prima cartella che assomiglia per caso con quella dello strumento
                foreach (var strumento in Directory.GetDirectories(path))
                {
                    if (strumento.EndsWith(instrumentFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        //stesso strumento
                        return strumento;
                    }
                }


                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine("Si è verificato un errore: " + e.Message);
                return null;
            }
        }

        private string PercorsoLocaleDelFile(CurveInfo info)
        {
            string latestPath = info.FilePath.Replace('/', '\\');

            return Utility.AggiungiBarra(Utility.UnisciFolders("", latestPath));
        }

        /// <summary>
        /// Returns the user folder unchanged when it is set. Otherwise returns &lt;sanitised
        /// instrument name&gt; - &lt;lower-case IP&gt;, with the MAC string used when the IP is
        /// empty; instrument name Press 4 gives Press 4 - followed by the IP.
        /// </summary>
        private string PercorsoDelloStrumento(CurveInfo info, FileDataBasic dati)
        {
            string path = instrument.userInstrumentFolder;
            if (path == "")
            {
                path = instrument.ip.ToLower();
                if (path == "")
                {
                    path = instrument.macToString;
                }

                if (path != "")
                {
                    path = ValidaNomeFile(dati.InstrumentName) + " - " + path;
                }
            }
            return path;
        }


        /// <summary>
        /// Makes text usable as one path segment. Null gives an empty string, and the text is
        /// trimmed. Every character in Path.GetInvalidFileNameChars becomes an underscore, and a
        /// result made only of dots is turned into underscores, so .. becomes __ and cannot name
        /// the current or parent folder.
        /// </summary>
        private string ValidaNomeFile(string stringaSporca)
        {
            if (stringaSporca == null)
            {
                return "";
            }
            string stringaPulita = stringaSporca.Trim();

            char[] caratteriNonValidi = Path.GetInvalidFileNameChars();

            char sostituto = '_';
            foreach (char carattere in caratteriNonValidi)
            {
                stringaPulita = stringaPulita.Replace(carattere, sostituto);
            }

            if (stringaPulita.Length > 0 && stringaPulita.Trim('.').Length == 0)
            {
                stringaPulita = stringaPulita.Replace('.', sostituto);
            }

            return stringaPulita;
        }

        private bool DeleteFolderIfEmpty(string folder)
        {
            return true;

        }
        private int xxTrovaNumeroCartellaInUso(string folder)
        {
            int cartellaTrovata = 0;
            int trovatoMassimo0 = -1;
            int trovatoMassimo1 = -1;
            FolderCode infoSeriale = new FolderCode(folder);
            for (int i = 0; i < foldersJob.Count; i++)
            {
                FolderCode infoCartella = new FolderCode(foldersJob[i].Name);
                if (infoCartella.fase == infoSeriale.fase && infoCartella.ripetizione == infoSeriale.ripetizione)
                {
                    if (infoCartella.number <= 50000)
                    {
                        if (infoCartella.number > trovatoMassimo0)
                        {
                            trovatoMassimo0 = infoCartella.number;
                        }
                    }
                    else
                    {
                        if (infoCartella.number > trovatoMassimo1)
                        {
                            trovatoMassimo1 = infoCartella.number;
                        }
                    }
                }
            }

            if (trovatoMassimo1 == 99999)
            {
                //c'è stato il ciclo 99999->50000 e poi interrotto
                if (trovatoMassimo0 >= 0)
                {
                    cartellaTrovata = trovatoMassimo0;
                }
                else
                {
                    cartellaTrovata = trovatoMassimo1;
                }
            }
            else if (trovatoMassimo1 >= 0)
            {
                cartellaTrovata = trovatoMassimo1;
            }
            else
            {
                cartellaTrovata = trovatoMassimo0;
            }

            if (cartellaTrovata < 0)
            {
                cartellaTrovata = 0;
            }
            return cartellaTrovata;
        }
        private void RaiseError(string text)
        {
            NewError?.Invoke(text);
        }

        /// <summary>
        /// Data for FileTransferred. Handlers report a problem by setting lastError, which
        /// OnRaiseFileTranferredEvent reads back after the call.
        /// </summary>
        public class FileTransferredEventArgs : EventArgs
        {
            public bool deleteFile;
            public bool error;
            public string instrumentIpAddress { get; set; }
            public string nomeCompleto { get; set; }
            public string backupFolder { get; set; }
            public string instrumentFolder { get; set; }
            public string subFolder { get; set; }
            public string fileName { get; set; }
            public string lastError { get; set; }
        }

        /// <summary>
        /// Identity of one instrument, plus the single JalvizoFtp client through which every
        /// listing, download and delete of this LanvotroFtp goes.
        /// </summary>
        private class InstrumentInfo
        {
            public readonly string userInstrumentFolder;
            private readonly PhysicalAddress mac;
            public readonly string ip;
            public readonly JalvizoFtp client;
            public string LastTransferredFile = string.Empty;

            public string macToString
            {
                get
                {
                    // Upper-case hex pairs of the MAC bytes joined by hyphens, such as
                    // AA-BB-CC-DD-EE-FF; used as the last fallback for the instrument folder name.
                    return BitConverter.ToString(mac.GetAddressBytes());
                }
            }

            public InstrumentInfo(string folderName, PhysicalAddress MACaddress, string ipAddress)
            {
                LastTransferredFile = string.Empty;
                userInstrumentFolder = folderName;
                mac = MACaddress;
                ip = ipAddress;
                client = new JalvizoFtp(ip);
            }
        }

        /// <summary>
        /// Parses second-level folder names: F, then an optional phase letter and an optional
        /// repetition letter (A=1 to Z=26), then an integer. FAB12 gives phase 1, repetition 2 and
        /// number 12, while F123 gives phase 0, repetition 0 and number 123. Names shorter than
        /// three characters, names not starting with F, and names without a number after the
        /// letters, such as FAB, are invalid.
        /// </summary>
        private class FolderCode
        {
            public readonly bool valid;
            public readonly int number;
            public readonly int fase;
            public readonly int ripetizione;

            public FolderCode(string name)
            {
                valid = false;
                number = 0;
                fase = 0;
                ripetizione = 0;
                // Uppercasing makes the letters case-insensitive; the number is parsed from the
                // original name at the same offset.
                byte[] caratteri = Encoding.ASCII.GetBytes(name.ToUpper());
                if (caratteri.Length >= 3)
                {
                    int inizio = 0;
                    if (caratteri[0] == 'F')
                    {
                        inizio++;
                        if (caratteri[1] >= 'A' && caratteri[1] <= 'Z')
                        {
                            inizio++;
                            fase = caratteri[1] - 'A' + 1;
                        }
                        if (caratteri[2] >= 'A' && caratteri[2] <= 'Z')
                        {
                            inizio++;
                            ripetizione = caratteri[2] - 'A' + 1;
                        }
                        if (int.TryParse(name.Substring(inizio), out number))
                        {
                            valid = true;
                        }
                    }
                }
            }
        }

        private class CurveInfo
        {
            public readonly bool valid;
            private string name;
            private FtpItem infoFile;
            public readonly FolderCode infoFolder;
            public readonly InstrumentInfo instrument;
            private int serial;

            public CurveInfo(FtpItem infoFile, FolderCode infoFolder, InstrumentInfo instrument)
            {
                this.infoFile = infoFile;
                this.infoFolder = infoFolder;
                this.instrument = instrument;
                name = Path.GetFileName(infoFile.Name);
                string estensione = Path.GetExtension(name);
                int lunghezzaNome = name.Length - estensione.Length;
                // Requires an upper-case C, at least one more character before the extension, and
                // a .prv extension in any case; the characters between C and the extension must
                // parse as an int.
                if (lunghezzaNome > 1 && estensione.Equals(".prv", StringComparison.CurrentCultureIgnoreCase) && name[0] == 'C')
                {
                    string cifre = name.Substring(1, lunghezzaNome - 1);
                    valid = int.TryParse(cifre, out int numero);
                    if (valid)
                    {
                        // The folder number is shifted left by as many decimal digits as the file
                        // part has, so the file digits follow it: folder FAB12 and file C0042.prv
                        // give 12 × 10^4 + 42 = 120042.
                        int moltiplicatore = Convert.ToInt32(Math.Pow(10, cifre.Length));
                        serial = numero + moltiplicatore * infoFolder.number;
                    }
                }
            }

            public string FileName
            {
                get { return name; }
            }

            public string CurvePath
            {
                get { return instrument.client.ListPath; }
            }

            /// <summary>
            /// Both paths come from the FTP client's ListPath at the moment they are read, not from
            /// the FtpItem; FullName is that path followed by the file name.
            /// </summary>
            public string FilePath
            {
                get { return instrument.client.ListPath; }
            }

            public string FullName
            {
                get { return instrument.client.ListPath + name; }
            }

            public DateTime FileDate
            {
                get { return infoFile.ModifyDate; }
            }

            public long Size
            {
                get { return infoFile.Size; }
            }

            public int Progressive
            {
                get { return serial; }
            }

            public bool FileNameValid
            {
                // A curve is usable only when both its own name and its folder's code parsed.
                get { return valid && infoFolder.valid; }
            }
        }

        public class Settings
        {
            public string BackupFolder { get; set; }
            public bool Sposta { get; set; }
            public bool NoSubFolder { get; set; }

            /// <summary>
            /// Defaults: move mode is on, so files are deleted from the instrument after copying,
            /// and files go straight into the instrument folder without sub-folders.
            /// </summary>
            public Settings()
            {
                BackupFolder = "C:\\Lanvotro\\";
                Sposta = true;
                NoSubFolder = true;
            }
        }
    }
}
