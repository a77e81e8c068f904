using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SharedAce.Domaine;
using SharedAce.Messages;

namespace Druides.Tests.Ace
{
    // Builds RSF ACE lines with each field at its SharedAce position, and the message pair the controls read.
    internal static class AceTestData
    {
        internal static string Line(int length, string type, IDictionary<string, Func<int, int>> positions, IDictionary<string, string> values)
        {
            var parts = new List<object> { 0, type };
            foreach (var v in values) parts.AddRange(new object[] { positions[v.Key](length), v.Value });
            return Druides.Tests.Shared.SharedRecordLine.Build(length, parts.ToArray());
        }

        internal static Dictionary<string, string> With(Dictionary<string, string> values, string field, string value)
        {
            var d = new Dictionary<string, string>(values);
            if (field != null) d[field] = value;
            return d;
        }

        internal static T Conv<T>(string line) => (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(line);

        internal static RsfAceMcoPub Pub(IRsfAce record) =>
            new RsfAceMcoPub { Id = "1", UidTraitement = "t", UidDossier = "d", UidRecord = "r", FinessEpmsi = "750000001", Data = new List<IRsfAce> { record } };

        internal static RsfAceMcoRaw Raw(string annee, string line) => new RsfAceMcoRaw { Id = "1", Annee = annee, RawData = new List<string> { line } };

        // Identity fields shared by every record type, valid for the reference the tests load.
        internal static Dictionary<string, string> Identity() => new Dictionary<string, string>
        {
            ["FinessPmsi"] = "750000001", ["FinessGeo"] = "750000002", ["NumImmat"] = "1234567890123", ["CleNumImmat"] = "12",
            ["RangBenef"] = "1", ["NumEntree"] = "123456789", ["NumImmatIndivid"] = "1234567890123", ["CleNumImmatIndivid"] = "12",
        };

        internal static readonly Dictionary<string, Func<int, int>> PosP = new Dictionary<string, Func<int, int>>
        {
            ["FinessPmsi"] = SharedAce.Utils.PositionRsfAceP.FinessPmsi, ["FinessGeo"] = SharedAce.Utils.PositionRsfAceP.FinessGeo,
            ["NumImmat"] = SharedAce.Utils.PositionRsfAceP.NumImmat, ["CleNumImmat"] = SharedAce.Utils.PositionRsfAceP.CleNumImmat,
            ["RangBenef"] = SharedAce.Utils.PositionRsfAceP.RangBenef, ["NumEntree"] = SharedAce.Utils.PositionRsfAceP.NumEntree,
            ["NumImmatIndivid"] = SharedAce.Utils.PositionRsfAceP.NumImmatIndivid, ["CleNumImmatIndivid"] = SharedAce.Utils.PositionRsfAceP.CleNumImmatIndivid,
            ["DateDebSej"] = SharedAce.Utils.PositionRsfAceP.DateDebutSejour, ["CodeLPP"] = SharedAce.Utils.PositionRsfAceP.CodeLPP,
            ["Qte"] = SharedAce.Utils.PositionRsfAceP.Quantite, ["TarifLPP"] = SharedAce.Utils.PositionRsfAceP.TarifLPP,
        };

        // A P record dated inside the validity of LPP code 1234567.
        internal static Dictionary<string, string> ValidP()
        {
            var d = Identity();
            d["DateDebSej"] = "20240315"; d["CodeLPP"] = "1234567"; d["Qte"] = "1"; d["TarifLPP"] = "1250";
            return d;
        }
    }
}
