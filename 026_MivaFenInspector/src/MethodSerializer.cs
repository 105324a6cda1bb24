/*
 * Scans the VectorTree entries of a PackageSettings with a table-driven state machine, writing a
 * packed style byte into each stamped entry's ProcessMenu, then splits the entries into
 * consecutive ranges. NavigateXmlFile runs the scan first and then passes each range, bounded by
 * BatchBuildNetwork, to AddMethod. ToggleDatabase reads its tables from TreeNodeEditor, keeps
 * position, token bounds and style in locals, and calls EditConfig to stamp each finished token;
 * EditConfig returns the next style value.
 */
namespace MivaFen.Inspector
{
    internal class MethodSerializer : BuilderEventArgs
    {
        public MethodSerializer()
        {
        }

        public bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage)
        {
            // The scan has finished writing ProcessMenu bytes before the first range is passed to
            // AddMethod.
            ToggleDatabase(activeMessage);

            int count = activeMessage.ExitToolbar;
            // With a count of zero the first end comes from a constant instead of
            // BatchBuildNetwork. The update sets start to the old end before calling
            // BatchBuildNetwork, so each new end is computed from the new range's own start.
            for (int start = PaneManagerContextEditor.SaveLine(1484822),
                next = (count != 0 ? activeMessage.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1484830)) : PaneManagerContextEditor.SaveLine(1484826));
                start < count;
                start = next,
                next = activeMessage.BatchBuildNetwork(start))
            {
                activeMessage.AddMethod(start, next);
            }

            // The result is a fixed value and does not depend on how many ranges were built.
            return PaneManagerContextEditor.SaveLine(1484834) != 0;
        }

        /// <summary>
        /// Stamps entries from the start index up to, but not including, the end index.
        /// </summary>
        private int EditConfig(VectorTree[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            for (int i = managerInitialized; i < activeMessage; i += PaneManagerContextEditor.SaveLine(1484842))
            {
                // The style is shifted above the kind bits and ORed with them, then cast to byte,
                // so only the low eight bits of the combined value are kept.
                lineAvailable[i].ProcessMenu = (byte)(lastPropStore << PaneManagerContextEditor.SaveLine(1484838) | childVariable);
            }

            // The style advances by a fixed step and restarts at a fixed value when it reaches a
            // limit, so successive tokens cycle through a bounded set of styles.
            lastPropStore += PaneManagerContextEditor.SaveLine(1484846);
            if (lastPropStore == PaneManagerContextEditor.SaveLine(1484850))
            {
                lastPropStore = PaneManagerContextEditor.SaveLine(1484854);
            }

            return lastPropStore;
        }

        private void ToggleDatabase(PackageSettings lineAvailable)
        {
            // State starts at a fixed value; tokenStart and tokenEnd hold the current token's
            // bounds, tokenKind a kind saved for a later action, and pos the index being read.
            VectorTree[] trees = lineAvailable.OrderComponent;
            int state = PaneManagerContextEditor.SaveLine(1484858);
            int tokenStart = PaneManagerContextEditor.SaveLine(1484862);
            int tokenEnd = PaneManagerContextEditor.SaveLine(1484866);
            int tokenKind = PaneManagerContextEditor.SaveLine(1484870);
            int pos = PaneManagerContextEditor.SaveLine(1484874);
            int end;
            // end and length both hold the entry count; an empty list makes readNext false at
            // once, so the first pass goes straight to the end-of-input branch.
            int length = end = lineAvailable.ExitToolbar;
            int style = PaneManagerContextEditor.SaveLine(1484878);

            short[] lastUrl = TreeNodeEditor.lastUrl;
            short[] childContainer = TreeNodeEditor.childContainer;

            bool readNext = pos != length;
            int map;

            while (true)
            {
                if (readNext)
                {
                    // States flagged in reasonPosition mark the position where a new token begins.
                    if (TreeNodeEditor.reasonPosition[state] == PaneManagerContextEditor.SaveLine(1484882))
                        tokenStart = pos;

                    // tmpmap locates this state's pair of values in lastUrl, used below as the low
                    // and high bounds of the codes the state handles directly.
                    int tmpmap = state << PaneManagerContextEditor.SaveLine(1484886);

                    int ptr = TreeNodeEditor.currentSyncObject[state];
                    int ptrmap = TreeNodeEditor.currentCategory[state];

                    int offset;
                    // A code outside those bounds, or a state whose currentCategory value is at or
                    // below a constant, uses the state's default slot; otherwise the code minus
                    // the low bound is the slot. For example, a low bound of 40 and a code of 43
                    // pick slot 3 past ptr.
                    if (ptrmap <= PaneManagerContextEditor.SaveLine(1484890) ||
                        lastUrl[tmpmap] > trees[pos].SelectMenuItem ||
                        trees[pos].SelectMenuItem > lastUrl[PaneManagerContextEditor.SaveLine(1484894) + tmpmap])
                        offset = ptrmap;
                    else
                        offset = trees[pos].SelectMenuItem - lastUrl[tmpmap];

                    map = childContainer[ptr + offset];
                }
                else
                {
                    // At end of input the scan stops unless pos is exactly at the end and
                    // pathCount gives this state a value above the constant; that value, less a
                    // constant, then serves as the action index.
                    if (pos != end || TreeNodeEditor.pathCount[state] <= PaneManagerContextEditor.SaveLine(1485094))
                        return;

                    map = TreeNodeEditor.pathCount[state] - PaneManagerContextEditor.SaveLine(1485098);
                }

                // The next state is taken before the action runs, so the nameCount check below
                // uses the new state.
                state = TreeNodeEditor.captionCache[map];
                // An action index whose windowSet entry equals the constant performs no action.
                if (TreeNodeEditor.windowSet[map] != PaneManagerContextEditor.SaveLine(1484898))
                {
                    // Action codes are windowSet entries less a constant. Some only record a
                    // candidate tokenEnd, some stamp the token ending at pos and step pos back,
                    // and some move pos back to tokenEnd less a step and stamp, so scanning
                    // resumes from the recorded end.
                    switch (TreeNodeEditor.windowSet[map] - PaneManagerContextEditor.SaveLine(1484902))
                    {
                        case 1:
                            tokenEnd = pos + PaneManagerContextEditor.SaveLine(1484906);
                            break;

                        case 10:
                            tokenEnd = pos + PaneManagerContextEditor.SaveLine(1484910);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484914));
                            break;

                        case 12:
                            tokenEnd = pos;
                            pos -= PaneManagerContextEditor.SaveLine(1484918);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484922));
                            break;

                        case 13:
                            tokenEnd = pos;
                            pos -= PaneManagerContextEditor.SaveLine(1484926);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484930));
                            break;

                        case 16:
                            tokenEnd = pos;
                            pos -= PaneManagerContextEditor.SaveLine(1484934);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484938));
                            break;

                        case 18:
                            tokenEnd = pos;
                            pos -= PaneManagerContextEditor.SaveLine(1484942);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484946));
                            break;

                        case 14:
                            tokenEnd = pos;
                            pos -= PaneManagerContextEditor.SaveLine(1484950);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484954));
                            // Besides stamping the token, this action ORs a flag into categorySet
                            // on the settings object.
                            lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1484958);
                            break;

                        case 15:
                            tokenEnd = pos;
                            pos -= PaneManagerContextEditor.SaveLine(1484962);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484966));
                            break;

                        case 0:
                            pos = tokenEnd - PaneManagerContextEditor.SaveLine(1484970);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484974));
                            break;

                        case 2:
                            pos = tokenEnd - PaneManagerContextEditor.SaveLine(1484978);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484982));
                            break;

                        case 6:
                            pos = tokenEnd - PaneManagerContextEditor.SaveLine(1484986);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484990));
                            break;

                        case 7:
                            pos = tokenEnd - PaneManagerContextEditor.SaveLine(1484994);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1484998));
                            break;

                        case 3:
                            pos = tokenEnd - PaneManagerContextEditor.SaveLine(1485002);
                            style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1485006));
                            lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1485010);
                            break;

                        case 5:
                            // The action depends on the tokenKind saved by actions 17, 4 or 11; a
                            // kind matching none of the three comparisons leaves pos and the style
                            // unchanged.
                            int mode = tokenKind;
                            if (mode == PaneManagerContextEditor.SaveLine(1485014))
                            {
                                pos = tokenEnd - PaneManagerContextEditor.SaveLine(1485026);
                                style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1485030));
                            }
                            else if (mode == PaneManagerContextEditor.SaveLine(1485018))
                            {
                                pos = tokenEnd - PaneManagerContextEditor.SaveLine(1485034);
                                style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1485038));
                                lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1485042);
                            }
                            else if (mode == PaneManagerContextEditor.SaveLine(1485022))
                            {
                                pos = tokenEnd - PaneManagerContextEditor.SaveLine(1485046);
                                style = EditConfig(trees, tokenStart, tokenEnd, style, PaneManagerContextEditor.SaveLine(1485050));
                            }
                            break;

                        case 17:
                            // Like action 1 this records a candidate end, and it also saves which
                            // kind action 5 later acts on.
                            tokenEnd = pos + PaneManagerContextEditor.SaveLine(1485054);
                            tokenKind = PaneManagerContextEditor.SaveLine(1485058);
                            break;

                        case 4:
                            tokenEnd = pos + PaneManagerContextEditor.SaveLine(1485062);
                            tokenKind = PaneManagerContextEditor.SaveLine(1485066);
                            break;

                        case 11:
                            tokenEnd = pos + PaneManagerContextEditor.SaveLine(1485070);
                            tokenKind = PaneManagerContextEditor.SaveLine(1485074);
                            break;

                        default:
                            break;
                    }
                }

                // States flagged in nameCount reset tokenStart to a constant.
                if (TreeNodeEditor.nameCount[state] == PaneManagerContextEditor.SaveLine(1485078))
                    tokenStart = PaneManagerContextEditor.SaveLine(1485082);

                pos += PaneManagerContextEditor.SaveLine(1485086);
                // readNext compares whether pos has reached length against a constant, and decides
                // whether the next pass reads an entry or takes the end-of-input branch.
                readNext = (pos == length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1485090);
            }
        }
    }
}
