using System;

namespace MivaFen.Destinations
{
	/// <summary>
	/// Represents base class for PdfPageDirectDestination, PdfPageNumberDestination and PdfNamedDestination definitions.
	/// </summary>
	public abstract class PdfDestination
	{
		/// <summary>
		/// The array layout is page, zoom-mode name, then mode-specific numbers; PdfPageDestination
		/// reads fixed indexes into it.
		/// </summary>
		private Core.Cos.PdfCosArray pdfCosArray;
		protected PdfDestinationType type;

		/// <summary>
		/// Initialize new instance of PdfDestination.
		/// </summary>
		public PdfDestination()
		{
			// Default is an XYZ view of a null page at left 0, top 792, zoom factor 1; 792 points
			// is the height of a US Letter page.
			pdfCosArray = new Core.Cos.PdfCosArray();
			pdfCosArray.Add(Core.Cos.PdfCosNull.Value);
			pdfCosArray.Add(Core.PdfNames.XYZ);
			pdfCosArray.Add(new Core.Cos.PdfCosNumber(0));//left
			pdfCosArray.Add(new Core.Cos.PdfCosNumber(792));// top position
			pdfCosArray.Add(new Core.Cos.PdfCosNumber(1));//zoom
		}

		/// <summary>
		/// Gets or sets pdf cos array.
		/// </summary>
		internal Core.Cos.PdfCosArray PdfCosArray
		{
			get
			{
				return pdfCosArray;
			}
			set
			{
				pdfCosArray = value;
			}
		}

		/// <summary>
		/// Gets destination type.
		/// </summary>
		public PdfDestinationType Type
		{
			get
			{
				return type;
			}
		}
	}
}
