/*
 * Describes one field of a record layout: its name, position, length, DbType, an optional control
 * string and a value. The constructor stores each argument as given, with no checks, and every
 * property can be reassigned afterwards. FormatFichier keeps a list of these as its layout.
 */
using System.Data;

namespace DruidesClient.Models
{
    public class ChampFormat : IChampFormat
    {
        /// <summary>
        /// The controle argument is optional, so Controle is null unless a caller passes one. A
        /// zero or negative position or length is kept unchanged.
        /// </summary>
        public ChampFormat( string nom, int position, int longueur, DbType typedonnees, object valeur, string controle = null)
        {
            _nom = nom;
            _position = position;
            _typedonnees = typedonnees;
            _longueur = longueur;
            _controle = controle;
            _valeur = valeur;

        }

        private string _nom;

        public string Nom
        {
            get { return _nom; }
            set { _nom = value; }
        }
        private int _position;

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }
        private int _longueur;

        public int Longueur
        {
            get { return _longueur; }
            set { _longueur = value; }
        }
        private DbType _typedonnees;

        public DbType TypeDonnees
        {
            get { return _typedonnees; }
            set { _typedonnees = value; }
        }
        private string _controle;

        public string Controle
        {
            get { return _controle; }
            set { _controle = value; }
        }
        /// <summary>
        /// Typed as object, so it can hold any value or null. Nothing in this class checks it
        /// against TypeDonnees.
        /// </summary>
        private object _valeur;

        public object Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

    }
}
