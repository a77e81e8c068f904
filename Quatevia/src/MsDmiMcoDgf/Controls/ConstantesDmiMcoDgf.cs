// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
// NomCacheRefMicAffMcoCodPro is the region DmiMcoCacheLoader fills.
namespace MsDmiMcoDgf.Controls
{
    public static class ConstantesCommon
    {
        public const string ERR_TYPE_FONCTIONNEL_BLOCANT = "FONCTIONNEL_BLOQUANT";
        public const string ERR_MICAFFMCODPRO_PARSING_DATAPOSE = "MICAFFMCODPRO_DATEPOSE";
        public const string ERR_MICAFFMCODPRO_LENGTH_CODE = "MICAFFMCODPRO_CODE";
        public const string ERR_MICAFFMCODPRO_NOT_FOUND_IN_CACHE = "MICAFFMCODPRO_CODE_INCONNU";
        public const string ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEBEGIN_DATEEND_CACHE = "MICAFFMCODPRO_DATEPOSE_REF";
        public const string ERR_MICAFFMCODPRO_PARSING_DATAQUANTITE = "MICAFFMCODPRO_QUANTITE";
        public const string ERR_MICAFFMCODPRO_PARSING_PUA = "MICAFFMCODPRO_PUA";
        public const string ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEENTREE_DATESORTIE = "MICAFFMCODPRO_DATEPOSE_SEJOUR";
    }

    public static class ConstantesDmiMcoDgf
    {
        public const string NomCacheRefMicAffMcoCodPro = "RefDmiMcoDgf";
        public const string ERR_MICAFFMCODPRO_PARSING_DATAPOSE = "La date de pose du DM est au mauvais format";
        public const string ERR_MICAFFMCODPRO_LENGTH_CODE = "Le code du DM n'est pas au format attendu";
        public const string ERR_MICAFFMCODPRO_NOT_FOUND_IN_CACHE = "Le code du DM n'est pas connu";
        public const string ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEBEGIN_DATEEND_CACHE = "La date de pose est hors de la période de validité du DM";
        public const string ERR_MICAFFMCODPRO_PARSING_DATAQUANTITE = "La quantité doit être un entier positif";
        public const string ERR_MICAFFMCODPRO_PARSING_PUA = "Le prix unitaire doit être un entier positif";
        public const string ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEENTREE_DATESORTIE = "La date de pose du DM devrait être comprise dans la période du séjour";
    }
}
