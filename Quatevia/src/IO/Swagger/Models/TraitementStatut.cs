using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Models
{
    /// <summary>
    /// Statut du traitement associé au \&quot;tracking\&quot;.
    /// </summary>
    [DataContract]
    public class TraitementStatut : IEquatable<TraitementStatut>
    { 
        /// <summary>
        /// FINESS
        /// </summary>
        /// <value>FINESS</value>
        [DataMember(Name="finess")]
        public string Finess { get; set; }

        /// <summary>
        /// Altairis, Margaret, PMSI, ...
        /// </summary>
        /// <value>Altairis, Margaret, PMSI, ...</value>
        [DataMember(Name="champsPmsi")]
        public string ChampsPmsi { get; set; }

        /// <summary>
        /// MCO, SLD, SSR, FIDES, FHS, ATU, OQN, ...
        /// </summary>
        /// <value>MCO, SLD, SSR, FIDES, FHS, ATU, OQN, ...</value>
        [DataMember(Name="secteur")]
        public string Secteur { get; set; }

        /// <summary>
        /// ENVOI, RECETTE, RETOUR
        /// </summary>
        /// <value>ENVOI, RECETTE, RETOUR</value>
        [DataMember(Name="type")]
        public string Type { get; set; }

        /// <summary>
        /// Année de livraison
        /// </summary>
        /// <value>Année de livraison</value>
        [DataMember(Name="annee")]
        public int? Annee { get; set; }

        /// <summary>
        /// Quarter
        /// </summary>
        /// <value>Quarter</value>
        [DataMember(Name="periode")]
        public int? Periode { get; set; }

        /// <summary>
        /// Etat du statut
        /// </summary>
        /// <value>Etat du statut</value>
        [DataMember(Name="etat")]
        public string Etat { get; set; }

        /// <summary>
        /// id Viewest de la dernière annulation
        /// </summary>
        /// <value>id Viewest de la dernière annulation</value>
        [DataMember(Name="derniereCommand")]
        public string DerniereCommand { get; set; }

        /// <summary>
        /// id Viewest de la dernière commande OK
        /// </summary>
        /// <value>id Viewest de la dernière commande OK</value>
        [DataMember(Name="derniereCommandOK")]
        public string DerniereCommandOK { get; set; }

        /// <summary>
        /// Lien entre un trackingurl et une transmission viewest
        /// </summary>
        /// <value>Lien entre un trackingurl et une transmission viewest</value>
        [DataMember(Name="TransmissionId")]
        public string TransmissionId { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Only for display; fields are printed in declaration order and nulls show as an empty
            // value after the label.
            var sb = new StringBuilder();
            sb.Append("class TraitementStatut {\n");
            sb.Append("  Finess: ").Append(Finess).Append("\n");
            sb.Append("  ChampsPmsi: ").Append(ChampsPmsi).Append("\n");
            sb.Append("  Secteur: ").Append(Secteur).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  Annee: ").Append(Annee).Append("\n");
            sb.Append("  Periode: ").Append(Periode).Append("\n");
            sb.Append("  Etat: ").Append(Etat).Append("\n");
            sb.Append("  DerniereCommand: ").Append(DerniereCommand).Append("\n");
            sb.Append("  DerniereCommandOK: ").Append(DerniereCommandOK).Append("\n");
            sb.Append("  TransmissionId: ").Append(TransmissionId).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // The JSON key for TransmissionId is written with a capital T, unlike every other
            // member, because the DataMember name is used as given.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, so comparing against null returns false instead of
            // throwing.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a
            // TraitementStatut even with matching fields.
            return obj.GetType() == GetType() && Equals((TraitementStatut)obj);
        }

        /// <summary>
        /// Returns true if TraitementStatut instances are equal
        /// </summary>
        /// <param name="other">Instance of TraitementStatut to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TraitementStatut other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Every field takes part, including Etat and the command ids, so two statuses for the
            // same FINESS, sector, type and period differ as soon as their state or last command
            // differs.
            return 
                (
                    Finess == other.Finess ||
                    Finess != null &&
                    Finess.Equals(other.Finess)
                ) && 
                (
                    ChampsPmsi == other.ChampsPmsi ||
                    ChampsPmsi != null &&
                    ChampsPmsi.Equals(other.ChampsPmsi)
                ) && 
                (
                    Secteur == other.Secteur ||
                    Secteur != null &&
                    Secteur.Equals(other.Secteur)
                ) && 
                (
                    Type == other.Type ||
                    Type != null &&
                    Type.Equals(other.Type)
                ) && 
                (
                    Annee == other.Annee ||
                    Annee != null &&
                    Annee.Equals(other.Annee)
                ) && 
                (
                    Periode == other.Periode ||
                    Periode != null &&
                    Periode.Equals(other.Periode)
                ) && 
                (
                    Etat == other.Etat ||
                    Etat != null &&
                    Etat.Equals(other.Etat)
                ) && 
                (
                    DerniereCommand == other.DerniereCommand ||
                    DerniereCommand != null &&
                    DerniereCommand.Equals(other.DerniereCommand)
                ) && 
                (
                    DerniereCommandOK == other.DerniereCommandOK ||
                    DerniereCommandOK != null &&
                    DerniereCommandOK.Equals(other.DerniereCommandOK)
                ) && 
                (
                    TransmissionId == other.TransmissionId ||
                    TransmissionId != null &&
                    TransmissionId.Equals(other.TransmissionId)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // credit: http://stackoverflow.com/a/263416/677735
            unchecked // Overflow is fine, just wrap
            {
                // Starts from 41 and mixes each non-null field with a factor of 59; with only
                // Annee = 2023 set the result is 41 * 59 + 2023 = 4442.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (Finess != null)

                    hash = hash * 59 + Finess.GetHashCode();

                    // Since string hash codes in .NET Framework are computed per process, this
                    // value must not be stored or sent to another process for comparison.
                    if (ChampsPmsi != null)

                    hash = hash * 59 + ChampsPmsi.GetHashCode();

                    if (Secteur != null)

                    hash = hash * 59 + Secteur.GetHashCode();

                    if (Type != null)

                    hash = hash * 59 + Type.GetHashCode();

                    // Annee and Periode go through the same null skip as the strings, so a null
                    // Periode and a missing Periode hash alike.
                    if (Annee != null)

                    hash = hash * 59 + Annee.GetHashCode();

                    if (Periode != null)

                    hash = hash * 59 + Periode.GetHashCode();

                    if (Etat != null)

                    hash = hash * 59 + Etat.GetHashCode();

                    if (DerniereCommand != null)

                    hash = hash * 59 + DerniereCommand.GetHashCode();

                    if (DerniereCommandOK != null)

                    hash = hash * 59 + DerniereCommandOK.GetHashCode();

                    // The same fields and order as in Equals; if a field is added to one it must
                    // be added to both, or equal statuses may land in different hash buckets.
                    if (TransmissionId != null)

                    hash = hash * 59 + TransmissionId.GetHashCode();

                // Wraparound from the unchecked block is expected: with several long strings the
                // running product goes past int.MaxValue and silently wraps, which is harmless for
                // hashing.
                return hash;
            }
        }

        #region Operators

        /// <summary>
        /// Returns true if TraitementStatut instances are equal
        /// </summary>
        /// <param name="left">Instance of TraitementStatut to be compared</param>
        /// <param name="right">Instance of TraitementStatut to be compared</param>
        /// <returns>Boolean</returns>
        public static bool operator ==(TraitementStatut left, TraitementStatut right)
        {
            // Going through object.Equals lets either side be null: two nulls are equal, and one
            // null never equals an instance.
            return Equals(left, right);
        }

        /// <summary>
        /// Returns false if TraitementStatut instances are equal
        /// </summary>
        /// <param name="left">Instance of TraitementStatut to be compared</param>
        /// <param name="right">Instance of TraitementStatut to be compared</param>
        /// <returns>Boolean</returns>
        public static bool operator !=(TraitementStatut left, TraitementStatut right)
        {
            // Always the negation of the == result, so the pair stays consistent for null operands
            // as well.
            return !Equals(left, right);
        }

        #endregion Operators

    }
}
