using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents the base class for PDF Measure.
	/// </summary>
	public abstract class PdfMeasure
	{
		/// <summary>
		/// Represents the measure dictionary that is stored in the PDF.
		/// </summary>
		protected PdfCosDictionary cosMeasure;
		/// <summary>
		/// Initializes a new instance of the PdfMeasure class.
		/// </summary>
		public PdfMeasure()
		{
            // Every measure starts with Type Measure; subclasses add their Subtype in their own
            // constructors.
            cosMeasure = new PdfCosDictionaryContainer();
            cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosMeasure;
			}
			set
			{
				cosMeasure = value;
			}
		}

		/// <summary>
		/// Returns null for any Subtype other than GEO, or when Subtype is missing.
		/// </summary>
		internal static PdfMeasure CreateMeasure(PdfCosDictionary dictionary)
		{
			PdfMeasure measure = null;
			PdfCosName pdfCosName = dictionary[PdfNames.Subtype] as
				PdfCosName;
			if (pdfCosName != null)
			{
				if (pdfCosName.Value == "/GEO")
				{
					measure = new PdfGeospatialMeasure(dictionary);
				}
			}
			return measure;
		}
	}
}
