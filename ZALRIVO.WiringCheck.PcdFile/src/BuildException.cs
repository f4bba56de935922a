using System;

namespace ZALRIVO.WiringCheck.PcdFile
{
    public class BuildException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException"/> class. 
        /// </summary>
        public BuildException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException"/> class.
        /// </summary>         
        /// <param name="message">Exception message.</param>
        public BuildException(string message)
            : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException"/> class.
        /// </summary>                 
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner Exception</param>
        public BuildException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
