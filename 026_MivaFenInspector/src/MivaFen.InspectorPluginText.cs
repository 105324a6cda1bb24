/*
 * Splits a PackageSettings' nodes into runs and labels each one. ToggleDatabase drives a state
 * machine over each node's AddAssembly byte using the WindowConverter tables. When an action
 * fires, it calls EditConfig to stamp every node in [start, end) with a ProcessMenu byte built
 * from a running counter and a kind. NavigateXmlFile then passes each range from BatchBuildNetwork
 * to AddMethod.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
    internal class ActivityCollection : BuilderEventArgs {
        public ActivityCollection () {
        }


        /// <summary>
        /// ToggleDatabase runs first, so the nodes are labeled before any range is read or passed
        /// to AddMethod. The return value is fixed.
        /// </summary>
        public bool NavigateXmlFile (MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage) {
            ToggleDatabase (activeMessage);
            int count = activeMessage.ExitToolbar;
            int next = (count != 0) ? activeMessage.BatchBuildNetwork (PaneManagerContextEditor.SaveLine(1477240)) : PaneManagerContextEditor.SaveLine(1477236);

            int current = PaneManagerContextEditor.SaveLine(1477232);
            while (current < count) {
                activeMessage.AddMethod (current, next);
                current = next;
                next = activeMessage.BatchBuildNetwork (current);
            }
            return PaneManagerContextEditor.SaveLine(1477244) != 0;
        }


        /// <summary>
        /// state indexes every WindowConverter table, start and end bound the pending run, mode
        /// records which action set end, position is the node being read, and step is the counter
        /// that EditConfig replaces.
        /// </summary>
        private void ToggleDatabase (PackageSettings lineAvailable) {
            VectorTree [] nodes = lineAvailable.OrderComponent;
            int state = PaneManagerContextEditor.SaveLine(1477248);
            int start = PaneManagerContextEditor.SaveLine(1477252);
            int end = PaneManagerContextEditor.SaveLine(1477256);
            int mode = PaneManagerContextEditor.SaveLine(1477260);
            int position = PaneManagerContextEditor.SaveLine(1477264);
            int count = lineAvailable.ExitToolbar;
            int step = PaneManagerContextEditor.SaveLine(1477268);
            byte[] ranges = WindowConverter.idAvailable;
            byte[] table = WindowConverter.firstPath;

            int entry = 0;
            // scanning is false when position already equals count, so control goes straight to
            // the end-of-input check.
            bool scanning = position != count;
            // lookup is false only right after the end-of-input step, which supplies entry itself
            // instead of reading it from a node.
            bool lookup = true;

            while (true) {
                if (scanning) {
                    if (lookup) {
                        byte category = WindowConverter.currentCategory [state];
                        // A state whose category matches marks the current position as the start
                        // of a new run.
                        if (category == PaneManagerContextEditor.SaveLine(1477272)) {
                            start = position;
                        }
                        // Each state owns a low/high pair in ranges at index state << shift. A
                        // byte inside that pair, with span above the threshold, picks slot byte
                        // minus low; anything else picks slot span. Example: low 3, high 9 and
                        // AddAssembly 5 give offset 2, while AddAssembly 12 gives offset span.
                        int rangeIndex = state << PaneManagerContextEditor.SaveLine(1477276);
                        int baseIndex = WindowConverter.sessionDisposed [state];
                        int span = WindowConverter.rootWindow [state];
                        int offset;
                        if (span <= PaneManagerContextEditor.SaveLine(1477280) || ranges [rangeIndex] > nodes [position].AddAssembly || nodes [position].AddAssembly > ranges [rangeIndex + PaneManagerContextEditor.SaveLine(1477284)]) {
                            offset = span;
                        } else {
                            offset = nodes [position].AddAssembly - ranges [rangeIndex];
                        }
                        entry = table [baseIndex + offset];
                    }

                    // lineHeader gives the next state and reasonPosition gives an action code.
                    // Only codes above a threshold act, chosen by their offset from a base.
                    state = WindowConverter.lineHeader [entry];
                    if (WindowConverter.reasonPosition [entry] > (uint)PaneManagerContextEditor.SaveLine(1477288)) {
                        byte action = WindowConverter.reasonPosition [entry];
                        // Cases 1, 3 and 8 move end ahead of position, and 3 and 8 also set mode.
                        // Cases 7, 9, 10 and 11 close a run at or after position, with 9, 10 and
                        // 11 also stepping position back. Cases 0, 2 and 4 rewind position to end
                        // minus an offset, so the scan resumes there. Case 4 acts only when mode
                        // matches one of two values. Cases 10 and 2, and the first branch of 4,
                        // also set bits in categorySet.
                        switch (action - PaneManagerContextEditor.SaveLine(1477292)) {
                            case 1:
                                end = position + PaneManagerContextEditor.SaveLine(1477296);
                                break;
                            case 7:
                                end = position + PaneManagerContextEditor.SaveLine(1477300);
                                step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477304), step);
                                break;
                            case 9:
                                end = position;
                                position -= PaneManagerContextEditor.SaveLine(1477308);
                                step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477312), step);
                                break;
                            case 10:
                                end = position;
                                position -= PaneManagerContextEditor.SaveLine(1477316);
                                step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477320), step);
                                lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1477324);
                                break;
                            case 11:
                                end = position;
                                position -= PaneManagerContextEditor.SaveLine(1477328);
                                step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477332), step);
                                break;
                            case 0:
                                position = end - PaneManagerContextEditor.SaveLine(1477336);
                                step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477340), step);
                                break;
                            case 2:
                                position = end - PaneManagerContextEditor.SaveLine(1477344);
                                step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477348), step);
                                lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1477352);
                                break;
                            case 4:
                                if (mode == PaneManagerContextEditor.SaveLine(1477356)) {
                                    position = end - PaneManagerContextEditor.SaveLine(1477364);
                                    step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477368), step);
                                    lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1477372);
                                } else if (mode == PaneManagerContextEditor.SaveLine(1477360)) {
                                    position = end - PaneManagerContextEditor.SaveLine(1477376);
                                    step = EditConfig (nodes, start, end, PaneManagerContextEditor.SaveLine(1477380), step);
                                }
                                break;
                            case 3:
                                end = position + PaneManagerContextEditor.SaveLine(1477384);
                                mode = PaneManagerContextEditor.SaveLine(1477388);
                                break;
                            case 8:
                                end = position + PaneManagerContextEditor.SaveLine(1477392);
                                mode = PaneManagerContextEditor.SaveLine(1477396);
                                break;
                        }
                    }

                    // A state whose nameCount flag matches resets start to a fixed value.
                    byte flag = WindowConverter.nameCount [state];
                    if (flag == PaneManagerContextEditor.SaveLine(1477400)) {
                        start = PaneManagerContextEditor.SaveLine(1477404);
                    }
                    // After position advances, the loop reads the next node when the end-of-list
                    // test equals a fixed value; otherwise it falls through to the end-of-input
                    // check.
                    position += PaneManagerContextEditor.SaveLine(1477408);
                    if ((position == count ? 1 : 0) == PaneManagerContextEditor.SaveLine(1477412)) {
                        lookup = true;
                        continue;
                    }
                }

                // At the end of input, a state whose currentSyncObject entry is above a threshold
                // gets one more transition, with entry taken from that table instead of from a
                // node. Otherwise the scan stops.
                if (position == count && WindowConverter.currentSyncObject [state] > PaneManagerContextEditor.SaveLine(1477416)) {
                    entry = WindowConverter.currentSyncObject [state] - PaneManagerContextEditor.SaveLine(1477420);
                    scanning = true;
                    lookup = false;
                    continue;
                }
                break;
            }
        }


        /// <summary>
        /// Stamps nodes in [managerInitialized, activeMessage), at the loop's step, with
        /// (childVariable &lt;&lt; shift) | lastPropStore cut to a byte. It then advances the
        /// counter and wraps it to a fixed value at the limit. An empty range stamps nothing but
        /// still advances the counter. Callers must store the returned counter, as every call in
        /// ToggleDatabase does.
        /// </summary>
        private int EditConfig (VectorTree[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable) {
            for (int i = managerInitialized; i < activeMessage; i += PaneManagerContextEditor.SaveLine(1477428)) {
                lineAvailable [i].ProcessMenu = (byte)((childVariable << PaneManagerContextEditor.SaveLine(1477424)) | lastPropStore);
            }

            childVariable += PaneManagerContextEditor.SaveLine(1477432);
            if (childVariable == PaneManagerContextEditor.SaveLine(1477436)) {
                childVariable = PaneManagerContextEditor.SaveLine(1477440);
            }
            return childVariable;
        }

    }
}
