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
        /// Initialize a new instance of PdfProjectedCoordinateSystem class.
        /// </summary>
        public PdfProjectedCoordinateSystem()
            : base()
        {            
            this.cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
        }

        /// <summary>
        /// Wraps an existing dictionary without setting its Type entry.
        /// </summary>
        internal PdfProjectedCoordinateSystem(PdfCosDictionary cosDictionary) 
        {            
            this.cosCoodinateSystem = cosDictionary;
        }
    }
}
