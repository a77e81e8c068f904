// Stand-in written from its callers (ApiVisualValoMcoDgf.Services.DruidesEPmsi): one line of the
// valorisation files, under the names its SQL binds.
namespace Quatevia.DataSolution.Mco.Models
{
    public class DataInValo
    {
        public string UfProvenance { get; set; } public string ModeEntreeDestination { get; set; } public string Sex { get; set; }
        public string Year { get; set; } public string TypeHebergement { get; set; } public string DepartementGeo { get; set; }
        public string DepartementRes { get; set; } public string ProcDp { get; set; } public string NbrSeances { get; set; }
        public string NbrRUM { get; set; } public string NbrSejours { get; set; } public string SejourSeances { get; set; }
        public string NbrSeancesType { get; set; } public string NbrSejoursDp { get; set; } public string NbrSejoursEh { get; set; }
        public string nbhnm_ghs { get; set; } public string ghs_codfx_55 { get; set; } public string nbjswe_ghs { get; set; }
        public string ghs_codfx_56 { get; set; } public string Dp { get; set; } public string NumSejour { get; set; }
        public string CodeDiag { get; set; } public string CodeDiagRang1 { get; set; } public string CodeDiagSup { get; set; }
        public string JournUhcd { get; set; } public string cof_cod_38 { get; set; } public string cof_cod_28 { get; set; }
        public string cof_cod_34 { get; set; } public string cof_cod_11 { get; set; } public string cof_cod_33 { get; set; }
        public string Origine_RQDS { get; set; } public string diag_asso_das { get; set; } public string fax_rangdas_num { get; set; }
        public string fax_nas_num { get; set; } public string stas_cfref_sec { get; set; } public string stas_cfref_tam { get; set; }
        public string stas_num_nas { get; set; } public string nas { get; set; } public string ipp { get; set; }
        public string eht { get; set; } public string ebmt { get; set; } public string status { get; set; }
    }

    public class DataAceCorresp
    {
        public string skf_dateentree { get; set; }
        public string skf_cod_correspondance { get; set; }
    }

    public class DataQualityIn
    {
        public string stas_num_nas { get; set; }
    }
}
