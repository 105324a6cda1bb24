namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Exception raised by the viewer.
    /// </summary>
    internal class AspectDictionary : System.Exception
    {
        /// <summary>
        /// Creates an instance of <see cref="AspectDictionary"/>
        /// </summary>
        internal AspectDictionary()
        {

        }

        /// <summary>
        /// Creates an instance of <see cref="AspectDictionary"/>
        /// </summary>
        /// <param name="message">Error message.</param>
        internal AspectDictionary(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Creates an instance of <see cref="AspectDictionary"/>
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Exception that caused this one.</param>
        internal AspectDictionary(string message, System.Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Creates an instance of <see cref="AspectDictionary"/> from serialization data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/>.</param> 
        protected AspectDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {

        }
    }
}
