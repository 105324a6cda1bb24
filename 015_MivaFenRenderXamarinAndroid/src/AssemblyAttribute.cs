/*
 * Fills the current shape row by row. The span source is prepared for the region that the IconType
 * reports, then each row of spans is handed to a PackageTree. PrintDevice writes coverage only.
 * ClearMemory first has a LineHelper produce colours into the shared windowCount array, and
 * AllocatePath then reads that array from offset 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class AssemblyAttribute
    {
        /// <summary>
        /// Colour buffer shared by every span. It must be long enough for the longest span, because
        /// both ListOutline and AllocatePath use it from index 0.
        /// </summary>
        internal int[] windowCount;

        internal AssemblyAttribute(int[] windowCount)
        {
            this.windowCount = windowCount;
        }

        internal void PrintDevice(IconType windowCount, ConfigAttribute logSet, PackageTree activeLog, bool userDataPosition)
        {
            if (windowCount.IncreaseEmulator())
            {
                logSet.LoadDomain(windowCount.valuesSet.generatorToken, windowCount.valuesSet.containerEnabled, null);
                while (windowCount.UnregisterClient(logSet, userDataPosition))
                    activeLog.RebuildQueue(logSet);
            }
        }

        internal void ClearMemory(IconType windowCount, ConfigAttribute logSet, PackageTree activeLog, LineHelper userDataPosition)
        {
            if (windowCount.IncreaseEmulator())
            {
                logSet.LoadDomain(windowCount.valuesSet.generatorToken, windowCount.valuesSet.containerEnabled, null);
                // BuildClient runs once, before any row and ahead of the per-span ListOutline
                // calls.
                userDataPosition.BuildClient();
                while (windowCount.UnregisterClient(logSet, false))
                    LoadControl(logSet, activeLog, userDataPosition);
            }
        }

        internal void LoadControl(ConfigAttribute windowCount, PackageTree logSet, LineHelper activeLog)
        {
            int destY = windowCount.DeletePage;
            int userDataPosition = windowCount.HidePane();
            // reasonList is read 1-based, up to HidePane(). For each span the colours must be
            // produced before AllocatePath reads them, because the next span overwrites the same
            // buffer.
            for (int generatorToken = 1; generatorToken <= userDataPosition; generatorToken++)
            {
                activeLog.ListOutline(this.windowCount, 0, windowCount.reasonList[generatorToken].windowCount, destY, windowCount.reasonList[generatorToken].logSet);
                logSet.AllocatePath(windowCount.reasonList[generatorToken].windowCount, destY, windowCount.reasonList[generatorToken].logSet, this.windowCount, 0, windowCount.timerCache, windowCount.reasonList[generatorToken].activeLog);
            }
        }
    }
}
