/*
 * Palette sampler that reads indices from base.@lock. It clamps x into 0 to parentReason - 1 and y
 * into 0 to currentMessage - 1, then indexes with previousColor.Width as the row stride.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class StoreLoader : TemplateLoader
    {
        internal StoreLoader(PdfVisualImage image, OptionsScope transform, ConditionFactory decoder, byte alpha) : base(image, transform, decoder, image.Palette, alpha)
        {
            this.queryToken = 1;
        }

        internal override int OpenPackage(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (x >= base.parentReason)
            {
                x = base.parentReason - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= base.currentMessage)
            {
                y = base.currentMessage - 1;
            }
            // With Width 8, x 3 and y 2, the index is 19.
            return base.@lock[(y * this.previousColor.Width) + x];
        }
    }
}
