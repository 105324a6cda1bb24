/*
 * Holds the measure dictionary that subclasses read and write, and picks the subclass for a parsed
 * dictionary by its Subtype name; the public constructor starts a new dictionary tagged with its
 * Type.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents a base measure.
	/// </summary>
	public abstract class PdfMeasure
	{
		protected PdfCosDictionary cosMeasure;

		internal PdfCosDictionary CosDictionary
		{
			get { return cosMeasure; }
			set { cosMeasure = value; }
		}

		/// <summary>
		/// Constructs new instance of the PdfMeasure class.
		/// </summary>
		public PdfMeasure()
		{
			cosMeasure = new PdfCosDictionaryContainer();
			cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}

		/// <summary>
		/// Returns null when Subtype is absent, is not a name, or differs from the single value
		/// checked; callers must handle a null result.
		/// </summary>
		internal static PdfMeasure FromCosDictionary(PdfCosDictionary cosDictionary)
		{
			PdfMeasure result = null;
			PdfCosName subtype = cosDictionary[PdfNames.Subtype] as PdfCosName;
			if (subtype != null)
			{
				if (subtype.Value == Win.ActivatorEditor.ConnectActivity(23533))
				{
					result = new PdfGeospatialMeasure(cosDictionary);
				}
			}
			return result;
		}
	}
}
