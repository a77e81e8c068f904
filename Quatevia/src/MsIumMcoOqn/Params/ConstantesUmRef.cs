// Written for the build: the patterns, cache regions (those IumMcoReferenceService fills), mode
// values, error codes and texts the IUM (OQN) controls read.
namespace MsIumMcoOqn.Params
{
    public static class ConstantesUmRef
    {
        public const string TypeErreur = "ium";
        public const string formatnumum = "^[0-9]{2,4}$";
        public const string FormatDateAnnee = "^[0-9]{4}$";
        public const string FormatDateFichier = "ddMMyyyy";
        public const string CachekeyFiness = "refIdentification";
        public const string CachekeyTypeUMRef = "typeUM";
        public const string ValideMco = "1";
        public const string HOP = "1";
        public const string HOPX = "2";
        public const string AMB = "4";
        public const string virguleSep = ",";
        public const char PointVirgule = ';';
        public const string Guillement = "\"";

        public const string BdfCode618 = "618";
        public const string BdfMessage618 = "NumUM incorrect";
        public const string BdfPlusInfos618 = "NumUM \"";
        public const string BdaCode601 = "601";
        public const string BdaMessage601 = "Année incorrecte";
        public const string BdaPlusInfos601 = "Année attendue sur 4 chiffres : \"";
        public const string BdaCode602 = "602";
        public const string BdaMessage602 = "FinessEpmsi non référencé";
        public const string BdaPlusInfos602 = "FinessEpmsi \"";
        public const string BdaPlusInfos603 = "\" absent du référentiel FINESS";
        public const string BdaCode613 = "613";
        public const string BdaMessage613 = "FinessGéo incorrect";
        public const string BdaPlusInfos611 = "FinessGéo \"";
        public const string BdaPlusInfos612 = "\" non valide pour la FinessEpmsi \"";
        public const string BdaPlusInfos613 = "\" à l'année \"";
        public const string BdaCode605 = "605";
        public const string BdaMessage605 = "TypeAutorisation inconnu";
        public const string BdaPlusInfos614 = "TypeAutorisation \"";
        public const string BdaPlusInfos615 = "\" absent de la liste des types d'UM";
        public const string BdaCode606 = "606";
        public const string BdaMessage616 = "TypeAutorisation à vide";
        public const string BdaCode607 = "607";
        public const string BdaMessage607 = "DateEffet invalide";
        public const string BdaPlusInfos704 = "DateEffet \"";
        public const string BdaPlusInfos617 = "\" n'est pas une date JJMMAAAA";
        public const string BdaCode608 = "608";
        public const string BdaMessage608 = "NbLits doit être un nombre entier (0->999)";
        public const string BdaPlusInfos618 = "NbLits \"";
        public const string BdaPlusInfos619 = "\" hors de l'intervalle 0 -> 999";
        public const string BdaCode610 = "610";
        public const string BdaMessage610 = "ModeHospit invalide";
        public const string BdaPlusInfos620 = "ModeHospit \"";
        public const string BdaPlusInfos621 = "\" absent de la liste : \"";
        public const string BdvCode611 = "611";
        public const string BdvMessage611 = "ModeHospit remplacé par le seul mode du TypeAutorisation";
        public const string BdvPlusInfos612 = "ModeHospit \"";
        public const string BdvPlusInfos613 = "\" remplacé par \"";
        public const string BdvPlusInfos614 = "\" pour le TypeAutorisation \"";
        public const string BdvCode615 = "615";
        public const string BdvMessage615 = "ModeHospit non accepté par le TypeAutorisation";
        public const string BdvPlusInfos623 = "\" non accepté pour le TypeAutorisation \"";
    }
}
