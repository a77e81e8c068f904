/*
 * Builds the grouped stays JSON file from several input extracts and returns the error records
 * gathered along the way. Trt_ReqResultAsync first fills shared dictionaries from the input files,
 * some in parallel tasks, then links unattached data and serializes the result. It then compresses
 * the output to GZip. It stops serializing, or empties the output, once the error count reaches
 * DruidesInfos.NbErrAgregMax. Its finally block clears and nulls the shared collections and
 * deletes the intermediate ANSI files. Tick times the steps, CreateRecord builds error records and
 * GetActualPosition gives a StreamReader's true byte offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DruidesClient.Common;
using DruidesClient.Models;
using Newtonsoft.Json;

namespace DruidesClient.Services
{
   

    public partial class McoAgregerJsonSrv
    {
        

        /// <summary>
        /// Returns the byte offset in BaseStream of the next character the reader will hand out.
        /// BaseStream.Position is only how far the reader has read ahead into its own buffers, so
        /// the method reads the reader's private buffer fields by reflection. It subtracts the
        /// bytes of chars decoded but not yet consumed. It also subtracts the bytes of a trailing
        /// multi-byte character that has not been decoded yet.
        /// </summary>
        static long GetActualPosition(StreamReader reader)
        {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly |
              System.Reflection.BindingFlags.NonPublic |
              System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField;
            //current char array
            char[] charBuffer = (char[])reader.GetType().InvokeMember("charBuffer", flags, null, reader, null);
            //current position within that array
            int charPos = (int)reader.GetType().InvokeMember("charPos", flags, null, reader, null);
            //the number of bytes that the char* have been transformed into
            //not the number of chars!
            int byteLen = (int)reader.GetType().InvokeMember("byteLen", flags, null, reader, null);
            //this is the biggie: the buffer that has been read from the underlying stream, but not processed yet
            //note that the .NET object model is somewhat misleading here: Char != byte
            byte[] byteBuffer = (byte[])reader.GetType().InvokeMember("byteBuffer", flags, null, reader, null);
            //position within this buffer
            int bytePos = (int)reader.GetType().InvokeMember("bytePos", flags, null, reader, null);
            //calculate the number of bytes that have been processed
            //Use the current encoding as taken from the current reader instance
            //number of chars currently held in charBuffer
            int charLen = (int)reader.GetType().InvokeMember("charLen", flags, null, reader, null);
            // Chars from charPos to charLen were decoded but not yet returned, so their encoded
            // size is still ahead of the caller: with charPos 10 and charLen 14 in UTF-8 holding
            // "abcé", this gives 5 bytes.
            int processedBytes = reader.CurrentEncoding.GetByteCount(charBuffer, charPos, charLen - charPos);
            //this is the really tricky bit: find multi-byte sequences at the end of the buffer 
            //remove the length of a partial character sequence from the end of byteBuffer
            //so we do not process partial characters
            //do this only if there are unprocessed bytes in the buffer
            //and we have not got a SingleByte encoding
            int partialCharLen = 0;
            // Only a multi-byte encoding can leave half a character at the end of byteBuffer, and
            // with bytePos at 0 there is nothing to inspect.
            if (bytePos > 0 && reader.CurrentEncoding.IsSingleByte == false)
            {
                if (reader.CurrentEncoding.CodePage == 65001) //For utf-8
                {
                    // The mask gets one bit per byte of the trailing sequence. Example: a complete
                    // "E2 82 AC" gives partialCharLen 3 and mask 1110, and E2 shifted right by 4
                    // is also 1110, so the sequence counts as complete and nothing is subtracted.
                    // If only "E2 82" ends the buffer, partialCharLen is 2 and mask is 110, but E2
                    // shifted right by 5 is 111, so 2 bytes are subtracted.
                    byte mask = 0; //develop a mask of the pattern 11110000 for testing multi-byte chars
                    // Walks backwards over UTF-8 continuation bytes, those of the form 10xxxxxx,
                    // counting each one.
                    while ((byteBuffer[bytePos - partialCharLen - 1] >> 6) == 0x2)
                    {
                        mask |= (byte)(1 << ++partialCharLen);
                    }
                    // A byte of the form 11xxxxxx is the lead byte of the sequence, so it is
                    // counted too.
                    if ((byteBuffer[bytePos - partialCharLen - 1] >> 6) == 0x3)
                    {
                        mask |= (byte)(1 << ++partialCharLen);
                    }
                    //check for intermediate multi-byte characters (like high surrogate pairs)
                    if (partialCharLen > 1 && (byteBuffer[bytePos - partialCharLen] >> (7 - partialCharLen)) == mask)
                        partialCharLen = 0;
                }
                else if (reader.CurrentEncoding.CodePage == 1200) //For UTF-16LE
                {
                    //represented as UTF16LE, the lead surrogate is
                    //in the second byte of each pair
                    if (byteBuffer[bytePos - 1] >= 0xd8)//0d8 = 216 dec
                        partialCharLen = 2;
                }
                else if (reader.CurrentEncoding.CodePage == 1201) //For UTF-16BE
                {
                    //represented as UTF16BE, the lead surrogate is
                    //in the first byte of each pair
                    if (byteBuffer[bytePos - 2] >= 0xd8)//0d8 = 216 dec
                        partialCharLen = 2;
                }
            }
            //calculate the actual file pointer position
            return reader.BaseStream.Position - (processedBytes + partialCharLen); //fileStream pos is different to memory pos
        }

        /// <summary>
        /// Cumule sous la cle v le temps ecoule depuis le dernier appel
        /// </summary>
        void Tick(ref Dictionary<string, double> time, string v)
        {
            // Adds the milliseconds since _d0 to the total for key v, so repeated keys add up and
            // new keys start a fresh total.
            var tNow = DateTime.Now;
            TimeSpan timeSpan = tNow - _d0;
            if (time.ContainsKey(v))
                time[v] += timeSpan.TotalMilliseconds;
            else
                time.Add(v, timeSpan.TotalMilliseconds);
            // Resets _d0 so the next Tick measures only the step that follows this call.
            _d0 = DateTime.Now;
        }


        /// <summary>
        /// Creation d'un enregistrement en fonction des parametres passing
        /// </summary>
        Record CreateRecord(string data, string recordType, string code, string message, string plusInfos)
        {
            // Wraps one data line in a Record with exactly one RecordError. The error carries the
            // same type as the record together with the given code, message and extra info.
            Record record = new Record();

            RecordError recordError = new RecordError();
            record.Errors = new List<RecordError>();
            record.Data = new List<string>();

            record.Errors.Add(recordError);
            record.Data.Add(data);
            record.Type = recordType;
            record.IsItOK = false;//Structure qui sera toujours genere en return d'erreur
            
            recordError.Type = recordType;
            recordError.Code = code;
            recordError.Message = message;
            recordError.PlusInfos = plusInfos;
            return record;
        }

        /// <summary>
        /// Creates every shared collection. Trt_ReqResultAsync clears many of them and sets them to
        /// null in its finally block, and the constructor is where the code creates them.
        /// </summary>
        public McoAgregerJsonSrv()
        {
            // Holds the two values "0" and a single space.
            REF_AUTO_UM_GLOB = new List<string>() { "0", " " };
            hsIumPorteeGlobale = new HashSet<string>();
            //Collections chargées par les méthodes FillDictionnaryXXX
            dicoHospPmsi = new Dictionary<string, List<string>>();
            dicoAnohosp = new Dictionary<string, string>();
            dicoIUM = new Dictionary<string, List<string>>();
            dicoRss = new Dictionary<string, List<string>>();
            dicoRsf = new Dictionary<string, List<string>>();
            dicoRsfSansRss = new Dictionary<string, List<string>>();
            dicoFichCompMed = new Dictionary<string, List<string>>();
            dicoFichCompMedAtu = new Dictionary<string, List<string>>();
            dicoFichCompDmi = new Dictionary<string, List<string>>();
            dicoFichCompPo = new Dictionary<string, List<string>>();
            dicoFichCompPie = new Dictionary<string, List<string>>();
            dicoFichCompDip = new Dictionary<string, List<string>>();
            dicoFichCompIvg = new Dictionary<string, List<string>>();
            dicoFichCompMaisNaiss = new Dictionary<string, string>();
            dicoFichCompTransp = new Dictionary<string, List<string>>();
            dicoFichCompMedAcan = new Dictionary<string, List<string>>();
            dicoDatexpImmuno = new Dictionary<string, List<string>>();
            dicoDatexpDmIntraGhs = new Dictionary<string, List<string>>();
            dicoJoinRssAdmin = new Dictionary<string, string>();
            dicoJoinAdminRss = new Dictionary<string, string>();
            dicoRihnp = new Dictionary<string, string>();
            dicoRihnd = new Dictionary<string, string>();
            dicoLac = new Dictionary<string, string>();
            dicoPpco = new Dictionary<string, string>();
            dicoUsmp = new Dictionary<string, string>();
            dicoSmur = new Dictionary<string, string>();
            dicoPcr = new Dictionary<string, string>();
            dicoVaccins = new Dictionary<string, string>();
            dicoMonkeyPox = new Dictionary<string, string>();

            // Step timings filled by Tick, keyed by label, counted from the moment the instance is
            // built.
            time = new Dictionary<string, double>();
            _d0 = DateTime.Now;
            // Line separator bytes for the current platform, kept as bytes so they can be written
            // straight to a stream.
            newline = Encoding.ASCII.GetBytes(Environment.NewLine);//Code page sur le devenir ASCII
            // The false argument keeps a byte order mark out of the JSON files written with this
            // encoding.
            utf8WithoutBom = new UTF8Encoding(false);//Sans BOM
            dateStructUrg2023 = new DateTime(2023, 3, 1);
        }

        /// <summary>
        /// Runs the whole aggregation and returns every error record collected. The returned list
        /// can include errors from loading, from linking and from serialization. Any exception is
        /// rethrown as a plain Exception whose message adds the inner message.
        /// </summary>
        public async Task<List<Record>> Trt_ReqResultAsync()
        {
            List<Record> lstErrAgreg;

            
    
                _d0 = DateTime.Now;
                List<Task> lstTasks = new List<Task>();
                lstErrAgreg = new List<Record>();
                try
                {

                //Suppression du fichier de sortie json s'il existe
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejour))
                {
                    // Removes the previous run's output first, so an earlier result cannot be left
                    // behind if this run fails before writing.
                    File.Delete(McoInfos.Sejours.FichierRegroupSejour);
                }
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    File.Delete(McoInfos.Sejours.FichierRegroupSejourGZip);
                }

                // Runs on the calling thread and finishes before any of the parallel loaders below
                // start.
                FillDictionnaryHospPmsi();
                    Tick(ref time, "Tick  1");
                    // Each task receives the same captured lstErrAgreg variable by reference, so
                    // every loader adds its errors to one shared list.
                    lstTasks.Add(Task.Run(() => FillDictionnaryUm(ref lstErrAgreg)));
                    lstTasks.Add(Task.Run(() => { 

                        // These two loaders share one task, so the RSS dictionary is always filled
                        // before the AnoHosp loader runs.
                        FillDictionnaryRss(ref lstErrAgreg);
                        FillDictionnaryAnoHosp(ref lstErrAgreg);
                    }));
                    
                    //Dictionnaires selon option Fichcomp Med
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMed))
                    {
                        // Each optional loader is started only when its input file exists;
                        // otherwise its dictionary stays empty.
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompMed(ref lstErrAgreg)));
                    }
                    // The MedAtu loader also needs optionMed to be DOUBLEFICHIERS; the file being
                    // present is not enough.
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedapac) && McoInfos.Sejours.optionMed == OptionMed.DOUBLEFICHIERS)
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompMedAtu(ref lstErrAgreg)));
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDmi))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompDmi(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPo))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompPo(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPie))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompPie(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDip))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompDip(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMaisNaiss))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompMaisNaiss(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedacan))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompMedAcan(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierTransp))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryFichcompTransp(ref lstErrAgreg)));
                    }
                    //Dictionnaires selon option Datexp
                    if (File.Exists(McoInfos.Sejours.Datexp.FichierImmuno))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryDatexpImmuno(ref lstErrAgreg)));
                    }
                    if (File.Exists(McoInfos.Sejours.Datexp.FichierDmIntraGhs))
                    {
                        lstTasks.Add(Task.Run(()=>FillDictionnaryDatexpDmIntraGhs(ref lstErrAgreg)));
                    }
         

                    // Waits for all loaders. An exception from any of them is rethrown here and
                    // ends up in the catch block below.
                    await Task.WhenAll(lstTasks);
                    
                    // Runs only after every dictionary is filled, because it reads the data the
                    // loaders built.
                    RechercheNonRattachesSejours(ref lstErrAgreg);
                    // Keeps the caller's synchronization context as a scheduler when there is one,
                    // and otherwise the current scheduler, in uiThreadScheduler.
                    if (SynchronizationContext.Current != null)
                    {
                        uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                    }
                    else
                    {
                        uiThreadScheduler = TaskScheduler.Current;
                    }
                    // Serialization is skipped when the loaders have already reached the error
                    // limit.
                    if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    {
                        // The current error count is passed to the serializer. Wait blocks until
                        // it is done, and its errors are then added to the list.
                        var trtSerialize = Task.Run(async () => {
                            return await agregationMcoDossierJsonAsync(McoInfos.Sejours.FichierRegroupSejour, lstErrAgreg.Count); ; });

                        trtSerialize.Wait();                        
                        lstErrAgreg.AddRange(trtSerialize.Result);
                    }
                    // Checked again after serialization, because its errors can push the total to
                    // the limit even when loading stayed under it.
                    if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                    {
                        if (File.Exists(McoInfos.Sejours.FichierRegroupSejour))
                        {
                            File.Delete(McoInfos.Sejours.FichierRegroupSejour);
                        }
                        //Un array vide qui sera le contenu du fichier si on a depasse le nb d'erreurs lors de la requete 
                        using (var r = new StreamWriter(McoInfos.Sejours.FichierRegroupSejour, false, utf8WithoutBom))                        
                        using (var w = new JsonTextWriter(r))
                        {
                            // Writes "[]" so the compressed output is still valid JSON when the
                            // run is rejected.
                            w.WriteStartArray();
                            w.WriteEndArray();
                        }
                    }

                    //Compression
                    Compress.CompressFile(McoInfos.Sejours.FichierRegroupSejour, McoInfos.Sejours.FichierRegroupSejourGZip, true);
                    // Records the time taken by serialization and compression together.
                    Tick(ref time, "Tick  9: Fin");


                    return lstErrAgreg;

                }
                catch (Exception ex)
                {
                    // Uses the inner exception's message when there is one, so the text of a
                    // failure inside a task is kept rather than the wrapper's.
                    throw new Exception("Erreur lors de la compilation du fichier d'agrégation" + Environment.NewLine + "Recherche dans le fichier des données non rattachées...." + (ex.InnerException ?? ex).Message);
                }
                finally
                {
                    // Runs on both success and failure. The dictionaries are emptied and then set
                    // to null, so their memory can be reclaimed by the collection forced at the
                    // end.
                    hsIumPorteeGlobale.Clear();
                    dicoHospPmsi.Clear();
                    dicoIUM.Clear();
                    dicoRss.Clear();
                    dicoAnohosp.Clear();
                    dicoFichCompMed.Clear();
                    dicoFichCompMedAtu.Clear();
                    dicoFichCompDmi.Clear();
                    dicoFichCompDip.Clear();
                    dicoFichCompPo.Clear();
                    dicoFichCompPie.Clear();
                    dicoFichCompMedAcan.Clear();
                    dicoFichCompMaisNaiss.Clear();
                    dicoFichCompTransp.Clear();
                    dicoDatexpImmuno.Clear();
                    dicoDatexpDmIntraGhs.Clear();
                    dicoRsf.Clear();
                    dicoRsfSansRss.Clear();

                    dicoJoinRssAdmin.Clear();
                    dicoJoinAdminRss.Clear();
                    time.Clear();

                    //Et les grands objets vont rejoindre les chercheurs d'or !
                    hsIumPorteeGlobale = null;

                    // The collections stay null from here on, and the code creates them again only
                    // in the constructor.
                    dicoHospPmsi = null;
                    dicoIUM = null;
                    dicoRss = null;
                    dicoAnohosp = null;
                    dicoFichCompMed = null;
                    dicoFichCompMedAtu = null;
                    dicoFichCompDmi = null;
                    dicoFichCompDip = null;
                    dicoFichCompPo = null;
                    dicoFichCompPie = null;
                    dicoFichCompMedAcan = null;
                    dicoFichCompMaisNaiss = null;
                    dicoFichCompTransp = null;
                    dicoDatexpImmuno = null;
                    dicoDatexpDmIntraGhs = null;
                    dicoRsf = null;
                    dicoRsfSansRss = null;
                    dicoJoinRssAdmin = null;
                    dicoJoinAdminRss = null;
                    time = null;


                    //Supression des fichiers intermédiaires
                    if (File.Exists(McoInfos.Sejours.FichierRssAnsi))
                    {
                        // Deletes each intermediate ANSI file that exists, whether the run
                        // succeeded or failed.
                        File.Delete(McoInfos.Sejours.FichierRssAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.FichierUmAnsi))
                    {
                        File.Delete(McoInfos.Sejours.FichierUmAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.FichierAnoHospAnsi))
                    {
                    File.Delete(McoInfos.Sejours.FichierAnoHospAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.FichierHospPmsiAnsi))
                    {
                        File.Delete(McoInfos.Sejours.FichierHospPmsiAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierMedAnsi);


                    }


                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedapacAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierMedapacAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedacanAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierMedacanAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDmiAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierDmiAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDipAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierDipAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPoAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierPoAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPieAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierPieAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMaisNaissAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierMaisNaissAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Fichcomp.FichierTranspAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Fichcomp.FichierTranspAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Datexp.FichierImmunoAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Datexp.FichierImmunoAnsi);
                    }

                    if (File.Exists(McoInfos.Sejours.Datexp.FichierDmIntraGhsAnsi))
                    {
                        File.Delete(McoInfos.Sejours.Datexp.FichierDmIntraGhsAnsi);

                    }

                // Forces a full collection and waits for finalizers, so the large dictionaries
                // released above are freed before the method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();

            }
        }
    }
}
