using System;
using System.Resources;
using System.Runtime.Serialization;
using NFOIN0.Ressources;

namespace NFOIN0.Exceptions
{
    /// <summary>
    /// Marked serializable with a protected serialization constructor, so TypeException can be
    /// rebuilt when a serialized exception is read back.
    /// </summary>
    [Serializable]
    public class PseudoException : Exception
    {
        public string TypeException { get; set; }
        /// <summary>
        /// No constructor sets this, so it is null unless assigned afterwards.
        /// </summary>
        public ResourceManager ConstantesUtilesException { get; set; }
        

        /// <summary>  
        /// Lever une PseudoException 
        /// </summary>  
        /// <exception cref="PseudoException"></exception>  
        public PseudoException() : base()
        {
        }
        /// <summary>
        /// param niveau d'erreur.
        /// </summary>
        /// <param name="causeException"></param>
        /// <exception cref="PseudoException"></exception>
        public PseudoException(string causeException) : base()
        {
            // The base constructor without arguments leaves Message as the framework default, so
            // only TypeException carries the cause.
            this.TypeException = causeException;
        }

        /// <summary>
        /// param niveau d'erreur et message.
        /// </summary>
        /// <param name="causeException"></param>    
        /// <param name="message"></param>
        /// <exception cref="PseudoException"></exception>
        public PseudoException(string causeException, string message) : base(message)
        {
            this.TypeException = causeException;
        }


        /// <summary>
        /// param niveau d'erreur, message, et localisation de l'erreur.
        /// </summary>
        /// <param name="causeException"></param>   
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <exception cref="PseudoException"></exception>
        public PseudoException(string causeException, string message, Exception innerException) : 
            base(message, innerException)
        {
            this.TypeException = causeException;
        }

        protected PseudoException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            // Reads the cause from the "typePseudoException" entry. Whatever serializes this
            // exception must write it under the same name.
            this.TypeException = (string)info.GetValue("typePseudoException", typeof(ConstantesUtilesException));
        }
    }
}
