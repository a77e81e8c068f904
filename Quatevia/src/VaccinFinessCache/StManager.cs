// Written for the build: the settings the reference loaders read through
// StManager.Instance.GetValeur(KeyStr.X) (file paths, messages) and the cache region names they
// use directly (KeyStr). Both are partial: other parts of Quatevia add their keys in their own part,
// and their values in AjouterAutresValeurs.
using System.Collections.Generic;

namespace SharedCommon
{
    public static partial class KeyStr
    {
        public const string PrmPathFinessRef = "PrmPathFinessRef";
        public const string MessageManquantFinessRef = "MessageManquantFinessRef";
        /// <summary>Region of the FINESS references (read as "Finess" by the ACE lamda controls).</summary>
        public const string RefFinessRegName = "Finess";
    }

    public sealed partial class StManager
    {
        private readonly Dictionary<string, string> valeurs = new Dictionary<string, string>();

        private StManager()
        {
            Ajouter(KeyStr.PrmPathFinessRef, @"Fichiers/FINESS.json");
            Ajouter(KeyStr.MessageManquantFinessRef, "Le fichier des FINESS est absent");
            AjouterAutresValeurs();
        }

        public static StManager Instance { get; } = new StManager();

        partial void AjouterAutresValeurs();

        private void Ajouter(string cle, string valeur) => valeurs[cle] = valeur;

        public string GetValeur(string cle)
        {
            if (valeurs.TryGetValue(cle, out var valeur))
                return valeur;
            throw new KeyNotFoundException("Paramètre inconnu : " + cle);
        }
    }
}
