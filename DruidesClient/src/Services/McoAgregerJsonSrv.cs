/*
 * Turns a set of stay files into a larger test set, and moves an RSS record's provenance code into
 * its emergency-structure passage field. The volume generator first counts the ANOHOSP lines to
 * decide how many copies to make. It then writes ANOHOSP, RSS and each supplementary file that
 * exists into a new file beside its source, with the requested count inserted in the name. Every
 * copy rewrites the 20-character admission number with the same pattern and the same copy index in
 * every file, so the records of one copy still join on a shared identifier. The class also
 * declares lookup dictionaries and shared settings that other methods of this partial class use.
 */
#pragma warning disable S107

using System;
using System.Collections.Generic;
using Quatevia.Magiclib;
using System.IO;
using Newtonsoft.Json.Serialization;
using Serilog;
using System.Threading.Tasks;
using Microsoft.IO;
using System.Runtime.CompilerServices;

using Druides;
using System.Text;

namespace DruidesClient.Services
{
  public partial class McoAgregerJsonSrv
  {
    List<string> REF_AUTO_UM_GLOB;
    System.Collections.Generic.HashSet<string> hsIumPorteeGlobale;

    /// <summary>
    /// Lookup tables keyed by string; the List-valued ones can hold several entries per key, and
    /// the string-valued ones below hold a single value per key.
    /// </summary>
    Dictionary<string, List<string>> dicoHospPmsi;
    Dictionary<string, string> dicoAnohosp;
    Dictionary<string, List<string>> dicoIUM;
    Dictionary<string, List<string>> dicoRss;
    Dictionary<string, List<string>> dicoRsf;
    Dictionary<string, List<string>> dicoRsfSansRss;
    Dictionary<string, List<string>> dicoFichCompMed;
    Dictionary<string, List<string>> dicoFichCompMedAtu;
    Dictionary<string, List<string>> dicoFichCompDmi;
    Dictionary<string, List<string>> dicoFichCompPo;
    Dictionary<string, List<string>> dicoFichCompPie;
    Dictionary<string, List<string>> dicoFichCompDip;
    Dictionary<string, List<string>> dicoFichCompIvg;
    Dictionary<string, string> dicoFichCompMaisNaiss;
    Dictionary<string, List<string>> dicoFichCompTransp;
    Dictionary<string, List<string>> dicoFichCompMedAcan;
    Dictionary<string, List<string>> dicoDatexpImmuno;
    Dictionary<string, List<string>> dicoDatexpDmIntraGhs;
    Dictionary<string, string> dicoJoinRssAdmin;
    Dictionary<string, string> dicoJoinAdminRss;

    Dictionary<string, string> dicoRihnp;
    Dictionary<string, string> dicoRihnd;
    Dictionary<string, string> dicoLac;
    Dictionary<string, string> dicoPpco;
    Dictionary<string, string> dicoUsmp;
    Dictionary<string, string> dicoSmur;
    Dictionary<string, string> dicoPcr;
    Dictionary<string, string> dicoVaccins;
    Dictionary<string, string> dicoMonkeyPox;


    Dictionary<string, double> time;
    DateTime _d0;

    /// <summary>
    /// The UTF-8 bytes of the platform line terminator, computed once per instance.
    /// </summary>
    byte[] newline = Encoding.UTF8.GetBytes(Environment.NewLine);
    /// <summary>
    /// UTF8Encoding(false) writes no byte-order mark, so every replicated file starts directly with
    /// record data. Readers built with this encoding still skip a byte-order mark if an input file
    /// has one.
    /// </summary>
    Encoding utf8WithoutBom = new UTF8Encoding(false);


    DateTime dateStructUrg2023;

    /// <summary>
    /// The UI thread's scheduler when the instance is created there; the screens create it inside
    /// Task.Run, where there is no synchronization context, and then get the current scheduler.
    /// </summary>
    private TaskScheduler uiThreadScheduler = System.Threading.SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

    #region Méthodes de génération de volumétrie, pour contrôles de performance

    /// <summary>
    /// Builds replicated copies of the stay files for volume tests. The ANOHOSP file is read twice:
    /// once to count lines, then to replicate. The RSS file is fully buffered. Each optional
    /// supplementary file is streamed line by line. Copy x of a record gets the admission number
    /// formed by the first 6 characters, x as 8 digits, and the last 6 characters, in every file,
    /// so copies stay linked across files.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GenererSejoursTestsVolumineux(int nbOcc)
    {
      int nbLignes = 0;
      int nbReplicat = 0;
      string ligne = string.Empty;
      string anoHospEnc = string.Empty;
      string anoHospOut = string.Empty;
      string numRss = string.Empty;
      string mcoOut = string.Empty;
      string sign = string.Empty;
      string xL1 = string.Empty;
      string xL2 = string.Empty;
      string lineOut = string.Empty;
      string ussNatFiness = string.Empty;
      string structure = string.Empty;

      // Any failure, such as a line too short for a fixed-position Substring, propagates out of
      // the catch. Files already produced stay on disk, and the writer open at that moment is
      // flushed and closed by its using block as the exception leaves.
      try
      {
        // calcul du volume de l'ANOHOPC d'entrée
        using (StreamReader rs = new StreamReader(Models.McoInfos.Sejours.FichierAnoHosp, utf8WithoutBom))
        {
          // The count only sizes the replication; line contents are not used in this pass.
          while ((ligne = rs.ReadLine()) != null)
          {
            nbLignes++;
          }
        }
        // The division is between ints, so it is truncated before Math.Ceiling sees it. For nbOcc
        // 1000 and 300 input lines: 1000/300 is 3, Ceiling gives 3, plus 1 gives 4 copies, so 1200
        // stays. An empty ANOHOSP file makes nbLignes 0, and the division throws before any output
        // file is created.
        nbReplicat = Convert.ToInt32(Math.Ceiling((decimal)(nbOcc / nbLignes)) + 1);

        // Génération du fichier ANOHOPC de sortie
        using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.FichierAnoHosp, utf8WithoutBom))
        {
          // Output goes beside the input with nbOcc inserted before the extension, e.g.
          // dir\ano.txt with nbOcc 5000 becomes dir\ano.5000.txt. Append is false, so an earlier
          // run's file is overwritten.
          using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.FichierAnoHosp), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.FichierAnoHosp) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.FichierAnoHosp)), false, utf8WithoutBom))
          {
            while ((ligne = s.ReadLine()) != null)
            {
              // The three characters at offset 16 select the record layout that every
              // PositionAnoHosp lookup for this line depends on. They are read per line, so a file
              // may mix layouts.
              structure = ligne.Substring(16, 3);
              anoHospEnc = ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.NumAdminSej(structure), 20);
              // All copies of one input line are written consecutively, before the next input line
              // is read.
              for (int x = 0; x < nbReplicat; x++)
              {
                // For example, an admission number ABCDEF12345678GHIJKL with x = 3 becomes
                // ABCDEF00000003GHIJKL. Only the 8 middle characters change, so the field keeps
                // its 20-character width as long as x has at most 8 digits.
                anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                // The 8-character value at the SignVersion position is taken from the input line
                // as is. It becomes the first 8 characters of the output line.
                sign = ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.SignVersion(structure), 8);

                // A blank mother field means no mother link to renumber, so the line can be copied
                // from Filler1 to its end unchanged.
                if (ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.NumAdminSejMere(structure), 20).Trim().Length == 0)
                {
                  // xL1 is the line body: the 24 characters from offset 16, the renumbered
                  // admission number, then everything from Filler1 on. The first 16 input
                  // characters are not kept; they are rebuilt in front of xL1 below.
                  xL1 = ligne.Substring(16, 24) + anoHospOut + ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.Filler1(structure));
                }
                else
                {
                  // When a mother admission number is present, it is renumbered with the same
                  // replica pattern as the stay itself. This keeps the stay pointing to the
                  // mother's renumbered admission within each replica. The part between Filler1
                  // and the mother field is copied unchanged.
                  xL1 = ligne.Substring(16, 24) + anoHospOut + ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.Filler1(structure), SharedAnoHosp.Utils.PositionAnoHosp.NumAdminSejMere(structure) - SharedAnoHosp.Utils.PositionAnoHosp.Filler1(structure))
                    + ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.NumAdminSejMere(structure), 6) + x.ToString().PadLeft(8, '0') + ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.NumAdminSejMere(structure) + 14, 6)
                    + ligne.Substring(SharedAnoHosp.Utils.PositionAnoHosp.NumAdminSejMere(structure) + 20);
                }

                // MagicSign_8 is computed over the renumbered body, so it has to run after xL1 is
                // built. Each copy therefore gets its own value.
                xL2 = MagicSign.MagicSign_8(xL1);
                // The output line is 8 characters of sign, then the MagicSign_8 result padded to
                // 8, then the body. PadRight keeps the body at offset 16 when the result is
                // shorter than 8 characters.
                lineOut = sign + xL2.ToString().PadRight(8) + xL1;
                sw.WriteLine(lineOut);
              }
            }
          }
        }

        // Génération du fichier RSS de sortie
        using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.FichierRss, utf8WithoutBom))
        {
          using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.FichierRss), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.FichierRss) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.FichierRss)), false, utf8WithoutBom))
          {
            // The whole RSS file is held in memory, so the copy loop can go over it once per
            // replica. Output is grouped by copy (whole file for x = 0, then x = 1, …), unlike the
            // ANOHOSP output, where each line's copies are adjacent.
            List<string> tList = new List<string>();
            while ((ligne = s.ReadLine()) != null)
            {
              tList.Add(ligne);
            }
            for (int x = 0; x < nbReplicat; x++)
            {
              foreach (string y in tList)
              {
                // The three characters at offset 9 select the RSS format that NumAdminSej and
                // NumRss use for their positions.
                ussNatFiness = y.Substring(9, 3);

                anoHospEnc = y.Substring(SharedRss.Utils.PositionRss.NumAdminSej(ussNatFiness), 20);
                numRss = y.Substring(SharedRss.Utils.PositionRss.NumRss(ussNatFiness), 20);

                anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                // mcoOut is 8 + 2 + 10 = 20 characters, matching the RSS number field. With x = 12
                // it is 00000012 ; followed by the first 10 characters of the original RSS number.
                mcoOut = x.ToString().PadLeft(8, '0') + " ;" + numRss.Substring(0, 10);
                // The two rewritten 20-character fields are written back to back. The line keeps
                // its layout only when the admission field starts right after the RSS number
                // field; otherwise the characters between them are dropped.
                lineOut = y.Substring(0, SharedRss.Utils.PositionRss.NumRss(ussNatFiness)) + mcoOut + anoHospOut + y.Substring(SharedRss.Utils.PositionRss.NumAdminSej(ussNatFiness) + 20);
                sw.WriteLine(lineOut);
              }
            }
          }
        }

        // Génération du fichier complémentaire MED de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierMed))
        {
          // Each supplementary file is optional. A missing one is skipped with no output and no
          // error.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierMed, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierMed), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierMed) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierMed)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                // The admission number sits at one fixed position per supplementary format; no
                // layout code is read from the line. An empty or shorter line makes this Substring
                // throw and ends the whole generation.
                anoHospEnc = ligne.Substring(SharedMedMcoDgf.Utils.PositionMedMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  // The same formula and copy index as ANOHOSP and RSS, so the x-th copy of a
                  // supplementary record points to the x-th copy of its stay.
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedMedMcoDgf.Utils.PositionMedMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedMedMcoDgf.Utils.PositionMedMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire MED ATU de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierMedapac))
        {
          // Same per-line scheme as MED, with the admission number at the ATU layout's position.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierMedapac, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierMedapac), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierMedapac) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierMedapac)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire DMI de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierDmi))
        {
          // Same scheme, with the DMI layout's admission position.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierDmi, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierDmi), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierDmi) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierDmi)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire DIP de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierDip))
        {
          // Same scheme, with the DIP layout's admission position.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierDip, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierDip), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierDip) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierDip)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedDipMcoDgf.Utils.PositionDipMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedDipMcoDgf.Utils.PositionDipMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedDipMcoDgf.Utils.PositionDipMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire PO de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierPo))
        {
          // Same scheme, with the PO layout's admission position; the position class used here is
          // PositionPorgMcoDgf.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierPo, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierPo), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierPo) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierPo)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire PIE de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierPie))
        {
          // Same scheme, with the PIE layout's admission position.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierPie, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierPie), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierPie) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierPie)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedPieMcoDgf.Utils.PositionPieMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedPieMcoDgf.Utils.PositionPieMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedPieMcoDgf.Utils.PositionPieMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire maison de naissance de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierMaisNaiss))
        {
          // Same scheme, with the birth-centre layout's admission position.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierMaisNaiss, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierMaisNaiss), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierMaisNaiss) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierMaisNaiss)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedMaisnaisMcoDgf.Utils.PositionMaisNaisMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedMaisnaisMcoDgf.Utils.PositionMaisNaisMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedMaisnaisMcoDgf.Utils.PositionMaisNaisMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire MED anticancéreux de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierMedacan))
        {
          // Same scheme, with the anticancer-drug layout's admission position.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierMedacan, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierMedacan), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierMedacan) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierMedacan)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedMedCancerMcoDgf.Utils.PositionMedCancerMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedMedCancerMcoDgf.Utils.PositionMedCancerMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedMedCancerMcoDgf.Utils.PositionMedCancerMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }

        // Génération du fichier complémentaire transports de sortie
        if (File.Exists(Models.McoInfos.Sejours.Fichcomp.FichierTransp))
        {
          // Same scheme, with the transport layout's admission position. This is the last file
          // generated; nothing is returned, and the output files are the only result.
          using (StreamReader s = new StreamReader(Models.McoInfos.Sejours.Fichcomp.FichierTransp, utf8WithoutBom))
          {
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Models.McoInfos.Sejours.Fichcomp.FichierTransp), Path.GetFileNameWithoutExtension(Models.McoInfos.Sejours.Fichcomp.FichierTransp) + "." + nbOcc.ToString() + Path.GetExtension(Models.McoInfos.Sejours.Fichcomp.FichierTransp)), false, utf8WithoutBom))
            {
              while ((ligne = s.ReadLine()) != null)
              {
                anoHospEnc = ligne.Substring(SharedTransMcoDgf.Utils.PositionTransMcoDgf.NumAdmin(), 20);
                for (int x = 0; x < nbReplicat; x++)
                {
                  anoHospOut = anoHospEnc.Substring(0, 6) + x.ToString().PadLeft(8, '0') + anoHospEnc.Substring(14, 6);
                  lineOut = ligne.Substring(0, SharedTransMcoDgf.Utils.PositionTransMcoDgf.NumAdmin()) + anoHospOut
                    + ligne.Substring(SharedTransMcoDgf.Utils.PositionTransMcoDgf.NumAdmin() + 20);
                  sw.WriteLine(lineOut);
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        throw e;
      }
    }
    #endregion

    #region Gérer les structures d'urgence

    /// <summary>
    /// Returns the RSS line, either unchanged or with its provenance character moved into the
    /// emergency-structure passage position. The positions of both one-character fields depend on
    /// formatRSS. When a transposition happens, the ref flag is set to true. The method never sets
    /// the flag to false, so the caller owns its starting value and can see whether any record was
    /// transposed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string TransposeRssProvenanceStructUrg(string rss, string formatRSS, ref bool topTransposeSU)
    {
      // Both fields are one character wide, at positions given by the RSS format, so the line must
      // reach past both positions or Substring throws.
      string provenance = rss.Substring(SharedRss.Utils.PositionRss.Provenance(formatRSS), 1);
      string passStrucUrg = rss.Substring(SharedRss.Utils.PositionRss.PassStrucUrg(formatRSS), 1);

      if (provenance == "" || provenance == "")
      {
        // The move only happens when the passage field is blank; an already filled passage field
        // is never overwritten.
        if (passStrucUrg.Trim().Length == 0)
        {
          topTransposeSU = true;
          // The line is rebuilt in four pieces: text before the provenance position, a fixed
          // literal in place of provenance, the text between the two fields, and the old
          // provenance character at the passage position. The middle length is PassStrucUrg minus
          // Provenance minus 1, so the passage field must come after provenance in the layout.
          return rss.Substring(0, SharedRss.Utils.PositionRss.Provenance(formatRSS)) + ""
            + rss.Substring(SharedRss.Utils.PositionRss.Provenance(formatRSS) + 1, SharedRss.Utils.PositionRss.PassStrucUrg(formatRSS) - SharedRss.Utils.PositionRss.Provenance(formatRSS) - 1)
            + provenance + rss.Substring(SharedRss.Utils.PositionRss.PassStrucUrg(formatRSS) + 1);
        }
      }
      // Lines that do not meet the conditions come back unchanged, and the flag keeps whatever
      // value the caller passed.
      return rss;
    }
    #endregion
  }
}
