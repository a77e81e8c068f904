// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
// FieldLength holds the two marker values, as in the OQN twin; FINESSREF is the region DatexpDmCacheLoader fills.
namespace MsDatexpDmIntraGhsMcoDgf.Controls
{
    public static class CommonConst { public const string ERROR_TYPE_TECHNIQUE = "TECHNIQUE"; }

    public static class MessagesTracingFolder { public const string FINESSREF = "IndexFinessRef"; }

    public static class FieldLength
    {
        public const string DM_INTRAGHS = "31";
        public const string PMSI = "531";
    }

    public static class MaskDate { public const string DateYMD = "yyyyMMdd"; }

    public static class MessagesError
    {
        public const string DATA_BAD_FORMAT = "DATA_BAD_FORMAT";
        public const string DATA_BAD_FORMAT_M = "Nombre de champs incorrect";
        public const string DATA_BAD_FORMAT_MI = "La ligne contient {0} champs au lieu de {1}.";
        public const string FIELD_PLAUSIBLE_IS_UNEXISTING = "FIELD_PLAUSIBLE_IS_UNEXISTING";
        public const string FIELD_PLAUSIBLE_IS_UNEXISTING_M = "FINESS inconnu du référentiel";
        public const string FIELD_IS_EMPTY = "FIELD_IS_EMPTY";
        public const string FIELD_IS_EMPTY_M = "FINESS manquant";
        public const string OBLIGATOR_FIELD = "OBLIGATOR_FIELD";
        public const string OBLIGATOR_FIELD_M = "Champ obligatoire non conforme";
        public const string FIELD_BAD_FORMAT = "FIELD_BAD_FORMAT";
        public const string FIELD_BAD_FORMAT_M = "Date au mauvais format";
    }
}
