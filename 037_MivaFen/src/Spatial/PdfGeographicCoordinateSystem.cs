/*
 * Wraps a coordinate-system dictionary, either newly created with Type set to GEOGCS or adopted
 * from an existing dictionary, whose EPSG and WKT entries the base class reads and writes.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Class defines geographic coordinate systems
	/// </summary>
	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfGeographicCoordinateSystem()
        {
            cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
        }

		internal PdfGeographicCoordinateSystem(PdfCosDictionary cosDictionary)
        {
			cosCoodinateSystem = cosDictionary;
		}
	}
}
