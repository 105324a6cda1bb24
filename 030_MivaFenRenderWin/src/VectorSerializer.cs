/*
 * Supplies one-byte-per-pixel samples from childName, clamping coordinates to the edge before
 * reading.
 */
namespace MivaFen.Render.Win
{
    internal class VectorSerializer : ProcessSettings
    {
        internal VectorSerializer(MivaFen.Content.PdfVisualImage image, DialogTree transform, PluginSettings settings, byte alpha) : base(image, transform, settings, image.Palette, alpha)
        {
            this.lastLog = 1;
        }

        /// <summary>
        /// x is clamped to 0 through lineInstance - 1 and y to 0 through parentMessage - 1, so x of
        /// -3 reads column 0. The row stride is lineMap.Width.
        /// </summary>
        internal override int FormatDialog(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (x >= this.lineInstance)
            {
                x = this.lineInstance - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= this.parentMessage)
            {
                y = this.parentMessage - 1;
            }
            return this.childName[y * this.lineMap.Width + x];
        }
    }
}
