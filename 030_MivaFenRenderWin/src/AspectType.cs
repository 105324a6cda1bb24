/*
 * Fills a run of 32-bit pixels by sampling an indexed image. For each output pixel the parentTimer
 * object yields a fixed-point source position. That position is clamped to the image, turned into
 * a palette index by ShowDockingPane, and packed from four palette bytes. Subclasses supply the
 * index lookup; the base lookup gives index 0 for every position.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    class AspectType : ViewScope
    {
        byte[] firstKeywords;

        internal AspectType(PdfVisualImage userDataCollection, WindowEditor urlDisposed, byte[] valuesAvailable, byte captionSet) 
            : base(userDataCollection, urlDisposed, captionSet)
        {
            this.currentCategory = 1;
            this.firstKeywords = valuesAvailable;
        }

        internal virtual int ShowDockingPane(int userDataCollection, int urlDisposed)
        {
            return 0;
        }

        internal override void ShowMenuItem(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, int parentWrapper)
        {
            // Places parentTimer at the run start, shifted by childOutput and rootLog, for
            // parentWrapper pixels.
            this.parentTimer.EditMethod(valuesAvailable + this.childOutput, captionSet + this.rootLog, parentWrapper);

            int width = this.outputPosition.Width;
            int height = this.outputPosition.Height;

            // As a do-while, the loop writes at least one pixel even when parentWrapper is 0 or
            // less.
            do
            {
                int xf = 0;
                int yf = 0;
                this.parentTimer.BuildReference(ref xf, ref yf);

                // Positions carry 8 fraction bits, so 0x1A80 gives pixel 26.
                int x = xf >> 8;
                int y = yf >> 8;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;

                if (y < 0)
                    y = 0;
                if (y >= height)
                    y = height - 1;

                // The row is counted from the opposite edge: with height 100, y 0 becomes row 99.
                int c = ShowDockingPane(x, this.outputPosition.Height - y - 1);

                // Entry c starts at byte c*4; its byte 3 becomes the top byte, followed by bytes
                // 0, 1 and 2.
                userDataCollection[urlDisposed] = (this.firstKeywords[c * 4 + 3] << 24) + (this.firstKeywords[c * 4 + 0] << 16) + (this.firstKeywords[c * 4 + 1] << 8) + (this.firstKeywords[c * 4 + 2]);
                ++urlDisposed;

                this.parentTimer = WindowEditor.DisposeDrive(this.parentTimer);
                --parentWrapper;
            }
            while (parentWrapper > 0);
        }
    }
}
