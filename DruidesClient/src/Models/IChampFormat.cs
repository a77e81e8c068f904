/*
 * Describes one format field by name, position, length, DbType, control text and an untyped value.
 */
using System.Data;

namespace DruidesClient.Models {
    public interface IChampFormat
    {
        string Nom { get; set; }
        int Position { get; set; }
        int Longueur { get; set; }
        DbType TypeDonnees { get; set; }
        string Controle { get; set; }
        object Valeur { get; set; }
    }
}
