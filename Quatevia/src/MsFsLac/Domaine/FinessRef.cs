/*
 * Pairs a FinessPmsi string with the list of FinessInfos records tied to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MsFsLac.Domaine
{


    public class FinessRef
    {
    [Newtonsoft.Json.JsonProperty(PropertyName = "FinessPmsi")]
        public String FinessPmsi {get; set;}
    /// <summary>
    /// The C# name differs from the JSON key "FinessInfos". A missing key leaves the list null, not
    /// empty.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos{get;set;}


    }


}
