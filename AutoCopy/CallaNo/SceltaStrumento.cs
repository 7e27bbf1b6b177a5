/*
 * Dialog that lists instruments in a grid and returns the chosen one through Porta and MacAddress.
 * On load it reads the saved descriptions and adds a row for manual IP entry. When PortaEthernet
 * is set it also starts LanScanner, and a 400 ms timer restarts the scan every 8 s. Scanner events
 * arrive on the scan thread and are marshalled with BeginInvoke: a new device adds a row unless
 * its MAC already has one, and each finished scan removes the rows whose MAC did not answer. Each
 * row's Tag carries its identity, which btnOK_Click turns into the result, and closing unsubscribes
 * and waits for a running scan.
 */
using BeldeBex;
using Microsoft.VisualBasic;
using System;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Forms;

namespace CallaNo
{
    public partial class SceltaStrumento : Form
    {
        /// <summary>
        /// Result on OK. For a scanned device it is "IP:..." or, with ReturnMacAddress, "MAC:...".
        /// For manual entry it is "IP:" plus the typed text, and for a row whose Tag has no ';' it
        /// is the whole Tag.
        /// </summary>
        public string Porta { get; set; }
        /// <summary>
        /// Result on OK: the "MAC:..." part of a scanned device's Tag, prefix included; empty for
        /// every other row.
        /// </summary>
        public string MacAddress { get; private set; }
        public bool PortaUSB { get; set; }
        public bool PortaEthernet { get; set; }
        public bool PortaComm { get; set; }
        /// <summary>
        /// Also swaps the Port and Info columns, so the Port column shows the MAC when the MAC is
        /// returned and the IP address otherwise.
        /// </summary>
        public bool ReturnMacAddress { get; set; }
        public string FiltroUSB { get; set; }
        public string Titolo { get; set; }

        private DeviceInfo KnowsDevices;
        private LanScanner Ethernet = new LanScanner();
        /// <summary>
        /// Timer ticks left until the next scan; its value of 0 makes the first tick start one.
        /// </summary>
        private int AttesaScanETH = 0;

        private bool ChiudiForm = false;
        private bool ChiudiFormOK = false;

        /// <summary>
        /// Used only as column keys by SetupDataGridView, which runs in the constructor, so
        /// changing them afterwards does not affect the grid.
        /// </summary>
        public string ColumnName = "Name";
        public string ColumnPort = "Port";
        public string ColumnInfo = "Info";

        public SceltaStrumento()
        {
            Titolo = "Scelta strumento Lanvotro";
            FiltroUSB = "";
            PortaUSB = false;
            PortaEthernet = false;
            PortaComm = false;

            InitializeComponent();
            SetupDataGridView();
        }

        private void Ethernet_Completed(object sender, EventArgs e)
        {
            // Completed is raised on the scan thread, so the grid is touched only through Invoke;
            // once closing has begun, the result of the pass is ignored.
            if (!ChiudiForm)
            {
                // Usa BeginInvoke per aggiornare la ListView nel thread della UI
                BeginInvoke(new Action(() =>
                {
                    RemoveNonExistingEthernetDevices();
                }));

            }
        }

        private void Ethernet_NewDevice(object sender, LanScanner.LanDeviceInfo e)
        {
            // Usa BeginInvoke per aggiornare la ListView nel thread della UI
            BeginInvoke(new Action(() =>
            {
                // BeginInvoke does not wait for the UI thread, which may be waiting for the scan
                // in StopScan; rows still appear in the order the replies are parsed.
                NewEthernetDevice(e);
            }));
        }

        private void SceltaStrumento_Load(object sender, EventArgs e)
        {
            this.Text = Titolo;
            cmdCancel.Enabled = true;
            base.KeyPreview = true;
            // The timer stays off until CreaListaStrumenti sets its interval.
            timer1.Enabled = false;

            CreaListaStrumenti();
        }

        private void SetupDataGridView()
        {
            dataGridViewInstruments.AllowUserToAddRows = false;
            dataGridViewInstruments.AllowUserToDeleteRows = false;
            dataGridViewInstruments.AllowUserToResizeRows = false;
            dataGridViewInstruments.RowHeadersVisible = false;
            // Full-row, single selection keeps SelectedRows at zero or one row, which btnOK_Click
            // checks.
            dataGridViewInstruments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewInstruments.MultiSelect = false;
            dataGridViewInstruments.ReadOnly = true;

            dataGridViewInstruments.BorderStyle = BorderStyle.None;

            dataGridViewInstruments.EnableHeadersVisualStyles = false;
            dataGridViewInstruments.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 10, FontStyle.Regular);
            dataGridViewInstruments.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewInstruments.DefaultCellStyle.Font = new Font("Segoe UI", 10, FontStyle.Regular);
            dataGridViewInstruments.GridColor = System.Drawing.Color.LightGray;
            dataGridViewInstruments.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;

            dataGridViewInstruments.Columns.Clear();
            dataGridViewInstruments.Columns.Add(ColumnName, "Name");
            dataGridViewInstruments.Columns.Add(ColumnPort, "Port");
            dataGridViewInstruments.Columns.Add(ColumnInfo, "Info");
            dataGridViewInstruments.Columns[ColumnName].Width = 130;
            dataGridViewInstruments.Columns[ColumnPort].Width = 140;
            dataGridViewInstruments.Columns[ColumnInfo].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void CreaListaStrumenti()
        {
            // Descriptions are reloaded from disk each time the list is built.
            KnowsDevices = new DeviceInfo();
            dataGridViewInstruments.Rows.Clear();
            if (PortaEthernet) {
                AggiungiRigaAddIP();
                // Handlers are attached before the first scan starts, so no reply is missed.
                Ethernet.NewDevice += Ethernet_NewDevice;
                Ethernet.Completed += Ethernet_Completed;
                Ethernet.StartScan();
            }
            AttesaScanETH = 0;
            timer1.Interval = 400;  // every 400 ms
            timer1.Enabled = true;
        }

        private void AggiungiRigaAddIP()
        {
            var row = new DataGridViewRow();
            // Only the name cell is filled. The Tag "ADD" marks the manual-entry row, and since
            // that Tag has no MAC part, RemoveNonExistingEthernetDevices keeps the row.
            row.CreateCells(dataGridViewInstruments, "➕ IP address...");
            row.Tag = "ADD";
            dataGridViewInstruments.Rows.Add(row);
        }


        private bool EsisteDispositivoConMAC(LanScanner.LanDeviceInfo dato)
        {
            // Matches tags built by NewEthernetDevice; the ';' ends the MAC, so only the full
            // address matches.
            foreach (DataGridViewRow row in dataGridViewInstruments.Rows)
            {
                // Verifica che il Tag sia una stringa e contenga il MAC
                if (row.Tag is not null && row.Tag.ToString().StartsWith("MAC:" + dato.MACstring + ";"))
                {
                    return true; // Il dispositivo esiste già
                }
            }
            return false; // Nessun dispositivo con lo stesso MAC
        }

        private void NewEthernetDevice(LanScanner.LanDeviceInfo dato)
        {
            if (!EsisteDispositivoConMAC(dato))
            {
                string device = dato.Device;
                // Known device codes get display names; any other code is shown as received.
                if (dato.Device == "VP2") { device = "Visual Point"; }
                if (dato.Device == "TROA") { device = "TRO AUTOMATION"; }
                if (dato.Device == "TRO2") { device = "TRO 2"; }
                if (dato.Device == "CSQV") { device = "CSQ-Visual"; }
                if (dato.Device == "PR") { device = "Press-Right"; }
                if (dato.Device == "PR2") { device = "Press-Right"; }

                var row = new DataGridViewRow();
                row.CreateCells(dataGridViewInstruments);
                // btnOK_Click and RemoveNonExistingEthernetDevices both split this tag at ';'.
                row.Tag = "MAC:" + dato.MACstring + ";IP:" + dato.IpAddress;
                // A saved description, looked up with the same "MAC:" key form that DeviceInfo
                // stores, replaces the device name in the Name column.
                string info = KnowsDevices.InfoDevice("MAC:" + dato.MACstring);
                row.Cells[0].Value = string.IsNullOrEmpty(info) ? device : info;
                if (ReturnMacAddress)
                {
                    row.Cells[1].Value = "MAC:" + dato.MACstring;
                    row.Cells[2].Value = dato.IpAddress;
                }
                else
                {
                    row.Cells[1].Value = dato.IpAddress;
                    row.Cells[2].Value = "MAC:" + dato.MACstring;
                }
                dataGridViewInstruments.Rows.Add(row);
            }
        }


        private void RemoveNonExistingEthernetDevices()
        {
            // Walking backwards lets RemoveAt delete a row without shifting rows not yet visited.
            for (int i = dataGridViewInstruments.Rows.Count - 1; i >= 0; i--)
            {
                var row = dataGridViewInstruments.Rows[i];

                // Verifica che il Tag sia una stringa e contenga il MAC
                if (row.Tag is string tag)
                {
                    // Estrai il MAC dal Tag (formato "MAC:xxxxxx;IP:xx.xx.xx.xx")
                    var parts = tag.Split(';');
                    string macString = null;

                    foreach (var part in parts)
                    {
                        // Only rows whose tag has a "MAC:" part are checked; the manual-entry row
                        // and other tags stay.
                        if (part.StartsWith("MAC:", StringComparison.CurrentCultureIgnoreCase))
                        {
                            macString = part.Substring(4); // Rimuove "MAC:"
                            break;
                        }
                    }

                    // Controlla se il dispositivo esiste ancora
                    if (!string.IsNullOrEmpty(macString) &&
                        !Ethernet.GetDeviceInfo(PhysicalAddress.Parse(macString), out _))
                    {
                        // Reached when the MAC, parsed back from its dash-separated form, is
                        // absent from the list of the scan just completed.
                        dataGridViewInstruments.Rows.RemoveAt(i); // Rimuove la riga se non trovata
                    }
                }
            }
        }



        private void Completedxx()
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (ChiudiForm)
            {
                // During closing, the dialog closes only once no scan is running.
                if (Ethernet.IsScanning)
                {
                    return;
                }
                timer1.Enabled = false;
                if (ChiudiFormOK)
                {
                    DialogResult = DialogResult.OK;
                }
                Close();
                return;
            }
            // With the 400 ms interval, 10 * (1000 / 400) = 10 * 2 = 20 ticks. The count runs from
            // 20 down to 1 over 19 ticks and the next tick rescans, so scans start every 8 s.
            // StartScan does nothing while a scan is still running, yet the countdown restarts.
            if (PortaEthernet)
            {
                // waiting for Ethernet pause
                if (AttesaScanETH > 1)
                {
                    AttesaScanETH -= 1;
                }
                else                 // start a new scan when the wait has elapsed
                {
                    Ethernet.StartScan();
                    AttesaScanETH = 10 * (1000 / timer1.Interval);
                }
            }
        }

        private void AddUSBdevice(string SerialNumber)
        {
            string TipoDevice = "<Unknow>";

            if (SerialNumber.Length > 3)
            {
                string Prefisso = SerialNumber.Substring(0, 3);
                if (Prefisso == "MR3") { TipoDevice = "CSQ-Visual"; };
                if (Prefisso == "MR4") { TipoDevice = "TRO AUTOMATION"; };
                if (Prefisso == "MR5") { TipoDevice = "Visual Point"; };
                if (Prefisso == "MR6") { TipoDevice = "Press-Right"; };
            }

            var row = new DataGridViewRow();
            row.CreateCells(dataGridViewInstruments);
            row.Tag = "USB:" + SerialNumber;

            string info = KnowsDevices.InfoDevice("USB:" + SerialNumber);
            row.Cells[0].Value = string.IsNullOrEmpty(info) ? TipoDevice : info;
            row.Cells[1].Value = "USB";
            row.Cells[2].Value = SerialNumber;
            dataGridViewInstruments.Rows.Add(row);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Cleared first so that an earlier result does not carry into this one.
            Porta = "";
            MacAddress = "";

            // Legge la riga selezionata.
            if (dataGridViewInstruments.SelectedRows.Count == 1)
            {
                if (dataGridViewInstruments.SelectedRows[0].Tag is string tag)
                {
                    if (tag == "ADD")
                    {
                        // InputBox returns an empty string on Cancel. Empty or blank text leaves
                        // Porta empty, so the dialog stays open; any other text is used as typed.
                        string ipAddr = Interaction.InputBox("Enter the IP address manually:", "Manual IP Entry", "192.168.1.100");
                        if (!string.IsNullOrWhiteSpace(ipAddr))
                        {
                            Porta = "IP:" + ipAddr;
                        }
                    }
                    else
                    {
                        var parts = tag.Split(';');

                        // Always take PORT (USB:<SNnumber>)
                        Porta = parts[0];

                        // Check if MAC exists
                        if (parts.Length > 1)
                        {
                            MacAddress = parts[0];

                            // Override Porta with IP if needed
                            if (!ReturnMacAddress)
                            {
                                Porta = parts[1];
                            }
                        }
                    }

                    // common exit if Port interface is correctely defined
                    if (!string.IsNullOrEmpty(Porta))
                    {
                        // The dialog closes only when a port was determined; otherwise it stays
                        // open for another choice.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }


        private void SceltaStrumento_Shown(object sender, EventArgs e)
        {
            cmdOK.Enabled = true;
        }

        private void SceltaStrumento_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ChiudiForm makes a Completed callback that arrives later skip its grid update.
            ChiudiForm = true;
            timer1.Enabled = false;
            if (PortaEthernet)
            {
                // Handlers are removed before StopScan, so events raised after this point post
                // nothing to the UI thread while it waits in Join.
                Ethernet.NewDevice -= Ethernet_NewDevice;
                Ethernet.Completed -= Ethernet_Completed;
            }
            if (Ethernet.IsScanning)
            {
                // StopScan blocks the UI thread until the scan thread ends, and the buttons stay
                // disabled meanwhile.
                cmdCancel.Enabled = false;
                cmdOK.Enabled = false;
                Ethernet.StopScan();
            }
        }

        private void dataGridViewInstruments_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click acts like OK on the selected row.
            btnOK_Click(sender, e);
        }

        private void dataGridViewInstruments_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // OK stays usable only while exactly one row is selected.
            cmdOK.Enabled = (dataGridViewInstruments.SelectedRows.Count == 1);
        }
    }
}
