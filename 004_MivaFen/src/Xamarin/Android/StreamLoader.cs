/*
 * Labels the elements of a Deployment, then hands it to the Deployment in consecutive segments.
 * DisconnectAssistant runs a table-driven state machine over each element's CloneLine value, using
 * the lookup arrays on EmulatorType. When it finds a run, it calls ReduceTreeNode, which stamps
 * every element of that run with a packed level-and-kind byte. UpdateWindow must call
 * DisconnectAssistant first, because the segment boundaries it then asks for through OpenComponent
 * come after that labelling.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class StreamLoader : PackageService
    {
        /// <summary>
        /// Returns false on every path. Only uriLength is read; rootSyncObject and childReason are
        /// not touched.
        /// </summary>
        public bool UpdateWindow(AssistantProvider rootSyncObject, OtfFont childReason, Deployment uriLength)
        {
            DisconnectAssistant(uriLength);

            int count = uriLength.ChangeMemory;
            int start = 0;
            // With zero elements, end stays 0 and the loop body never runs, so TestAction is not
            // called.
            int end = count != 0 ? uriLength.OpenComponent(0) : 0;

            // Each pass handles the half-open range [start, end) and then asks OpenComponent for
            // the next boundary. The loop ends only if OpenComponent returns values that climb
            // past start and reach count.
            while (start < count)
            {
                uriLength.TestAction(start, end);
                start = end;
                end = uriLength.OpenComponent(start);
            }

            return false;
        }

        /// <summary>
        /// Writes one byte to every element from index childReason up to, but not including,
        /// uriLength. The level goes in the high four bits and the kind in the low four bits. Kinds
        /// passed in range from 0 to 5, so they fit the low bits.
        /// </summary>
        private int ReduceTreeNode(BookmarkFactory[] rootSyncObject, int childReason, int uriLength, int timerList, int colorToken)
        {
            for (int i = childReason; i < uriLength; i++)
            {
                rootSyncObject[i].ListServer = (byte)(timerList << 4 | colorToken);
            }

            // The level advances after every run and wraps from 15 back to 1, never 0. For
            // example, level 15 with kind 5 writes (15 << 4) | 5 = 245 and returns 1.
            timerList++;

            if (timerList == 16)
            {
                timerList = 1;
            }

            return timerList;
        }

        private void DisconnectAssistant(Deployment rootSyncObject)
        {
            int position = 0;
            int runStart = 0;
            int runEnd = 0;
            int pendingKind = 0;
            int length = rootSyncObject.ChangeMemory;
            int level = 1;
            // The machine starts in state 31 and the run level starts at 1. runStart and runEnd
            // bound the run being built, and pendingKind remembers a kind for a later action of
            // kind 6.
            int state = 31;
            int action;
            BookmarkFactory[] buildConfig = rootSyncObject.BatchBuildConfig;
            short[] ranges = EmulatorType.firstOutput;
            short[] actions = EmulatorType.parentFont;

            while (true)
            {
                if (position != length)
                {
                    // A state whose category is 10 marks the current position as the start of a
                    // new run.
                    short category = EmulatorType.firstCategory[state];

                    if (category == 10)
                    {
                        runStart = position;
                    }

                    int rangeIndex = state << 1;
                    int offset = EmulatorType.managerMap[state];
                    int fallback = EmulatorType.filterAvailable[state];
                    // Each state has a low/high pair of CloneLine values at index state*2. If the
                    // state's fallback is positive and the value lies in that range, the column is
                    // the value minus low: low 1, high 10 and value 4 give column 3. Otherwise the
                    // fallback itself is the column.
                    int column = fallback > 0 && ranges[rangeIndex] <= buildConfig[position].CloneLine && buildConfig[position].CloneLine <= ranges[1 + rangeIndex] ? buildConfig[position].CloneLine - ranges[rangeIndex] : fallback;
                    action = actions[offset + column];
                }
                else if (EmulatorType.parentWrapper[state] > 0)
                {
                    // At the end of input, parentWrapper stores the final action plus one, so 0
                    // means no action and the loop stops.
                    action = EmulatorType.parentWrapper[state] - 1;
                }
                else
                {
                    break;
                }

                state = EmulatorType.colorHeader[action];
                int kind = EmulatorType.previousUserData[action];

                switch (kind)
                {
                    case 2:
                        runEnd = position + 1;
                        break;
                    case 11:
                        runEnd = position + 1;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 5);
                        break;
                    case 13:
                        // These kinds close the run just before the current element. The decrement
                        // cancels the increment at the bottom of the loop, so the same element is
                        // read again as the start of the next run.
                        runEnd = position;
                        position--;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 0);
                        break;
                    case 14:
                        runEnd = position;
                        position--;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 1);
                        break;
                    case 17:
                        runEnd = position;
                        position--;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 2);
                        break;
                    case 19:
                        runEnd = position;
                        position--;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 3);
                        break;
                    case 15:
                        runEnd = position;
                        position--;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 4);
                        // Only runs stamped with kind 4 set bit 64 in versionInstance.
                        rootSyncObject.versionInstance |= 64;
                        break;
                    case 16:
                        runEnd = position;
                        position--;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 5);
                        break;
                    case 1:
                        // These kinds fall back to the last recorded runEnd. Setting position to
                        // runEnd - 1 means the increment below resumes scanning right after the
                        // run.
                        position = runEnd - 1;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 0);
                        break;
                    case 3:
                        position = runEnd - 1;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 1);
                        break;
                    case 7:
                        position = runEnd - 1;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 2);
                        break;
                    case 8:
                        position = runEnd - 1;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 3);
                        break;
                    case 4:
                        position = runEnd - 1;
                        level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 4);
                        rootSyncObject.versionInstance |= 64;
                        break;
                    case 6:
                        // Kind 6 finishes a run using the kind recorded earlier by actions 18, 5
                        // or 12. If no pendingKind was recorded, nothing is written.
                        switch (pendingKind)
                        {
                            case 1:
                                position = runEnd - 1;
                                level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 0);
                                break;
                            case 5:
                                position = runEnd - 1;
                                level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 4);
                                rootSyncObject.versionInstance |= 64;
                                break;
                            case 6:
                                position = runEnd - 1;
                                level = ReduceTreeNode(buildConfig, runStart, runEnd, level, 5);
                                break;
                        }
                        break;
                    case 18:
                        runEnd = position + 1;
                        pendingKind = 1;
                        break;
                    case 5:
                        runEnd = position + 1;
                        pendingKind = 5;
                        break;
                    case 12:
                        runEnd = position + 1;
                        pendingKind = 6;
                        break;
                }

                short reset = EmulatorType.timerMap[state];

                // A state flagged 9 in timerMap clears runStart back to 0.
                if (reset == 9)
                {
                    runStart = 0;
                }

                position++;
            }
        }
    }
}
