/*
 * Wraps a TrueType font for Unicode text in PDF, either around an existing COS font dictionary or
 * loaded from a file path or stream, with an optional collection index, size, embedding choice and
 * layout features. Every public loading constructor forwards to the base class. Each passes index
 * 0 when none is given, true as the fifth argument, and null features when none are passed. The
 * text-copy flag and the feature set then decide what ReplaceMenuItem reports and whether
 * SortWindow registers cmap codes and rewrites the width array.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Declares no fields of its own; the text-copy flag, the feature set and the otfFont reference
    /// it reads all come from the base class.
    /// </summary>
    public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
    {
        /// <summary>
        /// Used when wrapping a font dictionary that already exists. readOnly is passed through
        /// unchanged, and no font file, index or features are supplied here.
        /// </summary>
        internal PdfUnicodeTrueTypeFont(PdfCosDictionary cosFont, bool readOnly) : base(cosFont, readOnly)
        {
            // Internal constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="path">The path to the font file (*.ttf).</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        public PdfUnicodeTrueTypeFont(string path, double size, bool embed) : base(path, 0, size, embed, true, null)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="path">The path to the font file (*.ttf).</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        /// <param name="fontFeatures">The features to be applied to the font (using OpenType layout specification).</param>
        public PdfUnicodeTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures) : base(path, 0, size, embed, true, fontFeatures)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="path">The path to the font file (*.ttf).</param>
        /// <param name="index">The index of the font to obtain if TrueType format is a collection.</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed) : base(path, index, size, embed, true, null)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="path">The path to the font file (*.ttf).</param>
        /// <param name="index">The index of the font to obtain if TrueType format is a collection.</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        /// <param name="fontFeatures">The features to be applied to the font (using OpenType layout specification).</param>
        public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures) : base(path, index, size, embed, true, fontFeatures)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="stream">The stream to the font file (*.ttf).</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        public PdfUnicodeTrueTypeFont(System.IO.Stream stream, double size, bool embed) : base(stream, 0, size, embed, true, null)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="stream">The stream to the font file (*.ttf).</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        /// <param name="fontFeatures">The features to be applied to the font (using OpenType layout specification).</param>
        public PdfUnicodeTrueTypeFont(System.IO.Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures) : base(stream, 0, size, embed, true, fontFeatures)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="stream">The stream to the font file to (*.ttf).</param>
        /// <param name="index">The index of the font to obtain if TrueType format is a collection.</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        public PdfUnicodeTrueTypeFont(System.IO.Stream stream, int index, double size, bool embed) : base(stream, index, size, embed, true, null)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="stream">The stream to the font file to (*.ttf).</param>
        /// <param name="index">The index of the font to obtain if TrueType format is a collection.</param>
        /// <param name="size">The required font size.</param>
        /// <param name="embed">True for embed font, false otherwise. You can set PdfDocument.FontEmbedding to control the embedding process. However if the font is immutable embedding is not possible.</param>
        /// <param name="fontFeatures">The features to be applied to the font (using OpenType layout specification).</param>
        public PdfUnicodeTrueTypeFont(System.IO.Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures) : base(stream, index, size, embed, true, fontFeatures)
        {
            // Default constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="font">The font to clone.</param>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font) : base(font)
        {
            // Clone constructor.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="font">The font to clone.</param>
        /// <param name="size">The required font size.</param>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size) : this(font)
        {
            // Runs after the clone constructor has copied the source font, so the given size
            // replaces the copied size and everything else stays as cloned.
            Size = size;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be copyable when saved to PDF document.
        /// </summary>
        public bool EnableTextCopy
        {
            get
            {
                return enableTextCopy;
            }
            // Setting the flag does nothing else. Only SortWindow reads it later, so turning it
            // off stops future registrations but leaves widths already written in place.
            set
            {
                enableTextCopy = value;
            }
        }

        /// <summary>
        /// Gets the features applied to the font, based on the OpenType layout definition.
        /// </summary>
        public PdfTrueTypeFontFeatures FontFeatures
        {
            // May be null, a case that ReplaceMenuItem handles.
            get
            {
                return fontFeatures;
            }
        }

        /// <summary>
        /// True only when a feature set exists and its complex-scripts flag is on. Small caps,
        /// ligatures, old-style figures, vertical and color glyphs all leave it false.
        /// </summary>
        internal override bool ReplaceMenuItem
        {
            get
            {
                // Fonts built without features fall back to false here rather than dereferencing
                // null.
                if (fontFeatures == null)
                {
                    return false;
                }

                return fontFeatures.UnicodeMapRequired;
            }
        }

        /// <summary>
        /// Does nothing unless otfFont is loaded and text copy is on. Otherwise it first registers
        /// the count and codes with otfFont, then updates the W array of the first descendant font
        /// using the same count.
        /// </summary>
        internal void SortWindow(int cCount, int[] cmapCodes)
        {
            if (otfFont != null)
            {
                if (enableTextCopy == true)
                {
                    // cCount and cmapCodes are handed on unchanged; nothing here checks that the
                    // count fits the array.
                    otfFont.RegisterConfig(cCount, cmapCodes);

                    // Expects CosFont to hold a DescendantFonts array whose first entry is a
                    // dictionary. Each as cast yields null on a type mismatch, and indexing that
                    // null throws NullReferenceException. ws itself is null when W is not a
                    // PdfCosArray.
                    PdfCosArray ws = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
                    // Passes the same cCount given to RegisterConfig, together with the array
                    // found above, which may be null.
                    UpdateWidthsForGlyph(cCount, ws);
                }
            }
        }
    }
}
