/*
 * Drives scanline filling for a rasterizer, using one shared int row buffer for pixel data. Each
 * fill method first checks GenerateToolbar, sets the scanline up with ExitAssembly from the
 * rasterizer's nextId fields, and then pulls scanlines with SplitSymbol until it returns false.
 * FindBitmap hands each scanline straight to the renderer's AttachLine. ConnectConnection first
 * prepares the image source with InsertSelection, then sends each scanline to ExitDialog, which
 * fills the buffer from the image and blends it through the renderer's Join.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class DockingPaneQueue
    {
        /// <summary>
        /// Reused for every run from index 0, so it must hold at least as many pixels as the
        /// longest run.
        /// </summary>
        internal int[] captionLength;

        internal DockingPaneQueue(int[] pixels)
        {
            this.captionLength = pixels;
        }

        internal void FindBitmap(IconDesigner rasterizer, ConnectionInfo scanline, SolutionLayout renderer, bool flag)
        {
            {
                if (rasterizer.GenerateToolbar())
                {
                    scanline.ExitAssembly(rasterizer.nextId.childCategory, rasterizer.nextId.managerCache, null);
                    // The caller's flag goes to SplitSymbol as given; ConnectConnection passes
                    // false instead.
                    while (rasterizer.SplitSymbol(scanline, flag))
                    {
                        renderer.AttachLine(scanline);
                    }
                }
            }
        }

        internal void ConnectConnection(IconDesigner rasterizer, ConnectionInfo scanline, SolutionLayout renderer, StoreSettings imageSource)
        {
            {
                if (rasterizer.GenerateToolbar())
                {
                    scanline.ExitAssembly(rasterizer.nextId.childCategory, rasterizer.nextId.managerCache, null);
                    imageSource.InsertSelection();
                    while (rasterizer.SplitSymbol(scanline, false))
                    {
                        ExitDialog(scanline, renderer, imageSource);
                    }
                }
            }
        }

        internal void ExitDialog(ConnectionInfo scanline, SolutionLayout renderer, StoreSettings imageSource)
        {
            {
                // CheckSolution gives the row y shared by all runs of this scanline.
                int _outer = scanline.CheckSolution;
                int _repeatInner = scanline.BatchBuildDeployment();
                // Runs are indexed from 1 through the count returned by BatchBuildDeployment,
                // inclusive.
                for (int _inner = 1; _inner <= _repeatInner; _inner++)
                {
                    // Each run supplies its start x (captionLength), its pixel count (previousUrl)
                    // and an offset into the scanline's currentOptions mask (childCancel).
                    imageSource.ListDockingPane(captionLength, 0, scanline.logAvailable[_inner].captionLength, _outer, scanline.logAvailable[_inner].previousUrl);
                    renderer.Join(scanline.logAvailable[_inner].captionLength, _outer, scanline.logAvailable[_inner].previousUrl, captionLength, 0, scanline.currentOptions, scanline.logAvailable[_inner].childCancel);
                }
            }
        }
    }
}
