using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    /// <summary>
    /// Represents CFF charstring interpreter.
    /// </summary>
    internal class CFFInterpreter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CFFInterpreter"/> class.
        /// </summary>
        /// <param name="font">The font.</param>
        internal CFFInterpreter(NetworkLoader font)
        {
            m_Font = font;
            m_CharStringBuffer = new byte[CharStringMaxSize];
            m_ValueStack = new double[ValueStackMaxSize];
        }

        /// <summary>
        /// Gets the glyph path.
        /// </summary>
        /// <param name="charCode">The char code.</param>
        /// <returns></returns>
        internal GlyphDefinition GetGlyphPath(int charCode)
        {
            GlyphDefinition result = new GlyphDefinition();

            // In this branch a nonzero code is first mapped through ExitTeltanex. If the mapped
            // result is 0, an empty definition is returned. Code 0 is used as it is.
            if (m_Font.ResolvePartition.cancelCollection != 65535u && m_Font.ExtractActivity.variableHandle != null)
            {
                if (charCode != 0)
                {
                    charCode = m_Font.ExtractActivity.ExitTeltanex((ushort)charCode);

                    if (charCode == 0)
                    {
                        return result;
                    }
                }
            }
            else if (charCode >= m_Font.ToggleServer)
            {
                return result;
            }

            byte[] data = m_Font.SearchComponent(charCode);

            if (data != null)
            {
                int fontDictIndex = m_Font.ExitAssembly(charCode);

                int hintCount = 0;

                // The path starts with a command-1 item at the origin, so the first relative move
                // is measured from 0,0.
                GraphicPathItem initialGraphicPathItem = new GraphicPathItem();
                initialGraphicPathItem.ItemCommand = 1;
                initialGraphicPathItem.Points = new double[] {0d, 0d};

                GraphicPath currentPath = new GraphicPath(initialGraphicPathItem);

                EmulatorInfo emu = new EmulatorInfo();

                // Any exception during parsing, such as reading past the end of the data, is
                // swallowed. The glyph then comes back with no path, and the page still renders.
                try
                {
                    ParseData(data, fontDictIndex, emu, ref hintCount, currentPath);

                    PdfMatrix originMatrix = m_Font.ResolvePartition.messageLength;
                    PdfMatrix finalMatrix;

                    if (m_Font.RemoveFunction != null)
                    {
                        if (m_Font.RemoveFunction.Count > 0)
                        {
                            ProcessContext fontStatus = m_Font.RemoveFunction[0];
                            if (fontStatus != null && fontStatus.messageLength != null)
                            {
                                // When containerHeader is set, the sub-font matrix is combined
                                // with the font matrix on a copy, so the shared messageLength
                                // instance is not changed. Otherwise the sub-font matrix replaces
                                // the font matrix.
                                if (m_Font.ResolvePartition.containerHeader)
                                {
                                    originMatrix = new PdfMatrix(originMatrix);
                                    originMatrix.Multiply(fontStatus.messageLength);
                                }
                                else
                                {
                                    originMatrix = fontStatus.messageLength;
                                }
                            }
                        }
                    }

                    // A copy is passed on, so whatever DeleteNode does to its argument cannot
                    // reach the font's stored matrix.
                    finalMatrix = new PdfMatrix(originMatrix);

                    currentPath.DeleteNode(finalMatrix);

                    result.BatchBuildDisk.Add(currentPath);

                }
                catch
                {

                }
            }

            return result;
        }
        /// <summary>
        /// Parses CharString data
        /// </summary>
        /// <param name="data">A byte array consisting of CharString data</param>
        /// <param name="fontDictIndex">The font dictionary index used to look up local subroutines</param>
        /// <param name="emu">A CFF CPU type class, used to emulate the CFF interpreter's behavior.</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="currentPath">The path of the glyph</param>
        private void ParseData(byte[] data, int fontDictIndex, EmulatorInfo emu, ref int hintCount, GraphicPath currentPath)
        {
            // isEven stays true until the first stem, hint mask or move operator. That operator is
            // the one that may carry an extra leading operand, so the odd-operand check only ever
            // strips one extra value per ParseData call.
            bool isEven = true;

            int v;
            double dEmp;

            for (int idx = 0; idx < data.Length; idx++)
            {
                v = data[idx];

                if (v >= 32 && v <= 246)
                {

                    // One-byte operand with a bias of 139, so byte 32 gives -107, 139 gives 0 and
                    // 246 gives 107.
                    dEmp = v - 139;
                    emu.ReducePlugin(dEmp);

                }
                else if (v >= 247 && v <= 250)
                {

                    // Two-byte positive form: (v - 247) * 256 + w + 108. For example 247,0 gives
                    // 108 and 250,255 gives 1131, which picks up just past the one-byte range. A
                    // truncated final byte makes data[idx + 1] throw, and GetGlyphPath's catch
                    // then drops the whole outline.
                    byte nextData = data[idx + 1];

                    dEmp = (v - 247) * 256 + nextData + 108;
                    emu.ReducePlugin(dEmp);
                    idx += 1;
                }
                else if (v >= 251 && v <= 254)
                {

                    byte nextData = data[idx + 1];
                    // Mirror of the positive form. For example 251,0 gives -108 and 254,255 gives
                    // -1131.
                    dEmp = -(v - 251) * 256 - nextData - 108;
                    emu.ReducePlugin(dEmp);
                    idx += 1;
                }
                else
                {

                    switch (v)
                    {
                        // reserved operators and return
                        case 2:
                        case 9:
                        case CFFInterpreter.OpRet:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            {
                                continue;
                            }
                        case CFFInterpreter.OpEscapeCode:
                            {
                                // 16.16 fixed-point operand: the high two bytes are the signed
                                // integer part and the low two bytes are the fraction over 65536.
                                // For example 00 01 80 00 gives 1 + 32768/65536 = 1.5. Four bytes
                                // follow, so idx moves by 4.
                                short tempShort = (short)((data[idx + 1] << 8) + data[idx + 2]);
                                int tempLong = (int)((data[idx + 3] << 8) + data[idx + 4]);
                                double fixedValue = tempShort + tempLong / 65536f;

                                emu.ReducePlugin(fixedValue);
                                idx += 4;
                                continue;
                            }
                        case CFFInterpreter.OpShortInt:
                            {
                                // Signed 16-bit operand in big-endian order. The cast to short
                                // makes FF FE read as -2 rather than 65534.
                                double value = (short)((data[idx + 1] << 8) + data[idx + 2]);

                                emu.ReducePlugin(value);
                                idx += 2;
                                continue;
                            }
                        case CFFInterpreter.OpHstem:
                        case CFFInterpreter.OpHstemhm:
                            {
                                AddHorizontalStems(emu, ref hintCount, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpVstem:
                        case CFFInterpreter.OpVstemhm:
                            {
                                AddVerticalStems(emu, ref hintCount, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpVmoveto:
                            {
                                VerticalMove(emu, currentPath, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpRlineto:
                            {
                                LineTo(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpHlineto:
                            {
                                HorizontalLineTo(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpVlineto:
                            {
                                VerticalLineTo(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpRrcurveto:
                            {
                                CurveToWrapper(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpCallSubr:
                            {
                                CallSubroutine(fontDictIndex, emu, ref hintCount, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpEndchar:
                            {
                                EndChar(fontDictIndex, emu, ref hintCount, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpHintmask:
                            {
                                idx += ProcessHintMask(emu, ref hintCount, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpCntrmask:
                            {
                                idx += ProcessCounterMask(emu, ref hintCount, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpRmoveto:
                            {
                                MoveCurrentPath(emu, currentPath, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpHmoveto:
                            {
                                HorizontalMove(emu, currentPath, ref isEven);
                                continue;
                            }
                        case CFFInterpreter.OpRcurveline:
                            {
                                CurveLine(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpRlinecurve:
                            {
                                LineCurve(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpVvcurveto:
                            {
                                VerticalVerticalCurve(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpHhcurveto:
                            {
                                HorizontalHorizontalCurve(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpCallGsubr:
                            {
                                CallGlobalSubroutine(fontDictIndex, emu, ref hintCount, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpVhcurveto:
                            {
                                VerticalHorizontalCurve(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.OpHvcurveto:
                            {
                                HorizontalVeticalCurve(emu, currentPath);
                                continue;
                            }
                        case CFFInterpreter.Op2byteOpcode:
                            {
                                // Unknown second bytes fall to default and are ignored, but the
                                // two bytes are still consumed.
                                switch (data[idx + 1])
                                {
                                    case 3: //opand

                                        OpAnd(emu);

                                        break;

                                    case 4: //opor

                                        OpOr(emu);

                                        break;

                                    case 5: //opnot

                                        OpNot(emu);

                                        break;

                                    case 9: //opabs

                                        OpAbs(emu);
                                        break;

                                    case 10: //opadd

                                        OpAdd(emu);

                                        break;

                                    case 11: //opsub

                                        OpSub(emu);

                                        break;

                                    case 12: //opdiv

                                        OpDiv(emu);

                                        break;

                                    case 14: //opneg

                                        OpNeg(emu);

                                        break;

                                    case 15: //opeq
                                        OpEq(emu);

                                        break;

                                    case 18: //opdrop

                                        OpDrop(emu);

                                        break;

                                    case 20: //putop

                                        OpPut(emu);

                                        break;

                                    case 21: //opget

                                        OpGet(emu);

                                        break;

                                    case 22: //opifelse

                                        OpIfelse(emu);

                                        break;

                                    case 23: // oprandom

                                        OpRandom(emu);

                                        break;

                                    case 24: // opmul

                                        OpMul(emu);

                                        break;

                                    case 26: // opsqrt

                                        OpSqrt(emu);

                                        break;

                                    case 27: //opdup

                                        OpDup(emu);

                                        break;

                                    case 28:  //opexch
                                        OpExch(emu);

                                        break;

                                    case 29:  //opindex

                                        OpIndex(emu);

                                        break;

                                    case 30:  //oproll

                                        OpRoll(emu);

                                        break;

                                    case 34:  //opHflex

                                        OpHflex(emu, currentPath);

                                        break;

                                    case 35:  //opflex

                                        OpFlex(emu, currentPath);
                                        break;

                                    case 36:  //Hflex1
                                        OpHflex1(emu, currentPath);

                                        break;

                                    case 37:  //opflex1

                                        OpFlex1(emu, currentPath);
                                        break;

                                    default:

                                        break;
                                }

                                // Steps over the second opcode byte. The escape switch never
                                // advances idx itself.
                                idx += 1;

                                continue;
                            }
                    }

                }
            }
        }

        /// <summary>
        /// Horizontal stem hints. Counts the hints and drops their values.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private void AddHorizontalStems(EmulatorInfo emu, ref int hintCount, ref bool isEven)
        {
            // Stems take operands in pairs, so an odd count means one extra leading value. It is
            // removed once, and the flag is cleared so later stem lists are read as whole pairs.
            if (isEven && (emu.ExitTeltanex % 2 == 1))
            {
                emu.ProcessBookmark();
                isEven = false;
            }

            // Each pass takes one pair (edge and width) and counts one hint. The values are not
            // kept, because hints do not change the outline.
            while (emu.ExitTeltanex > 0)
            {
                hintCount++;
                emu.ViewForm();
                emu.ViewForm();
            }
        }

        /// <summary>
        /// Vertical stem hints. Counts the hints and drops their values.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private void AddVerticalStems(EmulatorInfo emu, ref int hintCount, ref bool isEven)
        {
            if (isEven && (emu.ExitTeltanex % 2 == 1))
            {
                emu.ProcessBookmark();
                isEven = false;
            }

            while (emu.ExitTeltanex > 0)
            {
                hintCount++;
                emu.ViewForm();
                emu.ViewForm();
            }
        }

        /// <summary>
        /// Hint mask command. Returns the number of mask bytes to skip.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private int ProcessHintMask(EmulatorInfo emu, ref int hintCount, ref bool isEven)
        {
            int maskSize = 0;

            // Operands still waiting before a mask are treated as an implicit vertical stem list.
            // They must be counted before the mask size is worked out, or the byte skip would be
            // too short.
            if (emu.ExitTeltanex > 0)
            {
                AddVerticalStems(emu, ref hintCount, ref isEven);
            }

            if (hintCount > 0)
            {
                // One mask bit per hint, rounded up to whole bytes. 8 hints give 1 byte, 9 give 2,
                // and 0 give 0. The caller adds this to idx so the mask bytes are not read as
                // operators.
                maskSize = (hintCount - 1) / 8 + 1;
            }

            emu.RebuildGroup();
            return maskSize;
        }

        /// <summary>
        /// Counter mask command. Returns the number of mask bytes to skip.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private int ProcessCounterMask(EmulatorInfo emu, ref int hintCount, ref bool isEven)
        {
            int maskSize = 0;

            if (emu.ExitTeltanex > 0)
            {
                AddVerticalStems(emu, ref hintCount, ref isEven);
            }

            if (hintCount > 0)
            {
                maskSize = (hintCount - 1) / 8 + 1;
            }

            emu.RebuildGroup();
            return maskSize;
        }

        /// <summary>
        /// Move the path
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private void MoveCurrentPath(EmulatorInfo emu, GraphicPath currentPath, ref bool isEven)
        {
            // rmoveto takes two operands, so an odd count means one extra leading value that is
            // removed first.
            if (isEven && (emu.ExitTeltanex % 2 == 1))
            {
                emu.ProcessBookmark();
                isEven = false;
            }

            double x, y;

            x = emu.ProcessBookmark();
            y = emu.ProcessBookmark();

            currentPath.ReduceContext(x, y);

            emu.RebuildGroup();
        }

        /// <summary>
        /// Move the path horizontally
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private void HorizontalMove(EmulatorInfo emu, GraphicPath currentPath, ref bool isEven)
        {
            // hmoveto takes one operand, so here an even count (for example 2) means an extra
            // value is present. This is the opposite parity test to the stem and rmoveto checks.
            if (isEven)
            {
                if (emu.ExitTeltanex % 2 == 0)
                {
                    emu.ProcessBookmark();
                    isEven = false;
                }
            }

            double x = emu.ProcessBookmark();
            currentPath.ReduceContext(x, 0d);
            emu.RebuildGroup();
        }

        /// <summary>
        /// Move the path vertically
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        /// <param name="isEven">flag to indicate there is extra data or not</param>
        private void VerticalMove(EmulatorInfo emu, GraphicPath currentPath, ref bool isEven)
        {
            // vmoveto uses the same even-count rule as hmoveto, because it also takes a single
            // operand.
            if (isEven)
            {
                if (emu.ExitTeltanex % 2 == 0)
                {
                    emu.ProcessBookmark();
                    isEven = false;
                }
            }

            double y = emu.ProcessBookmark();
            currentPath.ReduceContext(0d, y);
            emu.RebuildGroup();
        }

        /// <summary>
        /// Line commands.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void LineTo(EmulatorInfo emu, GraphicPath currentPath)
        {
            // Values are taken in x,y pairs until fewer than two remain. An odd leftover is left
            // for the RebuildGroup call that follows.
            while (emu.ExitTeltanex >= 2)
            {
                double x = emu.ProcessBookmark();
                double y = emu.ProcessBookmark();
                currentPath.ProcessNetwork(x, y);
            }

            emu.RebuildGroup();
        }

        /// <summary>
        /// Alternating lines starting with a horizontal one.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void HorizontalLineTo(EmulatorInfo emu, GraphicPath currentPath)
        {
            double x, y;

            // An odd count means the run ends on a horizontal line. With 3 values: x, then (y, x).
            // With 4 values: pairs of (x, y). The loops read two values per pass once the first
            // one is taken.
            if (emu.ExitTeltanex % 2 == 1)
            {
                x = emu.ProcessBookmark();
                currentPath.ProcessNetwork(x, 0d);

                while (emu.ExitTeltanex > 0)
                {
                    y = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(0d, y);
                    x = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(x, 0d);
                }
            }
            else
            {
                while (emu.ExitTeltanex > 0)
                {
                    x = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(x, 0d);
                    y = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(0d, y);
                }
            }
        }

        /// <summary>
        /// Alternating lines starting with a vertical one.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void VerticalLineTo(EmulatorInfo emu, GraphicPath currentPath)
        {
            double x, y;

            // Same layout as HorizontalLineTo with the axes swapped. An odd count starts and ends
            // with a vertical line.
            if (emu.ExitTeltanex % 2 == 1)
            {
                y = emu.ProcessBookmark();
                currentPath.ProcessNetwork(0d, y);

                while (emu.ExitTeltanex > 0)
                {
                    x = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(x, 0d);
                    y = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(0d, y);
                }
            }
            else
            {
                while (emu.ExitTeltanex > 0)
                {
                    y = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(0d, y);
                    x = emu.ProcessBookmark();
                    currentPath.ProcessNetwork(x, 0d);
                }
            }
        }

        /// <summary>
        /// RR Curve commands. Refer to Type 2 Font version 16 Specification.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void CurveToWrapper(EmulatorInfo emu, GraphicPath currentPath)
        {
            // Each curve uses six relative values: two control points and the end point. Fewer
            // than six left over ends the loop.
            while (emu.ExitTeltanex >= 6)
            {
                double x0, y0, x1, y1, x2, y2;

                x0 = emu.ProcessBookmark();
                y0 = emu.ProcessBookmark();

                x1 = emu.ProcessBookmark();
                y1 = emu.ProcessBookmark();

                x2 = emu.ProcessBookmark();
                y2 = emu.ProcessBookmark();

                currentPath.SortPackage(x0, y0, x1, y1, x2, y2);
            }
            emu.RebuildGroup();
        }

        /// <summary>
        /// Curves followed by a line.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void CurveLine(EmulatorInfo emu, GraphicPath currentPath)
        {
            double xR, yR;

            // Curves are drawn while at least 8 values remain. That leaves exactly the final
            // line's two values, for example 8 values give one curve and then one line.
            while (emu.ExitTeltanex >= 8)
            {
                double x0, y0, x1, y1, x2, y2;

                x0 = emu.ProcessBookmark();
                y0 = emu.ProcessBookmark();

                x1 = emu.ProcessBookmark();
                y1 = emu.ProcessBookmark();

                x2 = emu.ProcessBookmark();
                y2 = emu.ProcessBookmark();

                currentPath.SortPackage(x0, y0, x1, y1, x2, y2);
            }

            xR = emu.ProcessBookmark();
            yR = emu.ProcessBookmark();

            currentPath.ProcessNetwork(xR, yR);
            emu.RebuildGroup();
        }

        /// <summary>
        /// Lines followed by a curve.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void LineCurve(EmulatorInfo emu, GraphicPath currentPath)
        {
            double x0, y0, x1, y1, x2, y2;

            // Lines are drawn while at least 8 values remain. That leaves the six values of the
            // closing curve. For example 10 values give two lines and then one curve.
            while (emu.ExitTeltanex >= 8)
            {
                double x, y;

                x = emu.ProcessBookmark();
                y = emu.ProcessBookmark();

                currentPath.ProcessNetwork(x, y);
            }

            x0 = emu.ProcessBookmark();
            y0 = emu.ProcessBookmark();

            x1 = emu.ProcessBookmark();
            y1 = emu.ProcessBookmark();

            x2 = emu.ProcessBookmark();
            y2 = emu.ProcessBookmark();

            currentPath.SortPackage(x0, y0, x1, y1, x2, y2);

            emu.RebuildGroup();
        }

        /// <summary>
        /// VH Curve commands. Refer to Type 2 Font Technology Specification version 16
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void VerticalHorizontalCurve(EmulatorInfo emu, GraphicPath currentPath)
        {
            // A count that is 4 or 5 more than a multiple of 8 starts with a vertical tangent and
            // ends on an odd segment. A count that is a multiple of 8, or one more, is made of
            // whole vertical-horizontal pairs. When the count is 5, the extra value is the final
            // end-point offset. It is taken first because it sits on top of the stack.
            int count = emu.ExitTeltanex;

            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double last = 0d;
                if (count == 5)
                {
                    last = emu.ViewForm();
                }

                currentPath.SortPackage(0d, emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), last);

                while (emu.ExitTeltanex >= 8)
                {
                    currentPath.SortPackage(emu.ProcessBookmark(), 0d, emu.ProcessBookmark(), emu.ProcessBookmark(), 0d, emu.ProcessBookmark());
                    // When exactly 5 values remain, the fifth is the optional end offset for the
                    // last curve. It is taken from the top before the other four are read.
                    last = emu.ExitTeltanex == 5 ? emu.ViewForm() : 0d;
                    currentPath.SortPackage(0d, emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), last);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (emu.ExitTeltanex >= 8)
                {
                    currentPath.SortPackage(0d, emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), 0d);
                    double last = emu.ExitTeltanex == 5 ? emu.ViewForm() : 0d;
                    currentPath.SortPackage(emu.ProcessBookmark(), 0d, emu.ProcessBookmark(), emu.ProcessBookmark(), last, emu.ProcessBookmark());
                }
            }

            emu.RebuildGroup();
        }

        /// <summary>
        /// VV Curve commands. Refer to Type 2 Font Technology Specification version 16
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void VerticalVerticalCurve(EmulatorInfo emu, GraphicPath currentPath)
        {
            double dx = 0d;

            // An odd count carries a leading dx for the first curve only. It is reset to zero
            // after use, so later curves start vertically.
            if (emu.ExitTeltanex % 2 == 1)
            {
                dx = emu.ProcessBookmark();
            }

            while (emu.ExitTeltanex >= 4)
            {
                double dya, dxb, dyb, dyc;

                dya = emu.ProcessBookmark();
                dxb = emu.ProcessBookmark();
                dyb = emu.ProcessBookmark();
                dyc = emu.ProcessBookmark();

                currentPath.SortPackage(dx, dya, dxb, dyb, 0d, dyc);
                dx = 0d;
            }

            emu.RebuildGroup();
        }

        /// <summary>
        /// HV Curve commands. Refer to Type 2 Font Technology Specification version 16
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void HorizontalVeticalCurve(EmulatorInfo emu, GraphicPath currentPath)
        {
            int count = emu.ExitTeltanex;

            // Mirror of VerticalHorizontalCurve: here the first curve starts horizontally. A count
            // of 4 or 5 more than a multiple of 8 adds one unpaired curve in front of the loop.
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double last = 0d;
                if (count == 5)
                {
                    last = emu.ViewForm();
                }

                currentPath.SortPackage(emu.ProcessBookmark(), 0d, emu.ProcessBookmark(), emu.ProcessBookmark(), last, emu.ProcessBookmark());

                while (emu.ExitTeltanex >= 8)
                {
                    currentPath.SortPackage(0d, emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), 0d);
                    last = emu.ExitTeltanex == 5 ? emu.ViewForm() : 0d;
                    currentPath.SortPackage(emu.ProcessBookmark(), 0d, emu.ProcessBookmark(), emu.ProcessBookmark(), last, emu.ProcessBookmark());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (emu.ExitTeltanex >= 8)
                {
                    currentPath.SortPackage(emu.ProcessBookmark(), 0d, emu.ProcessBookmark(), emu.ProcessBookmark(), 0d, emu.ProcessBookmark());
                    double last = emu.ExitTeltanex == 5 ? emu.ViewForm() : 0d;
                    currentPath.SortPackage(0d, emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), emu.ProcessBookmark(), last);
                }
            }

            emu.RebuildGroup();
        }

        /// <summary>
        /// HH Curve commands. Refer to Type 2 Font Technology Specification version 16
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void HorizontalHorizontalCurve(EmulatorInfo emu, GraphicPath currentPath)
        {
            double dy = 0d;

            // An odd count carries a leading dy for the first curve only. It is reset to zero
            // after each curve, so later curves start horizontally.
            if (emu.ExitTeltanex % 2 == 1)
            {
                dy = emu.ProcessBookmark();
            }

            while (emu.ExitTeltanex >= 4)
            {
                double dxa, dxb, dyb, dxc;

                dxa = emu.ProcessBookmark();
                dxb = emu.ProcessBookmark();
                dyb = emu.ProcessBookmark();
                dxc = emu.ProcessBookmark();

                currentPath.SortPackage(dxa, dy, dxb, dyb, dxc, 0d);
                dy = 0d;
            }

            emu.RebuildGroup();
        }

        /// <summary>
        /// Flex command, two curves.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void OpFlex(EmulatorInfo emu, GraphicPath currentPath)
        {
            // Twelve values make two curves. Any values left after them go to the RebuildGroup
            // call.
            double x0, y0, x1, y1, x2, y2;

            x0 = emu.ProcessBookmark();
            y0 = emu.ProcessBookmark();
            x1 = emu.ProcessBookmark();
            y1 = emu.ProcessBookmark();
            x2 = emu.ProcessBookmark();
            y2 = emu.ProcessBookmark();
            currentPath.SortPackage(x0, y0, x1, y1, x2, y2);

            x0 = emu.ProcessBookmark();
            y0 = emu.ProcessBookmark();
            x1 = emu.ProcessBookmark();
            y1 = emu.ProcessBookmark();
            x2 = emu.ProcessBookmark();
            y2 = emu.ProcessBookmark();
            currentPath.SortPackage(x0, y0, x1, y1, x2, y2);

            emu.RebuildGroup();
        }

        /// <summary>
        /// Horizontal flex command.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void OpHflex(EmulatorInfo emu, GraphicPath currentPath)
        {
            // Seven values. The two curves meet at height dy2, and the second curve comes back
            // down by the same dy2 total. The first ends at dy2, and the second's middle control
            // point descends by dy2, so the flex ends at its start height.
            double dx1 = emu.ProcessBookmark();
            double dx2 = emu.ProcessBookmark();
            double dy2 = emu.ProcessBookmark();
            double dx3 = emu.ProcessBookmark();
            double dx4 = emu.ProcessBookmark();
            double dx5 = emu.ProcessBookmark();
            double dx6 = emu.ProcessBookmark();

            currentPath.SortPackage(dx1, 0d, dx2, dy2, dx3, 0d);
            currentPath.SortPackage(dx4, 0d, dx5, -dy2, dx6, 0d);

            emu.RebuildGroup();
        }

        /// <summary>
        /// Flex1 command.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void OpFlex1(EmulatorInfo emu, GraphicPath currentPath)
        {
            double dx1 = emu.ProcessBookmark();
            double dy1 = emu.ProcessBookmark();
            double dx2 = emu.ProcessBookmark();
            double dy2 = emu.ProcessBookmark();
            double dx3 = emu.ProcessBookmark();
            double dy3 = emu.ProcessBookmark();
            double dx4 = emu.ProcessBookmark();
            double dy4 = emu.ProcessBookmark();
            double dx5 = emu.ProcessBookmark();
            double dy5 = emu.ProcessBookmark();

            // The sums give the direction of the whole flex. The last value d6 is applied along
            // the dominant axis, and the other axis returns by the negated sum. For example sums
            // (40, 3) give dx6 = d6 and dy6 = -3, and sums (3, 40) give dx6 = -3 and dy6 = d6.
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

            double d6 = emu.ProcessBookmark();
            double dx6 = 0d;
            double dy6 = 0d;

            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = d6;
                dy6 = -sumY;
            }
            else
            {
                dx6 = -sumX;
                dy6 = d6;
            }

            currentPath.SortPackage(dx1, dy1, dx2, dy2, dx3, dy3);
            currentPath.SortPackage(dx4, dy4, dx5, dy5, dx6, dy6);

            emu.RebuildGroup();
        }

        /// <summary>
        /// Horizontal flex1 command.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void OpHflex1(EmulatorInfo emu, GraphicPath currentPath)
        {
            // Nine values. The first curve and the second curve's middle control point move in y,
            // and the final point returns to the start height.
            double dx1 = emu.ProcessBookmark();
            double dy1 = emu.ProcessBookmark();
            double dx2 = emu.ProcessBookmark();
            double dy2 = emu.ProcessBookmark();
            double dx3 = emu.ProcessBookmark();
            double dx4 = emu.ProcessBookmark();
            double dx5 = emu.ProcessBookmark();
            double dy5 = emu.ProcessBookmark();
            double dx6 = emu.ProcessBookmark();

            currentPath.SortPackage(dx1, dy1, dx2, dy2, dx3, 0d);
            currentPath.SortPackage(dx4, 0d, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            emu.RebuildGroup();
        }

        /// <summary>
        /// End of character. Draws the base and accent characters of an accented character.
        /// </summary>
        /// <param name="fontDictIndex">The font dictionary index</param>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void EndChar(int fontDictIndex, EmulatorInfo emu, ref int hintCount, GraphicPath currentPath)
        {
            byte[] accentData, baseData;
            double accentX, accentY;

            // An endchar with four or more operands is treated as an accented character. With
            // fewer, nothing is added and the outline already built stands.
            GetAccentedCharData(emu, out accentData, out baseData, out accentX, out accentY);

            if (accentData != null)
            {
                if (baseData != null)
                {
                    // The base glyph is drawn first, then the pen is moved by the accent offset,
                    // then the accent is drawn. hintCount restarts at zero so the accent's own
                    // hint masks are sized from its own stems.
                    ParseNestedData(baseData, fontDictIndex, emu, ref hintCount, currentPath);
                    currentPath.ReplaceLine(accentX, accentY);
                    hintCount = 0;
                    ParseNestedData(accentData, fontDictIndex, emu, ref hintCount, currentPath);
                }
            }
        }

        /// <summary>
        /// Reads the components of an accented character from the stack.
        /// </summary>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="accentData">The accent character data</param>
        /// <param name="baseData">The base character data</param>
        /// <param name="accentX">The horizontal offset of the accent</param>
        /// <param name="accentY">The vertical offset of the accent</param>
        private void GetAccentedCharData(EmulatorInfo emu, out byte[] accentData, out byte[] baseData, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;

            accentData = baseData = null;
            accentX = accentY = 0d;

            if (emu.ExitTeltanex >= 4)
            {
                // Only the top four operands matter. Anything below them, such as a width value,
                // is dropped.
                while (emu.ExitTeltanex >= 5)
                {
                    emu.ProcessBookmark();
                }

                // Values come off the top in this order: x offset, y offset, base code, accent
                // code. Both codes go through CheckMenuItem before the glyph data is looked up.
                accentX = emu.ProcessBookmark();
                accentY = emu.ProcessBookmark();
                baseCode = (int)emu.ProcessBookmark();
                accentCode = (int)emu.ProcessBookmark();

                accentCode = m_Font.CheckMenuItem(accentCode);
                accentData = m_Font.SearchComponent(accentCode);
                baseCode = m_Font.CheckMenuItem(baseCode);
                baseData = m_Font.SearchComponent(baseCode);
            }
        }

        /// <summary>
        /// Calls a local subroutine.
        /// </summary>
        /// <param name="fontDictIndex">The font dictionary index</param>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void CallSubroutine(int fontDictIndex, EmulatorInfo emu, ref int hintCount, GraphicPath currentPath)
        {
            // The operand is passed to PublishTreeNode unchanged. A null result means the call is
            // skipped, and the operand has still been consumed.
            int subrIndex = (int)emu.ViewForm();
            byte[] subrData = m_Font.PublishTreeNode(fontDictIndex, subrIndex, true);

            if (subrData != null)
            {
                ParseNestedData(subrData, fontDictIndex, emu, ref hintCount, currentPath);
            }
        }

        /// <summary>
        /// Calls a global subroutine.
        /// </summary>
        /// <param name="fontDictIndex">The font dictionary index</param>
        /// <param name="emu">A EmulatorInfo variable representing the CFF CPU</param>
        /// <param name="hintCount">The number of hints</param>
        /// <param name="currentPath">Current Glyph's Graphic Path</param>
        private void CallGlobalSubroutine(int fontDictIndex, EmulatorInfo emu, ref int hintCount, GraphicPath currentPath)
        {
            // Same as the local call, except the lookup does not use the font dictionary index.
            int subrIndex = (int)emu.ViewForm();
            byte[] subrData = m_Font.ViewActivity(subrIndex, true);

            if (subrData != null)
            {
                ParseNestedData(subrData, fontDictIndex, emu, ref hintCount, currentPath);
            }
        }

        /// <summary>
        /// Parses nested CharString data (subroutines and accent components) within the nesting limit.
        /// </summary>
        private void ParseNestedData(byte[] data, int fontDictIndex, EmulatorInfo emu, ref int hintCount, GraphicPath currentPath)
        {
            // Depths 0 to 10 may still go one level deeper, so at most 11 nested levels run.
            // Anything deeper is ignored quietly. This stops a subroutine that calls itself from
            // looping without end.
            if (m_NestingDepth > SubrNestingLimit)
            {
                return;
            }

            m_NestingDepth++;
            try
            {
                ParseData(data, fontDictIndex, emu, ref hintCount, currentPath);
            }
            finally
            {
                // Decremented in finally so that an exception thrown inside a nested parse does
                // not leave the depth raised for the next glyph read by this instance.
                m_NestingDepth--;
            }
        }

        private void OpAnd(EmulatorInfo emu)
        {
            double value = emu.ViewForm();

            // The second ViewForm call inside the condition takes the lower value. Both values are
            // always removed, and the result is 1 only when both are nonzero.
            if (emu.ViewForm() != 0d && value != 0d)
            {
                emu.ReducePlugin(1d);
                return;
            }

            emu.ReducePlugin(0d);
        }

        private void OpOr(EmulatorInfo emu)
        {
            double value = emu.ViewForm();

            // Both values are taken in every case, because ViewForm runs before the || is tested.
            if (emu.ViewForm() != 0d || value != 0d)
            {
                emu.ReducePlugin(1d);
                return;
            }

            emu.ReducePlugin(0d);
        }

        private void OpNot(EmulatorInfo emu)
        {
            if (emu.ViewForm() != 0d)
            {
                emu.ReducePlugin(0d);
                return;
            }

            emu.ReducePlugin(1d);
        }

        private void OpEq(EmulatorInfo emu)
        {
            double value = emu.ViewForm();

            // The values are compared exactly as doubles, so fixed-point values with tiny
            // differences count as unequal.
            if (emu.ViewForm() == value)
            {
                emu.ReducePlugin(1d);
                return;
            }

            emu.ReducePlugin(0d);
        }

        private void OpIfelse(EmulatorInfo emu)
        {
            // Four values come off the top, v2 first. If v1 <= v2 the result is s1, otherwise it
            // is s2. For example "5 9 2 3 ifelse" leaves 5, because 2 <= 3.
            double v2 = emu.ViewForm();
            double v1 = emu.ViewForm();
            double s2 = emu.ViewForm();
            double s1 = emu.ViewForm();

            if (v1 <= v2)
            {
                emu.ReducePlugin(s1);
                return;
            }

            emu.ReducePlugin(s2);
        }

        private void OpPut(EmulatorInfo emu)
        {
            // The index is taken first and the value second. An index outside 0 to 63 drops both
            // values without storing anything.
            int index = (int)emu.ViewForm();
            double value = emu.ViewForm();

            if (index >= 0)
            {
                if (index < m_ValueStack.Length)
                {
                    m_ValueStack[index] = value;
                }
            }
        }

        private void OpGet(EmulatorInfo emu)
        {
            // An index outside the store pushes nothing, so the stack ends up one value shorter
            // than a successful get would leave it.
            int index = (int)emu.ViewForm();

            if (index >= 0)
            {
                if (index < m_ValueStack.Length)
                {
                    emu.ReducePlugin(m_ValueStack[index]);
                }
            }
        }

        private void OpAbs(EmulatorInfo emu)
        {
            double value = emu.ViewForm();
            emu.ReducePlugin(Math.Abs(value));
        }

        private void OpAdd(EmulatorInfo emu)
        {
            double num2 = emu.ViewForm();
            double num1 = emu.ViewForm();
            emu.ReducePlugin(num1 + num2);
        }

        private void OpSub(EmulatorInfo emu)
        {
            double num2 = emu.ViewForm();
            double num1 = emu.ViewForm();
            emu.ReducePlugin(num1 - num2);
        }

        private void OpDiv(EmulatorInfo emu)
        {
            double num2 = emu.ViewForm();
            double num1 = emu.ViewForm();

            // Division by zero gives 0 instead of infinity or NaN. This keeps later coordinates
            // finite.
            if (num2 == 0d)
            {
                emu.ReducePlugin(0d);
                return;
            }

            emu.ReducePlugin(num1 / num2);
        }

        private void OpNeg(EmulatorInfo emu)
        {
            double value = emu.ViewForm();
            emu.ReducePlugin(-value);
        }

        private void OpRandom(EmulatorInfo emu)
        {
            // NextDouble can return 0, and 0 is replaced by 1, so the value pushed lies in (0, 1].
            // A new Random is made on each call.
            double value = (float)new Random().NextDouble();

            if (value == 0d)
            {
                value = 1d;
            }

            emu.ReducePlugin(value);
        }

        private void OpMul(EmulatorInfo emu)
        {
            double num2 = emu.ViewForm();
            double num1 = emu.ViewForm();
            emu.ReducePlugin(num1 * num2);
        }

        private void OpSqrt(EmulatorInfo emu)
        {
            double value = emu.ViewForm();

            // Negative input is clamped to 0, so the result is never NaN.
            if (value < 0d)
            {
                value = 0d;
            }

            emu.ReducePlugin((float)Math.Sqrt(value));
        }

        private void OpDrop(EmulatorInfo emu)
        {
            emu.ViewForm();
        }

        private void OpExch(EmulatorInfo emu)
        {
            double num2 = emu.ViewForm();
            double num1 = emu.ViewForm();
            emu.ReducePlugin(num2);
            emu.ReducePlugin(num1);
        }

        private void OpIndex(EmulatorInfo emu)
        {
            // An index out of range is changed to 0, which copies the top value. For example with
            // stack a b c, "1 index" pushes b.
            int index = (int)emu.ViewForm();

            if (index < 0 || index >= emu.ExitTeltanex)
            {
                index = 0;
            }

            emu.ReducePlugin(emu[emu.ExitTeltanex - index - 1]);
        }

        private void OpRoll(EmulatorInfo emu)
        {
            // The shift is taken before the count. A count of zero or less leaves the stack as it
            // is, with both values already removed.
            int shift = (int)emu.ViewForm();
            int count = (int)emu.ViewForm();

            if (count > 0)
            {
                emu.UnregisterDomain(count, shift);
            }
        }

        private void OpDup(EmulatorInfo emu)
        {
            emu.ReducePlugin(emu.DetachTextFile());
        }

        #region Private Constants

        private const int OpHstem = 1;
        private const int OpVstem = 3;
        private const int OpVmoveto = 4;
        private const int OpRlineto = 5;
        private const int OpHlineto = 6;
        private const int OpVlineto = 7;
        private const int OpRrcurveto = 8;
        private const int OpCallSubr = 10;
        private const int OpRet = 11;
        private const int Op2byteOpcode = 12;
        private const int OpEndchar = 14;
        private const int OpHstemhm = 18;
        private const int OpHintmask = 19;
        private const int OpCntrmask = 20;
        private const int OpRmoveto = 21;
        private const int OpHmoveto = 22;
        private const int OpVstemhm = 23;
        private const int OpRcurveline = 24;
        private const int OpRlinecurve = 25;
        private const int OpVvcurveto = 26;
        private const int OpHhcurveto = 27;
        private const int OpShortInt = 28;
        private const int OpCallGsubr = 29;
        private const int OpVhcurveto = 30;
        private const int OpHvcurveto = 31;
        private const int OpEscapeCode = 255;

        #endregion
        #region Private members

        private const int CharStringMaxSize = 32;

        /// <summary>
        /// Size of the transient store used by put and get. Valid indexes are 0 to 63.
        /// </summary>
        private const int ValueStackMaxSize = 64;

        // Type 2 charstring subroutine nesting limit.
        private const int SubrNestingLimit = 10;

        private int m_NestingDepth = 0;
        private byte[] m_CharStringBuffer = null;

        private NetworkLoader m_Font;
        private double[] m_ValueStack;
        #endregion
    }
}
