/*
 * Writes a JSON array of stay files to the output path by reading fixed-width text records back
 * from several source files, using byte offset and length pairs held in per-stay dictionaries. The
 * first loop takes each key of dicoRsf and gathers its billing lines. It then adds the matching
 * RSS lines from dicoRss, the unit codes looked up in dicoIUM, and the supplementary med, medacan
 * and DM lines found through dicoJoinRssAdmin. The second loop writes billing-only stays from
 * dicoRsfSansRss under generated sequential identifiers. All these dictionaries must be filled
 * before the call, and the med and medacan lists are emptied as they are consumed.
 */
using DruidesClient.Metier;
using DruidesClient.Models;
using Microsoft.IO;
using Newtonsoft.Json;
using SharedCommon;
using SharedRsfMcoOqn.Utils;
using SharedRss.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Creates or truncates ficEnSortie and returns only the error records for RSS units
        /// missing from dicoIUM. nbErrCreated is the number of errors already produced by earlier
        /// steps, so that the combined total stays under DruidesInfos.NbErrAgregMax. The method
        /// awaits nothing real and completes synchronously.
        /// </summary>
        public async Task<List<Record>> AgregAsync(string ficEnSortie, int nbErrCreated)
        {
            string Contenu = string.Empty;
            RecyclableMemoryStreamManager manager = new RecyclableMemoryStreamManager();

            string rsfaline = string.Empty;
            string numFact = string.Empty;
            string IUM = string.Empty;
            string RUM = string.Empty;
            string sexe = string.Empty;
            string codePostal = string.Empty;
            string numAdminSej = string.Empty;

            // Declared outside the loops, so it keeps the last parsed value across lines and
            // stays. A failed TryParseExact sets it to DateTime.MinValue.
            DateTime DateNaissance = DateTime.MinValue;
            // Each dossier goes out through WriteRaw, which inserts no separators. This flag makes
            // every object after the first carry a leading comma.
            bool first = true;
            // Set when a unit of the stay has no entry in dicoIUM. It makes the outer loop skip
            // that stay entirely.
            bool OKIUM = false;
            // UTF-8 without a BOM, used both to write the output and to decode every byte range
            // read from the inputs.
            var encoding = new UTF8Encoding(false);
            List<Record> lstErrAgreg = new List<Record>();
            using (FileStream sw = File.Open(ficEnSortie, FileMode.Create))
            using (StreamWriter fileWriting = new StreamWriter(sw, encoding))
            using (JsonTextWriter jsonWriter = new JsonTextWriter(fileWriting))
            {
                JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // The array opened here is closed by WriteEndArray after both loops. Objects are
                // written in between as raw text.
                jsonWriter.WriteStartArray();

                using BinaryReader rawRelFileReader = new BinaryReader(File.Open(McoInfos.RsfOqn.FichierRssAnsi, FileMode.Open, FileAccess.Read), encoding);
                using BinaryReader rsfFileReader = new BinaryReader(File.Open(McoInfos.RsfOqn.FichierRsfAnsi, FileMode.Open, FileAccess.Read), encoding);
                using BinaryReader medFileReader = File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMed) ? new BinaryReader(File.Open(McoInfos.RsfOqn.Fichcomp.FichierMedAnsi, FileMode.Open, FileAccess.Read), encoding) : null;
                using BinaryReader medacanFileReader = File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMedacan) ? new BinaryReader(File.Open(McoInfos.RsfOqn.Fichcomp.FichierMedacanAnsi, FileMode.Open, FileAccess.Read), encoding) : null;
                using BinaryReader dmintraghs = File.Exists(McoInfos.RsfOqn.Datexp.FichierDmIntraGhs) ? new BinaryReader(File.Open(McoInfos.RsfOqn.Datexp.FichierDmIntraGhsAnsi, FileMode.Open, FileAccess.Read), encoding) : null;

                // One iteration per stay key. The med, medacan and DM readers above are null when
                // their flag file does not exist, and their blocks below test for that file again
                // before reading.
                foreach (string ss in dicoRsf.Keys)
                {
                    McoRsfOqn rsfOqn = new McoRsfOqn();
                    McoRsfOqnDossier rsfOqnDossier = new McoRsfOqnDossier();
                    rsfOqn.dossier = rsfOqnDossier;
                    // The id starts as the key plus the Lire(97832) string. Each header line then
                    // appends its invoice number followed by Lire(70078).
                    rsfOqn.DossierId = ss + DruidesConstantes.Chaines.Lire(97832);

                    // Reset for each stay, because the flag is only ever set to true inside the
                    // RSS loop.
                    OKIUM = false;
                    foreach (string item in dicoRsf[ss])
                    {
                        // Each entry is split on the characters of Lire(102052). Part 0 is the
                        // byte offset in the RSF file and part 1 is the byte length to read.
                        string[] testsplit = item.Split(DruidesConstantes.Chaines.Lire(102052).ToCharArray());
                        rsfFileReader.BaseStream.Seek(Convert.ToInt64(testsplit[0]), SeekOrigin.Begin);
                        rsfaline = encoding.GetString(rsfFileReader.ReadBytes(Convert.ToInt32(testsplit[1])));
                        // Regex.Split followed by joining with an empty string removes every match
                        // of the Lire(97700) pattern. A leading BOM character is then trimmed.
                        rsfaline = String.Join("", Regex.Split(rsfaline, DruidesConstantes.Chaines.Lire(97700))).TrimStart('\uFEFF');

                        // Only lines whose first character equals Lire(97770) supply header
                        // fields, and a later such line overwrites an earlier one. Offsets come
                        // from PositionRsfA using the line length, so they follow the record's
                        // variant. The invoice number is trimmed, upper-cased and padded back to 9
                        // characters, for example " ab123" becomes "AB123    ".
                        if (rsfaline[0..1] == DruidesConstantes.Chaines.Lire(97770))
                        {
                            rsfOqn.DossierId += (numFact = rsfaline.Substring(PositionRsfA.NumFact(rsfaline.Length), 9).Trim().ToUpper().PadRight(9)) + DruidesConstantes.Chaines.Lire(70078);
                            // An unparsable date leaves madaEntree at DateTime.MinValue, and that
                            // value is still stored in the dossier.
                            DateTime.TryParseExact(rsfaline.Substring(PositionRsfA.DateEntree(rsfaline.Length), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime madaEntree);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRsfA.DateSortie(rsfaline.Length), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime madaSortie);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRsfA.DateNaissance(rsfaline.Length), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateNaissance);
                            sexe = rsfaline.Substring(PositionRsfA.Sexe(rsfaline.Length), 1);
                            codePostal = rsfaline.Substring(PositionRsfA.CodePostal(rsfaline.Length), 5);

                            rsfOqn.dossier.DateEntreeSejour = madaEntree;
                            rsfOqn.dossier.DateSortieSejour = madaSortie;
                            rsfOqn.dossier.DateNaissance = DateNaissance;
                            rsfOqn.dossier.Sexe = sexe;
                            rsfOqn.dossier.CodePostal = codePostal;
                        }

                        // Every line, whether or not it is a header line, is kept in read order.
                        rsfOqn.dossier.rsfs ??= new List<string>();
                        rsfOqn.dossier.rsfs.Add(rsfaline);
                    }

                    // Drops the trailing separator left after the last invoice number, when the
                    // last character of the id equals Lire(70078).
                    if (rsfOqn.DossierId[(rsfOqn.DossierId.Length - 1)..] == DruidesConstantes.Chaines.Lire(70078))
                        rsfOqn.DossierId = rsfOqn.DossierId[0..(rsfOqn.DossierId.Length - 1)];

                    // Stays with no RSS entry skip this block and keep the dates and identity
                    // taken from the header line.
                    if (dicoRss.ContainsKey(ss))
                    {
                        // These sentinels are replaced by the first real date. The stay then spans
                        // from the earliest unit entry to the latest unit exit, so units running
                        // 01/03–05/03 and 05/03–09/03 give a stay from 01/03 to 09/03.
                        DateTime minDateMadaEntree = DateTime.MaxValue;
                        DateTime maxDateMadaSortie = DateTime.MinValue;

                        // GetRange(0, Count) iterates over a shallow copy of the list.
                        foreach (string item in dicoRss[ss].GetRange(0, dicoRss[ss].Count()))
                        {
                            string[] testsplit = item.Split(DruidesConstantes.Chaines.Lire(102052).ToCharArray());
                            rawRelFileReader.BaseStream.Seek(Convert.ToInt64(testsplit[0]), SeekOrigin.Begin);
                            rsfaline = encoding.GetString(rawRelFileReader.ReadBytes(Convert.ToInt32(testsplit[1])));
                            rsfaline = String.Join("", Regex.Split(rsfaline, DruidesConstantes.Chaines.Lire(97700))).TrimStart('\uFEFF');

                            // Characters 9 to 11 give the IUM value, which selects the field
                            // layout in PositionRss. The unit code is trimmed and left-padded to 4
                            // characters, for example "12 " becomes "  12", and serves as the
                            // dicoIUM key.
                            IUM = rsfaline.Substring(9, 3);
                            RUM = rsfaline.Substring(PositionRss.GetCareUnitCode(IUM), 4).Trim().PadLeft(4);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRss.DateEntreeUm(IUM), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime UMDateEntree);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRss.DateSortieUm(IUM), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime UMDateSortie);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRss.DateNaissance(IUM), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateNaissance);
                            sexe = rsfaline.Substring(PositionRss.Sexe(IUM), 1);
                            codePostal = rsfaline.Substring(PositionRss.CodePostal(IUM), 5);
                            // Sex, postcode, birth date and this 20-character untrimmed number are
                            // overwritten by every RSS line, so the last line of the stay supplies
                            // them.
                            numAdminSej = rsfaline.Substring(PositionRss.NumAdminSej(IUM), 20);
                            rsfOqn.dossier.rums ??= new List<string>();
                            rsfOqn.dossier.rums.Add(rsfaline);

                            // A failed parse yields MinValue, which then becomes the minimum entry
                            // date.
                            if (UMDateEntree < minDateMadaEntree)
                                minDateMadaEntree = UMDateEntree;
                            if (UMDateSortie > maxDateMadaSortie)
                                maxDateMadaSortie = UMDateSortie;

                            // When none of the unit's codes starts with a two-character prefix in
                            // REF_AUTO_UM_GLOB, every code in hsIumPorteeGlobale is added first.
                            // The unit's own codes follow, and the Contains checks keep the list
                            // free of duplicates in insertion order.
                            if (dicoIUM.ContainsKey(RUM))
                            {
                                rsfOqn.dossier.iums ??= new List<string>();
                                if (dicoIUM.ContainsKey(RUM))
                                {
                                    if (dicoIUM[RUM].Select(ss => ss[0..2]).Intersect(REF_AUTO_UM_GLOB).Count() is 0)
                                    {
                                        foreach (var IUMs in hsIumPorteeGlobale)
                                            if (!rsfOqn.dossier.iums.Contains(IUMs))
                                                rsfOqn.dossier.iums.Add(IUMs);
                                    }

                                    foreach (var IUMsss in dicoIUM[RUM])
                                        if (!rsfOqn.dossier.iums.Contains(IUMsss))
                                            rsfOqn.dossier.iums.Add(IUMsss);
                                }
                            }
                            else
                            {
                                // The error record is created only while the total stays below the
                                // cap. The stay is dropped whether or not a record is created.
                                if (nbErrCreated + lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(rsfaline, DruidesConstantes.Chaines.Lire(99156), DruidesConstantes.Chaines.Lire(99908), DruidesConstantes.Chaines.Lire(164144), DruidesConstantes.Chaines.Lire(160542) + RUM + DruidesConstantes.Chaines.Lire(160558) + ss + DruidesConstantes.Chaines.Lire(164312)));
                                }
                                // Nulling the dossier and breaking stops the remaining RSS lines
                                // from being read. OKIUM then skips the med and DM steps and the
                                // write.
                                rsfOqn.dossier = null;
                                OKIUM = true;
                                break;
                            }
                        }
                        if (OKIUM) continue;

                        // Checks the whole combined list once more. If no code starts with a
                        // prefix in REF_AUTO_UM_GLOB, the global-scope codes are appended.
                        if (rsfOqn.dossier.iums != null)
                        {
                            if (rsfOqn.dossier.iums.Select(ss => ss[0..2]).Intersect(REF_AUTO_UM_GLOB).Count() is 0)
                            {
                                foreach (var IUMs in hsIumPorteeGlobale)
                                    if (!rsfOqn.dossier.iums.Contains(IUMs))
                                        rsfOqn.dossier.iums.Add(IUMs);
                            }
                        }

                        // The header values are replaced only if at least one exit date parsed.
                        // When every parse fails, max stays MinValue and the header dates remain.
                        if (maxDateMadaSortie != DateTime.MinValue && minDateMadaEntree != DateTime.MaxValue)
                        {
                            rsfOqn.dossier.DateEntreeSejour = minDateMadaEntree;
                            rsfOqn.dossier.DateSortieSejour = maxDateMadaSortie;
                            rsfOqn.dossier.DateNaissance = DateNaissance;
                            rsfOqn.dossier.Sexe = sexe;
                            rsfOqn.dossier.CodePostal = codePostal;
                            rsfOqn.dossier.NumAdminSej = numAdminSej;
                        }
                        // Only applies to stays whose exit is on or after dateStructUrg2023. Each
                        // unit line may be rewritten by TransposeRssProvenanceStructUrg, with IUM
                        // re-read per line for its own layout. The shared top flag, passed by ref,
                        // ends up in toptransposesu.
                        bool top = false;
                        if (rsfOqn.dossier.DateSortieSejour >= this.dateStructUrg2023)
                        {
                            if (rsfOqn.dossier.rums != null)
                            {
                                for (int i = 0; i < rsfOqn.dossier.rums.Count; i++)
                                {
                                    IUM = rsfOqn.dossier.rums[i].Substring(9, 3);
                                    rsfOqn.dossier.rums[i] = TransposeRssProvenanceStructUrg(rsfOqn.dossier.rums[i], IUM, ref top);
                                }
                            }
                            rsfOqn.dossier.toptransposesu = top;
                        }

                    }

                    // Med entries are reached through the admin key that dicoJoinRssAdmin maps
                    // from the stay key. Here part 1 is the offset and part 2 the length. Each
                    // entry is removed once read, which the GetRange copy allows, so another stay
                    // sharing the admin key does not receive it again.
                    if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMed) && dicoJoinRssAdmin.ContainsKey(ss) && dicoFichCompMed.ContainsKey(dicoJoinRssAdmin[ss]))
                    {
                        foreach (string item in dicoFichCompMed[dicoJoinRssAdmin[ss]].GetRange(0, dicoFichCompMed[dicoJoinRssAdmin[ss]].Count()))
                        {
                            string[] testsplit = item.Split(DruidesConstantes.Chaines.Lire(102052).ToCharArray());
                            medFileReader.BaseStream.Seek(Convert.ToInt64(testsplit[1]), SeekOrigin.Begin);
                            rsfaline = encoding.GetString(medFileReader.ReadBytes(Convert.ToInt32(testsplit[2])));
                            rsfaline = String.Join("", Regex.Split(rsfaline, DruidesConstantes.Chaines.Lire(97700))).TrimStart('\uFEFF');

                            rsfOqn.dossier.meds ??= new List<string>();
                            rsfOqn.dossier.meds.Add(rsfaline);
                            dicoFichCompMed[dicoJoinRssAdmin[ss]].Remove(item);
                        }
                    }
                    // Medacan lines are appended to the same meds list after any med lines and are
                    // consumed the same way.
                    if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMedacan) && dicoJoinRssAdmin.ContainsKey(ss) && dicoFichCompMedAcan.ContainsKey(dicoJoinRssAdmin[ss]))
                    {
                        foreach (string item in dicoFichCompMedAcan[dicoJoinRssAdmin[ss]].GetRange(0, dicoFichCompMedAcan[dicoJoinRssAdmin[ss]].Count()))
                        {
                            string[] testsplit = item.Split(DruidesConstantes.Chaines.Lire(102052).ToCharArray());
                            medacanFileReader.BaseStream.Seek(Convert.ToInt64(testsplit[1]), SeekOrigin.Begin);
                            rsfaline = encoding.GetString(medacanFileReader.ReadBytes(Convert.ToInt32(testsplit[2])));
                            rsfaline = String.Join("", Regex.Split(rsfaline, DruidesConstantes.Chaines.Lire(97700))).TrimStart('\uFEFF');
                            rsfOqn.dossier.meds ??= new List<string>();
                            rsfOqn.dossier.meds.Add(rsfaline);
                            dicoFichCompMedAcan[dicoJoinRssAdmin[ss]].Remove(item);
                        }
                    }

                    // DM entries use part 0 as the offset and part 1 as the length. Unlike the med
                    // entries, they are not removed, so every stay that maps to the same admin key
                    // receives them.
                    if (dmintraghs != null && File.Exists(McoInfos.RsfOqn.Datexp.FichierDmIntraGhs) && dicoJoinRssAdmin.ContainsKey(ss) && dicoDatexpDmIntraGhs.ContainsKey(dicoJoinRssAdmin[ss]))
                    {
                        foreach (string item in dicoDatexpDmIntraGhs[dicoJoinRssAdmin[ss]].GetRange(0, dicoDatexpDmIntraGhs[dicoJoinRssAdmin[ss]].Count()))
                        {
                            string[] split = item.Split(DruidesConstantes.Chaines.Lire(102052).ToCharArray());
                            dmintraghs.BaseStream.Seek(Convert.ToInt64(split[0]), SeekOrigin.Begin);
                            rsfaline = encoding.GetString(dmintraghs.ReadBytes(Convert.ToInt32(split[1])));
                            rsfaline = String.Join("", Regex.Split(rsfaline, DruidesConstantes.Chaines.Lire(97700))).TrimStart('\uFEFF');
                            rsfOqn.dossier.dmintraghs ??= new List<string>();
                            rsfOqn.dossier.dmintraghs.Add(rsfaline);
                        }
                    }

                    Tick(ref time, DruidesConstantes.Chaines.Lire(161346));

                    // A dossier nulled by an unknown unit is not written. Others are serialized
                    // with JsonConvert's default settings and appended as raw text.
                    if (rsfOqn.dossier != null)
                    {
                        Contenu = JsonConvert.SerializeObject(rsfOqn);
                        jsonWriter.WriteRaw((first ? string.Empty : ",") + Contenu);
                        first = false;
                    }

                    rsfOqn = null;
                    Tick(ref time, DruidesConstantes.Chaines.Lire(161418));
                }

                // Sequence number for billing-only stays. It starts at 1 and is formatted to 16
                // digits.
                int dossPresents = 1;

                // Second pass over stays that have billing lines but no RSS. No unit lookup or
                // error check applies, and every key produces one written object.
                var items = this.dicoRsfSansRss.Keys;
                foreach (string ss in items)
                {
                    McoRsfOqn rsfOqn = new McoRsfOqn();
                    McoRsfOqnDossier rsfOqnDossier = new McoRsfOqnDossier();
                    rsfOqn.dossier = rsfOqnDossier;
                    // The id stays Lire(97832) unless a header line is found. A header line sets
                    // it to Lire(122606) plus the 16-digit counter, then Lire(97832), then the
                    // invoice number, so counter 3 gives "0000000000000003" in the middle.
                    rsfOqn.DossierId = DruidesConstantes.Chaines.Lire(97832);
                    foreach (string item in dicoRsfSansRss[ss])
                    {
                        string[] testsplit = item.Split(DruidesConstantes.Chaines.Lire(102052).ToCharArray());
                        rsfFileReader.BaseStream.Seek(Convert.ToInt64(testsplit[0]), SeekOrigin.Begin);
                        rsfaline = encoding.GetString(rsfFileReader.ReadBytes(Convert.ToInt32(testsplit[1])));
                        rsfaline = String.Join("", Regex.Split(rsfaline, DruidesConstantes.Chaines.Lire(97700))).TrimStart('\uFEFF');
                        if (rsfaline[0..1] == DruidesConstantes.Chaines.Lire(97770))
                        {
                            numFact = rsfaline.Substring(PositionRsfA.NumFact(rsfaline.Length), 9).Trim().ToUpper().PadRight(9);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRsfA.DateEntree(rsfaline.Length), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime madaEntree);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRsfA.DateSortie(rsfaline.Length), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime madaSortie);
                            DateTime.TryParseExact(rsfaline.Substring(PositionRsfA.DateNaissance(rsfaline.Length), 8), DruidesConstantes.Chaines.Lire(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateNaissance);
                            sexe = rsfaline.Substring(PositionRsfA.Sexe(rsfaline.Length), 1);
                            codePostal = rsfaline.Substring(PositionRsfA.CodePostal(rsfaline.Length), 5);

                            rsfOqn.dossier.DateEntreeSejour = madaEntree;
                            rsfOqn.dossier.DateSortieSejour = madaSortie;
                            rsfOqn.dossier.DateNaissance = DateNaissance;
                            rsfOqn.dossier.Sexe = sexe;
                            rsfOqn.dossier.CodePostal = codePostal;
                            rsfOqn.DossierId = DruidesConstantes.Chaines.Lire(122606) + (dossPresents).ToString().PadLeft(16, '0') + DruidesConstantes.Chaines.Lire(97832) + numFact;
                        }

                        rsfOqn.dossier.rsfs ??= new List<string>();
                        // The position depends on the line's first character and its length. The
                        // 20 characters starting there are replaced by Lire(122606) and the padded
                        // counter, so every line of the stay carries the generated number.
                        int positionNumFact = RecherchePositionNumRssParTypeRsfOqn(rsfaline[0..1], rsfaline.Length);
                        rsfOqn.dossier.rsfs.Add(rsfaline[0..positionNumFact] + DruidesConstantes.Chaines.Lire(122606) + (dossPresents).ToString().PadLeft(16, '0') + rsfaline[(positionNumFact + 20)..]);

                    }
                    // Incremented once per key, even when no header line was seen, so numbering
                    // follows key order.
                    dossPresents++;
                    Contenu = JsonConvert.SerializeObject(rsfOqn);
                    jsonWriter.WriteRaw((first ? string.Empty : ",") + Contenu);
                    first = false;

                    rsfOqn = null;
                    Tick(ref time, DruidesConstantes.Chaines.Lire(161418));
                }

                // Closes the array. The readers and writers are disposed when this block ends.
                jsonWriter.WriteEndArray();
            }

            await Task.CompletedTask;
            // Contains only errors from the first loop, because the billing-only loop never adds
            // one.
            return lstErrAgreg;
        }
    }
}
