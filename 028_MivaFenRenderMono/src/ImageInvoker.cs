/*
 * Interprets charstring byte code for one glyph code and turns it into an outline on an
 * ExtensibleGraphicPath. SelectClient resets the per-glyph state, fetches the bytes from the
 * GroupSerializer and hands them to PathService. PathService decodes operand numbers onto
 * callStack and sends each operator byte to a private handler, which reads its arguments and draws
 * moves, lines or curves on the path. The subroutine and composite handlers recurse into
 * PathService with the same stacks, path and active-subroutine set, so the flex flag, flex points
 * and nesting depth are shared across the whole glyph. When interpretation ends, the path is
 * scaled by the inverse of the source's SearchTextFile value, and its outline is stored in the
 * returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Represents charstring interpreter.
    /// </summary>
    internal class ImageInvoker
    {
        /// <summary>
        /// Collection for subroutine call.
        /// </summary>
        private Dictionary<Int32, Int32> _subrUsed;

        /// <summary>
        /// Stack position.
        /// </summary>
        private Int32 _position;

        /// <summary>
        /// Stack collection.
        /// </summary>
        private Byte[] _stack;

        /// <summary>
        /// Charset and encoding collection.
        /// </summary>
        private GroupSerializer _source;

        /// <summary>
        /// Values collection.
        /// </summary>
        private Double[] _values;

        /// <summary>
        /// Flex mode flag.
        /// </summary>
        private Boolean _hintStem;

        /// <summary>
        /// Flex points.
        /// </summary>
        private PdfPoint[] _reference;

        /// <summary>
        /// Flex point count.
        /// </summary>
        private Int32 _flexCount;

        /// <summary>
        /// Initializes new instance of the ImageInvoker class.
        /// </summary>
        internal ImageInvoker(GroupSerializer source)
        {
            // The source is kept for the instance's whole life; glyph bytes, subroutines and
            // component charstrings are all looked up through it.
            _source = source;
            _stack = new Byte[32];
            // Sixty-four slots back the store and fetch handlers EditSolution and ExitControl,
            // which ignore indexes outside 0 to 63 without error.
            _values = new Double[64];
            // Seven slots hold flex points; PublishAspect only draws them when exactly seven have
            // been counted.
            _reference = new PdfPoint[7];
            // Holds the subroutine indexes currently being interpreted. ShowDatabase adds an index
            // before recursing and removes it afterwards, so a subroutine reached again through a
            // cycle is skipped instead of recursing forever.
            _subrUsed = new Dictionary<Int32, Int32>();
        }

        /// <summary>
        /// Converts CCF object to GDEF object.
        /// </summary>
        /// <param name="index">CCF index. Is a character code.</param>
        /// <param name="path">Graphic path.</param>
        internal GlyphDefinition SelectClient(Int32 index, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Only codes below 256 are looked up; higher codes yield an empty GlyphDefinition with
            // no outline.
            if (index >= 256)
            {
                return glyph;
            }

            Byte[] cache = _source.FindIcon(index);
            // A null byte array, meaning no charstring for this code, also returns the empty
            // glyph.
            if (cache != null)
            {
                // Per-glyph state is reset here because the same instance is reused for every
                // glyph; leftover flex points, nesting depth or active subroutines from an earlier
                // glyph would otherwise leak into this one.
                _subrUsed.Clear();
                _position = 0;
                _hintStem = false;

                _flexCount = 0;

                path.CheckMenu();
                // Fresh stacks are created for each glyph; symbolStack carries values from
                // PublishAspect to IncreaseToolbox.
                EmulatorList callStack = new EmulatorList();
                EmulatorList symbolStack = new EmulatorList();
                PathService(cache, 0, callStack, symbolStack, path, _subrUsed);

                // inverse scale.
                PdfMatrix matrix = new PdfMatrix(1d / _source.SearchTextFile, 0, 0, 1d / _source.SearchTextFile, 0, 0);
                // Coordinates arrive in font units; with a SearchTextFile of 1000, a point at
                // (500, 250) becomes (0.5, 0.25) after this transform.
                path.NavigateControl(matrix);

                glyph.CleanVector.Add(path.FindOutline());
            }

            return glyph;
        }

        /// <summary>
        /// Processes CharStrings.
        /// </summary>
        /// <param name="data">Charstring data.</param>
        /// <param name="position">Operator position.</param>
        /// <param name="callStack">Stack.</param>
        /// <param name="symbolStack">Opecode Stack.</param>
        /// <param name="path">Path.</param>
        private void PathService(Byte[] data, Int32 position, EmulatorList callStack, EmulatorList symbolStack, ExtensibleGraphicPath path, Dictionary<Int32, Int32> subrUsed)
        {
            Boolean startGlyphPath = true;
            Int32 b0 = 0;
            Double valueCache = 0.0d;

            // Walks the bytes once, pushing decoded operands and advancing i past the extra bytes
            // of multi-byte forms. Only a truncated two-byte operand ends the loop early;
            // otherwise it runs to the end of data.
            for (Int32 i = 0; i < data.Length; i++)
            {
                b0 = data[i]; 
                // Single-byte operand: the value is b0 - 139, so 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (b0 >= 32 && b0 <= 246)
                {
                    valueCache = b0 - 139;

                    callStack.ShowActivator(valueCache);
                }
                else if (b0 >= 247 && b0 <= 250)
                {
                    // If the second byte is missing, the operand stack is cleared and
                    // interpretation of this byte array stops.
                    if (i + 1 < data.Length)
                    {
                        Int32 b1 = data[i + 1];
                        // Positive two-byte operand in the range 108 to 1131; for example, 248
                        // followed by 10 gives 256 + 10 + 108 = 374.
                        valueCache = ((b0 - 247) * 256) + b1 + 108;
                        callStack.ShowActivator(valueCache);
                        i++;
                    }
                    else
                    {
                        callStack.ClearNetwork();
                        return;
                    }
                }
                else if (b0 >= 251 && b0 <= 254)
                {
                    if (i + 1 < data.Length)
                    {
                        Int32 b1 = data[i + 1];
                        // Mirrors the positive form: 251 followed by 0 gives -108, and 254
                        // followed by 255 gives -(3 * 256) - 255 - 108 = -1131.
                        valueCache = (-(b0 - 251) * 256) - b1 - 108;
                        callStack.ShowActivator(valueCache);
                        i++;
                    }
                    else
                    {
                        callStack.ClearNetwork();
                        return;
                    }
                }

                // Operand bytes 32 to 254 also reach this switch but match no case, so nothing
                // more happens for them. Every case ends the iteration, so continue and break
                // behave the same here.
                switch (b0)
                {
                    case 0x02: // Unused operator
                        continue;
                    case 15:   // Reserved
                        continue;
                    case 16:   // Reserved
                        continue;
                    case 17:   // Reserved
                        continue;
                    case 19:
                        continue;
                    case 20:
                        continue;
                    case 23:
                        continue;
                    case 24:
                        continue;
                    case 25:   // Reserved
                        continue;
                    case 26:   // Reserved
                        continue;
                    case 27:   // Reserved
                        continue;
                    case 29:   // Reserved.
                        continue;
                    case 255:
                        // Byte 255 introduces a four-byte big-endian integer. The shifts are done
                        // in Int32, so a first byte of 0x80 or more gives a negative value. If
                        // fewer than four bytes follow, the stack is cleared and the following
                        // bytes are read as ordinary bytes.
                        if (i + 4 < data.Length)
                        {
                            valueCache = (data[i + 1] << 24) + (data[i + 2] << 16) + (data[i + 3] << 8) + data[i + 4];
                        }
                        else
                        {
                            callStack.ClearNetwork();
                            continue;
                        }

                        callStack.ShowActivator(valueCache);
                        i += 4;
                        continue;
                    case 28:
                        if (i + 2 < data.Length)
                        {
                            // Byte 28 introduces a signed 16-bit operand: the Int16 cast makes
                            // 0xFF 0x38 read as -200 rather than 65336.
                            valueCache = (Int16)((data[i + 1] << 8) + data[i + 2]);
                            callStack.ShowActivator(valueCache);
                            i += 2;
                        }
                        else
                        {
                            // Unlike the two-byte operand forms, truncation here clears the stack
                            // but keeps scanning.
                            callStack.ClearNetwork();
                        }

                        continue;
                    case 1: // Horizontal stem.
                        // Opcodes 1, 3 and 18 read their stem arguments and clear the stack
                        // without drawing anything.
                        ClearNetwork(callStack);
                        break;
                    case 3: // Vertical stem.
                        ShowEmulator(callStack);
                        break;
                    case 18:
                        ClearNetwork(callStack);
                        break;
                    case 4:
                        // The move handlers either move the path at once or, while flex mode is
                        // on, record the offset in _reference for PublishAspect.
                        BuildDatabase(callStack, path, ref startGlyphPath);
                        break;
                    case 5:
                        AttachDirectory(callStack, path);
                        break;
                    case 6:
                        CheckResource(callStack, path);
                        break;
                    case 7:
                        AttachDisk(callStack, path);
                        break;
                    case 8:
                        QuoteEditor(callStack, path);
                        break;
                    case 9:
                        UpdateMenuItem(callStack, path);
                        break;
                    case 10:
                        // Subroutine call: ShowDatabase reads the index and recurses into
                        // PathService on the same stacks and path.
                        ShowDatabase(position, callStack, symbolStack, path, subrUsed);
                        break;
                    case 11:
                        // SearchComponent does nothing; a subroutine's byte array is read to its
                        // end, and control then returns to the caller's loop.
                        SearchComponent();
                        break;
                    case 12:
                        // Two-byte escape: the second byte selects the handler. i is advanced past
                        // it even when no case matches, so unknown escapes are skipped. A trailing
                        // 12 with no second byte clears the stack instead.
                        if (i + 1 < data.Length)
                        {
                            switch (data[i + 1])
                            {
                                case 0x01:
                                    RegisterQueue(callStack);
                                    break;
                                case 0x02:
                                    DeployToolbox(callStack);
                                    break;
                                case 0x06:
                                    // Composite glyph: InsertIcon interprets two more charstrings
                                    // into this same path.
                                    InsertIcon(callStack, symbolStack, path, subrUsed);
                                    break;
                                case 0x07:
                                    FindStub(callStack, path);
                                    break;
                                case 0x0C:
                                    RebuildOptions(callStack);
                                    break;
                                case 0x10:
                                    // PublishAspect handles flex and the auxiliary operations;
                                    // IncreaseToolbox, for subcode 0x11, moves their results from
                                    // symbolStack back onto callStack.
                                    PublishAspect(callStack, symbolStack, path);
                                    break;
                                case 0x11:
                                    IncreaseToolbox(callStack, symbolStack);
                                    break;
                                case 33:
                                    OrderContext(callStack, path);
                                    break;
                            }

                            i++;
                        }
                        else
                        {
                            callStack.ClearNetwork();
                        }

                        break;
                    case 13:
                        RemoveSymbol(callStack, path);
                        break;
                    case 14:
                        CleanServer(callStack, path);
                        break;
                    case 21: // RMoveTo.
                        HideDockingPane(callStack, path, ref startGlyphPath);
                        break;
                    case 22: // HMoveTo.
                        BuildEditor(callStack, path, ref startGlyphPath);
                        break;
                    case 30:
                        // Opcodes 30 and 31 each draw one curve from four values and pass zero for
                        // two of the coordinates.
                        FreeBitmap(callStack, path);
                        break;
                    case 31:
                        CleanAssistant(callStack, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads two stem values it does not use and empties the operand stack, so any further
        /// arguments left for this operator are dropped.
        /// </summary>
        private void ClearNetwork(EmulatorList callStack)
        {
            Double old = callStack.SelectClient();
            Double val = callStack.SelectClient();
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Discards two values, reads four more and empties the stack; nothing is drawn.
        /// </summary>
        private void DeployToolbox(EmulatorList callStack)
        {
            callStack.SelectClient();
            callStack.SelectClient();
            Double h1 = callStack.SelectClient();
            Double v1 = callStack.SelectClient();
            Double h2 = callStack.SelectClient();
            Double v2 = callStack.SelectClient();
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads two values without using them and clears the stack; CheckMenu and HideClient call
        /// it to drop pending arguments.
        /// </summary>
        private void ShowEmulator(EmulatorList callStack)
        {
            Double v1 = callStack.SelectClient();
            Double v2 = callStack.SelectClient();
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads six values, draws nothing and clears the stack.
        /// </summary>
        private void RegisterQueue(EmulatorList callStack)
        {
            Double dx1 = callStack.SelectClient();
            Double dy1 = callStack.SelectClient();
            Double dx2 = callStack.SelectClient();
            Double dy2 = callStack.SelectClient();
            Double dx3 = callStack.SelectClient();
            Double dy3 = callStack.SelectClient();
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Returns pos divided by eight and rounded up: pos 1 to 8 gives 1, 9 gives 2, and 0 or
        /// less gives 0. Pending arguments are dropped first and the stack is emptied.
        /// </summary>
        private Int32 CheckMenu(EmulatorList callStack, ref Int32 pos, ref Boolean flag)
        {
            Int32 count = 0;
            if (callStack.CleanMethod > 0)
            {
                ShowEmulator(callStack);
            }

            if (pos > 0)
            {
                count = ((pos - 1) / 8) + 1;
            }

            callStack.ClearNetwork();
            return count;
        }

        /// <summary>
        /// Same computation as CheckMenu: pos 16 gives ((16 - 1) / 8) + 1 = 2, and pos 17 gives 3.
        /// </summary>
        private Int32 HideClient(EmulatorList callStack, ref Int32 pos, ref Boolean flag)
        {
            Int32 count = 0;
            if (callStack.CleanMethod > 0)
            {
                ShowEmulator(callStack);
            }

            if (pos > 0)
            {
                count = ((pos - 1) / 8) + 1;
            }

            callStack.ClearNetwork();
            return count;
        }

        /// <summary>
        /// Reads two values, draws nothing and clears the stack; the path is not touched.
        /// </summary>
        private void OrderContext(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double index = callStack.SelectClient();
            callStack.SelectClient();
            callStack.ClearNetwork();
        }

        /// <summary>
        /// The second value read becomes the horizontal argument of path.FindStub, with 0 as the
        /// vertical one; the first value is ignored.
        /// </summary>
        private void RemoveSymbol(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dy1 = callStack.SelectClient();
            Double dx1 = callStack.SelectClient();
            path.FindStub(dx1, 0d);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Of the four values read, the fourth and the third are passed to path.FindStub in that
        /// order; the first two are ignored.
        /// </summary>
        private void FindStub(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            callStack.SelectClient();
            Double y = callStack.SelectClient();
            Double dx2 = callStack.SelectClient();
            Double dx3 = callStack.SelectClient();
            path.FindStub(dx3, dx2);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads dy1 before dx1. In flex mode with fewer than seven points counted, the offset is
        /// stored in _reference at the current count instead of moving the path. It stays there
        /// until PublishAspect opcode 2 advances the count, so a second move before that overwrites
        /// it. Past seven points, or outside flex mode, the path moves directly.
        /// </summary>
        private void HideDockingPane(EmulatorList callStack, ExtensibleGraphicPath path, ref Boolean flag)
        {
            Double dy1 = callStack.SelectClient();
            Double dx1 = callStack.SelectClient();

            if (_hintStem)
            {
                if (_flexCount >= 0 && _flexCount < 7)
                {
                    _reference[_flexCount] = new PdfPoint();
                    _reference[_flexCount].X = dx1;
                    _reference[_flexCount].Y = dy1;
                }
                else
                {
                    path.BuildDatabase(dx1, dy1);
                }
            }
            else
            {
                path.BuildDatabase(dx1, dy1);
            }

            callStack.ClearNetwork();
        }

        /// <summary>
        /// Horizontal counterpart of HideDockingPane: the recorded flex point gets Y = 0, and dx1
        /// is narrowed to Single before it is stored.
        /// </summary>
        private void BuildEditor(EmulatorList callStack, ExtensibleGraphicPath path, ref Boolean flag)
        {
            Double dx1 = callStack.SelectClient();
            if (_hintStem)
            {
                if (_flexCount >= 0 && _flexCount < 7)
                {
                    _reference[_flexCount] = new PdfPoint();
                    _reference[_flexCount].X = (Single)dx1;
                    _reference[_flexCount].Y = 0;
                }
                else
                {
                    path.BuildDatabase(dx1, 0d);
                }
            }
            else
            {
                path.BuildDatabase(dx1, 0d);
            }

            callStack.ClearNetwork();
        }

        /// <summary>
        /// Vertical counterpart of HideDockingPane: a single value is read and used as the y
        /// offset, with x fixed at 0.
        /// </summary>
        private void BuildDatabase(EmulatorList callStack, ExtensibleGraphicPath path, ref Boolean flag)
        {
            Double dy1 = callStack.SelectClient();
            if (_hintStem)
            {
                if (_flexCount >= 0 && _flexCount < 7)
                {
                    _reference[_flexCount] = new PdfPoint();
                    _reference[_flexCount].X = 0;
                    _reference[_flexCount].Y = dy1;
                }
                else
                {
                    path.BuildDatabase(0d, dy1);
                }
            }
            else
            {
                path.BuildDatabase(0d, dy1);
            }

            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads y, then x, and draws one line segment to the pair through path.CheckResource.
        /// </summary>
        private void AttachDirectory(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double y = callStack.SelectClient();
            Double x = callStack.SelectClient();
            path.CheckResource(x, y);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Horizontal line: the single value read is the x offset, and y is 0.
        /// </summary>
        private void CheckResource(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dx1 = callStack.SelectClient();
            path.CheckResource(dx1, 0d);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Vertical line: the single value read is the y offset, and x is 0.
        /// </summary>
        private void AttachDisk(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dy1 = callStack.SelectClient();
            path.CheckResource(0d, dy1);
        }

        /// <summary>
        /// The six values go to path.ViewResource in reverse of the order they were read, so the
        /// last value read supplies the first curve coordinate.
        /// </summary>
        private void QuoteEditor(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dx1 = callStack.SelectClient();
            Double dy1 = callStack.SelectClient();
            Double dx2 = callStack.SelectClient();
            Double dy2 = callStack.SelectClient();
            Double dx3 = callStack.SelectClient();
            Double dy3 = callStack.SelectClient();
            path.ViewResource(dy3, dx3, dy2, dx2, dy1, dx1);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Draws curves from groups of six values while at least eight remain, then one line from
        /// the last two; eight values give one curve and then one line. The loop ends only because
        /// NavigateControl lowers CleanMethod.
        /// </summary>
        private void SplitView(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            while (callStack.CleanMethod >= 8)
            {
                Double dx1 = callStack.NavigateControl();
                Double dy1 = callStack.NavigateControl();
                Double dx2 = callStack.NavigateControl();
                Double dy2 = callStack.NavigateControl();
                Double dx3 = callStack.NavigateControl();
                Double dy3 = callStack.NavigateControl();
                path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            Double x = callStack.NavigateControl();
            Double y = callStack.NavigateControl();

            path.CheckResource(x, y);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Draws lines from pairs while at least eight values remain, then one curve from the last
        /// six; ten values give two lines and then a curve.
        /// </summary>
        private void ViewResource(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            while (callStack.CleanMethod >= 8)
            {
                Double x = callStack.NavigateControl();
                Double y = callStack.NavigateControl();
                path.CheckResource(x, y);
            }

            Double dx1 = callStack.NavigateControl();
            Double dy1 = callStack.NavigateControl();
            Double dx2 = callStack.NavigateControl();
            Double dy2 = callStack.NavigateControl();
            Double dx3 = callStack.NavigateControl();
            Double dy3 = callStack.NavigateControl();
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// An odd count means an extra leading value, which becomes dx1 of the first curve only.
        /// Each group of four then supplies dy1, dx2, dy2 and the end y, with the end x fixed at 0;
        /// five values give one curve.
        /// </summary>
        private void DetachMenuItem(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dx1 = 0;
            if (callStack.CleanMethod % 2 == 1)
            {
                dx1 = callStack.NavigateControl();
            }

            while (callStack.CleanMethod >= 4)
            {
                Double dy1 = callStack.NavigateControl();
                Double dx2 = callStack.NavigateControl();
                Double dy2 = callStack.NavigateControl();
                Double y = callStack.NavigateControl();
                path.ViewResource(dx1, dy1, dx2, dy2, 0d, y);
                dx1 = 0d;
            }

            callStack.ClearNetwork();
        }

        /// <summary>
        /// Same pattern as DetachMenuItem with the axes swapped: an odd leading value becomes dy1
        /// of the first curve only, and each curve ends with y = 0.
        /// </summary>
        private void FindOutline(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dy1 = 0d;
            if (callStack.CleanMethod % 2 == 1)
            {
                dy1 = callStack.NavigateControl();
            }

            while (callStack.CleanMethod >= 4)
            {
                Double dx1 = callStack.NavigateControl();
                Double dx2 = callStack.NavigateControl();
                Double dy2 = callStack.NavigateControl();
                Double x = callStack.NavigateControl();
                path.ViewResource(dx1, dy1, dx2, dy2, x, 0d);
                dy1 = 0d;
            }

            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads four values and draws one curve whose first and last coordinates are 0; the values
        /// are passed in reverse read order (dx2, dy2, dx1, dy1).
        /// </summary>
        private void FreeBitmap(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dy1 = callStack.SelectClient();
            Double dx1 = callStack.SelectClient();
            Double dy2 = callStack.SelectClient();
            Double dx2 = callStack.SelectClient();

            path.ViewResource(0d, dx2, dy2, dx1, dy1, 0d);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads four values and draws one curve whose second and fifth coordinates are 0; the
        /// values are passed in reverse read order (y, dy2, dx2, x).
        /// </summary>
        private void CleanAssistant(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double x = callStack.SelectClient();
            Double dx2 = callStack.SelectClient();
            Double dy2 = callStack.SelectClient();
            Double y = callStack.SelectClient();
            path.ViewResource(y, 0d, dy2, dx2, 0d, x);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads twelve values and draws two curves of six each, in read order.
        /// </summary>
        private void AllocateDialog(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dx1 = callStack.NavigateControl();
            Double dy1 = callStack.NavigateControl();
            Double dx2 = callStack.NavigateControl();
            Double dy2 = callStack.NavigateControl();
            Double dx3 = callStack.NavigateControl();
            Double dy3 = callStack.NavigateControl();
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = callStack.NavigateControl();
            dy1 = callStack.NavigateControl();
            dx2 = callStack.NavigateControl();
            dy2 = callStack.NavigateControl();
            dx3 = callStack.NavigateControl();
            dy3 = callStack.NavigateControl();
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);

            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads seven values and draws two curves; every coordinate not taken from the stack is
        /// passed as 0.
        /// </summary>
        private void SelectSymbol(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dxa = callStack.NavigateControl();
            Double dxb = callStack.NavigateControl();
            Double dyb = callStack.NavigateControl();
            Double dxc = callStack.NavigateControl();
            Double dxd = callStack.NavigateControl();
            Double dyd = callStack.NavigateControl();
            Double dye = callStack.NavigateControl();
            path.ViewResource(dxa, 0d, dxb, dyb, dxc, 0d);
            path.ViewResource(dxd, 0d, dyd, 0d, dye, 0d);
            
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads eleven values: five offset pairs and a final d6. If the absolute sum of the five
        /// dx values exceeds that of the five dy values, d6 is the last x offset; otherwise it is
        /// the last y offset, so ties go to y. For example, sums x = 40 and y = -10 give dx6 = d6
        /// and dy6 = 0.
        /// </summary>
        private void PrintPlugin(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dx1 = callStack.NavigateControl();
            Double dy1 = callStack.NavigateControl();
            Double dx2 = callStack.NavigateControl();
            Double dy2 = callStack.NavigateControl();
            Double dx3 = callStack.NavigateControl();
            Double dy3 = callStack.NavigateControl();
            Double dx4 = callStack.NavigateControl();
            Double dy4 = callStack.NavigateControl();
            Double dx5 = callStack.NavigateControl();
            Double dy5 = callStack.NavigateControl();
            Double x = dx1 + dx2 + dx3 + dx4 + dx5;
            Double y = dy1 + dy2 + dy3 + dy4 + dy5;
            Double d6 = callStack.NavigateControl();
            Double dx6 = 0d, dy6 = 0d;
            if (Math.Abs(x) > Math.Abs(y))
            {
                dx6 = d6;
            }
            else
            {
                dy6 = d6;
            }

            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ViewResource(dx4, dy4, dx5, dy5, dx6, dy6);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Reads nine values and draws two curves. The first curve ends with y = 0. The second
        /// curve starts with x = dy3 and y = 0, and also ends with y = 0.
        /// </summary>
        private void CopyClient(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            Double dx1 = callStack.NavigateControl();
            Double dy1 = callStack.NavigateControl();
            Double dx2 = callStack.NavigateControl();
            Double dy2 = callStack.NavigateControl();
            Double dx3 = callStack.NavigateControl();
            Double dy3 = callStack.NavigateControl();
            Double dx4 = callStack.NavigateControl();
            Double dy4 = callStack.NavigateControl();
            Double dx5 = callStack.NavigateControl();
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, 0d);
            path.ViewResource(dy3, 0d, dx4, dy4, dx5, 0d);
            callStack.ClearNetwork();
        }

        /// <summary>
        /// Opcodes 9 and 14 only call path.CheckSymbol; the operand stack is left as it is.
        /// </summary>
        private void UpdateMenuItem(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            path.CheckSymbol();
        }

        private void CleanServer(EmulatorList callStack, ExtensibleGraphicPath path)
        {
            path.CheckSymbol();
        }

        /// <summary>
        /// Nesting depth is kept in _position across recursive calls; at a depth of eight or more,
        /// the composite is not drawn.
        /// </summary>
        private void InsertIcon(EmulatorList callStack, EmulatorList symbolStack, ExtensibleGraphicPath path, Dictionary<Int32, Int32> subrUsed)
        {
            _position++;
            if (_position >= 8)
            {
                return; // protection.
            }

            Byte[] subrBias;
            Byte[] funcBias;
            Double dx, dy;

            // The out arguments bind by position: the local funcBias gets the charstring for the
            // fourth value read, and subrBias gets the one for the third.
            UnregisterAssistant(callStack, out funcBias, out subrBias, out dx, out dy);
            // Both component charstrings must be found; if either is missing, nothing is drawn,
            // and the values already read stay consumed.
            if (funcBias != null && subrBias != null)
            {
                // The charstring for the third value read is drawn first, then
                // path.HideDockingPane(dx, dy) is applied, then the one for the fourth value is
                // drawn, all into this path with the shared stacks.
                PathService(subrBias, 0, callStack, symbolStack, path, subrUsed);
                path.HideDockingPane(dx, dy);
                PathService(funcBias, 0, callStack, symbolStack, path, subrUsed);
            }

            _position--;
        }

        /// <summary>
        /// Needs at least four values; with fewer, both arrays stay null and dx and dy stay 0.
        /// Extra values are discarded until four remain, then dx, dy and two indexes are read in
        /// that order. The Int32 cast truncates each index before FindMethod resolves it.
        /// </summary>
        private void UnregisterAssistant(EmulatorList callStack, out Byte[] subrBias, out Byte[] funcBias, out Double dx, out Double dy)
        {
            Int32 subrIndex = 0;
            Int32 funcIndex = 0;

            dx = dy = 0;
            subrBias = funcBias = null;

            if (callStack.CleanMethod >= 4)
            {
                while (callStack.CleanMethod >= 5)
                {
                    // fix stack
                    callStack.NavigateControl();
                }

                dx = callStack.NavigateControl();
                dy = callStack.NavigateControl();
                funcIndex = (Int32)callStack.NavigateControl();
                subrIndex = (Int32)callStack.NavigateControl();

                funcBias = _source.FindMethod(funcIndex);
                subrBias = _source.FindMethod(subrIndex);
            }
        }

        private void SearchComponent()
        {
        }

        /// <summary>
        /// The index is marked active before recursing and unmarked afterwards. The same subroutine
        /// can therefore be called twice in a row, but a cycle back into an active one returns at
        /// once. The Int32 cast truncates, so 5.7 becomes 5, and an index with no data just returns
        /// after unmarking.
        /// </summary>
        private void ShowDatabase(Int32 position, EmulatorList callStack, EmulatorList symbolStack, ExtensibleGraphicPath path, Dictionary<Int32, Int32> subrUsed)
        {
            Int32 bias = (Int32)callStack.SelectClient();
            if (subrUsed.ContainsKey(bias))
            {
                return; // error.
            }

            subrUsed[bias] = bias;

            Byte[] data = _source.AllocateDomain(bias);
            if (data != null)
            {
                PathService(data, position, callStack, symbolStack, path, subrUsed);
            }

            Boolean b = subrUsed.Remove(bias);
            
        }

        private void PublishAspect(EmulatorList callStack, EmulatorList symbolStack, ExtensibleGraphicPath path)
        {
            // Reads an opcode and an argument count. The count is not used to read more values, so
            // each case reads only the values it needs.
            Int32 opCode = (Int32)callStack.SelectClient();
            Double argCount = callStack.SelectClient();
            Double num1 = 0, num2 = 0, dx = 0, dy = 0;
            switch (opCode)
            {
                case 0:
                    Int32 index1 = (Int32)callStack.SelectClient();
                    Int32 index2 = (Int32)callStack.SelectClient();
                    Double unitHeight = callStack.SelectClient();
                    // Flex end: two curves are drawn only when exactly seven points were counted.
                    // The first point's offset is added to the second to form the first control
                    // offset, and points 2 to 6 supply the rest. After opcode 1, seven pairs of a
                    // move followed by opcode 2 raise the count from 0 to 7.
                    if (_flexCount == 7)
                    {
                        dx = _reference[0].X;
                        dy = _reference[0].Y;

                        num1 = dx + _reference[1].X;
                        num2 = dy + _reference[1].Y;

                        path.ViewResource(num1, num2, _reference[2].X, _reference[2].Y, _reference[3].X, _reference[3].Y);

                        path.ViewResource(_reference[4].X, _reference[4].Y, _reference[5].X, _reference[5].Y, _reference[6].X, _reference[6].Y);
                    }

                    // Flex state is reset even when fewer than seven points were counted, and
                    // those points are then dropped.
                    _hintStem = false;
                    _flexCount = 0;

                    // index1 and index2 are saved on symbolStack, so later 12 17 escapes can move
                    // them back onto callStack.
                    symbolStack.ShowActivator(index1);
                    symbolStack.ShowActivator(index2);
                    break;
                case 1:
                    // Flex start: from here on, moves are recorded instead of drawn.
                    _hintStem = true;
                    _flexCount = 0;
                    break;
                case 2:
                    _flexCount++;
                    break;
                case 3:
                    // Opcode 3 leaves 3 on symbolStack for IncreaseToolbox to fetch.
                    symbolStack.ShowActivator(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from symbolStack to callStack, or pushes 0 when symbolStack is empty, so
        /// one value is always pushed.
        /// </summary>
        private void IncreaseToolbox(EmulatorList callStack, EmulatorList symbolStack)
        {
            if (symbolStack.CleanMethod > 0)
            {
                Double i = symbolStack.SelectClient();
                callStack.ShowActivator(i);
            }
            else
            {
                callStack.ShowActivator(0);
            }
        }

        /// <summary>
        /// Logical and: pushes 1 only when both values read are non-zero, otherwise 0.
        /// </summary>
        private void CopyFunction(EmulatorList callStack)
        {
            Double op2 = callStack.SelectClient();
            Double op1 = callStack.SelectClient();
            if (op2 != 0 && op1 != 0)
            {
                callStack.ShowActivator(1);
            }
            else
            {
                callStack.ShowActivator(0);
            }
        }

        /// <summary>
        /// Logical or: pushes 0 only when both values read are zero.
        /// </summary>
        private void GenerateWindow(EmulatorList callStack)
        {
            Double op2 = callStack.SelectClient();
            Double op1 = callStack.SelectClient();
            if (op2 != 0 || op1 != 0)
            {
                callStack.ShowActivator(1);
            }
            else
            {
                callStack.ShowActivator(0);
            }
        }

        /// <summary>
        /// Logical not: 0 becomes 1, and any other value becomes 0.
        /// </summary>
        private void EditMenuItem(EmulatorList callStack)
        {
            Double op1 = callStack.SelectClient();
            if (op1 != 0)
            {
                callStack.ShowActivator(0);
            }
            else
            {
                callStack.ShowActivator(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values read are equal as doubles, otherwise 0.
        /// </summary>
        private void NavigatePath(EmulatorList callStack)
        {
            Double op2 = callStack.SelectClient();
            Double op1 = callStack.SelectClient();
            if (op1 == op2)
            {
                callStack.ShowActivator(1);
            }
            else
            {
                callStack.ShowActivator(0);
            }
        }

        /// <summary>
        /// Reads four values and pushes t2 when the second value read is at most the first,
        /// otherwise t1; val1 = 5 and val2 = 3 select t2.
        /// </summary>
        private void BatchBuildServer(EmulatorList callStack)
        {
            Double val1 = callStack.SelectClient();
            Double val2 = callStack.SelectClient();
            Double t1 = callStack.SelectClient();
            Double t2 = callStack.SelectClient();
            if (val2 <= val1)
            {
                callStack.ShowActivator(t2);
            }
            else
            {
                callStack.ShowActivator(t1);
            }
        }

        /// <summary>
        /// Stores the second value read at the index given by the first; an index outside 0 to 63
        /// is dropped without error.
        /// </summary>
        private void EditSolution(EmulatorList callStack)
        {
            Int32 index = (Int32)callStack.SelectClient();
            Double val = callStack.SelectClient();
            if (index >= 0)
            {
                if (index < _values.Length)
                {
                    _values[index] = val;
                }
            }
        }

        /// <summary>
        /// Pushes the stored value at the index read; for an index outside 0 to 63 nothing is
        /// pushed, so the stack ends one value shorter.
        /// </summary>
        private void ExitControl(EmulatorList callStack)
        {
            Int32 index = (Int32)callStack.SelectClient();
            if (index >= 0)
            {
                if (index < _values.Length)
                {
                    callStack.ShowActivator(_values[index]);
                }
            }
        }

        /// <summary>
        /// Pushes the absolute value of the value read.
        /// </summary>
        private void PrintBookmark(EmulatorList callStack)
        {
            Double op = callStack.SelectClient();
            callStack.ShowActivator(Math.Abs(op));
        }

        /// <summary>
        /// Pushes the sum of the two values read.
        /// </summary>
        private void ViewTextFile(EmulatorList callStack)
        {
            Double val1 = callStack.SelectClient();
            Double val2 = callStack.SelectClient();
            callStack.ShowActivator(val2 + val1);
        }

        /// <summary>
        /// Pushes the second value read minus the first, so reading 3 and then 10 pushes 7.
        /// </summary>
        private void HideTextFile(EmulatorList callStack)
        {
            Double val1 = callStack.SelectClient();
            Double val2 = callStack.SelectClient();
            callStack.ShowActivator(val2 - val1);
        }

        /// <summary>
        /// Pushes the second value read divided by the first, so reading 4 and then 10 gives 2.5. A
        /// zero divisor pushes 0 instead of infinity or NaN.
        /// </summary>
        private void RebuildOptions(EmulatorList callStack)
        {
            Double val1 = callStack.SelectClient();
            Double val2 = callStack.SelectClient();
            if (val1 == 0)
            {
                callStack.ShowActivator(0);
            }
            else
            {
                callStack.ShowActivator(val2 / val1);
            }
        }

        /// <summary>
        /// Pushes the negated value.
        /// </summary>
        private void BuildDisk(EmulatorList callStack)
        {
            Double val = callStack.SelectClient();
            callStack.ShowActivator(-val);
        }

        /// <summary>
        /// Random.NextDouble gives at least 0 and less than 1, and 0 is replaced by 1, so the value
        /// pushed lies in (0, 1], narrowed to Single.
        /// </summary>
        private void RegisterProject(EmulatorList callStack)
        {
            Double val = (Single)new Random().NextDouble();
            if (val == 0)
            {
                val = 1;
            }

            callStack.ShowActivator(val);
        }

        /// <summary>
        /// Pushes the product of the two values read.
        /// </summary>
        private void DeployStream(EmulatorList callStack)
        {
            Double op1 = callStack.SelectClient();
            Double op2 = callStack.SelectClient();
            callStack.ShowActivator(op2 * op1);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so the square root is never NaN; the result is
        /// narrowed to Single.
        /// </summary>
        private void ReduceBitmap(EmulatorList callStack)
        {
            Double val = callStack.SelectClient();
            if (val < 0)
            {
                val = 0;
            }

            callStack.ShowActivator((Single)Math.Sqrt(val));
        }

        /// <summary>
        /// Reads and discards one value.
        /// </summary>
        private void FormatAssembly(EmulatorList callStack)
        {
            Double val = callStack.SelectClient();
        }

        /// <summary>
        /// Pushes the two values back in the order they were read.
        /// </summary>
        private void FindFile(EmulatorList callStack)
        {
            Double val1 = callStack.SelectClient();
            Double val2 = callStack.SelectClient();
            callStack.ShowActivator(val1);
            callStack.ShowActivator(val2);
        }

        /// <summary>
        /// Copies the element at CleanMethod - val - 1, counted after the index has been read. An
        /// index that is negative or not below CleanMethod falls back to 0, which copies the last
        /// element. With CleanMethod 4 and val 1, element 2 is pushed.
        /// </summary>
        private void DeletePane(EmulatorList callStack)
        {
            Int32 val = (Int32)callStack.SelectClient();
            if (val < 0 || val >= callStack.CleanMethod)
            {
                val = 0; // error
            }

            callStack.ShowActivator(callStack[callStack.CleanMethod - val - 1]);
        }

        /// <summary>
        /// Reads a value, then an index, and calls callStack.ShowEmulator(idx, val) only for a
        /// positive index; otherwise both values are just consumed.
        /// </summary>
        private void ProcessCommand(EmulatorList callStack)
        {
            Int32 val = (Int32)callStack.SelectClient();
            Int32 idx = (Int32)callStack.SelectClient();
            if (idx > 0)
            {
                callStack.ShowEmulator(idx, val);
            }
        }

        /// <summary>
        /// Pushes the result of callStack.CheckSymbol.
        /// </summary>
        private void ExtractSelection(EmulatorList callStack)
        {
            callStack.ShowActivator(callStack.CheckSymbol());
        }
    }
}
