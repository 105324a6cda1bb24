/*
 * Wraps a geographic coordinate system. The public constructor tags a new dictionary with Type
 * GEOGCS, and the internal one adopts a parsed dictionary.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Contents;
using MivaFen.Core;
using MivaFen.Graphics;
using System;

namespace MivaFen.Spatial
{
    public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
    {
        public PdfGeographicCoordinateSystem()
            :base()
        {
            cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
        }

        /// <summary>
        /// The implicit base constructor first builds an empty dictionary, which the assignment
        /// below discards.
        /// </summary>
        internal PdfGeographicCoordinateSystem(PdfCosDictionary cosDictionary)
        {
            this.cosCoodinateSystem = cosDictionary;
        }
    }
}
