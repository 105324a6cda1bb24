using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a TrueType font that uses Windows-1252 ANSI encoding.
	/// </summary>
	public class PdfAnsiTrueTypeFont : PdfTrueTypeFont
	{
		/// <summary>
		/// Wraps an existing font dictionary; initializeFontFile is passed through to the base.
		/// </summary>
		internal PdfAnsiTrueTypeFont(PdfCosDictionary cosFont, bool initializeFontFile)
			: base(cosFont, initializeFontFile)
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfAnsiTrueTypeFont class.
		/// </summary>
		/// <param name="path">True type font file path.</param>
		/// <param name="size">Font size.</param>
		/// <param name="embed">Is font embedded or not.</param>
		public PdfAnsiTrueTypeFont(string path, double size, bool embed)
			: this(path, 0, size, embed)
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfAnsiTrueTypeFont class.
		/// </summary>
		/// <param name="path">True type font file path.</param>
		/// <param name="index">Filter face index, useful when the font file contains many faces.</param>
		/// <param name="size">Font size.</param>
		/// <param name="embed">Is font embedded or not.</param>
		public PdfAnsiTrueTypeFont(string path, int index, double size, bool embed)
			: base(path, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfAnsiTrueTypeFont class.
		/// </summary>
		/// <param name="stream">The stream with the true type font program.</param>
		/// <param name="size">Font size.</param>
		/// <param name="embed">Is font embedded or not.</param>
		public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed)
			: this(stream, 0, size, embed)
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfAnsiTrueTypeFont class.
		/// </summary>
		/// <param name="stream">The stream with the true type font program.</param>
		/// <param name="index">Filter face index, useful when the font file contains many faces.</param>
		/// <param name="size">Font size.</param>
		/// <param name="embed">Is font embedded or not.</param>
		public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed)
			: base(stream, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfAnsiTrueTypeFont class from existing font.
		/// </summary>
		/// <param name="font">The existing font.</param>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font)
			: base(font)
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfAnsiTrueTypeFont class from existing font with specific font size.
		/// </summary>
		/// <param name="font">The existing font.</param>
		/// <param name="size">The new font size.</param>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, double size)
			: this(font)
		{
			// Size is set after copying, so the copy keeps everything from the source but the
			// size.
			this.Size = size;
		}
	}
}
