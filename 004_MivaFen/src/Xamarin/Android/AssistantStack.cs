/*
 * Builds a short lookup table of currentHandler+1 entries by running each sample of a
 * FileDictionary curve through a piecewise formula and subtracting an offset. The formula is
 * linear below a threshold and a power curve above it. The two PrintImage overloads copy shape
 * fields from a source container to a destination, reuse or grow the destination buffer, and
 * replace each element with the table entry at its clamped index.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class AssistantStack
    {
        internal const double versionCache = 14.025;
        internal const double currentHandler = 269.025;
        internal const double activeTimer = 0.4166666666666667;
        internal const double optionsCount = 0.0031308;
        internal const double sessionSet = 12.92;
        internal static readonly double nodeCache = 3294.6;
        private readonly int lastWrapper;
        private readonly FileDictionary lineDisposed;
        private readonly short[] containerPosition;

        /// <summary>
        /// In this constructor the parameters versionCache, currentHandler and activeTimer hide the
        /// constants of the same names, so the constants are reached through AssistantStack.; the
        /// bare activeTimer is the int offset subtracted from every entry.
        /// </summary>
        internal AssistantStack(NetworkToken versionCache, int currentHandler, int activeTimer)
        {
            // Only a NetworkToken whose PrintImage is zero is accepted.
            if (versionCache.PrintImage != 0)
                throw new ArgumentException(TextFileStack.ShowDomain(517634));

            this.lastWrapper = currentHandler;
            // The extra slot makes indices 0 through currentHandler valid, matching the upper
            // clamp bound lastWrapper.
            this.containerPosition = new short[currentHandler + 1];
            this.lineDisposed = FileDictionary.PrintDockingPane(versionCache.containerPosition[0], currentHandler + 1);

            int i = 0;
            for (; i <= currentHandler; i++)
            {
                // The linear segment ends at the first sample above optionsCount; the second loop
                // resumes at that i, so every later sample uses the power formula even if it drops
                // below the threshold again.
                if (this.lineDisposed.sessionSet[i] > optionsCount)
                    break;
                // Example: sample 0.001 gives floor(3.2946 + 0.5) = 3, less the offset.
                this.containerPosition[i] = (short)(System.Math.Floor(AssistantStack.nodeCache * this.lineDisposed.sessionSet[i] + 0.5) - activeTimer);
            }
            // Example: sample 1 gives floor(269.025 - 14.025 + 0.5) = 255, less the offset.
            for (; i <= currentHandler; i++)
                this.containerPosition[i] = (short)(System.Math.Floor(AssistantStack.currentHandler * System.Math.Pow(this.lineDisposed.sessionSet[i], AssistantStack.activeTimer) - AssistantStack.versionCache + 0.5) - activeTimer);
        }

        internal virtual void PrintImage(ContextStack versionCache, ContextStack currentHandler)
        {
            int x, i;
            int[] sourceArray, resultArray;

            sourceArray = (int[])versionCache.DisconnectCommand;
            resultArray = (int[])currentHandler.DisconnectCommand;

            // A destination buffer that is large enough is reused; otherwise one of the source
            // length replaces it and is stored back.
            if (resultArray == null || resultArray.Length < sourceArray.Length)
            {
                resultArray = new int[sourceArray.Length];
                currentHandler.DisconnectCommand = resultArray;
            }

            // Shape fields are copied first, so the destination describes the same layout as the
            // source.
            currentHandler.rootCancel = versionCache.rootCancel;
            currentHandler.messageHandle = versionCache.messageHandle;
            currentHandler.sessionSet = versionCache.sessionSet;
            currentHandler.nodeCache = versionCache.nodeCache;
            currentHandler.lastWrapper = versionCache.lastWrapper;
            currentHandler.containerPosition = versionCache.containerPosition;

            // The element count is the source's sessionSet times nodeCache, not the array length.
            for (x = 0; x < versionCache.sessionSet * versionCache.nodeCache; x++)
            {
                i = sourceArray[x];

                // Clamping to 0..lastWrapper keeps every index inside the table.
                if (i < 0)
                    i = 0;
                else if (i > lastWrapper)
                    i = lastWrapper;

                resultArray[x] = containerPosition[i];
            }
        }

        /// <summary>
        /// This overload does the same mapping for double buffers, with the short table values
        /// widened to double.
        /// </summary>
        internal virtual void PrintImage(StubDictionary versionCache, StubDictionary currentHandler)
        {
            int x, i;
            double[] sourceArray, resultArray;

            sourceArray = (double[])versionCache.DisconnectCommand;
            resultArray = (double[])currentHandler.DisconnectCommand;

            if (resultArray == null || resultArray.Length < sourceArray.Length)
            {
                resultArray = new double[sourceArray.Length];
                currentHandler.DisconnectCommand = resultArray;
            }

            currentHandler.rootCancel = versionCache.rootCancel;
            currentHandler.messageHandle = versionCache.messageHandle;
            currentHandler.sessionSet = versionCache.sessionSet;
            currentHandler.nodeCache = versionCache.nodeCache;
            currentHandler.lastWrapper = versionCache.lastWrapper;
            currentHandler.containerPosition = versionCache.containerPosition;

            for (x = 0; x < versionCache.sessionSet * versionCache.nodeCache; x++)
            {
                // The cast truncates toward zero, so 2.9 looks up entry 2 and -0.5 becomes 0.
                i = (int)sourceArray[x];

                if (i < 0)
                    i = 0;
                else if (i > lastWrapper)
                    i = lastWrapper;

                resultArray[x] = containerPosition[i];
            }
        }
    }
}
