using MivaFen.Core;

namespace MivaFen.Graphics.Text
{
	/// <summary>
	/// Represents the abstract PDF text line.
	/// </summary>
	public abstract class PdfTextLine
	{
		private PdfVisualRectangle _rect;

		internal PdfTextLine(PdfVisualRectangle rect)
		{
			_rect = rect;
		}

		/// <summary>
		/// Gets text of the text line.
		/// </summary>
		public virtual string Text
		{
			// The base line has no text and counts as all white space; subclasses override these.
			get { return ""; }
		}

		/// <summary>
		/// Gets text line rectange.
		/// </summary>
		public PdfVisualRectangle Rectangle
		{
			get { return _rect; }
			internal set { _rect = value; }
		}

		internal virtual double Width
		{
			// Both widths are the rectangle width unless a subclass overrides them.
			get { return _rect.Width; }
		}

		internal virtual bool IsWhiteSpaces
		{
			get { return true; }
		}

		internal virtual double VisibleWidth
		{
			get { return _rect.Width; }
		}

		internal virtual bool IsControlLine
		{
			get { return false; }
		}

		internal virtual void Draw(System.IO.Stream contents, byte[] reservedWhiteSpce, byte[] opd, double lastTd)
		{
		}

		/// <summary>
		/// Returns the text of the text line.
		/// </summary>
		/// <returns>Text line text.</returns>
		public override string ToString()
		{
			return this.Text;
		}
	}
}
