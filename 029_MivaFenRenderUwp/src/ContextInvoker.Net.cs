/*
 * Turns a glyph's charstring bytes into outline drawing calls on an ExtensibleGraphicPath and
 * returns them wrapped in a GlyphDefinition. BuildStream fetches the bytes from the ContextLoader,
 * resets per-glyph state and hands them to ToggleToolbar. ToggleToolbar decodes each byte as
 * either a number, which it stores in the operand args, or an operator, which it sends to a
 * handler. Handlers take their values from the operand args, draw on the path and usually clear
 * the args. Subroutine calls and composite glyphs feed their own bytes back into ToggleToolbar.
 * Flex sequences store moveto offsets in m_tmpPoints until a closing othersubr call draws them as
 * two curves.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal class ContextInvoker
    {
        /// <summary>
        /// Subroutine indices now being run on the current call chain. An index is added before its
        /// bytes run and removed after, so a subroutine that reaches itself again is skipped
        /// instead of recursing forever.
        /// </summary>
        private Dictionary<int, int> m_subrStack;
        /// <summary>
        /// Nesting depth of composite (seac) glyph calls. BuildStream resets it to zero, and
        /// SelectBitmap stops at eight.
        /// </summary>
        private int m_level;
        private byte[] m_memory;
        private ContextLoader m_contextLoader;
        /// <summary>
        /// Sixty-four value slots written by OpenCondition and read by FreeDisk, indexed by a value
        /// taken from the operands; out-of-range indices are ignored.
        /// </summary>
        private double[] m_stack;
        /// <summary>
        /// Set by othersubr 1 and cleared by othersubr 0; while it is set, moveto handlers store
        /// offsets in m_tmpPoints instead of moving the pen.
        /// </summary>
        private bool m_flexModeEnabled;
        /// <summary>
        /// Seven slots for flex offsets, filled at index m_flexModeQueryCounter. Othersubr 0 reads
        /// all seven once the counter reaches 7.
        /// </summary>
        private PdfPoint[] m_tmpPoints;
        /// <summary>
        /// Slot in m_tmpPoints for the next flex moveto. Othersubr 2 advances it, and othersubr 1
        /// and othersubr 0 reset it to zero.
        /// </summary>
        private int m_flexModeQueryCounter;

        internal ContextInvoker(ContextLoader contextLoader)
        {
            m_contextLoader = contextLoader;
            // Sizes are fixed here: 64 storage slots and 7 flex points. The handlers check indices
            // against these lengths.
            m_memory = new byte[32];
            m_stack = new double[64];
            m_tmpPoints = new PdfPoint[7];
            m_subrStack = new Dictionary<int, int>();
        }

        /// <summary>
        /// Empty GlyphDefinition objects are returned for indices of 0x100 or more and for glyphs
        /// whose bytes the loader does not supply. In those cases the path is not touched.
        /// </summary>
        internal GlyphDefinition BuildStream(int glyphIndex, ExtensibleGraphicPath graphicPath)
        {
            var glyphDefinition = new GlyphDefinition();

            if (glyphIndex >= 0x100)
            {
                return glyphDefinition;
            }

            var buffer = m_contextLoader.ListProcess(glyphIndex);
            if (buffer == null)
                return glyphDefinition;

            // Flex mode, nesting depth and the recursion guard are reset per glyph, so a glyph
            // that ends mid-flex or mid-composite does not affect the next glyph.
            m_subrStack.Clear();
            m_level = 0;
            m_flexModeEnabled = false;
            m_flexModeQueryCounter = 0;

            graphicPath.ReplaceDockingPane();
            // Two separate value stores are used: tmpFloatArgs takes the numbers decoded from the
            // bytes, and charstringArgs takes the values that othersubr calls leave for pop to
            // pick up.
            var tmpFloatArgs = new TemplateEventArgs();
            var charstringArgs = new TemplateEventArgs();
            ToggleToolbar(buffer, 0, tmpFloatArgs, charstringArgs, graphicPath, m_subrStack);
            
            // Coordinates are divided by ViewToolbox on both axes with no shift. For example, a
            // ViewToolbox of 1000 maps an offset of 500 units to 0.5.
            var scale = new PdfMatrix(1d / m_contextLoader.ViewToolbox, 0, 0, 1d / m_contextLoader.ViewToolbox, 0, 0);

            graphicPath.BuildStream(scale);
            
            // Only the path that OrderConnection produces after scaling is kept in DisposeStore;
            // the path object itself stays with the caller.
            glyphDefinition.DisposeStore.Add(graphicPath.OrderConnection());

            return glyphDefinition;
        }
        
        /// <summary>
        /// Decodes one byte buffer in a single pass. It is re-entered for subroutines and composite
        /// parts with the same argument stores and path, so values and the pen position carry
        /// across those calls. Numbers are added to argsFloat with CheckAspect, and operators are
        /// sent to their handlers.
        /// </summary>
        private void ToggleToolbar(byte[] buffer, int lastSubrIndex,
            TemplateEventArgs argsFloat, TemplateEventArgs argsCharstring, 
            ExtensibleGraphicPath graphicPath, Dictionary<int, int> subrStack)
        {
            var width = true;
            int b0 = 0, b1 = 0;
            double operand = 0;

            for (var index = 0; index < buffer.Length; index++)
            {
                b0 = buffer[index];

                // operand
                if (b0 >= 32 && b0 <= 246)
                {
                    // A single-byte number is the byte minus 139, so 32 gives -107, 139 gives 0
                    // and 246 gives 107.
                    operand = b0 - 139;
                    argsFloat.CheckAspect(operand);
                    continue;
                }

                if (b0 >= 247 && b0 <= 250)
                {
                    // A two-byte number cut off at the end of the buffer clears the operand store
                    // and ends this buffer's decoding.
                    if (index + 1 >= buffer.Length)
                    {
                        argsFloat.ToggleToolbar();
                        return;
                    }

                    b1 = buffer[index + 1];

                    // Bytes 247 to 250 cover 108 to 1131. For example, 247 followed by 0 gives
                    // 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
                    operand = (b0 - 247)*256 + b1 + 108;
                    argsFloat.CheckAspect(operand);

                    index++;
                    continue;
                }

                if (b0 >= 251 && b0 <= 254)
                {
                    if (index + 1 >= buffer.Length)
                    {
                        argsFloat.ToggleToolbar();
                        return;
                    }

                    b1 = buffer[index + 1];

                    // Bytes 251 to 254 mirror the previous range as negatives. For example, 251
                    // followed by 0 gives -108, and 254 followed by 255 gives -1131.
                    operand = -(b0 - 251)*256 - b1 - 108;
                    argsFloat.CheckAspect(operand);

                    index++;
                    continue;
                }

                switch (b0)
                {
                    // These reserved operator bytes are consumed without touching the operand
                    // store, so any values already stored stay for the next operator.
                    case 2: //Reserved.
                        break;
                    case 15: //Reserved.
                        break;
                    case 16: //Reserved.
                        break;
                    case 17: //Reserved.
                        break;
                    case 19: //Reserved.
                        break;
                    case 20: //Reserved.
                        break;
                    case 23: //Reserved.
                        break;
                    case 24: //Reserved.
                        break;
                    case 25: //Reserved.
                        break;
                    case 26: //Reserved.
                        break;
                    case 27: //Reserved.
                        break;
                    case 29: //Reserved.
                        break;
                    case 255: // next 4 bytes are operand
                        if (index + 4 < buffer.Length)
                        {
                            // The four following bytes are read as one big-endian integer. For
                            // example, 00 00 01 00 gives 256.
                            operand = (buffer[index + 1] << 24) + (buffer[index + 2] << 16) + (buffer[index + 3] << 8) + (buffer[index + 4]);
                        }
                        else
                        {
                            argsFloat.ToggleToolbar();
                            break;
                        }
                        argsFloat.CheckAspect(operand);
                        // Skips the four payload bytes; the loop's own increment then moves past
                        // the 255 byte.
                        index += 4;
                        break;
                    case 28: // next 2 bytes are operand
                        if (index + 2 < buffer.Length)
                        {
                            // Two following bytes are read as a signed 16-bit value. For example,
                            // FF FE gives -2 and 01 00 gives 256.
                            operand = unchecked((short) ((buffer[index + 1] << 8) + (buffer[index + 2])));
                            argsFloat.CheckAspect(operand);
                            index += 2;
                        }
                        else
                        {
                            argsFloat.ToggleToolbar();
                            break;
                        }
                        break;
                    case 1: // hstem
                        PrintPackage(argsFloat);
                        break;
                    case 3: // vstem
                        UnregisterActivity(argsFloat);
                        break;
                    case 4: // vmoveto
                        JoinReference(argsFloat, graphicPath, ref width);
                        break;
                    case 5: //rlineto
                        BatchBuildProject(argsFloat, graphicPath);
                        break;
                    case 6: //hlineto
                        SaveDockingPane(argsFloat, graphicPath);
                        break;
                    case 7: //vlineto
                        SplitTextFile(argsFloat, graphicPath);
                        break;
                    case 8: //rrcurveto
                        BuildSymbol(argsFloat, graphicPath);
                        break;
                    case 9: //closepath
                        AttachGroup(argsFloat, graphicPath);
                        break;
                    case 10: //callsubr
                        ConnectDirectory(lastSubrIndex, argsFloat, argsCharstring, graphicPath, subrStack);
                        break;
                    case 11: //return
                        SearchStore();
                        break;
                    case 12: //escape
                        // An escape byte with no second byte clears the operand store, and nothing
                        // else is decoded for it.
                        if (index + 1 >= buffer.Length)
                        {
                            argsFloat.ToggleToolbar();
                            break;
                        }
                        // The second byte selects the escaped operator. Bytes not listed here are
                        // skipped without touching the operand store.
                        switch (buffer[index + 1])
                        {
                            case 1: //vstem3
                                ReplaceDockingPane(argsFloat);
                                break;
                            case 2: // hstem3
                                ExitOutline(argsFloat);
                                break;
                            case 6: //seac
                                SelectBitmap(argsFloat, argsCharstring, graphicPath, subrStack);
                                break;
                            case 7: // sbw
                                ViewComponent(argsFloat, graphicPath);
                                break;
                            case 12: //div
                                CleanDrive(argsFloat);
                                break;
                            case 16: // callothersubr
                                UncheckMenuItem(argsFloat, argsCharstring, graphicPath);
                                break;
                            case 17: // pop
                                DisposeAssistant(argsFloat, argsCharstring);
                                break;
                            case 33: // setcurrentpoint
                                ClearOutline(argsFloat, graphicPath);
                                break;
                        }
                        // Skips the second escape byte whether or not it matched a case.
                        index += 1;
                        break;
                    case 13: //hsbw
                        ClearDatabase(argsFloat, graphicPath);
                        break;
                    case 14: //endchar
                        IncreaseDeployment(argsFloat, graphicPath);
                        break;
                    case 18: //hstemhm
                        PrintPackage(argsFloat);
                        break;
                    case 21: // rmoveto
                        RegisterView(argsFloat, graphicPath, ref width);
                        break;
                    case 22: // hmoveto
                        GeneratePackage(argsFloat, graphicPath, ref width);
                        break;
                    case 30: //vhcurveto
                        OpenDirectory(argsFloat, graphicPath);
                        break;
                    case 31: //hvcurveto
                        SplitPath(argsFloat, graphicPath);
                        break;
                }
            }
        }

        /// <summary>
        /// Hint operators only use up their values: both are read, then the store is cleared, so
        /// hints never reach the path.
        /// </summary>
        private void PrintPackage(TemplateEventArgs argsFloat)
        {
            double dy = argsFloat.BuildReference();
            double y = argsFloat.BuildReference();
            argsFloat.ToggleToolbar();
        }
        
        /// <summary>
        /// Six hint values are read and dropped, then the store is cleared.
        /// </summary>
        private void ExitOutline(TemplateEventArgs argsFloat)
        {
            double dy2 = argsFloat.BuildReference();
            double y2 = argsFloat.BuildReference();
            double dy1 = argsFloat.BuildReference();
            double y1 = argsFloat.BuildReference();
            double dy0 = argsFloat.BuildReference();
            double y0 = argsFloat.BuildReference();
            argsFloat.ToggleToolbar();
        }

        private void UnregisterActivity(TemplateEventArgs argsFloat)
        {
            double dx1 = argsFloat.BuildReference();
            double dy1 = argsFloat.BuildReference();
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Same as ExitOutline for the vertical triple: six values are read and dropped.
        /// </summary>
        private void ReplaceDockingPane(TemplateEventArgs argsFloat)
        {
            double dx1 = argsFloat.BuildReference();
            double dx2 = argsFloat.BuildReference();
            double dy2 = argsFloat.BuildReference();
            double dy3 = argsFloat.BuildReference();
            double dx3 = argsFloat.BuildReference();
            double dx4 = argsFloat.BuildReference();
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Clears hint values if any are present, then returns how many 8-bit groups are needed for
        /// firstStackTransientIndex bits. For example, 8 gives (7/8)+1 = 1 and 9 gives (8/8)+1 = 2;
        /// zero or less gives 0.
        /// </summary>
        private int SelectAddin(TemplateEventArgs argsFloat, ref int firstStackTransientIndex, ref bool width)
        {
            var arity = 0;
            if (argsFloat.DeleteSymbol > 0)
            {
                UnregisterActivity(argsFloat);
            }
            if (firstStackTransientIndex > 0)
            {
                arity = (firstStackTransientIndex - 1)/8 + 1;
            }
            argsFloat.ToggleToolbar();
            return arity;
        }

        /// <summary>
        /// Does the same work as SelectAddin: the same stem clearing and the same group count from
        /// firstStackTransientIndex.
        /// </summary>
        private int ToggleCondition(TemplateEventArgs argsFloat, ref int firstStackTransientIndex, ref bool width)
        {
            var arity = 0;
            if (argsFloat.DeleteSymbol > 0)
            {
                UnregisterActivity(argsFloat);
            }
            if (firstStackTransientIndex > 0)
            {
                arity = (firstStackTransientIndex - 1)/8 + 1;
            }
            argsFloat.ToggleToolbar();
            return arity;
        }

        /// <summary>
        /// Both values are read and dropped; the pen position is not changed.
        /// </summary>
        private void ClearOutline(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double a = argsFloat.BuildReference();
            double b = argsFloat.BuildReference();
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Of the two values read, the second is passed to the path as x with y fixed at 0, then
        /// the store is cleared.
        /// </summary>
        private void ClearDatabase(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double watchDy = argsFloat.BuildReference();
            double watchDx = argsFloat.BuildReference();
            gp.ClearDatabase(watchDx, 0);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Of the four values read, the fourth and third are passed to the path as the x and y
        /// pair; the first two are dropped.
        /// </summary>
        private void ViewComponent(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx0 = argsFloat.BuildReference();
            double dy0 = argsFloat.BuildReference();
            double dy1 = argsFloat.BuildReference();
            double dx1 = argsFloat.BuildReference();
            gp.ClearDatabase(dx1, dy1);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// In flex mode, the offset is stored in the current m_tmpPoints slot rather than moving
        /// the pen. Counter values outside 0 to 6 fall through to an ordinary move.
        /// </summary>
        private void RegisterView(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp, ref bool width)
        {
            double dy = argsFloat.BuildReference();
            double dx = argsFloat.BuildReference();
            if (m_flexModeEnabled && m_flexModeQueryCounter >= 0 && m_flexModeQueryCounter < 7)
            {
                m_tmpPoints[m_flexModeQueryCounter] = new PdfPoint { X = dx, Y = dy };
            }
            else
            {
                gp.GeneratePackage(dx, dy);
            }
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Horizontal-only form of RegisterView: y is zero whether the offset is stored as a flex
        /// point or used to move the pen.
        /// </summary>
        private void GeneratePackage(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp, ref bool width)
        {    
            double dx = argsFloat.BuildReference();
            if (m_flexModeEnabled && m_flexModeQueryCounter >= 0 && m_flexModeQueryCounter < 7)
            {
                m_tmpPoints[m_flexModeQueryCounter] = new PdfPoint { X = (float) dx, Y = 0 };
            }
            else
            {
                gp.GeneratePackage(dx, 0);
            }
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Vertical-only form of RegisterView: x is zero in both the flex and the move branch.
        /// </summary>
        private void JoinReference(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp, ref bool width)
        {
            double dy = argsFloat.BuildReference();
            if (m_flexModeEnabled && m_flexModeQueryCounter >= 0 && m_flexModeQueryCounter < 7)
            {
                m_tmpPoints[m_flexModeQueryCounter] = new PdfPoint { X = 0, Y = dy };
            }
            else
            {
                gp.GeneratePackage(0, dy);
            }
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Draws one relative line. The second value read is dx and the first is dy.
        /// </summary>
        private void BatchBuildProject(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dy2 = argsFloat.BuildReference();
            double dx2 = argsFloat.BuildReference();
            gp.BatchBuildProject(dx2, dy2);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Draws a line with y fixed at 0.
        /// </summary>
        private void SaveDockingPane(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx = argsFloat.BuildReference();
            gp.BatchBuildProject(dx,0);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Draws a line with x fixed at 0.
        /// </summary>
        private void SplitTextFile(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dy = argsFloat.BuildReference();
            gp.BatchBuildProject(0,dy);
        }
        
        /// <summary>
        /// Draws one relative curve from six values. They are read from the last coordinate back to
        /// the first, then passed to HideView in charstring order.
        /// </summary>
        private void BuildSymbol(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dy3 = argsFloat.BuildReference();
            double dx3 = argsFloat.BuildReference();
            double dy2 = argsFloat.BuildReference();
            double dx2 = argsFloat.BuildReference();
            double dy1 = argsFloat.BuildReference();
            double dx1 = argsFloat.BuildReference();
            gp.HideView(dx1, dy1, dx2, dy2, dx3, dy3);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Takes values in charstring order: one curve per six values while at least eight remain,
        /// then a line from the last two. For example, eight values give one curve and one line.
        /// </summary>
        private void HideView(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            while (argsFloat.DeleteSymbol >= 8)
            {
                double dx0 = argsFloat.BuildStream();
                double dy0 = argsFloat.BuildStream();
                double dx1 = argsFloat.BuildStream();
                double dy1 = argsFloat.BuildStream();
                double dx2 = argsFloat.BuildStream();
                double dy2 = argsFloat.BuildStream();
                gp.HideView(dx0, dy0, dx1, dy1, dx2, dy2);
            }
            var dx = argsFloat.BuildStream();
            var dy = argsFloat.BuildStream();
            gp.BatchBuildProject(dx, dy);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// The reverse of HideView: lines while at least eight values remain, then a curve from the
        /// last six. Each loop pass uses only two values, so the count decides how many lines come
        /// before the curve.
        /// </summary>
        private void ProcessDevice(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            while (argsFloat.DeleteSymbol >= 8)
            {
                var dx = argsFloat.BuildStream();
                var dy = argsFloat.BuildStream();
                gp.BatchBuildProject(dx, dy);
            }
            var dx0 = argsFloat.BuildStream();
            var dy0 = argsFloat.BuildStream();
            var dx1 = argsFloat.BuildStream();
            var dy1 = argsFloat.BuildStream();
            var dx2 = argsFloat.BuildStream();
            var dy2 = argsFloat.BuildStream();

            gp.HideView(dx0, dy0, dx1, dy1, dx2, dy2);
            argsFloat.ToggleToolbar();
        }
        
        /// <summary>
        /// An odd count means a leading dx1, which only the first curve uses; it is reset to 0
        /// after that. For example, five values give dx1 and then one curve that starts with it.
        /// </summary>
        private void OrderConnection(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx1 = 0;
            if (argsFloat.DeleteSymbol%2 == 1)
                dx1 = argsFloat.BuildStream();
            while (argsFloat.DeleteSymbol >= 4)
            {
                double dy1 = argsFloat.BuildStream();
                double dx2 = argsFloat.BuildStream();
                double dy2 = argsFloat.BuildStream();
                double dy3 = argsFloat.BuildStream();
                gp.HideView(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Mirrors OrderConnection with the axes swapped: an odd leftover becomes dy1 for the first
        /// curve only, and each curve ends with dy fixed at 0.
        /// </summary>
        private void CloneControl(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dy1 = 0;
            if (argsFloat.DeleteSymbol%2 == 1)
                dy1 = argsFloat.BuildStream();
            while (argsFloat.DeleteSymbol >= 4)
            {
                double dx1 = argsFloat.BuildStream();
                double dx2 = argsFloat.BuildStream();
                double dy2 = argsFloat.BuildStream();
                double dx3 = argsFloat.BuildStream();
                gp.HideView(dx1,dy1,dx2,dy2,dx3,0);
                dy1 = 0;
            }
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Curve whose first control offset is vertical only and whose end offset is horizontal
        /// only. The four values are read from last to first.
        /// </summary>
        private void OpenDirectory(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx3 = argsFloat.BuildReference();
            double dy2 = argsFloat.BuildReference();
            double dx2 = argsFloat.BuildReference();
            double dy1 = argsFloat.BuildReference();
            gp.HideView(0, dy1, dx2, dy2, dx3, 0);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Curve that starts horizontally and ends vertically: dy1 and dx3 are fixed at 0.
        /// </summary>
        private void SplitPath(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dy3 = argsFloat.BuildReference();
            double dy2 = argsFloat.BuildReference();
            double dx2 = argsFloat.BuildReference();
            double dx1 = argsFloat.BuildReference();
            gp.HideView(dx1, 0, dx2, dy2, 0, dy3);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Takes twelve values in charstring order and draws them as two curves in a row.
        /// </summary>
        private void SaveXmlFile(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx1 = argsFloat.BuildStream();
            double dy1 = argsFloat.BuildStream();
            double dx2 = argsFloat.BuildStream();
            double dy2 = argsFloat.BuildStream();
            double dx3 = argsFloat.BuildStream();
            double dy3 = argsFloat.BuildStream();
            gp.HideView(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = argsFloat.BuildStream();
            dy1 = argsFloat.BuildStream();
            dx2 = argsFloat.BuildStream();
            dy2 = argsFloat.BuildStream();
            dx3 = argsFloat.BuildStream();
            dy3 = argsFloat.BuildStream();
            gp.HideView(dx1, dy1, dx2, dy2, dx3, dy3);
            argsFloat.ToggleToolbar();
        }

        private void DeleteDrive(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx1 = argsFloat.BuildStream();
            double dx2 = argsFloat.BuildStream();
            double dy2 = argsFloat.BuildStream();
            double dx3 = argsFloat.BuildStream();
            double dx4 = argsFloat.BuildStream();
            double dx5 = argsFloat.BuildStream();
            double dy5 = argsFloat.BuildStream();
            // The second curve uses -dy2, so it undoes the first curve's rise and ends at the
            // starting height. For example, with dy2 = 20, the second curve falls by 20.
            gp.HideView(dx1, 0, dx2, dy2, dx3, 0);
            gp.HideView(dx4, 0, dx5, -dy2, dy5, 0);
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// The last point takes d6 on the axis where the total travel of the first five pairs is
        /// larger, the other axis returning to the start; e.g. sums 10 and 3 put d6 in x.
        /// </summary>
        private void PrintPartition(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            // Ten values in charstring order give the first five offset pairs. Their sums decide
            // which axis d6 is used on.
            double dx1 = argsFloat.BuildStream();
            double dy1 = argsFloat.BuildStream();
            double dx2 = argsFloat.BuildStream();
            double dy2 = argsFloat.BuildStream();
            double dx3 = argsFloat.BuildStream();
            double dy3 = argsFloat.BuildStream();
            double dx4 = argsFloat.BuildStream();
            double dy4 = argsFloat.BuildStream();
            double dx5 = argsFloat.BuildStream();
            double dy5 = argsFloat.BuildStream();
            double dx6 = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy6 = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = argsFloat.BuildStream();

            double dx7 = 0;
            double dy7 = 0;

            // If the sums are dx6 = 2 and dy6 = 9, the else branch sets dx7 = -2 and dy7 = d6.
            if (System.Math.Abs(dx6) > System.Math.Abs(dy6))
            {
                dx7 = d6;
                dy7 = -dy6;
            }
            else
            {
                dx7 = -dx6;
                dy7 = d6;
            }
            gp.HideView(dx1, dy1, dx2, dy2, dx3, dy3);
            gp.HideView(dx4, dy4, dx5, dy5, dx7, dy7);
            argsFloat.ToggleToolbar();
        }

        private void SplitTemplate(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            double dx1 = argsFloat.BuildStream();
            double dy1 = argsFloat.BuildStream();
            double dx2 = argsFloat.BuildStream();
            double dy2 = argsFloat.BuildStream();
            double dx3 = argsFloat.BuildStream();
            double dx4 = argsFloat.BuildStream();
            double dx5 = argsFloat.BuildStream();
            double dy5 = argsFloat.BuildStream();
            double d6 = argsFloat.BuildStream();
            gp.HideView(dx1, dy1, dx2, dy2, dx3, 0);
            // The final y is the negative of every y offset applied, so the curve pair ends at the
            // starting height. For example, dy1 = 5, dy2 = 10 and dy5 = -3 give a final y of -12.
            gp.HideView(dx4, 0, dx5, dy5, d6, -(dy1 + dy2 + dy5));
            argsFloat.ToggleToolbar();
        }

        /// <summary>
        /// Both closepath and endchar call the path's QuoteBitmap and leave the operand store as it
        /// is.
        /// </summary>
        private void AttachGroup(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            gp.QuoteBitmap();
        }

        private void IncreaseDeployment(TemplateEventArgs argsFloat, ExtensibleGraphicPath gp)
        {
            gp.QuoteBitmap();
        }
        
        /// <summary>
        /// Draws a composite glyph from two stored glyphs. The first buffer from SortNode is run,
        /// ViewComponent is called on the path with the two offsets, then the second buffer is run.
        /// Both parts share the operand store and path of the calling glyph. Nothing is drawn if
        /// either buffer is missing.
        /// </summary>
        private void SelectBitmap(TemplateEventArgs argsFloat, TemplateEventArgs tmpFloatArgs, ExtensibleGraphicPath gp, Dictionary<int, int> subrStack)
        {
            m_level++;
            if (m_level >= 8)
                return;

            byte[] schart;
            byte[] achart;
            double achar, bchar;

            SortNode(argsFloat, out achart, out schart, out achar, out bchar);

            // If either lookup returns null, neither part is drawn.
            if (achart != null && schart != null)
            {
                ToggleToolbar(schart, 0, argsFloat, tmpFloatArgs, gp, subrStack);
                gp.ViewComponent(achar, bchar);
                ToggleToolbar(achart, 0, argsFloat, tmpFloatArgs, gp, subrStack);
            }

            m_level--;
        }

        /// <summary>
        /// Does nothing unless at least four values are stored. Extra leading values are read and
        /// dropped until four remain. The remaining four are read as two offsets and two char
        /// indices, and each index is looked up with InsertDomain.
        /// </summary>
        private void SortNode(TemplateEventArgs argsFloat, out byte[] switchedChartDataBytes, out byte[] caseCharDataBytes, out double bchar, out double achar)
        {
            int caseCharIndex = 0;
            int switchedCharIndex = 0;
            bchar = achar = 0;
            switchedChartDataBytes = caseCharDataBytes = null;

            if (argsFloat.DeleteSymbol >= 4)
            {
                while (argsFloat.DeleteSymbol >= 5)
                {
                    double dx2 = argsFloat.BuildStream();
                }

                bchar = argsFloat.BuildStream();
                achar = argsFloat.BuildStream();
                switchedCharIndex = (int)argsFloat.BuildStream();
                caseCharIndex = (int)argsFloat.BuildStream();
                caseCharDataBytes = m_contextLoader.InsertDomain(switchedCharIndex);
                switchedChartDataBytes = m_contextLoader.InsertDomain(caseCharIndex);
            }
        }

        private void SearchStore()
        {
            //return from subr
        }

        /// <summary>
        /// Runs a subroutine chosen by the last value in the operand store. The subroutine's bytes
        /// use the same argument stores and path, so it can take values pushed before the call and
        /// leave values for later operators.
        /// </summary>
        private void ConnectDirectory(int lastSubrIndex, TemplateEventArgs argsFloat, TemplateEventArgs tmpFloatArgs, ExtensibleGraphicPath gp, Dictionary<int, int> subrStack)
        {
            var subrIndex = (int) argsFloat.BuildReference();

            // An index already on the current call chain is skipped, which blocks direct and
            // indirect self-calls. Calling the same subroutine again in sequence is still allowed.
            if (subrStack.ContainsKey(subrIndex))
            {
                //infinite loop!
                return;
            }

            subrStack[subrIndex] = subrIndex;
            byte[] buffer = m_contextLoader.TestXmlFile(subrIndex);
            if (buffer != null)
            {
                ToggleToolbar(buffer, lastSubrIndex, argsFloat, tmpFloatArgs, gp, subrStack);
            }
            // Removed after the call returns so that later calls to the same index, outside this
            // chain, still run.
            subrStack.Remove(subrIndex);
        }

        /// <summary>
        /// Handles the othersubr call. The index is read first, then the next value is read and
        /// dropped; each case reads its own fixed number of values after that.
        /// </summary>
        private void UncheckMenuItem(TemplateEventArgs argsFloat, TemplateEventArgs argsCharstring, ExtensibleGraphicPath gp)
        {
            int othersubrIndex = (int)argsFloat.BuildReference();
            argsFloat.BuildReference();
            switch (othersubrIndex)
            {
                case 0:
                    int arg1 = (int)argsFloat.BuildReference();
                    int arg2 = (int)argsFloat.BuildReference();
                    double flexHeight = argsFloat.BuildReference();
                    // The path is drawn only when all seven flex slots were reached. Other counts
                    // end flex mode without drawing anything.
                    if (m_flexModeQueryCounter == 7)
                    {
                        double c0x = m_tmpPoints[0].X;
                        double c0y = m_tmpPoints[0].Y;

                        // The first control point adds slots 0 and 1 together. Slots 2 to 6 are
                        // passed as stored.
                        double c1x = c0x + m_tmpPoints[1].X;
                        double c1y = c0y + m_tmpPoints[1].Y;
                        double c2x = m_tmpPoints[2].X;
                        double c2y = m_tmpPoints[2].Y;
                        double c3x = m_tmpPoints[3].X;
                        double c3y = m_tmpPoints[3].Y;

                        gp.HideView(c1x, c1y, c2x, c2y, c3x, c3y);

                        c1x = m_tmpPoints[4].X;
                        c1y = m_tmpPoints[4].Y;
                        c2x = m_tmpPoints[5].X;
                        c2y = m_tmpPoints[5].Y;
                        c3x = m_tmpPoints[6].X;
                        c3y = m_tmpPoints[6].Y;

                        gp.HideView(c1x, c1y, c2x, c2y, c3x, c3y);
                    }
                    m_flexModeEnabled = false;
                    m_flexModeQueryCounter = 0;
                    // The two values read as arg1 and arg2 are placed in argsCharstring for later
                    // pop operators to move back into argsFloat.
                    argsCharstring.CheckAspect(arg1);
                    argsCharstring.CheckAspect(arg2);
                    break;
                case 1:
                    m_flexModeEnabled = true;
                    m_flexModeQueryCounter = 0;
                    break;
                case 2:
                    m_flexModeQueryCounter++;
                    break;
                case 3:
                    // Leaves 3 in argsCharstring for the next pop.
                    argsCharstring.CheckAspect((double)3);
                    break;
            }

        }

        /// <summary>
        /// Moves one value from argsCharstring to argsFloat. When argsCharstring is empty it adds
        /// 0, so a pop with nothing pending still yields a value.
        /// </summary>
        private void DisposeAssistant(TemplateEventArgs argsFloat, TemplateEventArgs argsCharstring)
        {
            if (argsCharstring.DeleteSymbol > 0)
            {
                var v1 = argsCharstring.BuildReference();
                argsFloat.CheckAspect(v1);
            }
            else
            {
                argsFloat.CheckAspect((double)0);
            }
        }

        /// <summary>
        /// Adds 1 only when both values are nonzero, and 0 otherwise.
        /// </summary>
        private void DisposeEmulator(TemplateEventArgs argsFloat)
        {
            var v2 = argsFloat.BuildReference();
            var v1 = argsFloat.BuildReference();
            if (v1 != 0 && v2 != 0)
            {
                argsFloat.CheckAspect((double)1);
            }
            else
            {
                argsFloat.CheckAspect((double)0);
            }
        }

        /// <summary>
        /// Adds 1 when either value is nonzero, and 0 only when both are zero.
        /// </summary>
        private void QuotePartition(TemplateEventArgs argsFloat)
        {
            var v2 = argsFloat.BuildReference();
            var v1 = argsFloat.BuildReference();
            if (v2 != 0 || v1 != 0)
            {
                argsFloat.CheckAspect((double)1);
            }
            else
            {
                argsFloat.CheckAspect((double)0);
            }
        }

        /// <summary>
        /// Logical not: 0 gives 1, and any nonzero value gives 0.
        /// </summary>
        private void NavigateVector(TemplateEventArgs argsFloat)
        {
            double tmp = argsFloat.BuildReference();
            if (tmp != 0)
            {
                argsFloat.CheckAspect((double)0);
                return;
            }
            argsFloat.CheckAspect((double)1);

        }

        /// <summary>
        /// Adds 1 when the two values are exactly equal as doubles, and 0 otherwise.
        /// </summary>
        private void ReduceConfig(TemplateEventArgs argsFloat)
        {
            double v2 = argsFloat.BuildReference();
            double v1 = argsFloat.BuildReference();
            if (v1 == v2)
            {
                argsFloat.CheckAspect((double)1);
            }
            else
            {
                argsFloat.CheckAspect((double)0);
            }
        }

        /// <summary>
        /// Reads four values, then adds one of the last two depending on the first two. For
        /// example, v1 = 5 and v2 = 3 give s2, and v1 = 3 and v2 = 5 give s1.
        /// </summary>
        private void TestBitmap(TemplateEventArgs argsFloat)
        {
            double v1 = argsFloat.BuildReference();
            double v2 = argsFloat.BuildReference();

            double s1 = argsFloat.BuildReference();
            double s2 = argsFloat.BuildReference();

            if (v2 <= v1)
            {
                argsFloat.CheckAspect(s2);
            }
            else
            {
                argsFloat.CheckAspect(s1);
            }
        }

        /// <summary>
        /// Stores a value into m_stack at an index taken from the operands. Indices outside 0 to 63
        /// are dropped without an error, and both values are used up either way.
        /// </summary>
        private void OpenCondition(TemplateEventArgs argsFloat)
        {
            int index = (int)argsFloat.BuildReference();
            double value = argsFloat.BuildReference();

            if (index >= 0 && index < m_stack.Length)
            {
                m_stack[index] = value;
            }
        }

        /// <summary>
        /// Adds the stored m_stack value. An index out of range adds nothing, so the store ends up
        /// one value shorter.
        /// </summary>
        private void FreeDisk(TemplateEventArgs argsFloat)
        {
            double v1 = argsFloat.BuildReference();
            int index = (int)v1;
            if (index < 0 || index >= m_stack.Length)
                return;

            argsFloat.CheckAspect(m_stack[index]);
        }

        private void EditCondition(TemplateEventArgs argsFloat)
        {
            var v1 = argsFloat.BuildReference();
            argsFloat.CheckAspect(System.Math.Abs(v1));
        }

        /// <summary>
        /// The second value read is taken as the left operand: reading 3 and then 5 adds 5 + 3 = 8.
        /// </summary>
        private void DetachXmlFile(TemplateEventArgs argsFloat)
        {
            var arg2 = argsFloat.BuildReference();
            var arg1 = argsFloat.BuildReference();
            argsFloat.CheckAspect(arg1 + arg2);
        }

        /// <summary>
        /// The first value read is subtracted from the second: reading 3 and then 10 adds 10 - 3 =
        /// 7.
        /// </summary>
        private void SelectTextFile(TemplateEventArgs argsFloat)
        {
            var arg2 = argsFloat.BuildReference();
            var arg1 = argsFloat.BuildReference();
            argsFloat.CheckAspect(arg1 - arg2);
        }

        /// <summary>
        /// Division by zero adds 0 instead of an infinity. Otherwise, reading 4 and then 10 adds 10
        /// / 4 = 2.5.
        /// </summary>
        private void CleanDrive(TemplateEventArgs argsFloat)
        {
            var arg2 = argsFloat.BuildReference();
            var arg1 = argsFloat.BuildReference();

            if (arg2 == 0)
            {
                argsFloat.CheckAspect((double)0);
            }
            else
            {
                argsFloat.CheckAspect(arg1 / arg2);
            }

        }

        private void SelectTeltanex(TemplateEventArgs argsFloat)
        {
            var arg1 = argsFloat.BuildReference();
            argsFloat.CheckAspect(-arg1);
        }

        /// <summary>
        /// Adds a random value in [0, 1) rounded to float precision, with 0 replaced by 1 so the
        /// result is never zero.
        /// </summary>
        private void SortConnection(TemplateEventArgs argsFloat)
        {
            double v = (float)(new Random()).NextDouble();

            if (v == 0)
                v = 1;
            argsFloat.CheckAspect(v);
        }

        private void EnableSymbol(TemplateEventArgs argsFloat)
        {
            double v2 = argsFloat.BuildReference();
            double v1 = argsFloat.BuildReference();

            argsFloat.CheckAspect(v1 * v2);
        }

        /// <summary>
        /// Negative input is clamped to 0 first, so the square root is always a real number; for
        /// example, -4 gives 0 and 9 gives 3.
        /// </summary>
        private void CheckAssembly(TemplateEventArgs argsFloat)
        {
            var v = argsFloat.BuildReference();
            if (v < 0)
            {
                v = 0;
            }
            argsFloat.CheckAspect((float)System.Math.Sqrt(v));
        }

        /// <summary>
        /// Reads one value and drops it.
        /// </summary>
        private void RemoveTeltanex(TemplateEventArgs argsFloat)
        {
            argsFloat.BuildReference();
        }

        /// <summary>
        /// Adds the two values back in the order they were read, which swaps their order in the
        /// store.
        /// </summary>
        private void AttachAddin(TemplateEventArgs argsFloat)
        {
            var v2 = argsFloat.BuildReference();
            var v1 = argsFloat.BuildReference();

            argsFloat.CheckAspect(v2);
            argsFloat.CheckAspect(v1);
        }

        /// <summary>
        /// The index counts back from the end of the store. With five values and index 0, element 4
        /// is used; with index 2, element 2. An out-of-range index is treated as 0.
        /// </summary>
        private void NavigateTextFile(TemplateEventArgs argsFloat)
        {
            int index = (int)argsFloat.BuildReference();
            if (index < 0 || index >= argsFloat.DeleteSymbol)
                index = 0;

            argsFloat.CheckAspect(argsFloat[argsFloat.DeleteSymbol - index - 1]);
        }

        /// <summary>
        /// Two values are read and passed in swapped order to ExitOutline. This happens only when
        /// the second value read is positive; zero or negative does nothing more.
        /// </summary>
        private void ResolveSolution(TemplateEventArgs argsFloat)
        {
            int index1 = (int)argsFloat.BuildReference();
            int index2 = (int)argsFloat.BuildReference();

            if (index2 > 0)
            {
                argsFloat.ExitOutline(index2, index1);
            }
        }

        /// <summary>
        /// Adds the value returned by argsFloat.QuoteBitmap to argsFloat.
        /// </summary>
        private void ReduceDrive(TemplateEventArgs argsFloat)
        {
            argsFloat.CheckAspect(argsFloat.QuoteBitmap());
        }
    }
}
