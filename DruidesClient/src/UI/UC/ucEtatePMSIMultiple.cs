/*
 * Fills a grid with one row per entry of LstProcess, showing the latest transmission and
 * processing status for the current year/period and PMSI establishment. The caller fills
 * LstProcess and then awaits InitEtatePMSI. For each entry, it queries the transmission service
 * and then the processing service, and builds a DateTransTrait row. The rows are bound to
 * gwEtatePMSI, and French headers and relative widths are set on the generated columns.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using static DruidesClient.Models.Cst.MCO;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TraitementStatut = IO.Swagger.Models.TraitementStatut;

namespace DruidesClient.UI.UC
{
    public partial class ucEtatePMSIMultiple : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Item1 and Item2 are passed to both status services, and Item3 is the label shown in the
        /// first column.
        /// </summary>
        public List<Tuple<ProcessType, string, string>> LstProcess;

        /// <summary>
        /// The grid generates its five columns from these properties, so the header and width
        /// settings by index depend on this property order.
        /// </summary>
        public class DateTransTrait
        {
            public string Datatype { get; set; }
            public string DateDerniereTransmission { get; set; }
            public string DateDernierTraitementCommande { get; set; }
            public string DateDernierTraitementReussi { get; set; }
            public string UIDDernierTraitementReussi { get; set; }

            public DateTransTrait(string datatype, string dateDerniereTransmission, string dateDernierTraitementCommande, string dateDernierTraitementReussi, string uidDernierTraitementReussi)
            {
                Datatype = datatype;
                DateDerniereTransmission = dateDerniereTransmission;
                DateDernierTraitementCommande = dateDernierTraitementCommande;
                DateDernierTraitementReussi = dateDernierTraitementReussi;
                UIDDernierTraitementReussi = uidDernierTraitementReussi;
            }
        }

        private List<DateTransTrait> lstDateTransTrait;

        public ucEtatePMSIMultiple()
        {
            LstProcess = new List<Tuple<ProcessType, string, string>>();
            lstDateTransTrait = new List<DateTransTrait>();
            InitializeComponent();
        }

        public async Task InitEtatePMSI()
        {
            // The same list instance is reused, so it is cleared first to keep repeated calls from
            // stacking rows.
            lstDateTransTrait.Clear();

            TransmissionStatut transStatut = null;
            TraitementStatut traitStatut = null;

            DateTransTrait dateTT = null;

            // Unbinding first makes the later assignment of the same list instance rebind the grid
            // to the refreshed rows.
            gwEtatePMSI.DataSource = null;

            foreach (Tuple<ProcessType, string, string> pt in LstProcess)
            {
                // The two queries run one after the other for each entry, and any exception leaves
                // the method with the grid still unbound.
                transStatut = await DruidesInfos.TransSrv.GetEtatTransmission(pt.Item1, pt.Item2, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                traitStatut = await DruidesInfos.TraitSrv.GetEtatTraitement(pt.Item1, pt.Item2, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                dateTT = new DateTransTrait(pt.Item3, transStatut.Dernieretrans, traitStatut.DerniereCommand,
                                                      traitStatut.DerniereCommandOK, traitStatut.TransmissionId);

                lstDateTransTrait.Add(dateTT);
            }

            gwEtatePMSI.DataSource = lstDateTransTrait;

            gwEtatePMSI.Columns[0].HeaderText = "Type de données";
            gwEtatePMSI.Columns[1].HeaderText = "Dernière transmission";
            gwEtatePMSI.Columns[2].HeaderText = "Dernier traitement";
            gwEtatePMSI.Columns[3].HeaderText = "Dernier traitement OK";
            gwEtatePMSI.Columns[4].HeaderText = "UID dernier traitement OK";

            // With Fill sizing the weights are relative, summing to 410, so the first column gets
            // 50/410, about 12% of the width.
            gwEtatePMSI.Columns[0].FillWeight = 50;
            gwEtatePMSI.Columns[1].FillWeight = 80;
            gwEtatePMSI.Columns[2].FillWeight = 80;
            gwEtatePMSI.Columns[3].FillWeight = 100;
            gwEtatePMSI.Columns[4].FillWeight = 100;
        }
    }
}
