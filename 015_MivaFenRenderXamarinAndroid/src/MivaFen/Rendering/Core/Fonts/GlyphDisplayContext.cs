namespace MivaFen.Rendering.Core.Fonts
{
	/// <summary>
	/// Represents glyph display context.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GlyphDisplayContext
    {
		/// <summary>
		/// Per-glyph placement record: either outline, a bitmap, position and font index are set
		/// independently and nothing here checks them against each other.
		/// </summary>
		private GlyphDefinition glyphDefinition;
		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface bitmap;
		private double x;
		private double y;
		/// <summary>
		/// Backing store for GlyphIndex, the position in the font's glyph collection, not a byte or
		/// array offset.
		/// </summary>
		private int offset;

		/// <summary>
		/// Gets or sets vector glyph associated with this glyph content rendering instruction.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GlyphDefinition VectorGlyph
		{
			get
			{
				return this.glyphDefinition;
			}
			set
			{
				this.glyphDefinition = value;
			}
		}

		/// <summary>
		/// Gets or sets bitmap glyph associated with this glyph content rendering instruction.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface BitmapGlyph
		{
			get
			{
				return this.bitmap;
			}
			set
			{
				this.bitmap = value;
			}
		}

		/// <summary>
		/// Gets or sets x coordinate of glyph in the owner's text coordinate space.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = value;
			}
		}

		/// <summary>
		/// Gets or sets y coordinate of glyph in the owner's text coordinate space.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = value;
			}
		}

		/// <summary>
		/// Gets or sets glyph index in font glyphs collection.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GlyphIndex
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}
    }
}
