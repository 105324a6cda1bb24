using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging {
	/// <summary>
	/// Represents ordered dithering filter which accepts input in Gray8Bitmap format, casts to black and white Bitmap format with Bayer dispersed-dot 4x4 dithering pattern.
	/// </summary>
	public class PdfBayerDitheringFilter : PdfOrderedDitheringFilter {
		
		/// <summary>
		/// Initializes new instance of <see cref="PdfBayerDitheringFilter"/> class.
		/// </summary>
		public PdfBayerDitheringFilter() : base(new System.Byte[,] {{0, 192, 48, 240}, {128, 64, 176, 112}, {32, 224, 16, 208}, {160, 96, 144, 80}}) {
		}
	}
}
