// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
namespace MsDipMcoDgf.Controls
{
    public static class ConstantesCommon
    {
        public const string MesureSurActeTypeDispatch = "ControleData";
        public const string ERR_MICAFFIPCODPRO_LODGINGEXPENSES_CODE = "MICAFFIPCODPRO_CODE";
        public const string ERR_MICAFFIPCODPRO_PARSING_QUANTITY = "MICAFFIPCODPRO_QUANTITE";
        public const string ERR_MICAFFIPCODPRO_PARSING_QUANTITY_MORE_THAN_HOSPITALRESIDENCE = "MICAFFIPCODPRO_QUANTITE_SEJOUR";
    }

    public static class ConstantesDipMcoDgf
    {
        public const string ERR_MICAFFIPCODPRO_LODGINGEXPENSES_CODE = "Le code de prestation n'est pas pris en charge";
        public const string ERR_MICAFFIPCODPRO_PARSING_QUANTITY = "La quantité renseignée doit être au format entier positif";
        public const string ERR_MICAFFIPCODPRO_PARSING_QUANTITY_MORE_THAN_HOSPITALRESIDENCE = "La quantité renseignée est supérieure à la durée du séjour";
        public const string ERR_MICAFFIPCODPRO_PARSING_QUANTITY_MORE_THAN_HOSPITALRESIDENCE_DESCRIPTION = "Quantite={0};DureeSejour={1}";
    }
}
