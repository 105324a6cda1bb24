using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Interprets charstrings and builds glyph outlines.
    /// </summary>
    internal class SymbolInfo
    {
        /// <summary>
        /// Subroutines that are currently being processed.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;

        /// <summary>
        /// Nesting depth of accented character processing.
        /// </summary>
        private int accentDepth;

        /// <summary>
        /// Work buffer.
        /// </summary>
        private byte[] workBuffer;

        /// <summary>
        /// Source of charstrings and subroutines.
        /// </summary>
        private BookmarkInfo fontSource;

        /// <summary>
        /// Storage used by the put and get commands.
        /// </summary>
        private double[] storage;

        /// <summary>
        /// True while flex points are being collected.
        /// </summary>
        private bool flexActive;

        /// <summary>
        /// Collected flex points.
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// Index of the current flex point.
        /// </summary>
        private int flexIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolInfo"/> class.
        /// </summary>
        /// <param name="source">
        /// Source of charstrings and subroutines.
        /// </param>
        internal SymbolInfo(BookmarkInfo source)
        {
            this.fontSource = source;

            this.workBuffer = new byte[32];

            this.storage = new double[64];

            this.flexPoints = new PdfPoint[7];

            this.activeSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the glyph outline for the specified character code.
        /// </summary>
        /// <param name="code">
        /// Character code.
        /// </param>
        /// <param name="path">
        /// Path that receives the glyph outline.
        /// </param>
        /// <returns>
        /// Glyph definition.
        /// </returns>
        internal GlyphDefinition PublishFunction(int code, ExtensibleGraphicPath path)
        {
            var glyph = new GlyphDefinition();
            // Only single-byte codes are looked up; any code of 256 or more returns an empty
            // definition with no outline.
            if (code < 256)
            {
                var charString = fontSource.RegisterPackage(code);

                if (charString != null)
                {
                    // Per-glyph state is reset before interpreting, because a charstring that
                    // stopped midway, for example inside a flex sequence, would otherwise leave
                    // state behind for the next code.
                    this.activeSubroutines.Clear();
                    this.accentDepth = 0;
                    flexActive = false;
                    flexIndex = 0;

                    path.DisposeTextFile();
                    var stack = new FormSite();

                    var psStack = new FormSite();

                    // Runs the whole charstring at level 0 against fresh operand and result
                    // stacks, so nothing left over from an earlier glyph reaches this one.
                    ProcessXmlFile(charString, 0, stack, psStack, path, this.activeSubroutines);

                    // Charstring units are scaled down by DetachAction on both axes, so with a
                    // value of 1000 a coordinate of 500 becomes 0.5. A DetachAction of zero gives
                    // an infinite scale.
                    var fontMatrix = new PdfMatrix(1d / fontSource.DetachAction, 0.0, 0.0, 1d / fontSource.DetachAction, 0.0, 0.0);
                    path.PublishFunction(fontMatrix);

                    // The outline is added only when a charstring was found, so a code without one
                    // yields a definition whose ChangePartition stays empty.
                    glyph.ChangePartition.Add(path.DeployEditor());
                }
            }
            return glyph;
        }

        /// <summary>
        /// Processes a charstring.
        /// </summary>
        /// <param name="charString">
        /// Charstring byte content.
        /// </param>
        /// <param name="level">
        /// Processing level.
        /// </param>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="psStack">
        /// Stack with the results of other subroutines.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        /// <param name="subroutines">
        /// Subroutines that are currently being processed.
        /// </param>
        private void ProcessXmlFile(byte[] charString, int level, FormSite stack, FormSite psStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            bool moveFlag = true;
            int currentType = 0;
            double currentInterval = 0.0D;
            for (int i = 0; i < charString.Length; i++)
            {
                currentType = charString[i];
                // Single-byte operands: a byte from 32 to 246 stands for its value minus 139, so
                // 32 gives -107, 139 gives 0 and 246 gives 107.
                if (currentType >= 32 && currentType <= 246)
                {
                    currentInterval = currentType - 139;
                    stack.ListAspect(currentInterval);
                }
                else
                {
                    if (currentType >= 247 && currentType <= 250)
                    {
                        if (i + 1 < charString.Length)
                        {
                            int ctype = charString[i + 1];
                            // Two-byte positive operands cover 108 to 1131. For example, lead byte
                            // 248 with a next byte of 10 gives 1 * 256 + 10 + 108 = 374.
                            currentInterval = (currentType - 247) * 256 + ctype + 108;
                            stack.ListAspect(currentInterval);
                            i++;
                            continue;
                        }
                        else
                        {
                            // A lead byte that is cut off at the end of the charstring clears the
                            // operand stack and stops this charstring; it does not throw.
                            stack.ProcessXmlFile(); return;
                        }
                    }
                    if (currentType >= 251 && currentType <= 254)
                    {
                        if (i + 1 < charString.Length)
                        {
                            int ctype = charString[i + 1];
                            // Two-byte negative operands mirror the positive form: lead byte 252
                            // with a next byte of 10 gives -(1 * 256) - 10 - 108 = -374.
                            currentInterval = -(currentType - 251) * 256 - ctype - 108;
                            stack.ListAspect(currentInterval);
                            i++;
                            continue;
                        }
                        else
                        {
                            stack.ProcessXmlFile(); return;
                        }
                    }
                    switch (currentType)
                    {
                        // Opcodes listed here have no handler and are skipped, so any operands
                        // they would take stay on the stack.
                        case 0x02: continue;
                        case 0x0f: continue;
                        case 0x10: continue;
                        case 0x11: continue;
                        case 0x13: continue;
                        case 0x14: continue;
                        case 0x17: continue;
                        case 0x18: continue;
                        case 0x19: continue;
                        case 0x1a: continue;
                        case 0x1b: continue;
                        case 0x1d: continue;
                        default:
                            // Every byte not handled above, other than 0xff, is skipped as an
                            // unknown opcode.
                            if (currentType != 0xff)
                            {
                                continue;
                            }

                            if (i + 4 < charString.Length)
                            {
                                // 0xff is followed by a four-byte big-endian integer. The shifts
                                // are done in int, so a first byte of 0x80 or more gives a
                                // negative value.
                                currentInterval = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                            }
                            else
                            {
                                // A truncated 0xff operand clears the stack and reading goes on
                                // with the next byte, unlike the two-byte forms, which stop the
                                // charstring.
                                stack.ProcessXmlFile(); continue;
                            }

                            stack.ListAspect(currentInterval);
                            i += 4;
                            continue;
                        case 0x1c:
                            if (i + 2 < charString.Length)
                            {
                                // 0x1c carries a signed 16-bit operand: bytes 0xff 0xfe become -2
                                // through the cast to short.
                                currentInterval = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                stack.ListAspect(currentInterval);
                                i += 2;
                                continue;
                            }
                            else
                            {
                                stack.ProcessXmlFile(); continue;
                            }

                        // Opcodes 0x01 and 0x12 share the same two-operand stem handler.
                        case 0x01:
                            CleanStub(stack);
                            continue;
                        case 0x03:
                            ResolvePage(stack);
                            continue;
                        case 0x04:
                            DisconnectFunction(stack, path, ref moveFlag);
                            continue;
                        case 0x05:
                            ChangeContext(stack, path);
                            continue;
                        case 0x06:
                            SaveTextFile(stack, path);
                            continue;
                        case 0x07:
                            SelectAssistant(stack, path);
                            continue;
                        case 0x08:
                            SelectVector(stack, path);
                            continue;
                        case 0x09:
                            PrintMemory(stack, path);
                            continue;
                        case 0x0a:
                            ListMenuItem(level, stack, psStack, path, subroutines);
                            continue;
                        case 0x0b:
                            DisableProject();
                            continue;
                        case 0x0c: // escape
                            // An escape uses the next byte as a second opcode. That byte is always
                            // consumed, so second opcodes without a handler are skipped together
                            // with it.
                            if (i + 1 < charString.Length)
                            {
                                switch (charString[i + 1])
                                {
                                    case 0x01: DisposeTextFile(stack); break;
                                    case 0x02: QuoteStream(stack); break;
                                    case 0x06: ResolveGroup(stack, psStack, path, subroutines); break;
                                    case 0x07: ShowDrive(stack, path); break;
                                    case 0x0c: PrintCondition(stack); break;
                                    case 0x10: ChangeMenuItem(stack, psStack, path); break;
                                    case 0x11: FindAddin(stack, psStack); break;
                                    case 0x21: SelectCommand(stack, path); break;
                                }
                                i++;
                                continue;
                            }
                            else
                            {
                                stack.ProcessXmlFile(); continue;
                            }
                        case 0x0d:
                            AddTeltanex(stack, path);
                            continue;
                        case 0x0e:
                            RegisterWindow(stack, path);
                            continue;
                        case 0x12:
                            CleanStub(stack);
                            continue;
                        case 0x15:
                            OpenDockingPane(stack, path, ref moveFlag);
                            continue;
                        case 0x16:
                            ResolveNetwork(stack, path, ref moveFlag);
                            continue;
                        case 0x1e:
                            TogglePlugin(stack, path);
                            continue;
                        case 0x1f:
                            Attach(stack, path);
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Stem command with two operands.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void CleanStub(FormSite stack)
        {
            // Stem hints are read and thrown away, since the outline is drawn without hinting;
            // only the stack effect matters.
            double point = stack.ConnectEditor();
            double encoding = stack.ConnectEditor();
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Stem command with six operands.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void QuoteStream(FormSite stack)
        {
            // Escape opcode 2 takes six operands, and all of them are discarded.
            double deny = stack.ConnectEditor();
            double asb = stack.ConnectEditor();
            double adx = stack.ConnectEditor();
            double ady = stack.ConnectEditor();
            double bchar = stack.ConnectEditor();
            double achar = stack.ConnectEditor();
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Stem command with two operands.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void ResolvePage(FormSite stack)
        {
            double first = stack.ConnectEditor();
            double listView = stack.ConnectEditor();
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Stem command with six operands.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void DisposeTextFile(FormSite stack)
        {
            double x = stack.ConnectEditor();
            double y = stack.ConnectEditor();
            double x_local = stack.ConnectEditor();
            double y_local = stack.ConnectEditor();
            double flexDepth = stack.ConnectEditor();
            // Six values are removed in all, the last without a name, before the stack is cleared.
            stack.ConnectEditor();
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Process stem commands.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="stemCount">
        /// Stems count.
        /// </param>
        /// <param name="moveFlag">
        /// Move flag.
        /// </param>
        /// <returns>
        /// Stem bytes count.
        /// </returns>
        private int ShowDeployment(FormSite stack, ref int stemCount, ref bool moveFlag)
        {
            int byteCount = 0;
            if (stack.ChangeConfig > 0)
            {
                ResolvePage(stack);
            }

            if (stemCount > 0)
            {
                // Rounds the stem count up to whole bytes of eight bits: 9 stems need ((9 - 1) /
                // 8) + 1 = 2 bytes, and 0 stems need 0.
                byteCount = ((stemCount - 1) / 8) + 1;
            }

            stack.ProcessXmlFile();
            return byteCount;
        }

        /// <summary>
        /// Process stem commands.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="stemCount">
        /// Stems count.
        /// </param>
        /// <param name="moveFlag">
        /// Move flag.
        /// </param>
        /// <returns>
        /// Stem bytes count.
        /// </returns>
        private int InsertDialog(FormSite stack, ref int stemCount, ref bool moveFlag)
        {
            int byteCount = 0;
            if (stack.ChangeConfig > 0)
            {
                ResolvePage(stack);
            }

            if (stemCount > 0)
            {
                byteCount = ((stemCount - 1) / 8) + 1;
            }

            stack.ProcessXmlFile();
            return byteCount;
        }

        /// <summary>
        /// SelectCommand command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void SelectCommand(FormSite stack, ExtensibleGraphicPath path)
        {
            double index = stack.ConnectEditor();
            double value = stack.ConnectEditor();
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// AddTeltanex command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void AddTeltanex(FormSite stack, ExtensibleGraphicPath path)
        {
            // Operands come off the top of the stack, so the last one pushed is read first. Only
            // the x value moves the pen, and the y value is dropped.
            double y_local = stack.ConnectEditor();
            double x_local = stack.ConnectEditor();
            path.AddTeltanex(x_local, 0.0D);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// ShowDrive command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void ShowDrive(FormSite stack, ExtensibleGraphicPath path)
        {
            // Escape opcode 7 reads four operands but uses only the third and fourth from the top
            // as the point passed to the path; the other two are ignored.
            double end_y2 = stack.ConnectEditor();
            double end_x2 = stack.ConnectEditor();
            double end_y = stack.ConnectEditor();
            double end_x = stack.ConnectEditor();
            path.AddTeltanex(end_x, end_y);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Relative move command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        /// <param name="moveFlag">
        /// Move flag.
        /// </param>
        private void OpenDockingPane(FormSite stack, ExtensibleGraphicPath path, ref bool moveFlag)
        {
            double dy = stack.ConnectEditor();
            double dx = stack.ConnectEditor();
            // Between flex start and end, moves are recorded as flex points and not drawn. The
            // index check keeps writes inside the seven-slot array.
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = dx;
                flexPoints[flexIndex].Y = dy;
            }
            else
            {
                path.ResolveNetwork(dx, dy);
            }

            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Horizontal move command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        /// <param name="moveFlag">
        /// Move flag.
        /// </param>
        private void ResolveNetwork(FormSite stack, ExtensibleGraphicPath path, ref bool moveFlag)
        {
            double dx = stack.ConnectEditor();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                // The cast to float here rounds dx to single precision before it is stored. The
                // other move handlers do not do this.
                flexPoints[flexIndex].X = (float)dx;
                flexPoints[flexIndex].Y = 0.0D;
            }
            else
            {
                path.ResolveNetwork(dx, 0.0D);
            }

            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Vertical move command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        /// <param name="moveFlag">
        /// Move flag.
        /// </param>
        private void DisconnectFunction(FormSite stack, ExtensibleGraphicPath path, ref bool moveFlag)
        {
            double deny = stack.ConnectEditor();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = 0.0D;
                flexPoints[flexIndex].Y = deny;
            }
            else
            {
                path.ResolveNetwork(0.0D, deny);
            }

            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Relative line command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void ChangeContext(FormSite stack, ExtensibleGraphicPath path)
        {
            double deny = stack.ConnectEditor();
            double index = stack.ConnectEditor();
            path.ChangeContext(index, deny);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Horizontal line command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void SaveTextFile(FormSite stack, ExtensibleGraphicPath path)
        {
            double index = stack.ConnectEditor();
            path.ChangeContext(index, 0.0D);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Vertical line command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void SelectAssistant(FormSite stack, ExtensibleGraphicPath path)
        {
            double deny = stack.ConnectEditor();
            // This handler does not clear the operand stack, unlike the other line handlers, so
            // any extra operands remain for the next command.
            path.ChangeContext(0.0D, deny);
        }

        /// <summary>
        /// Relative curve command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void SelectVector(FormSite stack, ExtensibleGraphicPath path)
        {
            // The six curve operands are popped in reverse order, so the pops run from the last
            // control point back to the first before the relative curve is appended.
            double y3 = stack.ConnectEditor();
            double x3 = stack.ConnectEditor();
            double y2 = stack.ConnectEditor();
            double x2 = stack.ConnectEditor();
            double y = stack.ConnectEditor();
            double x_local = stack.ConnectEditor();
            path.DisconnectAspect(x_local, y, x2, y2, x3, y3);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Command for many curves followed by a line.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void DisconnectAspect(FormSite stack, ExtensibleGraphicPath path)
        {
            // PublishFunction reads operands in push order, unlike ConnectEditor. Curves are taken
            // six at a time while at least eight values remain, leaving two for the closing line.
            while (stack.ChangeConfig >= 8)
            {
                double x1 = stack.PublishFunction();
                double y1 = stack.PublishFunction();
                double x2_local = stack.PublishFunction();
                double y2_local = stack.PublishFunction();
                double x3 = stack.PublishFunction();
                double y3 = stack.PublishFunction();
                path.DisconnectAspect(x1, y1, x2_local, y2_local, x3, y3);
            }

            double x = stack.PublishFunction();
            double y = stack.PublishFunction();
            path.ChangeContext(x, y);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// FreeProcess command for many lines followed by a curve.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void FreeProcess(FormSite stack, ExtensibleGraphicPath path)
        {
            // Lines are taken two at a time while eight or more values remain; the last six make
            // the final curve.
            while (stack.ChangeConfig >= 8)
            {
                double dx = stack.PublishFunction();
                double dy = stack.PublishFunction();
                path.ChangeContext(dx, dy);
            }

            double x1 = stack.PublishFunction();
            double y1 = stack.PublishFunction();
            double x2 = stack.PublishFunction();
            double y2 = stack.PublishFunction();
            double x3 = stack.PublishFunction();
            double y3 = stack.PublishFunction();
            path.DisconnectAspect(x1, y1, x2, y2, x3, y3);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// DeployEditor command for many curves ending vertically.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void DeployEditor(FormSite stack, ExtensibleGraphicPath path)
        {
            double x1 = 0.0D;
            // An odd operand count means an extra leading value, which is used only as the first
            // control x of the first curve and is then reset to zero.
            if (stack.ChangeConfig % 2 == 1)
            {
                x1 = stack.PublishFunction();
            }

            while (stack.ChangeConfig >= 4)
            {
                double y1 = stack.PublishFunction();
                double x2 = stack.PublishFunction();
                double y2 = stack.PublishFunction();
                double y3 = stack.PublishFunction();
                path.DisconnectAspect(x1, y1, x2, y2, 0.0D, y3);
                x1 = 0.0D;
            }

            stack.ProcessXmlFile();
        }

        /// <summary>
        /// LoadCommand command for many curves ending horizontally.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void LoadCommand(FormSite stack, ExtensibleGraphicPath path)
        {
            double x1 = 0.0D;
            if (stack.ChangeConfig % 2 == 1)
            {
                x1 = stack.PublishFunction();
            }

            while (stack.ChangeConfig >= 4)
            {
                double y1 = stack.PublishFunction();
                double x2 = stack.PublishFunction();
                double y2 = stack.PublishFunction();
                double x3 = stack.PublishFunction();
                // The first two arguments are swapped relative to the vertical variant: the extra
                // leading value becomes the y of the first control point.
                path.DisconnectAspect(y1, x1, x2, y2, x3, 0.0D);
                x1 = 0.0D;
            }

            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Curve command starting vertically and ending horizontally.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void TogglePlugin(FormSite stack, ExtensibleGraphicPath path)
        {
            double dx3 = stack.ConnectEditor();
            double dy2 = stack.ConnectEditor();
            double dx2 = stack.ConnectEditor();
            double dy1 = stack.ConnectEditor();
            path.DisconnectAspect(0.0D, dy1, dx2, dy2, dx3, 0.0D);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Curve command starting horizontally and ending vertically.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void Attach(FormSite stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ConnectEditor();
            double dx2 = stack.ConnectEditor();
            double dy2 = stack.ConnectEditor();
            double dy3 = stack.ConnectEditor();
            // Operands are passed in reverse order of popping, with zeros in the second and fifth
            // slots.
            path.DisconnectAspect(dy3, 0.0D, dy2, dx2, 0.0D, dx1);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// ToggleTemplate command for two curves.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void ToggleTemplate(FormSite stack, ExtensibleGraphicPath path)
        {
            double x1 = stack.PublishFunction();
            double y1 = stack.PublishFunction();
            double x2 = stack.PublishFunction();
            double y2 = stack.PublishFunction();
            double x3 = stack.PublishFunction();
            double y3 = stack.PublishFunction();
            path.DisconnectAspect(x1, y1, x2, y2, x3, y3);
            x1 = stack.PublishFunction();
            y1 = stack.PublishFunction();
            x2 = stack.PublishFunction();
            y2 = stack.PublishFunction();
            x3 = stack.PublishFunction();
            y3 = stack.PublishFunction();
            path.DisconnectAspect(x1, y1, x2, y2, x3, y3);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// ReduceDrive command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void ReduceDrive(FormSite stack, ExtensibleGraphicPath path)
        {
            double dx0 = stack.PublishFunction();
            double dx1 = stack.PublishFunction();
            double dx2 = stack.PublishFunction();
            double dy2 = stack.PublishFunction();
            double dy3 = stack.PublishFunction();
            double dy4 = stack.PublishFunction();
            double dx5 = stack.PublishFunction();
            path.DisconnectAspect(dx0, 0.0D, dx1, dx2, dy2, 0.0D);
            path.DisconnectAspect(dy3, 0.0D, dy4, -dx2, dx5, 0.0D);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// BatchBuildForm command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void BatchBuildForm(FormSite stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.PublishFunction();
            double dy1 = stack.PublishFunction();
            double dx2 = stack.PublishFunction();
            double dy2 = stack.PublishFunction();
            double dx3 = stack.PublishFunction();
            double dy3 = stack.PublishFunction();
            double dx4 = stack.PublishFunction();
            double dy4 = stack.PublishFunction();
            double dx5 = stack.PublishFunction();
            double dy5 = stack.PublishFunction();
            // The summed displacement picks the axis for the final operand. If the curves moved
            // mostly along x, it becomes the last dx, otherwise the last dy; a tie goes to y.
            double dx = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy = dy1 + dy2 + dy3 + dy4 + dy5;
            double last_arg = stack.PublishFunction();
            double last_argx = 0.0D;
            double last_argy = 0.0D;
            if (Math.Abs(dx) > Math.Abs(dy))
            {
                last_argx = last_arg;
                last_argy = -dy;
            }
            else
            {
                last_argx = -dx;
                last_argy = last_arg;
            }

            path.DisconnectAspect(dx1, dy1, dx2, dy2, dx3, dy3);
            path.DisconnectAspect(dx4, dy4, dx5, dy5, last_argx, last_argy);
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// ToggleGroup command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void ToggleGroup(FormSite stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.PublishFunction();
            double dy1 = stack.PublishFunction();
            double dx2 = stack.PublishFunction();
            double dy2 = stack.PublishFunction();
            double dx3 = stack.PublishFunction();
            double dy3 = stack.PublishFunction();
            double dx4 = stack.PublishFunction();
            double dx5 = stack.PublishFunction();
            double dy5 = stack.PublishFunction();
            path.DisconnectAspect(dx1, dy1, dx2, dy2, dx3, 0.0D);
            path.DisconnectAspect(dy3, 0.0D, dx4, dx5, dy5, -(dy1 + dy2 + dx5));
            stack.ProcessXmlFile();
        }

        /// <summary>
        /// Close path command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void PrintMemory(FormSite stack, ExtensibleGraphicPath path)
        {
            path.ToggleControl();
        }

        /// <summary>
        /// End character command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void RegisterWindow(FormSite stack, ExtensibleGraphicPath path)
        {
            path.ToggleControl();
        }

        /// <summary>
        /// Accented character command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="psStack">
        /// Stack with the results of other subroutines.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        /// <param name="subroutines">
        /// Subroutines that are currently being processed.
        /// </param>
        private void ResolveGroup(FormSite stack, FormSite psStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            // The depth is raised before the limit check so that the decrement below stays
            // balanced on the normal path. An early return at depth 8 skips the decrement, so the
            // count keeps growing for the rest of the glyph.
            this.accentDepth++;
            if (this.accentDepth >= 8)
            {
                return;
            }

            byte[] accentCharString;
            byte[] baseCharString;
            double firstOffset;
            double secondOffset;
            ProcessStream(stack, out accentCharString, out baseCharString, out firstOffset, out secondOffset);
            if (accentCharString != null && baseCharString != null)
            {
                // The base character is drawn first, then the pen is shifted by the two offsets,
                // and then the accent is drawn on the same path and stacks.
                ProcessXmlFile(baseCharString, 0, stack, psStack, path, subroutines);
                path.ShowDrive(firstOffset, secondOffset);
                ProcessXmlFile(accentCharString, 0, stack, psStack, path, subroutines);
            }

            this.accentDepth--;
        }

        /// <summary>
        /// Reads the operands of the accented character command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="accentCharString">
        /// Charstring of the last character code.
        /// </param>
        /// <param name="baseCharString">
        /// Charstring of the first character code.
        /// </param>
        /// <param name="firstOffset">
        /// First offset value.
        /// </param>
        /// <param name="secondOffset">
        /// Second offset value.
        /// </param>
        private void ProcessStream(FormSite stack, out byte[] accentCharString, out byte[] baseCharString, out double firstOffset, out double secondOffset)
        {
            int iEnd = 0;
            int iStart = 0;
            firstOffset = secondOffset = 0.0;
            accentCharString = baseCharString = null;
            if (stack.ChangeConfig >= 4)
            {
                // Only the top four operands are used; anything deeper is dropped from the bottom
                // of the stack first.
                while (stack.ChangeConfig >= 5)
                {
                    double skipped = stack.PublishFunction();
                }

                firstOffset = stack.PublishFunction();
                secondOffset = stack.PublishFunction();
                // Codes are truncated toward zero when cast to int. The third value read names the
                // base glyph and the fourth names the accent.
                iEnd = (int)stack.PublishFunction();
                iStart = (int)stack.PublishFunction();
                baseCharString = this.fontSource.BatchBuildAssistant(iEnd);
                accentCharString = this.fontSource.BatchBuildAssistant(iStart);
            }
        }

        /// <summary>
        /// Return command.
        /// </summary>
        private void DisableProject()
        {
            // noop character command
        }

        /// <summary>
        /// Subroutine call command.
        /// </summary>
        /// <param name="level">
        /// Processing level.
        /// </param>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="psStack">
        /// Stack with the results of other subroutines.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        /// <param name="subroutines">
        /// Subroutines that are currently being processed.
        /// </param>
        private void ListMenuItem(int level, FormSite stack, FormSite psStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            int iSubroutine = (int)stack.ConnectEditor();
            // A subroutine already on the active call chain is not entered again, which stops
            // recursion through self or mutual calls. Calling the same index again afterwards is
            // still allowed once it has returned.
            if (subroutines.ContainsKey(iSubroutine))
            {
                return;
            }

            subroutines[iSubroutine] = iSubroutine;
            byte[] subroutine = this.fontSource.AllocateTreeNode(iSubroutine);
            if (subroutine != null)
            {
                ProcessXmlFile(subroutine, level, stack, psStack, path, subroutines);
            }

            // The index is removed on return so that only the subroutines still running remain
            // marked.
            bool found = subroutines.Remove(iSubroutine);
        }

        /// <summary>
        /// Other subroutine call command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="psStack">
        /// Stack with the results of other subroutines.
        /// </param>
        /// <param name="path">
        /// Glyph outline path.
        /// </param>
        private void ChangeMenuItem(FormSite stack, FormSite psStack, ExtensibleGraphicPath path)
        {
            int n = (int)stack.ConnectEditor();
            // argCount is read but not used to size the arguments; each case takes a fixed number
            // of values.
            double argCount = stack.ConnectEditor();
            switch (n) // other subroutine number
            {
                default: return;

                // end of flex
                case 0:
                    {
                        int xClass = (int)stack.ConnectEditor();
                        int yClass = (int)stack.ConnectEditor();
                        double last_y = stack.ConnectEditor();

                        // Flex produces curves only when exactly seven points were collected.
                        // Otherwise the points are dropped, though the end values are still
                        // pushed.
                        if (flexIndex == 7)
                        {
                            double cB1x = flexPoints[0].X;
                            double cB1y = flexPoints[0].Y;

                            // The first two points add up to the first curve's first control
                            // point; every later point is passed on as recorded.
                            double cB2x = (cB1x + flexPoints[1].X);
                            double cB2y = (cB1y + flexPoints[1].Y);

                            double eB1x = flexPoints[2].X;
                            double eB1y = flexPoints[2].Y;

                            double eB2x = flexPoints[3].X;
                            double eB2y = flexPoints[3].Y;

                            path.DisconnectAspect(cB2x, cB2y, eB1x, eB1y, eB2x, eB2y);

                            cB2x = flexPoints[4].X;
                            cB2y = flexPoints[4].Y;

                            eB1x = flexPoints[5].X;
                            eB1y = flexPoints[5].Y;

                            eB2x = flexPoints[6].X;
                            eB2y = flexPoints[6].Y;

                            path.DisconnectAspect(cB2x, cB2y, eB1x, eB1y, eB2x, eB2y);
                        }

                        flexActive = false;
                        flexIndex = 0;
                        // The pushed values go to the result stack, where FindAddin later moves
                        // them back onto the operand stack.
                        psStack.ListAspect(xClass);
                        psStack.ListAspect(yClass);
                        return;
                    }

                // start of flex
                case 1:
                    flexActive = true;
                    flexIndex = 0;
                    return;

                // next flex point
                case 2:
                    // Each step moves on to the next slot. Past 6, further points are ignored by
                    // the range checks in the move handlers.
                    flexIndex++;
                    return;

                case 3:
                    psStack.ListAspect(3);
                    return;
            }
        }

        /// <summary>
        /// FindAddin command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        /// <param name="psStack">
        /// Stack with the results of other subroutines.
        /// </param>
        private void FindAddin(FormSite stack, FormSite psStack)
        {
            // With an empty result stack, zero is pushed, so the following operator still gets an
            // operand.
            if (psStack.ChangeConfig > 0)
            {
                double dBool = psStack.ConnectEditor();
                stack.ListAspect(dBool);
            }
            else
            {
                stack.ListAspect(0);
            }
        }

        /// <summary>
        /// CopyCommand command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void CopyCommand(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            double v2 = stack.ConnectEditor();
            if (v2 != 0 && v1 != 0)
            {
                stack.ListAspect(1);
            }
            else
            {
                stack.ListAspect(0);
            }
        }

        /// <summary>
        /// FormatBuilder command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void FormatBuilder(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            double v2 = stack.ConnectEditor();
            if (v2 != 0 || v1 != 0)
            {
                stack.ListAspect(1);
            }
            else
            {
                stack.ListAspect(0);
            }
        }

        /// <summary>
        /// HideRegistry command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void HideRegistry(FormSite stack)
        {
            if (stack.ConnectEditor() != 0)
            {
                stack.ListAspect(0);
            }
            else
            {
                stack.ListAspect(1);
            }
        }

        /// <summary>
        /// DetachPlugin command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void DetachPlugin(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            if (stack.ConnectEditor() == v1)
            {
                stack.ListAspect(1);
            }
            else
            {
                stack.ListAspect(0);
            }
        }

        /// <summary>
        /// PublishRegistry command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void PublishRegistry(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            double v2 = stack.ConnectEditor();
            double v3 = stack.ConnectEditor();
            double v4 = stack.ConnectEditor();
            // If the second value read is not above the first, the fourth value is pushed,
            // otherwise the third.
            if (v2 <= v1)
            {
                stack.ListAspect(v4);
            }
            else
            {
                stack.ListAspect(v3);
            }
        }

        /// <summary>
        /// AttachDockingPane command, storing.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void AttachDockingPane(FormSite stack)
        {
            int index = (int)stack.ConnectEditor();
            double value = stack.ConnectEditor();
            // Indexes outside 0 to 63 are ignored, so the value is consumed without being stored.
            if (index >= 0)
            {
                if (index < storage.Length)
                {
                    storage[index] = value;
                }
            }
        }

        /// <summary>
        /// RegisterTemplate command, get.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void RegisterTemplate(FormSite stack)
        {
            int index = (int)stack.ConnectEditor();
            if (index >= 0)
            {
                // An index out of range pushes nothing, so the stack shrinks by one.
                if (index < storage.Length)
                {
                    stack.ListAspect(storage[index]);
                }
            }
        }

        /// <summary>
        /// UpdateComponent command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void UpdateComponent(FormSite stack)
        {
            double dBool = stack.ConnectEditor();
            stack.ListAspect(Math.Abs(dBool));
        }

        /// <summary>
        /// DeployAspect command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void DeployAspect(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            double v2 = stack.ConnectEditor();
            stack.ListAspect(v2 + v1);
        }

        /// <summary>
        /// SaveDatabase command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void SaveDatabase(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            double v2 = stack.ConnectEditor();
            stack.ListAspect(v2 - v1);
        }

        /// <summary>
        /// PrintCondition command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void PrintCondition(FormSite stack)
        {
            double v2 = stack.ConnectEditor();
            double v1 = stack.ConnectEditor();
            // Division by zero pushes 0 instead of infinity; otherwise the lower value is divided
            // by the top one.
            if (v2 == 0)
            {
                stack.ListAspect(0);
            }
            else
            {
                stack.ListAspect(v1 / v2);
            }
        }

        /// <summary>
        /// GenerateDevice command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void GenerateDevice(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            stack.ListAspect(-v1);
        }

        /// <summary>
        /// ClosePartition command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void ClosePartition(FormSite stack)
        {
            // Zero is replaced with 1, so the pushed value is always greater than 0 and at most 1.
            double dBool = (float)new Random().NextDouble();
            if (dBool == 0)
            {
                dBool = 1;
            }

            stack.ListAspect(dBool);
        }

        /// <summary>
        /// DisposeToolbar command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void DisposeToolbar(FormSite stack)
        {
            double v1 = stack.ConnectEditor();
            double v2 = stack.ConnectEditor();
            stack.ListAspect(v2 * v1);
        }

        /// <summary>
        /// PublishDatabase command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void PublishDatabase(FormSite stack)
        {
            double dBool = stack.ConnectEditor();
            // Negative input is clamped to 0 before the square root, which keeps NaN off the
            // stack.
            if (dBool < 0)
            {
                dBool = 0;
            }

            stack.ListAspect((float)Math.Sqrt(dBool));
        }

        /// <summary>
        /// CheckNode command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void CheckNode(FormSite stack)
        {
            double v = stack.ConnectEditor();
        }

        /// <summary>
        /// RebuildSelection command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void RebuildSelection(FormSite stack)
        {
            double dupValue = stack.ConnectEditor();
            double downIndex = stack.ConnectEditor();
            stack.ListAspect(dupValue);
            stack.ListAspect(downIndex);
        }

        /// <summary>
        /// UncheckWindow command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void UncheckWindow(FormSite stack)
        {
            int index = (int)stack.ConnectEditor();
            // An index outside the stack falls back to copying the top element.
            if (index < 0 || index >= stack.ChangeConfig)
            {
                index = 0; // copy to top
            }

            stack.ListAspect(stack[stack.ChangeConfig - index - 1]);
        }

        /// <summary>
        /// BuildSelection command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void BuildSelection(FormSite stack)
        {
            int n = (int)stack.ConnectEditor();
            int count = (int)stack.ConnectEditor();
            // Counts of zero or less leave the stack as it is after both operands are popped.
            if (count > 0)
            {
                stack.QuoteStream(count, n);
            }
        }

        /// <summary>
        /// DisableWindow command.
        /// </summary>
        /// <param name="stack">
        /// Operand stack.
        /// </param>
        private void DisableWindow(FormSite stack)
        {
            stack.ListAspect(stack.ToggleControl());
        }
    }
}
