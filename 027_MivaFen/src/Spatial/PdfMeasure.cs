/*
 * Base for measure wrappers. A new instance starts with a dictionary typed as Measure, and
 * SelectTreeNode wraps a parsed dictionary in the geospatial subclass when its Subtype matches a
 * looked-up string, returning null otherwise.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Spatial
{
    public abstract class PdfMeasure
    {
        protected PdfCosDictionary cosMeasure;

        public PdfMeasure() {
            cosMeasure = new PdfCosDictionaryContainer();
            cosMeasure[PdfNames.Type] = PdfNames.Measure;
        }

        internal PdfCosDictionary DisposeMethod {
            get { return cosMeasure; }
            // Replaces the dictionary without rebuilding any state a subclass cached from the old
            // one.
            set { cosMeasure = value; }
        }

        internal static PdfMeasure SelectTreeNode(PdfCosDictionary dictionary) {
            PdfMeasure measure = null;
            PdfCosName name = dictionary[PdfNames.Subtype] as PdfCosName;
            if (name != null) {
                if (name.Value == ClientSettings.CloneDirectory(24044)) {
                    measure = new PdfGeospatialMeasure(dictionary);
                }
            }
            return measure;
        }
    }
}
