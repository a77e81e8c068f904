// Stand-in for SharedDatexpCarTCellsPatientMcoOqn.Utils (part nowhere in the tree): the OQN file is read with the layout of its DGF twin.
using D = SharedDatexpCarTCellsPatientMcoDgf.Utils.Constants;

namespace SharedDatexpCarTCellsPatientMcoOqn.Utils
{
    public static class Constants
    {
        public static string REF_ENTETE(string anneeperiode) => D.REF_ENTETE(anneeperiode);
        public static string REF_ENTETE_SORTIE(string anneeperiode) => D.REF_ENTETE_SORTIE(anneeperiode);
        public static int NB_CHAMPS(string anneeperiode) => D.NB_CHAMPS(anneeperiode);

        public static class Position
        {
            public static int finess_geo(string anneeperiode) => D.Position.finess_geo(anneeperiode);
            public static int ipp(string anneeperiode) => D.Position.ipp(anneeperiode);
            public static int ins(string anneeperiode) => D.Position.ins(anneeperiode);
            public static int id_exp(string anneeperiode) => D.Position.id_exp(anneeperiode);
            public static int id_ord(string anneeperiode) => D.Position.id_ord(anneeperiode);
            public static int no_trait(string anneeperiode) => D.Position.no_trait(anneeperiode);
            public static int date_rcp(string anneeperiode) => D.Position.date_rcp(anneeperiode);
            public static int date_comm_cart(string anneeperiode) => D.Position.date_comm_cart(anneeperiode);
            public static int date_admin_cart(string anneeperiode) => D.Position.date_admin_cart(anneeperiode);
            public static int date_apherese(string anneeperiode) => D.Position.date_apherese(anneeperiode);
        }
    }
}
