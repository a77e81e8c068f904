using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Models
{
    /// <summary>
    /// Opération de traitement d&#x27;un Batch d&#x27;un volet pour lequel l&#x27;utilisateur à une autorisation. Qu&#x27;il soit emetteur ou recepteur
    /// </summary>
    [DataContract]
    public class Traitement : IEquatable<Traitement>
    { 
        /// <summary>
        /// FINESS
        /// </summary>
        /// <value>FINESS</value>
        [DataMember(Name="finess")]
        public string Finess { get; set; }

        /// <summary>
        /// Code Volet
        /// </summary>
        /// <value>Code Volet</value>
        [DataMember(Name="champsPmsi")]
        public string ChampsPmsi { get; set; }

        /// <summary>
        /// Code du secteur MCO/OQN ou autre ...
        /// </summary>
        /// <value>Code du secteur MCO/OQN ou autre ...</value>
        [DataMember(Name="secteur")]
        public string Secteur { get; set; }

        /// <summary>
        /// Code du type de traitement ENVOI/RECETTE/RETOUR
        /// </summary>
        /// <value>Code du type de traitement ENVOI/RECETTE/RETOUR</value>
        [DataMember(Name="type")]
        public string Type { get; set; }

        /// <summary>
        /// Année du trimestre traité
        /// </summary>
        /// <value>Année du trimestre traité</value>
        [DataMember(Name="annee")]
        public int? Annee { get; set; }

        /// <summary>
        /// numéro de trimestre traité
        /// </summary>
        /// <value>numéro de trimestre traité</value>
        [DataMember(Name="periode")]
        public int? Periode { get; set; }

        /// <summary>
        /// URL associée au traitement
        /// </summary>
        /// <value>URL associée au traitement</value>
        [DataMember(Name="trackingUrl")]
        public string TrackingUrl { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null fields print as an empty value after the label, and nullable ints print their
            // number or nothing.
            var sb = new StringBuilder();
            sb.Append("class Traitement {\n");
            sb.Append("  Finess: ").Append(Finess).Append("\n");
            sb.Append("  ChampsPmsi: ").Append(ChampsPmsi).Append("\n");
            sb.Append("  Secteur: ").Append(Secteur).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  Annee: ").Append(Annee).Append("\n");
            sb.Append("  Periode: ").Append(Periode).Append("\n");
            sb.Append("  TrackingUrl: ").Append(TrackingUrl).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // DataContract names are honoured by Newtonsoft, so keys come out as finess,
            // champsPmsi and so on rather than the property names.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, so x.Equals(null) is false instead of throwing.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a derived instance never equals a base instance
            // even with the same field values.
            return obj.GetType() == GetType() && Equals((Traitement)obj);
        }

        /// <summary>
        /// Returns true if Traitement instances are equal
        /// </summary>
        /// <param name="other">Instance of Traitement to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Traitement other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each field counts as equal when both sides are null or the values match; string
            // comparison is ordinal and case-sensitive, so "mco" and "MCO" differ.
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
                    TrackingUrl == other.TrackingUrl ||
                    TrackingUrl != null &&
                    TrackingUrl.Equals(other.TrackingUrl)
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
                // Null fields are skipped rather than mixed in, which keeps the hash consistent
                // with Equals treating two nulls as equal.
                int hash = 41;
                // Suitable nullity checks etc, of course :)
                    if (Finess != null)

                    hash = hash * 59 + Finess.GetHashCode();

                    // The multiply-then-add order makes the hash depend on field order, so
                    // swapping the values of two string fields usually changes it.
                    if (ChampsPmsi != null)

                    hash = hash * 59 + ChampsPmsi.GetHashCode();

                    if (Secteur != null)

                    hash = hash * 59 + Secteur.GetHashCode();

                    if (Type != null)

                    hash = hash * 59 + Type.GetHashCode();

                    // A nullable int with a value hashes as the int itself, so Annee 2023
                    // contributes 2023 here.
                    if (Annee != null)

                    hash = hash * 59 + Annee.GetHashCode();

                    if (Periode != null)

                    hash = hash * 59 + Periode.GetHashCode();

                    if (TrackingUrl != null)

                    hash = hash * 59 + TrackingUrl.GetHashCode();

                // Every field Equals compares must also be mixed in here; adding a field to one
                // method without the other breaks dictionary and set lookups.
                return hash;
            }
        }

        #region Operators

        /// <summary>
        /// Returns true if Traitement instances are equal
        /// </summary>
        /// <param name="left">Instance of Traitement to be compared</param>
        /// <param name="right">Instance of Traitement to be compared</param>
        /// <returns>Boolean</returns>
        public static bool operator ==(Traitement left, Traitement right)
        {
            // Goes through object.Equals, which handles null on either side before calling the
            // virtual override, so two null references compare equal and no NullReferenceException
            // is thrown.
            return Equals(left, right);
        }

        /// <summary>
        /// Returns false if Traitement instances are equal
        /// </summary>
        /// <param name="left">Instance of Traitement to be compared</param>
        /// <param name="right">Instance of Traitement to be compared</param>
        /// <returns>Boolean</returns>
        public static bool operator !=(Traitement left, Traitement right)
        {
            return !Equals(left, right);
        }

        #endregion Operators

    }
}
