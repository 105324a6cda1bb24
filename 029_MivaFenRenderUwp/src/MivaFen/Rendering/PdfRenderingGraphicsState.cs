using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Render.Uwp;
using System.Collections.Generic;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides additional to PdfGraphicsState information for rendering.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfRenderingGraphicsState : PdfGraphicsState
	{
		private string privateFontFilePath;
		private GraphicPattern privateStrokePattern;
		private GraphicPattern privateFillPattern;
		private GraphicSoftMask privateSoftMask;
		private bool privateIsClippingRegionEnabled;
		private int privateTextObjectNumber;
		private LoadedFont privateFont;
		private List<GlyphDisplayContext> privateTextMaskGlyphs;
		private ExtensibleGraphicPath privateTextMaskGlyphsOutline;
		private PdfMatrix privateCumulativeMatrix;
		private PdfMatrix privateTextRenderingMatrix;

		internal PdfRenderingGraphicsState()
			: base()
		{
            // Reset creates the cumulative matrix that UpdateFromGraphicsState later writes into
            // instead of replacing.
            Reset();
		}

		internal PdfRenderingGraphicsState(PdfRenderingGraphicsState source)
		{
			UpdateFromGraphicsState(source);
		}

		/// <summary>
		/// Resets all graphical parameters to initial values.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Reset()
		{
			base.Reset();

			// New matrix objects are created, so a matrix obtained earlier through
			// CumulativeMatrix or TextRenderingMatrix is not changed by a reset.
			privateCumulativeMatrix = new PdfMatrix();
			privateTextRenderingMatrix = new PdfMatrix();
			privateIsClippingRegionEnabled = false;
			privateTextObjectNumber = 0;
		}

		/// <summary>
		/// Updates state values from another state.
		/// </summary>
		/// <param name="source">Graphical state settings source.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void UpdateFromGraphicsState(PdfGraphicsState source)
		{
			base.UpdateFromGraphicsState(source);

			// The source must be a PdfRenderingGraphicsState. Any other type makes src null, and
			// the next line then throws a NullReferenceException.
			var src = source as PdfRenderingGraphicsState;

			// The patterns, soft mask and clipping region are shared by reference with the source.
			// They are written to the fields directly, because the StrokePattern and FillPattern
			// setters would also clear StrokeColor and FillColor.
			this.privateStrokePattern = src.privateStrokePattern;
			this.privateFillPattern = src.privateFillPattern;
			this.privateSoftMask = src.privateSoftMask;
			this.privateFont = src.privateFont;

			// The glyphs are copied into a new list, so later additions in either state stay
			// separate while the glyphs themselves are shared. A null source list leaves this
			// state's list unchanged.
			if (src.privateTextMaskGlyphs != null)
			{
				this.privateTextMaskGlyphs = new List<GlyphDisplayContext>();
				this.privateTextMaskGlyphs.AddRange(src.privateTextMaskGlyphs);
			}

			// The values are written through this state's own matrix object, which stays distinct
			// from the source's.
			this.privateCumulativeMatrix.UpdateFrom(src.privateCumulativeMatrix);
			this.privateIsClippingRegionEnabled = src.privateIsClippingRegionEnabled;
			this.privateTextObjectNumber = src.privateTextObjectNumber;

		}

		/// <summary>
		/// Gets or sets document relative path to current font font file used for text rendering.
		/// </summary>
		internal string FontFilePath
		{
			get { return privateFontFilePath; }
			set { privateFontFilePath = value; }
		}

		/// <summary>
		/// Gets or sets current stroke (border) color using device colorspace.
		/// </summary>
		public override double[] StrokeColor
		{
			get
			{
				return base.StrokeColor;
			}
			set
			{
				base.StrokeColor = value;
				// A device colour and a stroke pattern are exclusive, so assigning a colour drops
				// the pattern.
				privateStrokePattern = null;
			}
		}

		/// <summary>
		/// Gets or sets current fill (background) color using device colorspace.
		/// </summary>
		public override double[] FillColor
		{
			get
			{
				return base.FillColor;
			}
			set
			{
				base.FillColor = value;
				privateFillPattern = null;
			}
		}

		/// <summary>
		/// Gets the stroke pattern. This property is reserved for internal library usage.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GraphicPattern StrokePattern
		{
			get { return privateStrokePattern; }
			set
			{
				// The colour must be cleared first, because the StrokeColor setter also nulls the
				// pattern and would undo the assignment below.
				StrokeColor = null;
				privateStrokePattern = value;
			}
		}

		/// <summary>
		/// Gets the fill pattern. This property is reserved for internal library usage.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GraphicPattern FillPattern
		{
			get { return privateFillPattern; }
			set
			{
				// This uses the same order as StrokePattern. Clearing FillColor nulls the pattern,
				// so the pattern is stored afterwards.
				FillColor = null;
				privateFillPattern = value;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal GraphicSoftMask SoftMask
		{
			get { return privateSoftMask; }
			set { privateSoftMask = value; }
		}

        internal bool IsClippingRegionEnabled
        {
            get { return privateIsClippingRegionEnabled; }
            set { privateIsClippingRegionEnabled = value; }
        }

        internal int TextObjectNumber
        {
            get { return privateTextObjectNumber; }
            set { privateTextObjectNumber = value; }
        }

        internal LoadedFont Font
		{
			get { return privateFont; }
			set { privateFont = value; }
		}

        internal List<GlyphDisplayContext> TextMaskGlyphs
		{
            get { return privateTextMaskGlyphs; }
            set { privateTextMaskGlyphs = value; }
		}

        internal ExtensibleGraphicPath TextMaskGlyphsOutline
		{
            get { return privateTextMaskGlyphsOutline; }
            set { privateTextMaskGlyphsOutline = value; }
		}

      /// <summary>
      /// Gets the cumulative matrix. This property is reserved for internal library usage.
      /// </summary>
        internal PdfMatrix CumulativeMatrix
		{
            get { return privateCumulativeMatrix; }
            set { privateCumulativeMatrix = value; }
		}

      /// <summary>
      /// Gets the text rendering matrix. This property is reserved for internal library usage.
      /// </summary>
        internal PdfMatrix TextRenderingMatrix
		{
            get { return privateTextRenderingMatrix; }
            set { privateTextRenderingMatrix = value; }
		}
	}
}
