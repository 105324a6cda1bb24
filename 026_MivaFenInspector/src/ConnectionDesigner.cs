using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents the small metrics of a bitmap glyph.</summary>
    internal class ConnectionDesigner : ViewCollection
    {
        /// <summary>Defines the height.</summary>
        private byte containerToken;

        /// <summary>Defines the width.</summary>
        private byte timerDisposed;

        /// <summary>Defines the bearing on the x axis.</summary>
        private sbyte managerSet;

        /// <summary>Defines the bearing on the y axis.</summary>
        private sbyte nextVersion;

        /// <summary>Defines the advance.</summary>
        private byte activeWindow;

        /// <summary>Initializes a new instance of the ConnectionDesigner class.</summary>
        internal ConnectionDesigner()
        {
            // Small metrics always take 5 bytes.
            this.dataLength = 5;
        }

        /// <summary>Gets the height.</summary>
        internal byte Enable => this.containerToken;

        /// <summary>Gets the width.</summary>
        internal byte IncreaseMenu => this.timerDisposed;

        /// <summary>Gets the bearing on the x axis.</summary>
        internal sbyte FindNode => this.managerSet;

        /// <summary>Gets the bearing on the y axis.</summary>
        internal sbyte ListStub => this.nextVersion;

        /// <summary>Gets the advance.</summary>
        internal byte SaveTemplate => this.activeWindow;

        /// <summary>Reads the metrics from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The number of bytes available for the metrics.</param>
        internal static ConnectionDesigner QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long a = lineAvailable.Position;

            ConnectionDesigner b = new ConnectionDesigner();

            // The threshold is 5, the fixed size of small metrics, not 8.
            if (managerInitialized > 5)
            {
                // BatchBuild is false when the declared size runs past the end of the stream.
                b.BatchBuild = a + managerInitialized > lineAvailable.Length ? false : true;
            }

            // The five one-byte fields are read in stream order; the two bearings are
            // reinterpreted as signed.
            b.containerToken = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.timerDisposed = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.managerSet = (sbyte)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.nextVersion = (sbyte)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.activeWindow = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);

            return b;
        }
    }
}
