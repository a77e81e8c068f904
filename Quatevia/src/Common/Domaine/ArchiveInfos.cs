namespace Common.Domaine
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Informations propres à une archive.
    /// </summary>
    public class ArchiveInfos
    {
        #region Propriétés

        /// <summary>
        /// Liste des chemins relatifs des fichiers à inclure dans l'archive.
        /// Récupérée depuis le fichier archive_contenu.json.
        /// </summary>
        [JsonProperty(PropertyName = "ListeFichiers")]
        public List<string> ListeFichiers { get; set; }

        /// <summary>
        /// Numéro FINESS de l'établissement.
        /// </summary>
        [JsonProperty(PropertyName = "Finess")]
        public string Finess { get; set; }

        /// <summary>
        /// Année de la période des données (ANNEE de la période AAAAMM).
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }

        /// <summary>
        /// Valeur du paramètre ApplicationGeneratrice du manifeste de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "ApplicationGeneratrice")]
        public string ApplicationGeneratrice { get; set; }

        /// <summary>
        /// Valeur du paramètre SignatureApplicationGeneratrice du manifeste de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "SignatureApplicationGeneratrice")]
        public string SignatureApplicationGeneratrice { get; set; }

        /// <summary>
        /// Type de l'analyse PMSI pour mono-analyse, vide pour une mutli-analyse.
        /// </summary>
        [JsonProperty(PropertyName = "ChampPMSI")]
        public string ChampPMSI { get; set; }

        /// <summary>
        /// Statut de l'archive : non finalisé ou finalisé.
        /// </summary>
        [JsonProperty(PropertyName = "Statut")]
        public string Statut { get; set; }

        /// <summary>
        /// Valeur du paramètre ApplicationCible du manifeste de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "ApplicationCible")]
        public string ApplicationCible { get; set; }

        /// <summary>
        /// Période des données.
        /// </summary>
        [JsonProperty(PropertyName = "Periode")]
        public string Periode { get; set; }

        /// <summary>
        /// Type de l'archive (RSA, L4, MEN, TSA).
        /// </summary>
        [JsonProperty(PropertyName = "TypeArchive")]
        public string TypeArchive { get; set; }

        /// <summary>
        /// Le nom de l'archive (.noextension).
        /// </summary>
        [JsonProperty(PropertyName = "ArchiveFileName")]
        public string ArchiveFileName { get; set; }

        /// <summary>
        /// Nombre de parties/fichiers de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "NbPartiesArchive")]
        public string NbPartiesArchive { get; set; }

        /// <summary>
        /// Numéro de cette partie de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "NumeroArchive")]
        public string NumeroArchive { get; set; }

        /// <summary>
        /// Identifiant unique de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "ArchiveID")]
        public string ArchiveID { get; set; }

        /// <summary>
        /// Signature du Prestataire de Service de Dépôt (POP).
        /// </summary>
        [JsonProperty(PropertyName = "SignaturePOP")]
        public string SignaturePOP { get; set; }

        /// <summary>
        /// Nom complet du fichier de données mono analyse dans l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "DatafileName")]
        public string DatafileName { get; set; }

        /// <summary>
        /// Commentaire du client à propos de cette archive.
        /// </summary>
        [JsonProperty(PropertyName = "Commentaire")]
        public string Commentaire { get; set; }

        /// <summary>
        /// Indique si l'archive est chiffrée ou pas.
        /// </summary>
        [JsonProperty(PropertyName = "Iscrypted")]
        public bool Iscrypted { get; set; }

        /// <summary>
        /// Clé secrète chiffré de l'archive.
        /// </summary>
        [JsonProperty(PropertyName = "Secretkey")]
        public string Secretkey { get; set; }

        /// <summary>
        /// Clé secrète Salt.
        /// </summary>
        [JsonProperty(PropertyName = "Secretkeysalt")]
        public string Secretkeysalt { get; set; }

        /// <summary>
        /// Le certificat ePass pour les envois à QUATEVIA.
        /// </summary>
        [JsonProperty(PropertyName = "ePassCertifFileName")]
        public byte[] ePassCertifFileName { get; set; }

        /// <summary>
        /// Serialized under the exact JSON key "DruidesTransmissionId", so renaming the property
        /// leaves deserialization intact, but changing the PropertyName breaks reading existing
        /// metadata files.
        /// </summary>
        [JsonProperty(PropertyName = "DruidesTransmissionId")]
        public string DruidesTransmissionId { get; set; }

        /// <summary>
        /// Kept as a string under the key "DruidesBasketSignature"; like the other signature
        /// fields, the value is stored and passed on as-is, with no check made here.
        /// </summary>
        [JsonProperty(PropertyName = "DruidesBasketSignature")]
        public string DruidesBasketSignature { get; set; }

        /// <summary>
        /// Integer flag read from the key "OnlyHvi", unlike Iscrypted, which is a bool; a JSON true
        /// or false here would not fit an int, so writers must emit a number. It defaults to 0 when
        /// the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "OnlyHvi")]
        public int OnlyHvi { get; set; }

        #endregion

    }
}
