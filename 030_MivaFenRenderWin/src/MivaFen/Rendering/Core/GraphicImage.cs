/*
 * Wraps a rendering surface together with the chroma key mask and interpolation flag taken from it
 * when it is an ImageRenderingSurface, plus a prepared flag that starts false.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicImage
	{
		private PdfRenderingSurface image;
		private int[] chromaKeyMask;
		private bool interpolate;
		private bool isPrepared;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicImage(PdfRenderingSurface image)
		{
			this.image = image;

			ImageRenderingSurface imageSurface = image as ImageRenderingSurface;

			// Other surface kinds leave chromaKeyMask null and interpolate false.
			if (imageSurface != null)
			{
				// The flag is read once here as a bool value, so later changes on the surface are
				// not seen.
				this.interpolate = imageSurface.Interpolate;
				this.chromaKeyMask = imageSurface.VisualImage.ChromaKeyMask;
			}

			this.isPrepared = false;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface Image
		{
			get
			{
				return this.image;
			}
			set
			{
				// The setter throws ArgumentNullException on null, so an image assigned through it
				// is never null.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.image = value;
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int[] ChromaKeyMask
		{
			get
			{
				return chromaKeyMask;
			}
			set
			{
				chromaKeyMask = value;
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			get
			{
				return interpolate;
			}
			set
			{
				interpolate = value;
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsPrepared
		{
			get
			{
				return isPrepared;
			}
			set
			{
				isPrepared = value;
			}
		}
	}
}
