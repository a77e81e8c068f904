using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Properties;
using DruidesClient.UI.DruidesColor;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using TraitementStatut = IO.Swagger.Models.TraitementStatut;

namespace DruidesClient.UI.UC
{
    /// <summary>
    /// Affichage résumé transmission PMSI Séjours soins / PMSI Séjours
    /// </summary>
    public partial class ucEtatePMSISimple : UserControl
    {
        /// <summary>
        /// type transmission
        /// </summary>
        public ProcessType processType { get; set; }
        /// <summary>
        /// Type transmission
        /// </summary>
        public string datatypeTrans { get; set; }
        /// <summary>
        /// Type traitement
        /// </summary>
        public string datatypeTrait { get; set; }
        /// <summary>
        /// Date derniere transmission
        /// </summary>
        public string DateDerniereTransmission { get; set; }
        /// <summary>
        /// Date dernier traitement commande
        /// </summary>
        public string DateDernierTraitementCommande { get; set; }
        /// <summary>
        /// Date dernier traitement ok
        /// </summary>
        public string DateDernierTraitementReussi { get; set; }
        /// <summary>
        /// UID dernier traitement ok
        /// </summary>
        public string UIDDernierTraitementReussi { get; set; }

        /// <summary>
        /// Contsructeur
        /// </summary>
        public ucEtatePMSISimple()
        {
            // The value labels are AutoSize with zero width until this method fills them.
            InitializeComponent();
        }

        /// <summary>
        /// Filters both lookups by the current year and establishment from DruidesInfos.
        /// processType, datatypeTrans and datatypeTrait must be set first.
        /// </summary>
        public async Task InitEtatePMSI()
        {
            // The processing status is requested only after the transmission call completes, so
            // the two calls run one after the other rather than in parallel.
            TransmissionStatut transmissionStatut = await DruidesInfos.TransSrv.GetEtatTransmission(processType, datatypeTrans,DruidesInfos.AnneePeriode,DruidesInfos.FinessPmsi);
            TraitementStatut traitementStatut = await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatypeTrait, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
            // A null status leaves the labels as they are, so a failed or empty lookup keeps any
            // previously shown value.
            if (transmissionStatut!=null)
                lblDateDernTransmissionValeur.Text = transmissionStatut.Dernieretrans;
            if (traitementStatut != null)
            {
                // These three labels are set only together, from the same processing status.
                lblDernTraitCommandeValeur.Text = traitementStatut.DerniereCommand;
                lblDernTraitReussiValeur.Text = traitementStatut.DerniereCommandOK;
                lblUIDDernTraitReussiValeur.Text = traitementStatut.TransmissionId;
            }
        }

    }
}
