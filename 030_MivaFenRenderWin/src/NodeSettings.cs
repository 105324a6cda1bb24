/*
 * Keeps an ordered list of StoreQueue points and drops consecutive points that coincide, using
 * StoreQueue.LoadRegistry both to test each gap and to store each segment's length on its start
 * point.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal class NodeSettings
    {
        internal System.Collections.Generic.List<StoreQueue> dataSet;

        internal NodeSettings()
        {
            dataSet = new System.Collections.Generic.List<StoreQueue>();
        }

        internal void NavigateActivity(StoreQueue dataSet)
        {
            // Only the previously added point is checked here, against its predecessor; the
            // incoming point is appended unchecked and is tested on the next call.
            int keywordsList = this.dataSet.Count;
            if (keywordsList > 1)
            {
                if (!this.dataSet[keywordsList - 2].LoadRegistry(this.dataSet[keywordsList - 1]))
                    this.dataSet.RemoveAt(keywordsList - 1);
            }
            this.dataSet.Add(dataSet);
        }

        internal void AttachFile(StoreQueue dataSet)
        {
            // Overwrites the last point instead of appending, or adds it when the list is empty.
            if (this.dataSet.Count > 0)
                this.dataSet[this.dataSet.Count - 1] = dataSet;
            else
                this.dataSet.Add(dataSet);
        }

        internal void ReduceNetwork(bool dataSet)
        {
            int handlerHeader = this.dataSet.Count;
            while (handlerHeader > 1)
            {
                // Stops at the first trailing pair far enough apart; otherwise the last point
                // replaces its coincident predecessor, so the final position survives.
                if (this.dataSet[handlerHeader - 2].LoadRegistry(this.dataSet[handlerHeader - 1]))
                    break;
                StoreQueue widgetConfig = this.dataSet[handlerHeader - 1];
                this.dataSet.RemoveAt(handlerHeader - 1);
                handlerHeader = this.dataSet.Count;
                this.dataSet[handlerHeader - 1] = widgetConfig;
            }
            // When the flag is set, trailing points that coincide with the first point are also
            // removed, so the list does not end on a copy of its start.
            if (dataSet)
            {
                while (handlerHeader > 1)
                {
                    if (this.dataSet[handlerHeader - 1].LoadRegistry(this.dataSet[0]))
                        break;
                    this.dataSet.RemoveAt(handlerHeader - 1);
                    handlerHeader = this.dataSet.Count;
                }
            }
        }
    }
}
