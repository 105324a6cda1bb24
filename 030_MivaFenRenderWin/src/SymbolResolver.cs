/*
 * Interprets Type 2 CharString bytes for one glyph and turns them into an outline. NavigateDomain
 * maps the glyph index, fetches the glyph's bytes from the ClientSettings object and runs them
 * through the DisconnectMethod loop, then applies a font matrix and stores the finished path in a
 * new GlyphDefinition. The loop decodes operand bytes onto a DatabaseManager operand stack and
 * dispatches each operator to a private handler: path operators send relative moves, lines and
 * curves to the ExtensibleGraphicPath, hint operators only count stems, and arithmetic operators
 * rewrite the stack. callsubr, callgsubr and the accented form of endchar re-enter the loop
 * recursively on the same stack, stem counter and path, bounded by subroutineDepth and
 * accentComponentActive. The array behind put and get is a field, so its values carry over between
 * glyphs decoded by the same instance.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win {
    ///<summary>Executes Type 2 CharStrings and returns the corresponding glyph definition.</summary>
    internal class SymbolResolver {
        /// <summary>Constructs an instance of the SymbolResolver class.</summary>
        /// <param name="clientSettings">ClientSettings object used to obtain subroutine byte data.</param>
        internal SymbolResolver(ClientSettings clientSettings) {
            // Every byte array, subroutine lookup and matrix used below comes from this settings
            // object, which is kept for the resolver's lifetime.
            activeMenu = clientSettings;
            valueManager = new byte[32];
            // Backing store for the put and get operators: 64 slots, and both operators ignore
            // indices outside 0 to 63. It is created only here, so stored entries survive from one
            // glyph to the next.
            splitOrientation = new double[64];
        }

        /// <summary>Executes the specified text of CharString.</summary>
        /// <param name="charStringItemNum">The index of the CharStrings element in a CharStrings index.</param>
        /// <param name="extensiblePath">A path that will contain the glyph outlines calculated from executed char string data.</param>
        internal GlyphDefinition NavigateDomain(int charStringItemNum, ExtensibleGraphicPath extensiblePath) {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            // Two lookup modes. When both conditions hold, a nonzero index is first remapped
            // through DetachForm and index 0 is used as is; otherwise the index is checked against
            // CheckPage. Either failure returns an empty GlyphDefinition without touching the
            // path.
            if (activeMenu.SaveGroup.currentQuery != 0xFFFF
                && activeMenu.DetachForm.firstId != null) {
                if (charStringItemNum != 0) {
                    charStringItemNum = activeMenu.DetachForm.DisconnectMethod((ushort)charStringItemNum);
                    // A remapped result of 0 is treated as no glyph, and the empty definition is
                    // returned.
                    if (charStringItemNum == 0) return glyphDefinition;
                }
            }
            else if (charStringItemNum >= activeMenu.CheckPage) return glyphDefinition;
            // A null byte array also yields the empty definition, and the path is left untouched.
            byte[] charStringData = activeMenu.ListMemory(charStringItemNum);
            if (charStringData != null) {
                // This length is passed on as the loop's int argument, which only reaches the
                // callsubr lookup; the loop itself stops at the array's own Length.
                int charStringDataLength = activeMenu.ShowMemory(charStringItemNum);
                // Stem count shared by all nested executions for this glyph; hintmask and cntrmask
                // use it to size their mask bytes.
                int nStems = 0;
                // A fresh operand stack for each glyph, shared by every subroutine and accent
                // component that this glyph calls.
                DatabaseManager stack = new DatabaseManager();
                // AddRegistry is called on the path before any operator draws into it.
                extensiblePath.AddRegistry();
                try {
                    // Any exception during execution, such as a read past the end of truncated
                    // data, lands in the empty catch below. The glyph is then returned without an
                    // outline instead of the error reaching the caller.
                    DisconnectMethod(charStringData, charStringDataLength, stack, ref nStems, extensiblePath);
                    // The matrix starts as the one on SaveGroup. The first FindRegistry entry
                    // replaces or refines it, but only when that entry has its own matrix.
                    PdfMatrix extensibleMatrix = activeMenu.SaveGroup.urlMap;
                    if (activeMenu.FindRegistry != null) {
                        if (activeMenu.FindRegistry.Count > 0) {
                            FormCollection tempTestMatrix = activeMenu.FindRegistry[0];
                            if (tempTestMatrix != null && tempTestMatrix.urlMap != null) {
                                // With keywordsCount set, a new PdfMatrix is built from the base
                                // matrix and multiplied by the entry's matrix, so the
                                // multiplication is applied to that new object rather than to
                                // SaveGroup.urlMap. Otherwise the entry's matrix is used alone.
                                if (activeMenu.SaveGroup.keywordsCount) {
                                    extensibleMatrix = new PdfMatrix(extensibleMatrix);
                                    extensibleMatrix.Multiply(tempTestMatrix.urlMap);
                                }
                                else {
                                    extensibleMatrix = tempTestMatrix.urlMap;
                                }
                            }
                        }
                    }
                    PdfMatrix retVal = new PdfMatrix(extensibleMatrix);
                    // The path gets the matrix only after every operator has run; the result of
                    // EditAssistant is what the glyph keeps.
                    extensiblePath.BatchBuild(retVal);
                    glyphDefinition.AllocateConnection.Add(extensiblePath.EditAssistant());
                }
                catch { }
            }

            // Reached both on success and after a swallowed exception. The two cases differ only
            // in whether AllocateConnection received an entry.
            return glyphDefinition;
        }

        //Executes the Type 2 CharString.
        void DisconnectMethod(byte[] charStringData, int charStringItemNum, DatabaseManager stackManager, ref int nStems, ExtensibleGraphicPath extensiblePath) {
            // Stays true until some operator actually removes a leading width. It is local, so
            // each subroutine or accent component starts with its own width check.
            bool firstStack = true;
            int numBytesRead = 0;
            double tempNum = 0;
            for (int charStringPos = 0; charStringPos < charStringData.Length; charStringPos++) {
                numBytesRead = charStringData[charStringPos];
                // One-byte operand with the value byte minus 139: byte 32 gives -107, byte 139
                // gives 0 and byte 246 gives 107.
                if (numBytesRead >= 32 && numBytesRead <= 246) {
                    tempNum = numBytesRead - 139;
                    stackManager.QuoteNode(tempNum);
                }
                else if (numBytesRead >= 247 && numBytesRead <= 250) {
                    int b1 = charStringData[charStringPos + 1];
                    // Two-byte positive operand, (b0 - 247) * 256 + b1 + 108: bytes 247 0 give
                    // 108, and bytes 250 255 give 3 * 256 + 255 + 108 = 1131.
                    tempNum = (numBytesRead - 247) * 256 + b1 + 108;
                    stackManager.QuoteNode(tempNum);
                    // Skips b1, so the loop's own increment lands on the next token.
                    charStringPos++;
                }
                else if (numBytesRead >= 251 && numBytesRead <= 254) {
                    int b1 = charStringData[charStringPos + 1];
                    // Two-byte negative operand, the mirror of the case above: bytes 251 0 give
                    // -108, and bytes 254 255 give -1131.
                    tempNum = -(numBytesRead - 251) * 256 - b1 - 108;
                    stackManager.QuoteNode(tempNum);
                    charStringPos++;
                }
                else {
                    // Operator bytes. Codes 2, 9, 13, 15, 16 and 17 and return (11) do nothing, so
                    // a subroutine runs until the end of its byte array rather than stopping at
                    // return.
                    switch (numBytesRead) {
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
                            // 16.16 fixed operand over four bytes: a signed high word plus the low
                            // word as a fraction. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5,
                            // and bytes FF FF 80 00 give -1 + 0.5 = -0.5.
                            short upperWordPart = (short)(charStringData[charStringPos + 1] << 8 | charStringData[charStringPos + 2]);
                            int lowerWordPart = charStringData[charStringPos + 3] << 8 | charStringData[charStringPos + 4];
                            // The short plus the float fraction is summed in float and only then
                            // widened to double, so the pushed value has float precision.
                            tempNum = upperWordPart + (lowerWordPart / (float)65536);
                            stackManager.QuoteNode(tempNum);
                            charStringPos += 4;
                            continue;
                        case 28:
                            // shortint: the next two bytes form a signed 16-bit value, so bytes FF
                            // FE push -2 and bytes 01 00 push 256.
                            tempNum = (short)(charStringData[charStringPos + 1] << 8 | charStringData[charStringPos + 2]);
                            stackManager.QuoteNode(tempNum);
                            charStringPos += 2;
                            continue;
                        case 1:
                            // hstem: only counts stem pairs; the hint coordinates themselves are
                            // dropped.
                            QuoteNode(stackManager, ref nStems, ref firstStack);
                            continue;
                        case 3:
                            // vstem, counted the same way as hstem.
                            QuoteVector(stackManager, ref nStems, ref firstStack);
                            continue;
                        case 4:
                            // vmoveto.
                            BatchBuildTextFile(stackManager, extensiblePath, ref firstStack);
                            continue;
                        case 5:
                            // rlineto.
                            PrintProject(stackManager, extensiblePath);
                            continue;
                        case 6:
                            // hlineto.
                            AddRegistry(stackManager, extensiblePath);
                            continue;
                        case 7:
                            // vlineto.
                            AttachPartition(stackManager, extensiblePath);
                            continue;
                        case 8:
                            // rrcurveto.
                            OpenTextFile(stackManager, extensiblePath);
                            continue;
                        case 10:
                            // callsubr.
                            EditAssistant(charStringItemNum, stackManager, ref nStems, extensiblePath);
                            continue;
                        case 12:
                            // Escape operator: the second byte selects the operation, and
                            // sub-codes not listed leave the stack unchanged.
                            switch (charStringData[charStringPos + 1]) {
                                case 3:
                                    LoadProcess(stackManager);
                                    break;
                                case 4:
                                    EditPane(stackManager);
                                    break;
                                case 5:
                                    JoinServer(stackManager);
                                    break;
                                case 9:
                                    CleanLine(stackManager);
                                    break;
                                case 10:
                                    UncheckSolution(stackManager);
                                    break;
                                case 11:
                                    DisconnectResource(stackManager);
                                    break;
                                case 12:
                                    UpdateView(stackManager);
                                    break;
                                case 14:
                                    FormatFunction(stackManager);
                                    break;
                                case 15:
                                    ExtractOutline(stackManager);
                                    break;
                                case 18:
                                    SelectTextFile(stackManager);
                                    break;
                                case 20:
                                    PrintRegistry(stackManager);
                                    break;
                                case 21:
                                    RemovePackage(stackManager);
                                    break;
                                case 22:
                                    SaveDockingPane(stackManager);
                                    break;
                                case 23:
                                    ExitRegistry(stackManager);
                                    break;
                                case 24:
                                    DeployPath(stackManager);
                                    break;
                                case 26:
                                    UncheckDialog(stackManager);
                                    break;
                                case 27:
                                    ViewConfig(stackManager);
                                    break;
                                case 28:
                                    OrderCommand(stackManager);
                                    break;
                                case 29:
                                    UpdatePlugin(stackManager);
                                    break;
                                case 30:
                                    ProcessStream(stackManager);
                                    break;
                                case 34:
                                    QuoteOptions(stackManager, extensiblePath);
                                    break;
                                case 35:
                                    FreeAction(stackManager, extensiblePath);
                                    break;
                                case 36:
                                    BatchBuildForm(stackManager, extensiblePath);
                                    break;
                                case 37:
                                    RebuildBookmark(stackManager, extensiblePath);
                                    break;
                            }
                            // Consumes the sub-code byte whether or not it was recognised.
                            charStringPos++;
                            continue;
                        case 14:
                            // endchar. With four or more operands it draws an accented pair of
                            // components. It does not end the loop, so any bytes after it are
                            // still read.
                            CloneTreeNode(charStringItemNum, stackManager, ref nStems, extensiblePath);
                            continue;
                        case 18:
                            // hstemhm, counted exactly like hstem.
                            QuoteNode(stackManager, ref nStems, ref firstStack);
                            continue;
                        case 19:
                            // hintmask: the handler returns the number of mask bytes, and they are
                            // skipped so they are not read as operators.
                            charStringPos += UncheckMemory(stackManager, ref nStems, ref firstStack);
                            break;
                        case 20:
                            // cntrmask, with the same mask skipping as hintmask.
                            charStringPos += BatchBuild(stackManager, ref nStems, ref firstStack);
                            break;
                        case 21:
                            // rmoveto.
                            AllocateDirectory(stackManager, extensiblePath, ref firstStack);
                            break;
                        case 22:
                            // hmoveto.
                            CleanDeployment(stackManager, extensiblePath, ref firstStack);
                            break;
                        case 23:
                            // vstemhm.
                            QuoteVector(stackManager, ref nStems, ref firstStack);
                            break;
                        case 24:
                            // rcurveline.
                            PublishSymbol(stackManager, extensiblePath);
                            break;
                        case 25:
                            // rlinecurve.
                            RegisterSymbol(stackManager, extensiblePath);
                            break;
                        case 26:
                            // vvcurveto.
                            ClearMenuItem(stackManager, extensiblePath);
                            break;
                        case 27:
                            // hhcurveto.
                            OrderDatabase(stackManager, extensiblePath);
                            break;
                        case 29:
                            // callgsubr.
                            UpdateDatabase(charStringItemNum, stackManager, ref nStems, extensiblePath);
                            break;
                        case 30:
                            // vhcurveto.
                            FindAspect(stackManager, extensiblePath);
                            break;
                        case 31:
                            // hvcurveto.
                            ResolvePartition(stackManager, extensiblePath);
                            break;
                    }

                    continue;
                }
            }
        }

        /// <summary>
        /// hstem and hstemhm. An odd operand count on the first such operator means a leading
        /// width, which is removed first. Each remaining pair adds one to nStems: 5 operands drop
        /// the width and count 2 stems.
        /// </summary>
        void QuoteNode(DatabaseManager stackManager, ref int nStems, ref bool firstStack) {
            if (firstStack && stackManager.DisconnectMethod % 2 == 1){
                stackManager.BatchBuild();
                firstStack = false;
            }

            // Pops two operands per pass and discards the values; only the running count matters,
            // because it later sets the mask lengths.
            while(stackManager.DisconnectMethod > 0) {
                nStems++;
                double y = stackManager.UncheckMemory();
                double x = stackManager.UncheckMemory();
            }
        }

        /// <summary>
        /// vstem and vstemhm, and also the implicit vstem before a mask, with the same width rule
        /// and stem counting as QuoteNode.
        /// </summary>
        void QuoteVector(DatabaseManager stackManager, ref int nStems, ref bool firstStack) {
            if (firstStack && stackManager.DisconnectMethod % 2 == 1) {
                stackManager.BatchBuild();
                firstStack = false;
            }

            while (stackManager.DisconnectMethod > 0) {
                nStems++;
                double y = stackManager.UncheckMemory();
                double x = stackManager.UncheckMemory();
            }
        }

        /// <summary>
        /// hintmask. Operands still on the stack are an implicit vstem and are counted first. The
        /// mask has one bit per stem rounded up to whole bytes, ((nStems - 1) / 8) + 1, so 8 stems
        /// take 1 byte and 9 stems take 2; with no stems the length is 0.
        /// </summary>
        int UncheckMemory(DatabaseManager stackManager, ref int nStems, ref bool firstStack) {
            int skipBytes = 0;

            if (stackManager.DisconnectMethod > 0)
                QuoteVector(stackManager, ref nStems, ref firstStack);

            if (nStems > 0)
                skipBytes = ((nStems - 1) / 8) + 1;

            // The stack is cleared after the mask, as for the other stack-clearing operators.
            stackManager.AllocateDirectory();

            return skipBytes;
        }

        /// <summary>
        /// cntrmask: the same implicit stem counting, mask length and stack clear as the hintmask
        /// handler above, applied to opcode 20.
        /// </summary>
        int BatchBuild(DatabaseManager stackManager, ref int nStems, ref bool firstStack) {
            int skipBytes = 0;

            if (stackManager.DisconnectMethod > 0)
                QuoteVector(stackManager, ref nStems, ref firstStack);

            if (nStems > 0)
                skipBytes = ((nStems - 1) / 8) + 1;

            stackManager.AllocateDirectory();

            return skipBytes;
        }

        /// <summary>
        /// rmoveto. With a width present the count is 3, so an odd count on the first clearing
        /// operator removes the width before dx and dy are read.
        /// </summary>
        void AllocateDirectory(DatabaseManager stack, ExtensibleGraphicPath extensiblePath, ref bool firstStack) {
            if (firstStack && stack.DisconnectMethod % 2 == 1) {                
                double dummy = stack.BatchBuild();     
                firstStack = false;
            }

            double dx = stack.BatchBuild();
            double dy = stack.BatchBuild();
            extensiblePath.FindAspect(dx, dy);
            stack.AllocateDirectory();
        }

        void CleanDeployment(DatabaseManager stack, ExtensibleGraphicPath extensiblePath, ref bool firstStack) {
            // hmoveto takes one argument, so an even count (for example 2) is what signals a
            // leading width here.
            if (firstStack && stack.DisconnectMethod % 2 == 0) {
                double dummy = stack.BatchBuild();
                firstStack = false;
            }

            double dx = stack.BatchBuild();
            extensiblePath.FindAspect(dx, 0);
            stack.AllocateDirectory();
        }

        void BatchBuildTextFile(DatabaseManager stack, ExtensibleGraphicPath extensiblePath, ref bool firstStack) {
            // vmoveto: the same even-count width rule as hmoveto, with the single argument used as
            // dy.
            if (firstStack && stack.DisconnectMethod % 2 == 0) {
                double dummy = stack.BatchBuild();    
                firstStack = false;
            }

            double dy = stack.BatchBuild();
            extensiblePath.FindAspect(0, dy);
            stack.AllocateDirectory();
        }

        /// <summary>
        /// rlineto: one line per dx,dy pair. An odd leftover operand is discarded by the final
        /// clear.
        /// </summary>
        void PrintProject(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            while (stack.DisconnectMethod >= 2) {
                double dx2 = stack.BatchBuild();
                double dy2 = stack.BatchBuild();
                extensiblePath.FreeAction(dx2, dy2);
            }

            stack.AllocateDirectory();
        }

        /// <summary>
        /// hlineto: lines alternate horizontal and vertical, starting horizontal. With an odd count
        /// the first line stands alone and the rest come in vertical-then-horizontal pairs, so 3
        /// operands give h, v, h; an even count gives h, v pairs. The loops empty the stack, so no
        /// clear follows.
        /// </summary>
        void AddRegistry(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            if (stack.DisconnectMethod % 2 == 1) {
                double dx1 = stack.BatchBuild();
                extensiblePath.FreeAction(dx1, 0);

                while (stack.DisconnectMethod > 0) {
                    double dy1 = stack.BatchBuild();
                    extensiblePath.FreeAction(0, dy1);
                    dx1 = stack.BatchBuild();
                    extensiblePath.FreeAction(dx1, 0);
                }
            }
            else {
                while (stack.DisconnectMethod > 0) {
                    double dx1 = stack.BatchBuild();
                    extensiblePath.FreeAction(dx1, 0);
                    double dy1 = stack.BatchBuild();
                    extensiblePath.FreeAction(0, dy1);
                }
            }
        }

        /// <summary>
        /// vlineto: the mirror of hlineto, starting with a vertical line; 3 operands give v, h, v.
        /// </summary>
        void AttachPartition(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            if (stack.DisconnectMethod % 2 == 1) {
                double dy1 = stack.BatchBuild();
                extensiblePath.FreeAction(0, dy1);

                while (stack.DisconnectMethod > 0) {
                    double dx1 = stack.BatchBuild();
                    extensiblePath.FreeAction(dx1, 0);
                    dy1 = stack.BatchBuild();
                    extensiblePath.FreeAction(0, dy1);
                }
            }
            else {
                while (stack.DisconnectMethod > 0) {
                    double dy1 = stack.BatchBuild();
                    extensiblePath.FreeAction(0, dy1);
                    double dx1 = stack.BatchBuild();
                    extensiblePath.FreeAction(dx1, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: six operands per curve. Operands left over when fewer than six remain are
        /// dropped by the clear.
        /// </summary>
        void OpenTextFile(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            while (stack.DisconnectMethod >= 6) {
                double dx1 = stack.BatchBuild();
                double dy1 = stack.BatchBuild();
                double dx2 = stack.BatchBuild();
                double dy2 = stack.BatchBuild();
                double dx3 = stack.BatchBuild();
                double dy3 = stack.BatchBuild();
                extensiblePath.CloneTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            stack.AllocateDirectory();
        }

        /// <summary>
        /// rcurveline: draws curves while at least eight operands remain, then one line from the
        /// last two; 14 operands give two curves and a line.
        /// </summary>
        void PublishSymbol(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            while (stack.DisconnectMethod >= 8) {
                double dx1 = stack.BatchBuild();
                double dy1 = stack.BatchBuild();
                double dx2 = stack.BatchBuild();
                double dy2 = stack.BatchBuild();
                double dx3 = stack.BatchBuild();
                double dy3 = stack.BatchBuild();
                extensiblePath.CloneTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = stack.BatchBuild();
            double dy = stack.BatchBuild();
            extensiblePath.FreeAction(dx, dy);
            stack.AllocateDirectory();
        }

        /// <summary>
        /// rlinecurve: draws lines while at least eight operands remain, then one curve from the
        /// last six. For 10 operands the count goes 10, 8, 6, giving two lines and then the curve.
        /// </summary>
        void RegisterSymbol(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            while (stack.DisconnectMethod >= 8) {
                double dx1 = stack.BatchBuild();
                double dy1 = stack.BatchBuild();
                extensiblePath.FreeAction(dx1, dy1);
            }

            double dx2 = stack.BatchBuild();
            double dy2 = stack.BatchBuild();
            double dx3 = stack.BatchBuild();
            double dy3 = stack.BatchBuild();
            double dx4 = stack.BatchBuild();
            double dy4 = stack.BatchBuild();
            extensiblePath.CloneTreeNode(dx2, dy2, dx3, dy3, dx4, dy4);
            stack.AllocateDirectory();
        }

        /// <summary>
        /// vvcurveto: each curve starts and ends vertically. With an odd count, the extra first
        /// operand becomes the first curve's starting x and is then reset to 0; 9 operands give
        /// that x plus two four-operand curves.
        /// </summary>
        void ClearMenuItem(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            double dx5 = 0;
            if (stack.DisconnectMethod % 2 == 1) {
                dx5 = stack.BatchBuild();
            }

            while (stack.DisconnectMethod >= 4) {
                double dy1 = stack.BatchBuild();
                double dx2 = stack.BatchBuild();
                double dy2 = stack.BatchBuild();
                double dy3 = stack.BatchBuild();
                extensiblePath.CloneTreeNode(dx5, dy1, dx2, dy2, 0, dy3);
                dx5 = 0;
            }

            stack.AllocateDirectory();
        }

        /// <summary>
        /// hhcurveto: each curve starts and ends horizontally. With an odd count, the extra first
        /// operand becomes the first curve's starting y.
        /// </summary>
        void OrderDatabase(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            double dy5 = 0;
            if (stack.DisconnectMethod % 2 == 1) {
                dy5 = stack.BatchBuild();
            }

            while (stack.DisconnectMethod >= 4) {
                double dx1 = stack.BatchBuild();
                double dx2 = stack.BatchBuild();
                double dy2 = stack.BatchBuild();
                double dx3 = stack.BatchBuild();
                extensiblePath.CloneTreeNode(dx1, dy5, dx2, dy2, dx3, 0);
                dy5 = 0;
            }

            stack.AllocateDirectory();
        }

        /// <summary>
        /// vhcurveto: curves alternate between a vertical start and a horizontal start. Counts of
        /// 4, 5, 12, 13 and so on begin with a single vertical-start curve and then pairs; counts
        /// of 8, 9, 16, 17 and so on use pairs only. Any other count draws nothing and is cleared.
        /// </summary>
        void FindAspect(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            int mod = stack.DisconnectMethod;
            // In C# the remainder keeps the sign of mod, so counts below 4 give negative
            // remainders and fall through to the second test.
            if ((mod - 4) % 8 == 0 || (mod - 4) % 8 == 1) {
                double dx6 = 0;
                // When exactly five operands remain, the last one is an extra final coordinate,
                // popped from the top with UncheckMemory before the four curve operands are read.
                // For 13 operands this check is skipped, one curve leaves 9, the next leaves 5,
                // and only then is the extra value popped.
                if (stack.DisconnectMethod == 5) {
                    dx6 = stack.UncheckMemory();
                }

                // Arguments are evaluated left to right, so the four BatchBuild reads fill their
                // slots in operand order.
                extensiblePath.CloneTreeNode(0, stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), dx6);

                while (stack.DisconnectMethod >= 8) {
                    extensiblePath.CloneTreeNode(stack.BatchBuild(), 0, stack.BatchBuild(), stack.BatchBuild(), 0, stack.BatchBuild());
                    dx6 = stack.DisconnectMethod == 5 ? stack.UncheckMemory() : 0;
                    extensiblePath.CloneTreeNode(0, stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), dx6);
                }
            }
            else if (mod % 8 == 0 || mod % 8 == 1) {
                // Pairs-only layout: a vertical-start curve, then a horizontal-start curve whose
                // fifth slot takes the extra value when five operands remain. 9 operands are used
                // as 4, then the extra, then 4.
                while (stack.DisconnectMethod >= 8) {
                    extensiblePath.CloneTreeNode(0, stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), 0);
                    double dx6 = stack.DisconnectMethod == 5 ? stack.UncheckMemory() : 0;
                    extensiblePath.CloneTreeNode(stack.BatchBuild(), 0, stack.BatchBuild(), stack.BatchBuild(), dx6, stack.BatchBuild());
                }
            }

            stack.AllocateDirectory();
        }

        /// <summary>
        /// hvcurveto: the same count rules and layouts as vhcurveto, but each sequence starts with
        /// a horizontal-start curve.
        /// </summary>
        void ResolvePartition(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            int mod = stack.DisconnectMethod;
            if ((mod - 4) % 8 == 0 || (mod - 4) % 8 == 1) {
                double dx6 = 0;
                if (stack.DisconnectMethod == 5) {
                    dx6 = stack.UncheckMemory();
                }

                extensiblePath.CloneTreeNode(stack.BatchBuild(), 0, stack.BatchBuild(), stack.BatchBuild(), dx6, stack.BatchBuild());

                while (stack.DisconnectMethod >= 8) {
                    extensiblePath.CloneTreeNode(0, stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), 0);
                    dx6 = stack.DisconnectMethod == 5 ? stack.UncheckMemory() : 0;
                    extensiblePath.CloneTreeNode(stack.BatchBuild(), 0, stack.BatchBuild(), stack.BatchBuild(), dx6, stack.BatchBuild());
                }
            }
            else if (mod % 8 == 0 || mod % 8 == 1) {
                while (stack.DisconnectMethod >= 8) {
                    extensiblePath.CloneTreeNode(stack.BatchBuild(), 0, stack.BatchBuild(), stack.BatchBuild(), 0, stack.BatchBuild());
                    double dx6 = stack.DisconnectMethod == 5 ? stack.UncheckMemory() : 0;
                    extensiblePath.CloneTreeNode(0, stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), stack.BatchBuild(), dx6);
                }
            }

            stack.AllocateDirectory();
        }

        /// <summary>
        /// flex: two curves from twelve operands. The flex depth that follows is never read and is
        /// removed by the clear.
        /// </summary>
        void FreeAction(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            double dx1 = stack.BatchBuild();
            double dy1 = stack.BatchBuild();
            double dx2 = stack.BatchBuild();
            double dy2 = stack.BatchBuild();
            double dx3 = stack.BatchBuild();
            double dy3 = stack.BatchBuild();
            extensiblePath.CloneTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.BatchBuild();
            dy1 = stack.BatchBuild();
            dx2 = stack.BatchBuild();
            dy2 = stack.BatchBuild();
            dx3 = stack.BatchBuild();
            dy3 = stack.BatchBuild();
            extensiblePath.CloneTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.AllocateDirectory();
        }

        /// <summary>
        /// hflex: seven operands for two curves. The only vertical movement is the third operand,
        /// applied in the first curve and negated in the second, so the end point is back at the
        /// start height.
        /// </summary>
        void QuoteOptions(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            double dx1 = stack.BatchBuild();
            double dy1 = stack.BatchBuild();
            double dy2 = stack.BatchBuild();
            double dx2 = stack.BatchBuild();
            double dx3 = stack.BatchBuild();
            double dx4 = stack.BatchBuild();
            double dx5 = stack.BatchBuild();
            extensiblePath.CloneTreeNode(dx1, 0, dy1, dy2, dx2, 0);
            extensiblePath.CloneTreeNode(dx3, 0, dx4, -dy2, dx5, 0);
            stack.AllocateDirectory();
        }

        /// <summary>
        /// flex1: the first ten operands are five dx,dy pairs. The eleventh becomes dx or dy of the
        /// last point, depending on which summed offset has the larger magnitude, and the other
        /// coordinate cancels its sum. Sums x = 100 and y = 10 give a last point of (d6, -10); sums
        /// x = 10 and y = 100 give (-10, d6).
        /// </summary>
        void RebuildBookmark(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            double dx1 = stack.BatchBuild();
            double dy1 = stack.BatchBuild();
            double dx2 = stack.BatchBuild();
            double dy2 = stack.BatchBuild();
            double dx3 = stack.BatchBuild();
            double dy3 = stack.BatchBuild();
            double dx4 = stack.BatchBuild();
            double dy4 = stack.BatchBuild();
            double dx5 = stack.BatchBuild();
            double dy5 = stack.BatchBuild();
            double xAbs = dx1 + dx2 + dx3 + dx4 + dx5;
            double yAbs = dy1 + dy2 + dy3 + dy4 + dy5;
            double dx6 = stack.BatchBuild();
            double dx = -xAbs;
            double dy = -yAbs;
            // Equal magnitudes take the else branch, so d6 is used as dy.
            if (Math.Abs(xAbs) > Math.Abs(yAbs))
                dx = dx6;
            else
                dy = dx6;
            extensiblePath.CloneTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            extensiblePath.CloneTreeNode(dx4, dy4, dx5, dy5, dx, dy);
            stack.AllocateDirectory();
        }

        /// <summary>
        /// hflex1: nine operands held by position. The sixth (dy3) is the second curve's first x,
        /// and the eighth (dy4) is its middle y. The final dy is -(dy1 + dy2 + dy4), which cancels
        /// all vertical movement; 10, 5 and -3 give a final dy of -12.
        /// </summary>
        void BatchBuildForm(DatabaseManager stack, ExtensibleGraphicPath extensiblePath) {
            double dx1 = stack.BatchBuild();
            double dy1 = stack.BatchBuild();
            double dx2 = stack.BatchBuild();
            double dy2 = stack.BatchBuild();
            double dx3 = stack.BatchBuild();
            double dy3 = stack.BatchBuild();
            double dx4 = stack.BatchBuild();
            double dy4 = stack.BatchBuild();
            double dx5 = stack.BatchBuild();
            extensiblePath.CloneTreeNode(dx1, dy1, dx2, dy2, dx3, 0);
            extensiblePath.CloneTreeNode(dy3, 0, dx4, dy4, dx5, -(dy1 + dy2 + dy4));
            stack.AllocateDirectory();
        }

        /// <summary>
        /// seac-style endchar: draws the base glyph, then offsets the path by the accent's adx,ady
        /// and draws the accent. accentComponentActive stops an accent from nesting another accent.
        /// Depth and stem count are reset for each component, and the depth is restored in finally,
        /// even when execution throws.
        /// </summary>
        void CloneTreeNode(int charStringItemNum, DatabaseManager stack, ref int nStems, ExtensibleGraphicPath extensiblePath) {
            byte[] subBias, charStringTextBuffer;
            double numBytesRead;
            double subNum;
            // Fills the two arrays and the two offsets from the endchar operands. With fewer than
            // four operands both arrays stay null and nothing is drawn.
            SortOptions(stack, out subBias, out charStringTextBuffer, out numBytesRead, out subNum);
            // Both components must resolve, or neither is drawn. An accented endchar inside a
            // component is ignored because the flag is already set.
            if (subBias != null && charStringTextBuffer != null && !accentComponentActive) {
                int savedSubroutineDepth = subroutineDepth;
                accentComponentActive = true;
                subroutineDepth = 0;
                nStems = 0;
                try {
                    // Draws the component selected by the third of the four operands.
                    DisconnectMethod(charStringTextBuffer, charStringItemNum, stack, ref nStems, extensiblePath);
                    // Shifts the path by the first two operands before the second component is
                    // drawn.
                    extensiblePath.ClearMenuItem(numBytesRead, subNum);
                    nStems = 0;
                    subroutineDepth = 0;
                    // Draws the component selected by the fourth operand, on the same stack and
                    // path as the first.
                    DisconnectMethod(subBias, charStringItemNum, stack, ref nStems, extensiblePath);
                }
                finally {
                    accentComponentActive = false;
                    subroutineDepth = savedSubroutineDepth;
                }
            }
        }

        /// <summary>
        /// Reads the endchar accent operands. Operands are removed with BatchBuild until four
        /// remain, and those four are read in order as two offsets and two codes. Each code goes
        /// through UncheckTreeNode and then ListMemory, the same byte lookup that NavigateDomain
        /// uses. The third operand fills globalSubroutineData and the fourth fills
        /// localSubroutineData.
        /// </summary>
        void SortOptions(DatabaseManager stack, out byte[] localSubroutineData, out byte[] globalSubroutineData, out double localSubroutineCount, out double globalSubroutineCount) {

            int subBias = 0;
            int subNum = 0;
            localSubroutineData = globalSubroutineData = null;
            localSubroutineCount = globalSubroutineCount = 0;
            // Fewer than four operands leave every output null or zero and the stack untouched.
            if (stack.DisconnectMethod >= 4) {
                while (stack.DisconnectMethod >= 5) {
                    double y5 = stack.BatchBuild();
                }

                localSubroutineCount = stack.BatchBuild();
                globalSubroutineCount = stack.BatchBuild();
                subNum = (int)stack.BatchBuild();
                subBias = (int)stack.BatchBuild();
                subBias = activeMenu.UncheckTreeNode(subBias);
                localSubroutineData = activeMenu.ListMemory(subBias);
                subNum = activeMenu.UncheckTreeNode(subNum);
                globalSubroutineData = activeMenu.ListMemory(subNum);
            }
        }

        /// <summary>
        /// callsubr: the index is popped from the top and resolved by OpenReference together with
        /// the int forwarded from the top-level call. A null result, or a depth that has reached
        /// MaxSubroutineNesting, skips the call, but the index stays consumed.
        /// </summary>
        void EditAssistant(int charStringItemNum, DatabaseManager stack, ref int nStems, ExtensibleGraphicPath extensiblePath) {
            int posIndex = (int)stack.UncheckMemory();
            byte[] subBias = activeMenu.OpenReference(charStringItemNum, posIndex, true);
            if (subBias != null && subroutineDepth < MaxSubroutineNesting) {
                // The finally restores the depth even when the nested run throws. The counter is a
                // field, so this keeps later glyphs from starting at a raised depth.
                subroutineDepth++;
                try {
                    DisconnectMethod(subBias, charStringItemNum, stack, ref nStems, extensiblePath);
                }
                finally {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// callgsubr: like EditAssistant, but the index is resolved through BuildConfig and the
        /// forwarded int is not used for the lookup.
        /// </summary>
        void UpdateDatabase(int charStringItemNum, DatabaseManager stack, ref int nStems, ExtensibleGraphicPath extensiblePath) {
            int subNum = (int)stack.UncheckMemory();
            byte[] charStringTextBuffer = activeMenu.BuildConfig(subNum, true);
            if (charStringTextBuffer != null && subroutineDepth < MaxSubroutineNesting) {
                subroutineDepth++;
                try {
                    DisconnectMethod(charStringTextBuffer, charStringItemNum, stack, ref nStems, extensiblePath);
                }
                finally {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// and: pushes 1 only when both popped values are nonzero, otherwise 0.
        /// </summary>
        void LoadProcess(DatabaseManager stack) {
            double value2 = stack.UncheckMemory();
            double value1 = stack.UncheckMemory();
            if (value1 != 0 && value2 != 0)
                stack.QuoteNode(1);
            else
                stack.QuoteNode(0);
        }

        /// <summary>
        /// or: pushes 1 when either popped value is nonzero.
        /// </summary>
        void EditPane(DatabaseManager stack) {
            double value2 = stack.UncheckMemory();
            double value1 = stack.UncheckMemory();
            if (value1 != 0 || value2 != 0)
                stack.QuoteNode(1);
            else
                stack.QuoteNode(0);
        }

        /// <summary>
        /// not: pushes 1 for an exact zero and 0 for anything else.
        /// </summary>
        void JoinServer(DatabaseManager stack) {
            double value2 = stack.UncheckMemory();
            if (value2 == 0)
                stack.QuoteNode(1);
            else
                stack.QuoteNode(0);
        }

        /// <summary>
        /// eq: an exact double comparison, so 1 and 1.0000001 compare unequal.
        /// </summary>
        void ExtractOutline(DatabaseManager stack) {
            double value1 = stack.UncheckMemory();
            double value2 = stack.UncheckMemory();
            if (value1 == value2)
                stack.QuoteNode(1);
            else
                stack.QuoteNode(0);
        }

        /// <summary>
        /// ifelse: pops v2, v1, s2 and s1 into value3, value4, value1 and value2, and pushes s1
        /// when v1 &lt;= v2, else s2. With 10 20 3 5 pushed, value3 = 5 and value4 = 3, so 3 &lt;=
        /// 5 and 10 is pushed.
        /// </summary>
        void SaveDockingPane(DatabaseManager stack) {
            double value3 = stack.UncheckMemory();
            double value4 = stack.UncheckMemory();
            double value1 = stack.UncheckMemory();
            double value2 = stack.UncheckMemory();
            if (value4 <= value3)
                stack.QuoteNode(value2);
            else
                stack.QuoteNode(value1);
        }

        /// <summary>
        /// put: the index is on top with the value beneath it. Both are popped even when the index
        /// is out of range and nothing is stored. The int cast truncates toward zero, so 2.9 stores
        /// into slot 2.
        /// </summary>
        void PrintRegistry(DatabaseManager stack) {
            int index = (int)stack.UncheckMemory();
            double value = stack.UncheckMemory();

            if (index >= 0 && index < splitOrientation.Length)
                splitOrientation[index] = value;
        }

        /// <summary>
        /// get: an out-of-range index pushes nothing, so the stack shrinks by one.
        /// </summary>
        void RemovePackage(DatabaseManager stack) {
            int index = (int)stack.UncheckMemory();
            if (index >= 0 && index < splitOrientation.Length)
                stack.QuoteNode(splitOrientation[index]);
        }

        /// <summary>
        /// abs: replaces the top value with its magnitude.
        /// </summary>
        void CleanLine(DatabaseManager stack) {
            double num = stack.UncheckMemory();
            stack.QuoteNode(Math.Abs(num));
        }

        /// <summary>
        /// add: the two popped values are summed and the sum pushed, so the stack shrinks by one.
        /// </summary>
        void UncheckSolution(DatabaseManager stack) {
            double num2 = stack.UncheckMemory();
            double num1 = stack.UncheckMemory();
            stack.QuoteNode(num1 + num2);
        }

        /// <summary>
        /// sub: the top value is subtracted, so 10 3 gives 10 - 3 = 7.
        /// </summary>
        void DisconnectResource(DatabaseManager stack) {
            double num2 = stack.UncheckMemory();
            double num1 = stack.UncheckMemory();
            stack.QuoteNode(num1 - num2);
        }

        /// <summary>
        /// div: the top value is the divisor, so 7 2 gives 3.5. A zero divisor pushes 0 instead of
        /// an infinity.
        /// </summary>
        void UpdateView(DatabaseManager stack) {
            double num2 = stack.UncheckMemory();
            double num1 = stack.UncheckMemory();
            if (num2 == 0)
                stack.QuoteNode(0);
            else
                stack.QuoteNode(num1 / num2);
        }

        /// <summary>
        /// neg: replaces the top value with its negation.
        /// </summary>
        void FormatFunction(DatabaseManager stack) {
            double num = stack.UncheckMemory();
            stack.QuoteNode(-num);
        }

        /// <summary>
        /// random: pushes a value in (0, 1]. NextDouble gives [0, 1), the float cast rounds it, and
        /// an exact 0 is replaced by 1. A new Random is created on each call.
        /// </summary>
        void ExitRegistry(DatabaseManager stack) {
            Random rand = new Random();
            double value = (float)rand.NextDouble();
            if (value == 0) value = 1;
            stack.QuoteNode(value);
        }

        /// <summary>
        /// mul: the two popped values are multiplied and the product pushed.
        /// </summary>
        void DeployPath(DatabaseManager stack) {
            double num2 = stack.UncheckMemory();
            double num1 = stack.UncheckMemory();
            stack.QuoteNode(num1 * num2);
        }

        /// <summary>
        /// sqrt: negative inputs are clamped to 0, so the result is never NaN. The root is rounded
        /// to float precision before it is pushed.
        /// </summary>
        void UncheckDialog(DatabaseManager stack) {
            double num = stack.UncheckMemory();
            if (num < 0)
                num = 0;

            stack.QuoteNode((float)Math.Sqrt(num));
        }

        /// <summary>
        /// drop: removes the top operand.
        /// </summary>
        void SelectTextFile(DatabaseManager stack) {
            double num = stack.UncheckMemory();
        }

        /// <summary>
        /// exch: with a then b on the stack, item1 = b and item2 = a, and pushing them in that
        /// order leaves b then a.
        /// </summary>
        void OrderCommand(DatabaseManager stack) {
            double item1 = stack.UncheckMemory();
            double item2 = stack.UncheckMemory();
            stack.QuoteNode(item1);
            stack.QuoteNode(item2);
        }

        /// <summary>
        /// index: n is popped first, and any n outside 0 to count - 1, negatives included, becomes
        /// 0, which copies the top element. The value at stack[count - n - 1] is pushed; with three
        /// operands left and n = 2 that is stack[0].
        /// </summary>
        void UpdatePlugin(DatabaseManager stack) {
            int n = (int)stack.UncheckMemory();
            if (n < 0 || n >= stack.DisconnectMethod)
                n = 0;
            stack.QuoteNode(stack[stack.DisconnectMethod - n - 1]);
        }

        /// <summary>
        /// roll: the shift amount J is on top with the element count N beneath it. Both are popped,
        /// and the rotation is left to BatchBuildTextFile, which is called as (N, J) only when N is
        /// positive.
        /// </summary>
        private void ProcessStream(DatabaseManager stack) {
            int item1 = (int)stack.UncheckMemory();
            int item2 = (int)stack.UncheckMemory();

            if (item2 > 0)
                stack.BatchBuildTextFile(item2, item1);
        }

        /// <summary>
        /// dup: pushes a second copy of the value QuoteVector returns.
        /// </summary>
        void ViewConfig(DatabaseManager stack) {
            stack.QuoteNode(stack.QuoteVector());
        }

        //Maximum subroutine nesting depth allowed by the Type 2 CharString format.
        const int MaxSubroutineNesting = 10;

        /// <summary>
        /// Supplies all glyph and subroutine bytes and the font matrices; it is set once in the
        /// constructor.
        /// </summary>
        ClientSettings activeMenu;
        byte[] valueManager;
        double[] splitOrientation;
        /// <summary>
        /// Current subroutine nesting, compared against MaxSubroutineNesting and reset to 0 for
        /// each accent component.
        /// </summary>
        int subroutineDepth;
        /// <summary>
        /// Set while the two components of an accented endchar are drawn, so an accented endchar
        /// nested inside them does nothing.
        /// </summary>
        bool accentComponentActive;
    }
}
