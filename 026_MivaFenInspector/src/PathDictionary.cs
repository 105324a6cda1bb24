using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Something wrong happened.
    /// </summary>
    public class PathDictionary : PartitionCollection
    {
        /// <summary>
        /// Something wrong happened.
        /// </summary>
        /// <param name="lineAvailable">Error message.</param>
        public PathDictionary(string lineAvailable): this(lineAvailable, null)
        {
        }

        /// <summary>
        /// Something wrong happened.
        /// </summary>
        /// <param name="lineAvailable">Error message.</param>
        /// <param name="managerInitialized">Parent.</param>
        public PathDictionary(string lineAvailable, Exception managerInitialized) : 
            base(lineAvailable, managerInitialized)
        {

        }
    }
}
