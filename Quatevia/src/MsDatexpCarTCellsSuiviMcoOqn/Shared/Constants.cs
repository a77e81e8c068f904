// Stand-in for SharedDatexpCarTCellsSuiviMcoOqn.Utils (part nowhere in the tree): the OQN file is read with the layout of its DGF twin.
using D = SharedDatexpCarTCellsSuiviMcoDgf.Utils.Constants;

namespace SharedDatexpCarTCellsSuiviMcoOqn.Utils
{
    public static class Constants
    {
        public static class Position
        {
            public static int finess_geo(string anneeperiode) => D.Position.finess_geo(anneeperiode);
            public static int ipp(string anneeperiode) => D.Position.ipp(anneeperiode);
            public static int ins(string anneeperiode) => D.Position.ins(anneeperiode);
            public static int id_exp(string anneeperiode) => D.Position.id_exp(anneeperiode);
            public static int id_ord(string anneeperiode) => D.Position.id_ord(anneeperiode);
            public static int no_trait(string anneeperiode) => D.Position.no_trait(anneeperiode);
            public static int date_suivi(string anneeperiode) => D.Position.date_suivi(anneeperiode);
            public static int dc_date(string anneeperiode) => D.Position.dc_date(anneeperiode);
            public static int remission_compl_date(string anneeperiode) => D.Position.remission_compl_date(anneeperiode);
            public static int remission_partielle_date(string anneeperiode) => D.Position.remission_partielle_date(anneeperiode);
        }
    }
}
