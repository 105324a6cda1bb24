/*
 * Turns the mapper's matrix scales into clamped 8.8 fixed-point factors and their reciprocals, and
 * keeps them in protected fields for subclasses. ToggleToolbar recomputes these fields from the
 * matrix the mapper holds when it is called.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class TeltanexSet : TextFileStream
    {
        protected ActivityToken nextHandler;
        protected int keywordsList;
        protected int currentNames;
        protected int valuesDisposed;
        protected int caption;
        private double maxScale;
        private double factorX;
        private double factorY;
        internal TeltanexSet(PdfVisualImage image, ConditionSet mapper, ActivityToken token, byte opacity)
            : base(image, mapper, opacity)
        {
            namesLength = 1;
            factorX = (factorY = 1.0);
            maxScale = 200.0;
            nextHandler = token;
        }
        internal override void ToggleToolbar()
        {
            double scaleX = nameMap.ShowCondition.XScale;
            double scaleY = nameMap.ShowCondition.YScale;
            // Caps the combined area scale at maxScale.
            if (scaleX * scaleY > maxScale)
            {
                // With XScale and YScale both 20, the product 400 exceeds 200, so scaleX becomes
                // 10. The next line divides by the updated scaleX, which leaves scaleY at 20, so
                // the product drops to exactly 200.
                scaleX = scaleX * maxScale / (scaleX * scaleY);
                scaleY = scaleY * maxScale / (scaleX * scaleY);
            }
            // Each axis is then held between 1 and 200, so shrinking transforms never produce
            // factors below one.
            if (scaleX < 1.0)
            {
                scaleX = 1.0;
            }
            if (scaleY < 1.0)
            {
                scaleY = 1.0;
            }
            if (scaleX > maxScale)
            {
                scaleX = maxScale;
            }
            if (scaleY > maxScale)
            {
                scaleY = maxScale;
            }
            scaleX *= factorX;
            scaleY *= factorY;
            // Clamped to at least 1 again after the per-axis factors are applied.
            if (scaleX < 1.0)
            {
                scaleX = 1.0;
            }
            if (scaleY < 1.0)
            {
                scaleY = 1.0;
            }
            // Stores each scale and its reciprocal in 8.8 fixed point. scaleX 10 gives 2560 and
            // 26, and scaleY 20 gives 5120 and 13.
            keywordsList = (int)(scaleX * 256.0 + 0.5);
            valuesDisposed = (int)(1.0 / scaleX * 256.0 + 0.5);
            currentNames = (int)(scaleY * 256.0 + 0.5);
            caption = (int)(1.0 / scaleY * 256.0 + 0.5);
        }
    }
}
