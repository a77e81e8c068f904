using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SharedFsRihnd.Models;

namespace SharedFsRihnd.Domaine
{
    /// <summary>
    /// Représente une ligne d'un fichier PAYS_DGF_PU.
    /// </summary>
    [TypeConverter(typeof(RihndMcoDgfTypeConverter))]
    public class McoFundingRecord
    {
        /// <summary>
        /// Obtient ou définit le FINESS EPMSI.
        /// </summary>
        [JsonProperty(PropertyName = "finessepmsi")]
        public string FinessEpmsi { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit l'année 4 caractères.
        /// </summary>
        [JsonProperty(PropertyName = "annee")]
        public string Annee { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit la période 2 caractères.
        /// </summary>
        [JsonProperty(PropertyName = "periode")]
        public string Periode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit le FINESS.
        /// </summary>
        [JsonProperty(PropertyName = "finessprod")]
        public string FinessProd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit le CODE.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit le NOMBRE sur 10 caractères.
        /// </summary>
        [JsonProperty(PropertyName = "nombre")]
        public string Nombre { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Obtient ou définit le MONTANT sur 10 caractères.
        /// </summary>
        [JsonProperty(PropertyName = "montant")]
        public string Montant { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
