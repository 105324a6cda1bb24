/*
 * Turns a glyph's charstring bytecode into path commands on an ExtensibleGraphicPath, then scales
 * the path by the font's unit value and stores a copy of it in a GlyphDefinition. ChangeIcon
 * fetches the bytes for a character code, resets the per-glyph state and runs Execute. Execute
 * decodes numbers onto an operand stack and sends each operator byte to the drawing, hint,
 * subroutine and accent methods. Subroutine and accent calls re-enter Execute with the same
 * operand stack, path and active-subroutine set, so every nested charstring draws into one path.
 * Flex state, accent depth and the transient array live in fields, so calls on one instance must
 * not overlap.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    #pragma warning disable 1591
    internal class ServerManager
    {
        /// <summary>
        /// Holds the indexes of subroutines that are running on the current call chain. Keys and
        /// values are the same index, so the dictionary works as a set that CallSubroutine uses to
        /// refuse re-entry.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Counts nested accent compositions. ChangeIcon resets it to zero for each glyph, and
        /// StandardEncodingAccent stops composing once it reaches 8.
        /// </summary>
        private int accentDepth;
        private byte[] workBuffer;
        /// <summary>
        /// Supplies the glyph bytes by character code (DisablePlugin), the subroutine bytes
        /// (SplitTemplate), the accent component bytes (DeployOptions) and the unit divisor
        /// ClearDialog.
        /// </summary>
        private ProcessEditor font;
        /// <summary>
        /// Storage for Put and Get. Indexes outside 0 to 63 are ignored rather than thrown on.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// True between other-subroutine 1 and other-subroutine 0. While it is set, move operators
        /// record their offsets in flexPoints instead of moving the path.
        /// </summary>
        private bool inFlex;
        /// <summary>
        /// Holds the seven flex offsets. Case 0 of CallOtherSubroutine turns them into two curves
        /// only when all seven slots have been counted.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Index of the next flex slot. Other-subroutine 2 advances it, and other-subroutines 1 and
        /// 0 reset it to zero.
        /// </summary>
        private int flexPointCount;

        internal ServerManager(ProcessEditor font)
        {
            this.font = font;
            workBuffer = new byte[32];
            transientArray = new double[64];
            flexPoints = new PdfPoint[7];
            this.activeSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the code is 256 or above or when the font has no
        /// bytes for it. Otherwise the decoded and scaled path is copied into the glyph's
        /// TestAction.
        /// </summary>
        internal GlyphDefinition ChangeIcon(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            if (charCode < 256)
            {
                byte[] charString = font.DisablePlugin(charCode);
                if (charString != null)
                {
                    // Clears per-glyph state so that subroutine guards, accent depth and flex
                    // collection left over from an earlier glyph cannot affect this one.
                    this.activeSubroutines.Clear();

                    accentDepth = 0;
                    inFlex = false;
                    flexPointCount = 0;

                    path.ExtractMemory();

                    // The operand stack and the other-subroutine result stack are created fresh
                    // for each glyph, then shared by every nested Execute call for that glyph.
                    ActionConverter operandStack = new ActionConverter();
                    ActionConverter otherSubrStack = new ActionConverter();

                    Execute(charString, 0, operandStack, otherSubrStack, path, this.activeSubroutines);

                    // Divides both axes by the font's unit value so that coordinates become
                    // fractions of that unit. For example, a ClearDialog of 1000 turns a 500-unit
                    // stem into 0.5.
                    PdfMatrix scale = new PdfMatrix(1d / font.ClearDialog, 0, 0, 1d / font.ClearDialog, 0, 0);
                    path.ChangeIcon(scale);


                    glyph.TestAction.Add(path.CopyFile());
                }
            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once, pushing decoded numbers and running operators as they appear.
        /// Multi-byte numbers and the escape operator advance i past the bytes they consume. The
        /// level argument is only passed on to nested subroutine calls.
        /// </summary>
        private void Execute(byte[] charString, int level, ActionConverter operandStack, ActionConverter otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            bool firstMove = true;
            int value = 0;

            double number = 0;

            for (int i = 0; i < charString.Length; i++)
            {
                value = charString[i];

                // A single-byte number: the byte minus 139. Byte 139 gives 0, 32 gives -107 and
                // 246 gives 107.
                if (value >= 32 && value <= 246)
                {
                    number = value - 139;
                    operandStack.ShowAssembly(number);
                    continue;
                }
                else if (value >= 247 && value <= 250)
                {
                    // A two-byte number needs one more byte. A truncated string clears the stack
                    // and ends this charstring.
                    if (i + 1 >= charString.Length)
                    {
                        operandStack.AttachControl();
                        return;
                    }

                    int nextByte = charString[i + 1];

                    // Covers 108 to 1131. For example, bytes 247,0 give 108 and bytes 250,255 give
                    // 3*256+255+108 = 1131.
                    number = ((value - 247) * 256) + nextByte + 108;
                    operandStack.ShowAssembly(number);
                    i++;
                    continue;
                }
                else if (value >= 251 && value <= 254)
                {
                    if (i + 1 >= charString.Length)
                    {
                        operandStack.AttachControl();
                        return;
                    }

                    int nextByte = charString[i + 1];

                    // The negative mirror of the range above. Bytes 251,0 give -108 and bytes
                    // 254,255 give -1131.
                    number = -((value - 251) * 256) - nextByte - 108;
                    operandStack.ShowAssembly(number);
                    i++;
                    continue;
                }

                // Bytes below 32 are operators. Codes that no case lists fall through the switch
                // and leave the stack as it is.
                switch (value)
                {
                    //reserved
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
                    //reserved
                        break;

                    //255
                    case 255:
                        // Needs four more bytes. When fewer remain, the stack is cleared and no
                        // number is read.
                        if (i + 4 >= charString.Length)
                        {
                            operandStack.AttachControl();
                            break;
                        }

                        //Int32
                        number = (charString[i + 1] << 24) +
                            (charString[i + 2] << 16) +
                            (charString[i + 3] << 8) +
                            (charString[i + 4]);

                        operandStack.ShowAssembly(number);
                        i += 4;
                        break;

                    //28
                    case 28:
                        if (i + 2 >= charString.Length)
                        {
                            operandStack.AttachControl();
                            break;
                        }

                        //Int16
                        number = (short)((charString[i + 1] << 8) + charString[i + 2]);
                        operandStack.ShowAssembly(number);
                        i += 2;
                        break;

                    case 1:
                        HorizontalStem(operandStack);
                        break;

                    case 3:
                        VerticalStem(operandStack);
                        break;

                    case 4:
                        VerticalMoveTo(operandStack, path, ref firstMove);
                        break;

                    case 5:
                        RelativeLineTo(operandStack, path);
                        break;

                    case 6:
                        HorizontalLineTo(operandStack, path);
                        break;

                    case 7:
                        VerticalLineTo(operandStack, path);
                        break;

                    case 8:
                        RelativeCurveTo(operandStack, path);
                        break;

                    case 9:
                        ClosePath(operandStack, path);
                        break;

                    case 10:
                        CallSubroutine(level, operandStack, otherSubrStack, path, subroutines);
                        break;

                    case 11:
                        Return();
                        break;

                    // The escape operator. Its second byte picks the operation, and i++ below
                    // skips that byte even when the code is not one of the listed ones.
                    case 12:

                        if (i + 1 >= charString.Length)
                        {
                            operandStack.AttachControl();
                            break;
                        }

                        //second operator
                        switch (charString[i + 1])
                        {
                            case 1:
                                VerticalStem3(operandStack);
                                break;

                            case 2:
                                HorizontalStem3(operandStack);
                                break;

                            case 6:
                                StandardEncodingAccent(operandStack, otherSubrStack, path, subroutines);
                                break;

                            case 7:
                                SideBearingWidth(operandStack, path);
                                break;

                            case 12:
                                Divide(operandStack);
                                break;

                            case 16:
                                CallOtherSubroutine(operandStack, otherSubrStack, path);
                                break;

                            case 17:
                                PopOtherSubroutineResult(operandStack, otherSubrStack);
                                break;

                            case 33:
                                SetCurrentPoint(operandStack, path);
                                break;
                        }

                        i++;
                        break;

                    case 13:
                        HorizontalSideBearingWidth(operandStack, path);
                        break;

                    case 14:
                        EndChar(operandStack, path);
                        break;

                    case 18:
                        HorizontalStem(operandStack);
                        break;

                    case 21:
                        RelativeMoveTo(operandStack, path, ref firstMove);
                        break;

                    case 22:
                        HorizontalMoveTo(operandStack, path, ref firstMove);
                        break;

                    case 30:
                        VerticalHorizontalCurveTo(operandStack, path);
                        break;

                    case 31:
                        HorizontalVerticalCurveTo(operandStack, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Hint operators only consume their operands and clear the stack. No hint data reaches the
        /// path.
        /// </summary>
        private void HorizontalStem(ActionConverter stack)
        {
            double dy = stack.EnableComponent();
            double y = stack.EnableComponent();

            stack.AttachControl();
        }

        private void HorizontalStem3(ActionConverter stack)
        {
            double dy2 = stack.EnableComponent();

            stack.EnableComponent();
            double dy1 = stack.EnableComponent();

            stack.EnableComponent();
            double dy0 = stack.EnableComponent();

            double y0 = stack.EnableComponent();

            stack.AttachControl();
        }

        private void VerticalStem(ActionConverter stack)
        {
            double dx = stack.EnableComponent();
            double x = stack.EnableComponent();
            stack.AttachControl();
        }

        private void VerticalStem3(ActionConverter stack)
        {
            double dx2 = stack.EnableComponent();
            double x2 = stack.EnableComponent();

            double dx1 = stack.EnableComponent();

            double x1 = stack.EnableComponent();

            double dx0 = stack.EnableComponent();
            double x0 = stack.EnableComponent();
            stack.AttachControl();
        }

        /// <summary>
        /// Computes how many bytes a mask covering hintCount hints needs, at one bit per hint
        /// rounded up. For example, 8 hints need 1 byte, 9 hints need 2 and 0 hints need 0. Any
        /// pending operands are first taken as a vertical stem.
        /// </summary>
        private int HintMask(ActionConverter stack, ref int hintCount, ref bool hintsRead)
        {
            int ret = 0;
            if (stack.RemoveProject > 0)
            {
                VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                ret = (hintCount - 1) / 8 + 1;
            }

            stack.AttachControl();

            return ret;
        }

        private int CounterMask(ActionConverter stack, ref int hintCount, ref bool hintsRead)
        {
            int ret = 0;
            if (stack.RemoveProject > 0)
            {
                VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                ret = (hintCount - 1) / 8 + 1;
            }

            stack.AttachControl();

            return ret;
        }

        /// <summary>
        /// Discards both operands. The current point of the path is not changed.
        /// </summary>
        private void SetCurrentPoint(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double y = stack.EnableComponent();
            stack.EnableComponent();

            stack.AttachControl();
        }

        /// <summary>
        /// Only the side bearing is used, passed to the path as the x value with a y of 0. The
        /// width operand is popped and dropped.
        /// </summary>
        private void HorizontalSideBearingWidth(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double width = stack.EnableComponent();
            double sideBearing = stack.EnableComponent();

            path.UnregisterBitmap(sideBearing, 0);
            stack.AttachControl();
        }

        /// <summary>
        /// Pops four operands and passes the side bearing pair to the path. The two width values
        /// are dropped.
        /// </summary>
        private void SideBearingWidth(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double widthY = stack.EnableComponent();
            double widthX = stack.EnableComponent();

            double sideBearingY = stack.EnableComponent();
            double sideBearingX = stack.EnableComponent();

            path.UnregisterBitmap(sideBearingX, sideBearingY);
            stack.AttachControl();
        }

        /// <summary>
        /// During flex the offset is stored in the current slot instead of moving the path. The
        /// slot number does not advance here; only other-subroutine 2 moves it on.
        /// </summary>
        private void RelativeMoveTo(ActionConverter stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double dy = stack.EnableComponent();
            double dx = stack.EnableComponent();

            if (inFlex && (flexPointCount >= 0) && (flexPointCount < 7))
            {
                flexPoints[flexPointCount] = new PdfPoint();
                flexPoints[flexPointCount].X = dx;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                path.UncheckPlugin(dx, dy);
            }

            stack.AttachControl();
        }

        private void HorizontalMoveTo(ActionConverter stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double dx = stack.EnableComponent();

            if (inFlex && (flexPointCount >= 0) && (flexPointCount < 7))
            {
                flexPoints[flexPointCount] = new PdfPoint();
                // The float cast narrows the stored x before it is widened back to double.
                flexPoints[flexPointCount].X = (float)dx;
                flexPoints[flexPointCount].Y = 0;
            }
            else
            {
                path.UncheckPlugin(dx, 0);
            }

            stack.AttachControl();
        }

        private void VerticalMoveTo(ActionConverter stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double dy = stack.EnableComponent();

            if (inFlex && (flexPointCount >= 0) && (flexPointCount < 7))
            {
                flexPoints[flexPointCount] = new PdfPoint();
                flexPoints[flexPointCount].X = 0;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                path.UncheckPlugin(0, dy);
            }

            stack.AttachControl();
        }

        private void RelativeLineTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dy = stack.EnableComponent();
            double dx = stack.EnableComponent();

            // Line operators pass offsets relative to the current point, with the unused axis as 0
            // in the horizontal and vertical forms.
            path.DisconnectToolbox(dx, dy);
            stack.AttachControl();
        }

        private void HorizontalLineTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx = stack.EnableComponent();

            path.DisconnectToolbox(dx, 0);
            stack.AttachControl();
        }

        private void VerticalLineTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dy = stack.EnableComponent();

            path.DisconnectToolbox(0, dy);
        }

        /// <summary>
        /// Operands are popped last-first, so dy3 comes off before dx1. The path receives the three
        /// offset pairs in drawing order.
        /// </summary>
        private void RelativeCurveTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.EnableComponent();
            double dx3 = stack.EnableComponent();
            double dy2 = stack.EnableComponent();
            double dx2 = stack.EnableComponent();
            double dy1 = stack.EnableComponent();
            double dx1 = stack.EnableComponent();
            path.GenerateMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.AttachControl();
        }

        /// <summary>
        /// Reads operands from the front with ChangeIcon. Each full curve takes six, and the final
        /// two make a line. For example, 14 operands give two curves followed by one line.
        /// </summary>
        private void CurveLine(ActionConverter stack, ExtensibleGraphicPath path)
        {

            while (stack.RemoveProject >= 8)
            {
                double dx1 = stack.ChangeIcon();
                double dy1 = stack.ChangeIcon();

                double dx2 = stack.ChangeIcon();
                double dy2 = stack.ChangeIcon();
                double dx3 = stack.ChangeIcon();
                double dy3 = stack.ChangeIcon();

                path.GenerateMenuItem(dx1 , dy1 , dx2 , dy2 , dx3 , dy3);

            }

            double lineDx = stack.ChangeIcon();
            double lineDy = stack.ChangeIcon();

            path.DisconnectToolbox( lineDx , lineDy );

            stack.AttachControl();
        }

        /// <summary>
        /// Each loop pass takes two operands for a line while at least eight remain, then six make
        /// the closing curve. For example, 10 operands give two lines, leaving 6 for the curve.
        /// </summary>
        private void LineCurve(ActionConverter stack, ExtensibleGraphicPath path)
        {
            while ( stack.RemoveProject >= 8 )
            {
                double lineDx = stack.ChangeIcon();
                double lineDy = stack.ChangeIcon();

                path.DisconnectToolbox( lineDx , lineDy );
            }

            double dx1 = stack.ChangeIcon();
            double dy1 = stack.ChangeIcon();

            double dx2 = stack.ChangeIcon();
            double dy2 = stack.ChangeIcon();
            double dx3 = stack.ChangeIcon();
            double dy3 = stack.ChangeIcon();

            path.GenerateMenuItem( dx1 , dy1 , dx2 , dy2 , dx3 , dy3 );

            stack.AttachControl();
        }

        /// <summary>
        /// An odd operand count means a leading dx for the first curve only. For example, 9
        /// operands give that dx plus two curves, and dx1 is reset to 0 after the first.
        /// </summary>
        private void VerticalVerticalCurveTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0;

            if (stack.RemoveProject % 2 == 1)
            {
                dx1 = stack.ChangeIcon();
            }

            while (stack.RemoveProject >= 4)
            {
                double startDx = dx1;
                double dya = stack.ChangeIcon();
                double dxb = stack.ChangeIcon();
                double dyb = stack.ChangeIcon();
                double dyc = stack.ChangeIcon();

                path.GenerateMenuItem(startDx, dya, dxb, dyb , 0 , dyc);

                dx1 = 0;
            }

            stack.AttachControl();
        }

        /// <summary>
        /// The horizontal counterpart: an odd count supplies a starting dy that only the first
        /// curve uses.
        /// </summary>
        private void HorizontalHorizontalCurveTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0;

            if (stack.RemoveProject % 2 == 1)
            {
                dy1 = stack.ChangeIcon();
            }

            while (stack.RemoveProject >= 4)
            {
                double dxa = stack.ChangeIcon();
                double startDy = dy1;
                double dxb = stack.ChangeIcon();
                double dyb = stack.ChangeIcon();
                double dxc = stack.ChangeIcon();

                path.GenerateMenuItem(dxa, startDy, dxb, dyb, dxc, 0);

                dy1 = 0;
            }

            stack.AttachControl();
        }

        /// <summary>
        /// The first curve offset is vertical and the last is horizontal, so the zero entries fill
        /// the unused axes.
        /// </summary>
        private void VerticalHorizontalCurveTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx3 = stack.EnableComponent();
            double dy2 = stack.EnableComponent();
            double dx2 = stack.EnableComponent();
            double dy1 = stack.EnableComponent();

            path.GenerateMenuItem(0,dy1,dx2,dy2,dx3,0);

            stack.AttachControl();
        }

        private void HorizontalVerticalCurveTo(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.EnableComponent();
            double dy2 = stack.EnableComponent();
            double dx2 = stack.EnableComponent();
            double dx1 = stack.EnableComponent();

            path.GenerateMenuItem(dx1,0,dx2,dy2,0,dy3);

            stack.AttachControl();
        }

        /// <summary>
        /// Draws two consecutive curves from twelve operands taken from the front of the stack.
        /// </summary>
        private void Flex(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ChangeIcon();
            double dy1 = stack.ChangeIcon();

            double dx2 = stack.ChangeIcon();
            double dy2 = stack.ChangeIcon();
            double dx3 = stack.ChangeIcon();
            double dy3 = stack.ChangeIcon();

            path.GenerateMenuItem( dx1 , dy1 , dx2 , dy2 , dx3 , dy3 );

            dx1 = stack.ChangeIcon();
            dy1 = stack.ChangeIcon();

            dx2 = stack.ChangeIcon();
            dy2 = stack.ChangeIcon();
            dx3 = stack.ChangeIcon();
            dy3 = stack.ChangeIcon();

            path.GenerateMenuItem( dx1 , dy1 , dx2 , dy2 , dx3 , dy3 );

            stack.AttachControl();
        }

        /// <summary>
        /// The second curve uses -dy2, so the curve pair ends at the height where it began.
        /// </summary>
        private void HorizontalFlex(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ChangeIcon();
            double dx2 = stack.ChangeIcon();

            double dy2 = stack.ChangeIcon();
            double dx3 = stack.ChangeIcon();
            double dx4 = stack.ChangeIcon();
            double dx5 = stack.ChangeIcon();

            double dx6 = stack.ChangeIcon();

            path.GenerateMenuItem(dx1, 0, dx2, dy2, dx3, 0);
            path.GenerateMenuItem(dx4, 0, dx5, -dy2, dx6, 0);

            stack.AttachControl();
        }

        private void Flex1(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ChangeIcon();
            double dy1 = stack.ChangeIcon();

            double dx2 = stack.ChangeIcon();
            double dy2 = stack.ChangeIcon();

            double dx3 = stack.ChangeIcon();
            double dy3 = stack.ChangeIcon();

            double dx4 = stack.ChangeIcon();
            double dy4 = stack.ChangeIcon();

            double dx5 = stack.ChangeIcon();
            double dy5 = stack.ChangeIcon();

            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

            // The last operand moves along only one axis, whichever has the larger total travel.
            // For example, sums of (300, 20) put d6 on x and y at -20. On a tie it goes to y.
            double d6 = stack.ChangeIcon();

            // Starts with the offset that would return to the starting point on both axes. The
            // chosen axis is then replaced by the final operand.
            double dx6 = -sumX;
            double dy6 = -sumY;

            //take the variable that has bigger delta
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = d6;
            }
            else
            {
                dy6 = d6;
            }

            path.GenerateMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);

            path.GenerateMenuItem(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.AttachControl();
        }

        /// <summary>
        /// The final dy cancels the first curve's vertical travel. For example, dy1=10, dy2=5 and
        /// dy5=-3 give a last dy of -12, so the flex ends at its starting height.
        /// </summary>
        private void HorizontalFlex1(ActionConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ChangeIcon();
            double dy1 = stack.ChangeIcon();

            double dx2 = stack.ChangeIcon();
            double dy2 = stack.ChangeIcon();
            double dx3 = stack.ChangeIcon();
            double dx4 = stack.ChangeIcon();

            double dx5 = stack.ChangeIcon();
            double dy5 = stack.ChangeIcon();
            double dx6 = stack.ChangeIcon();

            path.GenerateMenuItem(dx1, dy1, dx2, dy2, dx3, 0);
            path.GenerateMenuItem(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.AttachControl();
        }

        /// <summary>
        /// Both closepath and endchar only close the current path contour. Neither clears the
        /// operand stack.
        /// </summary>
        private void ClosePath(ActionConverter stack, ExtensibleGraphicPath path)
        {
            path.BatchBuildActivator();
        }

        private void EndChar(ActionConverter stack, ExtensibleGraphicPath path)
        {
            path.BatchBuildActivator();
        }

        /// <summary>
        /// Draws the base character, passes the accent offset to the path with BatchBuildProcess,
        /// then draws the accent. Both are drawn into the same path with the shared stacks. When
        /// either component string is missing, nothing is drawn.
        /// </summary>
        private void StandardEncodingAccent(ActionConverter operandStack, ActionConverter otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            this.accentDepth++;
            // Stops composing once eight nested accent calls are active, which bounds recursion
            // through accents that refer to each other.
            if (this.accentDepth >= 8)
            {
                return;
            }

            byte[] accentCharString;
            byte[] baseCharString;
            double accentX;
            double accentY;

            ReadAccentArguments(operandStack, out accentCharString, out baseCharString, out accentX, out accentY);

            if (accentCharString != null)
            {
                if (baseCharString != null)
                {
                    Execute(baseCharString, 0, operandStack, otherSubrStack, path, subroutines);
                    path.BatchBuildProcess(accentX, accentY);
                    Execute(accentCharString, 0, operandStack, otherSubrStack, path, subroutines);
                }
            }

            this.accentDepth--;
        }

        private void ReadAccentArguments(ActionConverter stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;

            accentY = accentX = 0;

            accentCharString = baseCharString = null;

            // Needs at least four operands. Leading extras are dropped until four remain, and
            // those are read as accent x, accent y, base code and accent code, in that order.
            if (stack.RemoveProject >= 4)
            {
                while (stack.RemoveProject >= 5)
                {
                    stack.ChangeIcon();
                }

                accentX = stack.ChangeIcon();
                accentY = stack.ChangeIcon();

                // The codes are truncated to int before being looked up through DeployOptions.
                baseCode = (int) stack.ChangeIcon();
                accentCode = (int) stack.ChangeIcon();

                baseCharString = this.font.DeployOptions(baseCode);
                accentCharString = this.font.DeployOptions(accentCode);
            }
        }

        private void Return()
        {
        }

        /// <summary>
        /// Skips a subroutine that is already active on the call chain, so a subroutine that calls
        /// itself, directly or through others, returns at once instead of looping. Its index is
        /// removed afterwards, so later calls in sequence still run it.
        /// </summary>
        private void CallSubroutine(int level, ActionConverter operandStack,
            ActionConverter otherSubrStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            int index = (int)operandStack.EnableComponent();

            if (subroutines.ContainsKey(index))
            {
                return;
            }

            subroutines[index] = index;

            // A missing subroutine is not an error: the index is still released and decoding
            // continues after the call.
            byte[] subroutine = this.font.SplitTemplate(index);

            if (subroutine != null)
            {
                Execute(subroutine, level, operandStack, otherSubrStack, path, subroutines);
            }

            bool removed = subroutines.Remove(index);
        }

        private void CallOtherSubroutine(ActionConverter operandStack, ActionConverter otherSubrStack, ExtensibleGraphicPath path)
        {
            // Pops the other-subroutine number, then pops and drops one more operand before the
            // numbered arguments are read.
            int operatorNumber = (int)operandStack.EnableComponent();
            operandStack.EnableComponent();

            switch (operatorNumber)
            {
                case 0:
                    int endCapStyle = (int)operandStack.EnableComponent();
                    int joinStyle = (int)operandStack.EnableComponent();
                    double strokeingWidth = operandStack.EnableComponent();

                    // With all seven flex offsets gathered, the first curve's first offset is the
                    // sum of stored offsets 0 and 1. Offsets 2 to 6 are used as stored, giving two
                    // curves.
                    if (flexPointCount == 7)
                    {
                        double v1x = flexPoints[0].X;
                        double v1y = flexPoints[0].Y;
                        double v2x = v1x + flexPoints[1].X;
                        double v2y = v1y + flexPoints[1].Y;
                        double v3x = flexPoints[2].X;
                        double v3y = flexPoints[2].Y;
                        double v4x = flexPoints[3].X;
                        double v4y = flexPoints[3].Y;
                        path.GenerateMenuItem(v2x, v2y, v3x, v3y, v4x, v4y);
                        v2x = flexPoints[4].X;
                        v2y = flexPoints[4].Y;
                        v3x = flexPoints[5].X;
                        v3y = flexPoints[5].Y;
                        v4x = flexPoints[6].X;
                        v4y = flexPoints[6].Y;
                        path.GenerateMenuItem(v2x, v2y, v3x, v3y, v4x, v4y);
                    }

                    inFlex = false;
                    flexPointCount = 0;

                    // These values are left for PopOtherSubroutineResult to move back to the
                    // operand stack.
                    otherSubrStack.ShowAssembly(endCapStyle);
                    otherSubrStack.ShowAssembly(joinStyle);
                    break;

                case 1:
                    inFlex = true;
                    flexPointCount = 0;
                    break;

                case 2:
                    flexPointCount++;
                    break;

                case 3:
                    otherSubrStack.ShowAssembly(3);
                    break;
            }
        }

        private void PopOtherSubroutineResult(ActionConverter operandStack, ActionConverter otherSubrStack)
        {
            // Moves one result from the other-subroutine stack to the operand stack, and pushes 0
            // when none is left, so a pop always yields one value.
            if (otherSubrStack.RemoveProject > 0)
            {
                double result = otherSubrStack.EnableComponent();
                operandStack.ShowAssembly(result);
            }
            else
            {
                operandStack.ShowAssembly(0);
            }
        }

        /// <summary>
        /// Pushes 1 only when both popped values are non-zero, otherwise 0.
        /// </summary>
        private void And(ActionConverter stack)
        {
            double first = stack.EnableComponent();

            if (stack.EnableComponent() != 0)
            {
                if (first != 0)
                {
                    stack.ShowAssembly(1);
                }
                else
                {
                    stack.ShowAssembly(0);
                }
                return;
            }
            stack.ShowAssembly(0);
        }

        private void Or(ActionConverter stack)
        {
            double first = stack.EnableComponent();

            if (stack.EnableComponent() != 0 || first != 0)
            {
                stack.ShowAssembly(1);
            }
            else
            {
                stack.ShowAssembly(0);
            }
        }

        private void Not(ActionConverter stack)
        {
            if (stack.EnableComponent() != 0)
            {
                stack.ShowAssembly(0);
            }
            else
            {
                stack.ShowAssembly(1);
            }
        }

        private void Equal(ActionConverter stack)
        {
            double first = stack.EnableComponent();

            if (stack.EnableComponent() == first)
            {
                stack.ShowAssembly(1);
            }
            else
            {
                stack.ShowAssembly(0);
            }
        }

        /// <summary>
        /// Pops four values and pushes s1 when v1 &lt;= v2, otherwise s2. For example, with v1=2
        /// and v2=5, s1 is kept.
        /// </summary>
        private void IfElse(ActionConverter stack)
        {
            double v2 = stack.EnableComponent();

            double v1 = stack.EnableComponent();

            double s2 = stack.EnableComponent();
            double s1 = stack.EnableComponent();

            if (v1 <= v2)
            {
                stack.ShowAssembly(s1);
            }
            else
            {
                stack.ShowAssembly(s2);
            }
        }

        private void Put(ActionConverter stack)
        {
            int index = (int)stack.EnableComponent();

            double value = stack.EnableComponent();

            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one value shorter.
        /// </summary>
        private void Get(ActionConverter stack)
        {
            int index = (int)stack.EnableComponent();

            if (index >= 0 && index < transientArray.Length)
            {
                stack.ShowAssembly(transientArray[index]);
            }
        }

        private void Abs(ActionConverter stack)
        {
            double value = stack.EnableComponent();
            stack.ShowAssembly(Math.Abs(value));
        }

        private void Add(ActionConverter stack)
        {
            double num2 = stack.EnableComponent();
            double num1 = stack.EnableComponent();

            stack.ShowAssembly(num1 + num2);
        }

        private void Subtract(ActionConverter stack)
        {
            double num2 = stack.EnableComponent();
            double num1 = stack.EnableComponent();

            stack.ShowAssembly(num1 - num2);
        }

        private void Divide(ActionConverter stack)
        {
            double num2 = stack.EnableComponent();
            double num1 = stack.EnableComponent();

            // Division by zero pushes 0 instead of infinity or NaN.
            if (num2 == 0)
            {
                stack.ShowAssembly(0);
                return;
            }

            stack.ShowAssembly(num1 / num2);
        }

        private void Negate(ActionConverter stack)
        {
            double value = stack.EnableComponent();

            stack.ShowAssembly(-value);
        }

        private void RandomValue(ActionConverter stack)
        {
            // A zero draw is replaced by 1, so the pushed value is greater than 0 and at most 1.
            double drand = (float)new Random().NextDouble();

            if (drand == 0)
            {
                drand = 1;
            }

            stack.ShowAssembly(drand);
        }

        private void Multiply(ActionConverter stack)
        {
            double num2 = stack.EnableComponent();
            double num1 = stack.EnableComponent();

            stack.ShowAssembly(num1 * num2);
        }

        private void Sqrt(ActionConverter stack)
        {
            double value = stack.EnableComponent();

            // Negative input is clamped to 0 before the square root, and the result is narrowed to
            // float precision.
            if (value < 0)
            {
                value = 0;
            }

            stack.ShowAssembly((float)Math.Sqrt(value));
        }

        private void Drop(ActionConverter stack)
        {
            stack.EnableComponent();
        }

        private void Exchange(ActionConverter stack)
        {
            double num2 = stack.EnableComponent();
            double num1 = stack.EnableComponent();

            stack.ShowAssembly(num2);
            stack.ShowAssembly(num1);
        }

        private void Index(ActionConverter stack)
        {
            int index = (int)stack.EnableComponent();

            // Counts from the top of the stack after the index is popped. An out-of-range index
            // falls back to 0 and copies the top value. For example, with a,b,c left, index 2
            // pushes a.
            if (index < 0 || index >= stack.RemoveProject)
            {
                index = 0;
            }

            stack.ShowAssembly(stack[stack.RemoveProject - index - 1]);
        }

        private void Roll(ActionConverter stack)
        {
            int shift = (int)stack.EnableComponent();
            int count = (int)stack.EnableComponent();

            // A count of zero or less leaves the stack unchanged. Otherwise the count and shift go
            // to HideView.
            if (count <= 0)
            {
                return;
            }

            stack.HideView(count, shift);
        }

        private void Duplicate(ActionConverter stack)
        {
            stack.ShowAssembly(stack.BatchBuildActivator());
        }
    }

    #pragma warning restore 1591
}
