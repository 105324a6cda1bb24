/*
 * Matches input against rule lists kept in a NetworkSettings table. A key value is looked up with
 * SortQueue.SplitNode to get an index into LoadComponent, and that index's rules are tried in
 * order until one succeeds. ViewForm matches a ConditionResolver by exact comparison of its
 * SearchContext values with a rule's InsertView sequence. FormatGroup works on a FunctionInvoker's
 * device stream: a rule with an empty InsertView emits its LoadConnection at once, while any other
 * rule is matched through ControlFactory.ReduceCondition and then applied by UncheckResource,
 * which adjusts the matched items and the items between them.
 */
using System;
using System.Linq;

namespace MivaFen.Win {
    internal class DeploymentLayout : XmlFileScope {
        NetworkSettings nameInstance;

        internal DeploymentLayout(NetworkSettings namesList) {
            this.nameInstance = namesList;
        }

        public override bool ViewForm(ConditionResolver namesList) {
            // The key is the SearchContext value at position Allocate; SplitNode returning -1
            // means no rule list exists.
            int index = nameInstance.SortQueue.SplitNode(namesList.SearchContext[namesList.Allocate]);
            if (index == -1) {
                return false;
            }

            var rules = nameInstance.LoadComponent[index];

            for (int i = 0; i < rules.Length; i++) {
                if (AttachEditor(namesList, rules[i])) {
                    return true;
                }
            }

            return false;
        }

        private bool AttachEditor(ConditionResolver namesList, ContextLoader nextUri) {
            // Length must be exactly InsertView.Length + 1 because slot 0 is not compared; e.g.
            // InsertView {5, 7} matches only when EnableEmulator is 3, SearchContext[1] is 5 and
            // SearchContext[2] is 7.
            if (namesList.EnableEmulator != nextUri.InsertView.Length + 1) {
                return false;
            }

            for (int i = 1; i < namesList.EnableEmulator; i++) {
                if (namesList.SearchContext[i] != nextUri.InsertView[i - 1]) {
                    return false;
                }
            }

            return true;
        }

        public override bool FormatGroup(FunctionInvoker namesList) {
            // Here the key comes from the current device item returned by DeleteRegistry.
            VectorInfo radix = namesList.EnableDevice.DeleteRegistry();
            int index = nameInstance.SortQueue.SplitNode(radix.ViewSelection);
            if (index == -1) {
                return false;
            }

            var rules = nameInstance.LoadComponent[index];

            for (int i = 0; i < rules.Length; i++) {
                if (JoinForm(namesList, rules[i])) {
                    return true;
                }
            }

            return false;
        }

        private bool JoinForm(FunctionInvoker namesList, ContextLoader nextUri) {
            // A rule with no InsertView entries matches unconditionally.
            if (nextUri.InsertView.Length == 0) {
                namesList.IncreaseVector(nextUri.LoadConnection);
                return true;
            }

            // These are output buffers that ReduceCondition fills: select receives matched
            // positions (select[0] for the first item, select[1..n] for the rest), mime a value
            // later passed on as lineHeader, and teltanex[0] a value passed on as containerSet.
            int[] teltanex = new int[1];
            int mime = 0;
            int[] select = new int[64];

            if (!ControlFactory.ReduceCondition(namesList, nextUri.InsertView.Length, nextUri.InsertView, 0, new ControlFactory.TeltanexDesigner(), null, ref mime, select, teltanex)) {
                // On a failed match the device gets the current FreePartition and the mime value
                // before false is returned.
                namesList.EnableDevice.EnableReference(namesList.EnableDevice.FreePartition, mime);
                return false;
            }

            bool shadowWidth = this.UncheckResource(namesList, nextUri.InsertView.Length, select, mime, nextUri.LoadConnection, teltanex[0]);
            return true;
        }

        /// <summary>
        /// nextUri is the InsertView length n, namesTable the n + 1 matched positions, outputID the
        /// rule's LoadConnection, and lineHeader and containerSet the values ReduceCondition
        /// produced.
        /// </summary>
        private bool UncheckResource(FunctionInvoker namesList, int nextUri, int[] namesTable,
                                            int lineHeader, int outputID, int containerSet) {

            MethodSerializer streamImpl = namesList.EnableDevice;
            streamImpl.ShowTemplate(streamImpl.FreePartition, lineHeader);
            // Both flags start from the first matched item, and any later matched item whose
            // DisposeStore is false clears both.
            bool languages = streamImpl.JoinForm[namesTable[0]].UncheckAction();
            bool colorspace = streamImpl.JoinForm[namesTable[0]].DisposeStore();
            int nameInstance;
            for (nameInstance = 0; nameInstance < nextUri; nameInstance++) {
                if ( !streamImpl.JoinForm[namesTable[nameInstance + 1]].DisposeStore() ) {
                    languages = false;
                    colorspace = false;
                    break;
                }
            }

            // key is true only when both flags ended up false; it then selects annotRef 4 and
            // alpha as the low three bits of AttachGroup, e.g. 13 & 7 = 5.
            bool key = !languages && !colorspace;
            VectorInfo cubeNode = streamImpl.DeleteRegistry();
            int annotRef = key ? 4 : 0;
            int alpha = key ? (streamImpl.AttachGroup() & 0x7) : 0;

            // isDirty and cDate start from the first item, and modDate later adds up ToggleLine
            // across every matched item reached.
            int isDirty = cubeNode.ExtractTemplate();
            int cDate = cubeNode.ToggleLine();
            int modDate = cDate;
            if (key) {
                cubeNode.QuoteTeltanex(alpha, containerSet);
                if (cubeNode.NavigateBuilder() == 12) {
                    cubeNode.RemoveAssistant(7);
                }
            }

            namesList.SaveConfig(outputID, annotRef);
            // For each of the remaining n positions, items before namesTable[k + 1] are each given
            // QuoteTeltanex. When key is true, each also gets the offset modDate - cDate + min(v,
            // cDate), where v is RegisterEmulator, or cDate when that is 0. E.g. modDate 10, cDate
            // 4, v 6 gives 10 - 4 + 4 = 10.
            for (int nameTable = 0; nameTable < nextUri; nameTable++) {
                cubeNode = streamImpl.DeleteRegistry();
                while (streamImpl.FreePartition < namesTable[nameTable+1]) {
                    if (key) {
                        int newHSh = cubeNode.RegisterEmulator();
                        if ( newHSh == 0 ) {
                            newHSh = cDate;
                        }
                        int objInfo = modDate - cDate + Math.Min(newHSh, cDate);
                        cubeNode.UnregisterToolbox(alpha, objInfo);
                    }
                    streamImpl.QuoteTeltanex();
                    cubeNode = streamImpl.DeleteRegistry();
                }

                isDirty = cubeNode.ExtractTemplate();
                cDate = cubeNode.ToggleLine();
                modDate += cDate;
                // Steps past the matched item itself before the next position is sought.
                streamImpl.FreePartition++;
            }

            // Continues over the following items up to UncheckResource while their ExtractTemplate
            // equals the last isDirty and RegisterEmulator is nonzero, applying the same offset
            // formula.
            if (!colorspace && isDirty != 0) {
                for (int i = streamImpl.FreePartition; i < streamImpl.UncheckResource; i++) {
                    if ( isDirty != streamImpl.JoinForm[i].ExtractTemplate() ) {
                        break;
                    }

                    int newHSh = streamImpl.JoinForm[i].RegisterEmulator();
                    if ( newHSh == 0 ) {
                        break;
                    }
                    int objInfo = modDate - cDate + Math.Min(newHSh, cDate);
                    streamImpl.JoinForm[i].UnregisterToolbox(alpha, objInfo);
                }
            }

            return true;
        }
    }
}
