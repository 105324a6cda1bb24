/*
 * These methods build and parse fixed-layout binary records in byte buffers and keep per-index
 * state in the fields ks, ko, kp, kq, kt and ku up to date. Each writer puts a 4-byte tag value at
 * the start of its record. Writers either fill a caller's buffer and report the length, or fill
 * kp.lockMap and send it through AddinTreeContextEditor.currentName, succeeding only when the
 * count sent matches. CleanPackage parses an 18-byte header through SearchControl, checks it, and
 * sizes kt's per-index slot arrays; AttachSymbol then reads the body into a growing buffer and
 * records where it sits in one of those slots. Every bool method ends on every path by returning
 * whether a PaneManagerContextEditor.SaveLine value is nonzero.
 */
using System;

namespace MivaFen.Inspector
{
    internal partial class ConfigFactoryContextEditor
    {
        /// <summary>
        /// Writes a fixed record into lineAvailable starting at offset managerInitialized and
        /// reports its length through lastPropStore. When activeMessage is below 3, it reports an
        /// error through messageCollection, sets the length to 2 and writes nothing.
        /// </summary>
        private bool SaveStub(byte[] lineAvailable, int managerInitialized, uint activeMessage,
            out uint lastPropStore, AddinTreeContextEditor childVariable, VectorTypeContextEditor messageCollection)
        {
            if (activeMessage < 3)
            {
                messageCollection.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729221), new object[0]);
                lastPropStore = 0x2;
                return PaneManagerContextEditor.SaveLine(2712965) != 0;
            }

            // The layout is a 4-byte tag at the offset, a 4-byte field, 2 bytes of ku, 2 skipped
            // bytes, then two single bytes. The last byte sits 13 bytes past the start, so the
            // record is 14 bytes, which is the size reported.
            AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, 0x4A504D43, (uint)0x01000000);
            // The offset is moved past each field right after it is written, so a record starting
            // at offset o reaches o+12 before the two single bytes.
            managerInitialized += 0x4;

            AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized,
                (uint)PaneManagerContextEditor.SaveLine(2712981), 0x4);
            managerInitialized += 0x4;

            AddinTreeContextEditor.managerInitialized(lineAvailable, managerInitialized, ku, (uint)0x2);
            managerInitialized += 0x2;

            // These two bytes are skipped, not written, so they keep whatever the buffer already
            // held.
            managerInitialized += 0x2;
            lineAvailable[managerInitialized++] = (byte)kp.managerInitialized;
            // The entry is looked up by ku, so ku must be a valid index into ks.dataHeader. The
            // cast keeps only the low 8 bits of firstPath, so 300 would be stored as 44.
            lineAvailable[managerInitialized] = (byte)ks.dataHeader[(int)ku].firstPath;
            lastPropStore = 0xE;

            return PaneManagerContextEditor.SaveLine(2713013) != 0;
        }

        /// <summary>
        /// Returns the constant 9 whatever the state.
        /// </summary>
        private static int AttachConnection()
        {
            return 0x9;
        }

        /// <summary>
        /// Parses a header that must be exactly 0x12 (18) bytes long. On a length mismatch every
        /// out value is set to zero, as C# requires, and the error goes to activeManager before
        /// returning.
        /// </summary>
        private static bool SearchControl(byte[] lineAvailable, uint managerInitialized,
            out uint activeMessage, out uint lastPropStore, out uint childVariable, out uint messageCollection,
            VectorTypeContextEditor activeManager)
        {
            if (managerInitialized != 0x12)
            {
                activeMessage = 0x0;
                lastPropStore = 0x0;
                childVariable = 0x0;
                messageCollection = 0x0;
                activeManager.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729330), new object[0]);
                return PaneManagerContextEditor.SaveLine(2713045) != 0;
            }

            // The start offset works out to 4. Fields are read from offset 4 (4 bytes), offset 8
            // (4 bytes), and then single bytes at offsets 12 and 13.
            int addressManager = 0x21 - 0x1D;
            activeMessage = AddinTreeContextEditor.childVariable(lineAvailable, addressManager);
            addressManager += 0x4;
            lastPropStore = AddinTreeContextEditor.lastPropStore(lineAvailable, addressManager);
            addressManager += 0x4;
            childVariable = lineAvailable[addressManager++];
            messageCollection = lineAvailable[addressManager];

            return PaneManagerContextEditor.SaveLine(2713065) != 0;
        }

        private bool CleanPackage(byte[] lineAvailable, uint managerInitialized, VectorTypeContextEditor activeMessage)
        {
            uint messageCollection = 0;
            // The local names differ from SearchControl's parameter names. ku gets the 4 bytes at
            // offset 4 and messageCollection the 4 bytes at offset 8. lastPropStore gets the byte
            // at offset 12 and activeManager the byte at offset 13.
            if (!SearchControl(lineAvailable, managerInitialized, out ku, out messageCollection,
                    out uint lastPropStore, out uint activeManager, activeMessage))
            {
                // SearchControl has already reported a bad length with the same message id, so a
                // wrong-length header is reported twice.
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729330), new object[0]);
                return PaneManagerContextEditor.SaveLine(2713077) != 0;
            }

            ServerEditorContextEditor serverEditor = ks;
            // ku must be below the product of the two dimensions. With activeManager 8 and
            // addressAvailable 6, the valid values are 0 to 47.
            if (ku >= (serverEditor.activeManager * serverEditor.addressAvailable))
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729381), new object[] {ku});
                return PaneManagerContextEditor.SaveLine(2713089) != 0;
            }

            IconStackContextEditor iconStack = serverEditor.dataHeader[(int)ku];
            // activeManager acts as the row width. With width 8 and ku 19, column is 3 and row is
            // 2; both are used later for the categorySet range test.
            uint column = ku % serverEditor.activeManager;
            uint row = ku / serverEditor.activeManager;

            // The sequence check runs only when ko.rootUri is negative or names this index.
            // lastPropStore must then be exactly one more than the stored value, so 6 must be
            // followed by 7.
            if (ko.rootUri < 0 || ku == ko.rootUri)
            {
                if ((iconStack.sessionDisposed + 1) != lastPropStore)
                {
                    activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729430), new object[]
                    {
                        ku,
                        lastPropStore,
                        iconStack.sessionDisposed + 1
                    });
                    return PaneManagerContextEditor.SaveLine(2713121) != 0;
                }
            }

            // The value is stored even when the check was skipped, so the next header for this
            // index is compared against it.
            iconStack.sessionDisposed = (int)lastPropStore;

            // Cases for the offset-8 field: 1 is reported on the activeMessage channel and
            // processing goes on; 2 is an error that stops here; 0 is handled just below; 3 or
            // more passes both blocks untouched.
            if ((messageCollection != 0) && (messageCollection < 3))
            {
                if (messageCollection == 0x1)
                {
                    activeMessage.activeMessage(IconConverterContextEditor.NavigateXmlFile(729566), new object[]
                    {
                        messageCollection
                    });
                }
                else
                {
                    activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729641),
                        new object[]
                        {
                            messageCollection
                        });
                    return PaneManagerContextEditor.SaveLine(2713149) != 0;
                }
            }

            if (messageCollection == 0)
            {
                activeMessage.managerInitialized(IconConverterContextEditor.NavigateXmlFile(729764), new object[0]);

                // Only the zero case sets ko.categoryEnabled here; the later error paths also set
                // it. The flag then decides how ko.childVariable is chosen, both below and in
                // AttachSymbol.
                ko.categoryEnabled = PaneManagerContextEditor.SaveLine(2713157) != 0;
            }

            // A nonzero firstPath acts as an exclusive upper bound on lastPropStore, and zero
            // means no bound yet. With firstPath 5, values 0 to 4 are accepted.
            if ((iconStack.firstPath != 0) && (lastPropStore >= iconStack.firstPath))
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(729986), new object[]
                {
                    lastPropStore,
                    iconStack.firstPath
                });
                ko.categoryEnabled = PaneManagerContextEditor.SaveLine(2713173) != 0;
                return PaneManagerContextEditor.SaveLine(2713177) != 0;
            }

            if (activeManager != 0)
            {
                // The byte from offset 13 is offset by ko.managerEnabled first, so the bound
                // check, the stored firstPath and the slot array sizes below all use the increased
                // value.
                activeManager += ko.managerEnabled;

                if ((iconStack.firstPath != 0) && (lastPropStore >= iconStack.firstPath))
                {
                    activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(730190), new object[]
                    {
                        lastPropStore,
                        iconStack.firstPath
                    });
                    ko.categoryEnabled = PaneManagerContextEditor.SaveLine(2713193) != 0;
                    return PaneManagerContextEditor.SaveLine(2713197) != 0;
                }

                // Requiring lastPropStore to be below activeManager keeps it a valid index into
                // the slot array, which is resized to activeManager entries further down.
                if (lastPropStore >= activeManager)
                {
                    activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(730392), new object[]
                    {
                        lastPropStore,
                        activeManager
                    });
                    ko.categoryEnabled = PaneManagerContextEditor.SaveLine(2713213) != 0;
                    return PaneManagerContextEditor.SaveLine(2713217) != 0;
                }

                iconStack.firstPath = activeManager;
            }

            // This matches when lastPropStore is the last index below the bound, for example
            // firstPath 5 with lastPropStore 4.
            if ((iconStack.firstPath != 0) && (iconStack.firstPath == (ulong)(lastPropStore + 0x1)))
            {
                ko.sessionEnabled = 0x4B72;
            }

            if (!ko.categoryEnabled)
            {
                // AttachSymbol later adjusts and validates ko.childVariable before using it as a
                // byte count.
                ko.childVariable = messageCollection - 0x4;
            }
            else
            {
                ko.childVariable = 0x4B6E;
            }

            ko.lineAvailable = 0x5300;

            // Lower bounds are inclusive and upper bounds exclusive. With ko.messageCollection 2
            // and ko.addressAvailable 5, columns 2 to 4 count as inside and column 5 does not.
            if (ko.rootUri == 0x2F63)
            {
                ko.categorySet =
                    (uint)(((column >= ko.messageCollection) && (column < ko.addressAvailable)) &&
                           ((row >= ko.activeManager) && (row < ko.lockMap)) ? 0x66 : 0x63);
            }
            else
            {
                // Outside the special rootUri value, the choice depends only on whether ku is the
                // index named by ko.rootUri.
                ko.categorySet = (uint)(ku != ko.rootUri ? 0x5E : 0x61);
            }

            if (kt != null)
            {
                // The slot index recorded here, lastPropStore, is the one AttachSymbol writes
                // positions into for the same ku.
                PackageQueueContextEditor backoffId = kt.addressAvailable[(int)ku];
                backoffId.lineAvailable = ku;
                backoffId.lastPropStore = lastPropStore;

                if (activeManager != 0)
                {
                    if (backoffId.childVariable == null)
                    {
                        // On first use the array gets activeManager fresh entries, so no slot is
                        // null.
                        backoffId.childVariable = new CommandServiceContextEditor[(int)activeManager];
                        for (uint id = 0x0; id < activeManager; id += 0x1)
                        {
                            backoffId.childVariable[(int)id] = new CommandServiceContextEditor();
                        }
                    }
                    else
                    {
                        CommandServiceContextEditor[] grownEntries = new CommandServiceContextEditor[(int)activeManager];
                        // The copy count is the smaller of the new size and the old count, so
                        // growing keeps every old entry and shrinking drops the tail. With an old
                        // count of 3 and a new size of 5, 3 entries are copied and 2 are created.
                        uint backoffSecs = Math.Min(activeManager, (uint)backoffId.activeMessage);
                        for (uint copyIndex = 0x0; copyIndex < backoffSecs; copyIndex += 0x1)
                        {
                            grownEntries[(int)copyIndex] = backoffId.childVariable[(int)copyIndex];
                        }

                        for (uint newIndex = backoffSecs; newIndex < activeManager; newIndex += 0x1)
                        {
                            grownEntries[(int)newIndex] = new CommandServiceContextEditor();
                        }

                        backoffId.childVariable = grownEntries;
                    }

                    // Both count fields follow the new size so that later resizes copy the right
                    // number of entries.
                    backoffId.managerInitialized = activeManager;
                    backoffId.activeMessage = activeManager;
                }
                else
                {
                    if (backoffId.childVariable == null)
                    {
                        // Without a declared count, the array starts with a single slot.
                        backoffId.activeMessage = 0x1;
                        backoffId.childVariable = new CommandServiceContextEditor[(int)backoffId.activeMessage];
                        for (uint entryIndex = 0x0; entryIndex < backoffId.activeMessage; entryIndex += 0x1)
                        {
                            backoffId.childVariable[(int)entryIndex] = new CommandServiceContextEditor();
                        }
                    }

                    // The array grows to lastPropStore+1 so the slot exists. With a count of 2 and
                    // lastPropStore 4, it becomes 5 slots: 0 to 1 are copied and 2 to 4 are
                    // created.
                    if (lastPropStore >= backoffId.activeMessage)
                    {
                        uint previousCount = (uint)backoffId.activeMessage;
                        backoffId.activeMessage = lastPropStore + 0x1;
                        CommandServiceContextEditor[] resizedEntries = new CommandServiceContextEditor[backoffId.activeMessage];

                        for (uint copyIndex = 0x0; copyIndex < previousCount; copyIndex += 0x1)
                        {
                            resizedEntries[(int)copyIndex] = backoffId.childVariable[(int)copyIndex];
                        }

                        for (uint newIndex = previousCount; newIndex < backoffId.activeMessage; newIndex += 0x1)
                        {
                            resizedEntries[(int)newIndex] = new CommandServiceContextEditor();
                        }

                        backoffId.childVariable = resizedEntries;
                    }
                }
            }

            return PaneManagerContextEditor.SaveLine(2713309) != 0;
        }

        /// <summary>
        /// Writes a tag into managerInitialized at offset activeMessage, then lets
        /// lineAvailable.currentName produce the body within childVariable-3 bytes. The total
        /// length comes back through lastPropStore.
        /// </summary>
        private bool SaveMemory(PartitionServiceContextEditor lineAvailable, byte[] managerInitialized,
            int activeMessage, out uint lastPropStore, uint childVariable, AddinTreeContextEditor messageCollection,
            VectorTypeContextEditor activeManager)
        {
            // Rejecting values below 3 here keeps the unsigned subtraction for messageLength from
            // wrapping.
            if (childVariable < 3)
            {
                activeManager.lastPropStore(IconConverterContextEditor.NavigateXmlFile(730612), new object[0]);
                lastPropStore = 0x2;
                return PaneManagerContextEditor.SaveLine(2713325) != 0;
            }

            AddinTreeContextEditor.managerInitialized(managerInitialized, activeMessage, 0x4A505254, (uint)0x01000000);
            activeMessage += 0x4;

            uint messageLength = childVariable - (uint)0x3;

            // Both kp values are copied into lineAvailable before currentName builds the body, so
            // the body reflects them.
            lineAvailable.om = kp.lineAvailable;
            lineAvailable.oo = kp.managerInitialized;

            ToolboxResolverContextEditor resolver = null;
            if (kp.managerInitialized == 0)
            {
                lineAvailable.os.lineAvailable.rootUri = 0x531C;
            }

            // lastPropStore is passed by ref, so it must be zeroed before currentName fills it in.
            lastPropStore = 0x0;
            if (!lineAvailable.currentName(ku, managerInitialized, activeMessage, ref lastPropStore, messageLength,
                    resolver, activeManager))
            {
                activeManager.lastPropStore(IconConverterContextEditor.NavigateXmlFile(730721), new object[0]);
                return PaneManagerContextEditor.SaveLine(2713357) != 0;
            }

            // Adds the 4-byte tag written earlier, so a body of 20 bytes is reported as 24. On
            // failure the value is left as currentName set it.
            lastPropStore = lastPropStore + (uint)0x4;

            return PaneManagerContextEditor.SaveLine(2713365) != 0;
        }

        /// <summary>
        /// Reads the body announced by CleanPackage into ks.dataHeader[ku].lineHeader, appending at
        /// reasonPosition. It also logs where the body lies into the kt slot chosen by
        /// CleanPackage.
        /// </summary>
        private bool AttachSymbol(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            // When categoryEnabled is set, the count is taken as sessionEnabled() minus 9.
            // Otherwise 9 is subtracted only from values of at least 9, so 20 becomes 11 and 5
            // stays 5.
            if (ko.categoryEnabled)
            {
                ko.childVariable = (uint)(lineAvailable.sessionEnabled() - (long)0x9);
            }
            else
            {
                if (ko.childVariable >= 0x9)
                {
                    ko.childVariable -= (uint)0x9;
                }
            }

            IconStackContextEditor iconStack = ks.dataHeader[(int)ku];
            // The flag starts false and turns true only when no bytes are expected, which skips
            // the read below.
            bool index = (byte)0x0 != 0;
            if (ko.childVariable != 0)
            {
                // The count must fit within sessionEnabled() and must not exceed 0x4000000
                // (67,108,864) bytes.
                if (ko.childVariable > lineAvailable.sessionEnabled())
                {
                    managerInitialized.lastPropStore(IconConverterContextEditor.NavigateXmlFile(730760), new object[0]);
                    return PaneManagerContextEditor.SaveLine(2713389) != 0;
                }

                if (ko.childVariable > (uint)0x4000000)
                {
                    managerInitialized.lastPropStore(IconConverterContextEditor.NavigateXmlFile(730869), new object[0]);
                    return PaneManagerContextEditor.SaveLine(2713401) != 0;
                }

                if (iconStack.lineHeader == null)
                {
                    iconStack.lineHeader = new byte[(int)(ko.childVariable + (uint)0x1)];
                }
                else
                {
                    // The room check subtracts the count from the SaveLine limit instead of adding
                    // it to reasonPosition.
                    if (iconStack.reasonPosition >
                        (uint)(PaneManagerContextEditor.SaveLine(2713409) - (int)ko.childVariable))
                    {
                        managerInitialized.lastPropStore(IconConverterContextEditor.NavigateXmlFile(731017), new object[0]);
                        return PaneManagerContextEditor.SaveLine(2713417) != 0;
                    }

                    // The buffer grows by copying: with 100 bytes held and 50 more expected, a
                    // 152-byte array is made and the first 100 bytes are copied over.
                    byte[] grownHeader = new byte[(uint)(iconStack.reasonPosition + ko.childVariable + (uint)0x2)];
                    Buffer.BlockCopy(iconStack.lineHeader, 0x0, grownHeader, 0x0, (int)iconStack.reasonPosition);
                    iconStack.lineHeader = grownHeader;
                }
            }
            else
            {
                index = (byte)0x1 != 0;
            }

            if (kt != null)
            {
                // The start position is logHeader() minus 9 and the end is start + count + 8. With
                // logHeader 1009 and a count of 50, that gives 1000 and 1058.
                long activeObject = (lineAvailable.logHeader() - 0x9);
                PackageQueueContextEditor backoffId = kt.addressAvailable[(int)ku];
                uint entryIndex = (uint)backoffId.lastPropStore;
                // Indexing by backoffId.lastPropStore relies on CleanPackage having sized this
                // ku's slot array while kt was non-null.
                backoffId.childVariable[(int)entryIndex].managerInitialized = activeObject;
                backoffId.childVariable[(int)entryIndex].activeMessage =
                    activeObject + ko.childVariable + (uint)0x8;
                kt.managerInitialized(ku, 0x9, activeObject, ko.childVariable + (uint)0x8);
            }

            uint bytesRead = 0;
            if (!index)
            {
                bytesRead = lineAvailable.rootUri(iconStack.lineHeader, (int)iconStack.reasonPosition,
                    (uint)ko.childVariable, managerInitialized);
            }

            // For a zero count nothing is read, so 0 equals 0 and the second value is chosen.
            if (bytesRead != ko.childVariable)
            {
                ko.lineAvailable = 0x4B75;
            }
            else
            {
                ko.lineAvailable = 0x4B70;
            }

            // The position advances only by what actually arrived, so a short read appends just
            // those bytes.
            iconStack.reasonPosition += bytesRead;

            return PaneManagerContextEditor.SaveLine(2713465) != 0;
        }

        /// <summary>
        /// Builds a record in kp.lockMap for entry managerInitialized of index lineAvailable and
        /// sends coordPointer bytes from offset 0 through lastPropStore.
        /// </summary>
        private bool CleanOptions(uint lineAvailable, uint managerInitialized, uint activeMessage,
            AddinTreeContextEditor lastPropStore, VectorTypeContextEditor childVariable)
        {
            uint activeManager;
            // The index field is 1 byte when the count is 9 or less, and 2 bytes otherwise.
            // SaveComponent uses the same rule with kq.gk.
            if (activeMessage <= 0x9)
            {
                activeManager = 0x1;
            }
            else
            {
                activeManager = 0x2;
            }

            // With a 1-byte index, coordPointer is 11 and the length byte written next is 8.
            uint coordPointer = (uint)0xA + activeManager;

            byte[] contextSwitch = kp.lockMap;
            int addressManager = 0x21 - 0x1D;
            // Order from offset 4: the tag, one length byte, the index in width bytes, the byte
            // 0x21, then the stored rootUri byte.
            AddinTreeContextEditor.managerInitialized(contextSwitch, addressManager, (uint)0x4A504D44, (uint)0x01000000);
            addressManager += 0x4;

            AddinTreeContextEditor.managerInitialized(contextSwitch, addressManager, coordPointer - (uint)0x3, 0x1);
            addressManager += 0x1;

            AddinTreeContextEditor.managerInitialized(contextSwitch, addressManager, managerInitialized, activeManager);
            addressManager += (int)activeManager;

            contextSwitch[addressManager++] = (byte)0x21;

            // Reads back the qa rootUri value that SaveComponent stores.
            ComponentDictionaryContextEditor installBase = ks.dataHeader[(int)lineAvailable].qa[(int)managerInitialized];
            contextSwitch[addressManager++] = (byte)installBase.rootUri;

            if (lastPropStore.currentName(contextSwitch, 0x0, coordPointer, childVariable) != coordPointer)
            {
                return PaneManagerContextEditor.SaveLine(2713529) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2713533) != 0;
        }

        /// <summary>
        /// Parses a record that sets one qa entry's rootUri byte. The index width follows kq.gk by
        /// the same 9-or-less rule as CleanOptions.
        /// </summary>
        private bool SaveComponent(byte[] lineAvailable, uint managerInitialized,
            VectorTypeContextEditor activeMessage)
        {
            uint messageCollection = kq.gk;
            uint activeManager;
            if (messageCollection <= 0x9)
            {
                activeManager = 0x1;
            }
            else
            {
                activeManager = 0x2;
            }

            // The length must be exactly 8 plus the width, so 9 or 10 bytes.
            if (managerInitialized != (0x8 + activeManager))
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(731183), new object[0]);
                return PaneManagerContextEditor.SaveLine(2713557) != 0;
            }

            int addressManager = 0x21 - 0x1D;

            uint lastPropStore;
            // With kq.gk 12 the width is 2, so the index comes from bytes 4 to 5, byte 6 is
            // skipped and the value is read from byte 7.
            AddinTreeContextEditor.activeMessage(lineAvailable, addressManager, out lastPropStore, activeManager);
            addressManager += (int)activeManager;

            addressManager++;

            // The index must be below kq.gk.
            if (lastPropStore >= messageCollection)
            {
                activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(731234), new object[]
                {
                    lastPropStore,
                    messageCollection
                });
                return PaneManagerContextEditor.SaveLine(2713581) != 0;
            }

            // The target entry depends on ko.lineAvailable: at 0x4F00 it is ks.dataHeader[ku],
            // otherwise it is ko.managerInitialized.
            IconStackContextEditor iconStack = (ko.lineAvailable == 0x4F00) ? ks.dataHeader[(int)ku] : ko.managerInitialized;
            iconStack.qa[(int)lastPropStore].rootUri = lineAvailable[addressManager];
            return PaneManagerContextEditor.SaveLine(2713589) != 0;
        }

        /// <summary>
        /// Writes a tag at offset 4 of kp.lockMap, sends the first 9 bytes, and only then calls
        /// categoryEnabled. Either failure ends the method early.
        /// </summary>
        private bool CleanAssistant(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            AddinTreeContextEditor.managerInitialized(kp.lockMap, 0x21 - 0x1D, 0x4A504D44, (uint)0x01000000);
            if (lineAvailable.currentName(kp.lockMap, 0x0, 0x9, managerInitialized) != 0x9)
            {
                return PaneManagerContextEditor.SaveLine(2713617) != 0;
            }

            if (!lineAvailable.categoryEnabled(managerInitialized))
            {
                return PaneManagerContextEditor.SaveLine(2713621) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2713625) != 0;
        }

        /// <summary>
        /// Runs in a fixed order: PublishNode, then CleanSolution for each of the windowSet
        /// pathCount entries, then ClearWindow for each of the childContainer lastUrl entries, then
        /// GenerateBuilder. The first failure stops the rest.
        /// </summary>
        private bool SelectMenu(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            if (!PublishNode(lineAvailable, managerInitialized))
            {
                return PaneManagerContextEditor.SaveLine(2713629) != 0;
            }

            IconStackContextEditor iconStack = ks.dataHeader[(int)ku];
            for (uint activeManager = 0x0; activeManager < iconStack.windowSet; activeManager += 0x1)
            {
                if (!CleanSolution(iconStack.pathCount[(int)activeManager], lineAvailable, managerInitialized))
                {
                    return PaneManagerContextEditor.SaveLine(2713637) != 0;
                }
            }

            for (uint messageCollection = 0x0; messageCollection < iconStack.childContainer; messageCollection += 0x1)
            {
                PathStackContextEditor coordPointer = iconStack.lastUrl[(int)messageCollection];
                if (!ClearWindow(coordPointer, lineAvailable, managerInitialized))
                {
                    return PaneManagerContextEditor.SaveLine(2713649) != 0;
                }
            }

            if (!GenerateBuilder(lineAvailable, managerInitialized))
            {
                return PaneManagerContextEditor.SaveLine(2713657) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2713661) != 0;
        }

        private void DetachForm(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized)
        {
            // Forwards to AttachSelection, which delivers its out value straight into
            // kp.messageCollection.
            AttachSelection(ks, out kp.messageCollection, kq, managerInitialized);
        }

        /// <summary>
        /// Reads fixed-size records until one whose entry type is nonzero. The loop ends only by
        /// that break or by an error return.
        /// </summary>
        private bool ResolveXmlFile(AddinTreeContextEditor lineAvailable, out uint managerInitialized,
            VectorTypeContextEditor activeMessage)
        {
            // The out value is set first so the error returns leave it at 0.
            managerInitialized = 0x0;
            activeMessage.activeMessage(IconConverterContextEditor.NavigateXmlFile(731351), new object[0]);
            ProjectDictionaryContextEditor dictionaryEntry = null;
            uint messageCollection = 0x0;

            while (true)
            {
                // Each pass must read exactly 0x45 (69) bytes into ko.activeMessage.
                if (lineAvailable.rootUri(ko.activeMessage, PaneManagerContextEditor.SaveLine(2713677),
                        (uint)PaneManagerContextEditor.SaveLine(2713681), activeMessage) != 0x45)
                {
                    activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(718226), new object[0]);
                    return PaneManagerContextEditor.SaveLine(2713693) != 0;
                }

                uint activeManager = AddinTreeContextEditor.childVariable(ko.activeMessage,
                    PaneManagerContextEditor.SaveLine(2713697));
                if (activeManager >= (uint)0x0)
                {
                    dictionaryEntry = childVariable(activeManager);
                    // The looked-up entry's mask must share at least one bit with
                    // ko.lineAvailable.
                    if ((ko.lineAvailable & dictionaryEntry.managerInitialized) == 0)
                    {
                        activeMessage.lastPropStore(IconConverterContextEditor.NavigateXmlFile(718434),
                            new object[0]);
                        return PaneManagerContextEditor.SaveLine(2713709) != 0;
                    }

                    // An entry type of 0 counts the record and reads the next one. A type of 1
                    // stops at once. Any other type first notifies kt, when present, and then
                    // stops.
                    if (dictionaryEntry.lineAvailable != 0)
                    {
                        if (dictionaryEntry.lineAvailable == 0x1)
                        {
                            break;
                        }

                        if (kt != null)
                        {
                            kt.activeMessage(0x45,
                                (uint)lineAvailable.logHeader() -
                                messageCollection, messageCollection);
                        }
                        break;
                    }

                    // Grows by 4 per skipped record, so after three skipped records it is 12.
                    messageCollection += 0x4;
                }
            }

            // The value returned is the nonzero entry type that ended the loop.
            managerInitialized = dictionaryEntry.lineAvailable;

            return PaneManagerContextEditor.SaveLine(2713725) != 0;
        }

        /// <summary>
        /// Builds a record in kp.lockMap from one TreeNodeFactoryContextEditor and sends it through
        /// managerInitialized.
        /// </summary>
        private bool CleanSolution(TreeNodeFactoryContextEditor lineAvailable, AddinTreeContextEditor managerInitialized,
            VectorTypeContextEditor activeMessage)
        {
            // The total is 41 plus the payload length, so a 10-byte payload gives 51.
            uint messageCollection = 0x29 + lineAvailable.childVariable;
            if (messageCollection > kp.rootUri)
            {
                // kp.lockMap is read only after SaveMenu has had its chance to run with the new
                // total.
                SaveMenu(messageCollection);
            }

            byte[] activeManager = kp.lockMap;
            int trackContext = 0x21 - 0x1D;
            // Order from offset 4: the tag, a length byte (total minus 3), a zero byte, the flags
            // byte, another zero byte, then the payload from offset 12.
            AddinTreeContextEditor.managerInitialized(activeManager, trackContext, (uint)0x4A504D4F, (uint)0x01000000);
            trackContext += 0x4;
            AddinTreeContextEditor.managerInitialized(activeManager, trackContext, messageCollection - (uint)0x3, 0x1);
            trackContext += 0x1;
            AddinTreeContextEditor.managerInitialized(activeManager, trackContext, (uint)0x0, 0x1);
            trackContext += 0x1;
            // The low 4 bits come from activeMessage, managerInitialized is shifted left by 4 and
            // lineAvailable by 6. For 5, 2 and 1 this gives 5 | 32 | 64 = 101.
            int flags = ((int)lineAvailable.activeMessage & 0x0f) | ((int)lineAvailable.managerInitialized << 0x4) |
                        ((int)lineAvailable.lineAvailable << 0x6);
            AddinTreeContextEditor.managerInitialized(activeManager, trackContext, (uint)flags, 0x1);
            trackContext += 0x1;

            AddinTreeContextEditor.managerInitialized(activeManager, trackContext, 0x0, 0x1);
            trackContext += 0x1;

            // Copying starts at index 1 of the source, so its first byte is left out.
            Buffer.BlockCopy(lineAvailable.lastPropStore, 0x1, activeManager, trackContext,
                (int)lineAvailable.childVariable);

            // Success requires currentName to report exactly the total length.
            if (managerInitialized.currentName(activeManager, 0x0, messageCollection, activeMessage) != messageCollection)
            {
                return PaneManagerContextEditor.SaveLine(2713813) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2713817) != 0;
        }
    }
}
