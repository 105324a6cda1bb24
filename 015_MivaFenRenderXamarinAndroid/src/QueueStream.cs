/*
 * Interprets Type 1 binary charstrings from a font program and builds each glyph's outline as a
 * GraphicPath wrapped in a GlyphDefinition. UnregisterActivity fetches a glyph's bytes, resets
 * per-glyph state and hands them to Execute. Execute decodes numbers onto an operand stack and
 * sends each operator byte to an Execute* handler, which consumes its operands and appends moves,
 * lines and curves to the shared path. Subroutine calls and seac composition re-enter Execute with
 * the same stacks and path, so operands and drawing carry across nested byte arrays. Flex is
 * assembled over several calls through fields: callothersubr 1 and 2 drive collection, the moveto
 * handlers store points, and callothersubr 0 emits the curves and passes the end point through a
 * second stack that pop reads back. Coordinates are scaled by the font program's DetachConfig
 * once, after the whole charstring has run.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Interpreter state lives in fields (active subroutines, seac depth, flex points and count,
    /// the put/get array), so one instance interprets one glyph at a time. UnregisterActivity
    /// resets the subroutine map, seac depth and flex flags per glyph, while the put/get array and
    /// stored flex points keep their contents.
    /// </summary>
    internal class QueueStream
    {
        /// <summary>
        /// Executes charstrings.
        /// </summary>
        internal QueueStream(PackageDesigner fontProgram)
        {
            // The font program supplies glyph charstrings through PublishProject, subroutine
            // charstrings through AddControl, and the DetachConfig divisor used for the final
            // scaling.
            this.fontProgram = fontProgram;
            this.byteBuffer = new Byte[32];
            // The 64 slots back the put and get operators; both ignore indices outside 0..63.
            this.transientArray = new double[64];
            // Seven slots hold the relative points gathered by the moveto handlers during flex;
            // callothersubr 0 turns them into two curves only when all seven have been counted.
            this.flexPoints = new PdfPoint[7];
            // Maps each subroutine index currently executing to itself, so a nested callsubr to an
            // index already on the call chain is skipped.
            this.activeSubrs = new Dictionary<int, int>();
        }

        /// <summary>
        /// Executes binary formatted charstring and returns glyph vector graphics path.
        /// </summary>
        internal GlyphDefinition UnregisterActivity(int in_glyphIndex)
        {
            // An empty GlyphDefinition is returned for indices of 256 or more and when the font
            // program yields no bytes, so the caller gets an object in either case.
            var gs = new GlyphDefinition();
            if (in_glyphIndex >= 256)
                return gs;

            byte[] glyphData = this.fontProgram.PublishProject(in_glyphIndex);
            if (glyphData != null)
            {
                // Per-glyph state is cleared here because a previous glyph may have stopped in the
                // middle of a flex or a seac.
                this.activeSubrs.Clear();
                seacDepth = 0;
                autoFlexContinuity = false;
                autoFlexCount = 0;

                // the path starts with a move to the origin
                var startItem = new GraphicPathItem();
                startItem.ItemCommand = 1;
                startItem.Points = new double[2];
                GraphicPath producedRoot = new GraphicPath(startItem);
                // stack holds charstring operands, while psStack only carries values pushed by
                // callothersubr until pop moves them back onto stack.
                var stack = new WindowAttribute();
                var psStack = new WindowAttribute();

                // Execution starts at escape level 0 with the shared activeSubrs map; everything
                // drawn, including subroutine and seac output, lands in producedRoot.
                Execute(glyphData, 0, stack, psStack, producedRoot, this.activeSubrs);

                // The matrix scales x and y by 1/DetachConfig with no translation; with a
                // DetachConfig of 1000, for example, a point at (500, 250) becomes (0.5, 0.25).
                var transformMatrix = new PdfMatrix(1d / this.fontProgram.DetachConfig, 0, 0, 1d / this.fontProgram.DetachConfig, 0, 0);
                producedRoot.SearchContext(transformMatrix);

                gs.IncreaseVector.Add(producedRoot);
            }
            return gs;
        }

        /// <summary>
        /// Executes all commands in the provided charstring.
        /// </summary>
        private void Execute(byte[] glyphData, int escLevel, WindowAttribute stack, WindowAttribute psStack,
                             GraphicPath gp, Dictionary<int, int> subrs)
        {
            bool firstMove = true;
            int v;
            double number;
            int dotsection;

            // The index is also advanced inside the number and escape cases so that multi-byte
            // tokens are skipped as a whole. Running past the last byte ends this array, which is
            // also how a subroutine hands control back to its caller.
            for (var index = 0; index < glyphData.Length; index++)
            {
                v = (int)glyphData[index];

                // A single-byte integer in 32..246 encodes v - 139, so 32 gives -107, 139 gives 0
                // and 246 gives 107.
                if (32 <= v && v <= 246)
                {
                    number = v - 139;
                    stack.InsertComponent(number);
                    continue;
                }

                // A two-byte positive integer is (v - 247) * 256 + next byte + 108, spanning
                // 108..1131; for example, 247 0 gives 108 and 250 255 gives 768 + 255 + 108 =
                // 1131.
                if (v == 247 || v == 248 || v == 249 || v == 250)
                {
                    byte v1 = glyphData[index + 1];
                    number = (v - 247) * 256 + v1 + 108;
                    stack.InsertComponent(number);
                    index++;
                    continue;
                }

                // A two-byte negative integer mirrors the positive form, spanning -108..-1131; for
                // example, 251 0 gives -108 and 252 10 gives -256 - 10 - 108 = -374.
                if (v == 251 || v == 252 || v == 253 || v == 254)
                {
                    if (index + 1 < glyphData.Length)
                    {
                        byte v1 = glyphData[index + 1];
                        number = -(v - 251) * 256 - v1 - 108;
                        stack.InsertComponent(number);
                        index++;
                        continue;
                    }
                    else
                    {
                        // When the second byte is missing, the stack is cleared and this array
                        // stops being interpreted, which returns to any calling subroutine or
                        // seac.
                        stack.ProcessImage();
                        return;
                    }
                }

                // The remaining byte values are operators. Reserved codes fall through without
                // touching the stack, so their operands stay for the next operator.
                switch (v)
                {
                    case 0:
                        //reserved;
                        break;

                    case 2:
                        //reserved;
                        break;

                    case 15:
                        //reserved
                        break;

                    case 16:
                        //reserved
                        break;

                    case 17:
                        //reserved
                        break;

                    case 19:
                        //reserved;
                        break;

                    case 20:
                        //reserved;
                        break;

                    case 23:
                        //reserved;
                        break;

                    case 24:
                        //reserved;
                        break;

                    case 25:
                        //reserved;
                        break;

                    case 26:
                        //reserved;
                        break;

                    case 27:
                        //reserved;
                        break;

                    case 29:
                        //reserved;
                        break;

                    case 255:
                        // Byte 255 introduces a big-endian 32-bit integer from the next four
                        // bytes; for example, 00 00 01 00 gives 256. A first byte of 128 or more
                        // shifts into the sign bit and yields a negative int.
                        if (index + 4 < glyphData.Length)
                        {
                            number = (glyphData[index + 1] << 24) + (glyphData[index + 2] << 16) +
                                     (glyphData[index + 3] << 8) + glyphData[index + 4];
                        }
                        else
                        {
                            // With fewer than four bytes left, the stack is cleared and nothing is
                            // pushed.
                            stack.ProcessImage();
                            break;
                        }
                        stack.InsertComponent(number);
                        index = index + 4;
                        break;


                    // Byte 28 is followed by a big-endian 16-bit value; the Int16 cast makes it
                    // signed, so FF FE becomes -2 rather than 65534.
                    case 28:
                        if (index + 2 < glyphData.Length)
                        {
                            number = (Int16)((glyphData[index + 1] << 8) + glyphData[index + 2]);
                            stack.InsertComponent(number);
                            index = index + 2;
                        }
                        else
                        {
                            stack.ProcessImage();
                        }
                        break;

                    // Stem hint operators only consume operands; hints never reach the path.
                    case 1:
                        ExecuteHStem(stack);
                        break;
                    case 3:
                        ExecuteVStem(stack);
                        break;
                    case 4:
                        ExecuteVMoveTo(stack, gp, ref firstMove);
                        break;
                    case 5:
                        ExecuteRLineTo(stack, gp);
                        break;
                    case 6:
                        ExecuteHLineTo(stack, gp);
                        break;
                    case 7:
                        ExecuteVLineTo(stack, gp);
                        break;
                    case 8:
                        ExecuteRRCurveTo(stack, gp);
                        break;
                    case 9:
                        ExecuteClosePath(stack, gp);
                        break;
                    case 10:
                        // callsubr keeps the current escape level, while seac restarts its nested
                        // runs at level 0.
                        ExecuteCallSubr(escLevel, stack, psStack, gp, subrs);
                        break;
                    case 11:
                        ExecuteReturn();
                        break;

                    // Escape byte 12 takes the following byte as a second opcode. Subcodes not
                    // listed here are ignored and leave the stack as it is.
                    case 12:
                        index++;
                        dotsection = (int)glyphData[index];

                        switch (dotsection)
                        {
                            case 1:
                                ExecuteVStem3(stack);
                                break;
                            case 2:
                                ExecuteHStem3(stack);
                                break;
                            case 6:
                                ExecuteSeac(stack, psStack, gp, subrs);
                                break;
                            case 7:
                                ExecuteSbw(stack, gp);
                                break;
                            case 12:
                                ExecuteDiv(stack);
                                break;
                            case 16:
                                ExecuteCallOtherSubr(stack, psStack, gp);
                                break;
                            case 17:
                                ExecutePop(stack, psStack);
                                break;
                            case 33:
                                ExecuteSetCurrentPoint(stack, gp);
                                break;
                        }
                        break;

                    case 13:
                        ExecuteHsbw(stack, gp);
                        break;
                    case 14:
                        ExecuteEndChar(stack, gp);
                        break;
                    // Code 18 is handled the same way as hstem.
                    case 18:
                        ExecuteHStem(stack);
                        break;
                    case 21:
                        ExecuteRMoveTo(stack, gp, ref firstMove);
                        break;
                    case 22:
                        ExecuteHMoveTo(stack, gp, ref firstMove);
                        break;
                    case 30:
                        ExecuteVHCurveTo(stack, gp);
                        break;
                    case 31:
                        ExecuteHVCurveTo(stack, gp);
                        break;
                }
            }
        }


        /// <summary>
        /// hstem; |- y dy hstem (1) |-
        /// </summary>
        private void ExecuteHStem(WindowAttribute stack)
        {
            // Both operands are read and discarded. The only lasting effect is the stack being
            // cleared, so hint values never influence the outline.
            double dx1 = stack.CopySelection();
            double dy1 = stack.CopySelection();
            stack.ProcessImage();
        }

        /// <summary>
        /// hstem3; |- y0 dy0 y1 dy1 y2 dy2 hstem3 (12 2) |-
        /// </summary>
        private void ExecuteHStem3(WindowAttribute stack)
        {
            // The six hstem3 operands are consumed only for their stack effect; no hint data is
            // kept.
            double dx1 = stack.CopySelection();
            double dy1 = stack.CopySelection();
            double dx2 = stack.CopySelection();
            double dy2 = stack.CopySelection();
            double dx3 = stack.CopySelection();
            double dy3 = stack.CopySelection();
            stack.ProcessImage();
        }

        /// <summary>
        /// vstem; |- x dx vstem (3) |-
        /// </summary>
        private void ExecuteVStem(WindowAttribute stack)
        {
            // x and dx are consumed and dropped, the same treatment as hstem.
            double dxa = stack.CopySelection();
            double dya = stack.CopySelection();
            stack.ProcessImage();
        }

        /// <summary>
        /// vstem3; |- x0 dx0 x1 dx1 x2 dx2 vstem3 (12 1) |-
        /// </summary>
        private void ExecuteVStem3(WindowAttribute stack)
        {
            // The six vstem3 operands are read and discarded like the other hints.
            double dxa = stack.CopySelection();
            double dya = stack.CopySelection();
            double dxb = stack.CopySelection();
            double dyb = stack.CopySelection();
            double dxc = stack.CopySelection();
            double dyc = stack.CopySelection();

            stack.ProcessImage();
        }

        /// <summary>
        /// Consumes pending stem hints and returns the number of mask bytes for the level.
        /// </summary>
        private int ExecuteHintMask(WindowAttribute stack, ref int escLevel, ref bool firstMove)
        {
            // Any operands still pending are first treated as a vstem pair. escLevel then serves
            // as a hint count that sizes the mask at one byte per eight hints, so 1..8 gives 1, 9
            // gives 2 and 0 gives 0.
            int nUsedVsubrs = 0;
            if (stack.ShowForm > 0)
                ExecuteVStem(stack);

            if (escLevel > 0)
                nUsedVsubrs = (escLevel - 1) / 8 + 1;

            // ExecuteVStem has already cleared the stack when it ran; this clear covers the case
            // with no pending operands.
            stack.ProcessImage();
            return nUsedVsubrs;
        }

        /// <summary>
        /// Consumes pending stem hints and returns the number of mask bytes for the level.
        /// </summary>
        private int ExecuteCounterMask(WindowAttribute stack, ref int escLevel, ref bool firstMove)
        {
            // Works like ExecuteHintMask: pending values become a vstem, and a positive level
            // gives (escLevel - 1) / 8 + 1 bytes, so 16 gives 2 and 17 gives 3.
            int nUsedVsubrs = 0;
            if (stack.ShowForm > 0)
                ExecuteVStem(stack);

            if (escLevel > 0)
                nUsedVsubrs = (escLevel - 1) / 8 + 1;

            stack.ProcessImage();
            return nUsedVsubrs;
        }

        /// <summary>
        /// setcurrentpoint; |- x y setcurrentpoint (12 33) |-
        /// </summary>
        private void ExecuteSetCurrentPoint(WindowAttribute stack, GraphicPath gp)
        {
            // x and y are consumed, but the path is left unchanged, so the current point comes
            // only from the preceding moves and curves.
            double dx = stack.CopySelection();
            double dy = stack.CopySelection();
            stack.ProcessImage();
        }

        /// <summary>
        /// hsbw; |- sbx wx hsbw (13) |-
        /// </summary>
        private void ExecuteHsbw(WindowAttribute stack, GraphicPath gp)
        {
            // Operands come off last one first, as in the other Type 1 handlers here. The width wx
            // is read first and dropped. Then sbx is passed to RemoveDeployment with a zero y, so
            // the width plays no part in the outline.
            double dy1 = stack.CopySelection();
            double dx1 = stack.CopySelection();
            gp.RemoveDeployment(dx1, 0);

            stack.ProcessImage();
        }

        /// <summary>
        /// sbw; |- sbx sby wx wy sbw (12 7) |-
        /// </summary>
        private void ExecuteSbw(WindowAttribute stack, GraphicPath gp)
        {
            // The values come off as wy, wx, sby, sbx. The width vector is dropped and the side
            // bearing (sbx, sby) goes to RemoveDeployment, the two-axis form of hsbw.
            double dy3 = stack.CopySelection();
            double dx3 = stack.CopySelection();
            double dy2 = stack.CopySelection();
            double dx2 = stack.CopySelection();

            gp.RemoveDeployment(dx2, dy2);

            stack.ProcessImage();
        }

        /// <summary>
        /// rmoveto; |- dx1 dy1 rmoveto (21) |-
        /// </summary>
        private void ExecuteRMoveTo(WindowAttribute stack, GraphicPath gp, ref bool firstMove)
        {
            // dy is read before dx because the operands come off in reverse order.
            double dy = stack.CopySelection();
            double dx = stack.CopySelection();

            // While flex collection is active (after othersubr 1), the relative move is stored in
            // the slot given by autoFlexCount instead of being drawn. othersubr 2 advances the
            // slot, so seven pairs of a move and an othersubr 2 fill slots 0 to 6. Outside that
            // state, or once the count reaches 7, the move goes straight to the path.
            if (autoFlexContinuity && autoFlexCount >= 0 && autoFlexCount < 7)
            {
                this.flexPoints[autoFlexCount] = new PdfPoint();
                this.flexPoints[autoFlexCount].X = dx;
                this.flexPoints[autoFlexCount].Y = dy;
            }
            else
                gp.SelectStream(dx, dy);

            stack.ProcessImage();
        }

        /// <summary>
        /// hmoveto; |- dx1 hmoveto (22) |-
        /// </summary>
        private void ExecuteHMoveTo(WindowAttribute stack, GraphicPath gp, ref bool firstMove)
        {
            double dx = stack.CopySelection();

            // Flex capture works as in rmoveto, with the missing vertical component recorded as 0.
            if (autoFlexContinuity && autoFlexCount >= 0 && autoFlexCount < 7)
            {
                this.flexPoints[autoFlexCount] = new PdfPoint();
                this.flexPoints[autoFlexCount].X = (Single)dx;
                this.flexPoints[autoFlexCount].Y = 0;
            }
            else
                gp.SelectStream(dx, 0);

            stack.ProcessImage();
        }

        /// <summary>
        /// vmoveto; |- dy1 vmoveto (4) |-
        /// </summary>
        private void ExecuteVMoveTo(WindowAttribute stack, GraphicPath gp, ref bool firstMove)
        {
            double dy = stack.CopySelection();

            // Flex capture works as in rmoveto, recording a purely vertical move with x set to 0.
            if (autoFlexContinuity && autoFlexCount >= 0 && autoFlexCount < 7)
            {
                this.flexPoints[autoFlexCount] = new PdfPoint();
                this.flexPoints[autoFlexCount].X = 0;
                this.flexPoints[autoFlexCount].Y = dy;
            }
            else
                gp.SelectStream(0, dy);

            stack.ProcessImage();
        }

        /// <summary>
        /// rlineto; |- dx1 dy1 rlineto (5) |-
        /// </summary>
        private void ExecuteRLineTo(WindowAttribute stack, GraphicPath gp)
        {
            // The value read first is the y delta; SplitDisk receives the pair as (dx, dy).
            double d = stack.CopySelection();
            double c = stack.CopySelection();
            gp.SplitDisk(c, d);

            stack.ProcessImage();
        }

        /// <summary>
        /// hlineto; |- dx1 hlineto (6) |-
        /// </summary>
        private void ExecuteHLineTo(WindowAttribute stack, GraphicPath gp)
        {
            // Despite its name, dya holds the horizontal delta, which is passed as x with y 0.
            double dya = stack.CopySelection();
            gp.SplitDisk(dya, 0);

            stack.ProcessImage();
        }

        /// <summary>
        /// vlineto; |- dy1 vlineto (7) |-
        /// </summary>
        private void ExecuteVLineTo(WindowAttribute stack, GraphicPath gp)
        {
            // The vertical delta becomes the line (0, dy).
            double dyc = stack.CopySelection();
            gp.SplitDisk(0, dyc);
        }

        /// <summary>
        /// rrcurveto; |- dxa dya dxb dyb dxc dyc rrcurveto (8) |-
        /// </summary>
        private void ExecuteRRCurveTo(WindowAttribute stack, GraphicPath gp)
        {
            // The six deltas come off from dyc back to dxa and are passed to ProcessMenuItem in
            // the order dxa to dyc.
            double dyc = stack.CopySelection();
            double dxc = stack.CopySelection();
            double dyb = stack.CopySelection();
            double dxb = stack.CopySelection();
            double dya = stack.CopySelection();
            double dxa = stack.CopySelection();
            gp.ProcessMenuItem(dxa, dya, dxb, dyb, dxc, dyc);

            stack.ProcessImage();
        }

        /// <summary>
        /// rcurveline; |- {dxa dya dxb dyb dxc dyc}+ dxd dyd rcurveline |-
        /// </summary>
        private void ExecuteRCurveLine(WindowAttribute stack, GraphicPath gp)
        {
            // These handlers take values with UnregisterActivity rather than CopySelection and
            // assign them in the order the summary lists. Curves are drawn while at least eight
            // values remain, so the last two are left for the line: 14 operands give two curves
            // and a line, and 8 give one curve and a line.
            while (stack.ShowForm >= (2 * 3 + 2))
            {   // |- {dxa dya dxb dyb dxc dyc}+ rrcurveto |-
                double dxa = stack.UnregisterActivity();
                double dya = stack.UnregisterActivity();
                double dxb = stack.UnregisterActivity();
                double dyb = stack.UnregisterActivity();
                double dxc = stack.UnregisterActivity();
                double dyc = stack.UnregisterActivity();
                gp.ProcessMenuItem(dxa, dya, dxb, dyb, dxc, dyc);
            }
            //|- dxa dya rlineto |-
            double dxe = stack.UnregisterActivity();
            double dye = stack.UnregisterActivity();
            gp.SplitDisk(dxe, dye);

            stack.ProcessImage();
        }

        /// <summary>
        /// rlinecurve; |- {dxa dya}+ dxb dyb dxc dyc dxd dyd rlinecurve |-
        /// </summary>
        private void ExecuteRLineCurve(WindowAttribute stack, GraphicPath gp)
        {
            // Lines are drawn while eight or more values remain, so exactly six are left for the
            // closing curve; 10 operands give two lines and then the curve.
            while (stack.ShowForm >= (6 + 2))
            {   // |- {dxa dya}+ rlineto |-
                double dxa = stack.UnregisterActivity();
                double dya = stack.UnregisterActivity();
                gp.SplitDisk(dxa, dya);
            }
            //|- dxb dyb dxc dyc dxd dyd rrcurveto |-
            double dxa2 = stack.UnregisterActivity();
            double dya2 = stack.UnregisterActivity();
            double dxb = stack.UnregisterActivity();
            double dyb = stack.UnregisterActivity();
            double dxc = stack.UnregisterActivity();
            double dyc = stack.UnregisterActivity();
            gp.ProcessMenuItem(dxa2, dya2, dxb, dyb, dxc, dyc);

            stack.ProcessImage();
        }

        /// <summary>
        /// vvcurveto; |- dx1? {dya dxb dyb dyc}+ vvcurveto |-
        /// </summary>
        private void ExecuteVVCurveTo(WindowAttribute stack, GraphicPath gp)
        {
            // An odd operand count means there is an extra leading value. It is used as the first
            // curve's x delta (named dy_start but passed in the dx position) and zeroed
            // afterwards, so later curves start vertically.
            double dy_start = 0;
            if (stack.ShowForm % 2 == 1)
                dy_start = stack.UnregisterActivity();
            while (stack.ShowForm >= 4)
            {
                double dxb = stack.UnregisterActivity();
                double curveStep = stack.UnregisterActivity();
                double dxc = stack.UnregisterActivity();
                double dyc = stack.UnregisterActivity();
                // Each group of four maps to (dx1, dya, dxb, dyb, 0, dyc), so each curve leaves
                // and arrives vertically; 9 operands, for example, give a leading dx and two
                // curves.
                gp.ProcessMenuItem(dy_start, dxb, curveStep, dxc, 0, dyc);
                dy_start = 0;
            }
            stack.ProcessImage();
        }

        /// <summary>
        /// hhcurveto; |- dy1? {dxa dxb dyb dxc}+ hhcurveto |-
        /// </summary>
        private void ExecuteHHCurveTo(WindowAttribute stack, GraphicPath gp)
        {
            // With an odd count, the leading value is the first curve's y delta; it is passed in
            // the dy position and then cleared.
            double dy_start = 0;
            if (stack.ShowForm % 2 == 1)
                dy_start = stack.UnregisterActivity();
            while (stack.ShowForm >= 4)
            {
                double dxa = stack.UnregisterActivity();
                double dxb = stack.UnregisterActivity();
                double dyb = stack.UnregisterActivity();
                double dyc = stack.UnregisterActivity();
                // Each group of four becomes (dxa, dy1, dxb, dyb, dxc, 0); the fourth value, named
                // dyc, serves as the final x delta, so the curve ends horizontally.
                gp.ProcessMenuItem(dxa, dy_start, dxb, dyb, dyc, 0);
                dy_start = 0;
            }
            stack.ProcessImage();
        }

        /// <summary>
        /// vhcurveto; |- dy1 dx2 dy2 dx3 vhcurveto (30) |-
        /// </summary>
        private void ExecuteVHCurveTo(WindowAttribute stack, GraphicPath gp)
        {
            // The values come off as dx3, dy2, dx2, dy1 and build a curve whose first tangent is
            // vertical (x 0) and whose last is horizontal (y 0).
            double dx3 = stack.CopySelection();
            double dy2 = stack.CopySelection();
            double dx2 = stack.CopySelection();
            double dy1 = stack.CopySelection();
            gp.ProcessMenuItem(0, dy1, dx2, dy2, dx3, 0);

            stack.ProcessImage();
        }

        /// <summary>
        /// hvcurveto; |- dx1 dx2 dy2 dy3 hvcurveto (31) |-
        /// </summary>
        private void ExecuteHVCurveTo(WindowAttribute stack, GraphicPath gp)
        {
            // The values come off as dy3, dy2, dx2, dx1 under the names dyc, dyb, dxb, dya; the
            // curve starts horizontal (first y 0) and ends vertical (last x 0).
            double dyc = stack.CopySelection();
            double dyb = stack.CopySelection();
            double dxb = stack.CopySelection();
            double dya = stack.CopySelection();
            gp.ProcessMenuItem(dya, 0, dxb, dyb, 0, dyc);

            stack.ProcessImage();
        }

        /// <summary>
        /// flex; |- dx1 dy1 dx2 dy2 dx3 dy3 dx4 dy4 dx5 dy5 dx6 dy6 flex |-
        /// </summary>
        private void ExecuteFlex(WindowAttribute stack, GraphicPath gp)
        {
            // Twelve values form two consecutive curves. Any further operand is not read here and
            // is removed by the final ProcessImage.
            double dx1 = stack.UnregisterActivity();
            double dy1 = stack.UnregisterActivity();
            double dx2 = stack.UnregisterActivity();
            double dy2 = stack.UnregisterActivity();
            double dx3 = stack.UnregisterActivity();
            double dy3 = stack.UnregisterActivity();
            gp.ProcessMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.UnregisterActivity();
            dy1 = stack.UnregisterActivity();
            dx2 = stack.UnregisterActivity();
            dy2 = stack.UnregisterActivity();
            dx3 = stack.UnregisterActivity();
            dy3 = stack.UnregisterActivity();
            gp.ProcessMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.ProcessImage();
        }

        /// <summary>
        /// hflex; |- dx1 dx2 dy2 dx3 dx4 dx5 dx6 hflex |-
        /// </summary>
        private void ExecuteHFlex(WindowAttribute stack, GraphicPath gp)
        {
            // Seven values form two curves, and every y delta except dy2 is passed as 0.
            double dx1 = stack.UnregisterActivity();
            double dx2 = stack.UnregisterActivity();
            double dy2 = stack.UnregisterActivity();
            double dx3 = stack.UnregisterActivity();
            double dx4 = stack.UnregisterActivity();
            double dx5 = stack.UnregisterActivity();
            double dx6 = stack.UnregisterActivity();

            gp.ProcessMenuItem(dx1, 0, dx2, dy2, dx3, 0);
            gp.ProcessMenuItem(dx4, 0, dx5, 0, dx6, 0);
            stack.ProcessImage();
        }

        /// <summary>
        /// flex1; |- dx1 dy1 dx2 dy2 dx3 dy3 dx4 dy4 dx5 dy5 d6 flex1 |-
        /// </summary>
        private void ExecuteFlex1(WindowAttribute stack, GraphicPath gp)
        {
            double dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4, dx5, dy5, d6;

            dx1 = stack.UnregisterActivity();
            dy1 = stack.UnregisterActivity();
            dx2 = stack.UnregisterActivity();
            dy2 = stack.UnregisterActivity();
            dx3 = stack.UnregisterActivity();
            dy3 = stack.UnregisterActivity();
            dx4 = stack.UnregisterActivity();
            dy4 = stack.UnregisterActivity();
            dx5 = stack.UnregisterActivity();
            dy5 = stack.UnregisterActivity();

            // The summed deltas of the first five points decide whether d6 is a horizontal or a
            // vertical final move. With sums dx = 100 and dy = 10, d6 becomes the final x delta
            // and the final y delta is 0; on a tie, d6 is treated as vertical.
            double dx = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy = dy1 + dy2 + dy3 + dy4 + dy5;

            d6 = stack.UnregisterActivity();

            double dxc = 0, dyc = 0;

            if (System.Math.Abs(dx) > System.Math.Abs(dy))
                dxc = d6;
            else
                dyc = d6;

            gp.ProcessMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);
            gp.ProcessMenuItem(dx4, dy4, dx5, dy5, dxc, dyc);

            stack.ProcessImage();
        }

        /// <summary>
        /// hflex1; |- dx1 dy1 dx2 dy2 dx3 dx4 dx5 dy5 dx6 hflex1 |-
        /// </summary>
        private void ExecuteHFlex1(WindowAttribute stack, GraphicPath gp)
        {
            // Nine values form two curves; the three y deltas not supplied are passed as 0.
            double dx1, dy1, dx2, dy2, dx3, dx4, dx5, dy5, dx6;

            dx1 = stack.UnregisterActivity();
            dy1 = stack.UnregisterActivity();
            dx2 = stack.UnregisterActivity();
            dy2 = stack.UnregisterActivity();
            dx3 = stack.UnregisterActivity();
            dx4 = stack.UnregisterActivity();
            dx5 = stack.UnregisterActivity();
            dy5 = stack.UnregisterActivity();
            dx6 = stack.UnregisterActivity();

            gp.ProcessMenuItem(dx1, dy1, dx2, dy2, dx3, 0);
            gp.ProcessMenuItem(dx4, 0, dx5, dy5, dx6, 0);

            stack.ProcessImage();
        }

        /// <summary>
        /// closepath; |- closepath (9) |-
        /// </summary>
        private void ExecuteClosePath(WindowAttribute stack, GraphicPath gp)
        {
            // closepath and endchar end in the same path call.
            gp.EditComponent();
        }

        /// <summary>
        /// endchar; |- endchar (14) |-
        /// </summary>
        private void ExecuteEndChar(WindowAttribute stack, GraphicPath gp)
        {
            // Execute's loop carries on over any bytes that follow endchar.
            gp.EditComponent();
        }

        /// <summary>
        /// seac; |- asb adx ady bchar achar seac (12 6) |-
        /// </summary>
        private void ExecuteSeac(WindowAttribute stack, WindowAttribute psStack, GraphicPath gp, Dictionary<int, int> subrs)
        {
            // seacDepth counts nested seac composition for the current glyph. Once the count
            // reaches 8 the call returns at once, which keeps a glyph that refers to itself
            // through seac from nesting without end.
            seacDepth++;
            if (seacDepth >= 8)
                return;

            byte[] accentData, baseData;
            double adx, ady;
            ReadSeacArguments(stack, out accentData, out baseData, out adx, out ady);

            // Nothing is drawn unless both the accent and the base glyph yield bytes.
            if (accentData != null && baseData != null)
            {
                // The base glyph is drawn first, and CheckPlugin receives the accent offset (adx,
                // ady) before the accent runs into the same path. Both nested runs share the
                // stack, psStack and subroutine map, and both start at escape level 0.
                Execute(baseData, 0, stack, psStack, gp, subrs);
                gp.CheckPlugin(adx, ady);
                Execute(accentData, 0, stack, psStack, gp, subrs);
            }
            seacDepth--;
        }

        private void ReadSeacArguments(WindowAttribute stack, out byte[] accentData, out byte[] baseData, out double adx, out double ady)
        {
            // Fewer than four operands leave both arrays null, so seac draws nothing.
            int accentIndex = 0;
            int baseIndex = 0;
            adx = ady = 0;
            accentData = baseData = null;
            if (stack.ShowForm >= 4)
            {
                // Values beyond four are discarded from the same end that adx is read from. With
                // the five seac operands asb adx ady bchar achar, asb is dropped and the rest land
                // in order.
                while (stack.ShowForm >= 5)
                {
                    double ignored = stack.UnregisterActivity();
                }
                adx = stack.UnregisterActivity();
                ady = stack.UnregisterActivity();
                baseIndex = (int)stack.UnregisterActivity();
                accentIndex = (int)stack.UnregisterActivity();

                // The character codes are truncated to int and looked up with PublishProject, the
                // same lookup used for top-level glyph indices.
                accentData = this.fontProgram.PublishProject(accentIndex);
                baseData = this.fontProgram.PublishProject(baseIndex);
            }
        }

        /// <summary>
        /// return; |- return (11) |-
        /// </summary>
        private void ExecuteReturn()
        {
        }

        /// <summary>
        /// callsubr; subr# callsubr (10)
        /// </summary>
        private void ExecuteCallSubr(int escLevel, WindowAttribute stack, WindowAttribute psStack,
                                     GraphicPath gp, Dictionary<int, int> subrs)
        {
            //locate the subroutine.
            int i = (int)stack.CopySelection();
            // An index already in the map is on the current call chain, so a subroutine that calls
            // itself directly or indirectly is skipped; its index operand has still been consumed.
            if (subrs.ContainsKey(i))
                return;
            // Registering the subroutine prevents recursive calls.
            subrs[i] = i;
            // The subroutine bytes run in a nested Execute with the same stacks and path, so
            // operands the subroutine leaves behind are visible to the caller. Reaching the end of
            // the array returns control to the caller.
            byte[] subr_no_bias = this.fontProgram.AddControl(i);
            if (subr_no_bias != null)
                Execute(subr_no_bias, escLevel, stack, psStack, gp, subrs);
            // Removing the index afterwards lets the same subroutine be called again later in
            // sequence.
            subrs.Remove(i);
        }

        /// <summary>
        /// callothersubr; arg1 ... argn n othersubr# callothersubr (12 16) |-
        /// </summary>
        private void ExecuteCallOtherSubr(WindowAttribute stack, WindowAttribute psStack, GraphicPath gp)
        {
            // The first value read is the othersubr number. The second, the argument count, is
            // discarded, and each case reads its own arguments.
            int othersubr = (int)stack.CopySelection();
            stack.CopySelection();
            switch (othersubr)
            {
                // Case 0 ends a flex: endY and endX are read, and one more value is discarded.
                case 0:
                    int endY = (int)stack.CopySelection();
                    int endX = (int)stack.CopySelection();
                    stack.CopySelection();
                    // Curves are emitted only when all seven flex points were counted. The first
                    // stored point is a relative reference move, so it is added to the second
                    // point to form the first curve's opening delta; a reference of (10, 0) and a
                    // point of (5, 3), for example, give (15, 3). Points 2 to 6 are used as they
                    // are.
                    if (autoFlexCount == 7)
                    {
                        double refX = this.flexPoints[0].X;
                        double refY = this.flexPoints[0].Y;
                        double dxa = refX + this.flexPoints[1].X;
                        double dya = refY + this.flexPoints[1].Y;
                        double dxb = this.flexPoints[2].X;
                        double dyb = this.flexPoints[2].Y;
                        double dxc = this.flexPoints[3].X;
                        double dyc = this.flexPoints[3].Y;
                        gp.ProcessMenuItem(dxa, dya, dxb, dyb, dxc, dyc);
                        dxa = this.flexPoints[4].X;
                        dya = this.flexPoints[4].Y;
                        dxb = this.flexPoints[5].X;
                        dyb = this.flexPoints[5].Y;
                        dxc = this.flexPoints[6].X;
                        dyc = this.flexPoints[6].Y;
                        gp.ProcessMenuItem(dxa, dya, dxb, dyb, dxc, dyc);
                    }
                    // Flex state is cleared even when fewer than seven points were collected. The
                    // end point goes to psStack, where the following pop operators can move it
                    // back onto the operand stack.
                    autoFlexContinuity = false;
                    autoFlexCount = 0;
                    psStack.InsertComponent(endY);
                    psStack.InsertComponent(endX);
                    break;
                case 1:
                    // othersubr 1 starts collection at slot 0, and each othersubr 2 moves to the
                    // next slot after a stored move.
                    autoFlexContinuity = true;
                    autoFlexCount = 0;
                    break;
                case 2:
                    autoFlexCount++;
                    break;
                case 3:
                    // othersubr 3 pushes 3 onto psStack for a later pop. Other othersubr numbers
                    // do nothing, and their arguments stay on the operand stack.
                    psStack.InsertComponent(3);
                    break;
            }
        }

        /// <summary>
        /// pop; |- pop (12 17) |- number
        /// </summary>
        private void ExecutePop(WindowAttribute stack, WindowAttribute psStack)
        {
            // An empty psStack yields 0, so pop pushes exactly one value in every case.
            if (psStack.ShowForm > 0)
                stack.InsertComponent(psStack.CopySelection());
            else
                stack.InsertComponent(0);
        }

        /// <summary>
        /// and; |- num1 num2 and |- 1 or 0
        /// </summary>
        private void ExecuteAnd(WindowAttribute stack)
        {
            // x2 is read before x1, and the result is 1 only when both are nonzero.
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();
            if (x1 != 0 && x2 != 0)
                stack.InsertComponent(1);
            else
                stack.InsertComponent(0);
        }

        /// <summary>
        /// or; |- num1 num2 or |- 1 or 0
        /// </summary>
        private void ExecuteOr(WindowAttribute stack)
        {
            // The result is 1 when either value is nonzero, so 0 0 or gives 0 and 0 5 or gives 1.
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();
            if (x1 != 0 || x2 != 0)
                stack.InsertComponent(1);
            else
                stack.InsertComponent(0);
        }

        /// <summary>
        /// not; |- num1 not |- 1 or 0
        /// </summary>
        private void ExecuteNot(WindowAttribute stack)
        {
            // Pushes 1 for an input of 0 and 0 for any other value.
            double x2 = stack.CopySelection();
            if (x2 != 0)
                stack.InsertComponent(0);
            else
                stack.InsertComponent(1);
        }

        /// <summary>
        /// eq; |- num1 num2 eq |- 1 or 0
        /// </summary>
        private void ExecuteEq(WindowAttribute stack)
        {
            // The comparison is exact equality on doubles.
            double e2 = stack.CopySelection();
            double e1 = stack.CopySelection();
            if (e1 == e2)
                stack.InsertComponent(1);
            else
                stack.InsertComponent(0);
        }

        /// <summary>
        /// ifelse; |- s1 s2 v1 v2 ifelse |- s1 or s2
        /// </summary>
        private void ExecuteIfElse(WindowAttribute stack)
        {
            // The names are shifted against the summary: e2 and e1 receive v2 and v1, while v2 and
            // v1 receive s2 and s1. The test is therefore v1 <= v2, pushing s1 when it holds; with
            // s1 5, s2 7, v1 2 and v2 3, for example, the result is 5.
            double e2 = stack.CopySelection();
            double e1 = stack.CopySelection();
            double v2 = stack.CopySelection();
            double v1 = stack.CopySelection();
            if (e1 <= e2)
                stack.InsertComponent(v1);
            else
                stack.InsertComponent(v2);
        }

        /// <summary>
        /// put; |- val i put |-
        /// </summary>
        private void ExecutePut(WindowAttribute stack)
        {
            // The index comes off before the value and is truncated to int; a store outside the
            // array is dropped.
            int i = (int)stack.CopySelection();
            double x = stack.CopySelection();
            if (i >= 0 && i < this.transientArray.Length)
                this.transientArray[i] = x;
        }

        /// <summary>
        /// get; |- i get |- val
        /// </summary>
        private void ExecuteGet(WindowAttribute stack)
        {
            // An index outside 0..63 pushes nothing, which leaves the stack one value shorter than
            // for a valid get.
            int i = (int)stack.CopySelection();
            if (i >= 0 && i < this.transientArray.Length)
                stack.InsertComponent(this.transientArray[i]);
        }

        /// <summary>
        /// abs; |- num1 abs |- num2 where num2 is the absolute value of num1.
        /// </summary>
        private void ExecuteAbs(WindowAttribute stack)
        {
            double x = stack.CopySelection();
            stack.InsertComponent(System.Math.Abs(x));
        }

        /// <summary>
        /// add; |- num1 num2 add |- sum where sum is the sum of num1
        /// and num2.
        /// </summary>
        private void ExecuteAdd(WindowAttribute stack)
        {
            // x2 is read first, but the order has no effect on a sum.
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();
            stack.InsertComponent(x1 + x2);
        }

        /// <summary>
        /// sub; |- num1 num2 sub |- difference where difference is num1 less num2.
        /// </summary>
        private void ExecuteSub(WindowAttribute stack)
        {
            // Reading x2 first makes the result num1 - num2, so 10 3 sub gives 7.
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();
            stack.InsertComponent(x1 - x2);
        }

        /// <summary>
        /// div; |- num1 num2 div (12 12) |- quotient where quotient is the result of
        /// num1 divided by num2
        /// </summary>
        private void ExecuteDiv(WindowAttribute stack)
        {
            // Division by zero pushes 0 instead of infinity or NaN; 10 4 div gives 2.5 and 10 0
            // div gives 0.
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();

            if (x2 == 0)
                stack.InsertComponent(0);
            else
                stack.InsertComponent(x1 / x2);

        }

        /// <summary>
        /// neg; |- num1 neg |- num2
        /// </summary>
        private void ExecuteNeg(WindowAttribute stack)
        {
            double x = stack.CopySelection();
            stack.InsertComponent(-x);
        }

        /// <summary>
        /// random; |- random |- num2
        /// </summary>
        private void ExecuteRandom(WindowAttribute stack)
        {
            // Each call creates a new Random. The result is narrowed to float and a 0 is replaced
            // by 1, giving a value in (0, 1].
            Random r = new Random();
            Double num = (Single)r.NextDouble();
            if (num == 0)
                num = 1;
            stack.InsertComponent(num);
        }

        /// <summary>
        /// mul; |- num1 num2 mul |- product
        /// </summary>
        private void ExecuteMul(WindowAttribute stack)
        {
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();
            stack.InsertComponent(x1 * x2);
        }

        /// <summary>
        /// sqrt; |- num1 sqrt |- num2
        /// </summary>
        private void ExecuteSqrt(WindowAttribute stack)
        {
            // Negative inputs are clamped to 0, so the square root never produces NaN; the result
            // is narrowed to float.
            double x = stack.CopySelection();
            if (x < 0)
                x = 0;
            stack.InsertComponent((Single)System.Math.Sqrt(x));
        }

        /// <summary>
        /// drop; |- X drop |-
        /// </summary>
        private void ExecuteDrop(WindowAttribute stack)
        {
            stack.CopySelection();
        }

        /// <summary>
        /// exch; |- X1 X2 exch |- X2 X1
        /// </summary>
        private void ExecuteExch(WindowAttribute stack)
        {
            // x2 is pushed back first and then x1, which swaps the top two values.
            double x2 = stack.CopySelection();
            double x1 = stack.CopySelection();
            stack.InsertComponent(x2);
            stack.InsertComponent(x1);
        }

        /// <summary>
        /// index; |- i index |- val
        /// </summary>
        private void ExecuteIndex(WindowAttribute stack)
        {
            // i counts down from the top after i itself is consumed. With a, b, c remaining, 0
            // index copies c and 1 index copies b (position 3 - 1 - 1 = 1). An out-of-range i
            // falls back to 0 and copies the top.
            int i = (int)stack.CopySelection();
            if (i < 0 || i >= stack.ShowForm)
                i = 0;
            stack.InsertComponent(stack[stack.ShowForm - i - 1]);
        }

        /// <summary>
        /// roll; |- N J roll |-
        /// </summary>
        private void ExecuteRoll(WindowAttribute stack)
        {
            // The first value read is J, the summary's top operand, and the second is N. The roll
            // runs only when N is positive, and FindSelection receives N then J.
            int i = (int)stack.CopySelection();
            int j = (int)stack.CopySelection();
            if (j > 0)
                stack.FindSelection(j, i);
        }

        private void PushStackValue(WindowAttribute stack)
        {
            stack.InsertComponent(stack.ConnectEditor());
        }

        /// <summary>
        /// Keys and values are both subroutine indices; only the presence of a key matters.
        /// </summary>
        private Dictionary<int, int> activeSubrs;
        /// <summary>
        /// Nesting level of seac for the current glyph, set back to 0 by UnregisterActivity.
        /// </summary>
        private int seacDepth;
        private byte[] byteBuffer;
        private PackageDesigner fontProgram;
        /// <summary>
        /// Not cleared between glyphs, so values stored by put remain available to later get calls.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// True from othersubr 1 until othersubr 0 ends the flex.
        /// </summary>
        private bool autoFlexContinuity;
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Index of the next flexPoints slot; a value of 7 means all slots were counted.
        /// </summary>
        private int autoFlexCount;
    }
}
