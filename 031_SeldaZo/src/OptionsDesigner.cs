/*
 * Turns the bytes of one glyph's Type 2 charstring into an outline path. BatchBuildTemplate maps
 * the glyph number and fetches the glyph's bytes and offset from the DiskConverter. It then runs
 * CloneSelection, which decodes operand bytes into a ToolboxConverter stack and sends each
 * operator byte to a handler. Each handler reads its operands, passes coordinates to an
 * ExtensibleGraphicPath and mostly clears the stack. Subroutine calls and the two-charstring
 * operator (byte 14) re-enter CloneSelection through InvokeNested; they share the same stack, path
 * and stem count, and a depth counter stops nesting at ten. The transformed path is then added to
 * the returned GlyphDefinition.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    /// <summary>
    /// Holds one DiskConverter for all glyphs it builds. The 64-slot array and the nesting counter
    /// are instance state, so they carry over from one BatchBuildTemplate call to the next.
    /// </summary>
    internal class OptionsDesigner
    {
        /// <summary>
        /// Source of glyph bytes, subroutine lookups, index mapping and the font matrices; every
        /// lookup in this class goes through it.
        /// </summary>
        private DiskConverter activeNode;
        private byte[] dataPosition;

        /// <summary>
        /// Transient storage for the put and get operators (12 20 and 12 21). Only ExitDrive writes
        /// it, and nothing here clears it, so values can persist between glyphs.
        /// </summary>
        private double[] previousVersion;

        /// <summary>
        /// Limit on nested charstring calls; InvokeNested throws when the depth reaches this value.
        /// </summary>
        private const int MaxNestingDepth = 10;

        /// <summary>
        /// Current nesting depth; InvokeNested raises it before a nested run and lowers it in a
        /// finally block, so it returns to its old value even when the run throws.
        /// </summary>
        private int nestingDepth;

        internal OptionsDesigner(DiskConverter dataPosition)
        {
            // The constructor parameter is the DiskConverter, despite its name; it is stored in
            // the activeNode field.
            activeNode = dataPosition;
            this.dataPosition = new byte[32];
            previousVersion = new double[64];
        }

        /// <summary>
        /// Builds the glyph for one glyph number into the given path. If the number cannot be
        /// resolved or has no bytes, an empty GlyphDefinition is returned. Any exception during
        /// interpretation is swallowed, which also leaves the definition without an added path.
        /// </summary>
        internal GlyphDefinition BatchBuildTemplate(int dataPosition, ExtensibleGraphicPath activeNode)
        {
            var glyphDef = new GlyphDefinition();

            // Two mapping modes. If the marker is ushort.MaxValue or the FindFile data is missing,
            // the number is used directly and must be below FreeContext. Otherwise a nonzero
            // number is remapped through FindFile.CloneSelection.
            if (this.activeNode.DisconnectConnection.syncObjectToken == ushort.MaxValue || this.activeNode.FindFile.previousVersion == null)
            {
                // A direct number at or above FreeContext has no glyph, so the empty definition is
                // returned.
                if (dataPosition >= this.activeNode.FreeContext)
                    return glyphDef;
            }
            else if (dataPosition != 0)
            {
                // Glyph 0 skips the remap. A nonzero number that maps to 0 is treated as
                // unmappable just below.
                dataPosition = this.activeNode.FindFile.CloneSelection((ushort) dataPosition);

                if (dataPosition == 0)
                    return glyphDef;
            }

            // Null means the glyph has no bytes; the empty definition is returned without touching
            // the path.
            var charStringData = this.activeNode.FormatNetwork(dataPosition);

            if (charStringData != null)
            {
                // Offset for the glyph, passed through the interpreter unchanged to the subroutine
                // lookups in SaveLine, SearchProcess and DetachRegistry.
                int charStringOffset = this.activeNode.ChangeView(dataPosition);

                // Passed by ref as the stem count that the hint and mask handlers increase; the
                // two-charstring operator resets it to zero.
                int witdh = 0;

                // One operand stack serves the glyph and all nested subroutines, so values left by
                // a subroutine stay visible to the caller.
                var stack = new ToolboxConverter();

                activeNode.LoadMemory();

                try
                {
                    // The main loop; it writes into the path through the handlers and may throw on
                    // truncated data or nesting that is too deep.
                    CloneSelection(charStringData, charStringOffset, stack, ref witdh, activeNode);

                    // Starts from the top-level matrix. The first entry of ViewWindow can replace
                    // it or be multiplied into it.
                    PdfMatrix transformationMatrix = this.activeNode.DisconnectConnection.reasonPosition;

                    if (this.activeNode.ViewWindow != null && this.activeNode.ViewWindow.Count > 0)
                    {
                        EmulatorScope associatedFontFile = this.activeNode.ViewWindow[0];

                        if (associatedFontFile != null && associatedFontFile.reasonPosition != null)
                        {
                            // When the flag is set, the base matrix is copied first so that
                            // Multiply does not change the shared top-level matrix, and then the
                            // entry's matrix is combined with it.
                            if (this.activeNode.DisconnectConnection.firstName)
                            {
                                transformationMatrix = new PdfMatrix(transformationMatrix);

                                transformationMatrix.Multiply(associatedFontFile.reasonPosition);
                            }
                            else
                            {
                                transformationMatrix = associatedFontFile.reasonPosition;
                            }
                        }
                    }

                    // A fresh copy is given to the path, so later changes made through the path
                    // cannot reach the font's stored matrix.
                    var mappedTransformationMatrix = new PdfMatrix(transformationMatrix);

                    activeNode.AllocateAction(mappedTransformationMatrix);

                    // Only reached when interpretation and the matrix step finished without an
                    // exception.
                    glyphDef.CloseTeltanex.Add(activeNode.SaveLine());
                }
                catch
                {
                }
            }

            return glyphDef;
        }

        /// <summary>
        /// Core interpreter loop. Operand bytes are decoded and added to the stack with
        /// NavigateMemory. Operator bytes call handlers, and bytes after i are consumed by
        /// advancing i. firstValue starts true for each call, nested calls included, and turns
        /// false once an operator takes a leading width value. Reading past the end of a truncated
        /// array throws, and BatchBuildTemplate's catch absorbs it.
        /// </summary>
        private void CloneSelection(byte[] dataPosition, int activeNode, ToolboxConverter previousVersion, ref int firstUserData, ExtensibleGraphicPath syncObjectHeader)
        {
            bool firstValue = true;
            int v;

            double num = 0;

            for (int i = 0; i < dataPosition.Length; i++)
            {
                v = dataPosition[i];

                // Single-byte operand, value v minus 139: 139 gives 0, 32 gives -107, 246 gives
                // 107.
                if (v >= 32 && v <= 246)
                {
                    num = v - 139;

                    previousVersion.NavigateMemory(num);
                }
                else if (v >= 247 && v <= 250)
                {
                    int w = dataPosition[i + 1];

                    // Two-byte positive operand: bytes 247,0 give 108, and 250,255 give
                    // 3*256+255+108 = 1131.
                    num = (v - 247) * 256 + w + 108;

                    previousVersion.NavigateMemory(num);

                    i++;
                }
                else if (v >= 251 && v <= 254)
                {
                    int w = dataPosition[i + 1];

                    // Two-byte negative operand, the mirror of the range above: bytes 251,0 give
                    // -108, and 254,255 give -1131.
                    num = -(v - 251) * 256 - w - 108;

                    previousVersion.NavigateMemory(num);

                    i++;
                }
                else
                {
                    switch (v)
                    {
                        // These operator bytes are skipped with no operands read and no stack
                        // change. Their arguments stay on the stack for the next operator.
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
                        default:
                        {
                            // Every other unlisted byte below 32 also falls here and is skipped
                            // the same way; only 255 continues.
                            if (v != 255)
                                continue;

                            // 255 starts a 16.16 fixed-point number: the signed high word plus the
                            // low word over 65536. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
                            short a = (short) ((dataPosition[i + 1] << 8) + dataPosition[i + 2]);
                            int b = (dataPosition[i + 3] << 8) + dataPosition[i + 4];
                            num = a + b / 65536f;
                            previousVersion.NavigateMemory(num);
                            i += 4;

                            break;
                        }

                        case 28:
                            // 28 starts a signed 16-bit big-endian integer: bytes 0x80 0x00 give
                            // -32768, and 0x01 0x00 give 256.
                            num = (short) ((dataPosition[i + 1] << 8) + dataPosition[i + 2]);

                            previousVersion.NavigateMemory(num);

                            i += 2;

                            break;
                        case 1:
                            NavigateMemory(previousVersion, ref firstUserData, ref firstValue);

                            break;
                        case 3:
                            UnregisterBuilder(previousVersion, ref firstUserData, ref firstValue);

                            break;
                        case 4:
                            Change(previousVersion, syncObjectHeader, ref firstValue);

                            break;
                        case 5:
                            PrintToolbar(previousVersion, syncObjectHeader);

                            break;
                        case 6:
                            LoadMemory(previousVersion, syncObjectHeader);

                            break;
                        case 7:
                            AddRegistry(previousVersion, syncObjectHeader);

                            break;
                        case 8:
                            AddPackage(previousVersion, syncObjectHeader);

                            break;
                        case 10:
                            SaveLine(activeNode, previousVersion, ref firstUserData, syncObjectHeader);

                            break;
                        case 12:
                            // Two-byte operator: the next byte picks the handler. Unlisted second
                            // bytes do nothing, but the i++ below still consumes them.
                            switch (dataPosition[i + 1])
                            {
                                case 3:
                                    CleanDirectory(previousVersion);

                                    break;
                                case 4:
                                    CopyDockingPane(previousVersion);

                                    break;
                                case 5:
                                    ExtractGroup(previousVersion);

                                    break;
                                case 9:
                                    UnregisterBitmap(previousVersion);

                                    break;
                                case 10:
                                    FreeOutline(previousVersion);

                                    break;
                                case 11:
                                    ProcessTextFile(previousVersion);

                                    break;
                                case 12:
                                    ExitTextFile(previousVersion);

                                    break;
                                case 14:
                                    AttachOptions(previousVersion);

                                    break;
                                case 15:
                                    ShowAspect(previousVersion);

                                    break;
                                case 18:
                                    SearchPlugin(previousVersion);

                                    break;
                                case 20:
                                    ExitDrive(previousVersion);

                                    break;
                                case 21:
                                    DeployDeployment(previousVersion);

                                    break;
                                case 22:
                                    CloneLine(previousVersion);

                                    break;
                                case 23:
                                    ResolveNetwork(previousVersion);

                                    break;
                                case 24:
                                    UncheckNode(previousVersion);

                                    break;
                                case 26:
                                    DisableToolbar(previousVersion);

                                    break;
                                case 27:
                                    OpenStore(previousVersion);

                                    break;
                                case 28:
                                    JoinRegistry(previousVersion);

                                    break;
                                case 29:
                                    InsertStore(previousVersion);

                                    break;
                                case 30:
                                    UpdateMethod(previousVersion);

                                    break;
                                case 34:
                                    ShowBuilder(previousVersion, syncObjectHeader);

                                    break;
                                case 35:
                                    PrintMemory(previousVersion, syncObjectHeader);

                                    break;
                                case 36:
                                    AddProcess(previousVersion, syncObjectHeader);

                                    break;
                                case 37:
                                    ShowDisk(previousVersion, syncObjectHeader);

                                    break;
                            }

                            i++;

                            break;
                        case 14:
                            DetachRegistry(activeNode, previousVersion, ref firstUserData, syncObjectHeader);

                            break;
                        case 18:
                            NavigateMemory(previousVersion, ref firstUserData, ref firstValue);

                            break;
                        case 19:
                            // Mask operators are followed by mask bytes. The handler returns how
                            // many there are, and adding that to i skips them so they are not read
                            // as operators.
                            i += DisablePackage(previousVersion, ref firstUserData, ref firstValue);

                            break;
                        case 20:
                            i += AllocateAction(previousVersion, ref firstUserData, ref firstValue);

                            break;
                        case 21:
                            UncheckBookmark(previousVersion, syncObjectHeader, ref firstValue);

                            break;
                        case 22:
                            ListMenu(previousVersion, syncObjectHeader, ref firstValue);

                            break;
                        case 23:
                            UnregisterBuilder(previousVersion, ref firstUserData, ref firstValue);

                            break;
                        case 24:
                            BatchBuildProject(previousVersion, syncObjectHeader);

                            break;
                        case 25:
                            OrderMenu(previousVersion, syncObjectHeader);

                            break;
                        case 26:
                            DisposeTextFile(previousVersion, syncObjectHeader);

                            break;
                        case 27:
                            FormatTextFile(previousVersion, syncObjectHeader);

                            break;
                        case 29:
                            SearchProcess(activeNode, previousVersion, ref firstUserData, syncObjectHeader);

                            break;
                        case 30:
                            AttachAssistant(previousVersion, syncObjectHeader);

                            break;
                        case 31:
                            AttachFunction(previousVersion, syncObjectHeader);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stem-hint handler: an odd operand count on the first width-bearing operator means the
        /// first value is the width, and it is discarded. Each remaining pair adds one to the stem
        /// count; the pair values are dropped.
        /// </summary>
        private void NavigateMemory(ToolboxConverter dataPosition, ref int activeNode, ref bool previousVersion)
        {
            if (previousVersion && dataPosition.CloneSelection % 2 == 1)
            {
                double v = dataPosition.AllocateAction();

                previousVersion = false;
            }

            while (dataPosition.CloneSelection > 0)
            {
                activeNode += 1;

                double v = dataPosition.DisablePackage();

                double w = dataPosition.DisablePackage();
            }
        }

        /// <summary>
        /// Same logic as NavigateMemory, also reached for byte 23. The count it builds decides the
        /// mask length in DisablePackage and AllocateAction.
        /// </summary>
        private void UnregisterBuilder(ToolboxConverter dataPosition, ref int activeNode, ref bool previousVersion)
        {
            if (previousVersion && dataPosition.CloneSelection % 2 == 1)
            {
                dataPosition.AllocateAction();

                previousVersion = false;
            }

            while (dataPosition.CloneSelection > 0)
            {
                activeNode += 1;

                double v = dataPosition.DisablePackage();

                double w = dataPosition.DisablePackage();
            }
        }

        /// <summary>
        /// Handles byte 19. Operands still on the stack count as more stem pairs first. The mask
        /// length is the stem count rounded up to whole bytes: 9 stems give (9-1)/8+1 = 2 bytes, 8
        /// stems give 1, and 0 stems give 0.
        /// </summary>
        private int DisablePackage(ToolboxConverter dataPosition, ref int activeNode, ref bool previousVersion)
        {
            int a = 0;

            if (dataPosition.CloneSelection > 0)
                UnregisterBuilder(dataPosition, ref activeNode, ref previousVersion);

            if (activeNode > 0)
                a = (activeNode - 1) / 8 + 1;

            dataPosition.UncheckBookmark();

            return a;
        }

        /// <summary>
        /// Handles byte 20 with the same steps and mask length as DisablePackage.
        /// </summary>
        private int AllocateAction(ToolboxConverter dataPosition, ref int activeNode, ref bool previousVersion)
        {
            int a = 0;

            if (dataPosition.CloneSelection > 0)
                UnregisterBuilder(dataPosition, ref activeNode, ref previousVersion);

            if (activeNode > 0)
                a = (activeNode - 1) / 8 + 1;

            dataPosition.UncheckBookmark();

            return a;
        }

        /// <summary>
        /// Byte 21: a move by x and y. With the first-width rule, three operands mean the first is
        /// the width and is dropped before x and y are read.
        /// </summary>
        private void UncheckBookmark(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode, ref bool previousVersion)
        {
            if (previousVersion)
            {
                if (dataPosition.CloneSelection % 2 == 1)
                {
                    dataPosition.AllocateAction();
                    previousVersion = false;
                }
            }

            double x0 = dataPosition.AllocateAction();
            double y0 = dataPosition.AllocateAction();

            activeNode.AttachAssistant(x0, y0);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 22: a horizontal move. An even count on the first operator (2) means a leading
        /// width, and the y offset passed is 0.
        /// </summary>
        private void ListMenu(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode, ref bool previousVersion)
        {
            if (previousVersion && dataPosition.CloneSelection % 2 == 0)
            {
                dataPosition.AllocateAction();

                previousVersion = false;
            }

            double x0 = dataPosition.AllocateAction();

            activeNode.AttachAssistant(x0, 0);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 4: a vertical move, with the same even-count width rule as ListMenu and an x offset
        /// of 0.
        /// </summary>
        private void Change(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode, ref bool previousVersion)
        {
            if (previousVersion)
            {
                if (dataPosition.CloneSelection % 2 == 0)
                {
                    double v = dataPosition.AllocateAction();

                    previousVersion = false;
                }
            }

            double x0 = dataPosition.AllocateAction();

            activeNode.AttachAssistant(0, x0);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 5: one line per x,y pair. A leftover odd value is dropped by the clear at the end.
        /// </summary>
        private void PrintToolbar(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            while (dataPosition.CloneSelection >= 2)
            {
                double x0 = dataPosition.AllocateAction();
                double y0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(x0, y0);
            }

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 6: lines that alternate between horizontal and vertical, starting horizontal. With
        /// an odd count, one x-only line comes first and the loop goes on y then x. With an even
        /// count, the loop below goes x then y. The loops empty the stack, so no clear follows.
        /// </summary>
        private void LoadMemory(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            if (dataPosition.CloneSelection % 2 == 1)
            {
                double x0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(x0, 0);

                while (dataPosition.CloneSelection > 0)
                {
                    double y0 = dataPosition.AllocateAction();

                    activeNode.PrintMemory(0, y0);

                    x0 = dataPosition.AllocateAction();

                    activeNode.PrintMemory(x0, 0);
                }
            }

            // Each pass takes two values; with an odd count left over, the second AllocateAction
            // on the last pass reads from a one-item stack.
            while (dataPosition.CloneSelection > 0)
            {
                double x0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(x0, 0);

                double y0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(0, y0);
            }
        }

        /// <summary>
        /// Byte 7: the mirror of LoadMemory, with lines starting vertical: the y-only line comes
        /// first for odd counts, then pairs alternate x and y.
        /// </summary>
        private void AddRegistry(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            if (dataPosition.CloneSelection % 2 == 1)
            {
                double y0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(0, y0);

                while (dataPosition.CloneSelection > 0)
                {
                    double x0 = dataPosition.AllocateAction();

                    activeNode.PrintMemory(x0, 0);

                    y0 = dataPosition.AllocateAction();

                    activeNode.PrintMemory(0, y0);
                }
            }

            while (dataPosition.CloneSelection > 0)
            {
                double y0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(0, y0);

                double x0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(x0, 0);
            }
        }

        /// <summary>
        /// Byte 8: one curve per group of six values (three x,y offset pairs). Leftovers under six
        /// are cleared.
        /// </summary>
        private void AddPackage(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            while (dataPosition.CloneSelection >= 6)
            {
                double x0 = dataPosition.AllocateAction();
                double y0 = dataPosition.AllocateAction();
                double x1 = dataPosition.AllocateAction();
                double y1 = dataPosition.AllocateAction();
                double x2 = dataPosition.AllocateAction();
                double y2 = dataPosition.AllocateAction();

                activeNode.DetachRegistry(x0, y0, x1, y1, x2, y2);
            }

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 24: curves while at least eight values remain, which leaves the final two for a
        /// closing line. Eight operands give one curve and one line.
        /// </summary>
        private void BatchBuildProject(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            while (dataPosition.CloneSelection >= 8)
            {
                double x0 = dataPosition.AllocateAction();
                double y0 = dataPosition.AllocateAction();
                double x1 = dataPosition.AllocateAction();
                double y1 = dataPosition.AllocateAction();
                double x2 = dataPosition.AllocateAction();
                double y2 = dataPosition.AllocateAction();

                activeNode.DetachRegistry(x0, y0, x1, y1, x2, y2);
            }

            double x = dataPosition.AllocateAction();
            double y = dataPosition.AllocateAction();

            activeNode.PrintMemory(x, y);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 25: the reverse of BatchBuildProject. Lines use two values per pass while at least
        /// eight remain, and the last six form one curve. Eight operands give one line and one
        /// curve.
        /// </summary>
        private void OrderMenu(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            while (dataPosition.CloneSelection >= 8)
            {
                double y0 = dataPosition.AllocateAction();
                double x0 = dataPosition.AllocateAction();

                activeNode.PrintMemory(y0, x0);
            }

            double x0_0 = dataPosition.AllocateAction();
            double y0_0 = dataPosition.AllocateAction();
            double x1 = dataPosition.AllocateAction();
            double y1 = dataPosition.AllocateAction();
            double x2 = dataPosition.AllocateAction();
            double y2 = dataPosition.AllocateAction();

            activeNode.DetachRegistry(x0_0, y0_0, x1, y1, x2, y2);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 26: curves that start and end vertical. An odd count puts a leading value into the
        /// first curve's first x offset; after that it is reset to 0. Each curve's final x offset
        /// is 0.
        /// </summary>
        private void DisposeTextFile(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            double size = 0.0;

            if (dataPosition.CloneSelection % 2 == 1)
                size = dataPosition.AllocateAction();

            while (dataPosition.CloneSelection >= 4)
            {
                double x1 = dataPosition.AllocateAction();
                double y1 = dataPosition.AllocateAction();
                double x2 = dataPosition.AllocateAction();
                double y2 = dataPosition.AllocateAction();

                activeNode.DetachRegistry(size, x1, y1, x2, 0, y2);

                size = 0.0;
            }
            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 27: the horizontal counterpart. A leading odd value goes into the first curve's
        /// first y offset, and each curve's final y offset is 0.
        /// </summary>
        private void FormatTextFile(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            double size = 0.0;

            if (dataPosition.CloneSelection % 2 == 1)
                size = dataPosition.AllocateAction();

            while (dataPosition.CloneSelection >= 4)
            {
                double x1 = dataPosition.AllocateAction();
                double y1 = dataPosition.AllocateAction();
                double x2 = dataPosition.AllocateAction();
                double y2 = dataPosition.AllocateAction();

                activeNode.DetachRegistry(x1, size, y1, x2, y2, 0);

                size = 0.0;
            }

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 30: curves that alternate between starting vertical and starting horizontal. With a
        /// count of 13, (13-4)%8 is 1: a single curve uses 4 values, the loop takes 4 more, 5
        /// remain, the extra last value is taken, and the final 4 form the last curve. Counts that
        /// fit neither pattern, such as 6, draw nothing and are cleared.
        /// </summary>
        private void AttachAssistant(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            int x = dataPosition.CloneSelection;

            // Counts 4, 5, 12, 13 and so on start with one vertical-start curve. Counts 8, 9, 16
            // and so on go straight to the paired loop below. In C#, a negative remainder for
            // counts under 4 fails both tests of this branch.
            if ((x - 4) % 8 == 0 || (x - 4) % 8 == 1)
            {
                double pointz = 0;

                if (x == 5)
                {
                    // With exactly five operands, the extra value is taken off the stack first and
                    // becomes the curve's last offset, so the four remaining are read in order for
                    // the other coordinates.
                    pointz = dataPosition.DisablePackage();
                }

                activeNode.DetachRegistry(0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), pointz);

                while (dataPosition.CloneSelection >= 8)
                {
                    activeNode.DetachRegistry(dataPosition.AllocateAction(), 0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), 0, dataPosition.AllocateAction());


                    // Just before the last curve, a stack of exactly five means a trailing extra
                    // offset is present; it is taken first in the same way as above.
                    pointz = (dataPosition.CloneSelection == 5) ? dataPosition.DisablePackage() : 0;

                    activeNode.DetachRegistry(0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), pointz);
                }
            }
            else
            {
                if (x % 8 == 0 || x % 8 == 1)
                {
                    while (dataPosition.CloneSelection >= 8)
                    {
                        activeNode.DetachRegistry(0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), 0);

                        double pointz = (dataPosition.CloneSelection == 5) ? dataPosition.DisablePackage() : 0;

                        activeNode.DetachRegistry(dataPosition.AllocateAction(), 0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), pointz, dataPosition.AllocateAction());
                    }
                }
            }

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 31: the same count logic as AttachAssistant, but the alternation starts with a
        /// horizontal-start curve.
        /// </summary>
        private void AttachFunction(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            int x = dataPosition.CloneSelection;

            if ((x - 4) % 8 == 0 || (x - 4) % 8 == 1)
            {
                double pointz = 0;

                if (x == 5)
                {
                    pointz = dataPosition.DisablePackage();
                }

                activeNode.DetachRegistry(dataPosition.AllocateAction(), 0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), pointz, dataPosition.AllocateAction());

                while (dataPosition.CloneSelection >= 8)
                {
                    activeNode.DetachRegistry(0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), 0);

                    pointz = (dataPosition.CloneSelection == 5) ? dataPosition.DisablePackage() : 0;

                    activeNode.DetachRegistry(dataPosition.AllocateAction(), 0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), pointz, dataPosition.AllocateAction());
                }
            }
            else
            {
                if (x % 8 == 0 || x % 8 == 1)
                {
                    while (dataPosition.CloneSelection >= 8)
                    {
                        activeNode.DetachRegistry(dataPosition.AllocateAction(), 0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), 0, dataPosition.AllocateAction());

                        double pointz = (dataPosition.CloneSelection == 5) ? dataPosition.DisablePackage() : 0;

                        activeNode.DetachRegistry(0, dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), dataPosition.AllocateAction(), pointz);
                    }
                }
            }

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 12 35: two curves of six values each. A thirteenth operand, if present, is never
        /// read and is removed by the clear.
        /// </summary>
        private void PrintMemory(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            double x1 = dataPosition.AllocateAction();
            double y1 = dataPosition.AllocateAction();
            double x2 = dataPosition.AllocateAction();
            double y2 = dataPosition.AllocateAction();
            double x3 = dataPosition.AllocateAction();
            double y3 = dataPosition.AllocateAction();

            activeNode.DetachRegistry(x1, y1, x2, y2, x3, y3);

            x1 = dataPosition.AllocateAction();
            y1 = dataPosition.AllocateAction();
            x2 = dataPosition.AllocateAction();
            y2 = dataPosition.AllocateAction();
            x3 = dataPosition.AllocateAction();
            y3 = dataPosition.AllocateAction();

            activeNode.DetachRegistry(x1, y1, x2, y2, x3, y3);

            dataPosition.UncheckBookmark();
        }

        private void ShowBuilder(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            // Horizontal flex (12 34): seven operands. Both curves start and end level, so the y
            // end deltas are 0 and the second curve's control offset mirrors the first.
            double x1 = dataPosition.AllocateAction();
            double y1 = dataPosition.AllocateAction();
            double x2 = dataPosition.AllocateAction();
            double y2 = dataPosition.AllocateAction();
            double x3 = dataPosition.AllocateAction();
            double y3 = dataPosition.AllocateAction();
            double x4 = dataPosition.AllocateAction();

            activeNode.DetachRegistry(x1, 0, y1, x2, y2, 0);

            activeNode.DetachRegistry(x3, 0, y3, -x2, x4, 0);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 12 37: two curves from eleven values. The first ten give five x,y offsets, and the
        /// eleventh sets the last point on whichever axis moved more.
        /// </summary>
        private void ShowDisk(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            double x1 = dataPosition.AllocateAction();
            double y1 = dataPosition.AllocateAction();
            double x2 = dataPosition.AllocateAction();
            double y2 = dataPosition.AllocateAction();
            double x3 = dataPosition.AllocateAction();
            double y3 = dataPosition.AllocateAction();
            double x4 = dataPosition.AllocateAction();
            double y4 = dataPosition.AllocateAction();
            double x5 = dataPosition.AllocateAction();
            double y5 = dataPosition.AllocateAction();

            // Sums of the five offsets; the axis with the larger total gets the given final value.
            double rx = x1 + x2 + x3 + x4 + x5;
            double ry = y1 + y2 + y3 + y4 + y5;

            double r = dataPosition.AllocateAction();

            double vx = 0, vy = 0;

            // If x moved more, the final x is r and the final y is -ry, so the curve ends at the
            // starting y. With rx = 10 and ry = 3, vx = r and vy = -3; otherwise the roles swap.
            if (Math.Abs(rx) > Math.Abs(ry))
            {
                vx = r;
                vy = -ry;
            }
            else
            {
                vx = -rx;
                vy = r;
            }

            activeNode.DetachRegistry(x1, y1, x2, y2, x3, y3);


            activeNode.DetachRegistry(x4, y4, x5, y5, vx, vy);

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 12 36: nine values for two curves. The first curve ends with no y change, and the
        /// second ends back at the starting y.
        /// </summary>
        private void AddProcess(ToolboxConverter dataPosition, ExtensibleGraphicPath activeNode)
        {
            double x1 = dataPosition.AllocateAction();
            double y1 = dataPosition.AllocateAction();
            double x2 = dataPosition.AllocateAction();
            double y2 = dataPosition.AllocateAction();
            double x3 = dataPosition.AllocateAction();
            double y3 = dataPosition.AllocateAction();
            double x4 = dataPosition.AllocateAction();
            double y4 = dataPosition.AllocateAction();
            double x5 = dataPosition.AllocateAction();

            activeNode.DetachRegistry(x1, y1, x2, y2, x3, 0);

            // The final y is minus the sum of the earlier y offsets. With y1 = 5, y2 = 3 and y4 =
            // -2, it is -6, so the total vertical travel is zero.
            activeNode.DetachRegistry(y3, 0, x4, y4, x5, -(y1 + y2 + y4));

            dataPosition.UncheckBookmark();
        }

        /// <summary>
        /// Byte 14 with at least four operands: draws two charstrings into the same path. The one
        /// named by the third value runs first, then the path gets the offset pair, then the one
        /// named by the fourth value runs. With fewer operands, or when either lookup gives null,
        /// nothing is drawn.
        /// </summary>
        private void DetachRegistry(int dataPosition, ToolboxConverter activeNode, ref int previousVersion, ExtensibleGraphicPath firstUserData)
        {
            byte[] flex;
            byte[] subroutine;
            double fd, sd;

            DisposeTreeNode(activeNode, out flex, out subroutine, out fd, out sd);

            if (flex != null && subroutine != null)
            {
                InvokeNested(subroutine, dataPosition, activeNode, ref previousVersion, firstUserData);

                // The offset pair is passed between the two runs, so the second charstring is
                // placed relative to the first.
                firstUserData.DisposeTextFile(fd, sd);

                // The stem count is reset between the two runs, so the second charstring sizes its
                // hint masks from its own stems only.
                previousVersion = 0;

                InvokeNested(flex, dataPosition, activeNode, ref previousVersion, firstUserData);
            }
        }

        /// <summary>
        /// Every nested run goes through here. At ten levels deep it throws, which ends the whole
        /// glyph in BatchBuildTemplate's catch. The finally block keeps the counter balanced when
        /// the nested run throws.
        /// </summary>
        private void InvokeNested(byte[] code, int offset, ToolboxConverter stack, ref int width, ExtensibleGraphicPath path)
        {
            if (nestingDepth >= MaxNestingDepth)
                throw new InvalidOperationException("Charstring subroutine nesting is too deep.");

            nestingDepth++;

            try
            {
                CloneSelection(code, offset, stack, ref width, path);
            }
            finally
            {
                nestingDepth--;
            }
        }

        /// <summary>
        /// Reads the byte-14 operands. Values beyond four are read off and dropped, leaving an x
        /// offset, a y offset and two codes. Each code goes through BatchBuildQueue and then
        /// FormatNetwork to get charstring bytes. The first out receives the bytes for the fourth
        /// value and the second out those for the third value. Both outs stay null when fewer than
        /// four values are present.
        /// </summary>
        private void DisposeTreeNode(ToolboxConverter dataPosition, out byte[] activeNode, out byte[] previousVersion, out double firstUserData, out double syncObjectHeader)
        {
            int subroutineNumber = 0;
            int flexSubrNum = 0;

            activeNode = null;
            previousVersion = null;

            firstUserData = syncObjectHeader = 0;

            if (dataPosition.CloneSelection >= 4)
            {
                while (dataPosition.CloneSelection >= 5)
                {
                    double value = dataPosition.AllocateAction();
                }

                firstUserData = dataPosition.AllocateAction();
                syncObjectHeader = dataPosition.AllocateAction();

                flexSubrNum = (int) dataPosition.AllocateAction();
                subroutineNumber = (int) dataPosition.AllocateAction();

                subroutineNumber = this.activeNode.BatchBuildQueue(subroutineNumber);
                activeNode = this.activeNode.FormatNetwork(subroutineNumber);

                flexSubrNum = this.activeNode.BatchBuildQueue(flexSubrNum);
                previousVersion = this.activeNode.FormatNetwork(flexSubrNum);
            }
        }

        /// <summary>
        /// Byte 10: takes a subroutine number off the stack, looks it up with FindActivity using
        /// the glyph offset, and runs it on the shared state. A null lookup skips the call
        /// silently.
        /// </summary>
        private void SaveLine(int dataPosition, ToolboxConverter activeNode, ref int previousVersion, ExtensibleGraphicPath firstUserData)
        {
            var subrNumber = (int) activeNode.DisablePackage();

            var subroutine = this.activeNode.FindActivity(dataPosition, subrNumber, true);

            if (subroutine != null)
                InvokeNested(subroutine, dataPosition, activeNode, ref previousVersion, firstUserData);
        }

        /// <summary>
        /// Byte 29: like SaveLine, but looks the number up with DisposeAddin, which does not take
        /// the glyph offset.
        /// </summary>
        private void SearchProcess(int dataPosition, ToolboxConverter activeNode, ref int previousVersion, ExtensibleGraphicPath firstUserData)
        {
            var subrNumber = (int) activeNode.DisablePackage();

            var subroutine = this.activeNode.DisposeAddin(subrNumber, true);

            if (subroutine != null)
                InvokeNested(subroutine, dataPosition, activeNode, ref previousVersion, firstUserData);
        }

        /// <summary>
        /// Byte 12 3: puts 1 on the stack only when both values taken are nonzero, otherwise 0.
        /// </summary>
        private void CleanDirectory(ToolboxConverter dataPosition)
        {
            double p1 = dataPosition.DisablePackage();
            double p2 = dataPosition.DisablePackage();

            if (p1 == 0 || p2 == 0)
                dataPosition.NavigateMemory(0);
            else
                dataPosition.NavigateMemory(1);
        }

        /// <summary>
        /// Byte 12 4: puts 1 when either value taken is nonzero, 0 when both are zero.
        /// </summary>
        private void CopyDockingPane(ToolboxConverter dataPosition)
        {
            double p1 = dataPosition.DisablePackage();
            double p2 = dataPosition.DisablePackage();

            if (p1 != 0 || p2 != 0)
                dataPosition.NavigateMemory(1);
            else
                dataPosition.NavigateMemory(0);
        }

        /// <summary>
        /// Byte 12 5: logical not; a zero value gives 1 and any nonzero value gives 0.
        /// </summary>
        private void ExtractGroup(ToolboxConverter dataPosition)
        {
            double p1 = dataPosition.DisablePackage();

            if (p1 != 0)
                dataPosition.NavigateMemory(0);
            else
                dataPosition.NavigateMemory(1);
        }

        /// <summary>
        /// Byte 12 15: puts 1 when the two values taken are exactly equal, otherwise 0.
        /// </summary>
        private void ShowAspect(ToolboxConverter dataPosition)
        {
            double p1 = dataPosition.DisablePackage();
            double p2 = dataPosition.DisablePackage();

            if (p2 == p1)
                dataPosition.NavigateMemory(1);
            else
                dataPosition.NavigateMemory(0);
        }

        /// <summary>
        /// Byte 12 22: takes four values and puts back one of the two selectors; s2 when v2 &lt;=
        /// v1, otherwise s1. With v1 = 3 and v2 = 2, s2 is chosen.
        /// </summary>
        private void CloneLine(ToolboxConverter dataPosition)
        {
            double v1 = dataPosition.DisablePackage();
            double v2 = dataPosition.DisablePackage();
            double s1 = dataPosition.DisablePackage();
            double s2 = dataPosition.DisablePackage();

            if (v2 <= v1)
                dataPosition.NavigateMemory(s2);
            else
                dataPosition.NavigateMemory(s1);
        }

        /// <summary>
        /// Byte 12 20: stores a value in the transient array. The index is cut to an int, so 2.9
        /// becomes 2. An index outside 0 to 63 stores nothing, but both values are still taken off
        /// the stack.
        /// </summary>
        private void ExitDrive(ToolboxConverter dataPosition)
        {
            int dataIndex = (int) dataPosition.DisablePackage();

            double val = dataPosition.DisablePackage();

            if (dataIndex >= 0 && dataIndex < previousVersion.Length)
                previousVersion[dataIndex] = val;
        }

        /// <summary>
        /// Byte 12 21: an index outside 0 to 63 takes the index off and puts nothing back, so the
        /// stack shrinks by one.
        /// </summary>
        private void DeployDeployment(ToolboxConverter dataPosition)
        {
            int dataIndex = (int) dataPosition.DisablePackage();

            if (dataIndex >= 0 && dataIndex < previousVersion.Length)
                dataPosition.NavigateMemory(previousVersion[dataIndex]);
        }

        private void UnregisterBitmap(ToolboxConverter dataPosition)
        {
            double v = dataPosition.DisablePackage();

            dataPosition.NavigateMemory(Math.Abs(v));
        }

        private void FreeOutline(ToolboxConverter dataPosition)
        {
            double v1 = dataPosition.DisablePackage();
            double v2 = dataPosition.DisablePackage();

            dataPosition.NavigateMemory(v2 + v1);
        }

        private void ProcessTextFile(ToolboxConverter dataPosition)
        {
            double v1 = dataPosition.DisablePackage();
            double v2 = dataPosition.DisablePackage();

            dataPosition.NavigateMemory(v2 - v1);
        }

        /// <summary>
        /// Byte 12 12: a zero divisor puts 0 instead of dividing, so no infinity or NaN enters the
        /// stack. With v1 = 4 and v2 = 10, it puts 2.5.
        /// </summary>
        private void ExitTextFile(ToolboxConverter dataPosition)
        {
            double v1 = dataPosition.DisablePackage();
            double v2 = dataPosition.DisablePackage();

            if (v1 == 0)
                dataPosition.NavigateMemory(0);
            else
                dataPosition.NavigateMemory(v2 / v1);
        }

        private void AttachOptions(ToolboxConverter dataPosition)
        {
            double v = dataPosition.DisablePackage();

            dataPosition.NavigateMemory(-v);
        }

        /// <summary>
        /// Byte 12 23: a new Random is made on each call. The value is cut to float precision, and
        /// an exact 0 becomes 1, so the pushed value is always above 0 and at most 1.
        /// </summary>
        private void ResolveNetwork(ToolboxConverter dataPosition)
        {
            double rn = (float) new Random().NextDouble();

            if (rn == 0)
                rn = 1;

            dataPosition.NavigateMemory(rn);
        }

        private void UncheckNode(ToolboxConverter dataPosition)
        {
            double v1 = dataPosition.DisablePackage();
            double v2 = dataPosition.DisablePackage();

            dataPosition.NavigateMemory(v2 * v1);
        }

        /// <summary>
        /// Byte 12 26: negative input is clamped to 0, so the square root is never NaN. The result
        /// is cut to float precision, so 2 gives about 1.4142135.
        /// </summary>
        private void DisableToolbar(ToolboxConverter dataPosition)
        {
            double v = dataPosition.DisablePackage();

            if (v < 0)
                v = 0;

            dataPosition.NavigateMemory((float) Math.Sqrt(v));
        }

        /// <summary>
        /// Byte 12 18: removes one value and puts nothing back.
        /// </summary>
        private void SearchPlugin(ToolboxConverter dataPosition)
        {
            double index = dataPosition.DisablePackage();
        }

        /// <summary>
        /// Byte 12 28: takes two values and puts them back in the order taken, so the one taken
        /// first now sits below the other.
        /// </summary>
        private void JoinRegistry(ToolboxConverter dataPosition)
        {
            double x2 = dataPosition.DisablePackage();
            double x1 = dataPosition.DisablePackage();

            dataPosition.NavigateMemory(x2);
            dataPosition.NavigateMemory(x1);
        }

        /// <summary>
        /// Byte 12 29: copies the entry index places down from the last stack entry. An index out
        /// of range falls back to 0, the last entry itself. With five entries and index 2, entry
        /// 5-2-1 = 2 is copied.
        /// </summary>
        private void InsertStore(ToolboxConverter dataPosition)
        {
            int index = (int) dataPosition.DisablePackage();

            if (index < 0 || index >= dataPosition.CloneSelection)
                index = 0;

            dataPosition.NavigateMemory(dataPosition[dataPosition.CloneSelection - index - 1]);
        }

        /// <summary>
        /// Byte 12 30: takes two values and calls Change with them only when the second taken is
        /// positive. Otherwise both values are simply dropped.
        /// </summary>
        private void UpdateMethod(ToolboxConverter dataPosition)
        {
            int encIndex = (int) dataPosition.DisablePackage();
            int deciIndex = (int) dataPosition.DisablePackage();

            if (deciIndex > 0)
                dataPosition.Change(deciIndex, encIndex);
        }

        /// <summary>
        /// Byte 12 27: puts the value returned by the stack's UnregisterBuilder back onto the
        /// stack.
        /// </summary>
        private void OpenStore(ToolboxConverter dataPosition)
        {
            dataPosition.NavigateMemory(dataPosition.UnregisterBuilder());
        }
    }
}
