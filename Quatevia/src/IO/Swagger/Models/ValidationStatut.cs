using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Models
{ 
    /// <summary>
    /// Statut de la validation
    /// </summary>
    [DataContract]
    public class ValidationStatut :  IEquatable<ValidationStatut>
    {
        /// <summary>
        /// FINESS sur 9 caractères
        /// </summary>
        /// <value>FINESS sur 9 caractères</value>
        [DataMember(Name="finess")]
        public string Finess { get; set; }

        /// <summary>
        /// Champ PMSI pour lequel les validations ont été effectuées. Valeurs admissibles : \"mco\", \"had\", \"imeri\", \"ssr\", \"psy\"
        /// </summary>
        /// <value>Champ PMSI pour lequel les validations ont été effectuées. Valeurs admissibles : \"mco\", \"had\", \"imeri\", \"ssr\", \"psy\"</value>
        [DataMember(Name="champsPmsi")]
        public string ChampsPmsi { get; set; }

        /// <summary>
        /// Code secteur
        /// </summary>
        /// <value>Code secteur</value>
        [DataMember(Name="secteur")]
        public string Secteur { get; set; }

        /// <summary>
        /// Année au format yyyy
        /// </summary>
        /// <value>Année au format yyyy</value>
        [DataMember(Name="annee")]
        public int? Annee { get; set; }

        /// <summary>
        /// Période au format s ou m
        /// </summary>
        /// <value>Période au format s ou m</value>
        [DataMember(Name="periode")]
        public int? Periode { get; set; }

        /// <summary>
        /// Etat de la validation (de \"non lancée\" jusqu'à \"succès!\")
        /// </summary>
        /// <value>Etat de la validation (de \"non lancée\" jusqu'à \"succès!\")</value>
        [DataMember(Name="etat")]
        public string Etat { get; set; }

        /// <summary>
        /// Information supplémentaire sur l'état de la validation
        /// </summary>
        /// <value>Information supplémentaire sur l'état de la validation</value>
        [DataMember(Name="plusinfos")]
        public string Plusinfos { get; set; }


        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // The output lists all seven fields. Nulls print as nothing after their label, so an
            // empty Etat and a null Etat look the same.
            var sb = new StringBuilder();
            sb.Append("class ValidationStatut {\n");
            sb.Append("  Finess: ").Append(Finess).Append("\n");
            sb.Append("  ChampsPmsi: ").Append(ChampsPmsi).Append("\n");
            sb.Append("  Secteur: ").Append(Secteur).Append("\n");
            sb.Append("  Annee: ").Append(Annee).Append("\n");
            sb.Append("  Periode: ").Append(Periode).Append("\n");
            sb.Append("  Etat: ").Append(Etat).Append("\n");
            sb.Append("  Plusinfos: ").Append(Plusinfos).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ToJson()
        {
            // Serialization follows the DataMember names, including "plusinfos" all in lowercase.
            // Renaming a property leaves the JSON unchanged, but changing a Name breaks clients.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type equality means an instance of a subclass never equals a plain
            // ValidationStatut, even with identical fields.
            return obj.GetType() == GetType() && Equals((ValidationStatut)obj);
        }

        /// <summary>
        /// Returns true if ValidationStatut instances are equal
        /// </summary>
        /// <param name="other">Instance of ValidationStatut to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(ValidationStatut other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // All seven fields take part, including Etat and Plusinfos. Two statuses for the same
            // facility, field, sector, year and period are unequal if only their state text or
            // extra details differ. Strings compare ordinally and case-sensitively.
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
                    Plusinfos == other.Plusinfos ||
                    Plusinfos != null &&
                    Plusinfos.Equals(other.Plusinfos)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Overflow from multiplying by 59 across seven fields wraps silently instead of
            // throwing.
            unchecked // Overflow is fine, just wrap
            {
                // Null fields are skipped rather than mixed in as zero. A status with only Etat
                // set and one with only Plusinfos set to the same text therefore hash alike,
                // although Equals tells them apart.
                int hash = 41;
                    // Fields are mixed in a fixed order. Keep this order in step with Equals so
                    // that equal objects always produce equal hashes.
                    if (Finess != null)
                    hash = hash * 59 + Finess.GetHashCode();
                    if (ChampsPmsi != null)
                    hash = hash * 59 + ChampsPmsi.GetHashCode();
                    if (Secteur != null)
                    hash = hash * 59 + Secteur.GetHashCode();
                    if (Annee != null)
                    hash = hash * 59 + Annee.GetHashCode();
                    if (Periode != null)
                    hash = hash * 59 + Periode.GetHashCode();
                    if (Etat != null)
                    hash = hash * 59 + Etat.GetHashCode();
                    if (Plusinfos != null)
                    hash = hash * 59 + Plusinfos.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Returns true if ValidationStatut instances are equal
        /// </summary>
        /// <param name="left">Instance of ValidationStatut to be compared</param>
        /// <param name="right">Instance of ValidationStatut to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator ==(ValidationStatut left, ValidationStatut right)
        {
            // object.Equals treats two nulls as equal and null against a non-null as unequal
            // before calling the override. Writing == on the operands here would recurse.
            return Equals(left, right);
        }

        /// <summary>
        /// Returns true if ValidationStatut instances are not equal
        /// </summary>
        /// <param name="left">Instance of ValidationStatut to be compared</param>
        /// <param name="right">Instance of ValidationStatut to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator !=(ValidationStatut left, ValidationStatut right)
        {
            return !Equals(left, right);
        }
    }
}
