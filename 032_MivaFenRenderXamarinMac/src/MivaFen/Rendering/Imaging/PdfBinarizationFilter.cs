using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging {
	/// <summary>
	/// Represents base class for binarization filters used for converting image data from source colorspace to black and white colorspace (which uses only one bit per pixel).
	/// </summary>
	public abstract class PdfBinarizationFilter {
		/// <summary>
		/// Initializes new instance of <see cref="PdfBinarizationFilter"/> class.
		/// </summary>
		protected PdfBinarizationFilter() {
		}
		
		/// <summary>
		/// The base overloads do nothing; subclasses override the pair of surface types they
		/// support.
		/// </summary>
		internal virtual void ChangeNode(PdfByteRenderingSurface sourceSurface, PdfBlackWhiteRenderingSurface destinationSurface) {
		}

		internal virtual void ChangeNode(PdfGray8StripRenderingSurface sourceSurface, PdfBlackWhiteStripRenderingSurface destinationSurface) {
		}
	} // PdfBinarizationFilter	
}
