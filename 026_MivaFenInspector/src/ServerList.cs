/*
 * Buffers incoming bytes and parses them as a leading header, then segment headers, then segment
 * data. All progress is kept in a DiskOptions, so parsing can resume when more bytes arrive.
 * OrderPartition creates that state. RebuildAddin appends each chunk to a growable buffer and runs
 * a state machine that returns whenever the bytes for the next step are not all present. The
 * NavigateXmlFile and SaveLine helpers combine bytes into integers, and EditorStream uses
 * NavigateXmlFile as well.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class ServerList
    {
        public ServerList()
        {
        }
        /// <summary>
        /// The first parser state depends on a masked test of mode. The byte buffer stays null
        /// until RebuildAddin's first call, and both lists start with fixed capacities.
        /// </summary>
        internal static DiskOptions OrderPartition(TextFileFactory mode, DiskOptions input)
        {
            DiskOptions node = new DiskOptions();
            node.lineAvailable = mode;
            node.managerInitialized = input;

            node.activeManager = (((int)mode & PaneManagerContextEditor.SaveLine(1855533)) != PaneManagerContextEditor.SaveLine(1855537)) ? (ControlSet)PaneManagerContextEditor.SaveLine(1855541) : (ControlSet)PaneManagerContextEditor.SaveLine(1855545);
            node.activeMessage = null;
            node.categoryEnabled = PaneManagerContextEditor.SaveLine(1855549);
            node.rootUri = PaneManagerContextEditor.SaveLine(1855553);
            node.currentName = new List<SelectionService>(node.rootUri);
            node.childAddress = PaneManagerContextEditor.SaveLine(1855557);
            node.logHeader = PaneManagerContextEditor.SaveLine(1855561);

            node.sessionEnabled = PaneManagerContextEditor.SaveLine(1855565);
            node.dataHeader = new List<FileConverter>(node.sessionEnabled);
            // A fixed number of FileConverter slots is created up front, each with the same
            // starting values.
            for (int i = PaneManagerContextEditor.SaveLine(1855569); i < node.sessionEnabled; i += PaneManagerContextEditor.SaveLine(1855581))
            {
                node.dataHeader.Add(new FileConverter());
                node.dataHeader[i].lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1855573);
                node.dataHeader[i].managerInitialized = (uint)PaneManagerContextEditor.SaveLine(1855577);
                node.dataHeader[i].currentName = null;
            }
            return node;
        }

        internal static int NavigateXmlFile(byte[] bstr)
        {
            return NavigateXmlFile(bstr, PaneManagerContextEditor.SaveLine(1855585));
        }

        /// <summary>
        /// With room for a full read, four bytes starting at offset are combined into one int.
        /// Otherwise, a test on whether offset lies inside the array either returns a fixed value
        /// or ORs in the remaining bytes with shifts computed from their index.
        /// </summary>
        internal static int NavigateXmlFile(byte[] bstr, int offset)
        {
            if (offset + PaneManagerContextEditor.SaveLine(1855589) < bstr.Length)
                return ((bstr[offset] << PaneManagerContextEditor.SaveLine(1855593)) | (bstr[offset + PaneManagerContextEditor.SaveLine(1855597)] << PaneManagerContextEditor.SaveLine(1855601)) | (bstr[offset + PaneManagerContextEditor.SaveLine(1855605)] << PaneManagerContextEditor.SaveLine(1855609)) | (bstr[offset + PaneManagerContextEditor.SaveLine(1855613)]));

            if ((offset < bstr.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1855617))
                return PaneManagerContextEditor.SaveLine(1855621);

            int sum = PaneManagerContextEditor.SaveLine(1855625);
            for (int i = PaneManagerContextEditor.SaveLine(1855629); i < bstr.Length - offset; i += PaneManagerContextEditor.SaveLine(1855645))
                sum |= bstr[offset + i] << (((PaneManagerContextEditor.SaveLine(1855633) - i) << PaneManagerContextEditor.SaveLine(1855637)) & PaneManagerContextEditor.SaveLine(1855641));

            return sum;
        }

        internal static int SaveLine(byte[] bstr)
        {
            return SaveLine(bstr, PaneManagerContextEditor.SaveLine(1855649));
        }

        /// <summary>
        /// There is no bounds check, so offset must leave room for both bytes or the array access
        /// throws.
        /// </summary>
        internal static int SaveLine(byte[] bstr, int offset)
        {
            return (bstr[offset] << PaneManagerContextEditor.SaveLine(1855653)) | (bstr[offset + PaneManagerContextEditor.SaveLine(1855657)]);
        }

        /// <summary>
        /// Buffer layout: activeMessage holds the bytes, lastPropStore is its capacity,
        /// childVariable the offset of the first unparsed byte, and messageCollection the offset
        /// where the next input is appended.
        /// </summary>
        internal static int RebuildAddin(DiskOptions node, byte[] input)
        {
            int count = input.Length;
            int capacity = PaneManagerContextEditor.SaveLine(1855661);
            if (null == node.activeMessage)
            {
                int n = capacity;
                // The do-while shifts the base capacity left at least once, then continues until
                // the buffer can hold this chunk.
                do
                {
                    n <<= PaneManagerContextEditor.SaveLine(1855665);
                } while (n < count);

                node.activeMessage = new byte[n];
                node.lastPropStore = n;
                node.childVariable = (uint)PaneManagerContextEditor.SaveLine(1855669);
                node.messageCollection = (uint)PaneManagerContextEditor.SaveLine(1855673);
            }
            else if ((node.messageCollection + count) > node.lastPropStore)
            {
                // Without room, the unparsed bytes are either moved to the buffer's start or
                // copied into a larger buffer. A fixed value decides when the parsed part exceeds
                // a fraction of the capacity; otherwise the choice depends on whether the unparsed
                // bytes plus the new chunk exceed the capacity.
                bool compact = (node.childVariable > (node.lastPropStore >> PaneManagerContextEditor.SaveLine(1855677)))
                    ? (byte)PaneManagerContextEditor.SaveLine(1855685) != 0
                    : ((node.messageCollection - node.childVariable + count > node.lastPropStore) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1855681);
                if (compact)
                    Buffer.BlockCopy(node.activeMessage, (int)node.childVariable, node.activeMessage, PaneManagerContextEditor.SaveLine(1855689), (int)(node.messageCollection - node.childVariable));
                else
                {
                    byte[] tmp = null;

                    int n = capacity;
                    // The new size grows by the same shifting until it covers the unparsed bytes
                    // plus the new chunk.
                    do
                    {
                        n <<= PaneManagerContextEditor.SaveLine(1855693);
                    } while (n < (node.messageCollection - node.childVariable + count));
                    tmp = new byte[n];

                    Buffer.BlockCopy(node.activeMessage, (int)node.childVariable, tmp, PaneManagerContextEditor.SaveLine(1855697), (int)(node.messageCollection - node.childVariable));

                    node.activeMessage = tmp;
                    node.lastPropStore = n;
                }

                // Offsets are rebased to the moved data. Example: with 600 bytes parsed and data
                // up to 1000, the append offset becomes 400.
                node.messageCollection -= node.childVariable;
                node.childVariable = (uint)PaneManagerContextEditor.SaveLine(1855701);
            }
            Buffer.BlockCopy(input, PaneManagerContextEditor.SaveLine(1855705), node.activeMessage, (int)node.messageCollection, count);

            node.messageCollection += (uint)count;

            int size;

            for (; ; )
            {
                // size is cleared on each pass so a header parse reports only its own length.
                size = PaneManagerContextEditor.SaveLine(1855709);
                switch (node.activeManager)
                {
                    case ControlSet.lineAvailable:
                        // With too few bytes for this step, a fixed value is returned and the
                        // offsets and state are unchanged, so a later call retries it after more
                        // data is appended.
                        if (node.messageCollection - node.childVariable < (uint)PaneManagerContextEditor.SaveLine(1855713)) return PaneManagerContextEditor.SaveLine(1855717);
                        node.addressAvailable = node.activeMessage[(int)node.childVariable + PaneManagerContextEditor.SaveLine(1855721)];

                        // Flag bits in the first byte decide whether a four-byte value follows
                        // (read into lockMap) or lockMap takes a fixed value. They also pick the
                        // next state.
                        if ((node.addressAvailable & PaneManagerContextEditor.SaveLine(1855725)) == PaneManagerContextEditor.SaveLine(1855729))
                        {
                            if (node.messageCollection - node.childVariable < (uint)PaneManagerContextEditor.SaveLine(1855733)) return PaneManagerContextEditor.SaveLine(1855737);
                            node.lockMap = NavigateXmlFile(node.activeMessage, (int)node.childVariable + PaneManagerContextEditor.SaveLine(1855741));
                            node.childVariable += (uint)PaneManagerContextEditor.SaveLine(1855745);
                        }
                        else
                        {
                            node.lockMap = PaneManagerContextEditor.SaveLine(1855749);
                            node.childVariable += (uint)PaneManagerContextEditor.SaveLine(1855753);
                        }

                        node.activeManager = ((uint)(node.addressAvailable & PaneManagerContextEditor.SaveLine(1855757)) > (uint)PaneManagerContextEditor.SaveLine(1855761)) ? (ControlSet)PaneManagerContextEditor.SaveLine(1855765) : (ControlSet)PaneManagerContextEditor.SaveLine(1855769);

                        break;
                    case ControlSet.managerInitialized:
                    case ControlSet.lastPropStore:
                        SelectionService var = SelectionService.EditConfig(node, node.activeMessage, (int)node.childVariable, (int)(node.messageCollection - node.childVariable), ref size);
                        // On null the position stays put, so a later call with more data parses
                        // this header again.
                        if (var == null)
                            return PaneManagerContextEditor.SaveLine(1855773) ;
                        node.childVariable += (uint)size;
                        node.currentName.Add(var);
                        node.categoryEnabled += PaneManagerContextEditor.SaveLine(1855777);

                        // In one header state, a flag in the parsed header can switch to another
                        // state; the other header state moves to a fixed state after each header.
                        if ((int)node.activeManager == PaneManagerContextEditor.SaveLine(1855781))
                        {
                            if ((var.managerInitialized & PaneManagerContextEditor.SaveLine(1855785)) == PaneManagerContextEditor.SaveLine(1855789)) node.activeManager = (ControlSet)PaneManagerContextEditor.SaveLine(1855793);
                        }
                        else node.activeManager = (ControlSet)PaneManagerContextEditor.SaveLine(1855797);
                        break;
                    case ControlSet.activeMessage:
                    case ControlSet.childVariable:
                        // Data is matched to headers in the order they were parsed: childAddress
                        // indexes currentName and moves forward once per segment.
                        var = node.currentName[node.childAddress];
                        // The whole data block sized by the header's lastPropStore must already be
                        // buffered; otherwise the method returns and the step is retried on a
                        // later call.
                        if (var.lastPropStore > node.messageCollection - node.childVariable)
                            return PaneManagerContextEditor.SaveLine(1855801);

                        int encoded_size = SelectionService.EditSymbol(node, var, node.activeMessage, (int)node.childVariable);
                        node.childVariable += var.lastPropStore;
                        node.childAddress += PaneManagerContextEditor.SaveLine(1855805);
                        if ((int)node.activeManager == PaneManagerContextEditor.SaveLine(1855809))
                        {
                            // Leaves this state once childAddress reaches the header counter
                            // categoryEnabled.
                            if (node.childAddress == node.categoryEnabled) node.activeManager = (ControlSet)PaneManagerContextEditor.SaveLine(1855813);

                        }
                        else node.activeManager = (ControlSet)PaneManagerContextEditor.SaveLine(1855817);

                        // A result below a fixed threshold moves the parser to a fixed state and
                        // is returned to the caller unchanged.
                        if (encoded_size < PaneManagerContextEditor.SaveLine(1855821))
                        {
                            node.activeManager = (ControlSet)PaneManagerContextEditor.SaveLine(1855825);
                            return encoded_size;
                        }
                        break;
                    case ControlSet.messageCollection:
                        // The final state returns at once; bytes after the last segment stay unread in the buffer.
                        return PaneManagerContextEditor.SaveLine(1855829);
                }
            }
        }
    };
}
