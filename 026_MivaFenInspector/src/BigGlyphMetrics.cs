using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents the big metrics of a bitmap glyph.</summary>
    internal class BigGlyphMetrics : ViewCollection
    {
        /// <summary>Defines the height.</summary>
        private byte height;

        /// <summary>Defines the width.</summary>
        private byte width;

        /// <summary>Defines the horizontal bearing on the x axis.</summary>
        private sbyte horiBearingX;

        /// <summary>Defines the horizontal bearing on the y axis.</summary>
        private sbyte horiBearingY;

        /// <summary>Defines the horizontal advance.</summary>
        private byte horiAdvance;

        /// <summary>Defines the vertical bearing on the x axis.</summary>
        private sbyte vertBearingX;

        /// <summary>Defines the vertical bearing on the y axis.</summary>
        private sbyte vertBearingY;

        /// <summary>Defines the vertical advance.</summary>
        private byte vertAdvance;
        
        /// <summary>Initializes a new instance of the BigGlyphMetrics class.</summary>
        internal BigGlyphMetrics()
        {
            // Big metrics always take 8 bytes.
            this.dataLength = 8;
        }

        /// <summary>Gets the height.</summary>
        internal byte Height => this.height;

        /// <summary>Gets the width.</summary>
        internal byte Width => this.width;

        /// <summary>Gets the horizontal bearing on the x axis.</summary>
        internal sbyte HoriBearingX => this.horiBearingX;

        /// <summary>Gets the horizontal bearing on the y axis.</summary>
        internal sbyte HoriBearingY => this.horiBearingY;

        /// <summary>Gets the horizontal advance.</summary>
        internal byte HoriAdvance => this.horiAdvance;

        /// <summary>Gets the vertical bearing on the x axis.</summary>
        internal sbyte VertBearingX => this.vertBearingX;

        /// <summary>Gets the vertical bearing on the y axis.</summary>
        internal sbyte VertBearingY => this.vertBearingY;

        /// <summary>Gets the vertical advance.</summary>
        internal byte VertAdvance => this.vertAdvance;

        /// <summary>Reads the metrics from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="length">The number of bytes available for the metrics.</param>
        internal static BigGlyphMetrics Read(Stream stream, uint length)
        {
            // The start position is kept to check the declared size against the stream length.
            long a = stream.Position;

            BigGlyphMetrics b = new BigGlyphMetrics();

            if (length > 8)
            {
                // BatchBuild is set only when more than 8 bytes are declared, and is false when
                // they run past the end of the stream.
                b.BatchBuild = a + length > stream.Length ? false : true;
            }

            // The eight one-byte fields are read in stream order; bearings are reinterpreted as
            // signed, so a byte of 255 becomes -1.
            b.height = ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.width = ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.horiBearingX = (sbyte)ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.horiBearingY = (sbyte)ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.horiAdvance = ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.vertBearingX = (sbyte)ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.vertBearingY = (sbyte)ViewCollection.UpdateOptions(stream, ref b.uriToken);
            b.vertAdvance = ViewCollection.UpdateOptions(stream, ref b.uriToken);

            return b;
        }
    }
}
