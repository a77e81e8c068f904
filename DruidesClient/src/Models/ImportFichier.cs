/*
 * Describes one file offered for import. It holds an identifier, a file type, champ, statut and
 * catégorie values, a file name, and a checked flag. All members are plain settable properties
 * with no validation or logic, so callers fill and read them directly.
 */
using DruidesClient;

namespace DruidesClient.Models
{
    public class ImportFichier
    {
        /// <summary>
        /// Holds 0 until assigned. Nothing here generates or checks it.
        /// </summary>
        private int _Id;

        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private TypeFichier _type;

        public TypeFichier TypeFichierImport
        {
            get { return _type; }
            set { _type = value; }
        }

        private Champs _champ;

        public Champs ChampImportFic
        {
            get { return _champ; }
            set { _champ = value; }
        }

        private Statuts _status;

        public Statuts StatutImportFic
        {
            get { return _status; }
            set { _status = value; }
        }

        private Categories _categorie;

        public Categories CategorieImportFic
        {
            get { return _categorie; }
            set { _categorie = value; }
        }


        /// <summary>
        /// Stores the name exactly as assigned. Nothing here checks it or ties it to
        /// TypeFichierImport.
        /// </summary>
        private string _nomImport;

        public string NomFichierImport
        {
            get { return _nomImport; }
            set { _nomImport = value; }
        }

        /// <summary>
        /// False by default. Nothing in this class changes it.
        /// </summary>
        private bool _coche;

        public bool Coche
        {
            get { return _coche; }
            set { _coche = value; }
        }


    }
}
