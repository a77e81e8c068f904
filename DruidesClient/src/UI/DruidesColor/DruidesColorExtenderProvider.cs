using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace DruidesClient.UI.DruidesColor
{
    /// <summary>
    /// Class encapsulant un enum de couleur Druides avec un type convertisseur (SetDruides...Color)
    /// </summary>
    [TypeConverter(typeof(DruidesColorTypeConverter))]
    public class DruidesColor
    {
        /// <summary>
        /// Bleu is the same value as the ring's default progress colour, and PruneClair the same as
        /// the label text colour set in the designer.
        /// </summary>
        public static DruidesColor Bleu = new DruidesColor() { Color = Color.FromArgb(23, 161, 224) };
        public static DruidesColor BleuClair = new DruidesColor() { Color = Color.FromArgb(24, 176, 206) };
        public static DruidesColor BleuTresClair = new DruidesColor() { Color = Color.FromArgb(239, 240, 255) };
        public static DruidesColor PruneClair = new DruidesColor() { Color = Color.FromArgb(95, 88, 112) };
        public static DruidesColor PruneTresClair = new DruidesColor() { Color = Color.FromArgb(174, 162, 204) };
        public static DruidesColor Blanc = new DruidesColor() { Color = Color.FromArgb(255,255,255) };

        /// <summary>
        /// Retournes un objet DruidesColor à partir d'un objet Color.
        /// <para>Retourne transparent (DruidesColor) si aucune correspondance</para>
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        internal static DruidesColor Find(Color color)
        {
            // System.Drawing.Color equality also compares name and state. A named colour such as
            // Color.White does not match Blanc even with the same ARGB value.
            if (color == DruidesColor.Bleu.Color)
                return DruidesColor.Bleu;
            if (color == DruidesColor.BleuClair.Color)
                return DruidesColor.BleuClair;
            if (color == DruidesColor.BleuTresClair.Color)
                return DruidesColor.BleuTresClair;
            if (color == DruidesColor.PruneClair.Color)
                return DruidesColor.PruneClair;
            if (color == DruidesColor.Blanc.Color)
                return DruidesColor.Blanc;

            // An unlisted colour gets a new Transparent instance each call, so it never equals one
            // of the shared fields by reference.
            return new DruidesColor() { Color = Color.Transparent };
        }

        #region Variable 
        private System.Drawing.Color _color;
        #endregion

        #region Property
        /// <summary>
        /// The setter is private, so instances come only from these fields or from Find.
        /// </summary>
        public Color Color { get { return this._color; } private set { this._color = value; } }
        #endregion
    }

    /// <summary>
    /// Classe permettant de créer une propriété d'un control afin de pouvoir lui affecter une couleur de Druides
    /// </summary>
    [ProvideProperty("DruidesForeColor", typeof(System.Windows.Forms.Control))]
    [ProvideProperty("DruidesBackColor", typeof(System.Windows.Forms.Control))]
    public class DruidesColorExtenderProvider : System.ComponentModel.Component, IExtenderProvider
    {
        /// <summary>
        /// Récupère la couleur Color d'un comtrol dont la propriété Color correspond à seule sdes couleurs de la charte "Druides"
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public DruidesColor GetDruidesForeColor(Control control)
        {
            return DruidesColor.Find(control.ForeColor);
        }
        /// <summary>
        /// Récupère la couleur Back d'un comtrol dont la propriété Color correspond à seule sdes couleurs de la charte "Druides"
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public DruidesColor GetDruidesBackColor(Control control)
        {
            return DruidesColor.Find(control.BackColor);
        }

        /// <summary>
        /// Applique un DruidesColor à un control
        /// </summary>
        /// <param name="control"></param>
        /// <param name="value"></param>
        public void SetDruidesBackColor(Control control, DruidesColor value)
        {
            // A null value throws a NullReferenceException, because its Color is read.
            control.BackColor = value.Color;
        }
        /// <summary>
        /// Applique un DruidesColor à un control
        /// </summary>
        /// <param name="control"></param>
        /// <param name="value"></param>
        public void SetDruidesForeColor(Control control, DruidesColor value)
        {
            control.ForeColor = value.Color;
        }

        /// <summary>
        /// lindique si la couleur doit être sérialisée en code (designer)
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool ShouldSerializeDruidesForeColor(Control control)
        {
            // Returning false keeps the designer from writing the extended properties to code. The
            // control's own ForeColor and BackColor carry the colour instead.
            return false;
        }
        /// <summary>
        /// Indique si la couleur doit être sérialisée en code (designer)
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool ShouldSerializeDruidesBackColor(Control control)
        {
            return false;
        }

        /// <summary>
        /// Indique si le control peut être étendu avec cette propriété
        /// </summary>
        /// <param name="extendee"></param>
        /// <returns></returns>
        public bool CanExtend(object extendee)
        {
            // Any Control receives the DruidesForeColor and DruidesBackColor properties in the
            // designer.
            return extendee is System.Windows.Forms.Control;
        }

    }

}
