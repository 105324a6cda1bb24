/*
 * Turns a font glyph's program bytes into outline drawing calls on a path, in the byte encoding of
 * Type 1 font charstrings. DisableReference loads the bytes for a glyph index below 256 and resets
 * the per-glyph state. It runs DisconnectBuilder with a fresh operand stack and a second stack,
 * then scales the path by 1/ExtractStub and adds the reduced path to the result. DisconnectBuilder
 * decodes numbers onto the operand stack and hands each operator byte to a handler that takes
 * operands and draws moves, lines and curves. Subroutine calls and the composite-glyph handler
 * re-enter DisconnectBuilder with the same stacks and path. The flex fields are shared between the
 * move handlers and DisposeFile across those nested runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class IconScope
    {
        /// <summary>
        /// Subroutine numbers currently being executed, keyed by themselves. SearchSolution refuses
        /// to enter a number that is already present, and DisableReference clears the set for each
        /// glyph.
        /// </summary>
        private Dictionary<int, int> subrStack;
        /// <summary>
        /// Nesting depth counter for GenerateQueue, which returns without drawing once it reaches
        /// 8.
        /// </summary>
        private int numSubrCalls;
        private byte[] argv;
        private StubTree font;
        /// <summary>
        /// Sixty-four numeric slots written by AttachDomain and read by PrintProject. Indexes
        /// outside 0..63 are ignored by both.
        /// </summary>
        private double[] transientKeys;
        /// <summary>
        /// Set by DisposeFile op 1. While true, the three move handlers record their offsets in
        /// flex_sp instead of moving the path.
        /// </summary>
        private bool firstQuery;
        /// <summary>
        /// Seven recorded move offsets. DisposeFile op 0 turns them into two curves once flexIndex
        /// has reached 7.
        /// </summary>
        private Graphics.PdfPoint[] flex_sp;
        /// <summary>
        /// Slot in flex_sp for the next recorded move. It is advanced only by DisposeFile op 2 and
        /// reset to 0 by ops 0 and 1, so moves are stored only while it is in 0..6.
        /// </summary>
        private int flexIndex;

        internal IconScope(StubTree fontRes)
        {
            // The font supplies glyph bytes (LoadGroup), subroutines (ReplaceMethod), composite
            // parts (LoadWindow) and the unit scale (ExtractStub).
            font = fontRes;
            argv = new byte[32];
            transientKeys = new double[64];
            flex_sp = new Graphics.PdfPoint[7];
            subrStack = new Dictionary<int, int>();
        }

        /// <summary>
        /// Executes a glyph charstring.
        /// </summary>
        /// <param name="charstringsIndex">Index of the charstring.</param>
        /// <param name="renderingPath">The drawing path.</param>
        internal Rendering.Core.Fonts.GlyphDefinition DisableReference(int charstringsIndex, ExtensibleGraphicPath renderingPath)
        {
            // An empty definition is returned for indexes of 256 or more, or when the font has no
            // bytes for the index. In those cases the path is never touched.
            Rendering.Core.Fonts.GlyphDefinition result = new Rendering.Core.Fonts.GlyphDefinition();
            if (charstringsIndex >= 256)
            {
                return result;
            }
            byte[] data = font.LoadGroup(charstringsIndex);
            if (data != null)
            {
                // These fields outlive a single glyph. Resetting them here keeps a flex or
                // subroutine marker left by the previous glyph from diverting or blocking this
                // one.
                subrStack.Clear();
                numSubrCalls = 0;
                firstQuery = false;
                flexIndex = 0;
                renderingPath.SplitWindow();
                // charstring is the operand stack the handlers take from. stack only receives
                // values pushed by DisposeFile, which NavigateToolbox later moves back onto the
                // operand stack.
                BitmapSerializer charstring = new BitmapSerializer();
                BitmapSerializer stack = new BitmapSerializer();
                DisconnectBuilder(data, 0, charstring, stack, renderingPath, subrStack);

                // Scales both axes by 1/ExtractStub with no translation. For example, with
                // ExtractStub 1000 a point at 500 units ends at 0.5.
                Graphics.PdfMatrix matrix = new Graphics.PdfMatrix((1d / font.ExtractStub), 0, 0, (1d / font.ExtractStub), 0, 0);
                renderingPath.DisableReference(matrix);

                result.UncheckTeltanex.Add(renderingPath.ReduceMethod());
            }

            return result;
        }

        /// <summary>
        /// Walks the bytes once, pushing decoded numbers and dispatching operators. It recurses
        /// through SearchSolution and GenerateQueue, which pass the same stacks and path, so
        /// operands left by one program are visible to the next. Subr is passed through unchanged.
        /// </summary>
        private void DisconnectBuilder(byte[] ByteCodes, int Subr, BitmapSerializer Characters, BitmapSerializer InBox, ExtensibleGraphicPath path, Dictionary<int, int> SubrStack)
        {

            bool calledInCharstring = true;
            int b0 = 0;
            double value = 0;

            for (int i = 0; i < ByteCodes.Length; i++)
            {
                b0 = ByteCodes[i];
                // A one-byte number is b0 - 139, so 32..246 covers -107..107. For example, 139
                // gives 0 and 246 gives 107.
                if (b0 >= 32 && b0 <= 246)
                {
                    value = b0 - 139;
                    Characters.PrintXmlFile(value);
                }
                //positive value (+ve)
                else if (b0 >= 247 && b0 <= 250)
                {
                    // A two-byte positive number is (b0 - 247) * 256 + b1 + 108, covering
                    // 108..1131. For example, 247,0 gives 108 and 250,255 gives 3*256+255+108 =
                    // 1131. A missing second byte clears the stack and ends this program run.
                    if (i + 1 < ByteCodes.Length)
                    {
                        int b1 = ByteCodes[i + 1];
                        value = (b0 - 247) * 256 + b1 + 108;
                        Characters.PrintXmlFile(value);
                        i++;
                    }
                    else
                    {
                        Characters.DisconnectBuilder();
                        return;
                    }
                }
                //negative value (-ve)
                else if (b0 >= 251 && b0 <= 254)
                {
                    // The negative form mirrors the positive one, covering -108..-1131. For
                    // example, 251,10 gives -(0) - 10 - 108 = -118.
                    if (i + 1 < ByteCodes.Length)
                    {
                        int b1 = ByteCodes[i + 1];
                        value = -(b0 - 251) * 256 - b1 - 108;
                        Characters.PrintXmlFile(value);
                        i++;
                    }
                    else
                    {
                        Characters.DisconnectBuilder();
                        return;
                    }
                }
                else
                {
                    // Only bytes 0..31 and 255 reach here. Codes not listed below, such as 0, are
                    // skipped silently.
                    switch (b0)
                    {
                        //unsupported operators
                        //ignore
                        case 2:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                        case 20:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 29:
                            break;
                        //hstem
                        case 1:
                            OpenBookmark(Characters);
                            break;
                        //vstem
                        case 3:
                            CloseIcon(Characters);
                            break;
                        //vmoveto
                        case 4:
                            PublishTeltanex(Characters, path, ref calledInCharstring);
                            break;
                        //rlineto
                        case 5:
                            ShowAspect(Characters, path);
                            break;
                        //hlineto
                        case 6:
                            ExtractNetwork(Characters, path);
                            break;
                        //vlineto
                        case 7:
                            AddMenu(Characters, path);
                            break;
                        //rrcurveto
                        case 8:
                            ConnectView(Characters, path);
                            break;
                        //closepath
                        case 9:
                            ProcessFile(Characters, path);
                            break;
                        //callsubr
                        case 10:
                            SearchSolution(Subr, Characters, InBox, path, SubrStack);
                            break;
                        //return
                        case 11:
                            SelectFunction();
                            break;
                        //escape char
                        //two byte operators
                        case 12:
                            // The escape byte is followed by a second byte that selects the
                            // operator, and i++ skips that byte. Unknown second bytes are consumed
                            // without effect. If the escape is the last byte, the stack is cleared
                            // and the loop ends.
                            if (i + 1 < ByteCodes.Length)
                            {
                                switch (ByteCodes[i + 1])
                                {
                                    //vstem3
                                    case 1:
                                        SplitWindow(Characters);
                                        break;
                                    //hstem3
                                    case 2:
                                        SaveResource(Characters);
                                        break;
                                    //seac
                                    case 6:
                                        GenerateQueue(Characters, InBox, path, SubrStack);
                                        break;
                                    //sbw
                                    case 7:
                                        FindActivator(Characters, path);
                                        break;
                                    //div
                                    case 12:
                                        BuildImage(Characters);
                                        break;
                                    //callothersubr
                                    case 16:
                                        DisposeFile(Characters, InBox, path);
                                        break;
                                    //pop
                                    case 17:
                                        NavigateToolbox(Characters, InBox);
                                        break;
                                    //setcurrentpoint
                                    case 33:
                                        ReduceStore(Characters, path);
                                        break;
                                    default:
                                        break;
                                }
                                i++;
                            }
                            else
                            {
                                Characters.DisconnectBuilder();
                            }
                            break;
                        //hsbw
                        case 13:
                            CopyToolbox(Characters, path);
                            break;
                        //endchar
                        case 14:
                            InsertTemplate(Characters, path);
                            break;
                        //hstemhm
                        case 18:
                            OpenBookmark(Characters);
                            break;
                        //rmoveto
                        case 21:
                            Uncheck(Characters, path, ref calledInCharstring);
                            break;
                        //hmoveto
                        case 22:
                            AllocateComponent(Characters, path, ref calledInCharstring);
                            break;
                        //shortint
                        case 28:
                            // A big-endian signed 16-bit operand from the next two bytes. For
                            // example, 0xFF,0x38 gives (short)0xFF38 = -200.
                            if (i + 2 < ByteCodes.Length)
                            {
                                value = (short)((ByteCodes[i + 1] << 8) + ByteCodes[i + 2]);
                                Characters.PrintXmlFile(value);
                                i += 2;
                            }
                            else
                            {
                                Characters.DisconnectBuilder();
                            }
                            break;
                        //vhcurveto
                        case 30:
                            ReplaceConnection(Characters, path);
                            break;
                        //hvcurveto
                        case 31:
                            SortSelection(Characters, path);
                            break;
                        default:
                            // Byte 255 introduces a big-endian 32-bit operand built with int
                            // shifts, so a set top bit yields a negative value. For example, 00 01
                            // 00 00 gives 65536. When fewer than four bytes follow, the stack is
                            // cleared and nothing is pushed.
                            if (b0 == 255)
                            {
                                if (i + 4 < ByteCodes.Length)
                                {
                                    value = (ByteCodes[i + 1] << 24)
                                        + (ByteCodes[i + 2] << 16)
                                        + (ByteCodes[i + 3] << 8)
                                        + ByteCodes[i + 4];
                                }
                                else
                                {
                                    Characters.DisconnectBuilder();
                                    break;
                                }
                                Characters.PrintXmlFile(value);
                                i += 4;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes two operands, discards them and clears the stack. It serves as the stem-hint
        /// handler and as the width reader in BuildTreeNode and HideTreeNode.
        /// </summary>
        private void CloseIcon(BitmapSerializer Characters)
        {
            double y = Characters.ResolveContext();
            double x = Characters.ResolveContext();
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Relative curve. The six operands are taken last to first (y3 first, x1 last) and handed
        /// to AllocateWindow in x1..y3 order.
        /// </summary>
        private void ConnectView(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double y3 = Characters.ResolveContext();
            double x3 = Characters.ResolveContext();
            double y2 = Characters.ResolveContext();
            double x2 = Characters.ResolveContext();
            double y1 = Characters.ResolveContext();
            double x1 = Characters.ResolveContext();

            path.AllocateWindow(x1, y1, x2, y2, x3, y3);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Three-stem hint handlers take six operands, one of them unnamed, and clear the stack
        /// without changing the path.
        /// </summary>
        private void SaveResource(BitmapSerializer Characters)
        {
            double d = Characters.ResolveContext();
            double c = Characters.ResolveContext();
            Characters.ResolveContext();
            double b = Characters.ResolveContext();
            double a = Characters.ResolveContext();
            double e = Characters.ResolveContext();
            Characters.DisconnectBuilder();
        }

        private void SplitWindow(BitmapSerializer Characters)
        {
            double b = Characters.ResolveContext();
            double a = Characters.ResolveContext();
            double e = Characters.ResolveContext();
            Characters.ResolveContext();
            double d = Characters.ResolveContext();
            double c = Characters.ResolveContext();
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes operands from the front in groups of six, drawing a curve for each group while at
        /// least eight remain, then draws a line from the last two. With 8 operands this gives one
        /// curve and a line; with 14, two curves and a line.
        /// </summary>
        private void AllocateWindow(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            while (Characters.ReduceComponent >= 8)
            {
                double x1 = Characters.DisableReference();
                double y1 = Characters.DisableReference();
                double x2 = Characters.DisableReference();
                double y2 = Characters.DisableReference();
                double x3 = Characters.DisableReference();
                double y3 = Characters.DisableReference();
                path.AllocateWindow(x1, y1, x2, y2, x3, y3);
            }

            double dx = Characters.DisableReference();
            double dy = Characters.DisableReference();
            path.ShowAspect(dx, dy);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Draws lines from pairs at the front while at least eight operands remain, then one curve
        /// from the next six. With 10 operands this gives two lines and then a curve.
        /// </summary>
        private void SortMemory(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            while (Characters.ReduceComponent >= 8)
            {
                double dx = Characters.DisableReference();
                double dy = Characters.DisableReference();
                path.ShowAspect(dx, dy);
            }

            double x1 = Characters.DisableReference();
            double y1 = Characters.DisableReference();
            double x2 = Characters.DisableReference();
            double y2 = Characters.DisableReference();
            double x3 = Characters.DisableReference();
            double y3 = Characters.DisableReference();
            path.AllocateWindow(x1, y1, x2, y2, x3, y3);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// If any operands are present, CloseIcon consumes two and clears the stack. The return
        /// value is the hint count rounded up to whole bytes: (n - 1) / 8 + 1, so 8 gives 1, 9
        /// gives 2 and 0 gives 0. The ref arguments are read but never changed.
        /// </summary>
        private int BuildTreeNode(BitmapSerializer Characters, ref int numberOfHintMaskBytes, ref bool calledInCharstring)
        {
            int result = 0;
            if (Characters.ReduceComponent > 0)
            {
                //read width, not used
                CloseIcon(Characters);
            }
            if (numberOfHintMaskBytes > 0)
            {
                result = (numberOfHintMaskBytes - 1) / 8 + 1;
            }
            Characters.DisconnectBuilder();
            return result;
        }

        /// <summary>
        /// Same computation as BuildTreeNode: a width is discarded when present, and the hint count
        /// is rounded up to bytes.
        /// </summary>
        private int HideTreeNode(BitmapSerializer Characters, ref int numberOfHintMaskBytes, ref bool calledInCharstring)
        {
            int result = 0;
            if (Characters.ReduceComponent > 0)
            {
                //read width, not used
                CloseIcon(Characters);
            }
            if (numberOfHintMaskBytes > 0)
            {
                result = (numberOfHintMaskBytes - 1) / 8 + 1;
            }
            Characters.DisconnectBuilder();
            return result;
        }

        /// <summary>
        /// Takes the two coordinate operands and discards them, so the current point of the path is
        /// not changed.
        /// </summary>
        private void ReduceStore(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double value2 = Characters.ResolveContext();
            double value1 = Characters.ResolveContext();
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes two operands. The second one taken is passed to path.CopyToolbox as x with y fixed
        /// at 0, and the first is discarded.
        /// </summary>
        private void CopyToolbox(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double f1 = Characters.ResolveContext();
            double f2 = Characters.ResolveContext();
            path.CopyToolbox(f2, 0);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// With an odd count, the extra first operand becomes the x of the first control offset and
        /// is zeroed after the first curve. Each group of four then draws a curve (dx1, dya), (dxb,
        /// dyb), (0, dyc). For example, 5 operands give one curve whose first offset is (dx1, dya).
        /// Fewer than four leftover operands are dropped by the clear.
        /// </summary>
        private void ReduceMethod(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            if (Characters.ReduceComponent % 2 != 0)
            {
                dx1 = Characters.DisableReference();
            }
            while (Characters.ReduceComponent >= 4)
            {
                double dya = Characters.DisableReference();
                double dxb = Characters.DisableReference();
                double dyb = Characters.DisableReference();
                double dyc = Characters.DisableReference();
                path.AllocateWindow(dx1, dya, dxb, dyb, 0, dyc);
                dx1 = 0;
            }
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes four operands, discards the first two and passes the fourth and third as (f1, f2)
        /// to path.CopyToolbox.
        /// </summary>
        private void FindActivator(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double Delta = Characters.ResolveContext();
            Characters.ResolveContext();
            double f2 = Characters.ResolveContext();
            double f1 = Characters.ResolveContext();
            path.CopyToolbox(f1, f2);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// During flex collection the offset is stored in the current slot instead of moving the
        /// path. Because only DisposeFile op 2 advances the slot, two moves without it overwrite
        /// the same entry.
        /// </summary>
        private void Uncheck(BitmapSerializer Characters, ExtensibleGraphicPath path, ref bool calledInCharstring)
        {
            double dy2 = Characters.ResolveContext();
            double dx2 = Characters.ResolveContext();
            if (firstQuery && (flexIndex >= 0) && (flexIndex < 7))
            {
                flex_sp[flexIndex] = new Graphics.PdfPoint();
                flex_sp[flexIndex].X = dx2;
                flex_sp[flexIndex].Y = dy2;
            }
            else
            {
                path.AllocateComponent(dx2, dy2);
            }
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Horizontal form of the move: y is 0. The stored x is rounded through float, while the
        /// direct move keeps full double precision.
        /// </summary>
        private void AllocateComponent(BitmapSerializer Characters, ExtensibleGraphicPath path, ref bool calledInCharstring)
        {
            double dx = Characters.ResolveContext();
            if (firstQuery && (flexIndex >= 0) && (flexIndex < 7))
            {
                flex_sp[flexIndex] = new Graphics.PdfPoint();
                flex_sp[flexIndex].X = (float)dx;
                flex_sp[flexIndex].Y = 0;
            }
            else
            {
                path.AllocateComponent(dx, 0);
            }
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Vertical form of the move: x is 0, with the same flex diversion as the other move
        /// handlers.
        /// </summary>
        private void PublishTeltanex(BitmapSerializer Characters, ExtensibleGraphicPath path, ref bool calledInCharstring)
        {
            double dy = Characters.ResolveContext();
            if (firstQuery && (flexIndex >= 0) && (flexIndex < 7))
            {
                flex_sp[flexIndex] = new Graphics.PdfPoint();
                flex_sp[flexIndex].X = 0;
                flex_sp[flexIndex].Y = dy;
            }
            else
            {
                path.AllocateComponent(0, dy);
            }
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Mirror of ReduceMethod. An odd extra first operand supplies the y of the first control
        /// offset, and each group of four draws (dx_1, dy2), (dx_2, dy_2), (dx_3, 0).
        /// </summary>
        private void ExitConfig(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dy2 = 0;
            if (Characters.ReduceComponent % 2 != 0)
            {
                dy2 = Characters.DisableReference();
            }
            while (Characters.ReduceComponent >= 4)
            {
                double dx_1 = Characters.DisableReference();
                double dx_2 = Characters.DisableReference();
                double dy_2 = Characters.DisableReference();
                double dx_3 = Characters.DisableReference();
                path.AllocateWindow(dx_1, dy2, dx_2, dy_2, dx_3, 0);
                dy2 = 0;
            }
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes four operands last to first and draws one curve that starts vertically (0, a) and
        /// ends horizontally (d_c, 0).
        /// </summary>
        private void ReplaceConnection(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double d_c = Characters.ResolveContext();
            double c_b = Characters.ResolveContext();
            double b_a = Characters.ResolveContext();
            double a = Characters.ResolveContext();
            path.AllocateWindow(0, a, b_a, c_b, d_c, 0);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes four operands last to first and draws one curve that starts horizontally (a, 0)
        /// and ends vertically (0, d).
        /// </summary>
        private void SortSelection(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double d = Characters.ResolveContext();
            double c = Characters.ResolveContext();
            double b = Characters.ResolveContext();
            double a = Characters.ResolveContext();
            path.AllocateWindow(a, 0, b, c, 0, d);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes twelve operands from the front and draws two consecutive relative curves of six
        /// each.
        /// </summary>
        private void CloneBitmap(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dx1 = Characters.DisableReference();
            double dy1 = Characters.DisableReference();
            double dx2 = Characters.DisableReference();
            double dy2 = Characters.DisableReference();
            double dx3 = Characters.DisableReference();
            double dy3 = Characters.DisableReference();
            path.AllocateWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = Characters.DisableReference();
            dy1 = Characters.DisableReference();
            dx2 = Characters.DisableReference();
            dy2 = Characters.DisableReference();
            dx3 = Characters.DisableReference();
            dy3 = Characters.DisableReference();
            path.AllocateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes seven operands from the front. The only vertical movement is dy2 in the first
        /// curve and -dy2 in the second, so the end point is back at the starting height. For
        /// example, dy2 = 20 gives -20 in the second curve.
        /// </summary>
        private void SearchWindow(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dx1 = Characters.DisableReference();
            double dx2 = Characters.DisableReference();
            double dy2 = Characters.DisableReference();
            double dx3 = Characters.DisableReference();
            double dx4 = Characters.DisableReference();
            double dx5 = Characters.DisableReference();
            double dx6 = Characters.DisableReference();
            path.AllocateWindow(dx1, 0, dx2, dy2, dx3, 0);
            path.AllocateWindow(dx4, 0, dx5, -dy2, dx6, 0);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// The last operand applies only to the axis with the larger total displacement of the
        /// first five points. If X = 30 and Y = 10, d6 becomes dx6 and dy6 is -Y.
        /// </summary>
        private void PublishGroup(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            // Eleven operands are taken from the front. Both curves are drawn only after d6 has
            // been placed on one axis.
            double dx1 = Characters.DisableReference();
            double dy1 = Characters.DisableReference();
            double dx2 = Characters.DisableReference();
            double dy2 = Characters.DisableReference();
            double dx3 = Characters.DisableReference();
            double dy3 = Characters.DisableReference();
            double dx4 = Characters.DisableReference();
            double dy4 = Characters.DisableReference();
            double dx5 = Characters.DisableReference();
            double dy5 = Characters.DisableReference();
            double X = dx1 + dx2 + dx3 + dx4 + dx5;
            double Y = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = Characters.DisableReference();
            double dx6 = 0;
            double dy6 = 0;
            if (Math.Abs(X) > Math.Abs(Y))
            {
                dx6 = d6;
                dy6 = -Y;
            }
            else
            {
                dx6 = -X;
                dy6 = d6;
            }
            path.AllocateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            path.AllocateWindow(dx4, dy4, dx5, dy5, dx6, dy6);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes nine operands from the front. The last y offset is -(dy1 + dy2 + dy5), which
        /// returns the curve to its starting height. For example, 10, 5 and -3 give -12.
        /// </summary>
        private void PrintMethod(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dx1 = Characters.DisableReference();
            double dy1 = Characters.DisableReference();
            double dx2 = Characters.DisableReference();
            double dy2 = Characters.DisableReference();
            double dx3 = Characters.DisableReference();
            double dx4 = Characters.DisableReference();
            double dx5 = Characters.DisableReference();
            double dy5 = Characters.DisableReference();
            double dx6 = Characters.DisableReference();
            path.AllocateWindow(dx1, dy1, dx2, dy2, dx3, 0);
            path.AllocateWindow(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Closes the current subpath. The operand stack is left as it is.
        /// </summary>
        private void ProcessFile(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            path.UncheckSelection();
        }

        /// <summary>
        /// Ends the glyph by closing the current subpath, the same as ProcessFile. Any bytes after
        /// it in the program are still read.
        /// </summary>
        private void InsertTemplate(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            path.UncheckSelection();
        }

        /// <summary>
        /// Composite glyph: draws the part from value2, shifts by (dx, dy) through
        /// path.FindActivator, then draws the part from value1. Both parts run on the same stacks,
        /// path and SubrStack. The counter is raised before the depth test, so the eighth nested
        /// entry returns without drawing.
        /// </summary>
        private void GenerateQueue(BitmapSerializer Characters, BitmapSerializer Stack, ExtensibleGraphicPath path, Dictionary<int, int> SubrStack)
        {
            numSubrCalls++;
            if (numSubrCalls >= 8)
            {
                return;
            }
            byte[] value1; byte[] value2; double dy; double dx;
            FreeBuilder(Characters, out value1, out value2, out dx, out dy);
            if (value1 != null && value2 != null)
            {
                DisconnectBuilder(value2, 0, Characters, Stack, path, SubrStack);
                path.FindActivator(dx, dy);
                DisconnectBuilder(value1, 0, Characters, Stack, path, SubrStack);
            }
            numSubrCalls--;
        }

        /// <summary>
        /// Needs at least four operands; otherwise both outputs stay null and GenerateQueue draws
        /// nothing. Extra leading operands are dropped from the front, and the last four are read
        /// as dx, dy and two part numbers. For example, [9, 10, 20, 5, 7] gives dx 10, dy 20, Subr2
        /// from 5 and Subr1 from 7.
        /// </summary>
        private void FreeBuilder(BitmapSerializer Characters, out byte[] Subr1, out byte[] Subr2, out double dx, out double dy)
        {
            int subrNumber2 = 0;
            int subrNumber = 0;
            dy = dx = 0;
            Subr1 = Subr2 = null;
            if (Characters.ReduceComponent >= 4)
            {
                while (Characters.ReduceComponent >= 5)
                {
                    double dy1 = Characters.DisableReference();
                }
                dx = Characters.DisableReference();
                dy = Characters.DisableReference();
                subrNumber2 = (int)Characters.DisableReference();
                subrNumber = (int)Characters.DisableReference();
                Subr2 = font.LoadWindow(subrNumber2);
                Subr1 = font.LoadWindow(subrNumber);
            }
        }

        private void SelectFunction()
        {
            // nothing needs to be done here
        }

        /// <summary>
        /// Takes the subroutine number from the stack and runs its bytes with the same stacks. A
        /// number already in SubrStack, meaning it is active further up the call chain, is skipped,
        /// which stops self-recursion. The marker is removed afterwards, so the same subroutine can
        /// be called again later.
        /// </summary>
        private void SearchSolution(int Subr, BitmapSerializer Characters, BitmapSerializer InBox, ExtensibleGraphicPath path, Dictionary<int, int> SubrStack)
        {
            int subrNumber = (int)Characters.ResolveContext();
            if (SubrStack.ContainsKey(subrNumber))
            {
                return;
            }
            SubrStack[subrNumber] = subrNumber;
            byte[] subrData = font.ReplaceMethod(subrNumber);
            if (subrData != null)
            {
                DisconnectBuilder(subrData, Subr, Characters, InBox, path, SubrStack);
            }
            bool remove = SubrStack.Remove(subrNumber);
        }

        /// <summary>
        /// Takes an op number and one more value that is discarded. Op 1 starts flex collection, op
        /// 2 advances the slot, and op 3 pushes 3 onto the second stack. Op 0 ends flex and pushes
        /// two values onto the second stack for NavigateToolbox. Other ops only consume the two
        /// values.
        /// </summary>
        private void DisposeFile(BitmapSerializer Characters, BitmapSerializer Stack, ExtensibleGraphicPath path)
        {
            int op = (int)Characters.ResolveContext();
            Characters.ResolveContext();

            switch (op)
            {
                case 0:
                {
                    // Takes three more values; the last of them is discarded.
                    int subrNumber2 = (int)Characters.ResolveContext();
                    int subrNumber1 = (int)Characters.ResolveContext();
                    Characters.ResolveContext();
                    // Curves are drawn only when all seven slots were filled. The first stored
                    // offset is added into the first control point (x2 = x1 + flex_sp[1].X) rather
                    // than drawn as a separate move.
                    if (flexIndex == 7)
                    {
                        double x1 = flex_sp[0].X;
                        double y1 = flex_sp[0].Y;
                        double x2 = x1 + flex_sp[1].X;
                        double y2 = y1 + flex_sp[1].Y;
                        double x3 = flex_sp[2].X;
                        double y3 = flex_sp[2].Y;
                        double x4 = flex_sp[3].X;
                        double y4 = flex_sp[3].Y;
                        path.AllocateWindow(x2, y2, x3, y3, x4, y4);
                        x2 = flex_sp[4].X;
                        y2 = flex_sp[4].Y;
                        x3 = flex_sp[5].X;
                        y3 = flex_sp[5].Y;
                        x4 = flex_sp[6].X;
                        y4 = flex_sp[6].Y;
                        path.AllocateWindow(x2, y2, x3, y3, x4, y4);
                    }
                    // Flex ends whether or not curves were drawn, so later moves go to the path
                    // again.
                    firstQuery = false;
                    flexIndex = 0;
                    Stack.PrintXmlFile(subrNumber2);
                    Stack.PrintXmlFile(subrNumber1);
                    break;
                }
                case 1:
                {
                    firstQuery = true;
                    flexIndex = 0;
                    break;
                }
                case 2:
                {
                    flexIndex++;
                    break;
                }
                case 3:
                {
                    Stack.PrintXmlFile(3);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves one value from the second stack to the operand stack, or pushes 0 when the second
        /// stack is empty.
        /// </summary>
        private void NavigateToolbox(BitmapSerializer Characters, BitmapSerializer Stack)
        {
            if (Stack.ReduceComponent > 0)
            {
                double cond1 = Stack.ResolveContext();
                Characters.PrintXmlFile(cond1);
            }
            else
            {
                Characters.PrintXmlFile(0);
            }
        }

        /// <summary>
        /// Pushes 1 only when both taken values are nonzero. The second take is the left side of
        /// &amp;&amp;, so it always runs and the stack always loses two values.
        /// </summary>
        private void ExtractActivator(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            if (Characters.ResolveContext() != 0 && dy != 0)
            {
                Characters.PrintXmlFile(1);
                return;
            }
            Characters.PrintXmlFile(0);
        }

        /// <summary>
        /// Pushes 1 when either taken value is nonzero, otherwise 0. Both takes always run for the
        /// same reason as in ExtractActivator.
        /// </summary>
        private void InsertActivity(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            if (Characters.ResolveContext() != 0 || dy != 0)
            {
                Characters.PrintXmlFile(1);
                return;
            }
            Characters.PrintXmlFile(0);
        }


        /// <summary>
        /// Takes four values and pushes s1 when v1 &lt;= v2, else s2. For example, s1 = 5, s2 = 6,
        /// v1 = 2, v2 = 3 pushes 5.
        /// </summary>
        private void AllocateAction(BitmapSerializer Characters)
        {
            double v2 = Characters.ResolveContext();
            double v1 = Characters.ResolveContext();
            double s2 = Characters.ResolveContext();
            double s1 = Characters.ResolveContext();
            if (v1 <= v2)
            {
                Characters.PrintXmlFile(s1);
                return;
            }
            Characters.PrintXmlFile(s2);
        }

        /// <summary>
        /// Logical not: pushes 1 for a taken 0 and 0 for anything else.
        /// </summary>
        private void OpenTreeNode(BitmapSerializer Characters)
        {
            if (Characters.ResolveContext() == 0)
            {
                Characters.PrintXmlFile(1);
                return;
            }
            Characters.PrintXmlFile(0);
        }

        /// <summary>
        /// Takes one value and passes it as the x offset of a line with y 0, then clears the stack.
        /// </summary>
        private void ExtractNetwork(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dy = Characters.ResolveContext();
            path.ShowAspect(dy, 0);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Takes one value and passes it as the y offset of a line with x 0.
        /// </summary>
        private void AddMenu(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dx = Characters.ResolveContext();
            path.ShowAspect(0, dx);
        }

        /// <summary>
        /// Takes dy and then dx, so the pair reaches path.ShowAspect in x, y order.
        /// </summary>
        private void ShowAspect(BitmapSerializer Characters, ExtensibleGraphicPath path)
        {
            double dy = Characters.ResolveContext();
            double dx = Characters.ResolveContext();
            path.ShowAspect(dx, dy);
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Hint handler: discards two operands and clears the stack.
        /// </summary>
        private void OpenBookmark(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            double dx = Characters.ResolveContext();
            Characters.DisconnectBuilder();
        }

        /// <summary>
        /// Pushes 1 when the two taken values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void ReplaceForm(BitmapSerializer Characters)
        {
            double dn = Characters.ResolveContext();
            if (Characters.ResolveContext() == dn)
            {
                Characters.PrintXmlFile(1);
                return;
            }
            Characters.PrintXmlFile(0);
        }

        /// <summary>
        /// Takes the index first, then the value. An index outside 0..63 drops the value silently.
        /// </summary>
        private void AttachDomain(BitmapSerializer Characters)
        {
            int index = (int)Characters.ResolveContext();
            double x = Characters.ResolveContext();
            if ((index >= 0) && (index < transientKeys.Length))
            {
                transientKeys[index] = x;
            }
        }

        /// <summary>
        /// Pushes the stored value for an index in 0..63. For any other index nothing is pushed, so
        /// the stack shrinks by one.
        /// </summary>
        private void PrintProject(BitmapSerializer Characters)
        {
            int index = (int)Characters.ResolveContext();
            if ((index >= 0))
            {
                if (index < transientKeys.Length)
                {
                    Characters.PrintXmlFile(transientKeys[index]);
                }
            }
        }

        private void ViewPartition(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            Characters.PrintXmlFile(Math.Abs(dy));
        }

        /// <summary>
        /// Pushes the sum of the two taken values.
        /// </summary>
        private void OpenDrive(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            double dx = Characters.ResolveContext();
            Characters.PrintXmlFile(dx + dy);
        }

        /// <summary>
        /// Pushes the second taken value minus the first. For example, dx 10 and dy 3 give 7.
        /// </summary>
        private void ViewToolbox(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            double dx = Characters.ResolveContext();
            Characters.PrintXmlFile(dx - dy);
        }

        /// <summary>
        /// Pushes dx / dy, with dy being the first value taken. A zero divisor pushes 0 instead of
        /// an infinity or NaN. For example, 10 and 4 give 2.5.
        /// </summary>
        private void BuildImage(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            double dx = Characters.ResolveContext();
            if (dy == 0)
            {
                Characters.PrintXmlFile(0);
                return;
            }
            Characters.PrintXmlFile(dx / dy);
        }

        private void IncreaseDevice(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            Characters.PrintXmlFile(-dy);
        }

        /// <summary>
        /// Pushes a random value rounded to float. A zero draw is replaced by 1, so the result lies
        /// in (0, 1]. A new Random instance is created on each call.
        /// </summary>
        private void AttachDockingPane(BitmapSerializer Characters)
        {
            double rnd = (float)(new Random().NextDouble());
            if (rnd == 0)
            {
                rnd = 1;
            }
            Characters.PrintXmlFile(rnd);
        }

        /// <summary>
        /// Pushes the product of the two taken values.
        /// </summary>
        private void ExitDomain(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            double dx = Characters.ResolveContext();
            Characters.PrintXmlFile(dx * dy);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the square root, and the result is rounded
        /// through float.
        /// </summary>
        private void HideNode(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
            if (dy < 0)
            {
                dy = 0;
            }
            Characters.PrintXmlFile((float)Math.Sqrt(dy));
        }

        /// <summary>
        /// Takes one value and discards it.
        /// </summary>
        private void SelectDisk(BitmapSerializer Characters)
        {
            double dy = Characters.ResolveContext();
        }

        /// <summary>
        /// Takes two values and pushes them back in the order they were taken, f1 first.
        /// </summary>
        private void ReduceDrive(BitmapSerializer Characters)
        {
            double f1 = Characters.ResolveContext();
            double f2 = Characters.ResolveContext();
            Characters.PrintXmlFile(f1);
            Characters.PrintXmlFile(f2);
        }

        /// <summary>
        /// Copies the element index places below the top: index 0 copies Characters[count - 1]. An
        /// index that is negative or not less than the count falls back to 0.
        /// </summary>
        private void TestOutline(BitmapSerializer Characters)
        {
            int index = (int)Characters.ResolveContext();
            if (index < 0 || index >= Characters.ReduceComponent)
            {
                index = 0;
            }
            Characters.PrintXmlFile(Characters[Characters.ReduceComponent - index - 1]);
        }

        /// <summary>
        /// Takes destination, then source. Characters.SaveResource is called only when source is
        /// positive; otherwise both values are simply consumed.
        /// </summary>
        private void ExitSymbol(BitmapSerializer Characters)
        {
            int destination = (int)Characters.ResolveContext();
            int source = (int)Characters.ResolveContext();
            if (source > 0)
            {
                Characters.SaveResource(source, destination);
            }
        }

        private void InsertStub(BitmapSerializer Characters)
        {
            Characters.PrintXmlFile(Characters.UncheckSelection());
        }
    }
}
