/*
 * Base for the per-line image samplers in this namespace. It holds the source image, the
 * coordinate mapping, the opacity and the half-pixel offsets. Subclasses override
 * InitializeRendering and RenderLine to fill a run of packed ARGB ints.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class BuilderSite
	{
		protected const int m_one = 256;
		protected const int m_fractionBits = 8;
		protected const int m_bytemax = 255;
		
		protected ReferenceScope m_transformation;
		protected PdfVisualImage m_imageSource;
		
		protected int m_interpolationX;
		protected int m_interpolationY;
		protected double m_nearestMapping;
		protected double m_columnMapping;
		
		protected int m_sourcePixelShift;
		protected byte m_opacity;
		
		internal BuilderSite(PdfVisualImage visualImage, ReferenceScope transform, byte opacity)
		{
			m_imageSource = visualImage;
			m_transformation = transform;
			m_opacity = opacity;
			
			// Each RenderLine shown adds these to the start line and column before calling
			// EnableXmlFile, which moves the starting point by half a unit.
			m_nearestMapping = m_columnMapping = 0.5;
			
			m_interpolationX = m_interpolationY = 128;  // Half a pixel in fixed point
		}
		
		internal ReferenceScope Transformation
		{
			get
			{
				return m_transformation;
			}
			set
			{
				m_transformation = value;
			}
		}
		
		internal PdfVisualImage Image
		{
			get
			{
				return m_imageSource;
			}
		}
		
		// This method must be called before the RenderLine() method to function correctly.
		internal virtual void InitializeRendering()
		{
			
		}
		
		/// <summary>
		/// Overrides write one ARGB int per step into buffer, starting at position and continuing
		/// for height entries.
		/// </summary>
		internal virtual void RenderLine(int[] buffer, int position, int line, int column, int height)
		{
			
		}
	}
}
