// Stand-in written for the build: messages and separator used by Anonym, missing from the sources.
namespace Quatevia.Magiclib
{
    internal static class Literals
    {
        internal const string _Separateur = ";";
        internal const string PSEUDO_KOside = "Pseudonymisation CNAM non initialisée : appeler InitPseudoCnam d'abord.";
        internal const string BENEF_Parameterror = "NIR ou date de naissance du bénéficiaire incorrect.";
    }
}
