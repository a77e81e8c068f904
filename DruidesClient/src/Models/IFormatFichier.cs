/*
 * Describes a file format as a list of IChampFormat field descriptions.
 */
using System.Collections.Generic;

namespace DruidesClient.Models {
    public interface IFormatFichier {
        List<IChampFormat> ChampsFormat { get; set; }
    }
}
