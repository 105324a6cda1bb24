/*
 * Interprets Type 1 style charstrings, turning one glyph's byte program into move, line and curve
 * calls on the path object passed in. EnableQueue fetches the glyph's bytes from the MenuToken,
 * resets per-glyph state and hands them to ReduceFunctions, which pushes decoded numbers onto an
 * operand stack and dispatches operator bytes to handlers that read operands and drive the path.
 * Subroutine calls and accented-character composition re-enter ReduceFunctions with the same
 * operand stack, a second stack that carries othersubr results back to pop, and a dictionary of
 * subroutines currently running. Flex points are gathered in a seven-point buffer across operators
 * and drawn as two curves when the closing othersubr arrives. The finished path is scaled by the
 * reciprocal of the token's LoadSymbol before it is added to the returned glyph.
 */
namespace SeldaZo
{
    using System;
    using System.Collections.Generic;
    using ProjectProperties = MivaFen.Rendering.Core.ExtensibleGraphicPath;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Graphics;

    /// <summary>
    /// Represents the specific cff glyph hand parser
    /// </summary>
    internal class SelectionManager
    {
        /// <summary>
        /// Supplies glyph programs (OrderLine), subroutines (BatchBuildDrive), the programs used in
        /// composition (DeleteBookmark) and the LoadSymbol divisor used for scaling.
        /// </summary>
        private MenuToken typeDeployment;
        /// <summary>
        /// Nesting depth of accented-character composition (escape 12, 6); RegisterControl does
        /// nothing once it reaches 8.
        /// </summary>
        private int concreteEnvelope;
        /// <summary>
        /// Subroutine numbers on the current call chain: ViewMemory adds a number before running it
        /// and removes it afterwards, so a subroutine cannot re-enter itself. Cleared at the start
        /// of each glyph.
        /// </summary>
        private Dictionary<int, int> currentWorking;
        private byte[] characterTransaction;
        /// <summary>
        /// Sixty-four storage cells written and read by index through SaveXmlFile and
        /// ConnectSelection. Method parameters with the same name are operand stacks, not this
        /// array.
        /// </summary>
        private double[] handlerCollectionStack;
        /// <summary>
        /// True between othersubr 1 and othersubr 0; during that span the move handlers record flex
        /// points instead of moving the path.
        /// </summary>
        private bool cancelCollection;
        /// <summary>
        /// Flex points indexed by lockID. Point 0 is added to point 1 to start the first curve;
        /// points 2 to 6 supply the rest of both curves.
        /// </summary>
        private PdfPoint[] lockCount;
        /// <summary>
        /// Index of the next flex point. Othersubr 2 advances it, and othersubr 0 draws only when
        /// it equals exactly 7.
        /// </summary>
        private int lockID;

        internal SelectionManager(MenuToken signature)
        {
            typeDeployment = signature;
            characterTransaction = new byte[32];
            handlerCollectionStack = new double[64];
            lockCount = new PdfPoint[7];
            currentWorking = new Dictionary<int, int>();
        }

        /// <summary>
        /// Executes the byte code to get the glyph description path.
        /// </summary>
        /// <param name="glyphIndex">The glyph index.</param>
        /// <param name="message">The path that receives the glyph outline.</param>
        /// <returns>The glyph definition.</returns>
        internal GlyphDefinition EnableQueue(int glyphIndex, ProjectProperties message)
        {
            // Returned without outline when the index is 256 or more or when the token has no
            // program for it.
            GlyphDefinition glyph = new GlyphDefinition();

            if (glyphIndex >= 256)
            {
                return glyph;
            }

            byte[] startSet = typeDeployment.OrderLine(glyphIndex);

            if (startSet != null)
            {
                // Per-glyph state must be reset here: a leftover subroutine number would block
                // that subroutine, and a leftover flex flag would turn this glyph's moves into
                // stored points.
                currentWorking.Clear();
                
                lockID = 0;

                cancelCollection = false;

                concreteEnvelope = 0;

                message.CleanSymbol();

                // Fresh stacks for each glyph, shared by every nested subroutine and composed
                // glyph below, so values left by a subroutine are seen by its caller.
                DriveInvoker argumentStack = new DriveInvoker();
                DriveInvoker subrStack = new DriveInvoker();
              
                ReduceFunctions(startSet, 0, argumentStack, subrStack, message, currentWorking);
                
                // Scales x and y by 1/LoadSymbol with no translation; with a LoadSymbol of 1000, a
                // point at (500, 700) becomes (0.5, 0.7).
                PdfMatrix matrix = new PdfMatrix(1.0 / typeDeployment.LoadSymbol, 0, 0, 1.0 / typeDeployment.LoadSymbol, 0, 0);
                
                message.EnableQueue(matrix);

                // The path's RemoveSolution result is the only entry this method adds to the
                // glyph.
                glyph.EnableMenuItem.Add(message.RemoveSolution());
            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once from left to right. Bytes 32 to 255 and 28 encode numbers pushed
        /// onto activeEntry; other bytes are operators, and 12 takes the next byte as a second
        /// opcode. activeVariable is only passed on to nested subroutine calls. Recursion through
        /// ViewMemory and RegisterControl reuses both stacks and the subroutine dictionary, and a
        /// nested run ends when its byte array runs out.
        /// </summary>
        private void ReduceFunctions(byte[] currentEvent, int activeVariable, DriveInvoker activeEntry, DriveInvoker order, ProjectProperties connectAttribute, Dictionary<int, int> provider)
        {
            bool fillPath = true;
            ushort currentByte;
            int i;
            double currentValueRaw;

            currentValueRaw = 0;

            for (i = 0; i < currentEvent.Length; i++)
            {
                currentByte = currentEvent[i];

                // One-byte number: value minus 139, so 32..246 cover -107..107; byte 139 pushes 0
                // and byte 200 pushes 61.
                if (currentByte >= 32 && currentByte <= 246)
                {
                    currentValueRaw = currentByte - 139;
                    activeEntry.ProcessReference(currentValueRaw);
                    continue;
                }
                else if (currentByte >= 247 && currentByte <= 250)
                {
                    // Two-byte positive number: 247, 0 gives 108 and 250, 255 gives 3*256+255+108
                    // = 1131. If the second byte is missing, the stack is cleared and the whole
                    // loop stops.
                    if (i + 1 < currentEvent.Length)
                    {
                        int b2 = currentEvent[i + 1];
                        currentValueRaw = (currentByte - 247) * 256 + b2 + 108;
                        activeEntry.ProcessReference(currentValueRaw);
                        ++i;
                        continue;
                    }
                    else
                    {
                        activeEntry.EnableQueue();
                        break;
                    }
                }
                else if (currentByte >= 251 && currentByte <= 254)
                {
                    // Two-byte negative number: 251, 0 gives -108 and 254, 255 gives -1131. A
                    // missing second byte clears the stack and stops the loop.
                    if (i + 1 < currentEvent.Length)
                    {
                        int b2 = currentEvent[i + 1];
                        currentValueRaw = -(currentByte - 251) * 256 - b2 - 108;
                        activeEntry.ProcessReference(currentValueRaw);
                        ++i;
                        continue;
                    }
                    else
                    {
                        activeEntry.EnableQueue();
                        break;
                    }
                }
                else
                {
                    switch (currentByte)
                    {
                        // These opcodes are accepted and ignored; any operands meant for them stay
                        // on the stack for the next operator.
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
                            // The four following bytes form a big-endian 32-bit integer pushed
                            // with no scaling; 0, 0, 1, 0 pushes 256. With fewer than four bytes
                            // left, the stack is cleared and only the switch is left, so the loop
                            // moves on to the next byte.
                            if (i + 4 < currentEvent.Length)
                            {
                                int b2 = currentEvent[i + 1], b3 = currentEvent[i + 2], b4 = currentEvent[i + 3], b5 = currentEvent[i + 4];
                                currentValueRaw = (b2 << 24) + (b3 << 16) + (b4 << 8) + b5;
                            }
                            else
                            {
                                // NOTE: This is an error.
                                activeEntry.EnableQueue();
                                break;
                            }
                            activeEntry.ProcessReference(currentValueRaw);
                            i += 4;
                            break;

                        case 28:
                            // The two following bytes form a signed 16-bit value: 0xFF, 0xFE
                            // pushes -2 and 0x01, 0x00 pushes 256. On truncation the stack is
                            // cleared and the loop goes on.
                            if (i + 2 < currentEvent.Length)
                            {
                                int b2 = currentEvent[i + 1], b3 = currentEvent[i + 2];
                                currentValueRaw = (short)((b2 << 8) + b3);
                                activeEntry.ProcessReference(currentValueRaw);
                                i += 2;
                            }
                            else
                            {
                                // NOTE: This is an error.
                                activeEntry.EnableQueue();
                            }
                            break;

                        // Stem hint operators (1 here, 3 and 18 below) only discard operands;
                        // hints never reach the path.
                        case 1:
                            UnregisterBitmap(activeEntry);
                            break;

                        case 3:
                            IncreaseMenu(activeEntry);
                            break;

                        case 4:
                            ListPane(activeEntry, connectAttribute, ref fillPath);
                            break;

                        case 5:
                            ExtractForm(activeEntry, connectAttribute);
                            break;

                        case 6:
                            FreeTemplate(activeEntry, connectAttribute);
                            break;

                        case 7:
                            UncheckVector(activeEntry, connectAttribute);
                            break;

                        case 8:
                            ChangeNode(activeEntry, connectAttribute);
                            break;

                        case 9:
                            UncheckDisk(activeEntry, connectAttribute);
                            break;

                        // Subroutine call: the subroutine's bytes run with the same stacks before
                        // the next byte here is read.
                        case 10:
                            ViewMemory(activeVariable, activeEntry, order, connectAttribute, provider);
                            break;

                        // Return needs no work, because a subroutine's run ends when
                        // ReduceFunctions reaches the end of its bytes.
                        case 11:
                            BuildMethod();
                            break;

                        case 12:
                            // Escape: the next byte selects the handler, and i skips past it
                            // whether or not that byte is known; unknown second bytes do nothing.
                            // An escape as the last byte clears the stack.
                            if (i + 1 < currentEvent.Length)
                            {
                                switch (currentEvent[i + 1])
                                {
                                    case 1:
                                        CleanSymbol(activeEntry);
                                        break;
                                    case 2:
                                        PrintBuilder(activeEntry);
                                        break;

                                    case 6:
                                        RegisterControl(activeEntry, order, connectAttribute, provider);
                                        break;
                                    case 7:
                                        DeletePlugin(activeEntry, connectAttribute);
                                        break;

                                    case 12:
                                        BuildConnection(activeEntry);
                                        break;

                                    case 16: // callothersubr
                                        CopyForm(activeEntry, order, connectAttribute);
                                        break;
                                    case 17: // pop
                                        EnableAssembly(activeEntry, order);
                                        break;

                                    case 33:
                                        GenerateResource(activeEntry, connectAttribute);
                                        break;
                                }
                                ++i;
                            }
                            else
                            {
                                activeEntry.EnableQueue();
                            }
                            break;
                        case 13:
                            TestEmulator(activeEntry, connectAttribute);
                            break;
                        case 14:
                            Increase(activeEntry, connectAttribute);
                            break;
                        case 18:
                            UnregisterBitmap(activeEntry);
                            break;
                        case 21:
                            GenerateXmlFile(activeEntry, connectAttribute, ref fillPath);
                            break;
                        case 22:
                            JoinPage(activeEntry, connectAttribute, ref fillPath);
                            break;
                        case 30:
                            SelectMethod(activeEntry, connectAttribute);
                            break;
                        case 31:
                            ClonePane(activeEntry, connectAttribute);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Serves opcodes 1 and 18: reads two values, then clears the whole stack, so further stem
        /// pairs are discarded as well. Nothing is drawn.
        /// </summary>
        private void UnregisterBitmap(DriveInvoker handlerCollectionStack)
        {
            double width = handlerCollectionStack.ExtractReference();
            double sideBearing = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Escape 12, 2: reads six values, uses none of them, and clears the stack.
        /// </summary>
        private void PrintBuilder(DriveInvoker handlerCollectionStack)
        {
            double xTemp = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.ExtractReference();
            double dymmy2 = handlerCollectionStack.ExtractReference();
            double dx = handlerCollectionStack.ExtractReference();
            double dy = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.ExtractReference();
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Serves opcode 3 and the two hint-count helpers: the same two-value discard and clear as
        /// UnregisterBitmap.
        /// </summary>
        private void IncreaseMenu(DriveInvoker handlerCollectionStack)
        {
            double dx1 = handlerCollectionStack.ExtractReference();
            double dy1 = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Escape 12, 1: reads six values, uses none, and clears the stack.
        /// </summary>
        private void CleanSymbol(DriveInvoker handlerCollectionStack)
        {
            double pop1 = handlerCollectionStack.ExtractReference();
            double pop2 = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.ExtractReference();
            double pop3 = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.ExtractReference();
            double pop4 = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Returns the number of bytes that activeEntry bits need, rounding up by eighths: 0 gives
        /// 0, 1 to 8 give 1, 9 gives 2. If any operands are pending they are discarded first, and
        /// the stack is always cleared.
        /// </summary>
        private int SelectWindow(DriveInvoker handlerCollectionStack, ref int activeEntry, ref bool order)
        {
            int nHints = 0;
            if (handlerCollectionStack.ResolveNode > 0)
            {
                IncreaseMenu(handlerCollectionStack);
            }
            if (activeEntry > 0)
            {
                nHints = (activeEntry - 1) / 8 + 1;
            }
            handlerCollectionStack.EnableQueue();
            return nHints;
        }

        /// <summary>
        /// Same computation and stack handling as SelectWindow: 16 gives 2 and 17 gives 3.
        /// </summary>
        private int CloneOptions(DriveInvoker handlerCollectionStack, ref int activeEntry, ref bool order)
        {
            int nHints = 0;
            if (handlerCollectionStack.ResolveNode > 0)
            {
                IncreaseMenu(handlerCollectionStack);
            }
            if (activeEntry > 0)
            {
                nHints = (activeEntry - 1) / 8 + 1;
            }
            handlerCollectionStack.EnableQueue();
            return nHints;
        }

        /// <summary>
        /// Escape 12, 33: two values are read and the stack is cleared; the path is not moved.
        /// </summary>
        private void GenerateResource(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double num1 = handlerCollectionStack.ExtractReference();
            double num2 = handlerCollectionStack.ExtractReference();
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 13: the first value read is dropped and the second goes to the path's
        /// TestEmulator with y 0; reading 600 then 50 sends (50, 0).
        /// </summary>
        private void TestEmulator(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            handlerCollectionStack.ExtractReference();
            double pop = handlerCollectionStack.ExtractReference();
            connectAttribute.TestEmulator(pop, 0.0);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Escape 12, 7: of the four values read, the first two are dropped and the last two go to
        /// the path as x then y; reading 0, 600, 20, 10 sends (10, 20).
        /// </summary>
        private void DeletePlugin(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double d6 = handlerCollectionStack.ExtractReference();
            double d5 = handlerCollectionStack.ExtractReference();
            double d4 = handlerCollectionStack.ExtractReference();
            double d3 = handlerCollectionStack.ExtractReference();
            connectAttribute.TestEmulator(d3, d4);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 21: the first value read is dy, the second dx. While a flex is being collected
        /// and lockID is 0 to 6, the pair is stored as flex point lockID instead of moving the
        /// path; at index 7 or above, or outside a flex, the path moves.
        /// </summary>
        private void GenerateXmlFile(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute, ref bool fillPath)
        {
            // rmoveto
            double dy = handlerCollectionStack.ExtractReference();
            double dx = handlerCollectionStack.ExtractReference();
            if (cancelCollection && lockID >= 0)
            {
                if (lockID < 7)
                {
                    lockCount[lockID] = new PdfPoint();
                    lockCount[lockID].X = dx;
                    lockCount[lockID].Y = dy;
                }
                else
                {
                    connectAttribute.JoinPage(dx, dy);
                }
            }
            else
            {
                connectAttribute.JoinPage(dx, dy);
            }
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 22: one value as the x offset, with y 0. The flex rule is the same as in
        /// GenerateXmlFile, and the stored x passes through float.
        /// </summary>
        private void JoinPage(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute, ref bool fillPath)
        {
           // hmoveto
            double num1 = handlerCollectionStack.ExtractReference();
            if (cancelCollection && lockID >= 0)
            {
                if (lockID < 7)
                {
                    lockCount[lockID] = new PdfPoint();
                    lockCount[lockID].X = (float)num1;
                    lockCount[lockID].Y = 0F;
                }
                else
                {
                    connectAttribute.JoinPage(num1, 0);
                }
            }
            else
            {
                connectAttribute.JoinPage(num1, 0);
            }
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 4: one value as the y offset, with x 0. The nested checks reach the same outcome
        /// as the other two move handlers.
        /// </summary>
        private void ListPane(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute, ref bool fillPath)
        {
            // vmoveto
            double dy = handlerCollectionStack.ExtractReference();
            if (cancelCollection)
            {
                if (lockID >= 0)
                {
                    if (lockID < 7)
                    {
                        lockCount[lockID] = new PdfPoint();
                        lockCount[lockID].X = 0;
                        lockCount[lockID].Y = dy;
                    }
                    else
                    {
                        connectAttribute.JoinPage(0, dy);
                    }
                }
                else
                {
                    connectAttribute.JoinPage(0, dy);
                }
            }
            else
            {
                connectAttribute.JoinPage(0, dy);
            }
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 5: the first value read is dy and the second dx; they go to the path as (dx, dy).
        /// </summary>
        private void ExtractForm(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dy1 = handlerCollectionStack.ExtractReference();
            double dx1 = handlerCollectionStack.ExtractReference();
            connectAttribute.ExtractForm(dx1, dy1);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 6: one value as x, with y 0.
        /// </summary>
        private void FreeTemplate(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dx = handlerCollectionStack.ExtractReference();
            connectAttribute.ExtractForm(dx, 0.0);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 7: one value as y, with x 0.
        /// </summary>
        private void UncheckVector(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dy = handlerCollectionStack.ExtractReference();
            connectAttribute.ExtractForm(0.0, dy);
        }

        /// <summary>
        /// Opcode 8: the first value read is assigned to dy2 and the sixth to dx, so the path
        /// receives the six in the reverse of reading order.
        /// </summary>
        private void ChangeNode(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dy2 = handlerCollectionStack.ExtractReference();
            double dx2 = handlerCollectionStack.ExtractReference();
            double dy1 = handlerCollectionStack.ExtractReference();
            double dx1 = handlerCollectionStack.ExtractReference();
            double dy = handlerCollectionStack.ExtractReference();
            double dx = handlerCollectionStack.ExtractReference();
            connectAttribute.DisconnectBookmark(dx, dy, dx1, dy1, dx2, dy2);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// While eight or more values remain, six taken through ProcessMemory make one curve; the
        /// final two make a line. With 14 values: two curves, then a line.
        /// </summary>
        private void DisconnectBookmark(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            while (handlerCollectionStack.ResolveNode >= 8)
            {
                double dx1 = handlerCollectionStack.ProcessMemory();
                double dy1 = handlerCollectionStack.ProcessMemory();
                double dx2 = handlerCollectionStack.ProcessMemory();
                double dy2 = handlerCollectionStack.ProcessMemory();
                double dx3 = handlerCollectionStack.ProcessMemory();
                double dy3 = handlerCollectionStack.ProcessMemory();
                connectAttribute.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx = handlerCollectionStack.ProcessMemory();
            double dy = handlerCollectionStack.ProcessMemory();
            connectAttribute.ExtractForm(dx, dy);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// While eight or more values remain, each pair makes a line; the last six make a curve.
        /// With 10 values: two lines, then a curve.
        /// </summary>
        private void ResolvePath(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            while (handlerCollectionStack.ResolveNode >= 8)
            {
                double dx = handlerCollectionStack.ProcessMemory();
                double dy = handlerCollectionStack.ProcessMemory();
                connectAttribute.ExtractForm(dx, dy);
            }
            double dx1 = handlerCollectionStack.ProcessMemory();
            double dy1 = handlerCollectionStack.ProcessMemory();
            double dx2 = handlerCollectionStack.ProcessMemory();
            double dy2 = handlerCollectionStack.ProcessMemory();
            double dx3 = handlerCollectionStack.ProcessMemory();
            double dy3 = handlerCollectionStack.ProcessMemory();
            connectAttribute.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, dy3);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// An odd count means one leading value, used only in the first curve and then reset to 0.
        /// The rest are taken in groups of four, one curve per group, with 0 as the fifth argument.
        /// With 9 values: the leading value and two curves. Fewer than four leftover values are
        /// cleared.
        /// </summary>
        private void RemoveSolution(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dx = 0;
            if (handlerCollectionStack.ResolveNode % 2 == 1)
            {
                dx = handlerCollectionStack.ProcessMemory();
            }
            while (handlerCollectionStack.ResolveNode >= 4)
            {
                double dx1 = handlerCollectionStack.ProcessMemory();
                double dy1 = handlerCollectionStack.ProcessMemory();
                double dx2 = handlerCollectionStack.ProcessMemory();
                double dy2 = handlerCollectionStack.ProcessMemory();
                connectAttribute.DisconnectBookmark(dx, dx1, dy1, dx2, 0, dy2);
                dx = 0;
            }
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Same grouping as RemoveSolution, but the leading value goes in the second argument and
        /// the sixth argument is 0.
        /// </summary>
        private void AttachPartition(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dy = 0;
            if (handlerCollectionStack.ResolveNode % 2 == 1)
            {
                dy = handlerCollectionStack.ProcessMemory();
            }
            while (handlerCollectionStack.ResolveNode >= 4)
            {
                double dx1 = handlerCollectionStack.ProcessMemory();
                double dy1 = handlerCollectionStack.ProcessMemory();
                double dx2 = handlerCollectionStack.ProcessMemory();
                double dy2 = handlerCollectionStack.ProcessMemory();
                connectAttribute.DisconnectBookmark(dx1, dy, dy1, dx2, dy2, 0);
                dy = 0;
            }
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 30: four values in the reverse of reading order; the curve's first x and last y
        /// are 0.
        /// </summary>
        private void SelectMethod(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double last = handlerCollectionStack.ExtractReference();
            double third = handlerCollectionStack.ExtractReference();
            double second = handlerCollectionStack.ExtractReference();
            double first = handlerCollectionStack.ExtractReference();
            connectAttribute.DisconnectBookmark(0, first, second, third, last, 0); // vhcurveto
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Opcode 31: four values in the reverse of reading order; the curve's first y and last x
        /// are 0.
        /// </summary>
        private void ClonePane(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double last = handlerCollectionStack.ExtractReference();
            double third = handlerCollectionStack.ExtractReference();
            double second = handlerCollectionStack.ExtractReference();
            double first = handlerCollectionStack.ExtractReference();
            connectAttribute.DisconnectBookmark(first, 0, second, third, 0, last); // hvcurveto
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Twelve values in ProcessMemory order make two full curves; the count is not checked.
        /// </summary>
        private void DisconnectProject(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dx1 = handlerCollectionStack.ProcessMemory(); // dx1
            double dy1 = handlerCollectionStack.ProcessMemory(); // dy1
            double dx2 = handlerCollectionStack.ProcessMemory(); // dx2
            double dy2 = handlerCollectionStack.ProcessMemory(); // dy2
            double dx3 = handlerCollectionStack.ProcessMemory(); // dx3
            double dy3 = handlerCollectionStack.ProcessMemory(); // dy3
            connectAttribute.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = handlerCollectionStack.ProcessMemory(); // dx1
            dy1 = handlerCollectionStack.ProcessMemory(); // dy1
            dx2 = handlerCollectionStack.ProcessMemory(); // dx2
            dy2 = handlerCollectionStack.ProcessMemory(); // dy2
            dx3 = handlerCollectionStack.ProcessMemory(); // dx3
            dy3 = handlerCollectionStack.ProcessMemory(); // dy3
            connectAttribute.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, dy3);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Seven values in ProcessMemory order are spread over two curves, and the zeros in the two
        /// calls fill the other five coordinates.
        /// </summary>
        private void RebuildMemory(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dx1 = handlerCollectionStack.ProcessMemory();
            double dy1 = handlerCollectionStack.ProcessMemory();
            double dx2 = handlerCollectionStack.ProcessMemory();
            double dy2 = handlerCollectionStack.ProcessMemory();
            double dx3 = handlerCollectionStack.ProcessMemory();
            double dy3 = handlerCollectionStack.ProcessMemory();
            double dx4 = handlerCollectionStack.ProcessMemory();
            connectAttribute.DisconnectBookmark(dx1, 0, dy1, dx2, dy2, 0);
            connectAttribute.DisconnectBookmark(dx3, 0, dy3, 0, dx4, 0);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Eleven values. The last one lands on whichever axis has the larger total so far: dx sum
        /// 10 and dy sum -40 give |10| &lt;= |-40|, so it becomes dy6 with dx6 0; sums 50 and 5
        /// keep it as dx6.
        /// </summary>
        private void SortEmulator(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dx1 = handlerCollectionStack.ProcessMemory();
            double dy1 = handlerCollectionStack.ProcessMemory();
            double dx2 = handlerCollectionStack.ProcessMemory();
            double dy2 = handlerCollectionStack.ProcessMemory();
            double dx3 = handlerCollectionStack.ProcessMemory();
            double dy3 = handlerCollectionStack.ProcessMemory();
            double dx4 = handlerCollectionStack.ProcessMemory();
            double dy4 = handlerCollectionStack.ProcessMemory();
            double dx5 = handlerCollectionStack.ProcessMemory();
            double dy5 = handlerCollectionStack.ProcessMemory();
            double dx6, dy6;
            double fd = dx1 + dx2 + dx3 + dx4 + dx5;
            double vval = dy1 + dy2 + dy3 + dy4 + dy5;
            dx6 = handlerCollectionStack.ProcessMemory();
            dy6 = 0;
            if (Math.Abs(fd) <= Math.Abs(vval))
            {
                dy6 = dx6;
                dx6 = 0;
            }
            connectAttribute.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, dy3);
            connectAttribute.DisconnectBookmark(dx4, dy4, dx5, dy5, dx6, dy6);
            handlerCollectionStack.EnableQueue();
        }

        /// <summary>
        /// Nine values in ProcessMemory order make two curves, with 0 filling the coordinates that
        /// are not taken.
        /// </summary>
        private void CheckFunction(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            double dx1 = handlerCollectionStack.ProcessMemory(); // dx1
            double dy1 = handlerCollectionStack.ProcessMemory(); // dy1
            double dx2 = handlerCollectionStack.ProcessMemory(); // dx2
            double dy2 = handlerCollectionStack.ProcessMemory(); // dy2
            double dy3 = handlerCollectionStack.ProcessMemory(); // dy3
            double dx4 = handlerCollectionStack.ProcessMemory(); // dx4
            double dx5 = handlerCollectionStack.ProcessMemory(); // dx5
            double dy5 = handlerCollectionStack.ProcessMemory(); // dy5
            double dx6 = handlerCollectionStack.ProcessMemory(); // dx6
            connectAttribute.DisconnectBookmark(dx1, dy1, dx2, dy2, dy3, 0);
            connectAttribute.DisconnectBookmark(dx4, 0, dx5, dy5, dx6, 0);
            handlerCollectionStack.EnableQueue();
        }
        /// <summary>
        /// Opcode 9: only calls the path's ExtractReference; the operand stack is left as it is.
        /// </summary>
        private void UncheckDisk(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            connectAttribute.ExtractReference();
        }

        /// <summary>
        /// Opcode 14: makes the same path call as opcode 9.
        /// </summary>
        private void Increase(DriveInvoker handlerCollectionStack, ProjectProperties connectAttribute)
        {
            connectAttribute.ExtractReference();
        }

        /// <summary>
        /// Escape 12, 6: draws the base program, passes (c1, c2) to the path's DeletePlugin, then
        /// draws the accent program, all with the shared stacks and subroutine dictionary. The
        /// depth counter rises on entry, and at 8 or more the method returns at once. If either
        /// program is missing, nothing is drawn.
        /// </summary>
        private void RegisterControl(DriveInvoker activeEntry, DriveInvoker order, ProjectProperties connectAttribute, Dictionary<int, int> variable)
        {
            concreteEnvelope++;

            if (concreteEnvelope >= 8)
            {
                return;
            }

            byte[] subr1;
            byte[] subr2;
            double c1;
            double c2;

            ConnectProperty(activeEntry, out subr1, out subr2, out c1, out c2);

            if (subr1 != null && subr2 != null)
            {
                ReduceFunctions(subr2, 0, activeEntry, order, connectAttribute, variable);
                connectAttribute.DeletePlugin(c1, c2);
                ReduceFunctions(subr1, 0, activeEntry, order, connectAttribute, variable);
            }

            concreteEnvelope--;
        }

        /// <summary>
        /// Needs at least four values; otherwise both programs are null and c1 and c2 are 0.
        /// Surplus values are taken off through ProcessMemory until four remain (with 5 values, one
        /// is dropped). The four are then assigned in ProcessMemory order to c1, c2, v2 and v1, and
        /// the last two select programs from the token.
        /// </summary>
        private void ConnectProperty(DriveInvoker handlerCollectionStack, out byte[] subr1, out byte[] subr2, out double c1, out double c2)
        {
            int v2 = 0, v1 = 0;

            c1 = c2 = 0;

            subr1 = subr2 = null;

            if (handlerCollectionStack.ResolveNode >= 4)
            {
                while (handlerCollectionStack.ResolveNode >= 5)
                {
                    handlerCollectionStack.ProcessMemory();
                }
                c1 = handlerCollectionStack.ProcessMemory();
                c2 = handlerCollectionStack.ProcessMemory();
                v2 = (int)handlerCollectionStack.ProcessMemory();
                v1 = (int)handlerCollectionStack.ProcessMemory();
                
                subr2 = typeDeployment.DeleteBookmark(v2);
                subr1 = typeDeployment.DeleteBookmark(v1);
            }
        }

        private void BuildMethod()
        {

        }

        /// <summary>
        /// The subroutine number is the first value read, truncated to int. A number already in the
        /// dictionary is skipped, so subroutine 5 calling 5 does nothing in the inner call;
        /// removing it afterwards allows later calls. An unknown number runs nothing.
        /// </summary>
        private void ViewMemory(int activeVariable, DriveInvoker activeEntry, DriveInvoker order, ProjectProperties connectAttribute, Dictionary<int, int> variable)
        {
            int v1 = (int)activeEntry.ExtractReference();
            if (variable.ContainsKey(v1))
            {
                return;
            }
            variable[v1] = v1;
            byte[] v2 = typeDeployment.BatchBuildDrive(v1);
            if (v2 != null)
            {
                ReduceFunctions(v2, activeVariable, activeEntry, order, connectAttribute, variable);
            }
            bool v3 = variable.Remove(v1);
        }

        /// <summary>
        /// Escape 12, 16: the first value read is the othersubr number and the second is dropped. 1
        /// starts collecting flex points at index 0; 2 moves to the next slot; 3 pushes 3 onto
        /// order for a following pop. Other numbers only consume those two values.
        /// </summary>
        private void CopyForm(DriveInvoker handlerCollectionStack, DriveInvoker order, ProjectProperties connectAttribute)
        {
            int v1 = (int)handlerCollectionStack.ExtractReference();
            handlerCollectionStack.ExtractReference();
            switch (v1)
            {
                // Ends a flex. The third value is read and dropped; v2 and v3 are copied to order
                // in that order, so the following pops get v3 first.
                case 0:
                    int v2 = (int)handlerCollectionStack.ExtractReference(), v3 = (int)handlerCollectionStack.ExtractReference();
                    double dm0 = handlerCollectionStack.ExtractReference();
                    // Drawn only with exactly seven points: the first curve starts at point 0 plus
                    // point 1 and continues with points 2 and 3, and the second uses points 4 to
                    // 6. The flag and index are reset either way.
                    if (lockID == 7)
                    {
                        double dm1 = lockCount[0].X, dm2 = lockCount[0].Y;
                        double dm3 = dm1 + lockCount[1].X, dm4 = dm2 + lockCount[1].Y;
                        double dm5 = lockCount[2].X, dm6 = lockCount[2].Y;
                        double dm7 = lockCount[3].X, dm8 = lockCount[3].Y;
                        connectAttribute.DisconnectBookmark(dm3, dm4, dm5, dm6, dm7, dm8);
                        dm3 = lockCount[4].X; dm4 = lockCount[4].Y;
                        dm5 = lockCount[5].X; dm6 = lockCount[5].Y;
                        dm7 = lockCount[6].X; dm8 = lockCount[6].Y;
                        connectAttribute.DisconnectBookmark(dm3, dm4, dm5, dm6, dm7, dm8);
                    }
                    cancelCollection = false;
                    lockID = 0;
                    order.ProcessReference(v2);
                    order.ProcessReference(v3);
                    break;
                case 1:
                    cancelCollection = true;
                    lockID = 0;
                    break;
                case 2:
                    ++lockID;
                    break;
                case 3:
                    order.ProcessReference(3);
                    break;
            }
        }

        /// <summary>
        /// Escape 12, 17: moves one value from order to the operand stack, or pushes 0 when order
        /// is empty.
        /// </summary>
        private void EnableAssembly(DriveInvoker activeEntry, DriveInvoker order)
        {
            if (order.ResolveNode > 0)
            {
                double v = order.ExtractReference();
                activeEntry.ProcessReference(v);
            }
            else
            {
                activeEntry.ProcessReference(0);
            }
        }

        /// <summary>
        /// Pushes 1 when both values read are nonzero, otherwise 0.
        /// </summary>
        private void DetachLine(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            if (activeEntry.ExtractReference() != 0 && v2 != 0)
            {
                activeEntry.ProcessReference(1);
            }
            else
            {
                activeEntry.ProcessReference(0);
            }
        }

        /// <summary>
        /// Pushes 1 when either value read is nonzero, otherwise 0.
        /// </summary>
        private void EnableAddin(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            if (activeEntry.ExtractReference() != 0 || v2 != 0)
            {
                activeEntry.ProcessReference(1);
            }
            else
            {
                activeEntry.ProcessReference(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a 0 value, and 0 for any other value.
        /// </summary>
        private void InsertProcess(DriveInvoker activeEntry)
        {
            if (activeEntry.ExtractReference() != 0)
            {
                activeEntry.ProcessReference(0);
            }
            else
            {
                activeEntry.ProcessReference(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values read are equal, otherwise 0.
        /// </summary>
        private void DisableRegistry(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            if (activeEntry.ExtractReference() == v2)
            {
                // equal
                activeEntry.ProcessReference(1);
            }
            else
            {
                activeEntry.ProcessReference(0);
            }
        }

        /// <summary>
        /// Reads four values into v2, v1, v and v4, in that order, and pushes v4 when v1 &lt;= v2,
        /// otherwise v. Reading 5, 3, 20, 10 pushes 10; reading 5, 6, 20, 10 pushes 20.
        /// </summary>
        private void FreeReference(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            double v = activeEntry.ExtractReference();
            double v4 = activeEntry.ExtractReference();
            if (v1 <= v2)
            {
                activeEntry.ProcessReference(v4);
            }
            else
            {
                activeEntry.ProcessReference(v);
            }
        }

        /// <summary>
        /// The first value read is the index, truncated to int, and the second is the value. It is
        /// stored in the 64-cell field array only when the index is 0 to 63, and nothing is pushed.
        /// </summary>
        private void SaveXmlFile(DriveInvoker activeEntry)
        {
            int v = (int)activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            if (v >= 0 && v < handlerCollectionStack.Length)
            {
                handlerCollectionStack[v] = v1;
            }
        }

        /// <summary>
        /// Pushes the stored cell for an index of 0 to 63; any other index pushes nothing, so the
        /// stack shrinks by one. Cells never written hold 0.
        /// </summary>
        private void ConnectSelection(DriveInvoker activeEntry)
        {
            int v = (int)activeEntry.ExtractReference();
            if (v >= 0 && v < handlerCollectionStack.Length)
            {
                activeEntry.ProcessReference(handlerCollectionStack[v]);
            }
        }

        /// <summary>
        /// Pushes the absolute value of the value read.
        /// </summary>
        private void UncheckComponent(DriveInvoker activeEntry)
        {
            double v = activeEntry.ExtractReference();
            activeEntry.ProcessReference(Math.Abs(v));
        }

        /// <summary>
        /// Pushes the sum of the two values read.
        /// </summary>
        private void FindWindow(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            activeEntry.ProcessReference(v1 + v2);
        }

        /// <summary>
        /// Subtracts the first value read from the second: reading 3 then 7 pushes 4.
        /// </summary>
        private void ListTemplate(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            activeEntry.ProcessReference(v1 - v2);
        }

        /// <summary>
        /// Divides the second value read by the first: reading 4 then 10 pushes 2.5. A zero divisor
        /// pushes 0.
        /// </summary>
        private void BuildConnection(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            if (v2 == 0)
            {
                activeEntry.ProcessReference(0);
            }
            else
            {
                activeEntry.ProcessReference(v1 / v2);
            }
        }

        /// <summary>
        /// Pushes the value read with its sign flipped.
        /// </summary>
        private void ConnectToolbox(DriveInvoker activeEntry)
        {
            double v = activeEntry.ExtractReference();
            activeEntry.ProcessReference(-v);
        }

        /// <summary>
        /// NextDouble lies in [0, 1) and is narrowed to float; 0 is replaced by 1, so the pushed
        /// value lies in (0, 1].
        /// </summary>
        private void ChangePlugin(DriveInvoker activeEntry)
        {
            Random r = new Random();
            float v = (float)r.NextDouble();
            if (v == 0)
            {
                v = 1;
            }
            activeEntry.ProcessReference(v);
        }

        /// <summary>
        /// Pushes the product of the two values read.
        /// </summary>
        private void IncreaseActivator(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            activeEntry.ProcessReference(v1 * v2);
        }

        /// <summary>
        /// Negative input is treated as 0, and the root is narrowed to float before it is pushed; 2
        /// gives about 1.4142135.
        /// </summary>
        private void HideStore(DriveInvoker activeEntry)
        {
            double v = activeEntry.ExtractReference();
            if (v < 0)
            {
                v = 0;
            }
            activeEntry.ProcessReference((float)Math.Sqrt(v));
        }

        /// <summary>
        /// Discards one value.
        /// </summary>
        private void EditForm(DriveInvoker activeEntry)
        {
            double v = activeEntry.ExtractReference();
        }

        /// <summary>
        /// Swaps the top two values: a stack ending a, b ends b, a.
        /// </summary>
        private void ShowServer(DriveInvoker activeEntry)
        {
            double v2 = activeEntry.ExtractReference();
            double v1 = activeEntry.ExtractReference();
            activeEntry.ProcessReference(v2);
            activeEntry.ProcessReference(v1);
        }

        /// <summary>
        /// Copies the element that many places below the top, counting 0 as the top once the index
        /// is taken off; an out-of-range index becomes 0 and duplicates the top. Stack a, b, c, 1
        /// becomes a, b, c, b.
        /// </summary>
        private void EditControl(DriveInvoker activeEntry)
        {
            int v = (int)activeEntry.ExtractReference();
            if (v < 0 || v >= activeEntry.ResolveNode)
            {
                v = 0;
            }
            activeEntry.ProcessReference(activeEntry[activeEntry.ResolveNode - v - 1]);
        }

        /// <summary>
        /// The first value read is the shift amount and the second is the count; both go to the
        /// stack's UnregisterBitmap only when the count is positive. Otherwise both values are just
        /// gone.
        /// </summary>
        private void CloseMenuItem(DriveInvoker activeEntry)
        {
            int v = (int)activeEntry.ExtractReference(), n = (int)activeEntry.ExtractReference();
            if (n > 0)
            {
                activeEntry.UnregisterBitmap(n, v);
            }
        }

        /// <summary>
        /// Pushes whatever the stack's RebuildStore returns back onto the same stack.
        /// </summary>
        private void QuoteWindow(DriveInvoker activeEntry)
        {
            activeEntry.ProcessReference(activeEntry.RebuildStore());
        }
    }
}
