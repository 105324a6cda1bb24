/*
 * Decodes a byte array into glyphs using an OutlineScope loaded when the shared instance is
 * created. Each step reads one code of variable length, maps that code to a Unicode value, and
 * records the code with a one-character text, or with empty text when the mapping gives -1.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Mono
{
	internal class SolutionToken : ComponentContext
	{
		private OutlineScope syncObjectEnabled;

		internal SolutionToken()
		: base()
		{
			syncObjectEnabled = OutlineScope.UncheckDisk(PaneStack.CleanServer(617969));
		}

		/// <summary>
		/// The instance is created on first access and reused on every later access.
		/// </summary>
		internal static SolutionToken DisposeBuilder
		{
			get
			{
				if(pathCache == null)
				{
					pathCache = new SolutionToken();
				}
				return pathCache;
			}
		}

		private static SolutionToken pathCache;

		internal override List<PdfTextGlyph> CheckStore(byte[] categoryList)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
			PdfTextGlyph glyph;
			for (int offset = 0; offset < categoryList.Length; )
			{
				int code, length;
				code = syncObjectEnabled.OrderFunction(categoryList, offset, out length);
				int unicode = syncObjectEnabled.ProcessDrive(code);
				glyph = new PdfTextGlyph();
				glyph.EnableXmlFile = code;
				glyph.Text = (unicode == -1) ? "" : ((char)unicode).ToString();
				glyphs.Add(glyph);
				// Progress through the bytes depends on OrderFunction reporting a positive length
				// for each code.
				offset += length;
			}
			return glyphs;
		}
	}
}
