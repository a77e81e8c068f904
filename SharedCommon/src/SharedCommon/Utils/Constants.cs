/*
 * Holds shared constants: a default environment, two sector codes, application and signature
 * identifiers, OK topic names and record types paired with verified topics. Most members are
 * const, which C# inlines into calling assemblies at compile time, so changing one means
 * rebuilding every consumer; the three signature and archive values are static properties instead.
 */
namespace SharedCommon.Utils
{
    public static class Constants
    {
        //Env details
        public const string ENV_DEFAULT = "PROD";

        /// <summary>
        /// Only 1 and 2 are defined; the DGF and OQN suffixes also end the record type names below.
        /// </summary>
        public const int SECTEUR_EX_DGF = 1;
        public const int SECTEUR_EX_OQN = 2;

        //SAEValidationMessage details
        public const string APPLICATIONCIBLE = "mat2a-stc";
        /// <summary>
        /// Equals the part of APPLICATIONCIBLE before the hyphen, but as a separate literal that
        /// must be edited on its own.
        /// </summary>
        public const string APPLICATIONCIBLE_PRIV = "mat2a";  
        /// <summary>
        /// These expression-bodied properties are not compile-time constants, so they cannot be
        /// attribute arguments, case labels or default parameter values.
        /// </summary>
        public static string SIGNATUREEPOP => "Epop";
        public static string SIGNATUREAPPLICATIONGENERATRICE => "APP-21017006";
        /// <summary>
        /// Returned verbatim on each read; nothing here derives or checks it.
        /// </summary>
        public static string ARCHIVEID => "XFwvjUc4EfCiTB6Q9m1w7XUM8WCnyohq8fNU3albQEhh";

        //Topics
        public const string FICHSUP_OK_TOPIC = "FICHSUP.MCO.OK";
        /// <summary>
        /// Each OK topic is a name followed by .MCO.OK, as SEJETCO gives SEJETCO.MCO.OK.
        /// </summary>
        public const string SEJETCO_OK_TOPIC = "SEJETCO.MCO.OK";
        public const string RSFACE_OK_TOPIC = "RSFACE.MCO.OK";
        public const string RSFOQN_OK_TOPIC = "RSFOQN.MCO.OK";
        public const string SEJLAMDAETCO_OK_TOPIC = "SEJLAMDAETCO.MCO.OK";
        public const string RSFACELAMDA_OK_TOPIC = "RSFACELAMDA.MCO.OK";

        //Record Types
        public const string RECORD_TYPE_FICHSUP_MCO = "FICHSUP.MCO";
        /// <summary>
        /// Each record type's verified topic is the record type plus .VERIFIED, as FICHSUP.MCO
        /// gives FICHSUP.MCO.VERIFIED; both are separate literals, so keeping the pairing means
        /// editing both.
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC_FICHSUP_MCO_VERIFIED = "FICHSUP.MCO.VERIFIED";

        public const string RECORD_TYPE_FICHSUP_EMPTY_MCO_DGF = "FICHSUP.EMPTY.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_FICHSUP_EMPTY_MCO_DGF_VERIFIED = "FICHSUP.EMPTY.MCO.DGF.VERIFIED";

        public const string RECORD_TYPE_FICHSUPOQN_MCO = "FICHSUPOQN.MCO";
        public const string MESSAGE_VERIFIED_TOPIC_FICHSUPOQN_MCO_VERIFIED = "FICHSUPOQN.MCO.VERIFIED";

        public const string RECORD_TYPE_FICHSUP_EMPTY_MCO_OQN = "FICHSUP.EMPTY.MCO.OQN";
        public const string MESSAGE_VERIFIED_TOPIC_FICHSUP_EMPTY_MCO_OQN_VERIFIED = "FICHSUP.EMPTY.MCO.OQN.VERIFIED";

        /// <summary>
        /// This topic and the RSFACE, RSFOQN and LAMDA verified topics below have no record type
        /// constant, unlike their FAULTED and EMPTY variants.
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC_SEJOUR_MCO_VERIFIED = "SEJOUR.MCO.VERIFIED";

        public const string RECORD_TYPE_SEJOUR_FAULTED_MCO_DGF = "SEJOUR.FAULTED.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_SEJOUR_FAULTED_MCO = "SEJOUR.FAULTED.MCO.DGF.VERIFIED";

        public const string RECORD_TYPE_SEJOUR_EMPTY_MCO_DGF = "SEJOUR.EMPTY.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_SEJOUR_EMPTY_MCO = "SEJOUR.EMPTY.MCO.DGF.VERIFIED";

        public const string MESSAGE_VERIFIED_TOPIC_RSFACE_MCO_VERIFIED = "RSFACE.MCO.VERIFIED";

        public const string RECORD_TYPE_RSFACE_FAULTED_MCO_DGF = "RSFACE.FAULTED.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_RSFACE_FAULTED_MCO = "RSFACE.FAULTED.MCO.DGF.VERIFIED";

        public const string RECORD_TYPE_RSFACE_EMPTY_MCO_DGF = "RSFACE.EMPTY.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_RSFACE_EMPTY_MCO = "RSFACE.EMPTY.MCO.DGF.VERIFIED";

        public const string MESSAGE_VERIFIED_TOPIC_RSFOQN_MCO_VERIFIED = "RSFOQN.MCO.VERIFIED";

        public const string RECORD_TYPE_RSFOQN_FAULTED_MCO_OQN = "RSFOQN.FAULTED.MCO.OQN";
        public const string MESSAGE_VERIFIED_TOPIC_RSFOQN_FAULTED_MCO = "RSFOQN.FAULTED.MCO.OQN.VERIFIED";

        public const string RECORD_TYPE_RSFOQN_EMPTY_MCO_OQN = "RSFOQN.EMPTY.MCO.OQN";
        public const string MESSAGE_VERIFIED_TOPIC_RSFOQN_EMPTY_MCO = "RSFOQN.EMPTY.MCO.OQN.VERIFIED";

        public const string MESSAGE_VERIFIED_TOPIC_SEJOUR_LAMDA_MCO_VERIFIED = "SEJOURLAMDAMCO.VERIFIED";

        public const string RECORD_TYPE_SEJOUR_LAMDA_FAULTED_MCO_DGF = "SEJOURLAMDA.FAULTED.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_SEJOUR_LAMDA_FAULTED_MCO = "SEJOURLAMDA.FAULTED.MCO.DGF.VERIFIED";

        public const string RECORD_TYPE_SEJOUR_LAMDA_EMPTY_MCO_DGF = "SEJOURLAMDA.EMPTY.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_SEJOUR_LAMDA_EMPTY_MCO = "SEJOURLAMDA.EMPTY.MCO.DGF.VERIFIED";

        public const string MESSAGE_VERIFIED_TOPIC_RSFACE_LAMDA_MCO_VERIFIED = "RSFACELAMDA.MCO.VERIFIED";

        public const string RECORD_TYPE_RSFACE_LAMDA_FAULTED_MCO_DGF = "RSFACELAMDA.FAULTED.MCO.DGF";
        public const string MESSAGE_VERIFIED_TOPIC_RSFACE_LAMDA_FAULTED_MCO = "RSFACELAMDA.FAULTED.MCO.DGF.VERIFIED";

        public const string RECORD_TYPE_RSFACE_LAMDA_EMPTY_MCO_DGF = "RSFACELAMDA.EMPTY.MCO.DGF";
        /// <summary>
        /// Like every FAULTED and EMPTY record type here, this last one ends in DGF or OQN.
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC_RSFACE_LAMDA_EMPTY_MCO = "RSFACELAMDA.EMPTY.MCO.DGF.VERIFIED";        
    }
}
