// Stand-in written from FichSupOqnMcoProcess (Common.Utils.Constants.*, Const_Mco.*): working folder, keys of the
// stored result files and RIHN file names. Keys and file names are those FichSupMcoProcess uses for the same files.
namespace Common.Utils
{
    public static class Constants
    {
        /// <summary>Folder under the temp path holding the OQN fichsup runs (champs/processType/uid below it), where
        /// DruidesLocalDb.CreateDataCounterFromVerifStatus writes the counter.</summary>
        public const string STATICWORKINGDIR = "Druides";
        /// <summary>Key suffix of the zipped control log.</summary>
        public const string RESZIPFILEEXT = "_verif.gz";
        /// <summary>Key suffix of the transmission archive.</summary>
        public const string FILEARCHIVEEXTENSION = "_arch.zip";
        /// <summary>Key suffix of the zip of the e-PMSI files (archive payload).</summary>
        public const string ARCHIVEFILEPAYLOADEXTENSION = "_arch_tmp.zip";
    }
}

namespace Quatevia.Druides.MiWig
{
    internal static class Const_Mco
    {
        /// <summary>RIHN file of the Fs_rihnd records.</summary>
        public const string PPC1NAMEOK = "ARCC_RIHND.csv";
        /// <summary>RIHN file of the Fs_rihnp records.</summary>
        public const string PPC1NAMEKO = "ARCC_RIHNP.csv";
    }
}
