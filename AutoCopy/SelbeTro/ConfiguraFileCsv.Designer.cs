namespace SelbeTro
{
    partial class ConfiguraFileCsv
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
            this.boxFolder = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.opPuntiCurva = new System.Windows.Forms.CheckBox();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.boxFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // boxFolder
            // 
            this.boxFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.boxFolder.Controls.Add(this.checkBox1);
            this.boxFolder.Controls.Add(this.opPuntiCurva);
            this.boxFolder.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.boxFolder.Location = new System.Drawing.Point(12, 12);
            this.boxFolder.Name = "boxFolder";
            this.boxFolder.Size = new System.Drawing.Size(486, 128);
            this.boxFolder.TabIndex = 19;
            this.boxFolder.TabStop = false;
            this.boxFolder.Text = "File CSV settings";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(17, 33);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(349, 21);
            this.checkBox1.TabIndex = 7;
            this.checkBox1.Text = "Abilita creazione automatica file CSV per ogni file";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // opPuntiCurva
            // 
            this.opPuntiCurva.AutoSize = true;
            this.opPuntiCurva.Location = new System.Drawing.Point(17, 73);
            this.opPuntiCurva.Name = "opPuntiCurva";
            this.opPuntiCurva.Size = new System.Drawing.Size(305, 21);
            this.opPuntiCurva.TabIndex = 6;
            this.opPuntiCurva.Text = "Inserisci elenco dei punti della curva nel file";
            this.opPuntiCurva.UseVisualStyleBackColor = true;
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAnnulla.Location = new System.Drawing.Point(369, 157);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(129, 36);
            this.btnAnnulla.TabIndex = 21;
            this.btnAnnulla.Text = "Cancel";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Malgun Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(228, 157);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(129, 36);
            this.btnOK.TabIndex = 20;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ConfiguraFileCsv
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(510, 210);
            this.Controls.Add(this.btnAnnulla);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.boxFolder);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfiguraFileCsv";
            this.Text = "Configura file CSV";
            this.Load += new System.EventHandler(this.ConfiguraFileCsv_Load);
            this.boxFolder.ResumeLayout(false);
            this.boxFolder.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox boxFolder;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox opPuntiCurva;
        private System.Windows.Forms.Button btnAnnulla;
        private System.Windows.Forms.Button btnOK;
    }
}
