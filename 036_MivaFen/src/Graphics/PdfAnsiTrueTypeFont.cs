using System.IO;
using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Class represent TrueType font with winAnsiEncoding.
	/// </summary>
	public class PdfAnsiTrueTypeFont :
		PdfTrueTypeFont
	{
		/// <summary>
		/// Wraps an existing font dictionary. forWriting is passed straight to the base class.
		/// </summary>
		internal PdfAnsiTrueTypeFont(PdfCosDictionary cosFont, bool forWriting)
			:
			base(cosFont, forWriting)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified path to font file (.ttf), font size and embedding of font into document.
		/// </summary>
		/// <param name="path">Path to font file (.ttf).</param>
		/// <param name="size">Size of the font in point.</param>
		/// <param name="embed">Font embedding into document.</param>
		public PdfAnsiTrueTypeFont(string path, double size, bool embed)
			:
			this(path, 0, size, embed)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified path to a true type collection file (.ttc), font index, font size and embedding of font into document.
		/// </summary>
		/// <param name="path">Path to the true type collection file.</param>
		/// <param name="index">The zero based index of the font within the true type collection file.</param>
		/// <param name="size">Size of the font in point.</param>
		/// <param name="embed">Font embedding into document.</param>
		public PdfAnsiTrueTypeFont(string path, int index, double size, bool embed)
			:
			base(path, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified stream to font file (.ttf), font size and embedding of font into document.
		/// </summary>
		/// <param name="stream">Stream represent font file (.ttf).</param>
		/// <param name="size">Size of the font in point.</param>
		/// <param name="embed">Font embedding into document.</param>
		public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed)
			:
			this(stream, 0, size, embed)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified stream to a true type collection file (.ttc), font index, font size and embedding of font into document.
		/// </summary>
		/// <param name="stream">Stream represent true type collection file (.ttc).</param>
		/// <param name="index">The zero based index of the font within the true type collection file.</param>
		/// <param name="size">Size of the font in point.</param>
		/// <param name="embed">Font embedding into document.</param>
		public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed)
			:
			base(stream, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified PdfAnsiTrueTypeFont instance.
		/// </summary>
		/// <param name="font">PdfAnsiTrueTypeFont instance.</param>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font)
			:
			base(font)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified PdfAnsiTrueTypeFont instance and specified font size.
		/// </summary>
		/// <param name="font">PdfAnsiTrueTypeFont instance.</param>
		/// <param name="size">Size of the font in point.</param>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, double size)
			:
			this(font)
		{
			// Size is set after the copy, so the source font keeps its own size.
			this.Size = size;
		}

		/// <summary>
		/// Initializes a new instance of the PdfAnsiTrueTypeFont class based on the specified .NET Framework Font instance and embedding of font into document.
		/// </summary>
		/// <param name="font">.NET Framework Font instance.</param>
		/// <param name="embed">Font embedding into document.</param>
		public PdfAnsiTrueTypeFont(System.Drawing.Font font, bool embed)
			:
			base(font, embed, false, new PdfTrueTypeFontFeatures())
		{
		}
	}
}
