using System.Collections.Generic;

namespace DruidesClient.Models
{
    /// <summary>
    /// An ordered list of field descriptors that together make up a single record layout.
    /// </summary>
    public class FormatFichier : IFormatFichier
    {
        public FormatFichier()
        {
            // Created empty so the list is never null at construction, although the setter still
            // accepts null.
            _champsFormat = new List<IChampFormat>();
        }

        private List<IChampFormat> _champsFormat;

        public List<IChampFormat> ChampsFormat
        {
            get { return _champsFormat; }
            set { _champsFormat = value; }
        }
    }
}
