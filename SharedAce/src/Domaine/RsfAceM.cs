using System;
using System.ComponentModel;
using SharedAce.Models;

namespace SharedAce.Domaine
{
    /// <summary>
    /// Record for one line of the outpatient activity report, implementing IRsfAce. Every field is
    /// kept as a string, exactly as read or written, and nothing here parses, trims or validates
    /// it. A date or a code that is not well formed is stored as given. The attribute makes
    /// TypeDescriptor.GetConverter return RsfAceMTypeConverter for this type, so any conversion
    /// routed through TypeDescriptor, such as designers, binding or generic converters, goes
    /// through that class. Renaming or removing properties can therefore affect conversions that
    /// are not visible in this file. The sixteen tooth fields Dent1 to Dent16 are fixed, separate
    /// slots rather than a collection. Code that fills or reads them has to handle each slot by
    /// name, and anything beyond sixteen teeth has nowhere to go. Modif1 to Modif4 are likewise
    /// four fixed slots.
    /// </summary>
    [TypeConverter(typeof(RsfAceMTypeConverter))]
    public class RsfAceM: IRsfAce
    {
        #region Propriétés
        /// <summary>
        /// Type d'enregistrement
        /// </summary>
        public string TypeEnrgt { get; set; }
        /// <summary>
        /// Finess de l'établissement
        /// </summary>
        public string FinessPmsi { get; set; }
        /// <summary>
        /// Finess de l'établissement
        /// </summary>
        public string FinessGeo { get; set; }
        /// <summary>
        /// Numéro d'immatriculation
        /// </summary>
        public string NumImmatAss { get; set; }
        /// <summary>
        /// Clé du numéro d'immatriculation
        /// </summary>
        public string CleNumImmat { get; set; }
        /// <summary>
        /// Rang du bénéficiaire
        /// </summary>
        public string RgBenef { get; set; }
        /// <summary>
        /// Numéro d’Entrant
        /// </summary>
        public string NumEnt { get; set; }
        /// <summary>
        /// Numéro d'immatriculation de l'assuré
        /// </summary>
        public string NumImmatInd { get; set; }
        /// <summary>
        /// Clé Numéro d'immatriculation de l'assuré
        /// </summary>
        public string CleNumImmatInd { get; set; }
        /// <summary>
        /// Mode de traitement
        /// </summary>
        public string ModeTrait { get; set; }
        /// <summary>
        /// Discipline de prestation
        /// </summary>
        public string DisciplPrest { get; set; }
        /// <summary>
        /// Date de l'acte
        /// </summary>
        public string DateActe { get; set; }
        /// <summary>
        /// Code CCAM
        /// </summary>
        public string CodeCCAM { get; set; }
        /// <summary>
        /// Extension documentaire
        /// </summary>
        public string ExtDoc { get; set; }
        /// <summary>
        /// Code activité de l'acte
        /// </summary>
        public string Activite { get; set; }
        /// <summary>
        /// Code Phase de l'acte
        /// </summary>
        public string Phase { get; set; }
        /// <summary>
        /// Code 1 Médicament, 2ème bloc Phase 3ème Modificateur de regroupement
        /// </summary>
        public string Modif1 { get; set; }
        /// <summary>
        /// Code 2 Médicament, 4ème Modificateur de regroupement
        /// </summary>
        public string Modif2 { get; set; }
        /// <summary>
        /// Code 3 Médicament, 5ème Modificateur de regroupement
        /// </summary>
        public string Modif3 { get; set; }
        /// <summary>
        /// Code 4 Médicament, 6ème Modificateur de regroupement
        /// </summary>
        public string Modif4 { get; set; }
        /// <summary>
        /// Code association de l’Acte non prévu
        /// </summary>
        public string CodeAssActeNonPrevu { get; set; }
        /// <summary>
        /// Code sous-condition de remboursement
        /// </summary>
        public string CodeRembSousCond { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent1 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent2 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent3 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent4 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent5 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent6 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent7 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent8 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent9 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent10 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent11 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent12 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent13 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent14 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent15 { get; set; }
        /// <summary>
        /// N° de la dent
        /// </summary>
        public string Dent16 { get; set; }
        /// <summary>
        /// Numéro de facture
        /// </summary>
        public string NumFacture { get; set; }
        #endregion

        #region Constructeurs
        /// <summary>
        /// The public parameterless constructor lets serializers, converters and object
        /// initializers create an empty record and then set fields one by one. It assigns nothing,
        /// so every property starts as null rather than an empty string. Consumers must therefore
        /// treat null as an absent field.
        /// </summary>
        public RsfAceM()
        { 
        }
        #endregion
    }
}
