using System;
#if SharedLibrary
using MivaFen.Rendering;
#endif
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class DatabaseLoader : Editor
    {
        private int syncObjectSet;

        internal DatabaseLoader(PdfBlackWhiteStripRenderingSurface valueProvider)
            : base(valueProvider)
        {
            this.handlerSet = (valueProvider.Width + 7) / 8 * valueProvider.Height;
        }

        internal int PrintRegistry
        {
            get
            {
                return this.syncObjectSet;
            }

            set
            {
                this.syncObjectSet = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.handlerSet == 0 || this.filterList == this.handlerSet)
            {
                return 0;
            }

            int length = (int)Math.Min(this.handlerSet - this.filterList, count);

            byte[][] bmp = (this.userDataInitialized as PdfBlackWhiteStripRenderingSurface).Bitmap;

            int idx = (int)(this.filterList / this.PrintRegistry);
            int offsetEx = (int)(this.filterList % this.PrintRegistry);

            this.filterList += length;

            int copyLength;
            int remaining = length;
            while (remaining > 0)
            {
                copyLength = Math.Min(remaining, this.PrintRegistry - offsetEx);
                Array.Copy(bmp[idx], offsetEx, buffer, offset, copyLength);
                remaining -= this.PrintRegistry - offsetEx;
                idx++;
                offsetEx = 0;
                offset += copyLength;
            }

            return length;
        }
    }
}
