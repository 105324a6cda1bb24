/*
 * Records per-line pixel coverage for a horizontal region, writing each alpha into either a
 * supplied mask surface or an internal byte buffer and merging adjacent writes into runs.
 * QueueCollection is sized by ResolveReference, reset for each line by HideReference, fed by
 * AttachConfig and DetachMenuItem, and finished by DisconnectImage, which can scale each run's
 * bytes by an image mask held in a PageFactory. The run table, last written x and current y are
 * shared by these calls. With a mask surface, the writes for a line use the y set by HideReference
 * or DisconnectImage, so one of those must come first. PageFactory maps coordinates into its own
 * surface through a stored offset and width.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class QueueCollection
    {
        private int startX;         //start x coordinate of blend region
        private int capacity;       //number of allocated runs and mask bytes
        private int lastX;          //last x coordinate of current run
        private int currentY;       //current y coordinate of blend
        private int runCount;       //number of runs on current line
        private int maskOffset;     //current index in bounds mask
        /// <summary>
        /// When set, coverage bytes go into this surface instead of pathCache; each
        /// ResolveReference call replaces it.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface;
        internal bool childGenerator;      //ignore mask

        internal PageFactory uriID;       //the image mask to composite

        internal byte[] pathCache;            //bounds for image (mask or clip)
        /// <summary>
        /// Run table: the writers start at slot 1, so runs fill slots 1 through runCount and slot 0
        /// is not written by them.
        /// </summary>
        internal AddinList[] lastHandler;
        internal int wrapperCollection;

        internal QueueCollection()
        {
            startX = 0;
            capacity = 0;
            // The sentinel is far beyond any real x, so the first write of a line can never match
            // lastX + 1 and always opens a new run.
            lastX = 0x7ffffff0;
            pathCache = null;
            lastHandler = null;
            runCount = 0;
            maskOffset = 0;
        }

        internal void ResolveReference(int startX, int endX, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
        {
            this.maskSurface = mask;
            maskOffset = 0;
            // For example, startX 10 and endX 19 ask for 11 slots, one more than the ten pixels,
            // leaving room for the unused slot 0.
            int num = endX - startX + 2;
            if (num > this.capacity)
            {
                // On growth the byte buffer is replaced rather than copied, and it stays null when
                // a mask surface is given; only the run table keeps its old entries.
                pathCache = mask == null ? new byte[num] : null;
                AddinList[] list = new AddinList[num];
                if (lastHandler == null)
                {
                    lastHandler = list;
                }
                else
                {
                    Array.Copy((Array)lastHandler, (Array)list, lastHandler.Length);
                    lastHandler = list;
                }
                // Only the newly added slots get fresh AddinList objects; copied slots keep their
                // existing objects.
                for (int i = this.capacity; i < num; i++)
                {
                    lastHandler[i] = new AddinList();
                }
                this.capacity = num;
            }
            else
            {
                // A smaller region can reuse the arrays, but still needs a byte buffer if the
                // previous call used a mask surface and left pathCache null.
                if (pathCache == null && mask == null)
                {
                    pathCache = new byte[this.capacity];
                }
            }
            // Resetting lastX and runCount discards any runs left from a previous region.
            this.lastX = 0x7ffffff0;
            this.startX = startX;
            runCount = 0; //current run we are blending with
        }

        internal void AttachConfig(int x, int alpha)
        {
            // childGenerator forces full coverage for every pixel written.
            if (childGenerator)
                alpha = 255;
            x -= this.startX;   //make it relative to the start of the region

            if (maskSurface != null)
            {
                // The mask's X1 is shifted by startX so that its bounds use the same
                // region-relative x as the pixel.
                int index = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - this.startX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                byte[] lineScan = maskSurface.GetMaskLine(x, currentY);
                lineScan[index] = (byte)alpha;
            }
            else
            {
                pathCache[maskOffset + x] = (byte)alpha;
            }

            // With startX 10, pixels at 10, 11 and 13 become 0, 1 and 3: run 1 starts at 0 and
            // grows to length 2, then 3 opens run 2.
            if (x == lastX + 1) //same run?
            {
                lastHandler[runCount].activeLock++;                        //just add to length.
            }
            else //next run, add a fresh entry
            {
                runCount++;
                // previousOutput keeps the absolute x and lastNames the relative x;
                // DisconnectImage reads the one matching its buffer.
                lastHandler[runCount].previousOutput = x + this.startX;
                lastHandler[runCount].activeLock = 1;
                lastHandler[runCount].lastNames = x;
            }
            lastX = x;
        }

        internal void DetachMenuItem(int x, int length, int alpha)
        {
            if (childGenerator)
                alpha = 255;

            x -= this.startX;   //make it relative to the start of the region

            if (maskSurface != null)
            {
                int maskIndex = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - this.startX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);

                byte[] lineScan = maskSurface.GetMaskLine(x, currentY);

                // The whole span is passed to PartitionInvoker.FindView, starting at the mask
                // index for its first pixel.
                PartitionInvoker.FindView(lineScan, maskIndex, (byte)alpha, length);
            }
            else
            {
                PartitionInvoker.FindView(pathCache, maskOffset + x, (byte)alpha, length);
            }

            if (x == this.lastX + 1) //same run?
            {
                lastHandler[runCount].activeLock += length;      //just add to length.
            }
            else                 //next run, add a fresh entry
            {
                runCount++;
                lastHandler[runCount].previousOutput = x + this.startX;
                lastHandler[runCount].activeLock = length;
                lastHandler[runCount].lastNames = x;
            }

            // lastX becomes the span's last pixel, so a span at relative 5 with length 3 sets
            // lastX to 7 and a later write at 8 joins the same run.
            this.lastX = x + length - 1;
        }

        internal void DisconnectImage(int y)
        {
            currentY = y;
            // With no image mask attached, the line's coverage stays as written.
            if (uriID != null)
            {
                if (maskSurface != null)
                {
                    for (int n = 1; n <= LoadNetwork(); n++)
                    {
                        // This branch passes the absolute run start with the unshifted
                        // MaskBounds.X1.
                        int maskLineIndex = maskSurface.GetIndexForPixel(lastHandler[n].previousOutput, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                        byte[] maskLineScanBuffer = maskSurface.GetMaskLine(lastHandler[n].previousOutput, y);

                        int imageLineIndex = uriID.ProcessDockingPane(lastHandler[n].previousOutput, y);
                        byte[] imageLineBuffer = uriID.ShowQueue(y);

                        // (255 + a * b) >> 8 approximates a * b / 255: 255 and 255 give 255, 128
                        // and 255 give 128, and 0 with anything gives 0.
                        for (int i = 0; i < lastHandler[n].activeLock; i++)
                            maskLineScanBuffer[maskLineIndex + i] = (byte)(
                            (255 + maskLineScanBuffer[maskLineIndex + i] * imageLineBuffer[imageLineIndex + i]) >> 8);
                    }
                }
                else
                {
                    for (int n = 1; n <= LoadNetwork(); n++)
                    {
                        int imageLineIndex = uriID.ProcessDockingPane(lastHandler[n].previousOutput, y);
                        byte[] imageLineBuffer = uriID.ShowQueue(y);

                        // The byte buffer is indexed by the run's region-relative start rather
                        // than its absolute x.
                        for (int i = 0; i < lastHandler[n].activeLock; i++)
                            pathCache[maskOffset + lastHandler[n].lastNames + i] = (byte)(
                            (255 + pathCache[maskOffset + lastHandler[n].lastNames + i] * imageLineBuffer[imageLineIndex + i]) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new line by clearing runs and setting y, without reallocating or clearing the
        /// byte buffer.
        /// </summary>
        internal void HideReference(int y)
        {
            lastX = 0x7ffffff0;
            runCount = 0;
            currentY = y;
        }

        internal int ShowDatabase { get { return currentY; } }

        /// <summary>
        /// Runs are numbered from 1, so loops over them run up to and including this count.
        /// </summary>
        internal int LoadNetwork()
        {
            return runCount;
        }
    } //end blend

    internal class PageFactory
    {
        private int offsetX;
        private int offsetY;
        private int width;
        private int height;
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface rootSession;		   //contain the image data

        internal PageFactory()
        {
            offsetX = 0;
            offsetY = 0;
            width = 0;
            height = 0;
            rootSession = null;
        }

        internal PageFactory(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, int offsetX, int offsetY, int width, int height)
        {
            RebuildAddin(surface, offsetX, offsetY, width, height);
        }

        internal int ProcessDockingPane(int x, int y)
        {
            // Index lookup is delegated to the surface, using this wrapper's offsets and row
            // width.
            return rootSession.GetIndexForPixel(x, y, this.offsetX, this.offsetY, width);
        }

        internal byte[] ShowQueue(int y)
        {
            // The surface receives the requested row and the stored vertical offset.
            return rootSession.GetMaskLine(y, offsetY);
        }

        internal void RebuildAddin(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, int offsetX, int offsetY, int width, int height)
        {
            this.rootSession = surface;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.width = width;
            this.height = height;
        }
    }
}
