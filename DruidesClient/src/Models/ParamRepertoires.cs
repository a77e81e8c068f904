/*
 * A plain record of one named parameter value, tied to a Windows user and identified by a numeric
 * Id.
 */
using System.Runtime.ExceptionServices;

namespace DruidesClient.Models
{
    public class ParamRepertoires
    {
        private long id;
        public long Id { get => id; set => id = value; }
        private string winUser;
        public string WinUser { get => winUser; set => winUser = value; }
        private string param;
        public string Param { get => param; set => param = value; }
        private string value;
        /// <summary>
        /// The setter writes this.value because the bare name value means the incoming setter
        /// argument, not the field.
        /// </summary>
        public string Value { get => value; set => this.value = value; }
    }
}
