using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Etit PDF format itu exception.
    /// </summary>
    public class ClientStream : PartitionCollection
    {
        /// <summary>
        /// Init kelas.
        /// </summary>
        /// <param name="lineAvailable">Pesan exception.</param>
        internal ClientStream(string lineAvailable): this(lineAvailable, null)
        {
        }

        /// <summary>
        /// Init kelas.
        /// </summary>
        /// <param name="lineAvailable">Pesan exception.</param>
        /// <param name="managerInitialized">Parent exception.</param>
        internal ClientStream(string lineAvailable, Exception managerInitialized) : 
            base(lineAvailable, managerInitialized)
        {
        
        }
    }
}
