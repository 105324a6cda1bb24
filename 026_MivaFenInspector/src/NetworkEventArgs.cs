using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents the header of an index subtable.</summary>
    internal class NetworkEventArgs : ViewCollection
    {
        /// <summary>Defines the index format.</summary>
        private ushort managerHandle;

        /// <summary>Defines the image format.</summary>
        private ushort lastSyncObject;

        /// <summary>Defines the offset of the image data.</summary>
        private uint variableAvailable;

        /// <summary>Initializes a new instance of the NetworkEventArgs class.</summary>
        internal NetworkEventArgs()
        {
        }

        /// <summary>Gets the index format.</summary>
        internal ushort SelectAssembly => this.managerHandle;

        /// <summary>Gets the image format.</summary>
        internal ushort OrderProcess => this.lastSyncObject;

        /// <summary>Gets the offset of the image data.</summary>
        internal uint OrderConnection => this.variableAvailable;

        /// <summary>Reads an index subtable header from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The number of bytes available for the header.</param>
        internal static NetworkEventArgs QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            // The start position is kept to check the declared size against the stream length.
            long a = lineAvailable.Position;

            NetworkEventArgs b = new NetworkEventArgs();

            if (managerInitialized > 8)
            {
                // BatchBuild is set only when more than 8 bytes are declared, and is false when
                // they run past the end of the stream.
                b.BatchBuild = (a + managerInitialized) > lineAvailable.Length ? false : true;
            }

            // The three fields are read in stream order: index format, image format, image data
            // offset, 8 bytes in all.
            b.managerHandle = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
            b.lastSyncObject = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
            b.variableAvailable = ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);

            return b;
        }
    }
}
