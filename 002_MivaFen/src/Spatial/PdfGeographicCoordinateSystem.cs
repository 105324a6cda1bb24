using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents the geographic coordinate system. 
	/// </summary>
	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Initializes a new instance of the PdfGeographicCoordinateSystem class.
		/// </summary>
		public PdfGeographicCoordinateSystem()
		{
			// The default constructor writes the Type entry so that CreateCoordinateSystem maps the dictionary
			// back to this class.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
		}
		internal PdfGeographicCoordinateSystem(PdfCosDictionary dictionary)
		{
            // This replaces the dictionary made by the base constructor, which is then dropped,
            // and keeps the stored Type as it is.
            cosCoodinateSystem = dictionary;
		}
	}
}
