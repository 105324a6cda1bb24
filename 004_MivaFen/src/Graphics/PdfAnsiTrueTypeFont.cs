using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a True Type font that is built from one single Ansi TTF font.
    /// </summary>
    public class PdfAnsiTrueTypeFont : PdfTrueTypeFont
    {
        #region constructors

        /// <summary>
        /// Builds the font from an existing font dictionary; the fallback flag is passed to the
        /// base class unchanged.
        /// </summary>
        internal PdfAnsiTrueTypeFont(PdfCosDictionary cosDictionary, bool fallback) : base(cosDictionary, fallback) { }

        /// <summary>
        /// Initializes a new instance of the PdfAnsiTrueTypeFont class that is built from one single Ansi TTF font.
        /// </summary>
        /// <param name="path">The full path to the true type font file.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">True to embed the font in the document.</param>
        public PdfAnsiTrueTypeFont(string path, double size, bool embed) : this(path, 0, size, embed) { }

        /// <summary>
        /// Initializes a new instance of the PdfAnsiTrueTypeFont class that is built from one single Ansi TTF font.
        /// </summary>
        /// <param name="path">The full path to the true type font file.</param>
        /// <param name="index">The index of the face in the TrueType file.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">True to embed the font in the document.</param>
        public PdfAnsiTrueTypeFont(string path, int index, double size, bool embed) : base(path, index, size, embed, false,
            new PdfTrueTypeFontFeatures()) { }

        /// <summary>
        /// Initializes a new instance of the PdfAnsiTrueTypeFont class that is built from one single TTF font read from the provided stream.
        /// </summary>
        /// <param name="stream">The stream containing TrueType font data.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">True to embed the font in the document.</param>
        public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed) : this(stream, 0, size, embed) { }

        /// <summary>
        /// Initializes a new instance of the PdfAnsiTrueTypeFont class that is built from one single TTF font read from the provided stream.
        /// </summary>
        /// <param name="stream">The stream containing TrueType font data.</param>
        /// <param name="index">The index of the face in the TrueType file.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">True to embed the font in the document.</param>
        public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed) : base(stream, index, size, embed, false,
            new PdfTrueTypeFontFeatures()) { }

        /// <summary>
        /// Initializes a new instance of the PdfAnsiTrueTypeFont class that is built from one single Ansi TTF font.
        /// </summary>
        /// <param name="font">The font template.</param>
        public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font) : base(font) { }

        /// <summary>
        /// Initializes a new instance of the PdfAnsiTrueTypeFont class that is built from one single Ansi TTF font.
        /// </summary>
        /// <param name="font">The font template.</param>
        /// <param name="size">The font size.</param>
        public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, double size) : this(font)
        {
            // Set after the copy so it replaces the size taken from the template.
            Size = size;
        }

        #endregion

    }

}
