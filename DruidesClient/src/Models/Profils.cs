/*
 * One static list shared by the whole process, starting empty.
 */
using System.Collections.Generic;

namespace DruidesClient.Models
{
    public class Profils
    {
        private static List<Profil> lstProfils = new List<Profil>();
        public static List<Profil> LstProfils { get => lstProfils; set => lstProfils = value; }
    }
}
