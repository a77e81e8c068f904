/*
 * Lists thirty-seven file types numbered 0 to 36, NONE being the default value.
 */
namespace DruidesClient.Models {
    public enum TypeFichier {
        NONE = 0,
        RSS,
        RPSS,
        RHS,
        RPS,
        RAA,
        UM,
        ANOHOSP,
        HOSPPMSI,
        HOSPFACT,
        MED, 
        MEDAPAC, 
        MCHL,
        DMI,
        PO,
        PIE,
        DIP,
        IVG,
        MAISONNAISS,
        MEDACAN,
        FCTRANSP,
        /// <summary>
        /// RSFACE is 21 here but 2 in Categories, so casting by number between them changes the
        /// name.
        /// </summary>
        RSFACE,
        LACTARIUM,
        PPCO,
        SMUR,
        USMP,
        RIHNPROD,
        RIHNDEMAND,
        PCR_TAG,
        VACCIN,
        MONKEYPOX,
        RSF,
        /// <summary>
        /// These five follow Datexp's member order, but hold 32 to 36 rather than 0 to 4.
        /// </summary>
        DXPCARTCELLSPATIENT,
        DXPCARTCELLSSUIVI,
        DXPMEDCANCER,
        DXPIMMUNO,
        DXPDMINTRAGHS
    }
}
