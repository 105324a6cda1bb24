using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Pdf generic format exception.
    /// </summary>
    public class PartitionCollection : System.ApplicationException
    {
        /// <summary>
        /// Pdf generic format exception.
        /// </summary>
        /// <param name="lineAvailable">Message.</param>
        internal PartitionCollection(string lineAvailable): this(lineAvailable, null)
        {
        }

        /// <summary>
        /// Pdf generic format exception.
        /// </summary>
        /// <param name="lineAvailable">Error message.</param>
        /// <param name="managerInitialized">Parent.</param>
        internal PartitionCollection(string lineAvailable, Exception managerInitialized) : 
            base(lineAvailable, managerInitialized)
        {
           
        }
    }
}
