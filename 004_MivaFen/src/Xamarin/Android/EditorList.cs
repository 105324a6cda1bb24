using System;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    #region Lookup tables

    /// <summary>
    /// A positioning lookup subtable.
    /// </summary>
    internal class EditorList : OtfTable
    {
        private BitmapInvoker format;
        private ushort coverageOffset;
        private SelectionStack positioningTable;

        internal EditorList()
            : base()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets subtable format.
        /// </summary>
        /// <remarks>
        /// This field contains  the subtable format.
        /// </remarks>
        internal BitmapInvoker JoinPackage
        {
            get { return format; }
            set { format = value; }
        }

        /// <summary>
        /// Gets or sets offset to the positioning table.
        /// </summary>
        /// <remarks>
        /// This value is relative to the start of the lookup table, not to the individual positioning subtable.
        /// </remarks>
        internal ushort SearchView
        {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }

        /// <summary>
        /// Gets or sets the positioning table read at the offset.
        /// </summary>
        internal SelectionStack OpenTreeNode
        {
            get { return positioningTable; }
            set { positioningTable = value; }
        }
        #endregion Properties

        /// <summary>
        /// Reads lookup table from a stream.
        /// </summary>
        /// <param name="stream">Stream containing glyph data.</param>
        /// <param name="length">Expected length of the table, or 0 if unknown.</param>
        /// <param name="lookupOffset">Offset of the lookup table in the stream.</param>
        /// <returns>Positioning lookup subtable instance.</returns>
        internal static EditorList ViewStream(Stream stream, int length, long lookupOffset)
        {
            // Same layout as the glyph-table subtable: format, offset, then the table read at that
            // offset.
            EditorList subtable = new EditorList();

            if (length > 0)
                subtable.IsValid = stream.Position + length <= stream.Length;

            subtable.JoinPackage = (BitmapInvoker)(int)FormatMenu(stream, ref subtable.isValid);

            subtable.SearchView = EditResource(stream, ref subtable.isValid);

            // The current position is saved so the fields after the offset can still be read once
            // the positioning table is parsed.
            long currentPos = stream.Position;

            // The offset is relative to lookupOffset, as the SearchView remarks state; a wrong
            // base reads unrelated bytes.
            long pos = stream.Seek(lookupOffset + subtable.SearchView, SeekOrigin.Begin);

            // A length of 0 means the nested positioning table is read without a bounds check.
            subtable.OpenTreeNode = SelectionStack.ViewStream(stream, 0);

            stream.Position = currentPos;

            return subtable;
        }

        /// <summary>
        /// Shows the subtable format, the most useful label when inspecting a list of lookups.
        /// </summary>
        public override String ToString()
        {
            return format.ToString();
        }
    }
    #endregion Lookup tables
}
