/*
 * Selects one CSV per .prv file or one per job.
 */
namespace SelbeTro
{
    public enum tipoFileCsv
    {
        CsvOgniFilePrv,
        CsvSingolo
    }
}
