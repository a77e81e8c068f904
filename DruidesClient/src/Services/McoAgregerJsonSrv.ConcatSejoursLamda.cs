/*
 * Rebuilds a set of combined output files by concatenating every top-level *.json file in each
 * source directory into one target file. All paths and switches are read from SejoursLamda,
 * brought in by the static import of McoInfos, together with its Fichcomp and Datexp groups. The
 * categories run in a fixed order, and each one repeats the same steps: delete the old target,
 * check whether the category applies, then copy lines while collapsing trailing whitespace. Any
 * I/O error ends the whole run. Categories that came earlier are already rebuilt, and later ones
 * keep their previous output.
 */
using static DruidesClient.Models.McoInfos;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {


        #region  Synthèse des fichiers
        /// <summary>
        /// Runs every concatenation in one pass with no arguments and no return value. Everything
        /// it needs comes from SejoursLamda, so its path fields must be set before the call.
        /// NoInlining stops the JIT from inlining the method, so it always keeps its own stack
        /// frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConcatFilesSejoursLamda()
        {
            // Everything below runs in sequence with no recovery. If one category fails, none of
            // the categories after it is processed.
            try
            {
                //Rebultal HospPmsi
                if (File.Exists(SejoursLamda.FichierHospPmsi))
                {
                    // The old file is deleted before the HospPmsi switch is checked. When the
                    // switch is off, the result is no file at all rather than stale content from
                    // an earlier run.
                    File.Delete(SejoursLamda.FichierHospPmsi);
                }

                // Only HospPmsi is gated by a boolean flag. AnoHosp, Rss and Um are rebuilt on
                // every call, and the complementary categories depend on whether their directory
                // string is set.
                if (SejoursLamda.HospPmsi)
                {
                    // append is false, so the file is created or truncated. Encoding.Default is
                    // used for both writing and reading, so text is decoded and re-encoded under
                    // one encoding. Characters outside that encoding do not survive unchanged.
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.FichierHospPmsi, false, Encoding.Default))
                    {
                        // Only files directly in RepHospPmsi that match *.json are included, and
                        // subfolders are ignored. They are taken in the order the file system
                        // returns them, with no sorting. If the directory does not exist,
                        // GetFileSystemEntries throws and the run stops here.
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.RepHospPmsi, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                // ReadLine removes each line terminator, and WriteLine adds
                                // Environment.NewLine back. Line endings therefore become uniform,
                                // and a source file whose last line has no newline still ends with
                                // one. Without this, the next file would start on the same line.
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    // The pattern matches a non-empty run of whitespace at the end
                                    // of the line, and that run becomes one space. "{\"id\":1}\t
                                    // " becomes "{\"id\":1} " and "   " becomes " ". A line with
                                    // no trailing whitespace, or an empty line, is written
                                    // unchanged.
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal AnoHosp
                if (File.Exists(SejoursLamda.FichierAnoHosp))
                {
                    // Deleting first keeps the behavior uniform with the other categories. For
                    // AnoHosp, the truncating writer below would overwrite the file anyway.
                    File.Delete(SejoursLamda.FichierAnoHosp);
                }
                // AnoHosp has no guard, so RepAnoHosp must point to an existing directory on every
                // call or the method throws.
                using (StreamWriter sw = new StreamWriter(SejoursLamda.FichierAnoHosp, false, Encoding.Default))
                {
                    // An empty directory is not an error: the target is created as an empty file.
                    foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.RepAnoHosp, @"*.json", SearchOption.TopDirectoryOnly))
                    {
                        using (StreamReader sr = new StreamReader(file, Encoding.Default))
                        {
                            string Line;
                            while ((Line = sr.ReadLine()) != null)
                            {
                                sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                            }
                        }
                    }
                }
                //Rebultal Rss
                if (File.Exists(SejoursLamda.FichierRss))
                {
                    // Rss follows the same unconditional pattern as AnoHosp: the old output is
                    // always removed and then rebuilt.
                    File.Delete(SejoursLamda.FichierRss);
                }
                // RepRss has no guard, so it must be a valid existing directory on every call,
                // just like RepAnoHosp.
                using (StreamWriter sw = new StreamWriter(SejoursLamda.FichierRss, false, Encoding.Default))
                {
                    foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.RepRss, @"*.json", SearchOption.TopDirectoryOnly))
                    {
                        using (StreamReader sr = new StreamReader(file, Encoding.Default))
                        {
                            string Line;
                            while ((Line = sr.ReadLine()) != null)
                            {
                                sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                            }
                        }
                    }
                }
                //Rebultal Um
                if (File.Exists(SejoursLamda.FichierUm))
                {
                    // Um is the last of the four categories that run unconditionally.
                    File.Delete(SejoursLamda.FichierUm);
                }
                using (StreamWriter sw = new StreamWriter(SejoursLamda.FichierUm, false, Encoding.Default))
                {
                    foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.RepUm, @"*.json", SearchOption.TopDirectoryOnly))
                    {
                        using (StreamReader sr = new StreamReader(file, Encoding.Default))
                        {
                            string Line;
                            while ((Line = sr.ReadLine()) != null)
                            {
                                // The extra semicolon at the end of this line is an empty
                                // statement and has no effect.
                                sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " ")); ;
                            }
                        }
                    }
                }
                //Rebultal Med
                if (File.Exists(SejoursLamda.Fichcomp.FichierMed))
                {
                    // From here on, the Fichcomp categories delete their target before checking
                    // whether their directory is set. An unset category therefore ends up with no
                    // file, not an empty one.
                    File.Delete(SejoursLamda.Fichcomp.FichierMed);
                }
                // A null or empty RepMed skips the category entirely. A non-empty path still has
                // to exist, otherwise enumerating it throws.
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepMed))
                {
                    // The writer is disposed before the next category starts, so each target is
                    // flushed and closed before any other file is opened.
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierMed, false, Encoding.Default))
                    {
                        // Each source file is opened and closed inside its own using block, so at
                        // most one reader and one writer are open at a time.
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepMed, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Medapac
                if (File.Exists(SejoursLamda.Fichcomp.FichierMedapac))
                {
                    // Medapac follows the same pattern: delete, then rebuild only if RepMedapac is
                    // non-empty.
                    File.Delete(SejoursLamda.Fichcomp.FichierMedapac);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepMedapac))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierMedapac, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepMedapac, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Dmi
                if (File.Exists(SejoursLamda.Fichcomp.FichierDmi))
                {
                    // Dmi: the old output is removed unconditionally.
                    File.Delete(SejoursLamda.Fichcomp.FichierDmi);
                }
                // Dmi is rebuilt only when RepDmi has a value.
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepDmi))
                {

                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierDmi, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepDmi, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Po
                if (File.Exists(SejoursLamda.Fichcomp.FichierPo))
                {
                    // Po: the same sequence of delete, guard and concatenate, driven by FichierPo
                    // and RepPo.
                    File.Delete(SejoursLamda.Fichcomp.FichierPo);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepPo))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierPo, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepPo, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Pie
                if (File.Exists(SejoursLamda.Fichcomp.FichierPie))
                {
                    // Pie: the same sequence, driven by FichierPie and RepPie.
                    File.Delete(SejoursLamda.Fichcomp.FichierPie);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepPie))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierPie, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepPie, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Dip
                if (File.Exists(SejoursLamda.Fichcomp.FichierDip))
                {
                    // Dip: the same sequence, driven by FichierDip and RepDip.
                    File.Delete(SejoursLamda.Fichcomp.FichierDip);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepDip))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierDip, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepDip, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Ivg
                if (File.Exists(SejoursLamda.Fichcomp.FichierIvg))
                {
                    // Ivg: the same sequence, driven by FichierIvg and RepIvg.
                    File.Delete(SejoursLamda.Fichcomp.FichierIvg);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepIvg))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierIvg, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepIvg, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal MaisNaiss
                if (File.Exists(SejoursLamda.Fichcomp.FichierMaisNaiss))
                {
                    // MaisNaiss: the same sequence, driven by FichierMaisNaiss and RepMaisNaiss.
                    File.Delete(SejoursLamda.Fichcomp.FichierMaisNaiss);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepMaisNaiss))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierMaisNaiss, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepMaisNaiss, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Medacan
                if (File.Exists(SejoursLamda.Fichcomp.FichierMedacan))
                {
                    // Medacan: the same sequence, driven by FichierMedacan and RepMedacan.
                    File.Delete(SejoursLamda.Fichcomp.FichierMedacan);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepMedacan))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierMedacan, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepMedacan, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Transp
                if (File.Exists(SejoursLamda.Fichcomp.FichierTransp))
                {
                    // Transp is the last category taken from the Fichcomp group.
                    File.Delete(SejoursLamda.Fichcomp.FichierTransp);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Fichcomp.RepTransp))
                {
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Fichcomp.FichierTransp, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Fichcomp.RepTransp, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
                //Rebultal Immuno
                if (File.Exists(SejoursLamda.Datexp.FichierImmuno))
                {
                    // Immuno reads its paths from the Datexp group instead of Fichcomp but applies
                    // the same rule: delete first, then rebuild only when the directory string is
                    // set.
                    File.Delete(SejoursLamda.Datexp.FichierImmuno);
                }
                if (!string.IsNullOrEmpty(SejoursLamda.Datexp.RepImmuno))
                {
                    // This is the last target written. If the run reaches this point, every
                    // earlier category has already been rebuilt or removed.
                    using (StreamWriter sw = new StreamWriter(SejoursLamda.Datexp.FichierImmuno, false, Encoding.Default))
                    {
                        foreach (var file in Directory.GetFileSystemEntries(SejoursLamda.Datexp.RepImmuno, @"*.json", SearchOption.TopDirectoryOnly))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.Default))
                            {
                                string Line;
                                while ((Line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(Regex.Replace(Line, @"[\s\n\t]+$", " "));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is passed on to the caller. Files written by
                // earlier categories are not rolled back, and a target deleted just before the
                // failure stays deleted.
                throw ex;
            }
        }
        #endregion
    }
}
