using System;

namespace MivaFen.Rendering.Imaging {
	/// <summary>
	/// Dithering filter by Bill Atkinson.
	/// </summary>
	public class PdfAtkinsonDitheringFilter : PdfErrorDiffusionDitheringFilter{
		
		/// <summary>
		/// Initializes new instance of <see cref="PdfAtkinsonDitheringFilter"/> class.
		/// </summary>
		public PdfAtkinsonDitheringFilter() : base(new Int32[][] { new Int32[] { 1, 1 }, new Int32[] { 1, 1, 1 }, new Int32[] { 1 } }) {
		}
	}
}
