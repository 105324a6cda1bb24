/*
 * Parses an eight-field glyph metrics record. Read walks the fields in a fixed order, storing
 * sizes and advances as bytes and bearings as signed bytes, and the read-only properties expose
 * them. Index subtables of formats 2 and 5 call Read with length 0, so the range check is skipped
 * and validity depends only on the per-field helper calls.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class BigGlyphMetrics : OtfTable
    {
        #region Private Fields

        private byte height;
        private byte width;
        /// <summary>
        /// Bearings are signed, so a raw value of 255 becomes -1 through the sbyte cast in Read.
        /// </summary>
        private sbyte horiBearingX;
        private sbyte horiBearingY;
        private byte horiAdvance;
        private sbyte vertBearingX;
        private sbyte vertBearingY;
        private byte vertAdvance;

        #endregion Private Fields

        #region Internal Constructors

        internal BigGlyphMetrics()
        {
            tag = 1128418371; // 'CBLC'
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal byte Height
        {
            get
            {
                return height;
            }
        }

        internal byte Width
        {
            get
            {
                return width;
            }
        }

        internal sbyte HoriBearingX
        {
            get
            {
                return horiBearingX;
            }
        }

        internal sbyte HoriBearingY
        {
            get
            {
                return horiBearingY;
            }
        }

        internal byte HoriAdvance
        {
            get
            {
                return horiAdvance;
            }
        }

        internal sbyte VertBearingX
        {
            get
            {
                return vertBearingX;
            }
        }

        internal sbyte VertBearingY
        {
            get
            {
                return vertBearingY;
            }
        }

        internal byte VertAdvance
        {
            get
            {
                return vertAdvance;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static BigGlyphMetrics Read(Stream stream, uint length)
        {
            long start = stream.Position;

            BigGlyphMetrics metrics = new BigGlyphMetrics();

            // With length 0 the check is skipped; otherwise the record must fit between the start
            // position and the stream end.
            if (length > 0)
                metrics.IsValid = start + length <= stream.Length;

            // Order matters: all eight calls share one stream and one isValid flag passed by
            // reference, and each result is stored in the next field of the record.
            metrics.height = ConnectDockingPane(stream, ref metrics.isValid);
            metrics.width = ConnectDockingPane(stream, ref metrics.isValid);
            metrics.horiBearingX = (sbyte)ConnectDockingPane(stream, ref metrics.isValid);
            metrics.horiBearingY = (sbyte)ConnectDockingPane(stream, ref metrics.isValid);
            metrics.horiAdvance = ConnectDockingPane(stream, ref metrics.isValid);
            metrics.vertBearingX = (sbyte)ConnectDockingPane(stream, ref metrics.isValid);
            metrics.vertBearingY = (sbyte)ConnectDockingPane(stream, ref metrics.isValid);
            metrics.vertAdvance = ConnectDockingPane(stream, ref metrics.isValid);

            return metrics;
        }

        #endregion Internal Methods
    };
}
