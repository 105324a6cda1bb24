/*
 * Base for one laid-out line of text. It holds the line's rectangle and defaults that describe an
 * empty, invisible line: no text, a width equal to the rectangle's, and no output written. Layout
 * subclasses override these to describe real fragments, and ToString returns Text.
 */
using System.IO;

namespace MivaFen.Graphics.Text
{
	public abstract class PdfTextLine
	{
		private PdfVisualRectangle m_rectangle;

		internal PdfTextLine(PdfVisualRectangle rect)
		{
			m_rectangle = rect;
		}

		public virtual string Text
		{
			get
			{
				return "";
			}
		}

		public PdfVisualRectangle Rectangle
		{
			get
			{
				return m_rectangle;
			}
			internal set
			{
				m_rectangle = value;
			}
		}

		internal virtual double FragmentWidth
		{
			get
			{
				return m_rectangle.Width;
			}
		}

		internal virtual bool FragmentIsSpace
		{
			get
			{
				return true;
			}
		}

		internal virtual double TrimmedLineWidth
		{
			get
			{
				return m_rectangle.Width;
			}
		}

		internal virtual bool HasVisibleContent
		{
			get
			{
				return false;
			}
		}

		internal virtual void GenerateFinalTextData(Stream stream, byte[] fstr, byte[] glstr, double extraDecoratorsWidth)
		{
		}

		public override string ToString()
		{
			return this.Text;
		}
	}
}
