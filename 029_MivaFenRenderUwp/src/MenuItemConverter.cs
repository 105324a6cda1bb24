/*
 * Interprets compact Type 2 style charstring bytes for one glyph and turns them into an outline
 * path. ExitDeployment resolves the glyph index through the PackageLoader and fetches the glyph's
 * bytes. It then runs ExitBitmap, which decodes operands into a SymbolProvider and dispatches each
 * operator byte to a handler. Those handlers read the operands and issue move, line and curve
 * calls on the ExtensibleGraphicPath. Subroutine and composite calls re-enter ExitBitmap with the
 * same operand store, hint counter and path, under a shared nesting depth. Afterwards a font
 * matrix is applied to the path and its result is stored in the returned GlyphDefinition.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds per-instance state that lives across calls: the storage array used by the put and get
    /// operators and the subroutine nesting depth. Neither is reset by ExitDeployment, so values
    /// stored while one glyph runs can still be read while a later glyph runs on the same instance.
    /// </summary>
    internal class MenuItemConverter
    {
        byte[] ChildComplete;
        PackageLoader LineFeed;
        /// <summary>
        /// Transient storage for escape operators 20 and 21; indexes outside 0..63 are ignored on
        /// store and push nothing on load.
        /// </summary>
        private double[] withSelection;
        /// <summary>
        /// Upper bound on nested subroutine and composite calls; once reached, a further call is
        /// skipped silently instead of recursing.
        /// </summary>
        private const int MaxSubrNesting = 10;
        /// <summary>
        /// Incremented before each nested ExitBitmap run and decremented in a finally block, so an
        /// exception thrown mid-subroutine still restores it.
        /// </summary>
        private int subrNestingDepth;

        /// <summary>
        /// Keeps the loader used for glyph data, subroutine lookup and matrices, and allocates the
        /// fixed 64-slot storage array.
        /// </summary>
        internal MenuItemConverter(PackageLoader oldPath)
        {
            LineFeed = oldPath;

			ChildComplete = new byte[32];
            withSelection = new double[64];
        }

        /// <summary>
        /// Returns a definition with no path entry when the glyph cannot be resolved, has no data,
        /// or fails to decode; only a successful run adds one.
        /// </summary>
        internal GlyphDefinition ExitDeployment(int glyphIndex, ExtensibleGraphicPath newPath)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            bool cidKeyed = false;

            // The remap applies only when AttachBitmap.lineEnabled is not 65535 and
            // SplitPlugin.versionHeader exists; in that case the glyph count check below is
            // skipped.
            if (LineFeed.AttachBitmap.lineEnabled != 65535)
            {
                if (LineFeed.SplitPlugin.versionHeader != null)
                {
                    cidKeyed = true;

                    // Index 0 is kept as is; any other index is mapped through SplitPlugin, and a
                    // mapped result of 0 ends with an empty definition.
                    if (glyphIndex != 0)
                    {
                        glyphIndex = LineFeed.SplitPlugin.ExitBitmap((ushort)glyphIndex);

                        if (glyphIndex == 0)
                        {
                            return glyphDefinition;
                        }
                    }
                }
            }

            // Without the remap, an index at or past DisposeMethod is rejected, e.g. with
            // DisposeMethod 100, index 100 returns the empty definition.
            if (!cidKeyed && glyphIndex >= LineFeed.DisposeMethod)
            {
                return glyphDefinition;
            }

            byte[] glyphData = LineFeed.EditClient(glyphIndex);
            if (glyphData != null)
            {
                // This value travels through ExitBitmap as its deployment and limit parameters and
                // reaches NavigateBitmap for operator 10 calls; operator 29 calls do not use it.
                int localSubroutineIndexBias = LineFeed.DisableTextFile(glyphIndex);
                int charStringStackDepthLimit = 0;

                SymbolProvider t2Interpreter = new SymbolProvider();

                // Called before any operator runs, so every move, line and curve call below lands
                // on a path that has already been prepared.
                newPath.RegisterTemplate();

                // Any exception during decoding, including an index past the end of a truncated
                // byte array, is swallowed here; the glyph then comes back without its path.
                try
                {
                    ExitBitmap(glyphData, localSubroutineIndexBias, t2Interpreter, ref charStringStackDepthLimit, newPath);

                    // Starts from the loader's own matrix; the first UnregisterEditor entry, when
                    // it has a matrix, is either multiplied onto a copy or takes its place.
                    PdfMatrix newMatrix = LineFeed.AttachBitmap.lastHandler;

                    if (LineFeed.UnregisterEditor != null && LineFeed.UnregisterEditor.Count > 0)
                    {
                        BitmapQueue localSubroutine = LineFeed.UnregisterEditor[0];
                        if (localSubroutine != null && localSubroutine.lastHandler != null)
                        {
                            // When childNames is set, a copy is multiplied so the shared
                            // AttachBitmap.lastHandler object itself is left unchanged.
                            if (LineFeed.AttachBitmap.childNames)
                            {
                                newMatrix = new PdfMatrix(newMatrix);
                                newMatrix.Multiply(localSubroutine.lastHandler);
                            }
                            else
                            {
                                newMatrix = localSubroutine.lastHandler;
                            }
                        }
                    }

                    // Another copy is passed to the path, so whatever the path does to the matrix
                    // does not reach the matrix held by the loader.
                    PdfMatrix m = new PdfMatrix(newMatrix);
                    newPath.GenerateTreeNode(m);

                    // The path's result is added only after the matrix has been applied; an
                    // exception earlier skips this step.
                    glyphDefinition.CloneCondition.Add(newPath.OrderEmulator());
                }
                catch
                {
                }
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Walks the byte array once, left to right; operand bytes produce values for
        /// updateDatabase, and operator bytes call handlers that consume them. Multi-byte forms
        /// advance i past their extra bytes, and a byte with no branch, such as 11, is passed over.
        /// updateConverter counts stem pairs across nested calls. The loop always runs to the end
        /// of the array.
        /// </summary>
        private void ExitBitmap(byte[] containerID, int deployment, SymbolProvider updateDatabase, ref int updateConverter, ExtensibleGraphicPath registerProject)
        {
            // True until some handler has taken a leading extra operand as the width; the stem,
            // hint mask and move handlers check it, and each clears it only when they take that
            // value.
            bool searchPackage = true;

            int databaseMenu = 0;
            double templateMemory = 0;

            for (int i = 0; i < containerID.Length; i++)
            {
                databaseMenu = containerID[i];

                // Single-byte operand: value is byte minus 139, so 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (databaseMenu >= 32 && databaseMenu <= 246)
                {
                    templateMemory = databaseMenu - 139;
                    updateDatabase.CloneDirectory(templateMemory);
                }
                else if (databaseMenu >= 247 && databaseMenu <= 250)
                {
                    // Two-byte positive operand: (b0 - 247) * 256 + b1 + 108, e.g. 247,0 gives 108
                    // and 250,255 gives 3*256+255+108 = 1131.
                    int b1 = containerID[i + 1];
                    templateMemory = (databaseMenu - 247) * 256 + b1 + 108;
                    updateDatabase.CloneDirectory(templateMemory);
                    i++;
                }
                else if (databaseMenu >= 251 && databaseMenu <= 254)
                {
                    // Two-byte negative operand mirroring the branch above: 251,0 gives -108 and
                    // 254,255 gives -1131.
                    int b1 = containerID[i + 1];
                    templateMemory = -(databaseMenu - 251) * 256 - b1 - 108;
                    updateDatabase.CloneDirectory(templateMemory);
                    i++;
                }
                else if (databaseMenu == 28)
                {
                    // Big-endian 16-bit value cast through short so the sign is kept, e.g.
                    // 0xFF,0x9C gives -100 and 0x80,0x00 gives -32768.
                    templateMemory = (short)((containerID[i + 1] << 8) + containerID[i + 2]);
                    updateDatabase.CloneDirectory(templateMemory);
                    i += 2;
                }
                else if (databaseMenu == 255)
                {
                    // Signed 16.16 fixed-point value: integer part from the first two bytes,
                    // fraction from the next two, e.g. 0x0001,0x8000 gives 1 + 32768/65536 = 1.5.
                    short s = (short)((containerID[i + 1] << 8) + containerID[i + 2]);
                    int b = (containerID[i + 3] << 8) + containerID[i + 4];
                    templateMemory = s + (b / 65536.0f);
                    updateDatabase.CloneDirectory(templateMemory);
                    i += 4;
                }
                else if (databaseMenu == 1)
                {
                    // Operators 1 and 18 share a handler; both only count stem pairs and draw
                    // nothing.
                    CloneDirectory(updateDatabase, ref updateConverter, ref searchPackage);
                }
                else if (databaseMenu == 18)
                {
                    CloneDirectory(updateDatabase, ref updateConverter, ref searchPackage);
                }
                else if (databaseMenu == 3 || databaseMenu == 23)
                {
                    // Operators 3 and 23 share a handler with the same counting behaviour as 1 and
                    // 18.
                    CheckServer(updateDatabase, ref updateConverter, ref searchPackage);
                }
                else if (databaseMenu == 19)
                {
                    // The mask bytes follow the operator inline, so the returned byte count is
                    // added to i, and the loop's own i++ then steps past the last mask byte.
                    i += ListMemory(updateDatabase, ref updateConverter, ref searchPackage);
                }
                else if (databaseMenu == 20)
                {
                    i += GenerateTreeNode(updateDatabase, ref updateConverter, ref searchPackage);
                }
                else if (databaseMenu == 4)
                {
                    InsertMenuItem(updateDatabase, registerProject, ref searchPackage);
                }
                else if (databaseMenu == 5)
                {
                    ReduceAspect(updateDatabase, registerProject);
                }
                else if (databaseMenu == 6)
                {
                    RegisterTemplate(updateDatabase, registerProject);
                }
                else if (databaseMenu == 7)
                {
                    IncreaseLine(updateDatabase, registerProject);
                }
                else if (databaseMenu == 8)
                {
                    SearchEditor(updateDatabase, registerProject);
                }
                else if (databaseMenu == 30)
                {
                    ReducePackage(updateDatabase, registerProject);
                }
                else if (databaseMenu == 10)
                {
                    OrderEmulator(deployment, updateDatabase, ref updateConverter, registerProject);
                }
                else if (databaseMenu == 29)
                {
                    ConnectDeployment(deployment, updateDatabase, ref updateConverter, registerProject);
                }
                else if (databaseMenu == 12)
                {
                    // Escape prefix: the following byte selects the operator; an unlisted second
                    // byte does nothing, but i is still advanced past it below.
                    byte b12 = containerID[i + 1];

                    switch (b12)
                    {
                        case 3:
                            BatchBuildTemplate(updateDatabase);
                            break;
                        case 4:
                            CloseSelection(updateDatabase);
                            break;
                        case 5:
                            UpdateXmlFile(updateDatabase);
                            break;
                        case 9:
                            ViewControl(updateDatabase);
                            break;
                        case 10:
                            SearchGroup(updateDatabase);
                            break;
                        case 11:
                            SearchWindow(updateDatabase);
                            break;
                        case 12:
                            CleanLine(updateDatabase);
                            break;
                        case 14:
                            FormatDisk(updateDatabase);
                            break;
                        case 15:
                            FindDockingPane(updateDatabase);
                            break;
                        case 18:
                            ReduceSymbol(updateDatabase);
                            break;
                        case 20:
                            ProcessDomain(updateDatabase);
                            break;
                        case 21:
                            SearchAction(updateDatabase);
                            break;
                        case 22:
                            PrintTextFile(updateDatabase);
                            break;
                        case 23:
                            DetachDomain(updateDatabase);
                            break;
                        case 24:
                            AllocateFunction(updateDatabase);
                            break;
                        case 26:
                            ExitPackage(updateDatabase);
                            break;
                        case 27:
                            AddProject(updateDatabase);
                            break;
                        case 28:
                            QuoteToolbox(updateDatabase);
                            break;
                        case 29:
                            SelectConnection(updateDatabase);
                            break;
                        case 30:
                            ClearCondition(updateDatabase);
                            break;
                        case 34:
                            ResolvePartition(updateDatabase, registerProject);
                            break;
                        case 35:
                            SplitAction(updateDatabase, registerProject);
                            break;
                        case 36:
                            BuildImage(updateDatabase, registerProject);
                            break;
                        case 37:
                            SortConfig(updateDatabase, registerProject);
                            break;
                        default:
                            break;
                    }

                    // Skips the second escape byte whether or not it matched a case.
                    i++;
                }
                else if (databaseMenu == 14)
                {
                    // Composite handling: runs two other glyphs' charstrings through this same
                    // loop, sharing the operand store and hint counter.
                    BatchBuildAssistant(deployment, updateDatabase, ref updateConverter, registerProject);
                }
                else if (databaseMenu == 31)
                {
                    CopyOptions(updateDatabase, registerProject);
                }
                else if (databaseMenu == 21)
                {
                    PrintDeployment(updateDatabase, registerProject, ref searchPackage);
                }
                else if (databaseMenu == 22)
                {
                    UncheckOptions(updateDatabase, registerProject, ref searchPackage);
                }
                else if (databaseMenu == 24)
                {
                    QuoteRegistry(updateDatabase, registerProject);
                }
                else if (databaseMenu == 25)
                {
                    RegisterMenu(updateDatabase, registerProject);
                }
                else if (databaseMenu == 26)
                {
                    UnregisterTextFile(updateDatabase, registerProject);
                }
                else if (databaseMenu == 27)
                {
                    SaveAssistant(updateDatabase, registerProject);
                }
            }
        }

        /// <summary>
        /// Counts stem pairs for operators 1 and 18 without keeping their values. An odd operand
        /// count while the width is still pending means one extra value comes first; it is taken
        /// via GenerateTreeNode and discarded. Each remaining pair then bumps the shared counter,
        /// e.g. 5 operands: width dropped, then 2 pairs, counter += 2.
        /// </summary>
        private void CloneDirectory(SymbolProvider updateDatabase, ref int updateConverter, ref bool searchPackage)
        {
            if (searchPackage && updateDatabase.ExitBitmap % 2 == 1)
            {
                double v = updateDatabase.GenerateTreeNode();
                searchPackage = false;
            }

            // Relies on each ListMemory call lowering ExitBitmap; the loop reads two values per
            // pass whatever the count.
            while (updateDatabase.ExitBitmap > 0)
            {
                updateConverter++;
                double op1 = updateDatabase.ListMemory();
                double op2 = updateDatabase.ListMemory();
            }
        }

        /// <summary>
        /// Same stem counting for operators 3 and 23, and the implicit stems before a hint mask; it
        /// also adds one to updateConverter per pair of operands.
        /// </summary>
        private void CheckServer(SymbolProvider updateDatabase, ref int updateConverter, ref bool searchPackage)
        {
            if (searchPackage && updateDatabase.ExitBitmap % 2 == 1)
            {
                double v = updateDatabase.GenerateTreeNode();
                searchPackage = false;
            }

            while (updateDatabase.ExitBitmap > 0)
            {
                updateConverter++;
                updateDatabase.ListMemory();
                updateDatabase.ListMemory();
            }
        }

        /// <summary>
        /// Handles operator 19. Operands still pending are treated as implicit stems, so they are
        /// counted before the mask length is computed. The mask is one bit per counted stem rounded
        /// up to whole bytes: 0 stems gives 0 bytes, 8 gives (7/8)+1 = 1, 10 gives (9/8)+1 = 2.
        /// </summary>
        private int ListMemory(SymbolProvider updateDatabase, ref int updateConverter, ref bool searchPackage)
        {
            int skip = 0;

            if (updateDatabase.ExitBitmap > 0)
            {
                CheckServer(updateDatabase, ref updateConverter, ref searchPackage);
            }

            if (updateConverter > 0)
            {
                skip = ((updateConverter - 1) / 8) + 1;
            }

            updateDatabase.PrintDeployment();

            return skip;
        }

        /// <summary>
        /// Handles operator 20 exactly as operator 19: count pending stems, compute the mask byte
        /// count the same way, and leave the skip to the caller.
        /// </summary>
        private int GenerateTreeNode(SymbolProvider updateDatabase, ref int updateConverter, ref bool searchPackage)
        {
            int skip = 0;

            if (updateDatabase.ExitBitmap > 0)
            {
                CheckServer(updateDatabase, ref updateConverter, ref searchPackage);
            }

            if (updateConverter > 0)
            {
                skip = ((updateConverter - 1) / 8) + 1;
            }

            updateDatabase.PrintDeployment();

            return skip;

        }

        /// <summary>
        /// Two-operand relative move for operator 21: an odd count while the width is pending means
        /// the first value is the width and is dropped. The first value read becomes the path
        /// call's first argument and the second value becomes its second, whatever the local names
        /// suggest.
        /// </summary>
        private void PrintDeployment(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject, ref bool searchPackage)
        {
            if (searchPackage)
            {
                if (updateDatabase.ExitBitmap % 2 == 1)
                {
                    double w = updateDatabase.GenerateTreeNode();
                    searchPackage = false;
                }
            }

            double dy = updateDatabase.GenerateTreeNode();
            double dx = updateDatabase.GenerateTreeNode();

            registerProject.ReducePackage(dy, dx);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// One-operand move for operator 22: an even count while the width is pending means a width
        /// precedes it. The remaining value goes to the first argument, with the second argument 0.
        /// </summary>
        private void UncheckOptions(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject, ref bool searchPackage)
        {
            if (searchPackage)
            {
                if (updateDatabase.ExitBitmap % 2 == 0)
                {
                    double h = updateDatabase.GenerateTreeNode();
                    searchPackage = false;
                }
            }

            double dyb = updateDatabase.GenerateTreeNode();

            registerProject.ReducePackage(dyb, 0);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// One-operand move for operator 4, like operator 22 but the value goes to the second
        /// argument, with the first argument 0.
        /// </summary>
        private void InsertMenuItem(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject, ref bool searchPackage)
        {
            if (searchPackage)
            {
                if (updateDatabase.ExitBitmap % 2 == 0)
                {
                    double h = updateDatabase.GenerateTreeNode();
                    searchPackage = false;
                }
            }

            double dx = updateDatabase.GenerateTreeNode();

            registerProject.ReducePackage(0, dx);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 5: draws one line segment per pair of values, first value as the first
        /// argument; a single leftover value is not drawn.
        /// </summary>
        private void ReduceAspect(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            while (updateDatabase.ExitBitmap >= 2)
            {
                double dx1 = updateDatabase.GenerateTreeNode();
                double dy1 = updateDatabase.GenerateTreeNode();

                registerProject.SplitAction(dx1, dy1);
            }

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 6: alternating lines, starting with a value in the first argument. With an odd
        /// count one value is drawn that way, then the rest alternate in pairs, second argument
        /// first, e.g. 3 values: (v1,0), (0,v2), (v3,0).
        /// </summary>
        private void RegisterTemplate(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            // With an even count the pairs start with the first-argument segment instead, e.g. 2
            // values: (v1,0), (0,v2).
            if (updateDatabase.ExitBitmap % 2 == 1)
            {
                double dy0 = updateDatabase.GenerateTreeNode();
                registerProject.SplitAction(dy0, 0);

                while (updateDatabase.ExitBitmap > 0)
                {
                    double dx1 = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(0, dx1);
                    double dy1 = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(dy1, 0);
                }
            }
            else
            {
                while (updateDatabase.ExitBitmap > 0)
                {
                    double dyb = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(dyb, 0);
                    double dx1 = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(0, dx1);
                }
            }
        }

        /// <summary>
        /// Operator 7: mirror of operator 6, starting with a value in the second argument. An odd
        /// count gives (0,v1) then pairs (v2,0),(0,v3).
        /// </summary>
        private void IncreaseLine(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            if (updateDatabase.ExitBitmap % 2 == 1)
            {
                double dx0b = updateDatabase.GenerateTreeNode();
                registerProject.SplitAction(0, dx0b);

                while (updateDatabase.ExitBitmap > 0)
                {
                    double dy2b = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(dy2b, 0);
                    double dx3 = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(0, dx3);
                }
            }
            else
            {
                while (updateDatabase.ExitBitmap > 0)
                {
                    double dyb = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(0, dyb);
                    double dx = updateDatabase.GenerateTreeNode();
                    registerProject.SplitAction(dx, 0);
                }
            }
        }

        /// <summary>
        /// Operator 8: one six-value curve per full group of six; a remainder smaller than six is
        /// not drawn.
        /// </summary>
        private void SearchEditor(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            while (updateDatabase.ExitBitmap >= 6)
            {
                double dx1 = updateDatabase.GenerateTreeNode();
                double dy1 = updateDatabase.GenerateTreeNode();
                double dx2 = updateDatabase.GenerateTreeNode();
                double dy2 = updateDatabase.GenerateTreeNode();
                double dx3 = updateDatabase.GenerateTreeNode();
                double dy3 = updateDatabase.GenerateTreeNode();

                registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 24: curves from groups of six while at least eight values remain, then one line
        /// from the final two, e.g. 8 values give one curve and one line, 14 give two curves and
        /// one line.
        /// </summary>
        private void QuoteRegistry(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            while (updateDatabase.ExitBitmap >= 8)
            {
                double dx1 = updateDatabase.GenerateTreeNode();
                double dy1 = updateDatabase.GenerateTreeNode();
                double dx2 = updateDatabase.GenerateTreeNode();
                double dy2 = updateDatabase.GenerateTreeNode();
                double dx3 = updateDatabase.GenerateTreeNode();
                double dy3 = updateDatabase.GenerateTreeNode();

                registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            // Reads two more values here without checking the count first.
            double dx = updateDatabase.GenerateTreeNode();
            double dy = updateDatabase.GenerateTreeNode();
            registerProject.SplitAction(dx, dy);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 25: lines while at least eight values remain, then one closing curve from the
        /// last six, e.g. 10 values: 10→8→6, so two lines then the curve.
        /// </summary>
        private void RegisterMenu(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            while (updateDatabase.ExitBitmap >= 8)
            {
                double dx = updateDatabase.GenerateTreeNode();
                double dy = updateDatabase.GenerateTreeNode();

                registerProject.SplitAction(dx, dy);
            }

            double dx1 = updateDatabase.GenerateTreeNode();
            double dy1 = updateDatabase.GenerateTreeNode();
            double dx2 = updateDatabase.GenerateTreeNode();
            double dy2 = updateDatabase.GenerateTreeNode();
            double dx3 = updateDatabase.GenerateTreeNode();
            double dy3 = updateDatabase.GenerateTreeNode();

            registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dx3, dy3);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 26: each curve takes four values, placed in the second to fourth and sixth
        /// argument slots, with the fifth set to 0. An odd count supplies an extra first-argument
        /// value, used for the first curve only.
        /// </summary>
        private void UnregisterTextFile(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            double dx1 = 0;

            if (updateDatabase.ExitBitmap % 2 == 1)
            {
                dx1 = updateDatabase.GenerateTreeNode();
            }

            while (updateDatabase.ExitBitmap >= 4)
            {
                double dy1 = updateDatabase.GenerateTreeNode();
                double dx2 = updateDatabase.GenerateTreeNode();
                double dy2 = updateDatabase.GenerateTreeNode();
                double dy3 = updateDatabase.GenerateTreeNode();

                registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, 0, dy3);

                // Reset so only the first curve gets the optional leading value.
                dx1 = 0;
            }

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 27: each curve takes four values, placed in the first, third, fourth and fifth
        /// slots with the sixth set to 0; an odd count supplies a second-argument value for the
        /// first curve only, then it is reset.
        /// </summary>
        private void SaveAssistant(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            double dy1 = 0;

            if (updateDatabase.ExitBitmap % 2 == 1)
            {
                dy1 = updateDatabase.GenerateTreeNode();
            }

            while (updateDatabase.ExitBitmap >= 4)
            {
                double dx1 = updateDatabase.GenerateTreeNode();
                double dx2 = updateDatabase.GenerateTreeNode();
                double dy2 = updateDatabase.GenerateTreeNode();
                double dy3 = updateDatabase.GenerateTreeNode();

                registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dy3, 0);

                dy1 = 0;
            }

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 30: alternating curves in groups of four values. Counts of 4, 5, 12, 13 and so
        /// on start with a curve whose first argument is 0; counts of 8, 9, 16, 17 and so on start
        /// with one whose second argument is 0. Any other count draws nothing. Arguments are read
        /// left to right in C#, so the order of the GenerateTreeNode calls inside each call sets
        /// which value lands in which slot.
        /// </summary>
        private void ReducePackage(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            int a = updateDatabase.ExitBitmap;
            if ((a - 4) % 8 == 0 || (a - 4) % 8 == 1)
            {
                double dyf = 0;
                // A count of exactly 5 means a trailing extra value; it is taken first through
                // ListMemory, the call used elsewhere for the newest operand, and becomes the
                // curve's last argument.
                if (a == 5)
                {
                    dyf = updateDatabase.ListMemory();
                }

                registerProject.BatchBuildAssistant(0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), dyf);

                while (updateDatabase.ExitBitmap >= 8)
                {
                    registerProject.BatchBuildAssistant(updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode());

                    // After the first curve of the pair takes four values, exactly 5 remaining
                    // means the last curve has a trailing extra value, e.g. 13 values: 4 taken,
                    // then 4 (leaving 5), the extra taken, and the final four.
                    dyf = (updateDatabase.ExitBitmap == 5) ? updateDatabase.ListMemory() : 0;

                    registerProject.BatchBuildAssistant(0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), dyf);
                }
            }
            else
            {
                // With a count of 8, 9, 16 or 17, each pass draws both curves of a pair; the extra
                // value, when present, goes in the fifth argument of the second curve.
                if (a % 8 == 0 || a % 8 == 1)
                {
                    while (updateDatabase.ExitBitmap >= 8)
                    {
                        registerProject.BatchBuildAssistant(0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), 0);

                        double dyf = (updateDatabase.ExitBitmap == 5) ? updateDatabase.ListMemory() : 0;

                        registerProject.BatchBuildAssistant(updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), dyf, updateDatabase.GenerateTreeNode());
                    }
                }
            }

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 31: the same count rules as operator 30, with the alternation starting from the
        /// other orientation. The first curve has a 0 second argument, and an odd trailing value
        /// goes in the fifth slot instead of the sixth.
        /// </summary>
        private void CopyOptions(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            int a = updateDatabase.ExitBitmap;
            if ((a - 4) % 8 == 0 || (a - 4) % 8 == 1)
            {
                double dyf = 0;

                if (a == 5)
                {
                    dyf = updateDatabase.ListMemory();
                }

                registerProject.BatchBuildAssistant(updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), dyf, updateDatabase.GenerateTreeNode());

                while (updateDatabase.ExitBitmap >= 8)
                {
                    registerProject.BatchBuildAssistant(0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), 0);

                    dyf = (updateDatabase.ExitBitmap == 5) ? updateDatabase.ListMemory() : 0;

                    registerProject.BatchBuildAssistant(updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), dyf, updateDatabase.GenerateTreeNode());
                }
            }
            else
            {
                if (a % 8 == 0 || a % 8 == 1)
                {
                    while (updateDatabase.ExitBitmap >= 8)
                    {
                        registerProject.BatchBuildAssistant(updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), 0, updateDatabase.GenerateTreeNode());

                        double dyf = (updateDatabase.ExitBitmap == 5) ? updateDatabase.ListMemory() : 0;

                        registerProject.BatchBuildAssistant(0, updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), updateDatabase.GenerateTreeNode(), dyf);
                    }
                }
            }

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Escape 35: two six-value curves from twelve values; any further operand is left to the
        /// closing PrintDeployment call.
        /// </summary>
        private void SplitAction(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            double dx1 = updateDatabase.GenerateTreeNode();
            double dy1 = updateDatabase.GenerateTreeNode();
            double dx2 = updateDatabase.GenerateTreeNode();
            double dy2 = updateDatabase.GenerateTreeNode();
            double dx3 = updateDatabase.GenerateTreeNode();
            double dy3 = updateDatabase.GenerateTreeNode();

            registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = updateDatabase.GenerateTreeNode();
            dy1 = updateDatabase.GenerateTreeNode();
            dx2 = updateDatabase.GenerateTreeNode();
            dy2 = updateDatabase.GenerateTreeNode();
            dx3 = updateDatabase.GenerateTreeNode();
            dy3 = updateDatabase.GenerateTreeNode();

            registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dx3, dy3);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Escape 34: seven values make two curves whose second arguments are 0. The third value is
        /// negated in the second curve's fourth slot, so the second curve undoes the first curve's
        /// rise, e.g. values 1..7 give (1,0,2,3,4,0) and (5,0,6,-3,7,0).
        /// </summary>
        private void ResolvePartition(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            double dx3 = updateDatabase.GenerateTreeNode();
            double dx4 = updateDatabase.GenerateTreeNode();
            double dx5 = updateDatabase.GenerateTreeNode();
            double dy5 = updateDatabase.GenerateTreeNode();
            double dx6 = updateDatabase.GenerateTreeNode();
            double dx7 = updateDatabase.GenerateTreeNode();
            double dy6 = updateDatabase.GenerateTreeNode();

            registerProject.BatchBuildAssistant(dx3, 0, dx4, dx5, dy5, 0);
            registerProject.BatchBuildAssistant(dx6, 0, dx7, -dx5, dy6, 0);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Escape 37: eleven values make two curves. The first five pairs are summed to choose the
        /// last point: if the x total is larger in magnitude, the eleventh value is the x step and
        /// y returns to the start. Otherwise the eleventh value is the y step and x returns to the
        /// start. E.g. sums 100 and 10 give a final pair (d6, -10).
        /// </summary>
        private void SortConfig(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            double dx1 = updateDatabase.GenerateTreeNode();
            double dy1 = updateDatabase.GenerateTreeNode();
            double dx2 = updateDatabase.GenerateTreeNode();
            double dy2 = updateDatabase.GenerateTreeNode();
            double dx3 = updateDatabase.GenerateTreeNode();
            double dy3 = updateDatabase.GenerateTreeNode();
            double dx4 = updateDatabase.GenerateTreeNode();
            double dy4 = updateDatabase.GenerateTreeNode();
            double dx5 = updateDatabase.GenerateTreeNode();
            double dy5 = updateDatabase.GenerateTreeNode();
            double d6 = updateDatabase.GenerateTreeNode();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double fd = 0;
            double md = 0;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                fd = d6;
                md = -sumY;
            }
            else
            {
                fd = -sumX;
                md = d6;
            }

            registerProject.BatchBuildAssistant(dx1, dy1, dx2, dy2, dx3, dy3);
            registerProject.BatchBuildAssistant(dx4, dy4, dx5, dy5, fd, md);

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Escape 36: nine values make two curves; the first ends with 0 in its last slot. The
        /// second's last slot is minus the sum of the second, fourth and eighth values, so the pair
        /// ends at the height it started from.
        /// </summary>
        private void BuildImage(SymbolProvider updateDatabase, ExtensibleGraphicPath registerProject)
        {
            double dx3 = updateDatabase.GenerateTreeNode();
            double dy3 = updateDatabase.GenerateTreeNode();
            double dx4 = updateDatabase.GenerateTreeNode();
            double dy4 = updateDatabase.GenerateTreeNode();
            double dx5 = updateDatabase.GenerateTreeNode();
            double dx6 = updateDatabase.GenerateTreeNode();
            double dx7 = updateDatabase.GenerateTreeNode();
            double dy6 = updateDatabase.GenerateTreeNode();
            double dy7 = updateDatabase.GenerateTreeNode();

            registerProject.BatchBuildAssistant(dx3, dy3, dx4, dy4, dx5, 0);
            registerProject.BatchBuildAssistant(dx6, 0, dx7, dy6, dy7, -(dy3 + dy4 + dy6));

            updateDatabase.PrintDeployment();
        }

        /// <summary>
        /// Operator 14. When four or more operands are present, it draws two other glyphs into this
        /// path. The data from the third operand is run first, the path is given the offsets, and
        /// the hint counter is zeroed. The data from the fourth operand is then run. Nothing is
        /// drawn if either lookup returns null or the nesting limit is reached.
        /// </summary>
        private void BatchBuildAssistant(int limit, SymbolProvider updateDatabase, ref int updateConverter, ExtensibleGraphicPath registerProject)
        {
            byte[] localSubrData;
            byte[] globalSubrData;
            double offsetX;
            double offsetY;
            BuildDatabase(updateDatabase, out localSubrData, out globalSubrData, out offsetX, out offsetY);

            if (localSubrData != null)
            {
                // Both glyphs must resolve; if only one does, neither is drawn.
                if (globalSubrData != null && subrNestingDepth < MaxSubrNesting)
                {
                    subrNestingDepth++;
                    try
                    {
                        ExitBitmap(globalSubrData, limit, updateDatabase, ref updateConverter, registerProject);

                        // Issued between the two runs, so the offsets affect only the second
                        // glyph's drawing.
                        registerProject.UnregisterTextFile(offsetX, offsetY);

                        // The second glyph counts its own stems from zero, so its hint mask
                        // lengths are not inflated by the first glyph's stems.
                        updateConverter = 0;

                        ExitBitmap(localSubrData, limit, updateDatabase, ref updateConverter, registerProject);
                    }
                    finally
                    {
                        subrNestingDepth--;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the four trailing operands of operator 14, first dropping extra leading ones, e.g.
        /// a width. Fewer than four leaves both outputs null and the offsets 0. Each index is
        /// mapped through CloseStore before EditClient fetches its bytes.
        /// </summary>
        private void BuildDatabase(SymbolProvider updateDatabase, out byte[] localSubrData, out byte[] globalSubrData, out double offsetX, out double offsetY)
        {
            int localSubrIndex = 0;
            int globalSubrIndex = 0;

            localSubrData = globalSubrData = null;
            offsetY = offsetX = 0;

            if (updateDatabase.ExitBitmap >= 4)
            {
                // Drops values from the front until exactly four remain, e.g. 5 operands drop one.
                while (updateDatabase.ExitBitmap >= 5)
                {
                    updateDatabase.GenerateTreeNode();
                }

                offsetX = updateDatabase.GenerateTreeNode();
                offsetY = updateDatabase.GenerateTreeNode();
                globalSubrIndex = (int)updateDatabase.GenerateTreeNode();
                localSubrIndex = (int)updateDatabase.GenerateTreeNode();

                localSubrIndex = LineFeed.CloseStore(localSubrIndex);
                localSubrData = LineFeed.EditClient(localSubrIndex);

                globalSubrIndex = LineFeed.CloseStore(globalSubrIndex);
                globalSubrData = LineFeed.EditClient(globalSubrIndex);
            }
        }

        /// <summary>
        /// Operator 10: the index comes from the newest operand and is resolved with the bias-like
        /// value passed through as limit. The bytes are then run inline with the same operand
        /// store, hint counter and path.
        /// </summary>
        private void OrderEmulator(int limit, SymbolProvider updateDatabase, ref int updateConverter, ExtensibleGraphicPath registerProject)
        {
            int localSubrIndex = (int)updateDatabase.ListMemory();
            // A null result, e.g. an index with no entry, skips the call without error.
            byte[] localSubrData = LineFeed.NavigateBitmap(limit, localSubrIndex, true);
            if (localSubrData != null && subrNestingDepth < MaxSubrNesting)
            {
                subrNestingDepth++;
                try
                {
                    ExitBitmap(localSubrData, limit, updateDatabase, ref updateConverter, registerProject);
                }
                finally
                {
                    subrNestingDepth--;
                }
            }
        }

        /// <summary>
        /// Operator 29: same inline run as operator 10, but the lookup goes through
        /// RegisterDeployment and ignores limit.
        /// </summary>
        private void ConnectDeployment(int limit, SymbolProvider updateDatabase, ref int updateConverter, ExtensibleGraphicPath registerProject)
        {
            int localSubrIndex = (int)updateDatabase.ListMemory();
            byte[] localSubrData = LineFeed.RegisterDeployment(localSubrIndex, true);
            if (localSubrData != null && subrNestingDepth < MaxSubrNesting)
            {
                subrNestingDepth++;
                try
                {
                    ExitBitmap(localSubrData, limit, updateDatabase, ref updateConverter, registerProject);
                }
                finally
                {
                    subrNestingDepth--;
                }
            }
        }

        /// <summary>
        /// Escape 3: produces 1 only when both operands are nonzero, otherwise 0.
        /// </summary>
        private void BatchBuildTemplate(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();
            if (op2 != 0 && op1 != 0)
            {
                updateDatabase.CloneDirectory(1);
                return;
            }

            updateDatabase.CloneDirectory(0);
        }

        private void CloseSelection(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();
            // Escape 4: produces 1 when either operand is nonzero.
            if (op2 != 0 || op1 != 0)
            {
                updateDatabase.CloneDirectory(1);
                return;
            }

            updateDatabase.CloneDirectory(0);
        }

        /// <summary>
        /// Escape 5: produces 1 for a zero operand and 0 for any other value.
        /// </summary>
        private void UpdateXmlFile(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            if (op1 == 0)
            {
                updateDatabase.CloneDirectory(1);
                return;
            }

            updateDatabase.CloneDirectory(0);
        }

        /// <summary>
        /// Escape 15: produces 1 when the two operands are exactly equal as doubles.
        /// </summary>
        private void FindDockingPane(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();

            if (op2 == op1)
            {
                updateDatabase.CloneDirectory(1);
                return;
            }

            updateDatabase.CloneDirectory(0);
        }

        /// <summary>
        /// Escape 22: four values are read newest first. When the second value read is at most the
        /// first, the fourth value read is produced; otherwise the third is produced.
        /// </summary>
        private void PrintTextFile(SymbolProvider updateDatabase)
        {
            double e2 = updateDatabase.ListMemory();
            double e1 = updateDatabase.ListMemory();
            double v2 = updateDatabase.ListMemory();
            double v1 = updateDatabase.ListMemory();

            if (e1 <= e2)
            {
                updateDatabase.CloneDirectory(v1);
                return;
            }

            updateDatabase.CloneDirectory(v2);
        }

        /// <summary>
        /// Escape 20: the newest operand is the slot index and the next one the value; an index
        /// outside 0..63 discards both.
        /// </summary>
        private void ProcessDomain(SymbolProvider updateDatabase)
        {
            int i = (int)updateDatabase.ListMemory();
            double val = updateDatabase.ListMemory();

            if (i >= 0 && i < withSelection.Length)
            {
                withSelection[i] = val;
            }
        }

        /// <summary>
        /// Escape 21: an index outside 0..63 consumes the index but produces nothing.
        /// </summary>
        private void SearchAction(SymbolProvider updateDatabase)
        {
            int i = (int)updateDatabase.ListMemory();
            if (i >= 0 && i < withSelection.Length)
            {
                updateDatabase.CloneDirectory(withSelection[i]);
            }
        }

        private void ViewControl(SymbolProvider updateDatabase)
        {
            double op = updateDatabase.ListMemory();
            updateDatabase.CloneDirectory(Math.Abs(op));
        }

        private void SearchGroup(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();
            updateDatabase.CloneDirectory(op2 + op1);
        }

        /// <summary>
        /// Escape 11: the newest operand is subtracted from the one below it, e.g. 10 then 3 read
        /// as 3 and 10 gives 7.
        /// </summary>
        private void SearchWindow(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();
            updateDatabase.CloneDirectory(op2 - op1);
        }

        private void CleanLine(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();

            // Escape 12: a zero divisor produces 0 instead of an infinity or NaN.
            if (op1 == 0)
            {
                updateDatabase.CloneDirectory(0);
                return;
            }

            updateDatabase.CloneDirectory(op2 / op1);
        }

        private void FormatDisk(SymbolProvider updateDatabase)
        {
            double op = updateDatabase.ListMemory();

            updateDatabase.CloneDirectory(-op);
        }

        /// <summary>
        /// Escape 23: a new Random is created each call, and the value is narrowed to float. A zero
        /// is replaced by 1, so the result is above 0 and at most 1.
        /// </summary>
        private void DetachDomain(SymbolProvider updateDatabase)
        {
            double val = (float)new Random().NextDouble();
            if (val == 0)
            {
                val = 1;
            }

            updateDatabase.CloneDirectory(val);
        }

        private void AllocateFunction(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();
            updateDatabase.CloneDirectory(op2 * op1);
        }

        /// <summary>
        /// Escape 26: negative input is clamped to 0, so the result is never NaN; the root is
        /// narrowed to float.
        /// </summary>
        private void ExitPackage(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();

            if (op1 < 0)
            {
                op1 = 0;
            }

            updateDatabase.CloneDirectory((float)Math.Sqrt(op1));
        }

        /// <summary>
        /// Escape 18: discards one operand.
        /// </summary>
        private void ReduceSymbol(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
        }

        /// <summary>
        /// Escape 28: values are read newest first and produced in that same order, which swaps the
        /// top two.
        /// </summary>
        private void QuoteToolbox(SymbolProvider updateDatabase)
        {
            double op1 = updateDatabase.ListMemory();
            double op2 = updateDatabase.ListMemory();
            updateDatabase.CloneDirectory(op1);
            updateDatabase.CloneDirectory(op2);
        }

        /// <summary>
        /// Escape 29: copies an element counted down from the newest, 0 meaning the newest itself.
        /// An out-of-range index falls back to 0, e.g. 5 remaining and index 2 reads element 5-2-1
        /// = 2.
        /// </summary>
        private void SelectConnection(SymbolProvider updateDatabase)
        {
            int op1 = (int)updateDatabase.ListMemory();
            if (op1 < 0 || op1 >= updateDatabase.ExitBitmap)
            {
                op1 = 0;
            }

            updateDatabase.CloneDirectory(updateDatabase[updateDatabase.ExitBitmap - op1 - 1]);
        }

        /// <summary>
        /// Escape 30: the newest operand is the shift and the next the element count; a count of
        /// zero or less leaves the operands as they are.
        /// </summary>
        private void ClearCondition(SymbolProvider updateDatabase)
        {
            int index = (int)updateDatabase.ListMemory();
            int count = (int)updateDatabase.ListMemory();

            if (count > 0)
            {
                updateDatabase.InsertMenuItem(count, index);
            }
        }

        /// <summary>
        /// Escape 27: produces again whatever CheckServer returns.
        /// </summary>
        private void AddProject(SymbolProvider updateDatabase)
        {
            updateDatabase.CloneDirectory(updateDatabase.CheckServer());
        }
    }
}
