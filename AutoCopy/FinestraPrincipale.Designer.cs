namespace VelraTia
{
    partial class FinestraPrincipale
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridViewStrumenti = new System.Windows.Forms.DataGridView();
            this.colCartella = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPorta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMac = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStato = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdTrasferimento = new System.Windows.Forms.Button();
            this.cmdAggiungi = new System.Windows.Forms.Button();
            this.cmdRimuovi = new System.Windows.Forms.Button();
            this.cmdImpostazioni = new System.Windows.Forms.Button();
            this.timerCiclo = new System.Windows.Forms.Timer(this.components);
            this.timerGriglia = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStrumenti)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewStrumenti
            // 
            this.dataGridViewStrumenti.AllowUserToAddRows = false;
            this.dataGridViewStrumenti.AllowUserToDeleteRows = false;
            this.dataGridViewStrumenti.AllowUserToResizeRows = false;
            this.dataGridViewStrumenti.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewStrumenti.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCartella,
            this.colNome,
            this.colPorta,
            this.colMac,
            this.colTipo,
            this.colStato});
            this.dataGridViewStrumenti.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewStrumenti.MultiSelect = false;
            this.dataGridViewStrumenti.Name = "dataGridViewStrumenti";
            this.dataGridViewStrumenti.RowHeadersVisible = false;
            this.dataGridViewStrumenti.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewStrumenti.Size = new System.Drawing.Size(836, 290);
            this.dataGridViewStrumenti.TabIndex = 0;
            this.dataGridViewStrumenti.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewStrumenti_CellBeginEdit);
            this.dataGridViewStrumenti.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewStrumenti_CellEndEdit);
            // 
            // colCartella
            // 
            this.colCartella.Name = "colCartella";
            this.colCartella.Width = 140;
            // 
            // colNome
            // 
            this.colNome.Name = "colNome";
            this.colNome.ReadOnly = true;
            this.colNome.Width = 140;
            // 
            // colPorta
            // 
            this.colPorta.Name = "colPorta";
            this.colPorta.ReadOnly = true;
            this.colPorta.Width = 120;
            // 
            // colMac
            // 
            this.colMac.Name = "colMac";
            this.colMac.ReadOnly = true;
            this.colMac.Width = 130;
            // 
            // colTipo
            // 
            this.colTipo.Name = "colTipo";
            this.colTipo.ReadOnly = true;
            this.colTipo.Width = 100;
            // 
            // colStato
            // 
            this.colStato.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStato.Name = "colStato";
            this.colStato.ReadOnly = true;
            // 
            // cmdTrasferimento
            // 
            this.cmdTrasferimento.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdTrasferimento.Location = new System.Drawing.Point(12, 314);
            this.cmdTrasferimento.Name = "cmdTrasferimento";
            this.cmdTrasferimento.Size = new System.Drawing.Size(140, 30);
            this.cmdTrasferimento.TabIndex = 1;
            this.cmdTrasferimento.Click += new System.EventHandler(this.cmdTrasferimento_Click);
            // 
            // cmdAggiungi
            // 
            this.cmdAggiungi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAggiungi.Location = new System.Drawing.Point(168, 314);
            this.cmdAggiungi.Name = "cmdAggiungi";
            this.cmdAggiungi.Size = new System.Drawing.Size(140, 30);
            this.cmdAggiungi.TabIndex = 2;
            this.cmdAggiungi.Click += new System.EventHandler(this.cmdAggiungi_Click);
            // 
            // cmdRimuovi
            // 
            this.cmdRimuovi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRimuovi.Location = new System.Drawing.Point(314, 314);
            this.cmdRimuovi.Name = "cmdRimuovi";
            this.cmdRimuovi.Size = new System.Drawing.Size(140, 30);
            this.cmdRimuovi.TabIndex = 3;
            this.cmdRimuovi.Click += new System.EventHandler(this.cmdRimuovi_Click);
            // 
            // cmdImpostazioni
            // 
            this.cmdImpostazioni.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdImpostazioni.Location = new System.Drawing.Point(708, 314);
            this.cmdImpostazioni.Name = "cmdImpostazioni";
            this.cmdImpostazioni.Size = new System.Drawing.Size(140, 30);
            this.cmdImpostazioni.TabIndex = 4;
            this.cmdImpostazioni.Text = "Settings…";
            this.cmdImpostazioni.Click += new System.EventHandler(this.cmdImpostazioni_Click);
            // 
            // timerCiclo
            // 
            this.timerCiclo.Tick += new System.EventHandler(this.timerCiclo_Tick);
            // 
            // timerGriglia
            // 
            this.timerGriglia.Enabled = true;
            this.timerGriglia.Interval = 500;
            this.timerGriglia.Tick += new System.EventHandler(this.timerGriglia_Tick);
            // 
            // FinestraPrincipale
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 356);
            this.Controls.Add(this.dataGridViewStrumenti);
            this.Controls.Add(this.cmdTrasferimento);
            this.Controls.Add(this.cmdAggiungi);
            this.Controls.Add(this.cmdRimuovi);
            this.Controls.Add(this.cmdImpostazioni);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "FinestraPrincipale";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FinestraPrincipale_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FinestraPrincipale_FormClosed);
            this.Shown += new System.EventHandler(this.FinestraPrincipale_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStrumenti)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataGridViewStrumenti;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCartella;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNome;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPorta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMac;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTipo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStato;
        private System.Windows.Forms.Button cmdTrasferimento;
        private System.Windows.Forms.Button cmdAggiungi;
        private System.Windows.Forms.Button cmdRimuovi;
        private System.Windows.Forms.Button cmdImpostazioni;
        private System.Windows.Forms.Timer timerCiclo;
        private System.Windows.Forms.Timer timerGriglia;
    }
}
