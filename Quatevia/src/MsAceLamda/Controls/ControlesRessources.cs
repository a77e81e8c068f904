// Written from the calls in Controles.RsfAceH.cs, .RsfAceM.cs and .RsfAceP.cs (nothing in the tree holds them):
// error types, the cache regions of the drug references and the texts and codes of the P record
// checks. The cache regions must be the ones the reference loaders fill.
namespace MsAceLamda.Controls
{
    internal static class ConstantCommon
    {
        public const string ERROR_TYPE_CONTROLE = "Controle";
    }

    internal enum Enumere
    {
        Fatal
    }

    internal static class Invariables
    {
        public const string NomTableMemCacheMedMcoDgf = "RefMedMcoDgf";
        public const string NomTableMemCacheAtuMcoDgf = "RefAtuMcoDgf";
        public const string RefDgfMedecambMcoDgf = "MEDECAMB MCO DGF";
        public const string RefDgfAtuMcoDgf = "ATU MCO DGF";
    }

    /// <summary>Texts and codes of the P record checks (Controles.RsfAceP.cs).</summary>
    internal static class Resources
    {
        public const string ComControllesColErr = "ERR";
        public const string ComPatternDateForGBAM = "yyyyMMdd";
        public const string ComControllesCoherence9 = "Coherence9";
        public const string ComControllesAceLigneControllerISIDmiMcoDgfCache = "RefDmiMcoDgf";

        public const string ComControllesAceLigneControllerISIControleRsfAceFormatFinessPmsi = "ControleRsfAceFormatFinessPmsi";
        public const string ComControllesAceLigneControllerISIControleRsfAceFinessPmsiReferentiel = "ControleRsfAceFinessPmsiReferentiel";
        public const string ComControllesAceLigneControllerISIControleRsfAceFormatFinessGeo = "ControleRsfAceFormatFinessGeo";
        public const string ComControllesAceLigneControllerISIControleRsfAceRattachFinessGeo = "ControleRsfAceRattachFinessGeo";
        public const string ComControllesAceLigneControllerISIControleRsfAceNumImmatAss = "ControleRsfAceNumImmatAss";
        public const string ComControllesAceLigneControllerISIControleRsfAceCleImmatAss = "ControleRsfAceCleImmatAss";
        public const string ComControllesAceLigneControllerISIControleRsfAceRangBenef = "ControleRsfAceRangBenef";
        public const string ComControllesAceLigneControllerISIControleRsfAceNumEntree = "ControleRsfAceNumEntree";
        public const string ComControllesAceLigneControllerISIControleRsfAceNumImmatIndivid = "ControleRsfAceNumImmatIndivid";
        public const string ComControllesAceLigneControllerISIControleRsfAceCleImmatIndivid = "ControleRsfAceCleImmatIndivid";
        public const string ComControllesAceLigneControllerISIControleRsfAceQuantite = "ControleRsfAceQuantite";
        public const string ComControllesAceLigneControllerISICode168 = "168";
        public const string ComControllesAceLigneControllerISICode169 = "169";
        public const string ComControllesAceLigneControllerISICode170 = "170";
        public const string ComControllesAceLigneControllerISICode171 = "171";

        public const string ComControllesAceLigneControllerISITypeEnregistrementColonne = "Type d'enregistrement : ";
        public const string ComControllesAceLigneControllerISIDateDebutSejourColonneEstVideC = " : la date de début de séjour est vide.";
        public const string ComControllesAceLigneControllerISIDateDebutSejoutColonneFormatIncor = " : la date de début de séjour n'est pas au format AAAAMMJJ : ";
        public const string ComControllesAceLigneControllerISIDateDebutSejoutColonneFormatIncor1 = ".";
        public const string ComControllesAceLigneControllerISIDateDebutSejoutColonneVaut = " : la date de début de séjour vaut ";
        public const string ComControllesAceLigneControllerISIDateDebutSejourNestPasComprAOh = " : la date de début de séjour n'est pas comprise dans la période de validité du code LPP.";
        public const string ComControllesAceLigneControllerISICodeLppColonneNestPasDe7C = " : le code LPP n'est pas sur 7 caractères.";
        public const string ComControllesAceLigneControllerISICodeLppColonneAbsentE = " : le code LPP est absent du référentiel.";
        public const string ComControllesAceLigneControllerISICodeLppColonneVaut = " : le code LPP vaut ";
        public const string ComControllesAceLigneControllerISICodeLppColonneVaut1 = ".";
    }
}
