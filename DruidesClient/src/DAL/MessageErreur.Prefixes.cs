// The messages of MessageErreur that its callers (USMPSrv, PCR_TAGSrv, RIHN_DemandSrv) use and
// the generated part lacks, each a prefix for the message of the error it reports.
namespace DruidesClient.DAL
{
    public partial class MessageErreur
    {
        public static string ERR_INSERTION_OBJET => "Erreur lors de l'enregistrement : ";
        public static string ERR_ENREGISTRER => "Erreur lors de l'enregistrement : ";
        public static string ERR_SUPP_OBJET => "Erreur lors de la suppression : ";
        public static string ERR_SUPPRIMER_BD => "Erreur lors de la suppression : ";
        public static string ERR_LECTURE_TABLE => "Erreur lors de la lecture de la table : ";
        public static string ERR_CREATION_NOUVEAU_TABLE => "Erreur lors de la création de la table : ";
        public static string ERR_TRANSACTION => "Erreur lors de la transaction : ";
        public static string ERR_VERIF_TEST => "Erreur lors de la vérification : ";
        public static string ERR_TRANS_OBJET => "Erreur lors de la lecture d'un enregistrement : ";
        public static string ERR_TRANS_LISTE_OBJET => "Erreur lors de la lecture des enregistrements : ";
        public static string ERR_TRANSFORM_OBJET => "Erreur lors de la lecture d'un enregistrement : ";
        public static string ERR_TRANSFORM_LIST_OBJET => "Erreur lors de la lecture des enregistrements : ";
        public static string ERR_EXPORT_FICHIER => "Erreur lors de l'export du fichier : ";
    }
}
