/*
 * Creates the drawing stream for one Type 3 glyph code and exposes a Graphics object that writes
 * into it. The stream is started with the glyph's metrics operator, followed by a transform built
 * from the glyph's width and height, so later drawing lands in the glyph procedure. CharCode is
 * the key the glyph collection uses to file the stream.
 */
namespace MivaFen.Graphics
{
	using Core.Cos;
	public class PdfType3Glyph : PdfContentStreamContainer
	{
		public PdfType3Glyph(byte code) : this(code, (PdfSize)null)
		{ }
		public PdfType3Glyph(byte code, PdfSize size) : this(code, size, (PdfStandardRectangle)null)
		{ }
		public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox) : this(code, size, bbox, false)
		{ }
		public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph) : base(new PdfCosStream())
		{
			glyphCode = code;
			// A missing size becomes 0 by 0, which makes the advance width 0.
			if (size == null)
			{
				size = new PdfSize(0, 0);
			}
			glyphSize = size;
			if (bbox == null)
			{
				bbox = new PdfStandardRectangle();
			}
			// Graphics is bound to this container's stream and given a fresh block stream, so the
			// operators below are the first content written.
			graphics = new PdfGraphics(this);
			graphics.ContentStream = contentStreamContainer as PdfCosStream;
			graphics.ContentStream.InternalStream = new Core.PdfBlockStream();
			if (coloredGlyph)
			{
				// A coloured glyph writes "width 0 d0", which gives only the advance width.
				NetCore.ContentStreamWriter.WriteNumbers(graphics.ContentStream.InternalStream, new double[] { size.Width });
				NetCore.ContentStreamWriter.WriteText(graphics.ContentStream.InternalStream, " 0 d0\n");
			}
			else
			{
				// An uncoloured glyph writes "width 0 llx lly urx ury d1", which adds the bounding
				// box; a null box uses a default rectangle.
				NetCore.ContentStreamWriter.WriteNumbers(graphics.ContentStream.InternalStream, new double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
				NetCore.ContentStreamWriter.WriteText(graphics.ContentStream.InternalStream, " d1\n");
			}
			NetCore.ContentOperatorWriter.WritePageTransform(graphics.ContentStream.InternalStream, 0, 0, size.Width, size.Height, 0);
		}
		internal byte CharCode
		{
			get { return glyphCode; }
		}
		public PdfGraphics Graphics
		{
			get { return graphics; }
		}
		public PdfSize Size
		{
			get { return glyphSize; }
		}
		byte glyphCode;
		PdfGraphics graphics;
		PdfSize glyphSize;
	}
}
