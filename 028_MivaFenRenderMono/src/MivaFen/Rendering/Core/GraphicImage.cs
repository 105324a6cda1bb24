/*
 * Wraps a rendering surface with the settings needed to draw it as an image. When the surface is
 * an ImageRenderingSurface, the constructor copies its interpolation flag and chroma-key mask.
 * IsPrepared starts false and is only changed by whoever sets it.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class GraphicImage
	{
		[EditorBrowsable( EditorBrowsableState.Never )]
		public GraphicImage( PdfRenderingSurface image )
		{
			m_image = image;
			// For any surface that is not an ImageRenderingSurface the cast yields null, so
			// Interpolate stays false and ChromaKeyMask stays null.
			ImageRenderingSurface irs = image as ImageRenderingSurface;
			if( irs != null )
			{
				Interpolate = irs.Interpolate;
				ChromaKeyMask = irs.VisualImage.ChromaKeyMask;
			}
			// Set explicitly so a new wrapper always reports unprepared, whatever the surface.
			IsPrepared = false;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfRenderingSurface Image
		{
			get
			{
				return m_image;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "value" );

				m_image = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public int[] ChromaKeyMask
		{
			get
			{
				return m_colorKeyMask;
			}
			set
			{
				m_colorKeyMask = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool Interpolate
		{
			get
			{
				return m_interpolationFlag;
			}
			set
			{
				m_interpolationFlag = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool IsPrepared
		{
			get
			{
				return m_isPrepared;
			}
			set
			{
				m_isPrepared = value;
			}
		}

		private PdfRenderingSurface m_image;

		private int[] m_colorKeyMask;

		private bool m_interpolationFlag;

		private bool m_isPrepared;
	}
}
