/*
 * Progress window that runs the folder conversion as soon as it loads and closes itself when done.
 * Load starts AddFolderAsync, which hooks the static CoreCsvFile events, runs
 * CreaFileCsvFromFolder on a pool thread with subfolders included, and unhooks afterwards. The
 * events arrive on that thread and are marshalled to the UI with Invoke. Closing while the work
 * runs cancels it and holds the close until cancellationToken is cleared.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SelbeTro
{
    public partial class ElaboraFilesInFolder : Form
    {
        private System.Timers.Timer timerCloseForm = null;
        /// <summary>
        /// Non-null exactly while a scan is running; FormClosing and the timer use it as the
        /// running flag.
        /// </summary>
        private CancellationTokenSource cancellationToken = null;
        private string cartella;
        private tipoFileCsv tipoCsv;


        public ElaboraFilesInFolder(string cartella, tipoFileCsv tipoCsv)
        {
            this.cartella = cartella;
            InitializeComponent();
            this.tipoCsv = tipoCsv;
        }


        private async void CreaCsvFileInFolder_Load(object sender, EventArgs e)
        {
            await AddFolderAsync(cartella);
            if (timerCloseForm != null)
                timerCloseForm.Dispose();
            Close();
        }

        private void CreaCsvFileInFolder_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cancellationToken != null)
            {
                cancellationToken.Cancel();
                // The close is refused for now because the worker finishes its current file first;
                // the timer retries every 50 ms.
                e.Cancel = true;
                //Poiché ho annullato, la variabile canceletationToken non diventa null subito,
                // pertanto uso un timer per ricontrollare se è null
                if (timerCloseForm == null)
                {
                    timerCloseForm = new System.Timers.Timer(50);
                    timerCloseForm.Elapsed += TimerCloseForm_Elapsed;
                    timerCloseForm.AutoReset = true;
                    timerCloseForm.Enabled = true;
                }
            }
        }

        private void TimerCloseForm_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (cancellationToken == null)
            {
                timerCloseForm.Dispose();
                // Elapsed runs on a pool thread, so Close is sent to the UI thread.
                Invoke((Action)delegate () { this.Close(); });
            }
        }

        private async Task AddFolderAsync(string folder)
        {
            SelbeTro.CoreCsvFile.Progress += Core_Progress;
            SelbeTro.CoreCsvFile.SetupProgress += Core_SetupProgress;
            progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            cancellationToken = new CancellationTokenSource();
            await Task.Run(() =>
            {
                SelbeTro.CoreCsvFile.CreaFileCsvFromFolder(folder, tipoCsv, true, cancellationToken);

            }, cancellationToken.Token);
            // Cleared only after the worker has ended, which lets a pending close go through.
            cancellationToken = null;

            SelbeTro.CoreCsvFile.Progress -= Core_Progress;
            SelbeTro.CoreCsvFile.SetupProgress -= Core_SetupProgress;
        }

        private void Core_SetupProgress(int totale)
        {
            Action<int> act = (x) => SetupProgress(x);
            // Invoke blocks the worker until the UI has applied the update.
            this.Invoke(act, totale);
        }

        private void Core_Progress(int conta, string file)
        {
            Action<int, string> act = (x, y) => UpdateProgress(x, y);
            this.Invoke(act, conta, file);
        }

        private void SetupProgress(int totale)
        {
            labProgress.Text = "File Processing in Progress";
            boxOpzioniCsv.Text = "Generating CSV Files from Folder";
            progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
            // From here the bar shows a count; Progress values run from 0 to one less than this
            // total.
            progressBar1.Maximum = totale;
        }

        private void UpdateProgress(int convertiti, string file)
        {
            progressBar1.Value = convertiti;

        }





    }
}
