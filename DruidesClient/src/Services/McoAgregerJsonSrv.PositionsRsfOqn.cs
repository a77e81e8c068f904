/*
 * Looks up where a given field sits in an RSF line, choosing among eight per-type position classes
 * by the record's type code and passing the line length through to them. Three lookups share the
 * same dispatch: one for NumRss, one for NumFact and one for FinessPmsi. Each returns -1 when the
 * type code matches none of the eight cases. A public async entry point builds temporary file
 * paths under the "json-v4" temp directory and hands the data file path to WriteColJsonMco,
 * returning the records it produces.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DruidesClient.Models;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SharedAce;
using SharedAtuMcoDgf;
using SharedDipMcoDgf;
using SharedDmiMcoDgf;
using SharedMaisnaisMcoDgf;
using SharedMedCancerMcoDgf;
using SharedMedCancerMcoOqn;
using SharedMedMcoDgf;
using SharedMedMcoOqn;
using SharedPieMcoDgf;
using SharedPorgMcoDgf;
using SharedRss;
using SharedRsfMcoOqn;
using SharedRsfMcoOqn.Utils;
using SharedTransMcoDgf;
using SharedIvgMcoDgf;
using SharedCommon;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        #region Version Lamda Direct Acces

        /// <summary>
        /// NoInlining tells the JIT to keep this as its own call rather than folding it into
        /// callers. The method returns the NumRss position that the matching position class
        /// computes from ligneLength.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int RecherchePositionNumRssParTypeRsfOqn(string type, int ligneLength)
        {
            // The case labels are constants, so a null or unrecognised type matches no case and
            // falls through to the return below.
            switch (type)
            {
                case ConstCommon.TypesRsf.A:
                    return PositionRsfA.NumRss(ligneLength);
                case ConstCommon.TypesRsf.B:
                    return PositionRsfB.NumRss(ligneLength);
                case ConstCommon.TypesRsf.C:
                    return PositionRsfC.NumRss(ligneLength);
                case ConstCommon.TypesRsf.P:
                    return PositionRsfP.NumRss(ligneLength);
                case ConstCommon.TypesRsf.H:
                    return PositionRsfH.NumRss(ligneLength);
                case ConstCommon.TypesRsf.I:
                    return PositionRsfI.NumRss(ligneLength);
                case ConstCommon.TypesRsf.M:
                    return PositionRsfM.NumRss(ligneLength);
                case ConstCommon.TypesRsf.L:
                    return PositionRsfL.NumRss(ligneLength);
            }

            // -1 is the not-found sentinel, so any caller using the result as a string index must
            // check for it first.
            return -1;
        }
        

        /// <summary>
        /// Uses the same type dispatch as the NumRss lookup, but asks each position class for its
        /// NumFact position at the given line length.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int RecherchePositionNumFactureParTypeRsfOqn(string type, int ligneLength)
        {
            switch (type)
            {
                case ConstCommon.TypesRsf.A:
                    return PositionRsfA.NumFact(ligneLength);
                case ConstCommon.TypesRsf.B:
                    return PositionRsfB.NumFact(ligneLength);
                case ConstCommon.TypesRsf.C:
                    return PositionRsfC.NumFact(ligneLength);
                case ConstCommon.TypesRsf.P:
                    return PositionRsfP.NumFact(ligneLength);
                case ConstCommon.TypesRsf.H:
                    return PositionRsfH.NumFact(ligneLength);
                case ConstCommon.TypesRsf.I:
                    return PositionRsfI.NumFact(ligneLength);
                case ConstCommon.TypesRsf.M:
                    return PositionRsfM.NumFact(ligneLength);
                case ConstCommon.TypesRsf.L:
                    return PositionRsfL.NumFact(ligneLength);
            }

            // An unknown or null type yields -1 here, as in the sibling lookups.
            return -1;
        }

        /// <summary>
        /// Uses the same eight-way dispatch again, returning the FinessPmsi position for the type
        /// and line length, or -1 when the type matches no case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int RecherchePositionFinessPmsiParTypeRsfOqn(string type, int ligneLength)
        {
            switch (type)
            {
                case ConstCommon.TypesRsf.A:
                    return PositionRsfA.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.B:
                    return PositionRsfB.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.C:
                    return PositionRsfC.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.P:
                    return PositionRsfP.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.H:
                    return PositionRsfH.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.I:
                    return PositionRsfI.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.M:
                    return PositionRsfM.FinessPmsi(ligneLength);
                case ConstCommon.TypesRsf.L:
                    return PositionRsfL.FinessPmsi(ligneLength);
            }

            return -1;
        }

        #endregion

        #region publics Lambda

        /// <summary>
        /// Builds the temporary output paths, then awaits WriteColJsonMco and returns its record
        /// list unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<List<Record>> AgregerSejourLamdaToJson()
        {
            // The error file name is derived from the "json-v4" temporary application directory.
            string ficErrNameOut =
                TempErrFileName(FichiersUtils.GetTempApplicationDirectoryWithNameOut("json-v4"));

            // The data file name combines the working directory path from GetFichierDirectoryPath
            // with the same "json-v4" temporary directory.
            string sfileName = TempDataFileName(GetFichierDirectoryPath(),
                FichiersUtils.GetTempApplicationDirectoryWithNameOut("json-v4"));

            string ficSorSepareHeader = TempFileDataEnTiteteColonneName(FichiersUtils.GetTempApplicationDirectoryWithNameOut("json-v4"));

            // Only the data file path is passed on, together with 0 as the second argument.
            return await WriteColJsonMco(sfileName, 0);
        }

        #endregion
    }
}
