namespace SelbeTro
{
    partial class ElaboraFilesInFolder
    {

        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.boxOpzioniCsv = new System.Windows.Forms.GroupBox();
            this.labProgress = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.boxOpzioniCsv.SuspendLayout();
            this.SuspendLayout();
            // 
            // boxOpzioniCsv
            // 
            this.boxOpzioniCsv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top)
            | System.Windows.Forms.AnchorStyles.Right)));

            this.boxOpzioniCsv.Controls.Add(this.labProgress);

            this.boxOpzioniCsv.Controls.Add(this.progressBar1);
            this.boxOpzioniCsv.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.boxOpzioniCsv.Location = new System.Drawing.Point(12, 12);
            this.boxOpzioniCsv.Name = "boxOpzioniCsv";
            this.boxOpzioniCsv.Size = new System.Drawing.Size(496, 107);
            this.boxOpzioniCsv.TabIndex = 22;
            this.boxOpzioniCsv.TabStop = false;
            this.boxOpzioniCsv.Text = "Metodo di trasferimento dei file";

            // 
            // labProgress
            // 
            this.labProgress.AutoSize = true;
            this.labProgress.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labProgress.Location = new System.Drawing.Point(12, 36);
            this.labProgress.Name = "labProgress";
            this.labProgress.Size = new System.Drawing.Size(101, 17);
            this.labProgress.TabIndex = 24;
            this.labProgress.Text = "Backup folder:";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(15, 60);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(463, 20);
            this.progressBar1.TabIndex = 23;
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAnnulla.Location = new System.Drawing.Point(379, 141);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(129, 36);
            this.btnAnnulla.TabIndex = 21;
            this.btnAnnulla.Text = "Cancel";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            // 
            // CreaCsvFileInFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(521, 189);
            this.Controls.Add(this.boxOpzioniCsv);
            this.Controls.Add(this.btnAnnulla);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreaCsvFileInFolder";
            this.Text = "Progress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CreaCsvFileInFolder_FormClosing);
            this.Load += new System.EventHandler(this.CreaCsvFileInFolder_Load);
            this.boxOpzioniCsv.ResumeLayout(false);
            this.boxOpzioniCsv.PerformLayout();
            this.ResumeLayout(false);
        }


        #endregion
        private System.Windows.Forms.GroupBox boxOpzioniCsv;
        private System.Windows.Forms.Label labProgress;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnAnnulla;
    }
}
