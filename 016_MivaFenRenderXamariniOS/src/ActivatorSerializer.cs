/*
 * Turns CFF Type 2 charstrings into glyph outlines. LoadConfig finds a glyph's charstring bytes
 * and font index in the QueueDictionary held by the instance, then OrderPage walks the bytes. It
 * pushes decoded numbers onto a ConfigConverter operand stack and sends each operator byte to a
 * handler. Stem and mask handlers only count hints, so that mask bytes can be skipped; move, line
 * and curve handlers turn stack values into calls on the ExtensibleGraphicPath; arithmetic
 * handlers rewrite the stack. Subroutine calls and accent composition re-enter OrderPage through
 * RunNested, which shares the stack, hint count and path and limits how deep calls can nest.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// State persists between glyphs on one instance: values stored by put stay in the transient
    /// array for later charstrings, and nestingDepth is kept across calls.
    /// </summary>
    class ActivatorSerializer
    {
        /// <summary>
        /// RunNested skips any call that would go deeper than this. The top-level charstring runs
        /// at depth 0, so ten nested levels can execute.
        /// </summary>
        const int MaxNestingDepth = 10;

        byte[] wrapperHeader;
        QueueDictionary syncObjectCollection;
        /// <summary>
        /// Transient storage for the put and get escape operators (ReplaceProject and
        /// ReduceDevice). It has 64 slots that start at zero, and indexes outside them are ignored.
        /// </summary>
        double[] urlCount;
        /// <summary>
        /// Current subroutine nesting level. It is raised and lowered only inside RunNested.
        /// </summary>
        int nestingDepth;

        /// <summary>
        /// Despite its parameter name, the QueueDictionary argument is stored in
        /// syncObjectCollection; the byte buffer and the 64-slot array are allocated fresh.
        /// </summary>
        internal ActivatorSerializer(QueueDictionary wrapperHeader)
        {
            syncObjectCollection = wrapperHeader;
            this.wrapperHeader = new byte[32];
            urlCount = new double[64];
        }

        /// <summary>
        /// The parameters shadow the fields of the same names: here wrapperHeader is the glyph id
        /// and syncObjectCollection is the output path, so the QueueDictionary is reached only
        /// through this.syncObjectCollection. The glyph comes back empty if the id is rejected, has
        /// no charstring, or interpretation throws.
        /// </summary>
        internal GlyphDefinition LoadConfig(int wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var glyph = new GlyphDefinition();
            // If activeReason is not 65535 and DeployAspect has a urlCount table, a nonzero id is
            // translated through DeployAspect.LoadConfig, and a translated 0 ends the lookup.
            // Otherwise the id is only checked against JoinSelection. An id of 0 skips translation
            // and is used as it is.
            if (this.syncObjectCollection.DisconnectAspect.activeReason != 65535 && this.syncObjectCollection.DeployAspect.urlCount != null)
            {
                if (wrapperHeader != 0)
                {
                    wrapperHeader = this.syncObjectCollection.DeployAspect.LoadConfig((ushort)wrapperHeader);
                    if (wrapperHeader == 0)
                    {
                        return glyph;
                    }
                }
            }
            else if (wrapperHeader >= this.syncObjectCollection.JoinSelection)
            {
                return glyph;
            }

            // A null charstring returns the empty glyph and leaves the path untouched.
            var charString = this.syncObjectCollection.DeleteDialog(wrapperHeader);
            if (charString != null)
            {
                // The index from SelectProject is passed down so that OpenAssistant can resolve
                // local subroutine calls for this glyph.
                var fontIndex = this.syncObjectCollection.SelectProject(wrapperHeader);
                // Counts stem hints across the whole glyph, including stems declared inside
                // subroutines, so that hintmask can work out its mask length.
                var hintCount = 0;
                var stack = new ConfigConverter();
                syncObjectCollection.FormatPackage();
                // Any exception from interpretation or from the matrix steps is caught and
                // discarded, so the glyph is then returned with nothing added to CheckClient.
                try
                {
                    OrderPage(charString, fontIndex, stack, ref hintCount, syncObjectCollection);
                    // The matrix starts as DisconnectAspect.rootVersion. If the first
                    // CheckDatabase entry has its own rootVersion, that entry is either multiplied
                    // onto a new PdfMatrix built from the base (when generatorID is true) or used
                    // in place of the base.
                    MivaFen.Graphics.PdfMatrix matrix = this.syncObjectCollection.DisconnectAspect.rootVersion, finalMatrix;
                    if ((object)this.syncObjectCollection.CheckDatabase != null)
                    {
                        if (this.syncObjectCollection.CheckDatabase.Count > 0)
                        {
                            var subFont = this.syncObjectCollection.CheckDatabase[0];
                            if (subFont != null)
                            {
                                if ((object)subFont.rootVersion != null)
                                {
                                    {
                                        if (this.syncObjectCollection.DisconnectAspect.generatorID)
                                        {
                                            matrix = new MivaFen.Graphics.PdfMatrix(matrix);
                                            matrix.Multiply(subFont.rootVersion);
                                        }
                                        else
                                        {
                                            matrix = subFont.rootVersion;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The final matrix goes to the path through AddMemory, and the path's CopyForm
                    // result becomes the entry this method adds to the glyph.
                    finalMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
                    syncObjectCollection.AddMemory(finalMatrix);
                    glyph.CheckClient.Add(syncObjectCollection.CopyForm());
                }
                catch
                {
                }
            }
            return glyph;
        }

        /// <summary>
        /// Walks the charstring once, from start to end, and no operator stops the loop early.
        /// Number bytes push operands, operator bytes call handlers, and items longer than one byte
        /// advance index past their extra bytes. rootQuery is the hint count and is passed by ref
        /// so stems seen in subroutines are kept. widthPending is local, so each nested run starts
        /// with it true again.
        /// </summary>
        void OrderPage(byte[] wrapperHeader, int syncObjectCollection, ConfigConverter urlCount, ref int rootQuery, ExtensibleGraphicPath address)
        {
            var widthPending = true;
            int integer = 0, op = 0, index = 0, fraction, next;
            double operand = 0d;
            for (index = 0; index < wrapperHeader.Length; index++)
            {
                op = wrapperHeader[index];
                // Single-byte integers are the byte minus 139: 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (op >= 32 && op <= 246)
                {
                    operand = op - 139;
                    urlCount.OrderPage(operand);
                }
                else if (op >= 247 && op <= 250)
                {
                    // Two-byte positive integers from 108 to 1131. Op 247 with next byte 0 gives
                    // 108; op 250 with next byte 255 gives 3*256+255+108 = 1131. The index++ below
                    // consumes the extra byte.
                    next = wrapperHeader[index + 1];
                    operand = (op - 247) * 256 + next + 108;
                    urlCount.OrderPage(operand);
                    index++;
                }
                else if (op >= 251 && op <= 254)
                {
                    // Negative counterpart of the previous case, covering -108 to -1131: op 251
                    // with next byte 0 gives -108, and op 254 with next byte 255 gives -1131.
                    next = wrapperHeader[index + 1];
                    operand = -(op - 251) * 256 - next - 108;
                    urlCount.OrderPage(operand);
                    index++;
                }
                else
                {
                    switch (op)
                    {
                        // These operator codes are consumed with no action, so operands pushed
                        // before them stay on the stack for the next operator.
                        case 2:
                            continue;
                        case 9:
                            continue;
                        case 11:
                            continue;
                        case 13:
                            continue;
                        case 15:
                            continue;
                        case 16:
                            continue;
                        case 17:
                            continue;
                        case 255:
                            // 16.16 fixed point: the next two bytes form a signed integer part and
                            // the two after them an unsigned fraction. Bytes 00 01 80 00 give 1 +
                            // 32768/65536 = 1.5. The four data bytes are then skipped.
                            integer = (short)((wrapperHeader[index + 1] << 8) + wrapperHeader[index + 2]);
                            fraction = (wrapperHeader[index + 3] << 8) + wrapperHeader[index + 4];
                            operand = integer + fraction / 65536f;
                            urlCount.OrderPage(operand);
                            index += 4;
                            continue;
                        case 28:
                            // Signed big-endian 16-bit integer from the next two bytes: 01 00
                            // gives 256, and FF 38 gives -200 through the short cast.
                            operand = (short)((wrapperHeader[index + 1] << 8) + wrapperHeader[index + 2]);
                            urlCount.OrderPage(operand);
                            index += 2;
                            continue;
                        // Stem operators only count hints. Codes 1 and 18 go to TestPage, and
                        // codes 3 and 23 go to JoinMenu; the two methods have identical bodies.
                        case 1:
                            TestPage(urlCount, ref rootQuery, ref widthPending);
                            continue;
                        case 3:
                            JoinMenu(urlCount, ref rootQuery, ref widthPending);
                            continue;
                        case 4:
                            JoinToolbar(urlCount, address, ref widthPending);
                            continue;
                        case 5:
                            FormatPackage(urlCount, address);
                            continue;
                        case 6:
                            BatchBuildVector(urlCount, address);
                            continue;
                        case 7:
                            ClearClient(urlCount, address);
                            continue;
                        case 8:
                            DeployToolbar(urlCount, address);
                            continue;
                        case 10:
                            OpenAssistant(syncObjectCollection, urlCount, ref rootQuery, address);
                            continue;
                        case 12:
                            // Escape byte: the following byte selects the operator. The index++
                            // after the switch consumes it, so an unknown code does nothing but
                            // advance past that byte.
                            switch (wrapperHeader[index + 1])
                            {
                                case 3:
                                    AddMenuItem(urlCount);
                                    break;
                                case 4:
                                    SaveSelection(urlCount);
                                    break;
                                case 5:
                                    CleanActivity(urlCount);
                                    break;
                                case 9:
                                    HideDatabase(urlCount);
                                    break;
                                case 10:
                                    ViewDrive(urlCount);
                                    break;
                                case 11:
                                    ToggleAssistant(urlCount);
                                    break;
                                case 12:
                                    DeployRegistry(urlCount);
                                    break;
                                case 14:
                                    RebuildResource(urlCount);
                                    break;
                                case 15:
                                    ViewSelection(urlCount);
                                    break;
                                case 18:
                                    ProcessBitmap(urlCount);
                                    break;
                                case 20:
                                    ReplaceProject(urlCount);
                                    break;
                                case 21:
                                    ReduceDevice(urlCount);
                                    break;
                                case 22:
                                    UncheckMethod(urlCount);
                                    break;
                                case 23:
                                    SortView(urlCount);
                                    break;
                                case 24:
                                    TestControl(urlCount);
                                    break;
                                case 26:
                                    ShowPartition(urlCount);
                                    break;
                                case 27:
                                    RegisterTreeNode(urlCount);
                                    break;
                                case 28:
                                    EnableEmulator(urlCount);
                                    break;
                                case 29:
                                    ClearRegistry(urlCount);
                                    break;
                                case 30:
                                    FreeTreeNode(urlCount);
                                    break;
                                case 34:
                                    SortPane(urlCount, address);
                                    break;
                                case 35:
                                    SelectDevice(urlCount, address);
                                    break;
                                case 36:
                                    ListEditor(urlCount, address);
                                    break;
                                case 37:
                                    ChangeView(urlCount, address);
                                    break;
                            }
                            index++;
                            continue;
                        case 14:
                            // endchar in the Type 2 encoding. It runs the accent handling and does
                            // not stop the loop.
                            EnableDatabase(syncObjectCollection, urlCount, ref rootQuery, address);
                            continue;
                        case 18:
                            TestPage(urlCount, ref rootQuery, ref widthPending);
                            continue;
                        case 19:
                            // hintmask and cntrmask are followed by mask bytes. The handler
                            // returns how many there are, and index skips them so the next byte
                            // read is the following number or operator.
                            index += AddMemory(urlCount, ref rootQuery, ref widthPending);
                            continue;
                        case 20:
                            index += ClearDockingPane(urlCount, ref rootQuery, ref widthPending);
                            continue;
                        case 21:
                            ExtractTreeNode(urlCount, address, ref widthPending);
                            continue;
                        case 22:
                            SplitControl(urlCount, address, ref widthPending);
                            continue;
                        case 23:
                            JoinMenu(urlCount, ref rootQuery, ref widthPending);
                            continue;
                        case 24:
                            PublishProject(urlCount, address);
                            continue;
                        case 25:
                            PublishTemplate(urlCount, address);
                            continue;
                        case 26:
                            CloseMenuItem(urlCount, address);
                            continue;
                        case 27:
                            RegisterActivity(urlCount, address);
                            continue;
                        case 29:
                            // Global subroutine call. Unlike op 10, the subroutine lookup in
                            // ReplaceVector takes no font index.
                            ReplaceVector(syncObjectCollection, urlCount, ref rootQuery, address);
                            continue;
                        case 30:
                            DisconnectClient(urlCount, address);
                            continue;
                        case 31:
                            SplitQueue(urlCount, address);
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Counts hints for a stem operator. If a width is still pending and the operand count is
        /// odd, the first operand is the advance width and is removed first. Each loop pass takes
        /// two values and adds one hint, so 4 operands add 2 hints, and 5 with a pending width also
        /// add 2. Only the count is kept.
        /// </summary>
        void TestPage(ConfigConverter wrapperHeader, ref int syncObjectCollection, ref bool urlCount)
        {
            if (urlCount && wrapperHeader.LoadConfig % 2 == 1)
            {
                {
                    // The width is read only to remove it from the stack; it is not stored.
                    var width = wrapperHeader.AddMemory();
                    urlCount = false;
                }
            }
            while (wrapperHeader.LoadConfig > 0)
            {
                syncObjectCollection++;
                {
                    var start = wrapperHeader.JoinMenu();
                    var size = wrapperHeader.JoinMenu();
                }
            }
        }

        /// <summary>
        /// Same logic as TestPage, used by the vertical stem codes. This private JoinMenu is
        /// unrelated to ConfigConverter.JoinMenu, which takes a value from the stack.
        /// </summary>
        void JoinMenu(ConfigConverter wrapperHeader, ref int syncObjectCollection, ref bool urlCount)
        {
            if (urlCount && wrapperHeader.LoadConfig % 2 == 1)
            {
                {
                    var width = wrapperHeader.AddMemory();
                    urlCount = false;
                }
            }
            while (wrapperHeader.LoadConfig > 0)
            {
                syncObjectCollection++;
                {
                    var start = wrapperHeader.JoinMenu();
                    var size = wrapperHeader.JoinMenu();
                }
            }
        }

        /// <summary>
        /// hintmask: any operands still on the stack count as further stems through JoinMenu. The
        /// mask holds one bit per hint, rounded up to whole bytes: 10 hints give (10-1)/8+1 = 2
        /// bytes, 8 hints give 1, and 0 hints skip nothing. The stack is cleared before returning.
        /// </summary>
        int AddMemory(ConfigConverter wrapperHeader, ref int syncObjectCollection, ref bool urlCount)
        {
            var byteCount = 0;
            if (wrapperHeader.LoadConfig > 0)
            {
                JoinMenu(wrapperHeader, ref syncObjectCollection, ref urlCount);
            }
            if (syncObjectCollection > 0)
            {
                byteCount = (syncObjectCollection - 1) / 8 + 1;
            }
            wrapperHeader.ClearDockingPane();
            return byteCount;
        }

        /// <summary>
        /// Same body as AddMemory, used for cntrmask so that its mask bytes are skipped the same
        /// way.
        /// </summary>
        int ClearDockingPane(ConfigConverter wrapperHeader, ref int syncObjectCollection, ref bool urlCount)
        {
            var byteCount = 0;
            if (wrapperHeader.LoadConfig > 0)
            {
                JoinMenu(wrapperHeader, ref syncObjectCollection, ref urlCount);
            }
            if (syncObjectCollection > 0)
            {
                byteCount = (syncObjectCollection - 1) / 8 + 1;
            }
            wrapperHeader.ClearDockingPane();
            return byteCount;
        }

        /// <summary>
        /// rmoveto takes two operands, so an odd count with a width pending means the first operand
        /// is the width. The next two values go to the path's RegisterActivity as a relative move,
        /// and the stack is then cleared. If no width was found, widthPending stays true for a
        /// later stem.
        /// </summary>
        void ExtractTreeNode(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection, ref bool urlCount)
        {
            if (urlCount)
            {
                if (wrapperHeader.LoadConfig % 2 == 1)
                {
                    {
                        var width = wrapperHeader.AddMemory();
                        urlCount = false;
                    }
                }
            }
            {
                var dx = wrapperHeader.AddMemory();
                var dy = wrapperHeader.AddMemory();
                syncObjectCollection.RegisterActivity(dx, dy);
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// hmoveto takes one operand, so an even count with a width pending means a leading width:
        /// 2 operands are the width and then dx. The move has dy 0.
        /// </summary>
        void SplitControl(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection, ref bool urlCount)
        {
            if (urlCount)
            {
                if (wrapperHeader.LoadConfig % 2 == 0)
                {
                    {
                        var width = wrapperHeader.AddMemory();
                        urlCount = false;
                    }
                }
            }
            {
                var dx = wrapperHeader.AddMemory();
                syncObjectCollection.RegisterActivity(dx, 0d);
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// vmoveto follows the same width rule as hmoveto; the move has dx 0.
        /// </summary>
        void JoinToolbar(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection, ref bool urlCount)
        {
            if (urlCount)
            {
                if (wrapperHeader.LoadConfig % 2 == 0)
                {
                    {
                        var width = wrapperHeader.AddMemory();
                        urlCount = false;
                    }
                }
            }
            {
                var dy = wrapperHeader.AddMemory();
                syncObjectCollection.RegisterActivity(0d, dy);
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// rlineto: each pair of operands becomes one relative line. A single leftover operand is
        /// discarded by the clear.
        /// </summary>
        void FormatPackage(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            while (wrapperHeader.LoadConfig >= 2)
            {
                var dx = wrapperHeader.AddMemory();
                var dy = wrapperHeader.AddMemory();
                syncObjectCollection.SplitQueue(dx, dy);
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// hlineto: lines alternate horizontal and vertical, starting horizontal. Operands 10 20 30
        /// give (10,0), then (0,20), then the odd leftover gives (30,0). Every operand is consumed,
        /// so no clear is needed.
        /// </summary>
        void BatchBuildVector(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            while (wrapperHeader.LoadConfig >= 2)
            {
                {
                    var dx = wrapperHeader.AddMemory();
                    syncObjectCollection.SplitQueue(dx, 0);
                }
                {
                    var dy = wrapperHeader.AddMemory();
                    syncObjectCollection.SplitQueue(0, dy);
                }
            }
            if (wrapperHeader.LoadConfig % 2 == 1)
            {
                {
                    var dx = wrapperHeader.AddMemory();
                    syncObjectCollection.SplitQueue(dx, 0d);
                }
            }
        }

        /// <summary>
        /// vlineto: the same alternation but starting vertical. Operands 10 20 30 give (0,10), then
        /// (20,0), then (0,30).
        /// </summary>
        void ClearClient(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            while (wrapperHeader.LoadConfig >= 2)
            {
                {
                    var dy = wrapperHeader.AddMemory();
                    syncObjectCollection.SplitQueue(0d, dy);
                }
                {
                    var dx = wrapperHeader.AddMemory();
                    syncObjectCollection.SplitQueue(dx, 0d);
                }
            }
            if (wrapperHeader.LoadConfig % 2 == 1)
            {
                {
                    var dy = wrapperHeader.AddMemory();
                    syncObjectCollection.SplitQueue(0, dy);
                }
            }
        }

        /// <summary>
        /// rrcurveto: each group of six operands becomes one relative curve. A remainder of fewer
        /// than six is discarded by the clear.
        /// </summary>
        void DeployToolbar(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            while (wrapperHeader.LoadConfig >= 6)
            {
                var dx1 = wrapperHeader.AddMemory();
                var dy1 = wrapperHeader.AddMemory();
                var dx2 = wrapperHeader.AddMemory();
                var dy2 = wrapperHeader.AddMemory();
                var dx3 = wrapperHeader.AddMemory();
                var dy3 = wrapperHeader.AddMemory();
                syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// rcurveline: curves are taken in sixes while at least eight operands remain, which leaves
        /// exactly two for the closing line. With 14 operands this gives two curves and then one
        /// line.
        /// </summary>
        void PublishProject(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            while (wrapperHeader.LoadConfig >= 8)
            {
                var dx1 = wrapperHeader.AddMemory();
                var dy1 = wrapperHeader.AddMemory();
                var dx2 = wrapperHeader.AddMemory();
                var dy2 = wrapperHeader.AddMemory();
                var dx3 = wrapperHeader.AddMemory();
                var dy3 = wrapperHeader.AddMemory();
                syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            {
                var dx = wrapperHeader.AddMemory();
                var dy = wrapperHeader.AddMemory();
                syncObjectCollection.SplitQueue(dx, dy);
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// rlinecurve: lines are taken in pairs while at least eight operands remain, which leaves
        /// six for the closing curve. With 10 operands this gives two lines and then the curve.
        /// </summary>
        void PublishTemplate(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            while (wrapperHeader.LoadConfig >= 8)
            {
                var dx = wrapperHeader.AddMemory();
                var dy = wrapperHeader.AddMemory();
                syncObjectCollection.SplitQueue(dx, dy);
            }
            var dx1 = wrapperHeader.AddMemory();
            var dy1 = wrapperHeader.AddMemory();
            var dx2 = wrapperHeader.AddMemory();
            var dy2 = wrapperHeader.AddMemory();
            var dx3 = wrapperHeader.AddMemory();
            var dy3 = wrapperHeader.AddMemory();
            syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, dy3);
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// vvcurveto: an odd count carries an extra leading dx that applies to the first curve only
        /// and is then reset to zero. Each curve takes four operands and ends with dx3 of 0. For
        /// example, 5 operands give dx1 and then one curve.
        /// </summary>
        void CloseMenuItem(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var dx1 = 0d;
            if (wrapperHeader.LoadConfig % 2 == 1)
            {
                dx1 = wrapperHeader.AddMemory();
            }
            while (wrapperHeader.LoadConfig >= 4)
            {
                var dy1 = wrapperHeader.AddMemory();
                var dx2 = wrapperHeader.AddMemory();
                var dy2 = wrapperHeader.AddMemory();
                var dy3 = wrapperHeader.AddMemory();
                syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, 0d, dy3);
                dx1 = 0d;
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// hhcurveto: the mirror of vvcurveto, with an optional leading dy for the first curve.
        /// Each curve ends with dy3 of 0. This private method is distinct from the path's
        /// RegisterActivity.
        /// </summary>
        void RegisterActivity(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var dy1 = 0d;
            if (wrapperHeader.LoadConfig % 2 == 1)
            {
                dy1 = wrapperHeader.AddMemory();
            }
            while (wrapperHeader.LoadConfig >= 4)
            {
                var dx1 = wrapperHeader.AddMemory();
                var dx2 = wrapperHeader.AddMemory();
                var dy2 = wrapperHeader.AddMemory();
                var dx3 = wrapperHeader.AddMemory();
                syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, 0d);
                dy1 = 0d;
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// vhcurveto: curves alternate between starting vertical and starting horizontal. A count
        /// of 4 or 5 mod 8 starts with a single vertical-start curve; a count of 0 or 1 mod 8 goes
        /// straight to pairs. A fifth leftover operand is taken first with JoinMenu and fills the
        /// final curve's free end offset. Other counts draw nothing, and the clear drops their
        /// operands.
        /// </summary>
        void DisconnectClient(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var count = wrapperHeader.LoadConfig;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                var last = 0d;
                if (count == 5)
                {
                    last = wrapperHeader.JoinMenu();
                }
                syncObjectCollection.ListEditor(0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), last);

                while (wrapperHeader.LoadConfig >= 8)
                {
                    syncObjectCollection.ListEditor(wrapperHeader.AddMemory(), 0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), 0d, wrapperHeader.AddMemory());
                    // With 13 operands, the first curve uses 4 and leaves 9. The loop takes 4,
                    // finds exactly 5 left, takes one as the extra offset, and gives the remaining
                    // 4 to the closing curve.
                    last = wrapperHeader.LoadConfig == 5 ? wrapperHeader.JoinMenu() : 0d;
                    syncObjectCollection.ListEditor(0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), last);
                }
            }
            else
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    {
                        while (wrapperHeader.LoadConfig >= 8)
                        {
                            syncObjectCollection.ListEditor(0, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), 0d);
                            var last = wrapperHeader.LoadConfig == 5 ? wrapperHeader.JoinMenu() : 0d;
                            syncObjectCollection.ListEditor(wrapperHeader.AddMemory(), 0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), last, wrapperHeader.AddMemory());
                        }
                    }
                }
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// hvcurveto: the same structure as DisconnectClient with the starting direction swapped,
        /// so the first curve starts horizontal. The optional fifth leftover again fills the final
        /// curve's free end offset.
        /// </summary>
        void SplitQueue(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var count = wrapperHeader.LoadConfig;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                var last = 0d;
                if (count == 5)
                {
                    last = wrapperHeader.JoinMenu();
                }
                syncObjectCollection.ListEditor(wrapperHeader.AddMemory(), 0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), last, wrapperHeader.AddMemory());
                while (wrapperHeader.LoadConfig >= 8)
                {
                    syncObjectCollection.ListEditor(0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), 0d);
                    last = wrapperHeader.LoadConfig == 5 ? wrapperHeader.JoinMenu() : 0d;
                    syncObjectCollection.ListEditor(wrapperHeader.AddMemory(), 0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), last, wrapperHeader.AddMemory());
                }
            }
            else
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    {
                        while (wrapperHeader.LoadConfig >= 8)
                        {
                            syncObjectCollection.ListEditor(wrapperHeader.AddMemory(), 0, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), 0, wrapperHeader.AddMemory());
                            var last = wrapperHeader.LoadConfig == 5 ? wrapperHeader.JoinMenu() : 0d;
                            syncObjectCollection.ListEditor(0d, wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), wrapperHeader.AddMemory(), last);
                        }
                    }
                }
            }
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// flex: twelve operands form two relative curves. A thirteenth operand, if present, is
        /// dropped by the clear.
        /// </summary>
        void SelectDevice(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var dx1 = wrapperHeader.AddMemory();
            var dy1 = wrapperHeader.AddMemory();
            var dx2 = wrapperHeader.AddMemory();
            var dy2 = wrapperHeader.AddMemory();
            var dx3 = wrapperHeader.AddMemory();
            var dy3 = wrapperHeader.AddMemory();
            syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = wrapperHeader.AddMemory();
            dy1 = wrapperHeader.AddMemory();
            dx2 = wrapperHeader.AddMemory();
            dy2 = wrapperHeader.AddMemory();
            dx3 = wrapperHeader.AddMemory();
            dy3 = wrapperHeader.AddMemory();
            syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, dy3);
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// hflex takes seven operands. The second curve's -dy2 cancels the first curve's rise, so
        /// the end lies at the starting height: a dy2 of 15 gives +15 and then -15.
        /// </summary>
        void SortPane(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var dx1 = wrapperHeader.AddMemory();
            var dx2 = wrapperHeader.AddMemory();
            var dy2 = wrapperHeader.AddMemory();
            var dx3 = wrapperHeader.AddMemory();
            var dx4 = wrapperHeader.AddMemory();
            var dx5 = wrapperHeader.AddMemory();
            var dx6 = wrapperHeader.AddMemory();
            syncObjectCollection.ListEditor(dx1, 0d, dx2, dy2, dx3, 0d);
            syncObjectCollection.ListEditor(dx4, 0d, dx5, -dy2, dx6, 0d);
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// flex1: the last operand d6 is a single offset, and its axis is chosen by the larger
        /// absolute sum of the first five offsets; the other axis returns to the start. Sums (100,
        /// 10) give dx6 = d6 and dy6 = -10. Sums (10, 100) give dx6 = -10 and dy6 = d6. Equal sums
        /// pick the y axis.
        /// </summary>
        void ChangeView(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var dx1 = wrapperHeader.AddMemory();
            var dy1 = wrapperHeader.AddMemory();
            var dx2 = wrapperHeader.AddMemory();
            var dy2 = wrapperHeader.AddMemory();
            var dx3 = wrapperHeader.AddMemory();
            var dy3 = wrapperHeader.AddMemory();
            var dx4 = wrapperHeader.AddMemory();
            var dy4 = wrapperHeader.AddMemory();
            var dx5 = wrapperHeader.AddMemory();
            var dy5 = wrapperHeader.AddMemory();
            var sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            var sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            var d6 = wrapperHeader.AddMemory();
            var dx6 = -sumX;
            var dy6 = -sumY;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = d6;
            }
            else
            {
                dy6 = d6;
            }
            syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, dy3);
            syncObjectCollection.ListEditor(dx4, dy4, dx5, dy5, dx6, dy6);
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// hflex1 takes nine operands. The first curve ends level, with dy3 of 0. The second starts
        /// level, and its final dy of -(dy1+dy2+dy5) brings it back to the starting height: dy1 5,
        /// dy2 10 and dy5 -3 give -12.
        /// </summary>
        void ListEditor(ConfigConverter wrapperHeader, ExtensibleGraphicPath syncObjectCollection)
        {
            var dx1 = wrapperHeader.AddMemory();
            var dy1 = wrapperHeader.AddMemory();
            var dx2 = wrapperHeader.AddMemory();
            var dy2 = wrapperHeader.AddMemory();
            var dx3 = wrapperHeader.AddMemory();
            var dx4 = wrapperHeader.AddMemory();
            var dx5 = wrapperHeader.AddMemory();
            var dy5 = wrapperHeader.AddMemory();
            var dx6 = wrapperHeader.AddMemory();
            syncObjectCollection.ListEditor(dx1, dy1, dx2, dy2, dx3, 0d);
            syncObjectCollection.ListEditor(dx4, 0d, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            wrapperHeader.ClearDockingPane();
        }

        /// <summary>
        /// Accent composition on endchar runs only when CopyForm finds both charstrings. The base
        /// glyph runs first, then the path receives the offset through PublishTemplate. The hint
        /// count is then reset so the accent's stems are counted from zero, and the accent runs.
        /// Both runs share the stack, which CopyForm has already emptied.
        /// </summary>
        void EnableDatabase(int wrapperHeader, ConfigConverter syncObjectCollection, ref int urlCount, ExtensibleGraphicPath rootQuery)
        {
            byte[] accent, baseGlyph;
            double offsetX, offsetY;
            CopyForm(syncObjectCollection, out accent, out baseGlyph, out offsetX, out offsetY);
            if (accent != null)
            {
                if (baseGlyph != null)
                {
                    RunNested(baseGlyph, wrapperHeader, syncObjectCollection, ref urlCount, rootQuery);
                    rootQuery.PublishTemplate(offsetX, offsetY);
                    urlCount = 0;
                    RunNested(accent, wrapperHeader, syncObjectCollection, ref urlCount, rootQuery);
                }
            }
        }

        /// <summary>
        /// Needs at least four operands; with fewer, both outputs stay null and the stack is
        /// untouched. Any operands beyond four are read and thrown away first, and the remaining
        /// four are taken as offsetX, offsetY, base code and accent code. Each code is mapped
        /// through CloneActivator before DeleteDialog fetches its charstring, and either lookup may
        /// give null.
        /// </summary>
        void CopyForm(ConfigConverter wrapperHeader, out byte[] syncObjectCollection, out byte[] urlCount, out double rootQuery, out double address)
        {
            var accentCode = 0;
            var baseCode = 0;
            syncObjectCollection = urlCount = null;
            rootQuery = address = 0d;
            if (wrapperHeader.LoadConfig >= 4)
            {
                while (wrapperHeader.LoadConfig >= 5)
                {
                    var ignored = wrapperHeader.AddMemory();
                }
                rootQuery = wrapperHeader.AddMemory();
                address = wrapperHeader.AddMemory();
                baseCode = (int)wrapperHeader.AddMemory();
                accentCode = (int)wrapperHeader.AddMemory();
                // The accent is resolved before the base; the two lookups are independent, so the
                // order does not affect the results.
                accentCode = this.syncObjectCollection.CloneActivator(accentCode);
                syncObjectCollection = this.syncObjectCollection.DeleteDialog(accentCode);
                baseCode = this.syncObjectCollection.CloneActivator(baseCode);
                urlCount = this.syncObjectCollection.DeleteDialog(baseCode);
            }
        }

        /// <summary>
        /// callsubr: the subroutine index is taken from the stack, and SelectSymbol resolves it
        /// together with the font index. The subroutine runs against the same stack, hint count and
        /// path, and a null result is ignored.
        /// </summary>
        void OpenAssistant(int wrapperHeader, ConfigConverter syncObjectCollection, ref int urlCount, ExtensibleGraphicPath rootQuery)
        {
            var subroutineIndex = (int)syncObjectCollection.JoinMenu();
            var subroutine = this.syncObjectCollection.SelectSymbol(wrapperHeader, subroutineIndex, true);
            if (subroutine != null)
            {
                RunNested(subroutine, wrapperHeader, syncObjectCollection, ref urlCount, rootQuery);
            }
        }

        /// <summary>
        /// Every nested run goes through here. At depth 10 the call returns without running and
        /// leaves the stack as it was. The finally block restores the counter even when OrderPage
        /// throws, so later glyphs on this instance start at the right depth.
        /// </summary>
        void RunNested(byte[] charString, int fontIndex, ConfigConverter stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            if (nestingDepth >= MaxNestingDepth)
            {
                return;
            }
            nestingDepth++;
            try
            {
                OrderPage(charString, fontIndex, stack, ref hintCount, path);
            }
            finally
            {
                nestingDepth--;
            }
        }

        /// <summary>
        /// callgsubr: works like OpenAssistant, except that ConnectDrive resolves the index without
        /// the font index.
        /// </summary>
        void ReplaceVector(int wrapperHeader, ConfigConverter syncObjectCollection, ref int urlCount, ExtensibleGraphicPath rootQuery)
        {
            var subroutineIndex = (int)syncObjectCollection.JoinMenu();
            var subroutine = this.syncObjectCollection.ConnectDrive(subroutineIndex, true);
            if (subroutine != null)
            {
                RunNested(subroutine, wrapperHeader, syncObjectCollection, ref urlCount, rootQuery);
            }
        }

        /// <summary>
        /// and: pushes 1 only when both values taken are nonzero, and 0 otherwise.
        /// </summary>
        void AddMenuItem(ConfigConverter wrapperHeader)
        {
            var right = wrapperHeader.JoinMenu();
            if (wrapperHeader.JoinMenu() != 0 && right != 0)
            {
                wrapperHeader.OrderPage(1);
            }
            else
            {
                wrapperHeader.OrderPage(0);
            }
        }

        /// <summary>
        /// or: pushes 1 when either value taken is nonzero.
        /// </summary>
        void SaveSelection(ConfigConverter wrapperHeader)
        {
            var right = wrapperHeader.JoinMenu();
            if (wrapperHeader.JoinMenu() != 0 || right != 0)
            {
                wrapperHeader.OrderPage(1);
            }
            else
            {
                wrapperHeader.OrderPage(0);
            }
        }

        /// <summary>
        /// not: pushes 1 for a zero value and 0 for anything else.
        /// </summary>
        void CleanActivity(ConfigConverter wrapperHeader)
        {
            if (wrapperHeader.JoinMenu() != 0)
            {
                wrapperHeader.OrderPage(0);
            }
            else
            {
                wrapperHeader.OrderPage(1);
            }
        }

        /// <summary>
        /// eq: pushes 1 when the two values taken are equal.
        /// </summary>
        void ViewSelection(ConfigConverter wrapperHeader)
        {
            var right = wrapperHeader.JoinMenu();
            if (wrapperHeader.JoinMenu() == right)
            {
                wrapperHeader.OrderPage(1);
            }
            else
            {
                wrapperHeader.OrderPage(0);
            }
        }

        /// <summary>
        /// ifelse: with 7 8 1 2 pushed, first is 2, second 1, third 8 and fourth 7. Since 1 &lt;=
        /// 2, 7 is pushed; if second had been greater, 8 would be pushed.
        /// </summary>
        void UncheckMethod(ConfigConverter wrapperHeader)
        {
            var first = wrapperHeader.JoinMenu();
            var second = wrapperHeader.JoinMenu();
            var third = wrapperHeader.JoinMenu();
            var fourth = wrapperHeader.JoinMenu();
            if (second <= first)
            {
                wrapperHeader.OrderPage(fourth);
            }
            else
            {
                wrapperHeader.OrderPage(third);
            }
        }

        /// <summary>
        /// put: the first value taken is the slot and the second the value. The int cast truncates,
        /// so 2.7 writes slot 2. Slots outside 0 to 63 are ignored, but both values are consumed
        /// either way.
        /// </summary>
        void ReplaceProject(ConfigConverter wrapperHeader)
        {
            var index = (int)wrapperHeader.JoinMenu();
            double value = wrapperHeader.JoinMenu();
            if (index >= 0)
            {
                if (index < urlCount.Length)
                {
                    urlCount[index] = value;
                }
            }
        }

        /// <summary>
        /// get: for a slot outside the array nothing is pushed, so the stack shrinks by one.
        /// </summary>
        void ReduceDevice(ConfigConverter wrapperHeader)
        {
            var index = (int)wrapperHeader.JoinMenu();
            if (index >= 0)
            {
                if (index < urlCount.Length)
                {
                    wrapperHeader.OrderPage(urlCount[index]);
                }
            }
        }

        void HideDatabase(ConfigConverter wrapperHeader)
        {
            var value = wrapperHeader.JoinMenu();
            wrapperHeader.OrderPage(Math.Abs(value));
        }

        void ViewDrive(ConfigConverter wrapperHeader)
        {
            var right = wrapperHeader.JoinMenu();
            var left = wrapperHeader.JoinMenu();
            wrapperHeader.OrderPage(left + right);
        }

        /// <summary>
        /// sub: with 10 then 3 pushed, 3 is taken first as right, and 10 - 3 = 7 is pushed.
        /// </summary>
        void ToggleAssistant(ConfigConverter wrapperHeader)
        {
            var right = wrapperHeader.JoinMenu();
            var left = wrapperHeader.JoinMenu();
            wrapperHeader.OrderPage(left - right);
        }

        /// <summary>
        /// div: the first value taken is the divisor, so 10 then 4 pushed give 2.5. A zero divisor
        /// pushes 0 instead of dividing.
        /// </summary>
        void DeployRegistry(ConfigConverter wrapperHeader)
        {
            var divisor = wrapperHeader.JoinMenu();
            var dividend = wrapperHeader.JoinMenu();
            if (divisor == 0d)
            {
                wrapperHeader.OrderPage(0);
            }
            else
            {
                wrapperHeader.OrderPage(dividend / divisor);
            }
        }

        void RebuildResource(ConfigConverter wrapperHeader)
        {
            var value = wrapperHeader.JoinMenu();
            wrapperHeader.OrderPage(-value);
        }

        /// <summary>
        /// random: a new Random is created on each call. The result is narrowed to float and 0 is
        /// replaced by 1, so the pushed value is above 0 and at most 1.
        /// </summary>
        void SortView(ConfigConverter wrapperHeader)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0d)
            {
                value = 1d;
            }
            wrapperHeader.OrderPage(value);
        }

        /// <summary>
        /// mul: takes two values and pushes their product.
        /// </summary>
        void TestControl(ConfigConverter wrapperHeader)
        {
            var right = wrapperHeader.JoinMenu();
            var left = wrapperHeader.JoinMenu();
            wrapperHeader.OrderPage(left * right);
        }

        /// <summary>
        /// sqrt: negative values are clamped to 0 before the root is taken, so -4 pushes 0; the
        /// result is narrowed to float.
        /// </summary>
        void ShowPartition(ConfigConverter wrapperHeader)
        {
            var value = wrapperHeader.JoinMenu();
            if (value < 0d)
            {
                value = 0d;
            }
            wrapperHeader.OrderPage((float)Math.Sqrt(value));
        }

        /// <summary>
        /// drop: takes one value and discards it.
        /// </summary>
        void ProcessBitmap(ConfigConverter wrapperHeader)
        {
            var dropped = wrapperHeader.JoinMenu();
        }

        /// <summary>
        /// exch: taking two values and pushing them back in the order taken swaps them, so a b
        /// becomes b a.
        /// </summary>
        void EnableEmulator(ConfigConverter wrapperHeader)
        {
            var top = wrapperHeader.JoinMenu();
            var next = wrapperHeader.JoinMenu();
            wrapperHeader.OrderPage(top);
            wrapperHeader.OrderPage(next);
        }

        /// <summary>
        /// index: the index is taken first, and out-of-range values, including negatives, become 0.
        /// The slot read is LoadConfig - index - 1: with a b c 1 pushed, 1 is taken, three values
        /// remain, and slot 1, which is b in push order, is pushed.
        /// </summary>
        void ClearRegistry(ConfigConverter wrapperHeader)
        {
            var index = (int)wrapperHeader.JoinMenu();
            if (index < 0 || index >= wrapperHeader.LoadConfig)
            {
                index = 0;
            }
            wrapperHeader.OrderPage(wrapperHeader[wrapperHeader.LoadConfig - index - 1]);
        }

        /// <summary>
        /// roll: the shift is taken first and the count second. A count of 0 or less changes
        /// nothing beyond consuming these two values.
        /// </summary>
        void FreeTreeNode(ConfigConverter wrapperHeader)
        {
            var shift = (int)wrapperHeader.JoinMenu();
            var count = (int)wrapperHeader.JoinMenu();
            if (count > 0)
            {
                wrapperHeader.SplitControl(count, shift);
            }
        }

        /// <summary>
        /// dup: pushes the value ConfigConverter.TestPage returns again, without taking anything
        /// first.
        /// </summary>
        void RegisterTreeNode(ConfigConverter wrapperHeader)
        {
            wrapperHeader.OrderPage(wrapperHeader.TestPage());
        }
    }
}
