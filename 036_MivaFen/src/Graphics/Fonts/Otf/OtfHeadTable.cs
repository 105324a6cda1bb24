/*
 * Parses the OpenType head table into typed fields. The static CheckDialog reads every field in
 * one forward pass from the stream's current position, and the properties expose the stored
 * values. UnitsPerEm and the four bounding-box values are public, and the rest are internal. Each
 * read receives the table's isValid flag by reference, so every reader works on the same flag that
 * the length check set.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHeadTable : OtfTable
    {
        private ushort majorVersion;

        private ushort minorVersion;

        private double fontRevision;

        private uint checkSumAdjustment;

        private uint magicNumber;

        private ushort flags;

        private ushort unitsPerEm;

        private double created;

        private double modified;

        private short xMin;

        private short yMin;

        private short xMax;

        private short yMax;

        private ushort macStyle;

        private ushort lowestRecPpem;

        private short fontDirectionHint;

        private short indexToLocFormat;

        private short glyphDataFormat;

        internal OtfHeadTable()
        {
            tag = 0x68656164; // head
        }

        internal ushort BuildBitmap
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }

        internal ushort JoinComponent
        {
            get { return minorVersion; }
            set { minorVersion = value; }
        }

        internal double InsertPartition
        {
            get { return fontRevision; }
            set { fontRevision = value; }
        }

        internal uint GeneratePartition
        {
            get { return checkSumAdjustment; }
            set { checkSumAdjustment = value; }
        }

        internal uint CloneClient
        {
            get { return magicNumber; }
            set { magicNumber = value; }
        }

        internal ushort HideGroup
        {
            get { return flags; }
            set { flags = value; }
        }

        /// <summary>
        /// Public, like XMin through YMax, unlike the other properties of this table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UnitsPerEm
        {
            get { return unitsPerEm; }
            set { unitsPerEm = value; }
        }

        internal double FormatDevice
        {
            get { return created; }
            set { created = value; }
        }

        internal double ReplacePath
        {
            get { return modified; }
            set { modified = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMin
        {
            get { return xMin; }
            set { xMin = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMin
        {
            get { return yMin; }
            set { yMin = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMax
        {
            get { return xMax; }
            set { xMax = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMax
        {
            get { return yMax; }
            set { yMax = value; }
        }

        internal ushort LoadDatabase
        {
            get { return macStyle; }
            set { macStyle = value; }
        }

        internal ushort BuildToolbox
        {
            get { return lowestRecPpem; }
            set { lowestRecPpem = value; }
        }

        internal short DisconnectIcon
        {
            get { return fontDirectionHint; }
            set { fontDirectionHint = value; }
        }

        internal short ViewBookmark
        {
            get { return indexToLocFormat; }
            set { indexToLocFormat = value; }
        }

        internal short FormatFile
        {
            get { return glyphDataFormat; }
            set { glyphDataFormat = value; }
        }

        internal static OtfHeadTable CheckDialog(Stream stream, uint length)
        {
            long tableStart = stream.Position;

            OtfHeadTable data = new OtfHeadTable();

            // A zero length skips the bounds check and leaves IsValid as it was. Otherwise the
            // table must fit in the stream: a start of 500 with length 54 needs a stream of at
            // least 554 bytes.
            if (length > 0)
            {
                data.IsValid = ((tableStart + length) <= stream.Length);
            }

            // The reads follow the OpenType head layout field by field, 54 bytes in all, so the
            // calls must stay in this exact order. Moving or dropping one shifts every later
            // field.
            data.majorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            data.minorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            // fontRevision is a 16.16 fixed value in the file and lands in a double field here.
            data.fontRevision = OtfTable.BuildAddin(stream, ref data.isValid);

            data.checkSumAdjustment = OtfTable.EnableFile(stream, ref data.isValid);

            data.magicNumber = OtfTable.EnableFile(stream, ref data.isValid);

            data.flags = OtfTable.DetachMethod(stream, ref data.isValid);

            data.unitsPerEm = OtfTable.DetachMethod(stream, ref data.isValid);

            // created and modified are 64-bit timestamps, read here as high and low 32-bit halves.
            // These four reads keep the stream aligned for the bounding box that follows.
            uint createdHigh = OtfTable.EnableFile(stream, ref data.isValid);

            uint createdLow = OtfTable.EnableFile(stream, ref data.isValid);

            uint modifiedHigh = OtfTable.EnableFile(stream, ref data.isValid);

            uint modifiedLow = OtfTable.EnableFile(stream, ref data.isValid);

            // The bounding-box values are signed, so they go through AllocateMethod into short
            // fields rather than through DetachMethod.
            data.xMin = OtfTable.AllocateMethod(stream, ref data.isValid);

            data.yMin = OtfTable.AllocateMethod(stream, ref data.isValid);

            data.xMax = OtfTable.AllocateMethod(stream, ref data.isValid);

            data.yMax = OtfTable.AllocateMethod(stream, ref data.isValid);

            data.macStyle = OtfTable.DetachMethod(stream, ref data.isValid);

            data.lowestRecPpem = OtfTable.DetachMethod(stream, ref data.isValid);

            data.fontDirectionHint = OtfTable.AllocateMethod(stream, ref data.isValid);

            // Stored as read, with no range check. Under OpenType, 0 and 1 select short and long
            // loca offsets.
            data.indexToLocFormat = OtfTable.AllocateMethod(stream, ref data.isValid);

            data.glyphDataFormat = OtfTable.AllocateMethod(stream, ref data.isValid);

            return data;
        }
    }
}
