/*
 * A null object whose one shared instance is returned by BatchBuildStore, and whose ResolveOutline
 * override writes nothing, while the base PdfCosNull writes the text null.
 */
using MivaFen.Xamarin.Android;
using System.ComponentModel;

namespace MivaFen.Core.Cos {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosVolatileNull : PdfCosNull {
        private static PdfCosVolatileNull dataInstance = new PdfCosVolatileNull();

        internal PdfCosVolatileNull() {
        }

        internal static PdfCosVolatileNull BatchBuildStore {
            get {
                return dataInstance;
            }
        }

        internal override void ResolveOutline(CommandConverter versionCache, long rootContainer) {
        }
    }
}
