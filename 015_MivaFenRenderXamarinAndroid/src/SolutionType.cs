/*
 * Interprets glyph programs in the Type 1 charstring byte encoding, building an outline on an
 * ExtensibleGraphicPath and returning it inside a GlyphDefinition. ProcessCommand fetches the
 * glyph's bytes from the font and resets the per-glyph state. It then runs ExecuteCharstring,
 * which turns bytes into operands and dispatches operators to the drawing and hint methods.
 * CallSubroutine and the accent operator re-enter ExecuteCharstring with the same two value stacks
 * and path. Flex state lives in fields, so points recorded inside a subroutine are visible to the
 * other-subroutine call that later draws them. After execution the path is scaled by
 * 1/CleanSymbol.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SolutionType
    {
        /// <summary>
        /// Holds the subroutine indexes on the current call chain. CallSubroutine refuses to enter
        /// an index already present, which stops direct or indirect self-calls. It is cleared for
        /// each glyph.
        /// </summary>
        private Dictionary<int, int> m_subrQueried;
        /// <summary>
        /// Depth counter for nested accent composition. Calls made once it reaches 8 return without
        /// drawing.
        /// </summary>
        private int m_numSubrsQueried;
        private byte[] m_buffer;
        private PartitionInvoker m_font;
        /// <summary>
        /// Sixty-four slots used by Put and Get. Indexes outside 0..63 are ignored.
        /// </summary>
        private double[] m_storage;
        /// <summary>
        /// Set by other-subroutine 1 and cleared by 0. While it is set, the three move operators
        /// write into m_flexPoints instead of moving the path.
        /// </summary>
        private bool m_inFlex;
        private MivaFen.Graphics.PdfPoint[] m_flexPoints;
        /// <summary>
        /// Only other-subroutine 2 advances this count. Moves made between two advances overwrite
        /// the same slot, and other-subroutine 0 draws only when the count is exactly 7.
        /// </summary>
        private int m_flexPointCount;

        /// <summary>
        /// The font supplies glyph bytes by code (UncheckGroup), subroutine bytes by index
        /// (QuoteClient), accent component bytes (BuildPane) and the scale divisor (CleanSymbol).
        /// </summary>
        internal SolutionType(PartitionInvoker font)
        {
            m_font = font;
            m_buffer = new byte[32];
            m_storage = new double[64];
            m_flexPoints = new PdfPoint[7];
            m_subrQueried = new Dictionary<int, int>();
        }

        /// <summary>
        /// Codes of 256 or more, and codes for which the font returns no bytes, yield an empty
        /// GlyphDefinition without touching the path.
        /// </summary>
        internal GlyphDefinition ProcessCommand(int glyphCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            if (glyphCode >= 256)
            {
                return glyph;
            }

            var charstring = m_font.UncheckGroup(glyphCode);

            if (charstring != null)
            {
                // Reset before each glyph, so flex points, the accent depth and the active
                // subroutine set do not leak from the previous glyph.
                m_subrQueried.Clear();
                m_numSubrsQueried = 0;
                m_inFlex = false;
                m_flexPointCount = 0;
                path.QuoteDrive();

                // Two fresh stacks per glyph. Results of other-subroutines travel through the
                // second stack to PopOtherSubroutineResult.
                DriveAttribute operandStack = new DriveAttribute();
                DriveAttribute otherSubrStack = new DriveAttribute();

                ExecuteCharstring(charstring, 0, operandStack, otherSubrStack, path, m_subrQueried);
                // Example: a CleanSymbol of 1000 gives the matrix (0.001, 0, 0, 0.001, 0, 0), so a
                // point at 500 font units ends up at 0.5.
                PdfMatrix scale = new PdfMatrix(1.0 / m_font.CleanSymbol, 0, 0, 1.0 / m_font.CleanSymbol, 0, 0);
                path.ProcessCommand(scale);
                glyph.ListMemory.Add(path.ViewDomain());

            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once, pushing numbers through UpdatePlugin and sending operator bytes to
        /// their handlers. Bytes 9 and 14 do not stop the walk, and byte 11 does nothing, so a
        /// subroutine ends only when its bytes run out. When a multi-byte number or an escape is
        /// cut off by the end of the data, SearchAssistant is called instead of reading past the
        /// array.
        /// </summary>
        private void ExecuteCharstring(byte[] charstring, int level, DriveAttribute stack, DriveAttribute otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> subrsInUse)
        {
            bool initialLine = true;
            int nextByte = 0;
            double number = 0.0;
            for (int i = 0; i < charstring.Length; i++)
            {
                nextByte = (int)charstring[i];
                // One-byte number, byte minus 139. Examples: 139 gives 0, 32 gives -107 and 246
                // gives 107.
                if (nextByte >= 32 && nextByte <= 246)
                {
                    number = (double)(nextByte - 139);
                    stack.UpdatePlugin(number);
                    continue;
                }

                // Two-byte positive number. Example: 247,0 gives 108, and 250,255 gives
                // 3*256+255+108 = 1131.
                if (nextByte >= 247 && nextByte <= 250)
                {
                    if (i + 1 < charstring.Length)
                    {
                        int nextbyte2 = (int)charstring[i + 1];
                        number = (double)((nextByte - 247) * 256 + nextbyte2 + 108);
                        stack.UpdatePlugin(number);
                        i++;
                    }
                    else
                    {
                        stack.SearchAssistant();
                    }

                    continue;
                }

                // Two-byte negative number, mirroring the range above. Example: 251,0 gives -108,
                // and 254,255 gives -1131.
                if (nextByte >= 251 && nextByte <= 254)
                {
                    if (i + 1 < charstring.Length)
                    {
                        int nextbyte2 = (int)charstring[i + 1];
                        number = (double)(-(nextByte - 251) * 256 - nextbyte2 - 108);
                        stack.UpdatePlugin(number);
                        i++;
                    }
                    else
                    {
                        stack.SearchAssistant();
                    }

                    continue;
                }

                switch (nextByte)
                {
                    // These bytes are consumed with no effect on the path or the values.
                    case 2:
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
                    // Four following bytes read big-endian into a signed int. A high byte of 128
                    // or more gives a negative value, so FF FF FF FF yields -1. The i += 4 skips
                    // the bytes just read.
                    case 255:
                        if (i + 4 < charstring.Length)
                            number = (double)((charstring[i + 1] << 24) + (charstring[i + 2] << 16) + (charstring[i + 3] << 8) + charstring[i + 4]);
                        else
                        {
                            stack.SearchAssistant();
                            break;
                        }
                        stack.UpdatePlugin(number);
                        i += 4;
                        break;
                    // Two following bytes read as a signed 16-bit value through the short cast.
                    // Example: FF FE gives 65534, which becomes -2.
                    case 28:
                        if (i + 2 < charstring.Length)
                        {
                            number = (double)(short)((charstring[i + 1] << 8) + charstring[i + 2]);
                            stack.UpdatePlugin(number);
                            i += 2;
                        }
                        else
                            stack.SearchAssistant();
                        break;
                    case 1:
                        HorizontalStem(stack);
                        break;
                    case 3:
                        VerticalStem(stack);
                        break;
                    case 4:
                        VerticalMoveTo(stack, path, ref initialLine);
                        break;
                    case 5:
                        RelativeLineTo(stack, path);
                        break;
                    case 6:
                        HorizontalLineTo(stack, path);
                        break;
                    case 7:
                        VerticalLineTo(stack, path);
                        break;
                    case 8:
                        RelativeCurveTo(stack, path);
                        break;
                    case 9:
                        ClosePath(stack, path);
                        break;
                    case 10:
                        // The current level is passed through unchanged, and the shared subrsInUse
                        // set guards against re-entry.
                        CallSubroutine(level, stack, otherSubrStack, path, subrsInUse);
                        break;
                    case 11:
                        ReturnFromSubroutine();
                        break;
                    // The byte after 12 selects the escape operator. Unknown escape codes are
                    // skipped along with their byte.
                    case 12:
                        {
                            if (i + 1 < charstring.Length)
                            {
                                int escapeCode = (int)charstring[i + 1];
                                switch (escapeCode)
                                {
                                    case 1:
                                        VerticalStem3(stack);
                                        break;
                                    case 2:
                                        HorizontalStem3(stack);
                                        break;
                                    case 6:
                                        StandardEncodingAccentedCharacter(stack, otherSubrStack, path, subrsInUse);
                                        break;
                                    case 7:
                                        SideBearingWidth(stack, path);
                                        break;
                                    case 12:
                                        Divide(stack);
                                        break;
                                    case 16:
                                        CallOtherSubroutine(stack, otherSubrStack, path);
                                        break;
                                    case 17:
                                        PopOtherSubroutineResult(stack, otherSubrStack);
                                        break;
                                    case 33:
                                        SetCurrentPoint(stack, path);
                                        break;
                                    default:
                                        break;
                                }

                                i++;
                            }
                            else
                            {
                                stack.SearchAssistant();
                            }

                            break;
                        }
                    case 13:
                        HorizontalSideBearingWidth(stack, path);
                        break;
                    case 14:
                        EndChar(stack, path);
                        break;
                    // Byte 18 is handled exactly like byte 1.
                    case 18:
                        HorizontalStem(stack);
                        break;
                    case 21:
                        RelativeMoveTo(stack, path, ref initialLine);
                        break;
                    case 22:
                        HorizontalMoveTo(stack, path, ref initialLine);
                        break;
                    case 30:
                        VerticalHorizontalCurveTo(stack, path);
                        break;
                    case 31:
                        HorizontalVerticalCurveTo(stack, path);
                        break;
                }
            }
        }

        /// <summary>
        /// The outline is unchanged by hints: the two operands are taken and SearchAssistant
        /// follows. The stem methods below work the same way with their own operand counts.
        /// </summary>
        private void HorizontalStem(DriveAttribute stack)
        {
            double dx = stack.InsertTreeNode();
            double dy = stack.InsertTreeNode();
            stack.SearchAssistant();
        }

        private void HorizontalStem3(DriveAttribute stack)
        {
            double dx1 = stack.InsertTreeNode();
            double dy1 = stack.InsertTreeNode();
            double dx2 = stack.InsertTreeNode();
            double dy2 = stack.InsertTreeNode();
            double dx3 = stack.InsertTreeNode();
            double dy3 = stack.InsertTreeNode();
            stack.SearchAssistant();
        }

        private void VerticalStem(DriveAttribute stack)
        {
            double dy1 = stack.InsertTreeNode();
            double dx2 = stack.InsertTreeNode();
            stack.SearchAssistant();
        }

        private void VerticalStem3(DriveAttribute stack)
        {
            double dx1 = stack.InsertTreeNode();
            double dy1 = stack.InsertTreeNode();
            double dx2 = stack.InsertTreeNode();
            double dy2 = stack.InsertTreeNode();
            double dx3 = stack.InsertTreeNode();
            double dy3 = stack.InsertTreeNode();
            stack.SearchAssistant();
        }

        /// <summary>
        /// Returns how many mask bytes follow, one bit per hint rounded up to whole bytes. Example:
        /// a hintCount of 9 gives (8)/8+1 = 2, 8 gives 1, and 0 gives 0. Any pending operands are
        /// first handled as a vertical stem.
        /// </summary>
        private int HintMask(DriveAttribute stack, ref int hintCount, ref bool hintsDefined)
        {
            int maskBytes = 0;

            if (stack.UncheckOptions > 0)
                VerticalStem(stack);

            if (hintCount > 0)
                maskBytes = (hintCount - 1) / 8 + 1;

            stack.SearchAssistant();

            return maskBytes;
        }

        private int CounterMask(DriveAttribute stack, ref int hintCount, ref bool hintsDefined)
        {
            int maskBytes = 0;

            if (stack.UncheckOptions > 0)
                VerticalStem(stack);

            if (hintCount > 0)
                maskBytes = (hintCount - 1) / 8 + 1;

            stack.SearchAssistant();

            return maskBytes;
        }

        /// <summary>
        /// Takes two values and calls SearchAssistant without moving the path.
        /// </summary>
        private void SetCurrentPoint(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dx = stack.InsertTreeNode();
            double dy = stack.InsertTreeNode();
            stack.SearchAssistant();
        }

        /// <summary>
        /// Of the two values taken, the second becomes the x offset passed to UpdateAssistant, with
        /// y set to 0.
        /// </summary>
        private void HorizontalSideBearingWidth(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy = stack.InsertTreeNode();
            double dx = stack.InsertTreeNode();
            path.UpdateAssistant(dx, 0);
            stack.SearchAssistant();
        }

        /// <summary>
        /// Four values are taken. The fourth and third are passed to UpdateAssistant as x and y,
        /// and the first two are dropped.
        /// </summary>
        private void SideBearingWidth(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy2 = stack.InsertTreeNode();
            double dy1 = stack.InsertTreeNode();
            double dx6 = stack.InsertTreeNode();
            double dx5 = stack.InsertTreeNode();
            path.UpdateAssistant(dx5, dx6);
            stack.SearchAssistant();
        }

        /// <summary>
        /// The first value taken is the y offset and the second is the x offset. Inside a flex,
        /// with the slot index in 0..6, the offset is stored as a flex point instead of moving the
        /// path.
        /// </summary>
        private void RelativeMoveTo(DriveAttribute stack, ExtensibleGraphicPath path, ref bool initialLine)
        {
            double dy = stack.InsertTreeNode();
            double dx = stack.InsertTreeNode();

            if (m_inFlex && m_flexPointCount >= 0 && m_flexPointCount < 7)
            {
                m_flexPoints[m_flexPointCount] = new MivaFen.Graphics.PdfPoint();
                m_flexPoints[m_flexPointCount].X = dx;
                m_flexPoints[m_flexPointCount].Y = dy;
            }
            else
            {
                path.ExitDirectory(dx, dy);
            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// The single value is an x offset. The y of the flex point is 0.
        /// </summary>
        private void HorizontalMoveTo(DriveAttribute stack, ExtensibleGraphicPath path, ref bool initialLine)
        {
            double dy = stack.InsertTreeNode();
            if (m_inFlex && m_flexPointCount >= 0 && m_flexPointCount < 7)
            {
                m_flexPoints[m_flexPointCount] = new MivaFen.Graphics.PdfPoint();
                m_flexPoints[m_flexPointCount].X = (float)dy;
                m_flexPoints[m_flexPointCount].Y = 0;
            }
            else
            {
                path.ExitDirectory(dy, 0);
            }
            stack.SearchAssistant();
        }

        /// <summary>
        /// The single value is a y offset. The x of the flex point is 0.
        /// </summary>
        private void VerticalMoveTo(DriveAttribute stack, ExtensibleGraphicPath path, ref bool initialLine)
        {
            double dx = stack.InsertTreeNode();
            if (m_inFlex && m_flexPointCount >= 0 && m_flexPointCount < 7)
            {
                m_flexPoints[m_flexPointCount] = new MivaFen.Graphics.PdfPoint();
                m_flexPoints[m_flexPointCount].X = 0;
                m_flexPoints[m_flexPointCount].Y = dx;
            }
            else
            {
                path.ExitDirectory(0, dx);
            }
            stack.SearchAssistant();
        }

        /// <summary>
        /// Values are taken y first, then passed to BatchBuildFile as (x, y).
        /// </summary>
        private void RelativeLineTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy = stack.InsertTreeNode();
            double dx = stack.InsertTreeNode();
            path.BatchBuildFile(dx, dy);
            stack.SearchAssistant();
        }

        private void HorizontalLineTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dx = stack.InsertTreeNode();
            path.BatchBuildFile(dx, 0);
            stack.SearchAssistant();
        }

        private void VerticalLineTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy = stack.InsertTreeNode();
            path.BatchBuildFile(0, dy);
        }

        /// <summary>
        /// Six values are taken in reverse order, y before x and last point first, and passed to
        /// TestConnection in forward order.
        /// </summary>
        private void RelativeCurveTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy1 = stack.InsertTreeNode();
            double dx1 = stack.InsertTreeNode();
            double dy2 = stack.InsertTreeNode();
            double dx2 = stack.InsertTreeNode();
            double dy3 = stack.InsertTreeNode();
            double dx3 = stack.InsertTreeNode();
            path.TestConnection(dx3, dy3, dx2, dy2, dx1, dy1);
            stack.SearchAssistant();
        }

        /// <summary>
        /// Values here are read through ProcessCommand, in forward order. While UncheckOptions is
        /// at least 8, each pass draws one curve from six values; the next two values then give a
        /// closing line.
        /// </summary>
        private void RelativeCurveLine(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            while (stack.UncheckOptions >= 8)
            {
                double dx1 = stack.ProcessCommand();
                double dy1 = stack.ProcessCommand();
                double dx2 = stack.ProcessCommand();
                double dy2 = stack.ProcessCommand();
                double dx3 = stack.ProcessCommand();
                double dy3 = stack.ProcessCommand();
                path.TestConnection(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dxa = stack.ProcessCommand();
            double dya = stack.ProcessCommand();
            path.BatchBuildFile(dxa, dya);
            stack.SearchAssistant();
        }

        /// <summary>
        /// The mirror of RelativeCurveLine: a line for each pass while at least 8 values remain,
        /// then one curve from the next six values.
        /// </summary>
        private void RelativeLineCurve(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            while (stack.UncheckOptions >= 8)
            {
                double dx = stack.ProcessCommand();
                double dy = stack.ProcessCommand();
                path.BatchBuildFile(dx, dy);
            }
            double dx1 = stack.ProcessCommand();
            double dy1 = stack.ProcessCommand();
            double dx2 = stack.ProcessCommand();
            double dy2 = stack.ProcessCommand();
            double dx3 = stack.ProcessCommand();
            double dy3 = stack.ProcessCommand();
            path.TestConnection(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.SearchAssistant();
        }

        /// <summary>
        /// An odd number of values means the first one is an x offset for the first curve only. It
        /// is reset to 0 after that curve, so later curves start straight along y.
        /// </summary>
        private void VerticalVerticalCurveTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dx = 0;
            if (stack.UncheckOptions % 2 == 1)
            {
                dx = stack.ProcessCommand();
            }
            while (stack.UncheckOptions >= 4)
            {
                double dya = stack.ProcessCommand();
                double dxb = stack.ProcessCommand();
                double dyb = stack.ProcessCommand();
                double dyc = stack.ProcessCommand();
                path.TestConnection(dx, dya, dxb, dyb, 0, dyc);
                dx = 0;
            }
            stack.SearchAssistant();
        }

        /// <summary>
        /// As in VerticalVerticalCurveTo, a leading odd value feeds only the first curve. Here it
        /// fills the second argument of TestConnection.
        /// </summary>
        private void HorizontalHorizontalCurveTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dx = 0;
            if (stack.UncheckOptions % 2 == 1)
            {
                dx = stack.ProcessCommand();
            }
            while (stack.UncheckOptions >= 4)
            {
                double dy1 = stack.ProcessCommand();
                double dx1 = stack.ProcessCommand();
                double dx2 = stack.ProcessCommand();
                double dy2 = stack.ProcessCommand();
                path.TestConnection(dy1, dx, dx1, dx2, dy2, 0);
                dx = 0;
            }
            stack.SearchAssistant();
        }

        /// <summary>
        /// Four values go into fixed argument slots, with zeros in the first x and the last y
        /// positions.
        /// </summary>
        private void VerticalHorizontalCurveTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy1 = stack.InsertTreeNode();
            double dy2 = stack.InsertTreeNode();
            double dx = stack.InsertTreeNode();
            double dy3 = stack.InsertTreeNode();
            path.TestConnection(0, dy3, dx, dy2, dy1, 0);
            stack.SearchAssistant();
        }

        /// <summary>
        /// Four values go into fixed argument slots, with zeros in the first y and the final x
        /// positions.
        /// </summary>
        private void HorizontalVerticalCurveTo(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dy1 = stack.InsertTreeNode();
            double dx = stack.InsertTreeNode();
            double dy2 = stack.InsertTreeNode();
            double dy3 = stack.InsertTreeNode();
            path.TestConnection(dy3, 0, dy2, dx, 0, dy1);
            stack.SearchAssistant();
        }

        /// <summary>
        /// Twelve values drawn as two consecutive curves of six values each.
        /// </summary>
        private void Flex(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ProcessCommand();
            double dy1 = stack.ProcessCommand();
            double dx2 = stack.ProcessCommand();
            double dy2 = stack.ProcessCommand();
            double dx3 = stack.ProcessCommand();
            double dy3 = stack.ProcessCommand();
            path.TestConnection(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.ProcessCommand();
            dy1 = stack.ProcessCommand();
            dx2 = stack.ProcessCommand();
            dy2 = stack.ProcessCommand();
            dx3 = stack.ProcessCommand();
            dy3 = stack.ProcessCommand();
            path.TestConnection(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.SearchAssistant();
        }

        /// <summary>
        /// Seven values fill two curves, with zeros placed in the fixed slots of TestConnection.
        /// </summary>
        private void HorizontalFlex(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dxa = stack.ProcessCommand();
            double dya = stack.ProcessCommand();
            double dxb = stack.ProcessCommand();
            double dxc = stack.ProcessCommand();
            double dyc = stack.ProcessCommand();
            double dyb = stack.ProcessCommand();
            double dxd = stack.ProcessCommand();
            path.TestConnection(dxa, 0, dya, dxb, dxc, 0);
            path.TestConnection(dyc, 0, dyb, 0, dxd, 0);
            stack.SearchAssistant();
        }

        /// <summary>
        /// The eleventh value goes to the x or y of the final point, depending on which sum of the
        /// first ten offsets is larger in magnitude. Example: an x sum of 30 and a y sum of 10 send
        /// it to x, with y at 0. A tie sends it to y.
        /// </summary>
        private void Flex1(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dxa = stack.ProcessCommand();
            double dya = stack.ProcessCommand();
            double dxb = stack.ProcessCommand();
            double dyb = stack.ProcessCommand();
            double dxc = stack.ProcessCommand();
            double dyc = stack.ProcessCommand();
            double dxe = stack.ProcessCommand();
            double dye = stack.ProcessCommand();
            double dxf = stack.ProcessCommand();
            double dyf = stack.ProcessCommand();
            double xSum = dxa + dxb + dxc + dxe + dxf;
            double ySum = dya + dyb + dyc + dye + dyf;
            double dxg = stack.ProcessCommand();
            double dxa1 = 0;
            double dyf1 = 0;
            if (Math.Abs(xSum) > Math.Abs(ySum))
            {
                dxa1 = dxg;
            }
            else
            {
                dyf1 = dxg;
            }
            path.TestConnection(dxa, dya, dxb, dyb, dxc, dyc);
            path.TestConnection(dxe, dye, dxf, dyf, dxa1, dyf1);
            stack.SearchAssistant();
        }

        /// <summary>
        /// Nine values fill two curves, with zeros in the fixed slots.
        /// </summary>
        private void HorizontalFlex1(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            double dxa = stack.ProcessCommand();
            double dya = stack.ProcessCommand();
            double dxb = stack.ProcessCommand();
            double dyb = stack.ProcessCommand();
            double dxc = stack.ProcessCommand();
            double dxd = stack.ProcessCommand();
            double dyc = stack.ProcessCommand();
            double dxe = stack.ProcessCommand();
            double dye = stack.ProcessCommand();
            path.TestConnection(dxa, dya, dxb, dyb, dxc, 0);
            path.TestConnection(dxd, 0, dyc, dxe, dye, 0);
            stack.SearchAssistant();
        }

        /// <summary>
        /// ClosePath and EndChar both call UpdateFile. Interpretation continues with any bytes that
        /// follow.
        /// </summary>
        private void ClosePath(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            path.UpdateFile();
        }

        private void EndChar(DriveAttribute stack, ExtensibleGraphicPath path)
        {
            path.UpdateFile();
        }

        /// <summary>
        /// Draws a composite: the base component first, then ExtractStream with the two offsets,
        /// then the accent. Both components run at level 0 and share the stacks and the subroutine
        /// set. Once the depth reaches 8, the method returns before the decrement, so later accent
        /// calls in the same glyph also return early until ProcessCommand resets the counter.
        /// </summary>
        private void StandardEncodingAccentedCharacter(DriveAttribute stack, DriveAttribute otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> subrsInUse)
        {
            m_numSubrsQueried++;
            if (m_numSubrsQueried >= 8)
            {
                return;
            }
            byte[] subr1, subr2;
            double d1, d2;
            GetAccentedCharacterComponents(stack, out subr1, out subr2, out d1, out d2);
            if ((subr1 != null) && (subr2 != null))
            {
                ExecuteCharstring(subr2, 0, stack, otherSubrStack, path, subrsInUse);
                path.ExtractStream(d1, d2);
                ExecuteCharstring(subr1, 0, stack, otherSubrStack, path, subrsInUse);
            }
            m_numSubrsQueried--;
        }


        /// <summary>
        /// Needs at least four values, otherwise both outputs stay null and the caller draws
        /// nothing. Extra leading values are discarded until four remain. The four are then read as
        /// x offset, y offset, base index and accent index.
        /// </summary>
        private void GetAccentedCharacterComponents(DriveAttribute stack, out byte[] accentCharstring, out byte[] baseCharstring, out double accentX, out double accentY)
        {
            int subroutineIndex1 = 0;
            int subroutineIndex2 = 0;
            accentX = accentY = 0;
            accentCharstring = baseCharstring = null;
            if (stack.UncheckOptions >= 4)
            {
                while (stack.UncheckOptions >= 5)
                {
                    double ykey = stack.ProcessCommand();
                }
                accentX = stack.ProcessCommand();
                accentY = stack.ProcessCommand();
                subroutineIndex2 = (int)stack.ProcessCommand();
                subroutineIndex1 = (int)stack.ProcessCommand();
                baseCharstring = m_font.BuildPane(subroutineIndex2);
                accentCharstring = m_font.BuildPane(subroutineIndex1);
            }
        }

        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// The index is truncated toward zero, so 3.7 becomes 3. It is removed from subrsInUse
        /// after the call, so the same subroutine can run again later, just not inside itself. A
        /// null result from QuoteClient runs nothing.
        /// </summary>
        private void CallSubroutine(int level, DriveAttribute stack, DriveAttribute otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> subrsInUse)
        {
            int subroutineIndex = (int)stack.InsertTreeNode();
            if (subrsInUse.ContainsKey(subroutineIndex))
            {
                return;
            }
            subrsInUse[subroutineIndex] = subroutineIndex;
            var subrCharstring = m_font.QuoteClient(subroutineIndex);
            if (subrCharstring != null)
            {
                ExecuteCharstring(subrCharstring, level, stack, otherSubrStack, path, subrsInUse);
            }
            subrsInUse.Remove(subroutineIndex);
        }

        /// <summary>
        /// Takes the other-subroutine number and then a count. The count does not change how many
        /// values each case reads. Numbers 0 to 3 drive flex collection; any other number is
        /// ignored.
        /// </summary>
        private void CallOtherSubroutine(DriveAttribute stack, DriveAttribute otherSubrStack, ExtensibleGraphicPath path)
        {
            int otherSubr = (int)stack.InsertTreeNode();
            double argCount = stack.InsertTreeNode();
            switch (otherSubr)
            {
                case 0:
                    {
                        // Three values are taken as end y, end x and height. The two end values
                        // are later pushed onto otherSubrStack for PopOtherSubroutineResult to
                        // pick up.
                        int endY = (int)stack.InsertTreeNode();
                        int endX = (int)stack.InsertTreeNode();
                        int flexHeight = (int)stack.InsertTreeNode();


                        // Seven points are expected: a reference point plus two three-point
                        // curves. The first control point is the sum of points 0 and 1, and the
                        // remaining points are passed as stored. With any other count, no curve is
                        // drawn, but the state is still reset.
                        if (m_flexPointCount == 7)
                        {
                            double x1 = m_flexPoints[0].X;
                            double y1 = m_flexPoints[0].Y;
                            double x2 = x1 + m_flexPoints[1].X;
                            double y2 = y1 + m_flexPoints[1].Y;
                            double x3 = m_flexPoints[2].X;
                            double y3 = m_flexPoints[2].Y;
                            double x4 = m_flexPoints[3].X;
                            double y4 = m_flexPoints[3].Y;
                            path.TestConnection(x2, y2, x3, y3, x4, y4);
                            x2 = m_flexPoints[4].X;
                            y2 = m_flexPoints[4].Y;
                            x3 = m_flexPoints[5].X;
                            y3 = m_flexPoints[5].Y;
                            x4 = m_flexPoints[6].X;
                            y4 = m_flexPoints[6].Y;
                            path.TestConnection(x2, y2, x3, y3, x4, y4);
                        }
                        m_inFlex = false;
                        m_flexPointCount = 0;
                        otherSubrStack.UpdatePlugin(endY);
                        otherSubrStack.UpdatePlugin(endX);
                        break;
                    }
                case 1:
                    m_inFlex = true;
                    m_flexPointCount = 0;
                    break;
                case 2:
                    m_flexPointCount++;
                    break;
                case 3:
                    // Pushes 3 so that a following pop returns it.
                    otherSubrStack.UpdatePlugin(3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the other-subroutine stack onto the main stack, or pushes 0 when
        /// that stack is empty, so a pop always yields a value.
        /// </summary>
        private void PopOtherSubroutineResult(DriveAttribute stack, DriveAttribute otherSubrStack)
        {
            if (otherSubrStack.UncheckOptions > 0)
            {
                double i = otherSubrStack.InsertTreeNode();
                stack.UpdatePlugin(i);
            }
            else
                stack.UpdatePlugin(0);
        }

        /// <summary>
        /// And, Or, Not and Equal treat any nonzero value as true and push 1 or 0.
        /// </summary>
        private void And(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            if ((j != 0) && (i1 != 0))
                stack.UpdatePlugin(1);
            else
                stack.UpdatePlugin(0);
        }

        private void Or(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            if ((j != 0) || (i1 != 0))
                stack.UpdatePlugin(1);
            else
                stack.UpdatePlugin(0);
        }

        private void Not(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
            if (i != 0)
                stack.UpdatePlugin(0);
            else
                stack.UpdatePlugin(1);
        }

        private void Equal(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            if (j == i1)
                stack.UpdatePlugin(1);
            else
                stack.UpdatePlugin(0);
        }

        /// <summary>
        /// Pushes the fourth value taken when the second is at most the first, otherwise the third.
        /// Example: with first 5 and second 3, the fourth is pushed.
        /// </summary>
        private void IfElse(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            double k = stack.InsertTreeNode();
            double l = stack.InsertTreeNode();
            if (j <= i)
                stack.UpdatePlugin(l);
            else
                stack.UpdatePlugin(k);
        }

        /// <summary>
        /// The index is the first value, truncated toward zero. An index outside 0..63 discards the
        /// value silently.
        /// </summary>
        private void Put(DriveAttribute stack)
        {
            int i = (int)stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            if (i >= 0)
                if (i < m_storage.Length)
                {
                    m_storage[i] = j;
                }
        }

        /// <summary>
        /// An out-of-range index pushes nothing.
        /// </summary>
        private void Get(DriveAttribute stack)
        {
            int i = (int)stack.InsertTreeNode();
            if ((i >= 0) && (i < m_storage.Length))
            {
                stack.UpdatePlugin(m_storage[i]);
            }
        }

        private void Abs(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
            stack.UpdatePlugin(Math.Abs(i));
        }

        private void Add(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            stack.UpdatePlugin(j + i1);
        }

        /// <summary>
        /// The first value taken is subtracted from the second. Example: first 3, then 10, gives 7.
        /// </summary>
        private void Subtract(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            stack.UpdatePlugin(j - i1);
        }

        /// <summary>
        /// The second value taken is divided by the first. A zero divisor pushes 0 instead.
        /// Example: first 4, then 10, pushes 2.5.
        /// </summary>
        private void Divide(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            if (i1 == 0)
                stack.UpdatePlugin(0);
            else
                stack.UpdatePlugin(j / i1);
        }

        private void Negate(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
            stack.UpdatePlugin(-i);
        }

        /// <summary>
        /// A new Random is created on each call. The value is narrowed to float and 0 is replaced
        /// by 1, so the result is above 0 and at most 1.
        /// </summary>
        private void PushRandom(DriveAttribute stack)
        {
            Random r = new Random();
            double i = (float)r.NextDouble();
            if (i == 0)
                i = 1;
            stack.UpdatePlugin(i);
        }

        private void Multiply(DriveAttribute stack)
        {
            double i1 = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            stack.UpdatePlugin(j * i1);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root, and the result is narrowed to float
        /// precision.
        /// </summary>
        private void SquareRoot(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
            if (i < 0)
                i = 0;
            stack.UpdatePlugin((float)Math.Sqrt(i));
        }

        private void Drop(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
        }

        private void Exchange(DriveAttribute stack)
        {
            double i = stack.InsertTreeNode();
            double j = stack.InsertTreeNode();
            stack.UpdatePlugin(i);
            stack.UpdatePlugin(j);
        }

        /// <summary>
        /// Copies the element that sits the given distance from the end of the stack, where 0 means
        /// the last element. An index that is negative or not below UncheckOptions is treated as 0.
        /// </summary>
        private void Index(DriveAttribute stack)
        {
            int i = (int)stack.InsertTreeNode();
            if ((i < 0) || (i >= stack.UncheckOptions))
                i = 0;
            stack.UpdatePlugin(stack[stack.UncheckOptions - i - 1]);
        }

        /// <summary>
        /// Two values are taken, and DeletePlugin is called only when the second is positive.
        /// </summary>
        private void Roll(DriveAttribute stack)
        {
            int i1 = (int)stack.InsertTreeNode();
            int i2 = (int)stack.InsertTreeNode();
            if (i2 > 0)
                stack.DeletePlugin(i2, i1);
        }

        /// <summary>
        /// Pushes back the value returned by UpdateFile.
        /// </summary>
        private void Duplicate(DriveAttribute stack)
        {
            stack.UpdatePlugin(stack.UpdateFile());
        }
    }
}
