/*
 * Turns the byte routine of a glyph, written in the Type 1 charstring encoding, into path commands
 * on an ExtensibleGraphicPath. SearchTreeNode gets the routine from the FormOptions source, resets
 * the per-glyph state and hands the bytes to FreePane. FreePane decodes inline numbers into the
 * jEnv operand list and sends each operator byte to a handler. Handlers take their operands with
 * NavigateAssembly, call the path builder, then call FreePane on jEnv. Nested routines re-enter
 * FreePane through opcode 10 and escape 12 6. The fields hold state shared across one glyph's run
 * and are reset at the start of each glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds per-glyph interpreter state in fields, so one instance should run only one glyph at a
    /// time.
    /// </summary>
    internal class DeviceResolver
    {

        /// <summary>
        /// Used only through MAX_STACK_SIZE / 6, which caps escape 12 6 nesting at 8 in
        /// ReduceDirectory.
        /// </summary>
        private const int MAX_STACK_SIZE = 48;

        /// <summary>
        /// Sizes assetID and, doubled, the 64-slot packageID store.
        /// </summary>
        private const int MAX_ARGUMENTS = 32;

        /// <summary>
        /// Routine indexes currently being run by BuildConfig, so that a routine cannot call itself
        /// again while still open.
        /// </summary>
        private Dictionary<int, int> collection = new Dictionary<int, int>();

        /// <summary>
        /// Nesting counter for escape 12 6; SearchTreeNode sets it back to 0 for each glyph.
        /// </summary>
        private int serviceInfoPage = 0;

        private byte[] assetID = new byte[MAX_ARGUMENTS];

        /// <summary>
        /// Supplies the byte routines: the glyph routine by code, the nested routines for opcode
        /// 10, and the pair read for escape 12 6. Its HideDomain also sets the output scale.
        /// </summary>
        private FormOptions frameBuilder;

        /// <summary>
        /// Slots written by CloneQueue and read back by Increase; indexes outside 0..63 are ignored
        /// by both.
        /// </summary>
        private double[] packageID = new double[MAX_ARGUMENTS * 2];

        /// <summary>
        /// While true, the move handlers store points in variableLength instead of moving the path.
        /// FormatDialog action 1 sets it and action 0 clears it.
        /// </summary>
        private bool portalService = false;

        /// <summary>
        /// Seven points collected while portalService is set; FormatDialog action 0 turns them into
        /// two curves.
        /// </summary>
        private PdfPoint[] variableLength = new PdfPoint[7];

        /// <summary>
        /// Slot in variableLength that the next stored point goes to. FormatDialog action 2
        /// advances it, and actions 0 and 1 set it back to 0.
        /// </summary>
        private int device = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        internal DeviceResolver(FormOptions frameBuilder)
        {
            // Keeps the routine source for the whole life of this instance; every glyph and nested
            // routine lookup goes through it.
            this.frameBuilder = frameBuilder;
        }

        /// <summary>
        /// Builds the outline of one glyph code into type and returns a GlyphDefinition holding
        /// type.Connect(). Any other case returns an empty definition.
        /// </summary>
        internal GlyphDefinition SearchTreeNode(int oid, ExtensibleGraphicPath type)
        {
            GlyphDefinition result = new GlyphDefinition();

            // Codes of 256 and above skip all decoding and give an empty GlyphDefinition.
            if (oid < 256)
            {
                byte[] routine;
                // A null routine also gives an empty result, with type left unchanged.
                routine = frameBuilder.DisableBookmark(oid);

                if (routine != null)
                {
                    // Resets all shared state before each glyph, so flex points, nesting counts or
                    // open routines from a glyph that stopped part way cannot leak into this one.
                    this.collection.Clear();
                    this.serviceInfoPage = 0;
                    this.portalService = false;
                    this.device = 0;
                    // Runs on the path before any command is added to it for this glyph.
                    type.RemoveReference();
                    ProjectLayout jEnv = new ProjectLayout();
                    ProjectLayout k = new ProjectLayout();
                    // jEnv carries operands; k is the second list that FormatDialog fills and
                    // ShowProject reads. Both start new for each glyph.
                    FreePane(routine, 0, jEnv, k, type, this.collection);

                    // Scales the finished path by the reciprocal of HideDomain on both axes with
                    // no offset. For example, HideDomain 1000 gives a factor of 0.001, so a
                    // coordinate of 500 becomes 0.5.
                    var matrix = new PdfMatrix(1.0 / frameBuilder.HideDomain, 0.0, 0.0, 1.0 / frameBuilder.HideDomain, 0, 0);
                    type.SearchTreeNode(matrix);

                    // Connect is only called after scaling, so the stored result already carries
                    // the reduced coordinates.
                    result.CheckConnection.Add(type.Connect());
                }
            }

            return result;
        }

        /// <summary>
        /// Executes the charstrings.
        /// </summary>
        /// <param name="routine">The routine.</param>
        private void FreePane(byte[] routine, int depth,
                ProjectLayout jEnv, ProjectLayout k, ExtensibleGraphicPath type,
                Dictionary<int, int> collection)
        {
            bool firstStack = true;

            double temp1 = 0;
            int v = 0;

            // i may be advanced inside the loop by the number and escape cases, so every byte they
            // read is skipped as an operator.
            for (int i = 0; i < routine.Length; i++)
            {
                v = routine[i];
                // One-byte numbers: value minus 139, so byte 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (v >= 32 && v <= 246)
                {
                    temp1 = v - 139;
                    jEnv.OpenStream(temp1);
                }
                else if (v >= 247 && v <= 250)
                {
                    // Two-byte positive numbers need one more byte. If the routine ends first, the
                    // operands are dropped and decoding of this routine stops.
                    if (i + 1 < routine.Length)
                    {
                        int temp = routine[++i];
                        // For example, byte 247 then 0 gives 108, and byte 250 then 255 gives
                        // 3*256+255+108 = 1131.
                        temp1 = (v - 247) * 256 + temp + 108;
                        jEnv.OpenStream(temp1);
                    }
                    else
                    {
                        jEnv.FreePane();
                        return;
                    }
                }
                else if (v >= 251 && v <= 254)
                {
                    // Two-byte negative numbers, the mirror of the case above. A missing second
                    // byte also ends decoding of this routine.
                    if (i + 1 < routine.Length)
                    {
                        int temp = routine[++i];
                        // For example, byte 251 then 0 gives -108, and byte 254 then 255 gives
                        // -(3*256)-255-108 = -1131.
                        temp1 = -(v - 251) * 256 - temp - 108;
                        jEnv.OpenStream(temp1);
                    }
                    else
                    {
                        jEnv.FreePane();
                        return;
                    }
                }
                else
                {
                    // Bytes 0 to 31 and 255 are operators or longer numbers. A byte with no case
                    // here is skipped with no effect on jEnv.
                    switch (v)
                    {
                        // These operator codes are passed over: their operands stay in jEnv for
                        // the next operator.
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
                        // The four bytes that follow form a big-endian 32-bit signed integer. For
                        // example, 0x00 0x01 0x00 0x00 gives 65536, and a set top bit gives a
                        // negative value through int overflow.
                        case 255:
                            if (i + 4 < routine.Length)
                            {
                                // When the routine is too short, FreePane is called and the loop
                                // goes on with the next byte instead of returning.
                                temp1 = (routine[i + 1] << 24) + (routine[i + 2] << 16) +
                                    (routine[i + 3] << 8) + (routine[i + 4]);
                                jEnv.OpenStream(temp1);
                                i += 4;
                            }
                            else
                            {
                                jEnv.FreePane();
                            }
                            break;
                        // The two bytes that follow are read as a 16-bit signed value through the
                        // short cast. For example, 0xFF 0xFE gives -2, not 65534.
                        case 28:
                            if (i + 2 < routine.Length)
                            {
                                temp1 = (short)((routine[i + 1] << 8) +
                                    (routine[i + 2]));
                                jEnv.OpenStream(temp1);

                                i += 2;
                            }
                            else
                            {
                                jEnv.FreePane();
                            }
                            break;
                        // Opcodes 1 and 18 both go to ConnectPage, which takes two operands and
                        // adds nothing to the path.
                        case 1:
                            ConnectPage(jEnv);
                            break;
                        case 3:
                            NavigateCommand(jEnv);
                            break;
                        // Opcodes 4, 21 and 22 are moves. While portalService is set they store a
                        // point in variableLength instead.
                        case 4:
                            OpenContext(jEnv, type, ref firstStack);
                            break;
                        // Opcodes 5, 6, 7, 8, 30 and 31 add lines or curves from relative values.
                        case 5:
                            IncreaseDockingPane(jEnv, type);
                            break;
                        case 6:
                            RebuildMemory(jEnv, type);
                            break;
                        case 7:
                            DisconnectMenuItem(jEnv, type);
                            break;
                        case 8:
                            JoinTemplate(jEnv, type);
                            break;
                        case 9:
                            ChangeNode(jEnv, type);
                            break;
                        // Runs a nested routine chosen by the operand. The same depth, both
                        // operand lists and the open-routine set are passed down.
                        case 10:
                            BuildConfig(depth, jEnv, k, type, collection);
                            break;
                        case 11:
                            ExtractAssistant();
                            break;
                        // Escape: the byte after 12 picks the operator. Unknown second bytes are
                        // consumed and ignored, and a 12 at the very end triggers the FreePane
                        // call on jEnv.
                        case 12:
                            if (i + 1 < routine.Length)
                            {
                                switch (routine[++i])
                                {
                                    case 1:
                                        RemoveReference(jEnv);
                                        break;
                                    case 2:
                                        RemovePlugin(jEnv);
                                        break;
                                    case 6:
                                        ReduceDirectory(jEnv, k, type, collection);
                                        break;
                                    case 7:
                                        DisposeStub(jEnv, type);
                                        break;
                                    case 12:
                                        ListImage(jEnv);
                                        break;
                                    case 16:
                                        FormatDialog(jEnv, k, type);
                                        break;
                                    case 17:
                                        ShowProject(jEnv, k);
                                        break;
                                    case 33:
                                        InsertToolbox(jEnv, type);
                                        break;
                                }
                            }
                            else
                            {
                                jEnv.FreePane();
                            }
                            break;
                        // Opcode 13 moves the reference point horizontally; escape 12 7 also sets
                        // it, from four operands.
                        case 13:
                            this.AttachMenu(jEnv, type);
                            break;
                        // Opcodes 9 and 14 both end up in type.CloneActivator, with jEnv left as
                        // it is.
                        case 14:
                            FreeMenuItem(jEnv, type);
                            break;
                        case 18:
                            ConnectPage(jEnv);
                            break;
                        case 21:
                            ListAssistant(jEnv, type, ref firstStack);
                            break;
                        case 22:
                            JoinCommand(jEnv, type, ref firstStack);
                            break;
                        case 30:
                            NavigateNode(jEnv, type);
                            break;
                        case 31:
                            UncheckDrive(jEnv, type);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes two operands and discards them, so the path does not change.
        /// </summary>
        private void ConnectPage(ProjectLayout jEnv)
        {
            jEnv.NavigateAssembly();
            double y = jEnv.NavigateAssembly();
            jEnv.FreePane();
        }

        /// <summary>
        /// Takes six operands and discards them.
        /// </summary>
        private void RemovePlugin(ProjectLayout jEnv)
        {
            double y = jEnv.NavigateAssembly();
            jEnv.NavigateAssembly();
            double dxb = jEnv.NavigateAssembly();
            double dyb = jEnv.NavigateAssembly();
            double x = jEnv.NavigateAssembly();
            double x2 = jEnv.NavigateAssembly();
            jEnv.FreePane();
        }

        /// <summary>
        /// Takes two operands and discards them. DisconnectFunction and UpdatePartition also call
        /// it.
        /// </summary>
        private void NavigateCommand(ProjectLayout jEnv)
        {
            jEnv.NavigateAssembly();
            double eDepth = jEnv.NavigateAssembly();
            jEnv.FreePane();
        }

        /// <summary>
        /// Takes six operands and discards them.
        /// </summary>
        private void RemoveReference(ProjectLayout jEnv)
        {
            double dx1 = jEnv.NavigateAssembly();
            double dx2 = jEnv.NavigateAssembly();
            jEnv.NavigateAssembly();
            double dx3 = jEnv.NavigateAssembly();
            double dx4 = jEnv.NavigateAssembly();
            double dx5 = jEnv.NavigateAssembly();
            jEnv.FreePane();
        }

        /// <summary>
        /// Returns the byte count for murnum bits, a ceiling division by 8, after discarding a
        /// pending pair of operands. UpdatePartition does the same.
        /// </summary>
        private int DisconnectFunction(ProjectLayout jEnv, ref int murnum, ref bool firstStack)
        {
            int hstem = 0;
            if (jEnv.QuoteTemplate > 0)
            {
                NavigateCommand(jEnv);
            }

            if (murnum > 0)
            {
                // For example, murnum 8 gives 1, 9 gives 2 and 16 gives 2; a murnum of 0 or less
                // leaves 0.
                hstem = (murnum - 1) / 8 + 1;
            }
            jEnv.FreePane();
            return hstem;
        }

        private int UpdatePartition(ProjectLayout jEnv, ref int murnum, ref bool firstStack)
        {
            int hstem = 0;
            if (jEnv.QuoteTemplate > 0)
            {
                NavigateCommand(jEnv);
            }

            if (murnum > 0)
            {
                hstem = (murnum - 1) / 8 + 1;
            }
            jEnv.FreePane();
            return hstem;
        }

        /// <summary>
        /// Escape 12 33: takes two operands and discards them.
        /// </summary>
        private void InsertToolbox(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx1 = jEnv.NavigateAssembly();
            double dx2 = jEnv.NavigateAssembly();
            jEnv.FreePane();
        }

        /// <summary>
        /// Only the second value taken reaches the path, as the x of the reference point, with y 0.
        /// </summary>
        private void AttachMenu(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dy2 = jEnv.NavigateAssembly();
            double dx1 = jEnv.NavigateAssembly();
            type.AttachMenu(dx1, 0.0);
            jEnv.FreePane();
        }

        /// <summary>
        /// Of the four values taken, only the third and fourth are passed on, in reverse order.
        /// </summary>
        private void DisposeStub(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dy3 = jEnv.NavigateAssembly();
            double dy4 = jEnv.NavigateAssembly();
            double dx1 = jEnv.NavigateAssembly();
            double dx = jEnv.NavigateAssembly();
            type.AttachMenu(dx, dx1);
            jEnv.FreePane();
        }

        /// <summary>
        /// Two-value move; the second value taken is passed as the first coordinate. Inside a flex
        /// sequence the pair is stored at variableLength[device] instead.
        /// </summary>
        private void ListAssistant(ProjectLayout jEnv, ExtensibleGraphicPath type, ref bool firstStack)
        {
            double dx = jEnv.NavigateAssembly();
            double dy = jEnv.NavigateAssembly();
            // The device bound check keeps a point past the seventh from being written outside the
            // array; such a point goes to the path as a plain move.
            if (portalService == true && device >= 0 && device < variableLength.Length)
            {
                variableLength[device] = new PdfPoint();
                variableLength[device].X = dy;
                variableLength[device].Y = dx;
            }
            else
            {
                type.JoinCommand(dy, dx);
            }
            jEnv.FreePane();
        }

        /// <summary>
        /// One-value move along the first coordinate, with the second set to 0. Stored points are
        /// converted to float first.
        /// </summary>
        private void JoinCommand(ProjectLayout jEnv, ExtensibleGraphicPath type, ref bool firstStack)
        {
            double dy = jEnv.NavigateAssembly();

            if (portalService == true && device >= 0 && device < variableLength.Length)
            {
                variableLength[device] = new PdfPoint();
                variableLength[device].X = (float)dy;
                variableLength[device].Y = 0;
            }
            else
            {
                type.JoinCommand(dy, 0.0);
            }

            jEnv.FreePane();
        }

        /// <summary>
        /// One-value move along the second coordinate, with the first set to 0.
        /// </summary>
        private void OpenContext(ProjectLayout jEnv, ExtensibleGraphicPath type, ref bool firstStack)
        {
            double dx = jEnv.NavigateAssembly();

            if (portalService == true && device >= 0 && device < variableLength.Length)
            {
                variableLength[device] = new PdfPoint();
                variableLength[device].X = 0;
                variableLength[device].Y = dx;
            }
            else
            {
                type.JoinCommand(0.0, dx);
            }

            jEnv.FreePane();
        }

        /// <summary>
        /// Two-value line; the second value taken becomes the first argument.
        /// </summary>
        private void IncreaseDockingPane(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dy = jEnv.NavigateAssembly();
            double dx = jEnv.NavigateAssembly();
            type.IncreaseDockingPane(dx, dy);
            jEnv.FreePane();
        }

        /// <summary>
        /// Line along the first coordinate only.
        /// </summary>
        private void RebuildMemory(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx = jEnv.NavigateAssembly();
            type.IncreaseDockingPane(dx, 0.0);
            jEnv.FreePane();
        }

        /// <summary>
        /// Line along the second coordinate only. Unlike the other line handlers, it does not call
        /// jEnv.FreePane.
        /// </summary>
        private void DisconnectMenuItem(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dy = jEnv.NavigateAssembly();
            type.IncreaseDockingPane(0.0, dy);
        }

        /// <summary>
        /// Six values are taken and passed to the curve call in reverse order, so the last value
        /// taken comes first.
        /// </summary>
        private void JoinTemplate(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx1 = jEnv.NavigateAssembly();
            double dy1 = jEnv.NavigateAssembly();
            double dx2 = jEnv.NavigateAssembly();
            double dy2 = jEnv.NavigateAssembly();
            double dx3 = jEnv.NavigateAssembly();
            double dy3 = jEnv.NavigateAssembly();
            type.IncreaseFunction(dy3, dx3, dy2, dx2, dy1, dx1);
            jEnv.FreePane();
        }

        /// <summary>
        /// Curves while eight or more operands remain, then a final line from two more. It takes
        /// values with SearchTreeNode, and the loop relies on each call lowering QuoteTemplate.
        /// </summary>
        private void IncreaseFunction(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            while (jEnv.QuoteTemplate >= 8)
            {
                double dx1 = jEnv.SearchTreeNode();
                double dy1 = jEnv.SearchTreeNode();
                double dx2 = jEnv.SearchTreeNode();
                double dy2 = jEnv.SearchTreeNode();
                double dx3 = jEnv.SearchTreeNode();
                double dy3 = jEnv.SearchTreeNode();
                type.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dy = jEnv.SearchTreeNode();
            double dx = jEnv.SearchTreeNode();
            type.IncreaseDockingPane(dy, dx);
            jEnv.FreePane();
        }

        /// <summary>
        /// Lines while eight or more operands remain, then one curve from the next six values.
        /// </summary>
        private void SaveProject(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            while (jEnv.QuoteTemplate >= 8)
            {
                double dy1 = jEnv.SearchTreeNode();
                double dx1 = jEnv.SearchTreeNode();
                type.IncreaseDockingPane(dy1, dx1);
            }
            double dx = jEnv.SearchTreeNode();
            double dy = jEnv.SearchTreeNode();
            double dx2 = jEnv.SearchTreeNode();
            double dy2 = jEnv.SearchTreeNode();
            double dx3 = jEnv.SearchTreeNode();
            double dy3 = jEnv.SearchTreeNode();
            type.IncreaseFunction(dx, dy, dx2, dy2, dx3, dy3);
            jEnv.FreePane();
        }

        /// <summary>
        /// An odd operand count means one extra leading value, used only as the first argument of
        /// the first curve. Each further group of four gives a curve with 0 as its fifth argument.
        /// </summary>
        private void Connect(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double x = 0;
            // For example, with five operands the first value becomes x, and one curve is built
            // from the remaining four.
            if (jEnv.QuoteTemplate % 2 == 1)
            {
                x = jEnv.SearchTreeNode();
            }
            while (jEnv.QuoteTemplate >= 4)
            {

                double dx1 = jEnv.SearchTreeNode();
                double dx2 = jEnv.SearchTreeNode();
                double dx3 = jEnv.SearchTreeNode();
                double dx4 = jEnv.SearchTreeNode();
                type.IncreaseFunction(x, dx1, dx2, dx3, 0, dx4);
                x = 0;

            }
            jEnv.FreePane();
        }

        /// <summary>
        /// Same scheme as Connect, but the optional extra value goes into the second argument and
        /// the curve's last argument is 0.
        /// </summary>
        private void ExitNetwork(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double y = 0;
            if (jEnv.QuoteTemplate % 2 == 1)
            {
                y = jEnv.SearchTreeNode();
            }
            while (jEnv.QuoteTemplate >= 4)
            {

                double dx1 = jEnv.SearchTreeNode();
                double dx2 = jEnv.SearchTreeNode();
                double dx3 = jEnv.SearchTreeNode();
                double dx4 = jEnv.SearchTreeNode();
                type.IncreaseFunction(dx1, y, dx2, dx3, dx4, 0);
                y = 0;
            }
            jEnv.FreePane();
        }

        /// <summary>
        /// Opcode 30: four values make one curve, with zeros in the first and last places and the
        /// values reversed into the middle.
        /// </summary>
        private void NavigateNode(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dy1 = jEnv.NavigateAssembly();
            double dx2 = jEnv.NavigateAssembly();
            double dx3 = jEnv.NavigateAssembly();
            double dx4 = jEnv.NavigateAssembly();
            type.IncreaseFunction(0.0, dx4, dx3, dx2, dy1, 0);
            jEnv.FreePane();
        }

        /// <summary>
        /// Opcode 31: four values make one curve, with zeros in the second and fifth places.
        /// </summary>
        private void UncheckDrive(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dy1 = jEnv.NavigateAssembly();
            double dx2 = jEnv.NavigateAssembly();
            double dx3 = jEnv.NavigateAssembly();
            double dy4 = jEnv.NavigateAssembly();
            type.IncreaseFunction(dy4, 0.0, dx3, dx2, 0, dy1);
            jEnv.FreePane();
        }

        /// <summary>
        /// Two curves of six values each, taken in order from jEnv with SearchTreeNode.
        /// </summary>
        private void AttachTemplate(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx1 = jEnv.SearchTreeNode();
            double dy1 = jEnv.SearchTreeNode();
            double dx2 = jEnv.SearchTreeNode();
            double dy2 = jEnv.SearchTreeNode();
            double dx3 = jEnv.SearchTreeNode();
            double dy3 = jEnv.SearchTreeNode();
            type.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = jEnv.SearchTreeNode();
            dy1 = jEnv.SearchTreeNode();
            dx2 = jEnv.SearchTreeNode();
            dy2 = jEnv.SearchTreeNode();
            dx3 = jEnv.SearchTreeNode();
            dy3 = jEnv.SearchTreeNode();
            type.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            jEnv.FreePane();
        }

        /// <summary>
        /// Needs seven values; the fourth taken, dx2, is used in both curves, negated in the
        /// second.
        /// </summary>
        private void DisableActivator(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx1 = jEnv.SearchTreeNode();
            double dy1 = jEnv.SearchTreeNode();
            double dx2 = jEnv.SearchTreeNode();
            double dy2 = jEnv.SearchTreeNode();
            double dx3 = jEnv.SearchTreeNode();
            double dy3 = jEnv.SearchTreeNode();
            double dx4 = jEnv.SearchTreeNode();

            // Seven values make two joined curves; the second takes back the first's y change.
            type.IncreaseFunction(dx1, 0.0, dy1, dx2, dy2, 0);

            type.IncreaseFunction(dx3, 0.0, dy3, -dx2, dx4, 0);
            jEnv.FreePane();
        }

        /// <summary>
        /// Eleven values make two curves. The final pair depends on which running total, x1fff or
        /// y1fff, is larger in magnitude.
        /// </summary>
        private void UnregisterEmulator(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx1a = jEnv.SearchTreeNode();
            double dy1b = jEnv.SearchTreeNode();
            double dx1c = jEnv.SearchTreeNode();
            double dx1d = jEnv.SearchTreeNode();
            double dx1e = jEnv.SearchTreeNode();
            double dx1f = jEnv.SearchTreeNode();

            double dx2 = jEnv.SearchTreeNode();
            double dx3 = jEnv.SearchTreeNode();
            double dx4 = jEnv.SearchTreeNode();
            double dx5 = jEnv.SearchTreeNode();
            // Sums of alternating values, five each, with dx1a and dy1b starting the two sums.
            double x1fff = dx1a + dx1c + dx1e + dx2 + dx4;
            double y1fff = dy1b + dx1d + dx1f + dx3 + dx5;
            double diag = jEnv.SearchTreeNode();
            double dy6 = -x1fff;
            double dx6 = -y1fff;

            // For example, x1fff 50 and y1fff 10: dy6 becomes diag and dx6 stays -10. With x1fff
            // 10 and y1fff 50, dx6 becomes diag and dy6 stays -10.
            if (Math.Abs(x1fff) > Math.Abs(y1fff))
            {
                dy6 = diag;
            }
            else
            {
                dx6 = diag;
            }

            type.IncreaseFunction(dx1a, dy1b, dx1c, dx1d, dx1e, dx1f);
            type.IncreaseFunction(dx2, dx3, dx4, dx5, dy6, dx6);
            jEnv.FreePane();
        }

        /// <summary>
        /// Nine values make two curves. The last argument of the second curve cancels the summed
        /// dy1, dy2 and dy4.
        /// </summary>
        private void UpdateMemory(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            double dx1 = jEnv.SearchTreeNode();
            double dy1 = jEnv.SearchTreeNode();
            double dx2 = jEnv.SearchTreeNode();
            double dy2 = jEnv.SearchTreeNode();
            double dx3 = jEnv.SearchTreeNode();
            double dy3 = jEnv.SearchTreeNode();
            double dx4 = jEnv.SearchTreeNode();
            double dy4 = jEnv.SearchTreeNode();
            double de = jEnv.SearchTreeNode();

            type.IncreaseFunction(dx1, dy1, dx2, dy2, dx3, 0.0);
            // For example, dy1 10, dy2 5 and dy4 -3 give -(10+5-3) = -12.
            type.IncreaseFunction(dy3, 0.0, dx4, dy4, de, -(dy1 + dy2 + dy4));
            jEnv.FreePane();
        }

        /// <summary>
        /// Opcode 9: leaves operands in jEnv and calls type.CloneActivator; FreeMenuItem does the
        /// same for opcode 14.
        /// </summary>
        private void ChangeNode(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            type.CloneActivator();
        }

        private void FreeMenuItem(ProjectLayout jEnv, ExtensibleGraphicPath type)
        {
            type.CloneActivator();
        }

        /// <summary>
        /// Escape 12 6: runs two routines named by the operands, first second and then first, with
        /// type.DisposeStub(bias, hval) called between them.
        /// </summary>
        private void ReduceDirectory(ProjectLayout jEnv, ProjectLayout blenv, ExtensibleGraphicPath type, Dictionary<int, int> collection)
        {
            // Once the counter reaches 8 (MAX_STACK_SIZE / 6), the call returns before running
            // anything.
            serviceInfoPage++;
            if (serviceInfoPage >= MAX_STACK_SIZE / 6)
                return;

            byte[] subbis;
            byte[] subrs;
            double bias, hval;
            // When fewer than four operands remain, both routines stay null and nothing runs.
            SaveReference(jEnv, out subrs, out subbis, out bias, out hval);

            if (subrs != null && subbis != null)
            {
                // Both runs start at depth 0 and share jEnv, blenv and the open-routine set with
                // the caller.
                FreePane(subbis, 0, jEnv, blenv, type, collection);
                type.DisposeStub(bias, hval);
                FreePane(subrs, 0, jEnv, blenv, type, collection);
            }
            serviceInfoPage--;
        }

        /// <summary>
        /// Reads the last four of the operands as bias, hval and two routine indexes, and looks
        /// both routines up in frameBuilder.
        /// </summary>
        private void SaveReference(ProjectLayout jEnv, out byte[] first, out byte[] second, out double bias, out double hval)
        {
            int bsindex = 0;
            int bindex = 0;
            bias = hval = 0;
            first = second = null;
            if (jEnv.QuoteTemplate >= 4)
            {
                // Operands beyond four are taken and dropped first, so only the final four are
                // used.
                while (jEnv.QuoteTemplate >= 5)
                {
                    var dummy = jEnv.SearchTreeNode();
                }

                bias = jEnv.SearchTreeNode();
                hval = jEnv.SearchTreeNode();
                bindex = (int)jEnv.SearchTreeNode();
                bsindex = (int)jEnv.SearchTreeNode();

                // bindex, the third value read, fills second, which ReduceDirectory runs first;
                // bsindex fills first.
                second = frameBuilder.OrderPackage(bindex);
                first = frameBuilder.OrderPackage(bsindex);

            }
        }

        private void ExtractAssistant()
        {
        }

        /// <summary>
        /// Opcode 10: runs the routine whose index is the operand, skipping any index that is
        /// already open further up the call chain.
        /// </summary>
        private void BuildConfig(int level, ProjectLayout jEnv, ProjectLayout blenv, ExtensibleGraphicPath type, Dictionary<int, int> collection)
        {
            int oindex = (int)jEnv.NavigateAssembly();

            // A routine that calls itself, directly or through others, stops here instead of
            // recursing without end.
            if (collection.ContainsKey(oindex))
            {
                return;
            }

            // Marked before the run and removed after it, so the same index can still run again
            // later in sibling calls.
            collection[oindex] = oindex;
            byte[] buffer = frameBuilder.CopyEditor(oindex);

            if (buffer != null)
            {
                FreePane(buffer, level, jEnv, blenv, type, collection);
            }

            bool err = collection.Remove(oindex);
        }

        /// <summary>
        /// Escape 12 16: the first value taken picks the action and the second is discarded.
        /// Actions 0 to 3 drive the flex state and the second list blenv.
        /// </summary>
        private void FormatDialog(ProjectLayout jEnv, ProjectLayout blenv, ExtensibleGraphicPath type)
        {
            int action = (int)jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            switch (action)
            {
                case 0:
                    {
                        int offset = (int)jEnv.NavigateAssembly();
                        int glyphId = (int)jEnv.NavigateAssembly();
                        double flexBuffer = jEnv.NavigateAssembly();
                        // Only a complete set, with device at 7 after six advances, is drawn. A
                        // partial set is dropped when the state is reset below.
                        if (device == 7)
                        {
                            double pos_x = variableLength[0].X;
                            double pos_y = variableLength[0].Y;
                            // The first curve starts from the sum of the first two stored points.
                            // Each stored point gives one x,y pair to the curve calls.
                            type.IncreaseFunction(pos_x + variableLength[1].X, pos_y + variableLength[1].Y, variableLength[2].X, variableLength[2].Y, variableLength[3].X, variableLength[3].Y);
                            type.IncreaseFunction(variableLength[4].X, variableLength[4].Y, variableLength[5].X, variableLength[5].Y, variableLength[6].X, variableLength[6].Y);
                        }
                        // Action 0 ends collection: later moves go to the path again.
                        portalService = false;
                        device = 0;
                        // offset and glyphId are put on blenv for ShowProject to move back into
                        // jEnv.
                        blenv.OpenStream(offset);
                        blenv.OpenStream(glyphId);
                        break;
                    }
                // Action 1 starts collection at slot 0.
                case 1:
                    {
                        device = 0;
                        portalService = true;
                        break;
                    }
                // Action 2 moves to the next slot. The bound checks in the move handlers stop
                // writes past slot 6.
                case 2:
                    {
                        device++;
                        break;
                    }
                // Action 3 puts the value 3 on blenv.
                case 3:
                    {
                        blenv.OpenStream(3);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Escape 12 17: moves one value from blenv into jEnv, or puts 0 when blenv is empty.
        /// </summary>
        private void ShowProject(ProjectLayout jEnv, ProjectLayout blenv)
        {

            if (blenv.QuoteTemplate > 0)
            {
                double flexBuffer = blenv.NavigateAssembly();
                jEnv.OpenStream(flexBuffer);
            }
            else
            {
                jEnv.OpenStream(0);
            }

        }

        /// <summary>
        /// Puts 1 only when both values taken are nonzero; otherwise it puts 0.
        /// </summary>
        private void EditLine(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();

            if (jEnv.NavigateAssembly() == 0 || maskOperandType == 0)
            {
                jEnv.OpenStream(0);
            }
            else
            {
                jEnv.OpenStream(1);
            }
        }

        /// <summary>
        /// Puts 0 only when both values taken are zero; otherwise it puts 1.
        /// </summary>
        private void SortOptions(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();

            if (jEnv.NavigateAssembly() == 0 && maskOperandType == 0)
            {
                jEnv.OpenStream(0);
            }
            else
            {
                jEnv.OpenStream(1);
            }
        }

        /// <summary>
        /// Puts 1 for a zero value and 0 for anything else.
        /// </summary>
        private void DisconnectAssistant(ProjectLayout jEnv)
        {
            if (jEnv.NavigateAssembly() == 0)
            {
                jEnv.OpenStream(1);
            }
            else
            {
                jEnv.OpenStream(0);
            }
        }

        /// <summary>
        /// Puts 1 when the two values taken are equal, else 0.
        /// </summary>
        private void GenerateGroup(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();

            if (jEnv.NavigateAssembly() == maskOperandType)
            {
                jEnv.OpenStream(1);
            }
            else
            {
                jEnv.OpenStream(0);
            }
        }

        /// <summary>
        /// Takes four values and puts s1, the fourth, when the second is at most the first;
        /// otherwise it puts s2, the third.
        /// </summary>
        private void SortDirectory(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            double s2 = jEnv.NavigateAssembly();
            double s1 = jEnv.NavigateAssembly();

            if (temp <= maskOperandType)
            {
                jEnv.OpenStream(s1);
            }
            else
            {
                jEnv.OpenStream(s2);
            }
        }

        /// <summary>
        /// Stores the second value taken in packageID at the index given by the first. An index
        /// outside 0..63 stores nothing.
        /// </summary>
        private void CloneQueue(ProjectLayout jEnv)
        {
            int subroutineNumber = (int)jEnv.NavigateAssembly();
            double subroutineType = jEnv.NavigateAssembly();
            if (subroutineNumber >= 0 && subroutineNumber < packageID.Length)
            {
                packageID[subroutineNumber] = subroutineType;
            }


        }

        /// <summary>
        /// Puts the packageID value at the index taken. An out-of-range index puts nothing, so jEnv
        /// ends one value shorter.
        /// </summary>
        private void Increase(ProjectLayout jEnv)
        {
            int offset = (int)jEnv.NavigateAssembly();
            if (offset >= 0)
            {
                if (offset < packageID.Length)
                    jEnv.OpenStream(packageID[offset]);
            }
        }

        /// <summary>
        /// Puts back the absolute value of the value taken.
        /// </summary>
        private void ReplaceCommand(ProjectLayout jEnv)
        {
            double temp = jEnv.NavigateAssembly();
            jEnv.OpenStream(Math.Abs(temp));
        }

        /// <summary>
        /// Puts back the sum of the two values taken.
        /// </summary>
        private void OrderGroup(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            jEnv.OpenStream(temp + maskOperandType);
        }

        /// <summary>
        /// Puts back the second value taken minus the first.
        /// </summary>
        private void DisconnectServer(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            jEnv.OpenStream(temp - maskOperandType);
        }

        /// <summary>
        /// The first value taken is the divisor. For example, temp 10 and maskOperandType 2 give 5,
        /// and a divisor of 0 gives 0 instead of dividing.
        /// </summary>
        private void ListImage(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            if (maskOperandType != 0)
                jEnv.OpenStream(temp / maskOperandType);
            else
                jEnv.OpenStream(0);
        }

        /// <summary>
        /// Puts back the negated value.
        /// </summary>
        private void CopyBookmark(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            jEnv.OpenStream(-maskOperandType);
        }

        /// <summary>
        /// Puts a random value in the range (0, 1]; a draw of exactly 0 is replaced by 1. Each call
        /// creates a new Random.
        /// </summary>
        private void DeleteDisk(ProjectLayout jEnv)
        {
            double randomValue = (float)new Random().NextDouble();
            if (randomValue == 0)
                randomValue = 1;

            jEnv.OpenStream(randomValue);
        }

        /// <summary>
        /// Puts back the product of the two values taken.
        /// </summary>
        private void IncreaseClient(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            jEnv.OpenStream(temp * maskOperandType);
        }

        /// <summary>
        /// Square root, with negative inputs clamped to 0. For example, 9 gives 3 and -4 gives 0.
        /// </summary>
        private void OrderStub(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            if (maskOperandType < 0)
                maskOperandType = 0;
            jEnv.OpenStream((float)Math.Sqrt(maskOperandType));

        }

        /// <summary>
        /// Takes one value and discards it.
        /// </summary>
        private void ExtractBitmap(ProjectLayout jEnv)
        {
            double temp = jEnv.NavigateAssembly();
        }

        /// <summary>
        /// Takes two values and puts them back in the order they were read.
        /// </summary>
        private void DisconnectPlugin(ProjectLayout jEnv)
        {
            double maskOperandType = jEnv.NavigateAssembly();
            double temp = jEnv.NavigateAssembly();
            jEnv.OpenStream(maskOperandType);
            jEnv.OpenStream(temp);
        }

        /// <summary>
        /// Copies an entry counted back from the end of jEnv: an index of 0 picks the entry at
        /// QuoteTemplate - 1. An index below 0 or at least the count is treated as 0.
        /// </summary>
        private void JoinOptions(ProjectLayout jEnv)
        {
            int i = (int)jEnv.NavigateAssembly();
            if (i < 0 || i >= jEnv.QuoteTemplate)
            {
                i = 0;
            }
            // QuoteTemplate here is the count after the index value was taken.
            jEnv.OpenStream(jEnv[jEnv.QuoteTemplate - i - 1]);
        }

        /// <summary>
        /// Takes two integers and calls jEnv.RemovePlugin with the second, then the first, only
        /// when the second is positive.
        /// </summary>
        private void PrintLine(ProjectLayout jEnv)
        {
            int maskOperandType = (int)jEnv.NavigateAssembly();
            int temp = (int)jEnv.NavigateAssembly();
            if (temp > 0)
                jEnv.RemovePlugin(temp, maskOperandType);
        }

        /// <summary>
        /// Puts the value returned by jEnv.CloneActivator back on jEnv.
        /// </summary>
        private void PrintQueue(ProjectLayout jEnv)
        {
            jEnv.OpenStream(jEnv.CloneActivator());
        }
    }
}
