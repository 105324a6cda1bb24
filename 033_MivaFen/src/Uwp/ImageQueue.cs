using System;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents an exception with a message.
    /// </summary>
    internal class ImageQueue : Exception
    {
        /// <summary>
        /// Initializes new instance of the ImageQueue class.
        /// </summary>
        /// <param name="parentLine">The message that describes the error.</param>
        internal ImageQueue(string parentLine) : base(parentLine)
        {
        }
    }
}
