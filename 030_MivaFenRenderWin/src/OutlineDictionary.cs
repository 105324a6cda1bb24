/*
 * Interprets a charstring program in the Type 1 byte encoding for one glyph and turns it into an
 * outline path. EnableEmulator fetches the glyph's bytes from the PaneInvoker, resets per-glyph
 * state and runs Execute. Execute decodes number bytes onto an operand stack and sends each
 * operator to a handler that reads that stack and calls the path. Subroutine calls and accent
 * composition reenter Execute with the same two stacks, path and call set, so the flex fields and
 * accent counter are shared by the whole glyph and must be reset before each one. Stem hints are
 * read and discarded.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
   internal class OutlineDictionary
   {
      /// <summary>
      /// Subroutine indexes currently on the call chain. CallSubroutine marks an index before
      /// running it and unmarks it afterwards, so a subroutine that reaches itself again, directly
      /// or indirectly, is skipped instead of recursing without end.
      /// </summary>
      private Dictionary<int, int> activeSubroutines;

      /// <summary>
      /// Nesting counter for StandardAccent, reset to 0 for each glyph in EnableEmulator.
      /// </summary>
      private int accentDepth = 0;

      private byte[] buffer;

      private PaneInvoker fontProgram;

      /// <summary>
      /// Sixty-four slots written by Put and read by Get. Indexes outside 0..63 are ignored.
      /// </summary>
      private double[] transientArray;

      /// <summary>
      /// While true, the move handlers record points into flexPoints instead of moving.
      /// Other-subroutine 1 sets it and other-subroutine 0 clears it.
      /// </summary>
      private bool flexActive;

      private PdfPoint[] flexPoints;

      /// <summary>
      /// Slot of flexPoints that the next flex move fills. Only other-subroutine 2 advances it, and
      /// the two flex curves are drawn only when it equals 7.
      /// </summary>
      private int flexIndex;

      internal OutlineDictionary(PaneInvoker fontProgram)
      {
         this.fontProgram = fontProgram;
         buffer = new byte[32];
         transientArray = new double[64];
         flexPoints = new PdfPoint[7];
         activeSubroutines = new Dictionary<int, int>();
      }

      /// <summary>
      /// Codes of 256 and above, and codes with no charstring, return an empty GlyphDefinition
      /// without touching the path.
      /// </summary>
      internal GlyphDefinition EnableEmulator(int glyphCode, ExtensibleGraphicPath path)
      {
         GlyphDefinition result = new GlyphDefinition();
         if (glyphCode < 256)
         {
            byte[] charString = fontProgram.ExitDisk(glyphCode);
            if (charString != null)
            {
               // Per-glyph state is reset here because a previous glyph may have left a subroutine
               // marked, the accent counter raised or flex mode on.
               activeSubroutines.Clear();
               accentDepth = 0;
               flexActive = false;
               flexIndex = 0;
               path.EnableWindow();
               PageInfo operandStack = new PageInfo();
               PageInfo otherStack = new PageInfo();
               Execute(charString, 0, operandStack, otherStack, path, activeSubroutines);
               // Charstring coordinates are divided by UncheckSelection on both axes; with 1000, a
               // point at 500 becomes 0.5.
               PdfMatrix scale = new PdfMatrix(1.0 / fontProgram.UncheckSelection, 0.0, 0.0, 1.0 / fontProgram.UncheckSelection, 0.0, 0.0);
               path.EnableEmulator(scale);
               result.DeleteControl.Add(path.FindProcess());
            }
         }
         return result;
      }

      /// <summary>
      /// Walks the bytes once, treating values 32 and up as numbers pushed with ViewForm and lower
      /// values (plus 255) as operators or prefixes. level passes unchanged into subroutines. When
      /// a multi-byte number or escape is cut off by the end of the buffer, the operand stack is
      /// cleared with CloseTextFile instead of reading past the end.
      /// </summary>
      private void Execute(byte[] code, int level, PageInfo stack, PageInfo otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeCalls)
      {
         bool newContour = true;
         int op = 0;
         double value = 0.0;
         for (int i = 0; i < code.Length; i++)
         {
            op = code[i];
            if (op >= 32 && op <= 246)
            {
               // Single-byte number: byte 139 gives 0, 32 gives -107 and 246 gives 107.
               value = op - 139;
               stack.ViewForm(value);
            }
            else if (op >= 247 && op <= 250)
            {
               if (i + 1 < code.Length)
               {
                  int next = code[++i];
                  // Two-byte positive number: 247 followed by 0 gives 108, and 250 followed by 255
                  // gives 3*256+255+108 = 1131.
                  value = (op - 247) * 256 + next + 108;
                  stack.ViewForm(value);
               }
               else
               {
                  stack.CloseTextFile();
               }
            }
            else if (op >= 251 && op <= 254)
            {
               if (i + 1 < code.Length)
               {
                  int next = code[++i];
                  // Negative mirror of the range above: 251 followed by 0 gives -108, and 254
                  // followed by 255 gives -1131.
                  value = -(op - 251) * 256 - next - 108;
                  stack.ViewForm(value);
               }
               else
               {
                  stack.CloseTextFile();
               }
            }
            else
            {
               switch (op)
               {
               case 255:
                  if (i + 4 < code.Length)
                  {
                     // Four-byte big-endian integer. Shifting the first byte into the top of an
                     // int makes a lead byte of 128 or more produce a negative value, so the
                     // result reads as a signed 32-bit number.
                     value = (code[i + 1] << 24) + (code[i + 2] << 16) + (code[i + 3] << 8) + code[i + 4];
                     stack.ViewForm(value);
                     i += 4;
                  }
                  else
                  {
                     stack.CloseTextFile();
                  }
                  break;
               case 28:
                  if (i + 2 < code.Length)
                  {
                     // The cast to short sign-extends the two bytes, so bytes 255 and 254 give -2.
                     value = (short)((code[i + 1] << 8) + code[i + 2]);
                     stack.ViewForm(value);
                     i += 2;
                  }
                  else
                  {
                     stack.CloseTextFile();
                  }
                  break;
               case 1:
                  HorizontalStem(stack);
                  break;
               case 3:
                  VerticalStem(stack);
                  break;
               case 4:
                  VerticalMoveTo(stack, path, ref newContour);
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
                  CallSubroutine(level, stack, otherStack, path, activeCalls);
                  break;
               case 11:
                  Return();
                  break;
               // Escape operator: the following byte selects the handler. Subcodes not listed are
               // consumed with the stack left as is.
               case 12:
                  if (i + 1 < code.Length)
                  {
                     switch (code[++i])
                     {
                     case 1:
                        VerticalStem3(stack);
                        break;
                     case 2:
                        HorizontalStem3(stack);
                        break;
                     case 6:
                        StandardAccent(stack, otherStack, path, activeCalls);
                        break;
                     case 7:
                        SideBearingWidth(stack, path);
                        break;
                     case 12:
                        Divide(stack);
                        break;
                     case 16:
                        CallOtherSubroutine(stack, otherStack, path);
                        break;
                     case 17:
                        PopOther(stack, otherStack);
                        break;
                     case 33:
                        SetCurrentPoint(stack, path);
                        break;
                     }
                  }
                  else
                  {
                     stack.CloseTextFile();
                  }
                  break;
               case 13:
                  HorizontalSideBearingWidth(stack, path);
                  break;
               case 14:
                  EndChar(stack, path);
                  break;
               case 18:
                  HorizontalStem(stack);
                  break;
               case 21:
                  RelativeMoveTo(stack, path, ref newContour);
                  break;
               case 22:
                  HorizontalMoveTo(stack, path, ref newContour);
                  break;
               case 30:
                  VerticalHorizontalCurveTo(stack, path);
                  break;
               case 31:
                  HorizontalVerticalCurveTo(stack, path);
                  break;
               // Operators with no handler are consumed with no effect on either stack or the
               // path.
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
               }
            }
         }
      }

      /// <summary>
      /// Hints are not applied to the outline: the two operands are read and the whole operand
      /// stack is cleared.
      /// </summary>
      private void HorizontalStem(PageInfo stack)
      {
         double dy = stack.Allocate();
         double y = stack.Allocate();
         stack.CloseTextFile();
      }

      /// <summary>
      /// Three-stem form: six values are read, then the stack is cleared, as in HorizontalStem.
      /// </summary>
      private void HorizontalStem3(PageInfo stack)
      {
         double dy3 = stack.Allocate();
         double y3 = stack.Allocate();
         double dy2 = stack.Allocate();
         double y2 = stack.Allocate();
         double dy1 = stack.Allocate();
         double y1 = stack.Allocate();
         stack.CloseTextFile();
      }

      private void VerticalStem(PageInfo stack)
      {
         double dx = stack.Allocate();
         double x = stack.Allocate();
         stack.CloseTextFile();
      }

      private void VerticalStem3(PageInfo stack)
      {
         double dx3 = stack.Allocate();
         double x3 = stack.Allocate();
         double dx2 = stack.Allocate();
         double x2 = stack.Allocate();
         double dx1 = stack.Allocate();
         double x1 = stack.Allocate();
         stack.CloseTextFile();
      }

      /// <summary>
      /// Leftover operands before the mask count as an implicit vertical stem. The result is the
      /// number of mask bytes for hintCount hints, one bit each rounded up to whole bytes: 9 hints
      /// give (9-1)/8+1 = 2.
      /// </summary>
      private int HintMask(PageInfo stack, ref int hintCount, ref bool newContour)
      {
         int result = 0;
         if (stack.FormatGroup > 0)
         {
            VerticalStem(stack);
         }
         if (hintCount > 0)
         {
            result = (hintCount - 1) / 8 + 1;
         }
         stack.CloseTextFile();
         return result;
      }

      /// <summary>
      /// Same byte count as HintMask; for example, 8 hints give 1 byte.
      /// </summary>
      private int CounterMask(PageInfo stack, ref int hintCount, ref bool newContour)
      {
         int result = 0;
         if (stack.FormatGroup > 0)
         {
            VerticalStem(stack);
         }
         if (hintCount > 0)
         {
            result = (hintCount - 1) / 8 + 1;
         }
         stack.CloseTextFile();
         return result;
      }

      /// <summary>
      /// Both coordinates are read and discarded, so the path's current point does not change.
      /// </summary>
      private void SetCurrentPoint(PageInfo stack, ExtensibleGraphicPath path)
      {
         double y = stack.Allocate();
         double x = stack.Allocate();
         stack.CloseTextFile();
      }

      /// <summary>
      /// The width is read but not passed on. Only the side bearing reaches the path, as the start
      /// point (sideBearing, 0) through AddDomain.
      /// </summary>
      private void HorizontalSideBearingWidth(PageInfo stack, ExtensibleGraphicPath path)
      {
         double width = stack.Allocate();
         double sideBearing = stack.Allocate();
         path.AddDomain(sideBearing, 0.0);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Four operands: the x and y side bearings go to AddDomain, and both width components are
      /// dropped.
      /// </summary>
      private void SideBearingWidth(PageInfo stack, ExtensibleGraphicPath path)
      {
         double widthY = stack.Allocate();
         double widthX = stack.Allocate();
         double sideBearingY = stack.Allocate();
         double sideBearingX = stack.Allocate();
         path.AddDomain(sideBearingX, sideBearingY);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Inside a flex sequence the move is not drawn. It is stored in flexPoints at flexIndex for
      /// CallOtherSubroutine case 0 to turn into curves. An index outside 0..6 falls back to an
      /// ordinary relative move through EnableDevice.
      /// </summary>
      private void RelativeMoveTo(PageInfo stack, ExtensibleGraphicPath path, ref bool newContour)
      {
         double dy = stack.Allocate();
         double dx = stack.Allocate();
         if (flexActive)
         {
            if (flexIndex < 0 || flexIndex >= 7)
            {
               path.EnableDevice(dx, dy);
            }
            else
            {
               flexPoints[flexIndex] = new PdfPoint();
               flexPoints[flexIndex].X = dx;
               flexPoints[flexIndex].Y = dy;
            }
         }
         else
         {
            path.EnableDevice(dx, dy);
         }
         stack.CloseTextFile();
      }

      /// <summary>
      /// Same flex handling as RelativeMoveTo, with the y delta fixed at 0.
      /// </summary>
      private void HorizontalMoveTo(PageInfo stack, ExtensibleGraphicPath path, ref bool newContour)
      {
         double dx = stack.Allocate();
         if (flexActive)
         {
            if (flexIndex < 0 || flexIndex >= 7)
            {
               path.EnableDevice(dx, 0.0);
            }
            else
            {
               flexPoints[flexIndex] = new PdfPoint();
               flexPoints[flexIndex].X = (float)dx;
               flexPoints[flexIndex].Y = 0.0;
            }
         }
         else
         {
            path.EnableDevice(dx, 0.0);
         }
         stack.CloseTextFile();
      }

      /// <summary>
      /// Same flex handling as RelativeMoveTo, with the x delta fixed at 0.
      /// </summary>
      private void VerticalMoveTo(PageInfo stack, ExtensibleGraphicPath path, ref bool newContour)
      {
         double dy = stack.Allocate();
         if (flexActive)
         {
            if (flexIndex < 0 || flexIndex >= 7)
            {
               path.EnableDevice(0.0, dy);
            }
            else
            {
               flexPoints[flexIndex] = new PdfPoint();
               flexPoints[flexIndex].X = 0.0;
               flexPoints[flexIndex].Y = dy;
            }
         }
         else
         {
            path.EnableDevice(0.0, dy);
         }
         stack.CloseTextFile();
      }

      /// <summary>
      /// dy is read before dx, so the later-pushed operand is the y delta.
      /// </summary>
      private void RelativeLineTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dy = stack.Allocate();
         double dx = stack.Allocate();
         path.DeployTextFile(dx, dy);
         stack.CloseTextFile();
      }

      private void HorizontalLineTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx = stack.Allocate();
         path.DeployTextFile(dx, 0.0);
         stack.CloseTextFile();
      }

      private void VerticalLineTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dy = stack.Allocate();
         path.DeployTextFile(0.0, dy);
      }

      /// <summary>
      /// Six operands are read from the last to the first, so dy3 comes out first and JoinForm
      /// still receives them in dx1..dy3 order.
      /// </summary>
      private void RelativeCurveTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dy3 = stack.Allocate();
         double dx3 = stack.Allocate();
         double dy2 = stack.Allocate();
         double dx2 = stack.Allocate();
         double dy1 = stack.Allocate();
         double dx1 = stack.Allocate();
         path.JoinForm(dx1, dy1, dx2, dy2, dx3, dy3);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Reads values from the front with EnableEmulator. While eight or more remain it draws a
      /// six-value curve, and the last two make the closing line. For example, 14 values give two
      /// curves and one line, and 8 values give one curve and one line.
      /// </summary>
      private void RelativeCurveLine(PageInfo stack, ExtensibleGraphicPath path)
      {
         while (stack.FormatGroup >= 8)
         {
            double dx1 = stack.EnableEmulator();
            double dy1 = stack.EnableEmulator();
            double dx2 = stack.EnableEmulator();
            double dy2 = stack.EnableEmulator();
            double dx3 = stack.EnableEmulator();
            double dy3 = stack.EnableEmulator();
            path.JoinForm(dx1, dy1, dx2, dy2, dx3, dy3);
         }
         double dx = stack.EnableEmulator();
         double dy = stack.EnableEmulator();
         path.DeployTextFile(dx, dy);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Reverse layout: while eight or more remain it draws a two-value line, and the last six
      /// form one curve. For example, 10 values give two lines and then a curve.
      /// </summary>
      private void RelativeLineCurve(PageInfo stack, ExtensibleGraphicPath path)
      {
         while (stack.FormatGroup >= 8)
         {
            double dx = stack.EnableEmulator();
            double dy = stack.EnableEmulator();
            path.DeployTextFile(dx, dy);
         }
         double dx1 = stack.EnableEmulator();
         double dy1 = stack.EnableEmulator();
         double dx2 = stack.EnableEmulator();
         double dy2 = stack.EnableEmulator();
         double dx3 = stack.EnableEmulator();
         double dy3 = stack.EnableEmulator();
         path.JoinForm(dx1, dy1, dx2, dy2, dx3, dy3);
         stack.CloseTextFile();
      }

      /// <summary>
      /// An odd count means a leading dx1 that applies only to the first curve and is reset to 0
      /// after it. Each curve then takes four values with its end x delta fixed at 0. For example,
      /// 5 values give dx1 and one curve.
      /// </summary>
      private void VerticalVerticalCurveTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx1 = 0.0;
         if (stack.FormatGroup % 2 == 1)
         {
            dx1 = stack.EnableEmulator();
         }
         while (stack.FormatGroup >= 4)
         {
            double dy1 = stack.EnableEmulator();
            double dx2 = stack.EnableEmulator();
            double dy2 = stack.EnableEmulator();
            double dy3 = stack.EnableEmulator();
            path.JoinForm(dx1, dy1, dx2, dy2, 0.0, dy3);
            dx1 = 0.0;
         }
         stack.CloseTextFile();
      }

      /// <summary>
      /// An odd count supplies a leading dy1 for the first curve only. Every curve takes four
      /// values and ends with a y delta of 0.
      /// </summary>
      private void HorizontalHorizontalCurveTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dy1 = 0.0;
         if (stack.FormatGroup % 2 == 1)
         {
            dy1 = stack.EnableEmulator();
         }
         while (stack.FormatGroup >= 4)
         {
            double dx1 = stack.EnableEmulator();
            double dx2 = stack.EnableEmulator();
            double dy2 = stack.EnableEmulator();
            double dx3 = stack.EnableEmulator();
            path.JoinForm(dx1, dy1, dx2, dy2, dx3, 0.0);
            dy1 = 0.0;
         }
         stack.CloseTextFile();
      }

      /// <summary>
      /// Curve that starts vertical and ends horizontal: dx1 and dy3 are fixed at 0.
      /// </summary>
      private void VerticalHorizontalCurveTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx3 = stack.Allocate();
         double dy2 = stack.Allocate();
         double dx2 = stack.Allocate();
         double dy1 = stack.Allocate();
         path.JoinForm(0.0, dy1, dx2, dy2, dx3, 0.0);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Curve that starts horizontal and ends vertical: dy1 and dx3 are fixed at 0.
      /// </summary>
      private void HorizontalVerticalCurveTo(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dy3 = stack.Allocate();
         double dy2 = stack.Allocate();
         double dx2 = stack.Allocate();
         double dx1 = stack.Allocate();
         path.JoinForm(dx1, 0.0, dx2, dy2, 0.0, dy3);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Twelve values read from the front become two consecutive relative curves.
      /// </summary>
      private void Flex(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx1 = stack.EnableEmulator();
         double dy1 = stack.EnableEmulator();
         double dx2 = stack.EnableEmulator();
         double dy2 = stack.EnableEmulator();
         double dx3 = stack.EnableEmulator();
         double dy3 = stack.EnableEmulator();
         path.JoinForm(dx1, dy1, dx2, dy2, dx3, dy3);
         double dx4 = stack.EnableEmulator();
         double dy4 = stack.EnableEmulator();
         double dx5 = stack.EnableEmulator();
         double dy5 = stack.EnableEmulator();
         double dx6 = stack.EnableEmulator();
         double dy6 = stack.EnableEmulator();
         path.JoinForm(dx4, dy4, dx5, dy5, dx6, dy6);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Seven values: only the second control point of the first curve has a y delta, and every
      /// other y delta is 0.
      /// </summary>
      private void HorizontalFlex(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx1 = stack.EnableEmulator();
         double dx2 = stack.EnableEmulator();
         double dy2 = stack.EnableEmulator();
         double dx3 = stack.EnableEmulator();
         double dx4 = stack.EnableEmulator();
         double dx5 = stack.EnableEmulator();
         double dx6 = stack.EnableEmulator();
         path.JoinForm(dx1, 0.0, dx2, dy2, dx3, 0.0);
         path.JoinForm(dx4, 0.0, dx5, 0.0, dx6, 0.0);
         stack.CloseTextFile();
      }

      /// <summary>
      /// The final value is the last end delta on whichever axis the first five points moved
      /// further along. With sumX 50 and sumY 3 it becomes dx6 and dy6 stays 0. Ties go to y.
      /// </summary>
      private void Flex1(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx1 = stack.EnableEmulator();
         double dy1 = stack.EnableEmulator();
         double dx2 = stack.EnableEmulator();
         double dy2 = stack.EnableEmulator();
         double dx3 = stack.EnableEmulator();
         double dy3 = stack.EnableEmulator();
         double dx4 = stack.EnableEmulator();
         double dy4 = stack.EnableEmulator();
         double dx5 = stack.EnableEmulator();
         double dy5 = stack.EnableEmulator();
         double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
         double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
         double last = stack.EnableEmulator();
         double dx6 = 0.0;
         double dy6 = 0.0;
         if (Math.Abs(sumX) > Math.Abs(sumY))
         {
            dx6 = last;
         }
         else
         {
            dy6 = last;
         }
         path.JoinForm(dx1, dy1, dx2, dy2, dx3, dy3);
         path.JoinForm(dx4, dy4, dx5, dy5, dx6, dy6);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Nine values: the first curve's end point and the second curve's first control point and
      /// end point have no y delta.
      /// </summary>
      private void HorizontalFlex1(PageInfo stack, ExtensibleGraphicPath path)
      {
         double dx1 = stack.EnableEmulator();
         double dy1 = stack.EnableEmulator();
         double dx2 = stack.EnableEmulator();
         double dy2 = stack.EnableEmulator();
         double dx3 = stack.EnableEmulator();
         double dx4 = stack.EnableEmulator();
         double dx5 = stack.EnableEmulator();
         double dy5 = stack.EnableEmulator();
         double dx6 = stack.EnableEmulator();
         path.JoinForm(dx1, dy1, dx2, dy2, dx3, 0.0);
         path.JoinForm(dx4, 0.0, dx5, dy5, dx6, 0.0);
         stack.CloseTextFile();
      }

      /// <summary>
      /// Closepath and endchar both reach path.SearchContext and leave the operand stack untouched.
      /// </summary>
      private void ClosePath(PageInfo stack, ExtensibleGraphicPath path)
      {
         path.SearchContext();
      }

      private void EndChar(PageInfo stack, ExtensibleGraphicPath path)
      {
         path.SearchContext();
      }

      /// <summary>
      /// Composes an accented glyph. It draws the base charstring, offsets the path by (accentX,
      /// accentY) through UpdateTreeNode, then draws the accent, reentering Execute at level 0 with
      /// the same stacks and call set. The counter rises on entry, and once it reaches 8 the call
      /// draws nothing, which stops accents that lead back to themselves.
      /// </summary>
      private void StandardAccent(PageInfo stack, PageInfo otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeCalls)
      {
         accentDepth++;
         if (accentDepth >= 8)
         {
            return;
         }
         ReadAccentArguments(stack, out byte[] accentCode, out byte[] baseCode, out double accentX, out double accentY);
         // If either character code has no charstring, neither part is drawn.
         if (accentCode != null && baseCode != null)
         {
            Execute(baseCode, 0, stack, otherStack, path, activeCalls);
            path.UpdateTreeNode(accentX, accentY);
            Execute(accentCode, 0, stack, otherStack, path, activeCalls);
         }
         accentDepth--;
      }

      /// <summary>
      /// Needs at least four values. With fewer, both codes stay null and StandardAccent skips
      /// drawing. Values beyond four are discarded from the front, so a five-value list loses its
      /// first entry and leaves accentX, accentY, the base code and the accent code. RebuildProject
      /// turns each code into its charstring.
      /// </summary>
      private void ReadAccentArguments(PageInfo stack, out byte[] accentCode, out byte[] baseCode, out double accentX, out double accentY)
      {
         int accentChar = 0;
         int baseChar = 0;
         accentX = (accentY = 0.0);
         accentCode = (baseCode = null);
         if (stack.FormatGroup >= 4)
         {
            while (stack.FormatGroup >= 5)
            {
               stack.EnableEmulator();
            }
            accentX = stack.EnableEmulator();
            accentY = stack.EnableEmulator();
            baseChar = (int)stack.EnableEmulator();
            accentChar = (int)stack.EnableEmulator();
            baseCode = fontProgram.RebuildProject(baseChar);
            accentCode = fontProgram.RebuildProject(accentChar);
         }
      }

      /// <summary>
      /// Nothing happens on return. Execute keeps reading any bytes after it and comes back to its
      /// caller only at the end of the buffer.
      /// </summary>
      private void Return()
      {
      }

      /// <summary>
      /// The index is consumed even when the call is skipped. An index already running on this
      /// chain is not entered again. Otherwise the subroutine runs with the same stacks and path,
      /// so its operands and drawing act as if inlined. It is unmarked afterwards, so later calls
      /// from elsewhere still run.
      /// </summary>
      private void CallSubroutine(int level, PageInfo stack, PageInfo otherStack, ExtensibleGraphicPath path, Dictionary<int, int> activeCalls)
      {
         int index = (int)stack.Allocate();
         if (!activeCalls.ContainsKey(index))
         {
            activeCalls[index] = index;
            byte[] subroutine = fontProgram.LoadDrive(index);
            if (subroutine != null)
            {
               Execute(subroutine, level, stack, otherStack, path, activeCalls);
            }
            activeCalls.Remove(index);
         }
      }

      /// <summary>
      /// Reads the subroutine number and then the argument count, and acts on numbers 0 to 3. Any
      /// other number has no further effect.
      /// </summary>
      private void CallOtherSubroutine(PageInfo stack, PageInfo otherStack, ExtensibleGraphicPath path)
      {
         int subroutine = (int)stack.Allocate();
         double argumentCount = stack.Allocate();
         switch (subroutine)
         {
         // Ends a flex sequence by reading three more values and, only if all seven points were
         // gathered, drawing them as two curves. The first control point adds point 0 as a
         // reference, so point 0 at (10,0) and point 1 at (5,2) give (15,2). Flex mode is then
         // cleared, and first and second are pushed on otherStack for PopOther to return.
         case 0:
         {
            int first = (int)stack.Allocate();
            int second = (int)stack.Allocate();
            double flexHeight = stack.Allocate();
            if (flexIndex == 7)
            {
               double referenceX = flexPoints[0].X;
               double referenceY = flexPoints[0].Y;
               double x1 = referenceX + flexPoints[1].X;
               double y1 = referenceY + flexPoints[1].Y;
               double x2 = flexPoints[2].X;
               double y2 = flexPoints[2].Y;
               double x3 = flexPoints[3].X;
               double y3 = flexPoints[3].Y;
               path.JoinForm(x1, y1, x2, y2, x3, y3);
               x1 = flexPoints[4].X;
               y1 = flexPoints[4].Y;
               x2 = flexPoints[5].X;
               y2 = flexPoints[5].Y;
               x3 = flexPoints[6].X;
               y3 = flexPoints[6].Y;
               path.JoinForm(x1, y1, x2, y2, x3, y3);
            }
            flexActive = false;
            flexIndex = 0;
            otherStack.ViewForm(first);
            otherStack.ViewForm(second);
            break;
         }
         // Starts gathering flex points at slot 0.
         case 1:
            flexActive = true;
            flexIndex = 0;
            break;
         // Moves to the next flex slot, which the following move fills.
         case 2:
            flexIndex++;
            break;
         // Pushes 3 for the next PopOther to hand back.
         case 3:
            otherStack.ViewForm(3.0);
            break;
         }
      }

      /// <summary>
      /// Moves one value from otherStack to the operand stack. When otherStack is empty it pushes
      /// 0, so the code that follows still finds an operand.
      /// </summary>
      private void PopOther(PageInfo stack, PageInfo otherStack)
      {
         if (otherStack.FormatGroup > 0)
         {
            double value = otherStack.Allocate();
            stack.ViewForm(value);
         }
         else
         {
            stack.ViewForm(0.0);
         }
      }

      /// <summary>
      /// Results are pushed as 1.0 or 0.0, and any nonzero operand counts as true.
      /// </summary>
      private void And(PageInfo stack)
      {
         double first = stack.Allocate();
         double second = stack.Allocate();
         if (second != 0.0 && first != 0.0)
         {
            stack.ViewForm(1.0);
         }
         else
         {
            stack.ViewForm(0.0);
         }
      }

      private void Or(PageInfo stack)
      {
         double first = stack.Allocate();
         double second = stack.Allocate();
         if (second != 0.0 || first != 0.0)
         {
            stack.ViewForm(1.0);
         }
         else
         {
            stack.ViewForm(0.0);
         }
      }

      private void Not(PageInfo stack)
      {
         if (stack.Allocate() != 0.0)
         {
            stack.ViewForm(0.0);
         }
         else
         {
            stack.ViewForm(1.0);
         }
      }

      /// <summary>
      /// Compares doubles exactly, so 1.0 and 1.0000001 push 0.
      /// </summary>
      private void Equal(PageInfo stack)
      {
         double first = stack.Allocate();
         double second = stack.Allocate();
         if (second == first)
         {
            stack.ViewForm(1.0);
         }
         else
         {
            stack.ViewForm(0.0);
         }
      }

      /// <summary>
      /// Pushes s1 when v1 &lt;= v2 and s2 otherwise. With s1=5, s2=7, v1=2 and v2=3 it pushes 5.
      /// </summary>
      private void IfElse(PageInfo stack)
      {
         double v2 = stack.Allocate();
         double v1 = stack.Allocate();
         double s2 = stack.Allocate();
         double s1 = stack.Allocate();
         if (v1 <= v2)
         {
            stack.ViewForm(s1);
         }
         else
         {
            stack.ViewForm(s2);
         }
      }

      /// <summary>
      /// An index outside 0..63 drops the value without storing it.
      /// </summary>
      private void Put(PageInfo stack)
      {
         int index = (int)stack.Allocate();
         double value = stack.Allocate();
         if (index >= 0 && index < transientArray.Length)
         {
            transientArray[index] = value;
         }
      }

      /// <summary>
      /// An out-of-range index pushes nothing, so the stack ends one value shorter.
      /// </summary>
      private void Get(PageInfo stack)
      {
         int index = (int)stack.Allocate();
         if (index >= 0 && index < transientArray.Length)
         {
            stack.ViewForm(transientArray[index]);
         }
      }

      private void Abs(PageInfo stack)
      {
         double value = stack.Allocate();
         stack.ViewForm(Math.Abs(value));
      }

      private void Add(PageInfo stack)
      {
         double second = stack.Allocate();
         double first = stack.Allocate();
         stack.ViewForm(first + second);
      }

      /// <summary>
      /// The second value read is the minuend: pushing 10 and then 3 leaves 7.
      /// </summary>
      private void Subtract(PageInfo stack)
      {
         double second = stack.Allocate();
         double first = stack.Allocate();
         stack.ViewForm(first - second);
      }

      /// <summary>
      /// Division by zero pushes 0 instead of infinity.
      /// </summary>
      private void Divide(PageInfo stack)
      {
         double divisor = stack.Allocate();
         double dividend = stack.Allocate();
         if (divisor == 0.0)
         {
            stack.ViewForm(0.0);
         }
         else
         {
            stack.ViewForm(dividend / divisor);
         }
      }

      private void Negate(PageInfo stack)
      {
         double value = stack.Allocate();
         stack.ViewForm(-value);
      }

      /// <summary>
      /// The value is narrowed to float and a result of 0 is replaced by 1, so the pushed number
      /// lies in (0, 1].
      /// </summary>
      private void PushRandom(PageInfo stack)
      {
         double value = (float)new Random().NextDouble();
         if (value == 0.0)
         {
            value = 1.0;
         }
         stack.ViewForm(value);
      }

      private void Multiply(PageInfo stack)
      {
         double second = stack.Allocate();
         double first = stack.Allocate();
         stack.ViewForm(first * second);
      }

      /// <summary>
      /// Negative inputs are clamped to 0, so the result is never NaN.
      /// </summary>
      private void SquareRoot(PageInfo stack)
      {
         double value = stack.Allocate();
         if (value < 0.0)
         {
            value = 0.0;
         }
         stack.ViewForm((float)Math.Sqrt(value));
      }

      private void Drop(PageInfo stack)
      {
         stack.Allocate();
      }

      /// <summary>
      /// Pushing top before below swaps the two values.
      /// </summary>
      private void Exchange(PageInfo stack)
      {
         double top = stack.Allocate();
         double below = stack.Allocate();
         stack.ViewForm(top);
         stack.ViewForm(below);
      }

      /// <summary>
      /// Copies the entry index places below the top. An index that is negative or not below the
      /// stack size becomes 0, which copies the top. With FormatGroup 3 and index 1, the value at
      /// position 1 is pushed.
      /// </summary>
      private void Index(PageInfo stack)
      {
         int index = (int)stack.Allocate();
         if (index < 0 || index >= stack.FormatGroup)
         {
            index = 0;
         }
         stack.ViewForm(stack[stack.FormatGroup - index - 1]);
      }

      /// <summary>
      /// shift is read before count, and both go to DeployDirectory. A count of 0 or less leaves
      /// the stack as it is.
      /// </summary>
      private void Roll(PageInfo stack)
      {
         int shift = (int)stack.Allocate();
         int count = (int)stack.Allocate();
         if (count > 0)
         {
            stack.DeployDirectory(count, shift);
         }
      }

      /// <summary>
      /// Pushes the value returned by SearchContext onto the stack again.
      /// </summary>
      private void Duplicate(PageInfo stack)
      {
         stack.ViewForm(stack.SearchContext());
      }
   }
}
