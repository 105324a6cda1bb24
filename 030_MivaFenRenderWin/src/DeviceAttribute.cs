/*
 * Turns one glyph's Type 2 charstring into a GraphicPath. ToggleDialog resolves the glyph index,
 * fetches the charstring from stackReader, and runs CopyFile. CopyFile decodes operand bytes into
 * a ReferenceDictionary and sends each operator byte to a private handler. Path handlers read
 * their operands, add segments to the one shared GraphicPath, and most then call RemoveDrive.
 * Arithmetic and stack handlers take values from the same ReferenceDictionary and hand results
 * back to it. Subroutine and accent operators re-enter CopyFile with the same operands, path and
 * stem count, limited by the callDepth field, and the font matrix is applied to the path last.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// One instance keeps tabDocument and callDepth across glyphs; tabDocument is never cleared, so
    /// values stored with put while drawing one glyph are still readable by get in the next.
    /// </summary>
    internal class DeviceAttribute
    {
        byte[] connectionString;
        /// <summary>
        /// Font-level source for glyph charstrings (ProcessDeployment), local and global
        /// subroutines (DeployDirectory, Resolve), glyph index mapping (ViewAddin.AddSolution,
        /// OrderTemplate) and the glyph count CopyStub.
        /// </summary>
        ActionEventArgs stackReader;
        /// <summary>
        /// Transient array for the put and get operators (escape 20 and 21); both ignore any index
        /// outside 0..63.
        /// </summary>
        double[] tabDocument;
        /// <summary>
        /// Current nesting level of subroutine and accent calls. It is raised before each nested
        /// CopyFile and lowered in a finally block, so an exception cannot leave it raised.
        /// </summary>
        int callDepth;

        // Type 2 charstrings allow subroutine calls to nest at most 10 levels deep.
        private const int MaxCallDepth = 10;

        /// <summary>
        /// Only stores the reader and allocates the arrays; no font data is read until ToggleDialog
        /// runs.
        /// </summary>
        internal DeviceAttribute(ActionEventArgs stackReader)
        {
            this.stackReader = stackReader;
            this.connectionString = new byte[32];
            this.tabDocument = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition, with nothing in SplitClient, when the index is out of
        /// range, maps to 0, has no charstring, or interpretation throws. Otherwise it adds exactly
        /// one transformed path.
        /// </summary>
        internal GlyphDefinition ToggleDialog(int deviceType)
        {
            GlyphDefinition result = new GlyphDefinition();

            bool checkGlyphCount = true;
            // When rootUrl is not 0xffff and ViewAddin has an activeUri, a nonzero index is first
            // mapped through AddSolution and the CopyStub range check is skipped; index 0 passes
            // through unmapped.
            if (this.stackReader.OpenTextFile.rootUrl != 0xffff)
            {
                if (this.stackReader.ViewAddin.activeUri != null)
                {
                    if (deviceType != 0)
                    {
                        deviceType = this.stackReader.ViewAddin.AddSolution((ushort)deviceType);
                        // A mapping result of 0 counts as not found and yields the empty glyph.
                        if (deviceType == 0)
                        {
                            return result;
                        }
                    }
                    checkGlyphCount = false;
                }
            }
            // Without mapping, an index at or above CopyStub yields the empty glyph, e.g. index
            // 300 when CopyStub is 300.
            if (checkGlyphCount && deviceType >= this.stackReader.CopyStub)
            {
                return result;
            }

            byte[] charStrint = this.stackReader.ProcessDeployment(deviceType);

            if (charStrint != null)
            {
                // glyphOffset is not used here; it is passed down to DeployDirectory for local
                // subroutine lookup.
                int glyphOffset = this.stackReader.RemoveReference(deviceType);
                // Stem count for the whole glyph, including nested subroutines, so the hintmask
                // length always reflects every stem declared so far.
                int previousManager = 0;
                // The path starts with one item whose command is AttachAssistant and whose two
                // coordinates are zero; every later operator adds to this same GraphicPath.
                GraphicPathItem corruptedItem = new GraphicPathItem();
                corruptedItem.ItemCommand = GraphicPathCommand.AttachAssistant;
                corruptedItem.Points = new double[2];
                GraphicPath syncObject = new GraphicPath(corruptedItem);
                // A fresh operand store per glyph, so operands left over by one glyph never reach
                // the next.
                ReferenceDictionary charstrintIOperators = new ReferenceDictionary();
                try
                {
                    this.CopyFile(charStrint, glyphOffset, charstrintIOperators, ref previousManager, syncObject);

                    // Starts from the font-level matrix; the first AddDrive entry may combine with
                    // it or replace it below.
                    PdfMatrix fontMatrix = this.stackReader.OpenTextFile.lastVersion;

                    if (this.stackReader.AddDrive != null)
                    {
                        if (this.stackReader.AddDrive.Count > 0)
                        {
                            IconConverter fontProgram = this.stackReader.AddDrive[0];
                            if (fontProgram != null)
                            {
                                if (fontProgram.lastVersion != null)
                                {
                                    // containerCache chooses between multiplying a new PdfMatrix
                                    // built from the font-level matrix by the program's matrix,
                                    // and using the program's matrix alone.
                                    if (this.stackReader.OpenTextFile.containerCache)
                                    {
                                        fontMatrix = new PdfMatrix(fontMatrix);
                                        fontMatrix.Multiply(fontProgram.lastVersion);
                                    }
                                    else
                                    {
                                        fontMatrix = fontProgram.lastVersion;
                                    }
                                }
                            }
                        }
                    }

                    PdfMatrix glyphMatrix = new PdfMatrix(fontMatrix);
                    // The path is transformed with a PdfMatrix constructed from the chosen matrix
                    // before it is stored.
                    syncObject.ReduceXmlFile(glyphMatrix);

                    // Reached only after interpretation and the transform both succeed; a throw
                    // anywhere in the try skips this and result comes back without a path.
                    result.SplitClient.Add(syncObject);
                }
                catch
                {

                }
            }

            return result;
        }

        /// <summary>
        /// Walks one charstring byte by byte. Numbers are decoded with the Type 2 operand encoding
        /// and handed to UncheckAddin; all other bytes are operators. Extra bytes taken by a number
        /// or an escape advance i inside the loop. hintmask and cntrmask add the mask length
        /// returned by their handlers, so the mask bytes are never read as operators.
        /// </summary>
        private void CopyFile(byte[] OpcodeArray, int glyphOffset, ReferenceDictionary charstrintIOperators, ref int previousManager, GraphicPath syncObjectCount)
        {
            // Stays true until a stem or move handler has taken an odd leading operand (the
            // advance width in Type 2), so that operand is taken at most once per CopyFile call.
            bool isMove = true;
            int v = 0;
            double x1 = 0;
            for (int i = 0; i < OpcodeArray.Length; i++)
            {
                v = OpcodeArray[i];

                // Single-byte integers: 32 gives -107, 139 gives 0 and 246 gives 107.
                if (v >= 32 && v <= 246)
                {
                    x1 = (double)(v - 139);

                    charstrintIOperators.UncheckAddin(x1);
                }
                else if (v >= 247 && v <= 250)
                {
                    // Two-byte positive form: 247,0 gives 108 and 250,255 gives 3*256+255+108 =
                    // 1131.
                    int w = OpcodeArray[i + 1];
                    x1 = (double)((v - 247) * 256 + w + 108);

                    charstrintIOperators.UncheckAddin((double)x1);
                    i++;
                }
                else if (v >= 251 && v <= 254)
                {
                    // Get the next number
                    int w = OpcodeArray[i + 1];
                    // Mirror of the positive form: 251,0 gives -108 and 254,255 gives -1131.
                    x1 = (double)(-(v - 251) * 256 - w - 108);

                    charstrintIOperators.UncheckAddin((double)x1);
                    i++;
                }
                else if (v == 28)
                {
                    // Get a shortint
                    x1 = (double)(short)((OpcodeArray[i + 1] << 8) + OpcodeArray[i + 2]);

                    // The cast to short sign-extends the big-endian pair, so bytes 0xFF,0xFE give
                    // -2 rather than 65534.
                    charstrintIOperators.UncheckAddin((double)x1);
                    i += 2;
                }
                else if (v == 255)
                {
                    // Get a 16.16 bit number
                    short a = (short)((OpcodeArray[i + 1] << 8) + OpcodeArray[i + 2]);

                    // The low half is unsigned: with a = 1 and b = 0x8000 the value is 1 +
                    // 32768/65536 = 1.5.
                    int b = (OpcodeArray[i + 3] << 8) + OpcodeArray[i + 4];

                    // The fraction is divided in float before the sum is stored, so the result
                    // carries float precision.
                    x1 = a + (float)b / 65536;

                    charstrintIOperators.UncheckAddin(x1);
                    i += 4;
                }
                else
                {
                    // Operator bytes; the Type 2 operator names in these comments are only for
                    // orientation.
                    switch (v)
                    {
                        // Move operators
                        case 4: RuleChecker(charstrintIOperators, syncObjectCount, ref isMove);
                            break;

                        case 21: RemoveDrive(charstrintIOperators, syncObjectCount, ref isMove);
                            break;

                        case 22: ReplaceTeltanex(charstrintIOperators, syncObjectCount, ref isMove);
                            break;

                        // Outline operators
                        case 5: SelectPane(charstrintIOperators, syncObjectCount);
                            break;

                        case 6: HideStub(charstrintIOperators, syncObjectCount);
                            break;

                        case 7: LoadMenuItem(charstrintIOperators, syncObjectCount);
                            break;

                        case 8: ToggleVector(charstrintIOperators, syncObjectCount);
                            break;

                        case 24: ProcessConnection(charstrintIOperators, syncObjectCount);
                            break;

                        case 25: TestTeltanex(charstrintIOperators, syncObjectCount);
                            break;

                        case 26: DetachProcess(charstrintIOperators, syncObjectCount);
                            break;

                        case 27: CheckConnection(charstrintIOperators, syncObjectCount);
                            break;

                        case 31: FormatTreeNode(charstrintIOperators, syncObjectCount);
                            break;

                        case 30: GenerateStub(charstrintIOperators, syncObjectCount);
                            break;

                        // 10 (callsubr), 14 (endchar) and 29 (callgsubr) re-enter CopyFile with
                        // the same operands, stem count and path.
                        case 10: RemoveTextFile(glyphOffset, charstrintIOperators, ref previousManager, syncObjectCount);
                            break;

                        case 14: CopyXmlFile(glyphOffset, charstrintIOperators, ref previousManager, syncObjectCount);
                            break;

                        case 18:
                        // 1, 18, 3 and 23 declare stems; each operand pair raises previousManager
                        // by one.
                        case 1: UncheckAddin(charstrintIOperators, ref previousManager, ref isMove);
                            break;

                        // 19 (hintmask) and 20 (cntrmask) return the number of mask bytes that
                        // follow, and those bytes are skipped unread.
                        case 19: i += ViewAssistant(charstrintIOperators, ref previousManager, ref isMove);
                            break;

                        case 20: i += OpenDialog(charstrintIOperators, ref previousManager, ref isMove);
                            break;

                        case 23:
                        case 3: ExtractFile(charstrintIOperators, ref previousManager, ref isMove);
                            break;

                        case 29: AddActivity(glyphOffset, charstrintIOperators, ref previousManager, syncObjectCount);
                            break;

                        case 12:
                            // Escape byte 12: the second byte selects the operator and is skipped
                            // by the i++ after the inner switch, including codes not listed.
                            switch (OpcodeArray[i + 1])
                            {
                                case 3: ToggleDisk(charstrintIOperators);
                                    break;
                                case 4: SortDockingPane(charstrintIOperators);
                                    break;
                                case 5: HideControl(charstrintIOperators);
                                    break;
                                case 9: NavigateDeployment(charstrintIOperators);
                                    break;
                                case 10: RegisterImage(charstrintIOperators);
                                    break;
                                case 11: IncreaseDrive(charstrintIOperators);
                                    break;
                                case 12: ClearBitmap(charstrintIOperators);
                                    break;
                                case 14: RemoveAssistant(charstrintIOperators);
                                    break;
                                case 15: InsertDevice(charstrintIOperators);
                                    break;
                                case 18: OrderReference(charstrintIOperators);
                                    break;
                                case 20: SearchBuilder(charstrintIOperators);
                                    break;
                                case 21: BatchBuildDialog(charstrintIOperators);
                                    break;
                                case 22: ExitAction(charstrintIOperators);
                                    break;
                                case 23: EnableSolution(charstrintIOperators);
                                    break;
                                case 24: ReduceStub(charstrintIOperators);
                                    break;
                                case 26: ToggleWindow(charstrintIOperators);
                                    break;
                                case 27: RebuildBitmap(charstrintIOperators);
                                    break;
                                case 28: PublishDevice(charstrintIOperators);
                                    break;
                                case 29: BatchBuildForm(charstrintIOperators);
                                    break;
                                case 30: UpdateFile(charstrintIOperators);
                                    break;
                                // 34 to 37 are hflex, flex, hflex1 and flex1, the only escape
                                // operators that draw.
                                case 34: DisposeVector(charstrintIOperators, syncObjectCount);
                                    break;
                                case 35: ResolveOptions(charstrintIOperators, syncObjectCount);
                                    break;
                                case 36: CopyConnection(charstrintIOperators, syncObjectCount);
                                    break;
                                case 37: ReduceXmlFile(charstrintIOperators, syncObjectCount);
                                    break;
                            }

                            i++;
                            break;

                        // Unlisted operator bytes, 11 (return) among them, are passed over without
                        // touching the operands.
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stem declaration (1 and 18). While isMove is set, an odd count means the first operand
        /// is the width; it is taken with OpenDialog and dropped. Each remaining pair then adds one
        /// stem, so 5 operands give a width and 2 stems. The stem values are taken with
        /// ViewAssistant and not kept.
        /// </summary>
        private void UncheckAddin(ReferenceDictionary operators, ref int stemChecker, ref bool move)
        {
            if (move)
            {
                if (operators.AddSolution % 2 == 1)
                {
                    operators.OpenDialog();
                    move = false;
                }
            }

            while (operators.AddSolution > 0)
            {
                stemChecker++;
                operators.ViewAssistant();
                operators.ViewAssistant();
            }
        }
        /// <summary>
        /// Same consumption as UncheckAddin, used for 3 and 23, and by ViewAssistant and OpenDialog
        /// for stems given just before a mask.
        /// </summary>
        private void ExtractFile(ReferenceDictionary operators, ref int stemChecker, ref bool move)
        {
            if (move)
            {
                if (operators.AddSolution % 2 == 1)
                {
                    operators.OpenDialog();
                    move = false;
                }
            }

            while (operators.AddSolution > 0)
            {
                stemChecker++;
                double y1 = operators.ViewAssistant();
                double x1 = operators.ViewAssistant();
            }
        }

        /// <summary>
        /// hintmask: leftover operands are implicit stem pairs and are counted first. The mask has
        /// one bit per stem, rounded up to whole bytes: 10 stems give (10-1)/8+1 = 2 bytes, 8 stems
        /// give 1, and 0 stems give 0.
        /// </summary>
        private int ViewAssistant(ReferenceDictionary operators, ref int stemChecker, ref bool move)
        {
            int result = 0;

            if (operators.AddSolution > 0)
            {
                ExtractFile(operators, ref stemChecker, ref move);
            }
            if (stemChecker > 0)
            {
                result = (stemChecker - 1) / 8 + 1;
            }

            operators.RemoveDrive();

            return result;
        }


        /// <summary>
        /// cntrmask: same byte-count rule as ViewAssistant, using the stem total at this point.
        /// </summary>
        private int OpenDialog(ReferenceDictionary operators, ref int stemChecker, ref bool move)
        {
            int result = 0;

            if (operators.AddSolution > 0)
            {
                ExtractFile(operators, ref stemChecker, ref move);
            }
            if (stemChecker > 0)
            {
                result = (stemChecker - 1) / 8 + 1;
            }

            operators.RemoveDrive();

            return result;
        }

        /// <summary>
        /// rmoveto takes two operands, or three when the width comes first while isMove is set; the
        /// width value is overwritten right away.
        /// </summary>
        private void RemoveDrive(ReferenceDictionary operators, GraphicPath syncObjectCount, ref bool move)
        {
            double relY = 0.0, relX = 0.0;
            if (move)
            {
                if (operators.AddSolution % 2 == 1)
                {
                    relY = operators.OpenDialog();
                    move = false;
                }
            }

            relY = operators.OpenDialog();
            relX = operators.OpenDialog();
            // Hands the two values to the path's DetachProcess in the order they were taken.
            syncObjectCount.DetachProcess(relY, relX);

            operators.RemoveDrive();
        }
        /// <summary>
        /// hmoveto has one delta, so an even count (2) means a leading width; the move is passed as
        /// (value, 0).
        /// </summary>
        private void ReplaceTeltanex(ReferenceDictionary operators, GraphicPath syncObjectCount, ref bool move)
        {
            double y1 = 0;
            if (move)
            {
                if (operators.AddSolution % 2 == 0)
                {
                    y1 = operators.OpenDialog();
                    move = false;
                }
            }

            y1 = operators.OpenDialog();
            syncObjectCount.DetachProcess(y1, 0);

            operators.RemoveDrive();
        }

        /// <summary>
        /// vmoveto works like hmoveto, but its single delta is passed in the second position, as
        /// (0, value).
        /// </summary>
        private void RuleChecker(ReferenceDictionary operators, GraphicPath syncObjectCount, ref bool move)
        {
            double relX = 0.0, relY = 0.0;
            if (move)
            {
                if (operators.AddSolution % 2 == 0)
                {
                    relX = operators.OpenDialog();
                    move = false;
                }
            }

            relY = operators.OpenDialog();
            syncObjectCount.DetachProcess(0, relY);

            operators.RemoveDrive();
        }

        /// <summary>
        /// rlineto: one line per operand pair; a trailing odd operand is left for RemoveDrive.
        /// </summary>
        private void SelectPane(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            while (operators.AddSolution >= 2)
            {
                double relX = operators.OpenDialog();
                double relY = operators.OpenDialog();
                syncObjectCount.GenerateStub(relX, relY);
            }
            operators.RemoveDrive();
        }

        /// <summary>
        /// hlineto: lines alternate horizontal and vertical, starting horizontal. An odd count
        /// starts with an unpaired dx, so 3 operands give h, v, h and 4 give h, v, h, v. The loops
        /// take every operand, and no RemoveDrive follows.
        /// </summary>
        private void HideStub(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            if (operators.AddSolution % 2 == 1)
            {
                double deltaX = operators.OpenDialog();
                syncObjectCount.GenerateStub(deltaX, 0);

                while (operators.AddSolution > 0)
                {
                    double deltaY = operators.OpenDialog();
                    syncObjectCount.GenerateStub(0, deltaY);
                    deltaX = operators.OpenDialog();
                    syncObjectCount.GenerateStub(deltaX, 0);
                }
            }
            else
            {
                while (operators.AddSolution > 0)
                {
                    double deltaX = operators.OpenDialog();
                    syncObjectCount.GenerateStub(deltaX, 0);
                    double deltaY = operators.OpenDialog();
                    syncObjectCount.GenerateStub(0, deltaY);
                }
            }
        }

        /// <summary>
        /// vlineto: mirror of HideStub that starts vertical, so 3 operands give v, h, v.
        /// </summary>
        private void LoadMenuItem(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            if (operators.AddSolution % 2 == 1)
            {
                double deltaY = operators.OpenDialog();
                syncObjectCount.GenerateStub(0, deltaY);

                while (operators.AddSolution > 0)
                {
                    double deltaX = operators.OpenDialog();
                    syncObjectCount.GenerateStub(deltaX, 0);
                    deltaY = operators.OpenDialog();
                    syncObjectCount.GenerateStub(0, deltaY);
                }
            }
            else
            {
                while (operators.AddSolution > 0)
                {
                    double deltaY = operators.OpenDialog();
                    syncObjectCount.GenerateStub(0, deltaY);
                    double deltaX = operators.OpenDialog();
                    syncObjectCount.GenerateStub(deltaX, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: one curve per six operands; any remainder under six is left for RemoveDrive.
        /// </summary>
        private void ToggleVector(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            while (operators.AddSolution >= 6)
            {
                double relX1 = operators.OpenDialog();
                double relY1 = operators.OpenDialog();
                double relX2 = operators.OpenDialog();
                double relY2 = operators.OpenDialog();
                double relX3 = operators.OpenDialog();
                double relY3 = operators.OpenDialog();
                syncObjectCount.ResolveOptions(relX1, relY1, relX2, relY2, relX3, relY3);
            }

            operators.RemoveDrive();
        }

        /// <summary>
        /// rcurveline: curves are taken while eight or more operands remain, which leaves the last
        /// two for the closing line; 14 operands give two curves and then one line.
        /// </summary>
        private void ProcessConnection(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            while (operators.AddSolution >= 8)
            {
                double relX1 = operators.OpenDialog();
                double relY1 = operators.OpenDialog();
                double relX2 = operators.OpenDialog();
                double relY2 = operators.OpenDialog();
                double relX3 = operators.OpenDialog();
                double relY3 = operators.OpenDialog();

                syncObjectCount.ResolveOptions(relX1, relY1, relX2, relY2, relX3, relY3);
            }

            double relX4 = operators.OpenDialog();
            double relY4 = operators.OpenDialog();
            syncObjectCount.GenerateStub(relX4, relY4);

            operators.RemoveDrive();
        }

        /// <summary>
        /// rlinecurve: lines are taken while eight or more operands remain, so the last six form
        /// the curve; 10 operands give two lines and then one curve.
        /// </summary>
        private void TestTeltanex(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            while (operators.AddSolution >= 8)
            {
                double relX1 = operators.OpenDialog();
                double relY1 = operators.OpenDialog();
                syncObjectCount.GenerateStub(relX1, relY1);
            }

            double relX2 = operators.OpenDialog();
            double relY2 = operators.OpenDialog();
            double relX3 = operators.OpenDialog();
            double relY3 = operators.OpenDialog();

            double relX4 = operators.OpenDialog();
            double relY4 = operators.OpenDialog();

            syncObjectCount.ResolveOptions(relX2, relY2, relX3, relY3, relX4, relY4);

            operators.RemoveDrive();
        }

        /// <summary>
        /// vvcurveto: an odd count supplies the first curve's x start delta, and later curves use
        /// 0. Each curve takes four operands and has zero x in its final segment.
        /// </summary>
        private void DetachProcess(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            double value = 0;
            if (operators.AddSolution % 2 == 1)
            {
                value = operators.OpenDialog();
            }

            while (operators.AddSolution >= 4)
            {
                double x1 = operators.OpenDialog();
                double x2 = operators.OpenDialog();
                double x3 = operators.OpenDialog();

                double y1 = operators.OpenDialog();

                syncObjectCount.ResolveOptions(value, x1, x2, x3, 0, y1);
                value = 0;
            }

            operators.RemoveDrive();
        }

        /// <summary>
        /// hhcurveto: an odd count supplies the first curve's y start delta, and later curves use
        /// 0. Each curve takes four operands and has zero y in its final segment.
        /// </summary>
        private void CheckConnection(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            double value = 0;
            if (operators.AddSolution % 2 == 1)
            {
                value = operators.OpenDialog();
            }

            while (operators.AddSolution >= 4)
            {
                double x1 = operators.OpenDialog();
                double x2 = operators.OpenDialog();
                double x3 = operators.OpenDialog();
                double y1 = operators.OpenDialog();

                syncObjectCount.ResolveOptions(x1, value, x2, x3, y1, 0);

                value = 0;
            }

            operators.RemoveDrive();
        }

        /// <summary>
        /// vhcurveto: curves alternate vertical-start and horizontal-start. Counts 4, 5, 12, 13 and
        /// so on begin with one vertical-start curve, then pairs. Counts 8, 9, 16, 17 and so on use
        /// pairs only. Any other count draws nothing. When exactly five operands remain before a
        /// curve, the fifth is taken first with ViewAssistant and becomes that curve's sixth
        /// argument; 13 operands give three curves, the last carrying the extra value.
        /// </summary>
        private void GenerateStub(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            int currentOpCount = operators.AddSolution;
            if ((currentOpCount - 4) % 8 == 0 || (currentOpCount - 4) % 8 == 1)
            {
                double relX2 = 0;
                if (currentOpCount == 5)
                {
                    relX2 = operators.ViewAssistant();
                }
                syncObjectCount.ResolveOptions(0, operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), relX2);

                while (operators.AddSolution >= 8)
                {
                    syncObjectCount.ResolveOptions(operators.OpenDialog(), 0, operators.OpenDialog(), operators.OpenDialog(), 0, operators.OpenDialog());

                    if (operators.AddSolution == 5)
                    {
                        relX2 = operators.ViewAssistant();
                    }
                    else
                    {
                        relX2 = 0;
                    }

                    syncObjectCount.ResolveOptions(0, operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), relX2);
                }
            }
            else if (currentOpCount % 8 == 0 || currentOpCount % 8 == 1)
            {
                while (operators.AddSolution >= 8)
                {
                    syncObjectCount.ResolveOptions(0, operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), 0);

                    double relX2 = 0;

                    if (operators.AddSolution == 5)
                    {
                        relX2 = operators.ViewAssistant();
                    }

                    syncObjectCount.ResolveOptions(operators.OpenDialog(), 0, operators.OpenDialog(), operators.OpenDialog(), relX2, operators.OpenDialog());
                }
            }

            operators.RemoveDrive();
        }

        /// <summary>
        /// hvcurveto: same count rules as GenerateStub with orientation reversed, starting
        /// horizontal. A trailing fifth operand goes into the fifth argument of a horizontal-start
        /// curve and the sixth of a vertical-start one.
        /// </summary>
        private void FormatTreeNode(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            int currentOpCount = operators.AddSolution;
            if ((currentOpCount - 4) % 8 == 0 || (currentOpCount - 4) % 8 == 1)
            {
                double relX2 = 0;
                if (currentOpCount == 5)
                {
                    relX2 = operators.ViewAssistant();
                }
                syncObjectCount.ResolveOptions(operators.OpenDialog(), 0, operators.OpenDialog(), operators.OpenDialog(), relX2, operators.OpenDialog());

                while (operators.AddSolution >= 8)
                {
                    syncObjectCount.ResolveOptions(0, operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), 0);

                    if (operators.AddSolution == 5)
                    {
                        relX2 = operators.ViewAssistant();
                    }
                    else
                    {
                        relX2 = 0;
                    }

                    syncObjectCount.ResolveOptions(operators.OpenDialog(), 0, operators.OpenDialog(), operators.OpenDialog(), relX2, operators.OpenDialog());
                }
            }
            else if (currentOpCount % 8 == 0 || currentOpCount % 8 == 1)
            {
                while (operators.AddSolution >= 8)
                {
                    syncObjectCount.ResolveOptions(operators.OpenDialog(), 0, operators.OpenDialog(), operators.OpenDialog(), 0, operators.OpenDialog());

                    double relX2 = 0;

                    if (operators.AddSolution == 5)
                    {
                        relX2 = operators.ViewAssistant();
                    }

                    syncObjectCount.ResolveOptions(0, operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), operators.OpenDialog(), relX2);
                }
            }

            operators.RemoveDrive();
        }

        /// <summary>
        /// flex: twelve deltas make two curves, which are drawn unconditionally. The thirteenth
        /// operand, the flex depth in Type 2, is not read and is left for RemoveDrive.
        /// </summary>
        private void ResolveOptions(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            double y1 = operators.OpenDialog();
            double x1 = operators.OpenDialog();
            double y2 = operators.OpenDialog();
            double x2 = operators.OpenDialog();
            double y3 = operators.OpenDialog();
            double x3 = operators.OpenDialog();

            syncObjectCount.ResolveOptions(y1, x1, y2, x2, y3, x3);

            y1 = operators.OpenDialog();
            x1 = operators.OpenDialog();
            y2 = operators.OpenDialog();
            x2 = operators.OpenDialog();
            y3 = operators.OpenDialog();
            x3 = operators.OpenDialog();

            syncObjectCount.ResolveOptions(y1, x1, y2, x2, y3, x3);

            operators.RemoveDrive();
        }

        /// <summary>
        /// hflex uses seven operands. The third value taken, x2, is the only vertical delta; the
        /// second curve's -x2 brings y back to the start height, and every other y delta is 0.
        /// </summary>
        private void DisposeVector(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            double y1 = operators.OpenDialog();
            double x1 = operators.OpenDialog();
            double x2 = operators.OpenDialog();
            double y2 = operators.OpenDialog();
            double x3 = operators.OpenDialog();
            double y3 = operators.OpenDialog();
            double r1 = operators.OpenDialog();

            syncObjectCount.ResolveOptions(y1, 0, x1, x2, y2, 0);
            syncObjectCount.ResolveOptions(x3, 0, y3, -x2, r1, 0);

            operators.RemoveDrive();
        }

        /// <summary>
        /// flex1: eleven operands. The first ten are five delta pairs, and the last one completes
        /// the sixth point along one axis.
        /// </summary>
        private void ReduceXmlFile(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            double x1 = operators.OpenDialog();
            double y1 = operators.OpenDialog();
            double x2 = operators.OpenDialog();
            double y2 = operators.OpenDialog();
            double x3 = operators.OpenDialog();
            double y3 = operators.OpenDialog();
            double x4 = operators.OpenDialog();
            double y4 = operators.OpenDialog();
            double x5 = operators.OpenDialog();
            double y5 = operators.OpenDialog();

            // Example: dx sum 40 and dy sum -10 make the last operand dx6 and set dy6 to 10, so
            // the flex ends at its starting height.
            double xMovement = x1 + x2 + x3 + x4 + x5;
            double yMovement = y1 + y2 + y3 + y4 + y5;

            double finalPosition = operators.OpenDialog();
            double lastX = 0;
            double lastY = 0;
            // If the horizontal travel dominates, the last operand is dx and dy returns to the
            // start level. Otherwise it is dy and dx returns. Equal magnitudes choose dy.
            if (Math.Abs(xMovement) > Math.Abs(yMovement))
            {
                lastX = finalPosition;
                lastY = -yMovement;
            }
            else
            {
                lastY = finalPosition;
                lastX = -xMovement;
            }

            syncObjectCount.ResolveOptions(x1, y1, x2, y2, x3, y3);
            syncObjectCount.ResolveOptions(x4, y4, x5, y5, lastX, lastY);

            operators.RemoveDrive();
        }

        /// <summary>
        /// Horizontal flex with eased vertical offsets. Nine operands make two curves, and the
        /// second curve returns to the starting y.
        /// </summary>
        private void CopyConnection(ReferenceDictionary operators, GraphicPath syncObjectCount)
        {
            double y1 = operators.OpenDialog();
            double x1 = operators.OpenDialog();
            double x2 = operators.OpenDialog();
            double y2 = operators.OpenDialog();
            double x3 = operators.OpenDialog();
            double x4 = operators.OpenDialog();
            double y3 = operators.OpenDialog();
            double x5 = operators.OpenDialog();
            double x6 = operators.OpenDialog();

            syncObjectCount.ResolveOptions(y1, x1, x2, y2, x3, 0);
            // The last argument cancels the three vertical deltas x1, y2 and x5: with 5, 3 and -2
            // it is -6.
            syncObjectCount.ResolveOptions(x4, 0, y3, x5, x6, -(x1 + y2 + x5));

            operators.RemoveDrive();
        }

        /// <summary>
        /// endchar with at least four operands draws two other glyphs in accent style. The first
        /// charstring fetched, hintMaskCharstrint, is drawn first. Then TestTeltanex receives the
        /// two offsets, and the stem count is reset so the second glyph's hintmask lengths count
        /// only its own stems. With fewer operands, or either charstring missing, nothing is drawn.
        /// </summary>
        private void CopyXmlFile(int glyphOffset, ReferenceDictionary operators, ref int stemChecker, GraphicPath syncObjectCount)
        {
            byte[] flexCharstrint;
            byte[] hintMaskCharstrint;
            double endX, endY;
            this.DisconnectDeployment(operators, out flexCharstrint, out hintMaskCharstrint, out endX, out endY);
            if (flexCharstrint != null)
            {
                if (hintMaskCharstrint != null)
                {
                    // Both glyphs together use one nesting level; at the limit neither is drawn.
                    if (this.callDepth >= MaxCallDepth)
                    {
                        return;
                    }
                    this.callDepth++;
                    try
                    {
                        this.CopyFile(hintMaskCharstrint, glyphOffset, operators, ref stemChecker, syncObjectCount);

                        syncObjectCount.TestTeltanex(endX, endY);

                        stemChecker = 0;

                        this.CopyFile(flexCharstrint, glyphOffset, operators, ref stemChecker, syncObjectCount);
                    }
                    finally
                    {
                        this.callDepth--;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the endchar operands. Any beyond four, such as a width, are taken and discarded.
        /// Then come the x and y offsets, then two glyph codes, each mapped by OrderTemplate before
        /// ProcessDeployment fetches its charstring. With fewer than four operands the outputs stay
        /// null and 0.
        /// </summary>
        private void DisconnectDeployment(ReferenceDictionary operators, out byte[] flexCharstrint, out byte[] hintMaskCharstrint, out double endX, out double endY)
        {
            int flexGlyphIndex = 0;
            int hintMaskGlyphIndex = 0;
            flexCharstrint = hintMaskCharstrint = null;
            endX = endY = 0;

            if (operators.AddSolution >= 4)
            {
                while (operators.AddSolution >= 5)
                {
                    double arg = operators.OpenDialog();
                }

                endX = operators.OpenDialog();
                endY = operators.OpenDialog();

                hintMaskGlyphIndex = (int)operators.OpenDialog();
                flexGlyphIndex = (int)operators.OpenDialog();

                flexGlyphIndex = this.stackReader.OrderTemplate(flexGlyphIndex);

                flexCharstrint = this.stackReader.ProcessDeployment(flexGlyphIndex);

                hintMaskGlyphIndex = this.stackReader.OrderTemplate(hintMaskGlyphIndex);

                hintMaskCharstrint = this.stackReader.ProcessDeployment(hintMaskGlyphIndex);
            }
        }

        /// <summary>
        /// callsubr: the index is taken with ViewAssistant and resolved through DeployDirectory
        /// with glyphOffset. The subroutine runs on the caller's operands, stem count and path, so
        /// values it leaves stay visible to the caller. A missing subroutine, or a call at
        /// MaxCallDepth, is skipped after the index has been consumed.
        /// </summary>
        private void RemoveTextFile(int glyphOffset, ReferenceDictionary operators, ref int stemChecker, GraphicPath syncObjectCount)
        {
            int localSubrIndex = (int)operators.ViewAssistant();
            byte[] localSubrCharstrint = this.stackReader.DeployDirectory(glyphOffset, localSubrIndex, true);

            if (localSubrCharstrint != null && this.callDepth < MaxCallDepth)
            {
                this.callDepth++;
                try
                {
                    this.CopyFile(localSubrCharstrint, glyphOffset, operators, ref stemChecker, syncObjectCount);
                }
                finally
                {
                    this.callDepth--;
                }
            }
        }

        /// <summary>
        /// callgsubr works like RemoveTextFile, but the index is resolved through Resolve without
        /// glyphOffset.
        /// </summary>
        private void AddActivity(int glyphOffset, ReferenceDictionary operators, ref int stemChecker, GraphicPath syncObjectCount)
        {
            int globalSubrIndex = (int)operators.ViewAssistant();
            byte[] globalSubrCharstrint = this.stackReader.Resolve(globalSubrIndex, true);

            if (globalSubrCharstrint != null && this.callDepth < MaxCallDepth)
            {
                this.callDepth++;
                try
                {
                    this.CopyFile(globalSubrCharstrint, glyphOffset, operators, ref stemChecker, syncObjectCount);
                }
                finally
                {
                    this.callDepth--;
                }
            }
        }

        /// <summary>
        /// and (escape 3): gives 1.0 only when both values are nonzero; 2 and 0 give 0.0.
        /// </summary>
        private void ToggleDisk(ReferenceDictionary operators)
        {
            double b = operators.ViewAssistant();
            double a = operators.ViewAssistant();
            if (a == 0.0 || b == 0.0)
            {
                operators.UncheckAddin(0.0);
            }
            else
            {
                operators.UncheckAddin(1.0);
            }
        }

        /// <summary>
        /// or (escape 4): gives 1.0 when either value is nonzero.
        /// </summary>
        private void SortDockingPane(ReferenceDictionary operators)
        {
            double b = operators.ViewAssistant();
            double a = operators.ViewAssistant();
            if (a != 0.0 || b != 0.0)
            {
                operators.UncheckAddin(1.0);
            }
            else
            {
                operators.UncheckAddin(0.0);
            }
        }

        /// <summary>
        /// not (escape 5): 0 gives 1.0, and any nonzero value gives 0.0.
        /// </summary>
        private void HideControl(ReferenceDictionary operators)
        {
            double a = operators.ViewAssistant();
            if (a != 0.0)
            {
                operators.UncheckAddin(0.0);
            }
            else
            {
                operators.UncheckAddin(1.0);
            }
        }

        /// <summary>
        /// eq (escape 15): an exact double comparison, so values that differ only in a low fraction
        /// give 0.0.
        /// </summary>
        private void InsertDevice(ReferenceDictionary operators)
        {
            double t2 = operators.ViewAssistant();
            double t1 = operators.ViewAssistant();
            if (t1 != t2)
            {
                operators.UncheckAddin(0.0);
            }
            else
            {
                operators.UncheckAddin(1.0);
            }
        }

        /// <summary>
        /// ifelse (escape 22): four values are taken in the order v1, v2, s1, s2. s2 is handed back
        /// when v2 &lt;= v1, otherwise s1; v1 = 3 and v2 = 5 give s1.
        /// </summary>
        private void ExitAction(ReferenceDictionary operators)
        {
            double v1 = operators.ViewAssistant();
            double v2 = operators.ViewAssistant();
            double s1 = operators.ViewAssistant();
            double s2 = operators.ViewAssistant();

            if (v2 <= v1)
            {
                operators.UncheckAddin(s2);
            }
            else
            {
                operators.UncheckAddin(s1);
            }
        }

        /// <summary>
        /// put (escape 20): the first value taken is the index and the second is the stored value.
        /// The int cast truncates toward zero, so 2.7 writes slot 2.
        /// </summary>
        private void SearchBuilder(ReferenceDictionary operators)
        {
            int index = (int)operators.ViewAssistant();
            double value = operators.ViewAssistant();
            if (index >= 0)
            {
                if (index < this.tabDocument.Length)
                {
                    this.tabDocument[index] = value;
                }
            }
        }

        /// <summary>
        /// get (escape 21): an index outside 0..63 is consumed and nothing is handed back.
        /// </summary>
        private void BatchBuildDialog(ReferenceDictionary operators)
        {
            int index = (int)operators.ViewAssistant();
            if (index >= 0)
            {
                if (index < this.tabDocument.Length)
                {
                    operators.UncheckAddin(this.tabDocument[index]);
                }
            }
        }

        /// <summary>
        /// abs (escape 9).
        /// </summary>
        private void NavigateDeployment(ReferenceDictionary operators)
        {
            double a = operators.ViewAssistant();
            operators.UncheckAddin(Math.Abs(a));
        }

        /// <summary>
        /// add (escape 10).
        /// </summary>
        private void RegisterImage(ReferenceDictionary operators)
        {
            double a1 = operators.ViewAssistant();
            double a2 = operators.ViewAssistant();

            operators.UncheckAddin(a2 + a1);
        }

        /// <summary>
        /// sub (escape 11): the second value taken minus the first; taking 3 then 10 gives 7.
        /// </summary>
        private void IncreaseDrive(ReferenceDictionary operators)
        {
            double a1 = operators.ViewAssistant();
            double s1 = operators.ViewAssistant();

            operators.UncheckAddin(s1 - a1);
        }

        /// <summary>
        /// div (escape 12): the first value taken is the divisor, so 2 then 10 gives 5. A zero
        /// divisor gives 0 instead of an infinity.
        /// </summary>
        private void ClearBitmap(ReferenceDictionary operators)
        {
            double d1 = operators.ViewAssistant();
            double d2 = operators.ViewAssistant();
            if (d1 == 0)
            {
                operators.UncheckAddin(0);
            }
            else
            {
                operators.UncheckAddin(d2 / d1);
            }
        }

        /// <summary>
        /// neg (escape 14).
        /// </summary>
        private void RemoveAssistant(ReferenceDictionary operators)
        {
            double d = operators.ViewAssistant();
            operators.UncheckAddin(-d);
        }

        /// <summary>
        /// random (escape 23): a new Random is created on each call. NextDouble lies in [0,1), the
        /// float cast narrows it, and 0 is replaced by 1, so the result lies in (0,1].
        /// </summary>
        private void EnableSolution(ReferenceDictionary operators)
        {
            Random rnd = new Random();
            double d = (float)rnd.NextDouble();
            if (d == 0)
            {
                d = 1;
            }
            operators.UncheckAddin(d);
        }

        /// <summary>
        /// mul (escape 24).
        /// </summary>
        private void ReduceStub(ReferenceDictionary operators)
        {
            double d1 = operators.ViewAssistant();
            double d2 = operators.ViewAssistant();
            operators.UncheckAddin(d1 * d2);
        }

        /// <summary>
        /// sqrt (escape 26): negative input is clamped to 0 first, and the result is narrowed to
        /// float precision.
        /// </summary>
        private void ToggleWindow(ReferenceDictionary operators)
        {
            double d = operators.ViewAssistant();
            if (d < 0)
            {
                d = 0;
            }
            operators.UncheckAddin((float)Math.Sqrt(d));
        }

        /// <summary>
        /// drop (escape 18): the taken value is discarded.
        /// </summary>
        private void OrderReference(ReferenceDictionary operators)
        {
            double index = operators.ViewAssistant();
        }

        /// <summary>
        /// exch (escape 28): both values are handed back in the order they were taken.
        /// </summary>
        private void PublishDevice(ReferenceDictionary operators)
        {
            double item = operators.ViewAssistant();
            double value = operators.ViewAssistant();

            operators.UncheckAddin(item);
            operators.UncheckAddin(value);
        }

        /// <summary>
        /// index (escape 29): a negative or too-large index falls back to 0. AddSolution is read
        /// after the index is taken; with 4 remaining and index 1, slot 4-1-1 = 2 is copied.
        /// </summary>
        private void BatchBuildForm(ReferenceDictionary operators)
        {
            int itemToCopy = (int)operators.ViewAssistant();
            if (itemToCopy < 0 || itemToCopy >= operators.AddSolution)
            {
                itemToCopy = 0;
            }

            operators.UncheckAddin(operators[operators.AddSolution - itemToCopy - 1]);
        }

        /// <summary>
        /// roll (escape 30): the first value taken is the shift and the second is the count.
        /// DeployAspect runs only for a positive count.
        /// </summary>
        private void UpdateFile(ReferenceDictionary operators)
        {
            int toTheTop = (int)operators.ViewAssistant();
            int fromTheTop = (int)operators.ViewAssistant();
            if (fromTheTop > 0)
            {
                operators.DeployAspect(fromTheTop, toTheTop);
            }
        }

        /// <summary>
        /// dup (escape 27): the value from ExtractFile is handed to UncheckAddin again.
        /// </summary>
        private void RebuildBitmap(ReferenceDictionary operators)
        {
            operators.UncheckAddin(operators.ExtractFile());
        }
    }
}
