/*
 * Describes one error with its type, code, message and extra information, all as strings.
 */
using System;

namespace SharedCommon
{
    public class Error
    {
        public string Type { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string PlusInfos { get; set; }
    }
}
