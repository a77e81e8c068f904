using System;
using System.Collections.Generic;


namespace Quatevia.Magiclib
{
    /// <summary>
    /// Every member is static. The version and the format list are getters, and the country list is
    /// a shared mutable field, so changes to that list are seen across the whole process.
    /// </summary>
    public static partial class MagicConstants
    {
        #region Properties
        /// <summary>
        /// Version de la librairie MagicLib.
        /// </summary>
        public static string ID_VER_MAGIC
        {
            // The version label is returned by a getter, not a const, so callers read the current
            // value at run time instead of having it copied into their own assemblies when they
            // are built.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return "5.10.8455.18041 - Rapprochements - Algorithme Levenhstein - (Pas de duplication des latéralités)";
            }
        }

        /// <summary>
        /// Chaîne retournée par MAGIC en lieu et place de l'ID_ANO de l'hôpital pour les données anonymisées.
        /// </summary>
        public const string DEFAULT_ERR_ANO_HOSP_STR = "XXXXXXXXXXXXXXXXXXXXXXX";

        /// <summary>
        /// Each read builds and returns a new list, so a caller that changes it never alters what
        /// later callers see. The getter is not inlined, so every access runs this method.
        /// </summary>
        public static List<String> SUPPORTED_FORMAT_LIST
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                List<string> cols = new List<string>();
                // Each V0xx format is listed before its matching I00x format, newest first. Code
                // that walks this list in order depends on that order.
                cols.Add("V014");
                cols.Add("I00B");
                cols.Add("V013");
                cols.Add("I00A");
                return cols;

            }
        }
        #endregion

        #region Magic constants

        /// <summary>
        /// The format code is read from offset 48 for 4 characters, so a record must have at least
        /// 48 + 4 = 52 characters (LG_MIN) before its format can be read. A shorter line cannot be
        /// classified.
        /// </summary>
        public const int POS_NO_FMT = 48;
        public const int LG_NO_FMT = 4;
        public const int LG_MIN = 52;
        /// <summary>
        /// An anonymous ID is 17 characters long. The error placeholder is 23 characters, so it
        /// cannot be mistaken for a valid ID of this length.
        /// </summary>
        public const int LG_ID_ANO = 17;
        /// <summary>
        /// Size of the encrypted zone. It is fixed, whatever the record format.
        /// </summary>
        public const int LG_ZONE_CHIFFREE = 344;

        #region V014
        /// <summary>
        /// V014 - Taille min de ledit fichier
        /// zones obligatoires longueur fixe +
        /// 1 rprtcpn (nombre de répétition de la zone) +
        /// 0 données série
        /// </summary>
        public const int LG_MIN_VID_HOSP_V014 = 389;

        /// <summary>
        /// V014 - Taille max de ledit fichier
        /// zones obligatoires longueur fixe +
        /// 91 rprtcpn  +
        /// 5 données série V014 d'un OHAD brut
        /// </summary>
        public const int LG_MAX_VID_HOSP_V014 = 5038;

        /// <summary>
        /// Taille du contrôle de format fichier V014
        /// </summary>
        public const int LG_CTL_FMT_V014 = 47;
        #endregion

        #region I00B
        /// <summary>
        /// I00B - Taille min de ledit fichier
        /// </summary>
        public const int LG_MIN_VID_IPP_I00B = 135;

        /// <summary>
        /// I00B - Taille max de ledit fichier
        /// </summary>
        public const int LG_MAX_VID_IPP_I00B = 135;

        /// <summary>
        /// Taille du contrôle de format fichier I00B
        /// </summary>
        public const int LG_CTL_FMT_I00B = 47;
        #endregion

        #region V013
        /// <summary>
        /// V013 - Taille min de ledit fichier
        /// zones obligatoires longueur fixe +
        /// 1 rprtcpn (nombre de répétition de la zone) +
        /// 0 données série
        /// </summary>
        public const int LG_MIN_VID_HOSP_V013 = 373;

        /// <summary>
        /// V013 - Taille max de ledit fichier
        /// zones obligatoires longueur fixe +
        /// 91 rprtcpn  +
        /// 5 données série V013 d'un OHAD brut
        /// </summary>
        public const int LG_MAX_VID_HOSP_V013 = 5022;

        /// <summary>
        /// Taille du contrôle de format fichier V013
        /// </summary>
        public const int LG_CTL_FMT_V013 = 47;
        #endregion

        #region I00A
        /// <summary>
        /// I00A - Taille min de ledit fichier
        /// </summary>
        public const int LG_MIN_VID_IPP_I00A = 120;

        /// <summary>
        /// I00A - Taille max de ledit fichier
        /// </summary>
        public const int LG_MAX_VID_IPP_I00A = 4977;

        /// <summary>
        /// Taille du contrôle de format fichier I00A
        /// </summary>
        public const int LG_CTL_FMT_I00A = 47;
        #endregion
        #endregion

        /// <summary>
        /// Codes are matched as plain strings, so "56" and "056" never match each other. The list
        /// holds duplicates (e.g. "504", "178", "862"); that does not matter for Contains lookups
        /// but inflates Count. The field is mutable and shared, so an Add or Remove anywhere
        /// changes the accepted set for every caller.
        /// </summary>
        public static List<string> CodesPaysAssurSocial = new List<string>()
        {   "386" ,"808" ,"56" ,"682" ,"900" ,"948" ,"514" ,"93" ,"38" ,"144" ,
            "210" ,"570" ,"102" ,"760" ,"430" ,"478" ,"446"  ,"288" ,"454" ,"91", 
            "962" ,"484" ,"719" ,"878" ,"16" ,"184" ,"18" ,"140" ,"96" ,"100", 
            "417" ,"70" ,"944" ,"356" ,"360" ,"368" ,"364" ,"376" ,"112" ,"124", 
            "484" ,"498" ,"504" ,"807" ,"504" ,"585" ,"617" ,"630" ,"604" ,"76", 
            "10" ,"752" ,"768" ,"178" ,"792" ,"624" ,"562" ,"186" ,"196" ,"203", 
            "178" ,"768" ,"504" ,"562" ,"566" ,"292" ,"175" ,"170" ,"174" ,"178", 
            "202" ,"204" ,"174" ,"742" ,"218" ,"226" ,"232" ,"233" ,"231" ,"230", 
            "238" ,"242" ,"100" ,"233" ,"230" ,"231" ,"232" ,"238" ,"242" ,"246", 
            "257" ,"104" ,"184" ,"303" ,"583" ,"688" ,"250" ,"234" ,"232" ,"231", 
            "233" ,"238" ,"270" ,"268" ,"324" ,"332" ,"384" ,"324" ,"268" ,"270", 
            "288" ,"300" ,"304" ,"308" ,"312" ,"316" ,"320" ,"328" ,"246" ,"324", 
            "268" ,"270" ,"334" ,"336" ,"380" ,"388" ,"3" ,"500" ,"665" ,"328", 
            "332" ,"324" ,"336" ,"346" ,"356" ,"360" ,"362" ,"364" ,"368" ,"372", 
            "376" ,"368" ,"364" ,"356" ,"344" ,"325" ,"203" ,"380" ,"392" ,"400", 
            "414" ,"417" ,"398" ,"496" ,"404" ,"116" ,"408" ,"410" ,"418" ,"428", 
            "422" ,"426" ,"430" ,"418" ,"233" ,"440" ,"442" ,"428" ,"504" ,"807", 
            "762" ,"450" ,"454" ,"454" ,"458" ,"104" ,"462" ,"466" ,"480" ,"498", 
            "484" ,"492" ,"496" ,"499" ,"500" ,"504" ,"508" ,"104" ,"524" ,"524", 
            "528" ,"548" ,"840" ,"558" ,"566" ,"562" ,"566" ,"562" ,"578" ,"581", 
            "583" ,"584" ,"585" ,"586" ,"591" ,"598" ,"600" ,"604" ,"608" ,"634" , 
            "630" ,"650" ,"642" ,"336" ,"638" ,"642" ,"542" ,"643" ,"646" ,"653", 
            "654" ,"659" ,"660" ,"670" ,"678" ,"682" ,"686" ,"688" ,"690" ,"694", 
            "702" ,"680" ,"705" ,"90" ,"706" ,"710" ,"728" ,"729" ,"239" ,"703" ,"705", 
            "710" ,"716" ,"478" ,"740" ,"764" ,"752" ,"762" ,"768" ,"772" ,"776", 
            "780" ,"798" ,"788" ,"426" ,"792" ,"795" ,"788" ,"792" ,"795" ,"748", 
            "804" ,"807" ,"748" ,"175" ,"732" ,"800" ,"784" ,"826" ,"833" ,"836", 
            "804" ,"860" ,"804" ,"862" ,"3" ,"862" ,"862" ,"704" ,"882" ,"887", 
            "891" ,"716" ,"894" ,"900" ,"462" ,"176" ,"10" ,"158"
        };
    }
}
