/*
 * Interprets Type 2 charstring bytecode for one glyph at a time and draws the outline into an
 * ExtensibleGraphicPath. ProcessDrive maps the glyph number, fetches its bytes and builds a fresh
 * operand stack. It then runs the byte loop DisposeDomain, which decodes numbers onto that stack
 * and sends each operator byte to a private handler. Path handlers take their operands and call
 * the path's line, curve and move methods. Stem counting, width detection, subroutine depth,
 * composite-accent state and the put/get store live in the instance and in ref parameters shared
 * across the recursive DisposeDomain calls. After interpretation, ProcessDrive picks the font
 * matrix, hands it to the path and adds the path's UpdateDirectory result to the returned
 * GlyphDefinition.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// One instance serves one font object and can be reused for many glyphs; the fields below keep
    /// state between handler calls, so it is not meant for concurrent use from several threads.
    /// </summary>
    internal class DomainInfo
    {
        private byte[] rootPath = new byte[32];
        /// <summary>
        /// Font-level object behind every lookup (glyph data, subroutines, code mapping, matrices).
        /// Several methods have a parameter also named captionCollection that shadows it, so
        /// "this.captionCollection" always means this field.
        /// </summary>
        private ToolboxToken captionCollection;
        /// <summary>
        /// Backing store for the escape operators that store and fetch values by index (escape 20
        /// and 21); indices outside 0..63 are ignored. The store is never cleared here, so values
        /// persist from one glyph to the next on the same instance.
        /// </summary>
        private double[] addressHeader = new double[64];
        /// <summary>
        /// Nesting limit shared by local and global subroutine calls; a call made while 10 are
        /// already active is skipped, though its subroutine number has already been taken from the
        /// stack.
        /// </summary>
        private const int MaxSubrDepth = 10;
        private int subrDepth;
        /// <summary>
        /// Set while a composite glyph's base and accent are being interpreted, so a second accent
        /// request inside them is ignored instead of recursing without end.
        /// </summary>
        private bool inSeac;
        /// <summary>
        /// The ToolboxToken argument becomes the font-level field used by every lookup.
        /// </summary>
        internal DomainInfo(ToolboxToken rootPath)
        {
            this.captionCollection = rootPath;
        }
        /// <summary>
        /// Returns an empty GlyphDefinition whenever the glyph cannot be resolved; otherwise the
        /// result holds one entry from the path. The int argument is the glyph number and
        /// captionCollection here is the target path, not the field.
        /// </summary>
        internal GlyphDefinition ProcessDrive(int rootPath, ExtensibleGraphicPath captionCollection)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // When the font has a mapping (lastLog not 0xffff and a FindDisk table present), the
            // incoming number is translated through FindDisk.DisposeDomain. Number 0 skips the
            // translation and is used as is; any other number that maps to 0 yields an empty
            // glyph.
            if (this.captionCollection.BuildLine.lastLog != 0xffff && this.captionCollection.FindDisk.addressHeader != null)
            {
                if (rootPath != 0 && (rootPath = this.captionCollection.FindDisk.DisposeDomain((ushort)rootPath)) == 0)
                {
                    return glyph;
                }
            }
            else if (rootPath >= this.captionCollection.ReduceCondition)
            {
                return glyph;
            }
            byte[] data = this.captionCollection.JoinView(rootPath);
            if (data != null)
            {
                // This int is passed unchanged down every DisposeDomain call and is used only when
                // a local subroutine is resolved through ReduceTemplate.
                int index = this.captionCollection.ExtractServer(rootPath);
                int stemCount = 0;
                // A new stack and a zero stem count per glyph, so nothing carries over from a
                // previous glyph except the put/get store.
                AssemblyManager stack = new AssemblyManager();
                captionCollection.EnableDirectory();
                // Any exception during interpretation or matrix handling is swallowed, and the
                // glyph is returned without the path's result added.
                try
                {
                    this.DisposeDomain(data, index, stack, ref stemCount, captionCollection);
                    // Matrix choice: the font-level matrix by default; if the first
                    // IncreaseSolution entry has its own matrix, that one is multiplied onto a new
                    // matrix built from the font-level one when timerCount is set, or used in its
                    // place when it is not.
                    PdfMatrix result = this.captionCollection.BuildLine.filterAvailable;
                    PdfMatrix matrix2;
                    if (this.captionCollection.IncreaseSolution != null && this.captionCollection.IncreaseSolution.Count > 0)
                    {
                        EmulatorQueue subFont = this.captionCollection.IncreaseSolution[0];
                        if ((subFont != null) && (subFont.filterAvailable != null))
                        {
                            if (this.captionCollection.BuildLine.timerCount)
                            {
                                result = new PdfMatrix(result);
                                result.Multiply(subFont.filterAvailable);
                            }
                            else
                            {
                                result = subFont.filterAvailable;
                            }
                        }
                    }
                    matrix2 = new PdfMatrix(result);
                    // The matrix is handed to the path only after the whole outline has been
                    // drawn.
                    captionCollection.SearchBitmap(matrix2);
                    glyph.FindBuilder.Add(captionCollection.UpdateDirectory());
                }
                catch
                {
                }
            }
            return glyph;
        }

        /// <summary>
        /// Core byte loop. Parameters: the charstring bytes, the subroutine context index, the
        /// operand stack, the running stem count (shared by ref with hint handlers and nested
        /// calls) and the output path. Operand bytes push numbers; every other byte is an operator
        /// handled at once. Truncated operand sequences end the loop early.
        /// </summary>
        private void DisposeDomain(byte[] rootPath, int captionCollection, AssemblyManager addressHeader, ref int lockHandle, ExtensibleGraphicPath nextWrapper)
        {
            int next;
            double value;
            // True until the first stem or move operator has looked for an extra leading operand;
            // after that operator decides, later stem and move operators no longer look for it.
            bool widthPending = true;
            for (int i = 0; i < rootPath.Length; i++)
            {
                int op = rootPath[i];
                // Single-byte integers: 32..246 map to op - 139, so 0x20 gives -107, 0x8b gives 0
                // and 0xf6 gives 107.
                if ((op >= 0x20) && (op <= 0xf6))
                {
                    value = op - 0x8b;
                    addressHeader.CheckTemplate(value);
                    continue;
                }
                // Two-byte positive integers: (op - 247) * 256 + next + 108, so bytes 247,0 give
                // 108 and 250,255 give 1131.
                if ((op >= 0xf7) && (op <= 250))
                {
                    if (i + 1 >= rootPath.Length)
                    {
                        return;
                    }
                    next = rootPath[i + 1];
                    value = (((op - 0xf7) * 0x100) + next) + 0x6c;
                    addressHeader.CheckTemplate(value);
                    i++;
                    continue;
                }
                // Two-byte negative integers, mirrored: -(op - 251) * 256 - next - 108, so 251,0
                // gives -108 and 254,255 gives -1131.
                if ((op >= 0xfb) && (op <= 0xfe))
                {
                    if (i + 1 >= rootPath.Length)
                    {
                        return;
                    }
                    next = rootPath[i + 1];
                    value = (-(op - 0xfb) * 0x100) - next - 0x6c;
                    addressHeader.CheckTemplate(value);
                    i++;
                    continue;
                }
                // Operator dispatch. Each case continues the for loop directly; only 0x1f breaks
                // out of the switch to reach the handler after it.
                switch (op)
                {
                    // Reserved or unused operator bytes are skipped without touching the stack.
                    case 2:
                    case 9:
                    case 11:
                    case 13:
                    case 15:
                    case 0x10:
                    case 0x11:
                    {
                        continue;
                    }
                    // Horizontal stem hints (byte 1 and, at 0x12, the variant with hint masks)
                    // share one handler because only the stem count matters here.
                    case 1:
                        {
                            this.CheckTemplate(addressHeader, ref lockHandle, ref widthPending);
                            continue;
                        }
                    case 3:
                        {
                            this.CloneView(addressHeader, ref lockHandle, ref widthPending);
                            continue;
                        }
                    case 4:
                        {
                            this.ConnectDrive(addressHeader, nextWrapper, ref widthPending);
                            continue;
                        }
                    case 5:
                        {
                            this.ShowBuilder(addressHeader, nextWrapper);
                            continue;
                        }
                    case 6:
                        {
                            this.EnableDirectory(addressHeader, nextWrapper);
                            continue;
                        }
                    case 7:
                        {
                            this.ViewOutline(addressHeader, nextWrapper);
                            continue;
                        }
                    case 8:
                        {
                            this.DeleteActivator(addressHeader, nextWrapper);
                            continue;
                        }
                    case 10:
                        {
                            this.UpdateDirectory(captionCollection, addressHeader, ref lockHandle, nextWrapper);
                            continue;
                        }
                    // Two-byte escape operator: the following byte selects the operation. A second
                    // byte not listed below does nothing but is still consumed.
                    case 12:
                        {
                            // An escape byte at the very end of the data stops interpretation.
                            if (i + 1 >= rootPath.Length)
                            {
                                return;
                            }
                            switch (rootPath[i + 1])
                            {
                                case 3:
                                    this.SplitProcess(addressHeader);
                                    break;

                                case 4:
                                    this.SortFile(addressHeader);
                                    break;

                                case 5:
                                    this.IncreaseDevice(addressHeader);
                                    break;

                                case 9:
                                    this.DisableMenuItem(addressHeader);
                                    break;

                                case 10:
                                    this.CopySymbol(addressHeader);
                                    break;

                                case 11:
                                    this.OrderRegistry(addressHeader);
                                    break;

                                case 12:
                                    this.ConnectCondition(addressHeader);
                                    break;

                                case 14:
                                    this.DisposeControl(addressHeader);
                                    break;

                                case 15:
                                    this.PrintWindow(addressHeader);
                                    break;

                                case 0x12:
                                    this.DeleteSolution(addressHeader);
                                    break;

                                case 20:
                                    this.EditBitmap(addressHeader);
                                    break;

                                case 0x15:
                                    this.ClearMethod(addressHeader);
                                    break;

                                case 0x16:
                                    this.OpenQueue(addressHeader);
                                    break;

                                case 0x17:
                                    this.AddTreeNode(addressHeader);
                                    break;

                                case 0x18:
                                    this.ResolvePane(addressHeader);
                                    break;

                                case 0x1a:
                                    this.FindToolbar(addressHeader);
                                    break;

                                case 0x1b:
                                    this.CloneProject(addressHeader);
                                    break;

                                case 0x1c:
                                    this.CopyAddin(addressHeader);
                                    break;

                                case 0x1d:
                                    this.DetachReference(addressHeader);
                                    break;

                                case 30:
                                    this.ClearTeltanex(addressHeader);
                                    break;

                                case 0x22:
                                    this.CleanIcon(addressHeader, nextWrapper);
                                    break;

                                case 0x23:
                                    this.DisposeNetwork(addressHeader, nextWrapper);
                                    break;

                                case 0x24:
                                    this.IncreaseToolbox(addressHeader, nextWrapper);
                                    break;

                                case 0x25:
                                    this.PrintQueue(addressHeader, nextWrapper);
                                    break;
                            }
                            // Skips the escape's second byte so it is not read again as an
                            // operator.
                            i++;
                            continue;
                        }
                    // End-of-glyph operator; it draws something only when four accent operands
                    // describe a composite glyph.
                    case 14:
                        {
                            this.ProcessSymbol(captionCollection, addressHeader, ref lockHandle, nextWrapper);
                            continue;
                        }
                    case 0x12:
                        {
                            this.CheckTemplate(addressHeader, ref lockHandle, ref widthPending);
                            continue;
                        }
                    // Hint and counter masks: the handler returns how many mask bytes follow the
                    // operator, and adding them to i skips those bytes so they are not interpreted
                    // as operators.
                    case 0x13:
                        {
                            i += this.NavigateImage(addressHeader, ref lockHandle, ref widthPending);
                            continue;
                        }
                    case 20:
                        {
                            i += this.SearchBitmap(addressHeader, ref lockHandle, ref widthPending);
                            continue;
                        }
                    case 0x15:
                        {
                            this.AllocateProject(addressHeader, nextWrapper, ref widthPending);
                            continue;
                        }
                    case 0x16:
                        {
                            this.ReplacePane(addressHeader, nextWrapper, ref widthPending);
                            continue;
                        }
                    case 0x17:
                        {
                            this.CloneView(addressHeader, ref lockHandle, ref widthPending);
                            continue;
                        }
                    case 0x18:
                        {
                            this.ReduceReference(addressHeader, nextWrapper);
                            continue;
                        }
                    case 0x19:
                        {
                            this.PrintFile(addressHeader, nextWrapper);
                            continue;
                        }
                    case 0x1a:
                        {
                            this.UpdateNetwork(addressHeader, nextWrapper);
                            continue;
                        }
                    case 0x1b:
                        {
                            this.InsertTeltanex(addressHeader, nextWrapper);
                            continue;
                        }
                    case 0x1d:
                        {
                            this.AllocateTreeNode(captionCollection, addressHeader, ref lockHandle, nextWrapper);
                            continue;
                        }
                    case 30:
                        {
                            this.DeleteConfig(addressHeader, nextWrapper);
                            continue;
                        }
                    // Falls out of the switch so that FormatSymbol, placed after it, handles this
                    // operator.
                    case 0x1f:
                        break;

                    default:
                        {
                            // Any other unlisted byte, including 0, is ignored; only 0xff carries
                            // a number.
                            if (op != 0xff)
                            {
                                continue;
                            }
                            // 0xff needs four more bytes; with fewer, interpretation stops.
                            if (i + 4 >= rootPath.Length)
                            {
                                return;
                            }
                            // 16.16 fixed-point number: a signed 16-bit integer part plus a 16-bit
                            // fraction. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5, and FF FF 80
                            // 00 give -1 + 0.5 = -0.5.
                            short integerPart = (short) ((rootPath[i + 1] << 8) + rootPath[i + 2]);
                            next = (rootPath[i + 3] << 8) + rootPath[i + 4];
                            value = integerPart + (((float) next) / 65536f);
                            addressHeader.CheckTemplate(value);
                            i += 4;
                            continue;
                        }
                    // Byte 28 carries a signed 16-bit integer in the next two bytes, so 0x1c 0xFF
                    // 0xFE pushes -2.
                    case 0x1c:
                        {
                            if (i + 2 >= rootPath.Length)
                            {
                                return;
                            }
                            value = (short) ((rootPath[i + 1] << 8) + rootPath[i + 2]);
                            addressHeader.CheckTemplate(value);
                            i += 2;
                            continue;
                        }
                }
                // Reached only from case 0x1f.
                this.FormatSymbol(addressHeader, nextWrapper);
            }
        }


        /// <summary>
        /// Stem hint handler. With an odd operand count the first operand is an extra leading
        /// value, which is taken and dropped before the pairs are counted. Each remaining pair adds
        /// one to the stem count, so 5 operands give 2 stems once the extra value is dropped.
        /// </summary>
        private void CheckTemplate(AssemblyManager rootPath, ref int captionCollection, ref bool addressHeader)
        {
            if (addressHeader && ((rootPath.DisposeDomain % 2) == 1))
            {
                rootPath.SearchBitmap();
                addressHeader = false;
            }
            // The two values of each pair are only removed, not kept, because only the count feeds
            // the mask size.
            while (rootPath.DisposeDomain > 0)
            {
                captionCollection++;
                rootPath.NavigateImage();
                rootPath.NavigateImage();
            }
        }

        /// <summary>
        /// Same as CheckTemplate, used for the vertical stem operators.
        /// </summary>
        private void CloneView(AssemblyManager rootPath, ref int captionCollection, ref bool addressHeader)
        {
            if (addressHeader && ((rootPath.DisposeDomain % 2) == 1))
            {
                rootPath.SearchBitmap();
                addressHeader = false;
            }
            while (rootPath.DisposeDomain > 0)
            {
                captionCollection++;
                rootPath.NavigateImage();
                rootPath.NavigateImage();
            }
        }

        /// <summary>
        /// Hint mask handler. Operands still on the stack are counted as stems first, as if a
        /// vertical stem operator had come before the mask. The mask length is then one bit per
        /// stem, rounded up to whole bytes.
        /// </summary>
        private int NavigateImage(AssemblyManager rootPath, ref int captionCollection, ref bool addressHeader)
        {
            int maskBytes = 0;
            if (rootPath.DisposeDomain > 0)
            {
                this.CloneView(rootPath, ref captionCollection, ref addressHeader);
            }
            if (captionCollection > 0)
            {
                // Example: 10 stems give ((10 - 1) / 8) + 1 = 2 mask bytes, and 8 stems give 1.
                maskBytes = ((captionCollection - 1) / 8) + 1;
            }
            rootPath.AllocateProject();
            return maskBytes;
        }

        /// <summary>
        /// Identical to NavigateImage; used for byte 20 so the counter mask bytes are skipped the
        /// same way.
        /// </summary>
        private int SearchBitmap(AssemblyManager rootPath, ref int captionCollection, ref bool addressHeader)
        {
            int maskBytes = 0;
            if (rootPath.DisposeDomain > 0)
            {
                this.CloneView(rootPath, ref captionCollection, ref addressHeader);
            }
            if (captionCollection > 0)
            {
                maskBytes = ((captionCollection - 1) / 8) + 1;
            }
            rootPath.AllocateProject();
            return maskBytes;
        }

        /// <summary>
        /// Relative move with two operands; a third, leading operand is the extra value and is
        /// dropped first. The path's DeleteConfig receives the move offsets.
        /// </summary>
        private void AllocateProject(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection, ref bool addressHeader)
        {
            if (addressHeader && ((rootPath.DisposeDomain % 2) == 1))
            {
                rootPath.SearchBitmap();
                addressHeader = false;
            }
            double dx = rootPath.SearchBitmap();
            double dy = rootPath.SearchBitmap();
            captionCollection.DeleteConfig(dx, dy);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Horizontal move with one operand, so here an even count signals the extra leading value;
        /// vertical offset is 0.
        /// </summary>
        private void ReplacePane(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection, ref bool addressHeader)
        {
            if (addressHeader && ((rootPath.DisposeDomain % 2) == 0))
            {
                rootPath.SearchBitmap();
                addressHeader = false;
            }
            double dx = rootPath.SearchBitmap();
            captionCollection.DeleteConfig(dx, 0.0);
            rootPath.AllocateProject();
        }


        /// <summary>
        /// Vertical move, mirror of ReplacePane: one operand expected, even count means an extra
        /// leading value, horizontal offset 0.
        /// </summary>
        private void ConnectDrive(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection, ref bool addressHeader)
        {
            if (addressHeader && ((rootPath.DisposeDomain % 2) == 0))
            {
                rootPath.SearchBitmap();
                addressHeader = false;
            }
            double dy = rootPath.SearchBitmap();
            captionCollection.DeleteConfig(0.0, dy);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Straight lines from (dx, dy) pairs while at least two operands remain; an odd leftover
        /// operand is not drawn.
        /// </summary>
        private void ShowBuilder(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            while (rootPath.DisposeDomain >= 2)
            {
                double dx = rootPath.SearchBitmap();
                double dy = rootPath.SearchBitmap();
                captionCollection.DisposeNetwork(dx, dy);
            }
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Alternating lines that start horizontal. With an odd count the first value is a
        /// horizontal step and the rest follow as vertical/horizontal pairs, so 3 operands draw h,
        /// v, h. With an even count the pairs are horizontal then vertical, so 4 operands draw h,
        /// v, h, v.
        /// </summary>
        private void EnableDirectory(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            if ((rootPath.DisposeDomain % 2) == 1)
            {
                double dx = rootPath.SearchBitmap();
                captionCollection.DisposeNetwork(dx, 0.0);
                while (rootPath.DisposeDomain > 0)
                {
                    double dy = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(0.0, dy);
                    dx = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(dx, 0.0);
                }
            }
            else
            {
                while (rootPath.DisposeDomain > 0)
                {
                    double dx = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(dx, 0.0);
                    double dy = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(0.0, dy);
                }
            }
        }

        /// <summary>
        /// Same alternation as EnableDirectory but starting with a vertical step.
        /// </summary>
        private void ViewOutline(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            if ((rootPath.DisposeDomain % 2) == 1)
            {
                double dy = rootPath.SearchBitmap();
                captionCollection.DisposeNetwork(0.0, dy);
                while (rootPath.DisposeDomain > 0)
                {
                    double dx = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(dx, 0.0);
                    dy = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(0.0, dy);
                }
            }
            else
            {
                while (rootPath.DisposeDomain > 0)
                {
                    double dy = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(0.0, dy);
                    double dx = rootPath.SearchBitmap();
                    captionCollection.DisposeNetwork(dx, 0.0);
                }
            }
        }

        /// <summary>
        /// Curves from groups of six relative values; fewer than six leftover operands are not
        /// drawn.
        /// </summary>
        private void DeleteActivator(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            while (rootPath.DisposeDomain >= 6)
            {
                double dxa = rootPath.SearchBitmap();
                double dya = rootPath.SearchBitmap();
                double dxb = rootPath.SearchBitmap();
                double dyb = rootPath.SearchBitmap();
                double dxc = rootPath.SearchBitmap();
                double dyc = rootPath.SearchBitmap();
                captionCollection.ProcessSymbol(dxa, dya, dxb, dyb, dxc, dyc);
            }
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Curves while at least eight operands remain, then one line from the last two. Example:
        /// 14 operands give two curves (14 → 8 → 2) and then the line.
        /// </summary>
        private void ReduceReference(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            while (rootPath.DisposeDomain >= 8)
            {
                double dxa = rootPath.SearchBitmap();
                double dya = rootPath.SearchBitmap();
                double dxb = rootPath.SearchBitmap();
                double dyb = rootPath.SearchBitmap();
                double dxc = rootPath.SearchBitmap();
                double dyc = rootPath.SearchBitmap();
                captionCollection.ProcessSymbol(dxa, dya, dxb, dyb, dxc, dyc);
            }
            double dx = rootPath.SearchBitmap();
            double dy = rootPath.SearchBitmap();
            captionCollection.DisposeNetwork(dx, dy);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Lines while at least eight operands remain, then one curve from the last six. Example:
        /// 10 operands give two lines (10 → 8 → 6) and then the curve.
        /// </summary>
        private void PrintFile(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            while (rootPath.DisposeDomain >= 8)
            {
                double dx = rootPath.SearchBitmap();
                double dy = rootPath.SearchBitmap();
                captionCollection.DisposeNetwork(dx, dy);
            }
            double dxa = rootPath.SearchBitmap();
            double dya = rootPath.SearchBitmap();
            double dxb = rootPath.SearchBitmap();
            double dyb = rootPath.SearchBitmap();
            double dxc = rootPath.SearchBitmap();
            double dyc = rootPath.SearchBitmap();
            captionCollection.ProcessSymbol(dxa, dya, dxb, dyb, dxc, dyc);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Curves that start and end vertically; an odd count supplies one horizontal offset for
        /// the first curve only. Example: 9 operands give dx1 and then two curves of four values,
        /// with dx1 reset to 0 after the first.
        /// </summary>
        private void UpdateNetwork(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double dx1 = 0.0;
            if (rootPath.DisposeDomain % 2 == 1)
            {
                dx1 = rootPath.SearchBitmap();
            }
            while (rootPath.DisposeDomain >= 4)
            {
                double dya = rootPath.SearchBitmap();
                double dxb = rootPath.SearchBitmap();
                double dyb = rootPath.SearchBitmap();
                double dyc = rootPath.SearchBitmap();
                captionCollection.ProcessSymbol(dx1, dya, dxb, dyb, 0.0, dyc);
                dx1 = 0.0;
            }
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Mirror of UpdateNetwork for curves that start and end horizontally; an odd count
        /// supplies a vertical offset for the first curve only.
        /// </summary>
        private void InsertTeltanex(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double dy1 = 0.0;
            if (rootPath.DisposeDomain % 2 == 1)
            {
                dy1 = rootPath.SearchBitmap();
            }
            while (rootPath.DisposeDomain >= 4)
            {
                double dxa = rootPath.SearchBitmap();
                double dxb = rootPath.SearchBitmap();
                double dyb = rootPath.SearchBitmap();
                double dxc = rootPath.SearchBitmap();
                captionCollection.ProcessSymbol(dxa, dy1, dxb, dyb, dxc, 0.0);
                dy1 = 0.0;
            }
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Alternating curves that start vertical. Counts 4, 5, 12, 13, ... (4 + 8k, plus one
        /// optional value) start with a single vertical-start curve and then alternate in pairs.
        /// Counts 8, 9, 16, 17, ... go straight to pairs. Counts that fit neither pattern draw
        /// nothing.
        /// </summary>
        private void DeleteConfig(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double last;
            int count = rootPath.DisposeDomain;
            if ((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1))
            {
                last = 0.0;
                // With exactly five operands the fifth value is taken through NavigateImage,
                // before the four through SearchBitmap, and becomes the final horizontal offset of
                // the only curve.
                if (count == 5)
                {
                    last = rootPath.NavigateImage();
                }
                captionCollection.ProcessSymbol(0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), last);
                while (rootPath.DisposeDomain >= 8)
                {
                    captionCollection.ProcessSymbol(rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap());
                    // After a pair consumes its first four values, a count of 5 means this is the
                    // last curve and it carries the optional extra value.
                    last = rootPath.DisposeDomain == 5 ? rootPath.NavigateImage() : 0.0;
                    captionCollection.ProcessSymbol(0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), last);
                }
            }
            else if (((count % 8) == 0) || ((count % 8) == 1))
            {
                while (rootPath.DisposeDomain >= 8)
                {
                    captionCollection.ProcessSymbol(0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), 0.0);
                    last = rootPath.DisposeDomain == 5 ? rootPath.NavigateImage() : 0.0;
                    captionCollection.ProcessSymbol(rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), last, rootPath.SearchBitmap());
                }
            }
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Same structure as DeleteConfig, but the first curve starts horizontal and ends vertical,
        /// and the roles inside each pair are swapped.
        /// </summary>
        private void FormatSymbol(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double last;
            int count = rootPath.DisposeDomain;
            if ((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1))
            {
                last = 0.0;
                // Single-curve case with an extra value: it becomes the final vertical offset,
                // passed in the fifth position because this curve ends vertically.
                if (count == 5)
                {
                    last = rootPath.NavigateImage();
                }
                captionCollection.ProcessSymbol(rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), last, rootPath.SearchBitmap());
                while (rootPath.DisposeDomain >= 8)
                {
                    captionCollection.ProcessSymbol(0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), 0.0);
                    last = rootPath.DisposeDomain == 5 ? rootPath.NavigateImage() : 0.0;
                    captionCollection.ProcessSymbol(rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), last, rootPath.SearchBitmap());
                }
            }
            else if (((count % 8) == 0) || ((count % 8) == 1))
            {
                while (rootPath.DisposeDomain >= 8)
                {
                    captionCollection.ProcessSymbol(rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), 0.0, rootPath.SearchBitmap());
                    last = rootPath.DisposeDomain == 5 ? rootPath.NavigateImage() : 0.0;
                    captionCollection.ProcessSymbol(0.0, rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), rootPath.SearchBitmap(), last);
                }
            }
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Flex operator: two curves from twelve values in a row. Any operand left after the twelve
        /// is not used for drawing.
        /// </summary>
        private void DisposeNetwork(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double dxa = rootPath.SearchBitmap();
            double dya = rootPath.SearchBitmap();
            double dxb = rootPath.SearchBitmap();
            double dyb = rootPath.SearchBitmap();
            double dxc = rootPath.SearchBitmap();
            double dyc = rootPath.SearchBitmap();
            captionCollection.ProcessSymbol(dxa, dya, dxb, dyb, dxc, dyc);
            dxa = rootPath.SearchBitmap();
            dya = rootPath.SearchBitmap();
            dxb = rootPath.SearchBitmap();
            dyb = rootPath.SearchBitmap();
            dxc = rootPath.SearchBitmap();
            dyc = rootPath.SearchBitmap();
            captionCollection.ProcessSymbol(dxa, dya, dxb, dyb, dxc, dyc);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Horizontal flex: seven values; the second curve negates the middle y offset, so the two
        /// curves return to the starting height.
        /// </summary>
        private void CleanIcon(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            // The values are read in stack order; only dy2 carries a vertical change, and its
            // negation on the second curve brings the path back to the starting height.
            double dx1 = rootPath.SearchBitmap();
            double dx2 = rootPath.SearchBitmap();
            double dy2 = rootPath.SearchBitmap();
            double dx3 = rootPath.SearchBitmap();
            double dx4 = rootPath.SearchBitmap();
            double dx5 = rootPath.SearchBitmap();
            double dx6 = rootPath.SearchBitmap();
            captionCollection.ProcessSymbol(dx1, 0.0, dx2, dy2, dx3, 0.0);
            captionCollection.ProcessSymbol(dx4, 0.0, dx5, -dy2, dx6, 0.0);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Flex with a single final value: the five points' sums decide whether d6 is the
        /// horizontal or the vertical offset of the last point, and the other axis returns to the
        /// start. Example: sums (30, 4) are mostly horizontal, so dx6 = d6 and dy6 = -4.
        /// </summary>
        private void PrintQueue(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double dx1 = rootPath.SearchBitmap();
            double dy1 = rootPath.SearchBitmap();
            double dx2 = rootPath.SearchBitmap();
            double dy2 = rootPath.SearchBitmap();
            double dx3 = rootPath.SearchBitmap();
            double dy3 = rootPath.SearchBitmap();
            double dx4 = rootPath.SearchBitmap();
            double dy4 = rootPath.SearchBitmap();
            double dx5 = rootPath.SearchBitmap();
            double dy5 = rootPath.SearchBitmap();
            double sumX = (((dx1 + dx2) + dx3) + dx4) + dx5;
            double sumY = (((dy1 + dy2) + dy3) + dy4) + dy5;
            double d6 = rootPath.SearchBitmap();
            double dx6 = -sumX;
            double dy6 = -sumY;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = d6;
            }
            else
            {
                dy6 = d6;
            }
            captionCollection.ProcessSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            captionCollection.ProcessSymbol(dx4, dy4, dx5, dy5, dx6, dy6);
            rootPath.AllocateProject();
        }

        /// <summary>
        /// Nine operands; the second curve cancels the y change of the first, so the path ends at
        /// the starting height.
        /// </summary>
        private void IncreaseToolbox(AssemblyManager rootPath, ExtensibleGraphicPath captionCollection)
        {
            double dx1 = rootPath.SearchBitmap();
            double dy1 = rootPath.SearchBitmap();
            double dx2 = rootPath.SearchBitmap();
            double dy2 = rootPath.SearchBitmap();
            double dx3 = rootPath.SearchBitmap();
            double dx4 = rootPath.SearchBitmap();
            double dx5 = rootPath.SearchBitmap();
            double dy5 = rootPath.SearchBitmap();
            double dx6 = rootPath.SearchBitmap();
            // Both curves are drawn only after all nine values are read; the last vertical offset
            // is -(dy1 + dy2 + dy5), so the y changes add up to zero.
            captionCollection.ProcessSymbol(dx1, dy1, dx2, dy2, dx3, 0.0);
            captionCollection.ProcessSymbol(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            rootPath.AllocateProject();
        }


        /// <summary>
        /// End-of-glyph handler with composite support: when four accent operands are present and
        /// both glyphs are found, the base glyph is drawn, the path is offset, and the accent is
        /// drawn. Both run through DisposeDomain with the same stack and subroutine index.
        /// </summary>
        private void ProcessSymbol(int rootPath, AssemblyManager captionCollection, ref int addressHeader, ExtensibleGraphicPath lockHandle)
        {
            double offsetX;
            double offsetY;
            byte[] accent;
            byte[] baseGlyph;
            this.DisconnectPartition(captionCollection, out accent, out baseGlyph, out offsetX, out offsetY);
            // Nothing is drawn if either code has no data or a composite is already being built.
            if ((accent != null) && (baseGlyph != null) && !this.inSeac)
            {
                this.inSeac = true;
                try
                {
                    this.DisposeDomain(baseGlyph, rootPath, captionCollection, ref addressHeader, lockHandle);
                    // The accent's offset is passed to the path between the two glyphs, so only
                    // the accent's outline is affected.
                    lockHandle.UpdateNetwork(offsetX, offsetY);
                    // Resets the shared stem count so the accent's hint masks are sized from its
                    // own stems only.
                    addressHeader = 0;
                    this.DisposeDomain(accent, rootPath, captionCollection, ref addressHeader, lockHandle);
                }
                finally
                {
                    this.inSeac = false;
                }
            }
        }

        /// <summary>
        /// Takes the composite operands from the stack: x and y offset, base code and accent code,
        /// in that order. It leaves all outputs null or 0 when fewer than four operands are
        /// available.
        /// </summary>
        private void DisconnectPartition(AssemblyManager rootPath, out byte[] captionCollection, out byte[] addressHeader, out double lockHandle, out double nextWrapper)
        {
            int accentCode = 0;
            int baseCode = 0;
            captionCollection = addressHeader = null;
            lockHandle = nextWrapper = 0.0;
            if (rootPath.DisposeDomain >= 4)
            {
                // Operands beyond the last four, such as an extra leading value, are taken and
                // dropped so the four accent values are read in the right positions.
                while (rootPath.DisposeDomain >= 5)
                {
                    rootPath.SearchBitmap();
                }
                lockHandle = rootPath.SearchBitmap();
                nextWrapper = rootPath.SearchBitmap();
                baseCode = (int)rootPath.SearchBitmap();
                accentCode = (int)rootPath.SearchBitmap();
                // Each code is mapped through DetachToolbar before its glyph data is fetched with
                // JoinView; a code with no data leaves its array null.
                accentCode = this.captionCollection.DetachToolbar(accentCode);
                captionCollection = this.captionCollection.JoinView(accentCode);
                baseCode = this.captionCollection.DetachToolbar(baseCode);
                addressHeader = this.captionCollection.JoinView(baseCode);
            }
        }

        /// <summary>
        /// Local subroutine call: the subroutine number is resolved through ReduceTemplate, using
        /// the glyph's subroutine context index, and its bytes run in the same loop with the same
        /// stack, stem count and path.
        /// </summary>
        private void UpdateDirectory(int rootPath, AssemblyManager captionCollection, ref int addressHeader, ExtensibleGraphicPath lockHandle)
        {
            int subroutine = (int)captionCollection.NavigateImage();
            byte[] data = this.captionCollection.ReduceTemplate(rootPath, subroutine, true);
            // Missing data or a depth of 10 active calls skips the call; the counter is restored
            // in finally even when the nested run throws.
            if (data != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    this.DisposeDomain(data, rootPath, captionCollection, ref addressHeader, lockHandle);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Global subroutine call: same as UpdateDirectory, but resolved through AddAddin, which
        /// does not use the context index.
        /// </summary>
        private void AllocateTreeNode(int rootPath, AssemblyManager captionCollection, ref int addressHeader, ExtensibleGraphicPath lockHandle)
        {
            int subroutine = (int)captionCollection.NavigateImage();
            byte[] data = this.captionCollection.AddAddin(subroutine, true);
            if (data != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    this.DisposeDomain(data, rootPath, captionCollection, ref addressHeader, lockHandle);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Logical and: pushes 1 only when both values are nonzero, else 0.
        /// </summary>
        private void SplitProcess(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            if ((first != 0.0) && (second != 0.0))
                rootPath.CheckTemplate(1.0);
            else
                rootPath.CheckTemplate(0.0);
        }

        /// <summary>
        /// Logical or: pushes 1 when either value is nonzero, else 0.
        /// </summary>
        private void SortFile(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            if ((first != 0.0) || (second != 0.0))
                rootPath.CheckTemplate(1.0);
            else
                rootPath.CheckTemplate(0.0);
        }

        /// <summary>
        /// Logical not: 0 becomes 1 and any nonzero value becomes 0.
        /// </summary>
        private void IncreaseDevice(AssemblyManager rootPath)
        {
            double value = rootPath.NavigateImage();
            if (value != 0.0)
                rootPath.CheckTemplate(0.0);
            else
                rootPath.CheckTemplate(1.0);
        }

        /// <summary>
        /// Equality test: pushes 1 when the two values are exactly equal as doubles, else 0.
        /// </summary>
        private void PrintWindow(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            if (second == first)
                rootPath.CheckTemplate(1.0);
            else
                rootPath.CheckTemplate(0.0);
        }

        /// <summary>
        /// Conditional select: of four values, the pair taken last (s1, s2) holds the choices and
        /// the first two (v2, v1) the comparison. For example v1 = 3 and v2 = 5 push s1, while v1 =
        /// 6 and v2 = 5 push s2.
        /// </summary>
        private void OpenQueue(AssemblyManager rootPath)
        {
            double v2 = rootPath.NavigateImage();
            double v1 = rootPath.NavigateImage();
            double s2 = rootPath.NavigateImage();
            double s1 = rootPath.NavigateImage();
            if (v1 <= v2)
                rootPath.CheckTemplate(s1);
            else
                rootPath.CheckTemplate(s2);
        }

        /// <summary>
        /// Stores a value in the 64-slot store: the index is taken first, then the value. An
        /// out-of-range index drops both values without storing.
        /// </summary>
        private void EditBitmap(AssemblyManager rootPath)
        {
            int index = (int)rootPath.NavigateImage();
            double value = rootPath.NavigateImage();
            if ((index >= 0) && (index < this.addressHeader.Length))
            {
                this.addressHeader[index] = value;
            }
        }

        /// <summary>
        /// Fetches from the 64-slot store. With an out-of-range index nothing is pushed, so the
        /// stack ends up one value shorter.
        /// </summary>
        private void ClearMethod(AssemblyManager rootPath)
        {
            int index = (int)rootPath.NavigateImage();
            if ((index >= 0) && (index < this.addressHeader.Length))
            {
                rootPath.CheckTemplate(this.addressHeader[index]);
            }
        }

        private void DisableMenuItem(AssemblyManager rootPath)
        {
            double value = rootPath.NavigateImage();
            rootPath.CheckTemplate(Math.Abs(value));
        }

        /// <summary>
        /// Addition; the order of the values does not matter.
        /// </summary>
        private void CopySymbol(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            rootPath.CheckTemplate(second + first);
        }

        /// <summary>
        /// Subtraction: the value taken second minus the value taken first.
        /// </summary>
        private void OrderRegistry(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            rootPath.CheckTemplate(second - first);
        }

        /// <summary>
        /// Division: the value taken second divided by the value taken first. A zero divisor pushes
        /// 0 instead of an infinity or NaN.
        /// </summary>
        private void ConnectCondition(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            if (first == 0.0)
                rootPath.CheckTemplate(0.0);
            else
                rootPath.CheckTemplate(second / first);
        }

        private void DisposeControl(AssemblyManager rootPath)
        {
            double value = rootPath.NavigateImage();
            rootPath.CheckTemplate(-value);
        }

        /// <summary>
        /// Pushes a pseudo-random value in (0, 1], narrowed to float precision; an exact 0 is
        /// replaced by 1.0. A new Random is created on every call.
        /// </summary>
        private void AddTreeNode(AssemblyManager rootPath)
        {
            Random random = new Random();
            double value = (float)random.NextDouble();
            if (value == 0.0)
                value = 1.0;
            rootPath.CheckTemplate(value);
        }

        /// <summary>
        /// Multiplication of the two values.
        /// </summary>
        private void ResolvePane(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            rootPath.CheckTemplate(second * first);
        }

        /// <summary>
        /// Square root; negative inputs are clamped to 0, so the result is never NaN. The result is
        /// narrowed to float precision.
        /// </summary>
        private void FindToolbar(AssemblyManager rootPath)
        {
            double value = rootPath.NavigateImage();
            if (value < 0.0)
                value = 0.0;
            rootPath.CheckTemplate((float)Math.Sqrt(value));
        }

        /// <summary>
        /// Discards one value.
        /// </summary>
        private void DeleteSolution(AssemblyManager rootPath)
        {
            rootPath.NavigateImage();
        }

        /// <summary>
        /// Takes two values and pushes them back, the first-taken one first.
        /// </summary>
        private void CopyAddin(AssemblyManager rootPath)
        {
            double first = rootPath.NavigateImage();
            double second = rootPath.NavigateImage();
            rootPath.CheckTemplate(first);
            rootPath.CheckTemplate(second);
        }

        /// <summary>
        /// Copies an element by distance from the end of the stack: with 5 operands left and index
        /// 2, element 5 - 2 - 1 = 2 is pushed. Out-of-range indices fall back to 0, which copies
        /// the last element.
        /// </summary>
        private void DetachReference(AssemblyManager rootPath)
        {
            int index = (int)rootPath.NavigateImage();
            if ((index < 0) || (index >= rootPath.DisposeDomain))
            {
                index = 0;
            }
            rootPath.CheckTemplate(rootPath[(rootPath.DisposeDomain - index) - 1]);
        }

        /// <summary>
        /// The shift amount is taken first, then the count; a count of 0 or less leaves the stack
        /// unchanged, and both values are consumed either way.
        /// </summary>
        private void ClearTeltanex(AssemblyManager rootPath)
        {
            int shift = (int)rootPath.NavigateImage();
            int count = (int)rootPath.NavigateImage();
            if (count > 0)
            {
                rootPath.ConnectDrive(count, shift);
            }
        }

        /// <summary>
        /// Pushes again the value returned by the stack's CloneView.
        /// </summary>
        private void CloneProject(AssemblyManager rootPath)
        {
            rootPath.CheckTemplate(rootPath.CloneView());
        }
    }
}
