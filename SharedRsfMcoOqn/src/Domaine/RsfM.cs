/*
 * A plain data holder in which every field is an auto-implemented string property with no
 * validation. Unset values stay null, and any text, including empty or overlong values, is stored
 * as given. The class implements IRsf. The TypeConverter attribute ties it to RsfMTypeConverter,
 * so conversions done through TypeDescriptor use that converter.
 */
using SharedRsfMcoOqn.Models;
using System.ComponentModel;

namespace SharedRsfMcoOqn.Domaine
{
    [TypeConverter(typeof(RsfMTypeConverter))]
    public class RsfM : IRsf
    {
        /// <summary>
        /// Values are held exactly as set, with no trimming, padding or length check here, so any
        /// formatting has to happen where values are assigned or read.
        /// </summary>
        public string TypeEnrgt
        {
            get;
            set;
        }
        public string FinessPmsi
        {
            get;
            set;
        }
        public string NumRss
        { 
            get; 
            set; 
        }
        public string NumImmatAss
        {
            get;
            set;
        }
        public string CleNumImmat
        {
            get;
            set;
        }
        public string RgBenef
        {
            get; set;
        }
        public string NumFact
        {
            get; set;
        }
        public string NumImmatInd
        {
            get; set;
        }
        public string CleNumImmatInd
        {
            get; set;
        }
        public string ModeTrait
        {
            get; set;
        }
        public string DisciplPrest
        {
            get; set;
        }
        /// <summary>
        /// This is a string rather than a DateTime, so no date parsing happens here and an invalid
        /// date is kept unchanged.
        /// </summary>
        public string DateActe
        {
            get; set;
        }
        public string CodeCCAM
        {
            get; set;
        }
        public string ExtDoc
        {
            get; set;
        }
        public string Activite
        {
            get; set;
        }
        public string Phase
        {
            get; set;
        }
        /// <summary>
        /// These are four separate properties rather than a collection, so readers must check each
        /// one, and any of them may be null.
        /// </summary>
        public string Modif1
        {
            get; set;
        }
        public string Modif2
        {
            get; set;
        }
        public string Modif3
        {
            get; set;
        }
        public string Modif4
        {
            get; set;
        }
        public string CodeAssActeNonPrevu
        {
            get; set;
        }
        public string CodeRembSousCond
        {
            get; set;
        }
        /// <summary>
        /// Dent1 through Dent16 are independent properties with no indexer, so code that fills them
        /// by position must map each index to a property name.
        /// </summary>
        public string Dent1
        {
            get; set;
        }
        public string Dent2
        {
            get; set;
        }
        public string Dent3
        {
            get; set;
        }
        public string Dent4
        {
            get; set;
        }
        public string Dent5
        {
            get; set;
        }
        public string Dent6
        {
            get; set;
        }
        public string Dent7
        {
            get; set;
        }
        public string Dent8
        {
            get; set;
        }
        public string Dent9
        {
            get; set;
        }
        public string Dent10
        {
            get; set;
        }
        public string Dent11
        {
            get; set;
        }
        public string Dent12
        {
            get; set;
        }
        public string Dent13
        {
            get; set;
        }
        public string Dent14
        {
            get; set;
        }
        public string Dent15
        {
            get; set;
        }
        /// <summary>
        /// This is the last of the sixteen numbered properties.
        /// </summary>
        public string Dent16
        {
            get; set;
        }
    }
}
