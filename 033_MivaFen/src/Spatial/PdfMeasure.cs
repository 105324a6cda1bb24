/*
 * Base wrapper for a measure dictionary. The public constructor creates a dictionary typed
 * Measure, and subclasses work on it through the protected field. RemoveProject returns a
 * PdfGeospatialMeasure for Subtype /GEO and null for anything else.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using System;

namespace MivaFen.Spatial
{
    public abstract class PdfMeasure
    {
        protected PdfCosDictionary cosMeasure;

        public PdfMeasure()
        {
            cosMeasure = new PdfCosDictionaryContainer();
            cosMeasure[PdfNames.Type] = PdfNames.Measure;
        }

        internal PdfCosDictionary Allocate
        {
            get { return cosMeasure; }
            set { cosMeasure = value; }
        }

        internal static PdfMeasure RemoveProject(PdfCosDictionary cosDictionary)
        {
            PdfMeasure measure = null;

            PdfCosName subtype = cosDictionary[PdfNames.Subtype] as PdfCosName;
            if (subtype != null)
            {
                if (subtype.Value == "/GEO") // Geospatial PDF
                {
                    measure = new PdfGeospatialMeasure(cosDictionary);
                }
            }

            return measure;
        }
    }
}
