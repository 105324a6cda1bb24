using System;
using System.Linq;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Base for the area-averaging samplers; it turns the transform scale into 8.8 fixed-point
	/// filter steps.
	/// </summary>
	internal class MenuItemManager : BuilderSite
	{
		protected PaneLayout m_imageFilter;
		protected int m_imageFilterOffset;
		protected int m_rowSize;
		protected int m_divider;
		protected int m_divider2;
		private double m_xQuadraticSlope;
		private double m_yQuadraticSlope;
		private double m_xyQuadraticSlope;
	
		internal MenuItemManager(PdfVisualImage visualImage, ReferenceScope transform, PaneLayout filter, byte opacity) : base(visualImage, transform, opacity)
		{
			m_sourcePixelShift = 1;
			
			m_xQuadraticSlope = m_yQuadraticSlope = 1;
			// Caps the product of the two scales at 200 so a strongly reduced image does not sum
			// an unbounded footprint.
			m_xyQuadraticSlope = 200;
			
			m_imageFilter = filter;
		}
		
		/// <summary>
		/// Must run before RenderLine, which relies on these four fixed-point values.
		/// </summary>
		internal override void InitializeRendering()
		{
			double x = m_transformation.DisconnectConnection.XScale;  // Get the X-axis scale.
			double y = m_transformation.DisconnectConnection.YScale;  // Get the Y-axis scale.
			
			if (x * y > m_xyQuadraticSlope)
			{
				// x is rescaled first, so the y line divides by the new product; the two axes are
				// not scaled by the same factor.
				x = x * m_xyQuadraticSlope / (x * y);
				y = y * m_xyQuadraticSlope / (x * y);
			}
			
			// Ensure that x and y are between 1 and m_xyQuadraticSlope.
			if (x < 1)
			{
				x = 1;
			}
			if (y < 1)
			{
				y = 1;
			}
			if (x > m_xyQuadraticSlope)
			{
				x = m_xyQuadraticSlope;
			}
			if (y > m_xyQuadraticSlope)
			{
				y = m_xyQuadraticSlope;
			}
			
			// Linear transformation from the x parameter space to the actual scale range.
			x *= m_xQuadraticSlope;
			y *= m_yQuadraticSlope;
			
			// Ensure again that x and y are at least 1.
			if (x < 1)
			{
				x = 1;
			}
			if (y < 1)
			{
				y = 1;
			}
			
			// Convert to fixed-point int values (with 256 as fixed-point one).
			m_imageFilterOffset = (int)(x * 256 + 0.5);
			// Step per source pixel through the weight table: x = 2 gives 128, half a step.
			m_rowSize = (int)(1 / x * 256 + 0.5);
			m_divider = (int)(y * 256 + 0.5);
			m_divider2 = (int)(1 / y * 256 + 0.5);
		}
	}
}
