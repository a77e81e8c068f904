/*
 * Plain data holders with public fields and no logic: one carries an EPMSI validation state with
 * its outcome and error message, the other a process type code with start and end periods.
 */
using ApiValidation.Models.Customized;

namespace ApiValidation.Models.Customized
{
    public class EpmsiValidationStateInfo : iEpmsiResponse
    {
        public string outcome;
        public string errorMessage;
        // epmsi validation data
        public string applicationStateCode;
        public string applicationStateTitle;
        /// <summary>
        /// Both validation dates are kept as strings and nothing here parses or checks them.
        /// </summary>
        public string hospitalValidationDate;
        public string arsValidationDate;
    }
}
namespace ApiValidation.Models.Customized
{
    public class ProcessTypeInfos
    {
        public string Code;
        public string ProcessType;
        public int PeriodDebut;
        public int PeriodFin;
    }
}
