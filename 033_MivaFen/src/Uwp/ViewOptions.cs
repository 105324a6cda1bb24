/*
 * Reads eight one-byte glyph metrics in a fixed order and exposes them through read-only
 * properties: height, width, horizontal bearings and advance, then vertical bearings and advance.
 * The bearings are signed, while the sizes and advances are unsigned.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ViewOptions: OtfTable
    {
        private byte height;
        private byte width;
        private sbyte horiBearingX;
        private sbyte horiBearingY;
        private byte horiAdvance;
        private sbyte vertBearingX;
        private sbyte vertBearingY;
        private byte vertAdvance;

        internal ViewOptions() : base()
        {
            // 'CBLC'
            this.tag = 0x43424C43;
        }

        internal byte ReplaceStream
        {
            get { return this.height; }
        }

        internal byte ProcessAspect
        {
            get { return this.width; }
        }

        internal sbyte CleanLine
        {
            get { return this.horiBearingX; }
        }

        internal sbyte SelectPartition
        {
            get { return this.horiBearingY; }
        }

        internal byte FindAssistant
        {
            get { return this.horiAdvance; }
        }

        internal sbyte OpenMemory
        {
            get { return this.vertBearingX; }
        }

        internal sbyte ClearQueue
        {
            get { return this.vertBearingY; }
        }

        internal byte ReplaceAction
        {
            get { return this.vertAdvance; }
        }

        /// <summary>
        /// This is the only way to set the fields, since the properties have no setters; a positive
        /// length first checks that the table fits in the stream from the current position.
        /// </summary>
        internal static ViewOptions FreeBookmark(Stream stream, uint length)
        {
            long start;
            ViewOptions instance;

            start = stream.Position;
            instance = new ViewOptions();
            if (length > 0)
                instance.IsValid = start + length <= stream.Length;
            instance.height = OtfTable.ChangeSolution(stream, ref instance.isValid);
            instance.width = OtfTable.ChangeSolution(stream, ref instance.isValid);
            // Bearings are read as unsigned bytes and reinterpreted as signed, so a stored 0xFE
            // becomes -2 while 0x05 stays 5.
            instance.horiBearingX = (sbyte)OtfTable.ChangeSolution(stream, ref instance.isValid);
            instance.horiBearingY = (sbyte)OtfTable.ChangeSolution(stream, ref instance.isValid);
            instance.horiAdvance = OtfTable.ChangeSolution(stream, ref instance.isValid);
            instance.vertBearingX = (sbyte)OtfTable.ChangeSolution(stream, ref instance.isValid);
            instance.vertBearingY = (sbyte)OtfTable.ChangeSolution(stream, ref instance.isValid);
            instance.vertAdvance = OtfTable.ChangeSolution(stream, ref instance.isValid);
            return instance;
        }
    }
}
