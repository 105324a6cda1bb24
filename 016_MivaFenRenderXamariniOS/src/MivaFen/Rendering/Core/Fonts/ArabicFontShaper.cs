/*
 * Declares two data holders for drawing glyphs. GlyphDefinition keeps a glyph's outline as a list
 * of GraphicPath objects. GlyphDisplayContext ties together one glyph's vector form, its bitmap
 * surface, its drawing position and its glyph index. The context is a plain property bag with no
 * checks, so any of these may be null or zero until a caller sets it.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.Core.Fonts
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  
	public class GlyphDefinition
	{

		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  
		public GlyphDefinition()
		{
			// The getter hands out this same list, so paths added through it stay in the
			// definition.
			fGraphicsPath = new System.Collections.Generic.List<GraphicPath>();
		}

		internal System.Collections.Generic.List<GraphicPath> GlyphGraphicsPath
		{
			get
			{
				return fGraphicsPath;
			}
		}

		private System.Collections.Generic.List<GraphicPath> fGraphicsPath;


	}

	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  

	public class GlyphDisplayContext
	{

		/// <summary>
		/// Fields start at their defaults: null glyphs, zero coordinates and glyph index 0.
		/// </summary>
		public GlyphDisplayContext() { }


		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  

		public GlyphDefinition VectorGlyph
		{
			get
			{
				return fVectorGlyph;
			}
			set
			{
				fVectorGlyph = value;
			}
		}

		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  

		public PdfRenderingSurface BitmapGlyph
		{
			get
			{
				return fBitmapGlyph;
			}
			set
			{
				fBitmapGlyph = value;
			}
		}

		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  

		public double X
		{
			get
			{
				return fX;
			}
			set
			{
				fX = value;
			}
		}

		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  

		public double Y
		{
			get
			{
				return fY;
			}
			set
			{
				fY = value;
			}
		}

		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]  

		public int GlyphIndex
		{
			get
			{
				return fGlyphIndex;
			}
			set
			{
				fGlyphIndex = value;
			}
		}
		private GlyphDefinition fVectorGlyph;
		private PdfRenderingSurface fBitmapGlyph;
		private double fX;
		private double fY;
		private int fGlyphIndex;
	}


}
