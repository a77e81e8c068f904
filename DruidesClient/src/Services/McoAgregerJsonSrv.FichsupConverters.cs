/*
 * Reads up to six fixed-width input files: the RIHN producer and requester files, PPCO, PCR,
 * VACCIN and MONKEYPOX. It keeps the lines that have the expected length, start with the FINESS in
 * DruidesInfos.FinessPmsi and have a key not seen before, and writes each kept set to a regrouped
 * output file. Each selected input is first converted to a temporary ANSI copy, then read line by
 * line and stripped of non-space whitespace before the checks. Every rejected line becomes a
 * Record, and those Records are what the method returns. Both RIHN inputs feed one shared output,
 * while the other four each get their own, and a finally block clears some dictionary fields and
 * deletes every temporary copy.
 */
namespace DruidesClient.Services;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using DruidesClient.Common;
using DruidesClient.Models;

public partial class McoAgregerJsonSrv
{
    /// <summary>
    /// Blocks run in a fixed order: RIHN producer, RIHN requester, RIHN output, PPCO, PCR, VACCIN,
    /// MONKEYPOX. Each block is skipped when its Selected flag in McoInfos.FichsupOqn is false, but
    /// the Tick that follows it still runs. dicoRihnp and dicoRihnd must be non-null on entry,
    /// because the finally block calls Clear on them even when both RIHN blocks are skipped, and
    /// afterwards sets them to null.
    /// </summary>
    public async Task<List<Record>> ConvertersAsync(string pIdxjobs, int pValmin)
    {
        Dictionary<string, double> _dicoTicks = [];

        // _d0 is a field, so this start time is visible to the other members of the partial class
        // rather than kept local to this call.
        _d0 = DateTime.Now;
        List<Record> _records = [];
        // The write continuations below are scheduled here. With a synchronization context (such
        // as a UI thread) present, their Tick calls run back on that context; otherwise they use
        // the current scheduler.
        TaskScheduler _ui = SynchronizationContext.Current != null ?
            TaskScheduler.FromCurrentSynchronizationContext() :
            TaskScheduler.Current;

        // One list gathers the surviving lines of both RIHN inputs, so the single regrouped RIHN
        // file holds producer lines followed by requester lines.
        McoFichsup _dataRihn = new();
        _dataRihn.fichsups = [];
        // Shared by every read loop below; each loop reassigns it from its own reader until
        // ReadLine returns null at end of file.
        string _ligneLue = string.Empty;
        // Becomes true as soon as either RIHN block runs, which is what later allows the old
        // regrouped RIHN files to be deleted and rewritten.
        bool _bolRihn = false;

        try
        {
            #region RIHN Producteurs
            if (McoInfos.FichsupOqn.RihnProducteurSelected)
            {
                // Set before any line is read, so even a file with no valid line still causes the
                // old regrouped RIHN outputs to be deleted below.
                _bolRihn = true;
                string _idrhsj = string.Empty;
                // Holds keys seen more than once. An id is added once per extra copy, so the same
                // id may appear several times.
                List<string> _lstj = [];

                // Nettoyage des fichiers RIHN Producteurs
                if (File.Exists(McoInfos.FichsupOqn.FichierRihnProducteurAnsi))
                {
                    // Removes a copy left by an earlier run. The reader below opens this converted
                    // path, so the conversion has to create it anew.
                    File.Delete(McoInfos.FichsupOqn.FichierRihnProducteurAnsi);
                }

                // Converssion du fichier en ansi
                Utils.any2ansi(McoInfos.FichsupOqn.FichierRihnProducteur, McoInfos.FichsupOqn.FichierRihnProducteurAnsi);
                using StreamReader _streamj = new(McoInfos.FichsupOqn.FichierRihnProducteurAnsi, utf8WithoutBom);

                // The reader is a using declaration scoped to this if block, so it is disposed
                // when the block ends, or when an exception leaves it, before the finally block
                // deletes the file.
                while ((_ligneLue = _streamj.ReadLine()) != null)
                {
                    // Suppression de tabulations et autres blancs spéciaux
                    _ligneLue = string.Join("", Regex.Split(_ligneLue, @"[^\S ]")).TrimStart('\uFEFF');

                    // The Regex split on [^\S ] cuts at every whitespace character except the
                    // plain space, and the join glues the pieces back. For example "AB\tC" becomes
                    // "ABC" while ordinary spaces stay. A leading byte-order mark is trimmed next,
                    // and a line left empty is skipped without any record.
                    if (_ligneLue.Length > 0)
                    {
                        // Only lines of exactly 61 characters go on to the FINESS check; the first
                        // nine characters must equal FinessPmsi for the line to be keyed.
                        if (_ligneLue.Length == 61)
                        {
                            // Controle FINESS géographique
                            if (_ligneLue[..9] == DruidesInfos.FinessPmsi)
                            {

                                // Calcul de la clé
                                _idrhsj = string.Concat(
                                    _ligneLue.Substring(12, 4),                  // N° RHS
                                    _ligneLue.Substring(16, 2),                  // N° RHS
                                    _ligneLue.Substring(18, 9).Trim().PadRight(9),   // Date sortie
                                    _ligneLue.Substring(27, 4).Trim().PadRight(4));  // Mois de sortie

                                // Enregistrements uniques
                                if (!dicoRihnp.ContainsKey(_idrhsj))
                                {
                                    // The key joins characters 12–15, 16–17, 18–26 and 27–30. The
                                    // last two fields are trimmed and padded back to width, so "
                                    // 12345678" and "12345678 " give the same key. A first
                                    // occurrence is stored in dicoRihnp.
                                    if (DruidesInfos.Periode == "0")
                                    {
                                        // When Periode is "0", characters 16–17 of the stored line
                                        // are replaced by a single "0", e.g. "…03…" becomes "…0…",
                                        // leaving 60 characters. The key was built from the
                                        // original characters, so duplicates are judged on the
                                        // unchanged line.
                                        dicoRihnp.Add(_idrhsj, string.Concat(_ligneLue[..16], "0", _ligneLue[18..]));
                                    }
                                    else
                                    {
                                        // For any other Periode value the line is stored unchanged
                                        // at 61 characters.
                                        dicoRihnp.Add(_idrhsj, _ligneLue);
                                    }
                                }
                                else
                                {
                                    // A repeated key is logged with the whole line, and its id is
                                    // queued so that, after the loop, every copy is dropped,
                                    // including the first one already stored.
                                    _records.Add(CreateRecord(_ligneLue, Resource.i018, Resource.e139, Resource.e139, Resource.e143 + _ligneLue + Resource.me05));
                                    _lstj.Add(_idrhsj);
                                }
                            }
                            else
                            {
                                // The FINESS mismatch message shows the line's first nine
                                // characters next to the expected FinessPmsi, and the line is
                                // dropped.
                                _records.Add(CreateRecord(_ligneLue, Resource.i018, Resource.e059, Resource.e060, Resource.e077 + _ligneLue[..9] + Resource.e080 + DruidesInfos.FinessPmsi + Resource.me10));
                            }
                        }
                        else
                        {
                            // Any length other than 61 is logged through e213 with the actual
                            // length and 61, e.g. a 60-character line gives 60 and 61.
                            _records.Add(CreateRecord(_ligneLue, Resource.i018, Resource.e209, Resource.e212, string.Format(Resource.e213, _ligneLue.Length, 61)));
                        }
                    }
                }

                // Supprimés les redondances
                foreach (string _id in _lstj)
                {
                    // Guarding with ContainsKey keeps repeated ids harmless: the first pass
                    // removes the entry and later passes find nothing.
                    if (dicoRihnp.ContainsKey(_id))
                    {
                        dicoRihnp.Remove(_id);
                    }
                }

                // Création du dico final RIHNP
                foreach (string _data in dicoRihnp.Values)
                {
                    // Only keys that occurred exactly once in the producer file reach the RIHN
                    // output list.
                    _dataRihn.fichsups.Add(_data);
                }
            }
            // Recorded whether or not the producer block ran.
            Tick(ref _dicoTicks, Resource.t017);
            #endregion

            #region RIHN Demandeurs
            // Rihn Demandeurs
            if (McoInfos.FichsupOqn.RihnDemandeurSelected)
            {
                // The requester block follows the producer steps, with its own dictionary, its own
                // duplicate list and a 51-character line length.
                _bolRihn = true;
                string _idrhsd = string.Empty;
                List<string> _lstd = [];

                // Nettoyage des fichiers RIHN Demandeurs
                if (File.Exists(McoInfos.FichsupOqn.FichierRihnDemandeurAnsi))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRihnDemandeurAnsi);
                }

                // Converssion du fichier en ansi
                Utils.any2ansi(McoInfos.FichsupOqn.FichierRihnDemandeur, McoInfos.FichsupOqn.FichierRihnDemandeurAnsi);
                using StreamReader _streamd = new(McoInfos.FichsupOqn.FichierRihnDemandeurAnsi, utf8WithoutBom);

                while ((_ligneLue = _streamd.ReadLine()) != null)
                {
                    // Suppression de tabulations et autres blancs spéciaux
                    _ligneLue = string.Join("", Regex.Split(_ligneLue, @"[^\S ]")).TrimStart('\uFEFF');

                    if (_ligneLue.Length > 0)
                    {
                        // Same key layout as the producer lines (characters 12–30), checked
                        // against dicoRihnd only, so a producer line and a requester line with
                        // equal keys are both kept.
                        if (_ligneLue.Length == 51)
                        {
                            // Controle FINESS géographique
                            if (_ligneLue[..9] == DruidesInfos.FinessPmsi)
                            {

                                // Calcul de la clé
                                _idrhsd = string.Concat(
                                    _ligneLue.Substring(12, 4),                  // N° RHS
                                    _ligneLue.Substring(16, 2),                  // N° RHS
                                    _ligneLue.Substring(18, 9).Trim().PadRight(9),   // Date sortie
                                    _ligneLue.Substring(27, 4).Trim().PadRight(4));  // Mois de sortie

                                // Enregistrements uniques
                                if (!dicoRihnd.ContainsKey(_idrhsd))
                                {
                                    if (DruidesInfos.Periode == "0")
                                    {
                                        // With Periode "0" the stored requester line shrinks from
                                        // 51 to 50 characters in the same way.
                                        dicoRihnd.Add(_idrhsd, string.Concat(_ligneLue[..16], "0", _ligneLue[18..]));
                                    }
                                    else
                                    {
                                        dicoRihnd.Add(_idrhsd, _ligneLue);
                                    }
                                }
                                else
                                {
                                    // As for producers, every copy of a repeated requester key is
                                    // removed after the loop, not just the later ones.
                                    _records.Add(CreateRecord(_ligneLue, Resource.i019, Resource.e139, Resource.e143, Resource.e146 + _ligneLue + Resource.me05));
                                    _lstd.Add(_idrhsd);
                                }
                            }
                            else
                            {
                                _records.Add(CreateRecord(_ligneLue, Resource.i019, Resource.e059, Resource.e060, Resource.e077 + _ligneLue[..9] + Resource.e080 + DruidesInfos.FinessPmsi + Resource.me10));
                            }
                        }
                        else
                        {
                            // Wrong lengths are reported against 51 here.
                            _records.Add(CreateRecord(_ligneLue, Resource.i019, Resource.e209, Resource.e212, string.Format(Resource.e213, _ligneLue.Length, 51)));
                        }
                    }
                }

                // Supprimés les redondances
                foreach (string _id in _lstd)
                {
                    if (dicoRihnd.ContainsKey(_id))
                    {
                        dicoRihnd.Remove(_id);
                    }
                }

                // Création du dico final RIHND
                foreach (string _data in dicoRihnd.Values)
                {
                    // Appended after all producer lines in the shared list.
                    _dataRihn.fichsups.Add(_data);
                }
            }
            Tick(ref _dicoTicks, Resource.t018);
            #endregion

            #region Fichier RIHN final complet

            // The old regrouped RIHN file and its GZip copy are removed only when a RIHN block
            // ran. If no line survived, nothing is written afterwards, so no RIHN output exists.
            if (_bolRihn)
            {
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupRihn))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupRihn);
                }
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupRihnGZip))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupRihnGZip);
                }

                if (_dataRihn.fichsups.Count > 0)
                {
                    // The file is written on a pool thread. The continuation, running on _ui,
                    // calls GetResult so a write exception is rethrown there, and awaiting the
                    // continuation makes it surface here before PPCO starts. Tick t019 is
                    // therefore reached only after a successful write.
                    await Task.Run(() =>
                    {
                        using StreamWriter _fichierRihn = File.CreateText(McoInfos.FichsupOqn.FichierRegroupRihn);
                        foreach (string _ligne in _dataRihn.fichsups)
                        {
                            _fichierRihn.WriteLine(_ligne);
                        }
                        _fichierRihn.Flush();
                        _fichierRihn.Close();
                    }).ContinueWith((_t) =>
                    {
                        _t.GetAwaiter().GetResult();
                        Tick(ref _dicoTicks, Resource.t019);
                    }, _ui);
                }
            }
            #endregion

            #region PPCO
            // Unlike RIHN, PPCO keeps the first line for each key and writes lines in read order
            // through its own list.
            if (McoInfos.FichsupOqn.PpcoSelected)
            {
                McoFichsup _dataPpco = new();
                _dataPpco.fichsups = [];
                string _idppco = string.Empty;

                // Nettoyage des anciens PPCO
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPpco))
                {
                    // The regrouped PPCO file and its GZip copy are deleted at the start of the
                    // block, so a run that yields no valid line leaves neither file.
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupPpco);
                }
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPpcoGZip))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupPpcoGZip);
                }

                // Nettoyage des fichiers PPCO
                if (File.Exists(McoInfos.FichsupOqn.FichierPpcoAnsi))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierPpcoAnsi);
                }

                // Converssion du fichier en ansi
                Utils.any2ansi(McoInfos.FichsupOqn.FichierPpco, McoInfos.FichsupOqn.FichierPpcoAnsi);
                using StreamReader _streamp = new(McoInfos.FichsupOqn.FichierPpcoAnsi, utf8WithoutBom);

                while ((_ligneLue = _streamp.ReadLine()) != null)
                {
                    // Suppression de tabulations et autres blancs spéciaux
                    _ligneLue = string.Join("", Regex.Split(_ligneLue, @"[^\S ]")).TrimStart('\uFEFF');

                    if (_ligneLue.Length > 0)
                    {
                        // PPCO lines must be exactly 238 characters long.
                        if (_ligneLue.Length == 238)
                        {
                            // Controle FINESS géographique
                            if (_ligneLue[..9] == DruidesInfos.FinessPmsi)
                            {

                                // Calcul de la clé
                                _idppco = string.Concat(_ligneLue.Substring(12, 4),          // N° RHS
                                                        _ligneLue.Substring(16, 2));         // N° RHS

                                // Enregistrements uniques
                                if (!dicoPpco.ContainsKey(_idppco))
                                {
                                    // The key is characters 12–17, neither trimmed nor padded. A
                                    // first occurrence goes both into dicoPpco and into the output
                                    // list.
                                    if (DruidesInfos.Periode == "0")
                                    {
                                        // The Periode "0" rewrite is applied to both the
                                        // dictionary entry and the output line, giving 237
                                        // characters.
                                        dicoPpco.Add(_idppco, string.Concat(_ligneLue[..16], "0", _ligneLue[18..]));
                                        _dataPpco.fichsups.Add(string.Concat(_ligneLue[..16], "0", _ligneLue[18..]));
                                    }
                                    else
                                    {
                                        dicoPpco.Add(_idppco, _ligneLue);
                                        _dataPpco.fichsups.Add(_ligneLue);
                                    }
                                }
                                else
                                {
                                    // A later copy of a key is only logged, and the first copy
                                    // stays in the output.
                                    _records.Add(CreateRecord(_ligneLue, Resource.i020, Resource.e139, Resource.e164, Resource.e165 + _ligneLue + Resource.me05));
                                }
                            }
                            else
                            {
                                // FINESS mismatches are reported the same way as for RIHN.
                                _records.Add(CreateRecord(_ligneLue, Resource.i020, Resource.e059, Resource.e060, Resource.e077 + _ligneLue[..9] + Resource.e080 + DruidesInfos.FinessPmsi + Resource.me10));
                            }
                        }
                        else
                        {
                            _records.Add(CreateRecord(_ligneLue, Resource.i020, Resource.e209, Resource.e212, string.Format(Resource.e213, _ligneLue.Length, 238)));
                        }
                    }
                }

                // Génération du fichier PPCO
                if (_dataPpco.fichsups.Count > 0)
                {
                    // Same write-then-continue pattern as RIHN. The Tick label receives the number
                    // of lines written, formatted with a NumberFormatInfo whose group separator is
                    // a space.
                    await Task.Run(() =>
                    {
                        using StreamWriter _fichierPpco = File.CreateText(McoInfos.FichsupOqn.FichierRegroupPpco);
                        foreach (string _ligne in _dataPpco.fichsups)
                        {
                            _fichierPpco.WriteLine(_ligne);
                        }
                        _fichierPpco.Flush();
                        _fichierPpco.Close();
                    }).ContinueWith((_t) =>
                    {
                        _t.GetAwaiter().GetResult();
                        Tick(ref _dicoTicks, $"{Resource.t020}{string.Format(new NumberFormatInfo { NumberGroupSeparator = " " }, "{0:, 0}", _dataPpco.fichsups.Count)}");
                    }, _ui);
                }

                _dataPpco = null;
            }
            // Recorded whether or not PPCO was selected.
            Tick(ref _dicoTicks, Resource.t021);
            #endregion

            #region PCR
            // PCR follows the PPCO pattern: the old outputs are deleted first and the first copy
            // of each key is kept.
            if (McoInfos.FichsupOqn.PcrSelected)
            {
                McoFichsup _dataPcr = new();
                _dataPcr.fichsups = [];
                string _idpcr = string.Empty;

                // Nettoyage des anciens PCR
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPcr))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupPcr);
                }
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPcrGZip))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupPcrGZip);
                }

                // Nettoyage des fichiers PCR
                if (File.Exists(McoInfos.FichsupOqn.FichierPcrAnsi))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierPcrAnsi);
                }

                // Converssion du fichier en ansi
                Utils.any2ansi(McoInfos.FichsupOqn.FichierPcr, McoInfos.FichsupOqn.FichierPcrAnsi);
                using StreamReader _streamp = new(McoInfos.FichsupOqn.FichierPcrAnsi, utf8WithoutBom);

                while ((_ligneLue = _streamp.ReadLine()) != null)
                {
                    // Suppression de tabulations et autres blancs spéciaux
                    _ligneLue = string.Join("", Regex.Split(_ligneLue, @"[^\S ]")).TrimStart('\uFEFF');

                    if (_ligneLue.Length > 0)
                    {
                        // PCR lines must be exactly 31 characters long.
                        if (_ligneLue.Length == 31)
                        {
                            // Controle FINESS géographique
                            if (_ligneLue[..9] == DruidesInfos.FinessPmsi)
                            {

                                // Calcul de la clé
                                _idpcr = string.Concat(_ligneLue.Substring(12, 9).Trim().PadRight(9));   // N° séjour

                                // Enregistrements uniques
                                if (!dicoPcr.ContainsKey(_idpcr))
                                {
                                    // The key is characters 12–20 trimmed and padded to nine. PCR
                                    // lines are never rewritten for Periode "0", so they are
                                    // written exactly as read after cleaning.
                                    dicoPcr.Add(_idpcr, _ligneLue);
                                    _dataPcr.fichsups.Add(_ligneLue);
                                }
                                else
                                {
                                    // Later copies of a PCR key are logged only.
                                    _records.Add(CreateRecord(_ligneLue, Resource.i021, Resource.e139, Resource.e165, Resource.e167 + _ligneLue + Resource.me05));
                                }
                            }
                            else
                            {
                                _records.Add(CreateRecord(_ligneLue, Resource.i021, Resource.e059, Resource.e060, Resource.e077 + _ligneLue[..9] + Resource.e080 + DruidesInfos.FinessPmsi + Resource.me10));
                            }
                        }
                        else
                        {
                            // This message is built inline rather than from e213. The three
                            // characters at 9–11 are read only when the line has at least 12
                            // characters, so a 10-character line shows an empty code instead of
                            // throwing.
                            _records.Add(CreateRecord(_ligneLue, Resource.i021, Resource.e209, Resource.e212, string.Format("La taille de la ligne est de {0} alors que celle de $PP{1} est de {2}", _ligneLue.Length, _ligneLue.Length >= 12 ? _ligneLue.Substring(9, 3) : string.Empty, 31)));
                        }
                    }
                }

                // Génération du fichier PCR
                if (_dataPcr.fichsups.Count > 0)
                {
                    // Same write and continuation pattern. The count is that of the PCR lines
                    // written.
                    await Task.Run(() =>
                    {
                        using StreamWriter _fichierPcr = File.CreateText(McoInfos.FichsupOqn.FichierRegroupPcr);
                        foreach (string _ligne in _dataPcr.fichsups)
                        {
                            _fichierPcr.WriteLine(_ligne);
                        }
                        _fichierPcr.Flush();
                        _fichierPcr.Close();
                    }).ContinueWith((_t) =>
                    {
                        _t.GetAwaiter().GetResult();
                        Tick(ref _dicoTicks, $"{Resource.t022}{string.Format(new NumberFormatInfo { NumberGroupSeparator = " " }, "{0:, 0}", _dataPcr.fichsups.Count)}");
                    }, _ui);
                }
                _dataPcr = null;
            }
            // Recorded whether or not PCR was selected.
            Tick(ref _dicoTicks, Resource.t023);
            #endregion

            #region VACCIN
            // VACCIN follows the PCR pattern with 26-character lines and no Periode rewrite.
            if (McoInfos.FichsupOqn.VaccinSelected)
            {
                McoFichsup _dataVaccin = new();
                _dataVaccin.fichsups = [];
                string _idvaccin = string.Empty;

                // Nettoyage des anciens VACCIN
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupVaccin))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupVaccin);
                }
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupVaccinGZip))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupVaccinGZip);
                }

                // Nettoyage des fichiers VACCIN
                if (File.Exists(McoInfos.FichsupOqn.FichierVaccinAnsi))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierVaccinAnsi);
                }

                // Converssion du fichier en ansi
                Utils.any2ansi(McoInfos.FichsupOqn.FichierVaccin, McoInfos.FichsupOqn.FichierVaccinAnsi);
                using StreamReader _streamp = new(McoInfos.FichsupOqn.FichierVaccinAnsi, utf8WithoutBom);

                while ((_ligneLue = _streamp.ReadLine()) != null)
                {
                    // Suppression de tabulations et autres blancs spéciaux
                    _ligneLue = string.Join("", Regex.Split(_ligneLue, @"[^\S ]")).TrimStart('\uFEFF');

                    if (_ligneLue.Length > 0)
                    {
                        // Lines must be exactly 26 characters long before the FINESS check.
                        if (_ligneLue.Length == 26)
                        {
                            // Controle FINESS géographique
                            if (_ligneLue[..9] == DruidesInfos.FinessPmsi)
                            {
                                // Calcul de la clé
                                _idvaccin = string.Concat(_ligneLue.Substring(12, 3).Trim().PadRight(3),     // Vaccin (PV62)
                                    _ligneLue.Substring(15, 1).Trim().PadRight(1));  // Vaccin (PV62)

                                // Enregistrements uniques
                                if (!dicoVaccins.ContainsKey(_idvaccin))
                                {
                                    // The key is characters 12–14 trimmed and padded to three plus
                                    // character 15, four characters in all, so each distinct key
                                    // appears once in the output.
                                    dicoVaccins.Add(_idvaccin, _ligneLue);
                                    _dataVaccin.fichsups.Add(_ligneLue);
                                }
                                else
                                {
                                    // Repeated keys are logged and the first line is kept.
                                    _records.Add(CreateRecord(_ligneLue, Resource.i022, Resource.e139, Resource.e143, Resource.e166 + _ligneLue + Resource.me05));
                                }
                            }
                            else
                            {
                                _records.Add(CreateRecord(_ligneLue, Resource.i022, Resource.e059, Resource.e060, Resource.e077 + _ligneLue[..9] + Resource.e080 + DruidesInfos.FinessPmsi + Resource.me10));
                            }
                        }
                        else
                        {
                            _records.Add(CreateRecord(_ligneLue, Resource.i022, Resource.e209, Resource.e212, string.Format(Resource.e213, _ligneLue.Length, 26)));
                        }
                    }
                }

                // Génération du fichier VACCIN
                if (_dataVaccin.fichsups.Count > 0)
                {
                    // Same write and continuation pattern as the other outputs.
                    await Task.Run(() =>
                    {
                        using StreamWriter _fichierVaccin = File.CreateText(McoInfos.FichsupOqn.FichierRegroupVaccin);
                        foreach (string _ligne in _dataVaccin.fichsups)
                        {
                            _fichierVaccin.WriteLine(_ligne);
                        }
                        _fichierVaccin.Flush();
                        _fichierVaccin.Close();
                    }).ContinueWith((_t) =>
                    {
                        _t.GetAwaiter().GetResult();
                        Tick(ref _dicoTicks, $"{Resource.t024}{string.Format(new NumberFormatInfo { NumberGroupSeparator = " " }, "{0:, 0}", _dataVaccin.fichsups.Count)}");
                    }, _ui);
                }
                _dataVaccin = null;
            }
            // Tick t032 closes the VACCIN block whether or not it ran.
            Tick(ref _dicoTicks, Resource.t032);
            #endregion

            #region MONKEYPOX
            // MONKEYPOX mirrors VACCIN exactly, with its own files and dictionary.
            if (McoInfos.FichsupOqn.MonkeyPoxSelected)
            {
                McoFichsup _dataMonkeyPox = new();
                _dataMonkeyPox.fichsups = [];
                string _idmonkeypox = string.Empty;

                // Nettoyage des anciens MONKEYPOX
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupMonkeyPox))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupMonkeyPox);
                }
                if (File.Exists(McoInfos.FichsupOqn.FichierRegroupMonkeyPoxGZip))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierRegroupMonkeyPoxGZip);
                }

                // Nettoyage des fichiers MONKEYPOX
                if (File.Exists(McoInfos.FichsupOqn.FichierMonkeyPoxAnsi))
                {
                    File.Delete(McoInfos.FichsupOqn.FichierMonkeyPoxAnsi);
                }

                // Converssion du fichier en ansi
                Utils.any2ansi(McoInfos.FichsupOqn.FichierMonkeyPox, McoInfos.FichsupOqn.FichierMonkeyPoxAnsi);
                using StreamReader _streamp = new(McoInfos.FichsupOqn.FichierMonkeyPoxAnsi, utf8WithoutBom);

                while ((_ligneLue = _streamp.ReadLine()) != null)
                {
                    // Suppression de tabulations et autres blancs spéciaux
                    _ligneLue = string.Join("", Regex.Split(_ligneLue, @"[^\S ]")).TrimStart('\uFEFF');

                    if (_ligneLue.Length > 0)
                    {
                        // Same 26-character layout and four-character key (characters 12–15) as
                        // VACCIN, checked against dicoMonkeyPox.
                        if (_ligneLue.Length == 26)
                        {
                            // Controle FINESS géographique
                            if (_ligneLue[..9] == DruidesInfos.FinessPmsi)
                            {
                                // Calcul de la clé
                                _idmonkeypox = string.Concat(_ligneLue.Substring(12, 3).Trim().PadRight(3),     // MONKEYPOX (PV68)
                                    _ligneLue.Substring(15, 1).Trim().PadRight(1));  // MONKEYPOX (PV68)

                                // Enregistrements uniques
                                if (!dicoMonkeyPox.ContainsKey(_idmonkeypox))
                                {
                                    dicoMonkeyPox.Add(_idmonkeypox, _ligneLue);
                                    _dataMonkeyPox.fichsups.Add(_ligneLue);
                                }
                                else
                                {
                                    // Later copies are logged and the first is kept.
                                    _records.Add(CreateRecord(_ligneLue, Resource.i023, Resource.e139, Resource.e143, Resource.e173 + _ligneLue + Resource.me05));
                                }
                            }
                            else
                            {
                                _records.Add(CreateRecord(_ligneLue, Resource.i023, Resource.e059, Resource.e060, Resource.e077 + _ligneLue[..9] + Resource.e080 + DruidesInfos.FinessPmsi + Resource.me10));
                            }
                        }
                        else
                        {
                            _records.Add(CreateRecord(_ligneLue, Resource.i023, Resource.e209, Resource.e212, string.Format(Resource.e213, _ligneLue.Length, 26)));
                        }
                    }
                }

                // Génération du fichier MONKEYPOX
                if (_dataMonkeyPox.fichsups.Count > 0)
                {
                    // Same write and continuation pattern. Tick t033 carries the count of
                    // MONKEYPOX lines written.
                    await Task.Run(() =>
                    {
                        using StreamWriter _fichierMonkeyPox = File.CreateText(McoInfos.FichsupOqn.FichierRegroupMonkeyPox);
                        foreach (string _ligne in _dataMonkeyPox.fichsups)
                        {
                            _fichierMonkeyPox.WriteLine(_ligne);
                        }
                        _fichierMonkeyPox.Flush();
                        _fichierMonkeyPox.Close();
                    }).ContinueWith((_t) =>
                    {
                        _t.GetAwaiter().GetResult();
                        Tick(ref _dicoTicks, $"{Resource.t033}{string.Format(new NumberFormatInfo { NumberGroupSeparator = " " }, "{0:, 0}", _dataMonkeyPox.fichsups.Count)}");
                    }, _ui);
                }
                _dataMonkeyPox = null;
            }
            Tick(ref _dicoTicks, Resource.t034);
            #endregion

            // The list holds only rejected lines; it is empty when every line of every selected
            // file passed.
            return _records;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Runs on success and on failure. Only the tick dictionary and the two RIHN
            // dictionaries are cleared and set to null; dicoPpco, dicoPcr, dicoVaccins and
            // dicoMonkeyPox keep their entries.
            _dicoTicks.Clear();
            _dicoTicks = null;
            dicoRihnp.Clear();
            dicoRihnp = null;
            dicoRihnd.Clear();
            dicoRihnd = null;

            // All six ANSI copies are deleted whether or not their block ran. Each reader was
            // already disposed when its block ended, so none of these files is still open here.
            if (File.Exists(McoInfos.FichsupOqn.FichierRihnProducteurAnsi))
            {
                File.Delete(McoInfos.FichsupOqn.FichierRihnProducteurAnsi);
            }
            if (File.Exists(McoInfos.FichsupOqn.FichierRihnDemandeurAnsi))
            {
                File.Delete(McoInfos.FichsupOqn.FichierRihnDemandeurAnsi);
            }
            if (File.Exists(McoInfos.FichsupOqn.FichierPpcoAnsi))
            {
                File.Delete(McoInfos.FichsupOqn.FichierPpcoAnsi);
            }
            if (File.Exists(McoInfos.FichsupOqn.FichierPcrAnsi))
            {
                File.Delete(McoInfos.FichsupOqn.FichierPcrAnsi);
            }
            if (File.Exists(McoInfos.FichsupOqn.FichierVaccinAnsi))
            {
                File.Delete(McoInfos.FichsupOqn.FichierVaccinAnsi);
            }
            if (File.Exists(McoInfos.FichsupOqn.FichierMonkeyPoxAnsi))
            {
                File.Delete(McoInfos.FichsupOqn.FichierMonkeyPoxAnsi);
            }
        }
    }
}
