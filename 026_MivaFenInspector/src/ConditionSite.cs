/*
 * Splits an array of VectorTree elements into spans with a table-driven state machine, then walks
 * the ranges. ToggleDatabase reads each element's CopyMethod and looks up the next state in the
 * MethodAttribute tables. When a transition carries an action, EditConfig stamps the elements of
 * the current span with a byte in ProcessMenu: a running counter shifted left, combined with the
 * action code. NavigateXmlFile runs ToggleDatabase over the whole array first. It then walks the
 * ranges BatchBuildNetwork returns and passes each one to AddMethod.
 */
namespace MivaFen.Inspector
{
    internal class ConditionSite : BuilderEventArgs
    {
        public bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage)
        {
            // Runs over the whole array before any range is handed to AddMethod.
            ToggleDatabase(activeMessage);

            int end = activeMessage.ExitToolbar;
            // Each range is [begin, next). When ExitToolbar is zero, next takes a SaveLine value
            // and BatchBuildNetwork is not called before the loop. Each later pass makes begin the
            // old next and asks BatchBuildNetwork(begin) for the next boundary.
            for (int begin = PaneManagerContextEditor.SaveLine(1475143), next = (end != 0) ? activeMessage.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1475151)) : PaneManagerContextEditor.SaveLine(1475147); begin < end; begin = next, next = activeMessage.BatchBuildNetwork(begin))
            {
                activeMessage.AddMethod(begin, next);
            }

            // Returns a fixed value from SaveLine, whatever the loop did.
            return PaneManagerContextEditor.SaveLine(1475155) != 0;
        }

        /// <summary>
        /// In this method, cfg marks where the current span starts and newCombine is the state.
        /// Start is the read position and patternEndColIndex is the end. toDisk is the running
        /// counter passed through EditConfig. min holds a low and high bound for each state, and
        /// max is the transition table.
        /// </summary>
        private void ToggleDatabase(PackageSettings lineAvailable)
        {
            VectorTree[] prv = lineAvailable.OrderComponent;
            int cfg = PaneManagerContextEditor.SaveLine(1475163);
            int newCombine = PaneManagerContextEditor.SaveLine(1475159);
            int start = PaneManagerContextEditor.SaveLine(1475171);
            int patternEndColIndex;
            patternEndColIndex = lineAvailable.ExitToolbar;
            int toDisk = PaneManagerContextEditor.SaveLine(1475175);
            byte[] min = MethodAttribute.reasonPosition;
            byte[] max = MethodAttribute.currentSyncObject;

            // scanNext stays true while elements remain to read.
            bool scanNext = start != patternEndColIndex;

            while (true)
            {
                int lastViewStat;

                if (scanNext)
                {
                    // In some states, as shown by lastUrl, the span restarts at the current
                    // position.
                    if (MethodAttribute.lastUrl[newCombine] == PaneManagerContextEditor.SaveLine(1475179))
                    {
                        cfg = start;
                    }

                    // The state number is shifted to find where its bound pair begins in min.
                    int mapOff = newCombine << PaneManagerContextEditor.SaveLine(1475183);

                    int minCount = MethodAttribute.currentCategory[newCombine];

                    int maxCount = MethodAttribute.nameCount[newCombine];

                    byte[] minMax = max;

                    int minIndex = minCount;

                    // If the state's count is above the SaveLine limit and CopyMethod lies within
                    // its two bounds, delta is CopyMethod minus the low bound. Otherwise delta is
                    // maxCount. For example, a CopyMethod equal to the low bound gives delta 0 and
                    // picks the first entry of the state's row. Any value outside the bounds falls
                    // to the entry at offset maxCount.
                    int delta = maxCount > PaneManagerContextEditor.SaveLine(1475187) ? ((min[mapOff] <= prv[start].CopyMethod && prv[start].CopyMethod <= min[mapOff + PaneManagerContextEditor.SaveLine(1475191)])? prv[start].CopyMethod - min[mapOff] : maxCount) : maxCount;

                    lastViewStat = minMax[minIndex + delta];
                }
                else if (start == patternEndColIndex && MethodAttribute.childContainer[newCombine] > PaneManagerContextEditor.SaveLine(1475283))
                {
                    lastViewStat = MethodAttribute.childContainer[newCombine] - PaneManagerContextEditor.SaveLine(1475287);
                }
                else
                {
                    break;
                }

                // The transition gives the next state. Its windowSet entry, less a SaveLine value,
                // picks the action code used in the switch below.
                newCombine = MethodAttribute.pathCount[lastViewStat];

                if (MethodAttribute.windowSet[lastViewStat] > PaneManagerContextEditor.SaveLine(1475195))
                {
                    switch (MethodAttribute.windowSet[lastViewStat] - PaneManagerContextEditor.SaveLine(1475199))
                    {
                        // Codes 0, 1, 3 and 5 close the span at start plus a key. Codes 2, 4 and 6
                        // close it at start itself and move start back before the common step at
                        // the end of the loop, so the read position advances less. Codes 5 and 4
                        // also OR a bit into categorySet.
                        case 3:
                            {
                                int value = start + PaneManagerContextEditor.SaveLine(1475203);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475207), toDisk);
                                break;
                            }
                        case 1:
                            {
                                int value = start + PaneManagerContextEditor.SaveLine(1475211);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475215), toDisk);
                                break;
                            }
                        case 5:
                            {
                                int value = start + PaneManagerContextEditor.SaveLine(1475219);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475223), toDisk);
                                lineAvailable.categorySet = lineAvailable.categorySet | PaneManagerContextEditor.SaveLine(1475227);
                                break;
                            }
                        case 0:
                            {
                                int value = start + PaneManagerContextEditor.SaveLine(1475231);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475235), toDisk);
                                break;
                            }
                        case 2:
                            {
                                int value = start;
                                start = start - PaneManagerContextEditor.SaveLine(1475239);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475243), toDisk);
                                break;
                            }
                        case 4:
                            {
                                int value = start;
                                start = start - PaneManagerContextEditor.SaveLine(1475247);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475251), toDisk);
                                lineAvailable.categorySet = lineAvailable.categorySet | PaneManagerContextEditor.SaveLine(1475255);
                                break;
                            }
                        case 6:
                            {
                                int value = start;
                                start = start - PaneManagerContextEditor.SaveLine(1475259);
                                toDisk = EditConfig(prv, cfg, value, PaneManagerContextEditor.SaveLine(1475263), toDisk);
                                break;
                            }
                    }
                }

                // Some states, as shown by captionCache, reset the span start to a fixed SaveLine
                // value.
                if (MethodAttribute.captionCache[newCombine] == PaneManagerContextEditor.SaveLine(1475267))
                {
                    cfg = PaneManagerContextEditor.SaveLine(1475271);
                }

                start = start + PaneManagerContextEditor.SaveLine(1475275);

                scanNext = start != patternEndColIndex;
            }
        }

        /// <summary>
        /// Writes ProcessMenu for indices from managerInitialized up to, but not including,
        /// activeMessage. Because &lt;&lt; binds tighter than |, the byte is (counter &lt;&lt;
        /// shift) | code. It then advances the counter and wraps it to a SaveLine value when it
        /// reaches a limit. The caller stores the result in toDisk, so the numbering carries on
        /// across spans.
        /// </summary>
        private int EditConfig(VectorTree[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            for (int i = managerInitialized; i < activeMessage; i += PaneManagerContextEditor.SaveLine(1475295))
            {
                lineAvailable[i].ProcessMenu = (byte)(childVariable << PaneManagerContextEditor.SaveLine(1475291) | lastPropStore);
            }

            childVariable += PaneManagerContextEditor.SaveLine(1475299);

            if (childVariable == PaneManagerContextEditor.SaveLine(1475303))
            {
                childVariable = PaneManagerContextEditor.SaveLine(1475307);
            }

            return childVariable;
        }
    }
}
