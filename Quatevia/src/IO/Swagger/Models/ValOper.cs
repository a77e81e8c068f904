using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Models
{ 
    /// <summary>
    /// The DataContract attribute makes Newtonsoft.Json serialize only members marked DataMember,
    /// under the names given there, so the JSON key here is "operation" rather than the property
    /// name.
    /// </summary>
    [DataContract]
    public class ValOper :  IEquatable<ValOper>
    {
        /// <summary>
        /// Code de l'opération à lancer
        /// </summary>
        /// <value>Code de l&#39;opération à lancer</value>
        [DataMember(Name="operation")]
        public string Operation { get; set; }


        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A null Operation is printed as an empty value after the label, because
            // StringBuilder.Append ignores a null string.
            var sb = new StringBuilder();
            sb.Append("class ValOper {\n");
            sb.Append("  Operation: ").Append(Operation).Append("\n");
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
            // Exact type equality means an instance of a subclass never equals an instance of this
            // class, even with the same Operation value.
            return obj.GetType() == GetType() && Equals((ValOper)obj);
        }

        /// <summary>
        /// Returns true if ValOper instances are equal
        /// </summary>
        /// <param name="other">Instance of ValOper to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(ValOper other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Comparison is ordinal and case-sensitive, so "A" and "a" differ. A null Operation
            // equals only another null Operation.
            return 
                (
                    Operation == other.Operation ||
                    Operation != null &&
                    Operation.Equals(other.Operation)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Wrapping is safe because the hash only needs to be stable for equal values, not to
            // be a meaningful number.
            unchecked // Overflow is fine, just wrap
            {
                // With Operation null the result stays 41. Every ValOper with no operation
                // therefore hashes alike, which agrees with Equals treating two null operations as
                // equal.
                int hash = 41;
                    // The hash is only as stable as string.GetHashCode, which can differ between
                    // processes. Keep it out of persisted data and cross-process keys.
                    if (Operation != null)
                    hash = hash * 59 + Operation.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Returns true if ValOper instances are equal
        /// </summary>
        /// <param name="left">Instance of ValOper to be compared</param>
        /// <param name="right">Instance of ValOper to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator ==(ValOper left, ValOper right)
        {
            // This uses static object.Equals, which returns true when both sides are null and
            // false when only one is, and otherwise calls the virtual override. Writing left ==
            // right here instead would call this operator again.
            return Equals(left, right);
        }

        /// <summary>
        /// Returns true if ValOper instances are not equal
        /// </summary>
        /// <param name="left">Instance of ValOper to be compared</param>
        /// <param name="right">Instance of ValOper to be compared</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator !=(ValOper left, ValOper right)
        {
            return !Equals(left, right);
        }
    }
}
