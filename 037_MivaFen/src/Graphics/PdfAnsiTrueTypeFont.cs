/*
 * Creates TrueType fonts from a file path or a stream, optionally choosing a font by index within
 * the source, by passing fixed arguments and a new feature set to the PdfTrueTypeFont base. Copy
 * constructors duplicate an existing font, and one of them then sets a new size.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfAnsiTrueTypeFont : PdfTrueTypeFont
	{
		internal PdfAnsiTrueTypeFont(PdfCosDictionary handlerHeader, bool timerID)
			: base(handlerHeader, timerID)
		{ }

		/// <summary>
		/// Index 0 is used when no index is given.
		/// </summary>
		public PdfAnsiTrueTypeFont(string path, double size, bool embed)
			: this(path, 0, size, embed)
		{ }

		public PdfAnsiTrueTypeFont(string path, int index, double size, bool embed)
			: base(path, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
			
		}

		public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed)
			: this(stream, 0, size, embed)
		{ }

		public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed)
			: base(stream, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
			
		}

		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font)
			: base(font)
		{
			
		}

		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, double size)
			: this(font)
		{
			this.Size = size;
		}
	}
}
