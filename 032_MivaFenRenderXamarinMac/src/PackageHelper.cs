/*
 * Supplies HideDevice for an EditorLayout renderer built over the image palette, returning one
 * byte per pixel from addressEnabled.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageHelper : EditorLayout
    {
        internal PackageHelper(MivaFen.Content.PdfVisualImage generatorCollection, AspectType previousColor, AspectQueue lastLog, byte urlLength)
            : base(generatorCollection, previousColor, lastLog, generatorCollection.Palette, urlLength)
        {
            lockPosition = 1;
        }

        /// <summary>
        /// Clamps the column to lockEnabled - 1 and the row to cancelInitialized - 1 before
        /// indexing, so out-of-range positions repeat edge pixels. The row stride is nodeMap.Width.
        /// </summary>
        internal override int HideDevice(int generatorCollection, int previousColor)
        {
            if (generatorCollection < 0)
            {
                generatorCollection = 0;
            }

            if (generatorCollection >= lockEnabled)
            {
                generatorCollection = lockEnabled - 1;
            }

            if (previousColor < 0)
            {
                previousColor = 0;
            }

            if (previousColor >= cancelInitialized)
            {
                previousColor = cancelInitialized - 1;
            }

            return addressEnabled[previousColor * nodeMap.Width + generatorCollection];
        }
    }
}
