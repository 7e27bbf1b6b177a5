/*
 * Modal dialog that edits the caller's CsvConfig object in place: on load checkBox1 shows
 * CreaFileCsv and opPuntiCurva shows PuntiCurva, and OK copies the checkboxes back and closes with
 * DialogResult.OK.
 */
namespace SelbeTro
{
    using System;
    using System.Windows.Forms;

    public partial class ConfiguraFileCsv : Form
    {
        CsvConfig Config;

        public ConfiguraFileCsv(CsvConfig config)
        {
            this.Config = config;
            InitializeComponent();
        }


        private void ConfiguraFileCsv_Load(object sender, EventArgs e)
        {
            FillData();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // AcceptData always returns true, so OK always closes; Cancel closes without writing
            // to Config.
            if (AcceptData())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private bool AcceptData()
        {
            bool result = true;
            Config.CreaFileCsv = checkBox1.Checked;
            Config.PuntiCurva = opPuntiCurva.Checked;
            return result;
        }

        private void FillData()
        {
            checkBox1.Checked = Config.CreaFileCsv;
            opPuntiCurva.Checked = Config.PuntiCurva;
        }


    }
}
