/*
 * Unicode variant of the TrueType font, with constructors that all forward to PdfTrueTypeFont.
 * Stream-based constructors pass true as the final base argument, and the copy constructors
 * duplicate an existing font and can replace its size.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// http://msdn.microsoft.com/en-us/library/bb165568.aspx
	/// http://www.microsoft.com/typography/SpecificationsOverview.mspx
	/// http://www.microsoft.com/typography/otspec/cmap.htm
	/// http://developer.apple.com/fonts/
	/// http://partners.adobe.com/public/developer/opentype/index_cmap.html
	/// http://partners.adobe.com/public/developer/opentype/index_tag2.html
	/// </summary>
	public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
	{
		internal PdfUnicodeTrueTypeFont(PdfCosDictionary fontDictionary, bool flag)
			: base(fontDictionary, flag)
		{
		}

		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
			: base(stream, size, embed, true)
		{
		}

		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed)
			: base(stream, index, size, embed, true)
		{
		}

		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
			: base(font)
		{
		}

		/// <summary>
		/// Copies the font first and then overrides Size, so the copy keeps everything except the
		/// size.
		/// </summary>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size)
			: this(font)
		{
			Size = size;
		}

		/// <summary>
		/// Reads and writes the enableTextCopy field held by the base class.
		/// </summary>
		public bool EnableTextCopy
		{
			get { return this.enableTextCopy; }
			set { this.enableTextCopy = value; }
		}
	}
}
