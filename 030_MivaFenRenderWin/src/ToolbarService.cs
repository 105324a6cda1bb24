using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class ToolbarService : ContextEditor
    {
        /// <summary>
        /// One entry per pixel.
        /// </summary>
        internal ToolbarService(PdfVisualImage activeManager, DeviceInvoker dataPosition, byte nextFilter)
            : base(activeManager, dataPosition, activeManager.Palette, nextFilter)
        {
            this.versionCollection = 1;
        }

        internal override int ViewDevice(int activeManager, int dataPosition)
        {
            // No clamping is done, so x and y must already lie inside the image. The first strip
            // is read row by row.
            return (this.syncObjectDisposed.ImageStream as Core.PdfImageStream).Strips[0][dataPosition * this.syncObjectDisposed.Width + activeManager];
        }
    }
}
