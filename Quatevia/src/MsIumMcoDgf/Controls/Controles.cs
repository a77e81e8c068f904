/*
 * Validates one authorization-unit record carried in Data against reference data read from a
 * shared cache, and returns a VerifStatus. Run checks each field in turn and adds a FATAL Error
 * with its own code for each failure; most failures also clear a single pass flag. The test flags
 * let later checks that depend on an earlier lookup or format run only when that earlier step
 * passed. Data, and Rawdata for failing records, must be set before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using MsIumMcoDgf.Domaine;
using SharedCommon;
using SharedIumMcoDgf.Messages;

namespace MsIumMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Input message; its Annee, FinessEpmsi and identifiers sit at top level, while the record
        /// fields sit under Data.Data.
        /// </summary>
        public PublicFileMessage Data { get; set; }

        /// <summary>
        /// Looked up by key and region name: FINESS references in region FinessRef, authorization
        /// types in region TypeUMRef.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Read only when the record fails, so that the raw line can be returned unchanged.
        /// </summary>
        public FicIumMcoDgfRaw Rawdata { get; set; }


        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        public async Task<VerifStatus> Run()
        {

            List<Error> errors = new List<Error>();

            // Cleared by every check that makes the record fail; the two stay-mode errors further
            // down (5186, 5189) leave it set, so the record can still pass with them.
            bool isitok = true; 

            // Each flag records that one check passed: test1 the year format, test3 the FINESS
            // lookup, test4 the authorization type lookup, test6 the stay mode, so dependent
            // checks can be skipped.
            bool test1 = true;
            bool test3 = true;
            bool test4 = true;
            bool test6 = true;


            TypeUMRef TypeAutorisation = null;

            string ModeHospit = string.Empty;


            // The trimmed value must hold digits only, at least two of them. Trim throws if NumUM is null.
            if (Data.Data.NumUM.Trim()==string.Empty || !Regex.IsMatch(Data.Data.NumUM.Trim(), "^[0-9]{2,4}$"))
            {
                isitok = false; 
                errors.Add(new Error()
                {
                    Type = "FATAL",
                    Code = "5015",
                    Message = "Num UM de la recompense incorrecte chaine vide OU numerique attendu",
                    PlusInfos = string.Concat("NumUM", Data.Data.NumUM, " mais doit etre [0-9]{2,3} ")
                });
            }


            // The year must be a zero followed by one digit, e.g. "07" passes while "7" or "17"
            // fails.
            if (!Regex.IsMatch(Data.Annee, "^0([0-9])$"))
            {
                    test1 = false;
                    isitok = false; 
                    errors.Add(new Error()
                        {
                            Type = "FATAL",
                            Code = "5032",
                            Message = "annee attendue value=0(N)  ",
                            PlusInfos = string.Concat("Annee ", Data.Annee, "  != 0(N) ")
                        });
            }


            // A null result means no FINESS reference is cached under this key; test3 then keeps
            // the year check below from dereferencing it.
            FinessRef finesscdph = (FinessRef)_cache.Get(Data.FinessEpmsi, "FinessRef");

                if (finesscdph == null)
                {
                    test3 = false;
                    isitok = false; 
                    errors.Add(new Error()
                    {
                        Type = "FATAL",
                        Code = "5049",
                        Message = "Finess EPMSI non utilisable ",
                        PlusInfos = string.Concat("N*FINESS ", Data.FinessEpmsi, " non utilisable ")
                    });
                }


            

            // Runs only with a valid year and a found reference; it passes when at least one entry
            // has Mco "C" and matches both the year and the record's geographic FINESS exactly.
            if (test1 && test3 && finesscdph.listFinessInfos.Where(c =>
                    c.Mco == "C" && c.Annee == Data.Annee && c.FinessGeo == Data.Data.FinessGeo).Count() == 0)
            {
                isitok = false; 
                errors.Add(new Error()
                {
                    Type = "FATAL",
                    Code = "5115",
                    Message = "lors de la verification finess/annee FATAL ",
                    PlusInfos = string.Concat("Finess_geo  ", Data.Data.FinessGeo, " Finess epmsi  ", Data.FinessEpmsi,
                        " annee  ", Data.Annee, "")
                });
            }


                if (Data.Data.TypeAutorisation.Trim() != null  && Data.Data.TypeAutorisation.Trim() != string.Empty)
                {

                    // The trimmed type is the cache key; a miss gives 5127, a blank type gives
                    // 5136 below, and both clear test4.
                    TypeAutorisation = (TypeUMRef)_cache.Get(Data.Data.TypeAutorisation.Trim(), "TypeUMRef");

                    if (TypeAutorisation == null)
                    {
                        test4 = false;
                        isitok = false; 
                        errors.Add(new Error()
                        {
                            Type = "FATAL",
                            Code = "5127",
                            Message = "type d'autorisation non trouvé",
                            PlusInfos = string.Concat("Type autorisation ", Data.Data.TypeAutorisation,
                                " N'est pas reconnu")
                        });
                    }
                }
                else
                {
                    test4 = false;
                    isitok = false; 
                    errors.Add(new Error()
                        {
                            Type = "FATAL",
                            Code = "5136",
                            Message = "type d'autorisation attendu",
                            PlusInfos = "type d'autorisation attendu"
                        });
                }





                // Needs eight digits as year, month and day that form a real calendar date; a
                // month of 13 or a string with separators fails.
                if (!DateTime.TryParseExact(Data.Data.DateEffet, "yyyyMMdd", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out _))
                {
                    isitok = false; 
                    errors.Add(new Error()
                    {
                        Type = "FATAL",
                        Code = "5148",
                        Message = "date attendue format ANSI AAAAMMJJ",
                        PlusInfos = string.Concat("la date d'effet ", Data.Data.DateEffet, " N'est pas au format date")
                    });
                }


                // A blank bed count is accepted as is; otherwise it must parse as an integer from
                // 0 to 999, so "1000" and "-1" fail.
                if (!String.IsNullOrEmpty(Data.Data.NbLits))
                {
                    if (!int.TryParse(Data.Data.NbLits, out var res) || res > 999 || res<0)
                    {
                        isitok = false; 
                        errors.Add(new Error()
                        {
                            Type = "FATAL",
                            Code = "5160",
                            Message = "Le nombre de lits numérique attendu utiliser zeros par defaut",
                            PlusInfos = string.Concat("NbLits ", Data.Data.NbLits, " doit etre numerique ou blanc")
                        });
                    }
                }


                // The match is exact and case-sensitive with no trimming, so "m" or "M " fails and
                // clears test6.
                List<string> lesModesHospit = new List<string>() { "M", "C", "Y" };
            if (!lesModesHospit.Contains(Data.Data.ModeHospit))
                {
                    test6 = false;
                    isitok = false; 
                    errors.Add(new Error()
                    {
                        Type = "FATAL",
                        Code = "5172",
                        Message = "Mode d'hospit autre que [M,C,Y] eronnée",
                        PlusInfos = string.Concat("Mode d'hospit ", Data.Data.ModeHospit, " incorrect il doit etre ",
                            string.Join(",", lesModesHospit), " inclus ")
                    });
                }



            // Starts as the input mode; the block below may swap in the mode the authorization
            // type imposes, and this value, not the input, goes into the output line.
            ModeHospit = Data.Data.ModeHospit;

                // Checked only when the stay mode is one of M, C, Y and the authorization type was
                // found. The mode must equal one item of the ';'-separated list.
                if (test6 && test4 && TypeAutorisation != null &&
                    !TypeAutorisation.ListeModesHospit.Split(';').Contains(Data.Data.ModeHospit))
                {
                    var r2 = TypeAutorisation.ListeModesHospit.Split(';');
                    // With a single allowed mode the replacement is unambiguous: list "C" and
                    // input "M" give ModeHospit "C" and error 5186. With several, e.g. "M;C" and
                    // input "Y", only 5189 is added and the input mode stays. Neither clears
                    // isitok.
                    if (r2.Length == 1)
                    {
                        errors.Add(new Error()
                        {
                            Type = "FATAL",
                            Code = "5186",
                            Message = "remplacement du mode d'hospit inapproprié",
                            PlusInfos = string.Concat("Mode d'hospit ", Data.Data.ModeHospit,
                                " remplacé par le mode obligatoire ", r2[0], " ;type autorisation ",
                                Data.Data.TypeAutorisation, "")
                        });
                        ModeHospit = r2[0];
                    }
                    else
                    {
                        errors.Add(new Error()
                        {
                            Type = "FATAL",
                            Code = "5189",
                            Message = "Mode d'hospit inapproprié au type d'autorisation",
                            PlusInfos = string.Concat("Mode d'hospit ", Data.Data.ModeHospit,
                                " possible /choix multiple;type autorisation ", Data.Data.TypeAutorisation, "")
                        });
                    }
                }




            if (isitok)
            {
                // The output line joins the fields with no separators or trimming; PadLeft(1)
                // turns an empty mode into one space. Errors may still hold 5186 or 5189 here.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = "FATAL",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string> { Data.Data.FinessGeo + Data.Data.NumUM + Data.Data.TypeAutorisation + ModeHospit.PadLeft(1)  +Data.Data.DateEffet + Data.Data.NbLits }

            }).ConfigureAwait(false);
            }


            // A failing record is returned as its original raw line together with every error
            // collected.
            return await Task.FromResult(new VerifStatus()
            {
                IsItOK = false,
                Type = "FATAL",
                Id = Data.Id,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = errors,
                Data = new List<string> { Rawdata.RawData }

            }).ConfigureAwait(false);
        }

    }
}
