/*
 * Holds one signature string shared across the process, first built from a fixed marker followed
 * by a SHA-256 hash computed from a constant and "MiWig".
 */
using SharedCommon.Utils;

using System.Runtime.CompilerServices;

namespace Quatevia.Druides.MiWig.API
{
    /// <summary>
    /// Static, so any caller that sets the signature changes it for every later reader.
    /// </summary>
    public static class DruidesApiGlobal
    {

        /// <summary>
        /// la signature de l'application généré par l'utilitaire
        /// </summary>
        public static string SignatureAppliGen { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = "{APP-SIGNATURE-PLACEHOLDER}" + Crypto.ComputeSha256Hash(Constants.SIGNATUREAPPLICATIONGENERATRICE, "MiWig");
    }
}
