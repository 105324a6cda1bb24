using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents geographic coordinate system based on latitude and longitude.
	/// </summary>
	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		#region .ctor

		/// <summary>
		/// Creates new instance of PdfGeographicCoordinateSystem class.
		/// </summary>
		public PdfGeographicCoordinateSystem()
		{
			// A new geographic system is tagged with its type so that FromCosDictionary can
			// recognise it after loading.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
		}

		internal PdfGeographicCoordinateSystem(PdfCosDictionary cosCoodinateSystem)
		{
			// Wraps the parsed dictionary as is, without adding or checking the Type entry.
			this.cosCoodinateSystem = cosCoodinateSystem;
		}
		#endregion
	}
}
