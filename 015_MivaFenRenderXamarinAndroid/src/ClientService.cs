/*
 * Interprets a glyph's CFF Type 2 charstring bytes into an outline path. SelectQueue maps and
 * checks the glyph index, fetches the glyph's bytes from the FunctionDesigner, and runs
 * UpdateDialog over them with a fresh ReferenceQueue of operands and a stem count held by
 * reference. UpdateDialog decodes each number into the queue and sends each operator byte to a
 * private handler. Drawing handlers take their operands from the queue and call the
 * ExtensibleGraphicPath, arithmetic handlers push results back, and subroutine and composite
 * handlers fetch more bytes and recurse into UpdateDialog. The recursion depth in callDepth and
 * the 64 storage slots in lastCaption are instance state shared by all these calls, so one
 * instance cannot interpret two glyphs at once. After interpretation the path gets a transform
 * matrix, and its result is added to the returned GlyphDefinition.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ClientService
    {
        private byte[] reasonCount;

        /// <summary>
        /// Supplies glyph bytes (ResolveStream), subroutine bytes (UpdateDirectory, Select), glyph
        /// index mapping and the font matrices. It is set once in the constructor.
        /// </summary>
        private FunctionDesigner nextNames;
        /// <summary>
        /// Storage slots written by PublishConnection and read by ViewDevice; indices outside 0..63
        /// are ignored. The array is allocated once and never cleared here, so values stay from one
        /// glyph to the next.
        /// </summary>
        private double[] lastCaption;

        /// <summary>
        /// With the check in UpdateDialog, the top-level call plus at most 10 nested calls run. A
        /// call made at depth 11 returns before reading any byte.
        /// </summary>
        private const int MaxSubrNesting = 10;
        /// <summary>
        /// Current nesting of UpdateDialog. SelectQueue resets it to 0 before each glyph, so a
        /// depth left high by an exception does not carry over to the next glyph.
        /// </summary>
        private int callDepth;

        internal ClientService(FunctionDesigner reasonCount)
        {
            nextNames = reasonCount;
            this.reasonCount = new byte[32];
            // Sixty-four slots bound the indices accepted by PublishConnection and ViewDevice.
            lastCaption = new double[64];
        }

        /// <summary>
        /// Builds the GlyphDefinition for a glyph index, drawing into the given path. An empty
        /// GlyphDefinition comes back when the index maps to 0, is out of range, has no bytes, or
        /// interpretation throws. Otherwise the path's NavigatePackage result is added to
        /// UpdateCondition.
        /// </summary>
        internal GlyphDefinition SelectQueue(int reasonCount, ExtensibleGraphicPath nextNames)
        {
            GlyphDefinition windowSize = new GlyphDefinition();

            bool checkRange = true;

            // When firstKeywords is not ushort.MaxValue and ViewBookmark has a table, the index is
            // first remapped through ViewBookmark.UpdateDialog, and the RegisterPackage bound
            // check below is skipped.
            if (this.nextNames.DisconnectTemplate.firstKeywords != (ushort.MaxValue))
            {
                if (this.nextNames.ViewBookmark.lastCaption != null)
                {
                    // Index 0 passes through unmapped; a nonzero index that maps to 0 yields an
                    // empty glyph.
                    if (reasonCount != 0)
                    {
                        reasonCount = this.nextNames.ViewBookmark.UpdateDialog((ushort) reasonCount);
                        if (reasonCount == 0)
                        {
                            return windowSize;
                        }
                    }

                    checkRange = false;
                }
            }

            // Without the remap, an index at or above RegisterPackage gives an empty glyph; for
            // example, 500 when RegisterPackage is 500.
            if (checkRange && reasonCount >= this.nextNames.RegisterPackage)
            {
                return windowSize;
            }

            // A null result means there are no bytes for this index, and the empty glyph is
            // returned.
            byte[] connectOld = this.nextNames.ResolveStream(reasonCount);

            if (connectOld != null)
            {
                // This value is handed to UpdateDialog and then on to NavigatePackage, which
                // passes it to UpdateDirectory whenever a subroutine is called.
                int connectNew = this.nextNames.CopyPartition(reasonCount);

                // Stem count for the glyph, starting at 0. The hint mask handlers use it to size
                // their mask bytes, and subroutines add to it by reference.
                int windowEnabled = 0;

                var referenceQueue = new ReferenceQueue();

                nextNames.SortDevice();

                try
                {
                    callDepth = 0;
                    UpdateDialog(connectOld, connectNew, referenceQueue, ref windowEnabled, nextNames);

                    // The template matrix is the default. A non-null matrix on the first
                    // ExtractAspect entry either multiplies into it or replaces it, depending on
                    // handlerPosition.
                    PdfMatrix contextTargets = this.nextNames.DisconnectTemplate.idAvailable;

                    if (this.nextNames.ExtractAspect != null)
                    {
                        if (this.nextNames.ExtractAspect.Count > 0)
                        {
                            StoreList format = this.nextNames.ExtractAspect[0];

                            if (format != null && format.idAvailable != null)
                            {
                                if (this.nextNames.DisconnectTemplate.handlerPosition)
                                {
                                    // Multiply is applied to a new PdfMatrix built from the
                                    // template one, not to the object held by DisconnectTemplate.
                                    contextTargets = new PdfMatrix(contextTargets);
                                    contextTargets.Multiply(format.idAvailable);
                                }
                                else
                                {
                                    contextTargets = format.idAvailable;
                                }
                            }
                        }
                    }

                    // The path receives its own PdfMatrix built from the chosen matrix.
                    PdfMatrix showNumber = new PdfMatrix(contextTargets);
                    nextNames.BuildAspect(showNumber);

                    // This line runs only when interpretation finishes without an exception, so a
                    // partly drawn outline is never added.
                    windowSize.UpdateCondition.Add(nextNames.NavigatePackage());
                }
                catch
                {

                }
            }

            return windowSize;
        }

        /// <summary>
        /// Runs one byte sequence, either a glyph's bytes or a subroutine's, pushing numbers onto
        /// the queue and dispatching operators. The int parameter travels unchanged into subroutine
        /// and composite calls. The stem count is shared with them by reference, so stems declared
        /// in a subroutine count toward the caller's hint masks.
        /// </summary>
        private void UpdateDialog(byte[] reasonCount, int nextNames, ReferenceQueue lastCaption, ref int windowEnabled, ExtensibleGraphicPath lineHeader)
        {
            // Marks that an extra leading operand may still be present. It is local to this call,
            // so each subroutine run starts with it set again. Only the handlers that receive it
            // by reference can clear it.
            bool addDialog = true;
            int startValue = 0;

            double updateTotal = 0;

            if (callDepth > MaxSubrNesting)
            {
                return;
            }

            callDepth++;

            for (int outputPosix = 0; outputPosix < reasonCount.Length; outputPosix++)
            {
                // Each byte either starts a number or is an operator. Multi-byte numbers and
                // escapes advance outputPosix past the extra bytes they read.
                startValue = reasonCount[outputPosix];
 
                // One-byte number: the byte minus 139. So 32 gives -107, 139 gives 0 and 246 gives
                // 107.
                if (startValue >= 32 && startValue <= 246)
                {
                    updateTotal = startValue - 139;
                    lastCaption.IncreaseRegistry(updateTotal);
                }
                else if (startValue >= 247 && startValue <= 250)
                {
                    // Two-byte positive number. Bytes 247, 0 give 0*256 + 0 + 108 = 108, and bytes
                    // 250, 255 give 3*256 + 255 + 108 = 1131.
                    int suggestedExtension = reasonCount[outputPosix + 1];
                    updateTotal = ((startValue - 247) * 256) + suggestedExtension + 108;
                    lastCaption.IncreaseRegistry(updateTotal);
                    outputPosix++;
                }
                else if (startValue >= 251 && startValue <= 254)
                {
                    int refreshTitle = reasonCount[outputPosix + 1];
                    // Mirror of the previous range: bytes 251, 0 give -108 and bytes 254, 255 give
                    // -1131.
                    updateTotal = -(startValue - 251) * 256 - refreshTitle - 108;
                    lastCaption.IncreaseRegistry(updateTotal);
                    outputPosix++;
                }
                else
                {
                    switch (startValue)
                    {
                        // These operator bytes are skipped without touching the queue, so any
                        // operands pushed before them stay for the next operator.
                        case 2:
                        case 9:
                        case 11:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            continue;

                        case 255:

                            // Fixed-point number over the next four bytes. The first two form a
                            // signed 16-bit integer part and the last two a fraction over 65536.
                            // Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5, and FF FF 00 00 give
                            // -1.
                            int valid = (short)((reasonCount[outputPosix + 1] << 8) + reasonCount[outputPosix + 2]);
                            int cancelValue = (reasonCount[outputPosix + 3] << 8) + reasonCount[outputPosix + 4];

                            updateTotal = valid + ((float)cancelValue / 0x10000);
                            lastCaption.IncreaseRegistry(updateTotal);
                            outputPosix += 4;

                            break;

                        case 28:

                            // Signed 16-bit number from the next two bytes; through the short
                            // cast, FF FE gives -2.
                            updateTotal = (short)((reasonCount[outputPosix + 1] << 8) + reasonCount[outputPosix + 2]);

                            lastCaption.IncreaseRegistry(updateTotal);
                            outputPosix += 2;

                            break;

                        case 1:

                            // Bytes 1 and 18 both go to IncreaseRegistry, and bytes 3 and 23 go to
                            // BuildDomain. All four count one stem per operand pair.
                            IncreaseRegistry(lastCaption, ref windowEnabled, ref addDialog);

                            break;

                        case 3:

                            BuildDomain(lastCaption, ref windowEnabled, ref addDialog);

                            break;

                        case 4:

                            // Among the drawing handlers, only 4, 21 and 22 receive the flag, so
                            // only they can take an extra leading operand.
                            UnregisterMethod(lastCaption, lineHeader, ref addDialog);

                            break;

                        case 5:

                            SaveReference(lastCaption, lineHeader);

                            break;

                        case 6:

                            SortDevice(lastCaption, lineHeader);

                            break;

                        case 7:

                            OpenContext(lastCaption, lineHeader);

                            break;

                        case 8:

                            SaveProject(lastCaption, lineHeader);

                            break;

                        case 10:

                            // Subroutine call. The glyph-level value in nextNames chooses what
                            // UpdateDirectory returns, and the stem count keeps running inside the
                            // nested run.
                            NavigatePackage(nextNames, lastCaption, ref windowEnabled, lineHeader);

                            break;


                        case 12:
                            // Escape: the next byte chooses the operator, and outputPosix is
                            // advanced past it after the inner switch. A second byte not listed is
                            // consumed with no effect.
                            byte referencePriority = reasonCount[outputPosix + 1];

                            switch (referencePriority)
                            {
                                case 3:
                                    DisconnectBitmap(lastCaption);
                                    break;
                                case 4:
                                    FindPage(lastCaption);
                                    break;
                                case 5:
                                    FreeImage(lastCaption);
                                    break;
                                case 9:
                                    QuoteLine(lastCaption);
                                    break;
                                case 10:
                                    DisposeEmulator(lastCaption);
                                    break;
                                case 11:
                                    CheckAssistant(lastCaption);
                                    break;
                                case 12:
                                    CleanNetwork(lastCaption);
                                    break;
                                case 14:
                                    ExtractSelection(lastCaption);
                                    break;
                                case 15:
                                    AllocateStub(lastCaption);
                                    break;
                                case 18:
                                    FormatEditor(lastCaption);
                                    break;
                                case 20:
                                    PublishConnection(lastCaption);
                                    break;
                                case 21:
                                    ViewDevice(lastCaption);
                                    break;
                                case 22:
                                    CloneCommand(lastCaption);
                                    break;
                                case 23:
                                    OpenVector(lastCaption);
                                    break;
                                case 24:
                                    TestNetwork(lastCaption);
                                    break;
                                case 26:
                                    GenerateAction(lastCaption);
                                    break;
                                case 27:
                                    SearchReference(lastCaption);
                                    break;
                                case 28:
                                    SortTreeNode(lastCaption);
                                    break;
                                case 29:
                                    ConnectStub(lastCaption);
                                    break;
                                case 30:
                                    ShowRegistry(lastCaption);
                                    break;
                                case 34:
                                    HideProcess(lastCaption, lineHeader);
                                    break;
                                case 35:
                                    RebuildOutline(lastCaption, lineHeader);
                                    break;
                                case 36:
                                    ListStream(lastCaption, lineHeader);
                                    break;
                                case 37:
                                    OpenMenuItem(lastCaption, lineHeader);
                                    break;
                            }
                            outputPosix++;
                            break;

                        case 14:
                            // Interpretation continues after this handler returns; the loop stops
                            // only at the end of the bytes.
                            DisableActivity(nextNames, lastCaption, ref windowEnabled, lineHeader);
                            break;

                        case 18:
                            IncreaseRegistry(lastCaption, ref windowEnabled, ref addDialog);
                            break;

                        case 19:
                            // The handler returns how many mask bytes follow the operator. They
                            // are skipped here so they are not read as numbers or operators.
                            outputPosix += ListMenuItem(lastCaption, ref windowEnabled, ref addDialog);
                            break;

                        case 20:
                            outputPosix += BuildAspect(lastCaption, ref windowEnabled, ref addDialog);
                            break;

                        case 21:
                            EditPartition(lastCaption, lineHeader, ref addDialog);
                            break;

                        case 22:
                            SplitMenu(lastCaption, lineHeader, ref addDialog);
                            break;

                        case 23:
                            BuildDomain(lastCaption, ref windowEnabled, ref addDialog);
                            break;

                        case 24:
                            IncreaseGroup(lastCaption, lineHeader);
                            break;

                        case 25:
                            IncreaseConfig(lastCaption, lineHeader);
                            break;

                        case 26:
                            ClearPlugin(lastCaption, lineHeader);
                            break;

                        case 27:
                            CleanPackage(lastCaption, lineHeader);
                            break;

                        case 29:
                            // Works like byte 10, but fetches through Select and does not use the
                            // glyph-level value.
                            IncreaseDialog(nextNames, lastCaption, ref windowEnabled, lineHeader);
                            break;
                        case 30:
                            RegisterResource(lastCaption, lineHeader);
                            break;

                        case 31:
                            TestIcon(lastCaption, lineHeader);
                            break;

                        default:
                            // Any other byte, such as 0, is ignored in the same way as the list
                            // above.
                            continue;
                    }
                }
            }

            // This line is not reached when a handler throws; SelectQueue's reset of callDepth
            // covers that case.
            callDepth--;
        }

        /// <summary>
        /// Counts stem pairs: each iteration adds one to the stem count and takes two values with
        /// ListMenuItem until the queue is empty. While the flag is still set, an odd count means
        /// one extra leading value, which is taken with BuildAspect and not used. For example, 5
        /// operands give one unused value and 2 stems.
        /// </summary>
        private void IncreaseRegistry(ReferenceQueue reasonCount, ref int nextNames, ref bool lastCaption)
        {
            if (lastCaption && reasonCount.UpdateDialog % 2 == 1)
            {
                double processValue = reasonCount.BuildAspect();
                lastCaption = false;
            }

            while (reasonCount.UpdateDialog > 0)
            {
                nextNames++;

                reasonCount.ListMenuItem();
                double fileAction = reasonCount.ListMenuItem();
            }
        }

        /// <summary>
        /// Uses the same counting as IncreaseRegistry. It serves bytes 3 and 23, and the hint mask
        /// handlers call it for operands left before the mask.
        /// </summary>
        private void BuildDomain(ReferenceQueue reasonCount, ref int nextNames, ref bool lastCaption)
        {
            if (lastCaption && reasonCount.UpdateDialog % 2 == 1)
            {
                double systemName = reasonCount.BuildAspect();
                lastCaption = false;
            }

            while (reasonCount.UpdateDialog > 0)
            {
                nextNames++;

                double deviceDigit = reasonCount.ListMenuItem();
                double barUpdate = reasonCount.ListMenuItem();
            }
        }

        /// <summary>
        /// Hint mask operator. Leftover operands are first counted as stems, then the mask length
        /// is ceil(stems / 8) bytes: 9 stems give (9 - 1) / 8 + 1 = 2, and 0 stems give 0. The
        /// queue then goes to EditPartition, and the byte count is returned for UpdateDialog to
        /// skip.
        /// </summary>
        private int ListMenuItem(ReferenceQueue reasonCount, ref int nextNames, ref bool lastCaption)
        {
            int clearStatus = 0;

            if (reasonCount.UpdateDialog > 0)
            {
                BuildDomain(reasonCount, ref nextNames, ref lastCaption);
            }

            if (nextNames > 0)
            {
                clearStatus = (nextNames - 1) / 8 + 1;
            }

            reasonCount.EditPartition();

            return clearStatus;
        }

        /// <summary>
        /// Identical to ListMenuItem. It serves byte 20, while ListMenuItem serves byte 19.
        /// </summary>
        private int BuildAspect(ReferenceQueue reasonCount, ref int nextNames, ref bool lastCaption)
        {
            int verifyState = 0;

            if (reasonCount.UpdateDialog > 0)
            {
                BuildDomain(reasonCount, ref nextNames, ref lastCaption);
            }

            if (nextNames > 0)
            {
                verifyState = (nextNames - 1) / 8 + 1;
            }

            reasonCount.EditPartition();

            return verifyState;
        }

        /// <summary>
        /// Two-value move. While the flag is set, an odd count means an extra leading value, which
        /// is taken and not used. The next two values then go to RegisterResource as x and y, so 3
        /// operands pass only two of them.
        /// </summary>
        private void EditPartition(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames, ref bool lastCaption)
        {
            if (lastCaption)
            {
                if (reasonCount.UpdateDialog % 2 == 1)
                {
                    double releaseType = reasonCount.BuildAspect();
                    lastCaption = false;
                }
            }

            double deviceType = reasonCount.BuildAspect();
            double nextQueue = reasonCount.BuildAspect();

            nextNames.RegisterResource(deviceType, nextQueue);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// One-value move along x. Its normal operand count is 1, so here an even count signals the
        /// extra leading value. The single value is passed as (value, 0).
        /// </summary>
        private void SplitMenu(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames, ref bool lastCaption)
        {
            if (lastCaption)
            {
                if (reasonCount.UpdateDialog % 2 == 0)
                {
                    double singleNumber = reasonCount.BuildAspect();
                    lastCaption = false;
                }
            }

            double syncResult = reasonCount.BuildAspect();

            nextNames.RegisterResource(syncResult, 0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Mirror of SplitMenu: the single value is passed as (0, value), and an even count again
        /// signals the extra leading value.
        /// </summary>
        private void UnregisterMethod(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames, ref bool lastCaption)
        {
            if (lastCaption)
            {
                if (reasonCount.UpdateDialog % 2 == 0)
                {
                    double teardownMode = reasonCount.BuildAspect();
                    lastCaption = false;
                }
            }

            double blockSize = reasonCount.BuildAspect();

            nextNames.RegisterResource(0, blockSize);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Draws one segment through RebuildOutline for each pair of values while at least two
        /// remain. A single leftover value is not drawn and goes to EditPartition.
        /// </summary>
        private void SaveReference(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            while (reasonCount.UpdateDialog >= 2)
            {
                double refreshInterval = reasonCount.BuildAspect();
                double dirtyValue = reasonCount.BuildAspect();

                nextNames.RebuildOutline(refreshInterval, dirtyValue);
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Alternating axis segments. With an odd count, the first value is a (dx, 0) segment, then
        /// pairs give (0, dy), (dx, 0). With an even count, pairs give (dx, 0), (0, dy). For 3
        /// operands a, b, c taken in that order, the result is (a, 0), (0, b), (c, 0).
        /// </summary>
        private void SortDevice(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            if (reasonCount.UpdateDialog % 2 == 1)
            {
                double fileAction = reasonCount.BuildAspect();
                nextNames.RebuildOutline(fileAction, 0);

                while (reasonCount.UpdateDialog > 0)
                {
                    double initializeLength = reasonCount.BuildAspect();
                    nextNames.RebuildOutline(0, initializeLength);

                    fileAction = reasonCount.BuildAspect();
                    nextNames.RebuildOutline(fileAction, 0);
                }
            }

            // After the odd branch the queue is empty, so this loop draws only for an even count.
            while (reasonCount.UpdateDialog > 0)
            {
                double windowFirst = reasonCount.BuildAspect();
                nextNames.RebuildOutline(windowFirst, 0);

                double copyData = reasonCount.BuildAspect();
                nextNames.RebuildOutline(0, copyData);
            }
        }

        /// <summary>
        /// Same shape as SortDevice with the axes swapped, so the first segment is vertical.
        /// </summary>
        private void OpenContext(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            if (reasonCount.UpdateDialog % 2 == 1)
            {
                double windowValid = reasonCount.BuildAspect();

                nextNames.RebuildOutline(0, windowValid);

                while (reasonCount.UpdateDialog > 0)
                {
                    windowValid = reasonCount.BuildAspect();
                    nextNames.RebuildOutline(windowValid, 0);

                    windowValid = reasonCount.BuildAspect();
                    nextNames.RebuildOutline(0, windowValid);
                }
            }

            while (reasonCount.UpdateDialog > 0)
            {
                double createNeeded = reasonCount.BuildAspect();
                nextNames.RebuildOutline(0, createNeeded);

                double syncInterval = reasonCount.BuildAspect();
                nextNames.RebuildOutline(syncInterval, 0);
            }
        }

        /// <summary>
        /// Draws one curve through DisableActivity for each group of six values. Fewer than six
        /// leftover values are not drawn.
        /// </summary>
        private void SaveProject(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            while (reasonCount.UpdateDialog >= 6)
            {
                double loadValue = reasonCount.BuildAspect();
                double bottomEnabled = reasonCount.BuildAspect();
                double renderType = reasonCount.BuildAspect();
                double callbackPriority = reasonCount.BuildAspect();
                double windowCaption = reasonCount.BuildAspect();
                double buttonValue = reasonCount.BuildAspect();

                nextNames.DisableActivity(loadValue, bottomEnabled, renderType, callbackPriority, windowCaption, buttonValue);
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Draws curves from groups of six while at least eight values remain, then one final line
        /// from the last two. With 14 operands: a curve (8 left), a curve (2 left), then the line.
        /// </summary>
        private void IncreaseGroup(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            while (reasonCount.UpdateDialog >= 8)
            {
                double activatedMode = reasonCount.BuildAspect();
                double canceledMode = reasonCount.BuildAspect();
                double findingType = reasonCount.BuildAspect();
                double stubValue = reasonCount.BuildAspect();
                double closeEnabled = reasonCount.BuildAspect();
                double handleProperty = reasonCount.BuildAspect();

                nextNames.DisableActivity(activatedMode, canceledMode, findingType, stubValue, closeEnabled, handleProperty);
            }

            double indexValue = reasonCount.BuildAspect();
            double pageData = reasonCount.BuildAspect();

            nextNames.RebuildOutline(indexValue, pageData);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Draws lines from pairs while at least eight values remain, then one closing curve from
        /// six. With 10 operands: a line (8 left), a line (6 left), then the curve.
        /// </summary>
        private void IncreaseConfig(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            while (reasonCount.UpdateDialog >= 8)
            {
                double connectFound = reasonCount.BuildAspect();
                double unregisterNumber = reasonCount.BuildAspect();

                nextNames.RebuildOutline(connectFound, unregisterNumber);
            }

            double splitPage = reasonCount.BuildAspect();
            double enableFlag = reasonCount.BuildAspect();
            double containerValue = reasonCount.BuildAspect();
            double disableIndex = reasonCount.BuildAspect();
            double allocateValue = reasonCount.BuildAspect();
            double exportContainer = reasonCount.BuildAspect();

            nextNames.DisableActivity(splitPage, enableFlag, containerValue, disableIndex, allocateValue, exportContainer);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Draws curves from groups of four, placed in slots 2, 3, 4 and 6 of DisableActivity, with
        /// slot 5 at 0. An odd count supplies one leading value that fills slot 1 of the first
        /// curve only; it is reset to 0 afterwards. Operands e, a, b, c, d give (e, a, b, c, 0, d).
        /// </summary>
        private void ClearPlugin(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double callbackNote = 0;

            if (reasonCount.UpdateDialog % 2 == 1)
            {
                callbackNote = reasonCount.BuildAspect();
            }

            while (reasonCount.UpdateDialog >= 4)
            {
                double enableBottom = reasonCount.BuildAspect();
                double trackEnabled = reasonCount.BuildAspect();
                double disableActivate = reasonCount.BuildAspect();
                double blockEnabled = reasonCount.BuildAspect();

                nextNames.DisableActivity(callbackNote, enableBottom, trackEnabled, disableActivate, 0, blockEnabled);

                callbackNote = 0;
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Like ClearPlugin with the axes swapped. Each group of four fills slots 1, 3, 4 and 5,
        /// with slot 6 at 0. An odd leading value goes into slot 2 of the first curve only.
        /// </summary>
        private void CleanPackage(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double connectHandle = 0;

            if (reasonCount.UpdateDialog % 2 == 1)
            {
                connectHandle = reasonCount.BuildAspect();
            }

            while (reasonCount.UpdateDialog >= 4)
            {
                double enableSave = reasonCount.BuildAspect();
                double sessionActive = reasonCount.BuildAspect();
                double undoEnabled = reasonCount.BuildAspect();
                double redoEnabled = reasonCount.BuildAspect();

                nextNames.DisableActivity(enableSave, connectHandle, sessionActive, undoEnabled, redoEnabled, 0);

                connectHandle = 0;
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Draws curves that alternate in pairs, and the operand count modulo 8 picks the starting
        /// form. Counts of 4 or 5 mod 8 start with one curve whose first slot is 0, then continue
        /// in pairs while eight or more values remain. Counts of 0 or 1 mod 8 go straight to pairs.
        /// Any other count, such as 6, or 3 where (3 - 4) % 8 is -1, draws nothing before
        /// EditPartition.
        /// </summary>
        private void RegisterResource(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            int newLocale = reasonCount.UpdateDialog;

            if ((newLocale - 4) % 8 == 0 || (newLocale - 4) % 8 == 1)
            {
                double mergeProperty = 0;

                // An extra final value is taken up front with ListMenuItem only when the count is
                // exactly 5, and it goes into the last slot.
                if (newLocale == 5)
                {
                    mergeProperty = reasonCount.ListMenuItem();
                }

                nextNames.DisableActivity(0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), mergeProperty);

                while (reasonCount.UpdateDialog >= 8)
                {
                    nextNames.DisableActivity(reasonCount.BuildAspect(), 0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), 0, reasonCount.BuildAspect());

                    // Inside the loop, when exactly five values remain after the first curve of a
                    // pair, the extra value goes into the last slot of the second curve.
                    mergeProperty = (reasonCount.UpdateDialog == 5) ? reasonCount.ListMenuItem() : 0;

                    nextNames.DisableActivity(0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), mergeProperty);
                }
            }
            else if (newLocale % 8 == 0 || newLocale % 8 == 1)
            {
                // Example with 9 operands: the first curve takes four, five remain, so one extra
                // value is taken, and the second curve takes the other four.
                while (reasonCount.UpdateDialog >= 8)
                {
                    nextNames.DisableActivity(0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), 0);

                    double copySize = (reasonCount.UpdateDialog == 5) ? reasonCount.ListMenuItem() : 0;

                    nextNames.DisableActivity(reasonCount.BuildAspect(), 0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), copySize, reasonCount.BuildAspect());
                }
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Uses the same counting as RegisterResource, with the two curve forms in the opposite
        /// order: the first curve here has 0 in slot 2 instead of slot 1.
        /// </summary>
        private void TestIcon(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            int enablePackage = reasonCount.UpdateDialog;

            if ((enablePackage - 4) % 8 == 0 || (enablePackage - 4) % 8 == 1)
            {
                double copiedTotal = 0;

                if (enablePackage == 5)
                {
                    copiedTotal = reasonCount.ListMenuItem();
                }

                nextNames.DisableActivity(reasonCount.BuildAspect(), 0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), copiedTotal, reasonCount.BuildAspect());

                while (reasonCount.UpdateDialog >= 8)
                {
                    nextNames.DisableActivity(0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), 0);

                    copiedTotal = (reasonCount.UpdateDialog == 5) ? reasonCount.ListMenuItem() : 0;

                    nextNames.DisableActivity(reasonCount.BuildAspect(), 0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), copiedTotal, reasonCount.BuildAspect());
                }
            }
            else if (enablePackage % 8 == 0 || enablePackage % 8 == 1)
            {
                while (reasonCount.UpdateDialog >= 8)
                {
                    nextNames.DisableActivity(reasonCount.BuildAspect(), 0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), 0, reasonCount.BuildAspect());

                    double pasteSize = (reasonCount.UpdateDialog == 5) ? reasonCount.ListMenuItem() : 0;

                    nextNames.DisableActivity(0, reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), reasonCount.BuildAspect(), pasteSize);
                }
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Takes twelve values, six for each of two DisableActivity curves, and derives nothing
        /// from them.
        /// </summary>
        private void RebuildOutline(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double activateFlag = reasonCount.BuildAspect();
            double componentFlag = reasonCount.BuildAspect();
            double reportType = reasonCount.BuildAspect();
            double unregisterValue = reasonCount.BuildAspect();
            double releaseProperty = reasonCount.BuildAspect();
            double assignState = reasonCount.BuildAspect();

            nextNames.DisableActivity(activateFlag, componentFlag, reportType, unregisterValue, releaseProperty, assignState);

            activateFlag = reasonCount.BuildAspect();
            componentFlag = reasonCount.BuildAspect();
            reportType = reasonCount.BuildAspect();
            unregisterValue = reasonCount.BuildAspect();
            releaseProperty = reasonCount.BuildAspect();
            assignState = reasonCount.BuildAspect();

            nextNames.DisableActivity(activateFlag, componentFlag, reportType, unregisterValue, releaseProperty, assignState);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Draws two curves from seven values, with every y slot at 0 except the middle one. The
        /// second curve uses the negated y of the first, so the y offsets sum to zero and the end
        /// lies at the start height.
        /// </summary>
        private void HideProcess(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double copyValue = reasonCount.BuildAspect();
            double indexSize = reasonCount.BuildAspect();
            double assignType = reasonCount.BuildAspect();
            double pasteValue = reasonCount.BuildAspect();
            double activateCheck = reasonCount.BuildAspect();
            double disableItem = reasonCount.BuildAspect();
            double parseMemory = reasonCount.BuildAspect();

            nextNames.DisableActivity(copyValue, 0, indexSize, assignType, pasteValue, 0);

            nextNames.DisableActivity(activateCheck, 0, disableItem, -assignType, parseMemory, 0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Flex whose last operand is one coordinate. The summed dx and dy of the first five points
        /// decide its axis. For example, sums dx = 30 and dy = -10 put it on x, with the final dy
        /// set to 10.
        /// </summary>
        private void OpenMenuItem(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double releaseNumber = reasonCount.BuildAspect();
            double containerInterval = reasonCount.BuildAspect();
            double copyType = reasonCount.BuildAspect();
            double buttonFilter = reasonCount.BuildAspect();
            double closeEnabled = reasonCount.BuildAspect();
            double unregisterType = reasonCount.BuildAspect();
            double connectItem = reasonCount.BuildAspect();
            double saveCommand = reasonCount.BuildAspect();
            double captionState = reasonCount.BuildAspect();
            double loadSize = reasonCount.BuildAspect();

            double recordVolume = releaseNumber + copyType + closeEnabled + connectItem + captionState;
            double dirtySource = containerInterval + buttonFilter + unregisterType + saveCommand + loadSize;

            // The eleventh value is the lone coordinate. The other axis of the last point is set
            // so that axis sums to zero over both curves.
            double handleQueue = reasonCount.BuildAspect();

            double windowFilter = 0;
            double ignoreEnabled = 0;

            // A tie, including both sums being 0, falls to the else branch, so the last value
            // becomes dy.
            if (System.Math.Abs(recordVolume) > System.Math.Abs(dirtySource))
            {
                windowFilter = handleQueue;
                ignoreEnabled = -dirtySource;
            }
            else
            {
                windowFilter = -recordVolume;
                ignoreEnabled = handleQueue;
            }

            nextNames.DisableActivity(releaseNumber, containerInterval, copyType, buttonFilter, closeEnabled, unregisterType);

            nextNames.DisableActivity(connectItem, saveCommand, captionState, loadSize, windowFilter, ignoreEnabled);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Flex with one middle y offset, from nine operands. The second curve ends with the
        /// negated sum of the other dy values, so the end returns to the start height.
        /// </summary>
        private void ListStream(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double activateBlock = reasonCount.BuildAspect();
            double openResult = reasonCount.BuildAspect();
            double cloneConfig = reasonCount.BuildAspect();
            double releaseProperty = reasonCount.BuildAspect();
            double parseDepth = reasonCount.BuildAspect();
            double enableFolder = reasonCount.BuildAspect();
            double selectValue = reasonCount.BuildAspect();
            double showPriority = reasonCount.BuildAspect();
            double handleProcess = reasonCount.BuildAspect();


            // The first curve's last slot is 0; only the second curve's last slot carries the
            // closing y.
            nextNames.DisableActivity(activateBlock, openResult, cloneConfig, releaseProperty, parseDepth, 0);
            nextNames.DisableActivity(enableFolder, 0, selectValue, showPriority, handleProcess, -(openResult + releaseProperty + showPriority));

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Ends the outline and, when JoinDirectory finds four or more operands, builds a
        /// composite. The glyph from the third value is interpreted first. The path then gets the
        /// offset pair through ClearPlugin, the stem count is reset to 0, and the glyph from the
        /// fourth value is interpreted. Both byte arrays must be found, otherwise nothing is drawn.
        /// </summary>
        private void DisableActivity(int reasonCount, ReferenceQueue nextNames, ref int lastCaption, ExtensibleGraphicPath windowEnabled)
        {
            byte[] updateCondition, refreshFailed;

            double searchList, firstCode;

            JoinDirectory(nextNames, out updateCondition, out refreshFailed, out searchList, out firstCode);

            if (updateCondition != null)
            {
                if (refreshFailed != null)
                {
                    UpdateDialog(refreshFailed, reasonCount, nextNames, ref lastCaption, windowEnabled);

                    windowEnabled.ClearPlugin(searchList, firstCode);

                    lastCaption = 0;

                    UpdateDialog(updateCondition, reasonCount, nextNames, ref lastCaption, windowEnabled);
                }
            }
        }

        /// <summary>
        /// Reads a composite request: values beyond four are taken and not used, then come x and y
        /// offsets and two codes. Each code is turned into a glyph index by FormatImage, and its
        /// bytes are fetched with ResolveStream. With fewer than four operands, all outputs stay
        /// null or 0.
        /// </summary>
        private void JoinDirectory(ReferenceQueue reasonCount, out byte[] nextNames, out byte[] lastCaption, out double windowEnabled, out double lineHeader)
        {
            int submitCommand = 0, eventCommand = 0;

            nextNames = lastCaption = null;

            windowEnabled = lineHeader = 0;

            if (reasonCount.UpdateDialog >= 4)
            {
                // Takes leading values until four remain; for example, five operands lose one.
                while (reasonCount.UpdateDialog >= 5)
                {
                    double buttonType = reasonCount.BuildAspect();
                }

                windowEnabled = reasonCount.BuildAspect();
                lineHeader = reasonCount.BuildAspect();

                eventCommand = (int)reasonCount.BuildAspect();
                submitCommand = (int)reasonCount.BuildAspect();

                submitCommand = this.nextNames.FormatImage(submitCommand);

                nextNames = this.nextNames.ResolveStream(submitCommand);

                eventCommand = this.nextNames.FormatImage(eventCommand);

                lastCaption = this.nextNames.ResolveStream(eventCommand);
            }
        }

        /// <summary>
        /// Subroutine call: takes the subroutine number with ListMenuItem and fetches its bytes
        /// from UpdateDirectory for the current glyph-level value. A null result skips the call
        /// without drawing. The nested run shares the queue and the stem count.
        /// </summary>
        private void NavigatePackage(int reasonCount, ReferenceQueue nextNames, ref int lastCaption, ExtensibleGraphicPath windowEnabled)
        {
            int blockFlag = (int)nextNames.ListMenuItem();

            byte[] fileSession = this.nextNames.UpdateDirectory(reasonCount, blockFlag, true);

            if (fileSession != null)
            {
                UpdateDialog(fileSession, reasonCount, nextNames, ref lastCaption, windowEnabled);
            }
        }

        /// <summary>
        /// Counterpart of NavigatePackage that fetches its bytes with Select and does not use the
        /// glyph-level value.
        /// </summary>
        private void IncreaseDialog(int reasonCount, ReferenceQueue nextNames, ref int lastCaption, ExtensibleGraphicPath windowEnabled)
        {
            int closeNumber = (int)nextNames.ListMenuItem();

            byte[] hideModel = this.nextNames.Select(closeNumber, true);

            if (hideModel != null)
            {
                UpdateDialog(hideModel, reasonCount, nextNames, ref lastCaption, windowEnabled);
            }
        }

        /// <summary>
        /// Pushes 1 when both values taken are nonzero, otherwise 0.
        /// </summary>
        private void DisconnectBitmap(ReferenceQueue reasonCount)
        {
            double handleItem = reasonCount.ListMenuItem();
            double syncHandle = reasonCount.ListMenuItem();

            if (syncHandle != 0 && handleItem != 0)
            {
                reasonCount.IncreaseRegistry(1);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Pushes 1 when either value is nonzero, otherwise 0.
        /// </summary>
        private void FindPage(ReferenceQueue reasonCount)
        {
            double selectChild = reasonCount.ListMenuItem();
            double clearQueue = reasonCount.ListMenuItem();

            if (clearQueue != 0 || selectChild != 0)
            {
                reasonCount.IncreaseRegistry(1);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero value and 0 for any other value.
        /// </summary>
        private void FreeImage(ReferenceQueue reasonCount)
        {
            double storeNumber = reasonCount.ListMenuItem();

            if (storeNumber != 0)
            {
                reasonCount.IncreaseRegistry(0);
            }
            else
            {
                reasonCount.IncreaseRegistry(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void AllocateStub(ReferenceQueue reasonCount)
        {
            double testResource = reasonCount.ListMenuItem();
            double assignNumber = reasonCount.ListMenuItem();

            if (assignNumber == testResource)
            {
                reasonCount.IncreaseRegistry(1);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Takes four values in order. It pushes the fourth when the second is at most the first,
        /// and the third otherwise.
        /// </summary>
        private void CloneCommand(ReferenceQueue reasonCount)
        {
            double queueIndex = reasonCount.ListMenuItem();
            double copyPage = reasonCount.ListMenuItem();
            double compareProperty = reasonCount.ListMenuItem();
            double trackSource = reasonCount.ListMenuItem();

            if (copyPage <= queueIndex)
            {
                reasonCount.IncreaseRegistry(trackSource);
            }
            else
            {
                reasonCount.IncreaseRegistry(compareProperty);
            }
        }

        /// <summary>
        /// Takes an index, then a value, and stores the value in that slot of lastCaption. An index
        /// outside 0..63 is ignored, and the int cast truncates, so 2.7 selects slot 2.
        /// </summary>
        private void PublishConnection(ReferenceQueue reasonCount)
        {
            int hideNumber = (int)reasonCount.ListMenuItem();
            double registerModel = reasonCount.ListMenuItem();

            if (hideNumber >= 0)
            {
                if (hideNumber < lastCaption.Length)
                {
                    lastCaption[hideNumber] = registerModel;
                }
            }
        }

        /// <summary>
        /// Pushes the stored value from the slot. An index out of range pushes nothing, which
        /// leaves the queue one value shorter.
        /// </summary>
        private void ViewDevice(ReferenceQueue reasonCount)
        {
            int refreshNumber = (int)reasonCount.ListMenuItem();

            if (refreshNumber >= 0)
            {
                if (refreshNumber < lastCaption.Length)
                {
                    reasonCount.IncreaseRegistry(lastCaption[refreshNumber]);
                }
            }
        }

        private void QuoteLine(ReferenceQueue reasonCount)
        {
            double cloneFolder = reasonCount.ListMenuItem();

            reasonCount.IncreaseRegistry((double)System.Math.Abs(cloneFolder));
        }

        /// <summary>
        /// Pushes the sum of the two values.
        /// </summary>
        private void DisposeEmulator(ReferenceQueue reasonCount)
        {
            double resetItem = reasonCount.ListMenuItem();
            double eventPriority = reasonCount.ListMenuItem();

            reasonCount.IncreaseRegistry(eventPriority + resetItem);
        }

        /// <summary>
        /// Pushes the second value taken minus the first.
        /// </summary>
        private void CheckAssistant(ReferenceQueue reasonCount)
        {
            double clearNumber = reasonCount.ListMenuItem();
            double loadNote = reasonCount.ListMenuItem();

            reasonCount.IncreaseRegistry(loadNote - clearNumber);
        }

        /// <summary>
        /// Pushes the second value taken divided by the first. A zero divisor pushes 0 instead of
        /// infinity or NaN.
        /// </summary>
        private void CleanNetwork(ReferenceQueue reasonCount)
        {
            double handleNumber = reasonCount.ListMenuItem();
            double parseDirectory = reasonCount.ListMenuItem();

            if (handleNumber == 0)
            {
                reasonCount.IncreaseRegistry(0);
            }
            else
            {
                reasonCount.IncreaseRegistry(parseDirectory / handleNumber);
            }
        }

        private void ExtractSelection(ReferenceQueue reasonCount)
        {
            double deviceSymbol = reasonCount.ListMenuItem();

            reasonCount.IncreaseRegistry(-deviceSymbol);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: a draw of exactly 0 is replaced by 1. A new Random is created
        /// on every call.
        /// </summary>
        private void OpenVector(ReferenceQueue reasonCount)
        {
            System.Random exportStub = new System.Random();

            double renderPackage = (float)exportStub.NextDouble();

            if (renderPackage == 0)
            {
                renderPackage = 1;
            }

            reasonCount.IncreaseRegistry(renderPackage);
        }

        private void TestNetwork(ReferenceQueue reasonCount)
        {
            double splitPackage = reasonCount.ListMenuItem();
            double savePage = reasonCount.ListMenuItem();

            reasonCount.IncreaseRegistry(savePage * splitPackage);
        }

        /// <summary>
        /// Square root with negative input clamped to 0, so -4 pushes 0 and 9 pushes 3.
        /// </summary>
        private void GenerateAction(ReferenceQueue reasonCount)
        {
            double cancelBlock = reasonCount.ListMenuItem();

            if (cancelBlock < 0)
            {
                cancelBlock = 0;
            }

            reasonCount.IncreaseRegistry((float)System.Math.Sqrt(cancelBlock));
        }

        /// <summary>
        /// Takes one value and discards it.
        /// </summary>
        private void FormatEditor(ReferenceQueue reasonCount)
        {
            reasonCount.ListMenuItem();
        }

        /// <summary>
        /// Pushes the two values back in the order they were taken.
        /// </summary>
        private void SortTreeNode(ReferenceQueue reasonCount)
        {
            double connectSource = reasonCount.ListMenuItem();
            double deviceMode = reasonCount.ListMenuItem();

            reasonCount.IncreaseRegistry(connectSource);
            reasonCount.IncreaseRegistry(deviceMode);
        }

        /// <summary>
        /// Indexes the queue counting from the end: after the index is taken, 0 picks the element
        /// at count - 1. A negative or too large index falls back to 0.
        /// </summary>
        private void ConnectStub(ReferenceQueue reasonCount)
        {
            int renderNote = (int)reasonCount.ListMenuItem();

            if (renderNote < 0 || renderNote >= reasonCount.UpdateDialog)
            {
                renderNote = 0;
            }

            reasonCount.IncreaseRegistry(reasonCount[reasonCount.UpdateDialog - renderNote - 1]);
        }

        /// <summary>
        /// Takes a shift amount, then an element count, and calls UnregisterMethod only when the
        /// count is positive.
        /// </summary>
        private void ShowRegistry(ReferenceQueue reasonCount)
        {
            int traceNumber = (int)reasonCount.ListMenuItem();
            int unregisterNumber = (int)reasonCount.ListMenuItem();

            if (unregisterNumber > 0)
            {
                reasonCount.UnregisterMethod(unregisterNumber, traceNumber);
            }
        }

        /// <summary>
        /// Pushes the value returned by BuildDomain onto the queue.
        /// </summary>
        private void SearchReference(ReferenceQueue reasonCount)
        {
            reasonCount.IncreaseRegistry(reasonCount.BuildDomain());
        }
    }
}
