using System.ComponentModel;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core.Fonts
{
	/// <summary>
	/// Represents drawing context for glyph.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class GlyphDisplayContext
	{

		#region fields

		/// <summary>
		/// Vector outline form of the glyph; it may be set together with BitmapGlyph or instead of
		/// it.
		/// </summary>
		private GlyphDefinition m_vectorGlyph;
		/// <summary>
		/// Image form of the glyph, for glyphs given as a small picture rather than as outlines.
		/// </summary>
		private PdfRenderingSurface m_bitmapGlyph;
		/// <summary>
		/// Glyph position; the setters do no checking, so any value is stored as given.
		/// </summary>
		private double m_x;
		private double m_y;
		/// <summary>
		/// Index of the glyph, kept alongside its shape so the two stay paired.
		/// </summary>
		private int m_glyphIndex;

		#endregion

		#region construction

		/// <summary>
		/// Initializes a new instance of the <see cref="GlyphDisplayContext"/> class.
		/// </summary>
		public GlyphDisplayContext()
		{
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets vector glyph definition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public GlyphDefinition VectorGlyph
		{
			get { return m_vectorGlyph; }
			set { m_vectorGlyph = value; }
		}

		/// <summary>
		/// Gets or sets glyph as image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public PdfRenderingSurface BitmapGlyph
		{
			get { return m_bitmapGlyph; }
			set { m_bitmapGlyph = value; }
		}

		/// <summary>
		/// Gets or sets x position of glyph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public double X
		{
			get { return m_x; }
			set { m_x = value; }
		}

		/// <summary>
		/// Gets or sets y position of glyph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public double Y
		{
			get { return m_y; }
			set { m_y = value; }
		}

		/// <summary>
		/// Gets or sets glyph index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public int GlyphIndex
		{
			get { return m_glyphIndex; }
			set { m_glyphIndex = value; }
		}

		#endregion
	}
}
