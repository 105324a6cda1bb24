/*
 * Interprets Type 1 charstring bytecode into a glyph outline. DisconnectDevice fetches a glyph's
 * bytes from the font object, resets the per-glyph state and runs ExecuteCharString.
 * ExecuteCharString decodes operands onto an operand stack and hands each operator byte to a
 * handler, which takes its operands and issues moves, lines and curves on the shared path.
 * Subroutine calls and accented characters re-enter ExecuteCharString with the same stacks and
 * path, and a second stack carries results from callothersubr to pop. Flex state and the
 * active-subroutine set live in fields, so one instance works on one glyph at a time.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Colorspaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Imaging;
using MivaFen.Rendering.Core.Shadings.Functions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Errors;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Parsers;
using MivaFen.Graphics.Fonts.Standard;
using MivaFen.Graphics.Graphics2D;
using MivaFen.Graphics.Shadings.Functions;
using MivaFen.Graphics.Text;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuItem
    {
        /// <summary>
        /// Subroutine indexes currently executing, used as a set with key and value equal.
        /// ProcessCallSubr skips an index already present, so a subroutine that reaches itself
        /// directly or through others is not re-entered.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Nesting count of seac calls for the current glyph; DisconnectDevice resets it to 0.
        /// </summary>
        private int accentDepth;
        private byte[] scratchBuffer;
        /// <summary>
        /// Supplies the glyph programs (ViewEmulator by char code), the subroutines (SearchStore by
        /// index), the seac components (GenerateTreeNode by code) and the EnableMenuItem divisor
        /// used for the final scale.
        /// </summary>
        private NetworkStream font;
        /// <summary>
        /// 64 slots written by ProcessPut and read by ProcessGet; nothing clears them between
        /// glyphs.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// While true, the three moveto handlers record into flexPoints instead of moving the path;
        /// othersubr 1 sets it and othersubr 0 clears it.
        /// </summary>
        private bool flexActive;
        /// <summary>
        /// Seven relative points collected during a flex sequence, one per flexPointIndex value,
        /// which othersubr 0 turns into two curves.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Only othersubr 2 advances it; a moveto writes to the current slot without moving it on.
        /// </summary>
        private int flexPointIndex;
        internal MenuItem(NetworkStream font) {
            this.font = font;
            this.scratchBuffer = new byte[32];
            this.transientArray = new double[64];
            this.flexPoints = new PdfPoint[7];
            this.activeSubroutines = new Dictionary<int, int>();
        }
        /// <summary>
        /// Returns an empty GlyphDefinition for codes of 256 or more and when the font has no bytes
        /// for the code; otherwise the definition gets one outline. Flex state, seac depth and the
        /// subroutine set are reset and both stacks are new, so no operands or flex points carry
        /// over from an earlier glyph.
        /// </summary>
        internal GlyphDefinition DisconnectDevice(int charCode, ExtensibleGraphicPath path) {
            GlyphDefinition glyph;
            glyph = new GlyphDefinition();
            if (charCode >= 256) {
                return glyph;
            }
            byte[] charString;
            charString = this.font.ViewEmulator(charCode);
            if (charString != null) {
                this.activeSubroutines.Clear();
                this.accentDepth = 0;
                this.flexActive = false;
                this.flexPointIndex = 0;
                path.JoinTextFile();
                AspectManager operandStack;
                AspectManager postScriptStack;
                operandStack = new AspectManager();
                postScriptStack = new AspectManager();
                this.ExecuteCharString(charString, 0, operandStack, postScriptStack, path, this.activeSubroutines);
                PdfMatrix scale;
                // Both axes are divided by the font's EnableMenuItem; for example, with 1000 the
                // factor is 0.001, so a charstring point at 500,700 ends at 0.5,0.7.
                scale = new PdfMatrix((1d / this.font.EnableMenuItem), 0, 0, (1d / this.font.EnableMenuItem), 0, 0);
                path.DisconnectDevice(scale);
                // The path is scaled before ChangeForm is taken from it, so the stored outline is
                // already in the reduced units.
                glyph.CloneDialog.Add(path.ChangeForm());
            }
            return glyph;
        }
        /// <summary>
        /// Walks the bytes once, left to right. Operand bytes are decoded and pushed with
        /// RebuildNode, and every other byte is an operator handled by the switch. depth is passed
        /// to subroutine calls unchanged. isFirstMove is local, so each call, each subroutine
        /// included, starts with it true.
        /// </summary>
        private void ExecuteCharString(byte[] charString, int depth, AspectManager stack, AspectManager postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines) {
            bool isFirstMove;
            isFirstMove = true;
            int code;
            code = 0;
            double value;
            value = 0;
            for (var i = 0; i < charString.Length; i++) {
                code = charString[i];
                // Single-byte operand: value = byte - 139, so 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if ((code >= 32 && code <= 246)) {
                    value = (code - 139);
                    stack.RebuildNode(value);
                } else {
                    // Two-byte positive operand: (b0 - 247) * 256 + b1 + 108, covering 108 to
                    // 1131. For example, 247,0 gives 108 and 250,255 gives 3*256 + 255 + 108 =
                    // 1131. The i++ plus the loop's own increment skip the second byte.
                    if ((code >= 247 && code <= 250)) {
                        if (((i + 1) < charString.Length)) {
                            int nextByte;
                            nextByte = charString[(i + 1)];
                            value = ((((code - 247)) * 256) + nextByte + 108);
                            stack.RebuildNode(value);
                            i++;
                            continue;
                        } else {
                            // A two-byte operand cut off at the end ends this charstring after
                            // stack.TestQueue; the truncated cases under 255, 28 and 12 continue
                            // the loop instead.
                            stack.TestQueue();
                            return;
                        }
                    } else {
                        // Two-byte negative operand: -(b0 - 251) * 256 - b1 - 108, covering -108
                        // to -1131. For example, 251,0 gives -108 and 254,255 gives -3*256 - 255 -
                        // 108 = -1131.
                        if ((code >= 251 && code <= 254)) {
                            if (((i + 1) < charString.Length)) {
                                int nextByte;
                                nextByte = charString[(i + 1)];
                                value = ((((-(code - 251)) * 256) - nextByte) - 108);
                                stack.RebuildNode(value);
                                i++;
                                continue;
                            } else {
                                stack.TestQueue();
                                return;
                            }
                        } else {
                            // The listed codes and the default take no operands and draw nothing,
                            // leaving the stack as it was.
                            switch (code) {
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
                                // The four following bytes form a big-endian signed 32-bit
                                // integer, so 0,0,1,0 gives 256. A first byte of 128 or more gives
                                // a negative value, because the int shift sets the sign bit.
                                case 255:
                                    if (((i + 4) < charString.Length)) {
                                        value = (((((charString[(i + 1)] << 24) + (charString[(i + 2)] << 16)) 
                                                        + (charString[(i + 3)] << 8)) + charString[(i + 4)]));
                                    } else {
                                        stack.TestQueue();
                                        continue;
                                    }
                                    stack.RebuildNode(value);
                                    // Skips the four operand bytes; the loop increment then steps
                                    // past the 255 itself.
                                    i = (i + 4);
                                    continue;
                                // The two following bytes form a big-endian 16-bit value that the
                                // short cast sign-extends: 0x01,0x00 gives 256 and 0xFF,0xFF gives
                                // -1.
                                case 28:
                                    if (((i + 2) < charString.Length)) {
                                        value = ((short)(((charString[(i + 1)] << 8) 
                                                        + charString[(i + 2)])));
                                        stack.RebuildNode(value);
                                        i = (i + 2);
                                        continue;
                                    } else {
                                        stack.TestQueue();
                                        continue;
                                    }
                                case 1:
                                    this.ProcessHStem(stack);
                                    continue;
                                case 3:
                                    this.ProcessVStem(stack);
                                    continue;
                                case 4:
                                    this.ProcessVMoveTo(stack, path, ref isFirstMove);
                                    continue;
                                case 5:
                                    this.ProcessRLineTo(stack, path);
                                    continue;
                                case 6:
                                    this.ProcessHLineTo(stack, path);
                                    continue;
                                case 7:
                                    this.ProcessVLineTo(stack, path);
                                    continue;
                                case 8:
                                    this.ProcessRRCurveTo(stack, path);
                                    continue;
                                case 9:
                                    this.ProcessClosePath(stack, path);
                                    continue;
                                // Subroutines share this stack, path and active set, so operands
                                // pushed before the call are visible inside the subroutine, and
                                // whatever it leaves stays for the caller.
                                case 10:
                                    this.ProcessCallSubr(depth, stack, postScriptStack, path, activeSubroutines);
                                    continue;
                                case 11:
                                    this.ProcessReturn();
                                    continue;
                                // Escape: the next byte picks the operator. The i++ consumes that
                                // byte even when it matches no case, so an unknown escape is
                                // skipped as a pair.
                                case 12:
                                    if (((i + 1) < charString.Length)) {
                                        switch (charString[(i + 1)]) {
                                            case 1:
                                                this.ProcessVStem3(stack);
                                                break;
                                            case 2:
                                                this.ProcessHStem3(stack);
                                                break;
                                            case 6:
                                                this.ProcessSeac(stack, postScriptStack, path, activeSubroutines);
                                                break;
                                            case 7:
                                                this.ProcessSbw(stack, path);
                                                break;
                                            case 12:
                                                this.ProcessDiv(stack);
                                                break;
                                            case 16:
                                                this.ProcessCallOtherSubr(stack, postScriptStack, path);
                                                break;
                                            case 17:
                                                this.ProcessPop(stack, postScriptStack);
                                                break;
                                            case 33:
                                                this.ProcessSetCurrentPoint(stack, path);
                                                break;
                                        }
                                        i++;
                                        continue;
                                    } else {
                                        stack.TestQueue();
                                        continue;
                                    }
                                case 13:
                                    this.ProcessHsbw(stack, path);
                                    continue;
                                case 14:
                                    this.ProcessEndChar(stack, path);
                                    continue;
                                // 18 is handled exactly like 1.
                                case 18:
                                    this.ProcessHStem(stack);
                                    continue;
                                case 21:
                                    this.ProcessRMoveTo(stack, path, ref isFirstMove);
                                    continue;
                                case 22:
                                    this.ProcessHMoveTo(stack, path, ref isFirstMove);
                                    continue;
                                case 30:
                                    this.ProcessVHCurveTo(stack, path);
                                    continue;
                                case 31:
                                    this.ProcessHVCurveTo(stack, path);
                                    continue;
                                default:
                                    continue;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stem hints are not kept: the two stem operands are read and discarded.
        /// </summary>
        private void ProcessHStem(AspectManager stack) {
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.TestQueue();
        }
        /// <summary>
        /// Six operands, three stem pairs, are read and discarded.
        /// </summary>
        private void ProcessHStem3(AspectManager stack) {
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.TestQueue();
        }
        private void ProcessVStem(AspectManager stack) {
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.TestQueue();
        }
        private void ProcessVStem3(AspectManager stack) {
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.TestQueue();
        }
        /// <summary>
        /// Returns the number of mask bytes for stemCount stems, one bit per stem rounded up to
        /// whole bytes: 8 stems give 1, 9 give 2, and 0 gives 0. Any operands on the stack are
        /// first taken by ProcessVStem. Neither ref argument is changed.
        /// </summary>
        private int ProcessHintMask(AspectManager stack, ref int stemCount, ref bool isFirstMove) {
            int byteCount;
            byteCount = 0;
            if ((stack.DisableForm > 0)) {
                this.ProcessVStem(stack);
            }
            if ((stemCount > 0)) {
                byteCount = (((stemCount - 1) / 8) + 1);
            }
            stack.TestQueue();
            return byteCount;
        }
        /// <summary>
        /// Same byte-count rule as ProcessHintMask: (stemCount - 1) / 8 + 1 for positive counts,
        /// otherwise 0.
        /// </summary>
        private int ProcessCounterMask(AspectManager stack, ref int stemCount, ref bool isFirstMove) {
            int byteCount;
            byteCount = 0;
            if ((stack.DisableForm > 0)) {
                this.ProcessVStem(stack);
            }
            if ((stemCount > 0)) {
                byteCount = (((stemCount - 1) / 8) + 1);
            }
            stack.TestQueue();
            return byteCount;
        }
        /// <summary>
        /// Both coordinates are read and discarded, and the path's current point is left unchanged.
        /// </summary>
        private void ProcessSetCurrentPoint(AspectManager stack, ExtensibleGraphicPath path) {
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            stack.TestQueue();
        }
        /// <summary>
        /// The last operand, the width, is discarded. The one before it, the side bearing, goes to
        /// path.ToggleCommand with a vertical part of 0.
        /// </summary>
        private void ProcessHsbw(AspectManager stack, ExtensibleGraphicPath path) {
            stack.DisconnectQueue();
            double sideBearingX;
            sideBearingX = stack.DisconnectQueue();
            path.ToggleCommand(sideBearingX, 0);
            stack.TestQueue();
        }
        /// <summary>
        /// Of four operands, the last two are discarded. The side bearing is passed as sbx, sby
        /// even though sby is read first, because operands come off last-first.
        /// </summary>
        private void ProcessSbw(AspectManager stack, ExtensibleGraphicPath path) {
            stack.DisconnectQueue();
            stack.DisconnectQueue();
            double sideBearingY;
            sideBearingY = stack.DisconnectQueue();
            double sideBearingX;
            sideBearingX = stack.DisconnectQueue();
            path.ToggleCommand(sideBearingX, sideBearingY);
            stack.TestQueue();
        }
        /// <summary>
        /// Inside a flex sequence the relative move goes into the current flexPoints slot and the
        /// path is untouched; outside one it becomes a path.DeployVector move. The index check
        /// keeps writes within the seven slots.
        /// </summary>
        private void ProcessRMoveTo(AspectManager stack, ExtensibleGraphicPath path, ref bool isFirstMove) {
            double dy;
            dy = stack.DisconnectQueue();
            double dx;
            dx = stack.DisconnectQueue();
            if ((this.flexActive && (this.flexPointIndex >= 0) && (this.flexPointIndex < 7))) {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = dx;
                this.flexPoints[this.flexPointIndex].Y = dy;
            } else {
                path.DeployVector(dx, dy);
            }
            stack.TestQueue();
        }
        /// <summary>
        /// Horizontal form of ProcessRMoveTo: the single operand is dx and dy is 0.
        /// </summary>
        private void ProcessHMoveTo(AspectManager stack, ExtensibleGraphicPath path, ref bool isFirstMove) {
            double dx;
            dx = stack.DisconnectQueue();
            if ((this.flexActive && (this.flexPointIndex >= 0) && (this.flexPointIndex < 7))) {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = ((float)(dx));
                this.flexPoints[this.flexPointIndex].Y = 0;
            } else {
                path.DeployVector(dx, 0);
            }
            stack.TestQueue();
        }
        /// <summary>
        /// Vertical form: the single operand is dy and dx is 0.
        /// </summary>
        private void ProcessVMoveTo(AspectManager stack, ExtensibleGraphicPath path, ref bool isFirstMove) {
            double dy;
            dy = stack.DisconnectQueue();
            if ((this.flexActive && (this.flexPointIndex >= 0) && (this.flexPointIndex < 7))) {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = 0;
                this.flexPoints[this.flexPointIndex].Y = dy;
            } else {
                path.DeployVector(0, dy);
            }
            stack.TestQueue();
        }
        /// <summary>
        /// Operands come off last-first, so dy is read before dx; path.ChangeStub adds a relative
        /// line.
        /// </summary>
        private void ProcessRLineTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dy;
            dy = stack.DisconnectQueue();
            double dx;
            dx = stack.DisconnectQueue();
            path.ChangeStub(dx, dy);
            stack.TestQueue();
        }
        private void ProcessHLineTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dx;
            dx = stack.DisconnectQueue();
            path.ChangeStub(dx, 0);
            stack.TestQueue();
        }
        private void ProcessVLineTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dy;
            dy = stack.DisconnectQueue();
            path.ChangeStub(0, dy);
        }
        /// <summary>
        /// Six operands read last-first give the three relative control deltas, passed to
        /// path.PublishAddin in dx1, dy1 through dy3 order.
        /// </summary>
        private void ProcessRRCurveTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dy3;
            dy3 = stack.DisconnectQueue();
            double dx3;
            dx3 = stack.DisconnectQueue();
            double dy2;
            dy2 = stack.DisconnectQueue();
            double dx2;
            dx2 = stack.DisconnectQueue();
            double dy1;
            dy1 = stack.DisconnectQueue();
            double dx1;
            dx1 = stack.DisconnectQueue();
            path.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.TestQueue();
        }
        /// <summary>
        /// Here operands are read first-to-last with DisconnectDevice. While eight or more remain,
        /// six are taken for a curve; the last two make one line. For example, 14 operands give two
        /// curves (14 to 8 to 2) and then a line.
        /// </summary>
        private void ProcessRCurveLine(AspectManager stack, ExtensibleGraphicPath path) {
            while ((stack.DisableForm >= 8)) {
                double dx1;
                dx1 = stack.DisconnectDevice();
                double dy1;
                dy1 = stack.DisconnectDevice();
                double dx2;
                dx2 = stack.DisconnectDevice();
                double dy2;
                dy2 = stack.DisconnectDevice();
                double dx3;
                dx3 = stack.DisconnectDevice();
                double dy3;
                dy3 = stack.DisconnectDevice();
                path.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx;
            dx = stack.DisconnectDevice();
            double dy;
            dy = stack.DisconnectDevice();
            path.ChangeStub(dx, dy);
            stack.TestQueue();
        }
        /// <summary>
        /// Lines take two operands at a time while eight or more remain, and the final six make one
        /// curve. For example, 10 operands give lines at 10 and at 8, leaving 6 for the curve.
        /// </summary>
        private void ProcessRLineCurve(AspectManager stack, ExtensibleGraphicPath path) {
            while ((stack.DisableForm >= 8)) {
                double dx;
                dx = stack.DisconnectDevice();
                double dy;
                dy = stack.DisconnectDevice();
                path.ChangeStub(dx, dy);
            }
            double dx1;
            dx1 = stack.DisconnectDevice();
            double dy1;
            dy1 = stack.DisconnectDevice();
            double dx2;
            dx2 = stack.DisconnectDevice();
            double dy2;
            dy2 = stack.DisconnectDevice();
            double dx3;
            dx3 = stack.DisconnectDevice();
            double dy3;
            dy3 = stack.DisconnectDevice();
            path.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.TestQueue();
        }
        /// <summary>
        /// An odd operand count supplies a leading dx1 for the first curve only. Each group of four
        /// is dy1, dx2, dy2, dy3, and each curve ends with dx3 = 0. For example, 9 operands give
        /// dx1 and then two curves, the second starting with dx1 = 0.
        /// </summary>
        private void ProcessVVCurveTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dx1;
            dx1 = 0;
            if (((stack.DisableForm % 2) 
                        == 1)) {
                dx1 = stack.DisconnectDevice();
            }
            while ((stack.DisableForm >= 4)) {
                double dy1;
                dy1 = stack.DisconnectDevice();
                double dx2;
                dx2 = stack.DisconnectDevice();
                double dy2;
                dy2 = stack.DisconnectDevice();
                double dy3;
                dy3 = stack.DisconnectDevice();
                path.PublishAddin(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            stack.TestQueue();
        }
        /// <summary>
        /// Mirror of ProcessVVCurveTo with the axes swapped. An odd count gives a leading dy1 for
        /// the first curve, each group of four is dx1, dx2, dy2, dx3, and each curve ends with dy3
        /// = 0.
        /// </summary>
        private void ProcessHHCurveTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dy1;
            dy1 = 0;
            if (((stack.DisableForm % 2) 
                        == 1)) {
                dy1 = stack.DisconnectDevice();
            }
            while ((stack.DisableForm >= 4)) {
                double dx1;
                dx1 = stack.DisconnectDevice();
                double dx2;
                dx2 = stack.DisconnectDevice();
                double dy2;
                dy2 = stack.DisconnectDevice();
                double dx3;
                dx3 = stack.DisconnectDevice();
                path.PublishAddin(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            stack.TestQueue();
        }
        /// <summary>
        /// Four operands read last-first. The first delta is vertical only (0, dy1) and the end
        /// delta is horizontal only (dx3, 0).
        /// </summary>
        private void ProcessVHCurveTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dx3;
            dx3 = stack.DisconnectQueue();
            double dy2;
            dy2 = stack.DisconnectQueue();
            double dx2;
            dx2 = stack.DisconnectQueue();
            double dy1;
            dy1 = stack.DisconnectQueue();
            path.PublishAddin(0, dy1, dx2, dy2, dx3, 0);
            stack.TestQueue();
        }
        /// <summary>
        /// Opposite of ProcessVHCurveTo: the curve starts horizontal (dx1, 0) and ends vertical (0,
        /// dy3).
        /// </summary>
        private void ProcessHVCurveTo(AspectManager stack, ExtensibleGraphicPath path) {
            double dy3;
            dy3 = stack.DisconnectQueue();
            double dy2;
            dy2 = stack.DisconnectQueue();
            double dx2;
            dx2 = stack.DisconnectQueue();
            double dx1;
            dx1 = stack.DisconnectQueue();
            path.PublishAddin(dx1, 0, dx2, dy2, 0, dy3);
            stack.TestQueue();
        }
        /// <summary>
        /// Twelve operands read first-to-last make two consecutive curves of six deltas each.
        /// </summary>
        private void ProcessFlex(AspectManager stack, ExtensibleGraphicPath path) {
            double dx1;
            dx1 = stack.DisconnectDevice();
            double dy1;
            dy1 = stack.DisconnectDevice();
            double dx2;
            dx2 = stack.DisconnectDevice();
            double dy2;
            dy2 = stack.DisconnectDevice();
            double dx3;
            dx3 = stack.DisconnectDevice();
            double dy3;
            dy3 = stack.DisconnectDevice();
            path.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.DisconnectDevice();
            dy1 = stack.DisconnectDevice();
            dx2 = stack.DisconnectDevice();
            dy2 = stack.DisconnectDevice();
            dx3 = stack.DisconnectDevice();
            dy3 = stack.DisconnectDevice();
            path.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.TestQueue();
        }
        /// <summary>
        /// Seven operands: dy2 sets only the first curve's middle point, and every vertical delta
        /// of the second curve is 0.
        /// </summary>
        private void ProcessHFlex(AspectManager stack, ExtensibleGraphicPath path) {
            double dx1;
            dx1 = stack.DisconnectDevice();
            double dx2;
            dx2 = stack.DisconnectDevice();
            double dy2;
            dy2 = stack.DisconnectDevice();
            double dx3;
            dx3 = stack.DisconnectDevice();
            double dx4;
            dx4 = stack.DisconnectDevice();
            double dx5;
            dx5 = stack.DisconnectDevice();
            double dx6;
            dx6 = stack.DisconnectDevice();
            path.PublishAddin(dx1, 0, dx2, dy2, dx3, 0);
            path.PublishAddin(dx4, 0, dx5, 0, dx6, 0);
            stack.TestQueue();
        }
        /// <summary>
        /// Ten deltas make five points. The eleventh operand becomes dx6 when the summed x travel
        /// exceeds the summed y travel in absolute value, otherwise dy6, and the other end delta is
        /// 0. For example, sums 100 and 20 give dx6 = last and dy6 = 0; equal sums pick dy6.
        /// </summary>
        private void ProcessFlex1(AspectManager stack, ExtensibleGraphicPath path) {
            double dx1;
            dx1 = stack.DisconnectDevice();
            double dy1;
            dy1 = stack.DisconnectDevice();
            double dx2;
            dx2 = stack.DisconnectDevice();
            double dy2;
            dy2 = stack.DisconnectDevice();
            double dx3;
            dx3 = stack.DisconnectDevice();
            double dy3;
            dy3 = stack.DisconnectDevice();
            double dx4;
            dx4 = stack.DisconnectDevice();
            double dy4;
            dy4 = stack.DisconnectDevice();
            double dx5;
            dx5 = stack.DisconnectDevice();
            double dy5;
            dy5 = stack.DisconnectDevice();
            double sumX;
            sumX = (((((dx1 + dx2) + dx3) + dx4) + dx5));
            double sumY;
            sumY = (((((dy1 + dy2) + dy3) + dy4) + dy5));
            double last;
            last = stack.DisconnectDevice();
            double dx6;
            dx6 = 0;
            double dy6;
            dy6 = 0;
            if ((Math.Abs(sumX) > Math.Abs(sumY))) {
                dx6 = last;
            } else {
                dy6 = last;
            }
            path.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            path.PublishAddin(dx4, dy4, dx5, dy5, dx6, dy6);
            stack.TestQueue();
        }
        /// <summary>
        /// Nine operands: only dy1, dy2 and dy5 come from the stack, and every other vertical delta
        /// is 0.
        /// </summary>
        private void ProcessHFlex1(AspectManager stack, ExtensibleGraphicPath path) {
            double dx1;
            dx1 = stack.DisconnectDevice();
            double dy1;
            dy1 = stack.DisconnectDevice();
            double dx2;
            dx2 = stack.DisconnectDevice();
            double dy2;
            dy2 = stack.DisconnectDevice();
            double dx3;
            dx3 = stack.DisconnectDevice();
            double dx4;
            dx4 = stack.DisconnectDevice();
            double dx5;
            dx5 = stack.DisconnectDevice();
            double dy5;
            dy5 = stack.DisconnectDevice();
            double dx6;
            dx6 = stack.DisconnectDevice();
            path.PublishAddin(dx1, dy1, dx2, dy2, dx3, 0);
            path.PublishAddin(dx4, 0, dx5, dy5, dx6, 0);
            stack.TestQueue();
        }
        /// <summary>
        /// Closes the current subpath through path.NavigateBitmap; no operands are read.
        /// </summary>
        private void ProcessClosePath(AspectManager stack, ExtensibleGraphicPath path) {
            path.NavigateBitmap();
        }
        /// <summary>
        /// Makes the same path call as ProcessClosePath; the byte loop in ExecuteCharString keeps
        /// running afterwards until the bytes run out.
        /// </summary>
        private void ProcessEndChar(AspectManager stack, ExtensibleGraphicPath path) {
            path.NavigateBitmap();
        }
        /// <summary>
        /// Draws the base character, shifts by the accent offset with path.OrderFile, then draws
        /// the accent on the same path, stacks and active set. Both components run at depth 0. The
        /// eighth nested call returns before reading its operands. If either component has no
        /// bytes, nothing is drawn.
        /// </summary>
        private void ProcessSeac(AspectManager stack, AspectManager postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines) {
            this.accentDepth++;
            if ((this.accentDepth >= 8)) {
                return;
            }
            byte[] accentCharString;
            byte[] baseCharString;
            double accentOffsetX;
            double accentOffsetY;
            this.ReadSeacArguments(stack, out accentCharString, out baseCharString, out accentOffsetX, out accentOffsetY);
            if (((accentCharString != null) 
                        && (baseCharString != null))) {
                this.ExecuteCharString(baseCharString, 0, stack, postScriptStack, path, activeSubroutines);
                path.OrderFile(accentOffsetX, accentOffsetY);
                this.ExecuteCharString(accentCharString, 0, stack, postScriptStack, path, activeSubroutines);
            }
            this.accentDepth--;
        }
        /// <summary>
        /// Needs at least four operands; with fewer, every output stays null or 0. Extra operands
        /// at the front are dropped first, so with five the first is discarded. The remaining four
        /// are read first-to-last as x offset, y offset, base code and accent code, and each code
        /// is looked up with font.GenerateTreeNode.
        /// </summary>
        private void ReadSeacArguments(AspectManager stack, out byte[] accentCharString, out byte[] baseCharString, out double accentOffsetX, out double accentOffsetY) {
            int accentCode;
            accentCode = 0;
            int baseCode;
            baseCode = 0;
            accentOffsetX = accentOffsetY = 0;
            accentCharString = baseCharString = null;
            if ((stack.DisableForm >= 4)) {
                while ((stack.DisableForm >= 5)) {
                    stack.DisconnectDevice();
                }
                accentOffsetX = stack.DisconnectDevice();
                accentOffsetY = stack.DisconnectDevice();
                baseCode = ((int)(stack.DisconnectDevice()));
                accentCode = ((int)(stack.DisconnectDevice()));
                baseCharString = this.font.GenerateTreeNode(baseCode);
                accentCharString = this.font.GenerateTreeNode(accentCode);
            }
        }
        /// <summary>
        /// Operator 11 needs no action here: a subroutine's ExecuteCharString ends when its byte
        /// array ends, and control then returns to the caller's loop.
        /// </summary>
        private void ProcessReturn() {
        }
        /// <summary>
        /// Recursion is guarded by the active set rather than by depth. If subroutine 5 reaches 5
        /// again, directly or through others, the inner call does nothing; two calls to 5 in
        /// sequence both run, because the index is removed afterwards. A subroutine that
        /// SearchStore cannot supply still consumes its index operand.
        /// </summary>
        private void ProcessCallSubr(int depth, AspectManager stack, AspectManager postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> activeSubroutines) {
            int subroutineIndex;
            subroutineIndex = ((int)(stack.DisconnectQueue()));
            if (activeSubroutines.ContainsKey(subroutineIndex)) {
                return;
            }
            activeSubroutines[subroutineIndex] = subroutineIndex;
            byte[] subroutine;
            subroutine = this.font.SearchStore(subroutineIndex);
            if ((subroutine != null)) {
                this.ExecuteCharString(subroutine, depth, stack, postScriptStack, path, activeSubroutines);
            }
            activeSubroutines.Remove(subroutineIndex);
        }
        /// <summary>
        /// Takes the othersubr number, then discards the next operand, which is the argument count
        /// in Type 1 operand order. Number 1 starts flex collection at slot 0, 2 advances the slot,
        /// 0 ends the sequence and 3 pushes 3 onto postScriptStack. Any other number takes nothing
        /// further.
        /// </summary>
        private void ProcessCallOtherSubr(AspectManager stack, AspectManager postScriptStack, ExtensibleGraphicPath path) {
            int otherSubroutine;
            otherSubroutine = ((int)(stack.DisconnectQueue()));
            stack.DisconnectQueue();
            switch (otherSubroutine) {
                case 0:
                    int endY;
                    endY = ((int)(stack.DisconnectQueue()));
                    int endX;
                    endX = ((int)(stack.DisconnectQueue()));
                    stack.DisconnectQueue();
                    // Curves come out only when all seven slots were collected. Slot 0 is the
                    // reference point and is added to slot 1 to give the first control point; the
                    // other slots are used as stored. With fewer slots there are no curves, but
                    // the end point is still passed on.
                    if ((this.flexPointIndex == 7)) {
                        double referenceX;
                        referenceX = this.flexPoints[0].X;
                        double referenceY;
                        referenceY = this.flexPoints[0].Y;
                        double x1;
                        x1 = (referenceX + this.flexPoints[1].X);
                        double y1;
                        y1 = (referenceY + this.flexPoints[1].Y);
                        double x2;
                        x2 = this.flexPoints[2].X;
                        double y2;
                        y2 = this.flexPoints[2].Y;
                        double x3;
                        x3 = this.flexPoints[3].X;
                        double y3;
                        y3 = this.flexPoints[3].Y;
                        path.PublishAddin(x1, y1, x2, y2, x3, y3);
                        x1 = this.flexPoints[4].X;
                        y1 = this.flexPoints[4].Y;
                        x2 = this.flexPoints[5].X;
                        y2 = this.flexPoints[5].Y;
                        x3 = this.flexPoints[6].X;
                        y3 = this.flexPoints[6].Y;
                        path.PublishAddin(x1, y1, x2, y2, x3, y3);
                    }
                    // The end point goes onto postScriptStack, endY first and then endX, so that
                    // the following pop operators can move it back to the operand stack.
                    this.flexActive = false;
                    this.flexPointIndex = 0;
                    postScriptStack.RebuildNode(endY);
                    postScriptStack.RebuildNode(endX);
                    break;
                case 1:
                    this.flexActive = true;
                    this.flexPointIndex = 0;
                    break;
                case 2:
                    this.flexPointIndex++;
                    break;
                case 3:
                    postScriptStack.RebuildNode(3);
                    break;
            }
        }
        /// <summary>
        /// Moves one value from postScriptStack to the operand stack, or pushes 0 when
        /// postScriptStack is empty, so a pop always yields a value.
        /// </summary>
        private void ProcessPop(AspectManager stack, AspectManager postScriptStack) {
            if ((postScriptStack.DisableForm > 0)) {
                double value;
                value = postScriptStack.DisconnectQueue();
                stack.RebuildNode(value);
            } else {
                stack.RebuildNode(0);
            }
        }
        /// <summary>
        /// Pushes 1 when both operands are nonzero and 0 otherwise; for example, 2 and 0 give 0.
        /// </summary>
        private void ProcessAnd(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            if (((first != 0)
                        && (second != 0))) {
                stack.RebuildNode(1);
            } else {
                stack.RebuildNode(0);
            }
        }
        /// <summary>
        /// Pushes 1 when either operand is nonzero; for example, 0 and 3 give 1.
        /// </summary>
        private void ProcessOr(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            if (((first != 0)
                        || (second != 0))) {
                stack.RebuildNode(1);
            } else {
                stack.RebuildNode(0);
            }
        }
        /// <summary>
        /// 0 becomes 1, and any nonzero value becomes 0.
        /// </summary>
        private void ProcessNot(AspectManager stack) {
            double value;
            value = stack.DisconnectQueue();
            if ((value != 0)) {
                stack.RebuildNode(0);
            } else {
                stack.RebuildNode(1);
            }
        }
        /// <summary>
        /// Uses exact double comparison, so 1 and 1.0000001 push 0.
        /// </summary>
        private void ProcessEq(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            if ((first == second)) {
                stack.RebuildNode(1);
            } else {
                stack.RebuildNode(0);
            }
        }
        /// <summary>
        /// In push order the operands are s1, s2, v1, v2; it pushes s1 when v1 &lt;= v2 and s2
        /// otherwise. For example, s1 10, s2 20, v1 3, v2 2 pushes 20.
        /// </summary>
        private void ProcessIfElse(AspectManager stack) {
            double v2;
            v2 = stack.DisconnectQueue();
            double v1;
            v1 = stack.DisconnectQueue();
            double s2;
            s2 = stack.DisconnectQueue();
            double s1;
            s1 = stack.DisconnectQueue();
            if ((v1 <= v2)) {
                stack.RebuildNode(s1);
            } else {
                stack.RebuildNode(s2);
            }
        }
        /// <summary>
        /// The index is the last operand and the value the one before it. An index outside 0 to 63
        /// drops the value. The int cast truncates a fractional index, so 2.7 writes slot 2.
        /// </summary>
        private void ProcessPut(AspectManager stack) {
            int index;
            index = ((int)(stack.DisconnectQueue()));
            double value;
            value = stack.DisconnectQueue();
            if (((index >= 0)
                        && (index < this.transientArray.Length))) {
                this.transientArray[index] = value;
            }
        }
        /// <summary>
        /// An index outside 0 to 63 pushes nothing, so the stack ends one shorter than after a
        /// valid get.
        /// </summary>
        private void ProcessGet(AspectManager stack) {
            int index;
            index = ((int)(stack.DisconnectQueue()));
            if ((index >= 0)) {
                if ((index < this.transientArray.Length)) {
                    stack.RebuildNode(this.transientArray[index]);
                }
            }
        }
        private void ProcessAbs(AspectManager stack) {
            double value;
            value = stack.DisconnectQueue();
            stack.RebuildNode(Math.Abs(value));
        }
        private void ProcessAdd(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            stack.RebuildNode((first + second));
        }
        /// <summary>
        /// Subtracts the top value from the one below it: pushing 7 and then 3 gives 4.
        /// </summary>
        private void ProcessSub(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            stack.RebuildNode((first - second));
        }
        /// <summary>
        /// A zero divisor pushes 0 rather than infinity or NaN; for example, 10 and 4 push 2.5.
        /// </summary>
        private void ProcessDiv(AspectManager stack) {
            double divisor;
            divisor = stack.DisconnectQueue();
            double dividend;
            dividend = stack.DisconnectQueue();
            if ((divisor == 0)) {
                stack.RebuildNode(0);
            } else {
                stack.RebuildNode((dividend / divisor));
            }
        }
        private void ProcessNeg(AspectManager stack) {
            double value;
            value = stack.DisconnectQueue();
            stack.RebuildNode(-(value));
        }
        /// <summary>
        /// NextDouble returns a value in [0, 1), and a zero draw is replaced by 1, so the pushed
        /// value lies in (0, 1]. A new Random is made on each call.
        /// </summary>
        private void ProcessRandom(AspectManager stack) {
            double value;
            value = ((float)(new Random().NextDouble()));
            if ((value == 0)) {
                value = 1;
            }
            stack.RebuildNode(value);
        }
        private void ProcessMul(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            stack.RebuildNode((first * second));
        }
        /// <summary>
        /// Negative inputs are clamped to 0 so that Math.Sqrt cannot give NaN; the result is
        /// narrowed to float precision.
        /// </summary>
        private void ProcessSqrt(AspectManager stack) {
            double value;
            value = stack.DisconnectQueue();
            if ((value < 0)) {
                value = 0;
            }
            stack.RebuildNode(((float)(Math.Sqrt(value))));
        }
        private void ProcessDrop(AspectManager stack) {
            stack.DisconnectQueue();
        }
        /// <summary>
        /// Swaps the top two values: pushing 1 and then 2 leaves 2 below 1.
        /// </summary>
        private void ProcessExch(AspectManager stack) {
            double second;
            second = stack.DisconnectQueue();
            double first;
            first = stack.DisconnectQueue();
            stack.RebuildNode(second);
            stack.RebuildNode(first);
        }
        /// <summary>
        /// Index 0 copies the top value, and an index below 0 or at least the stack count is
        /// treated as 0. For example, with 3 values left after the index is taken and index 1, it
        /// pushes stack[3 - 1 - 1], which is stack[1].
        /// </summary>
        private void ProcessIndex(AspectManager stack) {
            int index;
            index = ((int)(stack.DisconnectQueue()));
            if ((((index < 0)
                        || (index >= stack.DisableForm)))) {
                index = 0;
            }
            stack.RebuildNode(stack[((stack.DisableForm - index) 
                                - 1)]);
        }
        /// <summary>
        /// shift is the last operand and count the one before it. With count 0 or less nothing
        /// changes; otherwise both go to stack.ExtractProcess.
        /// </summary>
        private void ProcessRoll(AspectManager stack) {
            int shift;
            shift = ((int)(stack.DisconnectQueue()));
            int count;
            count = ((int)(stack.DisconnectQueue()));
            if ((count > 0)) {
                stack.ExtractProcess(count, shift);
            }
        }
        private void ProcessDup(AspectManager stack) {
            stack.RebuildNode(stack.NavigateBitmap());
        }
    }
}
