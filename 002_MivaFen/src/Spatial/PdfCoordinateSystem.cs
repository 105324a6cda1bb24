using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents the base class for PDF Coordinate Systems.
	/// </summary>
	public abstract class PdfCoordinateSystem
	{
		/// <summary>
		/// Represents the coordinate system dictionary that is stored in the PDF.
		/// </summary>
		protected PdfCosDictionary cosCoodinateSystem;
        /// <summary>
        /// Initializes a new instance of the PdfCoordinateSystem class.
        /// </summary>
        public PdfCoordinateSystem()
        {
            cosCoodinateSystem = new PdfCosDictionary();
        }
        internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosCoodinateSystem;
			}
		}
        /// <summary>
        /// Gets or sets European Petroleum Survey Group (EPSG) code that defines the geographic coordinate system.
        /// </summary>
        /// <value>
        /// EPSG code.
        /// </value>
        public int EPSG
		{
			get
			{
				// Returns 0 when the dictionary has no EPSG entry.
				return cosCoodinateSystem.GetKeyValueAsInteger("/EPSG", 0);
			}
			set
			{
				cosCoodinateSystem[PdfNames.EPSG] =
                    new PdfCosNumber(value);
			}
		}
        /// <summary>
        /// Gets or sets well-known text that defines the geographic coordinate system.
        /// </summary>
        /// <value>
        /// Well-known text that defines geographic coordinate system.
        /// </value>
        public string WellKnownText
		{
			get
			{
				// Returns null when no WKT entry is stored.
				return cosCoodinateSystem.GetKeyValueAsString("/WKT", null);
			}
			set
			{
				if (value != null)
				{
					cosCoodinateSystem[PdfNames.WKT] =
                    new PdfCosString(value);
				}
				else
				{
                    // Assigning null is how a key is cleared in this dictionary.
                    cosCoodinateSystem[PdfNames.WKT] = null;
				}
			}
		}

		/// <summary>
		/// Builds the wrapper from the Type name. Returns null when Type is missing, is not a name,
		/// or is neither GEOGCS nor PROJCS.
		/// </summary>
		internal static PdfCoordinateSystem CreateCoordinateSystem(PdfCosDictionary
		dictionary)
		{
			PdfCoordinateSystem coordinateSystem = null;
			PdfCosName pdfCosName = dictionary[PdfNames.Type] as
				PdfCosName;
			if (pdfCosName != null)
			{
				if (pdfCosName.Value == "/GEOGCS")
				{
					// The wrapper shares the dictionary it is given, so later setters change that
					// same PDF object.
					coordinateSystem = new PdfGeographicCoordinateSystem(dictionary);
				}
				else if (pdfCosName.Value == "/PROJCS")
				{
					coordinateSystem = new PdfProjectedCoordinateSystem(dictionary);
				}
			}
			return coordinateSystem;
		}
	}
}
