// Written from its callers (ucMcoRsfOqn): the waiting ring turning while the files are being aggregated.
using System.Drawing;
using System.Windows.Forms;
using DruidesClient.Models;

namespace DruidesClient.UI.UC
{
    public partial class ucEtatTransmission
    {
        public readonly ucCircularGenerique ucCircularGenerique1 = new ucCircularGenerique { Size = new Size(22, 22), Dock = DockStyle.Right };
        public readonly Timer timer1 = new Timer { Interval = 100 };

        /// <summary>Ready for a new run: state undetermined, waiting ring at zero (timer1 turns it).</summary>
        public void Init()
        {
            if (!Controls.Contains(ucCircularGenerique1))
            {
                Controls.Add(ucCircularGenerique1);
                timer1.Tick += (s, e) => ucCircularGenerique1.Value = (ucCircularGenerique1.Value + 5) % 100;
            }
            EtatTransmission = EtatTransmission.INDETERMINE;
        }
    }

    /// <summary>A small round progress indicator.</summary>
    public class ucCircularGenerique : CircularProgressBar.CircularProgressBar
    {
        public void Reset() => Value = Minimum;
    }
}
