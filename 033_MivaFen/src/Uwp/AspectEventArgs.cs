/*
 * Reads an anchor point from an OpenType layout table and later gives it back as x and y values.
 * FreeBookmark reads the format number and both coordinates, then consumes whatever extra fields
 * that format carries. ViewMethod switches on the same format to return the coordinates, and the
 * LoadImage and ClearStub properties expose them directly.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class AspectEventArgs : OtfTable
    {
        private ushort format;

        private short xCoordinate;

        private short yCoordinate;

        private ushort anchorPoint;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.AspectEventArgs class
        /// </summary>
        public AspectEventArgs() { }

        internal short LoadImage
        {
            get
            {
                return this.xCoordinate;
            }
        }

        internal short ClearStub
        {
            get
            {
                return this.yCoordinate;
            }
        }

        /// <summary>
        ///     Reads an Anchor table from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static AspectEventArgs FreeBookmark(Stream stream)
        {
            AspectEventArgs anchor = new AspectEventArgs();
            anchor.format = OtfTable.CloseDomain(stream, ref anchor.isValid);
            anchor.xCoordinate = OtfTable.FormatStream(stream, ref anchor.isValid);
            anchor.yCoordinate = OtfTable.FormatStream(stream, ref anchor.isValid);
            // Format 2 adds one more ushort, kept in anchorPoint, which ViewMethod does not use.
            if (anchor.format == 2)
            {
                anchor.anchorPoint = OtfTable.CloseDomain(stream, ref anchor.isValid);
            }

            if (anchor.format == 3)
            {
                // Format 3 carries two more ushorts; they are read only to move the stream past
                // them, and their values are dropped.
                OtfTable.CloseDomain(stream, ref anchor.isValid);
                OtfTable.CloseDomain(stream, ref anchor.isValid);
            }

            return anchor;
        }

        internal void ViewMethod(OtfFont font, out double x, out double y)
        {
            // All three known formats yield the stored coordinates unchanged, and the font
            // argument is never read. Any other format throws NotSupportedException.
            switch (this.format)
            {
                case 1:
                    x = this.xCoordinate;
                    y = this.yCoordinate;
                    return;
                case 2:
                    x = this.xCoordinate;
                    y = this.yCoordinate;
                    return;
                case 3:
                    x = this.xCoordinate;
                    y = this.yCoordinate;
                    return;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
