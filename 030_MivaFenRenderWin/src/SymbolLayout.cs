/*
 * Copies ControlScope's coverage spans from the scope's internal buffer into the matching rows of
 * an 8-bit grayscale strip surface. ResolveStore exposes that surface as the mask surface.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Win
{
    class SymbolLayout : StubResolver
    {
        PdfGray8StripRenderingSurface parentWrapper;

        internal SymbolLayout(PdfGray8StripRenderingSurface userDataCollection)
        {
            this.parentWrapper = userDataCollection;
        }

        internal override IMaskRenderingSurface ResolveStore()
        {
            return this.parentWrapper;
        }

        internal override void EditMethod(ControlScope userDataCollection)
        {
            int cv = userDataCollection.RegisterOutline;

            int n = userDataCollection.UncheckTextFile();
            for (int i = 1; i <= n; ++i)
            {
                ServerHelper span = userDataCollection.firstKeywords[i];

                // With bounds X1 50 and Y1 100, row 105 and a span at x 60 of length 4 write row
                // 5, columns 10 to 13. The scope needs its internal buffer, so it must have been
                // set up without a mask surface.
                Buffer.BlockCopy(userDataCollection.parentMessage, span.valuesAvailable, this.parentWrapper.Bitmap[cv - this.parentWrapper.Bounds.Y1], span.userDataCollection - this.parentWrapper.Bounds.X1, span.urlDisposed);
            }
        }
    }
}
