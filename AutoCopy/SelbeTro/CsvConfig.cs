/*
 * Holds the CSV options shared between the settings dialog and CoreCsvFile. They cover whether to
 * create a file per measurement, whether to include curve points, and a TCP target. CoreCsvFile
 * reads only PuntiCurva, and the dialog edits CreaFileCsv and PuntiCurva.
 */
using System.Net;

namespace SelbeTro
{
    /// <summary>
    /// Configuration class for CSV file functionality.
    /// </summary>
    public class CsvConfig
    {
        #region Proprietà

        /// <summary>
        /// Enable/disable automatic CSV file creation for each file
        /// </summary>
        public bool CreaFileCsv { get; set; }

        /// <summary>
        /// Indica se i punti delle curve vanno inseriti nel file
        /// </summary>
        public bool PuntiCurva { get; set; }

        /// <summary>
        /// Indica se il file deve essere inviato con protocollo TCP
        /// </summary>
        public bool InviaConTcp { get; set; }

        /// <summary>
        /// Indirizzo IP per l'invio TCP
        /// </summary>
        public IPAddress IndirizzoIp { get; set; }

        /// <summary>
        /// Porta TCP per l'invio
        /// </summary>
        public int PortaTcp { get; set; }

        #endregion

        #region Metodi

        /// <summary>
        /// Indica se ogni curva deve avere il suo file csv
        /// </summary>
        /// <returns></returns>
        public bool UnFilePerCurva()
        {
            // Returns true in every case.
            bool result = true;

            return result;
        }

        #endregion
    }
}
