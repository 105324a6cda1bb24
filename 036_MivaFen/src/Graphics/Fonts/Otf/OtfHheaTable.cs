using System.IO;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Hheader
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHheaTable: OtfTable
    {
        #region Fields (19) 

        /// <summary>
        /// The design units per em that every Scaled property divides by; a zero here makes those
        /// getters throw DivideByZeroException.
        /// </summary>
        private int _unitsPerEm;
        private ushort _majorVersion;
        private ushort _minorVersion;
        private short _ascender;
        private short _descender;
        private short _lineGap;
        private ushort _advanceWidthMax;
        private short _minLeftSideBearing;
        private short _minRightSideBearing;
        private short _xMaxExtent;
        private short _caretSlopeRise;
        private short _caretSlopeRun;
        private short _caretOffset;
        private short _reserved1;
        private short _reserved2;
        private short _reserved3;
        private short _reserved4;
        private short _metricDataFormat;
        private ushort _numberOfHMetrics;
        #endregion Fields 

        #region Internal Constructors (1) 

        /// <summary>
        /// Only the tag and units per em are set here; every field of the table is filled by
        /// ReadFrom.
        /// </summary>
        internal OtfHheaTable(int unitsPerEm)
        {
            _tag = (int) OtfTables.Hhea;
            _unitsPerEm = unitsPerEm;
        }

        #endregion Internal Constructors 

        #region Internal Properties (25) 

        internal ushort MajorVersion
        {
            get { return _majorVersion; }
            set { _majorVersion = value; }
        }

        internal ushort MinorVersion
        {
            get { return _minorVersion; }
            set { _minorVersion = value; }
        }

        /// <summary>
        /// gets or sets Hheader table Ascender field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short Ascender
        {
            get { return _ascender; }
            set { _ascender = value; }
        }

        /// <summary>
        /// Ascender in thousandths of an em, truncated toward zero by integer division: 1901 units
        /// at 2048 per em gives 928.
        /// </summary>
        internal int ScaledAscender
        {
            get { return _ascender * 1000 / _unitsPerEm; }
        }

        /// <summary>
        /// gets or sets Hheader table Descender field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short Descender
        {
            get { return _descender; }
            set { _descender = value; }
        }

        /// <summary>
        /// Descender is normally negative and integer division truncates toward zero, so -434 at
        /// 2048 per em gives -211, not -212.
        /// </summary>
        internal int ScaledDescender
        {
            get { return _descender * 1000 / _unitsPerEm; }
        }

        /// <summary>
        /// gets or sets Hheader table LineGap field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short LineGap
        {
            get { return _lineGap; }
            set { _lineGap = value; }
        }

        internal int ScaledLineGap
        {
            get { return _lineGap * 1000 / _unitsPerEm; }
        }

        /// <summary>
        /// gets or sets Hheader table AdvanceWidthMax field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort AdvanceWidthMax
        {
            get { return _advanceWidthMax; }
            set { _advanceWidthMax = value; }
        }

        /// <summary>
        /// The ushort is widened to int before the multiply, so 65535 * 1000 still fits in an int.
        /// </summary>
        internal int ScaledAdvanceWidthMax
        {
            get { return _advanceWidthMax * 1000 / _unitsPerEm; }
        }

        internal short MinLeftSideBearing
        {
            get { return _minLeftSideBearing; }
            set { _minLeftSideBearing = value; }
        }

        internal int ScaledMinLeftSideBearing
        {
            get { return _minLeftSideBearing * 1000 / _unitsPerEm; }
        }

        internal short MinRightSideBearing
        {
            get { return _minRightSideBearing; }
            set { _minRightSideBearing = value; }
        }

        internal int ScaledMinRightSideBearing
        {
            get { return _minRightSideBearing * 1000 / _unitsPerEm; }
        }

        internal short XMaxExtent
        {
            get { return _xMaxExtent; }
            set { _xMaxExtent = value; }
        }

        internal int ScaledXMaxExtent
        {
            get { return _xMaxExtent * 1000 / _unitsPerEm; }
        }

        internal short CaretSlopeRise
        {
            get { return _caretSlopeRise; }
            set { _caretSlopeRise = value; }
        }

        internal short CaretSlopeRun
        {
            get { return _caretSlopeRun; }
            set { _caretSlopeRun = value; }
        }

        internal short CaretOffset
        {
            get { return _caretOffset; }
            set { _caretOffset = value; }
        }

        internal short Reserved1
        {
            get { return _reserved1; }
            set { _reserved1 = value; }
        }

        internal short Reserved2
        {
            get { return _reserved2; }
            set { _reserved2 = value; }
        }

        internal short Reserved3
        {
            get { return _reserved3; }
            set { _reserved3 = value; }
        }

        internal short Reserved4
        {
            get { return _reserved4; }
            set { _reserved4 = value; }
        }

        internal short MetricDataFormat
        {
            get { return _metricDataFormat; }
            set { _metricDataFormat = value; }
        }

        internal ushort NumberOfHMetrics
        {
            get { return _numberOfHMetrics; }
            set { _numberOfHMetrics = value; }
        }

        #endregion Internal Properties 

        #region Internal Methods (1) 

        /// <summary>
        /// Reads table from starm stream.<br/>
        /// If tables length is specified, expects stream to be positioned at the table data start.<br/>
        /// </summary>
        /// <remarks>
        /// Pos within Stream should be at table position, usually given by: fontHeader.Tables.Values[i].Offset
        /// </remarks>
        /// <param name="stream">
        /// Stream that contains Hheader table.
        /// </param>
        /// <param name="tableLength">
        /// Hheader table length in bytes. If 0, is ignored. (Normally it is available in
        /// OtfTable directory entry).
        /// </param>
        /// <param name="unitsPerEm">
        /// font unitsPerEm.
        /// </param>
        internal static OtfHheaTable ReadFrom(Stream stream, uint tableLength, int unitsPerEm)
        {
            // Captured before any read so the length check measures from the first byte of this
            // table.
            var tableStartPosition = stream.Position;
            var table = new OtfHheaTable(unitsPerEm);

            // A zero length skips the bounds check and leaves IsValid as it was; every read below
            // still reports failure through the ref flag.
            if (tableLength > 0)
            {
                // if cached table length specified, check whether it is valid

                // checking whether tableStart is less than 
                // stream.Length is not required here, because it was checked while
                // adding table reference to tables collection (if not valid
                // table would not be added) 
                table.IsValid = (tableStartPosition + tableLength <= stream.Length);
            }

            // The fields are read strictly in file order; each read advances the stream, so
            // reordering these lines misassigns every later field.
            table._majorVersion = ReadUShort(stream, ref table._isValid);
            table._minorVersion = ReadUShort(stream, ref table._isValid);

            table._ascender = ReadShort(stream, ref table._isValid);
            table._descender = ReadShort(stream, ref table._isValid);
            table._lineGap = ReadShort(stream, ref table._isValid);

            table._advanceWidthMax = ReadUShort(stream, ref table._isValid);

            // Read 6
            table._minLeftSideBearing = ReadShort(stream, ref table._isValid);
            table._minRightSideBearing = ReadShort(stream, ref table._isValid);
            table._xMaxExtent = ReadShort(stream, ref table._isValid);
            table._caretSlopeRise = ReadShort(stream, ref table._isValid); 
            table._caretSlopeRun = ReadShort(stream, ref table._isValid);
            table._caretOffset = ReadShort(stream, ref table._isValid);

            // Read 8 reserved
            table._reserved1 = ReadShort(stream, ref table._isValid);
            table._reserved2 = ReadShort(stream, ref table._isValid);
            table._reserved3 = ReadShort(stream, ref table._isValid);
            table._reserved4 = ReadShort(stream, ref table._isValid);

            table._metricDataFormat = ReadShort(stream, ref table._isValid);

            // Stored unscaled; it is the count the horizontal metrics reader needs to size its
            // arrays.
            table._numberOfHMetrics = ReadUShort(stream, ref table._isValid);

            return table;
        }

        #endregion Internal Methods 
    }
}
