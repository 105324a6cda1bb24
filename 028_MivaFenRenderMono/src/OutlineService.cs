using System;
#if SharedLibrary
using MivaFen.Rendering;
#endif
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class OutlineService : Editor
    {
        internal OutlineService(PdfBlackWhiteRenderingSurface valueProvider) : base(valueProvider)
        {
            this.handlerSet = (valueProvider.Width + 7) / 8 * valueProvider.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.handlerSet == 0 || this.filterList == this.handlerSet)
            {
                return 0;
            }

            int n = (int)Math.Min(this.handlerSet - this.filterList, count);
            Array.Copy((this.userDataInitialized as PdfBlackWhiteRenderingSurface).Bitmap, (int)this.filterList, buffer, offset, n);
            this.filterList += n;
            return n;
        }
    }
}
