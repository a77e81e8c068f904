using System;
using System.IO;
using System.Linq;
using DruidesClient.Models;
using DruidesClient.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Druides.Tests.Client
{
    /// <summary>
    /// The aggregation of the input files into the grouped files the controls read, over a fresh working tree.
    /// DruidesInfos and McoInfos are static: these tests run in the collection that runs alone.
    /// </summary>
    [Collection("MiWig processes")]
    public class AggregationTests : IDisposable
    {
        private readonly string _rep = Path.Combine(Path.GetTempPath(), "druides-agreg-" + Guid.NewGuid().ToString("N"));
        private const string Finess = "123456789";

        public AggregationTests()
        {
            Directory.CreateDirectory(_rep);
            DruidesInfos.FinessPmsi = Finess;
            DruidesInfos.Periode = "3";
            DruidesInfos.Annee = "2024";
            DruidesInfos.NbErrAgregMax = 1000;
            DruidesInfos.RepTravailFiness = _rep + Path.DirectorySeparatorChar;
            DruidesInfos.RepLogFiness = Path.Combine(_rep, "log") + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            try { Directory.Delete(_rep, true); } catch (IOException) { }
        }

        private string Fichier(string nom, params string[] lignes)
        {
            string chemin = Path.Combine(_rep, nom);
            File.WriteAllLines(chemin, lignes);
            return chemin;
        }

        // Two DATEXP files of the RSF-OQN job give a grouped file that a JSON parser reads as an array of two objects.
        [Fact]
        public void RsfOqnDatexp_TwoFiles_GiveAValidJsonArray()
        {
            Directory.CreateDirectory(Path.Combine(_rep, Cst.MCO.NomRegroupRsfOqnBase));
            McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = Fichier("cartpat.txt", "FINESS;NIR;DATE", "123456789;1;20240301");
            McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = null;
            McoInfos.RsfOqn.Datexp.FichierMedCancer = Fichier("medcancer.txt", "FINESS;UCD;DATE", "123456789;9000001;20240302");

            new McoAgregerJsonSrv().AgregerRsfOqnDatexpToJson();

            JArray groupe = JArray.Parse(File.ReadAllText(McoInfos.RsfOqn.FichierRegroupRsfDatexp));
            Assert.Equal(new[] { "CARTCELLS_PATIENT", "MEDCANCER" }, groupe.Select(o => (string)o["type"]));
        }
    }
}
