using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents a GEOGCS geographic coordinate system.
	/// </summary>
	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Initialize new instance of the PdfGeographicCoordinateSystem class.
		/// </summary>
		public PdfGeographicCoordinateSystem()
		{
			// The Type entry is what FromCosDictionary checks to rebuild this class when reading.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
		}

		internal PdfGeographicCoordinateSystem(PdfCosDictionary cosDictionary)
		{
			// Wraps the existing dictionary without copying, so edits go straight into the
			// document's object.
			cosCoodinateSystem = cosDictionary;
		}
	}
}
