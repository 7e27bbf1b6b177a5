using System.Net.NetworkInformation;
namespace VelraTia
{
    // Stato di un dispositivo.
    public enum DeviceStatus { OnLine, NotReachable, NotFound, WrongPort, Working, Searching, BackupCompleted };
    // Tipi di dispositivi.
    public enum DeviceType { Unknow, CheckPoint1, CheckPoint4, VisualPoint, CSQVisual, TROAutomation, TRO2, PressRight1, PressRight2 };
    // Stato del salvataggio dei file su disco.
    public enum EsitoOperazione { NessunErrore, FileOccupato, ScritturaFallita }
}
