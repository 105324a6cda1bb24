/*
 * Bundles what is needed to place one glyph: a GlyphDefinition, a PdfRenderingSurface, X and Y
 * coordinates and an index. Every member is a plain get/set property with no checks.
 */
namespace MivaFen.Rendering.Core.Fonts
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GlyphDisplayContext
	{
		/// <summary>
		/// Leaves every field at its default: both glyph references null, X and Y at 0 and
		/// GlyphIndex at 0.
		/// </summary>
		public GlyphDisplayContext()
		{
		}

		private GlyphDefinition vectorGlyph;

		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface bitmapGlyph;

		private double x;

		private double y;

		private int glyphIndex;

		/// <summary>
		/// The setter stores the reference, so later changes to that definition's Paths show
		/// through this context.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GlyphDefinition VectorGlyph
		{
			get
			{
				return this.vectorGlyph;
			}
			set
			{
				vectorGlyph = value;
			}
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface BitmapGlyph
		{
			get
			{
				return this.bitmapGlyph;
			}
			set
			{
				this.bitmapGlyph = value;
			}
		}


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
		/// No range check is made, so any int, negative included, is stored as given.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GlyphIndex
		{
			get
			{
				return this.glyphIndex;
			}
			set
			{
				this.glyphIndex = value;
			}
		}
	}
}
