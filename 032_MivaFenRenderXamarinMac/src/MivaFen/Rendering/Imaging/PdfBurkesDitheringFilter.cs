using System;

namespace MivaFen.Rendering.Imaging {
	/// <summary>
	/// Represents error diffusion dithering filter by Burkes, which accepts input in Gray8Bitmap format and casts it to black and white Bitmap format using Burkes filter.
	/// </summary>
	public class PdfBurkesDitheringFilter : PdfErrorDiffusionDitheringFilter {
		
		/// <summary>
		/// Initializes new instance of <see cref="PdfBurkesDitheringFilter"/> class.
		/// </summary>
		public PdfBurkesDitheringFilter() : base(new Int32[][] { new Int32[] { 8, 4 }, new Int32[] { 2, 4, 8, 4, 2 }  }) {
		}
	}
}
