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
    /// Wire record for one sent batch. With [DataContract], only members marked [DataMember] are
    /// serialized, and Newtonsoft.Json uses each Name as the JSON key. A C# property can be renamed
    /// without changing the payload, but editing a Name changes the key the other side reads or
    /// writes. The keys mix casing ("UidTraitement" beside "finess"), so keep each Name exactly as
    /// it is.
    /// </summary>
    [DataContract]
    public class Transmission :  IEquatable<Transmission>
    {

        /// <summary>
        /// Identifiant technique du traitement
        /// </summary>
        /// <value>Identifiant technique du traitement</value>
        [DataMember(Name="UidTraitement")]
        public string UidTraitement { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Finess de l’établissement
        /// </summary>
        /// <value>Finess de l’établissement</value>
        [DataMember(Name="finess")]
        public string Finess { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Type de données transmis
        /// </summary>
        /// <value>Type de données transmis</value>
        [DataMember(Name="champsPmsi")]
        public string ChampsPmsi { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Code d’activité PMSI
        /// </summary>
        /// <value>Code d’activité PMSI</value>
        [DataMember(Name="secteur")]
        public string Secteur { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Type d&#39;application du « Champs PMSI »
        /// </summary>
        /// <value>Type d&#39;application du « Champs PMSI »</value>
        [DataMember(Name="type")]
        public string Type { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Année de réalisation du «Champs PMSI»
        /// </summary>
        /// <value>Année de réalisation du «Champs PMSI»</value>
        [DataMember(Name="annee")]
        public int? Annee { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Période de réalisation du «Champs Pmsi»
        /// </summary>
        /// <value>Période de réalisation du «Champs Pmsi»</value>
        [DataMember(Name="periode")]
        public int? Periode { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Chemin relatif permettant d&#39;obtenir les détails de la transmission
        /// </summary>
        /// <value>Chemin relatif permettant d&#39;obtenir les détails de la transmission</value>
        [DataMember(Name="trackingUrl")]
        public string TrackingUrl { [MethodImpl(MethodImplOptions.NoInlining)] get;  [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class Transmission {\n");
            // A null value appends nothing, so the line ends right after the label. This also
            // applies to Annee and Periode when they are null.
            sb.Append("  UidTraitement: ").Append(UidTraitement).Append("\n");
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToJson()
        {
            // Indented output is for reading and logging. Null properties are written as JSON null
            // because the default settings keep them.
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
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type test means an instance of a derived class never equals a plain
            // Transmission, even when every property matches. This keeps Equals symmetric.
            return obj.GetType() == GetType() && Equals((Transmission)obj);
        }

        /// <summary>
        /// Returns true if Transmission instances are equal
        /// </summary>
        /// <param name="other">Instance of Transmission to be compared</param>
        /// <returns>Boolean</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Transmission other)
        {
            // This goes through the overloaded ==, which calls object.Equals(other, null). That
            // returns true only when other is null and never calls back into this method, so it
            // does not recurse.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each property is compared the same way. Two nulls match through ==. A null on one
            // side and a value on the other does not match. Strings compare ordinally and
            // case-sensitively, so "A" differs from "a". For int?, Annee null and Annee 0 are not
            // equal. Any property added to the class must be added here and in GetHashCode, or
            // equal objects could hash differently.
            return 
                (
                    this.UidTraitement == other.UidTraitement ||
                    this.UidTraitement != null &&
                    this.UidTraitement.Equals(other.UidTraitement)
                ) && 
                (
                    this.Finess == other.Finess ||
                    this.Finess != null &&
                    this.Finess.Equals(other.Finess)
                ) && 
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
                    this.TrackingUrl == other.TrackingUrl ||
                    this.TrackingUrl != null &&
                    this.TrackingUrl.Equals(other.TrackingUrl)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The multiply-add chain can exceed int range on long inputs. The unchecked block
            // makes it wrap instead of throwing OverflowException, even when the build turns on
            // checked arithmetic.
            unchecked // Overflow is fine, just wrap
            {
                // A null property is skipped rather than mixed in as zero. With every property
                // null the hash stays 41. With only Annee set to 5 it becomes 41 * 59 + 5 = 2424,
                // because an int hashes to its own value. Two objects that differ only in which
                // property is null can therefore collide, which is allowed for hash codes.
                int hash = 41;
                if (this.UidTraitement != null)
                    hash = hash * 59 + this.UidTraitement.GetHashCode();
                if (this.Finess != null)
                    hash = hash * 59 + this.Finess.GetHashCode();
                if (this.ChampsPmsi != null)
                    hash = hash * 59 + this.ChampsPmsi.GetHashCode();
                if (this.Secteur != null)
                    hash = hash * 59 + this.Secteur.GetHashCode();
                if (this.Type != null)
                    hash = hash * 59 + this.Type.GetHashCode();
                if (this.Annee != null)
                    hash = hash * 59 + this.Annee.GetHashCode();
                if (this.Periode != null)
                    hash = hash * 59 + this.Periode.GetHashCode();
                if (this.TrackingUrl != null)
                    hash = hash * 59 + this.TrackingUrl.GetHashCode();
                return hash;
            }
        }

        #region Operators
        #pragma warning disable 1591

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(Transmission left, Transmission right)
        {
            // object.Equals handles the null cases itself: two nulls are equal, and one null is
            // not. Only when both sides are non-null does it call the virtual Equals(object). For
            // that reason null operands never throw.
            return object.Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(Transmission left, Transmission right)
        {
            return !object.Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
