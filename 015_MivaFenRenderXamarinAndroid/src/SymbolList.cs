/*
 * Turns a glyph's byte program into outline geometry. IncreaseAspect fetches the bytes for a glyph
 * index from a GroupDesigner, resets the nesting, recording and active-routine state, and runs
 * UncheckPlugin, which decodes number bytes and sends operator bytes to private helpers. Decoded
 * numbers go to one AspectToken, and the helpers read them back to drive moves, lines and curves
 * on an ExtensibleGraphicPath. Routines called by number re-enter UncheckPlugin with the same
 * tokens, path and active-routine dictionary, and a second token carries values between operators.
 * After interpretation the path is scaled by 1/ReduceEmulator and its ExtractToolbox result is
 * stored in the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SymbolList
    {
        /// <summary>
        /// Routine numbers currently being run by TestPlugin, each mapped to itself. A routine
        /// whose number is already here is not entered again, so a routine that calls itself
        /// directly or through others stops instead of recursing. Cleared at the start of each
        /// glyph.
        /// </summary>
        Dictionary<int, int> handlerDisposed;
        /// <summary>
        /// Nesting depth of CopyXmlFile. It is raised on entry and lowered on exit, and nesting
        /// stops at 8. Reset to 0 per glyph.
        /// </summary>
        int logID;
        byte[] variable;
        /// <summary>
        /// Supplies the glyph bytes (FindPane), routine bytes (UnregisterMenu), component bytes
        /// (AddImage) and the ReduceEmulator scale divisor.
        /// </summary>
        GroupDesigner nextGenerator;
        /// <summary>
        /// 64 slots written by ResolveDockingPane and read by BatchBuildDevice. Both check the
        /// index against this length, so indexes outside 0..63 are ignored.
        /// </summary>
        double[] timerLength;
        /// <summary>
        /// When true, the moves in QuoteDomain, ExtractControl and JoinProcess are recorded into
        /// firstHandler instead of being drawn. OrderPlugin sets it with index 1 and clears it with
        /// index 0.
        /// </summary>
        bool keywordsList;
        /// <summary>
        /// Seven recorded points. OrderPlugin index 0 turns them into two curves, but only once
        /// currentLock has reached 7.
        /// </summary>
        MivaFen.Graphics.PdfPoint[] firstHandler;
        /// <summary>
        /// Slot in firstHandler that the next recorded move overwrites. Only OrderPlugin index 2
        /// advances it, so several moves between advances replace each other in the same slot.
        /// </summary>
        int currentLock;
        internal SymbolList(GroupDesigner handlerDisposed)
        {
            nextGenerator = handlerDisposed;
            variable = new byte[32];
            timerLength = new double[64];
            firstHandler = new MivaFen.Graphics.PdfPoint[7];
            this.handlerDisposed = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index is 256 or more, or when FindPane gives
        /// no bytes. Otherwise the path gets the glyph's outline and is added once to FormatMethod.
        /// </summary>
        internal GlyphDefinition IncreaseAspect(int handlerDisposed, ExtensibleGraphicPath logID)
        {
            GlyphDefinition variable = new GlyphDefinition();
            if (handlerDisposed < 256)
            {
                byte[] nextGenerator = this.nextGenerator.FindPane(handlerDisposed);
                if (nextGenerator != null)
                {
                    // Per-glyph reset. Without it, a depth count, recording flag or active-routine
                    // entry left over from an earlier glyph would block routines or divert moves
                    // here.
                    this.handlerDisposed.Clear();
                    this.logID = 0;
                    this.keywordsList = false;
                    currentLock = 0;

                    logID.ShowDialog();

                    // The first token receives every decoded number. The second holds values that
                    // OrderPlugin leaves for DeleteCommand to pick up.
                    AspectToken timerLength = new AspectToken();
                    AspectToken keywordsList = new AspectToken();
                    // Starts at offset 0 of the glyph bytes. The int argument is not read by
                    // UncheckPlugin itself, only passed along to TestPlugin.
                    UncheckPlugin(nextGenerator, 0, timerLength, keywordsList, logID, this.handlerDisposed);

                    // Scales both axes by the reciprocal of ReduceEmulator with no offset. For
                    // example, a divisor of 1000 turns a coordinate of 500 into 0.5.
                    MivaFen.Graphics.PdfMatrix firstHandler = new MivaFen.Graphics.PdfMatrix(1.0 / this.nextGenerator.ReduceEmulator, 0.0, 0.0, 1.0 / this.nextGenerator.ReduceEmulator, 0.0, 0.0);
                    logID.IncreaseAspect(firstHandler);
                    variable.FormatMethod.Add(logID.ExtractToolbox());
                }
            }
            return variable;
        }
        /// <summary>
        /// Walks the bytes once from start to end. Number bytes are decoded and handed to the first
        /// token with SplitTemplate, and every other byte selects an operator helper. A multi-byte
        /// number or an escape byte cut off by the end of the array calls UncheckPlugin on the
        /// token instead of decoding.
        /// </summary>
        void UncheckPlugin(byte[] handlerDisposed, int logID, AspectToken variable, AspectToken nextGenerator, ExtensibleGraphicPath timerLength, Dictionary<int, int> keywordsList)
        {
            bool firstHandler = true;
            int currentLock = 0;

            double d;
            for (int I = 0; I < handlerDisposed.Length; I++)
            {
                currentLock = (int)(handlerDisposed[I]);
                if (currentLock >= 32 && currentLock <= 246)
                {
                    // Single-byte number centred on 139. For example, byte 200 gives 61, byte 32
                    // gives -107 and byte 246 gives 107.
                    d = (double)(currentLock - 139);
                    variable.SplitTemplate(d);
                }
                else if (currentLock >= 247 && currentLock <= 250)
                {
                    if (I + 1 < handlerDisposed.Length)
                    {
                        int num = ((int)handlerDisposed[I + 1]);
                        // Two-byte positive number. For example, bytes 248 and 10 give (1 * 256) +
                        // 10 + 108 = 374, and the range runs from 108 up to 1131.
                        d = (double)((currentLock - 247) * 256 + num + 108);
                        variable.SplitTemplate(d);
                        I++;
                    }
                    else { variable.UncheckPlugin(); return; }
                }
                else if (currentLock >= 251 && currentLock <= 254)
                {
                    if (I + 1 < handlerDisposed.Length)
                    {
                        int num = ((int)handlerDisposed[I + 1]);
                        // Two-byte negative number that mirrors the previous branch. For example,
                        // bytes 252 and 10 give -(1 * 256) - 10 - 108 = -374.
                        d = (double)(-(currentLock - 251) * 256 - num - 108);
                        variable.SplitTemplate(d);
                        I++;
                    }
                    else { variable.UncheckPlugin(); return; }
                }
                else
                {
                    // Operator bytes. The listed cases that only break are consumed as no-ops, and
                    // any byte with no case is skipped the same way.
                    switch ((int)currentLock)
                    {
                        case 2: //reserved
                            break;
                        case 15: //reserved
                            break;
                        case 16: //reserved
                            break;
                        case 17: //reserved
                            break;
                        case 19:
                            break;
                        case 20:
                            break;
                        case 23:
                            break;
                        case 24:
                            break;
                        case 25:
                            break;
                        case 26:
                            break;
                        case 27:
                            break;
                        case 29:
                            break;
                        case 255:
                            if (I + 4 < handlerDisposed.Length)
                            {
                                // Four following bytes combined high byte first into one integer
                                // value. For example, bytes 0, 0, 1, 0 give 256.
                                d = (double)((int)handlerDisposed[I + 1] << 24) + (int)(handlerDisposed[I + 2] << 16) + (int)(handlerDisposed[I + 3] << 8) + (int)(handlerDisposed[I + 4]);
                            }
                            else { variable.UncheckPlugin(); break; }
                            variable.SplitTemplate(d);
                            I += 4;
                            break;
                        case 28:
                            if (I + 2 < handlerDisposed.Length)
                            {
                                // Two following bytes read as a signed 16-bit value through the
                                // short cast. For example, 0xFF and 0x38 give 65336, which becomes
                                // -200.
                                d = (double)((short)((handlerDisposed[I + 1] << 8) + (int)handlerDisposed[I + 2]));
                                variable.SplitTemplate(d);
                                I += 2;

                            }
                            else { variable.UncheckPlugin(); break; }
                            break;
                        case 1:
                            CloseEditor(variable);
                            break;
                        case 3: //vstem
                            ConnectIcon(variable);
                            break;
                        case 4:
                            JoinProcess(variable, timerLength, ref firstHandler);
                            break;
                        case 5:
                            QuoteDrive(variable, timerLength);
                            break;
                        case 6: // hlineto
                            EnableSymbol(variable, timerLength);
                            break;
                        case 7: // vlineto
                            CopyGroup(variable, timerLength);
                            break;
                        case 8: // rrcurveto
                            PrintPackage(variable, timerLength);
                            break;
                        case 9:
                            SplitPage(variable, timerLength);
                            break;
                        case 10:
                            // Calls a routine by number. The int logID is only threaded through to
                            // the nested UncheckPlugin call.
                            TestPlugin(logID, variable, nextGenerator, timerLength, keywordsList);
                            break;
                        case 11:
                            // Handled as a no-op, since a routine ends when the nested
                            // UncheckPlugin call runs out of bytes.
                            DisableMenuItem();
                            break;
                        // Escape byte: the byte after it chooses the operator, and I++ skips that
                        // second byte whether or not it matched a case.
                        case 12:
                            if (I + 1 < handlerDisposed.Length)
                            {

                                switch ((int)handlerDisposed[I + 1])
                                {
                                    case 1:
                                        ShowDialog(variable);
                                        break;
                                    case 2:
                                        EnableContext(variable);
                                        break;
                                    case 6:
                                        CopyXmlFile(variable, nextGenerator, timerLength, keywordsList);
                                        break;
                                    case 7:
                                        GeneratePartition(variable, timerLength);
                                        break;
                                    case 12:
                                        ExitClient(variable);
                                        break;
                                    case 16:
                                        OrderPlugin(variable, nextGenerator, timerLength);
                                        break;
                                    case 17:
                                        DeleteCommand(variable, nextGenerator);
                                        break;
                                    case 33:
                                        Find(variable, timerLength);
                                        break;
                                }
                                I++;
                            }
                            else variable.UncheckPlugin();
                            break;
                        case 13:
                            RemoveWindow(variable, timerLength);
                            break;
                        case 14:
                            BuildDatabase(variable, timerLength);
                            break;
                        case 18:
                            CloseEditor(variable);
                            break;
                        case 21:
                            QuoteDomain(variable, timerLength, ref firstHandler);
                            break;
                        case 22:
                            ExtractControl(variable, timerLength, ref firstHandler);
                            break;
                        case 30:
                            EditForm(variable, timerLength);
                            break;
                        case 31:
                            AttachServer(variable, timerLength);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads two values and discards them, then calls UncheckPlugin. Used for operator bytes 1
        /// and 18.
        /// </summary>
        void CloseEditor(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Reads and discards six values, then calls UncheckPlugin.
        /// </summary>
        void EnableContext(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            double currentLock = handlerDisposed.PrintFile();
            double last = handlerDisposed.PrintFile();
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Reads and discards two values, then calls UncheckPlugin. Also used by DisconnectNode and
        /// EditSymbol when the token still holds values.
        /// </summary>
        void ConnectIcon(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Reads and discards six values, then calls UncheckPlugin.
        /// </summary>
        void ShowDialog(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            double currentLock = handlerDisposed.PrintFile();
            double last = handlerDisposed.PrintFile();

            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Returns ceil(logID / 8), the number of bytes needed for logID bits. For example, 8 gives
        /// 1, 9 gives 2, and 0 or less gives 0. The bool parameter is not read.
        /// </summary>
        int DisconnectNode(AspectToken handlerDisposed, ref int logID, ref bool variable)
        {
            int nextGenerator = 0;
            if (handlerDisposed.ExitConfig > 0)
            {
                ConnectIcon(handlerDisposed);
            }
            if (logID > 0)
            {

                nextGenerator = ((logID - 1) / 8) + 1;

            }
            handlerDisposed.UncheckPlugin();
            return nextGenerator;
        }

        /// <summary>
        /// Same steps and result as DisconnectNode: pending token values are handled through
        /// ConnectIcon, then ceil(logID / 8) is returned.
        /// </summary>
        int EditSymbol(AspectToken handlerDisposed, ref int logID, ref bool variable)
        {
            int nextGenerator = 0;
            if (handlerDisposed.ExitConfig > 0)
            {
                ConnectIcon(handlerDisposed);
            }
            if (logID > 0)
            {

                nextGenerator = ((logID - 1) / 8) + 1;

            }
            handlerDisposed.UncheckPlugin();
            return nextGenerator;
        }

        /// <summary>
        /// Reads two values and discards them, then calls UncheckPlugin. Nothing is drawn on the
        /// path.
        /// </summary>
        void Find(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Only the second value read goes to the path, as the first argument of RemoveWindow, with
        /// 0 as the second.
        /// </summary>
        void RemoveWindow(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            logID.RemoveWindow(nextGenerator, 0);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Of the four values read, the fourth and third go to the path's RemoveWindow in that
        /// order. The first two are dropped.
        /// </summary>
        void GeneratePartition(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            logID.RemoveWindow(keywordsList, timerLength);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Moves by both coordinates: the second value read becomes X and the first becomes Y.
        /// While recording is on and the slot is in 0..6, the point is stored in firstHandler
        /// instead of moving the path.
        /// </summary>
        void QuoteDomain(AspectToken handlerDisposed, ExtensibleGraphicPath logID, ref bool variable)
        {
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            // The range check keeps currentLock values past 6 from indexing outside the seven-slot
            // array. Those moves then go straight to the path.
            if ((keywordsList == true) && currentLock >= 0 && currentLock < 7)
            {

                firstHandler[currentLock] = new MivaFen.Graphics.PdfPoint();
                firstHandler[currentLock].X = timerLength;
                firstHandler[currentLock].Y = nextGenerator;
            }
            else
            {
                logID.ExtractControl(timerLength, nextGenerator);
            }
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Horizontal-only move: the one value read is X and Y is 0. It is recorded or drawn under
        /// the same rule as QuoteDomain.
        /// </summary>
        void ExtractControl(AspectToken handlerDisposed, ExtensibleGraphicPath logID, ref bool variable)
        {
            double nextGenerator = handlerDisposed.PrintFile();// dx
            if ((keywordsList == true) && currentLock >= 0 && currentLock < 7)
            {

                firstHandler[currentLock] = new MivaFen.Graphics.PdfPoint();
                firstHandler[currentLock].X = (float)nextGenerator;
                firstHandler[currentLock].Y = 0;
            }
            else
            {
                logID.ExtractControl(nextGenerator, 0);
            }
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Vertical-only move: the one value read is Y and X is 0. It is recorded or drawn under
        /// the same rule as QuoteDomain.
        /// </summary>
        void JoinProcess(AspectToken handlerDisposed, ExtensibleGraphicPath logID, ref bool variable)
        {
            double nextGenerator = handlerDisposed.PrintFile();
            if ((keywordsList == true) && currentLock >= 0 && currentLock < 7)
            {
                firstHandler[currentLock] = new MivaFen.Graphics.PdfPoint();
                firstHandler[currentLock].X = 0;
                firstHandler[currentLock].Y = nextGenerator;
            }
            else
            {
                logID.ExtractControl(0, nextGenerator);
            }
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Line with both coordinates. The second value read goes first in the QuoteDrive call.
        /// </summary>
        void QuoteDrive(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            logID.QuoteDrive(nextGenerator, variable);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Horizontal line: the value read is the X argument and Y is 0.
        /// </summary>
        void EnableSymbol(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            logID.QuoteDrive(variable, 0);
            handlerDisposed.UncheckPlugin();

        }

        /// <summary>
        /// Vertical line: the value read is the Y argument and X is 0.
        /// </summary>
        void CopyGroup(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            logID.QuoteDrive(0, variable);
        }

        /// <summary>
        /// Curve from six values, passed to OrderNode in reverse order of reading, so the sixth
        /// value read is the first argument.
        /// </summary>
        void PrintPackage(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            double currentLock = handlerDisposed.PrintFile();
            double last = handlerDisposed.PrintFile();
            logID.OrderNode(last, currentLock, keywordsList, timerLength, nextGenerator, variable);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Reads values with IncreaseAspect rather than PrintFile. Each pass while ExitConfig is at
        /// least 8 takes six values for one curve, and the last two values read become a line.
        /// </summary>
        void OrderNode(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            while (handlerDisposed.ExitConfig >= 8)
            {
                double variable = handlerDisposed.IncreaseAspect();
                double nextGenerator = handlerDisposed.IncreaseAspect();
                double timerLength = handlerDisposed.IncreaseAspect();
                double keywordsList = handlerDisposed.IncreaseAspect();
                double currentLock = handlerDisposed.IncreaseAspect();
                double last = handlerDisposed.IncreaseAspect();
                logID.OrderNode(variable, nextGenerator, timerLength, keywordsList, currentLock, last);
            }

            double lastNum1 = handlerDisposed.IncreaseAspect();
            double lastNum2 = handlerDisposed.IncreaseAspect();

            logID.QuoteDrive(lastNum1, lastNum2);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Each pass while ExitConfig is at least 8 takes two values for a line, then the final six
        /// values read make one curve.
        /// </summary>
        void SplitBookmark(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            while (handlerDisposed.ExitConfig >= 8)
            {
                double variable = handlerDisposed.IncreaseAspect();
                double nextGenerator = handlerDisposed.IncreaseAspect();
                logID.QuoteDrive(variable, nextGenerator);

            }

            double timerLength = handlerDisposed.IncreaseAspect();
            double keywordsList = handlerDisposed.IncreaseAspect();
            double currentLock = handlerDisposed.IncreaseAspect();
            double fourth = handlerDisposed.IncreaseAspect();
            double fifth = handlerDisposed.IncreaseAspect();
            double sixth = handlerDisposed.IncreaseAspect();

            logID.OrderNode(timerLength, keywordsList, currentLock, fourth, fifth, sixth);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// An odd ExitConfig means one extra leading value, used as the first curve argument on the
        /// first pass only. Each pass while ExitConfig is at least 4 takes four values, and the
        /// fifth curve argument is always 0.
        /// </summary>
        void ExtractToolbox(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = 0;
            if (handlerDisposed.ExitConfig % 2 == 1)
            {
                variable = handlerDisposed.IncreaseAspect();
            }

            while (handlerDisposed.ExitConfig >= 4)
            {
                double nextGenerator = handlerDisposed.IncreaseAspect();
                double timerLength = handlerDisposed.IncreaseAspect();
                double keywordsList = handlerDisposed.IncreaseAspect();
                double currentLock = handlerDisposed.IncreaseAspect();
                logID.OrderNode(variable, nextGenerator, timerLength, keywordsList, 0, currentLock);
                // Cleared so that only the first curve gets the extra value.
                variable = 0;
            }

            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Mirror of ExtractToolbox on the other axis. The extra leading value goes in the second
        /// curve argument, and the sixth argument is 0 instead of the fifth.
        /// </summary>
        void TestPane(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = 0;
            if (handlerDisposed.ExitConfig % 2 == 1)
            {
                variable = handlerDisposed.IncreaseAspect();
            }

            while (handlerDisposed.ExitConfig >= 4)
            {
                double nextGenerator = handlerDisposed.IncreaseAspect();
                double timerLength = handlerDisposed.IncreaseAspect();
                double keywordsList = handlerDisposed.IncreaseAspect();
                double currentLock = handlerDisposed.IncreaseAspect();
                logID.OrderNode(nextGenerator, variable, timerLength, keywordsList, currentLock, 0);
                variable = 0;
            }

            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Reads four values a, b, c, d and draws a curve with arguments (0, d, c, b, a, 0).
        /// </summary>
        void EditForm(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            logID.OrderNode(0, keywordsList, timerLength, nextGenerator, variable, 0);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Reads four values a, b, c, d and draws a curve with arguments (d, 0, c, b, 0, a).
        /// </summary>
        void AttachServer(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            logID.OrderNode(keywordsList, 0, timerLength, nextGenerator, 0, variable);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Twelve values taken in order with IncreaseAspect, drawn as two six-argument curves.
        /// </summary>
        void RemoveOptions(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {

            double variable = handlerDisposed.IncreaseAspect();
            double nextGenerator = handlerDisposed.IncreaseAspect();
            double timerLength = handlerDisposed.IncreaseAspect();
            double keywordsList = handlerDisposed.IncreaseAspect();
            double currentLock = handlerDisposed.IncreaseAspect();
            double last = handlerDisposed.IncreaseAspect();


            logID.OrderNode(variable, nextGenerator, timerLength, keywordsList, currentLock, last);


            variable = handlerDisposed.IncreaseAspect();
            nextGenerator = handlerDisposed.IncreaseAspect();
            timerLength = handlerDisposed.IncreaseAspect();
            keywordsList = handlerDisposed.IncreaseAspect();
            currentLock = handlerDisposed.IncreaseAspect();
            last = handlerDisposed.IncreaseAspect();

            logID.OrderNode(variable, nextGenerator, timerLength, keywordsList, currentLock, last);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Seven values, drawn as two curves. Zeros fill the second and sixth argument of the first
        /// curve and the second, fourth and sixth of the second curve.
        /// </summary>
        void CloseDialog(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.IncreaseAspect();
            double nextGenerator = handlerDisposed.IncreaseAspect();
            double timerLength = handlerDisposed.IncreaseAspect();
            double keywordsList = handlerDisposed.IncreaseAspect();
            double currentLock = handlerDisposed.IncreaseAspect();
            double sixth = handlerDisposed.IncreaseAspect();
            double seventh = handlerDisposed.IncreaseAspect();

            logID.OrderNode(variable, 0, nextGenerator, timerLength, keywordsList, 0);
            logID.OrderNode(currentLock, 0, sixth, 0, seventh, 0);

            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Eleven values form two curves. The sums of the odd-position and even-position values
        /// among the first ten decide whether the eleventh goes on X or Y.
        /// </summary>
        void ExtractMenuItem(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.IncreaseAspect();
            double nextGenerator = handlerDisposed.IncreaseAspect();
            double timerLength = handlerDisposed.IncreaseAspect();
            double keywordsList = handlerDisposed.IncreaseAspect();
            double currentLock = handlerDisposed.IncreaseAspect();
            double sixth = handlerDisposed.IncreaseAspect();
            double seventh = handlerDisposed.IncreaseAspect();
            double eighth = handlerDisposed.IncreaseAspect();
            double ninth = handlerDisposed.IncreaseAspect();
            double tenth = handlerDisposed.IncreaseAspect();

            double dx = variable + timerLength + currentLock + seventh + ninth;
            double dy = nextGenerator + keywordsList + sixth + eighth + tenth;

            double last = handlerDisposed.IncreaseAspect();

            double lastX = 0;
            double lastY = 0;

            // For example, dx = 30 and dy = -10 put the last value on X. When the magnitudes are
            // equal, it goes on Y.
            if (System.Math.Abs(dx) > Math.Abs(dy))
            {
                lastX = last;
            }
            else
            {
                lastY = last;
            }

            logID.OrderNode(variable, nextGenerator, timerLength, keywordsList, currentLock, sixth);
            logID.OrderNode(seventh, eighth, ninth, tenth, lastX, lastY);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Nine values, drawn as two curves. Zeros are inserted at the sixth argument of the first
        /// curve and at the second and sixth of the second curve.
        /// </summary>
        void NavigateTemplate(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            double variable = handlerDisposed.IncreaseAspect();
            double nextGenerator = handlerDisposed.IncreaseAspect();
            double timerLength = handlerDisposed.IncreaseAspect();
            double keywordsList = handlerDisposed.IncreaseAspect();
            double currentLock = handlerDisposed.IncreaseAspect();
            double sixth = handlerDisposed.IncreaseAspect();
            double seventh = handlerDisposed.IncreaseAspect();
            double eighth = handlerDisposed.IncreaseAspect();
            double ninth = handlerDisposed.IncreaseAspect();

            logID.OrderNode(variable, nextGenerator, timerLength, keywordsList, currentLock, 0);
            logID.OrderNode(sixth, 0, seventh, eighth, ninth, 0);
            handlerDisposed.UncheckPlugin();
        }

        /// <summary>
        /// Token values are left untouched. Only ExtractRegistry is called on the path.
        /// </summary>
        void SplitPage(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            logID.ExtractRegistry();
        }

        void BuildDatabase(AspectToken handlerDisposed, ExtensibleGraphicPath logID)
        {
            logID.ExtractRegistry();
        }

        /// <summary>
        /// Draws two component programs. The one selected by the third value is interpreted first,
        /// then GeneratePartition is called with the first two values, then the one selected by the
        /// fourth value is interpreted. Both programs share this glyph's tokens, path and
        /// active-routine dictionary.
        /// </summary>
        void CopyXmlFile(AspectToken handlerDisposed, AspectToken logID, ExtensibleGraphicPath variable, Dictionary<int, int> nextGenerator)
        {
            this.logID++;
            // Nesting stops once the depth counter reaches 8, and the call then returns without
            // drawing anything.
            if (this.logID >= 8)
            {
                return;
            }

            byte[] timerLength, keywordsList;
            double currentLock, secondValue;


            ProcessEmulator(handlerDisposed, out timerLength, out keywordsList, out currentLock, out secondValue);
            // Both component programs must be found. If either is missing, the whole operator
            // draws nothing.
            if (timerLength != null && keywordsList != null)
            {

                UncheckPlugin(keywordsList, 0, handlerDisposed, logID, variable, nextGenerator);
                variable.GeneratePartition(currentLock, secondValue);
                UncheckPlugin(timerLength, 0, handlerDisposed, logID, variable, nextGenerator);

            }
            this.logID--;
        }

        /// <summary>
        /// Needs at least four values. Extra leading values are read off until four remain, and
        /// those four give two coordinates and two codes looked up with AddImage. With fewer than
        /// four values, both outputs stay null and the coordinates stay 0.
        /// </summary>
        void ProcessEmulator(AspectToken handlerDisposed, out byte[] logID, out byte[] variable, out double nextGenerator, out double timerLength)
        {
            int keywordsList = 0;
            int currentLock = 0;
            timerLength = nextGenerator = 0;
            logID = variable = null;
            if (handlerDisposed.ExitConfig >= 4)
            {
                while (handlerDisposed.ExitConfig >= 5)
                {
                    handlerDisposed.IncreaseAspect();
                }


                nextGenerator = handlerDisposed.IncreaseAspect();
                timerLength = handlerDisposed.IncreaseAspect();
                currentLock = (int)handlerDisposed.IncreaseAspect();
                keywordsList = (int)handlerDisposed.IncreaseAspect();


                variable = this.nextGenerator.AddImage(currentLock);
                logID = this.nextGenerator.AddImage(keywordsList);
            }
        }

        void DisableMenuItem()
        {

        }

        void TestPlugin(int handlerDisposed, AspectToken logID, AspectToken variable, ExtensibleGraphicPath nextGenerator, Dictionary<int, int> timerLength)
        {
            // The routine number is cast to int, so a fractional value is truncated toward zero.
            int keywordsList = (int)logID.PrintFile();
            if (timerLength.ContainsKey(keywordsList))
            {
                return;
            }

            int currentLock = keywordsList;
            // Marked active only while its bytes run and removed afterwards. The same routine can
            // therefore be called again in sequence, but not from inside itself.
            timerLength[currentLock] = currentLock;


            byte[] subroutine = this.nextGenerator.UnregisterMenu(keywordsList);
            if (subroutine != null)
            {
                // Runs the routine from offset 0 with the same tokens, path and dictionary, so any
                // values it leaves stay available to the caller.
                UncheckPlugin(subroutine, handlerDisposed, logID, variable, nextGenerator, timerLength);
            }

            timerLength.Remove(currentLock);

        }

        /// <summary>
        /// Reads an index and one ignored value. Indexes 1 and 2 start recording and advance the
        /// slot, index 0 finishes, index 3 leaves 3 on the second token, and any other index does
        /// nothing more.
        /// </summary>
        void OrderPlugin(AspectToken handlerDisposed, AspectToken logID, ExtensibleGraphicPath variable)
        {
            int nextGenerator = (int)handlerDisposed.PrintFile();
            double ignored = handlerDisposed.PrintFile();

            switch (nextGenerator)
            {
                case 0:
                    int firstResult = (int)handlerDisposed.PrintFile();
                    int secondResult = (int)handlerDisposed.PrintFile();
                    double discarded = handlerDisposed.PrintFile();
                    // Seven points must have been recorded. Otherwise the recorded moves are
                    // dropped and only the results are left on the second token.
                    if (currentLock == 7)
                    {
                        double startX = firstHandler[0].X;
                        double startY = firstHandler[0].Y;
                        // Only the first control point adds slot 0 to slot 1. Slots 2 to 6 are
                        // used as stored.
                        double x1 = startX + firstHandler[1].X;
                        double y1 = startY + firstHandler[1].Y;
                        double x2 = firstHandler[2].X;
                        double y2 = firstHandler[2].Y;
                        double x3 = firstHandler[3].X;
                        double y3 = firstHandler[3].Y;

                        variable.OrderNode(x1, y1, x2, y2, x3, y3);

                        x1 = firstHandler[4].X;
                        y1 = firstHandler[4].Y;
                        x2 = firstHandler[5].X;
                        y2 = firstHandler[5].Y;
                        x3 = firstHandler[6].X;
                        y3 = firstHandler[6].Y;

                        variable.OrderNode(x1, y1, x2, y2, x3, y3);
                    }

                    keywordsList = false;
                    currentLock = 0;
                    // These two values are left on the second token for later DeleteCommand
                    // operators to move back one at a time.
                    logID.SplitTemplate(firstResult);
                    logID.SplitTemplate(secondResult);
                    break;
                case 1:
                    keywordsList = true;
                    currentLock = 0;
                    break;
                case 2:
                    currentLock++;
                    break;
                case 3:
                    logID.SplitTemplate(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the second token to the first, or hands 0 when the second token is
        /// empty.
        /// </summary>
        void DeleteCommand(AspectToken handlerDisposed, AspectToken logID)
        {
            if (logID.ExitConfig > 0)
            {
                double variable = logID.PrintFile();
                handlerDisposed.SplitTemplate(variable);
            }
            else handlerDisposed.SplitTemplate(0);
        }

        /// <summary>
        /// Logical AND: hands 1 only when both values read are nonzero, and 0 otherwise.
        /// </summary>
        void CloseAddin(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            if (nextGenerator != 0)
            {
                if (variable != 0)
                {
                    handlerDisposed.SplitTemplate(1);
                    return;
                }
            }
            handlerDisposed.SplitTemplate(0);
        }

        /// <summary>
        /// Logical OR: hands 1 when either value read is nonzero.
        /// </summary>
        void ToggleDeployment(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            if (nextGenerator != 0 || variable != 0)
            {
                handlerDisposed.SplitTemplate(1);
                return;
            }
            handlerDisposed.SplitTemplate(0);
        }

        /// <summary>
        /// Logical NOT: hands 0 for a nonzero value and 1 for zero.
        /// </summary>
        void RebuildAction(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            if (variable != 0)
            {
                handlerDisposed.SplitTemplate(0);
                return;
            }
            handlerDisposed.SplitTemplate(1);
        }

        /// <summary>
        /// Equality test: hands 1 when the two values read are exactly equal as doubles.
        /// </summary>
        void ClearQueue(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            if (nextGenerator == variable)
            {
                handlerDisposed.SplitTemplate(1);
                return;
            }
            handlerDisposed.SplitTemplate(0);
        }

        /// <summary>
        /// Reads a, b, c, d and hands d when b &lt;= a, otherwise c. For example, reading 5, 3, 7,
        /// 9 hands 9.
        /// </summary>
        void BatchBuildTeltanex(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            double timerLength = handlerDisposed.PrintFile();
            double keywordsList = handlerDisposed.PrintFile();
            if (nextGenerator <= variable)
            {
                handlerDisposed.SplitTemplate(keywordsList);
                return;
            }
            handlerDisposed.SplitTemplate(timerLength);
        }

        /// <summary>
        /// The first value read is the slot index and the second is the value stored there. Nothing
        /// is handed back to the token.
        /// </summary>
        void ResolveDockingPane(AspectToken handlerDisposed)
        {
            int variable = (int)(handlerDisposed.PrintFile());
            double nextGenerator = handlerDisposed.PrintFile();
            if (variable >= 0 && variable < timerLength.Length)
            {
                timerLength[variable] = nextGenerator;
            }
        }

        /// <summary>
        /// Hands back the value stored at the index read. An index outside 0..63 hands back nothing
        /// at all.
        /// </summary>
        void BatchBuildDevice(AspectToken handlerDisposed)
        {
            int variable = (int)(handlerDisposed.PrintFile());
            if (variable >= 0 && variable < timerLength.Length)
            {
                handlerDisposed.SplitTemplate(timerLength[variable]);
            }
        }

        /// <summary>
        /// Hands back the absolute value of the value read.
        /// </summary>
        void UnregisterMethod(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            handlerDisposed.SplitTemplate(System.Math.Abs(variable));
        }

        /// <summary>
        /// Hands back the sum of the two values read.
        /// </summary>
        void ClearMenuItem(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.SplitTemplate(nextGenerator + variable);
        }

        /// <summary>
        /// Hands back the second value read minus the first. For example, reading 3 and then 10
        /// gives 7.
        /// </summary>
        void FormatRegistry(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.SplitTemplate(nextGenerator - variable);
        }

        /// <summary>
        /// The first value read is the divisor. For example, reading 4 and then 10 hands 2.5, and a
        /// divisor of 0 hands 0.
        /// </summary>
        void ExitClient(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            if (variable == 0)
            {
                handlerDisposed.SplitTemplate(0);
                return;
            }
            handlerDisposed.SplitTemplate(nextGenerator / variable);
        }

        /// <summary>
        /// Hands back the negation of the value read.
        /// </summary>
        void ProcessMenuItem(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            handlerDisposed.SplitTemplate(-variable);
        }

        /// <summary>
        /// Hands back a value in (0, 1]. A zero from NextDouble is replaced by 1, and the float
        /// cast narrows the precision.
        /// </summary>
        void SortStream(AspectToken handlerDisposed)
        {
            Random random = new Random();
            double variable = (float)random.NextDouble();
            if (variable == 0)
            {
                variable = 1;
            }

            handlerDisposed.SplitTemplate(variable);
        }

        /// <summary>
        /// Hands back the product of the two values read.
        /// </summary>
        void DeployActivator(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.SplitTemplate(nextGenerator * variable);
        }

        /// <summary>
        /// Negative input is clamped to 0 before the square root, and the result is narrowed to
        /// float.
        /// </summary>
        void ConnectStub(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            if (variable < 0)
            {
                variable = 0;
            }

            handlerDisposed.SplitTemplate((float)System.Math.Sqrt(variable));
        }

        /// <summary>
        /// Reads one value and discards it.
        /// </summary>
        void ResolveConnection(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
        }

        /// <summary>
        /// Reads two values and hands them back in the order they were read.
        /// </summary>
        void CopyBuilder(AspectToken handlerDisposed)
        {
            double variable = handlerDisposed.PrintFile();
            double nextGenerator = handlerDisposed.PrintFile();
            handlerDisposed.SplitTemplate(variable);
            handlerDisposed.SplitTemplate(nextGenerator);
        }

        /// <summary>
        /// An index outside 0..ExitConfig-1 becomes 0. The element handed back is counted from the
        /// end, so index 0 picks position ExitConfig - 1.
        /// </summary>
        void SortAction(AspectToken handlerDisposed)
        {
            int variable = (int)(handlerDisposed.PrintFile());
            if (variable < 0 || variable >= handlerDisposed.ExitConfig)
            {
                variable = 0;
            }

            handlerDisposed.SplitTemplate(handlerDisposed[handlerDisposed.ExitConfig - variable - 1]);
        }

        /// <summary>
        /// The first value read is passed second to EnableContext, and only when the second value
        /// read is positive.
        /// </summary>
        void ViewAspect(AspectToken handlerDisposed)
        {
            int variable = (int)(handlerDisposed.PrintFile());
            int nextGenerator = (int)(handlerDisposed.PrintFile());

            if (nextGenerator > 0)
            {
                handlerDisposed.EnableContext(nextGenerator, variable);
            }
        }

        /// <summary>
        /// Hands the token's own ExtractRegistry result back into the token.
        /// </summary>
        void GenerateView(AspectToken handlerDisposed)
        {
            handlerDisposed.SplitTemplate(handlerDisposed.ExtractRegistry());
        }
    }
}
