using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Models
{ 
    /// <summary>
    /// Liste des validations réalisées pour un finess donné, pour un champ pmsi donné, un secteur, une année et une période (optionnel)
    /// </summary>
    [DataContract]
    public class Validation :  IEquatable<Validation>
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
        /// Année au format \"yyyy\"
        /// </summary>
        /// <value>Année au format \"yyyy\"</value>
        [DataMember(Name="annee")]
        public int? Annee { get; set; }

        /// <summary>
        /// Période au format \"s\" ou \"m\"
        /// </summary>
        /// <value>Période au format \"s\" ou \"m\"</value>
        [DataMember(Name="periode")]
        public int? Periode { get; set; }


        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Null strings and null nullable ints both print as nothing after their label, so a
            // missing year shows as "Annee: " with no value.
            var sb = new StringBuilder();
            sb.Append("class Validation {\n");
            sb.Append("  Finess: ").Append(Finess).Append("\n");
            sb.Append("  ChampsPmsi: ").Append(ChampsPmsi).Append("\n");
            sb.Append("  Secteur: ").Append(Secteur).Append("\n");
            sb.Append("  Annee: ").Append(Annee).Append("\n");
            sb.Append("  Periode: ").Append(Periode).Append("\n");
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
            // Keys come from the DataMember names (finess, champsPmsi, secteur, annee, periode).
            // Null properties are written as JSON null under default settings.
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
            // Exact type equality keeps equality symmetric with subclasses: a derived instance
            // never equals a base one, whatever their fields hold.
            return obj.GetType() == GetType() && Equals((Validation)obj);
        }

        /// <summary>
        /// Returns true if Validation instances are equal
        /// </summary>
        /// <param name="other">Instance of Validation to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(Validation other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each field counts as equal when both sides are null or both hold equal values.
            // Strings compare ordinally and case-sensitively. All five fields must match, Periode
            // included, so a request with no period differs from one with a period.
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
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Overflow from the repeated multiplication by 59 wraps silently instead of throwing.
            unchecked // Overflow is fine, just wrap
            {
                // Fields that are null add nothing, so an instance with every field null hashes to
                // 41. With only Annee = 2020 set, the hash is 41*59+2020 = 4439.
                int hash = 41;
                    // The order of these steps matters. Swapping two fields gives a different hash
                    // for the same values, so any HashSet or dictionary keyed on these objects
                    // would need rebuilding.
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
                return hash;
            }
        }

        /// <summary>
        /// Returns true if Validation instances are equal
        /// </summary>
        /// <param name="left">Instance of Validation to be compared</param>
        /// <param name="right">Instance of Validation to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator ==(Validation left, Validation right)
        {
            // object.Equals handles the null cases first and then calls the override above. Using
            // == on the operands here would recurse into this operator.
            return Equals(left, right);
        }

        /// <summary>
        /// Returns true if Validation instances are not equal
        /// </summary>
        /// <param name="left">Instance of Validation to be compared</param>
        /// <param name="right">Instance of Validation to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator !=(Validation left, Validation right)
        {
            return !Equals(left, right);
        }
    }
}
