/*
 * Saves a McoFichsup model under a category-specific destination. Each of the eight private
 * methods passes its argument unchanged to EcrireFichierJsonAsync, defined elsewhere in this
 * partial class, together with the matching FichierRegroup constant from McoInfos.Fichsup. They
 * differ only in that constant, so the caller picks the target by which method it awaits.
 */
using System.Threading.Tasks;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Because the write is awaited here, any exception it raises reaches whoever awaits this
        /// method.
        /// </summary>
        private async Task EnregistrerRihn(Models.McoFichsup dataRihn)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupRihn, dataRihn);
        }

        private async Task EnregistrerLac(Models.McoFichsup dataLac)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupLac, dataLac);
        }

        private async Task EnregistrerSmur(Models.McoFichsup dataSmur)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupSmur, dataSmur);
        }

        private async Task EnregistrerPpco(Models.McoFichsup dataPpco)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupPpco, dataPpco);
        }

        private async Task EnregistrerUsmp(Models.McoFichsup dataUsmp)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupUsmp, dataUsmp);
        }

        private async Task EnregistrerPcr(Models.McoFichsup dataPcr)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupPcr, dataPcr);
        }

        private async Task EnregistrerVaccin(Models.McoFichsup dataVaccin)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupVaccin, dataVaccin);
        }

        /// <summary>
        /// Like the others, nothing checks the argument first, so a null value is passed straight
        /// through to the writer.
        /// </summary>
        private async Task EnregistrerMonkeyPox(Models.McoFichsup dataMonkeyPox)
        {
            await EcrireFichierJsonAsync(Models.McoInfos.Fichsup.FichierRegroupMonkeyPox, dataMonkeyPox);
        }
    }
}
