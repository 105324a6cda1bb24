using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// An MivaFen Error.
    /// </summary>
    public class XmlFileTable : PartitionCollection
    {
        /// <summary>
        /// An MivaFen Error.
        /// </summary>
        /// <param name="lineAvailable">Exception message.</param>
        internal XmlFileTable(string lineAvailable): this(lineAvailable, null)
        {
        }

        /// <summary>
        /// An MivaFen Error.
        /// </summary>
        /// <param name="lineAvailable">Exception message.</param>
        /// <param name="managerInitialized">Parent.</param>
        internal XmlFileTable(string lineAvailable, Exception managerInitialized) : 
            base(lineAvailable, managerInitialized)
        {
           
        }
    }
}
