/*
 * Reads one fixed block of eight one-byte glyph metrics from a stream and exposes them through
 * read-only properties. QuoteActivator can check the declared length against the stream. It then
 * reads height, width, the horizontal bearings and advance, and the vertical bearings and advance,
 * strictly in that order, so the field order must match the data layout.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ProjectCollection : OtfTable
    {
        private byte height;

        private byte width;

        /// <summary>
        /// Bearings are stored signed, while dimensions and advances are unsigned bytes.
        /// </summary>
        private sbyte horiBearingX;

        private sbyte horiBearingY;

        private byte horiAdvance;

        private sbyte vertBearingX;

        private sbyte vertBearingY;

        private byte vertAdvance;

        internal ProjectCollection()
        {
            this.tag = 1128418371;
        }

        internal byte EditActivity
        {
            get
            {
                return this.height;
            }
        }

        internal byte IncreasePackage
        {
            get
            {
                return this.width;
            }
        }

        internal sbyte NavigateAspect
        {
            get
            {
                return this.horiBearingX;
            }
        }

        internal sbyte ClearTeltanex
        {
            get
            {
                return this.horiBearingY;
            }
        }

        internal byte UncheckAction
        {
            get
            {
                return this.horiAdvance;
            }
        }

        internal sbyte QuoteDatabase
        {
            get
            {
                return this.vertBearingX;
            }
        }

        internal sbyte NavigateGroup
        {
            get
            {
                return this.vertBearingY;
            }
        }

        internal byte InsertVector
        {
            get
            {
                return this.vertAdvance;
            }
        }

        internal static ProjectCollection QuoteActivator(Stream stream, uint length)
        {
            long position = stream.Position;
            ProjectCollection result = new ProjectCollection();
            if (length > 0u)
            {
                // With length zero the range check is skipped; otherwise the data must fit, e.g.
                // position 100 with length 8 needs a stream of at least 108 bytes.
                result.IsValid = position + length <= stream.Length;
            }
            result.height = OtfTable.CopyTreeNode(stream, ref result.isValid);
            result.width = OtfTable.CopyTreeNode(stream, ref result.isValid);
            // The signed fields reinterpret the raw byte: 250 becomes -6, and values up to 127 are
            // unchanged.
            result.horiBearingX = (sbyte)OtfTable.CopyTreeNode(stream, ref result.isValid);
            result.horiBearingY = (sbyte)OtfTable.CopyTreeNode(stream, ref result.isValid);
            result.horiAdvance = OtfTable.CopyTreeNode(stream, ref result.isValid);
            result.vertBearingX = (sbyte)OtfTable.CopyTreeNode(stream, ref result.isValid);
            result.vertBearingY = (sbyte)OtfTable.CopyTreeNode(stream, ref result.isValid);
            result.vertAdvance = OtfTable.CopyTreeNode(stream, ref result.isValid);
            // The stream is left just past the eighth byte; nothing here seeks.
            return
                result;
        }
    }
}
