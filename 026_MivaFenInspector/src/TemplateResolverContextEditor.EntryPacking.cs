/*
 * Packs a value described by a FunctionInvokerContextEditor into the lastPropStore field of a
 * WindowQueueContextEditor. Every method here receives that target by ref and fills it in place.
 * UnregisterTreeNode records the source, kind and count, reads items through ConnectAction, and
 * dispatches on the kind to a packer for the element type: CleanPackage for short, SaveMemory for
 * int, CleanAssistant or SelectMenu for float, DetachForm for double, and SearchControl for bytes
 * and strings. The packers shown fit small counts into a uint-sized or ulong-sized result by
 * shifting and ORing elements, with fields of sr choosing the size and the element order, and
 * otherwise hand off to a fallback. The other helpers set yf, yg and activeMessage themselves
 * before packing, or compute lastPropStore through FindIcon.
 */
using System;

namespace MivaFen.Inspector {
    internal partial class TemplateResolverContextEditor : IDisposable {
        /// <summary>
        /// Fills lineAvailable from managerInitialized and, for the listed kinds, packs the
        /// elements. Every early return comes right after a packer reports failure. Kinds the
        /// switch does not list reach the default and pack nothing. Each result is a SaveLine
        /// lookup compared against zero, so the caller gets whatever those lookups yield rather
        /// than a fixed true or false.
        /// </summary>
        private bool UnregisterTreeNode(ref WindowQueueContextEditor lineAvailable, FunctionInvokerContextEditor managerInitialized) {
            // The count is kept in a local as well as on lineAvailable. Branches that read a fresh
            // count from the items overwrite both copies, so the packer sees the count that
            // matches the array it receives.
            short activeMessage = managerInitialized.ReduceDialog;
            // Source, kind and the initial count are stored before dispatch. Even the default case
            // therefore leaves them set on lineAvailable, while lastPropStore stays untouched
            // there.
            lineAvailable.yf = managerInitialized.EditSymbol;
            lineAvailable.yg = managerInitialized.JoinEmulator;
            lineAvailable.activeMessage = activeMessage;

            // Cases are grouped by the element type they read: short arrays, int arrays, two float
            // groups with different packers, double arrays, one string, and two byte groups. In
            // most groups HidePartition picks a branch, and comparing the count with a lookup
            // picks how the count and the elements are read.
            switch (managerInitialized.JoinEmulator) {
                case ProjectTypeContextEditor.childVariable:
                case ProjectTypeContextEditor.rootUri: {
                        // With HidePartition set, the count comes from the items rather than from
                        // ReduceDialog. AttachDrive supplies an int count when the incoming count
                        // matches the lookup; otherwise RebuildAddin supplies a short one. The
                        // elements come from AttachNetwork in both branches.
                        // lineAvailable.activeMessage is updated before packing because
                        // CleanPackage chooses its layout from that count.
                        if (managerInitialized.HidePartition) {
                            short[] enumerable;
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736496)) {
                                // items is fetched once and indexed twice, so the count and the
                                // elements are read from the same array that ConnectAction
                                // returned.
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                int el = items[PaneManagerContextEditor.SaveLine(2736500)].AttachDrive();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736504)].AttachNetwork();
                                lineAvailable.activeMessage = el;
                            } else {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                activeMessage = items[PaneManagerContextEditor.SaveLine(2736508)].RebuildAddin();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736512)].AttachNetwork();
                                lineAvailable.activeMessage = activeMessage;
                            }
                            // CleanPackage writes lastPropStore. A false result ends the whole
                            // method here with the lookup-based return, skipping the break.
                            if (!CleanPackage(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736516) != 0;
                        } else {
                            // Without HidePartition, a matching count selects a single short. Its
                            // value goes through FindIcon together with the kind in yg instead of
                            // through a packer, and activeMessage keeps the value that
                            // ReduceDialog gave.
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736520)) {
                                short n = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736524)].RebuildAddin();
                                lineAvailable.lastPropStore = FindIcon(lineAvailable.yg, n);
                            } else {
                                // Any other count reads the element array directly and packs it
                                // using the ReduceDialog count already stored on lineAvailable.
                                short[] enumerable = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736528)].AttachNetwork();
                                if (!CleanPackage(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736532) != 0;
                            }
                        }
                        break;
                    }
                // Int group. It has the same shape as the short group, but it reads elements with
                // JoinEmulator and packs them with SaveMemory.
                case ProjectTypeContextEditor.messageCollection:
                case ProjectTypeContextEditor.currentName:
                case ProjectTypeContextEditor.sessionEnabled: {
                        if (managerInitialized.HidePartition) {
                            int[] enumerable;
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736536)) {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                int el = items[PaneManagerContextEditor.SaveLine(2736540)].AttachDrive();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736544)].JoinEmulator();
                                lineAvailable.activeMessage = el;
                            } else {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                activeMessage = items[PaneManagerContextEditor.SaveLine(2736548)].RebuildAddin();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736552)].JoinEmulator();
                                lineAvailable.activeMessage = activeMessage;
                            }
                            // SaveMemory accepts only certain counts and layouts and otherwise
                            // falls back, so a false result here stops the method.
                            if (!SaveMemory(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736556) != 0;
                        } else {
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736560)) {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                // A matching count without HidePartition takes ToggleDatabase's
                                // value as lastPropStore directly, with no packer and no FindIcon
                                // call.
                                lineAvailable.lastPropStore = items[PaneManagerContextEditor.SaveLine(2736564)].ToggleDatabase();
                            } else {
                                int[] enumerable = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736568)].JoinEmulator();
                                if (!SaveMemory(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736572) != 0;
                            }
                        }
                        break;
                    }
                // First float group, reading arrays with HidePartition() on the item and packing
                // with CleanAssistant. The childAddress group below follows the same steps but
                // packs with SelectMenu.
                case ProjectTypeContextEditor.activeManager:
                case ProjectTypeContextEditor.categoryEnabled: {
                        if (managerInitialized.HidePartition) {
                            float[] enumerable;
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736576)) {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                int el = items[PaneManagerContextEditor.SaveLine(2736580)].AttachDrive();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736584)].HidePartition();
                                lineAvailable.activeMessage = el;
                            } else {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                activeMessage = items[PaneManagerContextEditor.SaveLine(2736588)].RebuildAddin();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736592)].HidePartition();
                                lineAvailable.activeMessage = activeMessage;
                            }
                            if (!CleanAssistant(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736596) != 0;
                        } else {
                            // Without HidePartition, a matching count selects one scalar.
                            // RemoveProcess's value is stored into a newly allocated array, so
                            // CleanAssistant still receives an array like every other path.
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736600)) {
                                float[] enumerable1 = new float[PaneManagerContextEditor.SaveLine(2736604)];
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                enumerable1[PaneManagerContextEditor.SaveLine(2736608)] = items[PaneManagerContextEditor.SaveLine(2736612)].RemoveProcess();
                                if (!CleanAssistant(ref lineAvailable, enumerable1)) return PaneManagerContextEditor.SaveLine(2736616) != 0;
                            } else {
                                float[] enumerable = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736620)].HidePartition();
                                if (!CleanAssistant(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736624) != 0;
                            }
                        }
                        break;
                    }
                // Same reads and branches as the float group above. Only the packer differs:
                // SelectMenu instead of CleanAssistant.
                case ProjectTypeContextEditor.childAddress: {
                        if (managerInitialized.HidePartition) {
                            float[] enumerable;
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736628)) {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                int el = items[PaneManagerContextEditor.SaveLine(2736632)].AttachDrive();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736636)].HidePartition();
                                lineAvailable.activeMessage = el;
                            } else {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                activeMessage = items[PaneManagerContextEditor.SaveLine(2736640)].RebuildAddin();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736644)].HidePartition();
                                lineAvailable.activeMessage = activeMessage;
                            }
                            if (!SelectMenu(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736648) != 0;
                        } else {
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736652)) {
                                float[] enumerable1 = new float[PaneManagerContextEditor.SaveLine(2736656)];
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                enumerable1[PaneManagerContextEditor.SaveLine(2736660)] = items[PaneManagerContextEditor.SaveLine(2736664)].RemoveProcess();
                                if (!SelectMenu(ref lineAvailable, enumerable1)) return PaneManagerContextEditor.SaveLine(2736668) != 0;
                            } else {
                                float[] enumerable = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736672)].HidePartition();
                                if (!SelectMenu(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736676) != 0;
                            }
                        }
                        break;
                    }
                // Double group. It reads arrays with DetachStore and the scalar case with
                // DisposeMethod, then packs with DetachForm.
                case ProjectTypeContextEditor.logHeader: {
                        if (managerInitialized.HidePartition) {
                            double[] enumerable;
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736680)) {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                int el = items[PaneManagerContextEditor.SaveLine(2736684)].AttachDrive();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736688)].DetachStore();
                                lineAvailable.activeMessage = el;
                            } else {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                activeMessage = items[PaneManagerContextEditor.SaveLine(2736692)].RebuildAddin();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736696)].DetachStore();
                                lineAvailable.activeMessage = activeMessage;
                            }
                            if (!DetachForm(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736700) != 0;
                        } else {
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736704)) {
                                // The scalar is placed in a fresh double array of lookup length,
                                // mirroring the float scalar paths.
                                double[] enumerable1 = new double[PaneManagerContextEditor.SaveLine(2736708)];
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                enumerable1[PaneManagerContextEditor.SaveLine(2736712)] = items[PaneManagerContextEditor.SaveLine(2736716)].DisposeMethod();
                                if (!DetachForm(ref lineAvailable, enumerable1)) return PaneManagerContextEditor.SaveLine(2736720) != 0;
                            } else {
                                double[] enumerable = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736724)].DetachStore();
                                if (!DetachForm(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736728) != 0;
                            }
                        }
                        break;
                    }
                // Reads one item as text, turns it into bytes with rt.GetBytes and packs them with
                // SearchControl. The count becomes the byte length, not ReduceDialog.
                case ProjectTypeContextEditor.lastPropStore: {
                        GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                        string s;
                        // HidePartition only picks which item index is read. Both paths use
                        // ToString on that item.
                        if (managerInitialized.HidePartition)
                            s = items[PaneManagerContextEditor.SaveLine(2736732)].ToString();
                        else
                            s = items[PaneManagerContextEditor.SaveLine(2736736)].ToString();

                        byte[] byteInput = rt.GetBytes(s);
                        int ln = byteInput.Length;

                        // The ln != 0 test runs first, so an empty result never reaches the index
                        // read near the end. If that byte is already zero, the bytes are packed
                        // unchanged with their own length as the count.
                        if (ln != 0 && byteInput[ln - PaneManagerContextEditor.SaveLine(2736740)] == 0) {
                            lineAvailable.activeMessage = ln;
                            if (!SearchControl(ref lineAvailable, byteInput))
                                return PaneManagerContextEditor.SaveLine(2736744) != 0;
                        } else {
                            // Otherwise the bytes are copied into a buffer longer by the lookup
                            // amount. C# zero-fills new arrays, so any slots the copy does not
                            // reach hold zero. The count becomes the new buffer's length,
                            // including those slots.
                            byte[] am = new byte[ln + PaneManagerContextEditor.SaveLine(2736748)];
                            Buffer.BlockCopy(byteInput, PaneManagerContextEditor.SaveLine(2736752), am, PaneManagerContextEditor.SaveLine(2736756), ln);
                            lineAvailable.activeMessage = am.Length;
                            if (!SearchControl(ref lineAvailable, am))
                                return PaneManagerContextEditor.SaveLine(2736760) != 0;
                        }
                        break;
                    }
                // Byte group. It reads arrays with EditSymbol and packs them with SearchControl.
                case ProjectTypeContextEditor.activeMessage:
                case ProjectTypeContextEditor.addressAvailable: {
                        if (managerInitialized.HidePartition) {
                            byte[] enumerable;
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736764)) {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                int el = items[PaneManagerContextEditor.SaveLine(2736768)].AttachDrive();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736772)].EditSymbol();
                                lineAvailable.activeMessage = el;
                            } else {
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                activeMessage = items[PaneManagerContextEditor.SaveLine(2736776)].RebuildAddin();
                                enumerable = items[PaneManagerContextEditor.SaveLine(2736780)].EditSymbol();
                                lineAvailable.activeMessage = activeMessage;
                            }
                            if (!SearchControl(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736784) != 0;
                        } else {
                            if (activeMessage == PaneManagerContextEditor.SaveLine(2736788)) {
                                // The scalar comes from the item's own SaveLine method, which is
                                // unrelated to the static PaneManagerContextEditor.SaveLine. It is
                                // stored into a fresh byte array before packing.
                                byte[] enumerable1 = new byte[PaneManagerContextEditor.SaveLine(2736792)];
                                GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                                enumerable1[PaneManagerContextEditor.SaveLine(2736796)] = items[PaneManagerContextEditor.SaveLine(2736800)].SaveLine();
                                if (!SearchControl(ref lineAvailable, enumerable1)) return PaneManagerContextEditor.SaveLine(2736804) != 0;
                            } else {
                                byte[] enumerable = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736808)].EditSymbol();
                                if (!SearchControl(ref lineAvailable, enumerable)) return PaneManagerContextEditor.SaveLine(2736812) != 0;
                            }
                        }
                        break;
                    }
                // lockMap ignores HidePartition and chooses by count alone. One lookup value reads
                // a short count via RebuildAddin, another reads an int count via AttachDrive, and
                // any other count reads only the elements and keeps ReduceDialog's count.
                case ProjectTypeContextEditor.lockMap: {
                        byte[] ct;
                        if (activeMessage == PaneManagerContextEditor.SaveLine(2736816)) {
                            GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                            activeMessage = items[PaneManagerContextEditor.SaveLine(2736820)].RebuildAddin();
                            ct = items[PaneManagerContextEditor.SaveLine(2736824)].EditSymbol();
                            lineAvailable.activeMessage = activeMessage;
                        } else if (activeMessage == PaneManagerContextEditor.SaveLine(2736828)) {
                            GroupOptionsContextEditor[] items = ConnectAction(managerInitialized.EditSymbol);
                            int el = items[PaneManagerContextEditor.SaveLine(2736832)].AttachDrive();
                            ct = items[PaneManagerContextEditor.SaveLine(2736836)].EditSymbol();
                            lineAvailable.activeMessage = el;
                        } else ct = ConnectAction(managerInitialized.EditSymbol)[PaneManagerContextEditor.SaveLine(2736840)].EditSymbol();
                        if (!SearchControl(ref lineAvailable, ct)) return PaneManagerContextEditor.SaveLine(2736844) != 0;
                        break;
                    }
                // The lineAvailable kind and any unlisted kind pack nothing. Only the fields set
                // before the switch change.
                case ProjectTypeContextEditor.lineAvailable:
                default: break;
            }
            // Reached only when no packer failed or when the kind needed no packing.
            return PaneManagerContextEditor.SaveLine(2736848) != 0;
        }

        /// <summary>
        /// Sets up managerInitialized for one int value without reading any items. yf becomes the
        /// source, and the count is a lookup value.
        /// </summary>
        private void FindPartition(ComponentResolverContextEditor lineAvailable, ref WindowQueueContextEditor managerInitialized,
            int activeMessage) {
            managerInitialized.yf = lineAvailable;
            managerInitialized.activeMessage = PaneManagerContextEditor.SaveLine(2736852);

            // The int is widened to long for the comparison. Values above the threshold are stored
            // raw as uint under one kind; the rest go through FindIcon under another kind.
            if (activeMessage > (long)PaneManagerContextEditor.SaveLine(2736856)) {
                managerInitialized.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736860);
                managerInitialized.lastPropStore = (uint)activeMessage;
            } else {
                managerInitialized.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736864);
                managerInitialized.lastPropStore = FindIcon((ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736868), (int)activeMessage);
            }
        }

        /// <summary>
        /// Short counterpart of FindPartition without a threshold. The value always goes through
        /// FindIcon, and the kind and count are lookup values.
        /// </summary>
        private void UncheckDirectory(ComponentResolverContextEditor lineAvailable, ref WindowQueueContextEditor managerInitialized, short activeMessage) {
            managerInitialized.yf = lineAvailable;
            managerInitialized.activeMessage = PaneManagerContextEditor.SaveLine(2736872);
            managerInitialized.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736876);
            managerInitialized.lastPropStore = FindIcon((ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736880), activeMessage);
        }

        /// <summary>
        /// Builds an array of ry.dataHeader shorts from one RebuildAddin value and packs it with
        /// CleanPackage. The packer sees ry.dataHeader as the count on managerInitialized.
        /// </summary>
        private bool QuoteToolbox(ComponentResolverContextEditor lineAvailable, ref WindowQueueContextEditor managerInitialized) {
            short[] enumerable = new short[(int)ry.dataHeader];
            short n = ConnectAction(lineAvailable)[PaneManagerContextEditor.SaveLine(2736884)].RebuildAddin();

            // i is a short. Every index the loop visits receives the same n, so the packed result
            // repeats a single element.
            for (short i = (short)PaneManagerContextEditor.SaveLine(2736888); i < ry.dataHeader; i = (short)(i + PaneManagerContextEditor.SaveLine(2736892))) enumerable[i] = n;
            managerInitialized.yf = lineAvailable;
            managerInitialized.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736896);
            // The count must be stored before CleanPackage runs, because CleanPackage picks its
            // layout from managerInitialized.activeMessage.
            managerInitialized.activeMessage = ry.dataHeader;
            return CleanPackage(ref managerInitialized, enumerable);
        }

        /// <summary>
        /// Double counterpart of QuoteToolbox. Instead of setting fields itself, it hands the kind,
        /// source, count ry.dataHeader and filled array to ResolveXmlFile.
        /// </summary>
        private bool UnregisterWindow(ProjectTypeContextEditor lineAvailable, ComponentResolverContextEditor managerInitialized, ref WindowQueueContextEditor activeMessage) {
            double[] enumerable = new double[(int)ry.dataHeader];
            double am = ConnectAction(managerInitialized)[PaneManagerContextEditor.SaveLine(2736900)].DisposeMethod();

            for (short i = (short)PaneManagerContextEditor.SaveLine(2736904); i < ry.dataHeader; i = (short)(i + PaneManagerContextEditor.SaveLine(2736908))) enumerable[i] = am;
            return ResolveXmlFile(lineAvailable, managerInitialized, ref activeMessage, ry.dataHeader, enumerable);
        }

        /// <summary>
        /// Packs shorts read by RebuildAddin from two item indices into a lookup-length array. The
        /// kind and count are fixed lookups, and the fields are set before CleanPackage reads them.
        /// </summary>
        private bool SaveStub(ComponentResolverContextEditor lineAvailable, ref WindowQueueContextEditor managerInitialized) {
            short[] enumerable = new short[PaneManagerContextEditor.SaveLine(2736912)];
            GroupOptionsContextEditor[] items = ConnectAction(lineAvailable);
            enumerable[PaneManagerContextEditor.SaveLine(2736916)] = items[PaneManagerContextEditor.SaveLine(2736920)].RebuildAddin();
            enumerable[PaneManagerContextEditor.SaveLine(2736924)] = items[PaneManagerContextEditor.SaveLine(2736928)].RebuildAddin();
            managerInitialized.yf = lineAvailable;
            managerInitialized.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736932);
            managerInitialized.activeMessage = PaneManagerContextEditor.SaveLine(2736936);
            return CleanPackage(ref managerInitialized, enumerable);
        }

        /// <summary>
        /// Packs a jagged short array row by row. Each row visited up to activeMessage goes to
        /// UncheckAction with the per-row count. Afterwards the count is scaled by activeMessage,
        /// and lastPropStore is set to sw.
        /// </summary>
        private bool AttachConnection(ComponentResolverContextEditor lineAvailable, ref WindowQueueContextEditor managerInitialized,
            int activeMessage, short[][] lastPropStore) {
            managerInitialized.yf = lineAvailable;
            managerInitialized.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736940);
            // The per-row count is a lookup value shifted left by ry.lockMap masked with a lookup,
            // so it follows the current ry settings.
            managerInitialized.activeMessage = PaneManagerContextEditor.SaveLine(2736944) << (ry.lockMap & PaneManagerContextEditor.SaveLine(2736948));
            // sw is read before any UncheckAction call and written to lastPropStore after the
            // loop. It replaces whatever the rows left there.
            ulong value = sw;

            for (int i = PaneManagerContextEditor.SaveLine(2736952); i < activeMessage; i += PaneManagerContextEditor.SaveLine(2736960)) {
                // Rows come from lastPropStore[i], so the jagged array must hold a row for every
                // index the loop visits. A failing row stops the loop and leaves activeMessage at
                // the per-row count.
                if (!UncheckAction(ref managerInitialized, lastPropStore[i], managerInitialized.activeMessage))
                    return PaneManagerContextEditor.SaveLine(2736956) != 0;
            }
            // Example: with activeMessage 3 and a per-row count c, the stored count becomes 3c.
            managerInitialized.activeMessage *= activeMessage;
            managerInitialized.lastPropStore = value;
            return PaneManagerContextEditor.SaveLine(2736964) != 0;
        }

        /// <summary>
        /// Byte packer. One block builds a uint-sized value, one builds a ulong, and anything else
        /// goes to ClearWindow. In each block, a further byte is included only when the count
        /// reaches that byte's threshold.
        /// </summary>
        private bool SearchControl(ref WindowQueueContextEditor lineAvailable, byte[] managerInitialized) {
            // First block: it runs when sr.childVariable differs from its lookup and the count is
            // within the lookup limit. Up to four bytes are combined.
            if (sr.childVariable != PaneManagerContextEditor.SaveLine(2736968)) {
                if (lineAvailable.activeMessage <= PaneManagerContextEditor.SaveLine(2736972)) {
                    // sr.lastPropStore picks the order. In this branch the first byte is shifted
                    // and the last is ORed unshifted; in the else branch the first byte is stored
                    // unshifted and later bytes are shifted.
                    if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2736976)) {
                        // The byte is promoted to int before the shift, and the cast then stores
                        // the result as uint.
                        lineAvailable.lastPropStore = (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2736980)] << PaneManagerContextEditor.SaveLine(2736984));
                        if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2736988)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2736992)] << PaneManagerContextEditor.SaveLine(2736996));
                        if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737000)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737004)] << PaneManagerContextEditor.SaveLine(2737008));
                        if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737012)) lineAvailable.lastPropStore |= managerInitialized[PaneManagerContextEditor.SaveLine(2737016)];
                    } else {
                        lineAvailable.lastPropStore = managerInitialized[PaneManagerContextEditor.SaveLine(2737020)];
                        if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737024)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737028)] << PaneManagerContextEditor.SaveLine(2737032));
                        if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737036)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737040)] << PaneManagerContextEditor.SaveLine(2737044));
                        if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737048)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737052)] << PaneManagerContextEditor.SaveLine(2737056));
                    }
                    // A count above the limit skips this return and goes on to the second test.
                    return PaneManagerContextEditor.SaveLine(2737060) != 0;
                }
            }
            // Second block: it runs when sr.childVariable equals its lookup and the count is
            // within that block's limit. Up to eight bytes build a ulong, in the order
            // sr.lastPropStore selects.
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2737064) && lineAvailable.activeMessage <= PaneManagerContextEditor.SaveLine(2737068)) {
                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2737072)) {
                    // Each byte is cast to ulong before shifting. Shifting an int uses only the
                    // low five bits of the shift count, so shifts of 32 or more must be done on
                    // the 64-bit value.
                    lineAvailable.lastPropStore = (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737076)] << PaneManagerContextEditor.SaveLine(2737080);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737084)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737088)] << PaneManagerContextEditor.SaveLine(2737092);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737096)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737100)] << PaneManagerContextEditor.SaveLine(2737104);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737108)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737112)] << PaneManagerContextEditor.SaveLine(2737116);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737120)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737124)] << PaneManagerContextEditor.SaveLine(2737128);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737132)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737136)] << PaneManagerContextEditor.SaveLine(2737140);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737144)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737148)] << PaneManagerContextEditor.SaveLine(2737152);
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737156)) lineAvailable.lastPropStore |= managerInitialized[PaneManagerContextEditor.SaveLine(2737160)];
                } else {
                    // In this order the first byte sits unshifted, and every later byte is shifted
                    // before it is ORed in.
                    lineAvailable.lastPropStore = managerInitialized[PaneManagerContextEditor.SaveLine(2737164)];
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737168)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737172)] << PaneManagerContextEditor.SaveLine(2737176);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737180)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737184)] << PaneManagerContextEditor.SaveLine(2737188);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737192)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737196)] << PaneManagerContextEditor.SaveLine(2737200);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737204)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737208)] << PaneManagerContextEditor.SaveLine(2737212);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737216)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737220)] << PaneManagerContextEditor.SaveLine(2737224);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737228)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737232)] << PaneManagerContextEditor.SaveLine(2737236);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737240)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737244)] << PaneManagerContextEditor.SaveLine(2737248);
                }
                return PaneManagerContextEditor.SaveLine(2737252) != 0;
            }
            // When neither block accepts the setting and count, ClearWindow receives the array and
            // the count.
            return ClearWindow(ref lineAvailable, managerInitialized, lineAvailable.activeMessage);
        }

        /// <summary>
        /// Short packer with the same two-block shape as SearchControl. The narrow block combines
        /// up to two shorts, the wide block up to four, and UncheckAction is the fallback.
        /// </summary>
        private bool CleanPackage(ref WindowQueueContextEditor lineAvailable, short[] managerInitialized) {
            if (sr.childVariable != PaneManagerContextEditor.SaveLine(2737256)) {
                if (lineAvailable.activeMessage <= PaneManagerContextEditor.SaveLine(2737260)) {
                    if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2737264)) {
                        lineAvailable.lastPropStore = (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737268)] << PaneManagerContextEditor.SaveLine(2737272));
                        // The unshifted short is ANDed with a mask. A negative short widened to
                        // int is sign-extended, so without masking its upper bits could overwrite
                        // the other element's half.
                        if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737276)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737280)] & PaneManagerContextEditor.SaveLine(2737284));
                    } else {
                        lineAvailable.lastPropStore = (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737288)] & PaneManagerContextEditor.SaveLine(2737292));
                        if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737296)) lineAvailable.lastPropStore |= (uint)(managerInitialized[PaneManagerContextEditor.SaveLine(2737300)] << PaneManagerContextEditor.SaveLine(2737304));
                    }
                    return PaneManagerContextEditor.SaveLine(2737308) != 0;
                }
            }
            // The wide block applies only when sr.childVariable equals its lookup and the count is
            // within its limit.
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2737312) && lineAvailable.activeMessage <= PaneManagerContextEditor.SaveLine(2737316)) {
                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2737320)) {
                    lineAvailable.lastPropStore = (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737324)] << PaneManagerContextEditor.SaveLine(2737328);
                    // Middle elements pass through ushort, which widens without sign extension. A
                    // negative short therefore sets only its own sixteen bits before the shift.
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737332)) lineAvailable.lastPropStore |= (ulong)(ushort)managerInitialized[PaneManagerContextEditor.SaveLine(2737336)] << PaneManagerContextEditor.SaveLine(2737340);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737344)) lineAvailable.lastPropStore |= (ulong)(ushort)managerInitialized[PaneManagerContextEditor.SaveLine(2737348)] << PaneManagerContextEditor.SaveLine(2737352);
                    // The final unshifted element is masked after widening to ulong for the same
                    // sign-extension reason.
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737356)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737360)] & (ulong)PaneManagerContextEditor.SaveLine(2737364);
                } else {
                    lineAvailable.lastPropStore = (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737368)] & (ulong)PaneManagerContextEditor.SaveLine(2737372);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737376)) lineAvailable.lastPropStore |= (ulong)(ushort)managerInitialized[PaneManagerContextEditor.SaveLine(2737380)] << PaneManagerContextEditor.SaveLine(2737384);
                    if (lineAvailable.activeMessage >= PaneManagerContextEditor.SaveLine(2737388)) lineAvailable.lastPropStore |= (ulong)(ushort)managerInitialized[PaneManagerContextEditor.SaveLine(2737392)] << PaneManagerContextEditor.SaveLine(2737396);
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737400)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737404)] << PaneManagerContextEditor.SaveLine(2737408);
                }
                return PaneManagerContextEditor.SaveLine(2737412) != 0;
            }
            // Settings or counts that neither block accepts go to UncheckAction, which is also the
            // row packer that AttachConnection uses.
            return UncheckAction(ref lineAvailable, managerInitialized, lineAvailable.activeMessage);
        }

        /// <summary>
        /// Int packer with the same two-block shape as the short and byte packers. The narrow block
        /// takes one int, the wide block up to two, and ReduceOptions is the fallback.
        /// </summary>
        private bool SaveMemory(ref WindowQueueContextEditor lineAvailable, int[] managerInitialized) {
            if (sr.childVariable != PaneManagerContextEditor.SaveLine(2737416)) {
                // The narrow block accepts only one exact count and stores a single int as uint.
                // With one element there is no order to choose, so sr.lastPropStore is not
                // consulted.
                if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737420)) {
                    lineAvailable.lastPropStore = (uint)managerInitialized[PaneManagerContextEditor.SaveLine(2737424)];
                    return PaneManagerContextEditor.SaveLine(2737428) != 0;
                }
            }
            // In the wide block, sr.lastPropStore chooses which int is shifted. The unshifted int
            // is masked after its cast, because casting a negative int to ulong sign-extends into
            // the upper half.
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2737432) && lineAvailable.activeMessage <= PaneManagerContextEditor.SaveLine(2737436)) {
                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2737440)) {
                    lineAvailable.lastPropStore = (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737444)] << PaneManagerContextEditor.SaveLine(2737448);
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737452)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737456)] & (uint)PaneManagerContextEditor.SaveLine(2737460);
                } else {
                    lineAvailable.lastPropStore = (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737464)] & (uint)PaneManagerContextEditor.SaveLine(2737468);
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737472)) lineAvailable.lastPropStore |= (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737476)] << PaneManagerContextEditor.SaveLine(2737480);
                }
                // This path returns true directly rather than comparing a lookup against zero.
                return true;
            }

            // Counts or settings outside both blocks are handed to ReduceOptions with the array
            // and the count.
            return ReduceOptions(ref lineAvailable, managerInitialized, lineAvailable.activeMessage);
        }
    }
}
