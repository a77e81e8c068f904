using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Quatevia.Security.Cryptography;
using DruidesClient.Common;
using DruidesClient.Models;
using Microsoft.Extensions.Logging;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Kinds are handled one after another in a fixed order. Each write is awaited before the
        /// next kind starts, so at most one WriteFichsup call is in progress at a time. Any
        /// exception propagates to the caller after the finally cleanup, and the records gathered
        /// up to that point are not returned.
        /// </summary>
        public async Task<List<Record>> Run()
        {
            // Only passed by reference to Tick between steps and cleared in finally; its content
            // is decided by Tick.
            var dico = new Dictionary<string, double>();
            // _d0 receives the wall-clock time at which this run starts.
            this._d0 = DateTime.Now;
            // Gets one Record per rejected line: wrong length, a 9-character prefix other than
            // DruidesInfos.FinessPmsi, or a repeated key. Accepted lines never add a record, so an
            // empty result means nothing was rejected.
            var records = new List<Record>();
            var ctx = System.Threading.SynchronizationContext.Current;
            // With a SynchronizationContext present, write continuations are scheduled back onto
            // it; otherwise they use TaskScheduler.Current, which outside any task is the default
            // scheduler.
            var ts = ctx != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            var fichsups = new McoFichsup();
            fichsups.fichsups = new List<string>();
            var sha = string.Empty;
            var idunique = false;
            try
            {
                // Accumulates the kept lines of both RIHN kinds, producer lines first, so they end
                // up in one regrouped output.
                var dataRihn = new McoFichsup();
                dataRihn.fichsups = new List<string>();

                if (McoInfos.Fichsup.RihnProducteurSelected)
                {
                    // Marks that at least one RIHN kind was selected; it later decides whether the
                    // shared RIHN outputs are deleted and rewritten.
                    idunique = true;

                    var IdRihnp = string.Empty;
                    // Keys met more than once. They are removed from dicoRihnp only after the
                    // whole file is read, so every copy of such a key, the first included, is
                    // dropped.
                    var conflitIdRihnp = new List<string> { };

                    // Any Ansi copy left at this path is removed before any2ansi is called for it.
                    if (File.Exists(McoInfos.Fichsup.FichierRihnProducteurAnsi))
                        File.Delete(McoInfos.Fichsup.FichierRihnProducteurAnsi);

                    // The Ansi path is what gets read next; the source file itself is never read
                    // by this method.
                    Utils.any2ansi(McoInfos.Fichsup.FichierRihnProducteur, McoInfos.Fichsup.FichierRihnProducteurAnsi);

                    // Reads the Ansi copy with the utf8WithoutBom encoding. ReadLine splits on \n,
                    // \r or \r\n and returns null at end of file, which ends the loop.
                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierRihnProducteurAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            // Regex.Split cuts the line at every run of characters outside space
                            // (0x20) to DEL (0x7F), and Join glues the pieces back with nothing
                            // between, so all such characters vanish. Example: "AB\tCé" becomes
                            // "ABC". A 61-character line holding one accented letter therefore
                            // drops to 60 and is reported as a length error below.
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            // Lines that are empty after stripping are skipped silently with no
                            // record. This covers blank lines and lines made only of removed
                            // characters.
                            if (line.Length > 0)
                            {
                                // Only lines of exactly 61 characters are accepted for producer
                                // RIHN; both longer and shorter lines get a length record.
                                if (line.Length == 61)
                                {
                                    // The first 9 characters must match DruidesInfos.FinessPmsi
                                    // exactly, case and spaces included. Otherwise the line is
                                    // reported and not kept.
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // Key = chars 12-15 + chars 16-17 + chars 18-26 and 27-30,
                                        // the last two each trimmed and padded back to width, so
                                        // alignment inside those fields is ignored. Example: " AB
                                        // " and "AB       " both give "AB       ". Chars 0-11 are
                                        // not part of the key.
                                        IdRihnp = line.Substring(12, 4) + line.Substring(16, 2) + line.Substring(18, 9).Trim().PadRight(9) + line.Substring(27, 4).Trim().PadRight(4);

                                        // The first line with a given key is stored; every later
                                        // one goes to the duplicate branch.
                                        if (!this.dicoRihnp.ContainsKey(IdRihnp))
                                        {
                                            // When DruidesInfos.Periode is exactly "M", the
                                            // characters at 16-17 are replaced with "9999", so a
                                            // 61-character line is stored as 63 characters. The
                                            // key still holds the original two characters. Any
                                            // other Periode stores the line unchanged.
                                            if (DruidesInfos.Periode == "M")
                                                this.dicoRihnp.Add(IdRihnp, line.Substring(0, 16) + "9999" + line.Substring(18));
                                            else
                                                this.dicoRihnp.Add(IdRihnp, line);
                                        }
                                        else
                                        {
                                            // Each extra occurrence is reported with the whole
                                            // line in the message, and its key is queued for
                                            // removal once reading ends.
                                            records.Add(CreateRecord(line, "103500", "98220", "161466", $":-( Doublon : {line}"));

                                            // The same key can be queued several times; the
                                            // removal loop checks presence before removing.
                                            conflitIdRihnp.Add(IdRihnp);
                                        }

                                    }
                                    else
                                    {
                                        // The message puts the line's own 9-character prefix next
                                        // to the expected DruidesInfos.FinessPmsi, wrapped in PMSI
                                        // and DRUIDES tags.
                                        records.Add(CreateRecord(line, "103500", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    // The message is built with string.Format and carries
                                    // line.Length; the rejected line is not kept.
                                    records.Add(CreateRecord(line, "103500", "97998", "98008", string.Format("Le fichsup : {0} ligne ignorée, car la longueur est différente de 61 (longueur actuelle {0})", line.Length, 61)));
                                }
                            }
                        }
                    }

                    // Runs after the reader is closed, so the stored first occurrence of a
                    // duplicated key is removed too. Example: keys K, L, K give one duplicate
                    // record and leave only L.
                    foreach (var item in conflitIdRihnp)
                    {
                        if (this.dicoRihnp.ContainsKey(item))
                            this.dicoRihnp.Remove(item);
                    }

                    // Dictionary enumeration order is not documented as insertion order,
                    // especially after removals. The order of RIHN lines in the output can
                    // therefore differ from the input.
                    foreach (var item in this.dicoRihnp.Values)
                    {
                        dataRihn.fichsups.Add(item);
                    }
                }

                // Called after the producer step whether or not that kind was selected; each Tick
                // call in this method passes a different string.
                Tick(ref dico, "161770");

                // Demandeur RIHN follows the producer flow, with 51-character lines, its own
                // dicoRihnd and its own code group in records. Its kept lines are appended to
                // dataRihn after the producer's.
                if (McoInfos.Fichsup.RihnDemandeurSelected)
                {
                    idunique = true;

                    // The key is cut from the same positions 12-30 as producer keys, all of which
                    // fit inside a 51-character line.
                    var IdRihnp = string.Empty;
                    var conflitIdRihnp = new List<string> { };

                    if (File.Exists(McoInfos.Fichsup.FichierRihnDemandeurAnsi))
                        File.Delete(McoInfos.Fichsup.FichierRihnDemandeurAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierRihnDemandeur, McoInfos.Fichsup.FichierRihnDemandeurAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierRihnDemandeurAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                // 51 is the only length accepted here, against 61 for producer
                                // lines.
                                if (line.Length == 51)
                                {
                                    if(line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        IdRihnp = line.Substring(12, 4) + line.Substring(16, 2) + line.Substring(18, 9).Trim().PadRight(9) + line.Substring(27, 4).Trim().PadRight(4);

                                        // Keys are checked only against dicoRihnd, so a producer
                                        // line and a demandeur line with the same key are both
                                        // kept in dataRihn.
                                        if (!this.dicoRihnd.ContainsKey(IdRihnp))
                                        {
                                            // In "M" mode a 51-character line is stored as 53
                                            // characters, with "9999" in place of chars 16-17.
                                            if (DruidesInfos.Periode == "M")
                                                this.dicoRihnd.Add(IdRihnp, line.Substring(0, 16) + "9999" + line.Substring(18));
                                            else
                                                this.dicoRihnd.Add(IdRihnp, line);
                                        }
                                        else
                                        {
                                            // Handled as in the producer block: every extra copy
                                            // is reported, and the key is later dropped entirely.
                                            records.Add(CreateRecord(line, "103544", "98220", "161802", $":-( Doublon : {line}"));

                                            conflitIdRihnp.Add(IdRihnp);
                                        }

                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "103544", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    records.Add(CreateRecord(line, "103544", "97998", "98008", string.Format("Le fichsup : {0} ligne ignorée, car la longueur est différente de 51 (longueur actuelle {0})", line.Length, 51)));
                                }
                            }
                        }
                    }

                    // Removes every copy of each conflicting demandeur key, as was done for
                    // producer keys.
                    foreach (var item in conflitIdRihnp)
                    {
                        if (this.dicoRihnd.ContainsKey(item))
                            this.dicoRihnd.Remove(item);
                    }

                    // Appended after all producer lines, so the shared output lists producer lines
                    // first.
                    foreach (var item in this.dicoRihnd.Values)
                    {
                        dataRihn.fichsups.Add(item);
                    }
                }

                // Tick after the demandeur step, again whether or not that kind was selected.
                Tick(ref dico, "162094");

                // Entered when either RIHN kind was selected, even if no line was kept. The old
                // regrouped RIHN files are deleted and a new one is written only when dataRihn has
                // lines, so a run that rejects everything leaves no RIHN output.
                if (idunique)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupRihn))
                        File.Delete(McoInfos.Fichsup.FichierRegroupRihn);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupRihnGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupRihnGZip);

                    // Write Queue into file
                    if (dataRihn.fichsups.Count > 0)
                        await Task.Run(async () =>
                        {
                            // Task.Run unwraps the async lambda, so the task handed to
                            // ContinueWith completes only when WriteFichsup has finished.
                            // WriteFichsup receives the collected lines plus the plain and GZip
                            // paths.
                            await WriteFichsup(dataRihn, McoInfos.Fichsup.FichierRegroupRihn, McoInfos.Fichsup.FichierRegroupRihnGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            // GetResult rethrows any exception from WriteFichsup inside the
                            // continuation, which runs on ts. Awaiting the continuation then
                            // raises it in Run, so a failed write stops the run instead of being
                            // ignored.
                            prevTask.GetAwaiter().GetResult();
                        }, ts);
                }

                // Lactarium lines are added to dataLac as they are accepted, so output keeps file
                // order. Unlike RIHN, a repeated key rejects only the later copies, and the first
                // copy stays.
                if (McoInfos.Fichsup.LactariumSelected)
                {
                    // Local to this block and written to its own regrouped output.
                    var dataLac = new McoFichsup();
                    dataLac.fichsups = new List<string>();
                    var IdLac = string.Empty;

                    // The old regrouped Lactarium file and its GZip are deleted before reading, so
                    // if no line is kept neither file exists afterwards.
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupLac))
                        File.Delete(McoInfos.Fichsup.FichierRegroupLac);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupLacGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupLacGZip);

                    if (File.Exists(McoInfos.Fichsup.FichierLactariumAnsi))
                        File.Delete(McoInfos.Fichsup.FichierLactariumAnsi);

                    // Produces the Ansi copy that the reader below opens.
                    Utils.any2ansi(McoInfos.Fichsup.FichierLactarium, McoInfos.Fichsup.FichierLactariumAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierLactariumAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                // Lactarium lines must be exactly 83 characters.
                                if (line.Length == 83)
                                {
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // Key = chars 21-24 + chars 25-26 + chars 9-17, taken as
                                        // is with no trimming, so a difference in spacing gives a
                                        // different key.
                                        IdLac = line.Substring(21, 4) + line.Substring(25, 2) + line.Substring(9, 9);

                                        if (!this.dicoLac.ContainsKey(IdLac))
                                        {
                                            // In "M" mode the characters at 25-26 become "9999",
                                            // not those at 16-17 as in the other kinds, giving an
                                            // 85-character line. The key keeps the original pair,
                                            // and the same text goes into both dicoLac and
                                            // dataLac.
                                            if (DruidesInfos.Periode == "M")
                                            {
                                                this.dicoLac.Add(IdLac, line.Substring(0, 25) + "9999" + line.Substring(27));

                                                dataLac.fichsups.Add(line.Substring(0, 25) + "9999" + line.Substring(27));
                                            }
                                            else
                                            {
                                                this.dicoLac.Add(IdLac, line);

                                                dataLac.fichsups.Add(line);
                                            }
                                        }
                                        else
                                        {
                                            // Only this later copy is reported and dropped; the
                                            // first copy, already in dataLac, is still written.
                                            records.Add(CreateRecord(line, "107910", "98220", "162124", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "107910", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    records.Add(CreateRecord(line, "107910", "97998", "98008", string.Format("Le fichsup : {0} ligne ignorée, car la longueur est différente de 83 (longueur actuelle {0})", line.Length, 83)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataLac.fichsups.Count > 0)

                        await Task.Run(async () =>
                        {
                            // Same awaited write as for RIHN, with the Lactarium paths.
                            await WriteFichsup(dataLac, McoInfos.Fichsup.FichierRegroupLac, McoInfos.Fichsup.FichierRegroupLacGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    // Drops this block's reference to the kept lines once the write has finished.
                    dataLac = null;
                }

                // Tick after the Lactarium step.
                Tick(ref dico, "27800");

                // SMUR follows the Lactarium pattern: 45-character lines, with the first copy of a
                // key kept in file order.
                if (McoInfos.Fichsup.SmurSelected)
                {
                    var dataSmur = new McoFichsup();
                    dataSmur.fichsups = new List<string>();
                    var IdSmur = string.Empty;

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupSmur))
                        File.Delete(McoInfos.Fichsup.FichierRegroupSmur);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupSmurGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupSmurGZip);

                    // The SMUR Ansi copy at this path is removed before any2ansi writes it again.
                    if (File.Exists(McoInfos.Fichsup.FichierSmurAnsi))
                        File.Delete(McoInfos.Fichsup.FichierSmurAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierSmur, McoInfos.Fichsup.FichierSmurAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierSmurAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                if (line.Length == 45)
                                {
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // Key = chars 12-15 + chars 16-17 + the 18 characters at
                                        // 18-35, untrimmed, so spacing inside that last field
                                        // counts.
                                        IdSmur = line.Substring(12, 4) + line.Substring(16, 2) + line.Substring(18, 18);

                                        if (!this.dicoSmur.ContainsKey(IdSmur))
                                        {
                                            // In "M" mode chars 16-17 become "9999", so a kept
                                            // SMUR line is 47 characters.
                                            if (DruidesInfos.Periode == "M")
                                            {
                                                this.dicoSmur.Add(IdSmur, line.Substring(0, 16) + "9999" + line.Substring(18));

                                                dataSmur.fichsups.Add(line.Substring(0, 16) + "9999" + line.Substring(18));
                                            }
                                            else
                                            {
                                                this.dicoSmur.Add(IdSmur, line);

                                                dataSmur.fichsups.Add(line);
                                            }
                                        }
                                        else
                                        {
                                            // The repeated SMUR line is reported; the first copy
                                            // stays in dataSmur.
                                            records.Add(CreateRecord(line, "108198", "98220", "162364", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "108198", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    records.Add(CreateRecord(line, "108198", "97998", "98008", string.Format("Le fichsup : {0} ligne ignorée, car la longueur est différente de 45 (longueur actuelle {0})", line.Length, 45)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataSmur.fichsups.Count > 0)

                        await Task.Run(async () =>
                        {
                            // Awaited write of the SMUR lines to their plain and GZip paths.
                            await WriteFichsup(dataSmur, McoInfos.Fichsup.FichierRegroupSmur, McoInfos.Fichsup.FichierRegroupSmurGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    dataSmur = null;
                }

                // Tick after the SMUR step.
                Tick(ref dico, "162552");

                // PPCO uses 238-character lines with the same first-copy-wins flow.
                if (McoInfos.Fichsup.PpcoSelected)
                {
                    var dataPpco = new McoFichsup();
                    dataPpco.fichsups = new List<string>();
                    var IdPpco = string.Empty;

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPpco))
                        File.Delete(McoInfos.Fichsup.FichierRegroupPpco);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPpcoGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupPpcoGZip);

                    if (File.Exists(McoInfos.Fichsup.FichierPpcoAnsi))
                        File.Delete(McoInfos.Fichsup.FichierPpcoAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierPpco, McoInfos.Fichsup.FichierPpcoAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierPpcoAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                if (line.Length == 238)
                                {
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // The key is only chars 12-17, so a single line per such
                                        // six-character value is kept. Any later line with that
                                        // value is reported as a duplicate, even when the rest of
                                        // the line differs.
                                        IdPpco = line.Substring(12, 4) + line.Substring(16, 2);

                                        if (!this.dicoPpco.ContainsKey(IdPpco))
                                        {
                                            // Example in "M" mode: a 238-character line is kept as
                                            // 240 characters, with "9999" at 16-19.
                                            if (DruidesInfos.Periode == "M")
                                            {
                                                this.dicoPpco.Add(IdPpco, line.Substring(0, 16) + "9999" + line.Substring(18));

                                                dataPpco.fichsups.Add(line.Substring(0, 16) + "9999" + line.Substring(18));
                                            }
                                            else
                                            {
                                                this.dicoPpco.Add(IdPpco, line);

                                                dataPpco.fichsups.Add(line);
                                            }
                                        }
                                        else
                                        {
                                            // Each later line sharing the six-character key ends
                                            // up here.
                                            records.Add(CreateRecord(line, "103750", "98220", "162564", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "103750", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    records.Add(CreateRecord(line, "103750", "97998", "98008", string.Format("Le fichsup : {0} ligne ignorée, car la longueur est différente de 238 (longueur actuelle {0})", line.Length, 238)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataPpco.fichsups.Count > 0)

                        await Task.Run(async () =>
                        {
                            // Awaited write of the PPCO lines.
                            await WriteFichsup(dataPpco, McoInfos.Fichsup.FichierRegroupPpco, McoInfos.Fichsup.FichierRegroupPpcoGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    dataPpco = null;
                }

                Tick(ref dico, "162704");

                // USMP uses 40-character lines; the first copy of a key is kept and later copies
                // are reported.
                if (McoInfos.Fichsup.UsmpSelected)
                {
                    var dataUsmp = new McoFichsup();
                    dataUsmp.fichsups = new List<string>();
                    var IdUsmp = string.Empty;

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupUsmp))
                        File.Delete(McoInfos.Fichsup.FichierRegroupUsmp);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupUsmpGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupUsmpGZip);

                    if (File.Exists(McoInfos.Fichsup.FichierUsmpAnsi))
                        File.Delete(McoInfos.Fichsup.FichierUsmpAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierUsmp, McoInfos.Fichsup.FichierUsmpAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierUsmpAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                // 40 is the only accepted USMP length.
                                if (line.Length == 40)
                                {
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // Key = chars 12-17 + chars 18-30 trimmed and padded back
                                        // to 13, so leading spaces in that field do not make a new
                                        // key.
                                        IdUsmp = line.Substring(12, 4) + line.Substring(16, 2) + line.Substring(18, 13).Trim().PadRight(13);

                                        if (!this.dicoUsmp.ContainsKey(IdUsmp))
                                        {
                                            if (DruidesInfos.Periode == "M")
                                            {
                                                // In "M" mode a 40-character line is kept as 42
                                                // characters.
                                                this.dicoUsmp.Add(IdUsmp, line.Substring(0, 16) + "9999" + line.Substring(18));

                                                dataUsmp.fichsups.Add(line.Substring(0, 16) + "9999" + line.Substring(18));
                                            }
                                            else
                                            {
                                                this.dicoUsmp.Add(IdUsmp, line);

                                                dataUsmp.fichsups.Add(line);
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(line, "108364", "98220", "162716", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "108364", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    records.Add(CreateRecord(line, "108364", "97998", "98008", string.Format("Le fichsup : {0} ligne ignorée, car la longueur est différente de 40 (longueur actuelle {0})", line.Length, 40)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataUsmp.fichsups.Count > 0)

                        await Task.Run(async () =>
                        {
                            // Awaited write of the USMP lines.
                            await WriteFichsup(dataUsmp, McoInfos.Fichsup.FichierRegroupUsmp, McoInfos.Fichsup.FichierRegroupUsmpGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    dataUsmp = null;
                }

                Tick(ref dico, "162892");

                // PCR uses 31-character lines. There is no "M" substitution in this kind, so lines
                // are kept exactly as they are after stripping.
                if (McoInfos.Fichsup.PcrSelected)
                {
                    var dataPcr = new McoFichsup();
                    dataPcr.fichsups = new List<string>();
                    var IdPcr = string.Empty;

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPcr))
                        File.Delete(McoInfos.Fichsup.FichierRegroupPcr);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPcrGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupPcrGZip);

                    if (File.Exists(McoInfos.Fichsup.FichierPcrAnsi))
                        File.Delete(McoInfos.Fichsup.FichierPcrAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierPcr, McoInfos.Fichsup.FichierPcrAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierPcrAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                // Longueur fichier PCR = 31

                                if (line.Length == 31)
                                {
                                    // The same prefix check as in the other kinds applies before
                                    // any key is built.
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // The key is only chars 12-20, trimmed and padded back to
                                        // 9, so nothing from chars 0-11 takes part in duplicate
                                        // detection.
                                        IdPcr = line.Substring(12, 9).Trim().PadRight(9);

                                        if (!this.dicoPcr.ContainsKey(IdPcr))
                                        {
                                            this.dicoPcr.Add(IdPcr, line);

                                            dataPcr.fichsups.Add(line);
                                        }
                                        else
                                        {
                                            // The later PCR line is reported; the first copy stays
                                            // in dataPcr.
                                            records.Add(CreateRecord(line, "103932", "98220", "162904", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                       records.Add(CreateRecord(line, "103932", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    // The length message quotes characters 9-11 of the line. A
                                    // shorter line is padded with spaces before they are taken.
                                    records.Add(CreateRecord(line, "103932", "97998", "98008", string.Format("Le fichsup PCR : {0} ({1} / \"{2}\") ligne ignorée, car la longueur est différente de 31", line.Length, line.PadRight(12).Substring(9, 3), 31)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataPcr.fichsups.Count > 0)
                        await Task.Run(async () =>
                        {
                            // Awaited write of the PCR lines.
                            await WriteFichsup(dataPcr, McoInfos.Fichsup.FichierRegroupPcr, McoInfos.Fichsup.FichierRegroupPcrGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    dataPcr = null;
                }

                Tick(ref dico, "78714");

                // Vaccine files use 26-character lines, kept as read with no "M" substitution.
                if (McoInfos.Fichsup.VaccinSelected)
                {
                    var dataVaccin = new McoFichsup();
                    dataVaccin.fichsups = new List<string>();
                    var IdVaccin = string.Empty;

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupVaccin))
                        File.Delete(McoInfos.Fichsup.FichierRegroupVaccin);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupVaccinGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupVaccinGZip);

                    if (File.Exists(McoInfos.Fichsup.FichierVaccinAnsi))
                        File.Delete(McoInfos.Fichsup.FichierVaccinAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierVaccin, McoInfos.Fichsup.FichierVaccinAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierVaccinAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                // Longueur fichier VACCIN = 26

                                if (line.Length == 26)
                                {
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // Key = chars 12-14 trimmed and padded to 3 + char 15.
                                        // Example: " AB" with "X" and "AB " with "X" both give "AB
                                        // X".
                                        IdVaccin = line.Substring(12, 3).Trim().PadRight(3) + line.Substring(15, 1).Trim().PadRight(1);

                                        if (!this.dicoVaccins.ContainsKey(IdVaccin))
                                        {
                                            this.dicoVaccins.Add(IdVaccin, line);

                                            dataVaccin.fichsups.Add(line);
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(line, "104096", "98220", "163416", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "104096", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    // This message carries line.Length only.
                                    records.Add(CreateRecord(line, "104096", "97998", "98008", string.Format("Le fichsup {0} ligne ignorée, car la longueur est différente de 26", line.Length, 26)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataVaccin.fichsups.Count > 0)

                        await Task.Run(async () =>
                        {
                            // Awaited write of the vaccine lines.
                            await WriteFichsup(dataVaccin, McoInfos.Fichsup.FichierRegroupVaccin, McoInfos.Fichsup.FichierRegroupVaccinGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    dataVaccin = null;
                }

                Tick(ref dico, "104080");

                // MonkeyPox uses the same 26-character layout and key positions as vaccine lines,
                // but checks against its own dicoMonkeyPox. A line already kept as a vaccine line
                // can therefore be kept here too.
                if (McoInfos.Fichsup.MonkeyPoxSelected)
                {
                    var dataMonkeyPox = new McoFichsup();
                    dataMonkeyPox.fichsups = new List<string>();
                    var IdVaccin = string.Empty;

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupMonkeyPox))
                        File.Delete(McoInfos.Fichsup.FichierRegroupMonkeyPox);

                    if (File.Exists(McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip))
                        File.Delete(McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip);

                    if (File.Exists(McoInfos.Fichsup.FichierMonkeyPoxAnsi))
                        File.Delete(McoInfos.Fichsup.FichierMonkeyPoxAnsi);

                    Utils.any2ansi(McoInfos.Fichsup.FichierMonkeyPox, McoInfos.Fichsup.FichierMonkeyPoxAnsi);

                    using (StreamReader lecture = new StreamReader(McoInfos.Fichsup.FichierMonkeyPoxAnsi, utf8WithoutBom))
                    {
                        var line = string.Empty;
                        while ((line = lecture.ReadLine()) != null)
                        {
                            line = string.Join("", System.Text.RegularExpressions.Regex.Split(line, "[^\u0020-\u007F]+")).TrimStart('\uFEFF');

                            if (line.Length > 0)
                            {
                                // Longueur fichier MonkeyPox = 26

                                if (line.Length == 26)
                                {
                                    if (line.Substring(0, 9) == DruidesInfos.FinessPmsi)
                                    {
                                        // The local is named IdVaccin but holds MonkeyPox keys,
                                        // and only within this block.
                                        IdVaccin = line.Substring(12, 3).Trim().PadRight(3) + line.Substring(15, 1).Trim().PadRight(1);

                                        if (!this.dicoMonkeyPox.ContainsKey(IdVaccin))
                                        {
                                            this.dicoMonkeyPox.Add(IdVaccin, line);

                                            dataMonkeyPox.fichsups.Add(line);
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(line, "104256", "98220", "163644", $":-( Doublon : {line}"));
                                        }
                                    }
                                    else
                                    {
                                        records.Add(CreateRecord(line, "104256", "97838", "97848", "<PMSI>" + line.Substring(0, 9) + "</PMSI><DRUIDES>" + DruidesInfos.FinessPmsi + "</DRUIDES>"));
                                    }
                                }
                                else
                                {
                                    records.Add(CreateRecord(line, "104256", "97998", "98008", string.Format("Le fichsup {0} ligne ignorée, car la longueur est différente de 26", line.Length, 26)));
                                }
                            }
                        }
                    }

                    // Write Queue into file
                    if (dataMonkeyPox.fichsups.Count > 0)
                        await Task.Run(async () =>
                        {
                            // Awaited write of the MonkeyPox lines.
                            await WriteFichsup(dataMonkeyPox, McoInfos.Fichsup.FichierRegroupMonkeyPox, McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip);

                        }).ContinueWith((prevTask) =>
                        {
                            prevTask.GetAwaiter().GetResult();
                        }, ts);

                    dataMonkeyPox = null;
                }

                // Last Tick, after every kind has been handled.
                Tick(ref dico, "104234");

                // Reached only when no step threw. The list may be empty when every line was kept
                // or no kind was selected.
                return records;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on error alike.
                dico.Clear();
                dico = null;

                // Each per-kind dictionary is cleared and set to null whether its kind was
                // selected or not, so keys never carry over into a later run. Each field must be
                // given a new dictionary before Run can run again.
                this.dicoRihnp.Clear();
                this.dicoRihnp = null;

                this.dicoRihnd.Clear();
                this.dicoRihnd = null;

                this.dicoLac.Clear();
                this.dicoLac = null;

                this.dicoPpco.Clear();
                this.dicoPpco = null;

                this.dicoSmur.Clear();
                this.dicoSmur = null;

                this.dicoUsmp.Clear();
                this.dicoUsmp = null;

                this.dicoPcr.Clear();
                this.dicoPcr = null;

                this.dicoVaccins.Clear();
                this.dicoVaccins = null;

                this.dicoMonkeyPox.Clear();
                this.dicoMonkeyPox = null;

                // Every Ansi copy is deleted if present, including those of kinds not selected in
                // this run; the source files themselves are left untouched.
                if (File.Exists(McoInfos.Fichsup.FichierRihnProducteurAnsi))
                    File.Delete(McoInfos.Fichsup.FichierRihnProducteurAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierRihnDemandeurAnsi))
                    File.Delete(McoInfos.Fichsup.FichierRihnDemandeurAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierLactariumAnsi))
                    File.Delete(McoInfos.Fichsup.FichierLactariumAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierPpcoAnsi))
                    File.Delete(McoInfos.Fichsup.FichierPpcoAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierSmurAnsi))
                    File.Delete(McoInfos.Fichsup.FichierSmurAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierUsmpAnsi))
                    File.Delete(McoInfos.Fichsup.FichierUsmpAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierPcrAnsi))
                    File.Delete(McoInfos.Fichsup.FichierPcrAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierVaccinAnsi))
                    File.Delete(McoInfos.Fichsup.FichierVaccinAnsi);

                if (File.Exists(McoInfos.Fichsup.FichierMonkeyPoxAnsi))
                    File.Delete(McoInfos.Fichsup.FichierMonkeyPoxAnsi);
            }
        }
    }
}
