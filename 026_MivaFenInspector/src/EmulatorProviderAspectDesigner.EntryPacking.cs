/*
 * Turns entries read from a source's stream into a filled DomainManagerAspectDesigner target, and
 * the source's kind decides how they are packed. OrderProject does the dispatching. It copies the
 * source, kind and count into the target, then reads a length and a typed array (short, int,
 * float, double or byte) from UpdateStream and hands them to the packer for that element type.
 * ProcessImage and PrintResource build currentNode directly by shifting and ORing elements when sl
 * and the recorded size allow it; otherwise they forward the array to OrderAction or OpenControl.
 * The smaller builders fill a target for fixed shapes, such as one value repeated rs.managerLength
 * times or a list of rows. ProcessImage and PrintResource read target.userDataDisposed as the size
 * of their input, so that field must be set before either is called.
 */
using System;

namespace MivaFen.Inspector
{
    partial class EmulatorProviderAspectDesigner : IDisposable
    {
        /// <summary>
        /// Copies the source's entry object, kind and count into the target, then branches on the
        /// kind. In most groups, GenerateForm set means a length entry is read first and the array
        /// follows. That length is an int from ReduceAspect when count matches the tested constant,
        /// and a short from OrderPackage otherwise. GenerateForm clear means either one scalar
        /// entry or an array with no separate length. When a packer returns true the code jumps to
        /// the default label, so success and an unlisted kind end with the same result. When it
        /// returns false, the branch returns its own constant.
        /// </summary>
        bool OrderProject(ref DomainManagerAspectDesigner target, PartitionLayoutAspectDesigner source)
        {
            // count starts as the source's stored value and is written to the target at once, so
            // branches that read no length entry leave it as the size.
            short count = source.IncreaseDatabase;
            // xz keeps the source's entry object and ya its kind; the scalar short branch below
            // passes ya to GeneratePage.
            target.xz = source.CleanEditor;
            target.ya = source.DeployProject;
            target.userDataDisposed = count;
            // Kinds in one case group share an element type and a packer: short arrays go to
            // ProcessImage, int arrays to DisposeAspect, float arrays to QuoteLine or FormatMenu,
            // double arrays to JoinRegistry, and text or bytes to PrintResource.
            switch (source.DeployProject)
            {
                case AssemblyOptionsAspectDesigner.addressSet:
                case AssemblyOptionsAspectDesigner.previousContainer:
                    if (source.GenerateForm)
                    {
                        // The count decides how wide the length entry is: this branch reads it as
                        // an int, the else branch as a short. Either way the length overwrites the
                        // stored count in the target before packing.
                        if (count == PaneScopeAspectDesigner.HideSolution(2734935))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            int length = entries[PaneScopeAspectDesigner.HideSolution(2734939)].ReduceAspect();
                            short[] values = entries[PaneScopeAspectDesigner.HideSolution(2734943)].CleanEditor();
                            target.userDataDisposed = length;
                            // goto default reaches the shared return at the end of the switch,
                            // which is also where firstContainer and unlisted kinds land.
                            if (ProcessImage(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2734955) != 0;
                        }
                        else
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2734947)].OrderPackage();
                            short[] values = entries[PaneScopeAspectDesigner.HideSolution(2734951)].CleanEditor();
                            target.userDataDisposed = size;
                            if (ProcessImage(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2734955) != 0;
                        }
                    }
                    else
                    {
                        // Without GenerateForm, a matching count means the payload is one scalar
                        // entry rather than an array.
                        if (count == PaneScopeAspectDesigner.HideSolution(2734959))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2734963)].OrderPackage();
                            // The scalar skips ProcessImage: GeneratePage turns the kind and the
                            // short value into currentNode directly, and the branch then always
                            // ends at the default return.
                            target.currentNode = GeneratePage(target.ya, size);
                            goto default;
                        }
                        else
                        {
                            // With no length entry, the target keeps source.IncreaseDatabase as
                            // its size, so ProcessImage treats that stored count as the size of
                            // values.
                            short[] values = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2734967)].CleanEditor();
                            if (ProcessImage(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2734971) != 0;
                        }
                    }
                // Int kinds follow the same four-way layout as the short group, with
                // IncreaseDatabase on the entry producing the int array and DisposeAspect packing
                // it.
                case AssemblyOptionsAspectDesigner.queryHeader:
                case AssemblyOptionsAspectDesigner.generatorCache:
                case AssemblyOptionsAspectDesigner.lastColor:
                    if (source.GenerateForm)
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2734975))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            int length = entries[PaneScopeAspectDesigner.HideSolution(2734979)].ReduceAspect();
                            int[] values = entries[PaneScopeAspectDesigner.HideSolution(2734983)].IncreaseDatabase();
                            target.userDataDisposed = length;
                            if (DisposeAspect(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2734995) != 0;
                        }
                        else
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2734987)].OrderPackage();
                            int[] values = entries[PaneScopeAspectDesigner.HideSolution(2734991)].IncreaseDatabase();
                            target.userDataDisposed = size;
                            if (DisposeAspect(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2734995) != 0;
                        }
                    }
                    else
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2734999))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            // A single int entry goes straight into currentNode through
                            // SplitBookmark, skipping DisposeAspect entirely.
                            target.currentNode = entries[PaneScopeAspectDesigner.HideSolution(2735003)].SplitBookmark();
                            goto default;
                        }
                        else
                        {
                            int[] values = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2735007)].IncreaseDatabase();
                            if (DisposeAspect(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735011) != 0;
                        }
                    }
                // Float kinds follow the same layout and are packed by QuoteLine. The handler kind
                // below reads the same way but is packed by FormatMenu.
                case AssemblyOptionsAspectDesigner.addressMap:
                case AssemblyOptionsAspectDesigner.userDataID:
                    if (source.GenerateForm)
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735015))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            int length = entries[PaneScopeAspectDesigner.HideSolution(2735019)].ReduceAspect();
                            float[] values = entries[PaneScopeAspectDesigner.HideSolution(2735023)].BuildFile();
                            target.userDataDisposed = length;
                            if (QuoteLine(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735035) != 0;
                        }
                        else
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2735027)].OrderPackage();
                            float[] values = entries[PaneScopeAspectDesigner.HideSolution(2735031)].BuildFile();
                            target.userDataDisposed = size;
                            if (QuoteLine(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735035) != 0;
                        }
                    }
                    else
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735039))
                        {
                            // For a scalar float a new array of the fixed size is made and one
                            // slot is filled from ToggleResource; any other slots keep the zero a
                            // new array starts with.
                            float[] values = new float[PaneScopeAspectDesigner.HideSolution(2735043)];
                            var entries = UpdateStream(source.CleanEditor);
                            values[PaneScopeAspectDesigner.HideSolution(2735047)] = entries[PaneScopeAspectDesigner.HideSolution(2735051)].ToggleResource();
                            if (QuoteLine(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735055) != 0;
                        }
                        else
                        {
                            float[] values = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2735059)].BuildFile();
                            if (QuoteLine(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735063) != 0;
                        }
                    }
                // handler is read exactly like the float group above and only the packer differs,
                // so a change to how floats are read has to be made in both places.
                case AssemblyOptionsAspectDesigner.handler:
                    if (source.GenerateForm)
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735067))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            int length = entries[PaneScopeAspectDesigner.HideSolution(2735071)].ReduceAspect();
                            float[] values = entries[PaneScopeAspectDesigner.HideSolution(2735075)].BuildFile();
                            target.userDataDisposed = length;
                            if (FormatMenu(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735087) != 0;
                        }
                        else
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2735079)].OrderPackage();
                            float[] values = entries[PaneScopeAspectDesigner.HideSolution(2735083)].BuildFile();
                            target.userDataDisposed = size;
                            if (FormatMenu(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735087) != 0;
                        }
                    }
                    else
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735091))
                        {
                            float[] values = new float[PaneScopeAspectDesigner.HideSolution(2735095)];
                            var entries = UpdateStream(source.CleanEditor);
                            values[PaneScopeAspectDesigner.HideSolution(2735099)] = entries[PaneScopeAspectDesigner.HideSolution(2735103)].ToggleResource();
                            if (FormatMenu(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735107) != 0;
                        }
                        else
                        {
                            float[] values = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2735111)].BuildFile();
                            if (FormatMenu(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735115) != 0;
                        }
                    }
                // The double kind uses the same layout: GenerateForm on the entry produces the
                // array and JoinRegistry packs it.
                case AssemblyOptionsAspectDesigner.lockAvailable:
                    if (source.GenerateForm)
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735119))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            int length = entries[PaneScopeAspectDesigner.HideSolution(2735123)].ReduceAspect();
                            double[] values = entries[PaneScopeAspectDesigner.HideSolution(2735127)].GenerateForm();
                            target.userDataDisposed = length;
                            if (JoinRegistry(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735139) != 0;
                        }
                        else
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2735131)].OrderPackage();
                            double[] values = entries[PaneScopeAspectDesigner.HideSolution(2735135)].GenerateForm();
                            target.userDataDisposed = size;
                            if (JoinRegistry(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735139) != 0;
                        }
                    }
                    else
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735143))
                        {
                            // A scalar double comes from ReplaceConnection and fills one slot of a
                            // new array; any remaining slots stay zero.
                            double[] values = new double[PaneScopeAspectDesigner.HideSolution(2735147)];
                            var entries = UpdateStream(source.CleanEditor);
                            values[PaneScopeAspectDesigner.HideSolution(2735151)] = entries[PaneScopeAspectDesigner.HideSolution(2735155)].ReplaceConnection();
                            if (JoinRegistry(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735159) != 0;
                        }
                        else
                        {
                            double[] values = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2735163)].GenerateForm();
                            if (JoinRegistry(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735167) != 0;
                        }
                    }
                // Text kind: the chosen entry is turned into a string with ToString and then into
                // bytes with rn.GetBytes. The byte count, not the character count, becomes the
                // target's size.
                case AssemblyOptionsAspectDesigner.currentNode:
                    var textEntries = UpdateStream(source.CleanEditor);
                    // Here GenerateForm only chooses which entry holds the text; no length entry
                    // is read in this case.
                    string text = (source.GenerateForm ? textEntries[PaneScopeAspectDesigner.HideSolution(2735171)] : textEntries[PaneScopeAspectDesigner.HideSolution(2735175)]).ToString();
                    byte[] textBytes = rn.GetBytes(text);
                    // The Length test short-circuits for an empty string, so the array is never
                    // indexed when it has no bytes. When the checked byte is already zero, the
                    // encoded bytes go on unchanged.
                    if (textBytes.Length != 0 && textBytes[textBytes.Length - PaneScopeAspectDesigner.HideSolution(2735179)] == 0)
                    {
                        target.userDataDisposed = textBytes.Length;
                        if (PrintResource(ref target, textBytes)) goto default;
                        return PaneScopeAspectDesigner.HideSolution(2735183) != 0;
                    }
                    // Otherwise the bytes are copied into a longer array. A new byte array starts
                    // zero-filled, so the slots the copy does not cover stay zero, and the
                    // recorded size includes them. An empty string therefore becomes an array
                    // holding only zeros.
                    byte[] terminated = new byte[textBytes.Length + PaneScopeAspectDesigner.HideSolution(2735187)];
                    Buffer.BlockCopy(textBytes, PaneScopeAspectDesigner.HideSolution(2735191), terminated, PaneScopeAspectDesigner.HideSolution(2735195), textBytes.Length);
                    target.userDataDisposed = terminated.Length;
                    if (PrintResource(ref target, terminated)) goto default;
                    return PaneScopeAspectDesigner.HideSolution(2735199) != 0;
                // Byte kinds use the four-way layout with FormatPackage producing the array, and
                // each path ends in PrintResource.
                case AssemblyOptionsAspectDesigner.userDataDisposed:
                case AssemblyOptionsAspectDesigner.timer:
                    if (source.GenerateForm)
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735203))
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            int length = entries[PaneScopeAspectDesigner.HideSolution(2735207)].ReduceAspect();
                            byte[] values = entries[PaneScopeAspectDesigner.HideSolution(2735211)].FormatPackage();
                            target.userDataDisposed = length;
                            if (PrintResource(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735223) != 0;
                        }
                        else
                        {
                            var entries = UpdateStream(source.CleanEditor);
                            short size = entries[PaneScopeAspectDesigner.HideSolution(2735215)].OrderPackage();
                            byte[] values = entries[PaneScopeAspectDesigner.HideSolution(2735219)].FormatPackage();
                            target.userDataDisposed = size;
                            if (PrintResource(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735223) != 0;
                        }
                    }
                    else
                    {
                        if (count == PaneScopeAspectDesigner.HideSolution(2735227))
                        {
                            // A single byte comes from HideSolution on the entry and is placed
                            // into one slot of a new byte array before PrintResource.
                            byte[] values = new byte[PaneScopeAspectDesigner.HideSolution(2735231)];
                            var entries = UpdateStream(source.CleanEditor);
                            values[PaneScopeAspectDesigner.HideSolution(2735235)] = entries[PaneScopeAspectDesigner.HideSolution(2735239)].HideSolution();
                            if (PrintResource(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735243) != 0;
                        }
                        else
                        {
                            byte[] values = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2735247)].FormatPackage();
                            if (PrintResource(ref target, values)) goto default;
                            return PaneScopeAspectDesigner.HideSolution(2735251) != 0;
                        }
                    }
                // managerInstance ignores GenerateForm and decides by count alone. One count value
                // means a short length entry and another means an int length entry. Any other
                // count keeps the stored count as the size, and only the payload entry is read.
                case AssemblyOptionsAspectDesigner.managerInstance:
                    byte[] payload;
                    if (count == PaneScopeAspectDesigner.HideSolution(2735255))
                    {
                        var entries = UpdateStream(source.CleanEditor);
                        // count is reassigned from the entry here, so from this point it holds the
                        // length read from the stream, not the source's stored value.
                        count = entries[PaneScopeAspectDesigner.HideSolution(2735259)].OrderPackage();
                        payload = entries[PaneScopeAspectDesigner.HideSolution(2735263)].FormatPackage();
                        target.userDataDisposed = count;
                    }
                    else if (count == PaneScopeAspectDesigner.HideSolution(2735267))
                    {
                        var entries = UpdateStream(source.CleanEditor);
                        int length = entries[PaneScopeAspectDesigner.HideSolution(2735271)].ReduceAspect();
                        payload = entries[PaneScopeAspectDesigner.HideSolution(2735275)].FormatPackage();
                        target.userDataDisposed = length;
                    }
                    else payload = UpdateStream(source.CleanEditor)[PaneScopeAspectDesigner.HideSolution(2735279)].FormatPackage();
                    // All three count cases share one PrintResource call. In the last case the
                    // size passed on is still source.IncreaseDatabase.
                    if (PrintResource(ref target, payload)) goto default;
                    return PaneScopeAspectDesigner.HideSolution(2735283) != 0;
                // firstContainer is listed only to share the default return, which is also where
                // each goto default above arrives.
                case AssemblyOptionsAspectDesigner.firstContainer:
                default:
                    return PaneScopeAspectDesigner.HideSolution(2735287) != 0;
            }
        }

        /// <summary>
        /// Fills a target whose payload is just a length. userDataDisposed is a fixed constant. A
        /// length above the threshold is stored directly in currentNode under one kind; otherwise
        /// GeneratePage packs it, with the kind constant given as its first argument.
        /// </summary>
        void CloneMethod(NetworkEventArgsAspectDesigner source, ref DomainManagerAspectDesigner target, int length)
        {
            target.xz = source;
            target.userDataDisposed = PaneScopeAspectDesigner.HideSolution(2735291);
            if ((long)length > (long)PaneScopeAspectDesigner.HideSolution(2735295))
            {
                target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735299);
                target.currentNode = (uint)length;
            }
            else
            {
                target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735303);
                target.currentNode = GeneratePage((AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735307), length);
            }
        }

        /// <summary>
        /// Short counterpart of CloneMethod with no threshold: the size always goes through
        /// GeneratePage, and the kind and userDataDisposed are fixed constants.
        /// </summary>
        void ToggleAspect(NetworkEventArgsAspectDesigner source, ref DomainManagerAspectDesigner target, short size)
        {
            target.xz = source;
            target.userDataDisposed = PaneScopeAspectDesigner.HideSolution(2735311);
            target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735315);
            target.currentNode = GeneratePage((AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735319), size);
        }

        /// <summary>
        /// Builds a short array holding one entry value repeated across rs.managerLength slots and
        /// packs it through ProcessImage. That is why userDataDisposed is set to rs.managerLength
        /// before the call.
        /// </summary>
        bool ProcessMemory(NetworkEventArgsAspectDesigner source, ref DomainManagerAspectDesigner target)
        {
            short[] values = new short[rs.managerLength];
            short fill = UpdateStream(source)[PaneScopeAspectDesigner.HideSolution(2735323)].OrderPackage();
            // The fill value is read once before the loop, so each written slot gets the same
            // number rather than a fresh read from the stream.
            for (short index = (short)PaneScopeAspectDesigner.HideSolution(2735327); index < rs.managerLength; index = (short)(index + PaneScopeAspectDesigner.HideSolution(2735331))) values[index] = fill;

            target.xz = source;
            target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735335);
            target.userDataDisposed = rs.managerLength;

            return ProcessImage(ref target, values);
        }

        /// <summary>
        /// Double counterpart of ProcessMemory. This method writes nothing to the target itself; it
        /// passes the caller's kind, the filled array and its length to ReduceDockingPane.
        /// </summary>
        bool DetachDisk(AssemblyOptionsAspectDesigner kind, NetworkEventArgsAspectDesigner source, ref DomainManagerAspectDesigner target)
        {
            double[] values = new double[rs.managerLength];
            double fill = UpdateStream(source)[PaneScopeAspectDesigner.HideSolution(2735339)].ReplaceConnection();
            for (short index = (short)PaneScopeAspectDesigner.HideSolution(2735343); index < rs.managerLength; index = (short)(index + PaneScopeAspectDesigner.HideSolution(2735347))) values[index] = fill;
            return ReduceDockingPane(kind, source, ref target, rs.managerLength, values);
        }

        /// <summary>
        /// Reads two short entries into a fixed-size array and packs them through ProcessImage
        /// under a fixed kind.
        /// </summary>
        bool DeleteXmlFile(NetworkEventArgsAspectDesigner source, ref DomainManagerAspectDesigner target)
        {
            short[] values = new short[PaneScopeAspectDesigner.HideSolution(2735351)];
            var entries = UpdateStream(source);
            values[PaneScopeAspectDesigner.HideSolution(2735355)] = entries[PaneScopeAspectDesigner.HideSolution(2735359)].OrderPackage();
            values[PaneScopeAspectDesigner.HideSolution(2735363)] = entries[PaneScopeAspectDesigner.HideSolution(2735367)].OrderPackage();

            target.xz = source;
            target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735371);
            // userDataDisposed must be in place before ProcessImage, which compares it with its
            // inline limits to choose how the two values are packed.
            target.userDataDisposed = PaneScopeAspectDesigner.HideSolution(2735375);

            return ProcessImage(ref target, values);
        }

        /// <summary>
        /// Packs count rows of short values. Each row goes to OrderAction with the per-row size,
        /// and the method returns at once when a row returns false. In that case userDataDisposed
        /// is left at the per-row size. On completion userDataDisposed holds the total and
        /// currentNode the value sq had on entry.
        /// </summary>
        bool InsertContext(NetworkEventArgsAspectDesigner source, ref DomainManagerAspectDesigner target, int count, short[][] currentNode)
        {
            target.xz = source;
            target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2735379);
            // The per-row size is a constant shifted left by the masked rs.managerInstance, so
            // each step of that setting doubles it; for instance, a base of 2 shifted by 3 gives
            // 16.
            target.userDataDisposed = PaneScopeAspectDesigner.HideSolution(2735383) << (rs.managerInstance & PaneScopeAspectDesigner.HideSolution(2735387));
            // sq is read before any row is processed and written to currentNode only after the
            // loop, so currentNode gets the entry value even if OrderAction changes sq.
            ulong saved = sq;
            for (int index = PaneScopeAspectDesigner.HideSolution(2735391); index < count; index += PaneScopeAspectDesigner.HideSolution(2735399)) if (!OrderAction(ref target, currentNode[index], target.userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2735395) != 0;
            // Multiplying turns the per-row size into the total: a per-row size of 16 with count 3
            // becomes 48. With count zero the loop does nothing and the total becomes zero.
            target.userDataDisposed *= count;
            target.currentNode = saved;
            return PaneScopeAspectDesigner.HideSolution(2735403) != 0;
        }

        /// <summary>
        /// Packs a byte payload. If the size is within the inline limit for the current
        /// sl.addressSet mode, the bytes are combined into currentNode by shifts and ORs. A build
        /// with uint casts is used when addressSet differs from the tested constant, and one with
        /// ulong casts when it equals it. Larger payloads go to OpenControl with the recorded size.
        /// </summary>
        bool PrintResource(ref DomainManagerAspectDesigner target, byte[] data)
        {
            // The limit is checked against userDataDisposed, not data.Length, so callers must set
            // it to the number of meaningful bytes in data.
            if (sl.addressSet != PaneScopeAspectDesigner.HideSolution(2735407) && target.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2735411))
            {
                // sl.currentNode chooses the element order. In this branch the first byte read is
                // shifted and the last is ORed in unshifted. In the else branch the first byte is
                // taken unshifted and the later ones are shifted.
                if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2735415))
                {
                    target.currentNode = (uint)(data[PaneScopeAspectDesigner.HideSolution(2735419)] << PaneScopeAspectDesigner.HideSolution(2735423));
                    // Each further byte is added only when the size reaches its threshold, so a
                    // shorter payload leaves the remaining bits zero. The last byte needs an exact
                    // size match.
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735427)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735431)] << PaneScopeAspectDesigner.HideSolution(2735435));
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735439)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735443)] << PaneScopeAspectDesigner.HideSolution(2735447));
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735451)) target.currentNode |= data[PaneScopeAspectDesigner.HideSolution(2735455)];
                }
                else
                {
                    target.currentNode = data[PaneScopeAspectDesigner.HideSolution(2735459)];
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735463)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735467)] << PaneScopeAspectDesigner.HideSolution(2735471));
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735475)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735479)] << PaneScopeAspectDesigner.HideSolution(2735483));
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735487)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735491)] << PaneScopeAspectDesigner.HideSolution(2735495));
                }
                return PaneScopeAspectDesigner.HideSolution(2735499) != 0;
            }
            if (sl.addressSet == PaneScopeAspectDesigner.HideSolution(2735503) && target.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2735507))
            {
                if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2735511))
                {
                    // Each byte is cast to ulong before shifting. Shifting a promoted int uses
                    // only the low five bits of the shift count, so it could not place bits above
                    // the low 32.
                    target.currentNode = (ulong)data[PaneScopeAspectDesigner.HideSolution(2735515)] << PaneScopeAspectDesigner.HideSolution(2735519);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735523)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735527)] << PaneScopeAspectDesigner.HideSolution(2735531);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735535)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735539)] << PaneScopeAspectDesigner.HideSolution(2735543);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735547)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735551)] << PaneScopeAspectDesigner.HideSolution(2735555);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735559)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735563)] << PaneScopeAspectDesigner.HideSolution(2735567);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735571)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735575)] << PaneScopeAspectDesigner.HideSolution(2735579);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735583)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735587)] << PaneScopeAspectDesigner.HideSolution(2735591);
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735595)) target.currentNode |= data[PaneScopeAspectDesigner.HideSolution(2735599)];
                }
                else
                {
                    // Same eight-read build in the other order, starting from the unshifted first
                    // byte and shifting each later one.
                    target.currentNode = data[PaneScopeAspectDesigner.HideSolution(2735603)];
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735607)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735611)] << PaneScopeAspectDesigner.HideSolution(2735615);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735619)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735623)] << PaneScopeAspectDesigner.HideSolution(2735627);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735631)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735635)] << PaneScopeAspectDesigner.HideSolution(2735639);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735643)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735647)] << PaneScopeAspectDesigner.HideSolution(2735651);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735655)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735659)] << PaneScopeAspectDesigner.HideSolution(2735663);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735667)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735671)] << PaneScopeAspectDesigner.HideSolution(2735675);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735679)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735683)] << PaneScopeAspectDesigner.HideSolution(2735687);
                }
                return PaneScopeAspectDesigner.HideSolution(2735691) != 0;
            }
            // Reached when the size is over the inline limit for the mode; OpenControl gets the
            // whole array and the recorded size, and its result is returned.
            return OpenControl(ref target, data, target.userDataDisposed);
        }

        /// <summary>
        /// Short-array version of PrintResource, with the same mode checks and OrderAction as the
        /// fallback. The 32-bit build reads at most two elements and the 64-bit build up to four.
        /// </summary>
        bool ProcessImage(ref DomainManagerAspectDesigner target, short[] data)
        {
            if (sl.addressSet != PaneScopeAspectDesigner.HideSolution(2735695) && target.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2735699))
            {
                if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2735703))
                {
                    target.currentNode = (uint)(data[PaneScopeAspectDesigner.HideSolution(2735707)] << PaneScopeAspectDesigner.HideSolution(2735711));
                    // A short promoted to int keeps its sign. Without the mask, a negative second
                    // element would carry ones into the bits the first element fills.
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735715)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735719)] & PaneScopeAspectDesigner.HideSolution(2735723));
                }
                else
                {
                    target.currentNode = (uint)(data[PaneScopeAspectDesigner.HideSolution(2735727)] & PaneScopeAspectDesigner.HideSolution(2735731));
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735735)) target.currentNode |= (uint)(data[PaneScopeAspectDesigner.HideSolution(2735739)] << PaneScopeAspectDesigner.HideSolution(2735743));
                }
                return PaneScopeAspectDesigner.HideSolution(2735747) != 0;
            }
            if (sl.addressSet == PaneScopeAspectDesigner.HideSolution(2735751) && target.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2735755))
            {
                if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2735759))
                {
                    target.currentNode = (ulong)data[PaneScopeAspectDesigner.HideSolution(2735763)] << PaneScopeAspectDesigner.HideSolution(2735767);
                    // Middle elements pass through ushort before widening. For -1 that gives
                    // 65535, where a direct cast gives an all-ones ulong, so no bits spill above
                    // the element's 16.
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735771)) target.currentNode |= (ulong)(ushort)data[PaneScopeAspectDesigner.HideSolution(2735775)] << PaneScopeAspectDesigner.HideSolution(2735779);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735783)) target.currentNode |= (ulong)(ushort)data[PaneScopeAspectDesigner.HideSolution(2735787)] << PaneScopeAspectDesigner.HideSolution(2735791);
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735795)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735799)] & (ulong)PaneScopeAspectDesigner.HideSolution(2735803);
                }
                else
                {
                    target.currentNode = (ulong)data[PaneScopeAspectDesigner.HideSolution(2735807)] & (ulong)PaneScopeAspectDesigner.HideSolution(2735811);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735815)) target.currentNode |= (ulong)(ushort)data[PaneScopeAspectDesigner.HideSolution(2735819)] << PaneScopeAspectDesigner.HideSolution(2735823);
                    if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2735827)) target.currentNode |= (ulong)(ushort)data[PaneScopeAspectDesigner.HideSolution(2735831)] << PaneScopeAspectDesigner.HideSolution(2735835);
                    if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2735839)) target.currentNode |= (ulong)data[PaneScopeAspectDesigner.HideSolution(2735843)] << PaneScopeAspectDesigner.HideSolution(2735847);
                }
                return PaneScopeAspectDesigner.HideSolution(2735851) != 0;
            }
            // Payloads beyond the inline limit go to OrderAction with the whole array and the
            // recorded size. InsertContext calls the same method once per row.
            return OrderAction(ref target, data, target.userDataDisposed);
        }
    }
}
