/*
 * Decodes CCITT-compressed bilevel strips (TiffCompression CCITT1D, Group3Fax and Group4Fax) row
 * by row into packed bits. BuildRegistry loads each strip, resets state through EditAssistant and
 * TestDisk, and calls AttachAssembly for each row, which dispatches on managerPosition. The row
 * decoders pull bits low-first from a shared buffer (childLock, windowHandle) filled from
 * firstSession, match codes in static tables, and record the row as alternating run lengths in
 * nameSet, which ShowNode forces to sum to the width. CloneView turns the runs into cleared and
 * set bits; two-dimensional decoding reads the previous row's runs and swaps the two regions after
 * each row.
 */
using System;

namespace MivaFen.Wpf
{
    internal partial class ConfigInvoker
    {
        /// <summary>
        /// Only the member timerID (value 1) is read; BuildActivator converts it to the end-of-line
        /// flag value it stores in currentKeywords.
        /// </summary>
        private enum ImageService
        {
            handlerHeader = 0,
            timerID = 1,
            uriMap = 2,
            reasonHeader = 3
        }

        /// <summary>
        /// One decoded table entry. handlerHeader is the code kind the decoders switch on, timerID
        /// is the code's length in bits, which ViewCommand and ToggleActivity consume, and uriMap
        /// is the run length or offset the code carries.
        /// </summary>
        private struct ComponentEditor
        {
            internal Byte handlerHeader;
            internal Byte timerID;
            internal Int32 uriMap;

            internal ComponentEditor(Byte handlerHeader, Byte timerID, Int32 uriMap)
            {
                this.handlerHeader = handlerHeader;
                this.timerID = timerID;
                this.uriMap = uriMap;
            }

            /// <summary>
            /// Tables are flat arrays of triples, so entry n occupies indices 3n, 3n+1 and 3n+2;
            /// index 5, for example, reads elements 15, 16 and 17. The kind and the length are
            /// narrowed to bytes.
            /// </summary>
            internal static ComponentEditor AttachEmulator(Int32[] handlerHeader, Int32 timerID)
            {
                Int32 j = timerID * 3;
                return new ComponentEditor((Byte)handlerHeader[j], (Byte)handlerHeader[j + 1], handlerHeader[j + 2]);
            }
        }

        /// <summary>
        /// Code table indexed by a 7-bit peek, read by ViewCommand for the two-dimensional codes
        /// that BuildActivator handles.
        /// </summary>
        private static readonly Int32[] firstFilter;

        /// <summary>
        /// Code table indexed by a 12-bit peek, chosen by ToggleActivity when its flag is false;
        /// its terminating kind is 7, and it supplies the first run of each pair.
        /// </summary>
        private static readonly Int32[] keywordsDisposed;

        /// <summary>
        /// Code table indexed by a 13-bit peek, chosen when the flag is true; its terminating kind
        /// is 8, and it supplies the second run of each pair.
        /// </summary>
        private static readonly Int32[] childMessage;

        /// <summary>
        /// Mask table indexed by a run length of at most eight bits; CloneView shifts the entry
        /// right by the bit offset when a run fits inside one byte.
        /// </summary>
        private static readonly Byte[] containerMap;

        /// <summary>
        /// Byte translation table applied to each input byte when messageToken is 1, with
        /// propStoreLength used otherwise; TestDisk stores the chosen table in outputInstance.
        /// </summary>
        private static readonly Byte[] lockList;

        private static readonly Byte[] propStoreLength;

        /// <summary>
        /// Returns all rows decoded into one stream, firstVersion bytes per row. The row index
        /// divided by rows-per-strip (uriMap) picks the strip: with 64 rows per strip, row 130 uses
        /// strip 2, and a zero uriMap keeps every row on strip 0. Each change of strip loads new
        /// bytes, reallocates the run buffers and resets the bit reader before decoding continues.
        /// </summary>
        internal MivaFen.Core.PdfBlockStream BuildRegistry()
        {
            MivaFen.Core.PdfBlockStream stm = new MivaFen.Core.PdfBlockStream();
            // One row buffer is reused; each row is decoded into it and then copied to the stream.
            Byte[] data = new Byte[this.firstVersion];
            Int32 j = -1;
            for (Int32 i = 0; i < this.timerID; i++)
            {
                Int32 ccitt = (this.uriMap != 0) ? (i / this.uriMap) : 0;
                if (ccitt != j)
                {
                    this.firstSession = this.reasonHeader[ccitt];
                    this.generatorPosition = 0;
                    this.dataPosition = this.firstSession.Length;
                    this.EditAssistant();
                    this.TestDisk(0);
                    j = ccitt;
                }
                this.AttachAssembly(data, 0, this.firstVersion, 0);
                stm.Write(data, 0, this.firstVersion);
            }
            return stm;
        }

        internal Boolean FindNetwork()
        {
            return EditAssistant();
        }

        /// <summary>
        /// Resets the bit reader for a new strip. It empties the buffer, clears the pending
        /// end-of-line flag, picks the byte translation table from messageToken and restarts the
        /// row counter session. For the two-dimensional modes it also seeds the reference line as
        /// one full-width run followed by a zero run, so the first row is decoded against a line
        /// with no changes.
        /// </summary>
        internal bool TestDisk(short handlerHeader)
        {
            windowHandle = 0;
            childLock = 0;
            currentKeywords = 0;
            this.outputInstance = (this.messageToken == 1) ? lockList : propStoreLength;
            // userDataCollection is -1 in the one-dimensional mode, where EditAssistant allocates
            // no reference region.
            if (userDataCollection >= 0)
            {
                nameSet[userDataCollection] = this.handlerHeader;
                nameSet[userDataCollection + 1] = 0;
            }

            session = 0;

            return true;
        }

        /// <summary>
        /// Decodes rows into handlerHeader from byte offset timerID while uriMap bytes remain,
        /// firstVersion bytes per row; BuildRegistry passes exactly one row. Returns false for any
        /// other compression or when decoding stops early. Only the CCITT1D path sets
        /// variableInstance, which makes FormatOptions skip to a byte boundary after each row.
        /// </summary>
        internal Boolean AttachAssembly(byte[] handlerHeader, Int32 timerID, Int32 uriMap, short reasonHeader)
        {
            switch (this.managerPosition)
            {
                case MivaFen.Imaging.Tiff.TiffCompression.CCITT1D:
                    this.variableInstance = true;
                    bool bCCITT1D = FormatOptions(handlerHeader, timerID, uriMap);
                    return bCCITT1D;

                case MivaFen.Imaging.Tiff.TiffCompression.Group3Fax:
                    return OrderView(handlerHeader, timerID, uriMap);

                case MivaFen.Imaging.Tiff.TiffCompression.Group4Fax:
                    return HideVector(handlerHeader, timerID, uriMap);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Passes straight through to AttachAssembly with the same arguments.
        /// </summary>
        internal bool JoinStore(byte[] handlerHeader, Int32 timerID, Int32 uriMap, short reasonHeader)
        {
            return AttachAssembly(handlerHeader, timerID, uriMap, reasonHeader);
        }

        /// <summary>
        /// Passes straight through to AttachAssembly with the same arguments.
        /// </summary>
        internal bool BatchBuildDomain(byte[] handlerHeader, Int32 timerID, Int32 uriMap, short reasonHeader)
        {
            return AttachAssembly(handlerHeader, timerID, uriMap, reasonHeader);
        }

        /// <summary>
        /// Moves the reference change position handlerHeader past the current position
        /// childCategory by adding the reference runs two at a time, so it keeps the same colour
        /// parity, and stops at the row width. Example: position 30, change at 20 and next runs 5
        /// and 12 move the change to 37. It does nothing while propStoreMap still equals
        /// activeLine, that is, before the row's first run is recorded.
        /// </summary>
        private void BuildAssembly(ref Int32 handlerHeader)
        {
            if (this.propStoreMap != this.activeLine)
            {
                while (handlerHeader <= this.childCategory && handlerHeader < this.handlerHeader)
                {
                    handlerHeader += nameSet[rootSession] + nameSet[rootSession + 1];
                    this.rootSession = this.rootSession + 2;
                }
            }
        }

        /// <summary>
        /// Swaps two integers; after each two-dimensional row it exchanges the start of the current
        /// run region with the start of the reference run region.
        /// </summary>
        private static void OrderTeltanex(ref Int32 handlerHeader, ref Int32 timerID)
        {
            Int32 i = handlerHeader;
            handlerHeader = timerID;
            timerID = i;
        }

        /// <summary>
        /// True when the index is a multiple of four; CloneView uses it to reach an aligned index
        /// before filling whole bytes in blocks of four.
        /// </summary>
        private static bool SavePackage(Int32 handlerHeader)
        {
            return (handlerHeader % 4) == 0;
        }

        private static bool UncheckPane(Int32 handlerHeader)
        {
            return (handlerHeader % 2) == 0;
        }

        /// <summary>
        /// Writes the byte reasonHeader into timerID at handlerHeader consecutive positions from
        /// index uriMap and advances that index. Counts outside 1 to 7 write nothing, which is why
        /// CloneView only passes the remainder below eight here.
        /// </summary>
        private static void DeleteDialog(Int32 handlerHeader, Byte[] timerID, ref Int32 uriMap, Byte reasonHeader)
        {
            if (handlerHeader <= 7 && handlerHeader > 0)
            {
                for (Int32 j = handlerHeader; j > 0; j--)
                {
                    timerID[uriMap + j - 1] = reasonHeader;
                }

                uriMap += handlerHeader;
            }
        }

        /// <summary>
        /// Writes the runs uriMap[reasonHeader..messageToken) as packed bits into handlerHeader
        /// from byte timerID, most significant bit first. Runs at even offsets from the start clear
        /// bits and runs at odd offsets set them, with firstVersion as the row width in bits. An
        /// odd run count gets a zero run appended, so the runs are processed in pairs.
        /// </summary>
        private static void CloneView(Byte[] handlerHeader, Int32 timerID, Int32[] uriMap, Int32 reasonHeader, Int32 messageToken, Int32 firstVersion)
        {
            if ((((messageToken - reasonHeader) & 1) != 0))
            {
                uriMap[messageToken] = 0;
                messageToken++;
            }

            Int32 oldFiltersState = 0;
            for (; reasonHeader < messageToken; reasonHeader += 2)
            {
                Int32 i = uriMap[reasonHeader];
                // The unsigned comparison also catches a negative run or a negative sum. The
                // clamped run is written back into the array: with a width of 100, position 90 and
                // a run of 20, the run becomes 10.
                if (((UInt32)(oldFiltersState + i) > (UInt32)firstVersion || (UInt32)i > (UInt32)firstVersion))
                {
                    uriMap[reasonHeader] = firstVersion - oldFiltersState;
                    i = uriMap[reasonHeader];
                }

                if (i != 0)
                {
                    // j is the byte holding the run's first bit, and l is that bit's offset from
                    // the top of the byte.
                    Int32 j = timerID + (oldFiltersState >> 3);
                    Int32 l = oldFiltersState & 7;
                    // A run longer than the bits left in its first byte is split into the tail of
                    // that byte, whole bytes, and a leading part of the last byte.
                    if (i > (8 - l))
                    {
                        if (l != 0)
                        {
                            // Keeps the l bits already written at the top of the byte and clears
                            // the rest; with l = 3 the mask is 0xE0.
                            handlerHeader[j] &= (Byte)(255 << (8 - l));
                            j++;
                            i -= 8 - l;
                        }

                        Int32 k = i >> 3;
                        if (k != 0)
                        {
                            // Only eight or more whole bytes take the aligned path. It zeroes
                            // bytes up to an index that is a multiple of four, then a multiple of
                            // four bytes, and leaves fewer than four for DeleteDialog.
                            if ((k / 4) > 1)
                            {
                                while ((k != 0 && !SavePackage(j)))
                                {
                                    handlerHeader[j] = 0;
                                    j++;
                                    k--;
                                }

                                Int32 m = k - (k % 4);
                                k -= m;
                                for (Int32 n = m + j; (j < n); j++)
                                {
                                    handlerHeader[j] = 0;
                                }
                            }

                            DeleteDialog(k, handlerHeader, ref j, 0);
                            i &= 7;
                        }

                        if (i != 0)
                        {
                            // Clears the top i bits of the last byte; for i = 3, 255 >> 3 is 0x1F,
                            // which keeps the low five bits.
                            handlerHeader[j] &= (Byte)(255 >> i);
                        }
                    }
                    else
                    {
                        // The run fits inside the current byte, so the containerMap mask for its
                        // length is shifted to the run's bit offset and cleared.
                        handlerHeader[j] &= (Byte)~(containerMap[i] >> l);
                    }

                    oldFiltersState += uriMap[reasonHeader];
                }

                // The odd run of the pair goes through the same steps, but sets bits instead of
                // clearing them.
                i = uriMap[reasonHeader + 1];
                if (((UInt32)(oldFiltersState + i) > (UInt32)firstVersion || (UInt32)i > (UInt32)firstVersion))
                {
                    uriMap[reasonHeader + 1] = firstVersion - oldFiltersState;
                    i = uriMap[reasonHeader + 1];
                }

                if (i != 0)
                {
                    Int32 j = timerID + (oldFiltersState >> 3);
                    Int32 l = oldFiltersState & 7;
                    if (i > (8 - l))
                    {
                        if (l != 0)
                        {
                            // Sets the low 8 - l bits of the first byte, leaving the l bits
                            // already written above them.
                            handlerHeader[j] |= (Byte)(255 >> l);
                            j++;
                            i -= 8 - l;
                        }

                        Int32 k = i >> 3;
                        if (k != 0)
                        {
                            if ((k / 4) > 1)
                            {
                                while ((k != 0 && !SavePackage(j)))
                                {
                                    handlerHeader[j] = 255;
                                    j++;
                                    k--;
                                }

                                Int32 m = k - (k % 4);
                                k -= m;
                                for (Int32 n = m + j; (j < n); j++)
                                {
                                    handlerHeader[j] = 255;
                                }
                            }

                            DeleteDialog(k, handlerHeader, ref j, 255);
                            i &= 7;
                        }

                        if (i != 0)
                        {
                            // Sets the top i bits: 65280 >> i leaves i ones at the top of the low
                            // byte, so i = 3 gives 0xE0.
                            handlerHeader[j] |= (Byte)(65280 >> i);
                        }
                    }
                    else
                    {
                        handlerHeader[j] |= (Byte)(containerMap[i] >> l);
                    }

                    oldFiltersState += uriMap[reasonHeader + 1];
                }
            }
        }

        /// <summary>
        /// True once every byte of the current strip has been read.
        /// </summary>
        private bool JoinForm()
        {
            return this.generatorPosition >= this.dataPosition;
        }

        /// <summary>
        /// Peeks the low handlerHeader bits of the buffer without consuming them; bytes enter above
        /// the bits held and bits leave from the bottom.
        /// </summary>
        private Int32 LoadGroup(Int32 handlerHeader)
        {
            return childLock & ((1 << handlerHeader) - 1);
        }

        /// <summary>
        /// Consumes bits by shifting them out of the buffer and lowering the count.
        /// </summary>
        private void QuoteSymbol(Int32 handlerHeader)
        {
            windowHandle -= handlerHeader;
            childLock >>= handlerHeader;
        }

        /// <summary>
        /// Makes at least handlerHeader bits (eight or fewer) available by loading one more byte
        /// through the translation table above the bits already held. At the end of the strip with
        /// some bits left, it pretends enough are present, so the missing high bits read as zero.
        /// It fails only when the strip is used up and the buffer is empty.
        /// </summary>
        private bool ShowProcess(Int32 handlerHeader)
        {
            if (windowHandle < handlerHeader)
            {
                if (JoinForm())
                {
                    if (windowHandle == 0)
                    {
                        return false;
                    }

                    windowHandle = handlerHeader;
                }
                else
                {
                    childLock |= outputInstance[firstSession[this.generatorPosition]] << windowHandle;
                    this.generatorPosition++;
                    windowHandle += 8;
                }
            }

            return true;
        }

        /// <summary>
        /// Works like ShowProcess but loads up to two bytes, for the 11- to 13-bit peeks; when the
        /// data ends after the first byte, it likewise pretends the count is reached.
        /// </summary>
        private bool CloseFunction(Int32 handlerHeader)
        {
            if (windowHandle < handlerHeader)
            {
                if (JoinForm())
                {
                    if (windowHandle == 0)
                    {
                        return false;
                    }

                    windowHandle = handlerHeader;
                }
                else
                {
                    childLock |= outputInstance[this.firstSession[this.generatorPosition]] << windowHandle;
                    generatorPosition++;
                    windowHandle += 8;
                    if (windowHandle < handlerHeader)
                    {
                        if (JoinForm())
                        {
                            windowHandle = handlerHeader;
                        }
                        else
                        {
                            childLock |= outputInstance[this.firstSession[this.generatorPosition]] << windowHandle;
                            generatorPosition++;
                            windowHandle += 8;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Peeks timerID bits, looks the value up in the 7-bit table, and consumes only the found
        /// code's length, so the remaining peeked bits stay for the next read.
        /// </summary>
        private bool ViewCommand(out ComponentEditor handlerHeader, Int32 timerID)
        {
            if (!ShowProcess(timerID))
            {
                handlerHeader = default(ComponentEditor);
                return false;
            }

            handlerHeader = ComponentEditor.AttachEmulator(firstFilter, LoadGroup(timerID));
            QuoteSymbol(handlerHeader.timerID);
            return true;
        }

        /// <summary>
        /// Does the same lookup in one of the run tables: a true uriMap selects childMessage and a
        /// false one selects keywordsDisposed.
        /// </summary>
        private bool ToggleActivity(out ComponentEditor handlerHeader, Int32 timerID, Boolean uriMap)
        {
            if (!CloseFunction(timerID))
            {
                handlerHeader = default(ComponentEditor);
                return false;
            }

            handlerHeader = uriMap != false ? ComponentEditor.AttachEmulator(childMessage, LoadGroup(timerID)) : ComponentEditor.AttachEmulator(keywordsDisposed, LoadGroup(timerID));
            QuoteSymbol(handlerHeader.timerID);
            return true;
        }

        /// <summary>
        /// Finds the next end-of-line code unless one was already consumed (currentKeywords set).
        /// It skips single bits until the next 11 bits are all zero, then skips zero bytes and zero
        /// bits, and consumes the first 1 bit. Returns false if input ends while searching.
        /// </summary>
        private Boolean ToggleStream()
        {
            if (this.currentKeywords == 0)
            {
                while (true)
                {
                    if (!CloseFunction(11))
                    {
                        return false;
                    }

                    if (LoadGroup(11) == 0)
                    {
                        break;
                    }

                    QuoteSymbol(1);
                }
            }

            while (true)
            {
                if (!ShowProcess(8))
                {
                    return false;
                }

                if (LoadGroup(8) != 0)
                {
                    break;
                }

                QuoteSymbol(8);
            }

            while (LoadGroup(1) == 0)
            {
                QuoteSymbol(1);
            }

            QuoteSymbol(1);
            this.currentKeywords = 0;
            return true;
        }

        /// <summary>
        /// Allocates nameSet for a strip. The width is rounded up to a multiple of 32 and doubled
        /// for Group 3 and Group 4, and each line region gets that many entries. With a width of
        /// 1728 that is 3456 entries per region, 6912 in all, with the reference region starting at
        /// 3456. Returns false for a zero width or a size past Int32.MaxValue.
        /// </summary>
        private Boolean EditAssistant()
        {
            var uriMap = this.managerPosition == MivaFen.Imaging.Tiff.TiffCompression.Group3Fax ||
                         this.managerPosition == MivaFen.Imaging.Tiff.TiffCompression.Group4Fax;

            nameSet = null;

            Int32 j = (handlerHeader + 31) / 32 * 32;
            if (uriMap)
            {
                Int64 reasonHeader = (Int64)j * 2;
                if (reasonHeader > Int32.MaxValue)
                {
                    return false;
                }

                j = (Int32)reasonHeader;
            }

            if (((j == 0) || (((Int64)j * 2) > Int32.MaxValue)))
            {
                return false;
            }

            this.nameSet = new Int32[2 * j];
            this.filterDisposed = 0;
            if (uriMap)
            {
                this.userDataCollection = j;
            }
            else
            {
                this.userDataCollection = -1;
            }

            if (uriMap)
            {
                this.nameDisposed = new Byte[this.firstVersion + 1];
            }
            else
            {
                this.nameDisposed = null;
            }

            return true;
        }

        /// <summary>
        /// Decodes one-dimensional rows. RemoveContext writes each row's runs into nameSet from
        /// filterDisposed, and CloneView writes them out. After a successful row, variableInstance
        /// drops the buffered bits below the next byte boundary. On failure the partial row is
        /// still written and false is returned.
        /// </summary>
        private Boolean FormatOptions(Byte[] handlerHeader, Int32 timerID, Int32 uriMap)
        {
            Int32 i = this.filterDisposed;
            while (uriMap > 0)
            {
                this.childCategory = 0;
                this.rootKeywords = 0;
                this.propStoreMap = i;
                if (RemoveContext(MemoryInfo.BatchBuildMethod(27301)))
                {
                    CloneView(handlerHeader, timerID, this.nameSet, i, this.propStoreMap, this.handlerHeader);
                    if (variableInstance)
                    {
                        // windowHandle & 7 is what remains of the partly consumed byte: with 13
                        // bits buffered, 5 are dropped and 8 remain.
                        Int32 j = this.windowHandle - (this.windowHandle & ~7);
                        QuoteSymbol(j);
                    }

                    timerID += firstVersion;
                    uriMap -= firstVersion;
                    session++;
                }
                else
                {
                    CloneView(handlerHeader, timerID, this.nameSet, i, this.propStoreMap, this.handlerHeader);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Works like FormatOptions but locates an end-of-line code with ToggleStream before each
        /// row and does not byte-align afterwards. If no code is found, ShowNode pads the row
        /// before it is written.
        /// </summary>
        private Boolean RemoveServer(Byte[] handlerHeader, Int32 timerID, Int32 uriMap)
        {
            activeLine = this.filterDisposed;
            while (uriMap > 0)
            {
                this.childCategory = 0;
                this.rootKeywords = 0;
                this.propStoreMap = this.activeLine;

                if (!ToggleStream())
                {
                    ShowNode(MemoryInfo.BatchBuildMethod(27328));
                    CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                    return false;
                }

                if (!RemoveContext(MemoryInfo.BatchBuildMethod(27328)))
                {
                    CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                    return false;
                }

                CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                timerID += firstVersion;
                uriMap -= firstVersion;
                session++;
            }

            return true;
        }

        /// <summary>
        /// Decodes Group 3 rows. After the end-of-line code, one bit chooses the coding: 1 sends
        /// the row to RemoveContext as one-dimensional runs, and 0 sends it to BuildActivator
        /// against the reference line. A decoded row is written, closed with a zero run, and
        /// becomes the reference for the next row when the region starts swap. Any failure writes
        /// what was decoded and returns false.
        /// </summary>
        private Boolean OrderView(Byte[] handlerHeader, Int32 timerID, Int32 uriMap)
        {
            while (uriMap > 0)
            {
                this.childCategory = 0;
                this.rootKeywords = 0;
                this.propStoreMap = this.filterDisposed;
                this.activeLine = this.filterDisposed;
                Boolean b = false;
                if (!ToggleStream())
                {
                    b = true;
                }

                if ((!b && !ShowProcess(1)))
                {
                    b = true;
                }

                if (!b)
                {
                    Int32 ccitt = LoadGroup(1);
                    QuoteSymbol(1);
                    // The reference read index starts at the reference region, and j, the first
                    // reference run, is the first change position passed to BuildActivator.
                    this.rootSession = this.userDataCollection;
                    Int32 j = this.nameSet[this.rootSession];
                    this.rootSession++;
                    Boolean k = false;
                    if (ccitt != 0)
                    {
                        k = RemoveContext(MemoryInfo.BatchBuildMethod(27353));
                    }
                    else
                    {
                        k = BuildActivator(MemoryInfo.BatchBuildMethod(27353), j);
                    }

                    if (k)
                    {
                        CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                        // Puts a zero entry after the row's runs, so reads past its last run see
                        // zero once this region becomes the reference line.
                        AddQueue(0);
                        OrderTeltanex(ref this.filterDisposed, ref this.userDataCollection);
                        timerID += firstVersion;
                        uriMap -= firstVersion;
                        session++;
                        continue;
                    }
                }
                else
                {
                    ShowNode(MemoryInfo.BatchBuildMethod(27353));
                }

                CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records a finished run as the pending makeup total rootKeywords plus handlerHeader,
        /// which is the only part not yet added to the position childCategory. Example: with
        /// makeups of 64 pending, a terminating 5 stores 69 and moves the position on by 5.
        /// </summary>
        private void AddQueue(Int32 handlerHeader)
        {
            nameSet[this.propStoreMap] = this.rootKeywords + handlerHeader;
            this.propStoreMap++;
            this.childCategory += handlerHeader;
            this.rootKeywords = 0;
        }

        /// <summary>
        /// Makes the row's runs sum to the width field handlerHeader before the row is written. It
        /// flushes a pending partial run, drops runs from the end while the total is over, then
        /// pads the remainder as a final run on an even index. Example with width 100: runs 40, 30,
        /// 50 become 40, 30, 30, and runs 60, 50 become 60, 0, 40.
        /// </summary>
        private void ShowNode(String handlerHeader)
        {
            if (rootKeywords != 0)
            {
                AddQueue(0);
            }

            if (this.childCategory != this.handlerHeader)
            {
                while (this.childCategory > this.handlerHeader && this.propStoreMap > this.activeLine)
                {
                    this.propStoreMap--;
                    this.childCategory -= nameSet[this.propStoreMap];
                }

                if (this.childCategory < this.handlerHeader)
                {
                    if (this.childCategory < 0)
                    {
                        this.childCategory = 0;
                    }

                    if (((this.propStoreMap - this.activeLine) & 1) != 0)
                    {
                        AddQueue(0);
                    }

                    AddQueue(this.handlerHeader - this.childCategory);
                }
                else if (this.childCategory > this.handlerHeader)
                {
                    AddQueue(this.handlerHeader);
                    AddQueue(0);
                }
            }
        }

        /// <summary>
        /// Passes straight through to ShowNode.
        /// </summary>
        private void DetachIcon(String handlerHeader)
        {
            ShowNode(handlerHeader);
        }

        /// <summary>
        /// Decodes one row of one-dimensional runs, alternating a 12-bit-table run with a
        /// 13-bit-table run. Makeup kinds (9 and 11, or 10 and 11) only add to the pending run, and
        /// a terminating kind (7 or 8) records it. The row ends at the width, on kind 12 (which
        /// sets currentKeywords so ToggleStream skips its search), or on any other kind, each after
        /// ShowNode pads. Only running out of input returns false.
        /// </summary>
        private Boolean RemoveContext(String handlerHeader)
        {
            while (true)
            {
                ComponentEditor j;
                if (!ToggleActivity(out j, 12, false))
                {
                    ShowNode(handlerHeader);
                    return false;
                }

                Boolean b = false;
                switch (j.handlerHeader)
                {
                    case 12:
                        this.currentKeywords = 1;
                        ShowNode(handlerHeader);
                        return true;

                    case 7:
                        AddQueue(j.uriMap);
                        b = true;
                        break;

                    case 9:
                    case 11:
                        this.childCategory += j.uriMap;
                        this.rootKeywords += j.uriMap;
                        break;

                    default:
                        ShowNode(handlerHeader);
                        return true;
                }

                if (!b)
                {
                    continue;
                }

                if (this.childCategory >= this.handlerHeader)
                {
                    ShowNode(handlerHeader);
                    return true;
                }

                do
                {
                    if (!ToggleActivity(out j, 13, true))
                    {
                        ShowNode(handlerHeader);
                        return false;
                    }

                    b = false;
                    switch (j.handlerHeader)
                    {
                        case 12:
                            this.currentKeywords = 1;
                            ShowNode(handlerHeader);
                            return true;

                        case 8:
                            AddQueue(j.uriMap);
                            b = true;
                            break;

                        case 10:
                        case 11:
                            this.childCategory += j.uriMap;
                            this.rootKeywords += j.uriMap;
                            break;

                        default:
                            ShowNode(handlerHeader);
                            return true;
                    }
                } while (!b);

                if (this.childCategory >= this.handlerHeader)
                {
                    ShowNode(handlerHeader);
                    return true;
                }

                // A pair of zero runs changes nothing in the row, so both entries are removed.
                if (this.nameSet[this.propStoreMap - 1] == 0)
                {
                    if (this.nameSet[this.propStoreMap - 2] == 0)
                    {
                        this.propStoreMap -= 2;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes one two-dimensional row against the reference runs read through rootSession,
        /// with timerID as the reference change position and childCategory as the current position.
        /// Each 7-bit code does one of four things: kind 1 moves to a reference change without
        /// ending the run, kind 2 reads two one-dimensional runs, kinds 3 to 5 end the run at the
        /// change or offset from it, and 6, 12 and other kinds end the row. Running out of input
        /// pads the row and returns false.
        /// </summary>
        private Boolean BuildActivator(String handlerHeader, Int32 timerID)
        {
            Boolean b = false;
            while (!b && this.childCategory < this.handlerHeader)
            {
                ComponentEditor j;
                if (!ViewCommand(out j, 7))
                {
                    DetachIcon(handlerHeader);
                    return false;
                }

                switch (j.handlerHeader)
                {
                    case 1:
                        // Kind 1 jumps the position to the second reference change ahead without
                        // recording a run, and the skipped span joins the pending run. Example:
                        // position 10, change at 15 and next reference runs 5 and 20 give a
                        // pending run 10 longer, position 20, and the change moved to 40.
                        BuildAssembly(ref timerID);
                        timerID += this.nameSet[this.rootSession];
                        this.rootSession++;
                        this.rootKeywords += timerID - this.childCategory;
                        this.childCategory = timerID;
                        timerID += this.nameSet[this.rootSession];
                        this.rootSession++;
                        break;

                    case 2:
                        // The run order follows the colour parity: with an odd number of runs
                        // recorded, the 13-bit table run comes first, otherwise the 12-bit one, so
                        // runs keep alternating. Any code that is not a run ends the row.
                        if (((this.propStoreMap - this.activeLine) & 1) != 0)
                        {
                            Boolean k;
                            Byte l;
                            do
                            {
                                if (!ToggleActivity(out j, 13, true))
                                {
                                    DetachIcon(handlerHeader);
                                    return false;
                                }

                                k = false;
                                l = j.handlerHeader;
                                switch (l)
                                {
                                    case 8:
                                        AddQueue(j.uriMap);
                                        k = true;
                                        continue;

                                    case 10:
                                    case 11:
                                        this.childCategory += j.uriMap;
                                        this.rootKeywords += j.uriMap;
                                        continue;
                                }

                                b = true;
                            } while (!k && !b);

                            if (b)
                            {
                                break;
                            }

                            Boolean i;
                            do
                            {
                                if (!ToggleActivity(out j, 12, false))
                                {
                                    DetachIcon(handlerHeader);
                                    return false;
                                }

                                i = false;
                                l = j.handlerHeader;
                                switch (l)
                                {
                                    case 7:
                                        AddQueue(j.uriMap);
                                        i = true;
                                        break;

                                    case 9:
                                    case 11:
                                        this.childCategory += j.uriMap;
                                        this.rootKeywords += j.uriMap;
                                        break;

                                    default:
                                        b = true;
                                        break;
                                }
                            } while (!i && !b);

                            if (b)
                            {
                                break;
                            }
                        }
                        else
                        {
                            Boolean i;
                            Byte l;
                            do
                            {
                                if (!ToggleActivity(out j, 12, false))
                                {
                                    DetachIcon(handlerHeader);
                                    return false;
                                }

                                i = false;
                                l = j.handlerHeader;
                                switch (l)
                                {
                                    case 7:
                                        AddQueue(j.uriMap);
                                        i = true;
                                        break;

                                    case 9:
                                    case 11:
                                        this.childCategory += j.uriMap;
                                        this.rootKeywords += j.uriMap;
                                        break;

                                    default:
                                        b = true;
                                        break;
                                }
                            } while (!i && !b);

                            if (b)
                            {
                                break;
                            }

                            Boolean k;
                            do
                            {
                                if (!ToggleActivity(out j, 13, true))
                                {
                                    DetachIcon(handlerHeader);
                                    return false;
                                }

                                k = false;
                                l = j.handlerHeader;
                                switch (l)
                                {
                                    case 8:
                                        AddQueue(j.uriMap);
                                        k = true;
                                        break;

                                    case 10:
                                    case 11:
                                        this.childCategory += j.uriMap;
                                        this.rootKeywords += j.uriMap;
                                        break;

                                    default:
                                        b = true;
                                        break;
                                }
                            } while (!k && !b);
                        }

                        if (!b)
                        {
                            BuildAssembly(ref timerID);
                        }

                        break;

                    case 3:
                        BuildAssembly(ref timerID);
                        // Kind 3 ends the run exactly at the reference change; the change then
                        // advances by one reference run.
                        AddQueue(timerID - childCategory);
                        timerID += nameSet[this.rootSession];
                        rootSession++;
                        break;

                    case 4:
                        BuildAssembly(ref timerID);
                        // Kind 4 ends the run j.uriMap past the reference change, and kind 5 below
                        // ends it that far before the change.
                        AddQueue(timerID - childCategory + j.uriMap);
                        timerID += nameSet[this.rootSession];
                        rootSession++;
                        break;

                    case 5:
                        BuildAssembly(ref timerID);
                        AddQueue(timerID - childCategory - j.uriMap);
                        // After ending before the change, the reference index steps back one and
                        // the change moves back by the run ending there. Example: change 50, value
                        // 2, position 30 records 18; if the run ending at 50 is 8, the change
                        // becomes 42.
                        rootSession--;
                        timerID -= nameSet[this.rootSession];
                        break;

                    case 6:
                        // Kind 6 records the rest of the width as one run and stops decoding the
                        // row.
                        nameSet[this.propStoreMap] = this.handlerHeader - this.childCategory;
                        this.propStoreMap++;
                        b = true;
                        break;

                    case 12:
                        nameSet[this.propStoreMap] = this.handlerHeader - this.childCategory;
                        this.propStoreMap++;
                        // Kind 12 does the same, then drops four more bits and sets
                        // currentKeywords to 1, which makes HideVector end decoding after this
                        // row.
                        if (!ShowProcess(4))
                        {
                            DetachIcon(handlerHeader);
                            return false;
                        }

                        Int32 ccitt = LoadGroup(4);
                        QuoteSymbol(4);
                        this.currentKeywords = Convert.ToInt32(ImageService.timerID);
                        b = true;
                        break;

                    default:
                        b = true;
                        break;
                }
            }

            // A pending run left when the loop reaches the width is flushed. If it still falls
            // short of the width, a following 1 bit is consumed first; a 0 bit is left in the
            // buffer, and ShowNode flushes the run instead.
            if (!b && this.rootKeywords != 0)
            {
                if (this.rootKeywords + this.childCategory < this.handlerHeader)
                {
                    if (!ShowProcess(1))
                    {
                        DetachIcon(handlerHeader);
                        return false;
                    }

                    if (LoadGroup(1) == 0)
                    {
                        b = true;
                    }

                    if (!b)
                    {
                        QuoteSymbol(1);
                    }
                }

                if (!b)
                {
                    AddQueue(0);
                }
            }

            ShowNode(handlerHeader);
            return true;
        }

        /// <summary>
        /// Decodes Group 4 rows. Each row goes to BuildActivator against the reference region with
        /// no end-of-line search, and is then written, closed with a zero run, and swapped in as
        /// the reference. A row that fails, or that ends on kind 12, consumes 13 more bits, writes
        /// its runs and returns false.
        /// </summary>
        private Boolean HideVector(Byte[] handlerHeader, Int32 timerID, Int32 uriMap)
        {
            while (uriMap > 0)
            {
                this.childCategory = 0;
                this.rootKeywords = 0;
                this.activeLine = this.filterDisposed;
                this.propStoreMap = this.filterDisposed;
                this.rootSession = this.userDataCollection;
                Int32 j = this.nameSet[this.rootSession];
                this.rootSession++;
                Boolean ccitt = BuildActivator(MemoryInfo.BatchBuildMethod(27378), j);
                if (ccitt && currentKeywords != 0)
                {
                    ccitt = false;
                }

                if (ccitt)
                {
                    CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                    AddQueue(0);
                    OrderTeltanex(ref this.filterDisposed, ref this.userDataCollection);
                    timerID += firstVersion;
                    uriMap -= firstVersion;
                    session++;
                }
                else
                {
                    Boolean ccitta = CloseFunction(13);
                    QuoteSymbol(13);
                    CloneView(handlerHeader, timerID, this.nameSet, this.activeLine, this.propStoreMap, this.handlerHeader);
                    return false;
                }
            }

            return true;
        }
    }
}
