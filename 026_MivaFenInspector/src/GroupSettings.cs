using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Derives from PartitionCollection, so handlers for that type also catch this one; internal
    /// constructors mean only this assembly creates it.
    /// </summary>
    public class GroupSettings : PartitionCollection
    {
        /// <summary>
        /// Init kelas.
        /// </summary>
        /// <param name="lineAvailable">Pesan exception.</param>
        internal GroupSettings(string lineAvailable): this(lineAvailable, null)
        {
        }

        /// <summary>
        /// Init kelas.
        /// </summary>
        /// <param name="lineAvailable">Pesan exception.</param>
        /// <param name="managerInitialized">Parent exception.</param>
        internal GroupSettings(string lineAvailable, Exception managerInitialized) : 
            base(lineAvailable, managerInitialized)
        {
       
        }
    }
}
