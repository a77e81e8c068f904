// The rest of McoAgregerJsonSrv, written from the other pieces that use it: the constants and
// message texts of the aggregation (nested so they stay private to it), the hidden-string
// tables it reads under two more names (stand-ins returning the number as text), and
// WriteFichsup. Position lists are "offset;length" (RSF) or "date;offset;length" (FICHCOMP).
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using DruidesClient.Models;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>Writes the kept FICHSUP lines as JSON to fichier and its gzip copy to fichierGZip.</summary>
        private async Task WriteFichsup(McoFichsup data, string fichier, string fichierGZip)
        {
            await EcrireFichierJsonAsync(fichier, data);
            using (FileStream source = File.OpenRead(fichier))
            using (FileStream cible = File.Create(fichierGZip))
            using (GZipStream gzip = new GZipStream(cible, CompressionMode.Compress))
            {
                await source.CopyToAsync(gzip);
            }
        }

        private static string GetFichierDirectoryPath() => DruidesInfos.RepTravailFiness;
        private static string TempErrFileName(string repertoire) => Path.Combine(repertoire, "agreg_err.json");
        private static string TempDataFileName(string repertoireFichier, string repertoire) => Path.Combine(repertoire, Path.GetFileName(repertoireFichier.TrimEnd('\\', '/')) + "_data.json");
        private static string TempFileDataEnTiteteColonneName(string repertoire) => Path.Combine(repertoire, "agreg_entete.json");

        private static class FichiersUtils
        {
            /// <summary>Temporary folder of the application for the given name, created if needed.</summary>
            public static string GetTempApplicationDirectoryWithNameOut(string nom) => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Cst.repDruides.Replace('\\', Path.DirectorySeparatorChar), nom)).FullName;
        }

        private static class VerifStringTable
        {
            public static string Lookup(int id) => id.ToString();
        }

        private static class ProtectedStrings
        {
            public static string Get(int id) => id.ToString();
        }

        private static class BdFix
        {
            public const string sepPosRecord = ";";
        }

        private static class ConstCommon
        {
            public static class TypesRsf
            {
                public const string A = "A";
                public const string B = "B";
                public const string C = "C";
                public const string H = "H";
                public const string I = "I";
                public const string L = "L";
                public const string M = "M";
                public const string P = "P";
            }
        }

        private static class RsfErrors
        {
            public const string Num0MauvFiness = "RSF_0_FINESS";
            public const string Num0MauvLg = "RSF_0_LONGUEUR";
            public const string Num0MauvFormatLg = "RSF_0_FORMAT";
            public const string NumBnoA = "RSF_B_SANS_A";
        }

        private static class RsfDescErrors
        {
            public const string Num0MauvFiness = "Finess PMSI incorrect";
            public const string Num0MauvLg = "Longueur de ligne incorrecte";
            public const string Num0MauvFormatLg = "Format de ligne incorrect";
            public const string NumBnoA = "Enregistrement sans enregistrement de type A";
        }

        private static class Messages
        {
            public const string RsfAceMauvPmsiFineness = "Le Finess PMSI {0} de la ligne est différent du Finess {1}";
            public const string RsfAceBadLength = "La longueur de la ligne est de {0} alors que celle attendue est {1}";
        }

        private static class DruidesBarLib
        {
            public const string AGREG = "Agrégation";
            public const string PO = "8";
            public const string PIE = "9";
            public const string DIP = "10";
            public const string MAIS_NAISS = "12";
            public const string IVG = "13";
            public const string MED_ACAN = "14";
            public const string TRANSP = "18";
        }

        private static class DruidesStrLib
        {
            public const string FILE_TOO_SHORT = "La longueur de la ligne est de {0} alors que celle attendue est {1}";
        }

        private static class Constants
        {
            public const string RSF_TYPE_A = "A";
            public const string FORMAT_DATE_RSF = "ddMMyyyy";
            public const string FORMAT_POSITION_RSF = "{0};{1}";
            public const string SEP_MED_AGREG = BdFix.sepPosRecord;
            public const string SEP_RSF = ", ";
            public const string FORMAT_LONGUEUR_RSF = "{0}{1}";
            public const string SEP_LONGUEUR_RSF = " ou ";
            public const string FICHIERS_RSF = "RSF";
            public const string FICHIERS_MED = "11";
            public const string FICHIERS_MED_OQN = "11";
            public const string FICHIERS_DMI = "7";
            public const string FICHERS_COMP_MEDATU_FILENAME = "19";
            public const string CODE_ANO_DATE_SORTIE = "DATE_SORTIE";
            public const string TYPE_ANO_DATE_SORTIE = "Date de sortie invalide";
            public const string CODE_ANO_FINESS = "FINESS";
            public const string TYPE_ANO_FINESS = "Finess incorrect";
            public const string CODE_ANO_LONGUEUR = "LONGUEUR";
            public const string TYPE_ANO_LONGUEUR = "Longueur incorrecte";
            public const string CODE_ANO_TYPE_A = "TYPE_A";
            public const string TYPE_ANO_TYPE_A = "Enregistrement de type A attendu";
            public const string TYPE_ANO_PRESTA = "Type de prestation inconnu";
            public const string FICHERS_COMP_MED_PRESTA_CODE = "PRESTA";
            public const string RSF_DATE_SORTIE_INVALIDE = "La date de sortie ";
            public const string RSF_DATE_SORTIE_INVALIDE_FIN = " est invalide";
            public const string RSF_FINESS_INCORRECT = "Le Finess ";
            public const string RSF_FINESS_ATTENDU = " est différent du Finess attendu ";
            public const string RSF_WRONG_LENGTH = "La longueur de la ligne est de {0} alors que celle attendue est {1}";
            public const string FICHERS_COMP_MED_WRONG_LENGTH = "La longueur de la ligne est de {0} alors que celle attendue est {1}";
            public const string MED_UNITE_INC = "Le type de prestation ";
            public const string MED_UNITE_INC_IN = " n'est pas parmi ";
            public const string MED_UNITE_INC_FIN = " attendu";
            public const string MEDATU_UNITE_INC_IN = " n'est pas un type de prestation ATU";
            public const string PHRASE_PEROD = ".";
        }
    }
}
