/*
 * Turns Type 2 (CFF) charstrings into glyph outlines. CopyEmulator resolves a glyph code through
 * the ViewSerializer, fetches its charstring and font dictionary index, and passes the bytes to
 * FormatReference. FormatReference decodes operands onto an XmlFileService operand stack and sends
 * operators to helpers. Those helpers draw on an ExtensibleGraphicPath, count stem hints, do stack
 * arithmetic, or recurse into a subroutine or an accent glyph. Once interpretation finishes, the
 * path receives the chosen font matrix and its result is stored in the returned GlyphDefinition.
 * subroutineDepth, composingAccent and the put/get storage live on the instance, so every call on
 * one instance shares them.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    class XmlFileType
    {
        private byte[] previousMessage;
        /// <summary>
        /// Font source for charstrings, subroutines, glyph-code mapping and matrices. Inside the
        /// helpers the name wrapperInitialized is usually a parameter (a hint count, font
        /// dictionary index or path), so this field is reached as this.wrapperInitialized there.
        /// </summary>
        private ViewSerializer wrapperInitialized;
        /// <summary>
        /// Storage for the put and get escapes (20 and 21), with 64 slots; indices outside 0 to 63
        /// are ignored. It is never reset, so stored values persist from one glyph to the next on
        /// the same instance.
        /// </summary>
        private double[] fontCollection;
        /// <summary>
        /// Limits nesting of callsubr and callgsubr: a call is skipped once ten are already active,
        /// which keeps a subroutine that calls itself from recursing without end.
        /// </summary>
        private const int MaxSubroutineDepth = 10;
        /// <summary>
        /// Number of subroutine calls currently active; it is raised before each nested
        /// FormatReference and lowered in a finally after it.
        /// </summary>
        private int subroutineDepth;
        /// <summary>
        /// Set while an endchar accent composition runs, so an endchar inside either component
        /// glyph cannot start a second composition.
        /// </summary>
        private bool composingAccent;

        /// <summary>
        /// The parameter named previousMessage is the ViewSerializer, not the byte array field of
        /// the same name.
        /// </summary>
        internal XmlFileType(ViewSerializer previousMessage)
        {
            wrapperInitialized = previousMessage;
            this.previousMessage = new byte[32];
            fontCollection = new double[64];
        }

        /// <summary>
        /// Builds the outline for one glyph code. The code is checked and possibly remapped, and
        /// its charstring is interpreted onto the supplied path after ClearStub is called on it.
        /// The path is then given the font transform, and its DisposeMethod result is added to the
        /// glyph. An unknown code, a missing charstring or any exception during interpretation
        /// yields a GlyphDefinition with nothing added.
        /// </summary>
        internal GlyphDefinition CopyEmulator(int previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            bool hasGlyph;
            // When ConnectServer.lastOutput is not 0xFFFF and FindStore has a fontCollection, the
            // code goes through FindStore.FormatReference. Code 0 is kept as it is, and any other
            // code that maps to 0 counts as absent. Otherwise the code is only checked against
            // FormatOptions.
            if (this.wrapperInitialized.ConnectServer.lastOutput != 0xFFFF && this.wrapperInitialized.FindStore.fontCollection != null)
            {
                // The assignment inside the condition overwrites previousMessage with the mapped
                // value, so the charstring and font dictionary lookups below use the mapped code.
                hasGlyph = previousMessage == 0 ||
                    (previousMessage = this.wrapperInitialized.FindStore.FormatReference((ushort)previousMessage)) != 0;
            }
            else
            {
                hasGlyph = previousMessage < this.wrapperInitialized.FormatOptions;
            }
            if (hasGlyph)
            {
                byte[] charString = this.wrapperInitialized.UnregisterResource(previousMessage);
                if (charString != null)
                {
                    // Passed down through FormatReference to callsubr, where it is handed to
                    // FindIcon together with the subroutine number.
                    int fontDictIndex = this.wrapperInitialized.OpenView(previousMessage);
                    // Stem hint count, shared by ref through every nested call; hintmask and
                    // cntrmask use it to work out how many mask bytes to skip.
                    int hintCount = 0;
                    XmlFileService reader = new XmlFileService();
                    wrapperInitialized.ClearStub();
                    // The empty catch swallows any exception from interpretation. That includes an
                    // IndexOutOfRangeException from a charstring that ends partway through an
                    // operand or an escape. The glyph is then returned with no path entry.
                    try
                    {
                        FormatReference(charString, fontDictIndex, reader, ref hintCount, wrapperInitialized);
                        // Starts from the top-level matrix. If AddCommand has a first entry with
                        // its own matrix, that matrix is multiplied onto a new PdfMatrix built
                        // from the top-level one when nextSyncObject is set; otherwise it is used
                        // in its place.
                        PdfMatrix fontMatrix = this.wrapperInitialized.ConnectServer.generatorCollection;
                        if (this.wrapperInitialized.AddCommand != null && this.wrapperInitialized.AddCommand.Count > 0)
                        {
                            XmlFileManager matrixLocator = this.wrapperInitialized.AddCommand[0];
                            if (matrixLocator != null && matrixLocator.generatorCollection != null)
                            {
                                if (this.wrapperInitialized.ConnectServer.nextSyncObject)
                                {
                                    fontMatrix = new PdfMatrix(fontMatrix);
                                    fontMatrix.Multiply(matrixLocator.generatorCollection);
                                }
                                else
                                {
                                    fontMatrix = matrixLocator.generatorCollection;
                                }
                            }
                        }
                        PdfMatrix transform = new PdfMatrix(fontMatrix);
                        wrapperInitialized.BuildSelection(transform);
                        glyph.RebuildEmulator.Add(wrapperInitialized.DisposeMethod());
                    }
                    catch
                    {
                    }
                }
            }
            return glyph;
        }

        /// <summary>
        /// Interprets one charstring byte array. Operand bytes push numbers onto the fontCollection
        /// stack, and operator bytes go to helpers. The index i is advanced past every extra byte
        /// an operand or operator uses. Drawing helpers read operands with BuildSelection in the
        /// order they were pushed, while arithmetic helpers take them with RemoveContext from the
        /// top. A subroutine ends when its bytes run out.
        /// </summary>
        private void FormatReference(byte[] previousMessage, int wrapperInitialized, XmlFileService fontCollection, ref int handlerDisposed, ExtensibleGraphicPath windowCollection)
        {
            // Every call starts with widthPending true, including each subroutine and accent pass.
            // It turns false only when an operator finds the extra leading width operand and
            // discards it.
            bool widthPending = true;
            int opCode = 0;
            double operand = 0.0;
            for (int i = 0; i < previousMessage.Length; i++)
            {
                opCode = previousMessage[i];
                if (opCode >= 32 && opCode <= 246)
                {
                    // Single-byte integer: byte 139 gives 0, 32 gives -107 and 246 gives 107.
                    operand = opCode - 139;
                    fontCollection.UnregisterPartition(operand);
                }
                else if (opCode >= 247 && opCode <= 250)
                {
                    int nextByte = previousMessage[i + 1];
                    // Two-byte positive integer in 108..1131. Bytes 247,0 give 108, and bytes
                    // 250,255 give 3*256 + 255 + 108 = 1131.
                    operand = (opCode - 247) * 256 + nextByte + 108;
                    fontCollection.UnregisterPartition(operand);
                    i++;
                }
                else if (opCode >= 251 && opCode <= 254)
                {
                    int nextByte = previousMessage[i + 1];
                    // Negative mirror of the previous range: bytes 251,0 give -108 and bytes
                    // 254,255 give -1131.
                    operand = -(opCode - 251) * 256 - nextByte - 108;
                    fontCollection.UnregisterPartition(operand);
                    i++;
                }
                else if (opCode == 2 || opCode == 9 || opCode == 11 || opCode == 13 || opCode == 15 || opCode == 16 || opCode == 17)
                {
                    // Opcode 11 (return) and the other listed bytes leave the stack untouched.
                    // Return needs no action because the recursive FormatReference ends when its
                    // byte array does.
                    continue;
                }
                else if (opCode == 255)
                {
                    // 16.16 fixed point: a signed 16-bit integer part plus a 16-bit fraction over
                    // 65536. For example, bytes 0x00 0x01 0x80 0x00 give 1 + 32768/65536 = 1.5;
                    // the four data bytes are then skipped.
                    short integerPart = (short)((previousMessage[i + 1] << 8) + previousMessage[i + 2]);
                    int fraction = (previousMessage[i + 3] << 8) + previousMessage[i + 4];
                    operand = integerPart + fraction / 65536.0f;
                    fontCollection.UnregisterPartition(operand);
                    i += 4;
                }
                else if (opCode == 28)
                {
                    // Signed 16-bit integer from the next two bytes; 0xFF 0xFE gives -2.
                    operand = (short)((previousMessage[i + 1] << 8) + previousMessage[i + 2]);
                    fontCollection.UnregisterPartition(operand);
                    i += 2;
                }
                else if (opCode == 1)
                {
                    // hstem; opcode 18 (hstemhm) takes the same route, and vstem (3) and vstemhm
                    // (23) both go to RebuildXmlFile.
                    UnregisterPartition(fontCollection, ref handlerDisposed, ref widthPending);
                }
                else if (opCode == 3)
                {
                    RebuildXmlFile(fontCollection, ref handlerDisposed, ref widthPending);
                }
                else if (opCode == 4)
                {
                    // vmoveto, rmoveto (21) and hmoveto (22) each receive widthPending by ref, so
                    // whichever one meets a leading width strips it.
                    TestEditor(fontCollection, windowCollection, ref widthPending);
                }
                else if (opCode == 5)
                {
                    BatchBuildWindow(fontCollection, windowCollection);
                }
                else if (opCode == 6)
                {
                    ClearStub(fontCollection, windowCollection);
                }
                else if (opCode == 7)
                {
                    InsertDisk(fontCollection, windowCollection);
                }
                else if (opCode == 8)
                {
                    ListMethod(fontCollection, windowCollection);
                }
                else if (opCode == 10)
                {
                    // callsubr; callgsubr (29) goes to AllocatePartition instead, which does not
                    // pass the font dictionary index to its lookup.
                    DisposeMethod(wrapperInitialized, fontCollection, ref handlerDisposed, windowCollection);
                }
                else if (opCode == 12)
                {
                    // Escape: the next byte selects the operator. Selectors not listed do nothing,
                    // and the i++ after the switch skips the selector byte in every case.
                    switch (previousMessage[i + 1])
                    {
                        case 3:
                            BatchBuildDialog(fontCollection);
                            break;
                        case 4:
                            OpenBuilder(fontCollection);
                            break;
                        case 5:
                            SearchDisk(fontCollection);
                            break;
                        case 9:
                            IncreaseAssistant(fontCollection);
                            break;
                        case 10:
                            FindActivity(fontCollection);
                            break;
                        case 11:
                            CheckView(fontCollection);
                            break;
                        case 12:
                            ProcessRegistry(fontCollection);
                            break;
                        case 14:
                            OrderDisk(fontCollection);
                            break;
                        case 15:
                            DeployEmulator(fontCollection);
                            break;
                        case 18:
                            RebuildPartition(fontCollection);
                            break;
                        case 20:
                            OrderBitmap(fontCollection);
                            break;
                        case 21:
                            UpdateFunction(fontCollection);
                            break;
                        case 22:
                            RegisterDeployment(fontCollection);
                            break;
                        case 23:
                            RegisterComponent(fontCollection);
                            break;
                        case 24:
                            SplitDrive(fontCollection);
                            break;
                        case 26:
                            PublishComponent(fontCollection);
                            break;
                        case 27:
                            OrderResource(fontCollection);
                            break;
                        case 28:
                            ConnectVector(fontCollection);
                            break;
                        case 29:
                            OpenDomain(fontCollection);
                            break;
                        case 30:
                            CloseDisk(fontCollection);
                            break;
                        case 34:
                            CloseMemory(fontCollection, windowCollection);
                            break;
                        case 35:
                            UnregisterEmulator(fontCollection, windowCollection);
                            break;
                        case 36:
                            ExitContext(fontCollection, windowCollection);
                            break;
                        case 37:
                            ClearToolbox(fontCollection, windowCollection);
                            break;
                    }
                    i++;
                }
                else if (opCode == 14)
                {
                    // endchar: it composes an accent glyph only when at least four operands
                    // remain. The loop still carries on with any bytes that follow it.
                    HideMethod(wrapperInitialized, fontCollection, ref handlerDisposed, windowCollection);
                }
                else if (opCode == 18)
                {
                    UnregisterPartition(fontCollection, ref handlerDisposed, ref widthPending);
                }
                else if (opCode == 19)
                {
                    // The mask bytes for hintmask (19) and cntrmask (20) follow the opcode inline.
                    // Adding the returned count to i skips them so they are not read as operators.
                    i += RemoveContext(fontCollection, ref handlerDisposed, ref widthPending);
                }
                else if (opCode == 20)
                {
                    i += BuildSelection(fontCollection, ref handlerDisposed, ref widthPending);
                }
                else if (opCode == 21)
                {
                    QuoteRegistry(fontCollection, windowCollection, ref widthPending);
                }
                else if (opCode == 22)
                {
                    UncheckConfig(fontCollection, windowCollection, ref widthPending);
                }
                else if (opCode == 23)
                {
                    RebuildXmlFile(fontCollection, ref handlerDisposed, ref widthPending);
                }
                else if (opCode == 24)
                {
                    ViewVector(fontCollection, windowCollection);
                }
                else if (opCode == 25)
                {
                    GenerateDeployment(fontCollection, windowCollection);
                }
                else if (opCode == 26)
                {
                    IncreaseSymbol(fontCollection, windowCollection);
                }
                else if (opCode == 27)
                {
                    SaveToolbox(fontCollection, windowCollection);
                }
                else if (opCode == 29)
                {
                    AllocatePartition(wrapperInitialized, fontCollection, ref handlerDisposed, windowCollection);
                }
                else if (opCode == 30)
                {
                    EditDialog(fontCollection, windowCollection);
                }
                else if (opCode == 31)
                {
                    ToggleRegistry(fontCollection, windowCollection);
                }
            }
        }

        /// <summary>
        /// Handles hstem and hstemhm. If the width is still pending and the count is odd, the
        /// bottom operand is the width and is discarded. Each remaining pair is one stem and adds 1
        /// to the hint count; the stem values themselves are not kept. For example, 5 operands with
        /// the width pending give a dropped width and two stems.
        /// </summary>
        private void UnregisterPartition(XmlFileService previousMessage, ref int wrapperInitialized, ref bool fontCollection)
        {
            if (fontCollection && previousMessage.FormatReference % 2 == 1)
            {
                previousMessage.BuildSelection();
                fontCollection = false;
            }
            while (previousMessage.FormatReference > 0)
            {
                wrapperInitialized++;
                previousMessage.RemoveContext();
                previousMessage.RemoveContext();
            }
        }

        /// <summary>
        /// Counts stems like UnregisterPartition, but tests for the width inside the loop. The two
        /// hint mask handlers also call it for vertical stems that come right before a mask without
        /// an explicit vstem operator.
        /// </summary>
        private void RebuildXmlFile(XmlFileService previousMessage, ref int wrapperInitialized, ref bool fontCollection)
        {
            while (previousMessage.FormatReference > 0)
            {
                if (fontCollection && previousMessage.FormatReference % 2 == 1)
                {
                    previousMessage.BuildSelection();
                    fontCollection = false;
                }
                else
                {
                    wrapperInitialized++;
                    previousMessage.RemoveContext();
                    previousMessage.RemoveContext();
                }
            }
        }

        /// <summary>
        /// hintmask: leftover operands are counted as stems first. The mask length is then (hints -
        /// 1) / 8 + 1 bytes: 9 hints give 8/8 + 1 = 2 bytes, and 8 hints give 1. With no hints the
        /// result is 0, so nothing is skipped. The stack is cleared afterwards.
        /// </summary>
        private int RemoveContext(XmlFileService previousMessage, ref int wrapperInitialized, ref bool fontCollection)
        {
            int byteCount = 0;
            if (previousMessage.FormatReference > 0)
            {
                RebuildXmlFile(previousMessage, ref wrapperInitialized, ref fontCollection);
            }
            if (wrapperInitialized > 0)
                byteCount = (wrapperInitialized - 1) / 8 + 1;
            previousMessage.QuoteRegistry();

            return byteCount;
        }

        /// <summary>
        /// cntrmask: sized the same way as hintmask, because both mask lengths follow the running
        /// stem count.
        /// </summary>
        private int BuildSelection(XmlFileService previousMessage, ref int wrapperInitialized, ref bool fontCollection)
        {
            int byteCount = 0;
            if (previousMessage.FormatReference > 0)
            {
                RebuildXmlFile(previousMessage, ref wrapperInitialized, ref fontCollection);
            }
            if (wrapperInitialized > 0)
                byteCount = (wrapperInitialized - 1) / 8 + 1;
            previousMessage.QuoteRegistry();
            return byteCount;
        }

        /// <summary>
        /// rmoveto takes two operands, so an odd count while the width is pending means the first
        /// operand is the width; it is read and thrown away. The next two values become dx and dy
        /// for EditDialog, and then the stack is cleared.
        /// </summary>
        private void QuoteRegistry(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized, ref bool fontCollection)
        {
            if (fontCollection)
            {
                if (previousMessage.FormatReference % 2 == 1)
                {
                    previousMessage.BuildSelection();
                    fontCollection = false;
                }
            }
            double dx = previousMessage.BuildSelection();
            double dy = previousMessage.BuildSelection();
            wrapperInitialized.EditDialog(dx, dy);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// hmoveto takes one operand, so the width is present when the count is even. For example,
        /// with 2 operands the first is the width and the second is dx.
        /// </summary>
        private void UncheckConfig(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized, ref bool fontCollection)
        {
            if (fontCollection)
            {
                if (previousMessage.FormatReference % 2 == 0)
                {
                    previousMessage.BuildSelection();
                    fontCollection = false;
                }
            }
            double dx = previousMessage.BuildSelection();
            wrapperInitialized.EditDialog(dx, 0);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// vmoveto: an even count while the width is pending drops the first operand, and the next
        /// value is dy.
        /// </summary>
        private void TestEditor(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized, ref bool fontCollection)
        {
            if (fontCollection && previousMessage.FormatReference % 2 == 0)
            {
                previousMessage.BuildSelection();
                fontCollection = false;
            }
            double dy = previousMessage.BuildSelection();
            wrapperInitialized.EditDialog(0, dy);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// rlineto: each pair of deltas becomes one UnregisterEmulator line; an odd leftover value
        /// goes with the stack clear.
        /// </summary>
        private void BatchBuildWindow(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            while (previousMessage.FormatReference >= 2)
            {
                double dx = previousMessage.BuildSelection();
                double dy = previousMessage.BuildSelection();
                wrapperInitialized.UnregisterEmulator(dx, dy);
            }
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// hlineto: lines alternate horizontal and vertical, starting horizontal. An odd count puts
        /// the first value on its own horizontal line and reads the rest as vertical-horizontal
        /// pairs. An even count is read as horizontal-vertical pairs. For 10 20 30 the moves are dx
        /// 10, dy 20, dx 30.
        /// </summary>
        private void ClearStub(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            if (previousMessage.FormatReference % 2 == 1)
            {
                double dx = previousMessage.BuildSelection();
                wrapperInitialized.UnregisterEmulator(dx, 0);
                double dy;
                while (previousMessage.FormatReference > 0)
                {
                    dy = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(0, dy);
                    dx = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(dx, 0);
                }
            }
            else
            {
                while (previousMessage.FormatReference > 0)
                {
                    double dx = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(dx, 0);
                    double dy = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(0, dy);
                }
            }
        }

        /// <summary>
        /// vlineto: the same alternation as hlineto, starting vertical; for 10 20 30 the moves are
        /// dy 10, dx 20, dy 30.
        /// </summary>
        private void InsertDisk(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            if (previousMessage.FormatReference % 2 == 1)
            {
                double dy = previousMessage.BuildSelection();
                wrapperInitialized.UnregisterEmulator(0, dy);
                double dx;
                while (previousMessage.FormatReference > 0)
                {
                    dx = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(dx, 0);
                    dy = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(0, dy);
                }
            }
            else
            {
                while (previousMessage.FormatReference > 0)
                {
                    double dy = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(0, dy);
                    double dx = previousMessage.BuildSelection();
                    wrapperInitialized.UnregisterEmulator(dx, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: every six values form one relative curve for HideMethod; fewer than six
        /// leftover values are cleared unused.
        /// </summary>
        private void ListMethod(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            while (previousMessage.FormatReference >= 6)
            {
                double dx1 = previousMessage.BuildSelection();
                double dy1 = previousMessage.BuildSelection();
                double dx2 = previousMessage.BuildSelection();
                double dy2 = previousMessage.BuildSelection();
                double dx3 = previousMessage.BuildSelection();
                double dy3 = previousMessage.BuildSelection();
                wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// rcurveline: curves are drawn while at least eight values remain, which leaves two for
        /// the closing line. With 14 values: a curve (8 left), a curve (2 left), then the line.
        /// </summary>
        private void ViewVector(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            while (previousMessage.FormatReference >= 8)
            {
                double dx1 = previousMessage.BuildSelection();
                double dy1 = previousMessage.BuildSelection();
                double dx2 = previousMessage.BuildSelection();
                double dy2 = previousMessage.BuildSelection();
                double dx3 = previousMessage.BuildSelection();
                double dy3 = previousMessage.BuildSelection();
                wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx = previousMessage.BuildSelection();
            double dy = previousMessage.BuildSelection();
            wrapperInitialized.UnregisterEmulator(dx, dy);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// rlinecurve: lines are drawn while at least eight values remain, and the last six form a
        /// curve. With 10 values: a line (8 left), a line (6 left), then the curve.
        /// </summary>
        private void GenerateDeployment(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            while (previousMessage.FormatReference >= 8)
            {
                double dx = previousMessage.BuildSelection();
                double dy = previousMessage.BuildSelection();
                wrapperInitialized.UnregisterEmulator(dx, dy);
            }
            double dx1 = previousMessage.BuildSelection();
            double dy1 = previousMessage.BuildSelection();
            double dx2 = previousMessage.BuildSelection();
            double dy2 = previousMessage.BuildSelection();
            double dx3 = previousMessage.BuildSelection();
            double dy3 = previousMessage.BuildSelection();
            wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// vvcurveto: each curve starts and ends vertical, taking dya, dxb, dyb and dyc, with the
        /// last curve's dx fixed at 0. An odd count supplies an extra leading dx1, which is used on
        /// the first curve only and reset to 0 after it.
        /// </summary>
        private void IncreaseSymbol(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            double firstDelta = 0.0;
            if (previousMessage.FormatReference % 2 == 1)
            {
                firstDelta = previousMessage.BuildSelection();
            }
            while (previousMessage.FormatReference >= 4)
            {
                double dya = previousMessage.BuildSelection();
                double dxb = previousMessage.BuildSelection();
                double dyb = previousMessage.BuildSelection();
                double dyc = previousMessage.BuildSelection();
                wrapperInitialized.HideMethod(firstDelta, dya, dxb, dyb, 0, dyc);
                firstDelta = 0.0;
            }
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// hhcurveto: curves start and end horizontal, and the last curve's dy is fixed at 0. An
        /// odd count supplies an extra leading dy1 for the first curve only.
        /// </summary>
        private void SaveToolbox(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            double firstDelta = 0.0;
            if (previousMessage.FormatReference % 2 == 1)
            {
                firstDelta = previousMessage.BuildSelection();
            }
            while (previousMessage.FormatReference >= 4)
            {
                double dxa = previousMessage.BuildSelection();
                double dxb = previousMessage.BuildSelection();
                double dyb = previousMessage.BuildSelection();
                double dxc = previousMessage.BuildSelection();
                wrapperInitialized.HideMethod(dxa, firstDelta, dxb, dyb, dxc, 0);
                firstDelta = 0.0;
            }
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// vhcurveto: four values per curve, alternating between starting vertical and starting
        /// horizontal. A fifth value fills the final curve's otherwise zero end delta. Counts of 4
        /// + 8k or 5 + 8k draw one vertical-start curve, then horizontal/vertical pairs. Counts of
        /// 8k or 8k + 1 draw vertical/horizontal pairs only. Other counts draw nothing and just
        /// clear the stack.
        /// </summary>
        private void EditDialog(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            int argCount = previousMessage.FormatReference;
            if ((argCount - 4) % 8 == 0 || (argCount - 4) % 8 == 1)
            {
                double lastDelta = 0.0;
                // Only a total of exactly 5 ends on this first curve. The fifth value is popped
                // from the top before the other four are read, so a b c d e gives the curve 0, a,
                // b, c, d, e.
                if (argCount == 5)
                {
                    lastDelta = previousMessage.RemoveContext();
                }
                double d1 = previousMessage.BuildSelection();
                double d2 = previousMessage.BuildSelection();
                double d3 = previousMessage.BuildSelection();
                double d4 = previousMessage.BuildSelection();
                wrapperInitialized.HideMethod(0, d1, d2, d3, d4, lastDelta);

                while (previousMessage.FormatReference >= 8)
                {
                    double d5 = previousMessage.BuildSelection();
                    double d6 = previousMessage.BuildSelection();
                    double d7 = previousMessage.BuildSelection();
                    double d8 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(d5, 0, d6, d7, 0, d8);
                    // The fifth value is taken only when exactly five remain, which happens on the
                    // final curve of a 5 + 8k count. For 13 values: the first curve (9 left), a
                    // horizontal curve (5 left), then this pop and the last curve.
                    lastDelta = (previousMessage.FormatReference == 5) ? previousMessage.RemoveContext() : 0;
                    double d9 = previousMessage.BuildSelection();
                    double d10 = previousMessage.BuildSelection();
                    double d11 = previousMessage.BuildSelection();
                    double d12 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(0, d9, d10, d11, d12, lastDelta);
                }

            }
            else if (argCount % 8 == 0 || argCount % 8 == 1)
            {

                while (previousMessage.FormatReference >= 8)
                {
                    double d1 = previousMessage.BuildSelection();
                    double d2 = previousMessage.BuildSelection();
                    double d3 = previousMessage.BuildSelection();
                    double d4 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(0, d1, d2, d3, d4, 0);
                    double lastDelta = (previousMessage.FormatReference == 5) ? previousMessage.RemoveContext() : 0;
                    double d5 = previousMessage.BuildSelection();
                    double d6 = previousMessage.BuildSelection();
                    double d7 = previousMessage.BuildSelection();
                    double d8 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(d5, 0, d6, d7, lastDelta, d8);
                }
            }
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// hvcurveto: counts values the same way as EditDialog with the roles swapped, so the first
        /// curve starts horizontal. A fifth value again fills the end delta that the last curve
        /// would otherwise leave at 0.
        /// </summary>
        private void ToggleRegistry(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            int argCount = previousMessage.FormatReference;
            if ((argCount - 4) % 8 == 0 || (argCount - 4) % 8 == 1)
            {
                double lastDelta = 0.0;
                if (argCount == 5)
                {
                    lastDelta = previousMessage.RemoveContext();
                }
                double d1 = previousMessage.BuildSelection();
                double d2 = previousMessage.BuildSelection();
                double d3 = previousMessage.BuildSelection();
                double d4 = previousMessage.BuildSelection();
                wrapperInitialized.HideMethod(d1, 0, d2, d3, lastDelta, d4);

                while (previousMessage.FormatReference >= 8)
                {
                    double d5 = previousMessage.BuildSelection();
                    double d6 = previousMessage.BuildSelection();
                    double d7 = previousMessage.BuildSelection();
                    double d8 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(0, d5, d6, d7, d8, 0);
                    lastDelta = (previousMessage.FormatReference == 5) ? previousMessage.RemoveContext() : 0;
                    double d9 = previousMessage.BuildSelection();
                    double d10 = previousMessage.BuildSelection();
                    double d11 = previousMessage.BuildSelection();
                    double d12 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(d9, 0, d10, d11, lastDelta, d12);
                }

            }
            else if (argCount % 8 == 0 || argCount % 8 == 1)
            {
                while (previousMessage.FormatReference >= 8)
                {
                    double d1 = previousMessage.BuildSelection();
                    double d2 = previousMessage.BuildSelection();
                    double d3 = previousMessage.BuildSelection();
                    double d4 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(d1, 0, d2, d3, 0, d4);
                    double lastDelta = (previousMessage.FormatReference == 5) ? previousMessage.RemoveContext() : 0;
                    double d5 = previousMessage.BuildSelection();
                    double d6 = previousMessage.BuildSelection();
                    double d7 = previousMessage.BuildSelection();
                    double d8 = previousMessage.BuildSelection();
                    wrapperInitialized.HideMethod(0, d5, d6, d7, d8, lastDelta);
                }
            }
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// flex: twelve values make two curves. The thirteenth, the flex depth, is never read and
        /// disappears with the stack clear, so both curves are drawn as curves.
        /// </summary>
        private void UnregisterEmulator(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            double dx1 = previousMessage.BuildSelection();
            double dy1 = previousMessage.BuildSelection();
            double dx2 = previousMessage.BuildSelection();
            double dy2 = previousMessage.BuildSelection();
            double dx3 = previousMessage.BuildSelection();
            double dy3 = previousMessage.BuildSelection();
            wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = previousMessage.BuildSelection();
            dy1 = previousMessage.BuildSelection();
            dx2 = previousMessage.BuildSelection();
            dy2 = previousMessage.BuildSelection();
            dx3 = previousMessage.BuildSelection();
            dy3 = previousMessage.BuildSelection();
            wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// hflex: seven values. The first curve rises by dy2 and the second falls by the same
        /// amount, so the pair ends at its starting height; dy2 = 15 gives 15 and then -15.
        /// </summary>
        private void CloseMemory(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            double dx1 = previousMessage.BuildSelection();
            double dx2 = previousMessage.BuildSelection();
            double dy2 = previousMessage.BuildSelection();
            double dx3 = previousMessage.BuildSelection();
            double dx4 = previousMessage.BuildSelection();
            double dx5 = previousMessage.BuildSelection();
            double dx6 = previousMessage.BuildSelection();
            wrapperInitialized.HideMethod(dx1, 0, dx2, dy2, dx3, 0);
            wrapperInitialized.HideMethod(dx4, 0, dx5, -dy2, dx6, 0);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// flex1 (escape 37): the last value goes on the axis with the larger total travel across
        /// the first five points. For example, totals w=100 and h=20 make it the final dx, with dy
        /// set to -20.
        /// </summary>
        private void ClearToolbox(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            double dx1 = previousMessage.BuildSelection();
            double dy1 = previousMessage.BuildSelection();
            double dx2 = previousMessage.BuildSelection();
            double dy2 = previousMessage.BuildSelection();
            double dx3 = previousMessage.BuildSelection();
            double dy3 = previousMessage.BuildSelection();
            double dx4 = previousMessage.BuildSelection();
            double dy4 = previousMessage.BuildSelection();
            double dx5 = previousMessage.BuildSelection();
            double dy5 = previousMessage.BuildSelection();
            double w = dx1 + dx2 + dx3 + dx4 + dx5;
            double h = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = previousMessage.BuildSelection();
            double dx6 = 0.0;
            double dy6 = 0.0;

            // If the absolute totals are equal, the else branch is taken, so d6 becomes dy and dx
            // returns to the start.
            if (Math.Abs(w) > Math.Abs(h))
            {
                dx6 = d6;
                dy6 = -h;
            }
            else
            {
                dx6 = -w;
                dy6 = d6;
            }
            wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3);
            wrapperInitialized.HideMethod(dx4, dy4, dx5, dy5, dx6, dy6);
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// hflex1 (escape 36): the final curve's dy6 returns the path to its starting height.
        /// </summary>
        private void ExitContext(XmlFileService previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            double dx1 = previousMessage.BuildSelection();
            double dy1 = previousMessage.BuildSelection();
            double dx2 = previousMessage.BuildSelection();
            double dy2 = previousMessage.BuildSelection();
            double dx3 = previousMessage.BuildSelection();
            double dx4 = previousMessage.BuildSelection();
            double dx5 = previousMessage.BuildSelection();
            double dy5 = previousMessage.BuildSelection();
            double dx6 = previousMessage.BuildSelection();
            wrapperInitialized.HideMethod(dx1, dy1, dx2, dy2, dx3, 0);
            // For dy1 = 5, dy2 = 10 and dy5 = -3, the final dy is -(5 + 10 - 3) = -12.
            wrapperInitialized.HideMethod(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            previousMessage.QuoteRegistry();
        }

        /// <summary>
        /// endchar with accent composition. TestPage supplies two charstrings and an offset. If
        /// both exist and no composition is running, the glyph named by the third operand is
        /// interpreted, IncreaseSymbol receives the offset, the hint count restarts, and the glyph
        /// named by the fourth operand is interpreted on the same path. Fewer than four operands,
        /// or a missing charstring, leave the path unchanged.
        /// </summary>
        private void HideMethod(int previousMessage, XmlFileService wrapperInitialized, ref int fontCollection, ExtensibleGraphicPath handlerDisposed)
        {
            byte[] baseCharString;
            byte[] accentCharString;
            double accentX;
            double accentY;

            TestPage(wrapperInitialized, out baseCharString, out accentCharString, out accentX, out accentY);
            if (baseCharString != null && !composingAccent)
            {
                if (accentCharString != null)
                {
                    composingAccent = true;
                    try
                    {
                        FormatReference(accentCharString, previousMessage, wrapperInitialized, ref fontCollection, handlerDisposed);
                        handlerDisposed.IncreaseSymbol(accentX, accentY);
                        // Each component glyph declares its own stems, so the count restarts
                        // before the second glyph's hintmask sizing.
                        fontCollection = 0;
                        FormatReference(baseCharString, previousMessage, wrapperInitialized, ref fontCollection, handlerDisposed);
                    }
                    finally
                    {
                        // The finally clears the flag even when interpretation throws, so later
                        // glyphs on this instance can still compose.
                        composingAccent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the endchar accent operands. Anything below the last four, such as a width, is
        /// discarded. The four are then read in order as x offset, y offset and two character
        /// codes. Each code goes through ExtractStub before UnregisterResource fetches its
        /// charstring. With fewer than four operands, both arrays stay null and both offsets stay
        /// 0.
        /// </summary>
        private void TestPage(XmlFileService previousMessage, out byte[] wrapperInitialized, out byte[] fontCollection, out double handlerDisposed, out double windowCollection)
        {
            int baseChar = 0;
            int accentChar = 0;
            wrapperInitialized = fontCollection = null;
            handlerDisposed = windowCollection = 0;

            if (previousMessage.FormatReference >= 4)
            {
                while (previousMessage.FormatReference >= 5)
                {
                    previousMessage.BuildSelection();
                }
                handlerDisposed = previousMessage.BuildSelection();
                windowCollection = previousMessage.BuildSelection();
                accentChar = (int)previousMessage.BuildSelection();
                baseChar = (int)previousMessage.BuildSelection();

                baseChar = this.wrapperInitialized.ExtractStub(baseChar);
                wrapperInitialized = this.wrapperInitialized.UnregisterResource(baseChar);
                accentChar = this.wrapperInitialized.ExtractStub(accentChar);
                fontCollection = this.wrapperInitialized.UnregisterResource(accentChar);
            }
        }

        /// <summary>
        /// callsubr: the top operand is the subroutine number, looked up through FindIcon with the
        /// font dictionary index. The subroutine runs on the same stack, path and hint count, so
        /// its operands and stems carry into the caller. A missing subroutine, or a depth already
        /// at 10, skips the call; the number has been consumed either way.
        /// </summary>
        private void DisposeMethod(int previousMessage, XmlFileService wrapperInitialized, ref int fontCollection, ExtensibleGraphicPath handlerDisposed)
        {
            int subrIndex = (int)wrapperInitialized.RemoveContext();
            byte[] subr = this.wrapperInitialized.FindIcon(previousMessage, subrIndex, true);
            if (subr != null && subroutineDepth < MaxSubroutineDepth)
            {
                subroutineDepth++;
                try
                {
                    FormatReference(subr, previousMessage, wrapperInitialized, ref fontCollection, handlerDisposed);
                }
                finally
                {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// callgsubr: works like callsubr, but the lookup goes through Delete and the font
        /// dictionary index is only passed on to the nested interpretation.
        /// </summary>
        private void AllocatePartition(int previousMessage, XmlFileService wrapperInitialized, ref int fontCollection, ExtensibleGraphicPath handlerDisposed)
        {
            int subrIndex = (int)wrapperInitialized.RemoveContext();
            byte[] subr = this.wrapperInitialized.Delete(subrIndex, true);
            if (subr != null && subroutineDepth < MaxSubroutineDepth)
            {
                subroutineDepth++;
                try
                {
                    FormatReference(subr, previousMessage, wrapperInitialized, ref fontCollection, handlerDisposed);
                }
                finally
                {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// and: pushes 1 only when both operands are non-zero, otherwise 0.
        /// </summary>
        private void BatchBuildDialog(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            if (first != 0 && second != 0) previousMessage.UnregisterPartition(1); else previousMessage.UnregisterPartition(0);
        }

        /// <summary>
        /// or: pushes 1 when either operand is non-zero.
        /// </summary>
        private void OpenBuilder(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            if (first != 0 || second != 0) previousMessage.UnregisterPartition(1); else previousMessage.UnregisterPartition(0);
        }

        /// <summary>
        /// not: 0 becomes 1, and any non-zero value becomes 0.
        /// </summary>
        private void SearchDisk(XmlFileService previousMessage)
        {
            double value = previousMessage.RemoveContext();
            if (value != 0) previousMessage.UnregisterPartition(0); else previousMessage.UnregisterPartition(1);
        }

        /// <summary>
        /// eq: pushes 1 only when the two values are exactly equal as doubles.
        /// </summary>
        private void DeployEmulator(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            if (first == second) previousMessage.UnregisterPartition(1); else previousMessage.UnregisterPartition(0);
        }

        /// <summary>
        /// ifelse: the operands s1 s2 v1 v2 come off in reverse order. s1 is pushed when v1 &lt;=
        /// v2, otherwise s2; for 10 20 3 4 the result is 10.
        /// </summary>
        void RegisterDeployment(XmlFileService previousMessage)
        {
            double v2 = previousMessage.RemoveContext();
            double v1 = previousMessage.RemoveContext();
            double s2 = previousMessage.RemoveContext();
            double s1 = previousMessage.RemoveContext();
            if (v1 <= v2) previousMessage.UnregisterPartition(s1); else previousMessage.UnregisterPartition(s2);
        }

        /// <summary>
        /// put: the index is on top with the value beneath it. An out-of-range index consumes both
        /// operands and stores nothing.
        /// </summary>
        void OrderBitmap(XmlFileService previousMessage)
        {
            int index = (int)previousMessage.RemoveContext();
            double value = previousMessage.RemoveContext();
            if (index >= 0 && index < fontCollection.Length)
            {
                fontCollection[index] = value;
            }
        }

        /// <summary>
        /// get: an out-of-range index pushes nothing, so the stack ends up one value shorter.
        /// </summary>
        void UpdateFunction(XmlFileService previousMessage)
        {
            int index = (int)previousMessage.RemoveContext();
            if (index >= 0 && index < fontCollection.Length)
            {
                previousMessage.UnregisterPartition(fontCollection[index]);
            }
        }

        void IncreaseAssistant(XmlFileService previousMessage)
        {
            double value = previousMessage.RemoveContext();
            previousMessage.UnregisterPartition(Math.Abs(value));
        }

        void FindActivity(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            previousMessage.UnregisterPartition(first + second);
        }

        /// <summary>
        /// sub: the deeper operand minus the top one, so 10 3 sub gives 7.
        /// </summary>
        void CheckView(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            previousMessage.UnregisterPartition(first - second);
        }

        /// <summary>
        /// div: division by zero pushes 0 instead of an infinity; 9 2 div gives 4.5.
        /// </summary>
        void ProcessRegistry(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            if (second == 0) previousMessage.UnregisterPartition(0);
            else previousMessage.UnregisterPartition(first / second);
        }

        void OrderDisk(XmlFileService previousMessage)
        {
            double value = previousMessage.RemoveContext();
            previousMessage.UnregisterPartition(-value);
        }

        /// <summary>
        /// random: the value is narrowed to float and 0 is replaced by 1, so the pushed value is
        /// above 0 and at most 1.
        /// </summary>
        void RegisterComponent(XmlFileService previousMessage)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0)
            {
                value = 1;
            }
            previousMessage.UnregisterPartition(value);
        }

        void SplitDrive(XmlFileService previousMessage)
        {
            double second = previousMessage.RemoveContext();
            double first = previousMessage.RemoveContext();
            previousMessage.UnregisterPartition(first * second);
        }

        /// <summary>
        /// sqrt: negative input is treated as 0, so no NaN is pushed; the root is narrowed to
        /// float.
        /// </summary>
        void PublishComponent(XmlFileService previousMessage)
        {
            double value = previousMessage.RemoveContext();
            if (value < 0f)
            {
                value = 0f;
            }
            previousMessage.UnregisterPartition((float)Math.Sqrt(value));
        }

        void RebuildPartition(XmlFileService previousMessage)
        {
            previousMessage.RemoveContext();
        }

        /// <summary>
        /// exch: the former top is pushed back first and the value beneath it last, which swaps
        /// their order.
        /// </summary>
        void ConnectVector(XmlFileService previousMessage)
        {
            double top = previousMessage.RemoveContext();
            double below = previousMessage.RemoveContext();
            previousMessage.UnregisterPartition(top);
            previousMessage.UnregisterPartition(below);
        }

        /// <summary>
        /// index: after i is popped, the element i places down from the top is pushed, with 0
        /// meaning the top; a negative or too-large i falls back to 0. With a b c and i = 1,
        /// FormatReference is 3, so element 3 - 1 - 1 = 1 is read, which is b.
        /// </summary>
        void OpenDomain(XmlFileService previousMessage)
        {
            int index = (int)previousMessage.RemoveContext();
            if (index < 0 || index >= previousMessage.FormatReference)
            {
                index = 0;
            }
            previousMessage.UnregisterPartition(previousMessage[previousMessage.FormatReference - index - 1]);
        }

        /// <summary>
        /// roll: the shift is on top and the count beneath it. A count of 0 or less consumes both
        /// values and rolls nothing.
        /// </summary>
        void CloseDisk(XmlFileService previousMessage)
        {
            int shift = (int)previousMessage.RemoveContext();
            int count = (int)previousMessage.RemoveContext();
            if (count > 0)
            {
                previousMessage.TestEditor(count, shift);
            }
        }

        /// <summary>
        /// dup: pushes a second copy of the value returned by RebuildXmlFile.
        /// </summary>
        void OrderResource(XmlFileService previousMessage)
        {
            previousMessage.UnregisterPartition(previousMessage.RebuildXmlFile());
        }
    }
}
