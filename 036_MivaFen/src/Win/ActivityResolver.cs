/*
 * Holds the matching and editing logic shared by the three variants that ViewVector builds from a
 * DiskSettings record. IncreaseSymbol runs the main path. It passes the 64-slot handlerDisposed
 * buffer to ContextStack.SaveToolbox, and if that succeeds it runs a second scan with SaveToolbox
 * and a third with QuoteRegistry, both through the same ExitContext. Only when all three succeed
 * does EditDialog apply the namesMap action pairs, moving the positions held in handlerDisposed as
 * ToggleRegistry grows or shrinks. Subclasses supply the data, plus MenuConverter callbacks built
 * from MenuItemEventArgs or ProjectManager.
 */
using MivaFen.Win;

namespace MivaFen.Win {
    internal class ActivityResolver : ActivityLayout {
        private enum ToolboxTree {
            previousMessage,
            wrapperInitialized,
            fontCollection
        }

        /// <summary>
        /// Position buffer shared by IncreaseSymbol and EditDialog: the first match writes into it
        /// and EditDialog edits it in place, refusing to grow its count past these 64 slots.
        /// </summary>
        protected int[] handlerDisposed = new int[64];

        public ActivityResolver() {
        }

        /// <summary>
        /// UpdatePlugin 1, 2 and 3 each cast the record to its subtype, and the cast throws if the
        /// record is another type; any other value returns null, so callers must allow a null
        /// handler.
        /// </summary>
        internal static ActivityResolver ViewVector(DiskSettings previousMessage) {
            ActivityResolver result = null;
            switch (previousMessage.UpdatePlugin) {
                case 1:
                    result = new FileAttribute((ControlHelper) previousMessage);
                    break;
                case 2:
                    result = new EmulatorSerializer((SelectionCollection) previousMessage);
                    break;
                case 3:
                    result = new ImageSettings((PartitionSerializer) previousMessage);
                    break;
            }
            return result;
        }

        protected bool GenerateDeployment(TeltanexType previousMessage, int wrapperInitialized, int[] fontCollection, int handlerDisposed, int windowCollection, int uriLength, int[] captionEnabled, MenuConverter dataInitialized) {
            // When QuoteRegistry is set, matching is attempted only if windowCollection and
            // uriLength are both zero, so a value of 2 in either returns false; otherwise it goes
            // straight to ContextStack.IncreaseSymbol with the BuildSelection and QuoteRegistry
            // callbacks of dataInitialized.
            if (previousMessage.QuoteRegistry ? windowCollection == 0 && uriLength == 0 : true) return ContextStack.IncreaseSymbol(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, dataInitialized.BuildSelection, dataInitialized.QuoteRegistry);
            return false;
        }

        /// <summary>
        /// Runs three scans in order and applies the actions only if all pass; each exit reports a
        /// range to ToggleRegistry: JoinDevice after the first two scans, ResolveVector after the
        /// last, DisposePane on success.
        /// </summary>
        protected bool IncreaseSymbol(DomainContext previousMessage, int wrapperInitialized, int[] fontCollection, int handlerDisposed, int[] windowCollection, int uriLength, int[] captionEnabled, int dataInitialized, int[] namesMap, MenuConverter uriInstance) {
            // Starts at SearchDisk because a failed first scan short-circuits before the
            // assignment below, so JoinDevice still gets the starting SearchDisk as its second
            // value.
            int baseMemory = previousMessage.ToggleRegistry.SearchDisk;
            int initializersLength = 0;
            // The order matters: baseMemory takes initializersLength only after the first scan
            // passes, and a zero length fails without a second scan. SaveToolbox then overwrites
            // baseMemory with either its failing position or its end plus one.
            if (!ContextStack.SaveToolbox(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, uriInstance.BuildSelection, uriInstance.QuoteRegistry, ref initializersLength, this.handlerDisposed, null) || (baseMemory = initializersLength) == 0 || !this.SaveToolbox(previousMessage, uriInstance, captionEnabled, dataInitialized, initializersLength, ref baseMemory)) {
                previousMessage.ToggleRegistry.JoinDevice(previousMessage.ToggleRegistry.SearchDisk, baseMemory);
                return false;
            }
            // QuoteRegistry replaces this starting value with its failing position or its final
            // RemoveContext.
            int propertiesMemory = previousMessage.ToggleRegistry.AllocatePartition;
            if (!this.QuoteRegistry(previousMessage, uriInstance, windowCollection, uriLength, ref propertiesMemory)) {
                previousMessage.ToggleRegistry.ResolveVector(propertiesMemory, baseMemory);
                return false;
            }
            previousMessage.ToggleRegistry.DisposePane(propertiesMemory, baseMemory);
            // wrapperInitialized + 1 is the number of leading handlerDisposed entries EditDialog
            // treats as positions, and initializersLength feeds the end value it tracks.
            ActivityResolver.EditDialog(previousMessage, wrapperInitialized + 1, this.handlerDisposed, namesMap, initializersLength);
            return true;
        }

        /// <summary>
        /// A null return means the variant supplies no such callback; ImageSettings overrides all
        /// three.
        /// </summary>
        protected virtual ContextStack.PathConverter RebuildXmlFile() {
            return null;
        }

        protected virtual ContextStack.PathConverter RemoveContext() {
            return null;
        }

        protected virtual ContextStack.PathConverter BuildSelection() {
            return null;
        }

        /// <summary>
        /// Places ExitContext one before windowCollection and installs the UncheckConfig/TestEditor
        /// callbacks and the fontCollection values. It then needs handlerDisposed successive
        /// ViewVector steps to succeed, and a count of zero passes at once. On the first failed
        /// step uriLength gets the position written into dangerousIndex; on success it gets
        /// RemoveContext + 1.
        /// </summary>
        protected bool SaveToolbox(DomainContext previousMessage, MenuConverter wrapperInitialized, int[] fontCollection, int handlerDisposed, int windowCollection, ref int uriLength) {
            ServerEventArgs pathContext = previousMessage.ExitContext;
            pathContext.TestEditor(windowCollection - 1);
            pathContext.QuoteRegistry(wrapperInitialized.UncheckConfig, wrapperInitialized.TestEditor);
            pathContext.UncheckConfig(fontCollection, 0);
            int[] dangerousIndex = new int[1];
            for (int counter = 0; counter < handlerDisposed; counter++) {
                if (!pathContext.ViewVector(dangerousIndex)) {
                    uriLength = dangerousIndex[0];
                    return false;
                }
            }
            uriLength = pathContext.RemoveContext + 1;
            return true;
        }

        /// <summary>
        /// Same pattern as SaveToolbox, but it starts at ToggleRegistry.RebuildPartition, uses the
        /// RebuildXmlFile/RemoveContext callbacks and GenerateDeployment steps, and on success
        /// reports RemoveContext without adding one.
        /// </summary>
        protected virtual bool QuoteRegistry(DomainContext previousMessage, MenuConverter wrapperInitialized, int[] fontCollection, int handlerDisposed, ref int windowCollection) {
            ServerEventArgs pathContext = previousMessage.ExitContext;
            pathContext.TestEditor(previousMessage.ToggleRegistry.RebuildPartition);
            pathContext.QuoteRegistry(wrapperInitialized.RebuildXmlFile, wrapperInitialized.RemoveContext);
            pathContext.UncheckConfig(fontCollection, 0);
            int[] dangerousIndex = new int[1];
            for (int counter = 0; counter < handlerDisposed; counter++) {
                if (!pathContext.GenerateDeployment(dangerousIndex)) {
                    windowCollection = dangerousIndex[0];
                    return false;
                }
            }
            windowCollection = pathContext.RemoveContext;
            return true;
        }

        /// <summary>
        /// fontCollection holds wrapperInitialized positions. sex3 moves each of them by
        /// RebuildPartition - SearchDisk, and sex2 follows the end of the edited span, which
        /// RemoveServer receives at the end.
        /// </summary>
        internal static void EditDialog(DomainContext previousMessage, int wrapperInitialized, int[] fontCollection, int[] handlerDisposed, int windowCollection) {
            StubDictionary stubDictionary = previousMessage.ToggleRegistry;
            int sex1 = stubDictionary.RebuildPartition;
            int sex2 = sex1 + windowCollection - stubDictionary.SearchDisk;
            int sex3 = sex1 - stubDictionary.SearchDisk;
            for (int index = 0; index < wrapperInitialized; index++)
                fontCollection[index] += sex3;
            // handlerDisposed is read in pairs: the low 16 bits of the even element index a
            // position, and the low 16 bits of the odd element go to SplitDrive; a pair whose
            // index is not below the current count is skipped.
            for (int index = 0; index < handlerDisposed.Length; index += 2) {
                int area = handlerDisposed[index] & 0x0000FFFF;
                if (area < wrapperInitialized) {
                    // Snapshot of RebuildPartition + ConnectVector, so that stage2 measures how
                    // far SplitDrive moved it.
                    int stage1 = stubDictionary.RebuildPartition + stubDictionary.ConnectVector;
                    // Positions at or past the snapshot are skipped, and a false from RemoveServer
                    // ends the whole pass.
                    if (fontCollection[area] < stage1) {
                        if (stubDictionary.RemoveServer(fontCollection[area])) {
                            if (previousMessage.SplitDrive(handlerDisposed[index + 1] & 0x0000FFFF)) {
                                int stage2 = stubDictionary.RebuildPartition + stubDictionary.ConnectVector - stage1;
                                if (stage2 != 0) {
                                    sex2 += stage2;
                                    // The end may not fall before the position just edited; if it
                                    // would, stage2 grows by the gap and sex2 moves up to that
                                    // position.
                                    if (sex2 < fontCollection[area]) {
                                        stage2 += fontCollection[area] - sex2;
                                        sex2 = fontCollection[area];
                                    }
                                    int stage5 = area + 1;
                                    // Growth that would push the count past the 64 slots ends the
                                    // pass rather than write beyond the buffer.
                                    if (stage2 > 0) {
                                        if (stage2 + wrapperInitialized > 64)
                                            break;
                                    }
                                    else {
                                        // Shrinking is capped at the entries after area, and
                                        // stage5 then points past those being removed. Example:
                                        // positions 10,11,12,13 with area 0 and stage2 -1 give
                                        // stage5 2; the copy leaves 10,12,13 and the tail loop
                                        // turns it into 10,11,12.
                                        stage2 = System.Math.Max(stage2, stage5 - wrapperInitialized);
                                        stage5 -= stage2;
                                    }
                                    // Moves the tail by stage2 with an overlap-safe copy, forward or
                                    // backward, so no entry is overwritten before it is moved.
                                    System.Array.Copy(fontCollection, stage5, fontCollection, stage5 + stage2, wrapperInitialized - stage5);
                                    stage5 += stage2;
                                    wrapperInitialized += stage2;
                                    // After growth the new slots take consecutive positions after
                                    // fontCollection[area]. Example: 10,11,12 with area 0 and
                                    // stage2 2 becomes 10,11,12,13,14.
                                    for (int stage7 = area + 1; stage7 < stage5; stage7++)
                                        fontCollection[stage7] = fontCollection[stage7 - 1] + 1;
                                    // Entries after the inserted or removed block shift by stage2
                                    // to stay matched with their moved targets.
                                    for (; stage5 < wrapperInitialized; stage5++)
                                        fontCollection[stage5] += stage2;
                                }
                            }
                        }
                        else
                            break;
                    }
                }
            }
            // Hands over the end value after all edits, including any growth or shrinking above.
            stubDictionary.RemoveServer(sex2);
        }

        /// <summary>
        /// Callback that uses its int argument as an index and tests the entry's ListMethod against
        /// the AspectDictionary at that index; the object argument is ignored.
        /// </summary>
        internal class MenuItemEventArgs : ContextStack.PathConverter {
            private AspectDictionary[] previousMessage;
            private int[] wrapperInitialized;

            internal MenuItemEventArgs(AspectDictionary[] previousMessage) {
                this.previousMessage = previousMessage;
                // Identity list: three dictionaries give 0,1,2, so each index stands in as the
                // value to match.
                this.wrapperInitialized = new int[previousMessage.Length];
                for (int counter = 0; counter < this.wrapperInitialized.Length; counter++)
                    this.wrapperInitialized[counter] = counter;
            }

            internal int[] CopyEmulator {
                get {
                    return this.wrapperInitialized;
                }
            }

            internal override bool ReplaceReference(AssistantSerializer previousMessage, int wrapperInitialized, object fontCollection) {
                return this.previousMessage[wrapperInitialized].UpdateAssistant(previousMessage.ListMethod);
            }
        }

        internal class ProjectManager : ContextStack.PathConverter {
            internal ProjectManager() {
            }

            /// <summary>
            /// Matches when the GroupToken passed as the object gives the entry's ListMethod the
            /// value wrapperInitialized; any other object type makes the cast throw.
            /// </summary>
            internal override bool ReplaceReference(AssistantSerializer previousMessage, int wrapperInitialized, object fontCollection) {
                return ((GroupToken) fontCollection).CloseLine(previousMessage.ListMethod) == wrapperInitialized;
            }
        }
    }
}
