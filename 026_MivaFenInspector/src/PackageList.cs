using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Pdf invalid operation exception.
    /// </summary>
    public class PackageList : PartitionCollection
    {
        /// <summary>
        /// Pdf invalid operation exception.
        /// </summary>
        /// <param name="lineAvailable">Message.</param>
        public PackageList(string lineAvailable): this(lineAvailable, null)
        {
        }

        /// <summary>
        /// Pdf invalid operation exception.
        /// </summary>
        /// <param name="lineAvailable">Exception message.</param>
        /// <param name="managerInitialized">Parent exception.</param>
        internal PackageList(string lineAvailable, Exception managerInitialized) : 
            base(lineAvailable, managerInitialized)
        {
           
        }
    }
}
