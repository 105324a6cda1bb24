/*
 * Turns a glyph's charstring bytes into an ExtensibleGraphicPath outline. LoadRegistry fetches the
 * bytes from the TreeNodeResolver, resets per-glyph state, runs EditContext over them, scales the
 * path by 1 / RemoveProject and adds the result to a GlyphDefinition. EditContext decodes each
 * byte either as a number, which goes onto the main QueueEventArgs store through JoinComponent, or
 * as an operator code, whose helper reads operands back with ReplaceAspect or LoadRegistry and
 * draws on the path. Subroutine calls and component drawing re-enter EditContext with the same
 * stores, path and active-subroutine set. State that spans operators lives in instance fields, so
 * one instance interprets one glyph at a time.
 */
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Shading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Interprets charstrings into glyph outlines.
    /// </summary>
    internal class FormList
    {
        /// <summary>
        /// Indexed value slots written by ResolveDirectory and read by AllocateStore; both ignore
        /// indexes outside 0 to 63.
        /// </summary>
        private double[] handlerList;
        private byte[] containerInstance;
        /// <summary>
        /// Collection mode: true between CheckAssistant selectors 1 and 0. While it is set, the
        /// move helpers record their offsets in currentOutput instead of moving the path.
        /// LoadRegistry resets it for every glyph.
        /// </summary>
        private bool timerList = false;
        /// <summary>
        /// Supplies glyph charstrings (GeneratePlugin), subroutine bytes (SearchToolbox), component
        /// charstrings for DisconnectAssembly (ReduceServer) and the RemoveProject divisor used for
        /// scaling.
        /// </summary>
        private TreeNodeResolver pathMap;
        /// <summary>
        /// Slot in currentOutput for the next recorded move. CheckAssistant selector 2 advances it,
        /// so after seven recorded moves it is 7, the value selector 0 requires before it draws.
        /// </summary>
        private int parentManager;
        /// <summary>
        /// Subroutine numbers whose bodies are being interpreted right now; FindCommand skips a
        /// call to any number already present.
        /// </summary>
        private Dictionary<int, int> nameMap;
        /// <summary>
        /// Nesting depth of DisconnectAssembly. LoadRegistry's path parameter has the same name,
        /// which is why LoadRegistry resets this field through this.
        /// </summary>
        private int currentHandler = 0;
        /// <summary>
        /// Seven recorded offsets, which CheckAssistant selector 0 turns into two curves.
        /// </summary>
        private PdfPoint[] currentOutput;

        internal FormList(TreeNodeResolver nameMap)
        {
            pathMap = nameMap;
            containerInstance = new byte[32];
            handlerList = new double[64];
            currentOutput = new PdfPoint[7];
            this.nameMap = new Dictionary<int, int>();
        }

        internal GlyphDefinition LoadRegistry(int nameMap, ExtensibleGraphicPath currentHandler)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Only codes 0 to 255 are interpreted; larger codes return the empty glyph at once.
            if (nameMap >= 256)
                return glyph;

            // get charstring bytes
            byte[] charString = pathMap.GeneratePlugin(nameMap);

            // A null charstring also yields the empty glyph, without resetting state or touching
            // the path.
            if (charString != null)
            {
                // State left by the previous glyph must be cleared here. A stale active-subroutine
                // entry would block a call, and a leftover collection flag would divert moves into
                // currentOutput.
                this.nameMap.Clear();
                this.currentHandler = 0;
                timerList = false;
                parentManager = 0;

                // The same path object is reused across glyphs; Unregister is called on it before
                // interpretation begins.
                currentHandler.Unregister();
                // args receives every decoded number and is read by every operator. argsOut only
                // carries values that CheckAssistant leaves for BatchBuildDockingPane to move back
                // into args.
                QueueEventArgs args = new QueueEventArgs();
                QueueEventArgs argsOut = new QueueEventArgs();
                EditContext(charString, 0, args, argsOut, currentHandler, this.nameMap);
                // Scales both axes by the reciprocal of RemoveProject. With RemoveProject 1000, a
                // point at (500, 700) ends up at (0.5, 0.7).
                PdfMatrix transform = new PdfMatrix(1.0 / pathMap.RemoveProject, 0, 0, 1.0 / pathMap.RemoveProject, 0, 0);
                currentHandler.LoadRegistry(transform);
                // The result of PrintIcon becomes the only entry in the new glyph's
                // DisconnectActivity.
                glyph.DisconnectActivity.Add(currentHandler.PrintIcon());
            }
            return glyph;
        }


        /// <summary>
        /// Walks the bytes once, treating each one as an operand or an operator code. The stores,
        /// path and active-subroutine dictionary are shared with every nested call made through
        /// FindCommand or DisconnectAssembly, so nested bytes read operands left by the caller.
        /// </summary>
        private void EditContext(byte[] nameMap, 
                                 int currentHandler,
                                 QueueEventArgs containerInstance,
                                 QueueEventArgs pathMap,
                                 ExtensibleGraphicPath handlerList, 
                                 Dictionary<int, int> timerList)
        {
            bool first = true;
            int num = 0;
            double result = 0;

            for (int i = 0; i < nameMap.Length; i++)
            {
                num = nameMap[i];
                // Single-byte operands: the value is the byte minus 139, so 32 gives -107, 139
                // gives 0 and 246 gives 107.
                if (num >= 32 && num <= 246)
                {
                    result = num - 139;
                    containerInstance.JoinComponent(result);
                }
                else if (num >= 247 && num <= 250)
                {
                    // Two-byte positive operands. For example, 247 followed by 0 gives 108, and
                    // 250 followed by 255 gives 3 * 256 + 255 + 108 = 1131. The extra i++ consumes
                    // the second byte.
                    if (i + 1 < nameMap.Length)
                    {
                        int v = nameMap[i + 1];
                        result = (num - 247) * 256 + v + 108;
                        containerInstance.JoinComponent(result);
                        i++;
                        continue;
                    }
                    else
                    {
                        // A lead byte at the very end has no second byte, so EditContext is called
                        // on the store and this charstring is not read any further.
                        containerInstance.EditContext();
                        return;
                    }
                }
                else if (num >= 251 && num <= 254)
                {
                    if ((i + 1) < nameMap.Length)
                    {
                        int v = nameMap[i + 1];
                        // Negative mirror of the range above: 251 followed by 0 gives -108, and
                        // 254 followed by 255 gives -1131.
                        result = -(num - 251) * 256 - v - 108;
                        containerInstance.JoinComponent(result);
                        i++;
                        continue;
                    }
                    else
                    {
                        containerInstance.EditContext();
                        return;
                    }
                }
                else
                {
                    // Bytes 0 to 31 are operator codes, except 28, which is a number prefix like
                    // 255.
                    switch (num)
                    {
                        // reserved values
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
                        case 255:
                            // The four following bytes form a big-endian 32-bit int. Because the
                            // first byte lands in the sign bit, FF FF FF FE gives -2, while 00 00
                            // 01 00 gives 256. With fewer than four bytes left, nothing is stored
                            // and the loop resumes at the next byte.
                            if (i + 4 < nameMap.Length)
                                result = (nameMap[i + 1] << 24)
                                       + (nameMap[i + 2] << 16)
                                       + (nameMap[i + 3] << 8)
                                       + nameMap[i + 4];
                            else
                            {
                                containerInstance.EditContext();
                                break;
                            }
                            containerInstance.JoinComponent(result);
                            i += 4;
                            break;
                        case 28:
                            if (i + 2 < nameMap.Length)
                            {
                                // The two following bytes are read as a signed 16-bit value
                                // through the short cast: 01 00 gives 256, and FF FE gives -2.
                                short v = (short)((nameMap[i + 1] << 8) + nameMap[i + 2]);
                                result = v;
                                containerInstance.JoinComponent(result);
                                i += 2;
                            }
                            else
                                containerInstance.EditContext();
                            break;
                        // Command: hstem (1)
                        case 1:
                            DisableToolbox(containerInstance);
                            break;

                        // Command: vstem (3)
                        case 3:
                            SplitContext(containerInstance);
                            break;

                        // Command: vmoveto (4)
                        case 4:
                            ShowStub(containerInstance, handlerList, ref first);
                            break;

                        // Command: rlineto (5)
                        case 5:
                            UpdateToolbox(containerInstance, handlerList);
                            break;

                        // Command: hlineto (6)
                        case 6:
                            CleanSolution(containerInstance, handlerList);
                            break;

                        // Command: vlineto (7)
                        case 7:
                            ReplaceAddin(containerInstance, handlerList);
                            break;

                        // Command: rrurveto (8)
                        case 8:
                            TestRegistry(containerInstance, handlerList);
                            break;

                        case 9:
                            AttachEmulator(containerInstance, handlerList);
                            break;

                        case 10:
                            // Subroutine call: the subroutine number is read from args, and its
                            // bytes run through EditContext with the shared stores.
                            FindCommand(currentHandler, containerInstance, pathMap, handlerList, timerList);
                            break;

                        case 11:
                            Delete();
                            break;

                        case 12:
                            // Two-byte operator: the second byte selects the action. That byte is
                            // skipped by i++ even when no case matches, so unknown selectors do
                            // nothing.
                            if (i + 1 < nameMap.Length)
                            {
                                switch (nameMap[i + 1])
                                {
                                    // Command: dotsection
                                    case 0:
                                        break;
                                    case 1:
                                        Unregister(containerInstance);
                                        break;
                                    case 2:
                                        JoinTextFile(containerInstance);
                                        break;
                                    case 6:
                                        DisconnectAssembly(containerInstance, pathMap, handlerList, timerList);
                                        break;
                                    case 7:
                                        BatchBuildComponent(containerInstance, handlerList);
                                        break;
                                    case 12:
                                        AllocateDisk(containerInstance);
                                        break;
                                    case 16:
                                        CheckAssistant(containerInstance, pathMap, handlerList);
                                        break;
                                    case 17:
                                        BatchBuildDockingPane(containerInstance, pathMap);
                                        break;
                                    case 33:
                                        CopyStream(containerInstance, handlerList);
                                        break;
                                }
                                i++;
                            }
                            else
                            {
                                // An escape byte at the end has no selector, so EditContext is
                                // called on the store; the loop then ends because no bytes remain.
                                containerInstance.EditContext();
                            }
                            break;

                        case 13:
                            DisconnectGroup(containerInstance, handlerList);
                            break;

                        // Command: vhcurveto (30)
                        case 30:
                            JoinGroup(containerInstance, handlerList);
                            break;
                        case 14:
                            FreeDisk(containerInstance, handlerList);
                            break;
                        case 18:
                            DisableToolbox(containerInstance);
                            break;
                        case 21:
                            HideControl(containerInstance, handlerList, ref first);
                            break;
                        case 22:
                            EditSelection(containerInstance, handlerList, ref first);
                            break;
                        case 31:
                            SplitToolbox(containerInstance, handlerList);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Used for codes 1 and 18. Both operands are read and dropped, so these codes never change
        /// the path.
        /// </summary>
        private void DisableToolbox(QueueEventArgs nameMap)
        {
            double dye = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            nameMap.EditContext();
        }

        /// <summary>
        /// Escape 2: six operands are read and dropped; no geometry results.
        /// </summary>
        private void JoinTextFile(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            double dy1 = nameMap.ReplaceAspect();
            double num2 = nameMap.ReplaceAspect();
            double num3 = nameMap.ReplaceAspect();
            double num4 = nameMap.ReplaceAspect();
            double num5 = nameMap.ReplaceAspect();
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 3, and the hint step of ExitTextFile and PrintDrive: two operands are read and
        /// dropped.
        /// </summary>
        private void SplitContext(QueueEventArgs nameMap)
        {
            double val = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            nameMap.EditContext();
        }

        /// <summary>
        /// Escape 1: six operands are read and dropped.
        /// </summary>
        private void Unregister(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            double dx1 = nameMap.ReplaceAspect();
            double dy = nameMap.ReplaceAspect();
            double dy2 = nameMap.ReplaceAspect();
            double dy3 = nameMap.ReplaceAspect();
            double val = nameMap.ReplaceAspect();
            nameMap.EditContext();
        }

        /// <summary>
        /// Drops one operand pair when args is not empty. It then returns how many bytes hold
        /// currentHandler bits at eight per byte: 0 gives 0, 8 gives 1 and 9 gives 2.
        /// </summary>
        private int ExitTextFile(QueueEventArgs nameMap, ref int currentHandler, ref bool containerInstance)
        {
            int width = 0;
            if (nameMap.CheckNode > 0)
            {
                SplitContext(nameMap);
            }

            if (currentHandler > 0)
            {
                width = (currentHandler - 1) / 8 + 1;
            }
            nameMap.EditContext();
            return width;
        }

        /// <summary>
        /// Same computation as ExitTextFile; for example, 17 gives (17 - 1) / 8 + 1 = 3.
        /// </summary>
        private int PrintDrive(QueueEventArgs nameMap, ref int currentHandler, ref bool containerInstance)
        {
            int width = 0;
            if (nameMap.CheckNode > 0)
            {
                SplitContext(nameMap);
            }

            if (currentHandler > 0)
            {
                width = (currentHandler - 1) / 8 + 1;
            }
            nameMap.EditContext();
            return width;
        }

        /// <summary>
        /// Escape 33: two operands are read and dropped, and the path is not changed.
        /// </summary>
        private void CopyStream(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double num = nameMap.ReplaceAspect();
            double dy1 = nameMap.ReplaceAspect();
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 13: of the two operands read, only the second is passed on, with 0 as its partner,
        /// to the path's DisconnectGroup.
        /// </summary>
        private void DisconnectGroup(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dy4 = nameMap.ReplaceAspect();
            double dx5 = nameMap.ReplaceAspect();
            currentHandler.DisconnectGroup(dx5, 0);
            nameMap.EditContext();
        }

        /// <summary>
        /// Escape 7: four operands are read. The fourth and third are passed, in that order, to the
        /// path's DisconnectGroup, and the first two are dropped.
        /// </summary>
        private void BatchBuildComponent(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dx1 = nameMap.ReplaceAspect();
            double dy1 = nameMap.ReplaceAspect();
            double dx4 = nameMap.ReplaceAspect();
            double dx5 = nameMap.ReplaceAspect();
            currentHandler.DisconnectGroup(dx5, dx4);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 21: the first value read is the y offset and the second is the x offset. In
        /// collection mode with parentManager 0 to 6, the pair is stored in currentOutput and the
        /// path does not move. With parentManager 7 or more, the move goes to the path.
        /// </summary>
        private void HideControl(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler, ref bool containerInstance)
        {
            double dya = nameMap.ReplaceAspect();
            double dxb = nameMap.ReplaceAspect();
            if (timerList)
            {
                if (parentManager >= 0 && parentManager < 7)
                {
                    currentOutput[parentManager] = new PdfPoint();
                    currentOutput[parentManager].X = dxb;
                    currentOutput[parentManager].Y = dya;
                }
                else
                    currentHandler.EditSelection(dxb, dya);
            }
            else
                currentHandler.EditSelection(dxb, dya);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 22: one x offset, with y 0. In collection mode the x is rounded to float before it
        /// is stored, and the stored Y is 0.
        /// </summary>
        private void EditSelection(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler, ref bool containerInstance)
        {
            double dx = nameMap.ReplaceAspect();
            if (timerList && parentManager >= 0 && parentManager < 7)
            {
                currentOutput[parentManager] = new PdfPoint();
                currentOutput[parentManager].X = (float)dx;
                currentOutput[parentManager].Y = 0;
            }
            else
                currentHandler.EditSelection(dx, 0);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 4: one y offset with x 0, recorded or applied under the same rules as HideControl.
        /// </summary>
        private void ShowStub(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler, ref bool containerInstance)
        {
            double dy = nameMap.ReplaceAspect();
            if (timerList)
            {
                if (parentManager >= 0 && parentManager < 7)
                {
                    currentOutput[parentManager] = new PdfPoint();
                    currentOutput[parentManager].X = 0;
                    currentOutput[parentManager].Y = dy;
                }
                else
                    currentHandler.EditSelection(0, dy);
            }
            else
                currentHandler.EditSelection(0, dy);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 5: the first value read is the y offset and the second the x offset, drawn as a
        /// line with UpdateToolbox(dx, dy).
        /// </summary>
        private void UpdateToolbox(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dy = nameMap.ReplaceAspect();
            double dx = nameMap.ReplaceAspect();
            currentHandler.UpdateToolbox(dx, dy);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 6: one operand gives a line with y 0.
        /// </summary>
        private void CleanSolution(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dx = nameMap.ReplaceAspect();
            currentHandler.UpdateToolbox(dx, 0);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 7: one operand gives a line with x 0.
        /// </summary>
        private void ReplaceAddin(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dy = nameMap.ReplaceAspect();
            currentHandler.UpdateToolbox(0, dy);
        }

        /// <summary>
        /// Code 8: the six values are handed to ShowBitmap in reverse of the order read, so reading
        /// 1, 2, 3, 4, 5, 6 calls ShowBitmap(6, 5, 4, 3, 2, 1).
        /// </summary>
        private void TestRegistry(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double num = nameMap.ReplaceAspect();
            double dy = nameMap.ReplaceAspect();
            double num2 = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            double num3 = nameMap.ReplaceAspect();
            double val = nameMap.ReplaceAspect();
            currentHandler.ShowBitmap(val, num3, width, num2, dy, num);
            nameMap.EditContext();
        }

        /// <summary>
        /// While eight or more values remain, six are read for one curve; the last two then make a
        /// line. Eight values give one curve and one line, and fourteen give two curves and one
        /// line.
        /// </summary>
        private void ShowBitmap(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            while (nameMap.CheckNode >= 8)
            {
                double dx = nameMap.LoadRegistry();
                double dy = nameMap.LoadRegistry();
                double width = nameMap.LoadRegistry();
                double val = nameMap.LoadRegistry();
                double dx2 = nameMap.LoadRegistry();
                double dy2 = nameMap.LoadRegistry();
                currentHandler.ShowBitmap(dx, dy, width, val, dx2, dy2);
            }
            double num = nameMap.LoadRegistry();
            double dy1 = nameMap.LoadRegistry();
            currentHandler.UpdateToolbox(num, dy1);
            nameMap.EditContext();
        }

        /// <summary>
        /// Lines come first. While eight or more values remain, two are read for a line, and the
        /// final six make a curve. Ten values give two lines and then one curve.
        /// </summary>
        private void OpenProcess(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            while (nameMap.CheckNode >= 8)
            {
                double dx = nameMap.LoadRegistry();
                double dy = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(dx, dy);
            }
            double num = nameMap.LoadRegistry();
            double dy1 = nameMap.LoadRegistry();
            double val = nameMap.LoadRegistry();
            double width = nameMap.LoadRegistry();
            double num2 = nameMap.LoadRegistry();
            double dy2 = nameMap.LoadRegistry();
            currentHandler.ShowBitmap(num, dy1, val, width, num2, dy2);
            nameMap.EditContext();
        }

        /// <summary>
        /// An odd count means there is a leading extra value. It becomes the first argument of the
        /// first curve only and is then reset to 0. Each group of four makes a curve whose fifth
        /// argument is 0, so five values give one curve that starts with the extra value.
        /// </summary>
        private void PrintIcon(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double num = 0;
            if (nameMap.CheckNode % 2 == 1)
            {
                num = nameMap.LoadRegistry();
            }
            while (nameMap.CheckNode >= 4)
            {
                double dx = nameMap.LoadRegistry();
                double dy = nameMap.LoadRegistry();
                double width = nameMap.LoadRegistry();
                double val = nameMap.LoadRegistry();
                currentHandler.ShowBitmap(num, dx, dy, width, 0, val);
                num = 0;
            }
            nameMap.EditContext();
        }

        /// <summary>
        /// Works like PrintIcon, but the optional leading value becomes the second argument of the
        /// first curve, and every curve's sixth argument is 0.
        /// </summary>
        private void DisconnectConnection(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double num = 0;
            if (nameMap.CheckNode % 2 == 1)
            {
                num = nameMap.LoadRegistry();
            }
            while (nameMap.CheckNode >= 4)
            {
                double dx = nameMap.LoadRegistry();
                double dx2 = nameMap.LoadRegistry();
                double val = nameMap.LoadRegistry();
                double width = nameMap.LoadRegistry();
                currentHandler.ShowBitmap(dx, num, dx2, val, width, 0);
                num = 0;
            }
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 30: four values, read as val, width, num, dy, form a curve whose first and last
        /// arguments are 0.
        /// </summary>
        private void JoinGroup(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double val = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            double num = nameMap.ReplaceAspect();
            double dy = nameMap.ReplaceAspect();
            currentHandler.ShowBitmap(0, dy, num, width, val, 0);
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 31: four values form a curve whose second and fifth arguments are 0.
        /// </summary>
        private void SplitToolbox(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double val = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            double num = nameMap.ReplaceAspect();
            double dx2 = nameMap.ReplaceAspect();
            currentHandler.ShowBitmap(dx2, 0, num, width, 0, val);
            nameMap.EditContext();
        }

        /// <summary>
        /// Twelve values in two groups of six; each group makes one curve in the order read.
        /// </summary>
        private void JoinDevice(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dx = nameMap.LoadRegistry();
            double dx2 = nameMap.LoadRegistry();
            double val = nameMap.LoadRegistry();
            double width = nameMap.LoadRegistry();
            double num = nameMap.LoadRegistry();
            double dy2 = nameMap.LoadRegistry();
            currentHandler.ShowBitmap(dx, dx2, val, width, num, dy2);
            dx = nameMap.LoadRegistry();
            dx2 = nameMap.LoadRegistry();
            val = nameMap.LoadRegistry();
            width = nameMap.LoadRegistry();
            num = nameMap.LoadRegistry();
            dy2 = nameMap.LoadRegistry();
            currentHandler.ShowBitmap(dx, dx2, val, width, num, dy2);
            nameMap.EditContext();
        }

        /// <summary>
        /// Seven values make two curves. The second curve's fourth argument is the first curve's
        /// fourth argument negated, so 20 becomes -20.
        /// </summary>
        private void TestEmulator(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dx = nameMap.LoadRegistry();
            double dy = nameMap.LoadRegistry();
            double dx2 = nameMap.LoadRegistry();
            double width = nameMap.LoadRegistry();
            double val = nameMap.LoadRegistry();
            double dx4 = nameMap.LoadRegistry();
            double dx5 = nameMap.LoadRegistry();
            currentHandler.ShowBitmap(dx, 0, dy, dx2, width, 0);
            currentHandler.ShowBitmap(val, 0, dx4, -dx2, dx5, 0);
            nameMap.EditContext();
        }

        /// <summary>
        /// The final end point is applied along the axis with the larger total travel, and the
        /// other coordinate returns to the start.
        /// </summary>
        private void UncheckStore(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dx = nameMap.LoadRegistry();
            double dy = nameMap.LoadRegistry();
            double dx2 = nameMap.LoadRegistry();
            double width = nameMap.LoadRegistry();
            double val = nameMap.LoadRegistry();
            double dx4 = nameMap.LoadRegistry();
            double dy2 = nameMap.LoadRegistry();
            double dy3 = nameMap.LoadRegistry();
            double val2 = nameMap.LoadRegistry();
            double dy4 = nameMap.LoadRegistry();
            // Sums of the odd-position reads and of the even-position reads. For example, totals
            // of 50 and 10 make |y| the larger, so the last pair becomes (dx5, -10).
            double y = dx + dx2 + val + dy2 + val2;
            double x = dy + width + dx4 + dy3 + dy4;
            double dx5 = nameMap.LoadRegistry();
            double dx6 = 0;
            double dx7 = 0;
            if (Math.Abs(y) > Math.Abs(x))
            {
                dx6 = dx5;
                dx7 = -x;
            }
            else
            {
                dx6 = -y;
                dx7 = dx5;
            }
            currentHandler.ShowBitmap(dx, dy, dx2, width, val, dx4);
            currentHandler.ShowBitmap(dy2, dy3, val2, dy4, dx6, dx7);
            nameMap.EditContext();
        }

        /// <summary>
        /// Nine values make two curves. The last argument is the negated sum of the second, fourth
        /// and eighth reads, so 10, 5 and -3 give -12.
        /// </summary>
        private void SaveDockingPane(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double dx = nameMap.LoadRegistry();
            double dy = nameMap.LoadRegistry();
            double dx2 = nameMap.LoadRegistry();
            double width = nameMap.LoadRegistry();
            double val = nameMap.LoadRegistry();
            double dx4 = nameMap.LoadRegistry();
            double dy2 = nameMap.LoadRegistry();
            double dy3 = nameMap.LoadRegistry();
            double val2 = nameMap.LoadRegistry();
            currentHandler.ShowBitmap(dx, dy, dx2, width, val, 0);
            currentHandler.ShowBitmap(dx4, 0, dy2, dy3, val2, -(dy + width + dy3));
            nameMap.EditContext();
        }

        /// <summary>
        /// Code 9 reads no operands and only calls RebuildResource on the path; FreeDisk does the
        /// same for code 14.
        /// </summary>
        private void AttachEmulator(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            currentHandler.RebuildResource();
        }

        private void FreeDisk(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            currentHandler.RebuildResource();
        }

        /// <summary>
        /// Escape 6: draws two component charstrings into the same path. The depth counter rises on
        /// entry, and once it reaches 8 the operator does nothing further.
        /// </summary>
        private void DisconnectAssembly(QueueEventArgs nameMap, QueueEventArgs currentHandler, ExtensibleGraphicPath containerInstance, Dictionary<int, int> pathMap)
        {
            this.currentHandler++;
            if (this.currentHandler >= 8)
            {
                return;
            }
            byte[] containerToolbox;
            byte[] searchToolbox;
            double num;
            double num2;
            ReplaceMethod(nameMap, out containerToolbox, out searchToolbox, out num, out num2);
            // Both components must be found. The bytes for the third value read are interpreted
            // first, then the path gets BatchBuildComponent with the first two values, then the
            // bytes for the fourth value.
            if (containerToolbox != null && searchToolbox != null)
            {
                EditContext(searchToolbox, 0, nameMap, currentHandler, containerInstance, pathMap);
                containerInstance.BatchBuildComponent(num, num2);
                EditContext(containerToolbox, 0, nameMap, currentHandler, containerInstance, pathMap);
            }
            this.currentHandler--;
        }

        /// <summary>
        /// With fewer than four values, returns nulls and zeros. Otherwise leading values are read
        /// and dropped until four remain: two offsets, then two codes resolved through
        /// ReduceServer. The outputs cross over: the third value's bytes go to containerInstance
        /// and the fourth value's bytes to trimContext.
        /// </summary>
        private void ReplaceMethod(QueueEventArgs nameMap, out byte[] trimContext, out byte[] containerInstance, out double pathMap, out double handlerList)
        {
            int num = 0;
            int num2 = 0;
            pathMap = (handlerList = 0.0);
            trimContext = (containerInstance = null);
            if (nameMap.CheckNode >= 4)
            {
                while (nameMap.CheckNode >= 5)
                {
                    double count = nameMap.LoadRegistry();
                }
                pathMap = nameMap.LoadRegistry();
                handlerList = nameMap.LoadRegistry();
                num2 = (int)nameMap.LoadRegistry();
                num = (int)nameMap.LoadRegistry();
                containerInstance = this.pathMap.ReduceServer(num2);
                trimContext = this.pathMap.ReduceServer(num);
            }
        }

        private void Delete()
        {
        }

        /// <summary>
        /// Code 10: the subroutine number is read from the main store. A number already in
        /// handlerList is not entered again, so if subroutine 5 calls 5, directly or through
        /// others, the inner call is skipped. The entry is removed afterwards, so a later call to
        /// the same subroutine still runs. A call whose SearchToolbox lookup returns null does
        /// nothing.
        /// </summary>
        private void FindCommand(int nameMap, QueueEventArgs currentHandler, QueueEventArgs containerInstance, ExtensibleGraphicPath pathMap, Dictionary<int, int> handlerList)
        {
            int num = (int)currentHandler.ReplaceAspect();
            if (handlerList.ContainsKey(num))
            {
                return;
            }
            handlerList[num] = num;
            byte[] container = this.pathMap.SearchToolbox(num);
            if (container != null)
            {
                EditContext(container, nameMap, currentHandler, containerInstance, pathMap, handlerList);
            }
            bool flag = handlerList.Remove(num);
        }

        /// <summary>
        /// Escape 16: reads a selector, then a count that is dropped, and acts on the selector.
        /// Selectors other than 0 to 3 read nothing further.
        /// </summary>
        private void CheckAssistant(QueueEventArgs nameMap, QueueEventArgs currentHandler, ExtensibleGraphicPath containerInstance)
        {
            int num = (int)nameMap.ReplaceAspect();
            double val = nameMap.ReplaceAspect();
            switch (num)
            {
                // Selector 0 reads three more values. The first two are put on the second store,
                // where later BatchBuildDockingPane calls pick them up.
                case 0:
                    int require = (int)nameMap.ReplaceAspect();
                    int input = (int)nameMap.ReplaceAspect();
                    val = nameMap.ReplaceAspect();
                    // Drawing happens only after a full set of seven recorded moves. The first
                    // offset is added to the second to form the first curve's first pair, so (10,
                    // 0) plus (5, 2) gives (15, 2). Slots 2 and 3 complete that curve, and slots 4
                    // to 6 form the second.
                    if (parentManager == 7)
                    {
                        double dx = currentOutput[0].X;
                        double dy = currentOutput[0].Y;
                        double val2 = dx + currentOutput[1].X;
                        double val3 = dy + currentOutput[1].Y;
                        double dx2 = currentOutput[2].X;
                        double dy2 = currentOutput[2].Y;
                        double num2 = currentOutput[3].X;
                        double num3 = currentOutput[3].Y;
                        containerInstance.ShowBitmap(val2, val3, dx2, dy2, num2, num3);
                        val2 = currentOutput[4].X;
                        val3 = currentOutput[4].Y;
                        dx2 = currentOutput[5].X;
                        dy2 = currentOutput[5].Y;
                        num2 = currentOutput[6].X;
                        num3 = currentOutput[6].Y;
                        containerInstance.ShowBitmap(val2, val3, dx2, dy2, num2, num3);
                    }
                    // Collection ends on selector 0 whether or not seven moves were drawn.
                    timerList = false;
                    parentManager = 0;
                    currentHandler.JoinComponent(require);
                    currentHandler.JoinComponent(input);
                    break;
                case 1:
                    // Selector 1 turns collection on and starts again at slot 0.
                    timerList = true;
                    parentManager = 0;
                    break;
                case 2:
                    parentManager++;
                    break;
                case 3:
                    // Selector 3 leaves the value 3 on the second store.
                    currentHandler.JoinComponent((double)3);
                    break;
            }
        }

        /// <summary>
        /// Escape 17: moves one value from the second store into the main one. If the second store
        /// is empty it puts 0 instead, so the main store still gains exactly one value.
        /// </summary>
        private void BatchBuildDockingPane(QueueEventArgs nameMap, QueueEventArgs currentHandler)
        {
            if (currentHandler.CheckNode > 0)
            {
                double num = currentHandler.ReplaceAspect();
                nameMap.JoinComponent(num);
            }
            else
            {
                nameMap.JoinComponent((double)0);
            }
        }

        /// <summary>
        /// Logical and: puts 1 only when both values read are non-zero, otherwise 0.
        /// </summary>
        private void FreePlugin(QueueEventArgs nameMap)
        {
            double le = nameMap.ReplaceAspect();
            if (nameMap.ReplaceAspect() != 0 && le != 0)
            {
                nameMap.JoinComponent((double)1);
            }
            else
            {
                nameMap.JoinComponent((double)0);
            }
        }

        /// <summary>
        /// Logical or: puts 1 when either value read is non-zero.
        /// </summary>
        private void EditDevice(QueueEventArgs nameMap)
        {
            double lt = nameMap.ReplaceAspect();
            if (nameMap.ReplaceAspect() != 0 || lt != 0)
                nameMap.JoinComponent((double)1);
            else
                nameMap.JoinComponent((double)0);
        }

        /// <summary>
        /// Logical not: 0 becomes 1, and anything else becomes 0.
        /// </summary>
        private void CheckRegistry(QueueEventArgs nameMap)
        {
            if (nameMap.ReplaceAspect() != 0)
                nameMap.JoinComponent((double)0);
            else
                nameMap.JoinComponent((double)1);
        }

        /// <summary>
        /// Puts 1 only when the two values read are exactly equal as doubles.
        /// </summary>
        private void SaveNetwork(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            if (nameMap.ReplaceAspect() == num)
                nameMap.JoinComponent((double)1);
            else
                nameMap.JoinComponent((double)0);
        }

        /// <summary>
        /// Of the four values read, the fourth is put back when the second is at most the first,
        /// otherwise the third. Reading 5, 3, 7, 9 puts back 9.
        /// </summary>
        private void SelectImage(QueueEventArgs nameMap)
        {
            double dx = nameMap.ReplaceAspect();
            double num = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            double val = nameMap.ReplaceAspect();
            if (num <= dx)
                nameMap.JoinComponent(val);
            else
                nameMap.JoinComponent(width);
        }

        /// <summary>
        /// Stores the second value read in handlerList at the index given by the first, truncated
        /// to int. An index below 0 or of 64 and above leaves every slot unchanged.
        /// </summary>
        private void ResolveDirectory(QueueEventArgs nameMap)
        {
            int num = (int)nameMap.ReplaceAspect();
            double val = nameMap.ReplaceAspect();
            if (num < 0)
            {
                return;
            }
            if (num >= handlerList.Length)
            {
                return;
            }
            handlerList[num] = val;
        }

        /// <summary>
        /// Puts back the slot at the index read. An out-of-range index puts nothing back, so the
        /// store ends up one value shorter.
        /// </summary>
        private void AllocateStore(QueueEventArgs nameMap)
        {
            int num = (int)nameMap.ReplaceAspect();
            if (num < 0)
            {
                return;
            }
            if (num >= handlerList.Length)
            {
                return;
            }
            double num2 = handlerList[num];
            nameMap.JoinComponent(num2);
        }

        private void CleanRegistry(QueueEventArgs nameMap)
        {
            double val = Math.Abs(nameMap.ReplaceAspect());
            nameMap.JoinComponent(val);
        }

        private void NavigateMenuItem(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            double num2 = nameMap.ReplaceAspect();
            nameMap.JoinComponent(num2 + num);
        }

        /// <summary>
        /// Puts back the second value read minus the first, so reading 3 then 10 gives 7.
        /// </summary>
        private void CheckDomain(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            double num2 = nameMap.ReplaceAspect();
            nameMap.JoinComponent(num2 - num);
        }

        /// <summary>
        /// Escape 12: puts back the second value read divided by the first, so reading 2 then 10
        /// gives 5. A zero divisor gives 0 rather than an infinity or NaN.
        /// </summary>
        private void AllocateDisk(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            double num2 = nameMap.ReplaceAspect();
            if (num == 0)
            {
                nameMap.JoinComponent((double)0);
                return;
            }
            nameMap.JoinComponent(num2 / num);
        }

        private void ReduceProcess(QueueEventArgs nameMap)
        {
            double nr = nameMap.ReplaceAspect();
            nameMap.JoinComponent(-nr);
        }

        /// <summary>
        /// Puts a pseudo-random value in (0, 1] on the store: a 0 from NextDouble is replaced by 1,
        /// and the value is first rounded to float.
        /// </summary>
        private void UpdatePage(QueueEventArgs nameMap)
        {
            double val = (float)new Random().NextDouble();
            if (val == 0)
                val = 1;
            nameMap.JoinComponent(val);
        }

        private void RegisterQueue(QueueEventArgs nameMap)
        {
            double dx = nameMap.ReplaceAspect();
            double width = nameMap.ReplaceAspect();
            nameMap.JoinComponent(width * dx);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the square root, so -4 gives 0 rather than NaN.
        /// The result is rounded to float precision.
        /// </summary>
        private void SortReference(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            if (num < 0)
                num = 0;
            nameMap.JoinComponent((float)Math.Sqrt(num));
        }

        /// <summary>
        /// Reads one value and drops it.
        /// </summary>
        private void ConnectBookmark(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
        }

        /// <summary>
        /// Reads two values and puts them back in the order they were read.
        /// </summary>
        private void UnregisterMenu(QueueEventArgs nameMap)
        {
            double num = nameMap.ReplaceAspect();
            double num2 = nameMap.ReplaceAspect();
            nameMap.JoinComponent(num);
            nameMap.JoinComponent(num2);
        }

        /// <summary>
        /// Copies a value from inside the store, counting back from the last element. With five
        /// values left and n = 1, it copies the value at index 3. An n outside 0 to count - 1 is
        /// treated as 0, which copies the last element.
        /// </summary>
        private void DisableStub(QueueEventArgs nameMap)
        {
            int num = (int)nameMap.ReplaceAspect();
            if (num < 0 || num >= nameMap.CheckNode)
            {
                num = 0;
            }
            nameMap.JoinComponent(nameMap[nameMap.CheckNode - num - 1]);
        }

        /// <summary>
        /// Reads two values and, when the second is positive, calls JoinTextFile on the store with
        /// the second and then the first. A zero or negative second value does nothing.
        /// </summary>
        private void JoinDirectory(QueueEventArgs nameMap)
        {
            int num = (int)nameMap.ReplaceAspect();
            int num2 = (int)nameMap.ReplaceAspect();
            if (num2 > 0)
            {
                nameMap.JoinTextFile(num2, num);
            }
        }

        /// <summary>
        /// Puts back on the store whatever RebuildResource returns.
        /// </summary>
        private void ListQueue(QueueEventArgs nameMap)
        {
            nameMap.JoinComponent(nameMap.RebuildResource());
        }
    }
}
