/*
 * Main window: shows BackupWorker's instruments in a grid and joins the parts. Add, remove and the
 * Folder cell change the list, which is saved to the TOML file after every change and on closing.
 * Start transfer runs a cycle now and then every ScanTime seconds: RefreshList, then a backup of
 * each instrument found online. BackupWorker's events arrive on the worker thread: a transferred
 * file is exported through AutoCopyCore, errors are logged and shown in the status cell for a few
 * seconds, and progress texts show there while the instrument is working; a timer redraws the grid.
 */
using CallaNo;
using MiraLix;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static VelraTia.Text;

namespace VelraTia
{
    public partial class FinestraPrincipale : Form
    {
        /// <summary>
        /// Passed to BackupWorker.SaveSettings on every save. It is set only in the constructor, so
        /// each window always writes to the same file.
        /// </summary>
        private readonly string fileImpostazioni;
        /// <summary>
        /// Read and set by EseguiCiclo. Timer ticks, the button and Shown all start cycles on the
        /// UI thread, and the awaits in EseguiCiclo resume there too. So the check and the set
        /// cannot interleave with another cycle.
        /// </summary>
        private bool cicloInCorso = false;
        /// <summary>
        /// Last progress text of each instrument, shown while it is Working.
        /// </summary>
        private readonly ConcurrentDictionary<DatiPortaBackup, string> ultimoProgresso = new ConcurrentDictionary<DatiPortaBackup, string>();

        /// <summary>
        /// True from Start transfer to Stop transfer.
        /// </summary>
        internal bool TrasferimentoAttivo { get; private set; }

        /// <summary>
        /// InitializeComponent must run before the header and button texts are set, because it
        /// creates those controls.
        /// </summary>
        public FinestraPrincipale(string fileImpostazioni)
        {
            this.fileImpostazioni = fileImpostazioni;
            InitializeComponent();
            Text = GetText(IDText.MainTitle);
            colCartella.HeaderText = GetText(IDText.ColumnFolder);
            colNome.HeaderText = GetText(IDText.ColumnName);
            colPorta.HeaderText = GetText(IDText.ColumnIPaddress);
            colMac.HeaderText = GetText(IDText.ColumnMacAddress);
            colTipo.HeaderText = GetText(IDText.ColumnType);
            colStato.HeaderText = GetText(IDText.ColumnStatus);
            cmdTrasferimento.Text = GetText(IDText.StartBackup);
            cmdAggiungi.Text = GetText(IDText.AddInstrument);
            cmdRimuovi.Text = GetText(IDText.RemoveInstrument);

            // These handlers may run on BackupWorker's thread. Each one either marshals its grid
            // or save work to the UI thread, or touches only the instrument and the concurrent
            // dictionary.
            BackupWorker.NewFileTransferred += NuovoFileTrasferito;
            BackupWorker.NewInstrumentName += NuovoNomeStrumento;
            BackupWorker.NewError += NuovoErrore;
            BackupWorker.Progress += NuovoProgresso;
            AggiornaGriglia();
        }

        private void FinestraPrincipale_Shown(object sender, EventArgs e)
        {
            // With AutoStart set, the first cycle runs as soon as the window appears, without
            // pressing Start transfer.
            if (MiraLix.Properties.Settings.Default.AutoStart)
            {
                AvviaTrasferimento();
            }
        }

        private void FinestraPrincipale_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TrasferimentoAttivo)
            {
                // Answering No cancels the close and leaves the transfer running. Answering Yes
                // stops it before the list is saved.
                if (MessageBox.Show(GetText(IDText.AskConfirmToExit), GetText(IDText.AskConfirmToExitTit), MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
                FermaTrasferimento();
            }
            // Reached both when no transfer was running and after one was stopped, so the list is
            // saved on every close that goes ahead.
            SalvaLista();
        }

        private void FinestraPrincipale_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The events are static, so a closed window must not keep receiving them.
            BackupWorker.NewFileTransferred -= NuovoFileTrasferito;
            BackupWorker.NewInstrumentName -= NuovoNomeStrumento;
            BackupWorker.NewError -= NuovoErrore;
            BackupWorker.Progress -= NuovoProgresso;
        }

        #region Lista strumenti

        internal void SalvaLista()
        {
            BackupWorker.SaveSettings(fileImpostazioni);
        }

        /// <summary>
        /// Brings the grid in line with BackupWorker.Instruments; a Folder cell being edited keeps
        /// its text.
        /// </summary>
        internal void AggiornaGriglia()
        {
            // BeginInvoke posts the refresh without waiting, so a worker-thread caller is not
            // blocked by the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(AggiornaGriglia));
                return;
            }
            // Rows are matched to instruments by position. For example, with three rows and two
            // instruments, the last row is dropped and the remaining two are rewritten, Tag
            // included. A row can therefore change instrument after a removal in the middle.
            var strumenti = BackupWorker.Instruments.ToList();
            while (dataGridViewStrumenti.Rows.Count > strumenti.Count)
            {
                dataGridViewStrumenti.Rows.RemoveAt(dataGridViewStrumenti.Rows.Count - 1);
            }
            while (dataGridViewStrumenti.Rows.Count < strumenti.Count)
            {
                dataGridViewStrumenti.Rows.Add();
            }
            for (int i = 0; i < strumenti.Count; i++)
            {
                var strumento = strumenti[i];
                var riga = dataGridViewStrumenti.Rows[i];
                riga.Tag = strumento;
                if (!riga.Cells[0].IsInEditMode)
                {
                    riga.Cells[0].Value = string.IsNullOrEmpty(strumento.FolderName) ? GetText(IDText.NoFolderName) : strumento.FolderName;
                }
                riga.Cells[1].Value = string.IsNullOrEmpty(strumento.InstrumentName) ? GetText(IDText.InstrumentNameUnknow) : strumento.InstrumentName;
                riga.Cells[2].Value = strumento.CommPort;
                // A null MAC gives an empty cell instead of reading MACstring.
                riga.Cells[3].Value = strumento.MAC == null ? "" : strumento.MACstring;
                riga.Cells[4].Value = GetTypeName(strumento.Type);
                riga.Cells[5].Value = TestoStato(strumento);
            }
        }

        internal string TestoStato(DatiPortaBackup strumento)
        {
            // Order of precedence: a held error, then the last progress text while the instrument
            // is Working, then the plain status. For example, an error during a backup hides the
            // progress text until MantieniErrore turns false.
            if (strumento.MantieniErrore)
            {
                return strumento.LastError;
            }
            if (strumento.Status == DeviceStatus.Working && ultimoProgresso.TryGetValue(strumento, out string progresso))
            {
                return progresso;
            }
            return strumento.StatusString;
        }

        /// <summary>
        /// Returns null when the instrument is added, otherwise the message for the user.
        /// </summary>
        internal string AggiungiStrumento(string porta)
        {
            if (BackupWorker.AddIntrument(porta))
            {
                SalvaLista();
                AggiornaGriglia();
                return null;
            }
            // When the add fails, the message depends on whether the formatted port name is
            // already in the list: AddressError if it is, otherwise AddInstrumentError.
            bool presente = BackupWorker.TestIntrumentExist(BackupWorker.FormatPortName(porta));
            return GetText(presente ? IDText.AddressError : IDText.AddInstrumentError);
        }

        internal void RimuoviStrumento(DatiPortaBackup strumento)
        {
            BackupWorker.RemoveIntrument(strumento.CommPort);
            SalvaLista();
            AggiornaGriglia();
        }

        /// <summary>
        /// Returns null when the folder is changed, otherwise the message for the user.
        /// </summary>
        internal string CambiaCartella(DatiPortaBackup strumento, string cartella)
        {
            // On failure nothing is saved. The CellEndEdit caller then refreshes the grid, which
            // puts the stored name back in the cell.
            if (!BackupWorker.ChangeFolderName(strumento.CommPort, cartella))
            {
                return GetText(IDText.InvalidFolderName);
            }
            SalvaLista();
            return null;
        }

        private void cmdAggiungi_Click(object sender, EventArgs e)
        {
            using (var scelta = new SceltaStrumento { PortaEthernet = true })
            {
                if (scelta.ShowDialog(this) == DialogResult.OK)
                {
                    string errore = AggiungiStrumento(scelta.Porta);
                    if (errore != null) MessageBox.Show(errore);
                }
            }
        }

        private void cmdRimuovi_Click(object sender, EventArgs e)
        {
            // No current row, or a row without an instrument Tag, means the question is never
            // asked.
            if (dataGridViewStrumenti.CurrentRow?.Tag is DatiPortaBackup strumento
                && MessageBox.Show(GetText(IDText.AskRemoveInstrument), GetText(IDText.RemoveInstrument), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                RimuoviStrumento(strumento);
            }
        }

        private void dataGridViewStrumenti_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The editor starts from the stored name, not from the <Auto> text.
            if (dataGridViewStrumenti.Rows[e.RowIndex].Tag is DatiPortaBackup strumento)
            {
                // A null FolderName gives an empty editor.
                dataGridViewStrumenti.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = strumento.FolderName ?? "";
            }
        }

        private void dataGridViewStrumenti_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewStrumenti.Rows[e.RowIndex].Tag is DatiPortaBackup strumento)
            {
                // A cleared cell has a non-string or null value, which becomes "". Surrounding
                // spaces are trimmed before validation.
                string cartella = (dataGridViewStrumenti.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string ?? "").Trim();
                string errore = CambiaCartella(strumento, cartella);
                if (errore != null) MessageBox.Show(errore);
                // The grid is refreshed after success and after failure, so the cell shows the
                // stored name or the NoFolderName text, never the raw edit.
                AggiornaGriglia();
            }
        }

        private void cmdImpostazioni_Click(object sender, EventArgs e)
        {
            using (var impostazioni = new MiraLix.Settings())
            {
                if (impostazioni.ShowDialog(this) == DialogResult.OK)
                {
                    // Application settings and the TOML file are saved separately; both are needed
                    // to keep every setting the dialog can change.
                    MiraLix.Properties.Settings.Default.Save();
                    // The destination settings are kept with the instrument list.
                    SalvaLista();
                    // Takes effect from the next tick when a transfer is running.
                    timerCiclo.Interval = IntervalloCiclo();
                }
            }
        }

        private void timerGriglia_Tick(object sender, EventArgs e)
        {
            AggiornaGriglia();
        }

        #endregion

        #region Trasferimento

        private static int IntervalloCiclo()
        {
            // ScanTime is in seconds and clamped to at least 1. For example, 0 or -5 gives 1000 ms
            // and 30 gives 30000 ms.
            return Math.Max(1, MiraLix.Properties.Settings.Default.ScanTime) * 1000;
        }

        private void cmdTrasferimento_Click(object sender, EventArgs e)
        {
            if (TrasferimentoAttivo) FermaTrasferimento();
            else AvviaTrasferimento();
        }

        internal void AvviaTrasferimento()
        {
            // Must be true before the first cycle starts, or the cycle's loop would break at its
            // first instrument.
            TrasferimentoAttivo = true;
            cmdTrasferimento.Text = GetText(IDText.StopBackup);
            timerCiclo.Interval = IntervalloCiclo();
            timerCiclo.Start();
            // The first cycle runs now instead of after one full interval.
            _ = EseguiCiclo();
        }

        internal void FermaTrasferimento()
        {
            TrasferimentoAttivo = false;
            timerCiclo.Stop();
            // A cycle already in progress sees TrasferimentoAttivo false and stops before its next
            // instrument.
            BackupWorker.StopProcess();
            cmdTrasferimento.Text = GetText(IDText.StartBackup);
        }

        private void timerCiclo_Tick(object sender, EventArgs e)
        {
            _ = EseguiCiclo();
        }

        /// <summary>
        /// One transfer cycle; a cycle still running when the next is due makes that one skip.
        /// </summary>
        internal async Task EseguiCiclo()
        {
            // With ScanTime 1 and a backup lasting 5 s, about four ticks arrive during the cycle,
            // and each one returns here at once.
            if (cicloInCorso) return;
            cicloInCorso = true;
            try
            {
                await BackupWorker.RefreshList();
                AggiornaGriglia();
                // A snapshot, so instruments added or removed during the awaits do not disturb the
                // loop.
                foreach (var strumento in BackupWorker.Instruments.ToList())
                {
                    if (!TrasferimentoAttivo) break;
                    // Instruments that RefreshList did not find OnLine are skipped this cycle.
                    if (strumento.Status != DeviceStatus.OnLine) continue;
                    // Set before the backup so TestoStato shows the progress texts while it runs.
                    strumento.Status = DeviceStatus.Working;
                    AggiornaGriglia();
                    await BackupWorker.BackupInstrumentAsync(strumento.CommPort);
                    strumento.Status = DeviceStatus.BackupCompleted;
                    // Clears the progress text so a later Working state does not show a stale one.
                    ultimoProgresso.TryRemove(strumento, out _);
                    AggiornaGriglia();
                }
            }
            finally
            {
                // Runs even when RefreshList or a backup throws, so later ticks can still start
                // cycles.
                cicloInCorso = false;
            }
        }

        #endregion

        #region Eventi di BackupWorker

        internal void NuovoFileTrasferito(object sender, BackupWorker.NewfiletransferedEventArgs e)
        {
            // The instrument is looked up by its port name, which is "IP:" followed by the address
            // in the event.
            DatiPortaBackup strumento = BackupWorker.FindIntrument("IP:" + e.instrumentIpAddress);
            // The export result goes back through the event args, where an empty string means
            // every enabled export step succeeded.
            e.lastError = AutoCopyCore.EstraiDatiNuovoFile(strumento, e.nomeCompleto, e.backupFolder, e.instrumentFolder, e.subFolder, e.fileName);
        }

        internal void NuovoNomeStrumento(DatiPortaBackup strumento, string nome)
        {
            strumento.InstrumentName = nome;
            // The name is set directly, but the save is posted to the UI thread when called from
            // the worker.
            if (InvokeRequired) BeginInvoke(new Action(SalvaLista));
            else SalvaLista();
        }

        internal void NuovoErrore(DatiPortaBackup strumento, string testo)
        {
            strumento.LastError = testo;
            // Makes MantieniErrore hold, so TestoStato shows this text for a while; the log keeps
            // it permanently.
            strumento.StartTimerErrore();
            AutoCopyCore.AggiungiRigaAFileDiLog(AutoCopyCore.LogFileFullName(strumento), AutoCopyCore.logLevel.errore, testo);
        }

        private void NuovoProgresso(DatiPortaBackup strumento, string testo)
        {
            // Each new text replaces the previous one. Line breaks become spaces so the status
            // cell shows a single line.
            ultimoProgresso[strumento] = testo.Replace("\n", " ");
        }

        #endregion
    }
}
