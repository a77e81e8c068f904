/*
 * Requires implementers to expose a replaceable list of Error entries and an IsItOK flag.
 */
using System.Collections.Generic;
namespace SharedCommon 
{
    public interface IVerifStatus
    {
        List<Error> Errors { get; set; }
        System.Boolean IsItOK { get; set; }

    }
}
