using System;

namespace MsTransmit.Transmit
{
    /// <summary>
    /// Basket session properties
    /// </summary>
    public class BasketFileDesc
    {
        /// <summary>
        /// Every backing field is private and reached only through the plain get/set properties
        /// below. Unset string fields stay null, so callers must check for null before use.
        /// </summary>
        private string id;
        private string finess;
        private string annee;
        private string applicationgeneratrice;
        private string signatureapplicationgeneratrice;
        private string champpmsi;
        private string applicationcible;
        /// <summary>
        /// The period is held twice, once in PMSI form and once for display. Nothing ties the two
        /// together, so both must be set and updated together.
        /// </summary>
        private string periode;
        private string periodeaffichage;
        private string typearchive;
        private string statut;
        /// <summary>
        /// The basket ID and the archive ID are separate fields, and the DRUIDES transmission ID is
        /// a third one. None of them is derived from another.
        /// </summary>
        private string archiveID;
        private string filepath;
        private string signaturefichier;
        private string commentaire;
        private string druides_transmission_id;
        private string druides_basket_signature;
        /// <summary>
        /// An int rather than a bool, so values other than 0 and 1 are accepted. It defaults to 0
        /// when never set.
        /// </summary>
        private int onlyhvi;

        /// <summary>
        /// Id du panier
        /// </summary>
        public string ID { get => id; set => id = value; }
        /// <summary>
        /// Finess émetteur
        /// </summary>
        public string Finess { get => finess; set => finess = value; }
        /// <summary>
        /// Année du panier
        /// </summary>
        public string Annee { get => annee; set => annee = value; }
        /// <summary>
        /// Application produisant le panier
        /// </summary>
        public string ApplicationGeneratrice { get => applicationgeneratrice; set => applicationgeneratrice = value; }
        /// <summary>
        /// Signature de l'application
        /// </summary>
        public string SignatureApplicationGeneratrice { get => signatureapplicationgeneratrice; set => signatureapplicationgeneratrice = value; }
        /// <summary>
        /// Usage PMSI du panier
        /// </summary>
        public string ChampPMSI { get => champpmsi; set => champpmsi = value; }
        /// <summary>
        /// Application ciblée
        /// </summary>
        public string ApplicationCible { get => applicationcible; set => applicationcible = value; }
        /// <summary>
        /// Période concernée format PMSI
        /// </summary>
        public string Periode { get => periode; set => periode = value; }
        /// <summary>
        /// Période concernée format affichage
        /// </summary>
        public string PeriodeAffichage { get => periodeaffichage; set => periodeaffichage = value; }
        /// <summary>
        /// Type d'archive (CSV, XML, ...)
        /// </summary>
        public string TypeArchive { get => typearchive; set => typearchive = value; }
        /// <summary>
        /// Status du panier
        /// </summary>
        public string Statut { get => statut; set => statut = value; }
        /// <summary>
        /// Id de l'archive
        /// </summary>
        public string ArchiveID { get => archiveID; set => archiveID = value; }
        /// <summary>
        /// Chemin complet d'accès au fichier 
        /// </summary>
        public string FilePath { get => filepath; set => filepath = value; }
        /// <summary>
        /// Signature du paquet
        /// </summary>
        public string SignatureFichier { get => signaturefichier; set => signaturefichier = value; }
        /// <summary>
        /// Commentaire
        /// </summary>
        public string Commentaire { get => commentaire; set => commentaire = value; }
        /// <summary>
        /// Id du transmit chez DRUIDES
        /// </summary>
        public string DruidesTransmissionId { get => druides_transmission_id; set => druides_transmission_id = value; }
        /// <summary>
        /// Signature Druides de l'envoi
        /// </summary>
        public string DruidesBasketSignature { get => druides_basket_signature; set => druides_basket_signature = value; }
        /// <summary>
        /// Flag de panier HVI only Druides 
        /// </summary>
        public int OnlyHvi { get => onlyhvi; set => onlyhvi = value; }
    }
}
