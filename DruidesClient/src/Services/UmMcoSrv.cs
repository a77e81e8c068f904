/*
 * Builds and checks the list of MCO medical units (UM). Units come from a fixed-width UM file of
 * 28 characters per line, from UM numbers found in an RSS file, or from a list of values. Each
 * unit is checked against two reference sets loaded from JSON configuration files: the geographic
 * FINESS entries chosen by ListFinessGeo, and the authorization types with their allowed
 * hospitalization modes. ListFinessGeo must run before any unit with filled fields is checked,
 * because the check reads the list it stores. Checking fills display fields and gathers error
 * messages into PourAffichageErreur. Exporter writes units back in the same 28-character layout
 * that ImporterFichierUM reads.
 */
namespace DruidesClient.Services
{
    using Quatevia.Magiclib;
    using DruidesClient.Models;
    using Newtonsoft.Json;
    using SharedRss.Utils;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;

    public class UmMcoSrv
    {
        /// <summary>
        /// Used for every file read and write in this class.
        /// </summary>
        private Encoding utf8WithoutBom;
        /// <summary>
        /// Each tuple pairs the one-character mode code stored in a unit with its label.
        /// GererChampsAffichageGrille compares a unit's ModeHospit to these Ids to choose the
        /// displayed label.
        /// </summary>
        public (string Id, string Libelle) ModeHospit_Complet;
        public (string Id, string Libelle) ModeHospit_Partiel;
        public (string Id, string Libelle) ModeHospit_Mixte;
        /// <summary>
        /// Cache behind TypesAutorisationUM, loaded from JSON on first use.
        /// </summary>
        private List<TypeAutorUM_Ref> _typesAutorisationUM;
        /// <summary>
        /// Set by ListFinessGeo and read by ControlerChampsUM to check each unit's FinessGeo.
        /// </summary>
        private List<FinessInfos> _lstFinessInfo;
        /// <summary>
        /// Distinct UM numbers from the last RSS file read, in the order they first appear.
        /// </summary>
        private List<string> _lstUmRss;
        /// <summary>
        /// Passed by TransformationEnObjetMetier to ControlerChampsUM as the list searched for
        /// duplicate UM and date pairs.
        /// </summary>
        private List<UmMco> _lstUmMCO_EnCours;

        public List<TypeAutorUM_Ref> TypesAutorisationUM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The file is reloaded while the cache is null or empty, so an empty JSON array
                // makes every access read the file again.
                if ((this._typesAutorisationUM == null) || (this._typesAutorisationUM.Count <= 0))
                {
                    // The relative path is resolved against the process's current directory.
                    this._typesAutorisationUM = JsonConvert.DeserializeObject<List<TypeAutorUM_Ref>>(File.ReadAllText(@"Configurations\Guide\Pages\UMMCO\A_QUATEVIA_TypeAutorisation.json", this.utf8WithoutBom));
                }
                return this._typesAutorisationUM;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<FinessInfos> ListFinessGeo(string finessPMSI)
        {
            Predicate<FinessRef> predicate = null;
            // The field is reset on every call, so the next test always passes and the FINESS file
            // is read and searched again each time.
            this._lstFinessInfo = new List<FinessInfos>();
            if ((this._lstFinessInfo == null) || (this._lstFinessInfo.Count <= 0))
            {
                if (predicate == null)
                {
                    predicate = o => o.FinessPmsi == finessPMSI;
                }
                // Find returns the first entry whose FinessPmsi equals the argument, or null if
                // none does.
                FinessRef finessRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(@"Configurations\Guide\Pages\UMMCO\FINESS_Amendement.json", this.utf8WithoutBom)).Find(predicate);
                if (finessRef != null)
                {
                    // With no match, the method returns the new empty list, so every later
                    // FinessGeo check fails.
                    this._lstFinessInfo = finessRef.listFinessInfos;
                }
            }
            return this._lstFinessInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UmMcoSrv()
        {
            this.utf8WithoutBom = new UTF8Encoding(false);
            this.ModeHospit_Complet = new ValueTuple<string, string>("9", "Places d'hospitalisation complète");
            this.ModeHospit_Partiel = new ValueTuple<string, string>("M", "Places d'hospitalisation à temps partiel");
            this.ModeHospit_Mixte = new ValueTuple<string, string>("P", "Places d'hospitalisation (lits+places)");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> ChargerLesUMDepuisRSS(string ficRss)
        {
            try
            {
                this._lstUmRss = new List<string>();
                string formatRss = string.Empty;
                using (StreamReader reader = new StreamReader(ficRss, this.utf8WithoutBom))
                {
                    string ligne = "";
                    while ((ligne = reader.ReadLine()) != null)
                    {
                        ligne = string.Join("", Regex.Split(ligne, @"\s+")).TrimStart(new char[] { '\uFEFF' });
                        // Only compacted lines of at least 192 characters are used; shorter lines
                        // are skipped without any message.
                        if (ligne.Length >= 0xc0)
                        {
                            // Characters 9 to 11 hold the RSS format, which PositionRss maps to
                            // the offset of the 4-character unit code.
                            formatRss = ligne.Substring(9, 3);
                            string numUm = ligne.Substring(PositionRss.GetCareUnitCode(formatRss), 4);
                            // Keeps one entry per UM number in first-seen order; for example,
                            // units 0012, 0034, 0012 give the list 0012, 0034.
                            if (!this._lstUmRss.Contains(numUm))
                            {
                                this._lstUmRss.Add(numUm);
                            }
                        }
                    }
                }
                return this._lstUmRss;
            }
            catch (Exception exception)
            {
                // Any failure, including I/O, is rethrown as a plain Exception; only the original
                // message is kept.
                throw new Exception("Erreur lors du chargement du RSS :" + exception.Message);
            }
        }

        public List<string> ListeUM_RSS
        {
            // Returns the list from the most recent ChargerLesUMDepuisRSS call, or null if it has
            // never been called.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._lstUmRss;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private UmMco TransformationEnObjetMetier(List<object> donnees)
        {
            UmMco umMco = new UmMco();
            try
            {
                // The values must come in this order: Id, NumUM, FinessGeo, TypeAutorisation,
                // DateEffet, NbLits, ModeHospit. Fewer than seven throws, and that error is
                // wrapped below.
                int index = 0;
                umMco.Id = Convert.ToInt64(donnees[index++]);
                umMco.NumUM = Convert.ToString(donnees[index++]);
                umMco.FinessGeo = Convert.ToString(donnees[index++]);
                umMco.TypeAutorisation = Convert.ToString(donnees[index++]);
                umMco.DateEffet = Convert.ToString(donnees[index++]);
                umMco.NbLits = Convert.ToString(donnees[index++]);
                umMco.ModeHospit = Convert.ToString(donnees[index++]);
                // Uses the two-argument overload, so any messages here carry line number 0.
                umMco = this.ControlerChampsUM(umMco, this._lstUmMCO_EnCours);
            }
            catch (Exception exception)
            {
                throw new Exception("Erreur lors de la transformation des données en objet métier :" + exception.Message);
            }
            return umMco;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Exporter(string exportFile, List<UmMco> list)
        {
            try
            {
                // Each unit becomes one line of 4 + 9 + 3 + 8 + 3 + 1 = 28 characters, the length
                // that ImporterFichierUM requires. A non-empty FinessGeo is written as is, so it
                // keeps that length only if it already has 9 characters.
                using (StreamWriter writer = new StreamWriter(exportFile, false, this.utf8WithoutBom))
                {
                    StringBuilder builder = new StringBuilder();
                    bool nbLitsNumerique = true;
                    foreach (UmMco umMco in list)
                    {
                        int nbLits;
                        builder.Clear();
                        builder.Append(umMco.NumUM.PadRight(4, ' '));
                        if (!string.IsNullOrEmpty(umMco.FinessGeo))
                        {
                            builder.Append(umMco.FinessGeo);
                        }
                        else
                        {
                            builder.Append("".PadRight(9, ' '));
                        }
                        if (!string.IsNullOrEmpty(umMco.TypeAutorisation))
                        {
                            builder.Append(umMco.TypeAutorisation.PadRight(3, ' '));
                        }
                        else
                        {
                            builder.Append("".PadRight(3, ' '));
                        }
                        if (!string.IsNullOrEmpty(umMco.DateEffet))
                        {
                            // Replace acts on the whole builder, not just the date, so a date
                            // stored with slashes, such as 2+2+4 digits, is written as 8 digits.
                            builder.Append(umMco.DateEffet).Replace("/", "");
                        }
                        else
                        {
                            builder.Append("".PadRight(8, ' '));
                        }
                        // Lits are written zero-padded only if they parse and are positive, so "7"
                        // gives "007". Zero, negative, empty or non-numeric values give three
                        // spaces.
                        nbLitsNumerique = int.TryParse(umMco.NbLits, out nbLits);
                        // The non-short-circuit & evaluates both sides, which is harmless here
                        // because TryParse has already run.
                        if (!string.IsNullOrEmpty(umMco.NbLits) & nbLitsNumerique)
                        {
                            if (nbLits > 0)
                            {
                                builder.Append(umMco.NbLits.PadLeft(3, '0'));
                            }
                            else
                            {
                                builder.Append("".PadLeft(3, ' '));
                            }
                        }
                        else
                        {
                            builder.Append("".PadLeft(3, ' '));
                        }
                        if (!string.IsNullOrEmpty(umMco.ModeHospit))
                        {
                            // Only the first character is written, in upper case, so a longer
                            // value keeps the line at 28 characters.
                            builder.Append(umMco.ModeHospit.Substring(0, 1).ToUpper());
                        }
                        else
                        {
                            builder.Append(" ");
                        }
                        writer.WriteLine(builder.ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                throw new Exception("Erreur lors de l'exportation dans un fichier UM MCO :" + exception.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<UmMco> ImporterFichierUM(string ficUm)
        {
            try
            {
                List<string> erreurs = new List<string>();
                List<UmMco> listeUm = new List<UmMco>();
                using (StreamReader reader = new StreamReader(ficUm, this.utf8WithoutBom))
                {
                    string ligne = "";
                    int idUm = 0;
                    int numLigne = 0;
                    while ((ligne = reader.ReadLine()) != null)
                    {
                        // Whitespace is removed before the length test, so padding spaces inside a
                        // field shrink the line. A line is accepted only if exactly 28 non-space
                        // characters remain.
                        ligne = string.Join("", Regex.Split(ligne, @"\s+")).TrimStart(new char[] { '\uFEFF' });
                        numLigne++;
                        // Any exception while handling a line drops that line silently, and
                        // reading continues with the next one.
                        try
                        {
                            List<string> lstErreurLigne = new List<string>();
                            UmMco item = new UmMco();
                            // 0x1c is 28. The layout is: UM 0-3, FINESS 4-12, type 13-15, date
                            // 16-23, lits 24-26 and mode 27.
                            if (ligne.Length != 0x1c)
                            {
                                lstErreurLigne.Add("Fichier invalide (longueur d'une ligne)  N°" + numLigne.ToString() + " :" + ligne);
                            }
                            else
                            {
                                // Id counts only accepted lines, while numLigne counts every line read
                                // and is used in messages.
                                item.Id = idUm++;
                                item.NumUM = ligne.Substring(0, 4);
                                item.FinessGeo = ligne.Substring(4, 9);
                                item.TypeAutorisation = ligne.Substring(13, 3).Trim();
                                item.DateEffet = ligne.Substring(0x10, 8);
                                item.NbLits = ligne.Substring(0x18, 3).Trim();
                                item.ModeHospit = ligne.Substring(0x1b, 1);
                                // The item is checked before it is added, so the duplicate test
                                // sees only the units accepted from earlier lines.
                                item = this.ControlerChampsUM(item, listeUm, numLigne, ref lstErreurLigne);
                                listeUm.Add(item);
                            }
                            erreurs.AddRange(lstErreurLigne);
                        }
                        catch
                        {
                        }
                    }
                }
                return listeUm;
            }
            catch (IOException exception)
            {
                // I/O errors are rethrown without wrapping, so callers can tell file access
                // failures apart from other errors, which are wrapped with their message.
                throw exception;
            }
            catch (Exception exception2)
            {
                throw new Exception("Erreur lors de l'importation du fichier UM SSR\nMessage d'erreur :" + exception2.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<UmMco> ImporterFichierRSS(string ficRSS)
        {
            try
            {
                // Fills _lstUmRss, which ListeUM_RSS returns for the loop below, so this call must
                // come first.
                this.ChargerLesUMDepuisRSS(ficRSS);
                List<UmMco> list = new List<UmMco>();
                int idUm = 0;
                foreach (string numUm in this.ListeUM_RSS)
                {
                    UmMco item = new UmMco();
                    item.Id = idUm++;
                    item.NumUM = numUm;
                    // These units are not passed through ControlerChampsUM. Each one only gets
                    // this message, which marks it as absent from the authorization table.
                    item.PourAffichageErreur = "Unité médicale non renseignée dans la table des Autorisations :";
                    list.Add(item);
                }
                return list;
            }
            catch (IOException exception)
            {
                throw exception;
            }
            catch (Exception exception2)
            {
                throw new Exception("Erreur lors de l'importation du fichier RSS pour les UM\nMessage d'erreur :" + exception2.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UmMco ControlerChampsUM(UmMco umfic, List<UmMco> lstUm)
        {
            // Collected messages are not returned; they reach the caller only through
            // PourAffichageErreur, with line number 0.
            List<string> lstErreurLigne = new List<string>();
            return this.ControlerChampsUM(umfic, lstUm, 0, ref lstErreurLigne);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UmMco ControlerChampsUM(UmMco umfic, List<UmMco> lstUm, int numLigne, ref List<string> lstErreurLigne)
        {
            // If NumUM is set but FINESS, type, mode and date are all blank, one message is
            // recorded and every other check is skipped. NbLits plays no part in this test.
            if (((umfic.NumUM != "") && string.IsNullOrWhiteSpace(umfic.FinessGeo)) && ((string.IsNullOrWhiteSpace(umfic.TypeAutorisation) && string.IsNullOrWhiteSpace(umfic.ModeHospit)) && string.IsNullOrWhiteSpace(umfic.DateEffet)))
            {
                lstErreurLigne.Add("Unité médicale non renseignée dans la table des Autorisations :");
            }
            else
            {
                // Reads the list stored by ListFinessGeo and compares it with exact,
                // case-sensitive string equality.
                if (this._lstFinessInfo.Where<FinessInfos>(o => o.FinessGeo == umfic.FinessGeo).FirstOrDefault<FinessInfos>() == null)
                {
                    lstErreurLigne.Add("Ligne " + numLigne.ToString() + " - Finess géographique non renseigné dans la liste des Finess - " + umfic.FinessGeo);
                }
                TypeAutorUM_Ref typeAutorRef = (from o in this.TypesAutorisationUM
                                        where o.TypeAutorisation == umfic.TypeAutorisation
                                        select o).FirstOrDefault<TypeAutorUM_Ref>();
                if (typeAutorRef == null)
                {
                    lstErreurLigne.Add("Ligne " + numLigne.ToString() + " - Type d'autorisation non renseigné dans la liste des Types d'autorisation (Table QUATEVIA) -" + umfic.TypeAutorisation);
                }
                DateTime dateEffet = new DateTime();
                // The date must be exactly eight digits in year, month, day order; a day-first
                // form fails.
                if (!DateTime.TryParseExact(umfic.DateEffet, "yyyyMMdd", CultureInfo.CurrentCulture, DateTimeStyles.None, out dateEffet))
                {
                    lstErreurLigne.Add("Ligne " + numLigne.ToString() + " - Date d'effet (AAAAMMJJ) valeur incorrecte -" + umfic.DateEffet);
                }
                int nbLits = 0;
                // An empty value passes and becomes "0". A numeric value is normalised, so "007"
                // becomes "7". A non-numeric value is reported and left as it is.
                if ((umfic.NbLits != "") && !int.TryParse(umfic.NbLits, out nbLits))
                {
                    lstErreurLigne.Add("Ligne " + numLigne.ToString() + " - Nombre de lits valeur incorrecte -" + umfic.NbLits);
                }
                else
                {
                    umfic.NbLits = nbLits.ToString();
                }
                // The mode is checked only when the type is known; an unknown type gives one type
                // message and no mode message.
                if ((typeAutorRef != null) && !typeAutorRef.ListeModesHospit.Contains(umfic.ModeHospit))
                {
                    lstErreurLigne.Add("Ligne " + numLigne.ToString() + " - Mode d'hospit. non renseigné dans la liste des Modes d'hospit. liés au type d'autorisation -" + umfic.TypeAutorisation + " - valeur " + umfic.ModeHospit);
                }
                // UM "0000" is exempt. The pair is reported only when more than one entry in lstUm
                // matches. For the import, lstUm excludes the current line, so the first repeat is
                // reported only on its third occurrence.
                if ((umfic.NumUM != "0000") && (from um in lstUm
                                                where (um.NumUM == umfic.NumUM) && (um.DateEffet == umfic.DateEffet)
                                                select um).Count<UmMco>() > 1)
                {
                    lstErreurLigne.Add("Le couple Num.UM - ValeurDateEffet ne peut pas être en double" + umfic.NumUM + " date effet : " + umfic.DateEffet);
                }
            }
            // Must run before the loop below, because it clears PourAffichageErreur. The messages
            // from this check therefore replace any earlier error text.
            this.GererChampsAffichageGrille(ref umfic);
            if (lstErreurLigne.Count > 0)
            {
                foreach (string erreur in lstErreurLigne)
                {
                    // Only the text before the first ';' of each message is kept. Messages are
                    // joined with newlines, and the trailing newline is removed below.
                    umfic.PourAffichageErreur = umfic.PourAffichageErreur + erreur.Split(new char[] { ';' })[0] + "\n";
                }
                umfic.PourAffichageErreur = umfic.PourAffichageErreur.TrimEnd(new char[] { '\n' });
            }
            return umfic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GererChampsAffichageGrille(ref UmMco objCourant)
        {
            string typeAuto = objCourant.TypeAutorisation;
            TypeAutorUM_Ref typeAutorRef = (from o in this.TypesAutorisationUM
                                    where o.TypeAutorisation == typeAuto
                                    select o).FirstOrDefault<TypeAutorUM_Ref>();
            if (typeAutorRef != null)
            {
                // A known type is shown through its reference entry's ToString; an unknown code is
                // shown raw.
                objCourant.PourAffichageTypeAutorisation = typeAutorRef.ToString();
            }
            else
            {
                objCourant.PourAffichageTypeAutorisation = typeAuto;
            }
            // A mode matching none of the three codes leaves PourAffichageModeHospit unchanged.
            if (objCourant.ModeHospit == this.ModeHospit_Complet.Id)
            {
                objCourant.PourAffichageModeHospit = this.ModeHospit_Complet.Libelle;
            }
            else if (objCourant.ModeHospit == this.ModeHospit_Partiel.Id)
            {
                objCourant.PourAffichageModeHospit = this.ModeHospit_Partiel.Libelle;
            }
            else if (objCourant.ModeHospit == this.ModeHospit_Mixte.Id)
            {
                objCourant.PourAffichageModeHospit = this.ModeHospit_Mixte.Libelle;
            }
            objCourant.PourAffichageDateEffet = objCourant.DateEffet;
            if (!string.IsNullOrWhiteSpace(objCourant.DateEffet))
            {
                try
                {
                    // Inserts slashes after the 2nd and 4th characters, so "ABCDEFGH" becomes
                    // "AB/CD/EFGH". A value shorter than 8 characters throws, is caught, and
                    // leaves the raw date shown.
                    objCourant.PourAffichageDateEffet = objCourant.DateEffet.Substring(0, 2) + "/" + objCourant.DateEffet.Substring(2, 2) + "/" + objCourant.DateEffet.Substring(4, 4);
                }
                catch
                {
                }
            }
            // Clears the error text, so callers must add messages after this call.
            objCourant.PourAffichageErreur = "";
        }
    }
}
