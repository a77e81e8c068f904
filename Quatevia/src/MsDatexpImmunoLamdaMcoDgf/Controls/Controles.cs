/*
 * Checks one semicolon-separated immuno record from Data.Data.Immuno and reports the result as a
 * VerifStatus. Data and Rawdata must both be set before Run is called. A record that has four
 * fields is checked for a known finess and for the expected last two columns. Each failed check
 * adds an Error to one shared list, so one record can report several problems.
 */
using CacheManager.Core;
using MsDatexpImmunoLamdaMcoDgf.Domaine;
using SharedCommon;
using SharedDatexpImmunoMcoDgf.Domaine;
using SharedDatexpImmunoMcoDgf.Messages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MsDatexpImmunoLamdaMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Acts as the finess lookup table. A code counts as known when the "Finess" region holds a
        /// non-null entry under it.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        public DatexpImmunoMcoDgfPub Data { get; set; }

        public DatexpImmunoMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Both branches set Type to Consts.TYPE_ERROR, so only IsItOK tells success from failure.
        /// Task.FromResult means nothing here runs asynchronously.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> info = new List<Error>();
            bool itsok = true;

            string[] immuno = Data.Data.Immuno.Split(';');

            // A wrong field count skips every other check, because the index reads below need four
            // fields. For example, "a;b;c" gives length 3 and a single structure error.
            if (immuno.Length != 4)
            {
                itsok = false;
                info.Add(new Error()
                {
                    Type = Consts.TYPE_ERROR,
                    Code = Consts.FILE_STRUCTURE_ERROR,
                    Message = Consts.MSG_MSG_ERR_3,
                    PlusInfos = string.Format(Consts.MSG_MSG_ERR_3_PI, immuno.Length, 4)
                });

            }

            if (itsok)
            {
                // A first field made only of whitespace counts as missing. The second field,
                // immuno[1], is never checked.
                if (immuno[0].Trim() != string.Empty) {
                    // controle sur la validité du finess (tentative de matching)
                    if ((FinessRef)_cache.Get(immuno[0], "Finess") == null)
                    {
                        itsok = false;
                        info.Add(new Error()
                        {
                            Type = Consts.TYPE_ERROR,
                            Code = Consts.FILE_FINESS_UNKNOW,
                            Message = Consts.MSG_MSG_ERR_6,
                            PlusInfos = $"{Consts.MSG_MSG_ERR_6_PI} \"{immuno[0]}\"."
                        });
                    }
                } else
                {
                    itsok = false;
                    info.Add(new Error()
                    {
                        Type = Consts.TYPE_ERROR,
                        Code = Consts.FILE_FINESS_MISSING,
                        Message = Consts.MSG_MSG_ERR_7,
                        PlusInfos = Consts.MSG_MSG_ERR_7
                    });
                }

                // This check runs even when the finess check has failed, so both errors can be
                // reported together. The comparison is exact and case-sensitive, with no trimming.
                if (immuno[2] != Consts.COLUMN_IMMUNO_2 || immuno[3] != Consts.COLUMN_IMMUNO_3)
                {
                    itsok = false;
                    info.Add(new Error()
                    {
                        Type = Consts.TYPE_ERROR,
                        Code = Consts.FILE_DELIMITER_INCORRECT,
                        Message = Consts.MSG_MSG_ERR_8,
                        PlusInfos = $"{Consts.MSG_MSG_ERR_8_PI}{immuno[2]}{immuno[3]}.{Consts.MSG_MSG_ERR_8_PI_2}"
                    });

                }

            }

            if (itsok)
            {
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = itsok,
                    Type = Consts.TYPE_ERROR,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = info,
                    Data = new List<string> { AjouterLeFiness(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode) }
                }).ConfigureAwait(false);
            }
            else
            {
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = itsok,
                    Type = Consts.TYPE_ERROR,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = info,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }


        }

    	/// <summary>
    	/// Rebuilds the line as finessEpmsi;field2;field3;year;month, so the original fields 0 and
    	/// 1 are not kept. anneeperiode needs at least six characters; for example, "202403" gives
    	/// "2024;03". line must have at least four fields, and the count check in Run applies to
    	/// Data.Data.Immuno, not to this string.
    	/// </summary>
    	private string AjouterLeFiness(string line, string finessEpmsi, string anneeperiode)
		{
			string[] strArray = line.Split(';');
			return finessEpmsi + ";" + strArray[2] + ";" + strArray[3] + ";" + anneeperiode.Substring(0, 4) + ";" + anneeperiode.Substring(4, 2);
		}
	}
}
