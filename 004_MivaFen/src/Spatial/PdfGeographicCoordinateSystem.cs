namespace MivaFen.Spatial
{
	using System;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Data;

	/// <summary>
	/// Represents a geographic coordinate system.
	/// </summary>
	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Initializes a new instance of the \PdfGeographicCoordinateSystem class.
		/// </summary>
		public PdfGeographicCoordinateSystem()
		{
			// The constructor with no arguments marks the dictionary as a geographic system; the
			// internal one keeps whatever type the wrapped dictionary already holds.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
		}

		internal PdfGeographicCoordinateSystem(PdfCosDictionary dictionary)
		{
			this.cosCoodinateSystem = dictionary;
		}
	}
}
