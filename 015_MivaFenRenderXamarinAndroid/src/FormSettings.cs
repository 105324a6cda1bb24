/*
 * Writes spans into a strip surface whose Bitmap holds one int array per row. A row is picked by
 * subtracting Bounds.Y1 and a column by subtracting Bounds.X1. Every write goes through the
 * inherited valuesMap.ToggleTemplate, and packed colours are passed as they are.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class FormSettings : PackageTree
    {
        private PdfStripRenderingSurface<int> userDataPosition;

        internal FormSettings(PdfStripRenderingSurface<int> windowCount)
        {
            userDataPosition = windowCount;
        }

        internal override void RebuildQueue(ConfigAttribute windowCount)
        {
            int destY = windowCount.DeletePage;
            int logSet = windowCount.HidePane();
            for (int activeLog = 1; activeLog <= logSet; activeLog++)
            {
                PackageEditor userDataPosition = windowCount.reasonList[activeLog];
                valuesMap.ToggleTemplate(this.userDataPosition.Bitmap[destY - this.userDataPosition.Bounds.Y1], userDataPosition.windowCount - this.userDataPosition.Bounds.X1, userDataPosition.logSet, windowCount.filterCollection, windowCount.timerCache, userDataPosition.activeLog);
            }
        }

        internal override void AllocatePath(int windowCount, int logSet, int activeLog, int[] userDataPosition, int generatorToken, byte[] valuesMap, int containerEnabled)
        {
            // Colours are forwarded without conversion, together with their start offset
            // generatorToken, because the target rows already store ints.
            this.valuesMap.ToggleTemplate(this.userDataPosition.Bitmap[logSet - this.userDataPosition.Bounds.Y1], windowCount - this.userDataPosition.Bounds.X1, activeLog, userDataPosition, generatorToken, valuesMap, containerEnabled);
        }

        /// <summary>
        /// Copies generatorToken rows of userDataPosition pixels from a source int strip surface,
        /// starting at source row activeLog and column logSet, to row containerEnabled and column
        /// valuesMap here, through a mask.
        /// </summary>
        internal override void DeleteDockingPane(PdfRenderingSurface windowCount, int logSet, int activeLog, int userDataPosition, int generatorToken, int valuesMap, int containerEnabled, IMaskRenderingSurface nameCount, int rootGenerator)
        {
            int[][] timerCache = ((PdfStripRenderingSurface<int>)windowCount).Bitmap;
            int filterCollection = logSet;
            int commandLine = 0;

            byte[][] maskRows;
            // With no mask, one row of 255s as wide as the source is built and commandLine stays
            // 0, so maskRows[row * 0] reuses that row for every row from offset 0. With a mask,
            // commandLine is 1, so row n reads mask row n at column logSet.
            if (nameCount == null)
            {
                rootGenerator = 0;
                filterCollection = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[windowCount.containerEnabled];
                for (int lineHelper = 0; lineHelper < windowCount.containerEnabled; lineHelper++)
                    maskRows[0][lineHelper] = 255;
            }
            else
            {
                commandLine = 1;
                maskRows = ((PdfGray8StripRenderingSurface)nameCount).Bitmap;
            }

            // Source rows are indexed relative to the source's Bounds.Y1, while the column logSet
            // is passed as given.
            for (int row = 0; row < generatorToken; row++)
                this.valuesMap.ToggleTemplate(this.userDataPosition.Bitmap[row + containerEnabled - this.userDataPosition.Bounds.Y1], valuesMap - this.userDataPosition.Bounds.X1, userDataPosition, timerCache[row + activeLog - windowCount.Bounds.Y1], logSet, maskRows[row * commandLine], filterCollection);
        }
    }
}
