using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class ImageTree : AddinFactory
    {
        internal ImageTree(PdfVisualImage activeManager, DeviceInvoker dataPosition, byte nextFilter)
            : base(activeManager, dataPosition, nextFilter)
        {
            this.versionCollection = 4;
        }

        /// <summary>
        /// Samples a span of source pixels into an int array as packed ARGB.
        /// </summary>
        internal override void ViewOutline(int[] activeManager, int dataPosition, int nextFilter, int managerToken, int parentVersion)
        {
            // The sampler starts at the span position shifted by rootUrl and queryInstance.
            this.rootPath.BuildPage(nextFilter + this.rootUrl, managerToken + this.queryInstance, parentVersion);

            byte[] md = (this.syncObjectDisposed.ImageStream as Core.PdfImageStream).Strips[0];
            int w = this.syncObjectDisposed.Width;
            int h = this.syncObjectDisposed.Height;

            // The do/while writes one sample even when the count is 0, so callers pass at least 1.
            do
            {
                int index;
                int number = 0, modulo = 0;
                this.rootPath.ClearAssembly(ref number, ref modulo);
                // Coordinates carry 8 fraction bits. For example, 0x0A80 >> 8 gives pixel 10.
                int tempX = (number >> 8);
                int tempY = (modulo >> 8);
                // Out-of-range coordinates are clamped to the nearest edge pixel.
                if (tempX < 0) tempX = 0;
                if (tempX >= w) tempX = w - 1;
                if (tempY < 0) tempY = 0;
                if (tempY >= h) tempY = h - 1;
                // Rows are read bottom-up: with h 100, y 0 maps to stored row 99. Each pixel spans
                // versionCollection bytes.
                index = ((h - tempY - 1) * w + tempX) * this.versionCollection;
                // Stored bytes are R, G, B, A and are repacked as ARGB.
                activeManager[dataPosition] = (md[index + 3] << 24) + (md[index + 0] << 16) + (md[index + 1] << 8) + md[index + 2];
                dataPosition++;
                this.rootPath = DeviceInvoker.ShowReference(this.rootPath);
                parentVersion--;
            } while (parentVersion > 0);
        }
    }
}
