/*
 * Turns typed numeric arrays into WindowQueueContextEditor entries and writes their data to a
 * stream that is positioned with ResolveDialog calls taking a SeekOrigin. ResolveXmlFile takes a
 * double[] plus a type code, narrows it to the matching element type and hands it to a per-type
 * method. Each such method either packs a short value set straight into the entry's lastPropStore
 * or falls through to ClearWindow, which writes the bytes at the running offset sw and stores that
 * offset in lastPropStore. RegisterProcess and ShowServer lay out a block of entries: they pick a
 * start offset rx from the current position, link the block from a header slot or from the end of
 * an existing chain, and may byte-swap values first. ClearWindow takes its write offset from sw,
 * which ShowServer sets past the space reserved for the entry table, and these methods also share
 * rw, rx, sr and ry.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal partial class TemplateResolverContextEditor : System.IDisposable
    {
        /// <summary>
        /// Reinterprets the uint[] as int[] and writes it through SaveMemory. Buffer.BlockCopy
        /// moves raw bytes, so each element keeps its bit pattern and no value is range-checked or
        /// converted.
        /// </summary>
        private bool AttachSymbol(ref WindowQueueContextEditor lineAvailable, uint[] managerInitialized)
        {
            int[] managerInitialized2 = new int[managerInitialized.Length];
            // The byte count is the element count times a SaveLine element size. Both arrays share
            // that length, so the copy fills managerInitialized2 when the size matches the element
            // width.
            System.Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(2737484),
                managerInitialized2, PaneManagerContextEditor.SaveLine(2737488),
                managerInitialized.Length * PaneManagerContextEditor.SaveLine(2737492));
            return SaveMemory(ref lineAvailable, managerInitialized2);
        }

        /// <summary>
        /// Handles long[] data. When the entry count equals a SaveLine value, the first element is
        /// cast to ulong and kept inline in lastPropStore, so no stream write happens. Any other
        /// count goes to GenerateBuilder, which writes the array out and stores its offset instead.
        /// </summary>
        private bool CleanOptions(ref WindowQueueContextEditor lineAvailable, long[] managerInitialized)
        {
            if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737496))
            {
                // Casting long to ulong keeps the two's-complement bits, so a negative value such
                // as -1 is stored as the all-ones ulong and can be recovered by casting back.
                lineAvailable.lastPropStore = (ulong)managerInitialized[PaneManagerContextEditor.SaveLine(2737500)];
                return PaneManagerContextEditor.SaveLine(2737504) != 0;
            }
            return GenerateBuilder(ref lineAvailable, managerInitialized, lineAvailable.activeMessage);
        }

        /// <summary>
        /// Reinterprets ulong[] as long[] by a raw byte copy, the same way AttachSymbol does, so
        /// the signed path in CleanOptions can serve both signednesses.
        /// </summary>
        private bool SaveComponent(ref WindowQueueContextEditor lineAvailable, ulong[] managerInitialized)
        {
            long[] managerInitialized2 = new long[managerInitialized.Length];
            System.Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(2737508),
                managerInitialized2, PaneManagerContextEditor.SaveLine(2737512),
                managerInitialized.Length * PaneManagerContextEditor.SaveLine(2737516));
            return CleanOptions(ref lineAvailable, managerInitialized2);
        }

        /// <summary>
        /// Converts floats into integer pairs before writing. For each value, num holds a sign and
        /// num2 the magnitude, and num3 is a companion integer that is scaled along with num2. The
        /// results go into array at two index formulas per element. The result is then either
        /// packed into lastPropStore or written through ReduceOptions, with the array length set to
        /// a SaveLine multiple of the entry count.
        /// </summary>
        private bool CleanAssistant(ref WindowQueueContextEditor lineAvailable, float[] managerInitialized)
        {
            int[] array = new int[PaneManagerContextEditor.SaveLine(2737520) * lineAvailable.activeMessage];
            for (int i = PaneManagerContextEditor.SaveLine(2737524); i < lineAvailable.activeMessage; i += PaneManagerContextEditor.SaveLine(2737604))
            {
                int num = PaneManagerContextEditor.SaveLine(2737528);
                float num2 = managerInitialized[i];
                // Negative input splits two ways. For one yg code the value is reported through
                // LoadBuilder with the entry's DetachStore name and the magnitude is replaced by a
                // SaveLine value. For every other code the sign is moved into num and num2 becomes
                // positive.
                if (num2 < PaneManagerContextEditor.ReplaceComponent(2737532))
                {
                    if ((short)lineAvailable.yg == PaneManagerContextEditor.SaveLine(2737536))
                    {
                        TemplateResolverContextEditor sector2 = this;
                        object name = sk;
                        string doubles = ru;
                        string bit = IconConverterContextEditor.NavigateXmlFile(746912);
                        object[] timer = new object[PaneManagerContextEditor.SaveLine(2737540)];
                        timer[PaneManagerContextEditor.SaveLine(2737544)] = CloseControl(lineAvailable.yf).DetachStore;
                        timer[PaneManagerContextEditor.SaveLine(2737548)] = num2;
                        // The warning object array carries the name from
                        // CloseControl(yf).DetachStore and the original value. The loop then
                        // continues with the replacement magnitude, so a rejected value does not
                        // stop the conversion.
                        LoadBuilder(sector2, name, doubles, bit, timer);
                        num2 = PaneManagerContextEditor.ReplaceComponent(2737552);
                    }
                    else
                    {
                        num2 = 0f - num2;
                        num = PaneManagerContextEditor.SaveLine(2737556);
                    }
                }
                int num3 = PaneManagerContextEditor.SaveLine(2737560);
                // The scaling loop runs only above a lower bound. It multiplies num2 and num3 by
                // SaveLine factors until num2 reaches a limit or num3 reaches its cap, so the cap
                // on num3 stops the loop even for very small magnitudes.
                if (num2 > PaneManagerContextEditor.ReplaceComponent(2737564))
                {
                    while (num2 < PaneManagerContextEditor.ReplaceComponent(2737576) && num3 < PaneManagerContextEditor.SaveLine(2737580))
                    {
                        num2 *= PaneManagerContextEditor.ReplaceComponent(2737568);
                        num3 *= PaneManagerContextEditor.SaveLine(2737572);
                    }
                }
                // The stored value is num times the scaled magnitude plus an AttachDrive term,
                // cast to int. The int cast truncates toward zero, so the added term decides how
                // fractions are rounded.
                array[PaneManagerContextEditor.SaveLine(2737584) * i] =
                    (int)(num * (num2 + PaneManagerContextEditor.AttachDrive(2737588)));
                array[PaneManagerContextEditor.SaveLine(2737596) * i + PaneManagerContextEditor.SaveLine(2737600)] =
                    num3;
            }
            // Packing applies only when sr.childVariable and the entry count both match SaveLine
            // values. The two ints are combined into one ulong, one shifted into the high part and
            // the other masked to its low bits.
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2737608)
                && lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737612))
            {
                // sr.lastPropStore selects which of the pair goes high and which goes low. The two
                // branches mirror each other, so the packed word follows the stream's chosen
                // order.
                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2737616))
                {
                    lineAvailable.lastPropStore = (ulong)array[
                        PaneManagerContextEditor.SaveLine(2737620)] << PaneManagerContextEditor.SaveLine(2737624);
                    lineAvailable.lastPropStore |=
                        (ulong)array[PaneManagerContextEditor.SaveLine(2737628)]
                        & (uint)PaneManagerContextEditor.SaveLine(2737632);
                }
                else
                {
                    lineAvailable.lastPropStore = (ulong)array[PaneManagerContextEditor.SaveLine(2737636)]
                        & (uint)PaneManagerContextEditor.SaveLine(2737640);
                    lineAvailable.lastPropStore |= (ulong)array[
                        PaneManagerContextEditor.SaveLine(2737644)] << PaneManagerContextEditor.SaveLine(2737648);
                }
                return PaneManagerContextEditor.SaveLine(2737652) != 0;
            }
            return ReduceOptions(ref lineAvailable, array,
                PaneManagerContextEditor.SaveLine(2737656) * lineAvailable.activeMessage);
        }

        /// <summary>
        /// Handles float[] data. For a non-matching sr.childVariable with an exactly matching
        /// count, one float's raw bits are kept inline. For a matching childVariable with a count
        /// up to a SaveLine bound, up to two floats' bits are packed into one ulong. All other
        /// cases are written through NavigateActivity.
        /// </summary>
        private bool SelectMenu(ref WindowQueueContextEditor lineAvailable, float[] managerInitialized)
        {
            if (sr.childVariable != PaneManagerContextEditor.SaveLine(2737660)
                && lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737664))
            {
                // BitConverter.GetBytes and ToUInt32 reinterpret the float's IEEE 754 bits, so
                // values like 1.5f are stored exactly rather than truncated to an integer.
                lineAvailable.lastPropStore = System.BitConverter.ToUInt32(
                    System.BitConverter.GetBytes(managerInitialized[PaneManagerContextEditor.SaveLine(2737668)]),
                    PaneManagerContextEditor.SaveLine(2737672));
                return PaneManagerContextEditor.SaveLine(2737676) != 0;
            }
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2737680)
                && lineAvailable.activeMessage <= PaneManagerContextEditor.SaveLine(2737684))
            {
                // The first float goes high or low depending on sr.lastPropStore. The second is
                // OR-ed into the other half only when the count equals a second SaveLine value, so
                // a one-element set leaves that half zero.
                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2737688))
                {
                    lineAvailable.lastPropStore = (ulong)System.BitConverter.ToUInt32(System.BitConverter.GetBytes(managerInitialized[
                        PaneManagerContextEditor.SaveLine(2737692)]), 0) << PaneManagerContextEditor.SaveLine(2737696);
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737700))
                    {
                        lineAvailable.lastPropStore |=
                            (ulong)System.BitConverter.ToUInt32(System.BitConverter.GetBytes(managerInitialized[
                                PaneManagerContextEditor.SaveLine(2737704)]), 0)
                            & (uint)PaneManagerContextEditor.SaveLine(2737708);
                    }
                }
                else
                {
                    lineAvailable.lastPropStore =
                        (ulong)System.BitConverter.ToUInt32(System.BitConverter.GetBytes(managerInitialized[PaneManagerContextEditor.SaveLine(2737712)]), 0)
                        & (uint)PaneManagerContextEditor.SaveLine(2737716);
                    if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737720))
                    {
                        lineAvailable.lastPropStore |= (ulong)System.BitConverter.ToUInt32(System.BitConverter.GetBytes(managerInitialized[
                            PaneManagerContextEditor.SaveLine(2737724)]), 0) << PaneManagerContextEditor.SaveLine(2737728);
                    }
                }
                return PaneManagerContextEditor.SaveLine(2737732) != 0;
            }
            return NavigateActivity(ref lineAvailable, managerInitialized, lineAvailable.activeMessage);
        }

        /// <summary>
        /// Handles double[] data. Only a matching sr.childVariable together with a matching count
        /// lets a single double live in lastPropStore. Every other case goes to PublishNode, which
        /// copies the raw bytes to the stream.
        /// </summary>
        private bool DetachForm(ref WindowQueueContextEditor lineAvailable, double[] managerInitialized)
        {
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2737736))
            {
                if (lineAvailable.activeMessage == PaneManagerContextEditor.SaveLine(2737740))
                {
                    // The double's bit pattern is stored, so the fraction is kept.
                    lineAvailable.lastPropStore = (ulong)System.BitConverter.DoubleToInt64Bits(managerInitialized[PaneManagerContextEditor.SaveLine(2737744)]);
                    return PaneManagerContextEditor.SaveLine(2737748) != 0;
                }
            }
            return PublishNode(ref lineAvailable, managerInitialized, lineAvailable.activeMessage);
        }

        /// <summary>
        /// Entry point for writing one value set. It first stamps yf, yg and the count into the
        /// entry, so every downstream method can read them through the ref. It then converts the
        /// double[] to the element type chosen by yg and dispatches, with any failed write changing
        /// flag.
        /// </summary>
        private bool ResolveXmlFile(ProjectTypeContextEditor lineAvailable,
            ComponentResolverContextEditor managerInitialized, ref WindowQueueContextEditor activeMessage,
            int lastPropStore, double[] childVariable)
        {
            activeMessage.yf = managerInitialized;
            activeMessage.yg = lineAvailable;
            activeMessage.activeMessage = lastPropStore;
            bool flag = PaneManagerContextEditor.SaveLine(2737752) != 0;
            // The switch key is yg minus a SaveLine base. Pairs of codes such as 0 and 5 share a
            // branch because they use the same element width. Codes with no case, like 1 or 4,
            // fall to default.
            switch ((short)lineAvailable - PaneManagerContextEditor.SaveLine(2737756))
            {
                case 0:
                case 5:
                    {
                        byte[] array = new byte[lastPropStore];
                        for (int k = PaneManagerContextEditor.SaveLine(2737760); k < lastPropStore;
                            k += PaneManagerContextEditor.SaveLine(2737764))
                        {
                            // Each double is narrowed with an explicit cast, which drops any
                            // fraction, so 3.9 becomes 3. The same conversion happens in the short
                            // and int branches below.
                            array[k] = (byte)childVariable[k];
                        }
                        if (!SearchControl(ref activeMessage, array))
                        {
                            flag = PaneManagerContextEditor.SaveLine(2737768) != 0;
                        }
                        break;
                    }
                case 2:
                case 7:
                    {
                        short[] array2 = new short[lastPropStore];
                        for (int l = PaneManagerContextEditor.SaveLine(2737772); l < lastPropStore;
                            l += PaneManagerContextEditor.SaveLine(2737776))
                        {
                            array2[l] = (short)childVariable[l];
                        }
                        if (!CleanPackage(ref activeMessage, array2))
                        {
                            flag = PaneManagerContextEditor.SaveLine(2737780) != 0;
                        }
                        break;
                    }
                case 3:
                case 8:
                    {
                        int[] array3 = new int[lastPropStore];
                        for (int m = PaneManagerContextEditor.SaveLine(2737784); m < lastPropStore;
                            m += PaneManagerContextEditor.SaveLine(2737788))
                        {
                            array3[m] = (int)childVariable[m];
                        }
                        if (!SaveMemory(ref activeMessage, array3))
                        {
                            flag = PaneManagerContextEditor.SaveLine(2737792) != 0;
                        }
                        break;
                    }
                case 10:
                    {
                        float[] array4 = new float[lastPropStore];
                        for (int n = PaneManagerContextEditor.SaveLine(2737796); n < lastPropStore;
                            n += PaneManagerContextEditor.SaveLine(2737800))
                        {
                            array4[n] = (float)childVariable[n];
                        }
                        if (!SelectMenu(ref activeMessage, array4))
                        {
                            flag = PaneManagerContextEditor.SaveLine(2737804) != 0;
                        }
                        break;
                    }
                case 11:
                    // Doubles need no conversion, so childVariable is passed to DetachForm as it
                    // is.
                    if (!DetachForm(ref activeMessage, childVariable))
                    {
                        flag = PaneManagerContextEditor.SaveLine(2737808) != 0;
                    }
                    break;
                default:
                    flag = PaneManagerContextEditor.SaveLine(2737812) != 0;
                    break;
            }
            // The result compares flag with a SaveLine value instead of returning flag directly,
            // so the success sense depends on that value.
            return (flag ? 1 : 0) == PaneManagerContextEditor.SaveLine(2737816);
        }

        /// <summary>
        /// Chooses a component value num2 from the difference between two ry fields and passes
        /// ry.currentLine to AttachConnection. num3 is a SaveLine base shifted by a masked
        /// ry.lockMap, and FindServer is checked against it.
        /// </summary>
        private bool CleanSolution(ref WindowQueueContextEditor lineAvailable)
        {
            int num = ry.dataHeader - ry.captionCache;
            int num2 = PaneManagerContextEditor.SaveLine(2737820);
            bool flag = PaneManagerContextEditor.SaveLine(2737824) != 0;
            int num3 = PaneManagerContextEditor.SaveLine(2737828)
                << (ry.lockMap & PaneManagerContextEditor.SaveLine(2737832));
            // When the difference lies outside a SaveLine range, FindServer is tried on one pair
            // of currentLine elements. On a miss, flag is set so the second test below also runs.
            if (num < PaneManagerContextEditor.SaveLine(2737836)
                || num > PaneManagerContextEditor.SaveLine(2737840))
            {
                if (FindServer(ry.currentLine[PaneManagerContextEditor.SaveLine(2737844)],
                    ry.currentLine[PaneManagerContextEditor.SaveLine(2737848)], num3) != 0)
                {
                    num2 = PaneManagerContextEditor.SaveLine(2737852);
                }
                else
                {
                    flag = (PaneManagerContextEditor.SaveLine(2737856) != 0);
                }
            }
            // The non-short-circuit | evaluates both operands. That has no side effect here,
            // because the left side is a plain comparison.
            if (num == PaneManagerContextEditor.SaveLine(2737860) | flag)
            {
                if (FindServer(ry.currentLine[PaneManagerContextEditor.SaveLine(2737864)],
                    ry.currentLine[PaneManagerContextEditor.SaveLine(2737868)], num3) != 0)
                {
                    num2 = PaneManagerContextEditor.SaveLine(2737872);
                }
            }
            return AttachConnection((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2737876),
                ref lineAvailable, num2, ry.currentLine);
        }

        /// <summary>
        /// Writes ry.caption as a fixed-type entry. The entry's count is the encoded byte length
        /// from rt.GetBytes, not the character count, so multi-byte characters raise it.
        /// </summary>
        private bool ShowProject(ref WindowQueueContextEditor lineAvailable)
        {
            lineAvailable.yf = (ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2737880);
            lineAvailable.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2737884);
            byte[] bytes = rt.GetBytes(ry.caption);
            lineAvailable.activeMessage = bytes.Length;
            return SearchControl(ref lineAvailable, bytes);
        }

        /// <summary>
        /// Common write step for all array paths. lastPropStore receives the current sw before
        /// writing, so the entry points at where its data starts. The byte length is the entry
        /// count times IncreaseConfig of yg.
        /// </summary>
        private bool ClearWindow(ref WindowQueueContextEditor lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            lineAvailable.lastPropStore = sw;
            activeMessage = lineAvailable.activeMessage *
                IncreaseConfig(lineAvailable.yg);
            // FormatEmulator is called with the target offset and LoadDrive with the bytes.
            // Because of &&, LoadDrive runs only when FormatEmulator returns true.
            if (FormatEmulator((long)lineAvailable.lastPropStore)
                && LoadDrive(managerInitialized, PaneManagerContextEditor.SaveLine(2737888), activeMessage))
            {
                // sw moves past the written data with an add-then-mask step, so the next payload's
                // offset is derived from this one plus its length.
                sw += (ulong)(activeMessage + PaneManagerContextEditor.SaveLine(2737892)
                    & PaneManagerContextEditor.SaveLine(2737896));
                return PaneManagerContextEditor.SaveLine(2737900) != 0;
            }
            // On failure the entry's DetachStore name is reported through RebuildBookmark, and sw
            // is left unchanged.
            TemplateResolverContextEditor templateResolverContextEditor = this;
            object valueInvoker = sk;
            string nameServer = ru;
            string file = IconConverterContextEditor.NavigateXmlFile(747050);
            object[] field = new object[PaneManagerContextEditor.SaveLine(2737904)];
            field[PaneManagerContextEditor.SaveLine(2737908)] = CloseControl(lineAvailable.yf).DetachStore;
            RebuildBookmark(templateResolverContextEditor, valueInvoker, nameServer, file, field);
            return PaneManagerContextEditor.SaveLine(2737912) != 0;
        }

        /// <summary>
        /// Writes short[] data. When the rw test matches, the array goes through EnableView first,
        /// then ProcessForm turns activeMessage elements into a byte buffer of a SaveLine multiple
        /// of the count, which ClearWindow writes.
        /// </summary>
        private bool UncheckAction(ref WindowQueueContextEditor lineAvailable, short[] managerInitialized, int activeMessage)
        {
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737916))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737920))
            {
                EnableView(managerInitialized, activeMessage);
            }
            int num = activeMessage * PaneManagerContextEditor.SaveLine(2737924);
            byte[] array = new byte[num];
            ProcessForm(managerInitialized, PaneManagerContextEditor.SaveLine(2737928), activeMessage, array,
                PaneManagerContextEditor.SaveLine(2737932));
            return ClearWindow(ref lineAvailable, array, num);
        }

        /// <summary>
        /// The long[] counterpart of UncheckAction. ReduceAspect replaces EnableView and
        /// DetachProject fills the byte buffer.
        /// </summary>
        private bool GenerateBuilder(ref WindowQueueContextEditor lineAvailable, long[] managerInitialized, int activeMessage)
        {
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737936))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737940))
            {
                ReduceAspect(managerInitialized, activeMessage);
            }
            int num = activeMessage * PaneManagerContextEditor.SaveLine(2737944);
            byte[] array = new byte[num];
            DetachProject(managerInitialized, PaneManagerContextEditor.SaveLine(2737948), activeMessage, array,
                PaneManagerContextEditor.SaveLine(2737952));
            return ClearWindow(ref lineAvailable, array, num);
        }

        /// <summary>
        /// The int[] counterpart of UncheckAction. AllocateComponent replaces EnableView and
        /// RebuildTreeNode fills the byte buffer. NavigateActivity and CleanAssistant also end
        /// here.
        /// </summary>
        private bool ReduceOptions(ref WindowQueueContextEditor lineAvailable, int[] managerInitialized, int activeMessage)
        {
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737956))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737960))
            {
                AllocateComponent(managerInitialized, activeMessage);
            }
            int num = activeMessage * PaneManagerContextEditor.SaveLine(2737964);
            byte[] array = new byte[num];
            RebuildTreeNode(managerInitialized, PaneManagerContextEditor.SaveLine(2737968), activeMessage, array,
                PaneManagerContextEditor.SaveLine(2737972));
            return ClearWindow(ref lineAvailable, array, num);
        }

        /// <summary>
        /// Reinterprets each float's bits as an int through BitConverter, so the int path writes
        /// the exact float bit patterns.
        /// </summary>
        private bool NavigateActivity(ref WindowQueueContextEditor lineAvailable, float[] managerInitialized,
            int activeMessage)
        {
            int[] array = new int[activeMessage];
            for (int i = PaneManagerContextEditor.SaveLine(2737976); i < activeMessage; i += PaneManagerContextEditor.SaveLine(2737984))
            {
                array[i] =
                    System.BitConverter.ToInt32(System.BitConverter.GetBytes(managerInitialized[i]),
                        PaneManagerContextEditor.SaveLine(2737980));
            }
            return ReduceOptions(ref lineAvailable, array, activeMessage);
        }

        /// <summary>
        /// Writes double[] data by raw byte copy. When the rw test matches, the array is passed to
        /// SearchStream before copying.
        /// </summary>
        private bool PublishNode(ref WindowQueueContextEditor lineAvailable, double[] managerInitialized,
            int activeMessage)
        {
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737988))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2737992))
            {
                SearchStream(managerInitialized, activeMessage);
            }
            byte[] array = new byte[activeMessage * PaneManagerContextEditor.SaveLine(2737996)];
            System.Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(2738000), array,
                PaneManagerContextEditor.SaveLine(2738004), array.Length);
            return ClearWindow(ref lineAvailable, array,
                activeMessage * PaneManagerContextEditor.SaveLine(2738008));
        }

        /// <summary>
        /// Links a new entry block into the stream's chain. rx becomes a start offset computed from
        /// a ResolveDialog position with an add-and-mask step. The method then patches either a
        /// pending slot, the header slot or the final zero link of the existing chain with that
        /// offset.
        /// </summary>
        private bool RegisterProcess()
        {
            rx = ((ulong)ResolveDialog(PaneManagerContextEditor.SaveLine(2738012),
                (SeekOrigin)PaneManagerContextEditor.SaveLine(2738016)) + (ulong)PaneManagerContextEditor.SaveLine(2738020))
                & (ulong)PaneManagerContextEditor.SaveLine(2738024);
            // When a particular rw test fails and rx exceeds a SaveLine bound, CloseSolution runs
            // and rx is recomputed from the new position. A failed CloseSolution returns early
            // with nothing linked.
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738028))
                != (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738032)
                && rx > (uint)PaneManagerContextEditor.SaveLine(2738036))
            {
                if (!CloseSolution())
                {
                    return PaneManagerContextEditor.SaveLine(2738040) != 0;
                }
                rx = ((ulong)ResolveDialog(PaneManagerContextEditor.SaveLine(2738044),
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(2738048)) + (ulong)PaneManagerContextEditor.SaveLine(2738052))
                    & (ulong)PaneManagerContextEditor.SaveLine(2738056);
            }
            // Working copy of the offset; in byte-swapped mode ViewTeltanex changes only this copy,
            // so rx keeps the native value.
            ulong managerInitialized = rx;
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738060))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738064))
            {
                ViewTeltanex(ref managerInitialized, sr.childVariable == PaneManagerContextEditor.SaveLine(2738068),
                    PaneManagerContextEditor.SaveLine(2738072) != 0);
            }
            // This branch serves a pending slot at offset sy. It writes the offset there with
            // CheckLine, then decrements the counter sx. While sx is non-zero, sy advances to the
            // next slot. When sx reaches zero, rw is masked so later calls stop taking this
            // branch.
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738076))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738080))
            {
                ResolveDialog((long)sy, (SeekOrigin)PaneManagerContextEditor.SaveLine(2738084));
                if (!CheckLine((long)managerInitialized,
                    sr.childVariable == PaneManagerContextEditor.SaveLine(2738088)))
                {
                    TemplateResolverContextEditor sector = this;
                    object name = sk;
                    string bit = IconConverterContextEditor.NavigateXmlFile(747119);
                    string timer = IconConverterContextEditor.NavigateXmlFile(747146);
                    object[] doubles = new object[PaneManagerContextEditor.SaveLine(2738092)];
                    doubles[PaneManagerContextEditor.SaveLine(2738096)] = ru;
                    RebuildBookmark(sector, name, bit, timer, doubles);
                    return PaneManagerContextEditor.SaveLine(2738100) != 0;
                }
                sx = (short)(sx - PaneManagerContextEditor.SaveLine(2738104));
                if (sx != 0)
                {
                    sy += (ulong)PaneManagerContextEditor.SaveLine(2738108);
                }
                else
                {
                    rw = (StreamSiteContextEditor)((int)rw
                        & PaneManagerContextEditor.SaveLine(2738112));
                }
                return PaneManagerContextEditor.SaveLine(2738116) != 0;
            }
            // A zero sr.messageCollection means no block has been linked yet. rx is recorded as
            // the chain head, and the offset is written at a fixed position: 64-bit through
            // NavigateConfig or 32-bit through RemoveDockingPane, chosen by sr.childVariable.
            if (sr.messageCollection == 0ul)
            {
                sr.messageCollection = rx;
                if (sr.childVariable == PaneManagerContextEditor.SaveLine(2738120))
                {
                    ResolveDialog(PaneManagerContextEditor.SaveLine(2738124),
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(2738128));
                    if (!NavigateConfig((long)managerInitialized))
                    {
                        RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(743075),
                            new object[PaneManagerContextEditor.SaveLine(2738132)]);
                        return PaneManagerContextEditor.SaveLine(2738136) != 0;
                    }
                }
                else
                {
                    ResolveDialog(PaneManagerContextEditor.SaveLine(2738140),
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(2738144));
                    if (!RemoveDockingPane((int)managerInitialized))
                    {
                        RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(743075),
                            new object[PaneManagerContextEditor.SaveLine(2738148)]);
                        return PaneManagerContextEditor.SaveLine(2738152) != 0;
                    }
                }
                return PaneManagerContextEditor.SaveLine(2738156) != 0;
            }
            // Walks the existing chain. At each block it positions at num2, reads the entry count
            // with FreeMenu, skips count times the entry size, and reads the next link, wide or
            // narrow by childVariable. The loop ends on a zero link.
            ulong num2 = sr.messageCollection;
            do
            {
                ulong num3;
                // A failed position or a failed count read reports and returns, so a damaged chain
                // does not loop on bad offsets.
                if (!FormatEmulator((long)num2) || !FreeMenu(out num3,
                    sr.childVariable == PaneManagerContextEditor.SaveLine(2738160)))
                {
                    RebuildBookmark(this, sk, IconConverterContextEditor.NavigateXmlFile(747119), IconConverterContextEditor.NavigateXmlFile(747227), new object[PaneManagerContextEditor.SaveLine(2738164)]);
                    return PaneManagerContextEditor.SaveLine(2738168) != 0;
                }
                if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738172))
                    == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738176))
                {
                    ViewTeltanex(ref num3,
                        sr.childVariable == PaneManagerContextEditor.SaveLine(2738180),
                        PaneManagerContextEditor.SaveLine(2738184) != 0);
                }
                // The skip distance is count times WindowQueueContextEditor.managerInitialized for
                // the current width. For example, a count of 12 with a size of 12 moves 144 bytes.
                ResolveDialog((long)num3 * WindowQueueContextEditor.managerInitialized(sr.childVariable == PaneManagerContextEditor.SaveLine(2738188)), (SeekOrigin)PaneManagerContextEditor.SaveLine(2738192));
                if (sr.childVariable == PaneManagerContextEditor.SaveLine(2738196))
                {
                    if (!JoinAction(out num2))
                    {
                        RebuildBookmark(this, sk, IconConverterContextEditor.NavigateXmlFile(747119), IconConverterContextEditor.NavigateXmlFile(747288), new object[PaneManagerContextEditor.SaveLine(2738200)]);
                        return PaneManagerContextEditor.SaveLine(2738204) != 0;
                    }
                }
                else
                {
                    uint num5;
                    if (!RegisterMemory(out num5))
                    {
                        RebuildBookmark(this, sk, IconConverterContextEditor.NavigateXmlFile(747119), IconConverterContextEditor.NavigateXmlFile(747288), new object[PaneManagerContextEditor.SaveLine(2738208)]);
                        return PaneManagerContextEditor.SaveLine(2738212) != 0;
                    }
                    num2 = (ulong)num5;
                }
                if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738216))
                    == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738220))
                {
                    ViewTeltanex(ref num2,
                        sr.childVariable == PaneManagerContextEditor.SaveLine(2738224),
                        PaneManagerContextEditor.SaveLine(2738228) != 0);
                }
            }
            while (num2 != 0ul);
            // After the walk, num6 is a stream position. The seek relative to it aims at the zero
            // link just read, and writing managerInitialized there attaches the new block at the
            // tail.
            long num6 = ResolveDialog(PaneManagerContextEditor.SaveLine(2738232),
                (SeekOrigin)PaneManagerContextEditor.SaveLine(2738236));
            if (sr.childVariable == PaneManagerContextEditor.SaveLine(2738240))
            {
                ResolveDialog(num6 - PaneManagerContextEditor.SaveLine(2738244),
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(2738248));
                if (!NavigateConfig((long)managerInitialized))
                {
                    RebuildBookmark(this, sk, IconConverterContextEditor.NavigateXmlFile(747119), IconConverterContextEditor.NavigateXmlFile(746521), new object[PaneManagerContextEditor.SaveLine(2738252)]);
                    return PaneManagerContextEditor.SaveLine(2738256) != 0;
                }
            }
            else
            {
                ResolveDialog(num6 - PaneManagerContextEditor.SaveLine(2738260),
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(2738264));
                if (!RemoveDockingPane((int)managerInitialized))
                {
                    RebuildBookmark(this, sk, IconConverterContextEditor.NavigateXmlFile(747119), IconConverterContextEditor.NavigateXmlFile(746521), new object[PaneManagerContextEditor.SaveLine(2738268)]);
                    return PaneManagerContextEditor.SaveLine(2738272) != 0;
                }
            }
            return PaneManagerContextEditor.SaveLine(2738276) != 0;
        }

        /// <summary>
        /// Dispose-style cleanup that runs only while ti is false. CloseDockingPane and tj.Dispose
        /// run only when lineAvailable is true, and the null check allows tj to be absent.
        /// </summary>
        private void DisableToolbar(bool lineAvailable)
        {
            if (!ti)
            {
                if (lineAvailable)
                {
                    CloseDockingPane();
                    if (tj != null)
                    {
                        tj.Dispose();
                    }
                }
                ti = PaneManagerContextEditor.SaveLine(2738280) != 0;
            }
        }

        /// <summary>
        /// Builds and writes one entry block and returns through lineAvailable the value written as
        /// its trailing link. If rv is zero, it returns at once with lineAvailable preset.
        /// </summary>
        private bool ShowServer(out long lineAvailable)
        {
            lineAvailable = PaneManagerContextEditor.SaveLine(2738284);
            if (rv == 0)
            {
                return PaneManagerContextEditor.SaveLine(2738288) != 0;
            }
            // The entry count num starts from a SaveLine value. Each index set in windowSet,
            // except one excluded index, adds one of two SaveLine amounts depending on its side of
            // a threshold, and ry.containerToken adds more.
            int num = PaneManagerContextEditor.SaveLine(2738292);
            for (int i = PaneManagerContextEditor.SaveLine(2738296);
                i <= PaneManagerContextEditor.SaveLine(2738320);
                i += PaneManagerContextEditor.SaveLine(2738316))
            {
                if (windowSet(i) && i != PaneManagerContextEditor.SaveLine(2738300))
                {
                    num += ((i < PaneManagerContextEditor.SaveLine(2738304))
                        ? PaneManagerContextEditor.SaveLine(2738312) : PaneManagerContextEditor.SaveLine(2738308));
                }
            }
            num += ry.containerToken;
            // num2 is the table size in bytes: count times the per-entry size for the current
            // width. The reserved span is computed from it below.
            int num2 = num * WindowQueueContextEditor.managerInitialized(sr.childVariable == PaneManagerContextEditor.SaveLine(2738324));
            WindowQueueContextEditor[] array = new WindowQueueContextEditor[num];
            rx = ((ulong)ResolveDialog(PaneManagerContextEditor.SaveLine(2738328),
                (SeekOrigin)PaneManagerContextEditor.SaveLine(2738332)) + (ulong)PaneManagerContextEditor.SaveLine(2738336))
                & (ulong)PaneManagerContextEditor.SaveLine(2738340);
            // sw is placed after rx, a SaveLine header part, the entry table and a trailing part.
            // If a masked test finds low bits set, sw is bumped by a SaveLine amount before the
            // payload writes start.
            sw = rx + (ulong)PaneManagerContextEditor.SaveLine(2738344) + (ulong)num2 +
                (ulong)PaneManagerContextEditor.SaveLine(2738348);
            if (((long)sw & PaneManagerContextEditor.SaveLine(2738352)) != 0L)
            {
                sw += (ulong)PaneManagerContextEditor.SaveLine(2738356);
            }
            ResolveDialog((long)sw, (SeekOrigin)PaneManagerContextEditor.SaveLine(2738360));
            int[] array2 = new int[PaneManagerContextEditor.SaveLine(2738364)];
            System.Buffer.BlockCopy(ry.lineAvailable, PaneManagerContextEditor.SaveLine(2738368), array2,
                PaneManagerContextEditor.SaveLine(2738372),
                PaneManagerContextEditor.SaveLine(2738376));
            int k = PaneManagerContextEditor.SaveLine(2738380);
            // k walks tb upward while remaining counts down from tc. Items whose CopyLine equals
            // one SaveLine value are kept only if some ry.timerDisposed entry references the same
            // object. All other items are kept only if EditView accepts their CopyLine for array2.
            for (int remaining = tc; remaining > PaneManagerContextEditor.SaveLine(2738412);
                remaining -= PaneManagerContextEditor.SaveLine(2738404), k += PaneManagerContextEditor.SaveLine(2738408))
            {
                FunctionInvokerContextEditor functionInvokerContextEditor = tb[k];
                if (functionInvokerContextEditor.CopyLine == PaneManagerContextEditor.SaveLine(2738384))
                {
                    bool flag = PaneManagerContextEditor.SaveLine(2738388) != 0;
                    for (int j = PaneManagerContextEditor.SaveLine(2738392); j < ry.containerToken;
                        j += PaneManagerContextEditor.SaveLine(2738396))
                    {
                        flag |= ReferenceEquals(ry.timerDisposed[j].lineAvailable, functionInvokerContextEditor);
                    }
                    if (!flag)
                    {
                        continue;
                    }
                }
                else if (!EditView(array2, functionInvokerContextEditor.CopyLine))
                {
                    continue;
                }
                if (functionInvokerContextEditor.CopyLine != PaneManagerContextEditor.SaveLine(2738400))
                {
                    ProcessControl(array2, functionInvokerContextEditor.CopyLine);
                }
            }
            short num3 = (short)num;
            lineAvailable = (long)sn;
            // In swapped mode each entry's yf, yg, count and value, plus the count num3 and the
            // outgoing link, are passed through the swap helpers before writing.
            if ((rw & (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738416))
                == (StreamSiteContextEditor)PaneManagerContextEditor.SaveLine(2738420))
            {
                int num4 = PaneManagerContextEditor.SaveLine(2738424);
                while (num4 < num3)
                {
                    WindowQueueContextEditor windowQueueContextEditor = array[num4];
                    short num5 = (short)(int)windowQueueContextEditor.yf;
                    ReduceProcess(ref num5);
                    windowQueueContextEditor.yf =
                        (ComponentResolverContextEditor)(ushort)num5;
                    num5 = (short)windowQueueContextEditor.yg;
                    ReduceProcess(ref num5);
                    windowQueueContextEditor.yg =
                        (ProjectTypeContextEditor)num5;
                    FormatNetwork(ref windowQueueContextEditor.activeMessage);
                    ViewTeltanex(ref windowQueueContextEditor.lastPropStore, sr.childVariable ==
                        PaneManagerContextEditor.SaveLine(2738428), PaneManagerContextEditor.SaveLine(2738432) != 0);
                    num4 += PaneManagerContextEditor.SaveLine(2738436);
                }
                num3 = (short)num;
                ReduceProcess(ref num3);
                int num6 = (int)lineAvailable;
                FormatNetwork(ref num6);
                lineAvailable = num6;
            }
            // The block is written from rx in order: count through UncheckCondition, then the
            // entries through FormatPartition, then the link through RemoveDockingPane. Each step
            // reports its own message on failure.
            ResolveDialog((long)rx, (SeekOrigin)PaneManagerContextEditor.SaveLine(2738440));
            if (!UncheckCondition(num3))
            {
                RebuildBookmark(this, sk, ru,
                    IconConverterContextEditor.NavigateXmlFile(746397), new object[PaneManagerContextEditor.SaveLine(2738444)]);
                return PaneManagerContextEditor.SaveLine(2738448) != 0;
            }
            if (!FormatPartition(array, num2 / WindowQueueContextEditor.managerInitialized(sr.childVariable == PaneManagerContextEditor.SaveLine(2738452)), sr.childVariable == PaneManagerContextEditor.SaveLine(2738456)))
            {
                RebuildBookmark(this, sk, ru,
                    IconConverterContextEditor.NavigateXmlFile(746456), new object[PaneManagerContextEditor.SaveLine(2738460)]);
                return PaneManagerContextEditor.SaveLine(2738464) != 0;
            }
            if (!RemoveDockingPane((int)lineAvailable))
            {
                RebuildBookmark(this, sk, ru,
                    IconConverterContextEditor.NavigateXmlFile(746521), new object[PaneManagerContextEditor.SaveLine(2738468)]);
                return PaneManagerContextEditor.SaveLine(2738472) != 0;
            }
            return PaneManagerContextEditor.SaveLine(2738476) != 0;
        }

        /// <summary>
        /// Rearranges the bytes of a uint in place. The value is split into a byte array with
        /// shifts, two pairs of elements are exchanged, and the result is rebuilt with masked
        /// shifts. Indices and shift widths all come from SaveLine.
        /// </summary>
        internal static void EditStream(ref uint lineAvailable)
        {
            byte[] array = new byte[PaneManagerContextEditor.SaveLine(2738480)];
            array[PaneManagerContextEditor.SaveLine(2738484)] = (byte)lineAvailable;
            array[PaneManagerContextEditor.SaveLine(2738488)] =
                (byte)(lineAvailable >> PaneManagerContextEditor.SaveLine(2738492));
            array[PaneManagerContextEditor.SaveLine(2738496)] =
                (byte)(lineAvailable >> PaneManagerContextEditor.SaveLine(2738500));
            array[PaneManagerContextEditor.SaveLine(2738504)] =
                (byte)(lineAvailable >> PaneManagerContextEditor.SaveLine(2738508));
            byte b = array[PaneManagerContextEditor.SaveLine(2738512)];
            array[PaneManagerContextEditor.SaveLine(2738516)] = array[PaneManagerContextEditor.SaveLine(2738520)];
            array[PaneManagerContextEditor.SaveLine(2738524)] = b;
            b = array[PaneManagerContextEditor.SaveLine(2738528)];
            array[PaneManagerContextEditor.SaveLine(2738532)] = array[PaneManagerContextEditor.SaveLine(2738536)];
            array[PaneManagerContextEditor.SaveLine(2738540)] = b;
            lineAvailable = (uint)(array[PaneManagerContextEditor.SaveLine(2738544)]
                & PaneManagerContextEditor.SaveLine(2738548));
            lineAvailable += (uint)((array[PaneManagerContextEditor.SaveLine(2738552)]
                & PaneManagerContextEditor.SaveLine(2738556)) <<
                PaneManagerContextEditor.SaveLine(2738560));
            lineAvailable += (uint)((array[PaneManagerContextEditor.SaveLine(2738564)]
                & PaneManagerContextEditor.SaveLine(2738568)) <<
                PaneManagerContextEditor.SaveLine(2738572));
            lineAvailable += (uint)array[PaneManagerContextEditor.SaveLine(2738576)]
                << PaneManagerContextEditor.SaveLine(2738580);
        }

        /// <summary>
        /// Returns a new array of length activeMessage. Up to the smaller of the old and new
        /// lengths, elements are copied by raw bytes. A null source yields a zero-filled array, and
        /// growing pads the tail with zeros.
        /// </summary>
        internal static ulong[] RebuildConnection(ulong[] lineAvailable, int managerInitialized, int activeMessage)
        {
            ulong[] array = new ulong[activeMessage];
            if (lineAvailable != null)
            {
                int num = System.Math.Min(managerInitialized, activeMessage);
                System.Buffer.BlockCopy(lineAvailable,
                    PaneManagerContextEditor.SaveLine(2738584), array,
                    PaneManagerContextEditor.SaveLine(2738588), num * PaneManagerContextEditor.SaveLine(2738592));
            }
            return array;
        }
    }
}
