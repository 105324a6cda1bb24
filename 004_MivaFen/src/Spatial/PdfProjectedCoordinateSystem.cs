using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Projected coordinate system uses projection, usually offset-north-ease projection, to represents 3d curve part of the earth in 2d cartesian coordinate system of 2d plane. It is easier to perform 2d calculations and map making.
    /// </summary>
    public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
    {
        /// <summary>
        /// Creates instance of <see cref="PdfProjectedCoordinateSystem"/> class.
        /// </summary>
        public PdfProjectedCoordinateSystem()
        {
            // The type entry marks the dictionary as a projected system.
            cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
        }

        /// <summary>
        /// Wraps an existing dictionary as is, without setting its type entry.
        /// </summary>
        internal PdfProjectedCoordinateSystem(PdfCosDictionary coordinateSystem)
        {
            cosCoodinateSystem = coordinateSystem;
        }
    }
}
