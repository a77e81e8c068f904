/*
 * Streams a JSON array into the output file, with one object per key of dicoRss. It builds each
 * object by reading records back from several source files at byte offsets kept in the class's
 * position dictionaries. Summary lines are grouped into stays by their normalised number, their
 * date ranges are merged and their care-unit codes are mapped through dicoIUM; a stay whose code
 * is unknown is dropped and reported. Each id then gets a linked record from the AnoHosp file, or
 * a signed placeholder, and complementary records are attached to the stay whose dates cover them.
 * Readers are opened once before the loop and closed in the finally block.
 */
using Quatevia.Magiclib;
using DruidesClient.Models;
using Equin.ApplicationFramework;
using Microsoft.IO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Quatevia.Druides.MiWig;
using SharedAtuMcoDgf;
using SharedDipMcoDgf;
using SharedDmiMcoDgf;
using SharedMaisnaisMcoDgf;
using SharedMedCancerMcoDgf;
using SharedMedCancerMcoOqn;
using SharedMedMcoDgf;
using SharedMedMcoOqn;
using SharedPieMcoDgf;
using SharedPorgMcoDgf;
using SharedRsfMcoOqn;
using SharedTransMcoDgf;
using SharedIvgMcoDgf;
using PositionRss = SharedRss.Utils.PositionRss;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Writes the JSON file named by ficEnSortie and returns the error and anomaly records
        /// raised along the way. nbErrCreated is the number of records the caller already holds. It
        /// is added to listrecord.Count before every new record, so that the combined total stays
        /// below DruidesInfos.NbErrAgregMax. Reaching that cap only stops reporting: rejected stays
        /// are still left out of the output.
        /// </summary>
        public async Task<List<Record>> WriteColJsonMco(string ficEnSortie, int nbErrCreated)
        {
            // All readers are declared before the try so that the finally block can reach them.
            // Each one stays null unless its file is opened, and the finally block checks for that
            // before closing it.
            BinaryReader brRss = null;
            BinaryReader brAnohosp = null;
            BinaryReader brMed = null;
            BinaryReader brMedapac = null;
            BinaryReader brDmi = null;
            BinaryReader brPo = null;
            BinaryReader brPie = null;
            BinaryReader brDip = null;
            BinaryReader brIvg = null;
            BinaryReader brMedCancer = null;
            BinaryReader brTransp = null;
            BinaryReader brImmuno = null;
            // Collects the records returned to the caller. Its count also takes part in the cap
            // test made before each new record is added.
            List<Record> listrecord = new List<Record>();
            try
            {
                // Holds the text of the last record read from any source. Later sections reuse it,
                // so its value at any point depends on which read ran last; the AnoHosp anomaly
                // below is built from it.
                string rssRead = string.Empty;
                RecyclableMemoryStreamManager manager = new RecyclableMemoryStreamManager();
                string buffer;
                // After the summary loop, numrss still holds the number of the last summary read
                // for the current id. The complementary sections test it against the rejected list
                // before using their fallback.
                string numrss = string.Empty;
                string iums = "";
                string bufferSexe = string.Empty;
                string bufferModeSortieRumTr = string.Empty;
                string bufferModeEntreeRumTr = string.Empty;
                // isrsfanc marks that the current summary's stay was rejected. ismdpen marks that
                // a complementary record found a stay by date. Both flags are reset before each
                // use.
                bool isrsfanc = false;
                bool ismdpen = false;
                // UTF-8 without a byte order mark is used both to write the output and to decode
                // the byte slices read from the source files. Decoding a slice with GetString does
                // not strip a mark, so every read below trims U+FEFF itself.
                var encode = new UTF8Encoding(false);
                // FileMode.Create truncates any existing file of that name. The three nested
                // usings close the JSON writer, the stream writer and the file in reverse order,
                // after the closing bracket has been written.
                using (var fic = File.Open(ficEnSortie, FileMode.Create))
                using (var writer = new StreamWriter(fic, encode))
                using (JsonTextWriter jWriter = new JsonTextWriter(writer))
                {
                    var jSer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                    // Objects are appended raw inside this array, so the JSON writer itself only
                    // emits the opening and closing brackets.
                    jWriter.WriteStartArray();

                    // These two files are required. File.Open with FileMode.Open throws if either
                    // one is missing, and the exception then leaves the method through the finally
                    // block, which closes any reader already opened.
                    brAnohosp = new BinaryReader(File.Open(McoInfos.SejoursLamda.FichierAnoHosp, FileMode.Open, FileAccess.Read), encode);
                    brRss = new BinaryReader(File.Open(McoInfos.SejoursLamda.FichierRss, FileMode.Open, FileAccess.Read), encode);

                    // Each optional reader is opened only if its file exists at this point. The
                    // matching section in the loop checks File.Exists again before it uses the
                    // reader.
                    brMed = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMed)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierMed, FileMode.Open, FileAccess.Read), encode)
                        : null;

                    // The second medication file is opened only when the DOUBLEFICHIERS option is
                    // set, which is the same pair of conditions its section checks later.
                    if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedapac) && McoInfos.SejoursLamda.optionMed == OptionMed.DOUBLEFICHIERS)
                        brMedapac = new BinaryReader(
                            File.Open(McoInfos.SejoursLamda.Fichcomp.FichierMedapac, FileMode.Open, FileAccess.Read),
                            encode);

                    brDmi = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDmi)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierDmi, FileMode.Open, FileAccess.Read), encode)
                        : null;

                    brPo = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPo)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierPo, FileMode.Open, FileAccess.Read), encode)
                        : null;

                    brPie = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPie)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierPie, FileMode.Open, FileAccess.Read), encode)
                        : null;

                    brDip = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDip)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierDip, FileMode.Open, FileAccess.Read), encode)
                        : null;
                    // This reader opens for any year, but its section below also requires
                    // DruidesInfos.Annee to equal "2023".
                    brIvg = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierIvg)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierIvg, FileMode.Open, FileAccess.Read), encode)
                        : null;
                    brMedCancer = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedacan)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierMedacan, FileMode.Open, FileAccess.Read), encode)
                        : null;
                    brTransp = File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierTransp)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierTransp, FileMode.Open, FileAccess.Read), encode)
                        : null;
                    // This path is taken from Datexp rather than Fichcomp, and the position
                    // entries for this file carry no date field.
                    brImmuno = File.Exists(McoInfos.SejoursLamda.Datexp.FichierImmuno)
                        ? new BinaryReader(File.Open(McoInfos.SejoursLamda.Datexp.FichierImmuno, FileMode.Open, FileAccess.Read), encode)
                        : null;

                    // Keeps the comma separator off the first element. It becomes false only
                    // when an object is actually written, so skipped entries add no stray comma.
                    bool flapremier = true;
                    _d0 = DateTime.Now;
                    // Each key groups the position entries of the summary lines that share one
                    // listDossiersId. A key yields at most one array object, written only if at
                    // least one stay survives. The order of the output follows the dictionary's
                    // enumeration order.
                    foreach (var id in dicoRss.Keys)
                    {
                        // A fresh object is built for each id and released after it is written, so
                        // nothing carries over from one id to the next.
                        McoSejourLamda mcoSej = new McoSejourLamda
                        {
                            listDossiersId = id
                        };
                        var setdossier = new List<McoSejourLamdaDossier>();
                        mcoSej.dossiers = setdossier;
                        // Numbers of the stays rejected for this id. Any summary whose number is
                        // listed is skipped, and the complementary sections skip their first-stay
                        // fallback when numrss is listed.
                        var list = new List<string>();
                        foreach (var ligneErrorListe in dicoRss[id])
                        {
                            // Reset for each summary, so that the rejection of an earlier summary
                            // cannot stop this one from being added.
                            isrsfanc = false;
                            // The entry is split on each character of BdFix.sepPosRecord. Part 0
                            // is the byte offset in the RSS file and part 1 is the byte length.
                            string[] output = ligneErrorListe.Split(BdFix.sepPosRecord.ToCharArray());

                            // Entries need not be in file order, so each read seeks from the start
                            // of the stream.
                            brRss.BaseStream.Seek(
                                Convert.ToInt64(output[0]),
                                SeekOrigin.Begin);
                            // ReadBytes returns fewer bytes if the stream ends early, and a short
                            // record then gives a shorter string.
                            rssRead = encode.GetString(brRss.ReadBytes(Convert.ToInt32(output[1])));
                            // Removing every CR, LF or CRLF inside the slice keeps the fixed
                            // column positions valid. For example, a slice that ends in CRLF loses
                            // those two characters. Trimming the mark only matters for a record at
                            // the very start of the file.
                            rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                .TrimStart('\ufeff');
                            // The three characters at index 9 are passed to every PositionRss call
                            // to choose the column offsets for this line. Lines with different
                            // values there are therefore read with different layouts.
                            buffer = rssRead.Substring(9, 3);
                            // Trimmed, upper-cased and padded to 20 so that the same number with
                            // different case or spacing still gives equal keys. The same
                            // normalisation is repeated where the stay's first summary is read below.
                            numrss = rssRead.Substring(PositionRss.NumRss(buffer), 20).Trim().ToUpper().PadRight(20);
                            // The code is trimmed and then left-padded to four characters, which
                            // is the form used as the dicoIUM lookup key below. For example, " 12
                            // " becomes "12" and then "  12".
                            iums = rssRead.Substring(PositionRss.GetCareUnitCode(buffer), 4).Trim().PadLeft(4, ' ');
                            // Dates are parsed as yyyyMMdd with the invariant culture. A failed
                            // parse leaves DateTime.MinValue without any error, and that value
                            // then takes part in the minimum and maximum merges below.
                            DateTime.TryParseExact(rssRead.Substring(PositionRss.DateEntreeUm(buffer), 8), "yyyyMMdd",
                                CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtEUm);
                            DateTime.TryParseExact(rssRead.Substring(PositionRss.DateSortieUm(buffer), 8), "yyyyMMdd",
                                CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtSUm);
                            DateTime.TryParseExact(rssRead.Substring(PositionRss.DateNaissance(buffer), 8), "yyyyMMdd",
                                CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtSNais);
                            // Single characters read at positions that depend on the layout. The
                            // exit mode is later compared with "9" to set the death flag.
                            bufferSexe = rssRead.Substring(PositionRss.Sexe(buffer), 1);
                            bufferModeSortieRumTr = rssRead.Substring(PositionRss.ModeSortie(buffer), 1);
                            bufferModeEntreeRumTr = rssRead.Substring(PositionRss.ModeEntree(buffer), 1);

                            // A summary of a stay already rejected for this id is ignored
                            // entirely, so a later summary cannot bring that stay back.
                            if (!list.Contains(numrss))
                            {
                                // Stays true when no existing stay matches, which leads to a new
                                // stay being created. It is cleared both on a match and on a
                                // rejection, so a rejected stay is not rebuilt from the same
                                // summary.
                                bool isdossierpresentfound = true;
                                foreach (var seq in mcoSej.dossiers)
                                {
                                    // Stays are matched by the number in their first summary,
                                    // normalised the same way as numrss. The columns are located
                                    // using the current line's layout code.
                                    if (seq.rums.Count > 0 &&
                                        seq.rums[0].Substring(PositionRss.NumRss(buffer), 20).Trim().ToUpper().PadRight(20) ==
                                        numrss)
                                    {
                                        isdossierpresentfound = false;
                                        // Summaries are kept in the order they are read, and the
                                        // first one remains the stay's matching key.
                                        seq.rums.Add(rssRead);
                                        // The stay's date range can only widen. For example, a
                                        // stay from 2023-03-05 to 2023-03-08 that receives a
                                        // summary from 2023-03-02 to 2023-03-05 ends up running
                                        // from 2023-03-02 to 2023-03-08. The birth date is taken
                                        // from whichever summary gives the earliest entry.
                                        if (dtEUm < seq.DateEntree)
                                        {
                                            seq.DateEntree = dtEUm;
                                            seq.DateNaissance = dtSNais;
                                        }

                                        if (dtSUm > seq.DateSortie)
                                            seq.DateSortie = dtSUm;

                                        // Once set, the death flag stays set. As for a new stay,
                                        // only exit mode "9" is checked.
                                        seq.EstDecede |= bufferModeSortieRumTr == "9";
                                        //ici bizarrement on ajoute juste les uf du rum traité, is_all est chargé pour le 1er rum
                                        //mais pas pour les suivants donc on ne prendrait que ces uf la si on ne fait pas cela
                                        if (dicoIUM.ContainsKey(iums))
                                        {
                                            // Adds each mapped code not yet present, so a unit
                                            // that repeats across several summaries gives no
                                            // duplicate codes.
                                            foreach (var ium in dicoIUM[iums])
                                                if (!seq.iums.Contains(ium))
                                                    seq.iums.Add(ium);
                                        }
                                        else
                                        {
                                            // A new record is added only while nbErrCreated plus
                                            // the records already in listrecord is below
                                            // DruidesInfos.NbErrAgregMax. With a cap of 100, 98
                                            // earlier records and 2 here, this record is dropped,
                                            // but the stay is still rejected.
                                            if (nbErrCreated + listrecord.Count < DruidesInfos.NbErrAgregMax) listrecord.Add(CreateRecord(rssRead,
                                                "RSS", "Erreur", "Cet Ium n'est pas présent dans l'ImportUm",
                                                "Signalez cette erreurpour bénéficier d'une assistance.) Ium recherché : " + iums +
                                                ", dossier : " + numrss + " non inclus dans le résultat)"));
                                            // The whole stay is removed, including the summaries
                                            // merged into it before this one. Its number is listed
                                            // so that later summaries of it are skipped.
                                            list.Add(numrss);
                                            mcoSej.dossiers.Remove(seq);
                                            isrsfanc = true;
                                            // Leaving the loop here is required. mcoSej.dossiers
                                            // was just changed while being enumerated, and the
                                            // next iteration would throw
                                            // InvalidOperationException.
                                            break;
                                        }
                                    }
                                }

                                if (isdossierpresentfound)
                                {
                                    // No earlier summary with this number exists for this id, so
                                    // this summary starts a new stay. Its dates, birth date and
                                    // sex come from this summary alone.
                                    McoSejourLamdaDossier mSejourDossier = new McoSejourLamdaDossier(numrss);
                                    mSejourDossier.rums.Add(rssRead);
                                    mSejourDossier.DateEntree = dtEUm;
                                    mSejourDossier.DateSortie = dtSUm;
                                    mSejourDossier.DateNaissance = dtSNais;
                                    mSejourDossier.Sexe = bufferSexe;
                                    {
                                        // At creation, only exit mode "9" sets the flag. Summaries
                                        // merged later can set it, but they never clear it.
                                        if (bufferModeSortieRumTr == "9")
                                            mSejourDossier.EstDecede = true;
                                        else
                                            mSejourDossier.EstDecede = false;
                                    }
                                    {
                                        // Uses the same mapping as for a merged summary. An
                                        // unknown code rejects the new stay before it is ever
                                        // added to the set.
                                        if (dicoIUM.ContainsKey(iums))
                                        {
                                            foreach (var ium in dicoIUM[iums])
                                                if (!mSejourDossier.iums.Contains(ium))
                                                    mSejourDossier.iums.Add(ium);
                                        }
                                        else
                                        {
                                            if (nbErrCreated + listrecord.Count < DruidesInfos.NbErrAgregMax) listrecord.Add(CreateRecord(rssRead,
                                                "RSS", "Erreur", "Cet Ium n'est pas présent dans l'ImportUm",
                                                "Signalez cette erreurpour bénéficier d'une assistance.) Ium recherché : " + iums +
                                                ", dossier : " + numrss + " non inclus dans le résultat)"));
                                            // Listed so that later summaries with this number are
                                            // skipped as well.
                                            list.Add(numrss);
                                            isrsfanc = true;
                                        }
                                    }
                                    // The stay joins the set only when its care-unit code was
                                    // found in dicoIUM.
                                    if (!isrsfanc) mcoSej.dossiers.Add(mSejourDossier);
                                }
                            }
                        }
                        //A la fin on finalise l'extraction des IUm
                        foreach (var dossier in mcoSej.dossiers)
                        {
                            // Sans ium de portée globale automatique, on ajoute les ium de portée globale
                            if (dossier.iums != null &&
                                dossier.iums.Select(ium => ium.Trim()).Intersect(REF_AUTO_UM_GLOB).Count() == 0)
                                foreach (var ivg in hsIumPorteeGlobale)
                                {
                                    // Reached only when none of the stay's trimmed codes is in
                                    // REF_AUTO_UM_GLOB. Each code of hsIumPorteeGlobale that the
                                    // stay lacks is then appended. A stay that already holds one
                                    // of those codes keeps its list as it is.
                                    if (!dossier.iums.Contains(ivg))
                                        dossier.iums.Add(ivg);
                                }
                        }
                        #region stuctureUrgence
                        // Passed by reference to every call below, so this one flag is shared by
                        // all stays of the id.
                        bool isImpacted = false;
                        foreach (var sejour in mcoSej.dossiers)
                        {
                            //appel de la méthode avant la confection des listes : il se peut que la date de structure PU ne soit pas
                            //la même que la dès structure, or un dossier est consitué de RUMs qui peuvent avoir considérées comme
                            //différents (mais sur le même mois/dossier)
                            if (sejour.DateSortie >= dateStructUrg2023)
                                for (int rumTrCnt = 0; rumTrCnt < sejour.rums.Count; rumTrCnt++)
                                {
                                    // Each summary is read with its own layout code, because
                                    // summaries merged into one stay need not share it.
                                    buffer = sejour.rums[rumTrCnt].Substring(9, 3);
                                    // Runs only for stays whose exit date is on or after
                                    // dateStructUrg2023. It replaces each summary text in the list
                                    // in place, before any later section uses the summaries.
                                    sejour.rums[rumTrCnt] = TransposeRssProvenanceStructUrg(sejour.rums[rumTrCnt], buffer, ref isImpacted);
                                }
                        }
                        #endregion
                        #region Anohosp
                        // Tick is called with the shared time field between each phase of the
                        // per-id loop.
                        Tick(ref time, "123456789");

                        // There is at most one linked record per id. Its entry holds the offset in
                        // part 0 and the length in part 1, and it is read the same way as a
                        // summary.
                        if (dicoAnohosp.ContainsKey(mcoSej.listDossiersId))
                        {
                            var output = dicoAnohosp[mcoSej.listDossiersId].Split(BdFix.sepPosRecord.ToCharArray());
                            brAnohosp.BaseStream.Seek(
                                Convert.ToInt64(output[0]),
                                SeekOrigin.Begin);
                            rssRead = encode.GetString(brAnohosp.ReadBytes(Convert.ToInt32(output[1])));
                            rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                .TrimStart('\ufeff');
                            // The same linked text is given to every stay of the id.
                            foreach (var dossier in mcoSej.dossiers)
                                dossier.anohosp = rssRead;
                        }
                        else //pas d'ano
                        {
                            {
                                #region generationCleAnohosp

                                // No linked record exists for this id, so a placeholder made of
                                // fixed-length filler blocks is built instead, with the pieces
                                // joined in this order.
                                var anoDOS = "anoDOS123456789"; //id du dossier
                                anoDOS += new string('9', 4); //date rejet
                                anoDOS += new string('X', 17); //date naissance
                                anoDOS += new string('X', 20); //numero rss
                                anoDOS += new string('X', 1873);
                                // MagicSign_8 is computed over the filler text. Eight X characters
                                // and that result are then placed in front of it.
                                var magicSign = MagicSign.MagicSign_8(anoDOS);
                                anoDOS = new string('X', 8) + magicSign +
                                         anoDOS; //ajout du bloc X et du magicsign pour extraction future
                                #endregion
                                // The record carries whatever rssRead last held, which is the last
                                // summary read, and the id padded on the left to 20 characters.
                                // The same cap applies as for the care-unit errors.
                                if (nbErrCreated + listrecord.Count < DruidesInfos.NbErrAgregMax) listrecord.Add(
                                         CreateRecord(rssRead,
                                        "ANOHOSP", "Anomalie",
                                        "Issue de l'ano n'est pas présent dans AnoHosp",
                                        "Signalez cette erreur pour bénéficier d'une assistance.) Issue recherchée : " +
                                        mcoSej.listDossiersId.PadLeft(20, ' ') + ", non incluse dans le résultat)"));
                                // Every stay of the id receives the same placeholder. When no
                                // stays are left, this loop does nothing.
                                foreach (var dossier in mcoSej.dossiers)
                                    dossier.anohosp = anoDOS;
                            }
                        }
                        #endregion
                        #region ficMed

                        Tick(ref time, "123456789");

                        // This check matches the one that opened brMed before the loop. The
                        // section is skipped for ids that have no pending medication entries.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMed))
                            if (dicoFichCompMed.ContainsKey(mcoSej.listDossiersId))
                            {
                                // The loop runs over a copy made by GetRange, because matched
                                // entries are removed from the dictionary's list inside it.
                                // Enumerating the live list would throw as soon as it changed.
                                foreach (var seq in dicoFichCompMed[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompMed[mcoSej.listDossiersId].Count()))
                                {
                                    // Complementary entries have three parts: a yyyyMMdd date, the
                                    // byte offset and the byte length.
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                    brMed.BaseStream.Seek(
                                    Convert.ToInt64(output[1]),
                                                SeekOrigin.Begin);
                                    rssRead = encode.GetString(brMed.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    // The record goes to the first stay, in list order, whose
                                    // entry and exit dates include its date, with both ends
                                    // included. For example, with stays from 2023-03-01 to
                                    // 2023-03-10 and from 2023-03-12 to 2023-03-20, a record dated
                                    // 20230315 goes to the second stay, while 20230311 matches
                                    // neither.
                                    foreach (var dossier in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtMed)
                                            && dtMed >= dossier.DateEntree
                                            && dtMed <= dossier.DateSortie)
                                        {
                                            dossier.meds ??= new List<string>();
                                            dossier.meds.Add(rssRead);
                                            // Only date-matched entries leave the pending list.
                                            // Entries handled by the fallback below remain in it.
                                            dicoFichCompMed[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }

                                    // Fallback for an entry that no stay covers, including one
                                    // whose date fails to parse. It goes to the first stay unless
                                    // numrss, the last summary read for this id, belongs to a
                                    // rejected stay.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.meds ??= new List<string>();
                                            dsr.meds.Add(rssRead);
                                        }
                                    }
                                }
                            }
                        #endregion MED

                        #region ficMedApac

                        Tick(ref time, "123456789");

                        // Runs only when the second medication file exists and the DOUBLEFICHIERS
                        // option is set, which are the conditions under which brMedapac was
                        // opened.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedapac))
                            if (McoInfos.SejoursLamda.optionMed == OptionMed.DOUBLEFICHIERS)
                                if (dicoFichCompMedAtu.ContainsKey(mcoSej.listDossiersId))
                                {
                                    // Uses the same copy-then-remove pattern as the first
                                    // medication file, but on the lists in dicoFichCompMedAtu.
                                    foreach (var seq in dicoFichCompMedAtu[mcoSej.listDossiersId].GetRange(0,
                                                 dicoFichCompMedAtu[mcoSej.listDossiersId].Count()))
                                    {
                                        var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                        brMedapac.BaseStream.Seek(
                                            Convert.ToInt64(output[1]),
                                            SeekOrigin.Begin);
                                        rssRead = encode.GetString(brMedapac.ReadBytes(Convert.ToInt32(output[2])));
                                        rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                            .TrimStart('\ufeff');
                                        ismdpen = false;
                                        foreach (var dossier in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                            if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                    DateTimeStyles.None, out var dtMed)
                                                && dtMed >= dossier.DateEntree
                                                && dtMed <= dossier.DateSortie)
                                            {
                                                // These records share the meds list with the first
                                                // medication file and are appended after any records
                                                // already added there.
                                                dossier.meds ??= new List<string>();
                                                dossier.meds.Add(rssRead);
                                                dicoFichCompMedAtu[mcoSej.listDossiersId].Remove(seq);
                                                ismdpen = true;
                                                break;
                                            }

                                        // Unmatched entries fall back to the first stay under the
                                        // same numrss rule as for the first medication file.
                                        if (!list.Contains(numrss))
                                        {
                                            var dsr = mcoSej.dossiers.First();
                                            if (!ismdpen)
                                            {
                                                dsr.meds ??= new List<string>();
                                                dsr.meds.Add(rssRead);
                                            }
                                        }
                                    }
                                }

                        #endregion

                        #region fichDmi

                        Tick(ref time, "123456789");

                        // Uses the same date matching as for medications, with the records stored
                        // in dmis.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDmi))
                            if (dicoFichCompDmi.ContainsKey(mcoSej.listDossiersId))
                            {
                                // Iterates a copy, because matched entries are removed from
                                // dicoFichCompDmi during the loop.
                                foreach (var seq in dicoFichCompDmi[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompDmi[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                    brDmi.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brDmi.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    foreach (var seq2 in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtDmi)
                                            && dtDmi >= seq2.DateEntree
                                            && dtDmi <= seq2.DateSortie)
                                        {
                                            // The list is created on first use, so a stay that
                                            // gets no such record keeps dmis null.
                                            if (seq2.dmis == null)
                                                seq2.dmis = new List<string>();
                                            seq2.dmis.Add(rssRead);
                                            // A matched entry leaves the pending list; an entry
                                            // handled by the fallback stays in it.
                                            dicoFichCompDmi[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }
                                    // Unmatched entries go to the first stay unless the last
                                    // summary's number is in the rejected list.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.dmis ??= new List<string>();
                                            dsr.dmis.Add(rssRead);
                                        }
                                    }
                                }
                            }

                        #endregion

                        #region fichPo

                        Tick(ref time, "123456789");

                        // Uses the same pattern for this file, storing the records in porgs.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPo))
                            if (dicoFichCompPo.ContainsKey(mcoSej.listDossiersId))
                            {
                                foreach (var seq in dicoFichCompPo[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompPo[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                    brPo.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brPo.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    // The date test works on the merged range. A stay whose entry
                                    // date stayed at MinValue after a failed parse therefore
                                    // covers every record dated up to its exit date.
                                    foreach (var seq2 in
                                             mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtPo)
                                            && dtPo >= seq2.DateEntree
                                            && dtPo <= seq2.DateSortie)
                                        {
                                            // Created on first use, as for the other complementary
                                            // lists.
                                            if (seq2.porgs == null)
                                                seq2.porgs = new List<string>();
                                            seq2.porgs.Add(rssRead);
                                            dicoFichCompPo[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }

                                    // Same fallback to the first stay as in the sections above.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.porgs ??= new List<string>();
                                            dsr.porgs.Add(rssRead);
                                        }
                                    }
                                }
                            }
                        #endregion

                        #region fichPie

                        Tick(ref time, "123456789");

                        // Uses the same pattern for this file, storing the records in pies.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPie))
                            if (dicoFichCompPie.ContainsKey(mcoSej.listDossiersId))
                            {
                                foreach (var seq in dicoFichCompPie[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompPie[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                    brPie.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brPie.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    // Each record goes to the first stay whose date range includes
                                    // it; the loop stops at that stay.
                                    foreach (var seq2 in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtPie)
                                            && dtPie >= seq2.DateEntree
                                            && dtPie <= seq2.DateSortie)
                                        {
                                            if (seq2.pies == null)
                                                seq2.pies = new List<string>();
                                            seq2.pies.Add(rssRead);
                                            dicoFichCompPie[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }
                                    // Same fallback to the first stay, still keyed on the last
                                    // summary's number.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.pies ??= new List<string>();
                                            dsr.pies.Add(rssRead);
                                        }
                                    }
                                }
                            }

                        #endregion PIE

                        #region fichDip

                        Tick(ref time, "123456789");

                        // Uses the same pattern for this file, storing the records in dips.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDip))
                            if (dicoFichCompDip.ContainsKey(mcoSej.listDossiersId))
                            {
                                foreach (var seq in dicoFichCompDip[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompDip[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                    brDip.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brDip.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    // Each record goes to the first stay, in list order, whose
                                    // range includes the record's date.
                                    foreach (var seq2 in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtDip)
                                            && dtDip >= seq2.DateEntree
                                            && dtDip <= seq2.DateSortie)
                                        {
                                            if (seq2.dips == null)
                                                seq2.dips = new List<string>();
                                            seq2.dips.Add(rssRead);
                                            dicoFichCompDip[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }

                                    // Same fallback to the first stay as in the sections above.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.dips ??= new List<string>();
                                            dsr.dips.Add(rssRead);
                                        }
                                    }
                                }
                            }
                        #endregion

                        #region fichIvg

                        Tick(ref time, "123456789");

                        // Besides the file check, this section runs only when DruidesInfos.Annee
                        // equals the string "2023". In any other year, the entries in
                        // dicoFichCompIvg are left untouched.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierIvg) && DruidesInfos.Annee == "2023")
                            if (dicoFichCompIvg.ContainsKey(mcoSej.listDossiersId))
                            {
                                foreach (var seq in dicoFichCompIvg[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompIvg[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                    brIvg.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brIvg.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    // Matching uses the merged entry and exit dates of each stay,
                                    // with both ends included.
                                    foreach (var seq2 in
                                             mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (
                                            DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtIvg)
                                            && dtIvg >= seq2.DateEntree
                                            && dtIvg <= seq2.DateSortie)
                                        {
                                            if (seq2.ivgs == null)
                                                seq2.ivgs = new List<string>();
                                            seq2.ivgs.Add(rssRead);
                                            dicoFichCompIvg[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }

                                    // Same fallback to the first stay as in the sections above.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.ivgs ??= new List<string>();
                                            dsr.ivgs.Add(rssRead);
                                        }
                                    }
                                }
                            }
                        #endregion

                        #region fichMaisNaiss

                        Tick(ref time, "123456789");

                        // No record is read here. The mere presence of the id in
                        // dicoFichCompMaisNaiss sets topmaisnais on every stay of the id.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMaisNaiss))
                            if (dicoFichCompMaisNaiss.ContainsKey(mcoSej.listDossiersId))
                            {
                                foreach (var dossier in mcoSej.dossiers.GetRange(0,
                                             mcoSej.dossiers.Count()))
                                    dossier.topmaisnais = true;
                                #endregion
                            }
                        #region fichMedCan

                        Tick(ref time, "123456789");

                        // Records from this file also go to meds, after any medication records
                        // added by the sections above.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedacan))
                            if (dicoFichCompMedAcan.ContainsKey(mcoSej.listDossiersId))
                            {
                                // Iterates a copy, because matched entries are removed from
                                // dicoFichCompMedAcan during the loop.
                                foreach (var seq in dicoFichCompMedAcan[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompMedAcan[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());

                                    brMedCancer.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brMedCancer.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    foreach (var seq2 in
                                             mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtMedCan)
                                            && dtMedCan >= seq2.DateEntree
                                            && dtMedCan <= seq2.DateSortie)
                                        {
                                            seq2.meds ??= new List<string>();
                                            seq2.meds.Add(rssRead);
                                            dicoFichCompMedAcan[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }

                                    // Same fallback to the first stay as in the sections above.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.meds ??= new List<string>();
                                            dsr.meds.Add(rssRead);
                                        }
                                    }
                                }
                            }
                        #endregion

                        #region fichTransp

                        Tick(ref time, "123456789");

                        // Uses the same pattern for this file, storing the records in transps.
                        if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierTransp))
                            if (dicoFichCompTransp.ContainsKey(mcoSej.listDossiersId))
                            {
                                foreach (var seq in dicoFichCompTransp[mcoSej.listDossiersId].GetRange(0,
                                             dicoFichCompTransp[mcoSej.listDossiersId].Count()))
                                {
                                    var output = seq.Split(BdFix.sepPosRecord.ToCharArray());

                                    brTransp.BaseStream.Seek(
                                        Convert.ToInt64(output[1]),
                                        SeekOrigin.Begin);
                                    rssRead = encode.GetString(brTransp.ReadBytes(Convert.ToInt32(output[2])));
                                    rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                        .TrimStart('\ufeff');
                                    ismdpen = false;
                                    // Each record goes to the first stay whose date range includes
                                    // it.
                                    foreach (var seq2 in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                        if (DateTime.TryParseExact(output[0], "yyyyMMdd", CultureInfo.InvariantCulture,
                                                DateTimeStyles.None, out var dtTransp)
                                            && dtTransp >= seq2.DateEntree
                                            && dtTransp <= seq2.DateSortie)

                                        {
                                            if (seq2.transps == null)
                                                seq2.transps = new List<string>();
                                            seq2.transps.Add(rssRead);
                                            dicoFichCompTransp[mcoSej.listDossiersId].Remove(seq);
                                            ismdpen = true;
                                            break;
                                        }

                                    // Same fallback to the first stay as in the sections above.
                                    if (!list.Contains(numrss))
                                    {
                                        var dsr = mcoSej.dossiers.First();
                                        if (!ismdpen)
                                        {
                                            dsr.transps ??= new List<string>();
                                            dsr.transps.Add(rssRead);
                                        }
                                    }
                                }
                            }

                        #endregion

                        #region fichImmuno

                        Tick(ref time, "123456789");

                        // Entries here hold only an offset in part 0 and a length in part 1, with
                        // no date, so no stay is chosen by date.
                        if (File.Exists(McoInfos.SejoursLamda.Datexp.FichierImmuno))
                            if (dicoDatexpImmuno.ContainsKey(mcoSej.listDossiersId))
                            {
                                // Every stay receives every record, because the outer loop runs
                                // over stays and the inner loop rereads each entry. For example, 2
                                // stays and 3 entries give 6 reads and 3 records per stay. Entries
                                // are not removed from dicoDatexpImmuno.
                                foreach (var seq2 in mcoSej.dossiers.GetRange(0, mcoSej.dossiers.Count()))
                                    foreach (var seq in dicoDatexpImmuno[mcoSej.listDossiersId].GetRange(0,
                                                 dicoDatexpImmuno[mcoSej.listDossiersId].Count()))
                                    {
                                        var output = seq.Split(BdFix.sepPosRecord.ToCharArray());
                                        brImmuno.BaseStream.Seek(
                                            Convert.ToInt64(output[0]),
                                            SeekOrigin.Begin);
                                        rssRead = encode.GetString(brImmuno.ReadBytes(Convert.ToInt32(output[1])));
                                        rssRead = string.Join("", Regex.Split(rssRead, @"(?:\r\n|\n|\r)"))
                                            .TrimStart('\ufeff');
                                        seq2.immunos ??= new List<string>();
                                        seq2.immunos.Add(rssRead);
                                    }
                            }
                        #endregion
                        Tick(ref time, "123456789");
                        // An id whose stays were all rejected writes nothing to the array.
                        if (mcoSej.dossiers.Count > 0)
                        {
                            // The whole object graph, including every attached record list, is
                            // serialised with JsonConvert's default settings.
                            var js = JsonConvert.SerializeObject(mcoSej);
                            // Objects are written raw, so the comma between them is placed by
                            // hand before every object except the first.
                            jWriter.WriteRaw((flapremier ? string.Empty : ",") + js);
                            flapremier = false;
                        }
                        // Drops the reference before the next id is processed.
                        mcoSej = null;
                        Tick(ref time, "123456789");
                    }
                    // When no object was written, the file holds an empty array.
                    jWriter.WriteEndArray();
                }
                // The method contains no other await, so all of its work runs before the returned
                // task completes.
                await Task.CompletedTask;
                return listrecord;
            }
            catch (Exception ex)
            {
                // The exception reaches the caller only after the finally block has closed the
                // readers.
                throw ex;
            }
            finally
            {
                // Each reader that was opened is closed here, whether the method succeeded or
                // failed. Optional readers that were never opened are still null and are skipped.
                if (brAnohosp != null)
                {
                    brAnohosp.Close();
                    brAnohosp.Dispose();
                }
                if (brRss != null)
                {
                    brRss.Close();
                    brRss.Dispose();
                }
                if (brMed != null)
                {
                    brMed.Close();
                    brMed.Dispose();
                }
                if (brMedapac != null)
                {
                    brMedapac.Close();
                    brMedapac.Dispose();
                }
                if (brDmi != null)
                {
                    brDmi.Close();
                    brDmi.Dispose();
                }
                if (brPo != null)
                {
                    brPo.Close();
                    brPo.Dispose();
                }
                if (brPie != null)
                {
                    brPie.Close();
                    brPie.Dispose();
                }
                if (brDip != null)
                {
                    brDip.Close();
                    brDip.Dispose();
                }
                if (brIvg != null)
                {
                    brIvg.Close();
                    brIvg.Dispose();
                }
                if (brMedCancer != null)
                {
                    brMedCancer.Close();
                    brMedCancer.Dispose();
                }
                if (brTransp != null)
                {
                    brTransp.Close();
                    brTransp.Dispose();
                }
                if (brImmuno != null)
                {
                    brImmuno.Close();
                    brImmuno.Dispose();
                }
            }
        }
    }
}
