// Written for the build from its callers (MCO FICHSUP screen): result codes of the platform and the texts shown for them.
using System.ComponentModel;

namespace DruidesClient.UI
{
    public enum StatutMessage
    {
        [Description("Le traitement s'est terminé correctement.")] CT_TET_OK,
        [Description("L'export a échoué : {0}")] CS_TET_KO_EXP,
        [Description("Aucun compte rendu n'a été retourné.")] DO_CR_TAB_VIDE,
        [Description("Le {0} est impossible : veuillez d'abord effectuer l'étape {1}.")] SP_CTL_ECHEC_PRE,
        [Description("Le fichier {0} {1} a été déposé le {2} pour le processus {3}.")] SP_DEPOT_FICHIER_REP_TRAFIC_OK,
        [Description("Echec de l'opération sur {0} ({1}).")] SP_OPE_ECHEC_FORMAT_PARAM,
    }
}
