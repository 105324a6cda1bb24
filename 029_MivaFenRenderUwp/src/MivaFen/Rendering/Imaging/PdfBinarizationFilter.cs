namespace MivaFen.Rendering.Imaging
{
	/// <summary>
	/// Base class for binarization filters.
	/// </summary>
	public abstract class PdfBinarizationFilter
	{
		/// <summary>
		/// Subclasses override the Binarize pair that matches the surface kinds they
		/// support; the base versions do nothing.
		/// </summary>
		protected PdfBinarizationFilter()
		{
		}

		//------------------------------------------------------------------------
		// Summary:
		//     Binarize the image from a byte to a 1 bit per pixel format.
		//
		// Parameters:
		//   srcImage:
		//     The image to binarize.
		//
		//   destImage:
		//     The target image.
		//------------------------------------------------------------------------
		internal virtual void Binarize(RenderingSurfaces.PdfByteRenderingSurface srcImage, RenderingSurfaces.PdfBlackWhiteRenderingSurface destImage)
		{
		}

		//------------------------------------------------------------------------
		// Summary:
		//     Binarize the image from a byte to a 1 bit per pixel format.
		//
		// Parameters:
		//   srcImage:
		//     The image to binarize.
		//
		//   destImage:
		//     The target image.
		//------------------------------------------------------------------------
		internal virtual void Binarize(RenderingSurfaces.PdfGray8StripRenderingSurface srcImage, RenderingSurfaces.PdfBlackWhiteStripRenderingSurface destImage)
		{
		}
	}
}
