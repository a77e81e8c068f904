/*
 * Requires implementers to expose three readable and writable strings: UidTraitement, UidDossier
 * and UidRecord.
 */
namespace SharedCommon 
{
    public interface IFichPmsi
    {
        string UidTraitement { get; set; }
        string UidDossier { get; set; }
        string UidRecord { get; set; }


    }
}
