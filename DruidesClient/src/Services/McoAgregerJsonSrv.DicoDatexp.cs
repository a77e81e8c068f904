/*
 * Builds in-memory indexes of two semicolon-separated Datexp files, Immuno and DmIntraGhs, so
 * their lines can later be found again by key. Each method picks its source file from
 * DruidesInfos.categorieSelect and, for some categories, makes a converted copy with
 * Utils.any2ansi. It then checks the header and walks the data lines, recording the reader
 * position that GetActualPosition gives before and after each line. Bad headers and malformed
 * lines become Record entries in the caller's error list. The dictionaries are fields of the
 * partial class: this code only adds to them and never clears them.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        #region Données Datexp segmentées

        #region Datexp Immuno

        
        /// <summary>
        /// Indexes the Immuno file into dicoDatexpImmuno by its second column (SejourFinance). Each
        /// key maps to a list of "start;length" strings, one per data line with that key. Problems
        /// are appended to lstErrAgreg rather than thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryDatexpImmuno(ref List<Record> lstErrAgreg)
        {
            string line = string.Empty;

            // prevPos is the position before the line just read and currentPos the position after
            // it, so their difference is the span the reader advanced over for that line.
            long currentPos = 0;
            long prevPos = 0;
            string key = string.Empty;

            string fichierDatexp = string.Empty;
            string fichierDatexpAnsi = string.Empty;
            string[] elt = null;

            string ctx = string.Empty;

            try
            {
                // Only SEJOURS and SEJOURS_LAMDA are handled. For any other category fichierDatexp
                // stays empty and the method returns without touching the dictionary or the error
                // list.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        fichierDatexp = McoInfos.Sejours.Datexp.FichierImmuno;
                        fichierDatexpAnsi = McoInfos.Sejours.Datexp.FichierImmunoAnsi;
                        // Any earlier converted copy is removed before Utils.any2ansi produces it
                        // again from fichierDatexp.
                        if(File.Exists(fichierDatexpAnsi))
                            File.Delete(fichierDatexpAnsi);
                        Utils.any2ansi(fichierDatexp, fichierDatexpAnsi);
                        ctx = "Parcours Datexp Immuno Sejour";
                        break;
                    case Categories.SEJOURS_LAMDA:
                        fichierDatexp = McoInfos.SejoursLamda.Datexp.FichierImmuno;
                        // No conversion is made for this category, so the source file itself is
                        // read.
                        fichierDatexpAnsi = fichierDatexp;
                        ctx = "Parcours Datexp Immuno Sejour";
                        break;
                }
                if (fichierDatexp != string.Empty)
                {
                    using (StreamReader file = new StreamReader(fichierDatexpAnsi, utf8WithoutBom))
                    {
                        bool isHeaderOk = true;
                        if ((line = file.ReadLine()) != null)
                        {
                            // The match ignores case only. Column order, spacing and separators
                            // must be exactly as expected. An empty file leaves isHeaderOk true,
                            // and the loop then reads nothing.
                            if (line.ToLower() != "IDENTIFIANT_RSA;SejourFinance;CodeGhm;LibelleLigneComplementaire"
                                                                .ToLower())
                            {
                                isHeaderOk = false;
                            }

                            //En cas de header le pointeur est mis à ce niveau pour la prochaine ligne
                            currentPos = GetActualPosition(file);
                            // Positions start after the header, so the first data line's start is
                            // the header's end.
                            prevPos = currentPos;
                        }
                        if (isHeaderOk)
                        {
                            // Reading also stops once the error list holds NbErrAgregMax entries,
                            // counting entries added before this call, and the rest of the file is
                            // then not indexed.
                            while ((line = file.ReadLine()) != null
                                    && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                currentPos = GetActualPosition(file);
                                // Empty lines are skipped, but prevPos still moves on at the end
                                // of the iteration.
                                if (line.Length > 0)
                                {
                                    elt = line.Split(';');
                                    if (elt.Count() == 4)
                                    {
                                        // Keys are trimmed, upper-cased and right-padded to 20
                                        // characters, so " ab12 " becomes "AB12" followed by 16
                                        // spaces. Longer values are kept whole. Lookups must
                                        // normalise keys the same way.
                                        key = elt[1].Trim().ToUpper().PadRight(20);

                                        if (!dicoDatexpImmuno.ContainsKey(key))
                                        {
                                            List<string> lineAndLength = new List<string>();
                                            // For example, prevPos 60 and currentPos 95 give the
                                            // entry "60;35".
                                            lineAndLength.Add(string.Format("{0};{1}", prevPos, currentPos - prevPos));
                                            dicoDatexpImmuno.Add(key, lineAndLength);
                                        }
                                        else
                                        {
                                            dicoDatexpImmuno[key].Add(string.Format("{0};{1}", prevPos, currentPos - prevPos));
                                        }
                                    }
                                    else
                                    {
                                        // Lines that do not have exactly 4 fields are reported and
                                        // left out of the index, and reading continues.
                                        lstErrAgreg.Add(CreateRecord(line, ctx, "Format ligne", "Erreur de format", string.Format("{0} format attendu [{1}] colonnes", elt, 4)));
                                    }
                                }
                                // This runs for every line read, including empty and rejected
                                // ones, so the next line's start equals this line's end.
                                prevPos = currentPos;
                            }
                        }
                        else
                        {
                            // With a wrong header, no line is indexed, and one error records the
                            // header found and the header expected.
                            lstErrAgreg.Add(CreateRecord(line, ctx, "Entête", "Format Immuno incorrect", $"Format entête détecté [{line.ToLower()}] alors que [{"IDENTIFIANT_RSA;SejourFinance;CodeGhm;LibelleLigneComplementaire".ToLower()}] attendu."));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion Datexp Immuno

        #region Datexp Dm Intra Ghs

        
        /// <summary>
        /// Uses the same indexing as the Immuno method, here filling dicoDatexpDmIntraGhs. The
        /// expected header and column count come from the category branch. The key is the second
        /// column, headed "Num IPP".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryDatexpDmIntraGhs(ref List<Record> lstErrAgreg)
        {
            string line = string.Empty;

            long currentPos = 0;
            long prevPos = 0;
            string key = string.Empty;

            string fichierDatexp = string.Empty;
            string fichierDatexpAnsi = string.Empty;
            string[] elt = null;

            // headerFormat and nbCol are set per category. Both branches set the same 7-column
            // header.
            string headerFormat = string.Empty;
            int nbCol = 0;

            string ctx = string.Empty;

            try
            {
                // Only SEJOURS and RSFOQN are handled. Other categories leave fichierDatexp empty,
                // so nothing is read.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        fichierDatexp = McoInfos.Sejours.Datexp.FichierDmIntraGhs;
                        fichierDatexpAnsi = McoInfos.Sejours.Datexp.FichierDmIntraGhsAnsi;
                        if (File.Exists(fichierDatexpAnsi))
                            File.Delete(fichierDatexpAnsi);
                        Utils.any2ansi(fichierDatexp, fichierDatexpAnsi);
                        ctx = "Parcours Datexp DmIntraGhs Sejour";
                        headerFormat = "N°FINESS;Num IPP;Num RSA; Date De Saisie; Date Certification; Libelle Acte; Code Stat";
                        nbCol = 7;
                        break;
                    case Categories.RSFOQN:
                        fichierDatexp = McoInfos.RsfOqn.Datexp.FichierDmIntraGhs;
                        fichierDatexpAnsi = McoInfos.RsfOqn.Datexp.FichierDmIntraGhsAnsi;
                        if (File.Exists(fichierDatexpAnsi))
                            File.Delete(fichierDatexpAnsi);
                        Utils.any2ansi(fichierDatexp, fichierDatexpAnsi);
                        ctx = "Parcours Datexp DmIntraGhs Sejour Lamda";
                        headerFormat = "N°FINESS;Num IPP;Num RSA; Date De Saisie; Date Certification; Libelle Acte; Code Stat";
                        nbCol = 7;
                        break;
                }
                if (fichierDatexp != string.Empty)
                {
                    // Unlike the Immuno method, this reader decodes with Encoding.Default rather
                    // than utf8WithoutBom.
                    using (StreamReader file = new StreamReader(fichierDatexpAnsi, Encoding.Default))
                    {
                        bool isHeaderOk = true;
                        if ((line = file.ReadLine()) != null)
                        {
                            // The spaces after some semicolons in headerFormat are part of the
                            // comparison, so a header without them is rejected.
                            if (line.ToLower() != headerFormat.ToLower())
                            {
                                isHeaderOk = false;
                            }

                            //En cas de header le pointeur est mis à ce niveau pour la prochaine ligne
                            currentPos = GetActualPosition(file);
                            prevPos = currentPos;
                        }
                        if (isHeaderOk)
                        {
                            while ((line = file.ReadLine()) != null
                                    && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                currentPos = GetActualPosition(file);
                                if (line.Length > 0)
                                {
                                    elt = line.Split(';');
                                    // The field count must equal nbCol exactly. A trailing
                                    // semicolon adds an empty eighth field, so such a line is
                                    // reported and not indexed.
                                    if (elt.Count() == nbCol)
                                    {
                                        // This uses the same key normalisation as the Immuno
                                        // index: trim, upper-case, pad to 20.
                                        key = elt[1].Trim().ToUpper().PadRight(20);

                                        if (!dicoDatexpDmIntraGhs.ContainsKey(key))
                                        {
                                            List<string> lineAndLength = new List<string>();
                                            lineAndLength.Add(string.Format("{0};{1}", prevPos, currentPos - prevPos));
                                            dicoDatexpDmIntraGhs.Add(key, lineAndLength);
                                        }
                                        else
                                        {
                                            dicoDatexpDmIntraGhs[key].Add(string.Format("{0};{1}", prevPos, currentPos - prevPos));
                                        }
                                    }
                                    else
                                    {
                                        lstErrAgreg.Add(CreateRecord(line, ctx, "Format ligne", "Erreur de format", string.Format("{0} format attendu [{1}] colonnes", elt, nbCol)));
                                    }
                                }
                                // prevPos moves on after every line, whether kept, skipped or
                                // rejected, so each recorded start stays correct.
                                prevPos = currentPos;
                            }
                        }
                        else
                        {
                            // With a wrong header, no line is indexed, and one error records the
                            // header found and the header expected.
                            lstErrAgreg.Add(CreateRecord(line, ctx, "Entête", "Format Immuno incorrect", $"Format entête détecté [{line.ToLower()}] alors que [{headerFormat.ToLower()}] attendu."));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion Datexp Dm Intra Ghs

        #endregion Données Datexp segmentées
    }
}
