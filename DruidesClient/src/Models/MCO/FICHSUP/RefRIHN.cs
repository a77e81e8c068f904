/*
 * Holds one reference entry as three strings: a code, a label and a price. Each is kept in a
 * backing field and exposed through a read/write property that Newtonsoft.Json serializes under
 * the property's own name.
 */
namespace DruidesClient.Models.MCO.FICHSUP {
    using Newtonsoft.Json;
    
    
    /// <summary>
    /// No constructor is declared, so the default one leaves all three values null until they are
    /// set or deserialized.
    /// </summary>
    public class RefRIHN {
        
        private string _codeRihn;
        
        private string _libelleActe;
        
        /// <summary>
        /// The price is kept as text, so any numeric parsing is left to the code that reads it.
        /// </summary>
        private string _prixActe;
        
        /// <summary>
        /// The explicit PropertyName pins the JSON key, so renaming the C# property doesn't change
        /// the serialized name.
        /// </summary>
        [JsonPropertyAttribute(PropertyName="CodeRihn")]
        public string CodeRihn {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this._codeRihn;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this._codeRihn = value;
            }
        }
        
        [JsonPropertyAttribute(PropertyName="LibelleActe")]
        public string LibelleActe {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this._libelleActe;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this._libelleActe = value;
            }
        }
        
        [JsonPropertyAttribute(PropertyName="PrixActe")]
        public string PrixActe {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this._prixActe;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this._prixActe = value;
            }
        }
    }
}
