// Written from the calls in Controles.FieldChecks.cs, .AmountChecksAndHelpers.cs and .RsfAceBAndC.cs (nothing in the tree holds them): the
// message texts of the amount checks, the fields checked on B and C records with the error code
// each reports, and the two FINESS filters. The FINESS filter follows the twin in MsAceLamda
// (IsMatchingFiness).
using System.Collections.Generic;
using MsAce.Domaine;

namespace MsAce.Controls
{
    public partial class Controles
    {
        /// <summary>A FINESS entry counts when it is open to MCO ACE for the year of the file.</summary>
        private bool MatchesMcoAndYear(FinessInfos c)
        {
            return c.McoAce == StringTable.StringLookup.Lookup(442) && c.Annee == infoSuffix;
        }

        /// <summary>Matches the FINESS entries of one geographic FINESS.</summary>
        private class FinessGeoFilter
        {
            public Controles owner;
            public string finessGeo;

            public bool MatchesFinessGeo(FinessInfos c)
            {
                return c.FinessGeo == finessGeo;
            }
        }
    }

    /// <summary>Error types.</summary>
    public static class TypeError
    {
        public const string Erreur = "ERR";
    }

    /// <summary>Fields of the B and C records that are checked.</summary>
    public enum DomaineMsAce
    {
        FinessPmsi, FinessGeo, NumImmatAss, CleNumImmat, RgBenef, NumEnt, NumImmatIndiv, CleNumImmatInd,
        ModeTraitAce, DisciplinePrestation, JustificationExoTM, DateReal, CodeActe, Quantite, Coeff,
        TypePresta, CoeffMco, PrixUnit, BaseRemboursement, TauxPrestation, MtRemboursementAmo,
        MontantTotalDep, MtRemboursementAmc, TypeUnitConsult, SpecExec
    }

    /// <summary>What a check needs to know of a field: the code of its errors.</summary>
    public sealed class InfoChampMsAce
    {
        public DomaineMsAce Domaine { get; private set; }
        public string Code { get; private set; }

        internal InfoChampMsAce(DomaineMsAce domaine)
        {
            Domaine = domaine;
            Code = domaine.ToString();
        }

        /// <summary>The checks take the error code as text.</summary>
        public static implicit operator string(InfoChampMsAce info)
        {
            return info.Code;
        }
    }

    public static class TraitementMsAce
    {
        /// <summary>The field description, whose Code is the field name.</summary>
        public static InfoChampMsAce GetFileInfo(DomaineMsAce domaine)
        {
            return new InfoChampMsAce(domaine);
        }
    }

    /// <summary>Message texts of the amount checks (Controles.AmountChecksAndHelpers.cs).</summary>
    internal static class cRessources
    {
        internal static System.Resources.ResourceManager ResourceManager { get; } = new Textes();

        private sealed class Textes : System.Resources.ResourceManager
        {
            private static readonly Dictionary<string, string> textes = new Dictionary<string, string>
            {
                { "MesartDeb", "L'enregistrement " },
                { "MesQualif", " a une donnée mal qualifiée '" },
                { "MesPT", "'." },
                { "MesPrixUnit", " a une erreur de formatage des données dans le(s) champs Prix unitaire" },
                { "MesBaseRemb", " a une erreur de formatage des données dans le(s) champs Montant de la base de remboursement" },
                { "MesTaux", " a une erreur de formatage des données dans le(s) champs Taux de prise en charge" },
                { "MesMntRembAMO", " a une erreur de formatage des données dans le(s) champs Montant remboursé AMO" },
                { "MesMntTotDep", " a une erreur de formatage des données dans le(s) champs Montant total de la dépense" },
                { "MesMntRembAMC", " a une erreur de formatage des données dans le(s) champs Montant remboursé AMC" },
                { "Mes999ANS", "999" },
                { "Mes999JOURS", "999" },
            };

            public override string GetString(string name)
            {
                return textes.TryGetValue(name, out var texte) ? texte : null;
            }
        }
    }
}
