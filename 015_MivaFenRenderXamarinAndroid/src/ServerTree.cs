/*
 * Drives scanline rendering once scanner.AddMenuItem returns true: the scanline is reset to the
 * scanner's range and filled row by row, and each row goes to the renderer. QuoteStub hands whole
 * rows to RebuildView. AllocateToolbox first resets the accumulator, then for each row has it
 * write each span's coverage into one shared array that the renderer reads next.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ServerTree
    {

        /// <summary>
        /// Scratch array of 0x8000 coverage values reused for every span, so each span is handed to
        /// the renderer before the next one overwrites it.
        /// </summary>
        private int[] coverage;

        internal ServerTree()
        {
            coverage=new int[0x8000];
        }


        internal void QuoteStub(ReferenceStream scanner, PageService scanline, EditorList renderer, bool option)
        {
            if (scanner.AddMenuItem())
            {
                scanline.CloseDisk(scanner.versionCount.versionHandle, scanner.versionCount.outputAvailable);

                while (scanner.SearchImage(scanline, option))
                {
                    renderer.RebuildView(scanline);
                }
            }
        }

        internal void AllocateToolbox(ReferenceStream scanner, PageService scanline, EditorList renderer, EmulatorDesigner accumulator)
        {
            if (scanner.AddMenuItem())
            {
                scanline.CloseDisk(scanner.versionCount.versionHandle, scanner.versionCount.outputAvailable);
                accumulator.ConnectStream();

                while (scanner.SearchImage(scanline, false))
                {
                    QuoteTreeNode(scanline, renderer, accumulator);
                }
            }
        }

        internal void QuoteTreeNode(PageService scanline, EditorList renderer, EmulatorDesigner accumulator)
        {
            int count=scanline.QuoteDialog();

            // Reads spans from index 1 through the count JoinTemplate returns. Each span's
            // fontCache is passed as its x, lastHandler as its length and pathList as its flags,
            // and the row value from QuoteDialog is passed as y.
            for (int i=scanline.JoinTemplate(), j=1; j <= i; j++)
            {
                accumulator.ExitOutline(this.coverage, 0, scanline.lockHeader[j].fontCache, count, scanline.lockHeader[j].lastHandler);
                renderer.DisableDockingPane(scanline.lockHeader[j].fontCache, count, scanline.lockHeader[j].lastHandler, this.coverage, 0, scanline.reasonSet, scanline.lockHeader[j].pathList);
            }
        }

    }

}
