using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents projected coordinate system.
    /// </summary>
    public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
    {
        /// <summary>
        /// Creates a new instance of <see cref="PdfProjectedCoordinateSystem"/>
        /// </summary>
        public PdfProjectedCoordinateSystem()
        {
            // Sets the coordinate system type to PROJCS on the dictionary the base class provides.
            cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
        }

        internal PdfProjectedCoordinateSystem(PdfCosDictionary dictionary)
        {
            // Wraps an existing dictionary as is; its type entry is not checked or changed.
            cosCoodinateSystem = dictionary;
        }
    }
}
