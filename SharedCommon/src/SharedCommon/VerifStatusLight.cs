/*
 * Same outcome shape as VerifStatus but without the processing, file and record identifiers.
 */
using System;
using System.Collections.Generic;

namespace SharedCommon
{
    public class VerifStatusLight : IVerifStatus
    {
        public bool IsItOK { get; set; }
        public string Type;
        public string Id { get; set; }
        public List<Error> Errors { get; set; }
        public List<string> Data { get; set; }
    }
}
