/*
 * Exposes a one-byte-per-pixel strip surface as a mask and fills it by copying each scan-line span
 * straight from the line's bytes into the matching row, with no blending.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono {
    internal class AspectQueue : TreeNodeProvider {
        private PdfGray8StripRenderingSurface maskSurface;

        internal AspectQueue(PdfGray8StripRenderingSurface surface) {
            maskSurface = surface;
        }

        internal override IMaskRenderingSurface ConnectControl() {
            return maskSurface;
        }

        internal override void QuoteAspect(ConnectionSettings line) {
            int y = line.SavePartition;
            int count = line.AttachActivator();

            // Spans run from index 1 through count inclusive, so entry 0 of containerList is never
            // read. BlockCopy throws if a span runs past either array.
            int i = 1;
            while (i <= count) {
                ConditionType span = line.containerList[i];
                System.Buffer.BlockCopy(line.parentAddress, span.syncObjectID,
                    maskSurface.Bitmap[(y - maskSurface.Bounds.Y1)], (span.activeNode - maskSurface.Bounds.X1), span.sessionEnabled);

                i++;
            }
        }
    }
}
