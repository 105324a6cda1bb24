/*
 * Holds a measure dictionary that subclasses share, created with Type Measure or swapped in
 * through CloseConnection. It also turns a parsed dictionary into a concrete measure by its
 * Subtype.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Abstract base class that represents measurement systems for map data.
	/// </summary>
	public abstract class PdfMeasure
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfMeasure()
        {
			cosMeasure = new PdfCosDictionaryContainer();
			cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}


		internal PdfCosDictionary CloseConnection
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
		/// Returns null when Subtype is absent, is not a name, or differs from the one compared
		/// value; only a geospatial measure is ever built.
		/// </summary>
		internal static PdfMeasure SelectAssistant(PdfCosDictionary cosDictionary)
		{
			PdfMeasure ms = null;

			PdfCosName subtype = cosDictionary[PdfNames.Subtype] as PdfCosName;
			if (subtype != null)
			{
				if (subtype.Value == MemoryInfo.BatchBuildMethod(23533))
				{
					ms = new PdfGeospatialMeasure(cosDictionary);
				}
			}

			return ms;
		}
	

		protected PdfCosDictionary cosMeasure;
	}
}
