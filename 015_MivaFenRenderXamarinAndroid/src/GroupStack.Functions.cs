/*
 * Interprets a glyph's charstring byte program from a ReferenceStream and turns it into outline
 * commands on an ExtensibleGraphicPath. AttachNetwork fetches the bytes for a character code,
 * resets the per-glyph fields and hands the bytes to InsertDevice. InsertDevice decodes operand
 * numbers onto a ClientAttribute and sends each operator byte to a small handler. Handlers read
 * operands with SortPlugin or AttachNetwork, forward coordinates to the path and then call
 * InsertDevice on the state. Subroutine handlers re-enter InsertDevice, bounded by a depth
 * argument, the shared m_hints set and m_functionNestingCount, while m_isFlex, m_points and
 * m_pointCount carry flex points between move handlers and ToggleForm. The finished path is scaled
 * by the reciprocal of the stream's HideRegistry and added to the returned GlyphDefinition.
 */
using System;
using MivaFen.Graphics;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds per-glyph interpreter state, so one instance should interpret one glyph at a time:
    /// AttachNetwork resets the shared fields at the start of each glyph.
    /// </summary>
    internal class GroupStack
    {
        /// <summary>
        /// Subroutine tokens currently being executed by PublishXmlFile; a token already present
        /// means a call back into itself, which is refused. Cleared at the start of every glyph.
        /// </summary>
        Dictionary<int, int> m_hints;

        // Number of nested cff functions. Used to prevent DoS
        int m_functionNestingCount;

        byte[] m_argumentStack;

        /// <summary>
        /// Supplies instruction arrays by character code (UpdateLine) or by token
        /// (GenerateReference, UnregisterPage), and the HideRegistry divisor used for final
        /// scaling.
        /// </summary>
        ReferenceStream m_cffStream;

        /// <summary>
        /// Slots addressed by integer index from ProcessMenu and UncheckContext; indices outside
        /// 0..63 are ignored there rather than thrown on.
        /// </summary>
        double[] m_tempStack;

        /// <summary>
        /// While true, SaveLine, PrintPage and SearchDrive store their offsets into m_points
        /// instead of drawing; ToggleForm sets and clears it.
        /// </summary>
        bool m_isFlex;

        /// <summary>
        /// Seven offsets collected during flex mode; ToggleForm turns them into two curves only
        /// when exactly seven have been counted.
        /// </summary>
        PdfPoint[] m_points;

        /// <summary>
        /// Slot in m_points that the next flex move writes to; it is advanced only by ToggleForm
        /// case 2, so repeated moves without that call overwrite the same slot.
        /// </summary>
        int m_pointCount;

        /// <summary>
        /// Allocates the fixed-size buffers once; they are reused across glyphs rather than
        /// reallocated.
        /// </summary>
        internal GroupStack(ReferenceStream cffStream)
        {
            m_cffStream = cffStream;
            m_argumentStack = new byte[32];
            m_tempStack = new double[64];
            m_points = new PdfPoint[7];
            m_hints = new Dictionary<int, int>();
        }
        /// <summary>
        /// Attaches the glyph.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <param name="extensibleGraphicPath">The extensible path to attach glyph.</param>
        internal GlyphDefinition AttachNetwork(int charCode, ExtensibleGraphicPath extensibleGraphicPath)
        {
            // An empty definition is returned for unsupported codes and for codes with no
            // instructions, so callers never get null.
            var result = new GlyphDefinition();
            // Only single-byte character codes are looked up; 256 and above yield the empty
            // result.
            if (charCode >= 256)
                return result;

            // A null array means the stream has no program for this code, and the path is then
            // left untouched.
            byte[] instructions = m_cffStream.UpdateLine(charCode);

            if (instructions != null)
            {
                // Resetting these before interpretation keeps recursion guards and flex points
                // from a previous glyph from affecting this one.
                m_hints.Clear();
                m_functionNestingCount = 0;
                m_isFlex = false;
                m_pointCount = 0;
                // Called on the path before any instruction runs, once per interpreted glyph.
                extensibleGraphicPath.PrintToolbar();

                // gs is passed as tempGraphicsState, the state every number is pushed to and
                // operators read from; tempGs becomes graphicsState, which only ToggleForm and
                // DeleteTextFile read or write and the subroutine handlers forward.
                ClientAttribute gs = new ClientAttribute();
                ClientAttribute tempGs = new ClientAttribute();
                // Interpret the instructions
                InsertDevice(instructions, 0, gs, tempGs, extensibleGraphicPath, m_hints);
                // Maps the outline from the stream's units to unit scale; for example a
                // HideRegistry of 1000 gives a factor of 0.001 on both axes with no translation.
                PdfMatrix scalingMatrix = new PdfMatrix(1d / m_cffStream.HideRegistry, 0, 0, 1d / m_cffStream.HideRegistry, 0, 0);

                extensibleGraphicPath.AttachNetwork(scalingMatrix);
                // The scaled path is taken from DisconnectOptions and becomes the definition's
                // single entry.
                result.GenerateWindow.Add(extensibleGraphicPath.DisconnectOptions());
            }
            return result;
        }
        /// <summary>
        /// Walks the bytes once, left to right: operand bytes push numbers onto tempGraphicsState,
        /// operator bytes call handlers, and multi-byte encodings advance j past their data bytes.
        /// functionNestingCount is only forwarded to PublishXmlFile to bound subroutine depth.
        /// </summary>
        private void InsertDevice(byte[] instructions, int functionNestingCount, ClientAttribute tempGraphicsState, ClientAttribute graphicsState, ExtensibleGraphicPath extensibleGraphicPath, Dictionary<int, int> hints)
        {
            // Passed by reference to the move handlers so they could share one flag across the
            // whole program.
            bool firstStackClear = true;

            int instructionByte = 0;
            double number = 0;

            for (var j = 0; j < instructions.Length; j++)
            {
                instructionByte = instructions[j];

                // Single-byte operand: value minus 139, so 139 pushes 0, 32 pushes -107 and 246
                // pushes 107.
                if (instructionByte >= 32 && instructionByte <= 246)
                {
                    number = instructionByte - 139;
                    tempGraphicsState.ResolveProject(number);
                }
                else
                {
                    // Two-byte positive operand: (b0 - 247) * 256 + b1 + 108, so 247,0 gives 108
                    // and 250,255 gives 3 * 256 + 255 + 108 = 1131.
                    if (instructionByte >= 247 && instructionByte <= 250)
                    {
                        // A lead byte with no following byte clears the state and ends this whole
                        // instruction array, not just this operand.
                        if (j + 1 < instructions.Length)
                        {
                            int b1 = instructions[j + 1];
                            number = (instructionByte - 247) * 256 + b1 + 108;
                            tempGraphicsState.ResolveProject(number);
                            j++;
                            continue;
                        }
                        else
                        {
                            tempGraphicsState.InsertDevice();
                            return;
                        }
                    }
                    // Two-byte negative operand, mirroring the positive range: 251,0 gives -108
                    // and 254,255 gives -1131.
                    if (instructionByte >= 251 && instructionByte <= 254)
                    {
                        if (j + 1 < instructions.Length)
                        {
                            int b1 = instructions[j + 1];
                            number = -(instructionByte - 251) * 256 - b1 - 108;
                            tempGraphicsState.ResolveProject(number);
                            j++;
                            continue;
                        }
                        else
                        {
                            tempGraphicsState.InsertDevice();
                            return;
                        }
                    }
                    // The operator bytes listed first are consumed with no effect, and their
                    // operands stay on the state.
                    switch (instructionByte)
                    {
                        case 2:
                            continue;
                        case 15:
                            continue;
                        case 16:
                            continue;
                        case 17:
                            continue;
                        case 19:
                            continue;
                        case 20:
                            continue;
                        case 23:
                            continue;
                        case 24:
                            continue;
                        case 25:
                            continue;
                        case 26:
                            continue;
                        case 27:
                            continue;
                        case 29:
                            continue;

                        // Five-byte operand: the next four bytes form a big-endian integer pushed
                        // as is, for example 00 01 00 00 pushes 65536.
                        case 255:
                            {
                                if (j + 4 < instructions.Length)
                                {
                                    number = (instructions[j + 1] << 24) +
                                              (instructions[j + 2] << 16) +
                                              (instructions[j + 3] << 8) +
                                              (instructions[j + 4]);
                                }
                                else
                                {
                                    // When fewer than four data bytes remain, the state is cleared
                                    // and decoding continues with the next byte, which is then
                                    // read as a new instruction.
                                    tempGraphicsState.InsertDevice();
                                    continue;
                                }

                                tempGraphicsState.ResolveProject(number);
                                j += 4;
                                continue;
                            }
                        // Three-byte operand: two big-endian bytes cast to Int16 so the sign is
                        // kept, for example FF FE pushes -2.
                        case 28:
                            {
                                if (j + 2 < instructions.Length)
                                {
                                    number = (Int16)((instructions[j + 1] << 8) + instructions[j + 2]);
                                    tempGraphicsState.ResolveProject(number);
                                    j += 2;
                                    continue;
                                }
                                else
                                {
                                    tempGraphicsState.InsertDevice();
                                    continue;
                                }
                            }
                        // Bytes 1 and 18 share the same handler, which discards two operands.
                        case 1:
                            {
                                DeployDevice(tempGraphicsState);
                                continue;
                            }
                        case 3:
                            {
                                Publish(tempGraphicsState);
                                continue;
                            }
                        case 4:
                            {
                                SearchDrive(tempGraphicsState, extensibleGraphicPath, ref firstStackClear);
                                continue;
                            }
                        case 5:
                            {
                                DeployFile(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 6:
                            {
                                GenerateDeployment(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 7:
                            {
                                DisconnectStub(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 8:
                            {
                                DisconnectDeployment(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 9:
                            {
                                RebuildStub(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 10:
                            {
                                PublishXmlFile(functionNestingCount, tempGraphicsState, graphicsState, extensibleGraphicPath, hints);
                                continue;
                            }
                        case 11:
                            {
                                ViewPath();
                                continue;
                            }
                        // Escape byte: the following byte picks the operator, and j++ skips it
                        // even when no case matches, so unknown escaped operators are silently
                        // ignored.
                        case 12:
                            {
                                if (j + 1 < instructions.Length)
                                {
                                    switch (instructions[j + 1])
                                    {
                                        case 1:
                                            PrintToolbar(tempGraphicsState);
                                            break;
                                        case 2:
                                            ReduceToolbox(tempGraphicsState);
                                            break;
                                        case 6:
                                            CloseDomain(tempGraphicsState, graphicsState, extensibleGraphicPath, hints);
                                            break;
                                        case 7:
                                            SelectFunction(tempGraphicsState, extensibleGraphicPath);
                                            break;
                                        case 12:
                                            JoinEditor(tempGraphicsState);
                                            break;
                                        case 16:
                                            ToggleForm(tempGraphicsState, graphicsState, extensibleGraphicPath);
                                            break;
                                        case 17:
                                            DeleteTextFile(tempGraphicsState, graphicsState);
                                            break;
                                        case 33:
                                            DeployPage(tempGraphicsState, extensibleGraphicPath);
                                            break;
                                    }
                                    j++;
                                    continue;
                                }
                                else
                                {
                                    // An escape byte at the very end of the array only clears the
                                    // state.
                                    tempGraphicsState.InsertDevice();
                                    continue;
                                }

                            }
                        case 13:
                            {
                                ReduceWindow(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 14:
                            {
                                HideEmulator(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 18:
                            {
                                DeployDevice(tempGraphicsState);
                                continue;
                            }
                        case 21:
                            {
                                SaveLine(tempGraphicsState, extensibleGraphicPath, ref firstStackClear);
                                continue;
                            }
                        case 22:
                            {
                                PrintPage(tempGraphicsState, extensibleGraphicPath, ref firstStackClear);
                                continue;
                            }
                        case 30:
                            {
                                SortDrive(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        case 31:
                            {
                                SortXmlFile(tempGraphicsState, extensibleGraphicPath);
                                continue;
                            }
                        default:
                            continue;
                    }
                }
            } // for instructions.Length
        }

        /// <summary>
        /// Reads two operands, ignores them and clears the state, so operators routed here have no
        /// effect on the path.
        /// </summary>
        private void DeployDevice(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.InsertDevice();
        }

        /// <summary>
        /// Reads six operands, discards them and clears the state.
        /// </summary>
        private void ReduceToolbox(ClientAttribute state)
        {
            double dx1 = state.SortPlugin();
            double dy1 = state.SortPlugin();
            double dx2 = state.SortPlugin();
            double dy2 = state.SortPlugin();
            double dx3 = state.SortPlugin();
            double dy3 = state.SortPlugin();

            state.InsertDevice();
        }

        /// <summary>
        /// Reads two operands, discards them and clears the state; ListDisk and GenerateSolution
        /// also call it when the state is not empty.
        /// </summary>
        private void Publish(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.InsertDevice();
        }

        /// <summary>
        /// Reads six operands, discards them and clears the state.
        /// </summary>
        private void PrintToolbar(ClientAttribute state)
        {
            double dx1 = state.SortPlugin();
            double dy1 = state.SortPlugin();
            double dx2 = state.SortPlugin();
            double dy2 = state.SortPlugin();
            double dx3 = state.SortPlugin();
            double dy3 = state.SortPlugin();

            state.InsertDevice();
        }

        /// <summary>
        /// Returns a count of groups of eight for functionNestingCount, rounding up: 0 gives 0, 8
        /// gives (7 / 8) + 1 = 1 and 9 gives (8 / 8) + 1 = 2.
        /// </summary>
        private int ListDisk(ClientAttribute state, ref int functionNestingCount, ref bool firstStackClear)
        {
            int mask = 0;

            // When operands remain, two of them are consumed through Publish before the state is
            // cleared anyway.
            if (state.BuildCommand > 0)
                Publish(state);
            if (functionNestingCount > 0)
                mask = (functionNestingCount - 1) / 8 + 1;
            state.InsertDevice();
            return mask;
        }

        /// <summary>
        /// Same computation as ListDisk: a non-empty state is drained via Publish, then the
        /// rounded-up count of groups of eight is returned, for example 16 gives 2.
        /// </summary>
        private int GenerateSolution(ClientAttribute state, ref int functionNestingCount, ref bool firstStackClear)
        {
            int mask = 0;

            if (state.BuildCommand > 0)
                Publish(state);
            if (functionNestingCount > 0)
                mask = (functionNestingCount - 1) / 8 + 1;
            state.InsertDevice();
            return mask;
        }

        /// <summary>
        /// Reads two operands, discards them and clears the state; escaped sub-operator 33 lands
        /// here.
        /// </summary>
        private void DeployPage(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.InsertDevice();
        }

        /// <summary>
        /// The second operand read becomes the first argument to the path and the other argument is
        /// fixed at 0; the first operand read is dropped.
        /// </summary>
        private void ReduceWindow(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            extensibleGraphicPath.ReduceWindow(secondArgument, 0);
            state.InsertDevice();
        }

        /// <summary>
        /// Of four operands, the fourth and third read are passed to the path; the first two are
        /// discarded.
        /// </summary>
        private void SelectFunction(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            double thirdArgument = state.SortPlugin();
            double fourthArgument = state.SortPlugin();
            extensibleGraphicPath.ReduceWindow(fourthArgument, thirdArgument);
            state.InsertDevice();
        }

        /// <summary>
        /// The second operand read is used as x and the first as y, in both the flex branch and the
        /// drawing branch.
        /// </summary>
        private void SaveLine(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath, ref bool firstStackClear)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();

            // In flex mode the offset is stored at m_pointCount instead of drawn; the range check
            // keeps writes inside the seven-slot array.
            if (m_isFlex && m_pointCount >= 0 && m_pointCount < 7)
            {
                m_points[m_pointCount] = new PdfPoint();
                m_points[m_pointCount].X = secondArgument;
                m_points[m_pointCount].Y = firstArgument;
            }
            else
            {
                extensibleGraphicPath.PrintPage(secondArgument, firstArgument);
            }
            state.InsertDevice();
        }
        /// <summary>
        /// A horizontal-only move: one operand becomes x and y is 0. In flex mode the x is narrowed
        /// through float before being stored.
        /// </summary>
        private void PrintPage(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath, ref bool firstStackClear)
        {
            double xArg = state.SortPlugin();
            if (m_isFlex && m_pointCount >= 0 && m_pointCount < 7)
            {
                m_points[m_pointCount] = new PdfPoint();
                m_points[m_pointCount].X = (float)xArg;
                m_points[m_pointCount].Y = 0;
            }
            else
            {
                extensibleGraphicPath.PrintPage(xArg, 0);
            }
            state.InsertDevice();
        }

        /// <summary>
        /// A vertical-only move: one operand becomes y and x is 0, stored or drawn depending on
        /// flex mode.
        /// </summary>
        private void SearchDrive(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath, ref bool firstStackClear)
        {
            double yArg = state.SortPlugin();
            if (m_isFlex && m_pointCount >= 0 && m_pointCount < 7)
            {
                m_points[m_pointCount] = new PdfPoint();
                m_points[m_pointCount].X = 0;
                m_points[m_pointCount].Y = yArg;
            }
            else
            {
                extensibleGraphicPath.PrintPage(0, yArg);
            }
            state.InsertDevice();
        }
        /// <summary>
        /// Two operands go to the path with the second read as the first argument and the first
        /// read as the second.
        /// </summary>
        private void DeployFile(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            extensibleGraphicPath.DeployFile(secondArgument, firstArgument);
            state.InsertDevice();
        }
        /// <summary>
        /// One operand goes to the path as the first argument, with 0 as the second.
        /// </summary>
        private void GenerateDeployment(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            extensibleGraphicPath.DeployFile(firstArgument, 0);
            state.InsertDevice();
        }
        /// <summary>
        /// One operand goes to the path as the second argument, with 0 as the first; the state is
        /// not cleared here.
        /// </summary>
        private void DisconnectStub(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            extensibleGraphicPath.DeployFile(0, firstArgument);
        }
        /// <summary>
        /// Six operands are passed to the path in reverse of the order they were read.
        /// </summary>
        private void DisconnectDeployment(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            double thirdArgument = state.SortPlugin();
            double fourthArgument = state.SortPlugin();
            double fifthArgument = state.SortPlugin();
            double sixthArgument = state.SortPlugin();

            extensibleGraphicPath.EnablePlugin(sixthArgument, fifthArgument, fourthArgument, thirdArgument, secondArgument, firstArgument);
            state.InsertDevice();
        }

        /// <summary>
        /// Reads operands from AttachNetwork in groups of six, one path call per group, while at
        /// least eight remain; the final two become one DeployFile call. The loop ends only if
        /// AttachNetwork lowers BuildCommand.
        /// </summary>
        private void EnablePlugin(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            while (state.BuildCommand >= 8)
            {
                double dx1 = state.AttachNetwork();
                double dy1 = state.AttachNetwork();
                double dx2 = state.AttachNetwork();
                double dy2 = state.AttachNetwork();
                double dx3 = state.AttachNetwork();
                double dy3 = state.AttachNetwork();
                extensibleGraphicPath.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dxa = state.AttachNetwork();
            double dya = state.AttachNetwork();
            extensibleGraphicPath.DeployFile(dxa, dya);
            state.InsertDevice();
        }

        /// <summary>
        /// Mirror of EnablePlugin: pairs go to DeployFile while at least eight operands remain,
        /// then the final six form one six-argument path call.
        /// </summary>
        private void ChangeSelection(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double dxb, dyb, dx1, dy1, dx2, dy2;

            while (state.BuildCommand >= 8)
            {
                double dxa = state.AttachNetwork();
                double dya = state.AttachNetwork();
                extensibleGraphicPath.DeployFile(dxa, dya);
            }
            dxb = state.AttachNetwork();
            dyb = state.AttachNetwork();
            dx1 = state.AttachNetwork();
            dy1 = state.AttachNetwork();
            dx2 = state.AttachNetwork();
            dy2 = state.AttachNetwork();
            extensibleGraphicPath.EnablePlugin(dxb, dyb, dx1, dy1, dx2, dy2);
            state.InsertDevice();
        }

        /// <summary>
        /// With an odd operand count the first value becomes dx1 of the first group only; each
        /// group of four then gives a call whose fifth argument is 0, for example counts of 5 give
        /// one call and consume all five values.
        /// </summary>
        private void DisconnectOptions(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double temp2 = 0;
            if (state.BuildCommand % 2 == 1)
            {
                temp2 = state.AttachNetwork();
            }

            while (state.BuildCommand >= 4)
            {
                // temp2 is zeroed after first use so later groups start with dx1 = 0.
                double dx1 = temp2;
                temp2 = 0;
                double dy2 = state.AttachNetwork();
                double dx3 = state.AttachNetwork();
                double dy3 = state.AttachNetwork();

                double dx4 = state.AttachNetwork();
                extensibleGraphicPath.EnablePlugin(dx1, dy2, dx3, dy3, 0, dx4);
            }
            state.InsertDevice();
        }

        /// <summary>
        /// Same odd-count handling as DisconnectOptions, but the leading extra value lands in the
        /// second argument and the sixth argument is always 0.
        /// </summary>
        private void FindAssistant(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double temp2 = 0;
            if (state.BuildCommand % 2 == 1)
            {
                temp2 = state.AttachNetwork();
            }

            while (state.BuildCommand >= 4)
            {
                double dy1 = temp2;
                temp2 = 0;
                double dx2 = state.AttachNetwork();
                double dy2 = state.AttachNetwork();
                double dx3 = state.AttachNetwork();

                double dy3 = state.AttachNetwork();
                extensibleGraphicPath.EnablePlugin(dx2, dy1, dy2, dx3, dy3, 0);
            }
            state.InsertDevice();
        }

        /// <summary>
        /// Four operands are spread into the path call with fixed zeros in the first and last
        /// positions, taking the operands in reverse read order.
        /// </summary>
        private void SortDrive(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            double thirdArgument = state.SortPlugin();
            double fourthArgument = state.SortPlugin();

            extensibleGraphicPath.EnablePlugin(0, fourthArgument, thirdArgument, secondArgument, firstArgument, 0);
            state.InsertDevice();
        }

        /// <summary>
        /// Four operands in reverse read order fill the first, third, fourth and sixth arguments,
        /// with zeros in the second and fifth.
        /// </summary>
        private void SortXmlFile(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            double thirdArgument = state.SortPlugin();
            double fourthArgument = state.SortPlugin();

            extensibleGraphicPath.EnablePlugin(fourthArgument, 0, thirdArgument, secondArgument, 0, firstArgument);
            state.InsertDevice();
        }

        /// <summary>
        /// Reads twelve operands and emits them as two consecutive six-argument path calls.
        /// </summary>
        private void CleanPackage(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double dxa = state.AttachNetwork();
            double dya = state.AttachNetwork();
            double dx1 = state.AttachNetwork();
            double dy1 = state.AttachNetwork();
            double dx2 = state.AttachNetwork();
            double dy2 = state.AttachNetwork();
            extensibleGraphicPath.EnablePlugin(dxa, dya, dx1, dy1, dx2, dy2);

            dxa = state.AttachNetwork();
            dya = state.AttachNetwork();
            dx1 = state.AttachNetwork();
            dy1 = state.AttachNetwork();
            dx2 = state.AttachNetwork();
            dy2 = state.AttachNetwork();
            extensibleGraphicPath.EnablePlugin(dxa, dya, dx1, dy1, dx2, dy2);

            state.InsertDevice();
        }

        /// <summary>
        /// Reads seven operands and emits two calls; only one of them, dy2, is used as a vertical
        /// value and zeros fill the rest of the y positions.
        /// </summary>
        private void UpdatePackage(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double dxa = state.AttachNetwork();
            double dx1 = state.AttachNetwork();
            double dx2 = state.AttachNetwork();
            double dy2 = state.AttachNetwork();
            double dx3 = state.AttachNetwork();
            double dx4 = state.AttachNetwork();
            double dx5 = state.AttachNetwork();
            extensibleGraphicPath.EnablePlugin(dxa, 0, dx1, dx2, dy2, 0);
            extensibleGraphicPath.EnablePlugin(dx3, 0, dx4, 0, dx5, 0);
            state.InsertDevice();
        }

        /// <summary>
        /// Reads eleven operands; the sums of the first ten decide whether the last one is a
        /// horizontal or vertical offset.
        /// </summary>
        private void ClosePane(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double dxa = state.AttachNetwork();
            double dya = state.AttachNetwork();
            double dx1 = state.AttachNetwork();
            double dy1 = state.AttachNetwork();
            double dx2 = state.AttachNetwork();
            double dy2 = state.AttachNetwork();
            double dx3 = state.AttachNetwork();
            double dy3 = state.AttachNetwork();
            double dx4 = state.AttachNetwork();
            double dy4 = state.AttachNetwork();
            double sumx = dxa + dx1 + dx2 + dx3 + dx4;
            double sumy = dya + dy1 + dy2 + dy3 + dy4;

            double dx5 = state.AttachNetwork();
            double dy5 = 0;
            double dx6 = 0;
            // For example sums of x = 50 and y = 10 make the final value dx6 with dy5 = 0; when
            // the magnitudes are equal it goes to dy5.
            if (Math.Abs(sumx) > Math.Abs(sumy))
            {
                dx6 = dx5;
            }
            else
            {
                dy5 = dx5;
            }
            extensibleGraphicPath.EnablePlugin(dxa, dya, dx1, dy1, dx2, dy2);
            extensibleGraphicPath.EnablePlugin(dx3, dy3, dx4, dy4, dx6, dy5);
            state.InsertDevice();
        }

        /// <summary>
        /// Reads nine operands and emits two six-argument calls, with zeros placed in the y
        /// positions after dy1 except for dy2 leading the second call.
        /// </summary>
        private void NavigatePage(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double dxa = state.AttachNetwork();
            double dya = state.AttachNetwork();
            double dx1 = state.AttachNetwork();
            double dy1 = state.AttachNetwork();
            double dx2 = state.AttachNetwork();
            double dy2 = state.AttachNetwork();
            double dx3 = state.AttachNetwork();
            double dx4 = state.AttachNetwork();
            double dx5 = state.AttachNetwork();
            extensibleGraphicPath.EnablePlugin(dxa, dya, dx1, dy1, dx2, 0);
            extensibleGraphicPath.EnablePlugin(dy2, 0, dx3, dx4, dx5, 0);

            state.InsertDevice();
        }
        /// <summary>
        /// Calls RebuildForm on the path without touching the operand state.
        /// </summary>
        private void RebuildStub(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            extensibleGraphicPath.RebuildForm();
        }

        /// <summary>
        /// Same effect as RebuildStub: RebuildForm on the path, operands left as they are.
        /// </summary>
        private void HideEmulator(ClientAttribute state, ExtensibleGraphicPath extensibleGraphicPath)
        {
            extensibleGraphicPath.RebuildForm();
        }

        /// <summary>
        /// Composes two sub-programs: the base program from BuildResource runs, the path is offset
        /// with SelectFunction, then the accent program runs with the same states and hints.
        /// </summary>
        private void CloseDomain(ClientAttribute state, ClientAttribute globalState, ExtensibleGraphicPath extensibleGraphicPath, Dictionary<int, int> hints)
        {
            ++m_functionNestingCount;
            // The early return skips the decrement, so once the counter reaches 8 within a glyph
            // every later call also returns early until AttachNetwork resets it.
            if (m_functionNestingCount >= 8)
            {
                // prevent DoS attack
                return;
            }
            byte[] subr, subrPage;
            double x, y;
            BuildResource(state, out subr, out subrPage, out x, out y);
            // Both programs must resolve; if either token is unknown nothing is drawn and the
            // operands have already been consumed.
            if (subr != null && subrPage != null)
            {
                InsertDevice(subrPage, 0, state, globalState, extensibleGraphicPath, hints);
                extensibleGraphicPath.SelectFunction(x, y);
                InsertDevice(subr, 0, state, globalState, extensibleGraphicPath, hints);
            }
            --m_functionNestingCount;
        }

        /// <summary>
        /// Needs at least four operands; otherwise x, y and both arrays stay 0 and null. Extra
        /// leading operands are discarded one by one until four remain.
        /// </summary>
        private void BuildResource(ClientAttribute state, out byte[] subr, out byte[] subrPage, out double x, out double y)
        {
            int subrToken = 0;
            int glyphToken = 0;

            x = y = 0;
            subr = subrPage = null;

            if (state.BuildCommand >= 4)
            {
                while (state.BuildCommand >= 5)
                {
                    // Since we're ignoring the glyph width, lets just be sure to not take the bias in.
                    double junkWidth = state.AttachNetwork();
                }
                // The last four operands are taken in order as x, y, the base token and the second
                // token; tokens are truncated to int.
                x = state.AttachNetwork();
                y = state.AttachNetwork();
                glyphToken = (int)state.AttachNetwork();
                subrToken = (int)state.AttachNetwork();
                subrPage = m_cffStream.GenerateReference(glyphToken);
                subr = m_cffStream.GenerateReference(subrToken);
            }
        }

        /// <summary>
        /// Byte 11 is routed here and does nothing.
        /// </summary>
        private void ViewPath()
        {
        }

        /// <summary>
        /// Pops a token, fetches its instructions and interprets them one level deeper; the token
        /// is held in hints for the duration so direct or indirect self-calls are refused.
        /// </summary>
        private void PublishXmlFile(int functionNestingCount, ClientAttribute state, ClientAttribute globalState, ExtensibleGraphicPath extensibleGraphicPath, Dictionary<int, int> hints)
        {
            int subrToken = (int)state.SortPlugin();
            // to prevent stack overflow
            if (hints.ContainsKey(subrToken) || functionNestingCount >= 10)
                return;
            hints[subrToken] = subrToken;
            byte[] instructions = m_cffStream.UnregisterPage(subrToken);
            if (instructions != null)
            {
                InsertDevice(instructions, functionNestingCount + 1, state, globalState, extensibleGraphicPath, hints);
            }
            // Removing the token afterwards lets the same subroutine be called again later in
            // sequence, just not while it is still running.
            bool removed = hints.Remove(subrToken);
        }
        /// <summary>
        /// Reads a selector and discards one more operand, then acts on the selector; values other
        /// than 0 to 3 do nothing further.
        /// </summary>
        private void ToggleForm(ClientAttribute state, ClientAttribute globalState, ExtensibleGraphicPath extensibleGraphicPath)
        {
            int ret = (int)state.SortPlugin();
            state.SortPlugin();

            switch (ret)
            {
                // End Flex
                case 0:
                    {
                        // Three further operands are read; only index and lockPosition are used,
                        // and they are pushed onto globalState.
                        int index = (int)state.SortPlugin();
                        int lockPosition = (int)state.SortPlugin();
                        double flexHeight = state.SortPlugin();

                        // Exactly seven flex points are required; the first two offsets are added
                        // to form the first curve's start, then the last three points form the
                        // second curve.
                        if (m_pointCount == 7)
                        {
                            double x1 = m_points[0].X;
                            double y1 = m_points[0].Y;
                            double x2 = x1 + m_points[1].X;
                            double y2 = y1 + m_points[1].Y;
                            double x3 = m_points[2].X;
                            double y3 = m_points[2].Y;
                            double x4 = m_points[3].X;
                            double y4 = m_points[3].Y;
                            extensibleGraphicPath.EnablePlugin(x2, y2, x3, y3, x4, y4);

                            x2 = m_points[4].X;
                            y2 = m_points[4].Y;
                            x3 = m_points[5].X;
                            y3 = m_points[5].Y;
                            x4 = m_points[6].X;
                            y4 = m_points[6].Y;
                            extensibleGraphicPath.EnablePlugin(x2, y2, x3, y3, x4, y4);
                        }
                        // Flex mode ends and the counter resets whether or not the curves were
                        // emitted.
                        m_isFlex = false;
                        m_pointCount = 0;
                        globalState.ResolveProject(index);
                        globalState.ResolveProject(lockPosition);
                        break;
                    }
                // Start Flex
                case 1:
                    // Entering flex mode restarts point collection at slot 0.
                    m_isFlex = true;
                    m_pointCount = 0;
                    break;
                // Flex
                case 2:
                    // Advances to the next slot after a move handler has stored a point, so seven
                    // stored moves bring the count to 7.
                    m_pointCount++;
                    break;
                case 3:
                    globalState.ResolveProject(3);
                    break;
            }
        }
        /// <summary>
        /// Moves one value from globalState onto state, or pushes 0 when globalState is empty.
        /// </summary>
        private void DeleteTextFile(ClientAttribute state, ClientAttribute globalState)
        {
            if (globalState.BuildCommand > 0)
            {
                double b = globalState.SortPlugin();

                state.ResolveProject(b);
            }
            else
            {
                state.ResolveProject(0);
            }
        }

        /// <summary>
        /// Logical and on two operands: pushes 1 only when both are non-zero, otherwise 0.
        /// </summary>
        private void SelectMenuItem(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            if (secondArgument != 0)
            {
                if (firstArgument != 0)
                {
                    state.ResolveProject(1);
                }
                else
                {
                    state.ResolveProject(0);
                }
            }
            else
            {
                state.ResolveProject(0);
            }
        }

        /// <summary>
        /// Logical or on two operands: pushes 1 when either is non-zero.
        /// </summary>
        private void CloseDisk(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            if (secondArgument != 0 || firstArgument != 0)
            {
                state.ResolveProject(1);
            }
            else
            {
                state.ResolveProject(0);
            }
        }

        /// <summary>
        /// Logical not: pushes 1 for a zero operand and 0 for anything else.
        /// </summary>
        private void ExitActivator(ClientAttribute state)
        {
            double v = state.SortPlugin();
            if (v != 0)
            {
                state.ResolveProject(0);
            }
            else
            {
                state.ResolveProject(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two operands are exactly equal as doubles, else 0.
        /// </summary>
        private void InsertDatabase(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            if (secondArgument == firstArgument)
            {
                state.ResolveProject(1);
            }
            else
            {
                state.ResolveProject(0);
            }
        }

        /// <summary>
        /// Reads four operands and pushes one of the first two read depending on how the last two
        /// compare: fourth when second &lt;= first, otherwise third.
        /// </summary>
        private void CloneDrive(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            double thirdArgument = state.SortPlugin();
            double fourthArgument = state.SortPlugin();
            if (secondArgument <= firstArgument)
            {
                state.ResolveProject(fourthArgument);
            }
            else
            {
                state.ResolveProject(thirdArgument);
            }
        }
        /// <summary>
        /// Stores a value into m_tempStack at the given index; an out-of-range index drops the
        /// value, though both operands are still consumed.
        /// </summary>
        private void ProcessMenu(ClientAttribute state)
        {
            int subrToken = (int)state.SortPlugin();
            double firstArgument = state.SortPlugin();

            if (subrToken >= 0 && subrToken < m_tempStack.Length)
            {
                m_tempStack[subrToken] = firstArgument;
            }
        }
        /// <summary>
        /// Pushes the stored value at the index; an out-of-range index pushes nothing, leaving the
        /// state one item shorter.
        /// </summary>
        private void UncheckContext(ClientAttribute state)
        {
            int subrToken = (int)state.SortPlugin();
            if (subrToken >= 0 && subrToken < m_tempStack.Length)
            {
                state.ResolveProject(m_tempStack[subrToken]);
            }
        }

        /// <summary>
        /// Pushes the absolute value of one operand.
        /// </summary>
        private void LoadWindow(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            state.ResolveProject(Math.Abs(firstArgument));
        }

        /// <summary>
        /// Pushes the sum of two operands.
        /// </summary>
        private void QuoteControl(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.ResolveProject(secondArgument + firstArgument);
        }

        /// <summary>
        /// Pushes the second operand read minus the first.
        /// </summary>
        private void SortVector(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.ResolveProject(secondArgument - firstArgument);
        }

        /// <summary>
        /// Pushes the second operand read divided by the first, with a zero divisor giving 0
        /// instead of infinity.
        /// </summary>
        private void JoinEditor(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            if (firstArgument == 0)
            {
                state.ResolveProject(0);
            }
            else
            {
                state.ResolveProject(secondArgument / firstArgument);
            }
        }

        /// <summary>
        /// Pushes the negated operand.
        /// </summary>
        private void DetachOutline(ClientAttribute state)
        {
            double s = state.SortPlugin();
            state.ResolveProject(-s);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: a zero draw is replaced by 1. A new Random is created on every
        /// call.
        /// </summary>
        private void ResolveResource(ClientAttribute state)
        {
            Random random = new Random();
            double firstArgument = (float)random.NextDouble();
            if (firstArgument == 0)
            {
                firstArgument = 1;
            }
            state.ResolveProject(firstArgument);
        }

        /// <summary>
        /// Pushes the product of two operands.
        /// </summary>
        private void CheckConfig(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.ResolveProject(secondArgument * firstArgument);
        }

        /// <summary>
        /// Pushes the square root, treating negative operands as 0 and narrowing the result to
        /// float precision.
        /// </summary>
        private void DeleteView(ClientAttribute state)
        {
            double argument = state.SortPlugin();
            if (argument < 0)
            {
                argument = 0;
            }
            state.ResolveProject((float)Math.Sqrt(argument));
        }

        /// <summary>
        /// Discards one operand.
        /// </summary>
        private void ListXmlFile(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
        }

        /// <summary>
        /// Reads two operands and pushes them back in the order they were read.
        /// </summary>
        private void IncreaseContext(ClientAttribute state)
        {
            double firstArgument = state.SortPlugin();
            double secondArgument = state.SortPlugin();
            state.ResolveProject(firstArgument);
            state.ResolveProject(secondArgument);
        }

        /// <summary>
        /// Pushes a copy of the element at depth n below the top; an index outside 0 to
        /// BuildCommand - 1 falls back to 0, for example BuildCommand 5 and n = 0 reads state[4].
        /// </summary>
        private void AllocateServer(ClientAttribute state)
        {
            int firstArgument = (int)state.SortPlugin();
            if (firstArgument < 0 || firstArgument >= state.BuildCommand)
            {
                firstArgument = 0;
            }
            state.ResolveProject(state[state.BuildCommand - firstArgument - 1]);
        }

        /// <summary>
        /// Reads n then j and passes them to ReduceToolbox as (j, n) only when j is positive;
        /// otherwise both operands are simply consumed.
        /// </summary>
        private void ListForm(ClientAttribute state)
        {
            int n = (int)state.SortPlugin();
            int j = (int)state.SortPlugin();
            if (j > 0)
            {
                state.ReduceToolbox(j, n);
            }
        }

        /// <summary>
        /// Pushes whatever RebuildForm returns back onto the same state.
        /// </summary>
        private void HideFunction(ClientAttribute state)
        {
            state.ResolveProject(state.RebuildForm());
        }
    }
}
