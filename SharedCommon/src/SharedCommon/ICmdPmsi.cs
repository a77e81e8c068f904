/*
 * Requires implementers to expose two readable and writable strings, UidTraitement and IdPeriode.
 */
namespace SharedCommon 
{
    public interface ICmdPmsi
    {
        string UidTraitement { get; set; }
        string IdPeriode { get; set; }


    }
}
