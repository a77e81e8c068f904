// Written from its callers (ucMcoRsfOqn): renaming the current step, and the end of a reception run.
using System.Drawing;

namespace DruidesClient.UI.UC
{
    public partial class ucTextProgressBar
    {
        /// <summary>The number of the step shown.</summary>
        public int idxEtape => NumEtape;

        /// <summary>Shows another text for step numEtape, keeping the step count.</summary>
        public void ChangeEtape(int numEtape, string message) => SetNumEtapeText(numEtape, NbEtapes, message);

        /// <summary>The answer of a send has come: its wait is over, the ring is shown full.</summary>
        public void RemoveProgressBarContinue() => NumEtape = NbEtapes;

        /// <summary>End of a run: ok shows the ring full, otherwise the ring turns red on the step reached.</summary>
        public void GereProgressBarRecept(bool ok)
        {
            if (ok) NumEtape = NbEtapes;
            else ProgressColor = Color.Red;
        }
    }
}
