/*
 * Turns a glyph's charstring bytes into a scaled outline path and keeps per-font lookup data for
 * the renderer. SymbolProvider.DeleteDockingPane fetches the bytes for a glyph code and resets its
 * per-glyph state. It then runs ExitIcon over two OptionsTree stacks: ExitIcon decodes the number
 * encodings, pushes values onto the operand stack and dispatches each operator byte to a handler
 * that reads operands and adds moves, lines and curves to a shared GraphicPath. The finished path
 * is scaled by 1/ChangeToolbox. AssemblyDictionary maps codes to decoded streams that
 * CloneTemplate loads from a COS dictionary.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Interprets charstrings. The outline is built directly into a GraphicPath, and hints are read
    /// off the stack and dropped. The fields hold state that lasts while a single glyph is decoded,
    /// including nested callsubr and seac runs.
    /// </summary>
    internal class SymbolProvider
    {
        /// <summary>
        /// Holds the subroutine ids currently being run by callsubr. An id already present is not
        /// entered again. The dictionary is cleared at the start of each glyph.
        /// </summary>
        private Dictionary<int, int> windowCount = null;
        /// <summary>
        /// Counts how deeply seac has nested charstrings. It is reset to 0 for each glyph, and at 8
        /// or more InsertRegistry draws nothing.
        /// </summary>
        private int logSet;
        private byte[] activeLog;
        private IconList userDataPosition;
        /// <summary>
        /// Sixty-four storage slots written by DisposeTemplate (store) and read by BuildPartition
        /// (load). Both check the index against this length.
        /// </summary>
        private double[] generatorToken;
        /// <summary>
        /// Set while a flex sequence is in progress (othersubr 1 through othersubr 0). While it is
        /// set, the moveto handlers record points instead of moving the pen.
        /// </summary>
        private bool valuesMap;
        /// <summary>
        /// The seven relative points collected during flex. Slot 0 is the reference point and slots
        /// 1 to 6 are the control points of the two curves.
        /// </summary>
        private PdfPoint[] containerEnabled;
        /// <summary>
        /// Index of the flex point that the next moveto fills. Othersubr 1 sets it to 0 and
        /// othersubr 2 adds one, so a complete flex leaves it at 7.
        /// </summary>
        private int nameCount;

        /// <summary>
        /// The IconList supplies glyph charstrings, subroutines and the units scale used by every
        /// later call. The arrays are created once and reused for every glyph.
        /// </summary>
        internal SymbolProvider(IconList windowCount)
        {
            userDataPosition = windowCount;
            activeLog = new byte[32];
            generatorToken = new double[64];
            containerEnabled = new PdfPoint[7];

            this.windowCount = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the definition for one glyph code. It returns an empty GlyphDefinition when the
        /// code is 256 or more, or when CheckIcon yields no bytes. Otherwise it adds exactly one
        /// path to PrintDevice.
        /// </summary>
        internal GlyphDefinition DeleteDockingPane(int windowCount)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            // Codes must fit in a single byte. For example, code 300 gets an empty definition
            // without any lookup.
            if (windowCount >= 256)
            {
                return glyphDefinition;
            }

            // A null result means the glyph has no charstring, so nothing is added to the
            // definition.
            byte[] bytes = userDataPosition.CheckIcon(windowCount);

            if (bytes != null)
            {
                //initialize stack
                this.windowCount.Clear();
                // Clears the seac depth and any leftover flex state, so one glyph's partial flex
                // or nesting cannot carry into the next.
                this.logSet = 0;
                this.valuesMap = false;
                this.nameCount = 0;

                //create char graphic path
                GraphicPathItem windowOpenCommandMivoza = new GraphicPathItem();
                // The path starts from an item with command 1 and a two-element point array whose
                // values default to 0, giving the outline a starting point at the origin.
                windowOpenCommandMivoza.ItemCommand = 1;
                windowOpenCommandMivoza.Points = new double[2];

                GraphicPath graphicPath = new GraphicPath(windowOpenCommandMivoza);

                OptionsTree parentSet = new OptionsTree();
                OptionsTree currentSet = new OptionsTree();

                // The first stack receives operands; the second carries values that callothersubr
                // leaves for later pop operators.
                ExitIcon(bytes, 0, parentSet, currentSet, graphicPath, this.windowCount);

                // Charstring coordinates are in font units. The matrix scales both axes by
                // 1/ChangeToolbox, so with 1000 units a coordinate of 500 becomes 0.5.
                PdfMatrix charTransform = new PdfMatrix(1.0d / userDataPosition.ChangeToolbox, 0, 0, 1.0d / userDataPosition.ChangeToolbox, 0, 0);

                graphicPath.ExtractCondition(charTransform);

                glyphDefinition.PrintDevice.Add(graphicPath);
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Decodes one charstring byte array. Bytes 32 to 255 and operator 28 encode numbers that
        /// are pushed onto activeLog. Other bytes are operators that read from activeLog and draw
        /// into generatorToken. Subroutine calls and seac re-enter this method with the same stacks
        /// and path, so their operands and drawing continue where the caller left off.
        /// </summary>
        private void ExitIcon(byte[] windowCount, int logSet, OptionsTree activeLog, OptionsTree userDataPosition, GraphicPath generatorToken, Dictionary<int, int> valuesMap)
        {
            bool activeEncode = true;

            int instruction = 0;

            double number = 0;

            byte operatorValue;

            // Multi-byte numbers and escape operators move bytePosition past their extra bytes
            // inside the loop body. The loop's own increment then moves to the next token.
            for (int bytePosition = 0; bytePosition < windowCount.Length; bytePosition++)
            {
                instruction = windowCount[bytePosition];

                //32 -246
                if ((instruction >= 32) && (instruction <= 246))
                {
                    // Single-byte numbers span -107 to 107. For example, byte 139 pushes 0 and
                    // byte 32 pushes -107.
                    number = instruction - 139;

                    activeLog.HideConnection(number);
                }
                //247 - 250
                else if ((instruction >= 247) && (instruction <= 250))
                {
                    // A two-byte number whose second byte is missing clears the operand stack and
                    // ends this charstring.
                    if ((bytePosition + 1) < windowCount.Length)
                    {
                        int byteX = windowCount[bytePosition + 1];

                        // Covers 108 to 1131. For example, bytes 247,0 give 108 and bytes 250,255
                        // give 3*256+255+108 = 1131.
                        number = ((instruction - 247) * 256) + byteX + 108;

                        activeLog.HideConnection(number);
                        bytePosition++;
                    }
                    else
                    {
                        // Returning here ends only this level of decoding. A calling charstring
                        // carries on with its next byte.
                        activeLog.ExitIcon();

                        return;
                    }
                }
                //251 - 254
                else if ((instruction >= 251) && (instruction <= 254))
                {
                    if ((bytePosition + 1) < windowCount.Length)
                    {
                        int byteX = windowCount[bytePosition + 1];

                        // The negative mirror of the range above. For example, bytes 251,0 give
                        // -108 and bytes 254,255 give -1131.
                        number = (-(instruction - 251) * 256) - byteX - 108;

                        activeLog.HideConnection(number);
                        bytePosition++;
                    }
                    else
                    {
                        activeLog.ExitIcon();

                        return;
                    }

                }
                else
                {
                    // Operators 0 to 31 that are not listed fall through to default and are
                    // ignored, leaving the operand stack as it was.
                    switch (instruction)
                    {
                        //hstem
                        case 1:
                            DisableFile(activeLog);
                            break;
                        //vstem
                        case 3:
                            LoadDomain(activeLog);
                            break;
                        //vmoveto
                        case 4:
                            CloneContext(activeLog, generatorToken, ref activeEncode);
                            break;
                        //rlineto
                        case 5:
                            OpenForm(activeLog, generatorToken);
                            break;
                        //hlineto
                        case 6:
                            DisableStream(activeLog, generatorToken);
                            break;
                        //vlineto
                        case 7:
                            ExtractCondition(activeLog, generatorToken);
                            break;
                        //rrcurveto
                        case 8:
                            ExtractConnection(activeLog, generatorToken);
                            break;
                        //closepath
                        case 9:
                            ToggleFunction(activeLog, generatorToken);
                            break;
                        //callsubr
                        case 10:
                            // Runs a subroutine inline against the same stacks and path, so it can
                            // consume operands pushed before the call.
                            AllocateXmlFile(logSet, activeLog, userDataPosition, generatorToken, valuesMap);
                            break;
                        //return
                        case 11:
                            DisconnectToolbox();
                            break;
                        //escape
                        case 12:
                            // The escape operator needs a following byte that selects the
                            // sub-operator. Sub-operator codes not listed are ignored.
                            if ((bytePosition + 1) < windowCount.Length)
                            {
                                operatorValue = windowCount[bytePosition + 1];

                                switch (operatorValue)
                                {
                                    //vstem3
                                    case 1:
                                        NavigateSymbol(activeLog);
                                        break;
                                    //hstem3
                                    case 2:
                                        JoinOptions(activeLog);
                                        break;
                                    //seac
                                    case 6:
                                        InsertRegistry(activeLog, userDataPosition, generatorToken, valuesMap);
                                        break;
                                    //sbw
                                    case 7:
                                        HidePane(activeLog, generatorToken);
                                        break;
                                    //div
                                    case 12:
                                        DisconnectPage(activeLog);
                                        break;
                                    //callothersubr
                                    case 16:
                                        RebuildResource(activeLog, userDataPosition, generatorToken);
                                        break;
                                    //pop
                                    case 17:
                                        InsertSolution(activeLog, userDataPosition);
                                        break;
                                    //setcurrentpoint
                                    case 33:
                                        ConnectAssembly(activeLog, generatorToken);
                                        break;
                                }

                                // Skips the sub-operator byte for every escape that has one, known
                                // or not, so decoding stays aligned.
                                bytePosition++;
                            }
                            else
                            {
                                // A trailing escape byte only clears the stack. The loop then ends
                                // because no bytes remain.
                                activeLog.ExitIcon();
                            }
                            break;
                        //hsbw
                        case 13:
                            DeletePage(activeLog, generatorToken);
                            break;
                        //endchar
                        case 14:
                            ConnectRegistry(activeLog, generatorToken);
                            break;
                        // Operator 18 is handled exactly like hstem: two operands are read and the
                        // stack is cleared.
                        case 18:
                            DisableFile(activeLog);
                            break;
                        //rmoveto
                        case 21:
                            OpenStub(activeLog, generatorToken, ref activeEncode);
                            break;
                        //hmoveto
                        case 22:
                            NavigateDatabase(activeLog, generatorToken, ref activeEncode);
                            break;
                        //short
                        case 28:
                            if ((bytePosition + 2) < windowCount.Length)
                            {
                                // A big-endian 16-bit signed value. For example, bytes 0xFF,0x38
                                // give (short)0xFF38 = -200.
                                number = (short)((windowCount[bytePosition + 1] << 8) + windowCount[bytePosition + 2]);

                                activeLog.HideConnection(number);

                                // Moves past both data bytes so they are not read as operators.
                                bytePosition += 2;
                            }
                            else
                            {
                                activeLog.ExitIcon();
                            }
                            break;
                        //vhcurveto
                        case 30:
                            SelectEditor(activeLog, generatorToken);
                            break;
                        //hvcurveto
                        case 31:
                            SaveView(activeLog, generatorToken);
                            break;
                        //long
                        case 255:
                            if ((bytePosition + 4) < windowCount.Length)
                            {
                                // A big-endian 32-bit integer. For example, bytes 0,1,0,0 give
                                // 65536. A first byte of 0x80 or more makes the int negative.
                                number = (windowCount[bytePosition + 1] << 24) + (windowCount[bytePosition + 2] << 16) + (windowCount[bytePosition + 3] << 8) + windowCount[bytePosition + 4];
                            }
                            else
                            {
                                // When fewer than four bytes follow, the stack is cleared, nothing
                                // is pushed and decoding resumes at the next byte.
                                activeLog.ExitIcon();
                                break;
                            }

                            activeLog.HideConnection(number);
                            bytePosition += 4;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the two stem operands and discards them, since hints do not affect the path. It
        /// then clears the stack so later operators start empty.
        /// </summary>
        private void DisableFile(OptionsTree windowCount)
        {
            //hstem
            double y = windowCount.AllocatePath();
            double x = windowCount.AllocatePath();

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Reads the six operands of a three-stem hint, discards them and clears the stack.
        /// </summary>
        private void JoinOptions(OptionsTree windowCount)
        {
            //hstem3

            double y1 = windowCount.AllocatePath();
            double x1 = windowCount.AllocatePath();
            double y2 = windowCount.AllocatePath();
            double x2 = windowCount.AllocatePath();
            double y = windowCount.AllocatePath();
            double x = windowCount.AllocatePath();

            windowCount.ExitIcon();
        }

        private void LoadDomain(OptionsTree windowCount)
        {
            //vstem

            double y = windowCount.AllocatePath();
            double x = windowCount.AllocatePath();

            windowCount.ExitIcon();
        }

        private void NavigateSymbol(OptionsTree windowCount)
        {
            JoinOptions(windowCount); //both commands have same parameter set
        }

        /// <summary>
        /// Returns how many mask bytes cover logSet hints, one bit per hint. For example, 8 hints
        /// give 1 byte, 9 give 2 and 0 give 0. If operands are pending they are first treated as
        /// vstem, and the stack is cleared before returning. The ref bool is not read.
        /// </summary>
        private int SortBuilder(OptionsTree windowCount, ref int logSet, ref bool activeLog)
        {
            int dataSize = 0;

            if (windowCount.DisableFunction > 0)
            {
                LoadDomain(windowCount);
            }

            if (logSet > 0)
            {
                dataSize = ((logSet - 1) / 8) + 1; //more then one byte possible            
            }

            windowCount.ExitIcon();

            return dataSize;
        }

        /// <summary>
        /// Same computation as SortBuilder. For example, 17 hints give ((17-1)/8)+1 = 3 bytes, and
        /// the stack is cleared before returning.
        /// </summary>
        private int ReplaceStub(OptionsTree windowCount, ref int logSet, ref bool activeLog)
        {
            int dataSize = 0;

            if (windowCount.DisableFunction > 0)
            {
                LoadDomain(windowCount);
            }

            if (logSet > 0)
            {
                dataSize = ((logSet - 1) / 8) + 1; //more then one byte possible            
            }

            windowCount.ExitIcon();

            return dataSize;
        }

        /// <summary>
        /// Reads the two values (normally left by the flex pops) and drops them. The pen is not
        /// moved, because the flex curves already end at that point.
        /// </summary>
        private void ConnectAssembly(OptionsTree windowCount, GraphicPath logSet)
        {
            //setcurrentpoint

            double y = windowCount.AllocatePath();
            double x = windowCount.AllocatePath();

            windowCount.ExitIcon();
        }

        /// <summary>
        /// The top value is read first and discarded. The next value becomes the x origin, with y
        /// 0, of the path via ConnectAssembly.
        /// </summary>
        private void DeletePage(OptionsTree windowCount, GraphicPath logSet)
        {
            //hsbw

            double y = windowCount.AllocatePath();
            double x = windowCount.AllocatePath();
            // Sets the path's starting point before any moveto, so later relative moves are offset
            // from it.
            logSet.ConnectAssembly(x, 0);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Of the four values, the first two read are discarded. The last two become the starting
        /// point, passed to ConnectAssembly as (x, y).
        /// </summary>
        private void HidePane(OptionsTree windowCount, GraphicPath logSet)
        {
            //sbw

            double dy1 = windowCount.AllocatePath(); //wy
            double dx1 = windowCount.AllocatePath(); //wx
            double dy2 = windowCount.AllocatePath(); //sby
            double dx2 = windowCount.AllocatePath(); //sbx
            logSet.ConnectAssembly(dx2, dy2);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// The top of the stack is read first, so dy comes before dx. During flex the delta is
        /// stored as the next flex point instead of moving the pen.
        /// </summary>
        private void OpenStub(OptionsTree windowCount, GraphicPath logSet, ref bool activeLog)
        {
            //rmoveto

            double dy1 = windowCount.AllocatePath(); //dy1
            double dx1 = windowCount.AllocatePath(); //dx1

            // The 0 to 6 bounds keep the write inside the seven-slot array even if more than seven
            // flex points arrive.
            if (valuesMap && (nameCount >= 0 && nameCount < 7))
            {
                containerEnabled[nameCount] = new PdfPoint();
                containerEnabled[nameCount].X = dx1;
                containerEnabled[nameCount].Y = dy1;
            }
            else
            {
                // Outside flex this is an ordinary relative move.
                logSet.HidePane(dx1, dy1);
            }
            windowCount.ExitIcon();
        }

        /// <summary>
        /// A horizontal relative move. During flex it records the point with y set to 0.
        /// </summary>
        private void NavigateDatabase(OptionsTree windowCount, GraphicPath logSet, ref bool activeLog)
        {
            //hmoveto

            double dx1 = windowCount.AllocatePath(); //dx1

            if (valuesMap && (nameCount >= 0 && nameCount < 7))
            {
                containerEnabled[nameCount] = new PdfPoint();
                // The value is rounded to float precision before it is stored.
                containerEnabled[nameCount].X = (float)dx1;
                containerEnabled[nameCount].Y = 0;
            }
            else
            {
                logSet.HidePane(dx1, 0);
            }

            windowCount.ExitIcon();
        }

        /// <summary>
        /// A vertical relative move. During flex it records the point with x set to 0.
        /// </summary>
        private void CloneContext(OptionsTree windowCount, GraphicPath logSet, ref bool activeLog)
        {
            //vmoveto

            double number = windowCount.AllocatePath(); //dy1


            if (valuesMap && (nameCount >= 0 && nameCount < 7))
            {
                containerEnabled[nameCount] = new PdfPoint();
                containerEnabled[nameCount].X = 0;
                containerEnabled[nameCount].Y = number;
            }
            else
            {
                logSet.HidePane(0, number);
            }

            windowCount.ExitIcon();
        }

        /// <summary>
        /// The top value is dy and the one below it is dx. The path receives them as a relative
        /// line (dx, dy).
        /// </summary>
        private void OpenForm(OptionsTree windowCount, GraphicPath logSet)
        {
            //line to

            double number1 = windowCount.AllocatePath(); //dy1
            double number2 = windowCount.AllocatePath(); //dx1
            logSet.NavigateDatabase(number2, number1);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Draws a horizontal relative line by the single operand.
        /// </summary>
        private void DisableStream(OptionsTree windowCount, GraphicPath logSet)
        {
            //horizonal line

            double number = windowCount.AllocatePath();
            logSet.NavigateDatabase(number, 0);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Draws a vertical relative line by the single operand.
        /// </summary>
        private void ExtractCondition(OptionsTree windowCount, GraphicPath logSet)
        {
            //vertical line

            double number = windowCount.AllocatePath(); //dy1
            logSet.NavigateDatabase(0, number);
        }

        /// <summary>
        /// Operands are read top first, in reverse order, so the six values are named from dy3 back
        /// to dx1. The call then passes them in their original order as one relative curve.
        /// </summary>
        private void ExtractConnection(OptionsTree windowCount, GraphicPath logSet)
        {
            //rrcurveto
            double dy3 = windowCount.AllocatePath(); //dy3
            double dx3 = windowCount.AllocatePath(); //dx3
            double dy2 = windowCount.AllocatePath(); //dy2
            double dx2 = windowCount.AllocatePath(); //dx2
            double dy1 = windowCount.AllocatePath(); //dy1
            double dx1 = windowCount.AllocatePath(); //dx1

            logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, dy3);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Reads operands with DeleteDockingPane in their original order. It emits relative curves
        /// while at least eight operands remain, then one line from the last two. For example, with
        /// 8 operands it draws one curve and then one line.
        /// </summary>
        private void DisableSelection(OptionsTree windowCount, GraphicPath logSet)
        {
            // Using 8 rather than 6 keeps the final two operands for the closing line.
            while (windowCount.DisableFunction >= 8)
            {
                double dx1 = windowCount.DeleteDockingPane();
                double dy1 = windowCount.DeleteDockingPane();
                double dx2 = windowCount.DeleteDockingPane();
                double dy2 = windowCount.DeleteDockingPane();
                double dx3 = windowCount.DeleteDockingPane();
                double dy3 = windowCount.DeleteDockingPane();

                logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            // Takes the last two operands as the closing line.
            double x = windowCount.DeleteDockingPane();
            double y = windowCount.DeleteDockingPane();

            logSet.NavigateDatabase(x, y);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// The mirror of DisableSelection: it draws lines from pairs while at least eight operands
        /// remain, then one curve from the final six.
        /// </summary>
        private void QuoteXmlFile(OptionsTree windowCount, GraphicPath logSet)
        {
            while (windowCount.DisableFunction >= 8)
            {
                double x1 = windowCount.DeleteDockingPane();
                double y1 = windowCount.DeleteDockingPane();

                logSet.NavigateDatabase(x1, y1);
            }


            double dx1 = windowCount.DeleteDockingPane();
            double dy1 = windowCount.DeleteDockingPane();
            double dx2 = windowCount.DeleteDockingPane();
            double dy2 = windowCount.DeleteDockingPane();
            double dx3 = windowCount.DeleteDockingPane();
            double dy3 = windowCount.DeleteDockingPane();

            logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, dy3);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Draws curves whose start and end tangents are vertical. An odd operand count means one
        /// leading dx applies to the first curve only. For example, 5 operands give dx1 and then
        /// one curve, while 8 operands give two curves with dx1 set to 0.
        /// </summary>
        private void IncreaseEmulator(OptionsTree windowCount, GraphicPath logSet)
        {
            //vvcurveto      |  dx1? {dya dxb dyb dyc}+ vvcurveto                               (26) |
            //1st curve start point must be exrtacted

            double dx1 = 0;

            // Only an odd count carries the extra leading dx.
            if (windowCount.DisableFunction % 2 == 1)
            {
                dx1 = windowCount.DeleteDockingPane();
            }

            while (windowCount.DisableFunction >= 4)
            {
                double dy1 = windowCount.DeleteDockingPane();
                double dx2 = windowCount.DeleteDockingPane();
                double dy2 = windowCount.DeleteDockingPane();
                double dy3 = windowCount.DeleteDockingPane();

                logSet.OpenForm(dx1, dy1, dx2, dy2, 0, dy3);

                // Later curves in the same run start vertically, with no x offset.
                dx1 = 0;
            }

            windowCount.ExitIcon();
        }

        /// <summary>
        /// The horizontal counterpart of IncreaseEmulator. An odd count supplies a dy for the first
        /// curve only, and each later curve starts and ends with a y delta of 0.
        /// </summary>
        private void UnregisterClient(OptionsTree windowCount, GraphicPath logSet)
        {
            //hhcurveto      |  dy1? {dxa dxb dyb dxc}+ hhcurveto                               (27) |
            //1st curve start point must be exrtacted

            double dy1 = 0;

            if (windowCount.DisableFunction % 2 == 1)
            {
                dy1 = windowCount.DeleteDockingPane();
            }

            while (windowCount.DisableFunction >= 4)
            {
                double dx1 = windowCount.DeleteDockingPane();
                double dx2 = windowCount.DeleteDockingPane();
                double dy2 = windowCount.DeleteDockingPane();
                double dx3 = windowCount.DeleteDockingPane();

                logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, 0);

                dy1 = 0;
            }

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Reads four operands top first, so the variable names follow read order, not meaning. The
        /// values read are dx3, dy2, dx2 and dy1, in that order.
        /// </summary>
        private void SelectEditor(OptionsTree windowCount, GraphicPath logSet)
        {
            //vhcurveto      |  dy1 dx2 dy2 dx3 vhcurveto


            double dy1 = windowCount.AllocatePath();
            double dx1 = windowCount.AllocatePath();
            double dy2 = windowCount.AllocatePath();
            double dx2 = windowCount.AllocatePath();

            // After the name shuffle the call is (0, dy1, dx2, dy2, dx3, 0): the curve starts
            // vertically and ends horizontally.
            logSet.OpenForm(0, dx2, dy2, dx1, dy1, 0);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Like SelectEditor, the names follow read order: the values read are dy3, dy2, dx2 and
        /// dx1.
        /// </summary>
        private void SaveView(OptionsTree windowCount, GraphicPath logSet)
        {
            //hvcurveto      |  dx1 dx2 dy2 dy3 hvcurveto

            double dy1 = windowCount.AllocatePath();
            double dy2 = windowCount.AllocatePath();
            double dx2 = windowCount.AllocatePath();
            double dy3 = windowCount.AllocatePath();

            // This resolves to (dx1, 0, dx2, dy2, 0, dy3): the curve starts horizontally and ends
            // vertically.
            logSet.OpenForm(dy3, 0, dx2, dy2, 0, dy1);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Draws two consecutive relative curves from twelve operands read in their original order.
        /// </summary>
        private void BuildDialog(OptionsTree windowCount, GraphicPath logSet)
        {
            double dx1 = windowCount.DeleteDockingPane();
            double dy1 = windowCount.DeleteDockingPane();
            double dx2 = windowCount.DeleteDockingPane();
            double dy2 = windowCount.DeleteDockingPane();
            double dx3 = windowCount.DeleteDockingPane();
            double dy3 = windowCount.DeleteDockingPane();

            logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = windowCount.DeleteDockingPane();
            dy1 = windowCount.DeleteDockingPane();
            dx2 = windowCount.DeleteDockingPane();
            dy2 = windowCount.DeleteDockingPane();
            dx3 = windowCount.DeleteDockingPane();
            dy3 = windowCount.DeleteDockingPane();

            logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, dy3);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Reads seven operands and builds two curves, filling the missing y deltas with 0. The
        /// first curve rises by dyb and the second keeps that height.
        /// </summary>
        private void ListOutline(OptionsTree windowCount, GraphicPath logSet)
        {
            double dxa = windowCount.DeleteDockingPane();
            double dxb = windowCount.DeleteDockingPane();
            double dyb = windowCount.DeleteDockingPane();
            double dxc = windowCount.DeleteDockingPane();
            double dxd = windowCount.DeleteDockingPane();
            double dxe = windowCount.DeleteDockingPane();
            double dxf = windowCount.DeleteDockingPane();

            logSet.OpenForm(dxa, 0, dxb, dyb, dxc, 0);
            logSet.OpenForm(dxd, 0, dxe, 0, dxf, 0);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Reads ten deltas for five points, then one final value fd. That value is the last
        /// curve's end delta along whichever axis has the larger total displacement.
        /// </summary>
        private void BuildClient(OptionsTree windowCount, GraphicPath logSet)
        {
            double dx1 = windowCount.DeleteDockingPane();
            double dy1 = windowCount.DeleteDockingPane();
            double dx2 = windowCount.DeleteDockingPane();
            double dy2 = windowCount.DeleteDockingPane();
            double dx3 = windowCount.DeleteDockingPane();
            double dy3 = windowCount.DeleteDockingPane();
            double dx4 = windowCount.DeleteDockingPane();
            double dy4 = windowCount.DeleteDockingPane();
            double dx5 = windowCount.DeleteDockingPane();
            double dy5 = windowCount.DeleteDockingPane();

            double sdx = dx1 + dx2 + dx3 + dx4 + dx5;
            double sdy = dy1 + dy2 + dy3 + dy4 + dy5;

            double fd = windowCount.DeleteDockingPane();
            double dx6 = 0;
            double dy6 = 0;

            // For example, if the x deltas sum to 50 and the y deltas to -10, then |50| > |-10|,
            // so fd becomes dx6 and dy6 is 0. On a tie, fd goes to y.
            if (Math.Abs(sdx) > Math.Abs(sdy))
            {
                dx6 = fd;
            }
            else
            {
                dy6 = fd;
            }

            logSet.OpenForm(dx1, dy1, dx2, dy2, dx3, dy3);
            logSet.OpenForm(dx4, dy4, dx5, dy5, dx6, dy6);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Reads nine operands and builds two curves, with 0 wherever the call supplies no operand.
        /// </summary>
        private void OpenAddin(OptionsTree windowCount, GraphicPath logSet)
        {
            double dxa = windowCount.DeleteDockingPane();
            double dya = windowCount.DeleteDockingPane();
            double dxb = windowCount.DeleteDockingPane();
            double dyb = windowCount.DeleteDockingPane();
            double dxc = windowCount.DeleteDockingPane();
            double dyc = windowCount.DeleteDockingPane();
            double dxd = windowCount.DeleteDockingPane();
            double dyd = windowCount.DeleteDockingPane();
            double dxe = windowCount.DeleteDockingPane();

            logSet.OpenForm(dxa, dya, dxb, dyb, dxc, 0);
            logSet.OpenForm(dyc, 0, dxd, dyd, dxe, 0);

            windowCount.ExitIcon();
        }

        /// <summary>
        /// Closes the current subpath in the path. The operand stack is not touched.
        /// </summary>
        private void ToggleFunction(OptionsTree windowCount, GraphicPath logSet)
        {
            logSet.SortBuilder();
        }

        /// <summary>
        /// Closes the subpath at the end of the charstring. Any bytes after it are still decoded by
        /// the loop.
        /// </summary>
        private void ConnectRegistry(OptionsTree windowCount, GraphicPath logSet)
        {
            logSet.SortBuilder();
        }

        /// <summary>
        /// Draws an accented glyph. One charstring is drawn, the offset is applied through
        /// DeletePage, and a second charstring is drawn into the same path. Each is decoded with
        /// the current stacks.
        /// </summary>
        private void InsertRegistry(OptionsTree windowCount, OptionsTree logSet, GraphicPath activeLog, Dictionary<int, int> userDataPosition)
        {
            this.logSet++;

            // Limits seac nesting. The counter is reset per glyph in DeleteDockingPane.
            if (this.logSet >= 8)
            {
                //nesting too deep
                return;
            }

            byte[] localSubr;
            byte[] subr;
            double offset;
            double index;

            // Fills the two charstrings, the offset pair and the subr index from the operand
            // stack. If there are too few operands, both arrays stay null and nothing is drawn.
            DetachDirectory(windowCount, out localSubr, out subr, out offset, out index);


            if (localSubr != null && subr != null)
            {
                //draw subr
                ExitIcon(subr, 0, windowCount, logSet, activeLog, userDataPosition);

                // Applies the offset between the two drawings, so only the second charstring is
                // shifted.
                activeLog.DeletePage(offset, index);

                //draw subr local 
                ExitIcon(localSubr, 0, windowCount, logSet, activeLog, userDataPosition);
            }

            this.logSet--;
        }

        /// <summary>
        /// Reads the seac operands in their original order. Any operands beyond four at the front
        /// are dropped first. The next two become the offset pair. The last two are codes passed to
        /// DisposeGroup to fetch the charstrings, and either fetch may return null.
        /// </summary>
        private void DetachDirectory(OptionsTree windowCount, out byte[] logSet, out byte[] activeLog, out double userDataPosition, out double generatorToken)
        {
            int localBias = 0;
            int globalBias = 0;

            userDataPosition = generatorToken = 0;

            logSet = activeLog = null;

            if (windowCount.DisableFunction >= 4)
            {
                // For example, with five operands the first is discarded, leaving exactly four.
                while (windowCount.DisableFunction >= 5)
                {
                    //skip extra operands
                    double value = windowCount.DeleteDockingPane();
                }

                // These two values are the offset later passed to DeletePage.
                userDataPosition = windowCount.DeleteDockingPane();
                generatorToken = windowCount.DeleteDockingPane();
                globalBias = (int)windowCount.DeleteDockingPane();
                localBias = (int)windowCount.DeleteDockingPane();

                //get subrs
                activeLog = this.userDataPosition.DisposeGroup(globalBias);
                logSet = this.userDataPosition.DisposeGroup(localBias);
            }
        }

        /// <summary>
        /// Nothing is needed for return, because a subroutine ends when ExitIcon reaches the end of
        /// its bytes.
        /// </summary>
        private void DisconnectToolbox()
        {
        }

        /// <summary>
        /// callsubr: reads the subr number from the top of the operand stack. It runs the bytes
        /// from AddConnection with the same stacks and path, guarded so an id already running is
        /// skipped.
        /// </summary>
        private void AllocateXmlFile(int windowCount, OptionsTree logSet, OptionsTree activeLog, GraphicPath userDataPosition, Dictionary<int, int> generatorToken)
        {
            // The popped value is truncated to int, so 3.7 selects subr 3.
            int id = (int)logSet.AllocatePath();

            //recursion prevention
            if (generatorToken.ContainsKey(id))
            {
                return;
            }

            // Marks the id as running, so a subr that calls itself directly or indirectly returns
            // at once instead of recursing without end.
            generatorToken[id] = id;

            byte[] bytes = this.userDataPosition.AddConnection(id);

            if (bytes != null)
            {
                ExitIcon(bytes, windowCount, logSet, activeLog, userDataPosition, generatorToken);
            }

            // Unmarks the id after it finishes, so later sibling calls to the same subr still run.
            bool removed = generatorToken.Remove(id);
        }

        /// <summary>
        /// callothersubr: reads the othersubr number first, then the argument count, which is not
        /// used. Numbers 0 to 3 drive flex and hint replacement; any other number consumes only
        /// those two values.
        /// </summary>
        private void RebuildResource(OptionsTree windowCount, OptionsTree logSet, GraphicPath activeLog)
        {
            // The othersubr number is on top because it is pushed last.
            int hintIndex = (int)windowCount.AllocatePath();
            double argumentCount = windowCount.AllocatePath();

            switch (hintIndex)
            {
                case 0:
                    //end flex
                    int endY = (int)windowCount.AllocatePath();
                    int endX = (int)windowCount.AllocatePath();

                    double flexHeight = windowCount.AllocatePath();

                    // Curves are drawn only when all seven flex points were recorded. Otherwise
                    // the points are dropped and only the end point is passed on.
                    if (nameCount == 7)
                    {
                        double x0 = containerEnabled[0].X;
                        double y0 = containerEnabled[0].Y;

                        // Point 1 is relative to the reference point 0, so adding them gives the
                        // first control delta from the current point. The remaining points are
                        // already relative to the point before them, as OpenForm expects.
                        double x1 = x0 + containerEnabled[1].X;
                        double y1 = y0 + containerEnabled[1].Y;
                        double x2 = containerEnabled[2].X;
                        double y2 = containerEnabled[2].Y;
                        double x3 = containerEnabled[3].X;
                        double y3 = containerEnabled[3].Y;

                        activeLog.OpenForm(x1, y1, x2, y2, x3, y3);

                        x1 = containerEnabled[4].X;
                        y1 = containerEnabled[4].Y;
                        x2 = containerEnabled[5].X;
                        y2 = containerEnabled[5].Y;
                        x3 = containerEnabled[6].X;
                        y3 = containerEnabled[6].Y;


                        activeLog.OpenForm(x1, y1, x2, y2, x3, y3);
                    }

                    valuesMap = false;
                    nameCount = 0;
                    // endY is pushed before endX, so the next two pop operators return endX and
                    // then endY, and the operand stack gets x below y for setcurrentpoint.
                    logSet.HideConnection(endY);
                    logSet.HideConnection(endX);
                    break;
                // Starting flex puts the moveto handlers into recording mode from slot 0.
                case 1:
                    //start flex
                    this.valuesMap = true;
                    this.nameCount = 0;
                    break;
                // Advances to the next slot after each recorded moveto.
                case 2:
                    //next flex point
                    this.nameCount++;
                    break;
                // Leaves 3 on the second stack for the following pop, which subr calls typically
                // use to select hint replacement.
                case 3:
                    logSet.HideConnection(3);
                    break;
            }
        }

        /// <summary>
        /// pop: moves the top value of the second stack onto the operand stack. If the second stack
        /// is empty it pushes 0, so a following operator still finds a value.
        /// </summary>
        private void InsertSolution(OptionsTree windowCount, OptionsTree logSet)
        {
            if (logSet.DisableFunction > 0)
            {
                double value = logSet.AllocatePath();

                windowCount.HideConnection(value);
            }
            else
            {
                windowCount.HideConnection(0);
            }
        }

        /// <summary>
        /// and: pushes 1 only when both values are nonzero, otherwise 0.
        /// </summary>
        private void CheckActivator(OptionsTree windowCount)
        {
            //and

            double number = windowCount.AllocatePath();
            double number1 = windowCount.AllocatePath();

            if ((number1 == 0) || (number == 0))
            {
                windowCount.HideConnection(0);
            }
            else
            {
                windowCount.HideConnection(1);
            }
        }

        /// <summary>
        /// or: pushes 1 when either value is nonzero. For example, 0 and 2 give 1.
        /// </summary>
        private void UncheckAddin(OptionsTree windowCount)
        {
            //or

            double number = windowCount.AllocatePath();
            double number1 = windowCount.AllocatePath();

            if ((number1 != 0) || (number != 0))
            {
                windowCount.HideConnection(1);
            }
            else
            {
                windowCount.HideConnection(0);
            }
        }

        /// <summary>
        /// not: pushes 1 for 0 and 0 for any other value.
        /// </summary>
        private void FindTreeNode(OptionsTree windowCount)
        {
            //not


            double number = windowCount.AllocatePath();

            if (number != 0)
            {
                windowCount.HideConnection(0);
            }
            else
            {
                windowCount.HideConnection(1);
            }
        }

        /// <summary>
        /// eq: pushes 1 when the two values are exactly equal as doubles.
        /// </summary>
        private void DeployControl(OptionsTree windowCount)
        {
            //eq

            double number = windowCount.AllocatePath();
            double number1 = windowCount.AllocatePath();

            if (number1 == number)
            {
                windowCount.HideConnection(1);
            }
            else
            {
                windowCount.HideConnection(0);
            }
        }

        /// <summary>
        /// ifelse: reads v2, v1, s2 and s1 in that order. It pushes s1 when v1 &lt;= v2, otherwise
        /// s2. For example, "10 20 3 5 ifelse" pushes 10.
        /// </summary>
        private void TestDialog(OptionsTree windowCount)
        {
            //ifelse

            double number = windowCount.AllocatePath();
            double number1 = windowCount.AllocatePath();
            double number2 = windowCount.AllocatePath();
            double number3 = windowCount.AllocatePath();

            if (number1 <= number)
            {
                windowCount.HideConnection(number3);
            }
            else
            {
                windowCount.HideConnection(number2);
            }
        }

        /// <summary>
        /// store: the index is read first, then the value. Indexes outside 0 to 63 are ignored and
        /// the value is discarded.
        /// </summary>
        private void DisposeTemplate(OptionsTree windowCount)
        {
            //store

            int number = (int)windowCount.AllocatePath();
            double number1 = windowCount.AllocatePath();

            if (number >= 0 && number < generatorToken.Length)
            {
                generatorToken[number] = number1;
            }
        }

        /// <summary>
        /// load: pushes the stored value for an index from 0 to 63. An out-of-range index pushes
        /// nothing, leaving the stack one shorter.
        /// </summary>
        private void BuildPartition(OptionsTree windowCount)
        {
            //load

            int number = (int)windowCount.AllocatePath();

            if (number >= 0)
            {
                if (number < generatorToken.Length)
                {
                    windowCount.HideConnection(generatorToken[number]);
                }
            }
        }

        /// <summary>
        /// abs: replaces the top value with its magnitude.
        /// </summary>
        private void ExtractAspect(OptionsTree windowCount)
        {
            //abs
            double number = windowCount.AllocatePath();
            windowCount.HideConnection(Math.Abs(number));
        }

        /// <summary>
        /// add: sums the two top values.
        /// </summary>
        private void PrintBitmap(OptionsTree windowCount)
        {
            //add

            double number1 = windowCount.AllocatePath();
            double number = windowCount.AllocatePath();

            windowCount.HideConnection(number + number1);
        }

        /// <summary>
        /// sub: subtracts the top value from the one below it. For example, "5 3 sub" reads 3 and
        /// then 5, giving 2.
        /// </summary>
        private void DetachForm(OptionsTree windowCount)
        {
            //sub

            double number1 = windowCount.AllocatePath();
            double number = windowCount.AllocatePath();

            windowCount.HideConnection(number - number1);
        }

        /// <summary>
        /// div: the top value is the divisor. For example, "10 4 div" gives 2.5, and a divisor of 0
        /// pushes 0 instead of an infinity.
        /// </summary>
        private void DisconnectPage(OptionsTree windowCount)
        {
            //divide       

            double number1 = windowCount.AllocatePath();
            double number = windowCount.AllocatePath();

            if (number1 == 0)
            {
                windowCount.HideConnection(0);
            }
            else
            {
                windowCount.HideConnection(number / number1);
            }
        }

        /// <summary>
        /// neg: pushes the negation of the top value.
        /// </summary>
        private void SortMethod(OptionsTree windowCount)
        {
            //neg

            double number = windowCount.AllocatePath();
            windowCount.HideConnection(-number);
        }

        /// <summary>
        /// random: pushes a value in (0, 1]. A draw of exactly 0 is replaced by 1. A new Random is
        /// created on every call.
        /// </summary>
        private void RegisterServer(OptionsTree windowCount)
        {
            //random

            Random random = new Random();
            // The draw is rounded to float precision before it is stored as a double.
            double number1 = (float)random.NextDouble();
            if (number1 == 0)
            {
                number1 = 1;
            }

            windowCount.HideConnection(number1);
        }

        /// <summary>
        /// mul: pushes the product of the two top values.
        /// </summary>
        private void EditPartition(OptionsTree windowCount)
        {
            //mul
            double number1 = windowCount.AllocatePath();
            double number = windowCount.AllocatePath();
            windowCount.HideConnection(number * number1);
        }

        /// <summary>
        /// sqrt: negative inputs are clamped to 0, so the result is never NaN. The root is rounded
        /// to float precision.
        /// </summary>
        private void RegisterActivity(OptionsTree windowCount)
        {
            //sqrt

            double number = windowCount.AllocatePath();
            if (number < 0)
            {
                number = 0;
            }

            windowCount.HideConnection((float)Math.Sqrt(number));
        }

        /// <summary>
        /// Removes the top value and does nothing with it.
        /// </summary>
        private void ToggleConfig(OptionsTree windowCount)
        {
            double number = windowCount.AllocatePath();
        }

        /// <summary>
        /// exch: the value read first is pushed first, so the two top values end up swapped.
        /// </summary>
        private void DeleteMemory(OptionsTree windowCount)
        {
            //exch
            double number1 = windowCount.AllocatePath();
            double number = windowCount.AllocatePath();

            windowCount.HideConnection(number1);
            windowCount.HideConnection(number);
        }

        /// <summary>
        /// index: copies the item i places below the top onto the stack. An out-of-range i is
        /// treated as 0, which duplicates the top.
        /// </summary>
        private void EditOptions(OptionsTree windowCount)
        {
            //index
            int i = (int)windowCount.AllocatePath();

            if (i < 0 || i >= windowCount.DisableFunction)
            {
                i = 0;
            }

            // Counts from the bottom of the indexer. For example, with 3 values and i = 1 it reads
            // element 1, the second from the top.
            windowCount.HideConnection(windowCount[windowCount.DisableFunction - i - 1]);
        }

        /// <summary>
        /// roll: reads the shift j first, then the count n. JoinOptions is called only when n is
        /// positive, so n &lt;= 0 leaves the stack unchanged apart from the two values read.
        /// </summary>
        private void InsertComponent(OptionsTree windowCount)
        {
            //roll

            int j = (int)windowCount.AllocatePath();
            int n = (int)windowCount.AllocatePath();
            if (n > 0)
            {
                windowCount.JoinOptions(n, j);
            }
        }

        /// <summary>
        /// Pushes whatever RebuildQueue returns back onto the same stack.
        /// </summary>
        private void CheckBitmap(OptionsTree windowCount)
        {
            windowCount.HideConnection(windowCount.RebuildQueue());
        }
    }

    /// <summary>
    /// A ControlHelper whose glyph lookup is mostly fixed: BatchBuildCondition returns null and
    /// IncreaseAddin returns -1. Its data is the code-to-stream map filled by CloneTemplate and
    /// read back through FindServer.
    /// </summary>
    internal class AssemblyDictionary : ControlHelper
    {
        /// <summary>
        /// Keyed by the position in dataID whose stream was found. Codes with no stream have no
        /// entry.
        /// </summary>
        private Dictionary<int, PdfStream> optionsSet;
        private PdfMatrix lastOptions;
        /// <summary>
        /// A four-value array that starts as 0, 0, 1, 1 and can be replaced through SplitOutline.
        /// </summary>
        private double[] nodeToken;
        /// <summary>
        /// A one-element array whose element starts as null and is exposed through ResolveEmulator.
        /// </summary>
        private OtfEncodingRecordTable[] keywordsSet;

        /// <summary>
        /// Sets the inherited valuesHeader from ControlSerializer and creates empty or default
        /// state. The stream map stays empty until CloneTemplate runs.
        /// </summary>
        internal AssemblyDictionary()
        {
            valuesHeader = ControlSerializer.generatorToken;

            lastOptions = new PdfMatrix();

            nodeToken = new double[] { 0, 0, 1, 1 };

            optionsSet = new Dictionary<int, PdfStream>();

            keywordsSet = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix UpdateDomain
        {
            get
            {
                return lastOptions;
            }
            set
            {
                lastOptions = value;
            }
        }

        internal double[] SplitOutline
        {
            get
            {
                return nodeToken;
            }
            set
            {
                nodeToken = value;
            }
        }

        internal override OtfEncodingRecordTable[] ResolveEmulator
        {
            get { return keywordsSet; }
        }

        /// <summary>
        /// Returns the decoded stream for the code, or null when CloneTemplate found none. The key
        /// is checked first, so a missing code does not throw.
        /// </summary>
        internal PdfStream FindServer(int windowCount)
        {
            PdfStream crs = null;

            if (optionsSet.ContainsKey(windowCount))
            {
                crs = optionsSet[windowCount];
            }

            return crs;
        }

        /// <summary>
        /// Maps code 0xF000 to 0. Every other code, including 0xF001, is returned unchanged.
        /// </summary>
        internal override int BuildBuilder(int windowCount)
        {
            //map f000 to .notdef
            if (windowCount == 0xF000)
            {
                windowCount = 0;
            }

            return windowCount;

        }

        /// <summary>
        /// Returns null for every code and size.
        /// </summary>
        protected override GlyphDefinition BatchBuildCondition(int windowCount, double logSet)
        {
            return null;
        }

        /// <summary>
        /// Returns -1 for any name, so name lookups never find an id.
        /// </summary>
        internal override int IncreaseAddin(string windowCount)
        {
            //always fail
            int id = -1;

            return id;
        }

        /// <summary>
        /// For each non-null entry in the inherited dataID, builds the key
        /// ConditionResolver.PrintDevice(1) + the entry and looks it up in the dictionary. Only
        /// values that are PdfCosStream are stored, so entries that are missing or of another type
        /// are skipped.
        /// </summary>
        internal void CloneTemplate(PdfCosDictionary windowCount)
        {
            for (int l = 0; l < dataID.Length; l++)
            {
                if (dataID[l] != null)
                {
                    // The "as" cast yields null for a missing key or a non-stream value, which the
                    // next check filters out.
                    PdfCosStream stream = windowCount[ConditionResolver.PrintDevice(1) + dataID[l]] as PdfCosStream;

                    if (stream != null)
                    {
                        optionsSet[l] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
