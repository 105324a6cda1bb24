/*
 * Parses a CFF font program from a stream and answers glyph lookups for the base class and for
 * Type2Interpreter. PublishNode reads the header and the INDEX structures, decodes the top, font
 * and private DICTs, and then builds the charset, encoding, FDSelect and subroutine tables that
 * the other methods read. RegisterProcess turns each INDEX into a list of byte arrays.
 * DisableToolbar decodes DICT bytes onto an operand stack and hands each operator to ShowServer or
 * EditStream. ChangeMemory and AttachStream fill the glyph-to-SID and code-to-glyph maps, and
 * PublishNode must run before any lookup method.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    internal class CffFontProgram : IconToken
    {
        /// <summary>
        /// Scratch buffer passed to every multi-byte BigEndianReader call. Stream parameters named
        /// lineAvailable shadow it, so methods reach it as this.lineAvailable.
        /// </summary>
        private byte[] lineAvailable;
        private List<byte[]> managerInitialized;

        /// <summary>
        /// Top DICT INDEX; only entry 0 is parsed, into currentName.
        /// </summary>
        private List<byte[]> activeMessage;
        /// <summary>
        /// String INDEX; FindProcess maps a custom SID above 390 to entry SID minus 391.
        /// </summary>
        private List<byte[]> lastPropStore;
        /// <summary>
        /// Global subroutine INDEX, indexed by AllocateBookmark.
        /// </summary>
        private List<byte[]> childVariable;
        /// <summary>
        /// CharStrings INDEX, one entry per glyph; its count sets JoinAction, which sizes the
        /// charset and FDSelect arrays.
        /// </summary>
        private List<byte[]> messageCollection;
        /// <summary>
        /// Font DICT INDEX, read only when the top DICT's currentCategory differs from
        /// SaveLine(79829); each entry is parsed into an AddinInfo in categoryEnabled.
        /// </summary>
        private List<byte[]> activeManager;
        /// <summary>
        /// Local subroutine INDEX per font DICT; an element is null when that private DICT has no
        /// Subrs offset. ProcessImage picks one with a non-negative index.
        /// </summary>
        private List<List<byte[]>> addressAvailable;
        /// <summary>
        /// Local subroutines of the top DICT's own private DICT, used by ProcessImage when its
        /// first argument is negative.
        /// </summary>
        private List<byte[]> lockMap;
        /// <summary>
        /// Font DICT index per glyph, filled from FDSelect by ListXmlFile and read by RemoveImage.
        /// </summary>
        private int[] rootUri;
        private AddinInfo currentName;
        private List<AddinInfo> categoryEnabled;
        /// <summary>
        /// Private DICT of the top DICT, parsed only when currentCategory equals SaveLine(79801).
        /// </summary>
        private WindowContext childAddress;
        private List<WindowContext> logHeader;
        /// <summary>
        /// Charset: keys maps glyph index to SID and values maps SID back to glyph index.
        /// </summary>
        private AssistantDictionary sessionEnabled;
        /// <summary>
        /// Encoding: childVariable maps a character code to a glyph index and lastPropStore maps it
        /// to a SID.
        /// </summary>
        private QueueProvider dataHeader;
        /// <summary>
        /// Stays null unless the final branch of PublishNode builds it.
        /// </summary>
        private AssistantDesigner[] categorySet;
        
        internal CffFontProgram()
        {
            // Four bytes cover the widest read, a 32-bit offset.
            lineAvailable = new byte[4];
            managerEnabled = (DialogScope)PaneManagerContextEditor.SaveLine(81081);
            currentName = new AddinInfo();
            childAddress = new WindowContext();
            categoryEnabled = new List<AddinInfo>();
            logHeader = new List<WindowContext>();
            addressAvailable = new List<List<byte[]>>();
        }
        
        /// <summary>
        /// PublishNode parses the first top DICT into the instance held here, so a replacement set
        /// before parsing receives the parsed values.
        /// </summary>
        internal AddinInfo ClearWindow
        {
            get
            {
                return currentName;
            }

            set
            {
                currentName = value;
            }
        }

        /// <summary>
        /// Font DICTs in the order the font DICT INDEX lists them.
        /// </summary>
        internal List<AddinInfo> UncheckAction
        {
            get
            {
                return categoryEnabled;
            }
        }

        /// <summary>
        /// Charset built by ChangeMemory during PublishNode.
        /// </summary>
        internal AssistantDictionary GenerateBuilder
        {
            get
            {
                return sessionEnabled;
            }

            set
            {
                sessionEnabled = value;
            }
        }

        /// <summary>
        /// Encoding built by AttachStream, which runs only when currentCategory equals
        /// SaveLine(79933).
        /// </summary>
        internal QueueProvider ReduceOptions
        {
            get
            {
                return dataHeader;
            }

            set
            {
                dataHeader = value;
            }
        }

        /// <summary>
        /// Number of entries in the string INDEX.
        /// </summary>
        internal int NavigateActivity
        {
            get
            {
                return lastPropStore.Count;
            }
        }

        internal override AssistantDesigner[] SaveComponent
        {
            get
            {
                return categorySet;
            }
        }

        /// <summary>
        /// Order matters. The name, top DICT, string and global subroutine INDEXes follow the
        /// header back to back, so they are read in sequence with no seek between them. Later
        /// tables are reached through absolute offsets taken from the top DICT. The bool parameter
        /// shadows the managerInitialized field; it only picks the fallback units value and decides
        /// whether categorySet is built.
        /// </summary>
        internal void PublishNode(Stream lineAvailable, bool managerInitialized)
        {
            // The four header bytes are major version, minor version, header size and offset size.
            // Only the header size is used, to skip any bytes past the four already read; a size
            // of 4 means no seek.
            int num0 = lineAvailable.ReadByte();
            int num1 = lineAvailable.ReadByte();
            int num2 = lineAvailable.ReadByte();
            int num3 = lineAvailable.ReadByte();

            if ((num2 - 4) > 0)
            {
                long num4 = lineAvailable.Seek((long)(num2 - 4), SeekOrigin.Current);
            }

            this.managerInitialized = RegisterProcess(lineAvailable);

            activeMessage = RegisterProcess(lineAvailable);
            lastPropStore = RegisterProcess(lineAvailable);
            childVariable = RegisterProcess(lineAvailable);
            DisableToolbar(currentName, activeMessage[0], false);

            // The private range must have a non-zero offset and a positive size and must end
            // inside the stream. The long cast makes the sum long, so a large offset plus size
            // cannot wrap.
            if (currentName.currentCategory == PaneManagerContextEditor.SaveLine(79801) && currentName.firstPath != 0 && currentName.lineHeader > 0 && (long)currentName.firstPath + currentName.lineHeader <= lineAvailable.Length)
            {
                long num5 = lineAvailable.Seek(currentName.firstPath, SeekOrigin.Begin);
                byte[] num6 = new byte[currentName.lineHeader];
                int num7 = lineAvailable.Read(num6, 0, num6.Length);
                DisableToolbar(childAddress, num6, true);
            }

            // CharStrings offset from top DICT operator 17.
            lineAvailable.Seek(currentName.sessionDisposed, SeekOrigin.Begin);
            messageCollection = RegisterProcess(lineAvailable);

            if ((currentName.currentCategory == PaneManagerContextEditor.SaveLine(79829)) == false)
            {
                // Escape operator 36 of the top DICT gives the font DICT INDEX offset.
                long num8 = lineAvailable.Seek(currentName.generatorSet, SeekOrigin.Begin);
                activeManager = RegisterProcess(lineAvailable);

                for (int num10 = 0; num10 < activeManager.Count; num10 += 1)
                {
                    AddinInfo ga = new AddinInfo();
                    DisableToolbar(ga, activeManager[num10], false);
                    categoryEnabled.Add(ga);
                    // Same range check as for the top-level private DICT. Only a font DICT that
                    // passes it appends an entry to addressAvailable.
                    if (ga.firstPath != 0 && ga.lineHeader > 0 && (long)ga.firstPath + ga.lineHeader <= lineAvailable.Length)
                    {
                        long num15 = lineAvailable.Seek(ga.firstPath, SeekOrigin.Begin);
                        byte[] num16 = new byte[ga.lineHeader];
                        lineAvailable.Read(num16, 0, num16.Length);
                        WindowContext gb = new WindowContext();
                        DisableToolbar(gb, num16, true);

                        if (gb.nextWrapper > 0)
                        {
                            // A Subrs offset is relative to the start of its private DICT, so it
                            // is added to firstPath; a private DICT at 5000 with Subrs 120 gives
                            // an INDEX at 5120.
                            long num17 = lineAvailable.Seek(ga.firstPath + gb.nextWrapper, SeekOrigin.Begin);
                            List<byte[]> gc = RegisterProcess(lineAvailable);
                            addressAvailable.Add(gc);
                        }
                        else
                        {
                            addressAvailable.Add(null);
                        }
                    }
                }

                // Escape operator 37 gives the FDSelect offset, read into rootUri.
                long num9 = lineAvailable.Seek(currentName.nextVariable, SeekOrigin.Begin);
                ListXmlFile(lineAvailable);
            }

            if (currentName.firstPath != 0 && currentName.lineHeader > 0 && (long)currentName.firstPath + currentName.lineHeader <= lineAvailable.Length)
            {
                long num11 = lineAvailable.Seek(currentName.firstPath, SeekOrigin.Begin);
                byte[] num12 = new byte[currentName.lineHeader];
                lineAvailable.Read(num12, 0, num12.Length);
                WindowContext num13 = new WindowContext();
                DisableToolbar(num13, num12, true);

                if (num13.nextWrapper > 0)
                {
                    long num14 = lineAvailable.Seek(currentName.firstPath + num13.nextWrapper, SeekOrigin.Begin);
                    lockMap = RegisterProcess(lineAvailable);
                }
            }

            // Glyph count taken from CharStrings; ChangeMemory sizes the charset keys by it.
            JoinAction = messageCollection.Count;

            if (JoinAction > 0)
            {
                // The charset value from operator 15 triggers a seek when positive, but
                // ChangeMemory reads the stream only when the value is above 2; 0, 1 and 2 select
                // predefined charsets.
                if (currentName.idAvailable > 0)
                {
                    long num18 = lineAvailable.Seek(currentName.idAvailable, SeekOrigin.Begin);
                }

                // The reverse SID-to-glyph map is built only when currentCategory differs from
                // SaveLine(79925).
                bool num19 = ((currentName.currentCategory == PaneManagerContextEditor.SaveLine(79925)) == false);
                ChangeMemory(lineAvailable, (int)currentName.idAvailable, num19);

                if (currentName.currentCategory == PaneManagerContextEditor.SaveLine(79933))
                {
                    // Encoding value from operator 16; AttachStream reads the stream only when it
                    // is above 1.
                    if (currentName.rootWindow > 0)
                    {
                        lineAvailable.Seek(currentName.rootWindow, SeekOrigin.Begin);
                    }

                    AttachStream(lineAvailable, (int)currentName.rootWindow);
                }
            }

            // Without a matrix from escape operator 7, the units value comes from SaveLine(79945)
            // or from the existing captionCache, depending on the bool argument, and a uniform
            // 1/units scale matrix is built; 1000 units gives 0.001.
            if (currentName.childAddress == null)
            {
                currentName.sessionEnabled = (uint)(managerInitialized ? PaneManagerContextEditor.SaveLine(79945) : captionCache);
                currentName.childAddress = new ActionEventArgs(1.0 / currentName.sessionEnabled, 0, 0, 1.0 / currentName.sessionEnabled, 0, 0);
            }
            else
            {
                // Units equal the rounded reciprocal of childAddress.ToggleDatabase. Adding 0.5
                // before truncating rounds, so 0.001 gives 1000.5, which truncates to 1000.
                currentName.sessionEnabled = (uint)((1.0 / currentName.childAddress.ToggleDatabase) + 0.5);
            }

            if ((currentName.currentCategory == PaneManagerContextEditor.SaveLine(80013)) == false)
            {
                // maxIndex is the largest SID in the charset and is set only by RegisterMenuItem;
                // the other branch uses the charstring count again.
                JoinAction = (int)sessionEnabled.maxIndex + 1;
            }
            else
            {
                JoinAction = messageCollection.Count;
            }

            windowSet = new PartitionAttribute();
            captionCache = (ushort)currentName.sessionEnabled;
            lastUrl = (short)windowSet.lastPropStore;
            childContainer = (short)windowSet.managerInitialized;
            // keywordsLength scales the units by a SaveLine ratio and is then raised to at least
            // lastUrl minus childContainer.
            keywordsLength = (short)((captionCache * PaneManagerContextEditor.SaveLine(80025)) / PaneManagerContextEditor.SaveLine(80029));

            if (keywordsLength < (lastUrl - childContainer))
            {
                keywordsLength = (short)(lastUrl - childContainer);
            }

            // Values the top DICT stored for escape operators 3 and 4.
            managerHandle = (short)currentName.lockMap;
            lastSyncObject = (short)currentName.rootUri;

            // categorySet is built only when the bool argument is true and currentCategory equals
            // SaveLine(80033); otherwise it is left as it was.
            if ((managerInitialized == false || ((currentName.currentCategory == PaneManagerContextEditor.SaveLine(80033)) == false)) == true)
            {    
            }
            else
            {
                categorySet = new AssistantDesigner[2];
                AssistantDesigner ac = new AssistantDesigner();
                ac.EnableServer = (ushort)PaneManagerContextEditor.SaveLine(80049);
                ac.FormatCondition = (ushort)PaneManagerContextEditor.SaveLine(80053);
                ac.Encoding = (ActivityHelper)PaneManagerContextEditor.SaveLine(80057);
                categorySet[0] = ac;

                // The first entry becomes currentSyncObject only if none is set yet.
                if (currentSyncObject == null)
                {
                    currentSyncObject = ac;
                }

                // The second entry exists only when the encoding reports activeMessage above 0.
                // Its settings depend on the encoding value kept in dataHeader.managerInitialized:
                // 0, 1 or anything else.
                if (dataHeader.activeMessage > 0)
                {
                    ac = new AssistantDesigner();
                    ac.EnableServer = (ushort)PaneManagerContextEditor.SaveLine(80069);

                    if (dataHeader.managerInitialized == 0)
                    {
                        ac.FormatCondition = (ushort)PaneManagerContextEditor.SaveLine(80077);
                        ac.Encoding = (ActivityHelper)PaneManagerContextEditor.SaveLine(80081);
                    }
                    else if (dataHeader.managerInitialized == 1)
                    {
                        ac.FormatCondition = (ushort)PaneManagerContextEditor.SaveLine(80089);
                        ac.Encoding = (ActivityHelper)PaneManagerContextEditor.SaveLine(80093);
                    }
                    else
                    {
                        ac.FormatCondition = (ushort)PaneManagerContextEditor.SaveLine(80097);
                        ac.Encoding = (ActivityHelper)PaneManagerContextEditor.SaveLine(80101);
                    }

                    categorySet[1] = ac;
                }

                ChangeDevice();
            }
        }

        /// <summary>
        /// Reads an INDEX at the current position: a uint16 count, an offset-size byte, count+1
        /// offsets and then the object data. Objects are read back to back without seeking to the
        /// first offset. For example, count 2, offset size 1 and offsets 1, 4, 6 give objects of 3
        /// and 2 bytes. A count of 0 consumes two bytes and returns an empty list. The stream is
        /// left after the last object.
        /// </summary>
        private List<byte[]> RegisterProcess(Stream lineAvailable)
        {
            List<byte[]> num0 = new List<byte[]>();
            int num1 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);

            if (num1 > 0)
            {
                int num2 = BigEndianReader.ReadByte(lineAvailable);
                uint[] num3 = new uint[num1 + 1];

                // An offset size outside 1 to 4 matches no case and leaves every offset zero,
                // which yields empty objects.
                for (int num6 = 0; num6 < (num1 + 1); num6 += 1)
                {
                    switch (num2)
                    {
                        case 1:
                            num3[num6] = (uint)BigEndianReader.ReadByte(lineAvailable);
                            break;
                        case 2:
                            num3[num6] = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);
                            break;
                        case 3:
                            num3[num6] = BigEndianReader.ReadUInt24(lineAvailable, this.lineAvailable);
                            break;
                        case 4:
                            num3[num6] = BigEndianReader.ReadUInt32(lineAvailable, this.lineAvailable);
                            break;
                    }
                }

                for (int num4 = 0; num4 < num1; num4 += 1)
                {
                    // Offsets must not decrease and, on a seekable stream, each object must fit in
                    // the bytes that remain. Otherwise the method throws InvalidDataException
                    // before allocating, so a corrupt offset cannot request a huge array.
                    if (num3[num4 + 1] < num3[num4] || (lineAvailable.CanSeek && (long)(num3[num4 + 1] - num3[num4]) > lineAvailable.Length - lineAvailable.Position))
                    {
                        throw new InvalidDataException();
                    }

                    byte[] num5 = new byte[num3[num4 + 1] - num3[num4]];
                    int num7 = lineAvailable.Read(num5, 0, num5.Length);
                    num0.Add(num5);
                }
            }

            return num0;
        }
        
        /// <summary>
        /// Decodes CFF DICT bytes. Operands are pushed as doubles onto a stack. Bytes 0 to 21 are
        /// operators and are passed to EditStream when the flag is true, for a private DICT, or to
        /// ShowServer otherwise, for a top or font DICT. The target is cast with as to match. num2
        /// to num5 hold look-ahead bytes for multi-byte operands.
        /// </summary>
        private void DisableToolbar(object lineAvailable, byte[] managerInitialized, bool activeMessage)
        {
            Stack<double> num0 = new Stack<double>();
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            int num5 = 0;
            double num6 = 0;

            for (int num7 = 0; num7 < managerInitialized.Length; num7 += 1)
            {
                num1 = managerInitialized[num7];

                if (num7 + 1 < managerInitialized.Length)
                {
                    num2 = managerInitialized[num7 + 1];
                }

                if (num7 + 2 < managerInitialized.Length)
                {
                    num3 = managerInitialized[num7 + 2];
                }

                if (num7 + 3 < managerInitialized.Length)
                {
                    num4 = managerInitialized[num7 + 3];
                }

                if (num7 + 4 < managerInitialized.Length)
                {
                    num5 = managerInitialized[num7 + 4];
                }

                // Operator 12 is an escape: the next byte, passed as num2, selects the
                // sub-operator and is then skipped.
                if ((num1 < 0 || num1 > 21) == false)
                {
                    if (activeMessage)
                    {
                        EditStream(lineAvailable as WindowContext, num0, num1, num2);
                    }
                    else
                    {
                        ShowServer(lineAvailable as AddinInfo, num0, num1, num2);
                    }

                    if (num1 == 12)
                    {
                        num7 += 1;
                    }
                }
                else
                {
                    // Bytes 22 to 27, 31 and 255 match no branch and are skipped.
                    if ((num1 < 32 || num1 > 246) == false)
                    {
                        // One-byte operand: 139 gives 0, 32 gives -107 and 246 gives 107.
                        num6 = num1 - 139;
                        num0.Push(num6);
                    }
                    else if ((num1 < 247 || num1 > 250) == false)
                    {
                        // Two-byte positive operand: 247,0 gives 108 and 250,255 gives 1131.
                        num6 = ((num1 - 247) * 256) + num2 + 108;
                        num0.Push(num6);
                        num7 += 1;
                    }
                    else if ((num1 < 251 || num1 > 254) == false)
                    {
                        // Two-byte negative operand: 251,0 gives -108 and 254,255 gives -1131.
                        num6 = -(num1 - 251) * 256 - num2 - 108;
                        num0.Push(num6);
                        num7 += 1;
                    }
                    else if (num1 == 28)
                    {
                        // The short cast makes this a signed 16-bit value, so bytes 0xFF,0xFF give
                        // -1.
                        num6 = unchecked((short)((num2 << 8) + num3));
                        num0.Push(num6);
                        num7 += 2;
                    }
                    else if (num1 == 29)
                    {
                        // A 32-bit operand; a first byte of 128 or more wraps to a negative int
                        // under unchecked arithmetic.
                        num6 = (num2 << 24) + (num3 << 16) + (num4 << 8) + num5;
                        num0.Push(num6);
                        num7 += 4;
                    }
                    else if (num1 == 30)
                    {
                        // Real operand stored as nibbles, high nibble first. Digits are appended
                        // as text, nibbles 10, 11, 12 and 14 append strings from NavigateXmlFile,
                        // 13 adds nothing and 15 ends the number.
                        bool num8 = false;
                        string num9 = "";
                        int num12 = num7 + 1;

                        for (; num12 < managerInitialized.Length; num12 += 1)
                        {
                            for (int num10 = 0; num10 < 2; num10++)
                            {
                                int num13 = (num10 == 0 ? (managerInitialized[num12] >> 4) & 15 : managerInitialized[num12] & 15);

                                if ((num13 >= 0 && num13 <= 9) == true)
                                {
                                    num9 += num13.ToString();
                                }
                                else if (num13 == 10)
                                {
                                    num9 += IconConverterContextEditor.NavigateXmlFile(20506);
                                }
                                else if (num13 == 11)
                                {
                                    num9 += IconConverterContextEditor.NavigateXmlFile(41077);
                                }
                                else if (num13 == 12)
                                {
                                    num9 += IconConverterContextEditor.NavigateXmlFile(41082);
                                }
                                else if (num13 == 14)
                                {
                                    num9 += IconConverterContextEditor.NavigateXmlFile(41087);
                                }
                                else if (num13 == 15)
                                {
                                    num8 = true;
                                    break;
                                }
                            }

                            if (num8)
                            {
                                break;
                            }
                        }

                        num6 = 0;
                        // If parsing fails, TryParse leaves 0, and 0 is pushed.
                        double.TryParse(num9, NumberStyles.Float, CultureInfo.InvariantCulture, out num6);
                        num0.Push(num6);

                        // num12 points at the byte that holds the end nibble, and the outer loop's
                        // increment moves past it.
                        num7 = num12;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a top or font DICT operator to an AddinInfo. Each case pops only the operands it
        /// needs. Pop returns the last value pushed, so multi-operand operators are assigned in
        /// reverse. Operands of operators with no case stay on the stack for the next operator.
        /// Popping an empty stack throws InvalidOperationException.
        /// </summary>
        private void ShowServer(AddinInfo lineAvailable, Stack<double> managerInitialized, int activeMessage, int lastPropStore)
        {
            switch (activeMessage)
            {
                case 0:
                    lineAvailable.lineAvailable = (uint)RebuildConnection(managerInitialized);
                    break;
                case 1:
                    lineAvailable.managerInitialized = (uint)RebuildConnection(managerInitialized);
                    break;
                case 2:
                    lineAvailable.lastPropStore = (uint)RebuildConnection(managerInitialized);
                    break;
                case 3:
                    lineAvailable.childVariable = (uint)RebuildConnection(managerInitialized);
                    break;
                case 4:
                    lineAvailable.messageCollection = (uint)RebuildConnection(managerInitialized);
                    break;
                case 5:
                    // Array operators take the whole stack, in push order.
                    lineAvailable.nextWrapper = AttachSelection(managerInitialized);
                    break;
                case 12:
                    switch (lastPropStore)
                    {
                        case 0:
                            lineAvailable.activeMessage = (uint)RebuildConnection(managerInitialized);
                            break;
                        case 1:
                            // Only a value of exactly 1 counts as true.
                            lineAvailable.activeManager = RebuildConnection(managerInitialized) == 1 ? true : false;
                            break;
                        case 2:
                            lineAvailable.addressAvailable = RebuildConnection(managerInitialized);
                            break;
                        case 3:
                            lineAvailable.lockMap = RebuildConnection(managerInitialized);
                            break;
                        case 4:
                            lineAvailable.rootUri = RebuildConnection(managerInitialized);
                            break;
                        case 5:
                            lineAvailable.currentName = (int)RebuildConnection(managerInitialized);
                            break;
                        case 6:
                            lineAvailable.categoryEnabled = (int)RebuildConnection(managerInitialized);
                            break;
                        case 7:
                            double[] num0 = AttachSelection(managerInitialized);
                            // Needs six operands. logHeader records that a matrix was given;
                            // PublishNode tests childAddress for null.
                            lineAvailable.childAddress = new ActionEventArgs(num0[0], num0[1], num0[2], num0[3], num0[4], num0[5]);
                            lineAvailable.logHeader = true;
                            break;
                        case 8:
                            lineAvailable.managerEnabled = RebuildConnection(managerInitialized);
                            break;
                        case 20:
                            lineAvailable.reasonPosition = (int)RebuildConnection(managerInitialized);
                            break;
                        case 21:
                            lineAvailable.nameCount = (uint)RebuildConnection(managerInitialized);
                            break;
                        case 22:
                            // These operators only discard their operands.
                            managerInitialized.Clear();
                            break;
                        case 23:
                            managerInitialized.Clear();
                            break;
                        case 30:
                            // Three pops: the last operand pushed goes to pathCount and the first
                            // to currentCategory.
                            lineAvailable.pathCount = (int)RebuildConnection(managerInitialized);
                            lineAvailable.currentSyncObject = (uint)RebuildConnection(managerInitialized);
                            lineAvailable.currentCategory = (uint)RebuildConnection(managerInitialized);
                            break;
                        case 31:
                            lineAvailable.windowSet = (int)RebuildConnection(managerInitialized);
                            break;
                        case 32:
                            lineAvailable.captionCache = (int)RebuildConnection(managerInitialized);
                            break;
                        case 33:
                            lineAvailable.lastUrl = (int)RebuildConnection(managerInitialized);
                            break;
                        case 34:
                            lineAvailable.childContainer = (uint)RebuildConnection(managerInitialized);
                            break;
                        case 35:
                            managerInitialized.Clear();
                            break;
                        case 36:
                            lineAvailable.generatorSet = (uint)RebuildConnection(managerInitialized);
                            break;
                        case 37:
                            lineAvailable.nextVariable = (uint)RebuildConnection(managerInitialized);
                            break;
                        case 38:
                            lineAvailable.managerHandle = (uint)RebuildConnection(managerInitialized);
                            break;
                    }

                    break;
                case 13:
                    lineAvailable.categorySet = (uint)RebuildConnection(managerInitialized);
                    break;
                case 14:
                    managerInitialized.Clear();
                    break;
                case 15:
                    lineAvailable.idAvailable = (uint)RebuildConnection(managerInitialized);
                    break;
                case 16:
                    lineAvailable.rootWindow = (uint)RebuildConnection(managerInitialized);
                    break;
                case 17:
                    lineAvailable.sessionDisposed = (uint)RebuildConnection(managerInitialized);
                    break;
                case 18:
                    // Operands "45 5000" give firstPath 5000 (offset) and lineHeader 45 (size),
                    // because the offset was pushed last.
                    lineAvailable.firstPath = (uint)RebuildConnection(managerInitialized);
                    lineAvailable.lineHeader = (uint)RebuildConnection(managerInitialized);
                    break;
            }
        }

        /// <summary>
        /// Applies a private DICT operator to a WindowContext. Array operators drain the stack and
        /// scalar ones pop one value. Operator 19 stores the Subrs offset in nextWrapper, which
        /// PublishNode treats as relative to the private DICT start.
        /// </summary>
        private void EditStream(WindowContext lineAvailable, Stack<double> managerInitialized, int activeMessage, int lastPropStore)
        {
            int num0 = activeMessage;

            switch (num0)
            {
                case 6:
                    lineAvailable.lineAvailable = AttachSelection(managerInitialized);
                    break;
                case 7:
                    lineAvailable.managerInitialized = AttachSelection(managerInitialized);
                    break;
                case 8:
                    lineAvailable.activeMessage = AttachSelection(managerInitialized);
                    break;
                case 9:
                    lineAvailable.lastPropStore = AttachSelection(managerInitialized);
                    break;
                case 10:
                    lineAvailable.addressAvailable = (int)RebuildConnection(managerInitialized);
                    break;
                case 11:
                    lineAvailable.lockMap = (int)RebuildConnection(managerInitialized);
                    break;
                case 12:
                    int num1 = lastPropStore;
                    switch (num1)
                    {
                        case 9:
                            lineAvailable.childVariable = RebuildConnection(managerInitialized);
                            break;
                        case 10:
                            lineAvailable.messageCollection = (int)RebuildConnection(managerInitialized);
                            break;
                        case 11:
                            lineAvailable.activeManager = (int)RebuildConnection(managerInitialized);
                            break;
                        case 12:
                            lineAvailable.rootUri = AttachSelection(managerInitialized);
                            break;
                        case 13:
                            lineAvailable.currentName = AttachSelection(managerInitialized);
                            break;
                        case 14:
                            lineAvailable.categoryEnabled = RebuildConnection(managerInitialized);
                            break;
                        case 17:
                            lineAvailable.sessionEnabled = (int)RebuildConnection(managerInitialized);
                            break;
                        case 18:
                            lineAvailable.dataHeader = RebuildConnection(managerInitialized);
                            break;
                        case 19:
                            lineAvailable.categorySet = (int)RebuildConnection(managerInitialized);
                            break;
                    }

                    break;
                case 19:
                    lineAvailable.nextWrapper = (uint)RebuildConnection(managerInitialized);
                    break;
                case 20:
                    lineAvailable.managerEnabled = (int)RebuildConnection(managerInitialized);
                    break;
                case 21:
                    lineAvailable.idAvailable = (int)RebuildConnection(managerInitialized);
                    break;
            }
        }

        /// <summary>
        /// Stack&lt;T&gt;.Pop throws InvalidOperationException when the stack is empty.
        /// </summary>
        private double RebuildConnection(Stack<double> lineAvailable)
        {
            return lineAvailable.Pop();
        }

        /// <summary>
        /// Drains the whole stack and returns it in push order by filling from the end: pushes 1,
        /// 2, 3 give [1, 2, 3]. The stack is empty afterwards.
        /// </summary>
        private double[] AttachSelection(Stack<double> lineAvailable)
        {
            double[] num0 = new double[lineAvailable.Count];

            for (int num1 = lineAvailable.Count - 1; (num1 < 0) == false; num1 -= 1)
            {
                num0[num1] = lineAvailable.Pop();
            }

            return num0;
        }

        /// <summary>
        /// Reads FDSelect at the current position into rootUri, sized by the charstring count, so
        /// messageCollection must already be read. Formats 0 and 3 are handled; any other format
        /// leaves every glyph at font DICT 0.
        /// </summary>
        private void ListXmlFile(Stream lineAvailable)
        {
            rootUri = new int[messageCollection.Count];
            int num0 = BigEndianReader.ReadByte(lineAvailable);

            if (num0 == 0)
            {
                for (int num4 = 0; num4 < rootUri.Length; num4 += 1)
                {
                    rootUri[num4] = BigEndianReader.ReadByte(lineAvailable);
                }
            }
            else if (num0 == 3)
            {
                // Format 3 header: range count, then the first glyph. Each range gives a font DICT
                // byte and the first glyph of the next range, the last one acting as a sentinel.
                // Ranges (0 to 10, font DICT 0) and (10 to 25, font DICT 1) put glyphs 0 to 9 in
                // DICT 0 and glyphs 10 to 24 in DICT 1.
                for (int num1 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable), num2 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable), num3 = 0; num3 < num1; num3 += 1)
                {
                    int num5 = BigEndianReader.ReadByte(lineAvailable);
                    int num6 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);

                    // Writes are clipped to the array length, and a range whose end is not above
                    // its start writes nothing.
                    for (int num7 = num2; num7 < num6 && num7 < rootUri.Length; num7 += 1)
                    {
                        rootUri[num7] = num5;
                    }

                    num2 = num6;
                }
            }
        }
        
        /// <summary>
        /// Builds the charset. managerInitialized is the charset value from the top DICT: above 2
        /// means a custom charset at the current position, read with its format byte kept in count;
        /// 0, 1 or 2 copy predefined tables and are stored in count instead. keys has JoinAction
        /// entries, so JoinAction must be set first. When activeMessage is true, the reverse map is
        /// built too.
        /// </summary>
        private void ChangeMemory(Stream lineAvailable, int managerInitialized, bool activeMessage)
        {
            int num0 = 0;
            sessionEnabled = new AssistantDictionary();

            if (managerInitialized > 2)
            {
                sessionEnabled.count = (uint)BigEndianReader.ReadByte(lineAvailable);
                sessionEnabled.keys = new ushort[JoinAction];
                // Glyph 0 always maps to SID 0.
                sessionEnabled.keys[0] = 0;

                // Format 0 stores one uint16 SID for each glyph after glyph 0. Custom formats
                // other than 0, 1 and 2 leave every key zero.
                if ((int)sessionEnabled.count == 0)
                {
                    num0 = 1;

                    for (; num0 < JoinAction; num0 += 1)
                    {
                        sessionEnabled.keys[num0] = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);
                    }
                }
                else if ((int)sessionEnabled.count == 1 || (int)sessionEnabled.count == 2)
                {
                    num0 = 1;

                    while (num0 < JoinAction)
                    {
                        ushort num1 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);

                        int num2;

                        if ((int)sessionEnabled.count == 2)
                        {
                            num2 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);
                        }
                        else
                        {
                            num2 = BigEndianReader.ReadByte(lineAvailable);
                        }

                        // Clamps the range so the SID sequence stays within ushort: first 65530
                        // with a count of 10 is cut to 5.
                        if (num1 > 65535 - num2)
                        {
                            num2 = 65535 - num1;
                        }

                        // A range covers its count plus one glyphs: first 34 with a count of 2
                        // gives 34, 35, 36. It stops early once every glyph is filled.
                        for (int num3 = 0; num0 < JoinAction && num3 <= num2; num3 += 1, num0 += 1, num1 = (ushort)(num1 + 1))
                        {
                            sessionEnabled.keys[num0] = num1;
                        }
                    }
                }
            }
            else
            {
                sessionEnabled = new AssistantDictionary();
                sessionEnabled.count = (uint)managerInitialized;
                sessionEnabled.keys = new ushort[JoinAction];

                // The predefined table is truncated to the glyph count, and any keys beyond it
                // stay zero.
                if (managerInitialized == 0)
                {
                    Array.Copy(VectorOptions.lineAvailable, 0, sessionEnabled.keys, 0, Math.Min(JoinAction, VectorOptions.lineAvailable.Length));
                }
                else if (managerInitialized == 1)
                {
                    Array.Copy(VectorOptions.managerInitialized, 0, sessionEnabled.keys, 0, Math.Min(JoinAction, VectorOptions.managerInitialized.Length));
                }
                else if (managerInitialized == 2)
                {
                    Array.Copy(VectorOptions.activeMessage, 0, sessionEnabled.keys, 0, Math.Min(JoinAction, VectorOptions.activeMessage.Length));
                }
            }

            if (activeMessage)
            {
                RegisterMenuItem(sessionEnabled);
            }
        }

        /// <summary>
        /// Builds values, the SID-to-glyph map, from keys. The loop runs from the last glyph down,
        /// so the lowest glyph wins when SIDs repeat: keys [0, 5, 5] give values[5] = 1. SIDs that
        /// no glyph uses read 0, the same as glyph 0. maxIndex records the largest SID.
        /// </summary>
        private void RegisterMenuItem(AssistantDictionary lineAvailable)
        {
            ushort num0 = 0;

            for (int num1 = 0; num1 < JoinAction; num1 += 1)
            {
                if (lineAvailable.keys[num1] > num0) num0 = lineAvailable.keys[num1];
            }

            lineAvailable.values = new ushort[num0 + 1];

            for (int num2 = JoinAction - 1; (num2 < 0) == false; num2 -= 1)
            {
                lineAvailable.values[lineAvailable.keys[num2]] = (ushort)num2;
            }

            lineAvailable.maxIndex = num0;
        }

        /// <summary>
        /// Builds the encoding. managerInitialized is the encoding value from the top DICT: above 1
        /// means a custom encoding at the current position; 0 and 1 copy predefined tables. Both
        /// arrays hold 256 entries indexed by character code. Glyph SIDs come from
        /// sessionEnabled.keys, so ChangeMemory must run first.
        /// </summary>
        private void AttachStream(Stream lineAvailable, int managerInitialized)
        {
            int num0 = 0;
            dataHeader = new QueueProvider();
            dataHeader.managerInitialized = managerInitialized;

            if (managerInitialized > 1)
            {
                int num2 = 0;
                dataHeader.lineAvailable = (short)BigEndianReader.ReadByte(lineAvailable);
                int num4 = BigEndianReader.ReadByte(lineAvailable);
                dataHeader.activeMessage = num4 + 1;
                dataHeader.childVariable = new ushort[256];
                dataHeader.lastPropStore = new ushort[256];
                // The low 7 bits of the format byte give the format; the high bit flags
                // supplements.
                int num1 = dataHeader.lineAvailable & 127;

                if (num1 == 0)
                {
                    num0 = 1;

                    // Format 0 lists one code for each of glyphs 1 to nCodes in order. Glyphs at
                    // or beyond the charstring count are skipped, and activeMessage stays nCodes
                    // plus 1.
                    for (; num0 <= num4; num0 += 1)
                    {
                        num2 = BigEndianReader.ReadByte(lineAvailable);

                        if (num0 < JoinAction)
                        {
                            dataHeader.childVariable[num2] = (ushort)num0;
                            dataHeader.lastPropStore[num2] = sessionEnabled.keys[num0];
                        }
                    }
                }
                else if (num1 == 1)
                {
                    int num7 = 0;
                    int num9 = 1;
                    int num12 = 0;
                    dataHeader.activeMessage = 0;
                    num0 = 0;

                    // Format 1 ranges: num9 is the next glyph, starting at 1 and advancing by each
                    // range's size. Ranges (65, count 2) and (97, count 0) map codes 65 to 67 to
                    // glyphs 1 to 3 and code 97 to glyph 4. activeMessage becomes the largest
                    // range size, capped by SaveLine values.
                    for (; num0 < num4; num0 += 1, num9 += num7)
                    {
                        num2 = BigEndianReader.ReadByte(lineAvailable);
                        num7 = BigEndianReader.ReadByte(lineAvailable);
                        num7 = num7 + 1;

                        if (num7 > dataHeader.activeMessage)
                        {
                            dataHeader.activeMessage = num7;
                        }

                        num12 = num9;

                        for (; num12 < num7 + num9; num12 += 1, num2 += 1)
                        {
                            // Skips codes of 256 or more and glyphs at or beyond the charstring
                            // count.
                            if (num12 < JoinAction && num2 < 256)
                            {
                                dataHeader.childVariable[num2] = (ushort)num12;
                                dataHeader.lastPropStore[num2] = sessionEnabled.keys[num12];
                            }
                        }
                    }

                    if (dataHeader.activeMessage > PaneManagerContextEditor.SaveLine(80789))
                    {
                        dataHeader.activeMessage = PaneManagerContextEditor.SaveLine(80793);
                    }
                }

                // Supplements are code and SID pairs. The SID is stored directly, and the glyph is
                // the first one whose charset SID matches; if no glyph matches, childVariable for
                // that code is left as it was.
                if ((uint)(dataHeader.lineAvailable & 128) > (uint)0)
                {
                    num4 = BigEndianReader.ReadByte(lineAvailable);
                    num0 = 0;

                    for (; num0 < num4; num0 += 1)
                    {
                        num2 = BigEndianReader.ReadByte(lineAvailable);
                        ushort num16 = BigEndianReader.ReadUInt16(lineAvailable, this.lineAvailable);
                        dataHeader.lastPropStore[num2] = num16;

                        for (int num20 = 0; num20 < JoinAction; num20 += 1)
                        {
                            if (sessionEnabled.keys[num20] == num16)
                            {
                                dataHeader.childVariable[num2] = (ushort)num20;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Predefined encodings: 0 and 1 copy a code-to-SID table; any other value leaves
                // all codes zero.
                dataHeader.lastPropStore = new ushort[256];
                dataHeader.childVariable = new ushort[256];

                if (managerInitialized == 0)
                {
                    Array.Copy(VectorOptions.lastPropStore, 0, dataHeader.lastPropStore, 0, 256);
                }
                else if (managerInitialized == 1)
                {
                    Array.Copy(VectorOptions.childVariable, 0, dataHeader.lastPropStore, 0, 256);
                }

                dataHeader.activeMessage = PaneManagerContextEditor.SaveLine(80861);
                // Builds the charset reverse map here whatever ChangeMemory's flag was, because
                // each code's SID is converted to a glyph through sessionEnabled.Lookup.
                RegisterMenuItem(sessionEnabled);
                num0 = 0;

                for (; num0 < 256; num0 += 1)
                {
                    ushort num17 = dataHeader.lastPropStore[num0];
                    ushort num19 = 0;

                    if (num17 > (uint)0)
                    {
                        num19 = sessionEnabled.Lookup(num17);
                    }

                    // A mapped code sets activeMessage to code plus 1, so it ends one past the
                    // highest mapped code; if no code maps, it keeps SaveLine(80861). Codes with
                    // no glyph are cleared in both arrays.
                    if (num19 > (uint)0)
                    {
                        dataHeader.childVariable[num0] = num19;
                        dataHeader.activeMessage = num0 + 1;
                    }
                    else
                    {
                        dataHeader.childVariable[num0] = 0;
                        dataHeader.lastPropStore[num0] = 0;
                    }
                }
            }
        }
        
        protected override QueueSite CleanAssistant(int lineAvailable, double managerInitialized, BuilderSerializer activeMessage)
        {
            // A new Type2Interpreter over this font builds the outline for the glyph index on each
            // call.
            Type2Interpreter num0 = new Type2Interpreter(this);
            QueueSite num1 = num0.BuildGlyph(lineAvailable, activeMessage);
            return num1;
        }
        
        /// <summary>
        /// Returns the font DICT index for a glyph, or 0 when no FDSelect was read or the glyph
        /// lies beyond it.
        /// </summary>
        internal int RemoveImage(int lineAvailable)
        {
            int num0 = 0;

            if (rootUri != null && lineAvailable < rootUri.Length)
            {
                num0 = rootUri[lineAvailable];
            }

            return num0;
        }
        
        /// <summary>
        /// Returns the charstring bytes of a glyph, or null when the index is outside the
        /// CharStrings INDEX.
        /// </summary>
        internal byte[] SaveMenu(int lineAvailable)
        {
            byte[] num0 = null;

            if (lineAvailable >= 0 && lineAvailable < messageCollection.Count)
            {
                num0 = messageCollection[lineAvailable];
            }

            return num0;
        }
        
        /// <summary>
        /// Returns a global subroutine. When the bool is true, the operand is unbiased with the
        /// count-dependent bias: 107 below 1240 entries, 1131 below 33900 and 32768 otherwise. With
        /// 2000 subroutines, -1131 selects entry 0. Returns null if no global INDEX was read or the
        /// index is out of range.
        /// </summary>
        internal byte[] AllocateBookmark(int lineAvailable, bool managerInitialized)
        {
            byte[] num0 = null;

            if (childVariable != null)
            {
                if (managerInitialized)
                {
                    if (childVariable.Count < 1240)
                    {
                        lineAvailable += 107;
                    }
                    else
                    {
                        if (childVariable.Count < 33900)
                        {
                            lineAvailable += 1131;
                        }
                        else
                        {
                            lineAvailable += 32768;
                        }
                    }
                }

                if (lineAvailable >= 0 && lineAvailable < childVariable.Count)
                {
                    num0 = childVariable[lineAvailable];
                }
            }

            return num0;
        }

        /// <summary>
        /// Returns a local subroutine. A non-negative first argument selects that font DICT's list
        /// in addressAvailable, and an index past the list falls back to 0. A negative one selects
        /// lockMap, the top DICT's own subroutines. The bias rule matches AllocateBookmark, based
        /// on the chosen list's count. Returns null when the list is absent or the index is out of
        /// range.
        /// </summary>
        public byte[] ProcessImage(int lineAvailable, int managerInitialized, bool activeMessage)
        {
            byte[] num0 = null;

            if (lineAvailable >= 0)
            {
                if (lineAvailable >= addressAvailable.Count)
                {
                    lineAvailable = 0;
                }

                List<byte[]> num1 = addressAvailable[lineAvailable];

                if (num1 != null)
                {
                    if (activeMessage)
                    {
                        if (num1.Count < 1240)
                        {
                            managerInitialized += 107;
                        }
                        else
                        {
                            if (num1.Count < 33900)
                            {
                                managerInitialized += 1131;
                            }
                            else
                            {
                                managerInitialized += 32768;
                            }
                        }
                    }

                    if (managerInitialized >= 0 && managerInitialized < num1.Count)
                    {
                        num0 = num1[managerInitialized];
                    }
                }
            }
            else
            {
                if (lockMap != null)
                {
                    if (activeMessage)
                    {
                        if (lockMap.Count < 1240)
                        {
                            managerInitialized += 107;
                        }
                        else
                        {
                            if (lockMap.Count < 33900)
                            {
                                managerInitialized += 1131;
                            }
                            else
                            {
                                managerInitialized += 32768;
                            }
                        }
                    }

                    if (managerInitialized >= 0 && managerInitialized < lockMap.Count)
                    {
                        num0 = lockMap[managerInitialized];
                    }
                }
            }

            return num0;
        }

        /// <summary>
        /// Returns a glyph's name through its charset SID. SIDs above 390 name string INDEX entry
        /// SID minus 391, decoded as UTF-8, so SID 393 reads entry 2. Lower SIDs index
        /// VectorOptions.messageCollection. Returns null when the custom entry lies past the string
        /// count.
        /// </summary>
        internal string FindProcess(ushort lineAvailable)
        {
            string num0 = null;
            ushort num1 = sessionEnabled.keys[lineAvailable];

            if (num1 > 390)
            {
                num1 = (ushort)(num1 - 391);

                if (num1 < lastPropStore.Count)
                {
                    num0 = Encoding.UTF8.GetString(lastPropStore[num1], 0, lastPropStore[num1].Length);
                }
            }
            else
            {
                num0 = VectorOptions.messageCollection[num1];
            }

            return num0;
        }
        
        /// <summary>
        /// Maps a character code below 256 to a glyph through the encoding; larger codes give 0.
        /// </summary>
        internal override int SelectMenu(int lineAvailable)
        {
            int num0 = 0;

            if (lineAvailable < 256)
            {
                num0 = dataHeader.childVariable[lineAvailable];
            }

            return num0;
        }
        
        /// <summary>
        /// Looks for a glyph by name, calling FindProcess for each glyph in turn, and returns the
        /// first match. If none matches it returns 0, which cannot be told apart from glyph 0.
        /// </summary>
        internal override int DetachForm(string lineAvailable)
        {
            string num0 = "";

            for (int num1 = 0; num1 < JoinAction; num1 += 1)
            {
                num0 = FindProcess((ushort)num1);

                if (num0 == lineAvailable)
                {
                    return num1;
                }
            }
            
            return 0;
        }

        /// <summary>
        /// Maps a code to a SID through VectorOptions.lastPropStore, the table AttachStream copies
        /// for encoding value 0, and then to the first glyph with that SID. Returns -1 when the
        /// charset keys are null, the code is outside 0 to 255, or no glyph has the SID.
        /// </summary>
        internal int HidePath(int lineAvailable)
        {
            if (sessionEnabled.keys != null && lineAvailable >= 0 && lineAvailable <= 255)
            {
                int num2 = VectorOptions.lastPropStore[lineAvailable];

                for (int num3 = 0; num3 < JoinAction; num3 += 1)
                {
                    if (sessionEnabled.keys[num3] == num2)
                    {
                        return num3;
                    }
                }
            }

            return (-1);
        }
    }
}
