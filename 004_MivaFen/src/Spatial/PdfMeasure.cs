namespace MivaFen.Spatial
{
	using System;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Data;

	/// <summary>
	/// Represents a measurement that is incorporated into a document interactively.
	/// </summary>
	public abstract class PdfMeasure
	{
		/// <summary>
		/// Underlying measure dictionary.
		/// </summary>
		protected PdfCosDictionary cosMeasure;

		/// <summary>
		/// Initializes a new instance of the \PdfMeasure class.
		/// </summary>
		public PdfMeasure()
		{
			// Every measure starts with a fresh dictionary; the internal subclass constructors
			// then replace it with the one read from the document.
			this.cosMeasure = new PdfCosDictionaryContainer();

			this.cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}

		internal PdfCosDictionary NavigateRegistry
		{
			get { return this.cosMeasure; }
			set { this.cosMeasure = value; }
		}

		internal static PdfMeasure RemoveStream(PdfCosDictionary dictionary)
		{
			PdfMeasure measure = null;
			PdfCosName type = dictionary[PdfNames.Subtype] as PdfCosName;
			if (type != null)
			{
				// Only the GEO subtype is known; a missing or other subtype returns null, so
				// callers must check for it.
				if (type.Value == "GEO")
				{
					measure = new PdfGeospatialMeasure(dictionary);
				}
			}

			return measure;
		}
	}
}
