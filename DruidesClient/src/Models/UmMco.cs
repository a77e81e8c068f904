/*
 * Row model for a unit, pairing raw values such as TypeAutorisation, DateEffet and ModeHospit with
 * PourAffichage string counterparts; DisplayName attributes supply the column captions.
 */
using System;
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class UmMco
    {
        [DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Numéro de L'UM de l'entité juridique
        /// </summary>
        [DisplayName("N° UM")]
        public string NumUM { get; set; }

        [DisplayName("N°Finess Géo.")]
        public string FinessGeo { get; set; }

        /// <summary>
        /// Type d'autorisation
        /// </summary>
        [DisplayName("Type d'autorisation")]
        public string TypeAutorisation { get; set; }

        /// <summary>
        /// Shares its caption with TypeAutorisation, so a grid showing both gets two columns with
        /// the same header.
        /// </summary>
        [DisplayName("Type d'autorisation")]
        public string PourAffichageTypeAutorisation { get; set; }

        /// <summary>
        /// Date d'effet de l'autorisation
        /// </summary>
        [DisplayName("Date d'effet de l'autorisation")]
        public string DateEffet { get; set; }

        /// <summary>
        /// DateEffet is stored as text, and this separate string lets the shown date differ from
        /// the stored form.
        /// </summary>
        [DisplayName("Date d'effet")]
        public string PourAffichageDateEffet { get; set; }

        /// <summary>
        /// Nbre de lits
        /// </summary>
        [DisplayName("Nb lits")]
        public string NbLits { get; set; }

        /// <summary>
        /// Modes d'hospitalisation 	
        /// </summary>
        [DisplayName("Mode d'hospitalisatio")]
        public string ModeHospit { get; set; }

        [DisplayName("Mode Hospit.")]
        public string PourAffichageModeHospit { get; set; }

        /// <summary>
        /// Holds alert text for the row as a single string rather than a list.
        /// </summary>
        [DisplayName("Alerte(s)")]
        public string PourAffichageErreur { get; set; }
    }
}
