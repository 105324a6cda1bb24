/*
 * Wraps a PDF dictionary of coordinate system entries, exposing an EPSG code and well-known text
 * as properties that read and write it directly. A static factory checks an existing dictionary's
 * Type name and builds the geographic or projected subclass around it.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    public abstract class PdfCoordinateSystem
    {
        /// <summary>
        /// Shared with FreeDialog, which returns this same object, so property writes show up in
        /// the dictionary it hands out.
        /// </summary>
        protected PdfCosDictionary cosCoodinateSystem;

        public PdfCoordinateSystem()
        {
            cosCoodinateSystem = new PdfCosDictionary();
        }

        internal PdfCosDictionary FreeDialog
        {
            get { return cosCoodinateSystem; }
        }

        public int EPSG
        {
            get { return cosCoodinateSystem.PublishPartition("EPSG", 0); }
            set { cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber(value); }
        }

        public string WellKnownText
        {
            get { return cosCoodinateSystem.NavigateControl("WKT", null); }
            set
            {
                if (value != null)
                {
                    cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
                }
                else
                {
                    cosCoodinateSystem[PdfNames.WKT] = null;
                }
            }
        }

        internal static PdfCoordinateSystem OpenNode(PdfCosDictionary versionCache)
        {
            PdfCoordinateSystem result = null;
            PdfCosName pdfCosName = versionCache[PdfNames.Type] as PdfCosName;
            // Returns null when Type is missing, is not a name, or names neither kind; both
            // literals include the leading slash.
            if (pdfCosName != null)
            {
                if (pdfCosName.Value == "/GEOGCS")
                {
                    result = new PdfGeographicCoordinateSystem(versionCache);
                }
                else if (pdfCosName.Value == "/PROJCS")
                {
                    result = new PdfProjectedCoordinateSystem(versionCache);
                }
            }
            return result;
        }
    }
}
