/*
 * Drives a rasterizer sweep into a surface writer. Both entry points call SelectMemory, set up the
 * span buffer from two rasterizer values, then take one row per AllocateDevice call until it
 * returns false. ListMethod passes each row's spans to the writer as coverage. DisconnectToolbar
 * first has the DeviceHelper fill the shared int array with colors for each span, then passes
 * those colors with their coverage.
 */
namespace MivaFen.Render.Win
{
    internal class MemoryConverter
    {
        /// <summary>
        /// Color row written by DeviceHelper.JoinActivator from index 0; BuildControl reads a
        /// span's length of entries from it.
        /// </summary>
        internal int[] previousFont;

        internal MemoryConverter(int[] previousFont)
        {
            this.previousFont = previousFont;
        }

        /// <summary>
        /// idInitialized and sessionSet go to AllocateDevice as the threshold switch and the cover
        /// scale.
        /// </summary>
        internal void ListMethod(AspectEventArgs previousFont, StubHelper containerToken, ContextQueue reasonSet, bool idInitialized, double sessionSet)
        {
            if (previousFont.SelectMemory())
            {
                containerToken.ChangeContext(previousFont.timerEnabled.sessionSet, previousFont.timerEnabled.outputMap, null);
                while (previousFont.AllocateDevice(containerToken, idInitialized, sessionSet))
                {
                    reasonSet.FreeSelection(containerToken);
                }
            }
        }

        /// <summary>
        /// Calls AttachActivator on the DeviceHelper once before the first row, then sweeps with no
        /// thresholding and a cover scale of 1.0.
        /// </summary>
        internal void DisconnectToolbar(AspectEventArgs previousFont, StubHelper containerToken, ContextQueue reasonSet, DeviceHelper idInitialized)
        {
            if (previousFont.SelectMemory())
            {
                containerToken.ChangeContext(previousFont.timerEnabled.sessionSet, previousFont.timerEnabled.outputMap, null);
                idInitialized.AttachActivator();
                while (previousFont.AllocateDevice(containerToken, false, 1.0))
                {
                    CleanSelection(containerToken, reasonSet, idInitialized);
                }
            }
        }

        /// <summary>
        /// For each span of the current row, colors are generated for the span's x, row and length,
        /// then blended with the span's coverage bytes.
        /// </summary>
        internal void CleanSelection(StubHelper previousFont, ContextQueue containerToken, DeviceHelper reasonSet)
        {
            int y = previousFont.LoadActivator;
            int num = previousFont.DetachControl();
            for (int i = 1; i <= num; i++)
            {
                reasonSet.JoinActivator(this.previousFont, 0, previousFont.reasonCount[i].previousFont, y, previousFont.reasonCount[i].containerToken);
                containerToken.BuildControl(previousFont.reasonCount[i].previousFont, y, previousFont.reasonCount[i].containerToken, this.previousFont, 0, previousFont.lastMessage, previousFont.reasonCount[i].reasonSet);
            }
        }
    }
}
