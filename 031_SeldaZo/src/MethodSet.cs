/*
 * Runs a glyph's byte program against an ExtensibleGraphicPath and wraps the outcome in a
 * GlyphDefinition. BatchBuildPage fetches the bytes from the MethodCollection, resets the
 * per-glyph fields and calls ClearValues. ClearValues decodes inline numbers, hands them to a
 * DriveEventArgs through ShowCondition, and sends each operator byte to a private handler that
 * reads operands and calls the path. Subroutine and component calls re-enter ClearValues with the
 * same exec, end, path and in-progress set. ToggleActivator steers a seven-point collection in
 * _othrReferences and leaves values in end, which LoadReference later takes back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class MethodSet
    {
        /// <summary>
        /// Supplies the main bytes (DetachStore), subroutine bytes (ExitActivity), component bytes
        /// (ShowSelection) and the DisconnectToolbar divisor used for the final matrix.
        /// </summary>
        private MethodCollection _fontCollector;
        /// <summary>
        /// Indices of subroutines currently being run by LoadValues; an index present here is not
        /// entered again until its run finishes. BatchBuildPage clears it before each run.
        /// </summary>
        private Dictionary<int, int> _subrIndexMap;
        /// <summary>
        /// Nesting count for TransferReference, zeroed by BatchBuildPage; component calls stop
        /// nesting once it reaches 8.
        /// </summary>
        private int _accumulatedStackDepth;
        /// <summary>
        /// Sixty-four slots written by ExecuteString and read by StringArgument; keys outside 0..63
        /// are ignored, and values persist across glyphs.
        /// </summary>
        private double[] _transientArray;
        private byte[] _lenIVDefault;

        /// <summary>
        /// Seven points recorded by ButtonActivator, ResetWindow and CloseMask while _CheckToolbar
        /// is set, each at slot _objectCount; ToggleActivator type 0 turns all seven into two
        /// PrintDrive calls.
        /// </summary>
        private PdfPoint[] _othrReferences;

        /// <summary>
        /// Set by ToggleActivator type 1 and cleared by type 0; while true, the three move handlers
        /// record points instead of calling path.CleanBuilder.
        /// </summary>
        private bool _CheckToolbar = false;
        /// <summary>
        /// Slot for the next recorded point; only ToggleActivator type 2 advances it, and type 0
        /// checks for exactly 7.
        /// </summary>
        private int _objectCount;

        internal MethodSet(MethodCollection methodCollection)
        {
            _fontCollector = methodCollection;

            _lenIVDefault = new byte[32];
            _transientArray = new double[64];
            _othrReferences = new PdfPoint[7];

            _subrIndexMap = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for indices of 256 and up, or when the collection has
        /// no bytes for the index. Otherwise the definition gets one entry: the result of
        /// glypthPath.ViewAspect after interpretation and the matrix call.
        /// </summary>
        internal GlyphDefinition BatchBuildPage(int hintIndex, ExtensibleGraphicPath glypthPath)
        {
            GlyphDefinition glyphTable = new GlyphDefinition();

            if (hintIndex >= 256) return glyphTable;

            byte[] buffer = _fontCollector.DetachStore(hintIndex);

            if (buffer != null)
            {
                // ClearValues and its handlers share these fields across recursive calls. A
                // leftover subroutine index or collection flag from the previous glyph would skip
                // calls or divert moves, so they are reset here.
                _subrIndexMap.Clear();

                _accumulatedStackDepth = 0;
                _CheckToolbar = false;
                _objectCount = 0;

                glypthPath.RegisterMemory();

                // exec receives decoded operands; end carries values that ToggleActivator leaves
                // for LoadReference. Both are fresh for each glyph.
                DriveEventArgs executionState = new DriveEventArgs();
                DriveEventArgs endState = new DriveEventArgs();

                ClearValues(buffer, 0, executionState, endState, glypthPath, _subrIndexMap);

                // Both axes are divided by DisconnectToolbar: with 1000 the diagonal is 0.001, so
                // a coordinate of 500 becomes 0.5.
                PdfMatrix scaleMatrix = new PdfMatrix(1.0 / _fontCollector.DisconnectToolbar, 0, 0, 1.0 / _fontCollector.DisconnectToolbar, 0, 0);

                glypthPath.BatchBuildPage(scaleMatrix);
                glyphTable.SearchEditor.Add(glypthPath.ViewAspect());
            }

            return glyphTable;
        }

        /// <summary>
        /// Walks buffer byte by byte from index 0; start is only forwarded to LoadValues, not used
        /// as a position. Bytes 32 to 254, 28 and 255 produce numbers, and the rest select
        /// handlers. A number byte missing its trailing bytes calls exec.SelectControl and ends
        /// this buffer.
        /// </summary>
        private void ClearValues(byte[] buffer, int start, DriveEventArgs exec, DriveEventArgs end, ExtensibleGraphicPath path, Dictionary<int, int> keyValues)
        {
            bool resetStack = true;
            int value = 0;
            double num = 0;

            for (int i = 0; i < buffer.Length; i++)
            {
                value = buffer[i];

                // One-byte number: value minus 139, so 32 gives -107, 139 gives 0 and 246 gives
                // 107.
                if ((value >= 32) && (value <= 246))
                {
                    num = value - 139;
                    exec.ShowCondition(num);
                    continue;
                }
                else if((value >= 247) && (value <= 250))
                {
                    // The two-byte positive form needs the next byte; if the buffer ends here,
                    // SelectControl is called and the rest of the buffer is abandoned.
                    if (i + 1 < buffer.Length)
                    { 
                        int value2 = buffer[i + 1];
                        // 247 followed by 0 gives 108; 250 followed by 255 gives 3*256+255+108 =
                        // 1131.
                        num = ((value - 247) * 256) + value2 + 108;
                        exec.ShowCondition(num);
                        i++;
                        continue;
                    }
                    else
                    {
                        exec.SelectControl();
                        return;
                    }
                }
                else if((value >= 251) && (value <= 254))
                {
                    if (i + 1 < buffer.Length)
                    {
                        int value2 = buffer[i + 1];
                        // Mirror of the positive form: 251 followed by 0 gives -108, and 254
                        // followed by 255 gives -1131.
                        num = -((value - 251) * 256) - value2 - 108;
                        exec.ShowCondition(num);
                        i++;
                        continue;
                    }
                    else
                    {
                        exec.SelectControl();
                        return;
                    }
                }
                else
                {
                    switch (value)
                    {
                        case 0:
                            // reserved
                            break;
                        case 1:
                            // Bytes 1 and 18 share this handler.
                            GenerateOutput(exec);
                            break;
                        case 2:
                            // reserved
                            break;
                        case 3:
                            ReportError(exec);
                            break;
                        case 4:
                            ButtonActivator(exec, path, ref resetStack);
                            break;
                        case 5:
                            RelocateEntity(exec, path);
                            break;
                        case 6:
                            ShiftSheet(exec, path);
                            break;
                        case 7:
                            HandleControlCommand(exec, path);
                            break;
                        case 8:
                            InhibitTable(exec, path);
                            break;
                        case 9:
                            AddCase(exec, path);
                            break;
                        case 10:
                            LoadValues(start, exec, end, path, keyValues);
                            break;
                        case 11:
                            RefreshCanvas();
                            break;
                        case 12:
                            // Two-byte operator: the following byte picks the handler, and a
                            // second byte with no case here is consumed without effect.
                            if (i + 1 < buffer.Length)
                            {
                                switch (buffer[i + 1])
                                {
                                    case 1:
                                        ToggleTreeNode(exec);
                                        break;
                                    case 2:
                                        CollapseBuilder(exec);
                                        break;
                                    case 6:
                                        TransferReference(exec, end, path, keyValues);
                                        break;
                                    case 7:
                                        CollapseNode(exec, path);
                                        break;
                                    case 12:
                                        ParseString(exec);
                                        break;
                                    case 16:
                                        ToggleActivator(exec, end, path);
                                        break;
                                    case 17:
                                        LoadReference(exec, end);
                                        break;
                                    case 33:
                                        ModifyEntity(exec, path);
                                        break;
                                }
                                // Skips the second byte so the loop does not read it again as an
                                // operator or number.
                                i++;
                            }
                            else
                            {
                                // For a trailing 12 with nothing after it, SelectControl is
                                // called; the continue then reaches the loop end, since no bytes
                                // remain.
                                exec.SelectControl();
                                continue;
                            }
                            break;
                        case 13:
                            AdjustWindow(exec, path);
                            break;
                        case 14:
                            DefineScope(exec, path);
                            break;
                        // These bytes consume no operands and change nothing.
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
                        case 18:
                            GenerateOutput(exec);
                            break;
                        case 21:
                            CloseMask(exec, path, ref resetStack);
                            break;
                        case 22:
                            ResetWindow(exec, path, ref resetStack);
                            break;
                        case 28:
                            if (i + 2 < buffer.Length)
                            {
                                // Big-endian signed 16-bit number from the next two bytes: 0x01
                                // 0x00 gives 256, and 0xFF 0xFE gives -2.
                                num = (short)((buffer[i + 1] << 8) + buffer[i + 2]);
                                exec.ShowCondition(num);
                                i += 2;
                            }
                            else
                            {
                                exec.SelectControl();
                            }
                            continue;
                        case 255:
                            if (i + 4 < buffer.Length)
                            {
                                // Big-endian 32-bit int from the next four bytes; a first byte of
                                // 0x80 or more yields a negative value, e.g. FF FF FF FF gives -1.
                                num = (buffer[i + 1] << 24) + (buffer[i + 2] << 16) + (buffer[i + 3] << 8) + buffer[i + 4];
                            }
                            else
                            {
                                exec.SelectControl();
                                continue;
                            }
                            exec.ShowCondition(num);
                            i += 4;
                            continue;
                        case 30:
                            ResetTreeNode(exec, path);
                            break;
                        case 31:
                            DeleteTreeNode(exec, path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads two operands and discards them; the path is not touched.
        /// </summary>
        private void GenerateOutput(DriveEventArgs exec)
        {
            double s1 = exec.PublishComponent();
            double s2 = exec.PublishComponent();

            exec.SelectControl();
        }

        /// <summary>
        /// Reached by 12 followed by 2; reads six operands, discards them all, then calls
        /// SelectControl.
        /// </summary>
        private void CollapseBuilder(DriveEventArgs exec)
        {
            exec.PublishComponent();
            exec.PublishComponent();

            double dys1 = exec.PublishComponent();

            double dxs1 = exec.PublishComponent();

            exec.PublishComponent();

            double dys2 = exec.PublishComponent();

            exec.SelectControl();
        }

        /// <summary>
        /// Reads and discards two operands; TokenizeEquation and CoreFunction also call it to
        /// consume a pair.
        /// </summary>
        private void ReportError(DriveEventArgs exec)
        {
            double s1 = exec.PublishComponent();

            double s2 = exec.PublishComponent();

            exec.SelectControl();
        }

        /// <summary>
        /// Reached by 12 followed by 1; reads six operands without calling the path.
        /// </summary>
        private void ToggleTreeNode(DriveEventArgs exec)
        {
            double dx2 = exec.PublishComponent();
            double dy2 = exec.PublishComponent();
            double dx3 = exec.PublishComponent();
            double dy3 = exec.PublishComponent();

            double i1 = exec.PublishComponent();

            double s1 = exec.PublishComponent();

            exec.SelectControl();
        }

        /// <summary>
        /// Byte 11 runs this empty method; ClearValues then keeps reading the rest of the current
        /// buffer.
        /// </summary>
        private void RefreshCanvas()
        {
        }

        /// <summary>
        /// Reached by 12 followed by 33; reads two operands and leaves the path as is.
        /// </summary>
        private void ModifyEntity(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dxa = exec.PublishComponent();
            double dxb = exec.PublishComponent();

            exec.SelectControl();
        }

        /// <summary>
        /// Consumes a pair through ReportError when exec has any values. It then returns stem
        /// divided by 8, rounded up: stem 9 gives 2, stem 8 gives 1, and zero or negative gives 0.
        /// </summary>
        private int TokenizeEquation(DriveEventArgs exec, ref int stem, ref bool width)
        {
            int w = 0;

            if (exec.ProcessSelection > 0) ReportError(exec);
            if (stem > 0) w = (stem - 1) / 8 + 1;

            exec.SelectControl();

            return w;
        }

        /// <summary>
        /// Same steps and result as TokenizeEquation.
        /// </summary>
        private int CoreFunction(DriveEventArgs exec, ref int stem, ref bool width)
        {
            int w = 0;

            if (exec.ProcessSelection > 0) ReportError(exec);
            if (stem > 0) w = (stem - 1) / 8 + 1;

            exec.SelectControl();

            return w;
        }

        /// <summary>
        /// Of the two operands, the second one read goes to UncheckGroup, with 0 as the other
        /// argument.
        /// </summary>
        private void AdjustWindow(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double s2 = exec.PublishComponent();
            double s1 = exec.PublishComponent();

            path.UncheckGroup(s1, 0);

            exec.SelectControl();
        }

        /// <summary>
        /// Reads four operands: the fourth read becomes the first UncheckGroup argument and the
        /// third read the second, while the first two are dropped.
        /// </summary>
        private void CollapseNode(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dy3 = exec.PublishComponent();
            double dy4 = exec.PublishComponent();
            double s2 = exec.PublishComponent();
            double s1 = exec.PublishComponent();

            path.UncheckGroup(s1, s2);

            exec.SelectControl();
        }

        /// <summary>
        /// Records (0, s1) in the current slot while collection is on and the slot is below 7;
        /// otherwise calls path.CleanBuilder(0, s1).
        /// </summary>
        private void ButtonActivator(DriveEventArgs exec, ExtensibleGraphicPath path, ref bool width)
        {
            double s1 = exec.PublishComponent();

            if (_CheckToolbar && _objectCount >= 0 && _objectCount < 7)
            {
                _othrReferences[_objectCount] = new PdfPoint();
                _othrReferences[_objectCount].X = 0;
                _othrReferences[_objectCount].Y = s1;
            }
            else
            {
                path.CleanBuilder(0, s1);
            }

            exec.SelectControl();
        }

        /// <summary>
        /// Same pattern as ButtonActivator, with the single operand as X. A slot of 7 or more falls
        /// back to CleanBuilder(s1, 0) even with collection on.
        /// </summary>
        private void ResetWindow(DriveEventArgs exec, ExtensibleGraphicPath path, ref bool width)
        {
            double s1 = exec.PublishComponent();

            if (_CheckToolbar && _objectCount >= 0)
            {
                if (_objectCount < 7)
                {
                    _othrReferences[_objectCount] = new PdfPoint();
                    _othrReferences[_objectCount].X = (float)s1;
                    _othrReferences[_objectCount].Y = 0;
                }
                else
                {
                    path.CleanBuilder(s1, 0);
                }
            }
            else
            {
                path.CleanBuilder(s1, 0);
            }

            exec.SelectControl();
        }

        /// <summary>
        /// Two operands: the second read is X and the first read is Y. They are recorded in the
        /// slot or passed to CleanBuilder(s1, s2) by the same rule as ResetWindow.
        /// </summary>
        private void CloseMask(DriveEventArgs exec, ExtensibleGraphicPath path, ref bool width)
        {
            double s2 = exec.PublishComponent();
            double s1 = exec.PublishComponent();

            if (_CheckToolbar && _objectCount >= 0)
            {
                if (_objectCount < 7)
                {
                    _othrReferences[_objectCount] = new PdfPoint();
                    _othrReferences[_objectCount].X = s1;
                    _othrReferences[_objectCount].Y = s2;
                }
                else
                {
                    path.CleanBuilder(s1, s2);
                }
            }
            else
            {
                path.CleanBuilder(s1, s2);
            }

            exec.SelectControl();
        }

        /// <summary>
        /// The second read goes first to FindPage, and the first read goes second.
        /// </summary>
        private void RelocateEntity(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double s2 = exec.PublishComponent();
            double s1 = exec.PublishComponent();

            path.FindPage(s1, s2);

            exec.SelectControl();
        }

        /// <summary>
        /// One operand is passed to FindPage as the first argument, with 0 as the second.
        /// </summary>
        private void ShiftSheet(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double s1 = exec.PublishComponent();

            path.FindPage(s1, 0);

            exec.SelectControl();
        }

        /// <summary>
        /// One operand is passed to FindPage as the second argument, with 0 as the first.
        /// </summary>
        private void HandleControlCommand(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double s1 = exec.PublishComponent();

            path.FindPage(0, s1);
        }

        /// <summary>
        /// Six operands are read last to first, so the sixth read becomes dx1 and the first read
        /// dy3 in PrintDrive.
        /// </summary>
        private void InhibitTable(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dy3 = exec.PublishComponent();
            double dx3 = exec.PublishComponent();
            double dy2 = exec.PublishComponent();
            double dx2 = exec.PublishComponent();
            double dy1 = exec.PublishComponent();
            double dx1 = exec.PublishComponent();

            path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);

            exec.SelectControl();
        }

        /// <summary>
        /// Reads with BatchBuildPage in forward order. Six values go to each PrintDrive while
        /// ProcessSelection is at least 8, then a final pair goes to FindPage.
        /// </summary>
        private void RegisterSheet(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            while (exec.ProcessSelection >= 8)
            {
                double dx1 = exec.BatchBuildPage();
                double dy1 = exec.BatchBuildPage();
                double dx2 = exec.BatchBuildPage();
                double dy2 = exec.BatchBuildPage();
                double dx3 = exec.BatchBuildPage();
                double dy3 = exec.BatchBuildPage();

                path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double s1 = exec.BatchBuildPage();
            double s2 = exec.BatchBuildPage();

            path.FindPage(s1, s2);

            exec.SelectControl();
        }

        /// <summary>
        /// Counterpart of RegisterSheet: pairs go to FindPage while ProcessSelection is at least 8,
        /// then six values end with one PrintDrive.
        /// </summary>
        private void ResetCanvas(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            while (exec.ProcessSelection >= 8)
            {
                double s1 = exec.BatchBuildPage();
                double s2 = exec.BatchBuildPage();

                path.FindPage(s1, s2);
            }

            double dx1 = exec.BatchBuildPage();
            double dy1 = exec.BatchBuildPage();
            double dx2 = exec.BatchBuildPage();
            double dy2 = exec.BatchBuildPage();
            double dx3 = exec.BatchBuildPage();
            double dy3 = exec.BatchBuildPage();

            path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);

            exec.SelectControl();
        }

        /// <summary>
        /// An odd count starts with an extra dx1 that applies to the first group only. Each group
        /// of four gives PrintDrive(dx1, dya, dxb, dyb, 0, dyc).
        /// </summary>
        private void QuadraticNode(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dx1 = 0;

            if ((exec.ProcessSelection % 2) == 1) dx1 = exec.BatchBuildPage();

            while (exec.ProcessSelection >= 4)
            {
                double dya = exec.BatchBuildPage();
                double dxb = exec.BatchBuildPage();
                double dyb = exec.BatchBuildPage();
                double dyc = exec.BatchBuildPage();

                path.PrintDrive(dx1, dya, dxb, dyb, 0, dyc);

                dx1 = 0;
            }

            exec.SelectControl();
        }

        /// <summary>
        /// Same as QuadraticNode with the axes swapped: the odd extra value is dy1, and each group
        /// ends with dxc and a zero y.
        /// </summary>
        private void RotateCanvas(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dy1 = 0;

            if ((exec.ProcessSelection % 2) == 1) dy1 = exec.BatchBuildPage();

            while (exec.ProcessSelection >= 4)
            {
                double dxa = exec.BatchBuildPage();
                double dxb = exec.BatchBuildPage();
                double dyb = exec.BatchBuildPage();
                double dxc = exec.BatchBuildPage();

                path.PrintDrive(dxa, dy1, dxb, dyb, dxc, 0);

                dy1 = 0;
            }

            exec.SelectControl();
        }

        /// <summary>
        /// Byte 30: four operands are read last to first and passed to PrintDrive with the first x
        /// and the last y set to 0.
        /// </summary>
        private void ResetTreeNode(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dx3 = exec.PublishComponent();
            double dy2 = exec.PublishComponent();
            double dx2 = exec.PublishComponent();
            double dy1 = exec.PublishComponent();

            path.PrintDrive(0, dy1, dx2, dy2, dx3, 0);

            exec.SelectControl();
        }

        /// <summary>
        /// Byte 31: like ResetTreeNode, but here the first y and the last x are 0.
        /// </summary>
        private void DeleteTreeNode(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dy3 = exec.PublishComponent();
            double dy2 = exec.PublishComponent();
            double dx2 = exec.PublishComponent();
            double dx1 = exec.PublishComponent();

            path.PrintDrive(dx1, 0, dx2, dy2, 0, dy3);

            exec.SelectControl();
        }

        /// <summary>
        /// Twelve values in forward order, split into two PrintDrive calls of six.
        /// </summary>
        private void ResetCore(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dx1 = exec.BatchBuildPage();
            double dy1 = exec.BatchBuildPage();
            double dx2 = exec.BatchBuildPage();
            double dy2 = exec.BatchBuildPage();
            double dx3 = exec.BatchBuildPage();
            double dy3 = exec.BatchBuildPage();

            path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);

            double dx4 = exec.BatchBuildPage();
            double dy4 = exec.BatchBuildPage();
            double dx5 = exec.BatchBuildPage();
            double dy5 = exec.BatchBuildPage();
            double dx6 = exec.BatchBuildPage();
            double dy6 = exec.BatchBuildPage();

            path.PrintDrive(dx4, dy4, dx5, dy5, dx6, dy6);

            exec.SelectControl();
        }

        /// <summary>
        /// Seven values feed two PrintDrive calls; only dy2 is a nonzero y, and every other y
        /// argument is 0.
        /// </summary>
        private void SwitchMethod(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dx1 = exec.BatchBuildPage();
            double dx2 = exec.BatchBuildPage();
            double dy2 = exec.BatchBuildPage();
            double dx3 = exec.BatchBuildPage();
            double dx4 = exec.BatchBuildPage();
            double dx5 = exec.BatchBuildPage();
            double dx6 = exec.BatchBuildPage();

            path.PrintDrive(dx1, 0, dx2, dy2, dx3, 0);
            path.PrintDrive(dx4, 0, dx5, 0, dx6, 0);

            exec.SelectControl();
        }

        /// <summary>
        /// Eleven values: ten fill the first five point pairs, and the last one, d5, goes to
        /// whichever axis has the larger summed magnitude.
        /// </summary>
        private void SwitchNode(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dx1 = exec.BatchBuildPage();
            double dy1 = exec.BatchBuildPage();
            double dx2 = exec.BatchBuildPage();
            double dy2 = exec.BatchBuildPage();
            double dx3 = exec.BatchBuildPage();
            double dy3 = exec.BatchBuildPage();
            double dx4 = exec.BatchBuildPage();
            double dy4 = exec.BatchBuildPage();
            double dx5 = exec.BatchBuildPage();
            double dy5 = exec.BatchBuildPage();

            double dxa = dx1 + dx2 + dx3 + dx4 + dx5;
            double dya = dy1 + dy2 + dy3 + dy4 + dy5;

            double d5 = exec.BatchBuildPage();

            double dx6 = 0;
            double dy6 = 0;

            // Summed dx of 10 and dy of -3 put d5 in dx6; equal magnitudes send it to dy6.
            if (Math.Abs(dxa) > Math.Abs(dya))
            {
                dx6 = d5;
            }
            else
            {
                dy6 = d5;
            }

            path.PrintDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            path.PrintDrive(dx4, dy4, dx5, dy5, dx6, dy6);

            exec.SelectControl();
        }

        /// <summary>
        /// Nine values for two PrintDrive calls; only dy1, dy2 and dy5 carry y values, and the
        /// other three y arguments are 0.
        /// </summary>
        private void ReformatClump(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            double dx1 = exec.BatchBuildPage();
            double dy1 = exec.BatchBuildPage();
            double dx2 = exec.BatchBuildPage();
            double dy2 = exec.BatchBuildPage();
            double dx3 = exec.BatchBuildPage();
            double dx4 = exec.BatchBuildPage();
            double dx5 = exec.BatchBuildPage();
            double dy5 = exec.BatchBuildPage();
            double dx6 = exec.BatchBuildPage();

            path.PrintDrive(dx1, dy1, dx2, dy2, dx3, 0);
            path.PrintDrive(dx4, 0, dx5, dy5, dx6, 0);

            exec.SelectControl();
        }

        /// <summary>
        /// Bytes 9 and 14 both end in path.ProcessAssistant. Neither reads operands nor calls
        /// SelectControl, and ClearValues keeps running after them.
        /// </summary>
        private void AddCase(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            path.ProcessAssistant();
        }

        private void DefineScope(DriveEventArgs exec, ExtensibleGraphicPath path)
        {
            path.ProcessAssistant();
        }

        /// <summary>
        /// Runs a composite: the base component's bytes, then CleanContext with the offset, then
        /// the accent's bytes. All three steps share exec, end, path and the in-progress set.
        /// </summary>
        private void TransferReference(DriveEventArgs exec, DriveEventArgs end, ExtensibleGraphicPath path, Dictionary<int, int> succesorCheck)
        {
            _accumulatedStackDepth++;

            // Once the count reaches 8, this returns before the decrement below, so the count
            // stays raised until the next BatchBuildPage zeroes it.
            if (_accumulatedStackDepth >= 8) return;

            byte[] accentBuffer;
            byte[] baseBuffer;
            double accentX;
            double accentY;

            FindModule(exec, out accentBuffer, out baseBuffer, out accentX, out accentY);

            // If either component has no bytes, nothing is run.
            if (accentBuffer != null && baseBuffer != null)
            {
                ClearValues(baseBuffer, 0, exec, end, path, succesorCheck);
                path.CleanContext(accentX, accentY);
                ClearValues(accentBuffer, 0, exec, end, path, succesorCheck);
            }

            _accumulatedStackDepth--;
        }

        /// <summary>
        /// Needs at least four values in exec. Values beyond four are read and dropped, then
        /// accentX, accentY, the base index and the accent index are read in that order. With fewer
        /// than four, all outputs stay null or 0.
        /// </summary>
        private void FindModule(DriveEventArgs exec, out byte[] accentBuffer, out byte[] baseBuffer, out double accentX, out double accentY)
        {
            accentBuffer = null;
            baseBuffer = null;
            accentX = 0;
            accentY = 0;

            if (exec.ProcessSelection >= 4)
            {
                while (exec.ProcessSelection >= 5)
                {
                    double j = exec.BatchBuildPage();
                }

                accentX = exec.BatchBuildPage();
                accentY = exec.BatchBuildPage();

                // Indices are truncated toward zero by the int cast, e.g. 65.7 gives 65.
                int baseGlyphIndex = (int)exec.BatchBuildPage();
                int accentGlyphIndex = (int)exec.BatchBuildPage();

                baseBuffer = _fontCollector.ShowSelection(baseGlyphIndex);
                accentBuffer = _fontCollector.ShowSelection(accentGlyphIndex);
            }
        }

        /// <summary>
        /// Reads a subroutine index and skips it if already in progress. Otherwise it marks the
        /// index, runs its bytes with the same exec and end, then unmarks it.
        /// </summary>
        private void LoadValues(int start, DriveEventArgs exec, DriveEventArgs end, ExtensibleGraphicPath path, Dictionary<int, int> succesorCheck)
        {
            int subrIndex = (int)exec.PublishComponent();

            // A subroutine that calls itself, directly or through others, returns here instead of
            // looping. The same index can still run again once its earlier run has finished.
            if (succesorCheck.ContainsKey(subrIndex))
            {
                return;
            }

            succesorCheck[subrIndex] = subrIndex;

            byte[] buffer = _fontCollector.ExitActivity(subrIndex);

            if (buffer != null)
            {
                ClearValues(buffer, start, exec, end, path, succesorCheck);
            }

            bool removed = succesorCheck.Remove(subrIndex);
        }

        /// <summary>
        /// Reads a type and one more operand, which is discarded, then acts on the point collection
        /// or on end; other types do nothing further.
        /// </summary>
        private void ToggleActivator(DriveEventArgs exec, DriveEventArgs end, ExtensibleGraphicPath path)
        {
            int hsType = (int)exec.PublishComponent();
            exec.PublishComponent();

            switch (hsType)
            {
                case 0:

                    // Three operands are read for type 0; the third is not used.
                    int primaryHCount = (int)exec.PublishComponent();
                    int primaryVCount = (int)exec.PublishComponent();

                    double fontMatrix14 = exec.PublishComponent();

                    // Acts only with exactly seven recorded points. Point 0 is added to point 1
                    // for the first pair, and points 2 and 3 finish that PrintDrive. Points 4 to 6
                    // make the second call.
                    if (_objectCount == 7)
                    {
                        double dxa = _othrReferences[0].X;
                        double dya = _othrReferences[0].Y;
                        double dxb = dxa + _othrReferences[1].X;
                        double dyb = dya + _othrReferences[1].Y;
                        double dxc = _othrReferences[2].X;
                        double dyc = _othrReferences[2].Y;
                        double dxd = _othrReferences[3].X;
                        double dyd = _othrReferences[3].Y;

                        path.PrintDrive(dxb, dyb, dxc, dyc, dxd, dyd);

                        dxb = _othrReferences[4].X;
                        dyb = _othrReferences[4].Y;
                        dxc = _othrReferences[5].X;
                        dyc = _othrReferences[5].Y;
                        dxd = _othrReferences[6].X;
                        dyd = _othrReferences[6].Y;

                        path.PrintDrive(dxb, dyb, dxc, dyc, dxd, dyd);
                    }

                    // Any type 0 ends collection, whether or not seven points were gathered. The
                    // two counts are left in end for later LoadReference calls.
                    _CheckToolbar = false;
                    _objectCount = 0;

                    end.ShowCondition(primaryHCount);
                    end.ShowCondition(primaryVCount);
                    break;

                // Type 1 starts collection at slot 0; type 2 moves to the next slot.
                case 1:
                    
                    _CheckToolbar = true;
                    _objectCount = 0;
                    break;

                case 2:
                    
                    _objectCount++;
                    break;

                // Type 3 leaves 3 in end.
                case 3:

                    end.ShowCondition(3);
                    break;
            }
        }

        /// <summary>
        /// Reached by 12 followed by 17; moves one value from end into exec, or gives 0 when end is
        /// empty.
        /// </summary>
        private void LoadReference(DriveEventArgs exec, DriveEventArgs end)
        {
            if (end.ProcessSelection > 0)
            {
                double fontMatrix14 = end.PublishComponent();
                exec.ShowCondition(fontMatrix14);
            }
            else
            {
                exec.ShowCondition(0);
            }
        }

        /// <summary>
        /// Logical and: gives 1 only when both operands are nonzero.
        /// </summary>
        private void CheckOffset(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();

            if (exec.PublishComponent() != 0 && dxa != 0) exec.ShowCondition(1);
            else exec.ShowCondition(0);
        }

        /// <summary>
        /// Logical or: gives 1 when either operand is nonzero.
        /// </summary>
        private void SearchArgument(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();

            if (exec.PublishComponent() != 0 || dxa != 0) exec.ShowCondition(1);
            else exec.ShowCondition(0);
        }

        /// <summary>
        /// Logical not: 0 becomes 1, and any nonzero value becomes 0.
        /// </summary>
        private void QuoteArgument(DriveEventArgs exec)
        {
            if (exec.PublishComponent() != 0) exec.ShowCondition(0);
            else exec.ShowCondition(1);
        }

        /// <summary>
        /// Gives 1 when the two operands are equal, otherwise 0.
        /// </summary>
        private void ConcatenateString(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();

            if (exec.PublishComponent() == dxa) exec.ShowCondition(1);
            else exec.ShowCondition(0);
        }

        /// <summary>
        /// Picks between the last two operands by comparing the first two. Reads 5, 3, 10, 20 give
        /// 20, since 3 &lt;= 5; reads 5, 8, 10, 20 give 10.
        /// </summary>
        private void MergeText(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();
            double dya = exec.PublishComponent();
            double dxb = exec.PublishComponent();
            double dyb = exec.PublishComponent();

            if (dya <= dxa) exec.ShowCondition(dyb);
            else exec.ShowCondition(dxb);
        }

        /// <summary>
        /// Stores the second read at the slot named by the first read; out-of-range keys drop the
        /// value.
        /// </summary>
        private void ExecuteString(DriveEventArgs exec)
        {
            int key = (int)exec.PublishComponent();
            double fontMatrix14 = exec.PublishComponent();

            if (key >= 0 && key < _transientArray.Length)
            {
                _transientArray[key] = fontMatrix14;
            }
        }

        /// <summary>
        /// Gives back the stored slot; an out-of-range key adds nothing to exec.
        /// </summary>
        private void StringArgument(DriveEventArgs exec)
        {
            int key = (int)exec.PublishComponent();

            if (key >= 0 && key < _transientArray.Length)
            {
                exec.ShowCondition(_transientArray[key]);
            }
        }

        /// <summary>
        /// Gives the absolute value of one operand.
        /// </summary>
        private void BreakString(DriveEventArgs exec)
        {
            double fontMatrix14 = exec.PublishComponent();
            exec.ShowCondition(Math.Abs(fontMatrix14));
        }

        /// <summary>
        /// Gives the sum of two operands.
        /// </summary>
        private void SearchString(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();
            double dxb = exec.PublishComponent();
            exec.ShowCondition(dxb + dxa);
        }

        /// <summary>
        /// Second read minus first: reads of 2 then 7 give 5.
        /// </summary>
        private void QuoteText(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();
            double dxb = exec.PublishComponent();
            exec.ShowCondition(dxb - dxa);
        }

        /// <summary>
        /// Reached by 12 followed by 12. The second read is divided by the first: reads of 4 then
        /// 10 give 2.5. A first read of 0 gives 0 instead of dividing.
        /// </summary>
        private void ParseString(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();
            double dxb = exec.PublishComponent();

            if (dxa == 0)
            {
                exec.ShowCondition(0);
            }
            else
            {
                exec.ShowCondition(dxb/dxa);
            }
        }

        /// <summary>
        /// Gives the negated operand.
        /// </summary>
        private void HandleBlock(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();
            exec.ShowCondition(-dxa);
        }

        /// <summary>
        /// A new Random is created each call. NextDouble lies in [0, 1), and a 0 becomes 1, so the
        /// result lies in (0, 1].
        /// </summary>
        private void HandleChoice(DriveEventArgs exec)
        {
            float s1 = (float) new Random().NextDouble();

            if (s1 == 0) s1 = 1;

            exec.ShowCondition(s1);
        }

        /// <summary>
        /// Gives the product of two operands.
        /// </summary>
        private void DecodeToken(DriveEventArgs exec)
        {
            double dxa = exec.PublishComponent();
            double dxb = exec.PublishComponent();

            exec.ShowCondition(dxb * dxa);
        }

        /// <summary>
        /// Square root, with negatives clamped to 0, narrowed to float: 2 gives about 1.4142135.
        /// </summary>
        private void DecodeSymbol(DriveEventArgs exec)
        {
            double fontMatrix14 = exec.PublishComponent();

            if (fontMatrix14 < 0) fontMatrix14 = 0.0f;

            exec.ShowCondition((float) Math.Sqrt(fontMatrix14));
        }

        /// <summary>
        /// Reads one operand and drops it.
        /// </summary>
        private void FormatToken(DriveEventArgs exec)
        {
            double fontMatrix14 = exec.PublishComponent();
        }

        /// <summary>
        /// Reads two operands and gives both back in the order they were read.
        /// </summary>
        private void FormatString(DriveEventArgs exec)
        {
            double fontMatrix14 = exec.PublishComponent();
            double fontMatrix15 = exec.PublishComponent();
            exec.ShowCondition(fontMatrix14);
            exec.ShowCondition(fontMatrix15);
        }

        /// <summary>
        /// Copies a value by position counted from ProcessSelection. Key 0 selects index
        /// ProcessSelection - 1, and with ProcessSelection 5 and key 1 the index is 3. A key
        /// outside 0 to ProcessSelection - 1 is treated as 0.
        /// </summary>
        private void GetToken(DriveEventArgs exec)
        {
            int key = (int)exec.PublishComponent();

            if (key < 0 || key >= exec.ProcessSelection)
            {
                key = 0;
            }

            exec.ShowCondition(exec[exec.ProcessSelection - key - 1]);
        }

        /// <summary>
        /// Reads the key, then the count; only a positive count reaches DeployOutline(count, key).
        /// </summary>
        private void ParseToken(DriveEventArgs exec)
        {
            int key = (int)exec.PublishComponent();
            int fontMatrix15 = (int)exec.PublishComponent();

            if (fontMatrix15 > 0)
            {
                exec.DeployOutline(fontMatrix15, key);
            }
        }

        /// <summary>
        /// Gives back whatever exec.ProcessAssistant returns.
        /// </summary>
        private void ProcessText(DriveEventArgs exec)
        {
            exec.ShowCondition(exec.ProcessAssistant());
        }
    }
}
