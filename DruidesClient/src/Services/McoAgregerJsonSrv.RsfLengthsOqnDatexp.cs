/*
 * Supplies expected fixed-width record lengths for RSF lines by record type, and builds one
 * compressed JSON file from three exported text files. The two length methods read one character
 * of the record, at an offset computed from the record's length, and return a list of candidate
 * lengths. That list is empty for an unknown type letter. AgregerRsfOqnDatexpToJson first
 * re-encodes the three source files into ANSI copies and reads each copy, taking its first
 * non-empty line as a header and the remaining lines as a list. It serializes each copy as one
 * object into a single JSON array, compresses that file, and finally deletes the ANSI copies.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Text;

using System.Linq;
using System.IO.Compression;

using DruidesClient.Common;
using DruidesClient.Models;
using System.Text.RegularExpressions;

using System.Threading;

namespace DruidesClient.Services
{
    // Service pour sérialiser les fichiers RSA pour MCO en format JSON
    public partial class McoAgregerJsonSrv
    {

        /// <summary>
        /// Retourne la longueur des champs RSF ACE selon le type d'enregistrement
        /// </summary>
        /// <param name="rsf">Enregistrement rsf</param>
        /// <param name="datesortie">Date de sortie</param>
        private List<int> GetRsfAceRefLength(string rsf, string datesortie)
        {
            List<int> ltmp = new List<int>();
            // The type letter is the single character at the offset TypeEnreg returns for this
            // record length, so the record must be long enough to contain that offset or Substring
            // throws ArgumentOutOfRangeException.
            switch (rsf.Substring(SharedAce.Utils.PositionRsfAceA.TypeEnreg(rsf.Length), 1))
            {
                // Each known letter yields four lengths: the first is always smaller and the other
                // three are equal. For example, a type A record yields 285, 310, 310, 310.
                case "A":
                    ltmp.Add(285);
                    ltmp.Add(310);
                    ltmp.Add(310);
                    ltmp.Add(310);
                    break;
                case "B":
                    ltmp.Add(155);
                    ltmp.Add(164);
                    ltmp.Add(164);
                    ltmp.Add(164);
                    break;
                case "C":
                    ltmp.Add(152);
                    ltmp.Add(161);
                    ltmp.Add(161);
                    ltmp.Add(161);
                    break;
                case "H":
                    ltmp.Add(119);
                    ltmp.Add(128);
                    ltmp.Add(128);
                    ltmp.Add(128);
                    break;
                case "L":
                    ltmp.Add(156);
                    ltmp.Add(165);
                    ltmp.Add(165);
                    ltmp.Add(165);
                    break;
                case "M":
                    ltmp.Add(128);
                    ltmp.Add(137);
                    ltmp.Add(137);
                    ltmp.Add(137);
                    break;
                case "P":
                    ltmp.Add(119);
                    ltmp.Add(128);
                    ltmp.Add(128);
                    ltmp.Add(128);
                    break;
            }
            // A letter not listed among the cases falls through the switch and an empty list is
            // returned, so callers must handle zero entries.
            return ltmp;
        }

        #region RSF_OQN

        /// <summary>
        /// Retourne la bonne longueur des champs pour la version RSF autorisée
        /// </summary>
        /// <param name="rsf">Enregistrement rsf</param>
        /// <param name="datesortie">Date de sortie</param>
        private List<int> GetRsfRefLength(string rsf, string datesortie)
        {
            List<int> ltmp = new List<int>();
            // The type letter is read at the offset the OQN position helper gives for this record
            // length. As in the ACE method, a record too short for that offset makes Substring
            // throw.
            switch (rsf.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.TypeEnreg(rsf.Length), 1))
            {
                case "A":
                    // datesortie is compared as text with eight-digit year-month-day literals, so
                    // it must use that same form for the ordering to follow the calendar. The four
                    // ranges share their end points and each test is independent. A date such as
                    // 20230401 therefore matches two ranges and adds two entries (241 then 257 for
                    // type A), 20230215 adds only 241, and a date before 20230101 or after
                    // 20991231 adds none.
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(241);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(257);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(257);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(257);
                    break;
                // For this type and every type below, all four ranges give the same length. The
                // result is one value for a date strictly inside a range, and the same value twice
                // at a shared end point such as 20240101.
                case "B":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(182);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(182);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(182);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(182);
                    break;
                case "C":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(167);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(167);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(167);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(167);
                    break;
                case "H":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(139);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(139);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(139);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(139);
                    break ;
                case "I":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(112);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(112);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(112);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(112);
                    break;
                case "L":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(176);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(176);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(176);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(176);
                    break;
                case "M":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(148);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(148);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(148);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(148);
                    break;
                case "P":
                    if (string.Compare(datesortie, "20230101") >= 0 && string.Compare(datesortie, "20230401") <= 0)
                        ltmp.Add(139);
                    if (string.Compare(datesortie, "20230401") >= 0 && string.Compare(datesortie, "20230701") <= 0)
                        ltmp.Add(139);
                    if (string.Compare(datesortie, "20230701") >= 0 && string.Compare(datesortie, "20240101") <= 0)
                        ltmp.Add(139);
                    if (string.Compare(datesortie, "20240101") >= 0 && string.Compare(datesortie, "20991231") <= 0)
                        ltmp.Add(139);
                    break;
            }
            // An unlisted type letter or a date outside every range leaves the list empty.
            return ltmp;
        }

        /// <summary>
        /// Runs synchronously. Any failure is thrown back to the caller after the finally block has
        /// removed the temporary ANSI files.
        /// </summary>
        public void AgregerRsfOqnDatexpToJson()
        {
            Dictionary<string, double> dsecc = new Dictionary<string, double>();
            _d0 = DateTime.Now;
            
            TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            string r = string.Empty;
            string line = string.Empty;
            bool first = true;
            // Counts the objects already written to the array across all files; it decides whether
            // a comma must precede the next object.
            int sbFirst = 0;
            // Maps each export type to the path of its ANSI copy; the key's name becomes the type
            // field of the matching JSON object.
            Dictionary<Models.Datexp, string> fichiersDatexp = new Dictionary<Models.Datexp, string>();
            try
            {
                
                #region génération des fichiers info UTF8 en ANSI car lecture sous java des TMAC exportés bug avec l'UTF8
                // Any previous ANSI copy is removed before any2ansi regenerates it from the source
                // file.
                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatientAnsi))
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatientAnsi);
                Utils.any2ansi(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient, McoInfos.RsfOqn.Datexp.FichierCarTCellsPatientAnsi);

                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierCarTCellsSuiviAnsi))
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierCarTCellsSuiviAnsi);
                Utils.any2ansi(McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi, McoInfos.RsfOqn.Datexp.FichierCarTCellsSuiviAnsi);

                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierMedCancerAnsi))
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierMedCancerAnsi);
                Utils.any2ansi(McoInfos.RsfOqn.Datexp.FichierMedCancer, McoInfos.RsfOqn.Datexp.FichierMedCancerAnsi);
                #endregion

                fichiersDatexp.Add(Models.Datexp.CARTCELLS_PATIENT, McoInfos.RsfOqn.Datexp.FichierCarTCellsPatientAnsi);
                fichiersDatexp.Add(Models.Datexp.CARTCELLS_SUIVI, McoInfos.RsfOqn.Datexp.FichierCarTCellsSuiviAnsi);
                fichiersDatexp.Add(Models.Datexp.MEDCANCER, McoInfos.RsfOqn.Datexp.FichierMedCancerAnsi);

                #region génération d'un seul fichier json pour ensuite le compresser
                // Both the plain JSON output and the GZip output from an earlier run are removed
                // first, so a run that fails before writing leaves neither file behind.
                if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDatexp))
                    File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDatexp);

                if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDatexpGZip))
                    File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDatexpGZip);

                // The output is written without a BOM, while the ANSI intermediates are read back
                // using the system ANSI encoding.
                using (StreamWriter outputFile = new StreamWriter(McoInfos.RsfOqn.FichierRegroupRsfDatexp, false, utf8WithoutBom))
                {
                    using (JsonTextWriter writer = new JsonTextWriter(outputFile))
                    {
                        JsonSerializer jsonSerializerv = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        // The array brackets are written through the writer, while every element
                        // between them goes in as raw text.
                        writer.WriteStartArray();  // [ 
                        foreach (KeyValuePair<Models.Datexp, string> kvp in fichiersDatexp)
                        {
                            // A missing ANSI copy is skipped, so it contributes no element to the
                            // array and does not advance sbFirst.
                            if (File.Exists(kvp.Value))
                            { 
                                using (StreamReader sr = new StreamReader(kvp.Value, Encoding.Default))
                                {
                                    // first and a fresh McoDatexps are reset for each file, so
                                    // each file's own first non-empty line becomes its header.
                                    first = true;
                                    McoDatexps mcodatexp = new McoDatexps();
                                    while ((line = sr.ReadLine()) != null)
                                    {
                                        // Every run of two or more whitespace characters is
                                        // removed outright while single spaces stay, so AB  CD E
                                        // becomes ABCD E. A leading U+FEFF byte-order mark
                                        // character is then stripped, which matters for a file's
                                        // first line.
                                        line = string.Join("", Regex.Split(line, @"\s{2,}")).TrimStart('\uFEFF');
                                        // Lines left empty by the cleanup, such as blank lines or
                                        // lines made only of two or more spaces or tabs, are
                                        // skipped and never become the header.
                                        if (line.Length > 0)
                                        {
                                            if (first)
                                            {
                                                mcodatexp.entete = line;
                                                mcodatexp.type = kvp.Key.ToString();
                                                first = false;
                                            }
                                            else
                                            {
                                                // The list is created on the first data line, so a
                                                // file holding only a header leaves datexps unset.
                                                if (mcodatexp.datexps == null)
                                                {
                                                    List<string> lignesDatexp = new List<string>();
                                                    lignesDatexp.Add(line);
                                                    mcodatexp.datexps = lignesDatexp;
                                                }
                                                else
                                                {
                                                    mcodatexp.datexps.Add(line);
                                                }
                                            }
                                        }
                                    }
                                    // A file that exists but has no non-empty line is still
                                    // serialized, as an object whose header and type were never
                                    // set.
                                    r = JsonConvert.SerializeObject(mcodatexp);
                                    // Objects are written raw, so JsonTextWriter inserts no commas
                                    // between them; the comma is placed by hand before every
                                    // object except the first.
                                    writer.WriteRaw((sbFirst != 0 ? "," : string.Empty) + r);
                                    // Incremented only after a write, so the comma test sees zero
                                    // just for the first object actually written.
                                    sbFirst = sbFirst + 1;
                                }
                            }
                        }
                        // The closing bracket pairs with WriteStartArray; when none of the three
                        // ANSI copies exists, the result is an empty array.
                        writer.WriteEndArray();  // ] 
                    }
                }
                // Compression runs only after both writers are disposed, so the JSON file is
                // flushed and closed on disk when Compress.CompressFile reads it.
                Compress.CompressFile(McoInfos.RsfOqn.FichierRegroupRsfDatexp, @"GZip", true);

                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dsecc.Clear();
                dsecc = null;
                fichiersDatexp.Clear();
                fichiersDatexp = null;

                #region delete fichier temporaire Ansi
                // The ANSI copies are deleted in the finally block, so they are removed whether
                // the aggregation succeeds or throws.
                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatientAnsi))
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatientAnsi);

                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierCarTCellsSuiviAnsi))
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierCarTCellsSuiviAnsi);

                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierMedCancerAnsi))
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierMedCancerAnsi);
                #endregion

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }
        #endregion
    }
}
