/*
 * Interprets Type 1 charstring programs for single-byte character codes and turns them into
 * outline path commands. AddMemory gets a glyph's bytes from the MethodHelper, resets the
 * per-glyph state and runs ClearDockingPane. ClearDockingPane decodes operand numbers onto a
 * ConfigConverter stack and hands each operator byte to a handler, which takes its operands from
 * that stack and drives the ExtensibleGraphicPath. Subroutine calls (DeployRegistry,
 * RebuildResource) and composite glyphs (HideDatabase) re-enter ClearDockingPane with the same
 * stacks and path. The fields for flex points, nesting count and visited subroutines are therefore
 * shared across that recursion and are reset before each glyph. After interpretation the path is
 * transformed by a matrix built from RebuildNode, and a copy of it goes into the returned
 * GlyphDefinition.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;

using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// State lives in fields and is reset at the start of each AddMemory call, so calls that
    /// overlap on one instance would share it.
    /// </summary>
    internal class IconInvoker
    {
        private byte[] tTFGlyfTable = new byte[32];
        /// <summary>
        /// Sixty-four storage slots, written by FreeTreeNode and read by RegisterTreeNode; both
        /// ignore indexes outside 0..63.
        /// </summary>
        private double[] argumentsList = new double[64];

        /// <summary>
        /// Up to seven points collected while hasStartPoint is set; RebuildResource case 0 turns
        /// them into two curves once all seven slots have been reached.
        /// </summary>
        private PdfPoint[] startPoints = new PdfPoint[7];

        /// <summary>
        /// Nesting depth of HideDatabase calls; a call that raises it to 8 returns at once.
        /// </summary>
        private int executionCount = 0;

        /// <summary>
        /// When true, the move handlers record their point into startPoints instead of moving the
        /// path. RebuildResource case 1 sets it and case 0 clears it.
        /// </summary>
        private bool hasStartPoint = false;

        /// <summary>
        /// Slot in startPoints that the next recorded move writes; only RebuildResource case 2
        /// advances it. At 7 or more, the move handlers fall back to moving the path.
        /// </summary>
        private int startPointsCount = 0;

        /// <summary>
        /// Subroutine indexes on the current call chain, passed down as visitedSubrs so
        /// DeployRegistry will not re-enter a subroutine that is already running.
        /// </summary>
        private Dictionary<int, int> callStack = new Dictionary<int, int>();

        /// <summary>
        /// Source of glyph, subroutine and component byte arrays, and of the RebuildNode divisor
        /// used to scale the result.
        /// </summary>
        private MethodHelper typefaceRepresentation;

        internal IconInvoker(MethodHelper typefaceRepresentation)
        {
            this.typefaceRepresentation = typefaceRepresentation;
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when charCode is 256 or more, or when DeleteDialog
        /// gives null for it. Otherwise CheckClient receives one entry, the transformed path.
        /// </summary>
        internal GlyphDefinition AddMemory(int charCode, ExtensibleGraphicPath extensibleGraphicPath)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            if (charCode >= 256)
            {
                return glyphDefinition;
            }
            
            byte[] glyphData = typefaceRepresentation.DeleteDialog(charCode);

            if (glyphData != null)
            {
                // Reset the state shared by the recursive interpreter so nothing from the previous
                // glyph carries over, such as half-collected flex points or a nonzero nesting
                // count.
                callStack.Clear();
                executionCount = 0;
                hasStartPoint = false;
                startPointsCount = 0;

                // The caller's path is prepared with FormatPackage before any drawing. Fresh
                // operand and transient stacks are made for each glyph.
                extensibleGraphicPath.FormatPackage();
                ConfigConverter glyphProgramEvaluator = new ConfigConverter();
                ConfigConverter transientStack = new ConfigConverter();
                // Depth starts at 0. The same path, stacks and callStack are threaded through
                // every nested subroutine or component call.
                ClearDockingPane(glyphData, 0, glyphProgramEvaluator, transientStack, extensibleGraphicPath, callStack);
                //normalize
                PdfMatrix flipYMatrix = new PdfMatrix((1/ typefaceRepresentation.RebuildNode), 0, 0, (1/typefaceRepresentation.RebuildNode), 0, 0);
                // The matrix has 1/RebuildNode on both diagonal entries and zero offsets, so it
                // scales both axes alike without translating.
                extensibleGraphicPath.AddMemory(flipYMatrix);
                // The entry is taken with CopyForm after the transform has been applied.
                glyphDefinition.CheckClient.Add(extensibleGraphicPath.CopyForm());
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Runs one charstring byte by byte. Operand bytes become numbers passed to OrderPage on
        /// evaluationStack, and operator bytes call handlers that take their operands from that
        /// stack. If the program ends inside a multi-byte number, the stack is cleared; for the
        /// 247–254 forms the program also stops there. Depth is read only to pass it on to
        /// DeployRegistry.
        /// </summary>
        private void ClearDockingPane(byte[] program, int depth, ConfigConverter evaluationStack, ConfigConverter transientStack, ExtensibleGraphicPath extensibleGraphicPath, Dictionary<int, int> visitedSubrs)
        {
            bool leafEdges = true;
            int current = 0;
            double item = 0;
            for (int index = 0; index < program.Length; index++)
            {
                current = program[index];
                //1-byte intger
                if ((current >= 32) && (current <= 246))
                {
                    // Single-byte numbers cover -107..107: byte 32 gives -107, 139 gives 0 and 246
                    // gives 107.
                    item = current - 139;
                    evaluationStack.OrderPage(item);
                    continue;
                }
                else if ((current >= 247) && (current <= 250))
                {
                    if (index + 1 < program.Length)
                    {
                        int nextCurrent = program[index + 1];
                        // The two-byte positive form covers 108..1131: bytes 247,0 give 108, and
                        // 250,255 give 3*256+255+108 = 1131. The second byte is consumed by the
                        // index++ below.
                        item = ((current - 247) * 256) + nextCurrent + 108;
                        evaluationStack.OrderPage(item);
                        index++;
                        continue;
                    }
                    else
                    {
                        // A truncated two-byte number empties the stack and abandons the rest of
                        // this program, returning to whichever ClearDockingPane call started it.
                        evaluationStack.ClearDockingPane();
                        return;
                    }
                }
                else if ((current >= 251) && (current <= 254))
                {
                    if (index + 1 < program.Length)
                    {
                        int nextCurrent = program[index + 1];
                        // Negative mirror of the form above: bytes 251,0 give -108, and 254,255
                        // give -3*256-255-108 = -1131.
                        item = (-(current - 251) * 256) - nextCurrent - 108;
                        evaluationStack.OrderPage(item);
                        index++;
                        continue;
                    }
                    else
                    {
                        evaluationStack.ClearDockingPane();
                        return;
                    }
                }
                switch (current)
                {
                    // These operator bytes are accepted and ignored. The stack is left as it is,
                    // so any operands stay for the next operator.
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
                        {
                            break;
                        }
                    // Bytes 1 and 18 both go to ExtractTreeNode, which takes two values and clears
                    // the stack without drawing.
                    case 1:
                        {
                            ExtractTreeNode(evaluationStack);
                            break;
                        }
                    case 3:
                        {
                            JoinToolbar(evaluationStack);
                            break;
                        }
                    // Byte 4 is a vertical move: DisconnectClient moves with x fixed at 0.
                    case 4:
                        {
                            DisconnectClient(evaluationStack, extensibleGraphicPath, ref leafEdges);
                            break;
                        }
                    case 5:
                        {
                            // Byte 5 draws a line by both offsets, byte 6 a horizontal line and
                            // byte 7 a vertical line, all through SplitQueue.
                            SplitQueue(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    case 6:
                        {
                            SelectDevice(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    case 7:
                        {
                            SortPane(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    // Byte 8 draws one curve from six values.
                    case 8:
                        {
                            ChangeView(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    // Byte 9 closes the current subpath through TestPage and leaves the stack
                    // untouched.
                    case 9:
                        {
                            ReplaceProject(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    // Byte 10 runs a subroutine whose index is taken from the stack; the current
                    // depth goes in as DeployRegistry's first argument.
                    case 10:
                        {
                            DeployRegistry(depth, evaluationStack, transientStack, extensibleGraphicPath, visitedSubrs);
                            break;
                        }
                    // Byte 11 changes nothing, and execution goes on with the next byte; a nested
                    // program returns only when its array runs out or a truncated number stops it.
                    case 11:
                        {
                            ToggleAssistant();
                            break;
                        }
                    // Byte 12 is a two-byte escape. The second byte picks the operator and is
                    // consumed by index++ even when it matches no case; in that case nothing else
                    // happens.
                    case 12:
                        {
                            if (index + 1 < program.Length)
                            {
                                int nextCurrent = program[index + 1];
                                switch (nextCurrent)
                                {
                                    case 1:
                                        {
                                            // Escapes 12 1 and 12 2 each take six values and clear
                                            // the stack without drawing.
                                            FormatPackage(evaluationStack);
                                            break;
                                        }
                                    case 2:
                                        {
                                            SplitControl(evaluationStack);
                                            break;
                                        }
                                    case 6:
                                        {
                                            // Escape 12 6 draws a composite from two component
                                            // glyphs.
                                            HideDatabase(evaluationStack, transientStack, extensibleGraphicPath, visitedSubrs);
                                            break;
                                        }
                                    case 7:
                                        {
                                            // Escape 12 7 takes four values and passes the third
                                            // and fourth taken to the path's PublishProject.
                                            PublishTemplate(evaluationStack, extensibleGraphicPath);
                                            break;
                                        }
                                    case 12:
                                        {
                                            // Escape 12 12 divides; a zero divisor yields 0
                                            // instead of infinity.
                                            UnregisterProcess(evaluationStack);
                                            break;
                                        }
                                    case 16:
                                        {
                                            // Escape 12 16 calls the other-subroutine handler,
                                            // which drives flex collection and the transient
                                            // stack.
                                            RebuildResource(evaluationStack, transientStack, extensibleGraphicPath);
                                            break;
                                        }
                                    case 17:
                                        {
                                            // Escape 12 17 moves one value from the transient
                                            // stack to the operand stack, or pushes 0 if the
                                            // transient stack is empty.
                                            SortView(evaluationStack, transientStack);
                                            break;
                                        }
                                    case 33:
                                        {
                                            // Escape 12 33 takes two values and discards them.
                                            DeployToolbar(evaluationStack, extensibleGraphicPath);
                                            break;
                                        }
                                }
                                // Skip the second escape byte.
                                index++;
                            }
                            else
                            {
                                // A lone 12 at the end of the program only clears the stack, and
                                // the loop then ends normally.
                                evaluationStack.ClearDockingPane();
                            }
                            break;
                        }
                    case 13:
                        {
                            // Byte 13 takes two values; only the second one taken reaches the
                            // path's PublishProject, with 0 as its second argument.
                            PublishProject(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    case 14:
                        {
                            // Byte 14 closes the path like byte 9 but does not stop the loop, so
                            // bytes after it are still interpreted.
                            ReduceDevice(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    case 18:
                        {
                            ExtractTreeNode(evaluationStack);
                            break;
                        }
                    case 21:
                        {
                            // Byte 21 moves by two offsets and byte 22 moves horizontally. Both
                            // are diverted into startPoints while flex points are being collected.
                            CloseMenuItem(evaluationStack, extensibleGraphicPath, ref leafEdges);
                            break;
                        }
                    case 22:
                        {
                            RegisterActivity(evaluationStack, extensibleGraphicPath, ref leafEdges);
                            break;
                        }
                    case 30:
                        {
                            // Bytes 30 and 31 draw curves from four values, with zeros filling the
                            // two omitted offsets.
                            ReplaceVector(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    case 31:
                        {
                            AddMenuItem(evaluationStack, extensibleGraphicPath);
                            break;
                        }
                    default:
                        {
                            if (current == 255)
                            {
                                //enter number
                                if (index + 4 < program.Length)
                                {
                                    // Four-byte big-endian integer: bytes 255,0,0,1,0 give 256.
                                    // The first byte is shifted into the top eight bits of an int,
                                    // so a first byte of 128 or more gives a negative value.
                                    item = ((program[(index + 1)]) << 24) + ((program[index + 2]) << 16) + ((program[index + 3]) << 8) + program[index + 4];
                                }
                                else
                                {
                                    // A truncated four-byte number clears the stack and the loop
                                    // continues, so the remaining bytes are read as ordinary
                                    // operators or operands.
                                    evaluationStack.ClearDockingPane();
                                    continue;
                                }
                                evaluationStack.OrderPage(item);
                                index += 4;
                                continue;
                            }
                            //enter number(2 bytes)
                            else if (current == 28)
                            {
                                //enter number
                                if (index + 2 < program.Length)
                                {
                                    // The high byte is shifted and narrowed to short before the
                                    // low byte is added. For example, bytes 28,255,56 give
                                    // (short)0xFF00 = -256, plus 56 = -200.
                                    item = ((short)((program[(index + 1)]) << 8) + program[index + 2]);
                                }
                                else
                                {
                                    // As with the four-byte form, a truncated number clears the
                                    // stack and the loop reads on from the next byte.
                                    evaluationStack.ClearDockingPane();
                                    continue;
                                }

                                evaluationStack.OrderPage(item);
                                // Skip the two data bytes; the break below then ends this switch.
                                index += 2;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Takes two values, discards them and clears the stack; the path is not touched.
        /// </summary>
        private void ExtractTreeNode(ConfigConverter evaluationStack)
        {
            double rightMarginX1 = evaluationStack.JoinMenu();
            double rightMarginY1 = evaluationStack.JoinMenu();
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes six values, draws nothing and clears the stack.
        /// </summary>
        private void SplitControl(ConfigConverter evaluationStack)
        {
            double z5 = evaluationStack.JoinMenu();
            double z4 = evaluationStack.JoinMenu();
            double z3 = evaluationStack.JoinMenu();
            double z2 = evaluationStack.JoinMenu();
            double z1 = evaluationStack.JoinMenu();
            double z0 = evaluationStack.JoinMenu();
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes two values and clears the stack. Byte 3 uses it, and so do the two mask-length
        /// helpers below.
        /// </summary>
        private void JoinToolbar(ConfigConverter evaluationStack)
        {
            double gray = evaluationStack.JoinMenu();
            double lsb = evaluationStack.JoinMenu();
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes six values, discards them and clears the stack.
        /// </summary>
        private void FormatPackage(ConfigConverter evaluationStack)
        {
            double x2 = evaluationStack.JoinMenu();
            double x1 = evaluationStack.JoinMenu();
            double y2 = evaluationStack.JoinMenu();
            double y1 = evaluationStack.JoinMenu();
            double z = evaluationStack.JoinMenu();
            double lsb = evaluationStack.JoinMenu();
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Clears the stack, taking two values first if any are present. It returns how many bytes
        /// a mask of nStems bits needs: nStems 9 gives (9-1)/8+1 = 2, nStems 8 gives 1, and zero or
        /// less gives 0. Neither ref argument is changed.
        /// </summary>
        private int BatchBuildVector(ConfigConverter evaluationStack, ref int nStems, ref bool leafEdges)
        {
            int loopCount = 0;
            if (evaluationStack.LoadConfig > 0)
            {
                JoinToolbar(evaluationStack);
            }

            if (nStems > 0)
            {
                loopCount = (nStems - 1) / 8 + 1;
            }

            evaluationStack.ClearDockingPane();

            return loopCount;
        }
        
        /// <summary>
        /// Same computation and stack effect as BatchBuildVector.
        /// </summary>
        private int ClearClient(ConfigConverter evaluationStack, ref int nStems, ref bool leafEdges)
        {
            int loopCount = 0;
            if (evaluationStack.LoadConfig > 0)
            {
                JoinToolbar(evaluationStack);
            }

            if (nStems > 0)
            {
                loopCount = (nStems - 1) / 8 + 1;
            }

            evaluationStack.ClearDockingPane();

            return loopCount;
        }

        /// <summary>
        /// Takes two values without using them and clears the stack; the path is not touched.
        /// </summary>
        private void DeployToolbar(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double vccy = evaluationStack.JoinMenu();
            double vccx = evaluationStack.JoinMenu();
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes two values. The second one taken becomes the first argument of the path's
        /// PublishProject, with 0 as the second, and the stack is then cleared.
        /// </summary>
        private void PublishProject(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.JoinMenu();
            double y1 = evaluationStack.JoinMenu();
            extensibleGraphicPath.PublishProject(y1, 0);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes four values and passes the fourth and third taken to the path's PublishProject;
        /// the first two are dropped.
        /// </summary>
        private void PublishTemplate(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double y2 = evaluationStack.JoinMenu();
            double x2 = evaluationStack.JoinMenu();
            double y1 = evaluationStack.JoinMenu();
            double x1 = evaluationStack.JoinMenu();
            extensibleGraphicPath.PublishProject(x1, y1);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Relative move by two offsets. While hasStartPoint is set and fewer than seven slots have
        /// been reached, the point is written to startPoints[startPointsCount] without advancing
        /// the count, so repeated moves overwrite one slot until RebuildResource case 2 moves on.
        /// Otherwise the path moves.
        /// </summary>
        private void CloseMenuItem(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath, ref bool leafEdges)
        {
            double y1 = evaluationStack.JoinMenu();
            double x1 = evaluationStack.JoinMenu();
            if ((hasStartPoint) && (startPointsCount >= 0))
            {
                if (startPointsCount < 7)
                {
                    startPoints[startPointsCount] = new PdfPoint();
                    startPoints[startPointsCount].X = (double)x1;
                    startPoints[startPointsCount].Y = (double)y1;
                }
                else
                {
                    extensibleGraphicPath.RegisterActivity((double)x1, (double)y1);
                }
            }
            else
            {
                extensibleGraphicPath.RegisterActivity((double)x1, (double)y1);
            }
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Horizontal move under the same flex rules as CloseMenuItem, with the y offset fixed at
        /// 0. The stored X is rounded through float first.
        /// </summary>
        private void RegisterActivity(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath, ref bool leafEdges)
        {
            double y1 = evaluationStack.JoinMenu();
            if ((hasStartPoint) && (startPointsCount >= 0))
            {
                if (startPointsCount < 7)
                {
                    startPoints[startPointsCount] = new PdfPoint();
                    startPoints[startPointsCount].X = (double)(float)y1;
                    startPoints[startPointsCount].Y = 0;
                }
                else
                {
                    extensibleGraphicPath.RegisterActivity((double)y1, 0);
                }
            }
            else
            {
                extensibleGraphicPath.RegisterActivity((double)y1, 0);
            }
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Vertical move with x fixed at 0, under the same flex rules as CloseMenuItem.
        /// </summary>
        private void DisconnectClient(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath, ref bool leafEdges)
        {
            double x1 = evaluationStack.JoinMenu();
            if ((hasStartPoint) && (startPointsCount >= 0))
            {
                if (startPointsCount < 7)
                {
                    startPoints[startPointsCount] = new PdfPoint();
                    startPoints[startPointsCount].X = (double)0;
                    startPoints[startPointsCount].Y = (double)x1;
                }
                else
                {
                    extensibleGraphicPath.RegisterActivity(0, (double)x1);
                }
            }
            else
            {
                extensibleGraphicPath.RegisterActivity(0, (double)x1);
            }
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Line by two offsets; the second value taken becomes the first argument of SplitQueue.
        /// </summary>
        private void SplitQueue(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.JoinMenu();
            double y1 = evaluationStack.JoinMenu();
            extensibleGraphicPath.SplitQueue((double)y1, (double)x1);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Horizontal line: the value goes to SplitQueue with 0 for the second argument.
        /// </summary>
        private void SelectDevice(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.JoinMenu();
            extensibleGraphicPath.SplitQueue((double)x1, 0);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Vertical line: 0 and the value go to SplitQueue. Unlike the other line handlers, it
        /// leaves the rest of the stack in place.
        /// </summary>
        private void SortPane(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double y1 = evaluationStack.JoinMenu();
            extensibleGraphicPath.SplitQueue(0, (double)y1);
        }

        /// <summary>
        /// Takes six values, named f down to a in the order taken, and passes them to the path's
        /// ListEditor as a..f.
        /// </summary>
        private void ChangeView(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double f = evaluationStack.JoinMenu();
            double e = evaluationStack.JoinMenu();
            double d = evaluationStack.JoinMenu();
            double c = evaluationStack.JoinMenu();
            double b = evaluationStack.JoinMenu();
            double a = evaluationStack.JoinMenu();

            extensibleGraphicPath.ListEditor(a, b, c, d, e, f);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes values with AddMemory rather than JoinMenu. While at least eight values remain it
        /// draws a curve from six of them, then draws a line from the next two and clears the
        /// stack. With 14 values it draws two curves and then a line; with 10 it draws one curve
        /// and one line, and the two leftover values are cleared.
        /// </summary>
        private void ListEditor(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double f;
            double e;
            while (evaluationStack.LoadConfig >= 8)
            {
                double d = evaluationStack.AddMemory();
                double c = evaluationStack.AddMemory();
                double b = evaluationStack.AddMemory();
                double a = evaluationStack.AddMemory();
                f = evaluationStack.AddMemory();
                e = evaluationStack.AddMemory();
                extensibleGraphicPath.ListEditor(d, c, b, a, f, e);
            }
            double x1 = evaluationStack.AddMemory();
            double y1 = evaluationStack.AddMemory();
            extensibleGraphicPath.SplitQueue(x1, y1);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Mirror of ListEditor: while at least eight values remain, each pair becomes a line, and
        /// the next six values make one final curve. With 10 values, two lines take four values and
        /// the curve takes the last six.
        /// </summary>
        private void EnableDatabase(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1;
            double y1;
            while (evaluationStack.LoadConfig >= 8)
            {
                double b = evaluationStack.AddMemory();
                double a = evaluationStack.AddMemory();
                extensibleGraphicPath.SplitQueue(b, a);
            }
            double f = evaluationStack.AddMemory();
            double e = evaluationStack.AddMemory();
            double d = evaluationStack.AddMemory();
            double c = evaluationStack.AddMemory();
            x1 = evaluationStack.AddMemory();
            y1 = evaluationStack.AddMemory();
            extensibleGraphicPath.ListEditor(f, e, d, c, x1, y1);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// An odd count means one extra leading value, used only as the first argument of the first
        /// curve and reset to 0 afterwards. Each curve takes four values; with 5 values, b then a,
        /// f, e, c give ListEditor(b, a, f, e, 0, c).
        /// </summary>
        private void CopyForm(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double b = 0;
            if (evaluationStack.LoadConfig % 2 == 1)
            {
                b = evaluationStack.AddMemory();
            }
            while (evaluationStack.LoadConfig >= 4)
            {
                double a = evaluationStack.AddMemory();
                double f = evaluationStack.AddMemory();
                double e = evaluationStack.AddMemory();
                double c = evaluationStack.AddMemory();
                extensibleGraphicPath.ListEditor(b, a, f, e, 0, c);
                b = 0;
            }
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Like CopyForm, but an extra leading value goes to the second argument of the first
        /// curve, so each call is ListEditor(b, c, a, f, e, 0).
        /// </summary>
        private void OpenAssistant(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double c = 0.0;
            if (evaluationStack.LoadConfig % 2 == 1)
            {
                c = evaluationStack.AddMemory();
            }
            while (evaluationStack.LoadConfig >= 4)
            {
                double b = evaluationStack.AddMemory();
                double a = evaluationStack.AddMemory();
                double f = evaluationStack.AddMemory();
                double e = evaluationStack.AddMemory();
                extensibleGraphicPath.ListEditor(b, c, a, f, e, 0);
                c = 0.0;
            }
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes four values and passes them as arguments two to five of ListEditor, with 0 first
        /// and last.
        /// </summary>
        private void ReplaceVector(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double v5 = evaluationStack.JoinMenu();
            double v4 = evaluationStack.JoinMenu();
            double v3 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();
            extensibleGraphicPath.ListEditor(0, v2, v3, v4, v5, 0);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// The four values, named in reverse order of taking, become ListEditor(v3, 0, v4, v5, 0,
        /// v6).
        /// </summary>
        private void AddMenuItem(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double v6 = evaluationStack.JoinMenu();
            double v5 = evaluationStack.JoinMenu();
            double v4 = evaluationStack.JoinMenu();
            double v3 = evaluationStack.JoinMenu();
            extensibleGraphicPath.ListEditor(v3, 0, v4, v5, 0, v6);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Takes twelve values with AddMemory and draws two six-argument curves in the order taken,
        /// then clears the stack.
        /// </summary>
        private void SaveSelection(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.AddMemory();
            double y1 = evaluationStack.AddMemory();
            double x2 = evaluationStack.AddMemory();
            double y2 = evaluationStack.AddMemory();
            double x3 = evaluationStack.AddMemory();
            double y3 = evaluationStack.AddMemory();
            extensibleGraphicPath.ListEditor(x1, y1, x2, y2, x3, y3);

            x1 = evaluationStack.AddMemory();
            y1 = evaluationStack.AddMemory();
            x2 = evaluationStack.AddMemory();
            y2 = evaluationStack.AddMemory();
            x3 = evaluationStack.AddMemory();
            y3 = evaluationStack.AddMemory();
            extensibleGraphicPath.ListEditor(x1, y1, x2, y2, x3, y3);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Seven values make two curves. The second curve's fourth argument is -y2, so the y
        /// arguments of the two calls sum to zero (0+y2+0 and 0-y2+0).
        /// </summary>
        private void CleanActivity(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.AddMemory();
            double x2 = evaluationStack.AddMemory();
            double y2 = evaluationStack.AddMemory();
            double x3 = evaluationStack.AddMemory();
            double y3 = evaluationStack.AddMemory();
            double x4 = evaluationStack.AddMemory();
            double y4 = evaluationStack.AddMemory();

            extensibleGraphicPath.ListEditor(x1, 0, x2, y2, x3, 0);

            extensibleGraphicPath.ListEditor(y3, 0, x4, -y2, y4, 0);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Eleven values: five coordinate pairs, then a final delta. If |sum of x| exceeds |sum of
        /// y|, the last x is delta and the last y is minus the y sum; otherwise y is delta and x is
        /// minus the x sum. Example: x sum 100 and y sum 20 give xVal = delta and yVal = -20.
        /// </summary>
        private void ViewSelection(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.AddMemory();
            double y1 = evaluationStack.AddMemory();
            double x2 = evaluationStack.AddMemory();
            double y2 = evaluationStack.AddMemory();
            double x3 = evaluationStack.AddMemory();
            double y3 = evaluationStack.AddMemory();
            double x4 = evaluationStack.AddMemory();
            double y4 = evaluationStack.AddMemory();
            double x5 = evaluationStack.AddMemory();
            double y5 = evaluationStack.AddMemory();
            double total = x1 + x2 + x3 + x4 + x5;
            double total2 = y1 + y2 + y3 + y4 + y5;
            double delta = evaluationStack.AddMemory();
            double xVal = -total;
            double yVal = -total2;
            if (Math.Abs(total) > Math.Abs(total2))
            {
                xVal = delta;
            }
            else
            {
                yVal = delta;
            }

            extensibleGraphicPath.ListEditor(x1, y1, x2, y2, x3, y3);
            extensibleGraphicPath.ListEditor(x4, y4, x5, y5, xVal, yVal);
            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Nine values make two curves. The last y argument is -(y1+y2+y5), so the y arguments
        /// across both calls sum to zero.
        /// </summary>
        private void UncheckMethod(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x1 = evaluationStack.AddMemory();
            double y1 = evaluationStack.AddMemory();
            double x2 = evaluationStack.AddMemory();
            double y2 = evaluationStack.AddMemory();
            double x3 = evaluationStack.AddMemory();
            double x4 = evaluationStack.AddMemory();
            double x5 = evaluationStack.AddMemory();
            double y5 = evaluationStack.AddMemory();
            double x6 = evaluationStack.AddMemory();

            extensibleGraphicPath.ListEditor(x1, y1, x2, y2, x3, 0);
            extensibleGraphicPath.ListEditor(x4, 0, x5, y5, x6, -(y1 + y2 + y5));

            evaluationStack.ClearDockingPane();
        }

        /// <summary>
        /// Closes the subpath through the path's TestPage and takes nothing from the stack.
        /// </summary>
        private void ReplaceProject(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            extensibleGraphicPath.TestPage();
        }

        /// <summary>
        /// Same effect as ReplaceProject.
        /// </summary>
        private void ReduceDevice(ConfigConverter evaluationStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            extensibleGraphicPath.TestPage();
        }

        /// <summary>
        /// Draws a composite: first one component, then a PublishTemplate(x2, y2) call on the path,
        /// then the second component, all through the same stacks and visited set. A call that
        /// brings executionCount to 8 returns at once; a call that proceeds lowers the count again
        /// on the way out.
        /// </summary>
        private void HideDatabase(ConfigConverter evaluationStack, ConfigConverter transientStack, ExtensibleGraphicPath extensibleGraphicPath, Dictionary<int, int> visitedSubrs)
        {
            executionCount++;
            if (executionCount >= 8)
            {
                return;
            }

            byte[] subroutineArr;
            byte[] glyphData;
            double x2;
            double y2;

            ViewDrive(evaluationStack, out subroutineArr, out glyphData, out x2, out y2);

            // Nothing is drawn unless both component lookups gave an array.
            if ((glyphData != null) && (subroutineArr != null))
            {
                // The array looked up from the third value taken is drawn first, then the one from
                // the fourth.
                ClearDockingPane(glyphData, 0, evaluationStack, transientStack, extensibleGraphicPath, visitedSubrs);
                extensibleGraphicPath.PublishTemplate(x2, y2);
                ClearDockingPane(subroutineArr, 0, evaluationStack, transientStack, extensibleGraphicPath, visitedSubrs);
            }

            executionCount--;
        }

        /// <summary>
        /// With fewer than four values on the stack, the outputs stay null and 0. Otherwise it
        /// drops values with AddMemory until four remain, then reads x2, y2 and two codes in that
        /// order and looks each code up with CloseDisk. With six values, for example, two are
        /// dropped first.
        /// </summary>
        private void ViewDrive(ConfigConverter evaluationStack, out byte[] subroutineArr, out byte[] glyphData, out double x2, out double y2)
        {
            int glyphIndex = 0;
            int glyphId = 0;
            x2 = y2 = 0;
            subroutineArr = glyphData = null;

            if (evaluationStack.LoadConfig >= 4)
            {
                while (evaluationStack.LoadConfig >= 5)
                {
                    double discard = evaluationStack.AddMemory();
                }

                x2 = evaluationStack.AddMemory();
                y2 = evaluationStack.AddMemory();
                glyphId = (int)evaluationStack.AddMemory();
                glyphIndex = (int)evaluationStack.AddMemory();

                glyphData = typefaceRepresentation.CloseDisk((int)glyphId);
                subroutineArr = typefaceRepresentation.CloseDisk((int)glyphIndex);
            }
        }

        /// <summary>
        /// Has no body, so byte 11 changes no state.
        /// </summary>
        private void ToggleAssistant()
        {
        }

        /// <summary>
        /// Runs the subroutine whose index is taken from the stack. The index is added to
        /// visitedSubrs before the nested run and removed after it, so a later call may run it
        /// again, but a call from inside itself, directly or through others, is skipped. When
        /// ReplaceToolbox gives null, nothing runs and the index is still removed.
        /// </summary>
        private void DeployRegistry(int charCode, ConfigConverter evaluationStack, ConfigConverter transientStack, ExtensibleGraphicPath extensibleGraphicPath, Dictionary<int, int> visitedSubrs)
        {
            int index = (int)evaluationStack.JoinMenu();
            //Infinite loop
            if (visitedSubrs.ContainsKey(index))
            {
                return;
            }
            visitedSubrs[index] = index;

            byte[] subr = typefaceRepresentation.ReplaceToolbox(index);
            if (subr != null)
            {
                ClearDockingPane(subr, charCode, evaluationStack, transientStack, extensibleGraphicPath, visitedSubrs);
            }
            visitedSubrs.Remove(index);

        }

        private void RebuildResource(ConfigConverter evaluationStack, ConfigConverter transientStack, ExtensibleGraphicPath extensibleGraphicPath)
        {
            // The subroutine number and an argument count are taken first; the count is not read
            // again, and numbers other than 0 to 3 do nothing further.
            int subrIndex = (int)evaluationStack.JoinMenu();
            double argCount = evaluationStack.JoinMenu();
            double option3;

            switch (subrIndex)
            {
                case 0:
                    {
                        int y = (int)evaluationStack.JoinMenu();
                        int x = (int)evaluationStack.JoinMenu();

                        option3 = evaluationStack.JoinMenu();

                        // Flex end. With all seven points present, point 0 is added to point 1 to
                        // form the first curve's first offset, points 2 and 3 complete that curve,
                        // and points 4 to 6 form the second. Example: points 0 and 1 of (10,0) and
                        // (5,2) give a first pair of (15,2). With fewer points no curve is drawn.
                        if (startPointsCount == 7)
                        {
                            double x1, y1, x2, y2, x3, y3;

                            x1 = startPoints[0].X;
                            y1 = startPoints[0].Y;
                            x2 = x1 + startPoints[1].X;
                            y2 = y1 + startPoints[1].Y;
                            x3 = startPoints[2].X;
                            y3 = startPoints[2].Y;
                            double x4 = startPoints[3].X;
                            double y4 = startPoints[3].Y;
                            extensibleGraphicPath.ListEditor(x2, y2, x3, y3, x4, y4);

                            x2 = startPoints[4].X;
                            y2 = startPoints[4].Y;
                            x3 = startPoints[5].X;
                            y3 = startPoints[5].Y;
                            x4 = startPoints[6].X;
                            y4 = startPoints[6].Y;
                            extensibleGraphicPath.ListEditor(x2, y2, x3, y3, x4, y4);
                        }

                        // Leave flex mode and push y then x onto the transient stack, for SortView
                        // to hand back later.
                        hasStartPoint = false;
                        startPointsCount = 0;
                        transientStack.OrderPage((double)y);
                        transientStack.OrderPage((double)x);
                        break;
                    }
                case 1:
                    {
                        // Flex start: begin collecting into slot 0.
                        hasStartPoint = true;
                        startPointsCount = 0;
                        break;
                    }
                case 2:
                    {
                        // Move to the next slot; moves made between these calls overwrite the
                        // current one.
                        startPointsCount++;
                        break;
                    }
                case 3:
                    {
                        // Puts the value 3 on the transient stack.
                        transientStack.OrderPage(3);
                        break;
                    }
            }
        }

        private void SortView(ConfigConverter evaluationStack, ConfigConverter transientStack)
        {
            // Hands back a value left by RebuildResource on the transient stack, or 0 when none is
            // left.
            if (transientStack.LoadConfig > 0)
            {
                double i = transientStack.JoinMenu();
                evaluationStack.OrderPage((double)i);
            }
            else
            {
                evaluationStack.OrderPage(0);
            }
        }

        /// <summary>
        /// Logical and: pushes 1 only when both values are nonzero.
        /// </summary>
        private void TestControl(ConfigConverter evaluationStack)
        {
            double v2 = evaluationStack.JoinMenu();
            double v1 = evaluationStack.JoinMenu();

            if (v1 != 0 && v2 != 0)
            {
                evaluationStack.OrderPage(1);
            }
            else
            {
                evaluationStack.OrderPage(0);
            }
        }

        /// <summary>
        /// Logical or: pushes 1 when either value is nonzero.
        /// </summary>
        private void ShowPartition(ConfigConverter evaluationStack)
        {
            double v2 = evaluationStack.JoinMenu();
            double v1 = evaluationStack.JoinMenu();

            if (v1 != 0 || v2 != 0)
            {
                evaluationStack.OrderPage(1);
            }
            else
            {
                evaluationStack.OrderPage(0);
            }
        }

        /// <summary>
        /// Logical not: pushes 1 for zero and 0 otherwise.
        /// </summary>
        private void ProcessBitmap(ConfigConverter evaluationStack)
        {
            double v2 = evaluationStack.JoinMenu();
            if (v2 == 0)
            {
                evaluationStack.OrderPage(1);
            }
            else
            {
                evaluationStack.OrderPage(0);
            }
        }

        /// <summary>
        /// Equality test, pushing 1 when the two values are equal and 0 otherwise.
        /// </summary>
        private void EnableEmulator(ConfigConverter evaluationStack)
        {
            double v1 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();
            if ((double)v2 == v1)
            {
                evaluationStack.OrderPage(1);
            }
            else
            {
                evaluationStack.OrderPage(0);
            }
        }

        /// <summary>
        /// Takes four values and pushes one back: s1 (the fourth taken) when now (the second) is at
        /// most then (the first), otherwise s2 (the third). Example: then 5 and now 3 select s1.
        /// </summary>
        private void ClearRegistry(ConfigConverter evaluationStack)
        {
            double then = evaluationStack.JoinMenu();
            double now = evaluationStack.JoinMenu();
            double s2 = evaluationStack.JoinMenu();
            double s1 = evaluationStack.JoinMenu();

            if (now <= then)
            {
                evaluationStack.OrderPage((double)s1);
            }
            else
            {
                evaluationStack.OrderPage((double)s2);
            }
        }

        /// <summary>
        /// The slot index is taken first and the value second; a value with an index outside the
        /// array is dropped.
        /// </summary>
        private void FreeTreeNode(ConfigConverter evaluationStack)
        {
            int optionNum = (int)evaluationStack.JoinMenu();
            double getValue = evaluationStack.JoinMenu();
            if (optionNum >= 0)
            {
                if (optionNum < argumentsList.Length)
                {
                    argumentsList[optionNum] = getValue;
                }
            }
        }

        /// <summary>
        /// An index outside the array pushes nothing, so the stack ends one value shorter.
        /// </summary>
        private void RegisterTreeNode(ConfigConverter evaluationStack)
        {
            int optionNum = (int)evaluationStack.JoinMenu();
            if (optionNum >= 0)
            {
                if (optionNum < argumentsList.Length)
                {
                    evaluationStack.OrderPage(argumentsList[optionNum]);
                }
            }
        }

        /// <summary>
        /// Replaces the value with its absolute value.
        /// </summary>
        private void BatchBuildOptions(ConfigConverter evaluationStack)
        {
            double v = evaluationStack.JoinMenu();
            evaluationStack.OrderPage(System.Math.Abs(v));
        }

        /// <summary>
        /// Sum of the two values taken.
        /// </summary>
        private void ShowNetwork(ConfigConverter evaluationStack)
        {
            double v1 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();
            evaluationStack.OrderPage((double)(v2 + v1));
        }

        /// <summary>
        /// The second value taken minus the first: taking 3 and then 10 gives 7.
        /// </summary>
        private void DeployDialog(ConfigConverter evaluationStack)
        {
            double v1 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();
            evaluationStack.OrderPage((double)(v2 - v1));
        }

        /// <summary>
        /// The second value taken divided by the first: taking 4 and then 10 gives 2.5. A zero
        /// divisor pushes 0.
        /// </summary>
        private void UnregisterProcess(ConfigConverter evaluationStack)
        {
            double v1 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();

            if (v1 == 0.0)
            {
                evaluationStack.OrderPage(0);
            }
            else
            {
                evaluationStack.OrderPage((double)(v2 / v1));
            }
        }

        /// <summary>
        /// Negation of the value taken.
        /// </summary>
        private void AddDrive(ConfigConverter evaluationStack)
        {
            double v = evaluationStack.JoinMenu();
            evaluationStack.OrderPage(-v);
        }

        /// <summary>
        /// Pushes a pseudo-random value in (0, 1]. NextDouble gives [0, 1), which is rounded to
        /// float, and an exact 0 is replaced by 1.
        /// </summary>
        private void CheckPane(ConfigConverter evaluationStack)
        {
            var random = new System.Random();
            double v = (float)random.NextDouble();
            if (v == 0)
            {
                v = 1;
            }
            evaluationStack.OrderPage((float)v);
        }

        /// <summary>
        /// Product of the two values taken.
        /// </summary>
        private void EnableStub(ConfigConverter evaluationStack)
        {
            double v1 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();
            evaluationStack.OrderPage((double)(v1 * v2));
        }

        /// <summary>
        /// Square root, with negative input clamped to 0 and the result rounded to float.
        /// </summary>
        private void ReducePartition(ConfigConverter evaluationStack)
        {
            double v = evaluationStack.JoinMenu();
            if (v < 0)
            {
                v = 0;
            }

            evaluationStack.OrderPage((float)System.Math.Sqrt(v));
        }

        /// <summary>
        /// Takes one value and discards it.
        /// </summary>
        private void LoadContext(ConfigConverter evaluationStack)
        {
            double v = evaluationStack.JoinMenu();
        }

        /// <summary>
        /// Takes two values and gives them back to OrderPage with the first one taken added first.
        /// </summary>
        private void ClearProcess(ConfigConverter evaluationStack)
        {
            double v1 = evaluationStack.JoinMenu();
            double v2 = evaluationStack.JoinMenu();
            evaluationStack.OrderPage((double)v1);
            evaluationStack.OrderPage((double)v2);
        }

        /// <summary>
        /// Copies an element selected by depth: it reads evaluationStack[LoadConfig - v - 1], so v
        /// = 0 selects the last indexed element. A negative v, or one not below the count remaining
        /// after v was taken, is treated as 0.
        /// </summary>
        private void TogglePane(ConfigConverter evaluationStack)
        {
            int v = (int)evaluationStack.JoinMenu();
            if (v < 0 || v >= evaluationStack.LoadConfig)
            {
                v = 0;
            }

            evaluationStack.OrderPage(evaluationStack[(evaluationStack.LoadConfig) - v - 1]);
        }

        /// <summary>
        /// Takes v and then n, and calls SplitControl(n, v) on the stack only when n is positive.
        /// </summary>
        private void CheckForm(ConfigConverter evaluationStack)
        {
            int v = (int)evaluationStack.JoinMenu();
            int n = (int)evaluationStack.JoinMenu();

            if (n > 0)
            {
                evaluationStack.SplitControl(n, v);
            }
        }

        /// <summary>
        /// Hands the result of the stack's TestPage straight back to OrderPage.
        /// </summary>
        private void ExitPackage(ConfigConverter evaluationStack)
        {
            evaluationStack.OrderPage(evaluationStack.TestPage());
        }
    }
}
