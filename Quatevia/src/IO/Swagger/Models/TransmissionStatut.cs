/*
 * Holds a status record of seven text fields and two nullable numbers, with value-based equality
 * over all nine. ToString and ToJson render the same fields, as a plain text block or as indented
 * JSON. The == and != operators call object.Equals, which checks nulls and references before
 * reaching Equals(object). That method checks the exact runtime type and then compares every field
 * in Equals(TransmissionStatut). GetHashCode folds those same fields, so instances that compare
 * equal also hash alike.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Runtime.CompilerServices;

namespace IO.Swagger.Models
{ 
    /// <summary>
    /// Newtonsoft.Json honours DataContract in opt-in mode, so ToJson writes only the DataMember
    /// properties, each under its Name value, such as "dernieretrans" rather than "Dernieretrans".
    /// </summary>
    [DataContract]
    public class TransmissionStatut :  IEquatable<TransmissionStatut>
    {
        /// <summary>
        /// Gets or Sets ChampsPmsi
        /// </summary>
        [DataMember(Name="champsPmsi")]
        public string ChampsPmsi { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Secteur
        /// </summary>
        [DataMember(Name="secteur")]
        public string Secteur { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name="type")]
        public string Type { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Libelle
        /// </summary>
        [DataMember(Name="libelle")]
        public string Libelle { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Annee
        /// </summary>
        [DataMember(Name="annee")]
        public int? Annee { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Periode
        /// </summary>
        [DataMember(Name="periode")]
        public int? Periode { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Etat
        /// </summary>
        [DataMember(Name="etat")]
        public string Etat { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Dernieretrans
        /// </summary>
        [DataMember(Name="dernieretrans")]
        public string Dernieretrans { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Gets or Sets Plusinfos
        /// </summary>
        [DataMember(Name="plusinfos")]
        public string Plusinfos { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Builds a multi-line text dump for logs or debugging; it is not parsed anywhere in
            // this class.
            StringBuilder sb = new StringBuilder();
            sb.Append("class TransmissionStatut {\n");
            // A null string appends nothing, so an unset field shows as its label followed
            // directly by the line break.
            sb.Append("  ChampsPmsi: ").Append(ChampsPmsi).Append("\n");
            sb.Append("  Secteur: ").Append(Secteur).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  Libelle: ").Append(Libelle).Append("\n");
            // Annee and Periode are boxed when appended; a null int? appends nothing, while
            // Periode = 3 produces "  Periode: 3".
            sb.Append("  Annee: ").Append(Annee).Append("\n");
            sb.Append("  Periode: ").Append(Periode).Append("\n");
            sb.Append("  Etat: ").Append(Etat).Append("\n");
            sb.Append("  Dernieretrans: ").Append(Dernieretrans).Append("\n");
            sb.Append("  Plusinfos: ").Append(Plusinfos).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToJson()
        {
            // Null properties are kept in the output as JSON null, because Newtonsoft's default
            // NullValueHandling includes them.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // Reached from the == operator only with two non-null references, since object.Equals
            // handles the null and same-reference cases first.
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Comparing exact runtime types means an instance of a derived class never equals a
            // plain TransmissionStatut, even when every field matches.
            return obj.GetType() == GetType() && Equals((TransmissionStatut)obj);
        }

        /// <summary>
        /// Returns true if TransmissionStatut instances are equal
        /// </summary>
        /// <param name="other">Instance of TransmissionStatut to be compared</param>
        /// <returns>Boolean</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(TransmissionStatut other)
        {
            // This uses the overloaded == operator. object.Equals(other, null) settles the null
            // case by reference without calling back into this method.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each clause counts two nulls as equal. Strings compare ordinally and are
            // case-sensitive. The int? fields use lifted equality, so null equals only null.
            return 
                (
                    this.ChampsPmsi == other.ChampsPmsi ||
                    this.ChampsPmsi != null &&
                    this.ChampsPmsi.Equals(other.ChampsPmsi)
                ) && 
                (
                    this.Secteur == other.Secteur ||
                    this.Secteur != null &&
                    this.Secteur.Equals(other.Secteur)
                ) && 
                (
                    this.Type == other.Type ||
                    this.Type != null &&
                    this.Type.Equals(other.Type)
                ) && 
                (
                    this.Libelle == other.Libelle ||
                    this.Libelle != null &&
                    this.Libelle.Equals(other.Libelle)
                ) && 
                (
                    this.Annee == other.Annee ||
                    this.Annee != null &&
                    this.Annee.Equals(other.Annee)
                ) && 
                (
                    this.Periode == other.Periode ||
                    this.Periode != null &&
                    this.Periode.Equals(other.Periode)
                ) && 
                (
                    this.Etat == other.Etat ||
                    this.Etat != null &&
                    this.Etat.Equals(other.Etat)
                ) && 
                (
                    this.Dernieretrans == other.Dernieretrans ||
                    this.Dernieretrans != null &&
                    this.Dernieretrans.Equals(other.Dernieretrans)
                ) && 
                (
                    this.Plusinfos == other.Plusinfos ||
                    this.Plusinfos != null &&
                    this.Plusinfos.Equals(other.Plusinfos)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The unchecked block lets the repeated multiply-add wrap around instead of throwing
            // when checked arithmetic is turned on for the build.
            unchecked // Overflow is fine, just wrap
            {
                // With every field null the result stays at the seed 41. One non-null field with
                // hash h gives 41 * 59 + h, which is 2419 + h.
                int hash = 41;
                // Null fields are skipped rather than mixed in. As a result, a value in ChampsPmsi
                // with Secteur null hashes the same as the same value in Secteur with ChampsPmsi
                // null. Equals still tells the two apart.
                if (this.ChampsPmsi != null)
                    hash = hash * 59 + this.ChampsPmsi.GetHashCode();
                if (this.Secteur != null)
                    hash = hash * 59 + this.Secteur.GetHashCode();
                if (this.Type != null)
                    hash = hash * 59 + this.Type.GetHashCode();
                if (this.Libelle != null)
                    hash = hash * 59 + this.Libelle.GetHashCode();
                // A boxed-free int? GetHashCode returns the int's own hash, so Annee = 5
                // contributes 5 to the sum.
                if (this.Annee != null)
                    hash = hash * 59 + this.Annee.GetHashCode();
                if (this.Periode != null)
                    hash = hash * 59 + this.Periode.GetHashCode();
                if (this.Etat != null)
                    hash = hash * 59 + this.Etat.GetHashCode();
                if (this.Dernieretrans != null)
                    hash = hash * 59 + this.Dernieretrans.GetHashCode();
                if (this.Plusinfos != null)
                    hash = hash * 59 + this.Plusinfos.GetHashCode();
                // All properties are mutable. Changing any of them after the instance has been
                // added to a hash-based collection changes this value, and lookups for that
                // instance will then miss.
                return hash;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Null-safe: two nulls are equal and one null against an instance is not; otherwise the
        /// comparison falls through to Equals(object).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(TransmissionStatut left, TransmissionStatut right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Always the exact negation of ==, so the two operators cannot disagree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(TransmissionStatut left, TransmissionStatut right)
        {
            return !object.Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
