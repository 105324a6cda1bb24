/*
 * Turns a glyph's byte-coded outline program into a GraphicPath and attaches it to a new glyph
 * definition. ShowSymbol resolves the glyph's bytes through the XmlFileToken source and hands them
 * to AllocateCommand. AllocateCommand decodes numbers into a QueueDictionary operand stack and
 * sends each operator byte to a private handler, which reads the operands it needs, emits
 * displacement pairs or six-value curve segments on the path, and mostly ends with ChangeWindow.
 * Subroutine and composite operators re-enter AllocateCommand with other byte arrays while sharing
 * the same stack, path and stem count, bounded by the callDepth field. Arithmetic and storage
 * operators act only on the stack and on the 64-slot currentData array.
 */
using System;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Holds per-font state shared by every glyph it interprets: currentData and callDepth live on
    /// the instance, so one instance should not run two glyphs at once.
    /// </summary>
    class TemplateToken
    {
        /// <summary>
        /// Caps how deeply subroutine and composite calls can nest; once callDepth reaches 10, any
        /// further nested call is skipped and nothing from it is drawn.
        /// </summary>
        const int MaxCallDepth = 10;

        byte[] fontToken;
        XmlFileToken nextNode;
        /// <summary>
        /// Slots written by operator 12 20 and read by operator 12 21; they are never cleared, so
        /// values stored while drawing one glyph can still be read while drawing a later one.
        /// </summary>
        double[] currentData;
        /// <summary>
        /// Number of nested AllocateCommand calls currently active; it is raised before each nested
        /// call and lowered in a finally block, so an exception cannot leave it raised.
        /// </summary>
        int callDepth;

        /// <summary>
        /// Keeps the font source that all glyph, subroutine and code lookups go through, and
        /// allocates the working arrays once for the life of the instance.
        /// </summary>
        internal TemplateToken(XmlFileToken fontToken)
        {
            nextNode = fontToken;
            this.fontToken = new byte[32];
            currentData = new double[64];
        }

        /// <summary>
        /// Always returns a glyph definition; it is left empty when the id cannot be mapped, is out
        /// of range or has no program bytes, and when interpretation throws.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition ShowSymbol(int fontToken)
        {
            var nextNode = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            // When ProcessToolbar.handlerToken differs from 65535 and a ReduceBuilder table
            // exists, a non-zero id is remapped through ReduceBuilder.AllocateCommand, and a
            // mapped result of 0 gives an empty glyph. Otherwise the id is only checked against
            // BuildContext, so an id equal to or above it gives an empty glyph.
            if (this.nextNode.ProcessToolbar.handlerToken != 65535 && this.nextNode.ReduceBuilder.currentData != null)
            {
                if (fontToken != 0)
                {
                    fontToken = this.nextNode.ReduceBuilder.AllocateCommand((ushort)fontToken);
                    if (fontToken == 0)
                    {
                        return nextNode;
                    }
                }
            }
            else if (fontToken >= this.nextNode.BuildContext)
            {
                return nextNode;
            }

            // CheckGroup supplies the program bytes; a null result skips drawing entirely.
            var currentData = this.nextNode.CheckGroup(fontToken);
            if (currentData != null)
            {
                // This value is passed through every nested call as the context argument for
                // DetachEmulator when operator 10 looks up a subroutine.
                var parentId = this.nextNode.PrintNetwork(fontToken);
                var syncObjectCache = 0;
                // The path is seeded with one item whose command is 1 and whose points are (0, 0)
                // before any operator adds to it.
                var startItem = new GraphicPathItem();
                startItem.ItemCommand = 1;
                startItem.Points = new double[2];
                var path = new GraphicPath(startItem);
                // One operand stack serves the whole glyph, including its nested subroutine and
                // composite calls; syncObjectCache counts stems across all of them.
                var stack = new QueueDictionary();
                try
                {
                    // If anything inside interpretation throws, the catch below swallows it and
                    // the path never reaches JoinBuilder, so the glyph comes back with no path.
                    AllocateCommand(currentData, parentId, stack, ref syncObjectCache, path);

                    // Starts from ProcessToolbar's matrix. When the first ToggleTeltanex entry has
                    // a matrix, pathList decides the result: if set, a copy of the base matrix is
                    // multiplied by the entry's matrix; if not, the entry's matrix replaces the
                    // base. The copy keeps the shared base matrix from being changed.
                    var matrix = this.nextNode.ProcessToolbar.currentKeywords;
                    if (this.nextNode.ToggleTeltanex?.Count > 0)
                    {
                        var firstItem = this.nextNode.ToggleTeltanex[0];
                        if (firstItem != null && (object)firstItem.currentKeywords != null)
                        {
                            if (this.nextNode.ProcessToolbar.pathList)
                            {
                                matrix = new PdfMatrix(matrix);
                                matrix.Multiply(firstItem.currentKeywords);
                            }
                            else
                            {
                                matrix = firstItem.currentKeywords;
                            }
                        }
                    }

                    // A fresh copy is handed to the path's EditForm, so the matrix objects held by
                    // ProcessToolbar or ToggleTeltanex are not passed in directly.
                    var transform = new PdfMatrix(matrix);
                    path.EditForm(transform);

                    // The path is added only after interpretation and the transform both succeed.
                    nextNode.JoinBuilder.Add(path);
                }
                catch
                {
                }
            }

            return nextNode;
        }

        /// <summary>
        /// The first argument holds the program bytes. The second is the subroutine context,
        /// forwarded to operators 10, 14 and 29. The QueueDictionary is the operand stack, the ref
        /// int is the running stem count, and the GraphicPath receives the output. Nested calls
        /// reuse all of these, so operands and the stem count carry across subroutine boundaries.
        /// </summary>
        private void AllocateCommand(byte[] fontToken, int nextNode, QueueDictionary currentData, ref int parentId, GraphicPath syncObjectCache)
        {
            // Starts true for each call, including nested ones. Stem and moving handlers clear it
            // once they discard an extra leading operand, so at most one operand per call is
            // dropped this way.
            bool widthPending = true;
            int op = 0;
            double value = 0;
            for (int i = 0; i < fontToken.Length; i++)
            {
                op = fontToken[i];
                // Single-byte numbers: byte 139 gives 0, 32 gives -107 and 246 gives 107.
                if (op >= 32 && op <= 246)
                {

                    value = op - 139;
                    currentData.UncheckDisk(value);
                }
                else if (op >= 247 && op <= 250)
                {
                    // Two-byte positive numbers from 108 up: op 247 with next 0 gives 108, and op
                    // 250 with next 255 gives 3*256+255+108 = 1131. The extra byte is skipped by
                    // the i++ below.
                    int next = fontToken[i + 1];
                    value = ((op - 247) * 256 + next) + 108;
                    currentData.UncheckDisk(value);
                    i++;
                }
                else if (op >= 251 && op <= 254)
                {
                    // Mirror of the previous range for negatives: op 251 with next 0 gives -108,
                    // and op 254 with next 255 gives -1131.
                    int next = fontToken[i + 1];
                    value = (-(op - 251) * 256 - next) - 108;
                    currentData.UncheckDisk(value);
                    i++;
                }
                else
                {
                    switch (op)
                    {
                        // These operator bytes are accepted but do nothing; the stack is left as
                        // it is. Byte 11 also does nothing here, so a subroutine simply runs to
                        // the end of its byte array.
                        case 2:
                        case 9:
                        case 11:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            break;
                        case 255:
                            // A 32-bit fixed-point operand: a signed 16-bit integer part and a
                            // 16-bit fraction over 65536. For example, bytes 00 01 80 00 give 1 +
                            // 32768/65536 = 1.5. The division is done in float, so the fraction is
                            // rounded to float precision.
                            short intPart = (short)((fontToken[i + 1] << 8) + fontToken[i + 2]);
                            int fracPart = ((fontToken[i + 3] << 8) + fontToken[i + 4]);
                            value = intPart + (fracPart / 65536f);
                            currentData.UncheckDisk(value);
                            i = i + 4;
                            break;
                        case 28:
                            // A signed big-endian 16-bit operand: bytes FF FE give -2 after the
                            // cast to short.
                            value = (short)((fontToken[i + 1] << 8) + fontToken[i + 2]);
                            currentData.UncheckDisk(value);
                            i = i + 2;
                            break;
                        // Operators 1 and 18 go to the same stem-counting handler, as do 3 and 23.
                        // The count matters later because operators 19 and 20 use it to work out
                        // how many mask bytes to skip.
                        case 1:
                            UncheckDisk(currentData, ref parentId, ref widthPending);
                            break;
                        case 3:
                            ConnectNode(currentData, ref parentId, ref widthPending);
                            break;
                        case 4:
                            FormatTreeNode(currentData, syncObjectCache, ref widthPending);
                            break;
                        case 5:
                            FindActivator(currentData, syncObjectCache);
                            break;
                        case 6:
                            ListDomain(currentData, syncObjectCache);
                            break;
                        case 7:
                            ConnectNetwork(currentData, syncObjectCache);
                            break;
                        case 8:
                            UnregisterMenuItem(currentData, syncObjectCache);
                            break;
                        case 10:
                            InsertFunction(nextNode, currentData, ref parentId, syncObjectCache);
                            break;
                        // Two-byte operator: the following byte picks the action. The i++ after
                        // the switch skips that byte even for selectors that are not handled.
                        case 12:
                            switch (fontToken[i + 1])
                            {
                                case 3:
                                    LoadMenu(currentData);
                                    break;
                                case 4:
                                    ExtractToolbar(currentData);
                                    break;
                                case 5:
                                    DeleteDomain(currentData);
                                    break;
                                case 9:
                                    HidePackage(currentData);
                                    break;
                                case 10:
                                    SplitFile(currentData);
                                    break;
                                case 11:
                                    PublishStream(currentData);
                                    break;
                                case 12:
                                    EditSelection(currentData);
                                    break;
                                case 14:
                                    BatchBuildAssembly(currentData);
                                    break;
                                case 15:
                                    EditOptions(currentData);
                                    break;
                                case 18:
                                    ResolveFunction(currentData);
                                    break;
                                case 20:
                                    EnableActivity(currentData);
                                    break;
                                case 21:
                                    GenerateProject(currentData);
                                    break;
                                case 22:
                                    TestActivity(currentData);
                                    break;
                                case 23:
                                    CloseSelection(currentData);
                                    break;
                                case 24:
                                    IncreaseDrive(currentData);
                                    break;
                                case 26:
                                    UnregisterStream(currentData);
                                    break;
                                case 27:
                                    DisablePath(currentData);
                                    break;
                                case 28:
                                    ResolveSolution(currentData);
                                    break;
                                case 29:
                                    CheckPackage(currentData);
                                    break;
                                case 30:
                                    CloneMenuItem(currentData);
                                    break;
                                case 34:
                                    DisposeEditor(currentData, syncObjectCache);
                                    break;
                                case 35:
                                    ReplaceDirectory(currentData, syncObjectCache);
                                    break;
                                case 36:
                                    ToggleFunction(currentData, syncObjectCache);
                                    break;
                                case 37:
                                    EditForm(currentData, syncObjectCache);
                                    break;
                                default:
                                    break;
                            }
                            i++;
                            break;
                        // Composite operator: it draws a base program and a second program at an
                        // offset, using the last four operands; see JoinQueue.
                        case 14:
                            QuoteProcess(nextNode, currentData, ref parentId, syncObjectCache);
                            break;
                        case 18:
                            UncheckDisk(currentData, ref parentId, ref widthPending);
                            break;
                        case 19:
                            // The handler returns the number of mask bytes that follow the
                            // operator. Adding it to i, and then the loop's own i++, lands on the
                            // first byte after the mask.
                            i += ShowAspect(currentData, ref parentId, ref widthPending);
                            break;
                        case 20:
                            i += DetachAssembly(currentData, ref parentId, ref widthPending);
                            break;
                        case 21:
                            ChangeWindow(currentData, syncObjectCache, ref widthPending);
                            break;
                        case 22:
                            DeleteAssembly(currentData, syncObjectCache, ref widthPending);
                            break;
                        case 23:
                            ConnectNode(currentData, ref parentId, ref widthPending);
                            break;
                        case 24:
                            UpdateDialog(currentData, syncObjectCache);
                            break;
                        case 25:
                            HideDeployment(currentData, syncObjectCache);
                            break;
                        case 26:
                            QuoteOutline(currentData, syncObjectCache);
                            break;
                        case 27:
                            QuoteAction(currentData, syncObjectCache);
                            break;
                        case 29:
                            ProcessEmulator(nextNode, currentData, ref parentId, syncObjectCache);
                            break;
                        case 30:
                            ReduceAssembly(currentData, syncObjectCache);
                            break;
                        case 31:
                            UncheckTextFile(currentData, syncObjectCache);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Counts stems: each pass adds one to the stem count and removes two operands. For
        /// example, 4 operands add 2. With widthPending set and 5 operands, one operand is
        /// discarded first, leaving 4, which adds 2.
        /// </summary>
        private void UncheckDisk(QueueDictionary fontToken, ref int nextNode, ref bool currentData)
        {
            if (currentData && ((fontToken.AllocateCommand % 2) == 1))
            {
                fontToken.DetachAssembly();
                currentData = false;
            }
            // A single odd operand left at this point, when widthPending was already cleared,
            // still adds one to the count; the loop condition is only "any operands left".
            while (fontToken.AllocateCommand > 0)
            {
                nextNode++;
                fontToken.ShowAspect();
                fontToken.ShowAspect();
            }
        }

        /// <summary>
        /// Same stem counting as UncheckDisk, used for operators 3 and 23 and as the first step of
        /// the mask operators.
        /// </summary>
        private void ConnectNode(QueueDictionary fontToken, ref int nextNode, ref bool currentData)
        {
            if (currentData && ((fontToken.AllocateCommand % 2) == 1))
            {
                fontToken.DetachAssembly();
                currentData = false;
            }
            while (fontToken.AllocateCommand > 0)
            {
                nextNode++;
                fontToken.ShowAspect();
                fontToken.ShowAspect();
            }
        }

        /// <summary>
        /// Operands still present before a mask operator are counted as stems first. The mask
        /// length is one bit per stem rounded up to whole bytes: 9 stems give (8/8)+1 = 2 bytes, 8
        /// give 1, and 0 stems give 0.
        /// </summary>
        private int ShowAspect(QueueDictionary fontToken, ref int nextNode, ref bool currentData)
        {
            int b = 0;

            if (fontToken.AllocateCommand > 0)
            {
                ConnectNode(fontToken, ref nextNode, ref currentData);
            }
            if (nextNode > 0)
            {
                b = ((nextNode - 1) / 8) + 1;
            }
            fontToken.ChangeWindow();
            return b;
        }
        /// <summary>
        /// Same calculation as ShowAspect, for operator 20; both leave the stack cleared through
        /// ChangeWindow.
        /// </summary>
        private int DetachAssembly(QueueDictionary fontToken, ref int nextNode, ref bool currentData)
        {
            int b = 0;

            if (fontToken.AllocateCommand > 0)
            {
                ConnectNode(fontToken, ref nextNode, ref currentData);
            }
            if (nextNode > 0)
            {
                b = ((nextNode - 1) / 8) + 1;
            }
            fontToken.ChangeWindow();
            return b;
        }
        /// <summary>
        /// Takes a two-operand displacement. A third, leading operand makes the count odd, and
        /// while widthPending is set that operand is discarded once before dx and dy are read.
        /// </summary>
        private void ChangeWindow(QueueDictionary fontToken, GraphicPath nextNode, ref bool currentData)
        {
            if (currentData)
            {
                if ((fontToken.AllocateCommand % 2) == 1)
                {
                    fontToken.DetachAssembly();
                    currentData = false;
                }
            }
            // The order matters: dx is read before dy.
            var dx = fontToken.DetachAssembly();
            var dy = fontToken.DetachAssembly();
            nextNode.QuoteOutline(dx, dy);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Takes a one-operand displacement, so an extra leading operand makes the count even. With
        /// widthPending set, a count of 2 loses its first operand; a count of 0 also triggers one
        /// extra read.
        /// </summary>
        private void DeleteAssembly(QueueDictionary fontToken, GraphicPath nextNode, ref bool currentData)
        {
            if (currentData)
            {
                if ((fontToken.AllocateCommand % 2) == 0)
                {
                    fontToken.DetachAssembly();
                    currentData = false;
                }
            }
            var dx = fontToken.DetachAssembly();
            nextNode.QuoteOutline(dx, 0);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Vertical counterpart of DeleteAssembly: the single operand is dy, and the extra-operand
        /// check also uses an even count.
        /// </summary>
        private void FormatTreeNode(QueueDictionary fontToken, GraphicPath nextNode, ref bool currentData)
        {
            if (currentData)
            {
                if ((fontToken.AllocateCommand % 2) == 0)
                {
                    fontToken.DetachAssembly();
                    currentData = false;
                }
            }

            var dy = fontToken.DetachAssembly();
            nextNode.QuoteOutline(0, dy);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Each dx, dy pair becomes one ReduceAssembly call. A single leftover operand is not drawn
        /// and is dropped by ChangeWindow.
        /// </summary>
        private void FindActivator(QueueDictionary fontToken, GraphicPath nextNode)
        {
            while (fontToken.AllocateCommand >= 2)
            {
                var dx = fontToken.DetachAssembly();
                var dy = fontToken.DetachAssembly();
                nextNode.ReduceAssembly(dx, dy);
            }
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Alternating single-axis lines that begin horizontal. An odd count spends its first
        /// operand on a horizontal line, then reads vertical and horizontal pairs. For example, 3
        /// operands draw horizontal, vertical, horizontal. An even count reads horizontal and
        /// vertical pairs.
        /// </summary>
        private void ListDomain(QueueDictionary fontToken, GraphicPath nextNode)
        {
            if (fontToken.AllocateCommand % 2 == 1)
            {
                var dx = fontToken.DetachAssembly();
                nextNode.ReduceAssembly(dx, 0);
                while (fontToken.AllocateCommand > 0)
                {
                    var dy = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(0, dy);

                    dx = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(dx, 0);
                }
            }
            else
            {
                while (fontToken.AllocateCommand > 0)
                {
                    var dx = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(dx, 0);

                    var dy = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(0, dy);
                }
            }
        }
        /// <summary>
        /// Mirror of ListDomain that begins vertical: an odd count spends its first operand on a
        /// vertical line, then reads horizontal and vertical pairs. An even count reads vertical
        /// and horizontal pairs.
        /// </summary>
        private void ConnectNetwork(QueueDictionary fontToken, GraphicPath nextNode)
        {
            if (fontToken.AllocateCommand % 2 == 1)
            {
                var dy = fontToken.DetachAssembly();
                nextNode.ReduceAssembly(0, dy);
                while (fontToken.AllocateCommand > 0)
                {
                    var dx = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(dx, 0);

                    dy = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(0, dy);
                }
            }
            else
            {
                while (fontToken.AllocateCommand > 0)
                {
                    var dy = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(0, dy);

                    var dx = fontToken.DetachAssembly();
                    nextNode.ReduceAssembly(dx, 0);
                }
            }
        }
        /// <summary>
        /// Every group of six operands becomes one curve call: three displacement pairs. Fewer than
        /// six leftover operands are dropped by ChangeWindow.
        /// </summary>
        private void UnregisterMenuItem(QueueDictionary fontToken, GraphicPath nextNode)
        {
            while (fontToken.AllocateCommand >= 6)
            {
                var dx1 = fontToken.DetachAssembly();
                var dy1 = fontToken.DetachAssembly();
                var dx2 = fontToken.DetachAssembly();
                var dy2 = fontToken.DetachAssembly();
                var dx3 = fontToken.DetachAssembly();
                var dy3 = fontToken.DetachAssembly();

                nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Curves are drawn while at least 8 operands remain, and the last pair becomes a line. For
        /// example, 8 operands give one curve and then a line from the remaining 2; 14 give two
        /// curves and then a line.
        /// </summary>
        private void UpdateDialog(QueueDictionary fontToken, GraphicPath nextNode)
        {
            while (fontToken.AllocateCommand >= 8)
            {
                var dx1 = fontToken.DetachAssembly();
                var dy1 = fontToken.DetachAssembly();
                var dx2 = fontToken.DetachAssembly();
                var dy2 = fontToken.DetachAssembly();
                var dx3 = fontToken.DetachAssembly();
                var dy3 = fontToken.DetachAssembly();

                nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            var dx = fontToken.DetachAssembly();
            var dy = fontToken.DetachAssembly();

            nextNode.ReduceAssembly(dx, dy);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Lines are drawn while at least 8 operands remain, and the last six become one curve. For
        /// example, 8 operands give one line and then a curve from the remaining 6.
        /// </summary>
        private void HideDeployment(QueueDictionary fontToken, GraphicPath nextNode)
        {
            while (fontToken.AllocateCommand >= 8)
            {
                var dx = fontToken.DetachAssembly();
                var dy = fontToken.DetachAssembly();

                nextNode.ReduceAssembly(dx, dy);
            }

            var dx1 = fontToken.DetachAssembly();
            var dy1 = fontToken.DetachAssembly();
            var dx2 = fontToken.DetachAssembly();
            var dy2 = fontToken.DetachAssembly();
            var dx3 = fontToken.DetachAssembly();
            var dy3 = fontToken.DetachAssembly();

            nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, dy3);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Groups of four make curves whose last horizontal displacement is 0. An odd count
        /// supplies a leading dx1 for the first curve only; after that dx1 is reset to 0. For
        /// example, 5 operands give (a, b, c, d, 0, e).
        /// </summary>
        private void QuoteOutline(QueueDictionary fontToken, GraphicPath nextNode)
        {
            double dx1 = 0;
            if (fontToken.AllocateCommand % 2 == 1)
            {
                dx1 = fontToken.DetachAssembly();
            }

            while (fontToken.AllocateCommand >= 4)
            {
                var dy1 = fontToken.DetachAssembly();
                var dx2 = fontToken.DetachAssembly();
                var dy2 = fontToken.DetachAssembly();
                var dy3 = fontToken.DetachAssembly();

                nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Mirror of QuoteOutline: an optional leading dy1 applies to the first curve only, and
        /// each curve's last vertical displacement is 0. The four group operands are read as dx1,
        /// dx2, dy2, dx3.
        /// </summary>
        private void QuoteAction(QueueDictionary fontToken, GraphicPath nextNode)
        {
            double dy1 = 0;
            if (fontToken.AllocateCommand % 2 == 1)
            {
                dy1 = fontToken.DetachAssembly();
            }

            while (fontToken.AllocateCommand >= 4)
            {
                var dx1 = fontToken.DetachAssembly();
                var dx2 = fontToken.DetachAssembly();
                var dy2 = fontToken.DetachAssembly();
                var dx3 = fontToken.DetachAssembly();

                nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Curves that alternate between starting vertical and starting horizontal. A count of 4 or
        /// 5 modulo 8 starts vertical; 0 or 1 modulo 8 starts horizontal. An extra fifth operand
        /// becomes the last curve's final perpendicular displacement. For example, 5 operands take
        /// one operand with ShowAspect and draw (0, a, b, c, d, e). Any other count draws nothing
        /// and the stack is cleared.
        /// </summary>
        private void ReduceAssembly(QueueDictionary fontToken, GraphicPath nextNode)
        {
            int count = fontToken.AllocateCommand;
            // C# remainder keeps the sign, so counts below 4 give negative values here and fall to
            // the else branch: count 0 gives 0 % 8 == 0, but its loop does not run.
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double last = 0;
                if (count == 5)
                {
                    last = fontToken.ShowAspect();
                }
                nextNode.ReplaceDirectory(0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), last);
                // Each pass draws a horizontal-start curve and then a vertical-start curve. The
                // AllocateCommand == 5 check, made after the first curve has taken its four
                // operands, picks up a trailing extra operand for the second curve.
                while (fontToken.AllocateCommand >= 8)
                {
                    nextNode.ReplaceDirectory(fontToken.DetachAssembly(), 0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), 0, fontToken.DetachAssembly());
                    last = fontToken.AllocateCommand == 5 ? fontToken.ShowAspect() : 0;
                    nextNode.ReplaceDirectory(0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), last);
                }
            }
            else
            {
                // Horizontal-start branch: for example, count 8 gives (a, 0, b, c, 0, d) and then
                // (0, e, f, g, h, 0).
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (fontToken.AllocateCommand >= 8)
                    {
                        nextNode.ReplaceDirectory(0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), 0);
                        double last = fontToken.AllocateCommand == 5 ? fontToken.ShowAspect() : 0;
                        nextNode.ReplaceDirectory(fontToken.DetachAssembly(), 0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), last, fontToken.DetachAssembly());
                    }
                }
            }
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Same layout as ReduceAssembly with the roles swapped: a count of 4 or 5 modulo 8 starts
        /// with a horizontal curve, and 0 or 1 modulo 8 starts vertical. Other counts draw nothing.
        /// </summary>
        private void UncheckTextFile(QueueDictionary fontToken, GraphicPath nextNode)
        {
            int count = fontToken.AllocateCommand;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double last = 0;
                if (count == 5)
                {
                    last = fontToken.ShowAspect();
                }
                nextNode.ReplaceDirectory(fontToken.DetachAssembly(), 0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), last, fontToken.DetachAssembly());
                while (fontToken.AllocateCommand >= 8)
                {
                    nextNode.ReplaceDirectory(0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), 0);
                    last = fontToken.AllocateCommand == 5 ? fontToken.ShowAspect() : 0;
                    nextNode.ReplaceDirectory(fontToken.DetachAssembly(), 0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), last, fontToken.DetachAssembly());
                }
            }
            else
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (fontToken.AllocateCommand >= 8)
                    {
                        nextNode.ReplaceDirectory(fontToken.DetachAssembly(), 0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), 0, fontToken.DetachAssembly());
                        double last = fontToken.AllocateCommand == 5 ? fontToken.ShowAspect() : 0;
                        nextNode.ReplaceDirectory(0, fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), fontToken.DetachAssembly(), last);
                    }
                }
            }
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Takes twelve operands and draws two six-value curves in order. Nothing here checks the
        /// operand count.
        /// </summary>
        private void ReplaceDirectory(QueueDictionary fontToken, GraphicPath nextNode)
        {
            double dx1 = fontToken.DetachAssembly();
            double dy1 = fontToken.DetachAssembly();
            double dx2 = fontToken.DetachAssembly();
            double dy2 = fontToken.DetachAssembly();
            double dx3 = fontToken.DetachAssembly();
            double dy3 = fontToken.DetachAssembly();
            nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = fontToken.DetachAssembly();
            dy1 = fontToken.DetachAssembly();
            dx2 = fontToken.DetachAssembly();
            dy2 = fontToken.DetachAssembly();
            dx3 = fontToken.DetachAssembly();
            dy3 = fontToken.DetachAssembly();
            nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, dy3);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Reads seven operands and draws two curves whose y values are all 0 except the shared
        /// middle rise. The second curve uses -dy2, so the pair ends at the starting height. For
        /// example, a dy2 of 30 rises 30 and then falls 30.
        /// </summary>
        private void DisposeEditor(QueueDictionary fontToken, GraphicPath nextNode)
        {
            double dx1 = fontToken.DetachAssembly();
            double dx2 = fontToken.DetachAssembly();
            double dy2 = fontToken.DetachAssembly();
            double dx3 = fontToken.DetachAssembly();
            double dx4 = fontToken.DetachAssembly();
            double dx5 = fontToken.DetachAssembly();
            double dx6 = fontToken.DetachAssembly();

            nextNode.ReplaceDirectory(dx1, 0, dx2, dy2, dx3, 0);
            nextNode.ReplaceDirectory(dx4, 0, dx5, -dy2, dx6, 0);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Ten displacements and one final operand. The sums of the first five points decide which
        /// axis the final operand belongs to.
        /// </summary>
        private void EditForm(QueueDictionary fontToken, GraphicPath nextNode)
        {
            double dx1 = fontToken.DetachAssembly();
            double dy1 = fontToken.DetachAssembly();
            double dx2 = fontToken.DetachAssembly();
            double dy2 = fontToken.DetachAssembly();
            double dx3 = fontToken.DetachAssembly();
            double dy3 = fontToken.DetachAssembly();
            double dx4 = fontToken.DetachAssembly();
            double dy4 = fontToken.DetachAssembly();
            double dx5 = fontToken.DetachAssembly();
            double dy5 = fontToken.DetachAssembly();

            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

            double last = fontToken.DetachAssembly();
            double dx6 = 0;
            double dy6 = 0;
            // The final operand goes on the axis with the larger total displacement of the first
            // five points; the other coordinate cancels that axis's total. For example, sums
            // dx = 100 and dy = 20 put it in dx6.
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = last;
                dy6 = -sumY;
            }
            else
            {
                dx6 = -sumX;
                dy6 = last;
            }

            nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, dy3);
            nextNode.ReplaceDirectory(dx4, dy4, dx5, dy5, dx6, dy6);
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Nine operands. The first curve ends with dy 0, and the second curve's last dy is -(dy1 +
        /// dy2 + dy5), which returns the path to its starting height. For example, dy1 = 10, dy2 =
        /// 5 and dy5 = -3 give -12.
        /// </summary>
        private void ToggleFunction(QueueDictionary fontToken, GraphicPath nextNode)
        {
            double dx1 = fontToken.DetachAssembly();
            double dy1 = fontToken.DetachAssembly();
            double dx2 = fontToken.DetachAssembly();
            double dy2 = fontToken.DetachAssembly();
            double dx3 = fontToken.DetachAssembly();
            double dx4 = fontToken.DetachAssembly();
            double dx5 = fontToken.DetachAssembly();
            double dy5 = fontToken.DetachAssembly();
            double dx6 = fontToken.DetachAssembly();

            nextNode.ReplaceDirectory(dx1, dy1, dx2, dy2, dx3, 0);
            nextNode.ReplaceDirectory(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            fontToken.ChangeWindow();
        }
        /// <summary>
        /// Draws the base program, then calls HideDeployment with the offsets, then resets the stem
        /// count to 0 and draws the accent program on the same path. The order is fixed: base
        /// first, accent second.
        /// </summary>
        private void QuoteProcess(int fontToken, QueueDictionary nextNode, ref int currentData, GraphicPath parentId)
        {
            byte[] accentData, baseData;
            double offsetX, offsetY;
            // The out values are, in order: accent bytes, base bytes, x offset and y offset.
            JoinQueue(nextNode, out accentData, out baseData, out offsetX, out offsetY);

            // Both programs must be present; if either lookup fails, nothing is drawn and the
            // stack is not cleared here.
            if (accentData != null && baseData != null && callDepth < MaxCallDepth)
            {
                callDepth++;
                try
                {
                    AllocateCommand(baseData, fontToken, nextNode, ref currentData, parentId);
                    parentId.HideDeployment(offsetX, offsetY);
                    currentData = 0;

                    AllocateCommand(accentData, fontToken, nextNode, ref currentData, parentId);
                }
                finally
                {
                    callDepth--;
                }
            }
        }
        /// <summary>
        /// Needs at least four operands. Extra leading operands are read off and discarded until
        /// four remain; those four are the x offset, the y offset, the base code and the accent
        /// code, in that order. With fewer than four, both byte outputs stay null and the offsets
        /// stay 0.
        /// </summary>
        private void JoinQueue(QueueDictionary fontToken, out byte[] nextNode, out byte[] currentData, out double parentId, out double syncObjectCache)
        {
            int accentCode = 0;
            int baseCode = 0;
            nextNode = currentData = null;
            parentId = syncObjectCache = 0;

            if (fontToken.AllocateCommand >= 4)
            {
                while (fontToken.AllocateCommand >= 5)
                {
                    fontToken.DetachAssembly();
                }

                parentId = fontToken.DetachAssembly();
                syncObjectCache = fontToken.DetachAssembly();

                baseCode = (int)fontToken.DetachAssembly();
                accentCode = (int)fontToken.DetachAssembly();

                // Each code is translated by SearchVector into a glyph index before CheckGroup
                // fetches that glyph's program bytes.
                accentCode = this.nextNode.SearchVector(accentCode);
                nextNode = this.nextNode.CheckGroup(accentCode);

                baseCode = this.nextNode.SearchVector(baseCode);
                currentData = this.nextNode.CheckGroup(baseCode);
            }
        }
        /// <summary>
        /// Operator 10: ShowAspect supplies the subroutine index, and DetachEmulator resolves it
        /// together with the context passed down from ShowSymbol.
        /// </summary>
        private void InsertFunction(int fontToken, QueueDictionary nextNode, ref int currentData, GraphicPath parentId)
        {
            int index = (int)nextNode.ShowAspect();
            byte[] data = this.nextNode.DetachEmulator(fontToken, index, true);
            // A missing subroutine and the depth limit are handled the same way: the call is
            // silently skipped.
            if (data != null && callDepth < MaxCallDepth)
            {
                callDepth++;
                try
                {
                    AllocateCommand(data, fontToken, nextNode, ref currentData, parentId);
                }
                finally
                {
                    callDepth--;
                }
            }
        }
        /// <summary>
        /// Operator 29: like InsertFunction, but the index is resolved with PrintLine, which does
        /// not take the ShowSymbol context.
        /// </summary>
        private void ProcessEmulator(int fontToken, QueueDictionary nextNode, ref int currentData, GraphicPath parentId)
        {
            int index = (int)nextNode.ShowAspect();
            byte[] data = this.nextNode.PrintLine(index, true);
            if (data != null && callDepth < MaxCallDepth)
            {
                callDepth++;
                try
                {
                    AllocateCommand(data, fontToken, nextNode, ref currentData, parentId);
                }
                finally
                {
                    callDepth--;
                }
            }
        }
        /// <summary>
        /// Puts 1 on the stack when both operands are non-zero and 0 otherwise.
        /// </summary>
        private void LoadMenu(QueueDictionary fontToken)
        {
            var first = fontToken.ShowAspect();
            var second = fontToken.ShowAspect();
            if (second != 0 && first != 0)
                fontToken.UncheckDisk(1);
            else
                fontToken.UncheckDisk(0);
        }
        /// <summary>
        /// Puts 1 on the stack when either operand is non-zero and 0 only when both are zero.
        /// </summary>
        private void ExtractToolbar(QueueDictionary fontToken)
        {
            var first = fontToken.ShowAspect();
            var second = fontToken.ShowAspect();
            if (second != 0 || first != 0)
                fontToken.UncheckDisk(1);
            else
                fontToken.UncheckDisk(0);
        }
        /// <summary>
        /// Logical negation: puts 1 on the stack for a zero operand and 0 for any other value.
        /// </summary>
        private void DeleteDomain(QueueDictionary fontToken)
        {
            var first = fontToken.ShowAspect();
            if (first != 0)
                fontToken.UncheckDisk(0);
            else
                fontToken.UncheckDisk(1);
        }
        /// <summary>
        /// Puts 1 on the stack when the two operands compare exactly equal as doubles and 0
        /// otherwise.
        /// </summary>
        private void EditOptions(QueueDictionary fontToken)
        {
            var first = fontToken.ShowAspect();
            var second = fontToken.ShowAspect();
            if (second == first)
                fontToken.UncheckDisk(1);
            else
                fontToken.UncheckDisk(0);
        }
        /// <summary>
        /// Selection: reads four values and keeps fourth when second &lt;= first, otherwise third.
        /// For example, first 3, second 2, third 10, fourth 20 keeps 20.
        /// </summary>
        private void TestActivity(QueueDictionary fontToken)
        {
            var first = fontToken.ShowAspect();
            var second = fontToken.ShowAspect();
            var third = fontToken.ShowAspect();
            var fourth = fontToken.ShowAspect();
            if (second <= first)
                fontToken.UncheckDisk(fourth);
            else
                fontToken.UncheckDisk(third);
        }
        /// <summary>
        /// Stores a value into currentData. An index outside 0 to 63 is ignored after both operands
        /// have already been read, so they are still consumed.
        /// </summary>
        private void EnableActivity(QueueDictionary fontToken)
        {
            int index = (int)fontToken.ShowAspect();
            double value = fontToken.ShowAspect();
            if ((index >= 0) && (index < currentData.Length))
            {
                currentData[index] = value;
            }
        }
        /// <summary>
        /// Loads a stored value back onto the stack. An index outside 0 to 63 consumes the index
        /// and puts nothing back.
        /// </summary>
        private void GenerateProject(QueueDictionary fontToken)
        {
            int index = (int)fontToken.ShowAspect();
            if ((index >= 0) && (index < currentData.Length))
            {
                fontToken.UncheckDisk(currentData[index]);
            }
        }
        /// <summary>
        /// Puts the absolute value of one operand back on the stack.
        /// </summary>
        private void HidePackage(QueueDictionary fontToken)
        {
            double a = fontToken.ShowAspect();
            fontToken.UncheckDisk(Math.Abs(a));
        }
        /// <summary>
        /// Puts the sum of two operands back on the stack.
        /// </summary>
        private void SplitFile(QueueDictionary fontToken)
        {
            double first = fontToken.ShowAspect();
            double second = fontToken.ShowAspect();
            fontToken.UncheckDisk(second + first);
        }
        /// <summary>
        /// Puts second minus first on the stack, where first is the value ShowAspect returned
        /// first.
        /// </summary>
        private void PublishStream(QueueDictionary fontToken)
        {
            double first = fontToken.ShowAspect();
            double second = fontToken.ShowAspect();
            fontToken.UncheckDisk(second - first);
        }
        /// <summary>
        /// Puts second divided by first on the stack; a zero divisor puts 0 on the stack instead of
        /// a division result.
        /// </summary>
        private void EditSelection(QueueDictionary fontToken)
        {
            double first = fontToken.ShowAspect();
            double second = fontToken.ShowAspect();
            if (first == 0)
            {
                fontToken.UncheckDisk(0);
                return;
            }
            fontToken.UncheckDisk(second / first);
        }
        /// <summary>
        /// Puts the negated operand back on the stack.
        /// </summary>
        private void BatchBuildAssembly(QueueDictionary fontToken)
        {
            double first = fontToken.ShowAspect();
            fontToken.UncheckDisk(-first);
        }
        /// <summary>
        /// Puts a pseudo-random value on the stack. It is narrowed to float, and an exact 0 becomes
        /// 1, so the value is never 0. A new Random is created on each call.
        /// </summary>
        private void CloseSelection(QueueDictionary fontToken)
        {
            double result = (float)new Random().NextDouble();
            if (result == 0)
            {
                result = 1;
            }
            fontToken.UncheckDisk(result);
        }
        /// <summary>
        /// Puts the product of two operands back on the stack.
        /// </summary>
        private void IncreaseDrive(QueueDictionary fontToken)
        {
            double first = fontToken.ShowAspect();
            double second = fontToken.ShowAspect();
            fontToken.UncheckDisk(second * first);
        }
        /// <summary>
        /// Square root with negative input clamped to 0, so -4 gives 0; the result is narrowed to
        /// float.
        /// </summary>
        private void UnregisterStream(QueueDictionary fontToken)
        {
            double a = fontToken.ShowAspect();
            if (a < 0)
            {
                a = 0;
            }
            fontToken.UncheckDisk((float)Math.Sqrt(a));
        }
        /// <summary>
        /// Removes one operand and discards it.
        /// </summary>
        private void ResolveFunction(QueueDictionary fontToken)
        {
            fontToken.ShowAspect();
        }
        /// <summary>
        /// Reads two operands and puts them back in the order they were read, so the value that
        /// came out first goes back first.
        /// </summary>
        private void ResolveSolution(QueueDictionary fontToken)
        {
            double first = fontToken.ShowAspect();
            double second = fontToken.ShowAspect();

            fontToken.UncheckDisk(first);
            fontToken.UncheckDisk(second);
        }
        /// <summary>
        /// Copies an entry counted from the end of the stack: index 0 copies the last entry. An
        /// index that is negative or not below the count is treated as 0.
        /// </summary>
        private void CheckPackage(QueueDictionary fontToken)
        {
            int i = (int)fontToken.ShowAspect();
            if (i < 0 || i >= fontToken.AllocateCommand)
            {
                i = 0;
            }
            fontToken.UncheckDisk(fontToken[fontToken.AllocateCommand - i - 1]);
        }
        /// <summary>
        /// Reads i and then j, and passes them to FormatTreeNode as (j, i); a j of zero or less
        /// only removes the two operands.
        /// </summary>
        private void CloneMenuItem(QueueDictionary fontToken)
        {
            int i = (int)fontToken.ShowAspect();
            int j = (int)fontToken.ShowAspect();
            if (j > 0)
            {
                fontToken.FormatTreeNode(j, i);
            }
        }
        /// <summary>
        /// Puts back on the stack whatever value ConnectNode on the stack returns.
        /// </summary>
        private void DisablePath(QueueDictionary fontToken)
        {
            fontToken.UncheckDisk(fontToken.ConnectNode());
        }
    }
}
