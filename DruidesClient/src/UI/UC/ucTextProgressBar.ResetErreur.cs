// Written from its callers (ucMcoSejours, ucMcoSejoursLamda): bringing the indicator back to its
// empty state, ending a run's tracking, and showing a failed step.
using System.Drawing;

namespace DruidesClient.UI.UC
{
    public partial class ucTextProgressBar
    {
        private static readonly Color couleurInitiale = Color.FromArgb(23, 161, 224);

        /// <summary>No step, no message, the designer's ring colour.</summary>
        public void InitTextProgressBar()
        {
            ProgressColor = couleurInitiale;
            SetNumEtapeText(0, 0, string.Empty);
        }

        public void Reset() => InitTextProgressBar();

        /// <summary>The run is over: the ring is shown full, the last message stays.</summary>
        public void StopTracking() => NumEtape = NbEtapes;

        /// <summary>The step in red, its message followed by the category it concerns.</summary>
        public void SetErreurText(string message, int numEtape, int nbEtapes, object categorie)
        {
            ProgressColor = Color.Red;
            SetNumEtapeText(numEtape, nbEtapes, $"{message} ({categorie})");
        }
    }
}
