using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents TrueType font. Charachters drawn using this font are one btye long and character codes are determined by the font's PdfEncoding.
	/// </summary>
	public class PdfAnsiTrueTypeFont : PdfTrueTypeFont
	{
		/// <summary>
		/// Wraps an existing font dictionary; cloneCosFont decides whether the base class works on
		/// a copy of it.
		/// </summary>
		internal PdfAnsiTrueTypeFont(PdfCosDictionary cosFont, bool cloneCosFont) : base(cosFont, cloneCosFont) { }
		/// <summary>
		/// Initializes a new instance of TrueType font.
		/// </summary>
		/// <param name="path">Path to font file.</param>
		/// <param name="size">Size of font.</param>
		/// <param name="embed">Determines whether to embed font into PDF.</param>
		public PdfAnsiTrueTypeFont(string path, double size, bool embed) : this(path, 0, size, embed) { }
		/// <summary>
		/// Initializes a new instance of TrueType font.
		/// </summary>
		/// <param name="path">Path to font file.</param>
		/// <param name="index">Index of font face in font file.</param>
		/// <param name="size">Size of font.</param>
		/// <param name="embed">Determines whether to embed font into PDF.</param>
		public PdfAnsiTrueTypeFont(string path, int index, double size, bool embed) : base(path, index, size, embed, false, new PdfTrueTypeFontFeatures()) { }
		/// <summary>
		/// Initializes a new instance of TrueType font.
		/// </summary>
		/// <param name="stream">Stream from which to load font.</param>
		/// <param name="size">Size of font.</param>
		/// <param name="embed">Determines whether to embed font into PDF.</param>
		public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed) : this(stream, 0, size, embed) { }
		/// <summary>
		/// Initializes a new instance of TrueType font.
		/// </summary>
		/// <param name="stream">Stream from which to load font.</param>
		/// <param name="index">Index of font face in font file.</param>
		/// <param name="size">Size of font.</param>
		/// <param name="embed">Determines whether to embed font into PDF.</param>
		public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed) : base(stream, index, size, embed, false, new PdfTrueTypeFontFeatures()) { }
		/// <summary>
		/// Clones this font.
		/// </summary>
		/// <returns>Cloned font.</returns>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font) : base(font) { }
		/// <summary>
		/// Clones this font with the specifed size.
		/// </summary>
		/// <param name="size">Size of cloned font.</param>
		/// <returns>Cloned font with the specifed size.</returns>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, double size) : this(font)
		{
			// Size is set after the base clone, so the copy keeps every other setting of the
			// source font.
			Size = size;
		}
	}
}
