using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Deflate decompression engine input data buffer.
    /// </summary>
    internal class NetworkContext
    {
        /// <summary>
        /// Number of bytes of data stored in buffer.
        /// </summary>
        internal int activeCancel;

        /// <summary>
        /// Buffer storing data.
        /// </summary>
        internal byte[] optionsHandle;

        /// <summary>
        /// Initializes <see cref="NetworkContext"/> object.
        /// </summary>
        public NetworkContext()
        {
        }
    }
}
