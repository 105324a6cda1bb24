using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents the small metrics of a bitmap glyph.</summary>
    internal class SmallGlyphMetrics : ViewCollection
    {
        /// <summary>Defines the height.</summary>
        private byte height;

        /// <summary>Defines the width.</summary>
        private byte width;

        /// <summary>Defines the bearing on the x axis.</summary>
        private sbyte bearingX;

        /// <summary>Defines the bearing on the y axis.</summary>
        private sbyte bearingY;

        /// <summary>Defines the advance.</summary>
        private byte advance;

        /// <summary>Initializes a new instance of the SmallGlyphMetrics class.</summary>
        internal SmallGlyphMetrics()
        {
            // Small metrics always take 5 bytes.
            this.dataLength = 5;
        }

        /// <summary>Gets the height.</summary>
        internal byte Height => this.height;

        /// <summary>Gets the width.</summary>
        internal byte Width => this.width;

        /// <summary>Gets the bearing on the x axis.</summary>
        internal sbyte BearingX => this.bearingX;

        /// <summary>Gets the bearing on the y axis.</summary>
        internal sbyte BearingY => this.bearingY;

        /// <summary>Gets the advance.</summary>
        internal byte Advance => this.advance;

        /// <summary>Reads the metrics from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="length">The number of bytes available for the metrics.</param>
        internal static SmallGlyphMetrics Read(Stream stream, uint length)
        {
            long a = stream.Position;

            SmallGlyphMetrics b = new SmallGlyphMetrics();

            // The threshold is 5, the fixed size of small metrics, not 8.
            if (length > 5)
            {
                // BatchBuild is false when the declared size runs past the end of the stream.
                b.BatchBuild = a + length > stream.Length ? false : true;
            }

            // The five one-byte fields are read in stream order; the two bearings are
            // reinterpreted as signed.
            b.height = ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.width = ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.bearingX = (sbyte)ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.bearingY = (sbyte)ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.advance = ViewCollection.UpdateOptions(stream, ref b.uriToken);

            return b;
        }
    }
}
