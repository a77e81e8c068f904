using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
  /// <summary>
  /// Contrôle utilisateur du processus "RSFOQN"
  /// </summary>
  public partial class ucMcoRsfOqn : UserControl
  {
    #region PROCESSUS DE TRAITEMENT

    /// <summary>
    /// Pour chaque unité fonctionnelle RSFOQN (hors unité globale), attendre la fin du traitement en cours
    /// puis lancer le traitement de l'unité si l'état du traitement est SUCCESS.
    /// </summary>
    private async System.Threading.Tasks.Task TraiterUnitesFonctionnelles()
    {
      List<TransmissionUrl> tuSelect = new List<TransmissionUrl>();
      var transmissionUrlSrv = new TransmissionUrlSrv();

      // PARAMETRAGE DE L'IHM      
      ucTextProgressBar1.Titre = Cst.mTransmissionDonnees;

      EtatTraitement etatTraitement = EtatTraitement.INDETERMINE;
      bool traitementEnCours = true;

      tuSelect = transmissionUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFOQN.ToString());
      // Units without a sending address are left out of both the count and the loop, so progress
      // is measured over the same set of units.
      int nbUniteFonctionnelles = tuSelect.Where(x => x.Url != string.Empty).ToList().Count;

      // Traitement de chaque Unites fonctionnelles
      int iCle = 1;
      foreach (TransmissionUrl tu in tuSelect.Where(x => x.Url != string.Empty))
      {
        traitementEnCours = true;
        string codetypeProcess = Cst.MCO.CodeTypeProcessRsfOqn;  
        if (cbAssoDialyse.Checked) {
          codetypeProcess = Cst.MCO.CodeTypeProcessRsfOqnDia;
        }

        // Attendre tant que le traitement du FINESS est en cours...
        while (traitementEnCours)
        {
          try
          {
            // A state value that does not map to the enumeration falls back to INDETERMINE, so it
            // is treated like a running process.
            etatTraitement = Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.RsfOqn, codetypeProcess, DruidesInfos.AnneePeriode, tu.FinessData)).Etat, EtatTraitement.INDETERMINE);
          }
          catch
          {
            etatTraitement = EtatTraitement.INDETERMINE;
          }

          // Both an unknown state and a state that failed to be read count as still running, so a
          // server that keeps failing or answering with an unknown state keeps this unit waiting
          // with no upper bound.
          traitementEnCours = etatTraitement == EtatTraitement.INDETERMINE || etatTraitement == EtatTraitement.PROCESSING;
          if (traitementEnCours)
          {
            await System.Threading.Tasks.Task.Delay(5000);
          }
          else if (etatTraitement == EtatTraitement.SUCCESS)
          {
            // Only SUCCESS starts the unit's processing; any other finished state ends the wait
            // and moves on without processing it.
            await Traiter(tu.FinessData, iCle, nbUniteFonctionnelles);
          }
        }

        // iCle counts only the units with an address, starting at 1, including units that were skipped.
        iCle++;
      }
    }

    #endregion
  }
}
