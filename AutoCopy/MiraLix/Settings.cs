/*
 * Loads the current options into the form's controls when it is shown, and writes them back when
 * OK is pressed. It also opens helper dialogs for the CSV format and for building CSV files from
 * an existing folder. The destination folder, move mode and subfolder flag are held in
 * AutoCopyData.Settings, and every other option is held in Properties.Settings.Default. FillData
 * reads both stores on Load, and AcceptData validates the folder and then writes both stores in
 * one pass, so the two methods must stay field-for-field symmetric. Cancel closes the form without
 * touching either store.
 */
using VelraTia;
using SelbeTro;
using MiraLix.Properties;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MiraLix
{
    /// <summary>
    /// This form shares the simple name Settings with the user settings class, so inside the
    /// MiraLix namespace the name Settings means this form, and the code reaches the stored options
    /// through the qualified Properties.Settings.Default.
    /// </summary>
    public class Settings : Form
    {
        /// <summary>
        /// Dispose releases this when it is not null; InitializeComponent never assigns it, so it
        /// stays null here.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These six help labels are created and placed after the other controls, at the end of
        /// InitializeComponent; UseMnemonic is off on each, so an ampersand in their text is drawn
        /// literally instead of marking an access key.
        /// </summary>
        private Label lbSubfolderHelp;
        private Label lbMoveHelp;
        private Label lbIndividualCsvHelp;
        private Label lbCsvSubfolderHelp;
        private Label lbJobCsvHelp;
        private Label lbJobCsvFolderHelp;
        private Button btnBrowse;
        private TextBox txtDestinationfolder;
        private Label labDestinationFolder;
        /// <summary>
        /// As the form's AcceptButton, pressing Enter runs btnOK_Click too, so keyboard
        /// confirmation passes through the same validation; the button has no DialogResult of its
        /// own, so closing depends on AcceptData succeeding.
        /// </summary>
        private Button btnOK;
        private GroupBox boxMode;
        /// <summary>
        /// With opCopiaFile, this pair encodes AutoCopyData.Settings.MoveFiles: AcceptData treats
        /// every state other than opCopiaFile checked as move mode.
        /// </summary>
        private RadioButton opSpostaFile;
        private RadioButton opCopiaFile;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Its DialogResult is Cancel and it is the form's CancelButton, so both this button and
        /// the Escape key close the dialog without calling AcceptData.
        /// </summary>
        private Button btnAnnulla;
        private GroupBox boxFolder;
        private GroupBox boxOpzioniCsv;
        private Button btnOpzioniCsv;
        private Button cmdCreaCsvPerFile;
        private CheckBox opAutoCreaCsvPezzo;
        private OpenFileDialog openFileDialog1;
        private CheckBox opNoSubFolder;
        private CheckBox opNoSubFolderCsv;
        private CheckBox opAutoStart;
        private CheckBox opAutoSendJson;
        /// <summary>
        /// A plain TextBox rather than a numeric control, so any text can be typed, and AcceptData
        /// decides what is kept.
        /// </summary>
        private TextBox txtServerJsonPort;
        private TextBox txtServerJsonIp;
        private Label lbServerJsonPort;
        private Label lbServerJsonIp;
        private Label lbAfterJson;
        private Label lbBeforeJson;
        private Label label3;
        private TextBox txAfterJson;
        private TextBox txBeforeJson;
        private CheckBox opExportOnly;
        private TextBox txAckJson;
        private Label lbAckJson;
        private TabControl tabControl1;
        private TabPage tabMain;
        private TabPage tabCsvSingoloPezzo;
        private TabPage tabSendJson;
        private GroupBox groupBox1;
        private TabPage tabTools;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Label lbToolCsvPerJob;
        private Button cmdCreaCsvPerlavoro;
        private Label lbToolCsvPerFile;
        private GroupBox groupBox4;
        private CheckBox opAutoCreaCsvLavoro;
        private TextBox txtScanTime;
        private Label labScanTime;

        public Settings()
        {
            // Builds the controls and hooks Load to Settings_Load, so the controls exist before
            // FillData fills them.
            InitializeComponent();
        }

        /// <summary>
        /// Load is raised before the form first appears, so the controls show the stored values
        /// from the start; values changed in either store while the form is open are not reread.
        /// </summary>
        private void Settings_Load(object sender, EventArgs e)
        {
            FillData();
        }

        /// <summary>
        /// Copies every stored option into its control; each control read here needs a matching
        /// write in AcceptData, or edits to it are lost on OK.
        /// </summary>
        private void FillData()
        {
            // The stored folder is shown as is; it is validated only when OK is pressed, so a
            // stored path that is empty or relative still loads without a message.
            txtDestinationfolder.Text = AutoCopyData.Settings.RootDestinationFolder;
                // Exactly one radio button is checked here, so the pair always shows a defined
                // mode when the form opens.
                if (AutoCopyData.Settings.MoveFiles) opSpostaFile.Checked = true;
                else opCopiaFile.Checked = true;
            opAutoStart.Checked = Properties.Settings.Default.AutoStart;
            // The int is shown as decimal text, for example "60" with the default setting, which
            // AcceptData parses back with int.TryParse.
            txtScanTime.Text = Properties.Settings.Default.ScanTime.ToString();
            opAutoCreaCsvPezzo.Checked = Properties.Settings.Default.CreaFileCsvOfPiece;
            opAutoCreaCsvLavoro.Checked = Properties.Settings.Default.CreateFileCsvOfJob;
            // Unlike its neighbours, this flag is read from AutoCopyData.Settings, and AcceptData
            // writes it back to the same place.
            opNoSubFolder.Checked = AutoCopyData.Settings.NoSubFolder;
            opNoSubFolderCsv.Checked = Properties.Settings.Default.NoSubFolderCsv;
            opExportOnly.Checked = Properties.Settings.Default.DataExportOnly;
            opAutoSendJson.Checked = Properties.Settings.Default.SendFileJson;
            txtServerJsonIp.Text = Properties.Settings.Default.JsonServerIP;
            txtServerJsonPort.Text = Properties.Settings.Default.JsonServerPort.ToString();
            // These three strings are shown raw; this form does no escape processing, so a typed
            // \r\n stays as four characters in the stored value.
            txBeforeJson.Text = Properties.Settings.Default.BeforeJson;
            txAfterJson.Text = Properties.Settings.Default.AfterJson;
            txAckJson.Text = Properties.Settings.Default.AckTextJson;

        }

        /// <summary>
        /// Returns false and writes nothing when the destination folder is unusable; otherwise it
        /// writes every control back to the settings objects and returns true. Values are only
        /// assigned here; no save call is made in this form.
        /// </summary>
        private bool AcceptData()
        {
            // Starts true, and each check can only clear it, so one failure is enough to reject
            // the folder.
            bool bConfirm = true;
         
            // GetFullPath throws for an empty string or for invalid path characters, and either
            // case marks the folder as invalid; for example, "" fails here.
            try
            {
                // The returned full path is discarded; the call is made only to see whether it
                // throws.
                Path.GetFullPath(txtDestinationfolder.Text);
            }
            catch
            {
                bConfirm = false;
            }

            // Skipping this check when GetFullPath already failed keeps IsPathRooted from being
            // given text that could not be parsed.
            if (bConfirm)
            {
                // A path that parses can still be relative: "Data\Out" passes GetFullPath but
                // fails here, while "C:\Data" passes both checks.
                if (!Path.IsPathRooted(txtDestinationfolder.Text))
                {
                    bConfirm = false;
                }
            }

            if (!bConfirm)
            {
                // One message covers both failure causes, and its text is fetched through
                // VelraTia.Text.GetText by identifier.
                MessageBox.Show(VelraTia.Text.GetText(VelraTia.Text.IDText.InvalidFolderName));
            }

            // This block runs only after validation, so a rejected folder leaves every setting
            // unchanged, including the ones unrelated to the folder.
            if (bConfirm)
            {
                // The text is stored as typed, not the full path that GetFullPath computed, so
                // "C:\Data\..\Out" keeps its ".." segment.
                AutoCopyData.Settings.RootDestinationFolder = txtDestinationfolder.Text;
                // If neither radio button is checked, this branch sets move mode.
                if (opCopiaFile.Checked) AutoCopyData.Settings.MoveFiles = false;
                else AutoCopyData.Settings.MoveFiles = true;
                Properties.Settings.Default.AutoStart = opAutoStart.Checked;
                int iValue;
                // Text that does not parse, such as "abc" or "", keeps the previously stored
                // interval and shows no message; any integer that parses is stored as is.
                if (int.TryParse(txtScanTime.Text, out iValue))
                {
                    // int.TryParse accepts surrounding spaces and a sign, so " 30 " stores 30 and
                    // "-5" stores -5.
                    Properties.Settings.Default.ScanTime = iValue;
                }
                Properties.Settings.Default.CreaFileCsvOfPiece = opAutoCreaCsvPezzo.Checked;
                Properties.Settings.Default.CreateFileCsvOfJob = opAutoCreaCsvLavoro.Checked;
                // Written back to AutoCopyData.Settings to match FillData, while the CSV subfolder
                // flag on the next line goes to Properties.Settings.Default.
                AutoCopyData.Settings.NoSubFolder = opNoSubFolder.Checked;
                Properties.Settings.Default.NoSubFolderCsv = opNoSubFolderCsv.Checked;
                Properties.Settings.Default.DataExportOnly = opExportOnly.Checked;
                Properties.Settings.Default.SendFileJson = opAutoSendJson.Checked;
                Properties.Settings.Default.JsonServerIP = txtServerJsonIp.Text;
                int i;
                // Same rule as the scan interval: "8080" is stored, while "80a" leaves the old
                // port in place. The IP text above is stored exactly as typed.
                if (int.TryParse(txtServerJsonPort.Text, out i))
                {
                    // No range check is made, so a parsed value beyond the TCP port range, such as
                    // 70000, is stored too.
                    Properties.Settings.Default.JsonServerPort = i;
                }
                // Stored exactly as typed, including an empty string, which replaces any earlier
                // text.
                Properties.Settings.Default.BeforeJson = txBeforeJson.Text;
                Properties.Settings.Default.AfterJson = txAfterJson.Text;
                Properties.Settings.Default.AckTextJson = txAckJson.Text;
            }
            // True only when both folder checks passed, which is also the only case in which any
            // setting was assigned.
            return bConfirm;

        }

        private void btnOK_Click(object sender, EventArgs e)
        {

            // The form stays open when validation fails, so the user can correct the folder after
            // seeing the message.
            if (AcceptData())
            {
                // The code that opened this form with ShowDialog receives OK only through this
                // path; Cancel, Escape or the close box give a different result.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // A new dialog is made on each click and disposed by the using block, so only the
            // seeded path carries over between clicks.
            using (FolderBrowserDialog someFolder = new FolderBrowserDialog())
            {
                // Seeding SelectedPath opens the browser at the current folder; the text box is
                // replaced only when the user confirms with OK.
                someFolder.SelectedPath = txtDestinationfolder.Text;

                if (someFolder.ShowDialog() == DialogResult.OK)
                {
                    txtDestinationfolder.Text = someFolder.SelectedPath;
                }
            }
        }

        private void btnCsvFile_Click(object sender, EventArgs e)
        {
            // Shown modally with a fresh CsvConfig instance; nothing from that dialog is read back
            // here.
            using (ConfiguraFileCsv csv = new ConfiguraFileCsv(new CsvConfig()))
                csv.ShowDialog();
        }

        /// <summary>
        /// Wired to cmdCreaCsvPerFile on the Tools tab; the user picks a folder by browsing into it
        /// and confirming the preset file name.
        /// </summary>
        private void cmdCreaCsvFolder_Click(object sender, EventArgs e)
        {
            // With ValidateNames and CheckFileExists off, the dialog accepts the preset name
            // "Folder" in whatever existing directory the user browses to, even though no such
            // file exists.
            OpenFileDialog cDialog = new OpenFileDialog
            {
                Title = VelraTia.Text.GetText(VelraTia.Text.IDText.OpenFolderCreaCsvPrv),
                ValidateNames = false,
                CheckFileExists = false,
                CheckPathExists = true,
                FileName = "Folder"
            };
            // Cancelling the picker ends the handler without opening the tool.
            if (cDialog.ShowDialog() == DialogResult.OK)
            {
                // GetDirectoryName drops the trailing "Folder", so "C:\Curves\Folder" becomes
                // "C:\Curves", which is then passed on with the CsvOgniFilePrv mode.
                string pathFolder = Path.GetDirectoryName(cDialog.FileName);
                // The tool window is modal and is disposed when it closes, so this handler returns
                // only after the user closes it.
                using (var elabora = new ElaboraFilesInFolder(pathFolder, tipoFileCsv.CsvOgniFilePrv))
                    elabora.ShowDialog();
            }
        }

        private void cmdCreaCSVofJob_Click(object sender, EventArgs e)
        {
            // Uses the same folder-picking approach as cmdCreaCsvFolder_Click, differing only in
            // the title and in passing tipoFileCsv.CsvSingolo to ElaboraFilesInFolder.
            OpenFileDialog cDialog = new OpenFileDialog
            {
                Title = VelraTia.Text.GetText(VelraTia.Text.IDText.OpenFolderCreaCsvJob),
                ValidateNames = false,
                CheckFileExists = false,
                CheckPathExists = true,
                FileName = "Folder"
            };
            if (cDialog.ShowDialog() == DialogResult.OK)
            {
                // Same trimming as in the other tool: "D:\Jobs\Folder" yields "D:\Jobs".
                string pathFolder = Path.GetDirectoryName(cDialog.FileName);
                using (var elabora = new ElaboraFilesInFolder(pathFolder, tipoFileCsv.CsvSingolo))
                    elabora.ShowDialog();
            }
        }

        /// <summary>
        /// Pulizia delle risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate; false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            // Because components stays null in this form, only base.Dispose releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtDestinationfolder = new System.Windows.Forms.TextBox();
            this.labDestinationFolder = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.boxMode = new System.Windows.Forms.GroupBox();
            this.txtScanTime = new System.Windows.Forms.TextBox();
            this.labScanTime = new System.Windows.Forms.Label();
            this.opExportOnly = new System.Windows.Forms.CheckBox();
            this.opAutoStart = new System.Windows.Forms.CheckBox();
            this.opSpostaFile = new System.Windows.Forms.RadioButton();
            this.opCopiaFile = new System.Windows.Forms.RadioButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.boxFolder = new System.Windows.Forms.GroupBox();
            this.opNoSubFolder = new System.Windows.Forms.CheckBox();
            this.boxOpzioniCsv = new System.Windows.Forms.GroupBox();
            this.btnOpzioniCsv = new System.Windows.Forms.Button();
            this.opNoSubFolderCsv = new System.Windows.Forms.CheckBox();
            this.opAutoCreaCsvPezzo = new System.Windows.Forms.CheckBox();
            this.txAckJson = new System.Windows.Forms.TextBox();
            this.lbAckJson = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txAfterJson = new System.Windows.Forms.TextBox();
            this.txBeforeJson = new System.Windows.Forms.TextBox();
            this.lbAfterJson = new System.Windows.Forms.Label();
            this.lbBeforeJson = new System.Windows.Forms.Label();
            this.lbServerJsonPort = new System.Windows.Forms.Label();
            this.lbServerJsonIp = new System.Windows.Forms.Label();
            this.txtServerJsonPort = new System.Windows.Forms.TextBox();
            this.txtServerJsonIp = new System.Windows.Forms.TextBox();
            this.opAutoSendJson = new System.Windows.Forms.CheckBox();
            this.cmdCreaCsvPerFile = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabMain = new System.Windows.Forms.TabPage();
            this.tabCsvSingoloPezzo = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.opAutoCreaCsvLavoro = new System.Windows.Forms.CheckBox();
            this.tabSendJson = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabTools = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbToolCsvPerJob = new System.Windows.Forms.Label();
            this.cmdCreaCsvPerlavoro = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbToolCsvPerFile = new System.Windows.Forms.Label();
            this.boxMode.SuspendLayout();
            this.boxFolder.SuspendLayout();
            this.boxOpzioniCsv.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabCsvSingoloPezzo.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabSendJson.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabTools.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.lbSubfolderHelp = new System.Windows.Forms.Label();
            this.lbMoveHelp = new System.Windows.Forms.Label();
            this.lbIndividualCsvHelp = new System.Windows.Forms.Label();
            this.lbCsvSubfolderHelp = new System.Windows.Forms.Label();
            this.lbJobCsvHelp = new System.Windows.Forms.Label();
            this.lbJobCsvFolderHelp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.Location = new System.Drawing.Point(762, 74);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(129, 36);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "Browse…";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtDestinationfolder
            // 
            this.txtDestinationfolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDestinationfolder.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDestinationfolder.Location = new System.Drawing.Point(11, 42);
            this.txtDestinationfolder.Name = "txtDestinationfolder";
            this.txtDestinationfolder.Size = new System.Drawing.Size(880, 26);
            this.txtDestinationfolder.TabIndex = 4;
            // 
            // labDestinationFolder
            // 
            this.labDestinationFolder.AutoSize = true;
            this.labDestinationFolder.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDestinationFolder.Location = new System.Drawing.Point(8, 22);
            this.labDestinationFolder.Name = "labDestinationFolder";
            this.labDestinationFolder.Size = new System.Drawing.Size(101, 17);
            this.labDestinationFolder.TabIndex = 3;
            this.labDestinationFolder.Text = "Default destination folder:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(677, 552);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(129, 36);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // boxMode
            // 
            this.boxMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.boxMode.Controls.Add(this.txtScanTime);
            this.boxMode.Controls.Add(this.labScanTime);
            this.boxMode.Controls.Add(this.opExportOnly);
            this.boxMode.Controls.Add(this.opAutoStart);
            this.boxMode.Controls.Add(this.opSpostaFile);
            this.boxMode.Controls.Add(this.opCopiaFile);
            this.boxMode.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.boxMode.Location = new System.Drawing.Point(10, 210);
            this.boxMode.Name = "boxMode";
            this.boxMode.Size = new System.Drawing.Size(910, 264);
            this.boxMode.TabIndex = 15;
            this.boxMode.TabStop = false;
            this.boxMode.Text = "File transfer";
            // 
            // txtScanTime
            // 
            this.txtScanTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScanTime.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtScanTime.Location = new System.Drawing.Point(791, 159);
            this.txtScanTime.Name = "txtScanTime";
            this.txtScanTime.Size = new System.Drawing.Size(79, 26);
            this.txtScanTime.TabIndex = 37;
            this.txtScanTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labScanTime
            // 
            this.labScanTime.AutoSize = true;
            this.labScanTime.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labScanTime.Location = new System.Drawing.Point(620, 163);
            this.labScanTime.Name = "labScanTime";
            this.labScanTime.Size = new System.Drawing.Size(76, 17);
            this.labScanTime.TabIndex = 36;
            this.labScanTime.Text = "Scan interval (seconds):";
            // 
            // opExportOnly
            // 
            this.opExportOnly.AutoSize = true;
            this.opExportOnly.Location = new System.Drawing.Point(11, 165);
            this.opExportOnly.Name = "opExportOnly";
            this.opExportOnly.Size = new System.Drawing.Size(188, 21);
            this.opExportOnly.TabIndex = 35;
            this.opExportOnly.Text = "Export data only";
            this.opExportOnly.UseVisualStyleBackColor = true;
            // 
            // opAutoStart
            // 
            this.opAutoStart.AutoSize = true;
            this.opAutoStart.Location = new System.Drawing.Point(11, 27);
            this.opAutoStart.Name = "opAutoStart";
            this.opAutoStart.Size = new System.Drawing.Size(252, 21);
            this.opAutoStart.TabIndex = 7;
            this.opAutoStart.Text = "Start AutoCopy with Windows and begin downloading automatically";
            this.opAutoStart.UseVisualStyleBackColor = true;
            // 
            // opSpostaFile
            // 
            this.opSpostaFile.AutoSize = true;
            this.opSpostaFile.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opSpostaFile.Location = new System.Drawing.Point(11, 91);
            this.opSpostaFile.Name = "opSpostaFile";
            this.opSpostaFile.Size = new System.Drawing.Size(257, 21);
            this.opSpostaFile.TabIndex = 3;
            this.opSpostaFile.TabStop = true;
            this.opSpostaFile.Text = "Move files and organize them by job";
            this.opSpostaFile.UseVisualStyleBackColor = true;
            // 
            // opCopiaFile
            // 
            this.opCopiaFile.AutoSize = true;
            this.opCopiaFile.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opCopiaFile.Location = new System.Drawing.Point(11, 63);
            this.opCopiaFile.Name = "opCopiaFile";
            this.opCopiaFile.Size = new System.Drawing.Size(337, 21);
            this.opCopiaFile.TabIndex = 2;
            this.opCopiaFile.TabStop = true;
            this.opCopiaFile.Text = "Copy files and preserve the instrument's folder structure";
            this.opCopiaFile.UseVisualStyleBackColor = true;
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAnnulla.Location = new System.Drawing.Point(824, 552);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(129, 36);
            this.btnAnnulla.TabIndex = 17;
            this.btnAnnulla.Text = "Cancel";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            // 
            // boxFolder
            // 
            this.boxFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.boxFolder.Controls.Add(this.opNoSubFolder);
            this.boxFolder.Controls.Add(this.btnBrowse);
            this.boxFolder.Controls.Add(this.txtDestinationfolder);
            this.boxFolder.Controls.Add(this.labDestinationFolder);
            this.boxFolder.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.boxFolder.Location = new System.Drawing.Point(10, 10);
            this.boxFolder.Name = "boxFolder";
            this.boxFolder.Size = new System.Drawing.Size(910, 186);
            this.boxFolder.TabIndex = 18;
            this.boxFolder.TabStop = false;
            this.boxFolder.Text = "Destination";
            // 
            // opNoSubFolder
            // 
            this.opNoSubFolder.AutoSize = true;
            this.opNoSubFolder.Location = new System.Drawing.Point(11, 84);
            this.opNoSubFolder.Name = "opNoSubFolder";
            this.opNoSubFolder.Size = new System.Drawing.Size(181, 21);
            this.opNoSubFolder.TabIndex = 7;
            this.opNoSubFolder.Text = "Do not create additional subfolders";
            this.opNoSubFolder.UseVisualStyleBackColor = true;
            // 
            // boxOpzioniCsv
            // 
            this.boxOpzioniCsv.Controls.Add(this.btnOpzioniCsv);
            this.boxOpzioniCsv.Controls.Add(this.opNoSubFolderCsv);
            this.boxOpzioniCsv.Controls.Add(this.opAutoCreaCsvPezzo);
            this.boxOpzioniCsv.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.boxOpzioniCsv.Location = new System.Drawing.Point(10, 10);
            this.boxOpzioniCsv.Name = "boxOpzioniCsv";
            this.boxOpzioniCsv.Size = new System.Drawing.Size(910, 270);
            this.boxOpzioniCsv.TabIndex = 19;
            this.boxOpzioniCsv.TabStop = false;
            this.boxOpzioniCsv.Text = "Individual CSV files";
            // 
            // btnOpzioniCsv
            // 
            this.btnOpzioniCsv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpzioniCsv.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpzioniCsv.Location = new System.Drawing.Point(650, 219);
            this.btnOpzioniCsv.Name = "btnOpzioniCsv";
            this.btnOpzioniCsv.Size = new System.Drawing.Size(240, 36);
            this.btnOpzioniCsv.TabIndex = 20;
            this.btnOpzioniCsv.Text = "CSV format settings…";
            this.btnOpzioniCsv.UseVisualStyleBackColor = true;
            this.btnOpzioniCsv.Visible = true;
            this.btnOpzioniCsv.Click += new System.EventHandler(this.btnCsvFile_Click);
            // 
            // opNoSubFolderCsv
            // 
            this.opNoSubFolderCsv.AutoSize = true;
            this.opNoSubFolderCsv.Location = new System.Drawing.Point(16, 106);
            this.opNoSubFolderCsv.Name = "opNoSubFolderCsv";
            this.opNoSubFolderCsv.Size = new System.Drawing.Size(181, 21);
            this.opNoSubFolderCsv.TabIndex = 23;
            this.opNoSubFolderCsv.Text = "Save individual CSV files without additional subfolders";
            this.opNoSubFolderCsv.UseVisualStyleBackColor = true;
            // 
            // opAutoCreaCsvPezzo
            // 
            this.opAutoCreaCsvPezzo.AutoSize = true;
            this.opAutoCreaCsvPezzo.Location = new System.Drawing.Point(16, 30);
            this.opAutoCreaCsvPezzo.Name = "opAutoCreaCsvPezzo";
            this.opAutoCreaCsvPezzo.Size = new System.Drawing.Size(235, 21);
            this.opAutoCreaCsvPezzo.TabIndex = 7;
            this.opAutoCreaCsvPezzo.Text = "Create a CSV file for each downloaded curve file";
            this.opAutoCreaCsvPezzo.UseVisualStyleBackColor = true;
            // 
            // txAckJson
            // 
            this.txAckJson.Location = new System.Drawing.Point(230, 217);
            this.txAckJson.Name = "txAckJson";
            this.txAckJson.Size = new System.Drawing.Size(650, 22);
            this.txAckJson.TabIndex = 37;
            // 
            // lbAckJson
            // 
            this.lbAckJson.AutoSize = true;
            this.lbAckJson.Location = new System.Drawing.Point(24, 220);
            this.lbAckJson.Name = "lbAckJson";
            this.lbAckJson.Size = new System.Drawing.Size(106, 16);
            this.lbAckJson.TabIndex = 36;
            this.lbAckJson.Text = "Acknowledgement text:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Century Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(24, 262);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(856, 50);
            this.label3.TabIndex = 34;
            this.label3.Text = "Escape sequences such as \\r and \\n are supported in the text before and after JSON. " +
    "Use <name> to insert the instrument name.";
            // 
            // txAfterJson
            // 
            this.txAfterJson.Location = new System.Drawing.Point(230, 175);
            this.txAfterJson.Name = "txAfterJson";
            this.txAfterJson.Size = new System.Drawing.Size(650, 22);
            this.txAfterJson.TabIndex = 33;
            // 
            // txBeforeJson
            // 
            this.txBeforeJson.Location = new System.Drawing.Point(230, 133);
            this.txBeforeJson.Name = "txBeforeJson";
            this.txBeforeJson.Size = new System.Drawing.Size(650, 22);
            this.txBeforeJson.TabIndex = 32;
            // 
            // lbAfterJson
            // 
            this.lbAfterJson.AutoSize = true;
            this.lbAfterJson.Location = new System.Drawing.Point(24, 178);
            this.lbAfterJson.Name = "lbAfterJson";
            this.lbAfterJson.Size = new System.Drawing.Size(97, 16);
            this.lbAfterJson.TabIndex = 31;
            this.lbAfterJson.Text = "Text after JSON:";
            // 
            // lbBeforeJson
            // 
            this.lbBeforeJson.AutoSize = true;
            this.lbBeforeJson.Location = new System.Drawing.Point(24, 136);
            this.lbBeforeJson.Name = "lbBeforeJson";
            this.lbBeforeJson.Size = new System.Drawing.Size(102, 16);
            this.lbBeforeJson.TabIndex = 30;
            this.lbBeforeJson.Text = "Text before JSON:";
            // 
            // lbServerJsonPort
            // 
            this.lbServerJsonPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lbServerJsonPort.AutoSize = true;
            this.lbServerJsonPort.Location = new System.Drawing.Point(550, 84);
            this.lbServerJsonPort.Name = "lbServerJsonPort";
            this.lbServerJsonPort.Size = new System.Drawing.Size(31, 16);
            this.lbServerJsonPort.TabIndex = 28;
            this.lbServerJsonPort.Text = "TCP port:";
            // 
            // lbServerJsonIp
            // 
            this.lbServerJsonIp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lbServerJsonIp.AutoSize = true;
            this.lbServerJsonIp.Location = new System.Drawing.Point(24, 84);
            this.lbServerJsonIp.Name = "lbServerJsonIp";
            this.lbServerJsonIp.Size = new System.Drawing.Size(102, 16);
            this.lbServerJsonIp.TabIndex = 27;
            this.lbServerJsonIp.Text = "Server IP address:";
            // 
            // txtServerJsonPort
            // 
            this.txtServerJsonPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtServerJsonPort.Location = new System.Drawing.Point(660, 81);
            this.txtServerJsonPort.Name = "txtServerJsonPort";
            this.txtServerJsonPort.Size = new System.Drawing.Size(67, 22);
            this.txtServerJsonPort.TabIndex = 26;
            // 
            // txtServerJsonIp
            // 
            this.txtServerJsonIp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtServerJsonIp.Location = new System.Drawing.Point(230, 81);
            this.txtServerJsonIp.Name = "txtServerJsonIp";
            this.txtServerJsonIp.Size = new System.Drawing.Size(240, 22);
            this.txtServerJsonIp.TabIndex = 25;
            // 
            // opAutoSendJson
            // 
            this.opAutoSendJson.AutoSize = true;
            this.opAutoSendJson.Location = new System.Drawing.Point(24, 32);
            this.opAutoSendJson.Name = "opAutoSendJson";
            this.opAutoSendJson.Size = new System.Drawing.Size(159, 20);
            this.opAutoSendJson.TabIndex = 24;
            this.opAutoSendJson.Text = "Send JSON data over TCP";
            this.opAutoSendJson.UseVisualStyleBackColor = true;
            // 
            // cmdCreaCsvPerFile
            // 
            this.cmdCreaCsvPerFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCreaCsvPerFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdCreaCsvPerFile.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCreaCsvPerFile.Image = global::MiraLix.Properties.Resources.DocumentsFolder;
            this.cmdCreaCsvPerFile.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCreaCsvPerFile.Location = new System.Drawing.Point(432, 94);
            this.cmdCreaCsvPerFile.Name = "cmdCreaCsvPerFile";
            this.cmdCreaCsvPerFile.Size = new System.Drawing.Size(460, 42);
            this.cmdCreaCsvPerFile.TabIndex = 22;
            this.cmdCreaCsvPerFile.Text = "Select folder and create individual CSV files…";
            this.cmdCreaCsvPerFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCreaCsvPerFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdCreaCsvPerFile.UseVisualStyleBackColor = true;
            this.cmdCreaCsvPerFile.Click += new System.EventHandler(this.cmdCreaCsvFolder_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabMain);
            this.tabControl1.Controls.Add(this.tabCsvSingoloPezzo);
            this.tabControl1.Controls.Add(this.tabSendJson);
            this.tabControl1.Controls.Add(this.tabTools);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(941, 526);
            this.tabControl1.TabIndex = 20;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.boxFolder);
            this.tabMain.Controls.Add(this.boxMode);
            this.tabMain.Location = new System.Drawing.Point(4, 25);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabMain.Size = new System.Drawing.Size(933, 497);
            this.tabMain.TabIndex = 0;
            this.tabMain.Text = "General";
            this.tabMain.UseVisualStyleBackColor = true;
            // 
            // tabCsvSingoloPezzo
            // 
            this.tabCsvSingoloPezzo.Controls.Add(this.boxOpzioniCsv);
            this.tabCsvSingoloPezzo.Controls.Add(this.groupBox4);
            this.tabCsvSingoloPezzo.Location = new System.Drawing.Point(4, 25);
            this.tabCsvSingoloPezzo.Name = "tabCsvSingoloPezzo";
            this.tabCsvSingoloPezzo.Padding = new System.Windows.Forms.Padding(3);
            this.tabCsvSingoloPezzo.Size = new System.Drawing.Size(933, 497);
            this.tabCsvSingoloPezzo.TabIndex = 1;
            this.tabCsvSingoloPezzo.Text = "CSV export";
            this.tabCsvSingoloPezzo.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.opAutoCreaCsvLavoro);
            this.groupBox4.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(10, 294);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(910, 180);
            this.groupBox4.TabIndex = 20;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Job summary CSV files";
            // 
            // opAutoCreaCsvLavoro
            // 
            this.opAutoCreaCsvLavoro.AutoSize = true;
            this.opAutoCreaCsvLavoro.Location = new System.Drawing.Point(16, 30);
            this.opAutoCreaCsvLavoro.Name = "opAutoCreaCsvLavoro";
            this.opAutoCreaCsvLavoro.Size = new System.Drawing.Size(405, 21);
            this.opAutoCreaCsvLavoro.TabIndex = 7;
            this.opAutoCreaCsvLavoro.Text = "Append each downloaded piece's results to its job summary CSV";
            this.opAutoCreaCsvLavoro.UseVisualStyleBackColor = true;
            // 
            // tabSendJson
            // 
            this.tabSendJson.Controls.Add(this.groupBox1);
            this.tabSendJson.Location = new System.Drawing.Point(4, 25);
            this.tabSendJson.Name = "tabSendJson";
            this.tabSendJson.Size = new System.Drawing.Size(933, 497);
            this.tabSendJson.TabIndex = 2;
            this.tabSendJson.Text = "JSON over TCP";
            this.tabSendJson.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.opAutoSendJson);
            this.groupBox1.Controls.Add(this.txAckJson);
            this.groupBox1.Controls.Add(this.txtServerJsonIp);
            this.groupBox1.Controls.Add(this.txAfterJson);
            this.groupBox1.Controls.Add(this.lbServerJsonPort);
            this.groupBox1.Controls.Add(this.txBeforeJson);
            this.groupBox1.Controls.Add(this.lbAckJson);
            this.groupBox1.Controls.Add(this.txtServerJsonPort);
            this.groupBox1.Controls.Add(this.lbBeforeJson);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lbServerJsonIp);
            this.groupBox1.Controls.Add(this.lbAfterJson);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(910, 330);
            this.groupBox1.TabIndex = 38;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "TCP transmission";
            // 
            // tabTools
            // 
            this.tabTools.Controls.Add(this.groupBox3);
            this.tabTools.Controls.Add(this.groupBox2);
            this.tabTools.Location = new System.Drawing.Point(4, 25);
            this.tabTools.Name = "tabTools";
            this.tabTools.Size = new System.Drawing.Size(933, 497);
            this.tabTools.TabIndex = 3;
            this.tabTools.Text = "Tools";
            this.tabTools.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lbToolCsvPerJob);
            this.groupBox3.Controls.Add(this.cmdCreaCsvPerlavoro);
            this.groupBox3.Location = new System.Drawing.Point(10, 186);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(910, 156);
            this.groupBox3.TabIndex = 24;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Create job summary CSV files";
            // 
            // lbToolCsvPerJob
            // 
            this.lbToolCsvPerJob.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbToolCsvPerJob.Location = new System.Drawing.Point(16, 24);
            this.lbToolCsvPerJob.Name = "lbToolCsvPerJob";
            this.lbToolCsvPerJob.Size = new System.Drawing.Size(876, 44);
            this.lbToolCsvPerJob.TabIndex = 0;
            this.lbToolCsvPerJob.Text = "Read existing PRV files and append their results to a summary CSV for each job. Summary files are saved in the selected folder.";
            // 
            // cmdCreaCsvPerlavoro
            // 
            this.cmdCreaCsvPerlavoro.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCreaCsvPerlavoro.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdCreaCsvPerlavoro.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCreaCsvPerlavoro.Image = global::MiraLix.Properties.Resources.DocumentsFolder;
            this.cmdCreaCsvPerlavoro.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCreaCsvPerlavoro.Location = new System.Drawing.Point(432, 94);
            this.cmdCreaCsvPerlavoro.Name = "cmdCreaCsvPerlavoro";
            this.cmdCreaCsvPerlavoro.Size = new System.Drawing.Size(460, 42);
            this.cmdCreaCsvPerlavoro.TabIndex = 22;
            this.cmdCreaCsvPerlavoro.Text = "Select folder and create job summaries…";
            this.cmdCreaCsvPerlavoro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCreaCsvPerlavoro.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdCreaCsvPerlavoro.UseVisualStyleBackColor = true;
            this.cmdCreaCsvPerlavoro.Click += new System.EventHandler(this.cmdCreaCSVofJob_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbToolCsvPerFile);
            this.groupBox2.Controls.Add(this.cmdCreaCsvPerFile);
            this.groupBox2.Location = new System.Drawing.Point(10, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(910, 156);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Create individual CSV files";
            // 
            // lbToolCsvPerFile
            // 
            this.lbToolCsvPerFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbToolCsvPerFile.Location = new System.Drawing.Point(16, 24);
            this.lbToolCsvPerFile.Name = "lbToolCsvPerFile";
            this.lbToolCsvPerFile.Size = new System.Drawing.Size(876, 44);
            this.lbToolCsvPerFile.TabIndex = 0;
            this.lbToolCsvPerFile.Text = "Convert existing PRV files into individual CSV files. Each CSV is saved alongside its source PRV file.";
            this.boxFolder.Controls.Add(this.lbSubfolderHelp);
            this.lbSubfolderHelp.Name = "lbSubfolderHelp";
            this.lbSubfolderHelp.Location = new System.Drawing.Point(11, 116);
            this.lbSubfolderHelp.Size = new System.Drawing.Size(880, 58);
            this.lbSubfolderHelp.Text = "In Move mode, save curve files directly in the instrument's destination folder, without job or other subfolders. This also disables subfolders for individual CSV files.";
            this.lbSubfolderHelp.UseMnemonic = false;
            this.boxMode.Controls.Add(this.lbMoveHelp);
            this.lbMoveHelp.Name = "lbMoveHelp";
            this.lbMoveHelp.Location = new System.Drawing.Point(30, 120);
            this.lbMoveHelp.Size = new System.Drawing.Size(850, 35);
            this.lbMoveHelp.Text = "Files are deleted from the instrument after successful processing.";
            this.lbMoveHelp.UseMnemonic = false;
            this.boxOpzioniCsv.Controls.Add(this.lbIndividualCsvHelp);
            this.lbIndividualCsvHelp.Name = "lbIndividualCsvHelp";
            this.lbIndividualCsvHelp.Location = new System.Drawing.Point(34, 59);
            this.lbIndividualCsvHelp.Size = new System.Drawing.Size(850, 40);
            this.lbIndividualCsvHelp.Text = "Each CSV contains the data and curve points from the corresponding downloaded file.";
            this.lbIndividualCsvHelp.UseMnemonic = false;
            this.boxOpzioniCsv.Controls.Add(this.lbCsvSubfolderHelp);
            this.lbCsvSubfolderHelp.Name = "lbCsvSubfolderHelp";
            this.lbCsvSubfolderHelp.Location = new System.Drawing.Point(34, 137);
            this.lbCsvSubfolderHelp.Size = new System.Drawing.Size(850, 68);
            this.lbCsvSubfolderHelp.Text = "The subfolder setting in General takes priority. If additional subfolders are disabled there, individual CSV files will also be saved without them.";
            this.lbCsvSubfolderHelp.UseMnemonic = false;
            this.groupBox4.Controls.Add(this.lbJobCsvHelp);
            this.lbJobCsvHelp.Name = "lbJobCsvHelp";
            this.lbJobCsvHelp.Location = new System.Drawing.Point(34, 65);
            this.lbJobCsvHelp.Size = new System.Drawing.Size(850, 48);
            this.lbJobCsvHelp.Text = "One summary CSV is maintained for each job, using the job name as the filename. Each processed piece adds a new row.";
            this.lbJobCsvHelp.UseMnemonic = false;
            this.groupBox4.Controls.Add(this.lbJobCsvFolderHelp);
            this.lbJobCsvFolderHelp.Name = "lbJobCsvFolderHelp";
            this.lbJobCsvFolderHelp.Location = new System.Drawing.Point(34, 124);
            this.lbJobCsvFolderHelp.Size = new System.Drawing.Size(850, 42);
            this.lbJobCsvFolderHelp.Text = "Job summary CSV files are saved directly in the instrument's destination folder.";
            this.lbJobCsvFolderHelp.UseMnemonic = false;
            // 
            // Settings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(965, 600);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnAnnulla);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.Text = "Settings and tools";
            this.Load += new System.EventHandler(this.Settings_Load);
            this.boxMode.ResumeLayout(false);
            this.boxMode.PerformLayout();
            this.boxFolder.ResumeLayout(false);
            this.boxFolder.PerformLayout();
            this.boxOpzioniCsv.ResumeLayout(false);
            this.boxOpzioniCsv.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabCsvSingoloPezzo.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabSendJson.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabTools.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
