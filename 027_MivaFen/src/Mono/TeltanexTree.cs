/*
 * Holds a sequence of entries built from code points and edits it in passes. A cursor (index)
 * walks the input array info; results are either written in place or, after ToggleAssembly,
 * appended to outInfo, and UncheckDomain carries the unread input across and makes the output the
 * new input. Each entry has a cluster value, DisableDevice, which starts as the position of its
 * source code unit. Merge operations hand a span's smallest cluster to each of its entries, and
 * mark operations OR a mask into FindPlugin for entries outside that cluster. The growth helpers
 * enlarge the arrays on demand, so array lengths can exceed the logical counts length and
 * outLength.
 */
namespace MivaFen.Mono
{
    using System;
    using System.Collections.Generic;

    internal class TeltanexTree
    {
        /// <summary>
        /// Stored for a code unit that cannot be paired, and the starting value of replacement.
        /// </summary>
        internal const int syncObjectHandle = 0x0000fffd;


        internal int firstNode = 0x1fffffff;
        private bool flag;
        /// <summary>
        /// Input entries. Only the first length slots are valid; later slots may be empty or stale.
        /// </summary>
        private QueueProvider[] info;
        private int length;
        /// <summary>
        /// Entries produced during a pass with haveOutput set. outInfo grows on demand and replaces
        /// info in UncheckDomain.
        /// </summary>
        private int outLength;
        private QueueProvider[] outInfo;
        /// <summary>
        /// One DialogQueue per input entry. DisposeOutline reverses it together with info only
        /// while havePositions is set.
        /// </summary>
        private DialogQueue[] positions;
        /// <summary>
        /// Input cursor; entries before it have been consumed by the current pass.
        /// </summary>
        private int index;
        private bool haveOutput;
        private bool havePositions;
        private MenuItemResolver properties;


        private short firstShortValue;
        private short secondShortValue;
        private byte byteValue;




        /// <summary>
        /// Bit 0x40 enables QuoteNode and UnregisterActivator, and bit 0x80 switches
        /// PublishActivator to mask 4.
        /// </summary>
        internal int urlInstance;


        /// <summary>
        /// The marking routines set bit 0x20 here.
        /// </summary>
        internal int activeColor;
        /// <summary>
        /// A value of 2 makes span operations mark entries instead of merging their clusters, and
        /// makes ProcessFunction scan every entry.
        /// </summary>
        private int clusterLevel;
        private NetworkSet contentType;
        private int replacement;
        private int invisible;
        private int notFound;
        /// <summary>
        /// Two five-slot int arrays, one per side. The used count for each side is kept in
        /// contextLength.
        /// </summary>
        private int[][] context;



        private int[] contextLength;
        /// <summary>
        /// Counter behind TestMenuItem.
        /// </summary>
        private int serial;

        /// <summary>
        /// Builds one entry per code point, pairing UTF-16 surrogates, then sizes outInfo and
        /// positions to the resulting count.
        /// </summary>
        internal TeltanexTree(int[] codepoints, MenuItemResolver properties)
        {
            // FreeServer has to run first. It allocates contextLength, which EnableToolbox below
            // indexes, and it nulls info before info is replaced.
            this.FreeServer();

            this.info = new QueueProvider[codepoints.Length];
            this.length = 0;

            for (int i = 0; i < codepoints.Length; i++)
            {
                this.info[this.length] = new QueueProvider();

                int c = codepoints[i];

                // Values in 0xd800 to 0xdfff are UTF-16 surrogates. A high surrogate (up to
                // 0xdbff) that has a following value consumes that value, and the two are combined
                // only when the second is a low surrogate. A low surrogate, or a high one at the
                // end of the input, becomes syncObjectHandle.
                if (PackageConverter.DeployDatabase(c, 0xd800, 0xdfff))
                {
                    if (c <= 0xdbff && i + 1 < codepoints.Length)
                    {
                        i += 1;

                        int low = codepoints[i];

                        // 0x35fdc00 equals (0xd800 << 10) + 0xdc00 - 0x10000. For example, 0xd83d
                        // and 0xde00 give 0x360f400 + 0xde00 - 0x35fdc00 = 0x1f600.
                        if (PackageConverter.DeployDatabase(low, 0xdc00, 0xdfff)) c = (c << 0x0a) + low - 0x35fdc00;
                    }
                    else c = syncObjectHandle;
                }

                this.info[this.length].ResolveActivity = c;
                this.info[this.length].UncheckGroup = c;

                // Zero, tab, form feed and space all get 0x20. Line feed and carriage return keep
                // their own value, and other code points leave ReplaceGroup as the new entry has
                // it.
                switch (c)
                {
                    case 0:
                    case '\t':
                    case '\f':
                    case ' ':
                        this.info[this.length].ReplaceGroup = 0x20;
                        break;
                    case '\n':
                    case '\r':
                        this.info[this.length].ReplaceGroup = (byte)c;
                        break;
                }

                // The cluster is the codepoints index of the last unit read. A pair at indices 4
                // and 5 gets 5, and the next entry gets 6.
                this.info[this.length].DisableDevice = i;

                // length counts stored entries; after a surrogate pair the trailing info slots
                // stay empty while the entries stay contiguous.
                this.length += 1;
            }

            this.properties = properties;
            this.EnableToolbox(1);

            // Set after FreeServer, which resets it to NetworkSet.syncObjectHandle.
            this.contentType = NetworkSet.firstNode;


            // Sized to the number of entries, which after surrogate pairs is smaller than
            // codepoints.Length.
            this.outInfo = new QueueProvider[this.length];
            System.Array.Copy(this.info, 0, this.outInfo, 0, this.length);

            this.positions = new DialogQueue[this.length];

            for (int i = 0; i < this.length; i++) this.positions[i] = new DialogQueue();

            this.flag = false;
        }

        internal bool SortBuilder
        {
            get
            {
                return this.flag;
            }

            set
            {
                this.flag = value;
            }
        }


        internal QueueProvider[] ClearServer
        {
            get
            {
                return this.info;
            }
        }


        internal int AttachConfig
        {
            get
            {
                return this.length;
            }

            set
            {
                this.length = value;
            }
        }


        internal int ReduceResource
        {
            get
            {
                return this.outLength;
            }

            set
            {
                this.outLength = value;
            }
        }


        internal QueueProvider[] Enable
        {
            get
            {
                return this.outInfo;
            }
        }


        internal DialogQueue[] ResolveAspect
        {
            get
            {
                return this.positions;
            }
        }


        internal int CloseDockingPane
        {
            get
            {
                return this.index;
            }

            set
            {
                this.index = value;
            }
        }



        internal bool HideTeltanex
        {
            get
            {
                return this.havePositions;
            }
        }


        internal MenuItemResolver AllocateMethod
        {
            get
            {
                return this.properties;
            }
        }


        internal short EnableAssembly
        {
            get
            {
                return this.firstShortValue;
            }

            set
            {
                this.firstShortValue = value;
            }
        }


        internal short GenerateImage
        {
            get
            {
                return this.secondShortValue;
            }

            set
            {
                this.secondShortValue = value;
            }
        }


        internal byte AllocateCondition
        {
            get
            {
                return this.byteValue;
            }

            set
            {
                this.byteValue = value;
            }
        }


        internal int CleanDockingPane
        {
            get
            {
                return this.clusterLevel;
            }
        }


        internal NetworkSet ResolveEmulator
        {
            get
            {
                return this.contentType;
            }

            set
            {
                this.contentType = value;
            }
        }


        internal int SortTemplate
        {
            get
            {
                return this.replacement;
            }
        }


        internal int ConnectSymbol
        {
            get
            {
                return this.invisible;
            }
        }


        internal int ConnectIcon
        {
            get
            {
                return this.notFound;
            }
        }


        internal int[][] OpenMenuItem
        {
            get
            {
                return this.context;
            }
        }


        internal int[] HideGroup
        {
            get
            {
                return this.contextLength;
            }
        }


        /// <summary>
        /// Current write position: outLength while a pass writes to outInfo, otherwise the input
        /// cursor, because in-place passes write at index.
        /// </summary>
        internal int ResolveDisk
        {
            get
            {
                return this.haveOutput ? this.ReduceResource : this.CloseDockingPane;
            }
        }


        /// <summary>
        /// Input entries not yet consumed; 0 once index reaches length.
        /// </summary>
        internal int AddWindow
        {
            get
            {
                return this.AttachConfig - this.CloseDockingPane;
            }
        }

        /// <summary>
        /// Full reset. It clears urlInstance, clusterLevel, invisible and notFound, sets
        /// replacement back to syncObjectHandle, then runs CopyTreeNode.
        /// </summary>
        internal void FreeServer()
        {
            this.urlInstance = 0;


            this.clusterLevel = 0;


            this.replacement = syncObjectHandle;


            this.invisible = 0;


            this.notFound = 0;

            this.CopyTreeNode();
        }

        /// <summary>
        /// Resets the pass state. info and outInfo become null and both counts 0, so new arrays
        /// have to be assigned before any cursor or growth method runs, as the constructor does. It
        /// also reallocates the context arrays with zero counts and restarts serial and
        /// activeColor.
        /// </summary>
        internal void CopyTreeNode()
        {
            this.contentType = NetworkSet.syncObjectHandle;


            this.haveOutput = false;


            this.havePositions = false;


            this.index = 0;


            this.length = 0;


            this.outLength = 0;


            this.outInfo = null;


            this.info = null;


            this.context = new int[2][];

            this.context[0] = new int[5];
            this.context[1] = new int[5];


            this.contextLength = new int[2];


            this.serial = 0;


            this.activeColor = 0;
        }

        internal void EnableToolbox(int side)
        {
            this.contextLength[side] = 0;
        }

        internal DialogQueue SaveMenu()
        {
            return this.SaveMenu(0);
        }

        /// <summary>
        /// Reads relative to the cursor without a range check; an index + offset outside the array
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal DialogQueue SaveMenu(int offset)
        {
            return this.positions[this.index + offset];
        }

        internal QueueProvider IncreasePackage()
        {
            return this.IncreasePackage(0);
        }

        /// <summary>
        /// Same unchecked cursor-relative lookup, but in info.
        /// </summary>
        internal QueueProvider IncreasePackage(int offset)
        {
            return this.info[this.index + offset];
        }

        /// <summary>
        /// Last produced entry, or outInfo[0] when nothing has been produced yet.
        /// </summary>
        internal QueueProvider SplitSymbol()
        {
            return this.outInfo[(0 >= this.outLength) ? 0 : this.outLength - 1];
        }

        internal void DisconnectToolbar()
        {
            this.index += 1;
        }

        /// <summary>
        /// Assigns mask rather than ORing it, which wipes earlier marks on each of the first length
        /// entries.
        /// </summary>
        internal void HideQueue(int mask)
        {
            for (int i = 0; i < this.length; i++)
                this.info[i].FindPlugin = mask;
        }

        /// <summary>
        /// Replaces one input entry with one output entry.
        /// </summary>
        internal bool ClearControl(int glyph)
        {
            return this.InsertEmulator(1, 1, new int[] { glyph });
        }

        /// <summary>
        /// Consumes inCount input entries and appends outCount copies of one template entry, each
        /// copy taking the next value from glyphs (which needs at least outCount items). With index
        /// 3 and outLength 2, InsertEmulator(2, 3, g) writes copies of info[3] to outInfo[2..4] and
        /// leaves index 5 and outLength 5.
        /// </summary>
        internal bool InsertEmulator(int inCount, int outCount, int[] glyphs)
        {
            // The consumed span is merged before the template is chosen, so the copies are taken
            // after the merge.
            this.ResolveQueue(this.index, this.index + inCount);

            // Once input is exhausted, the last output entry serves as the template, so
            // UnregisterSymbol can still append at the end.
            QueueProvider source = (this.index < this.length) ? this.IncreasePackage() : this.SplitSymbol();

            int c = this.outLength;

            // Growth has to happen before the loop writes from slot c onward.
            this.JoinBookmark(outCount);

            for (int i = 0; i < outCount; i++)
            {
                this.outInfo[c] = new QueueProvider(source);
                this.outInfo[c].ResolveActivity = glyphs[i];
                c++;
            }

            this.index += inCount;
            this.outLength += outCount;

            return true;
        }

        /// <summary>
        /// Appends one entry without consuming input.
        /// </summary>
        internal bool UnregisterSymbol(int glyph)
        {
            return this.InsertEmulator(0, 1, new int[] { glyph });
        }

        /// <summary>
        /// When full, the array grows by 8 slots rather than to the exact size, so repeated single
        /// appends do not copy on every call.
        /// </summary>
        internal void ChangeComponent(QueueProvider item)
        {
            if (this.outLength == this.outInfo.Length)
            {
                QueueProvider[] grown = new QueueProvider[this.outLength + 8];

                System.Array.Copy(this.outInfo, 0, grown, 0, this.outLength);

                this.outInfo = grown;
            }

            this.outInfo[this.outLength] = item;
            this.outLength += 1;
        }

        /// <summary>
        /// Grows info to exactly length + count when needed. The added slots start null and have to
        /// be filled before they are read.
        /// </summary>
        internal void ResolveToolbox(int count)
        {
            if (this.length + count > this.info.Length)
            {
                QueueProvider[] grown = new QueueProvider[this.length + count];

                System.Array.Copy(this.info, 0, grown, 0, this.info.Length);

                this.info = grown;
            }
        }

        /// <summary>
        /// Same exact-size growth, for positions.
        /// </summary>
        internal void PublishMenuItem(int count)
        {
            if (this.length + count > this.positions.Length)
            {
                DialogQueue[] grown = new DialogQueue[this.length + count];

                System.Array.Copy(this.positions, 0, grown, 0, this.positions.Length);

                this.positions = grown;
            }
        }

        /// <summary>
        /// Same exact-size growth, for outInfo, so it can hold outLength + count.
        /// </summary>
        internal void JoinBookmark(int count)
        {
            if (this.outLength + count > this.outInfo.Length)
            {
                QueueProvider[] grown = new QueueProvider[this.outLength + count];

                System.Array.Copy(this.outInfo, 0, grown, 0, this.outInfo.Length);

                this.outInfo = grown;
            }
        }

        /// <summary>
        /// Ends a pass. The unread input is carried to the output, the output becomes the new
        /// input, and the cursor and output count return to 0. When the output outgrew info, info
        /// and positions are enlarged to outLength with fresh objects in the new slots, so every
        /// index below the new length is filled.
        /// </summary>
        internal bool UncheckDomain()
        {
            bool result = false;

            if (this.DeleteMethod(this.length - this.index))
            {
                if (this.outLength > this.info.Length)
                {
                    QueueProvider[] grownInfo = new QueueProvider[this.outLength];

                    System.Array.Copy(this.info, 0, grownInfo, 0, this.info.Length);

                    for (int i = this.info.Length; i < this.outLength; i += 1) grownInfo[i] = new QueueProvider();

                    this.info = grownInfo;
                    DialogQueue[] grownPositions = new DialogQueue[this.outLength];

                    System.Array.Copy(this.positions, 0, grownPositions, 0, this.positions.Length);

                    for (int i = this.positions.Length; i < this.outLength; i += 1) grownPositions[i] = new DialogQueue();

                    this.positions = grownPositions;
                }

                System.Array.Copy(this.outInfo, 0, this.info, 0, this.outLength);

                this.length = this.outLength;

                result = true;
            }

            this.haveOutput = false;


            this.outLength = 0;


            this.index = 0;

            return result;
        }

        /// <summary>
        /// Opens a gap of count entries at the cursor by shifting the unread input right, then
        /// moves the cursor past the gap. With length 5, index 2 and count 1, info[2..4] are copied
        /// to info[3..5], length becomes 6 and index 3. Slot 2 keeps its old entry until a caller
        /// overwrites it.
        /// </summary>
        internal bool UpdateNetwork(int count)
        {
            this.ResolveToolbox(count);

            // Copies run from the last entry backwards, so no source is overwritten before it is
            // read.
            for (int i = this.length - this.index - 1; i >= 0; i -= 1)
                this.info[this.index + count + i] = new QueueProvider(this.info[this.index + i]);

            this.length += count;
            this.index += count;

            return true;
        }

        /// <summary>
        /// Moves the output write position to position. Without an output pass only the cursor
        /// moves; moving forward copies input to the output, and moving back returns output entries
        /// to the input just before the cursor.
        /// </summary>
        internal bool RemoveDomain(int position)
        {
            if (!this.haveOutput)
            {
                this.index = position;

                return true;
            }

            // Forward case: the next count unread input entries are copied to the output end, and
            // both counters advance.
            if (this.outLength < position)
            {
                int count = position - this.outLength;

                this.JoinBookmark(count);

                for (int i = count - 1; i >= 0; i -= 1)
                    this.outInfo[this.outLength + i] = new QueueProvider(this.info[this.index + i]);

                this.index += count;
                this.outLength += count;
            }
            else if (this.outLength > position)
            {
                // Back case: the cursor needs count slots before it, so UpdateNetwork opens any
                // shortfall. With outLength 5, position 3 and index 1, count is 2;
                // UpdateNetwork(1) raises index to 2, both counters then drop by 2, and
                // outInfo[3..4] are copied into info[0..1].
                int count = this.outLength - position;

                if (this.index < count)
                {
                    if (!this.UpdateNetwork(count - this.index))
                        return false;
                }

                this.index -= count;
                this.outLength -= count;

                for (int i = count - 1; i >= 0; i -= 1)
                    this.info[this.index + i] = new QueueProvider(this.outInfo[this.outLength + i]);
            }

            return true;
        }

        /// <summary>
        /// Passes the current entry through. It is appended to the output during an output pass,
        /// otherwise left in place, and the cursor advances either way.
        /// </summary>
        internal bool GenerateContext()
        {
            if (this.haveOutput) this.ChangeComponent(this.ClearServer[this.index]);

            this.index += 1;

            return true;
        }

        /// <summary>
        /// Bulk form of GenerateContext for count entries. It uses one Array.Copy and grows outInfo
        /// to the exact size needed.
        /// </summary>
        internal bool DeleteMethod(int count)
        {
            if (this.haveOutput)
            {
                if (this.outLength + count > this.outInfo.Length)
                {
                    QueueProvider[] current = new QueueProvider[this.outLength + count];

                    System.Array.Copy(this.outInfo, 0, current, 0, this.outLength);

                    this.outInfo = current;
                }

                System.Array.Copy(this.info, this.index, this.outInfo, this.outLength, count);

                this.outLength += count;
            }

            this.index += count;

            return true;
        }

        /// <summary>
        /// Returns the index after the run of entries that share info[start].CloneReference,
        /// stopping at length. A start at or past info.Length just yields start + 1.
        /// </summary>
        internal int DeleteIcon(int start)
        {
            if (start < this.info.Length)
            {
                int cluster = this.info[start].CloneReference;

                while (start < this.length && cluster == this.info[start].CloneReference) start += 1;
            }
            else start += 1;

            return start;
        }

        /// <summary>
        /// Hands out the next serial, skipping 0. With C#'s default unchecked arithmetic, a serial
        /// of -1 steps to 0 and is bumped again, so 1 is returned.
        /// </summary>
        internal int TestMenuItem()
        {
            return (this.serial = this.serial + 1) == 0 ? (this.serial = this.serial + 1) : this.serial;
        }

        /// <summary>
        /// Starts a pass that writes to outInfo; the cursor and output count go to 0. The input is
        /// copied over outInfo first, which needs outInfo to be at least length long, but with
        /// outLength 0 none of it counts as output yet.
        /// </summary>
        internal void ToggleAssembly()
        {
            this.haveOutput = true;


            this.havePositions = false;


            this.index = 0;


            this.outLength = 0;

            System.Array.Copy(this.info, 0, this.outInfo, 0, this.length);
        }

        /// <summary>
        /// Starts an in-place pass with positions tracked and calls ResolveActivity on every
        /// positions entry, including any beyond length. The cursor is not reset here.
        /// </summary>
        internal void ChangeConnection()
        {
            this.haveOutput = false;


            this.havePositions = true;


            this.outLength = 0;

            System.Array.Copy(this.info, 0, this.outInfo, 0, this.length);

            for (int i = 0; i < this.positions.Length; i++)
                this.positions[i].ResolveActivity();
        }

        /// <summary>
        /// A span of fewer than two entries already forms one cluster, so it is skipped.
        /// </summary>
        internal void ResolveQueue(int start, int end)
        {
            if (end - start < 2) return;

            this.ViewCommand(start, end);
        }

        /// <summary>
        /// Finds the smallest cluster in the span, widens the span to whole clusters at either end
        /// (never back past the cursor), and passes that minimum to each entry through
        /// PublishMenuItem. For clusters 0,1,1,2,3 with index 0 and span [1,4), the minimum is 1;
        /// entry 3's cluster 2 differs from entry 4's, so end stays 4, and entries 1 to 3 receive
        /// 1.
        /// </summary>
        private void ViewCommand(int start, int end)
        {
            // At clusterLevel 2 the span is marked instead of merged.
            if (this.clusterLevel == 2)
            {
                this.FindDeployment(start, end);

                return;
            }

            int cluster = this.info[start].DisableDevice;

            for (int i = start + 1; i < end; i++) cluster = System.Math.Min(cluster, this.info[i].DisableDevice);

            if (cluster != this.info[end - 1].DisableDevice)
            {
                while (end < this.length && this.info[end - 1].DisableDevice == this.info[end].DisableDevice) end += 1;
            }

            if (cluster != this.info[start].DisableDevice)
            {
                while (this.index < start && this.info[start - 1].DisableDevice == this.info[start].DisableDevice) start -= 1;
            }

            // When the span starts at the cursor, output entries already written for the same
            // cluster sit just before it, so they receive the minimum too.
            if (this.index == start && this.info[start].DisableDevice != cluster)
            {
                int j = this.outLength;

                while (j != 0 && this.outInfo[j - 1].DisableDevice == this.info[start].DisableDevice)
                {
                    this.outInfo[j - 1].PublishMenuItem(cluster);

                    j -= 1;
                }
            }

            for (int i = start; i < end; i++)
                this.info[i].PublishMenuItem(cluster);
        }

        /// <summary>
        /// Output-side counterpart of ViewCommand. It merges outInfo[start..end), widening to whole
        /// clusters within outLength, and does nothing at clusterLevel 2.
        /// </summary>
        internal void ViewDomain(int start, int end)
        {
            if (this.clusterLevel == 2) return;

            if (end - start < 2) return;

            int cluster = this.outInfo[start].DisableDevice;

            for (int i = start + 1; i < end; i++) cluster = System.Math.Min(cluster, this.outInfo[i].DisableDevice);

            while (start != 0 && this.outInfo[start - 1].DisableDevice == this.outInfo[start].DisableDevice) start -= 1;

            while (end < this.outLength && this.outInfo[end - 1].DisableDevice == this.outInfo[end].DisableDevice) end += 1;

            // If the span reaches the end of the output, unread input entries that continue the
            // last output cluster are merged as well.
            if (end == this.outLength)
            {
                int j = this.index;

                while (j < this.length && this.info[j].DisableDevice == this.outInfo[end - 1].DisableDevice)
                {
                    this.info[j].PublishMenuItem(cluster);

                    j += 1;
                }
            }

            for (int i = start; i < end; i++) this.outInfo[i].PublishMenuItem(cluster);
        }

        /// <summary>
        /// Marks with mask 3 the input entries of the span that lie outside its smallest cluster.
        /// DeleteDevice does the same over the output tail and input.
        /// </summary>
        internal void FindDeployment(int start, int end)
        {
            this.CopyMenuItem(3, start, end, true, false);
        }

        internal void DeleteDevice(int start, int end)
        {
            this.CopyMenuItem(3, start, end, true, true);
        }

        /// <summary>
        /// Uses mask 4 when bit 0x80 of urlInstance is set, otherwise the mask-3 marking.
        /// </summary>
        internal void PublishActivator(int start, int end)
        {
            if ((this.urlInstance & 0x80) == 0)
            {
                this.FindDeployment(start, end);

                return;
            }

            this.CopyMenuItem(4, start, end, true, false);
        }

        /// <summary>
        /// Only when bit 0x40 is set, and then mask 2 is ORed into every entry of the span
        /// regardless of cluster. UnregisterActivator is the variant that spans the output.
        /// </summary>
        internal void QuoteNode(int start, int end)
        {
            if ((this.urlInstance & 0x40) == 0) return;

            this.CopyMenuItem(2, start, end, false, false);
        }

        internal void UnregisterActivator(int start, int end)
        {
            if ((this.urlInstance & 0x40) == 0) return;

            this.CopyMenuItem(2, start, end, false, true);
        }

        /// <summary>
        /// interior chooses between marking every entry (false) and only entries outside the
        /// smallest cluster (true). fromOutput is honoured only during an output pass, and then
        /// start indexes outInfo and end indexes info, so the span runs from outInfo[start] to the
        /// output end and on from the cursor to info[end].
        /// </summary>
        internal void CopyMenuItem(int mask, int start, int end, bool interior, bool fromOutput)
        {
            // end is clamped to length, so a span past the input is cut short.
            end = System.Math.Min(end, this.length);

            // An input-only interior span of fewer than two entries has nothing outside its
            // cluster.
            if (interior && !fromOutput && end - start < 2) return;

            // Set even when no entry ends up marked.
            this.activeColor |= 0x20;

            if (!fromOutput || !this.haveOutput)
            {
                if (!interior)
                {
                    for (int i = start; i < end; i++) this.info[i].FindPlugin |= mask;

                    return;
                }

                int cluster = ProcessFunction(this.info, start, end, int.MaxValue);

                ExtractDatabase(this.info, start, end, cluster, mask);

                return;
            }

            // On the non-interior path, the output tail from start and the input from the cursor
            // to end are marked in full.
            if (!interior)
            {
                for (int i = start; i < this.outLength; i++) this.outInfo[i].FindPlugin |= mask;

                for (int i = this.index; i < end; i++) this.info[i].FindPlugin |= mask;

                return;
            }

            {
                // One minimum covers both halves, so both are marked against the same cluster.
                int cluster = ProcessFunction(this.info, this.index, end, int.MaxValue);

                cluster = ProcessFunction(this.outInfo, start, this.outLength, cluster);

                ExtractDatabase(this.outInfo, start, this.outLength, cluster, mask);

                ExtractDatabase(this.info, this.index, end, cluster, mask);
            }
        }

        /// <summary>
        /// Folds the span's smallest cluster into cluster. At clusterLevel 2 every entry is
        /// scanned; otherwise only the two ends are compared, which finds the minimum when clusters
        /// rise or fall steadily along the span. An empty span returns the incoming value, for
        /// example int.MaxValue.
        /// </summary>
        private int ProcessFunction(QueueProvider[] items, int start, int end, int cluster)
        {
            if (start == end) return cluster;

            if (this.clusterLevel == 2)
            {
                for (int i = start; i < end; i++) cluster = System.Math.Min(cluster, items[i].DisableDevice);

                return cluster;
            }

            return System.Math.Min(cluster, System.Math.Min(items[start].DisableDevice, items[end - 1].DisableDevice));
        }

        /// <summary>
        /// ORs mask into entries whose cluster differs from cluster. At clusterLevel 2, or when
        /// neither end holds cluster, every such entry is marked. Otherwise it walks in from the
        /// end that lacks cluster and stops at the first entry that has it. For clusters 2,2,5,7
        /// with cluster 2, the walk marks 7 and 5 and stops at 2.
        /// </summary>
        private void ExtractDatabase(QueueProvider[] items, int start, int end, int cluster, int mask)
        {
            if (start == end) return;

            int first = items[start].DisableDevice;
            int last = items[end - 1].DisableDevice;

            if (this.clusterLevel == 2 || (cluster != first && cluster != last))
            {
                for (int i = start; i < end; i++)
                {
                    if (cluster != items[i].DisableDevice)
                    {
                        this.activeColor |= 0x20;
                        items[i].FindPlugin |= mask;
                    }
                }

                return;
            }

            if (cluster == first)
            {
                for (int i = end; 
                    start < i && items[i - 1].DisableDevice != first; 
                    i -= 1)
                {
                    this.activeColor |= 0x20;
                    items[i - 1].FindPlugin |= mask;
                }

                return;
            }

            for (int i = start; 
                i < end && items[i].DisableDevice != last; 
                i += 1)
            {
                this.activeColor |= 0x20;
                items[i].FindPlugin |= mask;
            }
        }

        /// <summary>
        /// positions is reversed too only while havePositions is set.
        /// </summary>
        internal void DisposeOutline(int start, int end)
        {
            System.Array.Reverse(this.info, start, end - start);

            if (this.havePositions)
                System.Array.Reverse(this.positions, start, end - start);
        }

        internal void CleanAssembly()
        {
            this.DisposeOutline(0, this.length);
        }

        /// <summary>
        /// Reverses the order of runs while keeping each run's inner order. Each run of neighbours
        /// accepted by predicate is reversed, then the whole buffer is reversed, so runs [a b][c d
        /// e] become b a e d c and then c d e a b. With merge, each run's clusters are merged
        /// first.
        /// </summary>
        internal void SortSelection(QueueProvider.MemoryQueue predicate, bool merge)
        {
            if (this.length == 0) return;

            int start = 0;

            int end = 1;

            for (; end < this.length; end += 1)
            {
                if (!predicate.BatchBuildTeltanex(this.info[end - 1], this.info[end]))
                {
                    if (merge) this.ResolveQueue(start, end);

                    this.DisposeOutline(start, end);

                    start = end;
                }
            }

            // The loop leaves end at length, so the final run is handled here.
            if (merge) this.ResolveQueue(start, end);

            this.DisposeOutline(start, end);

            this.CleanAssembly();
        }

        /// <summary>
        /// Returns the end of the run starting at start: the first later index whose left neighbour
        /// fails predicate, or length. The result is never less than start + 1.
        /// </summary>
        internal int CheckQueue(int start, QueueProvider.MemoryQueue predicate)
        {
            do
            {
                if ((start = start + 1) >= this.length) break;

            } while (predicate.BatchBuildTeltanex(this.info[start - 1], this.info[start]));

            return start;
        }

        /// <summary>
        /// Stable insertion sort of info[start..end) by comparer. An entry moves only past
        /// neighbours that compare strictly greater, so equal entries keep their order; positions
        /// is not moved along.
        /// </summary>
        internal void AllocateDialog(int start, int end, IComparer<QueueProvider> comparer)
        {
            for (int i = start + 1; i < end; i++)
            {
                int j = i;

                while (j > start && comparer.Compare(this.info[j - 1], this.info[i]) > 0) j -= 1;
                if (i != j)
                {
                    // Before an entry moves left, the span it crosses is merged into one cluster.
                    this.ResolveQueue(j, i + 1);

                    QueueProvider item = this.info[i];

                    // Shifting from the right reads each slot before it is overwritten.
                    for (int k = i - j - 1; k >= 0; k -= 1)
                        this.info[j + 1 + k] = this.info[j + k];

                    this.info[j] = item;
                }
            }
        }

        /// <summary>
        /// Consumes the entry at the cursor. If its cluster continues in the next input entry or in
        /// the last output entry, nothing else happens. Otherwise, when output exists and the
        /// entry's cluster is smaller than the last output cluster, the trailing output run
        /// receives that cluster and the entry's FindPlugin mask; with no output, it is merged with
        /// the next input entry.
        /// </summary>
        internal void RegisterProcess()
        {
            bool joined = false;
            int cluster = this.info[this.index].DisableDevice;

            if ((this.index + 1 < this.length && cluster == this.info[this.index + 1].DisableDevice) ||
                (this.outLength != 0 && cluster == this.outInfo[this.outLength - 1].DisableDevice)) joined = true;

            if (!joined)
            {
                if (this.outLength != 0)
                {
                    if (cluster < this.outInfo[this.outLength - 1].DisableDevice)
                    {
                        int mask = this.info[this.index].FindPlugin;

                        int outCluster = this.outInfo[this.outLength - 1].DisableDevice;

                        for (int i = this.outLength; i != 0 && this.outInfo[i - 1].DisableDevice == outCluster; i -= 1)
                            this.outInfo[i - 1].PublishMenuItem(cluster, mask);
                    }

                    joined = true;
                }
                else
                {
                    if (!joined && this.index + 1 < this.length)
                        this.ResolveQueue(this.index, this.index + 2);
                }
            }

            this.DisconnectToolbar();
        }

        /// <summary>
        /// Removes in place every entry that filter accepts, compacting the rest of info and
        /// positions to the front. A removed entry that is the last of its cluster passes its
        /// cluster on, as RegisterProcess does: to the trailing kept run when its cluster is
        /// smaller, or by merging with the next entry when nothing is kept yet.
        /// </summary>
        internal void FreeProject(QueueProvider.GroupSettings filter)
        {
            int kept = 0;

            int total = this.length;

            for (int i = 0; i < total; i += 1)
            {
                if (filter.BatchBuildTeltanex(this.info[i]))
                {
                    int cluster = this.info[i].DisableDevice;

                    // info[kept - 1] is the last kept entry, already in its final slot, while
                    // info[i + 1] is still in its original slot.
                    if (i + 1 >= total || cluster != this.info[i + 1].DisableDevice)
                    {
                        if (kept != 0)
                        {
                            if (cluster < this.info[kept - 1].DisableDevice)
                            {
                                int mask = this.info[i].FindPlugin;

                                int previousCluster = this.info[kept - 1].DisableDevice;

                                for (int j = kept; j != 0 && this.info[j - 1].DisableDevice == previousCluster; j -= 1)
                                    this.info[j - 1].PublishMenuItem(cluster, mask);
                            }
                        }
                        else if (i + 1 < total) this.ResolveQueue(i, i + 2);
                    }
                }
                else
                {
                    if (kept != i)
                    {
                        this.info[kept] = this.info[i];

                        this.positions[kept] = this.positions[i];
                    }

                    kept += 1;
                }
            }

            // Slots from kept up to the old length keep stale entries; only length bounds the
            // valid range.
            this.length = kept;
        }
    }
}
