using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents the big metrics of a bitmap glyph.</summary>
    internal class ToolboxQueue : ViewCollection
    {
        /// <summary>Defines the height.</summary>
        private byte containerToken;

        /// <summary>Defines the width.</summary>
        private byte timerDisposed;

        /// <summary>Defines the horizontal bearing on the x axis.</summary>
        private sbyte firstCancel;

        /// <summary>Defines the horizontal bearing on the y axis.</summary>
        private sbyte generatorInitialized;

        /// <summary>Defines the horizontal advance.</summary>
        private byte generatorMap;

        /// <summary>Defines the vertical bearing on the x axis.</summary>
        private sbyte propStoreEnabled;

        /// <summary>Defines the vertical bearing on the y axis.</summary>
        private sbyte lastNames;

        /// <summary>Defines the vertical advance.</summary>
        private byte syncObject;
        
        /// <summary>Initializes a new instance of the ToolboxQueue class.</summary>
        internal ToolboxQueue()
        {
            // Big metrics always take 8 bytes.
            this.dataLength = 8;
        }

        /// <summary>Gets the height.</summary>
        internal byte Enable => this.containerToken;

        /// <summary>Gets the width.</summary>
        internal byte IncreaseMenu => this.timerDisposed;

        /// <summary>Gets the horizontal bearing on the x axis.</summary>
        internal sbyte CheckProject => this.firstCancel;

        /// <summary>Gets the horizontal bearing on the y axis.</summary>
        internal sbyte ExitClient => this.generatorInitialized;

        /// <summary>Gets the horizontal advance.</summary>
        internal byte FormatQueue => this.generatorMap;

        /// <summary>Gets the vertical bearing on the x axis.</summary>
        internal sbyte QuoteActivity => this.propStoreEnabled;

        /// <summary>Gets the vertical bearing on the y axis.</summary>
        internal sbyte RebuildStore => this.lastNames;

        /// <summary>Gets the vertical advance.</summary>
        internal byte UncheckWindow => this.syncObject;

        /// <summary>Reads the metrics from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The number of bytes available for the metrics.</param>
        internal static ToolboxQueue QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            // The start position is kept to check the declared size against the stream length.
            long a = lineAvailable.Position;

            ToolboxQueue b = new ToolboxQueue();

            if (managerInitialized > 8)
            {
                // BatchBuild is set only when more than 8 bytes are declared, and is false when
                // they run past the end of the stream.
                b.BatchBuild = a + managerInitialized > lineAvailable.Length ? false : true;
            }

            // The eight one-byte fields are read in stream order; bearings are reinterpreted as
            // signed, so a byte of 255 becomes -1.
            b.containerToken = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.timerDisposed = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.firstCancel = (sbyte)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.generatorInitialized = (sbyte)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.generatorMap = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.propStoreEnabled = (sbyte)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.lastNames = (sbyte)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
            b.syncObject = ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);

            return b;
        }
    }
}
