/*
 * Interprets Type 2 charstrings into glyph outlines by driving an ExtensibleGraphicPath writer.
 * OrderProject resolves the glyph number through the EditorResolver, fetches its charstring, runs
 * the byte interpreter IncreaseStream, then applies the font matrix and stores the finished path
 * in a GlyphDefinition. IncreaseStream pushes decoded numbers onto one shared XmlFileType operand
 * stack and dispatches each operator byte to a private handler. The handlers consume operands and
 * either emit path segments, count stem hints, or do stack arithmetic. Subroutine calls and
 * accented endchar re-enter IncreaseStream recursively, sharing the stack, the running stem count
 * and a depth counter.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;



namespace MivaFen.Render.Win
{
    // Type 2  Charstring decoding
    // http://www.adobe.com/print/postscript/pstopdf/sid.html

    // The specification is used for certain Type 2 Charstring operators:
    // http://partners.adobe.com/public/developer/en/font/5176.Type2.pdf


    internal class DeploymentTable
    {

        // Type 2 Charstring subroutine nesting limit (see the Type 2 specification, Appendix B).
        private const int MaxSubroutineNesting = 10;

        /// <summary>
        /// Source of everything the interpreter reads: charstrings by index, local and global
        /// subroutines, the font matrices, the glyph count and the glyph-number mapping.
        /// </summary>
        EditorResolver encodingName;
        byte[] activeManager;
        /// <summary>
        /// Storage for the put and get operators (12 20 and 12 21), 64 slots. It is allocated once
        /// in the constructor and never cleared, so values stored while decoding one glyph are
        /// still there for later glyphs decoded by the same instance.
        /// </summary>
        double[] nextFilter;
        /// <summary>
        /// Current depth of nested callsubr, callgsubr and accent-endchar calls. Every increment is
        /// paired with a decrement in a finally block, so an exception inside a nested call still
        /// restores the count.
        /// </summary>
        private int nestingDepth;

        internal DeploymentTable(EditorResolver encodingName)
        {
            this.encodingName = encodingName;
            this.activeManager = new byte[32];
            this.nextFilter = new double[64];
        }

        // decode charstring to path data.
        internal GlyphDefinition OrderProject(int refNum, ExtensibleGraphicPath pathWriter)
        {
            // Returned as is, with no path in it, whenever the glyph cannot be resolved or
            // decoding fails.
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            // When both conditions hold, the incoming number is mapped through
            // EnableDrive.IncreaseStream before lookup. Otherwise it is used directly and only
            // checked against the ProcessDeployment bound.
            if (this.encodingName.CloneTextFile.rootUrl != 0xFFFF && this.encodingName.EnableDrive.nextFilter != null)
            {
                if (refNum != 0)
                {
                    // Glyph 0 is passed through without mapping. A non-zero number that maps to 0
                    // is treated as not found and yields the empty definition.
                    refNum = this.encodingName.EnableDrive.IncreaseStream((ushort)refNum);
                    if (refNum == 0)
                    {
                        return glyphDefinition;
                    }
                }
            }
            else if (refNum >= this.encodingName.ProcessDeployment)
            {
                // Only the upper bound is checked on this path. A negative number is passed on to
                // OpenPartition unchanged.
                return glyphDefinition;
            }                
            byte[] charstring = this.encodingName.OpenPartition(refNum);
            if (charstring != null)
            {
                // This value becomes IncreaseStream's refNum parameter. It does not set a start
                // position, because the loop always begins at byte 0. It is only forwarded to
                // local-subroutine lookup and to nested calls.
                int offSet = this.encodingName.ClearClient(refNum);
                // Running count of stem hints declared so far. The hintmask and cntrmask handlers
                // need it to know how many mask bytes follow the operator.
                int managerToken = 0;
                XmlFileType xmlFileType = new XmlFileType();
                // Called on the writer before any segment is emitted. The decode and the final
                // Enable call both come after it.
                pathWriter.ProcessDisk();
                try
                {
                    IncreaseStream(charstring, offSet, xmlFileType, ref managerToken, pathWriter);

                    // Starts from the top-level matrix. If the first entry of ShowWindow carries
                    // its own matrix, that matrix is either combined with this one or used
                    // instead, depending on queryDisposed.
                    PdfMatrix pdfMatrix = this.encodingName.CloneTextFile.queryAvailable;
                    PdfMatrix pdfMatrix2;
                    if (this.encodingName.ShowWindow != null && this.encodingName.ShowWindow.Count > 0)
                    {
                        StoreTree fontMatrix = this.encodingName.ShowWindow[0];
                        // ReferenceEquals tests for null without going through any == operator
                        // PdfMatrix may define.
                        if (fontMatrix != null && !object.ReferenceEquals(fontMatrix.queryAvailable, null))
                        {
                            // Multiply is applied to a new PdfMatrix built from the top-level
                            // matrix, not to the instance CloneTextFile holds.
                            if (this.encodingName.CloneTextFile.queryDisposed)
                            {
                                pdfMatrix = new PdfMatrix(pdfMatrix);
                                pdfMatrix.Multiply(fontMatrix.queryAvailable);
                            }
                            else
                            {
                                pdfMatrix = fontMatrix.queryAvailable;
                            }
                        }
                    }
                    // The writer receives yet another new PdfMatrix, not the one chosen above.
                    pdfMatrix2 = new PdfMatrix(pdfMatrix);
                    pathWriter.ShowReference(pdfMatrix2);
                    // Adding the path is the last step in the try block. Any exception thrown
                    // earlier, for example an index past the end of a truncated charstring, is
                    // swallowed, and the definition comes back with no path.
                    glyphDefinition.ConnectStream.Add(pathWriter.Enable());
                }
                catch
                {
                }
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Main interpreter loop. Each byte is either the start of a number, which is pushed with
        /// AttachOutline, or an operator, which is dispatched to a handler. Operand bytes that
        /// follow an operator are skipped by advancing i. Subroutine and endchar handlers call back
        /// into this method with other byte arrays, sharing the same parser and managerToken.
        /// </summary>
        private void IncreaseStream(byte[] type2Charstring, int refNum, XmlFileType parser, ref int managerToken, ExtensibleGraphicPath pathWriter)
        {
            // Local to each invocation, so a subroutine or accent charstring starts with its own
            // width flag set. Only the first stack-clearing operator of a charstring may carry the
            // advance width.
            bool firstStackClearing = true;
            int b0 = 0;
            double arg = 0;
            for (int i = 0; i < type2Charstring.Length; ++i)
            {
                b0 = type2Charstring[i];
                // Single-byte integer in the range -107..107. For example, byte 139 pushes 0 and
                // byte 32 pushes -107.
                if (b0 >= 32 && b0 <= 246)
                {
                    arg = b0 - 139;
                    parser.AttachOutline(arg);
                    continue;
                }
                else if (b0 >= 247 && b0 <= 250)
                {
                    // Two-byte positive integer, 108..1131. For example, 247,0 gives 108 and
                    // 250,255 gives 3*256+255+108 = 1131.
                    int b1 = type2Charstring[i + 1];
                    arg = (b0 - 247) * 256 + b1 + 108;
                    parser.AttachOutline(arg);
                    i++;
                    continue;
                }
                else if (b0 >= 251 && b0 <= 254)
                {
                    int b1 = type2Charstring[i + 1];
                    // Two-byte negative integer, -108..-1131. For example, 251,0 gives -108.
                    arg = -(b0 - 251) * 256 - b1 - 108;
                    parser.AttachOutline(arg);
                    i++;
                    continue;
                }
                else
                {
                    // Operator bytes 0..31 (except 28), plus 255.
                    switch (b0)
                    {
                        // These operators are skipped without touching the stack. That includes
                        // return (11), so a subroutine simply ends when its byte array runs out
                        // and the recursive call returns.
                        case 02:
                            continue;
                        case 09:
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

                        // 16.16 fixed-point number. The high word is signed, and the low word is
                        // added as a fraction of 65536. For example, 0x0001,0x8000 gives 1.5.
                        case 0xFF:
                            Int16 sfNum = (Int16)((type2Charstring[i + 1] << 8) + type2Charstring[i + 2]);
                            int positionNum = (type2Charstring[i + 3] << 8) + type2Charstring[i + 4];
                            arg = sfNum + positionNum / 65536f;
                            parser.AttachOutline(arg);
                            i = i + 4;
                            break;

                        case 28:
                            // Signed 16-bit integer from the next two bytes. For example,
                            // 0xFF,0xFF gives -1.
                            arg = (Int16)((type2Charstring[i + 1] << 8) + type2Charstring[i + 2]);
                            parser.AttachOutline(arg);
                            i = i + 2;
                            break;

                        // hstem and hstemhm (18) share a handler, and vstem and vstemhm (23) share
                        // another. All of them only count stems.
                        case 01:
                            this.IncreaseGroup(parser, ref managerToken, ref firstStackClearing);
                            break;
                        case 03:
                            this.BuildPage(parser, ref managerToken, ref firstStackClearing);
                            break;
                        // vmoveto, hmoveto and rmoveto receive the width flag because a moveto can
                        // be the first stack-clearing operator.
                        case 04:
                            this.DisconnectToolbox(parser, pathWriter, ref firstStackClearing);
                            break;
                        case 22:
                            this.ExtractContext(parser, pathWriter, ref firstStackClearing);
                            break;
                        case 05:
                            this.AddBuilder(parser, pathWriter);
                            break;
                        case 06:
                            this.ProcessDisk(parser, pathWriter);
                            break;
                        case 07:
                            this.BuildContext(parser, pathWriter);
                            break;
                        case 08:
                            this.RebuildNetwork(parser, pathWriter);
                            break;
                        case 19:
                            // hintmask (19) and cntrmask (20) are followed by mask bytes. Adding
                            // the returned byte count to i makes the loop skip them.
                            i += this.SplitContext(parser, ref managerToken, ref firstStackClearing);
                            break;
                        case 20:
                            i += this.ShowReference(parser, ref managerToken, ref firstStackClearing);
                            break;
                        case 21:
                            this.ClearAssembly(parser, pathWriter, ref firstStackClearing);
                            break;
                        case 23:
                            this.BuildPage(parser, ref managerToken, ref firstStackClearing);
                            break;
                        case 24:
                            this.EnableProject(parser, pathWriter);
                            break;
                        case 25:
                            this.ListReference(parser, pathWriter);
                            break;
                        case 26:
                            this.SearchIcon(parser, pathWriter);
                            break;
                        case 27:
                            this.QuotePage(parser, pathWriter);
                            break;
                        case 29:
                            // callgsubr. The index is taken from the stack inside the handler.
                            this.EditPlugin(refNum, parser, ref managerToken, pathWriter);
                            break;
                        case 30:
                            this.ExtractAction(parser, pathWriter);
                            break;
                        case 31:
                            this.HideActivator(parser, pathWriter);
                            break;

                        case 10:
                            // callsubr uses the refNum forwarded from OrderProject to locate the
                            // local subroutine.
                            this.Enable(refNum, parser, ref managerToken, pathWriter);
                            break;

                        case 14:
                            // endchar does not stop the loop. It only acts when its operands
                            // describe an accented glyph.
                            this.ListCondition(refNum, parser, ref managerToken, pathWriter);
                            break;

                        case 18:
                            this.IncreaseGroup(parser, ref managerToken, ref firstStackClearing);
                            break;

                        case 12:
                            {
                                // Two-byte escape operators. The second byte selects the
                                // operation. Codes without a case do nothing, but the second byte
                                // is still skipped.
                                byte b1 = type2Charstring[i + 1];
                                switch (b1)
                                {
                                    case 3:
                                        this.ViewDevice(parser);
                                        break;
                                    case 4:
                                        this.PublishPlugin(parser);
                                        break;
                                    case 5:
                                        this.ViewOutline(parser);
                                        break;
                                    case 9:
                                        this.SelectDockingPane(parser);
                                        break;
                                    case 10:
                                        this.PublishPath(parser);
                                        break;
                                    case 11:
                                        this.DetachActivator(parser);
                                        break;
                                    case 12:
                                        this.SortIcon(parser);
                                        break;
                                    case 14:
                                        this.SortPartition(parser);
                                        break;
                                    case 15:
                                        this.LoadConnection(parser);
                                        break;
                                    case 18:
                                        this.FindActivator(parser);
                                        break;
                                    case 20:
                                        this.CheckDevice(parser);
                                        break;
                                    case 21:
                                        this.ChangeDeployment(parser);
                                        break;
                                    case 22:
                                        this.SaveDomain(parser);
                                        break;
                                    case 23:
                                        this.SelectBookmark(parser);
                                        break;
                                    case 24:
                                        this.DeleteSolution(parser);
                                        break;
                                    case 26:
                                        this.DisposeOptions(parser);
                                        break;
                                    case 27:
                                        this.ViewConnection(parser);
                                        break;
                                    case 28:
                                        this.ExitProject(parser);
                                        break;
                                    case 29:
                                        this.DisposePage(parser);
                                        break;
                                    case 30:
                                        this.ExtractXmlFile(parser);
                                        break;
                                    case 34:
                                        this.PrintMenu(parser, pathWriter);
                                        break;
                                    case 35:
                                        this.SortAssistant(parser, pathWriter);
                                        break;
                                    case 36:
                                        this.ResolveToolbox(parser, pathWriter);
                                        break;
                                    case 37:
                                        this.RegisterLine(parser, pathWriter);
                                        break;
                                }
                                i++;
                            }
                            break;

                    } // end switch
                }   // end if
            }
        }

        /// <summary>
        /// hstem and hstemhm. Stem positions are not kept. Each pair of operands only increments
        /// managerToken so the hint-mask length can be computed later.
        /// </summary>
        private void IncreaseGroup(XmlFileType parser, ref int managerToken, ref bool firstStackClearing)
        {
            if (firstStackClearing)
            {
                // Stems come in pairs, so an odd count means an extra leading value, the width. It
                // is taken from the bottom of the stack and discarded. The flag is cleared only
                // when a width is actually removed.
                if (parser.IncreaseStream % 2 == 1)
                {
                    double width = parser.ShowReference();
                    firstStackClearing = false;
                }
            }

            // Two values per stem are popped, so a stack of 6 adds 3 to managerToken.
            while (parser.IncreaseStream > 0)
            {
                ++managerToken;
                double token0 = parser.SplitContext();
                double token1 = parser.SplitContext();
            }
        }

        /// <summary>
        /// vstem and vstemhm, counted exactly like hstem because only the total stem count matters
        /// here.
        /// </summary>
        private void BuildPage(XmlFileType parser, ref int managerToken, ref bool firstStackClearing)
        {
            if (firstStackClearing)
            {
                if (parser.IncreaseStream % 2 == 1)
                {
                    double width = parser.ShowReference();
                    firstStackClearing = false;
                }
            }

            while (parser.IncreaseStream > 0)
            {
                ++managerToken;
                double token0 = parser.SplitContext();
                double token1 = parser.SplitContext();
            }
        }

        /// <summary>
        /// hintmask. Operands still on the stack are implicit vstem pairs and are counted first, so
        /// the mask length reflects every stem declared so far.
        /// </summary>
        private int SplitContext(XmlFileType parser, ref int managerToken, ref bool firstStackClearing)
        {
            int activeStems = 0;
            if (parser.IncreaseStream > 0)
            {
                this.BuildPage(parser, ref managerToken, ref firstStackClearing);
            }

            if (managerToken > 0)
            {
                // One mask bit per stem, rounded up to whole bytes. For example, 9 stems gives
                // (9-1)/8+1 = 2 bytes, and 8 stems gives 1.
                activeStems = (managerToken - 1) / 8 + 1;
            }
            // Clearing leaves the stack empty for the mask bytes' operator that follows.
            parser.ClearAssembly();

            return activeStems;
        }

        /// <summary>
        /// cntrmask, which has the same implicit-stem handling and mask-length rule as hintmask.
        /// </summary>
        private int ShowReference(XmlFileType parser, ref int managerToken, ref bool firstStackClearing)
        {
            int activeStems = 0;
            if (parser.IncreaseStream > 0)
            {
                this.BuildPage(parser, ref managerToken, ref firstStackClearing);
            }

            if (managerToken > 0)
            {
                activeStems = (managerToken - 1) / 8 + 1;
            }

            parser.ClearAssembly();

            return activeStems;
        }

        /// <summary>
        /// rmoveto takes two operands, so a width is present when the count is odd (3). dx and dy,
        /// in push order, go to pathWriter.ExtractAction.
        /// </summary>
        private void ClearAssembly(XmlFileType parser, ExtensibleGraphicPath pathWriter, ref bool firstStackClearing)
        {
            if (firstStackClearing)
            {
                if (parser.IncreaseStream % 2 == 1)
                {
                    double width = parser.ShowReference();
                    firstStackClearing = false;
                }
            }
            double arg0 = parser.ShowReference();
            double arg1 = parser.ShowReference();
            pathWriter.ExtractAction(arg0, arg1);

            parser.ClearAssembly();
        }

        /// <summary>
        /// hmoveto takes one operand, so a width is present when the count is even (2). The move is
        /// sent with dy = 0.
        /// </summary>
        private void ExtractContext(XmlFileType parser, ExtensibleGraphicPath pathWriter, ref bool firstStackClearing)
        {
            if (firstStackClearing)
            {
                if (parser.IncreaseStream % 2 == 0)
                {
                    double width = parser.ShowReference();
                    firstStackClearing = false;
                }
            }
            double arg = parser.ShowReference();
            pathWriter.ExtractAction(arg, 0);

            parser.ClearAssembly();
        }

        /// <summary>
        /// vmoveto is the same as hmoveto with dx = 0.
        /// </summary>
        private void DisconnectToolbox(XmlFileType parser, ExtensibleGraphicPath pathWriter, ref bool firstStackClearing)
        {
            if (firstStackClearing)
            {
                if (parser.IncreaseStream % 2 == 0)
                {
                    double width = parser.ShowReference();
                    firstStackClearing = false;
                }
            }

            double arg = parser.ShowReference();
            pathWriter.ExtractAction(0, arg);

            parser.ClearAssembly();
        }

        /// <summary>
        /// rlineto sends each dx,dy pair in push order as one line to pathWriter.SortAssistant. A
        /// leftover odd value is dropped by the clear.
        /// </summary>
        private void AddBuilder(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            while (parser.IncreaseStream >= 2)
            {
                double arg0 = parser.ShowReference();
                double arg1 = parser.ShowReference();
                pathWriter.SortAssistant(arg0, arg1);
            }
            parser.ClearAssembly();
        }

        /// <summary>
        /// hlineto alternates horizontal and vertical lines. An odd count starts with a horizontal
        /// line: 10 20 30 draws (10,0), (0,20), (30,0). An even count draws horizontal-vertical
        /// pairs: 10 20 draws (10,0), (0,20). Every operand is consumed, so no clear is needed.
        /// </summary>
        private void ProcessDisk(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            if (parser.IncreaseStream % 2 == 1)
            {
                // odd stack
                double arg0 = parser.ShowReference();
                pathWriter.SortAssistant(arg0, 0);
                double arg1;
                while (parser.IncreaseStream > 0)
                {
                    arg1 = parser.ShowReference();
                    pathWriter.SortAssistant(0.0, arg1);
                    arg0 = parser.ShowReference();
                    pathWriter.SortAssistant(arg0, 0);
                }
            }
            else
            {
                while (parser.IncreaseStream > 0)
                {
                    double arg0 = parser.ShowReference();
                    pathWriter.SortAssistant(arg0, 0);
                    double arg1 = parser.ShowReference();
                    pathWriter.SortAssistant(0, arg1);
                }
            }
        }

        /// <summary>
        /// vlineto mirrors hlineto with the axes swapped, starting with a vertical line.
        /// </summary>
        private void BuildContext(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            if (parser.IncreaseStream % 2 == 1)
            {
                // odd stack
                double arg0 = parser.ShowReference();
                pathWriter.SortAssistant(0, arg0);
                double arg1;
                while (parser.IncreaseStream > 0)
                {
                    arg1 = parser.ShowReference();
                    pathWriter.SortAssistant(arg1, 0);
                    arg0 = parser.ShowReference();
                    pathWriter.SortAssistant(0, arg0);
                }
            }
            else
            {
                while (parser.IncreaseStream > 0)
                {
                    // even stack
                    double arg0 = parser.ShowReference();
                    pathWriter.SortAssistant(0, arg0);
                    double arg1 = parser.ShowReference();
                    pathWriter.SortAssistant(arg1, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto sends each group of six values as one relative curve to
        /// pathWriter.ListCondition. Fewer than six leftover values are dropped by the clear.
        /// </summary>
        private void RebuildNetwork(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            while (parser.IncreaseStream >= 6)
            {
                double arg0 = parser.ShowReference();
                double arg1 = parser.ShowReference();
                double arg2 = parser.ShowReference();
                double arg3 = parser.ShowReference();
                double arg4 = parser.ShowReference();
                double arg5 = parser.ShowReference();
                pathWriter.ListCondition(arg0, arg1, arg2, arg3, arg4, arg5);
            }
            parser.ClearAssembly();
        }

        /// <summary>
        /// rcurveline draws curves while at least eight values remain, then one line from the last
        /// two. For example, 14 operands give two curves and then a line.
        /// </summary>
        private void EnableProject(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            while (parser.IncreaseStream >= 8)
            {
                double arg0 = parser.ShowReference();
                double arg1 = parser.ShowReference();
                double arg2 = parser.ShowReference();
                double arg3 = parser.ShowReference();
                double arg4 = parser.ShowReference();
                double arg5 = parser.ShowReference();
                pathWriter.ListCondition(arg0, arg1, arg2, arg3, arg4, arg5);
            }
            double arg6 = parser.ShowReference();
            double arg7 = parser.ShowReference();
            pathWriter.SortAssistant(arg6, arg7);
            parser.ClearAssembly();
        }

        /// <summary>
        /// rlinecurve draws lines while at least eight values remain, then one curve from the last
        /// six. For example, 10 operands give 10, then 8, then 6 left: two lines and a curve.
        /// </summary>
        private void ListReference(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            while (parser.IncreaseStream >= 8)
            {
                double arg0 = parser.ShowReference();
                double arg1 = parser.ShowReference();
                pathWriter.SortAssistant(arg0, arg1);
            }
            double arg2 = parser.ShowReference();
            double arg3 = parser.ShowReference();
            double arg4 = parser.ShowReference();
            double arg5 = parser.ShowReference();
            double arg6 = parser.ShowReference();
            double arg7 = parser.ShowReference();
            pathWriter.ListCondition(arg2, arg3, arg4, arg5, arg6, arg7);
            parser.ClearAssembly();
        }

        /// <summary>
        /// vvcurveto. An odd count puts a leading dx into the first curve only. Each curve is
        /// vertical-start and vertical-end: (dx1, dya, dxb, dyb, 0, dyc).
        /// </summary>
        private void SearchIcon(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            double arg6 = 0;
            if (parser.IncreaseStream % 2 == 1)
            {
                arg6 = parser.ShowReference();
            }
            while (parser.IncreaseStream >= 4)
            {
                double arg0 = parser.ShowReference();
                double arg1 = parser.ShowReference();
                double arg2 = parser.ShowReference();
                double arg3 = parser.ShowReference();
                pathWriter.ListCondition(arg6, arg0, arg1, arg2, 0, arg3);
                arg6 = 0;
            }
            parser.ClearAssembly();
        }

        /// <summary>
        /// hhcurveto. An odd count puts a leading dy into the first curve only. Each curve is (dxa,
        /// dy1, dxb, dyb, dxc, 0).
        /// </summary>
        private void QuotePage(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            double arg5 = 0;
            if (parser.IncreaseStream % 2 == 1)
            {
                arg5 = parser.ShowReference();
            }
            while (parser.IncreaseStream >= 4)
            {
                double arg0 = parser.ShowReference();
                double arg1 = parser.ShowReference();
                double arg2 = parser.ShowReference();
                double arg3 = parser.ShowReference();
                pathWriter.ListCondition(arg0, arg5, arg1, arg2, arg3, 0);
                arg5 = 0;
            }
            parser.ClearAssembly();
        }

        /// <summary>
        /// vhcurveto. Curves alternate between vertical-start and horizontal-start. The count
        /// modulo 8 decides which kind comes first, and a count one above a multiple of 4 carries
        /// one extra final value for the last curve.
        /// </summary>
        private void ExtractAction(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            int start = (int)parser.IncreaseStream;
            double arg2;
            // Counts 4, 5, 12, 13, and so on begin with a single vertical-start curve, followed by
            // horizontal-then-vertical pairs.
            if ((start - 4) % 8 == 0 || (start - 4) % 8 == 1)
            {
                arg2 = 0;
                if (start == 5)
                    arg2 = parser.SplitContext();
                pathWriter.ListCondition(0, parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), arg2);

                while (parser.IncreaseStream >= 8)
                {
                    pathWriter.ListCondition(parser.ShowReference(), 0, parser.ShowReference(), parser.ShowReference(), 0, parser.ShowReference());
                    // In the loop, the extra value is detected when exactly five values remain
                    // after the first curve of a pair. For example, 13 operands leave 9, then 5:
                    // the top value is popped and used as the last curve's final dy.
                    arg2 = parser.IncreaseStream == 5 ? parser.SplitContext() : 0;
                    pathWriter.ListCondition(0, parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), arg2);
                }
            }
            else if (start % 8 == 0 || start % 8 == 1)
            {
                // Counts 8, 9, 16, 17, and so on draw vertical-then-horizontal pairs. The extra
                // value, when present, becomes the last curve's final dx.
                while (parser.IncreaseStream >= 8)
                {
                    pathWriter.ListCondition(0, parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), 0);
                    arg2 = parser.IncreaseStream == 5 ? parser.SplitContext() : 0;
                    pathWriter.ListCondition(parser.ShowReference(), 0, parser.ShowReference(), parser.ShowReference(), arg2, parser.ShowReference());
                }
            }

            // Any other count, such as 6 or 7, matches neither branch, so nothing is drawn and the
            // operands are discarded.
            parser.ClearAssembly();
        }

        /// <summary>
        /// hvcurveto mirrors vhcurveto with the curve kinds swapped: the first curve, or each pair,
        /// starts horizontal.
        /// </summary>
        private void HideActivator(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            int start = (int)parser.IncreaseStream;
            double arg2;
            if ((start - 4) % 8 == 0 || (start - 4) % 8 == 1)
            {
                arg2 = 0;
                if (start == 5)
                    arg2 = parser.SplitContext();
                pathWriter.ListCondition(parser.ShowReference(), 0, parser.ShowReference(), parser.ShowReference(), arg2, parser.ShowReference());

                while (parser.IncreaseStream >= 8)
                {
                    pathWriter.ListCondition(0, parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), 0);
                    arg2 = parser.IncreaseStream == 5 ? parser.SplitContext() : 0;
                    pathWriter.ListCondition(parser.ShowReference(), 0, parser.ShowReference(), parser.ShowReference(), arg2, parser.ShowReference());
                }
            }
            else if (start % 8 == 0 || start % 8 == 1)
            {
                while (parser.IncreaseStream >= 8)
                {
                    pathWriter.ListCondition(parser.ShowReference(), 0, parser.ShowReference(), parser.ShowReference(), 0, parser.ShowReference());
                    arg2 = parser.IncreaseStream == 5 ? parser.SplitContext() : 0;
                    pathWriter.ListCondition(0, parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), parser.ShowReference(), arg2);
                }
            }

            parser.ClearAssembly();
        }

        /// <summary>
        /// flex draws two relative curves from twelve values. The thirteenth value, the flex depth,
        /// is not used and is removed by the clear.
        /// </summary>
        private void SortAssistant(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            double arg0 = parser.ShowReference();
            double arg1 = parser.ShowReference();
            double arg2 = parser.ShowReference();
            double arg3 = parser.ShowReference();
            double arg4 = parser.ShowReference();
            double arg5 = parser.ShowReference();
            pathWriter.ListCondition(arg0, arg1, arg2, arg3, arg4, arg5);

            arg0 = parser.ShowReference();
            arg1 = parser.ShowReference();
            arg2 = parser.ShowReference();
            arg3 = parser.ShowReference();
            arg4 = parser.ShowReference();
            arg5 = parser.ShowReference();
            pathWriter.ListCondition(arg0, arg1, arg2, arg3, arg4, arg5);
            parser.ClearAssembly();
        }

        /// <summary>
        /// hflex: seven operands make two curves that start and end at the same y. The two middle
        /// control points share dy2, which the second curve takes back as -dy2.
        /// </summary>
        private void PrintMenu(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            double arg0 = parser.ShowReference();
            double arg1 = parser.ShowReference();
            double arg2 = parser.ShowReference();
            double arg3 = parser.ShowReference();
            double arg4 = parser.ShowReference();
            double arg5 = parser.ShowReference();
            double arg6 = parser.ShowReference();
            pathWriter.ListCondition(arg0, 0, arg1, arg2, arg3, 0);
            pathWriter.ListCondition(arg4, 0, arg5, -arg2, arg6, 0);
            parser.ClearAssembly();
        }
        /// <summary>
        /// flex1 takes eleven values. Five dx,dy pairs set the first curve and most of the second.
        /// The last value is the second curve's final dx or dy, and the other axis is chosen to
        /// bring the end back to the start.
        /// </summary>
        private void RegisterLine(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            double arg0 = parser.ShowReference();
            double arg1 = parser.ShowReference();
            double arg2 = parser.ShowReference();
            double arg3 = parser.ShowReference();
            double arg4 = parser.ShowReference();
            double arg5 = parser.ShowReference();
            double arg6 = parser.ShowReference();
            double arg7 = parser.ShowReference();
            double arg8 = parser.ShowReference();
            double arg9 = parser.ShowReference();

            // Net displacement of the first five points, used to decide which axis the last value
            // belongs to.
            double X = arg0 + arg2 + arg4 + arg6 + arg8;
            double Y = arg1 + arg3 + arg5 + arg7 + arg9;
            double lastArg = parser.ShowReference();
            double arg10 = 0;
            double arg11 = 0;
            // For example, with X = 100 and Y = 20 the move is mostly horizontal, so the last
            // value is dx6 and dy6 = -20, which ends at the starting height. If |X| <= |Y|, the
            // last value is dy6 and dx6 = -X.
            if (Math.Abs(X) > Math.Abs(Y))
            {
                arg10 = lastArg;
                arg11 = -Y;
            }
            else
            {
                arg10 = -X;
                arg11 = lastArg;
            }

            pathWriter.ListCondition(arg0, arg1, arg2, arg3, arg4, arg5);
            pathWriter.ListCondition(arg6, arg7, arg8, arg9, arg10, arg11);
            parser.ClearAssembly();
        }

        /// <summary>
        /// hflex1: nine operands; the second curve ends with a dy that cancels the earlier ones so
        /// the flex returns to its starting height.
        /// </summary>
        private void ResolveToolbox(XmlFileType parser, ExtensibleGraphicPath pathWriter)
        {
            double arg0 = parser.ShowReference();
            double arg1 = parser.ShowReference();
            double arg2 = parser.ShowReference();
            double arg3 = parser.ShowReference();
            double arg4 = parser.ShowReference();
            double arg5 = parser.ShowReference();
            double arg6 = parser.ShowReference();
            double arg7 = parser.ShowReference();
            double arg8 = parser.ShowReference();
            pathWriter.ListCondition(arg0, arg1, arg2, arg3, arg4, 0);
            // The final dy cancels dy1, dy2 and dy5. For example, 5, 3 and -2 give -6, so the net
            // vertical change is 0.
            pathWriter.ListCondition(arg5, 0, arg6, arg7, arg8, -(arg1 + arg3 + arg7));
            parser.ClearAssembly();
        }

        /// <summary>
        /// endchar. With at least four operands it draws an accented glyph: the base charstring
        /// first, then the accent offset by the given x,y. With fewer operands both arrays stay
        /// null and nothing happens.
        /// </summary>
        private void ListCondition(int refNum, XmlFileType parser, ref int managerToken, ExtensibleGraphicPath pathWriter)
        {
            byte[] accentCharstring;
            byte[] baseCharstring;
            double x, y;
            // Takes the accent operands off the stack and resolves both charstrings.
            this.IncreaseGroup(parser, out accentCharstring, out baseCharstring, out x, out y);
            if (accentCharstring != null && baseCharstring != null)
            {
                // At the depth limit the composite is skipped silently. Its operands were already
                // consumed.
                if (this.nestingDepth >= MaxSubroutineNesting)
                {
                    return;
                }
                this.nestingDepth++;
                try
                {
                    this.IncreaseStream(
                        baseCharstring,
                        refNum,
                        parser,
                        ref managerToken,
                        pathWriter);

                    // The offset is applied on the writer between the two charstrings, so only the
                    // accent's coordinates are shifted.
                    pathWriter.SearchIcon(x, y);
                    // The accent charstring declares its own stems, so the hint count restarts at
                    // 0 for its hintmask lengths.
                    managerToken = 0;
                    this.IncreaseStream(
                        accentCharstring,
                        refNum,
                        parser,
                        ref managerToken,
                        pathWriter);
                }
                finally
                {
                    this.nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Reads the four accent operands: x offset, y offset, base code and accent code, in push
        /// order. Both codes are converted through DetachMemory before their charstrings are
        /// fetched. With fewer than four operands, all outputs stay null or 0.
        /// </summary>
        private void IncreaseGroup(XmlFileType parser, out byte[] amCharstringBytes, out byte[] bsCharstringBytes, out double asb, out double accentOffsetY)
        {
            int amIndex = 0;
            int bsIndex = 0;

            bsCharstringBytes = amCharstringBytes = null;
            asb = accentOffsetY = 0;
            if (parser.IncreaseStream >= 4)
            {
                // Values beyond the last four, such as a leading width, are removed from the
                // bottom and discarded.
                while (parser.IncreaseStream >= 5)
                {
                    double arg = parser.ShowReference();
                }
                asb = parser.ShowReference();
                accentOffsetY = parser.ShowReference();
                bsIndex = (int)parser.ShowReference();
                amIndex = (int)parser.ShowReference();

                // If either lookup returns null, the caller draws neither glyph.
                amIndex = this.encodingName.DetachMemory(amIndex);
                amCharstringBytes = this.encodingName.OpenPartition(amIndex);
                bsIndex = this.encodingName.DetachMemory(bsIndex);
                bsCharstringBytes = this.encodingName.OpenPartition(bsIndex);
            }
        }

        /// <summary>
        /// callsubr. Pops the subroutine index from the top of the stack and interprets that
        /// subroutine with the same stack, so its operators see the caller's operands.
        /// </summary>
        private void Enable(int refNum, XmlFileType parser, ref int managerToken, ExtensibleGraphicPath pathWriter)
        {
            // The index is popped before the null and depth checks, so a skipped call still
            // consumes it.
            int localSubroutineIndex = (int)parser.SplitContext();
            // get subr bytes
            byte[] charstring = this.encodingName.SaveToolbox(refNum, localSubroutineIndex, true);
            if (charstring != null)
            {
                if (this.nestingDepth >= MaxSubroutineNesting)
                {
                    return;
                }
                this.nestingDepth++;
                try
                {
                    this.IncreaseStream(
                        charstring,
                        refNum,
                        parser,
                        ref managerToken,
                        pathWriter);
                }
                finally
                {
                    this.nestingDepth--;
                }
            }
        }

        /// <summary>
        /// callgsubr. Same as callsubr but fetches from the global set through LoadMenuItem,
        /// without refNum.
        /// </summary>
        private void EditPlugin(int refNum, XmlFileType parser, ref int managerToken, ExtensibleGraphicPath pathWriter)
        {
            int globalSubroutineIndex = (int)parser.SplitContext();
            byte[] charstring = this.encodingName.LoadMenuItem(globalSubroutineIndex, true);
            if (charstring != null)
            {
                if (this.nestingDepth >= MaxSubroutineNesting)
                {
                    return;
                }
                this.nestingDepth++;
                try
                {
                    this.IncreaseStream(
                        charstring,
                        refNum,
                        parser,
                        ref managerToken,
                        pathWriter);
                }
                finally
                {
                    this.nestingDepth--;
                }
            }
        }

        /// <summary>
        /// and: pushes 1 only if both popped values are non-zero, otherwise 0.
        /// </summary>
        private void ViewDevice(XmlFileType parser)
        {
            double arg0 = parser.SplitContext();
            double arg1 = parser.SplitContext();
            if (arg1 != 0 && arg0 != 0)
            {
                parser.AttachOutline(1);
            }
            else
            {
                parser.AttachOutline(0);
            }
        }

        /// <summary>
        /// or: pushes 1 if either popped value is non-zero.
        /// </summary>
        private void PublishPlugin(XmlFileType parser)
        {
            double arg0 = parser.SplitContext();
            double arg1 = parser.SplitContext();
            if (arg1 != 0 || arg0 != 0)
            {
                parser.AttachOutline(1);
            }
            else
            {
                parser.AttachOutline(0);
            }
        }

        /// <summary>
        /// not: pushes 1 for 0 and 0 for any other value.
        /// </summary>
        private void ViewOutline(XmlFileType parser)
        {
            double arg0 = parser.SplitContext();

            if (arg0 == 0)
            {
                parser.AttachOutline(1);
            }
            else
            {
                parser.AttachOutline(0);
            }
        }

        /// <summary>
        /// eq: pushes 1 when the two popped values are equal.
        /// </summary>
        private void LoadConnection(XmlFileType parser)
        {
            double arg0 = parser.SplitContext();
            double arg1 = parser.SplitContext();

            if (arg1 == arg0)
            {
                parser.AttachOutline(1);
            }
            else
            {
                parser.AttachOutline(0);
            }
        }

        /// <summary>
        /// ifelse. The names follow pop order, so v1 is the last value pushed. With 10 20 1 2
        /// pushed, v1=2, v2=1, s1=20, s2=10, and since 1 &lt;= 2 the result is 10, the first value
        /// pushed.
        /// </summary>
        private void SaveDomain(XmlFileType parser)
        {
            double v1 = parser.SplitContext();
            double v2 = parser.SplitContext();
            double s1 = parser.SplitContext();
            double s2 = parser.SplitContext();
            if (v2 <= v1)
            {
                parser.AttachOutline(s2);
            }
            else
            {
                parser.AttachOutline(s1);
            }
        }

        /// <summary>
        /// put. The index is on top and the value below it. Both are popped even when the index is
        /// outside 0..63, in which case nothing is stored. The cast truncates, so 2.9 becomes slot
        /// 2.
        /// </summary>
        private void CheckDevice(XmlFileType parser)
        {
            int index = (int)parser.SplitContext();
            double val = parser.SplitContext();
            if (index >= 0 && index < this.nextFilter.Length)
            {
                this.nextFilter[index] = val;
            }
        }

        /// <summary>
        /// get. If the index is out of range nothing is pushed, so the stack shrinks by one.
        /// </summary>
        private void ChangeDeployment(XmlFileType parser)
        {
            int index = (int)parser.SplitContext();
            if (index >= 0 && index < this.nextFilter.Length)
            {
                parser.AttachOutline(this.nextFilter[index]);
            }
        }

        /// <summary>
        /// abs: replaces the top value with its absolute value.
        /// </summary>
        private void SelectDockingPane(XmlFileType parser)
        {
            double val = parser.SplitContext();
            parser.AttachOutline(Math.Abs(val));
        }

        /// <summary>
        /// add: pops two values and pushes their sum.
        /// </summary>
        private void PublishPath(XmlFileType parser)
        {
            double val2 = parser.SplitContext();
            double val1 = parser.SplitContext();
            parser.AttachOutline(val1 + val2);
        }

        /// <summary>
        /// sub: subtracts the top value from the one below it. With 10 3 pushed, the result is 7.
        /// </summary>
        private void DetachActivator(XmlFileType parser)
        {
            double val2 = parser.SplitContext();
            double val1 = parser.SplitContext();
            parser.AttachOutline(val1 - val2);
        }

        /// <summary>
        /// div: the one-below-top value divided by the top value. A zero divisor pushes 0.
        /// </summary>
        private void SortIcon(XmlFileType parser)
        {
            double val2 = parser.SplitContext();
            double val1 = parser.SplitContext();
            if (val2 != 0)
            {
                parser.AttachOutline(val1 / val2);
            }
            else
            {
                parser.AttachOutline(0);
            }
        }

        /// <summary>
        /// neg: replaces the top value with its negation.
        /// </summary>
        private void SortPartition(XmlFileType parser)
        {
            double val1 = parser.SplitContext();
            parser.AttachOutline(-val1);
        }

        /// <summary>
        /// random: takes no operands. A new Random is created on each call, and a result of exactly
        /// 0 is replaced by 1, so the pushed value is never 0.
        /// </summary>
        private void SelectBookmark(XmlFileType parser)
        {
            float rand = (float)new Random().NextDouble();
            if (rand == 0)
            {
                rand = 1;
            }
            parser.AttachOutline(rand);
        }

        /// <summary>
        /// mul: pops two values and pushes their product.
        /// </summary>
        private void DeleteSolution(XmlFileType parser)
        {
            double val2 = parser.SplitContext();
            double val1 = parser.SplitContext();
            parser.AttachOutline(val1 * val2);
        }

        /// <summary>
        /// sqrt: negative input is treated as 0, and the result is reduced to float precision
        /// before being pushed.
        /// </summary>
        private void DisposeOptions(XmlFileType parser)
        {
            double val1 = parser.SplitContext();
            if (val1 < 0)
            {
                val1 = 0;
            }
            parser.AttachOutline((float)Math.Sqrt(val1));
        }

        /// <summary>
        /// drop: pops the top value and discards it.
        /// </summary>
        private void FindActivator(XmlFileType parser)
        {
            double i1 = parser.SplitContext();
        }

        /// <summary>
        /// exch: pushes the two popped values back in reversed order, so 1 2 becomes 2 1.
        /// </summary>
        private void ExitProject(XmlFileType parser)
        {
            double val2 = parser.SplitContext();
            double val1 = parser.SplitContext();
            parser.AttachOutline(val2);
            parser.AttachOutline(val1);
        }

        /// <summary>
        /// index: after the index is popped, a negative or too-large index falls back to 0. With
        /// four values left and index 1, the code reads parser[2] and pushes a copy of it.
        /// </summary>
        private void DisposePage(XmlFileType parser)
        {
            int index = (int)parser.SplitContext();
            if (index < 0 || index >= parser.IncreaseStream)
            {
                index = 0;
            }
            parser.AttachOutline(parser[parser.IncreaseStream - index - 1]);
        }

        /// <summary>
        /// roll: the top value is the shift and the one below it the count. Both are popped, and a
        /// count of 0 or less leaves the rest of the stack untouched.
        /// </summary>
        private void ExtractXmlFile(XmlFileType parser)
        {
            int val1 = (int)parser.SplitContext();
            int val2 = (int)parser.SplitContext();
            if (val2 > 0)
            {
                parser.DisconnectToolbox(val2, val1);
            }
        }

        /// <summary>
        /// dup: pushes again the value returned by the parser's BuildPage.
        /// </summary>
        private void ViewConnection(XmlFileType parser)
        {
            parser.AttachOutline(parser.BuildPage());
        }

    }
}
