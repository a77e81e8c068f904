namespace NFOIN0.Service
{
    using NFOIN0.Entites;

    /// <summary>
    /// Définit les méthodes dédiées au couche service de l'API.
    /// </summary>
    public interface INfoin0Service
    {
        /// <summary>
        /// Init.
        /// </summary>
        /// <returns>Le contexte de chiffrement contenant les informations de symétrie et de chiffrement.</returns>
        EncryptionContext Init();

        /// <summary>
        /// Pseudonymisation du Nir dans un domaine par défaut : famille.
        /// </summary>
        /// <param name="Nir">Le NIR en clair.</param>
        /// <returns>Renvoi le nni soumis à la pseudonymisation FOIN.</returns>
        string Update(string Nir);

        /// <summary>
        /// Pseudonymisation du Nir dans le domaine "domaine".
        /// </summary>
        /// <param name="Nir">Le NIR en clair.</param>
        /// <param name="domaine">Le domaine dans lequel le NIR est pseudonymisé.</param>
        /// <returns>Renvoi le nni soumis à la pseudonymisation FOIN.</returns>
        string Update(string Nir, string domaine);

        /// <summary>
        /// Release.
        /// </summary>
        /// <returns>Le contexte de chiffrement contenant les informations de symétrie et de chiffrement.</returns>
        EncryptionContext Release();

        /// <summary>
        /// Construction nnp0 ou np0.
        /// </summary>
        /// <param name="id">L'identifiant.</param>
        /// <param name="domaine">Le domaine.</param>
        /// <returns>Le Nir sous une forme non pseudonymisée.</returns>
        string CreationNNP0ouNP0SansFOIN(string id, string domaine);
    }
}
