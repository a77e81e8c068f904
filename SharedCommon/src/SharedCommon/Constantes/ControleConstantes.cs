// Written from its caller in Quatevia (MsDatexpImmunoMcoDgf): message type and error codes of the data checks.
namespace SharedCommon.Constantes
{
    public static class Constantes
    {
        public const string MessageType = "ControleData";
    }

    public static class ControleConstantes
    {
        public const string FormatIncorrect = "FormatIncorrect";
        public const string IncoherenceFinessStructure = "IncoherenceFinessStructure";
        public const string ChampObligatoireVide = "ChampObligatoireVide";
        public const string ChampHorsDomaine = "ChampHorsDomaine";
    }
}
