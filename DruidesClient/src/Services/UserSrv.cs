/*
 * Keeps user accounts (User, Password, ProfilsJSon) in a local table reached through
 * BaseDruidesUser, with load, save, update and delete operations. The loaders and Enregistrer
 * first run the table's creation statement, while the update and delete methods act only when the
 * table already exists. Enregistrer finds an existing account by decrypting each stored User with
 * DecryptString_AES and TopSecret and comparing it to the plain login. It then updates that row by
 * Id or inserts a new one. Raw rows are mapped by position to Users, and errors are rethrown with
 * CONST.SOURCE_EXCEPTION in front of the message.
 */
using Quatevia.Security.Cryptography;
using DruidesClient.DAL;
using DruidesClient.Models;
using static DruidesClient.Models.DruidesInfos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace DruidesClient.Services
{
    public class UserSrv
    {
        #region Private properties
        /// <summary>
        /// Key passed to DecryptString_AES when Enregistrer compares stored User values against a
        /// login.
        /// </summary>
        private string TopSecret { get => "YOUR_SECRET_KEY"; }

        #endregion

        #region Public methods

        /// <summary>
        /// Méthode pour créer l'instance du modèle
        /// </summary>
        public UserSrv()
        {
        }

        /// <summary>
        /// Charge l'ensemble des Userss
        /// </summary>
        public List<Users> ChargerUsersTotal()
        {
            List<Users> listUserss = null;

            try
            {
                // Création de la table si elle n'existe pas
                BaseDruidesUser.CreationNouvelleTable(FichierUsers.SQL_CREATION_TABLE);

                // Each returned row is mapped by position into Id, User, Password, ProfilsJSon.
                listUserss = TransformationListObjetMetier(BaseDruidesUser.Selection(FichierUsers.SELECT_USERS));
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
            return listUserss;
        }
        /// <summary>
        /// Charger les Usersss en fonction de la clé
        /// </summary>
        public List<Users> ChargerUsersByKeys(string user)
        {
            try
            {
                // Création de la table si elle n'existe pas
                BaseDruidesUser.CreationNouvelleTable(FichierUsers.SQL_CREATION_TABLE);

                FormatFichier requete = new FormatFichier();
                // The key is compared with the stored User column as given, so it must be in the
                // same form as stored, not the decrypted login that Enregistrer compares.
                requete.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_1, 0, 550, DbType.String, user));

                // Returns every matching row, possibly an empty list, rather than a single record
                // with a default.
                return TransformationListObjetMetier(BaseDruidesUser.Selection(FichierUsers.SELECT_USERS_BY_KEYS, requete));
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }
        /// <summary>
        /// Récuperer la derniere sequence
        /// </summary>
        public long DerniereSequence()
        {
            // The scalar is cast directly to long, so the query must yield a boxed Int64 or the
            // cast throws.
            return (long)BaseDruidesUser.SelectionScalar(FichierUsers.SELECT_LAST_RECORD);
        }
        /// <summary>
        /// Enregistrer le user
        /// </summary>
        public void Enregistrer(Users user, string login)
        {
            try
            {
                // A failed table creation throws here, so the scan and the write below never run
                // against a missing table.
                CreationTable();

                // Création du format
                FormatFichier format = new FormatFichier();
                string requete = string.Empty;

                // Every account is loaded and decrypted to find a match, so the cost grows with
                // the table; the first stored User whose decryption equals login wins, and any
                // later duplicates are ignored.
                List<Users> LstUsers = ChargerUsersTotal();
                Users userExist = null;
                foreach (Users userLu in LstUsers)
                {
                    // login is plain text, while userLu.User is decrypted before the comparison,
                    // which uses ordinal, case-sensitive string equality.
                    if (SecurityUtilsQuatevia.DecryptString_AES(userLu.User, TopSecret) == login)
                    {
                        userExist = userLu;
                        break;
                    }
                }

                // No match inserts a new row; a match updates that row by its Id, bound as
                // FIELD_0_A. The values written come from user, not from login, so user.User is
                // stored exactly as the caller supplies it.
                if (userExist == null)
                {
                    requete = FichierUsers.INSERT_USERS;
                }
                else
                {
                    requete = FichierUsers.UPDATE_USERS;
                    format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_0_A, 0, 0, DbType.Int64, userExist.Id));
                }

                format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_1, 0, 550, DbType.String, user.User));
                format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_2, 0, 550, DbType.String, user.Password));
                format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_3, 0, 550, DbType.String, user.ProfilsJSon));

                // Insertion
                if (!BaseDruidesUser.Insertion(requete, format))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
                }

            }
            catch (Exception ex)
            {
                // The message and stack trace are shown in a message box, then the error is
                // rethrown so the caller still sees the failure.
                MessageBox.Show(ex.Message + "\r" + ex.StackTrace);
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }
        /// <summary>
        /// Mise à jour du mot de passe et des profils d'un utilisateur
        /// </summary>
        public void UpdateUsersPassword(string user, string password, string ProfilsJSon)
        {
            // Finds the row by the stored User value and overwrites both Password and ProfilsJSon;
            // when the table is missing nothing happens and no error is raised.
            try
            {
                // Vérification si la table existe
                if (BaseDruidesUser.VerificationTableExist(FichierUsers.NAME_TABLE_DEFAULT))
                {
                    // Création du format
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_1, 0, 550, DbType.String, user));
                    format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_2, 0, 550, DbType.String, password));
                    format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_3, 0, 550, DbType.String, ProfilsJSon));

                    // Execution
                    if (!BaseDruidesUser.ExecuterRequete(FichierUsers.UPDATE_USERS_BY_KEYS, format))
                    {
                        throw new Exception(FichierUsers.UPDATE_USERS_BY_KEYS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }

        /// <summary>
        /// Suppression d'un utilisateur par son identifiant
        /// </summary>
        public void SupprimerParId(long id)
        {
            // Deletes the account with this Id; a missing table is treated as nothing to delete.
            try
            {
                // Vérification si la table existe
                if (BaseDruidesUser.VerificationTableExist(FichierUsers.NAME_TABLE_DEFAULT))
                {
                    // Création du format
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_0_A, 0, 0, DbType.Int32, id));

                    // Execution
                    if (!BaseDruidesUser.ExecuterRequete(FichierUsers.DELETE_USERS, format))
                    {
                        throw new Exception(FichierUsers.DELETE_USERS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }
        /// <summary>
        /// Suppression d'un utilisateur en fonction de la clé
        /// </summary>
        public void SupprimerUsersByKeys(string user)
        {
            // Deletes by the stored User value, which takes the same form as the key given to
            // ChargerUsersByKeys.
            try
            {
                // Vérification si la table existe
                if (BaseDruidesUser.VerificationTableExist(FichierUsers.NAME_TABLE_DEFAULT))
                {
                    // Création du format
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(FichierUsers.FIELD_1, 0, 550, DbType.String, user));

                    // Execution
                    if (!BaseDruidesUser.ExecuterRequete(FichierUsers.DELETE_USERS_BY_KEYS, format))
                    {
                        throw new Exception(FichierUsers.DELETE_USERS_BY_KEYS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Créer la table des utilisateurs
        /// </summary>
        private void CreationTable()
        {
            // Called only by Enregistrer; unlike the loaders, which ignore the creation result, it
            // turns false into an error naming the table.
            try
            {
                // Création de la table si elle n'existe pas
                if (!BaseDruidesUser.CreationNouvelleTable(FichierUsers.SQL_CREATION_TABLE))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, FichierUsers.NAME_TABLE_DEFAULT));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }

        /// <summary>
        /// Transforme les données brutes en objet
        /// </summary>
        private Users TransformationEnObjetMetier(List<object> donnees)
        {
            Users users = new Users();

            try
            {
                // Columns are read by position: a row [3, "a", "b", "{}"] gives Id 3, User "a",
                // Password "b", ProfilsJSon "{}". A row with fewer than four values throws, and
                // the exception is rethrown wrapped.
                int i = 0;
                users.Id = Convert.ToInt64(donnees[i++]);
                users.User = Convert.ToString(donnees[i++]);
                users.Password = Convert.ToString(donnees[i++]);
                users.ProfilsJSon = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);

            }
            return users;
        }

        /// <summary>
        /// Transforme la liste de données en liste d'objet métier
        /// METHODE SPECIFIQUE
        /// </summary>
        private List<Users> TransformationListObjetMetier(List<List<object>> list)
        {
            List<Users> listUserss = new List<Users>();
            try
            {
                // An empty result gives an empty list, and one failing row aborts the whole list.
                foreach (List<object> donnees in list)
                {
                    listUserss.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
            return listUserss;
        }



        #endregion 
    }
}
