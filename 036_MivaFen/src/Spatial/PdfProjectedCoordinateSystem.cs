/*
 * A coordinate system whose base dictionary is either new with Type PROJCS or adopted from
 * existing data.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
    {
        public PdfProjectedCoordinateSystem()
        {
            this.cosCoodinateSystem[Core.PdfNames.Type] = Core.PdfNames.PROJCS;
        }

        internal PdfProjectedCoordinateSystem(PdfCosDictionary coordinateSystemDictionary)
        {
            base.cosCoodinateSystem = coordinateSystemDictionary;
        }

    }
}
