// Written from its callers (the FICHSUP OQN screen pieces): the state the check (FichSupRihnPpcoPcrVaccinMonkeyPox)
// shares with its continuations (.CallApiTransmit, .RapportsBilan, .DoTransmission), the lot filter of the export, and the texts these pieces show.
using System;
using System.Collections.Generic;
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn
    {
        private ApiTransmissions.Models.TransmitSteps.StepEnum step;
        private string msg;
        private DateTime dateGene;
        private string dateGeneration;
        private RapportMCOFichsupOqnSrv rapportFichsupOqnSrv;
        private List<Record> lstErrAgreg;
        private int CptFichsup;
        private int nbEtapes;

        /// <summary>URL extensions of the lots handled; the lots this client records (TransmissionSrv.ControlePostRequest) are named by a bare id.</summary>
        private static readonly List<string> extLot = new List<string> { string.Empty };

        private static class Libelles
        {
            public const string ErrNoLotForTransmContrFicsup = "Aucun lot transmis à contrôler pour la sous-catégorie {0}.";
            public const string FichsupErrorTitle = "Fichiers supplémentaires {0}";
        }

        private static class LocalizableStrings
        {
            public const string rsfDateGeneration = "{0}_{1}_{2}_{3}_{4}_{5}";
            public const string fichObs_SentSuccess = "La transmission a été effectuée.";
            public const string fichObs_SentSuccessProdMotif2025 = "La transmission a été effectuée (motif 2025).";
            public const string Information = "Information";
            public const string ChoseDestination = "La transmission n'a pas pu aboutir : choisissez une autre destination.";
        }
    }
}

namespace SharedAnoHosp
{
    /// <summary>Period parts as DruidesUI builds them: AnneePeriode = Annee + "-" + Periode, Periode "0" for M0.</summary>
    public static class Constantes
    {
        public const string PREFIXCLASSIQUEPERIODE = "-";
        public const string PERIODE_EGALE_M0 = "0";
    }
}
