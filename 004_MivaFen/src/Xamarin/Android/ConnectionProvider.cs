using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    #region Lookup tables

    /// <summary>
    /// A lookup subtable that points to a glyph table.
    /// </summary>
    internal class ConnectionProvider : OtfTable
    {
        private ConfigConverter format;
        private ushort coverageOffset;
        private StoreStream reverseSubstitutionTable;

        internal ConnectionProvider()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets subtable format.
        /// </summary>
        /// <remarks>
        /// This field contains  the subtable format.
        /// </remarks>
        internal ConfigConverter PublishAspect
        {
            get { return format; }
            set { format = value; }
        }


        /// <summary>
        /// Gets or sets offset to the glyph table.
        /// </summary>
        /// <remarks>
        /// This value is relative to the start of the lookup table.
        /// </remarks>
        internal ushort UpdateStub
        {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }

        /// <summary>
        /// Gets or sets the glyph table read at the offset.
        /// </summary>
        internal StoreStream CheckTextFile
        {
            get { return reverseSubstitutionTable; }
            set { reverseSubstitutionTable = value; }
        }


        /// <summary>
        /// Reads the subtable format and a glyph-table offset, then reads the glyph table at that
        /// offset and returns with the stream just past the offset field.
        /// </summary>
        internal static ConnectionProvider ViewStream(Stream stream, int length, long lookupOffset)
        {
            ConnectionProvider subtable = new ConnectionProvider();

            // A length of 0 means the size is unknown, so the bounds check is skipped and IsValid
            // keeps its default.
            if (length > 0)
                subtable.IsValid = stream.Position + length <= stream.Length;

            // The format is read as a 32-bit value and narrowed to the enum; values outside the
            // enum are kept as they are, not rejected.
            subtable.PublishAspect = (ConfigConverter)(int)FormatMenu(stream, ref subtable.isValid);

            subtable.UpdateStub = EditResource(stream, ref subtable.isValid);

            long currentPos = stream.Position;

            // The offset is added to lookupOffset, not to the subtable start, so callers must pass
            // the start of the enclosing lookup table.
            long pos = stream.Seek(lookupOffset + subtable.UpdateStub, SeekOrigin.Begin);

            // Passing 0 as the length skips the nested table's bounds check.
            subtable.CheckTextFile = StoreStream.ViewStream(stream, 0);

            // Restoring the position lets the caller go on reading fields that follow the offset.
            stream.Position = currentPos;

            return subtable;
        }

    }

    internal class StoreStream : OtfTable
    {
        private ushort coverageOffset;
        private ushort secondValue;
        private ushort[] glyphIds;

        #region Constructor

        /// <summary>
        /// Creates instance of the glyph table.
        /// </summary>
        internal StoreStream()
            : base()
        {
            // The second value defaults to 65535 until the stream supplies one.
            secondValue = 65535;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the first value of the table.
        /// </summary>
        internal ushort ClearConnection
        {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }

        /// <summary>
        /// Gets or sets the second value of the table.
        /// </summary>
        internal ushort AddForm
        {
            get { return secondValue; }
            set { secondValue = value; }
        }

        /// <summary>
        /// Gets or sets array of glyph id's.
        /// </summary>
        internal ushort[] AttachBitmap
        {
            get { return glyphIds; }
            set { glyphIds = value; }
        }

        #endregion Properties

        /// <summary>
        /// Reads two values and a counted array of glyph ids; with a count of 0 the array is empty,
        /// not null.
        /// </summary>
        internal static StoreStream ViewStream(Stream stream, int length)
        {
            long startPos = stream.Position;

            StoreStream subtable = new StoreStream();

            // When a length is given, IsValid is false if the table would run past the end of the
            // stream.
            if (length > 0)
                subtable.IsValid = startPos + length <= stream.Length;

            subtable.ClearConnection = EditResource(stream, ref subtable.isValid);

            subtable.AddForm = EditResource(stream, ref subtable.isValid);

            ushort backSubstitutionGlyphsCount = EditResource(stream, ref subtable.isValid);

            subtable.AttachBitmap = new ushort[backSubstitutionGlyphsCount];

            PrintAddin(stream, subtable.AttachBitmap, ref subtable.isValid);

            return subtable;
        }
    }
    #endregion Lookup tables

}
