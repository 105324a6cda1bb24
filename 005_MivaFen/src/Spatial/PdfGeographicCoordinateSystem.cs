using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    ///     Represents the geographic coordinate system.
    ///     Geographic coordinate systems are based on latitude and longitude, and form the basis of a spherical co-ordinate
    ///     system.
    ///     Latitude and longitude are expressed in degree units and are based on a datum (an idealized model of the shape of
    ///     the earth).
    /// </summary>
    public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
    {
        #region Constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfGeographicCoordinateSystem" /> class.
        /// </summary>
        public PdfGeographicCoordinateSystem()
        {
            // The Type entry marks the dictionary so that NavigateProcess recreates this subclass
            // when the document is loaded.
            cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
        }

        /// <summary>
        /// The loaded dictionary is wrapped as is, and the one made by the base constructor is
        /// discarded. The Type entry is not checked or set here.
        /// </summary>
        internal PdfGeographicCoordinateSystem(PdfCosDictionary dictionary)
        {
            cosCoodinateSystem = dictionary;
        }

        #endregion
    }
}
