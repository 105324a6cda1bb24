using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the type 3 pdf font glyph.
	/// </summary>
	public class PdfType3Glyph : PdfContentStreamContainer
	{
		private byte charCode;
		private int glyphId;
		private PdfGraphics graphics;
		private PdfSize size;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfType3Glyph class.
		/// </summary>
		/// <param name="code">Glyph character code.</param>
		public PdfType3Glyph( byte code ) : this( code, (PdfSize)null ) { }

		/// <summary>
		/// Initializes a new instance of the PdfType3Glyph class.
		/// </summary>
		/// <param name="code">Glyph character code.</param>
		/// <param name="size">Glyph size.</param>
		public PdfType3Glyph( byte code, PdfSize size ) : this( code, size, null ) { }

		/// <summary>
		/// Initializes a new instance of the PdfType3Glyph class.
		/// </summary>
		/// <param name="code">Glyph character code.</param>
		/// <param name="size">Glyph size.</param>
		/// <param name="bbox">The glyph's font box.</param>
		public PdfType3Glyph( byte code, PdfSize size, PdfStandardRectangle bbox ) : this( code, size, bbox, false ) { }

		/// <summary>
		/// Initializes a new instance of the PdfType3Glyph class.
		/// </summary>
		/// <param name="code">Glyph character code.</param>
		/// <param name="size">Glyph size.</param>
		/// <param name="bbox">The glyph's font box.</param>
		/// <param name="coloredGlyph">The value indicating whether created glyph is colored.</param>
		public PdfType3Glyph( byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph ) : this( code, (int) code, size, bbox, coloredGlyph ) { }

		/// <summary>
		/// Initializes a new instance of the PdfType3Glyph class.
		/// </summary>
		/// <param name="code">Glyph character code.</param>
		/// <param name="glyphId">The glyph id.</param>
		/// <param name="size">Glyph size.</param>
		/// <param name="fontBBox">The glyph's font box.</param>
		/// <param name="coloredGlyph">The value indicating whether created glyph is colored.</param>
		internal PdfType3Glyph( byte code, int glyphId, PdfSize size, PdfStandardRectangle fontBBox, bool coloredGlyph )
			: base( new PdfCosStream() ) {

			charCode = code;
			this.glyphId = glyphId;
			// A null size becomes zero width and height, and that zero width is then written as
			// the glyph's advance.
			if ( size == null ) {
				size = new PdfSize( 0, 0 );
			}
			this.size = size;
			if ( fontBBox == null ) {
				fontBBox = new PdfStandardRectangle();
			}
			graphics = new PdfGraphics( this );
			graphics.ProcessLine = ( PdfCosStream )contentStreamContainer;
			graphics.ProcessLine.InternalStream = new PdfBlockStream();
			// Coloured glyphs get only the width as operand. Other glyphs get the width, 0 and the
			// four corners of the bounding box, where a null box is treated as an empty rectangle.
			if (coloredGlyph) {
				Resource.ExtractWindow( ( Stream )graphics.ProcessLine.InternalStream, new double[] { size.Width } );
				Resource.DetachQueue( graphics.ProcessLine.InternalStream, FileCollection.DetachQueue( 70265 ) );
			} else {
				Resource.ExtractWindow( ( Stream )graphics.ProcessLine.InternalStream, new double[] { size.Width, 0, fontBBox.LLX, fontBBox.LLY, fontBBox.URX, fontBBox.URY } );
				Resource.DetachQueue( graphics.ProcessLine.InternalStream, FileCollection.DetachQueue( 70278 ) );
			}

			DirectoryDictionary.TestStub( graphics.ProcessLine.InternalStream, 0, 0, size.Width, size.Height, 0 );
		}

		#endregion
	

		#region Internal Properties

		/// <summary>
		/// Gets the character code.
		/// </summary>
		internal byte CharCode {
			get {
				return charCode;
			}
		}
		/// <summary>
		/// Gets the glyph id.
		/// </summary>
		internal int GlyphId {
			get {
				return glyphId;
			}
		}

		#endregion
	

		#region Public Properties

		/// <summary>
		/// Gets the glyph's graphics.
		/// </summary>
		public PdfGraphics Graphics {
			get {
				return graphics;
			}
		}
		/// <summary>
		/// Gets the size.
		/// </summary>
		public PdfSize Size {
			get {
				return size;
			}
		}

		#endregion		

	}
}
