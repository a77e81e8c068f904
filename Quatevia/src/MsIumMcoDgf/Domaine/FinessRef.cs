/*
 * Holds a PMSI FINESS identifier with its list of FinessInfos entries, and fixes the JSON property
 * names that Newtonsoft uses to serialize and deserialize the two values.
 */
using CacheManager.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace MsIumMcoDgf.Domaine


{
    public class FinessRef
    {
        #region Variables

		private string _finess;
		[JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get => _finess; set => _finess = value; }

		private List<FinessInfos> _listFinessInfos;
		[JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get => _listFinessInfos; set => _listFinessInfos = value; }


		#endregion
	}
}
