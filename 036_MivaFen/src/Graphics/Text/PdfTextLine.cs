using MivaFen.Win;
using System;

namespace MivaFen.Graphics.Text
{
	/// <summary>
	/// Represents a line of text with its layout information.
	/// </summary>
	public abstract class PdfTextLine
	{
		/// <summary>
		/// The constructor is internal, so only this library can derive from or build lines.
		/// </summary>
		internal PdfTextLine(PdfVisualRectangle rectangle)
		{
			this.rectangle = rectangle;
		}

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>The text.</value>
		public virtual string Text => "";
		PdfVisualRectangle rectangle;

		/// <summary>
		/// Gets the vertical space occupried by the line.
		/// </summary>
		/// <value>The rectangle.</value>
		public PdfVisualRectangle Rectangle { get { return rectangle; } internal set { rectangle = value; } }

		/// <summary>
		/// By default this is the rectangle width; subclasses may override it.
		/// </summary>
		internal virtual double BatchBuildDatabase { get { return rectangle.Width; } }

		internal virtual bool OpenRegistry { get { return true; } }

		/// <summary>
		/// This also defaults to the rectangle width.
		/// </summary>
		internal virtual double ReduceGroup { get { return rectangle.Width; } }

		internal virtual bool DisconnectMemory { get { return false; } }


		/// <summary>
		/// The base implementation writes nothing; only overrides act on the stream.
		/// </summary>
		internal virtual void DisconnectFile(System.IO.Stream stream, byte[] firstBuffer, byte[] secondBuffer, double value)
		{
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>
		/// A String that represents the current Object.
		/// </returns>
		public override string ToString()
		{
			// The base class gives an empty string because Text is not overridden.
			return this.Text;
		}
	}
}
