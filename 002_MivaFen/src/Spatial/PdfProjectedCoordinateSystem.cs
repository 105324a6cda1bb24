using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents a projected coordinate system dictionary (PDF32000-1:2008 12.9.5.1).
    /// </summary>
    public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
    {
        /// <summary>
        /// Initializes new instance of the PdfProjectedCoordinateSystem class.
        /// </summary>
        public PdfProjectedCoordinateSystem()
            : base()
        {
            // Only the default constructor sets Type. A wrapped dictionary keeps the Type it was
            // read with.
            this.cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
        }

        internal PdfProjectedCoordinateSystem(PdfCosDictionary dictionary)
            : base()
        {
            // Replaces the dictionary the base constructor set up, so this object reads and writes
            // the caller's dictionary directly.
            this.cosCoodinateSystem = dictionary;
        }
    }
}
