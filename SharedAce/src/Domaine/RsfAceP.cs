using SharedAce.Models;

namespace SharedAce.Domaine
{
    /// <summary>
    /// Record type P of the outpatient billing file: every field is kept as the raw fixed-width
    /// text, so no numeric or date parsing happens here. The attached converter is what builds it
    /// from a line, and it is shared through the IRsfAce list of the typed message.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(RsfAcePTypeConverter))]
    public class RsfAceP : IRsfAce
    {
        /// <summary>
        /// TypeEnrgt
        /// </summary>
        public string TypeEnrgt { get; set; }

        /// <summary>
        /// FinessPmsi
        /// </summary>
        public string FinessPmsi { get; set; }

        /// <summary>
        /// FinessGeo
        /// </summary>
        public string FinessGeo { get; set; }

        /// <summary>
        /// NumImmatAss
        /// </summary>
        public string NumImmatAss { get; set; }

        /// <summary>
        /// CleNumImmat
        /// </summary>
        public string CleNumImmat { get; set; }

        /// <summary>
        /// RgBenef
        /// </summary>
        public string RgBenef { get; set; }

        /// <summary>
        /// NumEnt
        /// </summary>
        public string NumEnt { get; set; }

        /// <summary>
        /// NumImmatInd
        /// </summary>
        public string NumImmatInd { get; set; }

        /// <summary>
        /// CleNumImmatInd
        /// </summary>
        public string CleNumImmatInd { get; set; }

        /// <summary>
        /// DateDebSej
        /// </summary>
        public string DateDebSej { get; set; }

        /// <summary>
        /// CodeLPP
        /// </summary>
        public string CodeLPP { get; set; }

        /// <summary>
        /// Quantité
        /// </summary>
        public string Qte { get; set; }

        /// <summary>
        /// TarifLPP
        /// </summary>
        public string TarifLPP { get; set; }

        /// <summary>
        /// MntTotFact
        /// </summary>
        public string MntTotFact { get; set; }

        /// <summary>
        /// PrixAchatUnit
        /// </summary>
        public string PrixAchatUnit { get; set; }

        /// <summary>
        /// MntUnitIndem
        /// </summary>
        public string MntUnitIndem { get; set; }

        /// <summary>
        /// MntTotIndem
        /// </summary>
        public string MntTotIndem { get; set; }

        /// <summary>
        /// NumFacture
        /// </summary>
        public string NumFacture { get; set; }

    }
}
