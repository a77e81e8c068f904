// Written for the build: the settings the reference loaders of ControlProg* read (Properties.Resources, KeyStr/StManager)
// and the caller text of their exceptions (MaguiLog). File names are the data files' DATA/ names RsfOqnCtl uses; the
// region names are those the checks read (MsAce, MsAceLamda, MsRss), so what a loader fills is what its checks find.
using System.IO;
using System.Runtime.CompilerServices;

namespace Quatevia.Druides.MiWig.Services.Properties
{
    internal static class Resources
    {
        public const string REFMEDMCODGF_JSON = "DATA/REF_MED_MCO_2025.json";
        public const string REFATUMCODGF_JSON = "DATA/REF_ATU_MCO_2025.json";
        public const string REFDMIMCODGF_JSON = "DATA/REF_DMI_MCO_2010.json";
        public const string REFFINESS_JSON = "DATA/FINESS_2025.json";
        public const string REFNABM_JSON = "DATA/REF_NABM_2024.json";
        public const string NOM_FICHIER_REFFGMCO = "data/ErrFgMco2023.json";
        public const string FORMAT_2_S_0 = "Ressources{0}";

        // MsAce.Controls reads these regions
        public static string REFMEDMCODGF => StringTable.StringLookup.Lookup(42786);
        public static string REFATUMCODGF => StringTable.StringLookup.Lookup(42826);
        public static string REFFINESS => StringTable.StringLookup.Lookup(42756);
        public const string REFNABM = "nabmCache";
        public const string REFNDMIMCODGF = ".RefDmiMcoDgf";
        // MsRss.Controls reads the grouping error labels from this region
        public const string REFFGMCODEF = "MiWig";

        public const string MSGREFMEDMCODGF_METTRE_LES_FICHIERS_REFERENCES_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE = "REFMEDMCODGF : mettre les fichiers références JSON dans le répertoire du contrôle (" + REFMEDMCODGF_JSON + ")";
        public const string MSGREFMEDMCODGF_METTRE_LES_FICHIERS_REFERENCES_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE2 = "REFATUMCODGF : mettre les fichiers références JSON dans le répertoire du contrôle (" + REFATUMCODGF_JSON + ")";
        public const string MSGREFDMIMCODGFJSON_METTRE_LES_FICHIERS_REFERENCE_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE = "REFDMIMCODGF : mettre les fichiers référence JSON dans le répertoire du contrôle (" + REFDMIMCODGF_JSON + ")";
        public const string MSGREFFINESSJSON_METTRE_LES_FICHIERS_REFERENCE_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE = "REFFINESS : mettre les fichiers référence JSON dans le répertoire du contrôle (" + REFFINESS_JSON + ")";
        public const string MSGREFMEDNABM_METTRE_LES_FICHIERS_REFERENCES_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE = "REFNABM : mettre les fichiers références JSON dans le répertoire du contrôle (" + REFNABM_JSON + ")";
        public const string MSGREFFGMCO_VEUILLEZ_METTRE_LES_FICHIERS_REF_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE = "REFFGMCO : veuillez mettre les fichiers ref JSON dans le répertoire du contrôle (" + NOM_FICHIER_REFFGMCO + ")";
    }
}

namespace SharedCommon
{
    public static partial class KeyStr
    {
        public const string PrmPathLigMedAce = "PrmPathLigMedAce";
        public const string PrmPathLigRsa = "PrmPathLigRsa";
        public const string PrmPathDminBase = "PrmPathDminBase";
        public const string PathRefNabm = "PathRefNabm";
        public const string MessageManquantFichierRefMedicamMco = "MessageManquantFichierRefMedicamMco";
        public const string MessageManquantFichierRefAtuMco = "MessageManquantFichierRefAtuMco";
        public const string MessageManquantFichierDminBase = "MessageManquantFichierDminBase";
        public const string MessageManquantRefNnabm = "MessageManquantRefNnabm";
        public const string StackTraceMessage = "StackTraceMessage";
        /// <summary>Regions the ACE lamda checks (MsAceLamda.Controls) read.</summary>
        public const string RegRefMedicament = MsAceLamda.Controls.Invariables.NomTableMemCacheMedMcoDgf;
        public const string RefAtuRegion = MsAceLamda.Controls.Invariables.NomTableMemCacheAtuMcoDgf;
        public const string RefDmiRegKey = MsAceLamda.Controls.Resources.ComControllesAceLigneControllerISIDmiMcoDgfCache;
        public static string RefNabmRegKey => StringTable.StringLookup.Lookup(28720);
        public const string RsfAceTypeEnregA = "A";
        public const string RsfAceTypeEnregB = "B";
        public const string RsfAceTypeEnregC = "C";
        public const string RsfAceTypeEnregH = "H";
        public const string RsfAceTypeEnregL = "L";
        public const string RsfAceTypeEnregM = "M";
        public const string RsfAceTypeEnregP = "P";
    }

    public sealed partial class StManager
    {
        partial void AjouterAutresValeurs()
        {
            Ajouter(KeyStr.PrmPathLigMedAce, Quatevia.Druides.MiWig.Services.Properties.Resources.REFMEDMCODGF_JSON);
            Ajouter(KeyStr.PrmPathLigRsa, Quatevia.Druides.MiWig.Services.Properties.Resources.REFATUMCODGF_JSON);
            Ajouter(KeyStr.PrmPathDminBase, Quatevia.Druides.MiWig.Services.Properties.Resources.REFDMIMCODGF_JSON);
            Ajouter(KeyStr.PathRefNabm, Quatevia.Druides.MiWig.Services.Properties.Resources.REFNABM_JSON);
            Ajouter(KeyStr.MessageManquantFichierRefMedicamMco, "Le fichier des médicaments MCO est absent");
            Ajouter(KeyStr.MessageManquantFichierRefAtuMco, "Le fichier des ATU MCO est absent");
            Ajouter(KeyStr.MessageManquantFichierDminBase, "Le fichier des DMI est absent");
            Ajouter(KeyStr.MessageManquantRefNnabm, "Le fichier NABM est absent");
            Ajouter(KeyStr.StackTraceMessage, " - StackTrace : ");
        }
    }
}

namespace Quatevia.Magiclib.strLog
{
    public static class MaguiLog
    {
        /// <summary>Where the exception was caught: " [member file:line] ".</summary>
        public static string FctInfo([CallerMemberName] string member = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
            => " [" + member + " " + Path.GetFileName(file) + ":" + line + "] ";
    }
}
