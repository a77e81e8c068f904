/*
 * Command object implementing ICmdPmsi that carries four settable strings, FinessEpmsi,
 * UidTraitement, FileToProcess and IdPeriode, with no validation.
 */
using SharedCommon;
namespace SharedSejLamdaDispatch.Domaine
{
    public class SejLamdaInfoCmd : ICmdPmsi
    {
        public string FinessEpmsi { get; set;  }
        public string UidTraitement { get;set;  }
        public string FileToProcess { get;set;  }
        public string IdPeriode { get;set;  }
    }
}
