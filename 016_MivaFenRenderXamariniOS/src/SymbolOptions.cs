/*
 * Turns the byte program stored for one glyph into a scaled GraphicPath. It reads operators in the
 * byte encoding of Adobe Type 1 charstrings. CloseEmulator fetches the glyph's bytes from the
 * ActionTree and clears the per-glyph state. It then runs ExecuteType1Program with two
 * TextFileStreams: s holds operands, and s1 holds values that CallOtherSubr leaves for Pop.
 * Finally it divides every coordinate by the font's CopyStub. ExecuteType1Program decodes numbers
 * onto s and sends each operator to a handler, and those handlers draw on the shared path.
 * CallSubr and Seac re-enter the interpreter on the same streams and path. The state shared across
 * these calls is activeSubrs, accentDepth and the flex fields, so it must be reset before each
 * glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds its interpreter state in fields, so one instance should decode one glyph at a time;
    /// CloseEmulator resets that state at the start of each glyph.
    /// </summary>
    internal class SymbolOptions
    {
        /// <summary>
        /// Indices of the subroutines currently being executed; CallSubr uses it to refuse
        /// re-entering a subroutine that is already on the call path.
        /// </summary>
        private Dictionary<int, int> activeSubrs;
        /// <summary>
        /// Nesting count for Seac; composite glyphs stop being expanded once it reaches eight.
        /// </summary>
        private int accentDepth;
        private byte[] buffer;
        /// <summary>
        /// Source of glyph charstrings (AllocateServer, CloneDialog), subroutines (PrintEditor) and
        /// the unit scale (CopyStub).
        /// </summary>
        private ActionTree font;
        /// <summary>
        /// Sixty-four scratch slots used by Put and Get; indices outside 0..63 are ignored.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// True between CallOtherSubr 1 and CallOtherSubr 0; while set, move operators record
        /// points instead of moving the path.
        /// </summary>
        private bool inFlex;
        /// <summary>
        /// The seven points a flex sequence collects: a reference point, then the points of two
        /// curves.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Slot that the next move writes during flex; CallOtherSubr 2 advances it, and exactly
        /// seven points are needed before curves are drawn.
        /// </summary>
        private int flexPointIndex;

        /// <summary>
        /// Only sizes the working arrays; no charstring is read until CloseEmulator is called.
        /// </summary>
        internal SymbolOptions(ActionTree font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.transientArray = new double[64];
            this.flexPoints = new PdfPoint[7];
            this.activeSubrs = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for indices of 256 or more, or when the font has no
        /// bytes for the index. Otherwise the definition holds one path built from the glyph's
        /// program.
        /// </summary>
        internal GlyphDefinition CloseEmulator(int glyphIndex)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            if (glyphIndex >= 256) return glyphDefinition;
            byte[] charstrings = this.font.AllocateServer(glyphIndex);
            if (charstrings != null)
            {
                // State from a previous glyph must not leak in: a stale subroutine index would
                // block a legitimate CallSubr, and a leftover inFlex would swallow moves.
                this.activeSubrs.Clear();
                this.accentDepth = 0;
                this.inFlex = false;
                this.flexPointIndex = 0;
                // The path is seeded with a single item whose command is 1 and which has a
                // two-element point array; the charstring operators then append to it.
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = 1;
                item.Points = new double[2];
                GraphicPath path = new GraphicPath(item);
                TextFileStream s = new TextFileStream();
                TextFileStream s1 = new TextFileStream();
                // Index 0 is passed as fontEmbeddedDataIndex; CallSubr forwards the value
                // unchanged to nested runs.
                ExecuteType1Program(charstrings, 0, s, s1, path, this.activeSubrs);
                // Font units become unit-scaled coordinates; for example, with a CopyStub of 1000,
                // an advance of 500 becomes 0.5. A CopyStub of zero would produce infinite scale
                // factors.
                PdfMatrix m = new PdfMatrix(1.0 / this.font.CopyStub, 0, 0, 1.0 / this.font.CopyStub, 0, 0);
                path.CloneDirectory(m);
                glyphDefinition.FindAction.Add(path);
            }
            return glyphDefinition;
        }

        /// <summary>
        /// Walks the bytes once, left to right. Bytes 32 and above (plus 28) are numbers added to
        /// s; the rest are operators that take their arguments from s. The handlers take arguments
        /// with RemoveControl in reverse order, so the last value added is treated as the last
        /// operand. Nested programs (subroutines, seac parts) run through this same method and
        /// share s, s1 and path.
        /// </summary>
        private void ExecuteType1Program(byte[] charString, int fontEmbeddedDataIndex, TextFileStream s, TextFileStream s1, GraphicPath path, Dictionary<int, int> activeSubrs)
        {

            bool hVStem = true;
            int token = 0;
            double value = 0.0;
            for (int index = 0; index < charString.Length; index++)
            {
                token = charString[index];
                // Single-byte numbers: the value is the byte minus 139, so 32 gives -107, 139
                // gives 0 and 246 gives 107.
                if (token >= 32 && token <= 246)
                {
                    value = token - 139;
                    s.ExitDirectory(value);
                }
                else if (token >= 247 && token <= 250)
                {
                    // A two-byte number needs one more byte; if the program ends first, the
                    // operands are discarded through ConnectActivity and this run stops.
                    if (index + 1 < charString.Length)
                    {
                        int b1 = charString[index + 1];
                        // Positive two-byte form, for example 247 followed by 0 gives 108, and 250
                        // followed by 255 gives 3*256+255+108 = 1131.
                        value = ((token - 247) * 256) + b1 + 108;
                        s.ExitDirectory(value);
                        index++;
                        continue;
                    }
                    else
                    {
                        s.ConnectActivity();
                        return;
                    }
                }
                else if (token >= 251 && token <= 254)
                {
                    if (index + 1 < charString.Length)
                    {
                        int b1 = charString[index + 1];
                        // Negative mirror of the previous range: 251 followed by 0 gives -108, and
                        // 254 followed by 255 gives -1131.
                        value = -(token - 251) * 256 - b1 - 108;
                        s.ExitDirectory(value);
                        index++;
                        continue;
                    }
                    else
                    {
                        s.ConnectActivity();
                        return;
                    }
                }
                else if (token == 255)
                {
                    if (index + 4 < charString.Length)
                    {
                        // The four following bytes are read big-endian as a 32-bit signed int: 00
                        // 00 01 00 gives 256, and FF FF FF FF overflows in the shifts and gives
                        // -1.
                        value = (charString[index + 1] << 24) + (charString[index + 2] << 16) + (charString[index + 3] << 8) + charString[index + 4];
                    }
                    else
                    {
                        s.ConnectActivity();
                        continue;
                    }
                    s.ExitDirectory(value);
                    // Skips the four data bytes; the loop's own increment skips the 255 marker.
                    index += 4;
                    continue;
                }

                // These operator bytes are stepped over with no effect on s or the path.
                switch (token)
                {
                    case 2:
                        continue;
                    case 15:
                        continue;
                    case 16:
                        continue;
                    case 17:
                        continue;
                    case 19:
                        continue;
                    case 20:
                        continue;
                    case 23:
                        continue;
                    case 24:
                        continue;
                    case 25:
                        continue;
                    case 26:
                        continue;
                    case 27:
                        continue;
                    case 29:
                        continue;
                    default:
                        break;
                }


                if (token == 28)
                {
                    if (index + 2 < charString.Length)
                    {
                        // Byte 28 introduces a 16-bit signed number; the cast sign-extends it, so
                        // FF FE becomes -2 rather than 65534.
                        value = (Int16)((charString[index + 1] << 8) + charString[index + 2]);
                        s.ExitDirectory(value);
                        index += 2;
                    }
                    else
                    {
                        s.ConnectActivity();
                    }
                }
                else
                {
                    // Operators not listed in this switch fall through the default and leave s
                    // untouched.
                    switch (token)
                    {
                        case 1:
                            HStem(s);
                            break;
                        case 3:
                            VStem(s);
                            break;
                        case 4:
                            VMoveTo(s, path, ref hVStem);
                            break;
                        case 5:
                            RLineTo(s, path);
                            break;
                        case 6:
                            HLineTo(s, path);
                            break;
                        case 7:
                            VLineTo(s, path);
                            break;
                        case 8:
                            RRCurveTo(s, path);
                            break;
                        case 9:
                            ClosePath(s, path);
                            break;
                        case 10:
                            CallSubr(fontEmbeddedDataIndex, s, s1, path, activeSubrs);
                            break;
                        case 11:
                            Return();
                            break;
                        case 12:
                            // Byte 12 is an escape: the next byte selects the operator. An escape
                            // byte not listed is consumed silently, and a trailing 12 with nothing
                            // after it discards the operands.
                            if (index + 1 < charString.Length)
                            {
                                switch (charString[index + 1])
                                {
                                    case 1:
                                        VStem3(s);
                                        break;
                                    case 2:
                                        HStem3(s);
                                        break;
                                    case 6:
                                        this.Seac(s, s1, path, activeSubrs);
                                        break;
                                    case 7:
                                        Sbw(s, path);
                                        break;
                                    case 12:
                                        Div(s);
                                        break;
                                    case 16:
                                        CallOtherSubr(s, s1, path);
                                        break;
                                    case 17:
                                        Pop(s, s1);
                                        break;
                                    case 33:
                                        SetCurrentPoint(s, path);
                                        break;
                                }
                                // Consumes the escape's second byte so it is not read again as a
                                // number or operator.
                                index += 1;
                            }
                            else
                                s.ConnectActivity();
                            break;
                        case 13:
                            Hsbw(s, path);
                            break;
                        case 14:
                            EndChar(s, path);
                            break;
                        case 18:
                            HStem(s);
                            break;
                        case 21:
                            RMoveTo(s, path, ref hVStem);
                            break;
                        case 22:
                            HMoveTo(s, path, ref hVStem);
                            break;
                        case 30:
                            VHCurveTo(s, path);
                            break;
                        case 31:
                            HVCurveTo(s, path);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hints are not used for drawing, so both stem arguments are taken off s and dropped. Byte
        /// 18 is routed here as well.
        /// </summary>
        private void HStem(TextFileStream inputStream)
        {
            double dx = inputStream.RemoveControl();
            double dy = inputStream.RemoveControl();
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Takes six stem-hint values off s and ignores them.
        /// </summary>
        private void HStem3(TextFileStream inputStream)
        {
            inputStream.RemoveControl();
            double dy = inputStream.RemoveControl();
            inputStream.RemoveControl();
            double dx = inputStream.RemoveControl();
            double dy2 = inputStream.RemoveControl();
            inputStream.RemoveControl();
            inputStream.ConnectActivity();
        }

        private void VStem(TextFileStream inputStream)
        {
            double dx = inputStream.RemoveControl();
            double dy = inputStream.RemoveControl();
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Takes the six values of a stem triple off s and discards them; no hint is stored.
        /// </summary>
        private void VStem3(TextFileStream inputStream)
        {
            double x3 = inputStream.RemoveControl();
            double y3 = inputStream.RemoveControl();
            double x2 = inputStream.RemoveControl();
            double y2 = inputStream.RemoveControl();
            double x1 = inputStream.RemoveControl();
            double y1 = inputStream.RemoveControl();
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Any pending stem pair is taken off first. The return value is the number of mask bytes
        /// for i hints, one bit per hint rounded up to whole bytes: 8 hints need 1 byte, 9 need 2,
        /// and 0 need none.
        /// </summary>
        private int HintMask(TextFileStream inputStream, ref int i, ref bool hVStem)
        {
            int num = 0;
            if (inputStream.DeployPath > 0) this.VStem(inputStream);
            if (i > 0) num = (i - 1) / 8 + 1;
            inputStream.ConnectActivity();
            return num;
        }

        /// <summary>
        /// Same arithmetic as HintMask: for example, 17 hints give (17-1)/8+1 = 3 bytes.
        /// </summary>
        private int CntrMask(TextFileStream inputStream, ref int i, ref bool hVStem)
        {
            int num = 0;
            if (inputStream.DeployPath > 0) this.VStem(inputStream);
            if (i > 0) num = (i - 1) / 8 + 1;
            inputStream.ConnectActivity();
            return num;
        }

        /// <summary>
        /// Takes the two coordinates off s without moving the path.
        /// </summary>
        private void SetCurrentPoint(TextFileStream inputStream, GraphicPath path)
        {
            double dy_Closing = inputStream.RemoveControl();
            double dx_Closing = inputStream.RemoveControl();
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Operands are sidebearing-x then width; the width, taken first, is dropped and the path
        /// starts at (sidebearing, 0). For example, 50 500 gives BuildPlugin(50, 0).
        /// </summary>
        private void Hsbw(TextFileStream inputStream, GraphicPath path)
        {
            double dyClosing = inputStream.RemoveControl();
            double dxClosing = inputStream.RemoveControl();
            path.BuildPlugin(dxClosing, 0);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Operands are sbx sby wx wy; the width pair comes off first and is dropped, and only the
        /// sidebearing point reaches BuildPlugin.
        /// </summary>
        private void Sbw(TextFileStream inputStream, GraphicPath path)
        {
            double y3 = inputStream.RemoveControl();
            double x3 = inputStream.RemoveControl();
            double y1 = inputStream.RemoveControl();
            double x1 = inputStream.RemoveControl();
            path.BuildPlugin(x1, y1);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// The values come off in reverse, so y is taken before x.
        /// </summary>
        private void RMoveTo(TextFileStream inputStream, GraphicPath path, ref bool hVStem)
        {
            double y = inputStream.RemoveControl();
            double x = inputStream.RemoveControl();
            // Inside a flex sequence the move is only recorded in the current flex slot;
            // CallOtherSubr 0 later turns the seven recorded points into two curves.
            if (this.inFlex && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = x;
                this.flexPoints[this.flexPointIndex].Y = y;
            }
            else
            {
                path.CleanVector(x, y);
            }
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Horizontal form of RMoveTo: the y offset is 0, both when recording a flex point and when
        /// moving the path.
        /// </summary>
        private void HMoveTo(TextFileStream inputStream, GraphicPath path, ref bool hVStem)
        {
            double x = inputStream.RemoveControl();
            if (this.inFlex && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = (float)x;
                this.flexPoints[this.flexPointIndex].Y = 0.0;
            }
            else
            {
                path.CleanVector(x, 0);
            }
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Vertical form of RMoveTo: the x offset is 0 in both branches.
        /// </summary>
        private void VMoveTo(TextFileStream inputStream, GraphicPath path, ref bool hVStem)
        {
            double y = inputStream.RemoveControl();
            if (this.inFlex && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = 0.0;
                this.flexPoints[this.flexPointIndex].Y = y;
            }
            else
            {
                path.CleanVector(0, y);
            }
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Relative line: dy is taken first because it was added last.
        /// </summary>
        private void RLineTo(TextFileStream inputStream, GraphicPath path)
        {
            double dyClosing = inputStream.RemoveControl();
            double dxClosing = inputStream.RemoveControl();
            path.BatchBuildSymbol(dxClosing, dyClosing);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Draws a horizontal line by passing 0 for dy.
        /// </summary>
        private void HLineTo(TextFileStream inputStream, GraphicPath path)
        {
            double dxClosing = inputStream.RemoveControl();
            path.BatchBuildSymbol(dxClosing, 0.0);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Draws a vertical line by passing 0 for dx.
        /// </summary>
        private void VLineTo(TextFileStream inputStream, GraphicPath path)
        {
            double dyClosing = inputStream.RemoveControl();
            path.BatchBuildSymbol(0.0, dyClosing);
        }

        /// <summary>
        /// Six operands dx1 dy1 dx2 dy2 dx3 dy3 come off from the end and reach ClearDrive in their
        /// original order.
        /// </summary>
        private void RRCurveTo(TextFileStream inputStream, GraphicPath path)
        {
            double curveY3 = inputStream.RemoveControl();
            double curveX3 = inputStream.RemoveControl();
            double curveY2 = inputStream.RemoveControl();
            double curveX2 = inputStream.RemoveControl();
            double curveY1 = inputStream.RemoveControl();
            double curveX1 = inputStream.RemoveControl();
            path.ClearDrive(curveX1, curveY1, curveX2, curveY2, curveX3, curveY3);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Unlike the handlers above, this one reads its values with CloseEmulator, in
        /// first-to-last order. It makes six-value curves while at least eight values are counted,
        /// so the final two values become a closing line.
        /// </summary>
        private void RCurveLine(TextFileStream inputStream, GraphicPath path)
        {
            double curveY3;
            double curveX3;
            double curveY2;
            double curveX2;
            double curveY1;
            double curveX1;

            while (inputStream.DeployPath >= 8)
            {
                curveX1 = inputStream.CloseEmulator();
                curveY1 = inputStream.CloseEmulator();
                curveX2 = inputStream.CloseEmulator();
                curveY2 = inputStream.CloseEmulator();
                curveX3 = inputStream.CloseEmulator();
                curveY3 = inputStream.CloseEmulator();
                path.ClearDrive(curveX1, curveY1, curveX2, curveY2, curveX3, curveY3);
            }

            double dxClosing = inputStream.CloseEmulator();
            double dyClosing = inputStream.CloseEmulator();
            path.BatchBuildSymbol(dxClosing, dyClosing);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Reads pairs as lines while at least eight values are counted, so the last six are left
        /// for one closing curve.
        /// </summary>
        private void RLineCurve(TextFileStream inputStream, GraphicPath path)
        {
            double lineX, lineY;

            while (inputStream.DeployPath >= 8)
            {
                lineX = inputStream.CloseEmulator();
                lineY = inputStream.CloseEmulator();
                path.BatchBuildSymbol(lineX, lineY);
            }

            double curveX1 = inputStream.CloseEmulator();
            double curveY1 = inputStream.CloseEmulator();
            double curveX2 = inputStream.CloseEmulator();
            double curveY2 = inputStream.CloseEmulator();
            double curveX3 = inputStream.CloseEmulator();
            double curveY3 = inputStream.CloseEmulator();

            path.ClearDrive(curveX1, curveY1, curveX2, curveY2, curveX3, curveY3);

            inputStream.ConnectActivity();
        }

        private void VVCurveTo(TextFileStream inputStream, GraphicPath path)
        {
            double dxStart = 0;

            // An odd count means the first value is an extra x offset for the first curve's start;
            // it is zeroed after that curve, so later curves begin vertically.
            if (inputStream.DeployPath % 2 == 1)
            {
                dxStart = inputStream.CloseEmulator();
            }

            // Each group of four gives a curve whose end has no x change: dy1, then dx2 dy2, then
            // dy3.
            while (inputStream.DeployPath >= 4)
            {
                double dyStart, dxOut, dyOut, dyEnd;

                dyStart = inputStream.CloseEmulator();
                dxOut = inputStream.CloseEmulator();
                dyOut = inputStream.CloseEmulator();
                dyEnd = inputStream.CloseEmulator();

                path.ClearDrive(dxStart, dyStart, dxOut, dyOut, 0.0, dyEnd);

                dxStart = 0;
            }
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Horizontal mirror of VVCurveTo: an odd leading value is the first curve's y offset, and
        /// each four values give a curve ending with no y change.
        /// </summary>
        private void HHCurveTo(TextFileStream inputStream, GraphicPath path)
        {
            double dyStart = 0;
            if (inputStream.DeployPath % 2 == 1)
            {
                dyStart = inputStream.CloseEmulator();
            }

            while (inputStream.DeployPath >= 4)
            {
                double dxStart, dxOut, dyOut, dxEnd;

                dxStart = inputStream.CloseEmulator();
                dxOut = inputStream.CloseEmulator();
                dyOut = inputStream.CloseEmulator();
                dxEnd = inputStream.CloseEmulator();

                path.ClearDrive(dxStart, dyStart, dxOut, dyOut, dxEnd, 0);

                dyStart = 0;
            }
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Operands dy1 dx2 dy2 dx3 make a curve that starts vertically and ends horizontally, so
        /// ClearDrive gets (0, dy1, dx2, dy2, dx3, 0).
        /// </summary>
        private void VHCurveTo(TextFileStream inputStream, GraphicPath path)
        {
            double dxEnd = inputStream.RemoveControl();
            double dyOut = inputStream.RemoveControl();
            double dxOut = inputStream.RemoveControl();
            double dyStart = inputStream.RemoveControl();
            path.ClearDrive(0.0, dyStart, dxOut, dyOut, dxEnd, 0.0);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Operands dx1 dx2 dy2 dy3 make a curve that starts horizontally and ends vertically, so
        /// ClearDrive gets (dx1, 0, dx2, dy2, 0, dy3).
        /// </summary>
        private void HVCurveTo(TextFileStream inputStream, GraphicPath path)
        {
            double dyStart = inputStream.RemoveControl();
            double dyIn = inputStream.RemoveControl();
            double dxOut = inputStream.RemoveControl();
            double dxStart = inputStream.RemoveControl();
            path.ClearDrive(dxStart, 0.0, dxOut, dyIn, 0.0, dyStart);
            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Twelve values read first to last form two consecutive curves of six offsets each.
        /// </summary>
        private void Flex(TextFileStream inputStream, GraphicPath path)
        {
            double x1 = inputStream.CloseEmulator();
            double y1 = inputStream.CloseEmulator();
            double x2 = inputStream.CloseEmulator();
            double y2 = inputStream.CloseEmulator();
            double x3 = inputStream.CloseEmulator();
            double y3 = inputStream.CloseEmulator();

            path.ClearDrive(x1, y1, x2, y2, x3, y3);

            x1 = inputStream.CloseEmulator();
            y1 = inputStream.CloseEmulator();
            x2 = inputStream.CloseEmulator();
            y2 = inputStream.CloseEmulator();
            x3 = inputStream.CloseEmulator();
            y3 = inputStream.CloseEmulator();

            path.ClearDrive(x1, y1, x2, y2, x3, y3);

            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Seven values form two curves that both start and end flat. The second curve's middle y
        /// is -dy2, so the path ends at the height it started from.
        /// </summary>
        private void HFlex(TextFileStream inputStream, GraphicPath path)
        {
            double dx1 = inputStream.CloseEmulator();
            double dx2 = inputStream.CloseEmulator();
            double dy2 = inputStream.CloseEmulator();
            double dx3 = inputStream.CloseEmulator();
            double dx4 = inputStream.CloseEmulator();
            double dx5 = inputStream.CloseEmulator();
            double dx6 = inputStream.CloseEmulator();

            path.ClearDrive(dx1, 0.0, dx2, dy2, dx3, 0.0);
            path.ClearDrive(dx4, 0.0, dx5, -dy2, dx6, 0.0);

            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Ten values give the first five points. The eleventh value becomes either the final x or
        /// the final y, and the other coordinate cancels the accumulated offset.
        /// </summary>
        private void Flex1(TextFileStream inputStream, GraphicPath path)
        {
            double dx1a = inputStream.CloseEmulator();
            double dy1a = inputStream.CloseEmulator();
            double dx2a = inputStream.CloseEmulator();
            double dy2a = inputStream.CloseEmulator();
            double dx3a = inputStream.CloseEmulator();
            double dy3a = inputStream.CloseEmulator();
            double dx4a = inputStream.CloseEmulator();
            double dy4a = inputStream.CloseEmulator();
            double dx5a = inputStream.CloseEmulator();
            double dy5a = inputStream.CloseEmulator();

            double dx = dx1a + dx2a + dx3a + dx4a + dx5a;
            double dy = dy1a + dy2a + dy3a + dy4a + dy5a;

            double dxa = -dx;
            double dyb = -dy;

            double final = inputStream.CloseEmulator();

            // The larger total displacement decides which axis the last value controls. For
            // example, totals dx=100 and dy=10 make the end point (final, -10), bringing y back to
            // the start height.
            if (System.Math.Abs(dx) > System.Math.Abs(dy))
            {
                dxa = final;
            }
            else
            {
                dyb = final;
            }

            path.ClearDrive(dx1a, dy1a, dx2a, dy2a, dx3a, dy3a);
            path.ClearDrive(dx4a, dy4a, dx5a, dy5a, dxa, dyb);

            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Nine values form two curves whose ends are flat.
        /// </summary>
        private void HFlex1(TextFileStream inputStream, GraphicPath path)
        {
            double dx1 = inputStream.CloseEmulator();
            double dy1 = inputStream.CloseEmulator();
            double dx2 = inputStream.CloseEmulator();
            double dy2 = inputStream.CloseEmulator();
            double dx3 = inputStream.CloseEmulator();
            double dx4 = inputStream.CloseEmulator();
            double dx5 = inputStream.CloseEmulator();
            double dy5 = inputStream.CloseEmulator();
            double dx6 = inputStream.CloseEmulator();

            path.ClearDrive(dx1, dy1, dx2, dy2, dx3, 0.0);
            // The last y offset cancels the earlier vertical motion. For example, dy1=5, dy2=10
            // and dy5=-3 give -12, so the path returns to its starting height.
            path.ClearDrive(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            inputStream.ConnectActivity();
        }

        /// <summary>
        /// Closing the subpath is delegated to IncreaseComponent, the same call EndChar makes; no
        /// operands are taken.
        /// </summary>
        private void ClosePath(TextFileStream inputStream, GraphicPath path)
        {
            path.IncreaseComponent();
        }

        private void EndChar(TextFileStream inputStream, GraphicPath path)
        {
            path.IncreaseComponent();
        }

        /// <summary>
        /// Composite glyph: the base program runs first, then the path is offset by the accent
        /// position with RemoveImage, then the accent program runs into the same path. Nesting
        /// stops expanding at a depth of eight. If either character lookup returns null, nothing is
        /// drawn.
        /// </summary>
        private void Seac(TextFileStream inputStream, TextFileStream s1, GraphicPath path, Dictionary<int, int> activeSubrs)
        {
            this.accentDepth++;
            if (this.accentDepth >= 8) return;
            byte[] accentCharString, baseCharString;
            double accentX, accentY;

            this.ReadSeacArguments(inputStream, out accentCharString, out baseCharString, out accentX, out accentY);
            if (accentCharString != null && baseCharString != null)
            {
                ExecuteType1Program(baseCharString, 0, inputStream, s1, path, activeSubrs);
                path.RemoveImage(accentX, accentY);
                ExecuteType1Program(accentCharString, 0, inputStream, s1, path, activeSubrs);
            }
            this.accentDepth--;
        }

        /// <summary>
        /// Needs at least four values; any extra leading values are dropped until four remain. The
        /// remaining four are read in the order accent x, accent y, base code and accent code. Both
        /// codes are looked up through the font's CloneDialog, and the outputs stay null when fewer
        /// than four values are present.
        /// </summary>
        private void ReadSeacArguments(TextFileStream inputStream, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;

            int baseCode = 0;

            accentY = accentX = 0.0;
            accentCharString = baseCharString = null;
            if (inputStream.DeployPath >= 4)
            {
                // Ignore rest arguments
                while (inputStream.DeployPath >= 5)
                {
                    double restValue = inputStream.CloseEmulator();
                }
                accentX = inputStream.CloseEmulator();
                accentY = inputStream.CloseEmulator();
                baseCode = (int)(inputStream.CloseEmulator());
                accentCode = (int)(inputStream.CloseEmulator());

                baseCharString = this.font.CloneDialog(baseCode);
                accentCharString = this.font.CloneDialog(accentCode);
            }
        }


        /// <summary>
        /// Has no effect; a nested program ends when its byte array runs out, which returns control
        /// to the caller in CallSubr or Seac.
        /// </summary>
        private void Return()
        {

        }

        /// <summary>
        /// Runs a subroutine inline on the same streams and path. If its index is already active
        /// the call is skipped, which stops a subroutine from reaching itself again; the index is
        /// still consumed from s.
        /// </summary>
        private void CallSubr(int fontEmbeddedDataIndex, TextFileStream inputStream, TextFileStream s1, GraphicPath path, Dictionary<int, int> activeSubrs)
        {
            int subrIndex = (int)inputStream.RemoveControl();

            if (activeSubrs.ContainsKey(subrIndex)) return;
            activeSubrs[subrIndex] = subrIndex;

            byte[] subrCharString = this.font.PrintEditor(subrIndex);
            if (subrCharString != null)
            {
                this.ExecuteType1Program(subrCharString, fontEmbeddedDataIndex, inputStream, s1, path, activeSubrs);
            }
            // Removing the index after the run lets the same subroutine be called again later in
            // sequence; only nested re-entry is blocked.
            activeSubrs.Remove(subrIndex);
        }

        /// <summary>
        /// Implements four other-subroutine indices. 1 starts collecting flex points, 2 advances to
        /// the next slot, 0 ends flex and draws the curves, and 3 leaves 3 in s1. Any other index
        /// just consumes its two leading values.
        /// </summary>
        private void CallOtherSubr(TextFileStream inputStream, TextFileStream s1, GraphicPath path)
        {
            int otherSubrIndex = (int)inputStream.RemoveControl();
            // The value after the index, an argument count, is discarded.
            inputStream.RemoveControl();
            switch (otherSubrIndex)
            {
                case 0:
                    int return1Index = (int)inputStream.RemoveControl();
                    int return2Index = (int)inputStream.RemoveControl();
                    double returnCount = inputStream.RemoveControl();

                    // Curves are drawn only if all seven flex slots were filled. With any other
                    // count the collected points are dropped, but flex mode still ends.
                    if (this.flexPointIndex == 7)
                    {
                        double dx1 = this.flexPoints[0].X;
                        double dy1 = this.flexPoints[0].Y;

                        // The first point is a reference offset. It is folded into the first
                        // control point, so the first curve starts from p0+p1; the remaining
                        // points are used as recorded.
                        double dx2 = dx1 + this.flexPoints[1].X;
                        double dy2 = dy1 + this.flexPoints[1].Y;
                        double dx3 = this.flexPoints[2].X;
                        double dy3 = this.flexPoints[2].Y;
                        double dx4 = this.flexPoints[3].X;
                        double dy4 = this.flexPoints[3].Y;
                        path.ClearDrive(dx2, dy2, dx3, dy3, dx4, dy4);

                        dx2 = this.flexPoints[4].X;
                        dy2 = this.flexPoints[4].Y;
                        dx3 = this.flexPoints[5].X;
                        dy3 = this.flexPoints[5].Y;
                        dx4 = this.flexPoints[6].X;
                        dy4 = this.flexPoints[6].Y;
                        path.ClearDrive(dx2, dy2, dx3, dy3, dx4, dy4);
                    }
                    // Two values are left in s1 so that following Pop operators can move them back
                    // onto s.
                    this.inFlex = false;
                    this.flexPointIndex = 0;
                    s1.ExitDirectory(return1Index);
                    s1.ExitDirectory(return2Index);
                    break;
                case 1:
                    this.inFlex = true;
                    this.flexPointIndex = 0;
                    break;
                case 2:
                    this.flexPointIndex++;
                    break;
                case 3:
                    // Leaves 3 in s1 for a following Pop.
                    s1.ExitDirectory(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from s1 back to s; when s1 is empty, 0 is added instead, so the operator
        /// still yields a result.
        /// </summary>
        private void Pop(TextFileStream inputStream, TextFileStream inputStream1)
        {
            if (inputStream1.DeployPath > 0)
            {
                double value = inputStream1.RemoveControl();
                inputStream.ExitDirectory(value);
                return;
            }
            inputStream.ExitDirectory(0);
        }

        /// <summary>
        /// Logical operators encode results as 1 for true and 0 for false, treating any nonzero
        /// operand as true.
        /// </summary>
        private void And(TextFileStream inputStream)
        {
            double value1 = inputStream.RemoveControl();
            double value2 = inputStream.RemoveControl();
            if (value2 != 0 && value1 != 0)
            {
                inputStream.ExitDirectory(1);
            }
            else
                inputStream.ExitDirectory(0);
        }

        private void Or(TextFileStream inputStream)
        {
            double value1 = inputStream.RemoveControl();
            double value2 = inputStream.RemoveControl();
            if (value2 != 0 || value1 != 0)
            {
                inputStream.ExitDirectory(1);
            }
            else
                inputStream.ExitDirectory(0);
        }

        private void Not(TextFileStream inputStream)
        {
            double value1 = inputStream.RemoveControl();
            if (value1 != 0)
                inputStream.ExitDirectory(0);
            else
                inputStream.ExitDirectory(1);
        }

        /// <summary>
        /// Equality is an exact comparison of doubles, so 0.1+0.2 and 0.3 compare unequal.
        /// </summary>
        private void Eq(TextFileStream inputStream)
        {
            double value1 = inputStream.RemoveControl();
            double value2 = inputStream.RemoveControl();
            if (value2 == value1)
                inputStream.ExitDirectory(1);
            else
                inputStream.ExitDirectory(0);
        }

        /// <summary>
        /// Operands s1 s2 v1 v2 come off in reverse; s1 is kept when v1 &lt;= v2, otherwise s2. For
        /// example, 10 20 3 5 leaves 10.
        /// </summary>
        private void IfElse(TextFileStream inputStream)
        {
            double value3 = inputStream.RemoveControl();
            double value2 = inputStream.RemoveControl();
            double value1 = inputStream.RemoveControl();
            double value = inputStream.RemoveControl();
            if (value2 <= value3)
                inputStream.ExitDirectory(value);
            else
                inputStream.ExitDirectory(value1);
        }

        /// <summary>
        /// The index is truncated toward zero; out-of-range indices are ignored, and the value is
        /// still consumed.
        /// </summary>
        private void Put(TextFileStream inputStream)
        {
            int i = (int)inputStream.RemoveControl();
            double value = inputStream.RemoveControl();
            if (i >= 0 && i < this.transientArray.Length)
                this.transientArray[i] = value;
        }

        /// <summary>
        /// An index outside 0..63 yields no value at all, so s ends up one entry shorter than with
        /// a valid index.
        /// </summary>
        private void Get(TextFileStream inputStream)
        {
            int i = (int)inputStream.RemoveControl();
            if (i >= 0 && i < this.transientArray.Length)
                inputStream.ExitDirectory(this.transientArray[i]);
        }

        private void Abs(TextFileStream inputStream)
        {
            double value = inputStream.RemoveControl();
            inputStream.ExitDirectory(System.Math.Abs(value));
        }

        /// <summary>
        /// The second operand comes off first, so for 3 4 the sum is formed as 3 + 4.
        /// </summary>
        private void Add(TextFileStream inputStream)
        {
            double value2 = inputStream.RemoveControl();
            double value1 = inputStream.RemoveControl();

            inputStream.ExitDirectory(value1 + value2);
        }

        /// <summary>
        /// Order matters: for 10 4 the result is 10 - 4 = 6.
        /// </summary>
        private void Sub(TextFileStream inputStream)
        {
            double value2 = inputStream.RemoveControl();
            double value1 = inputStream.RemoveControl();
            inputStream.ExitDirectory(value1 - value2);
        }

        /// <summary>
        /// Operands 10 4 give 2.5; a zero divisor yields 0 instead of an infinity.
        /// </summary>
        private void Div(TextFileStream inputStream)
        {
            double value2 = inputStream.RemoveControl();
            double value1 = inputStream.RemoveControl();
            if (value2 == 0)
                inputStream.ExitDirectory(0);
            else
                inputStream.ExitDirectory(value1 / value2);
        }

        private void Neg(TextFileStream inputStream)
        {
            double whatToNegate = inputStream.RemoveControl();
            inputStream.ExitDirectory(-whatToNegate);
        }

        /// <summary>
        /// NextDouble returns a value in [0, 1); replacing 0 with 1 makes the result lie in (0, 1].
        /// </summary>
        private void RandomValue(TextFileStream inputStream)
        {
            Random random = new Random();
            float value = (float)random.NextDouble();
            if (value == 0) value = 1;
            inputStream.ExitDirectory(value);
        }

        private void Mul(TextFileStream inputStream)
        {
            double toMultiplyBy = inputStream.RemoveControl();
            double toMultiply = inputStream.RemoveControl();
            inputStream.ExitDirectory(toMultiply * toMultiplyBy);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root is taken, and the result is narrowed to
        /// float.
        /// </summary>
        private void Sqrt(TextFileStream inputStream)
        {
            double toSquareRootWith = inputStream.RemoveControl();
            if (toSquareRootWith < 0) toSquareRootWith = 0;
            inputStream.ExitDirectory((float)System.Math.Sqrt(toSquareRootWith));
        }

        /// <summary>
        /// Takes the top value off s and discards it.
        /// </summary>
        private void Drop(TextFileStream inputStream)
        {
            double value = inputStream.RemoveControl();
            return;
        }

        /// <summary>
        /// Swaps the top two values: for a b the stream ends with b a.
        /// </summary>
        private void Exch(TextFileStream inputStream)
        {
            double value2 = inputStream.RemoveControl();
            double value1 = inputStream.RemoveControl();
            inputStream.ExitDirectory(value2);
            inputStream.ExitDirectory(value1);
        }

        /// <summary>
        /// Copies the value num places below the top. 0 copies the top itself, and an out-of-range
        /// num falls back to 0. For example, with a b c on s, 1 copies b.
        /// </summary>
        private void Index(TextFileStream inputStream)
        {
            int num = (int)inputStream.RemoveControl();
            if (num < 0 || num >= inputStream.DeployPath) num = 0;
            inputStream.ExitDirectory(inputStream[inputStream.DeployPath - num - 1]);
        }

        /// <summary>
        /// Passes the two values to UnregisterBitmap in swapped order; nothing happens when the
        /// second value taken is not positive.
        /// </summary>
        private void Roll(TextFileStream inputStream)
        {
            int p = (int)inputStream.RemoveControl();
            int j = (int)inputStream.RemoveControl();
            if (j > 0)
            {
                inputStream.UnregisterBitmap(j, p);
            }
        }

        /// <summary>
        /// Adds the value returned by CopyOptions back onto s; no operand is taken off first.
        /// </summary>
        private void Dup(TextFileStream inputStream)
        {
            inputStream.ExitDirectory(inputStream.CopyOptions());
        }
    }
}
