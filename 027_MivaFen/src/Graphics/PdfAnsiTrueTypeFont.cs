/*
 * Gives PdfTrueTypeFont a subclass whose constructors only forward to the base class; the file,
 * stream and System.Drawing.Font constructors pass false and a new PdfTrueTypeFontFeatures.
 */
using System.IO;
using MivaFen.Core.Cos;
namespace MivaFen.Graphics
{
	public class PdfAnsiTrueTypeFont : PdfTrueTypeFont
	{
		internal PdfAnsiTrueTypeFont(PdfCosDictionary syncObjectHandle, bool firstNode) : base(syncObjectHandle, firstNode)
		{
		}
		public PdfAnsiTrueTypeFont(string path, double size, bool embed) : this(path, 0, size, embed)
		{
		}
		public PdfAnsiTrueTypeFont(string path, int index, double size, bool embed) : base(path, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
		}
		public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed) : this(stream, 0, size, embed)
		{
		}
		public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed) : base(stream, index, size, embed, false, new PdfTrueTypeFontFeatures())
		{
		}
		/// <summary>
		/// The cast makes the call pick the base copy constructor that takes a PdfTrueTypeFont.
		/// </summary>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font) : base((PdfTrueTypeFont)font)
		{
		}
		/// <summary>
		/// Size is set after the copy, so it replaces the copied size: copying a size-12 font with
		/// size 9 gives size 9.
		/// </summary>
		public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, double size) : this(font)
		{
			Size = size;
		}
		public PdfAnsiTrueTypeFont(System.Drawing.Font font, bool embed) : base(font, embed, false, new PdfTrueTypeFontFeatures())
		{
		}
	}
}
