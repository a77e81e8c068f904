// Written for the build from its callers in the ucMcoRsfOqn pieces: the actions' dispatcher (each action rebuilds
// the original archive, then runs the screen's own step: control, export, in/out, transmission, processing),
// the checks the buttons make first, the previous results' clean-up, and the texts the pieces show.
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using JR.Utils.GUI.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn
    {
        private ProgressBar pBarEtape;
        private Label lblFinessEnCoursTraitement;

        private enum TypeAction { Controler, Exporter, ExporterFichierInOut, Transmettre, Traiter }

        private static class FrmArchiveOrigine
        {
            /// <summary>Rebuilds the zip of the original files before the action.</summary>
            public static Task<bool> CreerArchive(ActionsRsfOqn owner, ucMcoRsfOqn uc, TypeAction action, string finessData = null, int numEtape = 0, int nbEtapes = 0)
                => Task.FromResult(uc.CreerArchiveOrigine());
        }

        private ActionsRsfOqn GetParentForm() => new ActionsRsfOqn();

        private sealed class ActionsRsfOqn
        {
            public Task<bool> Controler(ucMcoRsfOqn uc) => uc.CreeFluxRsfOqnDialysesAsync();
            public Task<bool> Exporter(ucMcoRsfOqn uc, string repTelecharge) => uc.DemanderRapport(repTelecharge);
            public Task<bool> GenererInOut(ucMcoRsfOqn uc, string repTelecharge) => uc.TelechargerAll(repTelecharge);
            public Task<bool> Transmettre(ucMcoRsfOqn uc) => uc.FluxDonnees(EtatTraitement.INDETERMINE);

            /// <summary>Starts the processing of finessData on the platform; it goes on on its own.</summary>
            public bool Traiter(ucMcoRsfOqn uc, string finessData, int numEtape, int nbEtapes)
            {
                _ = uc.Process(numEtape, nbEtapes, finessData);
                return true;
            }
        }

        /// <summary>True when a control left its grouped file (dialysis or not) to send; else the user is told.</summary>
        private bool ValiderLesControles()
        {
            if (File.Exists(cbAssoDialyse.Checked ? McoInfos.RsfOqn.FichierRegroupRsfDialysesGZip : McoInfos.RsfOqn.FichierRegroupRsfGZip))
                return true;
            FlexibleMessageBox.Show("Le contrôle RSF-OQN n'a pas été effectué, vous ne pouvez pas effectuer la transmission. \nVeuillez lancer le contrôle au préalable.",
                "Transmission RSF-OQN", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>False offline, or (when asked) while a control is running; the user is told why.</summary>
        private static bool ValiderAuthentification(bool bCheckStatutTokenControle)
        {
            string motif = DruidesInfos.ModeHorsLigne ? "Cette action n'est pas disponible en mode hors ligne."
                : bCheckStatutTokenControle && DruidesInfos.TokenControleEnCours ? "Un contrôle est en cours, veuillez attendre sa fin." : null;
            if (motif != null)
                FlexibleMessageBox.Show(motif, "RSF-OQN", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return motif == null;
        }

        /// <summary>Removes the DATEXP grouped files of the previous run.</summary>
        private static void DelDatexpFile()
        {
            foreach (var f in new[] { McoInfos.RsfOqn.FichierRegroupRsfDatexp, McoInfos.RsfOqn.FichierRegroupRsfDatexpGZip })
                if (File.Exists(f)) File.Delete(f);
        }

        /// <summary>Removes the result logs and counters of the previous transmission.</summary>
        private static void DelFileResultLog()
        {
            foreach (var f in new[] { McoInfos.RsfOqn.FichierResultLogRsfGZip, McoInfos.RsfOqn.FichierResultLogRsfDialysesGZip,
                McoInfos.RsfOqn.FichierResultCounterRsf, McoInfos.RsfOqn.FichierResultCounterRsfDialyses })
                if (File.Exists(f)) File.Delete(f);
            foreach (var d in new[] { McoInfos.RsfOqn.RepResultLogRsfCrGlobaux, McoInfos.RsfOqn.RepResultLogRsfCrDetail,
                McoInfos.RsfOqn.RepResultLogRsfDialysesCrGlobaux, McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail })
                if (Directory.Exists(d))
                    foreach (var f in Directory.GetFiles(d)) File.Delete(f);
        }

        private static class UcMcoRsfOqn
        {
            public const string Err008 = "Erreur lors du contrôle RSF-OQN";
            public const string Err040 = "Le FINESS {0} a atteint le nombre maximal d'erreurs d'agrégation ({1}) : le contrôle est arrêté.";
        }

        private static class Resources
        {
            public static class SrceQuatevia
            {
                public const string strDruidesClientAucunFichierTransmiseRsfOqn = "Aucune URL valide d'envoi ";
                public const string strDruidesClientAucunFichierTransmiseRsTer = " n'est présente dans le paramétrage !";
                public const string strDruidesClientFluxDonnees = "Transmission des données (en date du {0})";
                public const string strDruidesClientEnCoursDeTraitement = "en cours de transmission...";
                public const string strRapportRsfOqn = "{0}_{1}_{2}_{3}";
                public const string strExtenssionWorkParam = "_Inv.zip";
                public const string strExtenssionZip = "_Orig.zip";
                public const string strTransmissionFichierOk = "Transmission effectuée pour le finess ";
                public const string strTransmissionFichiersSuccess = "La transmission des fichiers s'est terminée correctement.";
                public const string strTransmissionFichiersSuccess2 = "Transmission des fichiers - finess ";
                public const string strTransmissionFichiers = "Transmission des fichiers";
                public const string strTransmissionFichiersEchec = "La transmission des fichiers du finess ";
                public const string strTransmissionFichiersEchec2 = "Echec de la transmission pour le finess ";
                public const string strTransmissionFichiersEchec3 = " a échoué pour la catégorie ";
                public const string strTransmissionFichiersEchec4 = " / ";
                public const string strTransmissionFichiersEchec5 = ". Veuillez renouveler la transmission.";
                public const string strTraitEnCoursAuthorisation = "Le traitement est en cours ou déjà validé : la transmission n'est pas autorisée.";
                public const string strTraitEnCoursAuthorisation2 = "Transmission non autorisée - finess ";
            }
        }
    }
}
