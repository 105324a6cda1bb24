using System;
using System.IO;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the unicode TrueType font that you can use to write international text.
	/// </summary>
	public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
	{
		#region Constructors

		/// <summary>
		/// Wraps a font dictionary read from a document; the flag is passed through to the base
		/// class.
		/// </summary>
		internal PdfUnicodeTrueTypeFont(PdfCosDictionary dictionary, bool isCreatedForExisting)
		: base(dictionary, isCreatedForExisting)
		{

		} // PdfUnicodeTrueTypeFont(PdfCosDictionary, bool)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) font path.
		/// </summary>
		/// <param name="path"> TrueType (TTF, OTF) font path. </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed)
			: base(path, 0, size, embed, true, null)
		{

		} // PdfUnicodeTrueTypeFont(string, double, bool)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) font path.
		/// </summary>
		/// <param name="path"> TrueType (TTF, OTF) font path. </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		/// <param name="fontFeatures">TrueType OpenType font features.</param>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(path, 0, size, embed, true, fontFeatures)
		{

		} // PdfUnicodeTrueTypeFont(string, double, bool, PdfTrueTypeFontFeatures)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) font path.
		/// </summary>
		/// <param name="path"> TrueType (TTF, OTF) font path. </param>
		/// <param name="index">
		/// Index of TTC font face.
		/// </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed)
			: base(path, index, size, embed, true, null)
		{

		} // PdfUnicodeTrueTypeFont(string, int, double, bool)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) font path.
		/// </summary>
		/// <param name="path"> TrueType (TTF, OTF) font path. </param>
		/// <param name="index">
		/// Index of TTC font face.
		/// </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		/// <param name="fontFeatures">TrueType OpenType font features.</param>
		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(path, index, size, embed, true, fontFeatures)
		{

		} // PdfUnicodeTrueTypeFont(string, int, double, bool, PdfTrueTypeFontFeatures)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) stream.
		/// </summary>
		/// <param name="stream"> TrueType (TTF, OTF) font stream. </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
			: base(stream, 0, size, embed, true, null)
		{

		} // PdfUnicodeTrueTypeFont(Stream, double, bool)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) stream.
		/// </summary>
		/// <param name="stream"> TrueType (TTF, OTF) font stream. </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		/// <param name="fontFeatures">TrueType OpenType font features.</param>
		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(stream, 0, size, embed, true, fontFeatures)
		{

		} // PdfUnicodeTrueTypeFont(Stream, double, bool, PdfTrueTypeFontFeatures)

		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) stream.
		/// </summary>
		/// <param name="stream"> TrueType (TTF, OTF) font stream. </param>
		/// <param name="index">
		/// Index of TTC font face.
		/// </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed)
			: base(stream, index, size, embed, true, null)
		{

		} // PdfUnicodeTrueTypeFont(Stream, int, double, bool)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from TrueType (TTF, OTF) stream.
		/// </summary>
		/// <param name="stream"> TrueType (TTF, OTF) font stream. </param>
		/// <param name="index">
		/// Index of TTC font face.
		/// </param>
		/// <param name="size"> Size of the TrueType font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		/// <param name="fontFeatures">TrueType OpenType font features.</param>
		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(stream, index, size, embed, true, fontFeatures)
		{

		} // PdfUnicodeTrueTypeFont(Stream, int, double, bool, PdfTrueTypeFontFeatures)


		/// <summary>
		/// Initializes new instance of PdfUnicodeTrueTypeFont from another PdfUnicodeTrueTypeFont.
		/// </summary>
		/// <param name="font">PdfUnicodeTrueTypeFont </param>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
			: base(font)
		{

		} // PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont)


		/// <summary>
		/// Initializes new instance of PdfUnicodeTrueTypeFont from another PdfUnicodeTrueTypeFont.
		/// </summary>
		/// <param name="font">PdfUnicodeTrueTypeFont </param>
		/// <param name="size">font new size </param>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size)
			: this(font)
		{
			// Sets the size after the copy so the new size replaces the one copied from the source
			// font.
			Size = size;
		} // PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont, double)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from System.Drawing.Font.
		/// </summary>
		/// <param name="font">Font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		/// <remarks>Use this method only on operation systems which has System.Drawing namespace (GdiPlus) support.</remarks>
		public PdfUnicodeTrueTypeFont(System.Drawing.Font font, bool embed)
			: base(font, embed, true, null)
		{

		} // PdfUnicodeTrueTypeFont(Font, bool)


		/// <summary>
		/// Initializes PdfUnicodeTrueTypeFont from System.Drawing.Font.
		/// </summary>
		/// <param name="font">Font. </param>
		/// <param name="embed">
		/// Flag determines is the font should be embedded to the document or not.
		/// </param>
		/// <param name="fontFeatures">TrueType OpenType font features.</param>
		/// <remarks>Use this method only on operation systems which has System.Drawing namespace (GdiPlus) support.</remarks>
		public PdfUnicodeTrueTypeFont(System.Drawing.Font font, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(font, embed, true, fontFeatures)
		{

		} // PdfUnicodeTrueTypeFont(Font, bool, PdfTrueTypeFontFeatures)
		#endregion // Constructors

		#region Properties

		/// <summary>
		/// Gets or sets text copy enabling state.
		/// </summary>
		public bool EnableTextCopy
		{
			get { return enableTextCopy; }
			set { enableTextCopy = value; }
		} // EnableTextCopy

		/// <summary>
		/// Returns the features object given at construction, or null when a constructor without
		/// features was used.
		/// </summary>
		public PdfTrueTypeFontFeatures FontFeatures
		{
			get { return lastPath; }
		}

		internal override bool HasOpenTypeFeatures
		{
			get
			{
				// Fonts built without features report no OpenType features instead of failing on
				// null.
				if (lastPath == null)
					return false;
				return lastPath.HasOpenTypeFeatures;
			}
		} // HasOpenTypeFeatures

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Records which glyphs a character code maps to and updates its width entry. Nothing
		/// happens unless the font has OpenType data and text copy is enabled.
		/// </summary>
		internal void UpdateWidths(int charCode, int[] glyphIndexes)
		{
			if (otfFont != null)
			{
				if (enableTextCopy)
				{
					otfFont.ExtractBookmark(charCode, glyphIndexes);
					// Assumes the font dictionary holds a DescendantFonts array whose first item
					// is a dictionary with a W array; any other layout fails here.
					var descendantFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
					var descendantFontDictionary = descendantFont[0] as PdfCosDictionary;

					var widths = descendantFontDictionary[PdfNames.W] as PdfCosArray;
					UpdateWidthsForGlyph(charCode, widths);
				} // if
			} // if
		} // UpdateWidths()

		#endregion // Methods
	} // class PdfUnicodeTrueTypeFont
} // namespace MivaFen.Graphics
