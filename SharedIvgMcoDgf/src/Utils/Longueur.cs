namespace SharedIvgMcoDgf.Utils
{
    /// <summary>
    /// Classe permettant de définir les longeurs des attributs dans un enregitrement IVG, on utilise donc les constantes suivants:
    /// RECORD_LENGTH= longeur totale de l’enregistremement IVG
    /// LG_FINESS_PMSI = longeur de l’attribut FinessPmsi
    /// LG_TYP_PRESTA = longeur de l’attribut TypPresta
    /// LG_NUM_ADMIN = longueur de l’attribut NumAdmin
    /// LG_DATE_DEBSEJ= longeur de l’attribut DateDebSej
    /// LG_DATE_FINSEJ= longeur de l’attribut DateFinSej
    /// LG_NB_IVG_ANT= longeur de l’attribut NbIvgAnt
    /// LG_ANNEE_DER_IVG= longeur de l’attribut AnneeDerIvg
    /// LG_NB_NAISS_VIV_ANT= longeur de l’attribut NbNaissVivAnt
    /// </summary>
    public static class Longueur
    {
        /// <summary>
        /// Longueur de l'enregistrement
        /// </summary>
        public const int RECORD_LENGTH = 85; //total size

        /// <summary>
        /// Longueur de la finess
        /// </summary>
        public const int LG_FINESS_PMSI = 9; 

        /// <summary>
        /// Longueur du type de prestation
        /// </summary>
        public const int LG_TYP_PRESTA = 2;

        /// <summary>
        /// Longueur du numéro de l'admission
        /// </summary>
        public const int LG_NUM_ADMIN = 20;

        /// <summary>
        /// Longueur de la date de début de séjour
        /// </summary>
        public const int LG_DATE_DEBSEJ = 8; 
        
        /// <summary>
        /// Longueur de la date de fin de séjour
        /// </summary>
        public const int LG_DATE_FINSEJ = 8; 

        /// <summary>
        /// Longueur du nombre d'IVG anterieurs
        /// </summary>
        public const int LG_NB_IVG_ANT = 2; 

        /// <summary>
        /// Longueur de l'année de la derniere IVG
        /// </summary>
        public const int LG_ANNEE_DER_IVG = 4; 

        /// <summary>
        /// Longueur du nombre d'enfants vivants anterieurs
        /// </summary>
        public const int LG_NB_NAISS_VIV_ANT = 2; 
    }
}
