using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalvoTia;
using PressClass;
using RenveZo;
using SelbeTro;
using Xunit;

namespace AutoCopy.Tests
{
    public class FileTests
    {
        public FileTests()
        {
            CoreCsvFile.SetConfig("");
        }

        [Fact]
        public void LanvotroFile_reads_header_jobs_phases_and_curves()
        {
            var file = new LanvotroFile(Dati.File("piece.prv"));

            Assert.True(file.DataValid);
            Assert.Equal("Press 4", file.InstrumentName);
            Assert.Equal(new DateTime(2026, 3, 4, 10, 20, 30), file.Data);
            // The serial number keeps its embedded double quote, which the CSV tests below depend
            // on.
            Assert.Equal("A\"12", file.SerialNumber);
            Assert.Equal("ORD7", file.OrderCode);
            Assert.Equal("op1", file.UserCode);

            var job = Assert.Single(file.Jobs);
            Assert.Equal(1, job.Id);
            Assert.Equal("Job/A", job.Name);
            Assert.Equal("Press 4", job.InstrumentName);
            Assert.Equal(new[] { "Insert", "Press" }, file.PhaseNames);
            Assert.True(file.JobWithRepetitions);

            var fase = job.Phase(1);
            // Phase parameters are an array indexed by the IDparameter value cast to int.
            Assert.Equal(1.5f, fase.Parameter[(int)Phase.IDparameter.paramForceMin]);
            Assert.Equal(42f, fase.Parameter[(int)Phase.IDparameter.paramPositionStop]);
            Assert.Equal(Unit.un_mm, fase.UnitPosition);
            Assert.Equal(Unit.un_kN, fase.UnitForce);
            // The unused slot is skipped, so two checkpoints remain.
            Assert.Equal(new[] { CheckPoint.EnumType.Vertical, CheckPoint.EnumType.Horizzontal }, fase.CheckPointList.Select(c => c.Type).ToArray());
            Assert.Equal(4.5f, fase.CheckPointList[0].Parameters[3]);
            // Band points are divided by the scale factors 100 and 10.
            Assert.Equal(new[] { 12.5f, 25f }, fase.Band.Lower.Select(p => p.X));
            Assert.Equal(new[] { 3f, 6f }, fase.Band.Lower.Select(p => p.Y));
            Assert.Equal(15f, Assert.Single(fase.Band.Upper).X);

            Assert.Equal(2, file.Curves.Count);
            var curva = file.Curves[0];
            // 500 microseconds per sample is the period of a 2000 Hz sampling rate (1,000,000 /
            // 2000).
            Assert.Equal(500f, curva.Microseconds);
            Assert.Equal(Unit.un_kN, curva.UnitY);
            Assert.Equal(8.5f, curva.PeakValueY);
            Assert.Equal(12.5f, curva.PeakValueX);
            // Each measure comes from its checkpoint's own slot (0 and 2), past the unused slot 1.
            Assert.Equal(new[] { 4.5f, 6.5f }, curva.CheckPointValue.Select(v => v.Valore1));
            Assert.Equal(new[] { 0f, 1.5f, 3f }, curva.Points.Select(p => p.X));
            Assert.Equal(7f, file.Curves[1].PeakValueY);

            // 5 | 1 << 8 from the first curve, 2 << 16 from the second.
            Assert.Equal(0x20105, file.ResultCode);
            // With a non-zero result code, the file is not OK.
            Assert.False(file.ResultOK);
        }

        [Fact]
        public void FileDataBasic_reads_the_summary_and_refuses_unreadable_files()
        {
            var dati = new FileDataBasic(Dati.File("piece.prv"));
            Assert.True(dati.DataValid);
            // PieceCode reads "A-12", so where SerialNumber has a double quote, this summary has a
            // dash.
            Assert.Equal("A-12", dati.PieceCode);
            Assert.Equal("Job/A", dati.JobName);
            Assert.Equal("ORD7", dati.OrderNumber);
            Assert.False(dati.PieceMultiFile);

            // The text file has a .prv name but is not curve data. Both readers report it, and a
            // missing file, through DataValid = false rather than an exception.
            string rotto = Path.Combine(Dati.NuovaCartella(), "C1.prv");
            File.WriteAllText(rotto, "this is not curve data");
            Assert.False(new FileDataBasic(rotto).DataValid);
            Assert.False(new LanvotroFile(rotto).DataValid);
            Assert.False(new FileDataBasic(rotto + ".missing").DataValid);
        }

        [Fact]
        public void Piece_csv_has_header_lines_and_points_in_seconds()
        {
            string csv = Path.Combine(Dati.NuovaCartella(), "piece.csv");
            Assert.True(CoreCsvFile.CreaFileCsvFromFile(new LanvotroFile(Dati.File("piece.prv")), csv));

            var righe = File.ReadAllLines(csv);
            Assert.Equal("Time;10:20:30", righe[1]);
            Assert.Equal("Order;ORD7", righe[2]);
            Assert.Equal("Part code;A\"12", righe[3]);
            // The result code is written in decimal: 0x20105 = 2 × 65536 + 1 × 256 + 5 = 131333.
            Assert.Equal("Reject Causes;" + 0x20105, righe[5]);
            Assert.Equal("sec;mm;kN", righe[6]);
            // This is the second sample, so its time is 1 × 500 µs = 0.0005 s, with position 1.5
            // mm and force 2.25 kN.
            Assert.Equal("0.0005;1.5;2.25", righe[8]);
            Assert.Equal("sec;mm;kN", righe[10]);
            // The CSV's last write time is set to the piece's date, not to the time the file was
            // written.
            Assert.Equal(new DateTime(2026, 3, 4, 10, 20, 30), File.GetLastWriteTime(csv));
        }

        [Fact]
        public void Job_csv_gets_one_header_and_a_row_per_piece_with_checkpoint_columns()
        {
            string csv = Path.Combine(Dati.NuovaCartella(), "job.csv");
            var file = new LanvotroFile(Dati.File("piece.prv"));
            Assert.True(CoreCsvFile.AddMainDataToCsv(file, 1, csv));
            Assert.True(CoreCsvFile.AddMainDataToCsv(file, 1, csv));

            var righe = File.ReadAllLines(csv);
            // Two calls for the same file give one header and two identical rows. The second call
            // appends and does not write the header again.
            Assert.Equal(3, righe.Length);
            Assert.Equal("PartNumber;Result;Instrument;Phase 1 name;Peak force 1;Peak position 1;Contact position 1;"
                + "CheckPoint 1 setting 1;CheckPoint 1 value 1;CheckPoint 2 setting 1;CheckPoint 2 value 1;"
                + "Phase 2 name;Peak force 2;Peak position 2;Contact position 2;File name", righe[0]);
            // Vertical shows its force setting (parameter 3), Horizzontal its position (parameter 0).
            Assert.Equal("\"A\"12\";KO;\"Press 4\";1;8.5;12.5;3.25;4.5;4.5;7.25;6.5;2;7;0;0;" + file.FileName, righe[1]);

            // The path runs through the CSV file itself, so no such folder can exist. The call
            // returns false, and lastError ends with the path it could not write.
            Assert.False(CoreCsvFile.AddMainDataToCsv(file, 1, Path.Combine(csv, "missing", "job.csv")));
            Assert.EndsWith(Path.Combine(csv, "missing", "job.csv"), CoreCsvFile.lastError);
        }

        [Fact]
        public void The_csv_options_dialog_stores_the_enable_box_as_CreaFileCsv()
        {
            var config = new CsvConfig();
            using (var dialogo = new ConfiguraFileCsv(config))
            {
                // The dialog is shown first, because Button.PerformClick raises Click only when
                // the button can be selected, which needs it to be visible.
                dialogo.Show();
                ((CheckBox)dialogo.Controls["boxFolder"].Controls["checkBox1"]).Checked = true;
                ((Button)dialogo.Controls["btnOK"]).PerformClick();
            }
            Assert.True(config.CreaFileCsv);
            // Only the ticked box changes: the curve-points option keeps its false default.
            Assert.False(config.PuntiCurva);
        }

        [Fact]
        public void Folder_conversion_makes_a_csv_per_file_or_per_job()
        {
            string cartella = Dati.NuovaCartella();
            Directory.CreateDirectory(Path.Combine(cartella, "sub"));
            File.Copy(Dati.File("piece.prv"), Path.Combine(cartella, "C1.prv"));
            File.Copy(Dati.File("good.prv"), Path.Combine(cartella, "sub", "C2.prv"));
            int avvisi = 0;
            Action<int, string> conta = (n, f) => avvisi++;
            // Progress is a static event. It is counted here and removed in the finally block so
            // the handler does not outlive the test.
            CoreCsvFile.Progress += conta;
            try
            {
                CoreCsvFile.CreaFileCsvFromFolder(cartella, tipoFileCsv.CsvOgniFilePrv, true, null);
                Assert.True(File.Exists(Path.Combine(cartella, "C1.csv")));
                Assert.True(File.Exists(Path.Combine(cartella, "sub", "C2.csv")));
                // One notice per converted file, including the one in the subfolder reached by the
                // recursive scan.
                Assert.Equal(2, avvisi);

                // With one CSV per job and no recursion, only C1.prv in the top folder is read.
                // Its job "Job/A" is written as Job_A.csv, holding a header and one row.
                CoreCsvFile.CreaFileCsvFromFolder(cartella, tipoFileCsv.CsvSingolo, false, null);
                // The job name is made a valid file name, in the scanned folder.
                Assert.Equal(2, File.ReadAllLines(Path.Combine(cartella, "Job_A.csv")).Length);
                Assert.False(File.Exists(Path.Combine(cartella, "Job B.csv")));
                // The recursive scan also reaches sub/C2.prv, whose job gives "Job B.csv" in the
                // scanned folder, not in the subfolder.
                CoreCsvFile.CreaFileCsvFromFolder(cartella, tipoFileCsv.CsvSingolo, true, null);
                Assert.Equal(2, File.ReadAllLines(Path.Combine(cartella, "Job B.csv")).Length);
            }
            finally
            {
                CoreCsvFile.Progress -= conta;
            }
        }
    }
}
