/*
 * A text block that carries one extra character, FormatDisk, alongside the base text block's data.
 */
namespace MivaFen.Win
{
    using MivaFen.Graphics;
    using MivaFen.Graphics.FormattedContent;
    class DiskQueue : PdfFormattedTextBlock
    {
        #region Fields
        char formatDisk;
        #endregion
        #region Constructors
        internal DiskQueue() : base("") { }

        internal DiskQueue(string text) : base(text) { }

        internal DiskQueue(string text, PdfFont font) : base(text, font) { }

        /// <summary>
        /// Copies the base block and the character, so pieces made from this block keep it.
        /// </summary>
        internal DiskQueue(DiskQueue source) : base(source) 
        {
            formatDisk = source.formatDisk;
        }
        #endregion
        #region Properties
        internal char FormatDisk
        {
            get
            { return formatDisk; }

            set
            { formatDisk = value; }
        }
        #endregion
        #region Functions
        /// <summary>
        /// Makes a piece as a DiskQueue copy with the same FormatDisk and a substring of Text;
        /// Substring throws when the range falls outside Text.
        /// </summary>
        internal override PdfFormattedTextBlock OrderOptions(int startIndex, int length)
        {
            return new DiskQueue(this) { Text = Text.Substring(startIndex, length) };
        }
        #endregion
    }
}
