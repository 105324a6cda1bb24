/*
 * Base for prepared text that can be measured, laid out and written. Its virtual defaults do
 * nothing and return 0, null or false, for subclasses to replace. Create is the entry point: it
 * checks the font and picks a subclass by whether TextFileToken.RequirePagination reports true.
 */
using System;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	using Graphics.Text;

    internal class UnsafeTextData
    {
		protected PdfTextDirection m_writingMode;
		protected string	m_line;
		protected PdfFont	m_font;

		protected UnsafeTextData(string line, PdfFont font)
		{
			m_line = line;
			m_font = font;
			m_writingMode = PdfTextDirection.LeftToRight;
		}

		internal PdfTextDirection WritingMode
		{
			get
			{
				return m_writingMode;
			}
			set
			{
				m_writingMode = value;
			}
		}

		internal string Line
		{
			get
			{
				return m_line;
			}
		}

		internal PdfFont Font
		{
			get
			{
				return m_font;
			}
		}

		internal virtual void FinalizeKernVector(char[] gIDs)
		{
		}

		internal virtual void PrepareGlyphIds(char[] gIDs)
		{
		}

		internal virtual void GenerateCharacterTextCommand(TextFileToken visContext)
		{ 

		}

		internal double MeasureWidth()
		{
			// The parameterless form passes no width array and trims, unlike
			// PdfTextEngine.MeasureString, which passes false.
			return MeasureWidth(null, true);
		}

		internal virtual double MeasureWidth(double[] widths, bool trimmed)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection LayoutLines(PdfStringLayoutOptions stringLayoutOptions)
		{
			return null;
		}

		internal virtual PdfTextLine CreateTextLine()
		{
			return null;
		}

		internal virtual bool WriteTextData(Stream stream, byte[] fstr, byte[] glstr, double extraSpaceWidth)
		{
			return false;
		}

		internal virtual void WriteString(Stream stream, byte[] fstr, byte[] glstr, string s, PdfTextRenderingMode renderingMode, double spaceWidth, double[] spaceOutput, double x, double y)
		{ 
		}

		internal static UnsafeTextData Create(string text, PdfFont font, PdfTextDirection gWritingMode)
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			// When RequirePagination is true, the text first goes through StoreDesigner, and its
			// result and the writing mode build a PluginResolver. Otherwise DatabaseSite receives
			// only the text and font, and no direction.
			if (TextFileToken.RequirePagination(text, font))
			{
				var shapingRes = new StoreDesigner(text, font, gWritingMode).Process();
				return new PluginResolver(shapingRes, gWritingMode);

			}
			return new DatabaseSite(text, font);
		}
	}
}
