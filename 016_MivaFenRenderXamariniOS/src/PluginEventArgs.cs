/*
 * Resamples a source image into a run of packed ARGB pixels by accumulating a weighted area of
 * source pixels for each destination pixel. Weights come from the short table
 * userDataCount.RegisterView. It is walked in fixed-point steps of lastVariable horizontally and
 * parentMessage vertically until the index reaches rshift << 8. Colours are read as four bytes per
 * entry from the array given to the constructor, at the index IncreaseSolution returns. That
 * method returns zero here, and a subclass can override it to supply the mapping.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PluginEventArgs : ConditionQueue
    {
        protected byte[] generatorInitialized;
        protected int nextNames;
        protected int captionHeader;
        protected byte[] fontHeader;
        protected int activeSession = 14;

        /// <summary>
        /// Caches the colour table from colorEnabled, the image's width and height, and the first
        /// strip of its stream.
        /// </summary>
        internal PluginEventArgs(PdfVisualImage nameInstance, MenuSettings queryInstance, DomainSerializer childFont, byte[] colorEnabled, byte rootCaption) : base(nameInstance, queryInstance, childFont, rootCaption)
        {
            lastId = 1;
            fontHeader = colorEnabled;
            nextNames = nameInstance.Width;
            captionHeader = nameInstance.Height;
            generatorInitialized = (nameInstance.ImageStream as Pdf.Core.PdfImageStream).Strips[0];
        }

        internal virtual Int32 IncreaseSolution(int nameInstance, int queryInstance)
        {
            return 0;
        }

        internal virtual void DetachContext(int nameInstance, int queryInstance, int childFont, int colorEnabled, byte[] rootCaption)
        {
        }

        /// <summary>
        /// Writes rootCaption pixels into nameInstance starting at index queryInstance; the
        /// do-while writes at least one pixel even when rootCaption is zero or negative.
        /// </summary>
        internal override void InsertActivator(int[] nameInstance, int queryInstance, int childFont, int colorEnabled, int rootCaption)
        {
            fontInitialized.ReplaceProcess(childFont + cancelMap, colorEnabled + lastWindow, rootCaption);
            int[] tinfo = new int[4];
            int idx = 0;
            uint rshift = userDataCount.AllocateActivity;
            // sessionLimit ends both weight-table walks; lightCache and arrayCache are half of
            // rshift scaled by cancelSet and userDataCollection, and are subtracted from each
            // start coordinate.
            var sessionLimit = ((int)rshift << 8);
            int lightCache = ((int)rshift*cancelSet) >> 1;
            int arrayCache = ((int)rshift*userDataCollection) >> 1;
            short[] tabs = userDataCount.RegisterView;
            do
            {
                fontInitialized.CloneDatabase(ref childFont, ref colorEnabled);
                childFont += sessionHandle - lightCache;
                colorEnabled += syncObjectDisposed - arrayCache;
                tinfo[0] = tinfo[1] = tinfo[2] = tinfo[3] = 8192;
                // Coordinates are 24.8 fixed point: for colorEnabled = 2624 (0x0A40), li1 = 10 and
                // the fraction is 64, so the first vertical weight index is (191 * parentMessage)
                // >> 8.
                int li1 = colorEnabled >> 8;
                int dy1 = (255 - (colorEnabled & 255)) * parentMessage >> 8;
                int ccover = 0;
                int xp1 = childFont >> 8;
                int dx1 = (255 - (childFont & 255)) * lastVariable >> 8;
                int xp1b = dx1;
                // Source rows are flipped, so row ity is fetched as captionHeader - ity - 1.
                idx = IncreaseSolution(xp1, captionHeader - li1 - 1);
                int tx = xp1;
                int ity = li1;
                while (true)
                {
                    int alpha = tabs[dy1];
                    dx1 = xp1b;
                    while (true)
                    {
                        // A tap's weight is the product of its row and column weights, rounded by
                        // adding 8192 before shifting by activeSession (14). ccover sums these
                        // weights for the division below.
                        int a1 = (alpha * tabs[dx1] + 8192) >> activeSession;
                        tinfo[0] += fontHeader[idx * 4] * a1;
                        tinfo[1] += fontHeader[idx * 4 + 1] * a1;
                        tinfo[2] += fontHeader[idx * 4 + 2] * a1;
                        tinfo[3] += fontHeader[idx * 4 + 3] * a1;
                        ccover += a1;

                        dx1 += lastVariable;
                        if (dx1 >= sessionLimit)
                            break;

                        // Step horizontally
                        tx += 1;
                        idx = IncreaseSolution(tx, captionHeader - ity - 1);
                    }
                    dy1 += parentMessage;
                    if (dy1 >= sessionLimit) break;

                    // Step vertically
                    tx = xp1;
                    ity += 1;
                    idx = IncreaseSolution(tx, captionHeader - ity - 1);
                }

                // Dividing by ccover normalises each weighted sum, and the results are then
                // clamped to 0..255.
                tinfo[0] = tinfo[0] / ccover;
                tinfo[1] = tinfo[1] / ccover;
                tinfo[2] = tinfo[2] / ccover;
                tinfo[3] = tinfo[3] / ccover;

                if (tinfo[0] < 0)
                    tinfo[0] = 0;
                if (tinfo[1] < 0)
                    tinfo[1] = 0;
                if (tinfo[2] < 0)
                    tinfo[2] = 0;
                if (tinfo[3] < 0)
                    tinfo[3] = 0;
                // Alpha is clamped before the opacity scaling below: alpha 200 with
                // propStoreHeader 128 gives (200 * 128 + 255) >> 8 = 100.
                if (tinfo[3] > 255)
                    tinfo[3] = 255;
                // Correct alpha by applying opacity factor
                tinfo[3] = tinfo[3] * propStoreHeader + 255 >> 8;
                if (tinfo[0] > 255)
                    tinfo[0] = 255;
                if (tinfo[1] > 255)
                    tinfo[1] = 255;
                if (tinfo[2] > 255)
                    tinfo[2] = 255;

                // Channel 3 goes into the top byte as alpha, followed by channels 0, 1 and 2.
                nameInstance[queryInstance] =
                    (tinfo[3] << 24) +
                    (tinfo[0] << 16) +
                    (tinfo[1] << 8) +
                    tinfo[2];

                queryInstance++;
                fontInitialized = MenuSettings.AllocateSymbol(fontInitialized);
            } while (--rootCaption > 0);
        }
    }
}
