/*
 * Turns one glyph's charstring bytes into outline commands on an ExtensibleGraphicPath, scales the
 * path down by the font program's InsertAction, and adds the result to a GlyphDefinition. The
 * charstrings follow the Type 1 format, with a few Type 2 operators mixed in. RemoveAssistant
 * resets the shared per-glyph state: the active-subroutine set, the accent nesting level and the
 * flex fields. ExecuteCharString decodes numbers and dispatches each operator to a handler.
 * Subroutine calls and seac re-enter ExecuteCharString with the same stacks, path and subroutine
 * set. Values from callothersubr reach the operand stack only through postScriptStack and the pop
 * operator.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using Math = System.Math;

namespace MivaFen.Render.Xamarin.Android
{
  internal class DockingPaneProvider
  {
    /// <summary>
    /// Indices of subroutines currently being executed, with key equal to value; CallSubroutine
    /// uses it to refuse a call to an index that is already running, which stops endless recursion.
    /// </summary>
    private Dictionary<int, int> activeSubroutines;

    /// <summary>
    /// Depth of nested seac calls; StandardEncodingAccent does nothing once this reaches 8.
    /// </summary>
    private int accentNestingLevel;

    private byte[] expressionBuffer;

    /// <summary>
    /// Supplies every charstring: SortStream for the top-level glyph, EditContext for subroutines,
    /// OrderConnection for seac components, and InsertAction as the scale divisor.
    /// </summary>
    private ToolboxResolver fontProgram;

    /// <summary>
    /// Storage for Put and Get; indices outside 0..63 are ignored by both.
    /// </summary>
    private double[] transientArray;

    /// <summary>
    /// While true, the move operators record their deltas in flexPoints instead of moving the path;
    /// callothersubr 1 sets it and callothersubr 0 clears it.
    /// </summary>
    private bool flexActive;

    private PdfPoint[] flexPoints;

    /// <summary>
    /// Slot the next flex move is written to; callothersubr 2 advances it, and the end-of-flex step
    /// draws only when it has reached 7.
    /// </summary>
    private int flexPointIndex;

    internal DockingPaneProvider(ToolboxResolver fontProgram)
    {
      this.fontProgram = fontProgram;

      this.expressionBuffer = new byte[32];
      this.transientArray = new double[64];
      this.flexPoints = new PdfPoint[7]; // 7 points are required as worst case scenario.
      this.activeSubroutines = new Dictionary<int, int>();
    }

    /// <summary>
    /// Returns an empty GlyphDefinition for codes of 256 or more, or when SortStream yields null;
    /// otherwise the glyph holds one entry built from the path.
    /// </summary>
    internal GlyphDefinition RemoveAssistant(int glyphCode, ExtensibleGraphicPath path)
    {
      var glyph = new GlyphDefinition();
      if (glyphCode >= 256)
      {
        return glyph;
      }

      byte[] charString = this.fontProgram.SortStream(glyphCode);

      if (charString != null)
      {
        // Reset before every glyph, so that flex or nesting state left by an earlier glyph that
        // stopped part-way cannot leak into this one.
        this.activeSubroutines.Clear();
        this.accentNestingLevel = 0;
        this.flexActive = false;
        this.flexPointIndex = 0;

        path.RemoveCommand();
        // A fresh operand stack and PostScript stack per glyph; subroutines and accent components
        // then share these same two instances.
        SolutionTable operandStack = new SolutionTable();
        SolutionTable postScriptStack = new SolutionTable();

        this.ExecuteCharString(charString, 0, operandStack, postScriptStack, path, this.activeSubroutines);

        // Maps charstring units to unit space: with an InsertAction of 1000, a coordinate of 500
        // becomes 0.5.
        PdfMatrix scale = new PdfMatrix(1d / this.fontProgram.InsertAction, 0d, 0d, 1d / this.fontProgram.InsertAction, 0d, 0d);
        path.RemoveAssistant(scale);

        glyph.ListDevice.Add(path.JoinDirectory());
      }

      return glyph;
    }

    /// <summary>
    /// Walks the bytes once, sending numbers to operandStack.DeleteOptions and dispatching
    /// operators by value. Level is passed through unchanged to nested calls. A number whose bytes
    /// run past the end of the array makes the method call UpdateMethod instead of pushing a value.
    /// </summary>
    private void ExecuteCharString(byte[] charString, int level, SolutionTable operandStack, SolutionTable postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
    {
      bool firstMove = true;
      int opcode = 0;

      double operand = 0;
      for (int position = 0; position < charString.Length; position++)
      {
        opcode = charString[position];
        // Single-byte numbers: 32 gives -107, 139 gives 0 and 246 gives 107.
        if (opcode >= 32 && opcode <= 246)
        {
          operand = opcode - 139;
          operandStack.DeleteOptions(operand);
          continue;
        }

        if (opcode >= 247 && opcode <= 250)
        {
          if (position + 1 < charString.Length)
          {
            int nextByte = charString[position + 1];
            // Two-byte positive numbers: 247 followed by 0 gives 108, and 250 followed by 255
            // gives 3*256+255+108 = 1131.
            operand = ((opcode - 247) * 256) + nextByte + 108;
            operandStack.DeleteOptions(operand);
            position++;
          }
          else
          {
            // A number that is cut off ends decoding of this charstring, so nothing after it is
            // interpreted.
            operandStack.UpdateMethod();
            break;
          }

          continue;
        }

        if (opcode >= 251 && opcode <= 254)
        {
          if (position + 1 < charString.Length)
          {
            int nextByte = charString[position + 1];
            // Two-byte negative numbers, the mirror of the case above: 251 followed by 0 gives
            // -108, and 254 followed by 255 gives -1131.
            operand = -(opcode - 251) * 256 - nextByte - 108;
            operandStack.DeleteOptions(operand);
            position++;
          }
          else
          {
            operandStack.UpdateMethod();
            break;
          }

          continue;
        }

        switch (opcode)
        {
          case 1: // hstem
            this.HorizontalStem(operandStack);
            break;

          case 3: // vstem
            this.VerticalStem(operandStack);
            break;

          case 4: // vmoveto
            this.VerticalMoveTo(operandStack, path, ref firstMove);
            break;

          case 5: // rlineto
            this.RelativeLineTo(operandStack, path);
            break;

          case 6: // hlineto
            this.HorizontalLineTo(operandStack, path);
            break;

          case 7: // vlineto
            this.VerticalLineTo(operandStack, path);
            break;

          case 8: // rrcurveto
            this.RelativeCurveTo(operandStack, path);
            break;

          case 9: // closepath
            this.ClosePath(operandStack, path);
            break;

          case 10: // callsubr
            this.CallSubroutine(level, operandStack, postScriptStack, path, subroutines);
            break;

          case 11: // return
            this.ReturnFromSubroutine();
            break;

          case 12: // the first byte of all two-byte operators.
            if (position + 1 < charString.Length)
            {
              // Second bytes not listed here are skipped silently, but the position still advances
              // past them.
              switch (charString[position + 1])
              {
                case 1: // vstem3
                  this.VerticalStem3(operandStack);
                  break;
                case 2: // hstem3
                  this.HorizontalStem3(operandStack);
                  break;
                case 6: // seac
                  this.StandardEncodingAccent(operandStack, postScriptStack, path, subroutines);
                  break;
                case 7: // sbw
                  this.SideBearingWidth(operandStack, path);
                  break;
                case 12: // div
                  this.Divide(operandStack);
                  break;
                case 16: // callothersubr
                  this.CallOtherSubroutine(operandStack, postScriptStack, path);
                  break;
                case 17: // pop
                  this.PopFromPostScript(operandStack, postScriptStack);
                  break;
                case 33: // setcurrentpoint
                  this.SetCurrentPoint(operandStack, path);
                  break;
              }

              // Consumes the second operator byte, so the loop's own increment moves on to the
              // byte after the pair.
              position++;
            }
            else
            {
              operandStack.UpdateMethod();
            }

            break;

          case 13: // hsbw
            this.HorizontalSideBearingWidth(operandStack, path);
            break;

          case 14: // endchar
            this.EndChar(operandStack, path);
            break;

          // The hint-mask variant shares the hstem handler, so its operands are consumed the same
          // way.
          case 18: // hstemhm
            this.HorizontalStem(operandStack);
            break;

          case 21: // rmoveto
            this.RelativeMoveTo(operandStack, path, ref firstMove);
            break;

          case 22: // hmoveto
            this.HorizontalMoveTo(operandStack, path, ref firstMove);
            break;

          case 28: // The first byte of all three-byte numbers.
            if (position + 2 < charString.Length)
            {
              // Read as a big-endian signed 16-bit value: bytes 0xFF 0x38 give 65336, which the
              // cast to short turns into -200.
              operand = (short)((charString[position + 1] << 8) + charString[position + 2]);
              operandStack.DeleteOptions(operand);
              position += 2;
            }
            else
            {
              operandStack.UpdateMethod();
            }

            break;

          case 30: // vhcurveto
            this.VerticalHorizontalCurveTo(operandStack, path);
            break;

          case 31: // hvcurveto
            this.HorizontalVerticalCurveTo(operandStack, path);
            break;

          case 255: // 255 is the first byte of a five-byte number.
            if (position + 4 < charString.Length)
            {
              // Big-endian 32-bit value. Shifting the high byte by 24 into an int leaves the
              // result negative when that byte is 128 or more.
              operand = (charString[position + 1] << 24) + (charString[position + 2] << 16) + (charString[position + 3] << 8) + charString[position + 4];
              position += 4;
            }
            else
            {
              operandStack.UpdateMethod();
              break;
            }

            operandStack.DeleteOptions(operand);
            break;
        }
      }
    }

    // methods that handle opcodes.

    private void HorizontalStem(SolutionTable stack)
    {
      // Hints are not applied to the outline; stem operators only take their operands and then
      // call UpdateMethod.
      double height = stack.AllocateTemplate();
      double y = stack.AllocateTemplate();
      stack.UpdateMethod();
    }

    /// <summary>
    /// Takes six values for the three stems and discards them, like the two-value stem handlers.
    /// </summary>
    private void HorizontalStem3(SolutionTable stack)
    {
      double height3 = stack.AllocateTemplate();
      double y3 = stack.AllocateTemplate();
      double height2 = stack.AllocateTemplate();
      double y2 = stack.AllocateTemplate();
      double height1 = stack.AllocateTemplate();
      double y1 = stack.AllocateTemplate();
      stack.UpdateMethod();
    }

    private void VerticalStem(SolutionTable stack)
    {
      double width = stack.AllocateTemplate();
      double x = stack.AllocateTemplate();
      stack.UpdateMethod();
    }

    private void VerticalStem3(SolutionTable stack)
    {
      double width3 = stack.AllocateTemplate();
      double x3 = stack.AllocateTemplate();
      double width2 = stack.AllocateTemplate();
      double x2 = stack.AllocateTemplate();
      double width1 = stack.AllocateTemplate();
      double x1 = stack.AllocateTemplate();
      stack.UpdateMethod();
    }

    /// <summary>
    /// Gives the number of mask bytes as one bit per stem, rounded up: a stemCount of 8 gives 1 and
    /// 9 gives 2. It gives 0 when there are no stems. Any leftover operands are first handed to
    /// VerticalStem.
    /// </summary>
    private int ProcessHintMask(SolutionTable stack, ref int stemCount, ref bool firstMove)
    {
      int maskLength = 0;
      if (stack.EditToolbox > 0)
      {
        this.VerticalStem(stack);
      }

      if (stemCount > 0)
      {
        maskLength = ((stemCount - 1) / 8) + 1;
      }

      stack.UpdateMethod();

      return maskLength;
    }

    /// <summary>
    /// Uses the same byte-length rule as ProcessHintMask.
    /// </summary>
    private int ProcessCounterMask(SolutionTable stack, ref int stemCount, ref bool firstMove)
    {
      int maskLength = 0;
      if (stack.EditToolbox > 0)
      {
        this.VerticalStem(stack);
      }

      if (stemCount > 0)
      {
        maskLength = ((stemCount - 1) / 8) + 1;
      }

      stack.UpdateMethod();

      return maskLength;
    }

    /// <summary>
    /// Both coordinates are taken off the stack, but the path's current point is left as it is.
    /// </summary>
    private void SetCurrentPoint(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double y = stack.AllocateTemplate();
      double x = stack.AllocateTemplate();
      stack.UpdateMethod();
    }

    /// <summary>
    /// Only the side bearing reaches the path, as the starting point (sideBearingX, 0); the advance
    /// width is read and dropped.
    /// </summary>
    private void HorizontalSideBearingWidth(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double width = stack.AllocateTemplate();
      double sideBearingX = stack.AllocateTemplate();
      path.RebuildActivator(sideBearingX, 0d);
      stack.UpdateMethod();
    }

    /// <summary>
    /// Like hsbw, but with a vertical side bearing as well; both width components are dropped.
    /// </summary>
    private void SideBearingWidth(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double widthY = stack.AllocateTemplate();
      double widthX = stack.AllocateTemplate();
      double sideBearingY = stack.AllocateTemplate();
      double sideBearingX = stack.AllocateTemplate();
      path.RebuildActivator(sideBearingX, sideBearingY);
      stack.UpdateMethod();
    }

    /// <summary>
    /// During flex, the delta is stored in the current slot and the path does not move. The slot is
    /// overwritten until callothersubr 2 advances the index. Slots outside 0..6 fall through to a
    /// real move.
    /// </summary>
    private void RelativeMoveTo(SolutionTable stack, ExtensibleGraphicPath path, ref bool firstMove)
    {
      double dy = stack.AllocateTemplate();
      double dx = stack.AllocateTemplate();
      if (this.flexActive && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
      {
        this.flexPoints[this.flexPointIndex] = new PdfPoint();
        this.flexPoints[this.flexPointIndex].X = dx;
        this.flexPoints[this.flexPointIndex].Y = dy;
      }
      else
      {
        path.ExtractImage(dx, dy);
      }

      stack.UpdateMethod();
    }

    /// <summary>
    /// Horizontal form of the flex-aware move, with dy fixed at 0.
    /// </summary>
    private void HorizontalMoveTo(SolutionTable stack, ExtensibleGraphicPath path, ref bool firstMove)
    {
      double dx = stack.AllocateTemplate();
      if (this.flexActive && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
      {
        this.flexPoints[this.flexPointIndex] = new PdfPoint();
        this.flexPoints[this.flexPointIndex].X = (float)dx;
        this.flexPoints[this.flexPointIndex].Y = 0d;
      }
      else
      {
        path.ExtractImage(dx, 0d);
      }

      stack.UpdateMethod();
    }

    /// <summary>
    /// Vertical form of the flex-aware move, with dx fixed at 0.
    /// </summary>
    private void VerticalMoveTo(SolutionTable stack, ExtensibleGraphicPath path, ref bool firstMove)
    {
      double dy = stack.AllocateTemplate();
      if (this.flexActive && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
      {
        this.flexPoints[this.flexPointIndex] = new PdfPoint();
        this.flexPoints[this.flexPointIndex].X = 0d;
        this.flexPoints[this.flexPointIndex].Y = dy;
      }
      else
      {
        path.ExtractImage(0d, dy);
      }

      stack.UpdateMethod();
    }

    /// <summary>
    /// Line by a relative delta; the first value taken is used as dy and the second as dx.
    /// </summary>
    private void RelativeLineTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dy = stack.AllocateTemplate();
      double dx = stack.AllocateTemplate();
      path.IncreaseConfig(dx, dy);
      stack.UpdateMethod();
    }

    private void HorizontalLineTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx = stack.AllocateTemplate();
      path.IncreaseConfig(dx, 0d);
      stack.UpdateMethod();
    }

    private void VerticalLineTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dy = stack.AllocateTemplate();
      path.IncreaseConfig(0d, dy);
    }

    /// <summary>
    /// Six values are taken in reverse order, dy3 first, and passed to DeployProject as three
    /// relative control points.
    /// </summary>
    private void RelativeCurveTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dy3 = stack.AllocateTemplate();
      double dx3 = stack.AllocateTemplate();
      double dy2 = stack.AllocateTemplate();
      double dx2 = stack.AllocateTemplate();
      double dy1 = stack.AllocateTemplate();
      double dx1 = stack.AllocateTemplate();
      path.DeployProject(dx1, dy1, dx2, dy2, dx3, dy3);
      stack.UpdateMethod();
    }

    /// <summary>
    /// Draws a curve from each run of six values taken with RemoveAssistant while at least 8
    /// remain, then draws a closing line from the last two. With 8 values that gives one curve and
    /// one line.
    /// </summary>
    private void CurveLine(SolutionTable stack, ExtensibleGraphicPath path)
    {
      while (stack.EditToolbox >= 8)
      {
        double dx1 = stack.RemoveAssistant();
        double dy1 = stack.RemoveAssistant();
        double dx2 = stack.RemoveAssistant();
        double dy2 = stack.RemoveAssistant();
        double dx3 = stack.RemoveAssistant();
        double dy3 = stack.RemoveAssistant();
        path.DeployProject(dx1, dy1, dx2, dy2, dx3, dy3);
      }

      double dx = stack.RemoveAssistant();
      double dy = stack.RemoveAssistant();
      path.IncreaseConfig(dx, dy);

      stack.UpdateMethod();
    }

    /// <summary>
    /// The reverse of CurveLine: lines take two values each while at least 8 remain, then one curve
    /// takes the last six. With 10 values that gives two lines and then a curve.
    /// </summary>
    private void LineCurve(SolutionTable stack, ExtensibleGraphicPath path)
    {
      while (stack.EditToolbox >= 8)
      {
        double dx = stack.RemoveAssistant();
        double dy = stack.RemoveAssistant();
        path.IncreaseConfig(dx, dy);
      }

      double dx1 = stack.RemoveAssistant();
      double dy1 = stack.RemoveAssistant();
      double dx2 = stack.RemoveAssistant();
      double dy2 = stack.RemoveAssistant();
      double dx3 = stack.RemoveAssistant();
      double dy3 = stack.RemoveAssistant();
      path.DeployProject(dx1, dy1, dx2, dy2, dx3, dy3);

      stack.UpdateMethod();
    }

    /// <summary>
    /// With an odd count, the first value becomes dx1 of the first curve only. Each further group
    /// of four draws a curve whose end has no x offset. With 5 values that gives one curve starting
    /// with that dx1.
    /// </summary>
    private void VerticalVerticalCurveTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx1 = 0;
      if (stack.EditToolbox % 2 == 1)
      {
        dx1 = stack.RemoveAssistant();
      }

      while (stack.EditToolbox >= 4)
      {
        double dy1 = stack.RemoveAssistant();
        double dx2 = stack.RemoveAssistant();
        double dy2 = stack.RemoveAssistant();
        double dy3 = stack.RemoveAssistant();
        path.DeployProject(dx1, dy1, dx2, dy2, 0d, dy3);

        dx1 = 0;
      }

      stack.UpdateMethod();
    }

    /// <summary>
    /// Horizontal counterpart of VerticalVerticalCurveTo: an odd leading value is dy1 of the first
    /// curve, and every curve ends with no y offset.
    /// </summary>
    private void HorizontalHorizontalCurveTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dy1 = 0;
      if (stack.EditToolbox % 2 == 1)
      {
        dy1 = stack.RemoveAssistant();
      }

      while (stack.EditToolbox >= 4)
      {
        double dx1 = stack.RemoveAssistant();
        double dx2 = stack.RemoveAssistant();
        double dy2 = stack.RemoveAssistant();
        double dx3 = stack.RemoveAssistant();
        path.DeployProject(dx1, dy1, dx2, dy2, dx3, 0d);

        dy1 = 0;
      }

      stack.UpdateMethod();
    }

    /// <summary>
    /// Four values make a curve that starts vertical (dx1 = 0) and ends horizontal (dy3 = 0).
    /// </summary>
    private void VerticalHorizontalCurveTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx3 = stack.AllocateTemplate();
      double dy2 = stack.AllocateTemplate();
      double dx2 = stack.AllocateTemplate();
      double dy1 = stack.AllocateTemplate();
      path.DeployProject(0d, dy1, dx2, dy2, dx3, 0d);
      stack.UpdateMethod();
    }

    /// <summary>
    /// Four values make a curve that starts horizontal (dy1 = 0) and ends vertical (dx3 = 0).
    /// </summary>
    private void HorizontalVerticalCurveTo(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dy3 = stack.AllocateTemplate();
      double dy2 = stack.AllocateTemplate();
      double dx2 = stack.AllocateTemplate();
      double dx1 = stack.AllocateTemplate();
      path.DeployProject(dx1, 0d, dx2, dy2, 0d, dy3);
      stack.UpdateMethod();
    }

    /// <summary>
    /// Twelve values make two curves, drawn one after the other in the order they were read.
    /// </summary>
    private void Flex(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx1 = stack.RemoveAssistant();
      double dy1 = stack.RemoveAssistant();
      double dx2 = stack.RemoveAssistant();
      double dy2 = stack.RemoveAssistant();
      double dx3 = stack.RemoveAssistant();
      double dy3 = stack.RemoveAssistant();
      path.DeployProject(dx1, dy1, dx2, dy2, dx3, dy3);

      dx1 = stack.RemoveAssistant();
      dy1 = stack.RemoveAssistant();
      dx2 = stack.RemoveAssistant();
      dy2 = stack.RemoveAssistant();
      dx3 = stack.RemoveAssistant();
      dy3 = stack.RemoveAssistant();
      path.DeployProject(dx1, dy1, dx2, dy2, dx3, dy3);

      stack.UpdateMethod();
    }

    /// <summary>
    /// Seven values; only the second control point of the first curve has a y offset, so both
    /// curves stay on one horizontal line.
    /// </summary>
    private void HorizontalFlex(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx1 = stack.RemoveAssistant();
      double dx2 = stack.RemoveAssistant();
      double dy2 = stack.RemoveAssistant();
      double dx3 = stack.RemoveAssistant();
      double dx4 = stack.RemoveAssistant();
      double dx5 = stack.RemoveAssistant();
      double dx6 = stack.RemoveAssistant();

      path.DeployProject(dx1, 0, dx2, dy2, dx3, 0d);
      path.DeployProject(dx4, 0, dx5, 0, dx6, 0d);

      stack.UpdateMethod();
    }

    /// <summary>
    /// Eleven values. The last one is the x or y delta of the final point, picked by which summed
    /// delta is larger. With sums of 100 in x and 20 in y it becomes dx6, and ties go to dy6.
    /// </summary>
    private void Flex1(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx1 = stack.RemoveAssistant();
      double dy1 = stack.RemoveAssistant();
      double dx2 = stack.RemoveAssistant();
      double dy2 = stack.RemoveAssistant();
      double dx3 = stack.RemoveAssistant();
      double dy3 = stack.RemoveAssistant();
      double dx4 = stack.RemoveAssistant();
      double dy4 = stack.RemoveAssistant();
      double dx5 = stack.RemoveAssistant();
      double dy5 = stack.RemoveAssistant();
      double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
      double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
      double last = stack.RemoveAssistant();

      double dx6 = 0;
      double dy6 = 0;

      if (Math.Abs(sumX) > Math.Abs(sumY))
      {
        dx6 = last;
      }
      else
      {
        dy6 = last;
      }

      path.DeployProject(dx1, dy1, dx2, dy2, dx3, dy3);
      path.DeployProject(dx4, dy4, dx5, dy5, dx6, dy6);

      stack.UpdateMethod();
    }

    /// <summary>
    /// Nine values; the y offsets of the first and last points are fixed at 0, so the two curves
    /// start and end at the same height.
    /// </summary>
    private void HorizontalFlex1(SolutionTable stack, ExtensibleGraphicPath path)
    {
      double dx1 = stack.RemoveAssistant();
      double dy1 = stack.RemoveAssistant();
      double dx2 = stack.RemoveAssistant();
      double dy2 = stack.RemoveAssistant();
      double dx3 = stack.RemoveAssistant();
      double dx4 = stack.RemoveAssistant();
      double dx5 = stack.RemoveAssistant();
      double dy5 = stack.RemoveAssistant();
      double dx6 = stack.RemoveAssistant();

      path.DeployProject(dx1, dy1, dx2, dy2, dx3, 0d);
      path.DeployProject(dx4, 0d, dx5, dy5, dx6, 0d);
      stack.UpdateMethod();
    }

    /// <summary>
    /// closepath and endchar both end the current contour with DisableBitmap; neither one stops the
    /// byte loop.
    /// </summary>
    private void ClosePath(SolutionTable stack, ExtensibleGraphicPath path)
    {
      path.DisableBitmap();
    }

    private void EndChar(SolutionTable stack, ExtensibleGraphicPath path)
    {
      path.DisableBitmap();
    }

    /// <summary>
    /// seac draws the base charstring first, then calls EnableBuilder with the accent offset, then
    /// draws the accent, all into the same path. The depth check stops runaway recursion through
    /// accents that contain seac.
    /// </summary>
    private void StandardEncodingAccent(SolutionTable operandStack, SolutionTable postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
    {
      this.accentNestingLevel++;
      if (this.accentNestingLevel >= 8)
      {
        return;
      }

      this.ReadAccentComponents(operandStack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY);
      if (accentCharString != null && baseCharString != null)
      {
        this.ExecuteCharString(baseCharString, 0, operandStack, postScriptStack, path, subroutines);

        path.EnableBuilder(accentX, accentY);
        this.ExecuteCharString(accentCharString, 0, operandStack, postScriptStack, path, subroutines);
      }

      this.accentNestingLevel--;
    }

    /// <summary>
    /// Needs at least four values. Extra values are discarded first, until four remain. Then the
    /// accent offset and the two character codes are read, and both charstrings come from
    /// OrderConnection. With fewer than four values, both outputs stay null and seac draws nothing.
    /// </summary>
    private void ReadAccentComponents(SolutionTable stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
    {
      int accentCode = 0;
      int baseCode = 0;

      accentX = accentY = 0d;
      accentCharString = baseCharString = null;

      if (stack.EditToolbox >= 4)
      {
        while (stack.EditToolbox >= 5)
        {
          double ignored = stack.RemoveAssistant();
        }

        accentX = stack.RemoveAssistant();
        accentY = stack.RemoveAssistant();
        baseCode = (int)stack.RemoveAssistant();
        accentCode = (int)stack.RemoveAssistant();

        baseCharString = this.fontProgram.OrderConnection(baseCode);
        accentCharString = this.fontProgram.OrderConnection(accentCode);
      }
    }

    /// <summary>
    /// Does nothing; control goes back to the caller only when ExecuteCharString runs out of the
    /// subroutine's bytes.
    /// </summary>
    private void ReturnFromSubroutine()
    {
    }

    /// <summary>
    /// An index already in the active set is ignored, so a subroutine cannot call itself directly
    /// or through others. The index is removed again afterwards, so later calls that are not nested
    /// still run. A null subroutine is skipped, but its index is still added and removed.
    /// </summary>
    private void CallSubroutine(int level, SolutionTable operandStack, SolutionTable postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
    {
      int subroutineIndex = (int)operandStack.AllocateTemplate();
      if (subroutines.ContainsKey(subroutineIndex))
      {
        return;
      }

      subroutines[subroutineIndex] = subroutineIndex;
      byte[] subroutine = this.fontProgram.EditContext(subroutineIndex);
      if (subroutine != null)
      {
        this.ExecuteCharString(subroutine, level, operandStack, postScriptStack, path, subroutines);
      }

      bool removed = subroutines.Remove(subroutineIndex);
    }

    /// <summary>
    /// Takes the subroutine number, then discards one more value, the argument count. Numbers other
    /// than 0 to 3 have no effect.
    /// </summary>
    private void CallOtherSubroutine(SolutionTable operandStack, SolutionTable postScriptStack, ExtensibleGraphicPath path)
    {
      int otherSubroutine = (int)operandStack.AllocateTemplate();
      operandStack.AllocateTemplate();

      switch (otherSubroutine)
      {
        case 0: // End of flex
          int endX = (int)operandStack.AllocateTemplate();
          int endY = (int)operandStack.AllocateTemplate();
          operandStack.AllocateTemplate();

          // Draws only once all seven slots have been recorded. Slot 0, the reference point, is
          // added to the first control point only; the other slots are passed on as stored.
          if (this.flexPointIndex == 7)
          {
            double referenceX = this.flexPoints[0].X;
            double referenceY = this.flexPoints[0].Y;
            double x1 = referenceX + this.flexPoints[1].X;
            double y1 = referenceY + this.flexPoints[1].Y;
            double x2 = this.flexPoints[2].X;
            double y2 = this.flexPoints[2].Y;
            double x3 = this.flexPoints[3].X;
            double y3 = this.flexPoints[3].Y;
            path.DeployProject(x1, y1, x2, y2, x3, y3);

            x1 = this.flexPoints[4].X;
            y1 = this.flexPoints[4].Y;
            x2 = this.flexPoints[5].X;
            y2 = this.flexPoints[5].Y;
            x3 = this.flexPoints[6].X;
            y3 = this.flexPoints[6].Y;
            path.DeployProject(x1, y1, x2, y2, x3, y3);
          }

          this.flexActive = false;
          this.flexPointIndex = 0;
          // endX and endY go onto the PostScript stack, where the charstring's following pop
          // operators pick them up.
          postScriptStack.DeleteOptions(endX);
          postScriptStack.DeleteOptions(endY);
          break;

        case 1: // Begin flex. Subsequent points need to be saved.
          this.flexActive = true;
          this.flexPointIndex = 0;
          break;

        case 2: // Next flex point is coming.
          this.flexPointIndex++;
          break;

        case 3: // Hint replacement.
          postScriptStack.DeleteOptions(3d);
          break;
      }
    }

    /// <summary>
    /// Moves the top PostScript value to the operand stack; an empty PostScript stack yields 0, so
    /// the operand count stays as the charstring expects.
    /// </summary>
    private void PopFromPostScript(SolutionTable operandStack, SolutionTable postScriptStack)
    {
      if (postScriptStack.EditToolbox > 0)
      {
        double value = postScriptStack.AllocateTemplate();
        operandStack.DeleteOptions(value);
      }
      else
      {
        operandStack.DeleteOptions(0d);
      }
    }

    /// <summary>
    /// Logical operators push 1 for true and 0 for false, with any non-zero input counting as true.
    /// </summary>
    private void And(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();

      if (first != 0d && second != 0d)
      {
        stack.DeleteOptions(1d);
      }
      else
      {
        stack.DeleteOptions(0d);
      }
    }

    private void Or(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();

      if ((first != 0d) || (second != 0d))
      {
        stack.DeleteOptions(1d);
      }
      else
      {
        stack.DeleteOptions(0d);
      }
    }

    private void Not(SolutionTable stack)
    {
      double value = stack.AllocateTemplate();
      if (value != 0)
      {
        stack.DeleteOptions(0);
      }
      else
      {
        stack.DeleteOptions(1);
      }
    }

    private void Equal(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();
      if (first == second)
      {
        stack.DeleteOptions(1d);
      }
      else
      {
        stack.DeleteOptions(0d);
      }
    }

    /// <summary>
    /// Keeps s1 when v1 &lt;= v2 and s2 otherwise. For example v1 = 2 and v2 = 5 push s1.
    /// </summary>
    private void IfElse(SolutionTable stack)
    {
      double v2 = stack.AllocateTemplate();
      double v1 = stack.AllocateTemplate();
      double s2 = stack.AllocateTemplate();
      double s1 = stack.AllocateTemplate();
      if (v1 <= v2)
      {
        stack.DeleteOptions(s1);
      }
      else
      {
        stack.DeleteOptions(s2);
      }
    }

    /// <summary>
    /// The index is taken before the value, and a value sent to an index outside the array is lost.
    /// </summary>
    private void Put(SolutionTable stack)
    {
      int index = (int)stack.AllocateTemplate();
      double value = stack.AllocateTemplate();
      if (index >= 0)
      {
        if ((index < this.transientArray.Length))
        {
          this.transientArray[index] = value;
        }
      }
    }

    /// <summary>
    /// An out-of-range index pushes nothing, so the stack ends up one item shorter.
    /// </summary>
    private void Get(SolutionTable stack)
    {
      int index = (int)stack.AllocateTemplate();
      if ((index >= 0))
      {
        if ((index < this.transientArray.Length))
        {
          stack.DeleteOptions(this.transientArray[index]);
        }
      }
    }

    private void Abs(SolutionTable stack)
    {
      double value = stack.AllocateTemplate();
      stack.DeleteOptions(System.Math.Abs(value));
    }

    private void Add(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();
      stack.DeleteOptions(first + second);
    }

    private void Subtract(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();
      stack.DeleteOptions(first - second);
    }

    /// <summary>
    /// Division by zero pushes 0 instead of a non-finite result.
    /// </summary>
    private void Divide(SolutionTable stack)
    {
      double divisor = stack.AllocateTemplate();
      double dividend = stack.AllocateTemplate();

      if (divisor == 0d)
      {
        stack.DeleteOptions(0d);
      }
      else
      {
        stack.DeleteOptions(dividend / divisor);
      }
    }

    private void Negate(SolutionTable stack)
    {
      double value = stack.AllocateTemplate();
      stack.DeleteOptions(-value);
    }

    /// <summary>
    /// A fresh Random is made per call, and a draw of exactly 0 is replaced by 1, so the pushed
    /// value is always greater than 0.
    /// </summary>
    private void GenerateRandom(SolutionTable stack)
    {
      System.Random random = new System.Random();
      double value = (float)random.NextDouble();
      if (value == 0d)
      {
        value = 1d;
      }

      stack.DeleteOptions(value);
    }

    private void Multiply(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();
      stack.DeleteOptions(first * second);
    }

    /// <summary>
    /// Negative inputs are clamped to 0 before the square root is taken.
    /// </summary>
    private void SquareRoot(SolutionTable stack)
    {
      double value = stack.AllocateTemplate();
      if (value < 0d)
      {
        value = 0d;
      }
      
      stack.DeleteOptions((float)Math.Sqrt(value));
    }

    private void Drop(SolutionTable stack)
    {
      double value = stack.AllocateTemplate();
    }

    /// <summary>
    /// Pushes the two values back in swapped order.
    /// </summary>
    private void Exchange(SolutionTable stack)
    {
      double second = stack.AllocateTemplate();
      double first = stack.AllocateTemplate();
      stack.DeleteOptions(second);
      stack.DeleteOptions(first);
    }

    /// <summary>
    /// Copies the value at position EditToolbox - index - 1, so index 0 picks the last position. An
    /// index that is negative or not below the count falls back to 0.
    /// </summary>
    private void Index(SolutionTable stack)
    {
      int index = (int)stack.AllocateTemplate();
      if ((index < 0) || (index >= stack.EditToolbox))
      {
        index = 0;
      }

      stack.DeleteOptions(stack[stack.EditToolbox - index - 1]);
    }

    /// <summary>
    /// Shift is taken before count, and a count of 0 or less leaves the stack unchanged.
    /// </summary>
    private void Roll(SolutionTable stack)
    {
      int shift = (int)stack.AllocateTemplate();
      int count = (int)stack.AllocateTemplate();
      if (count > 0)
      {
        stack.ChangeFunction(count, shift);
      }
    }

    /// <summary>
    /// Whatever DisableBitmap returns is pushed back onto the same stack.
    /// </summary>
    private void Duplicate(SolutionTable stack)
    {
      stack.DeleteOptions(stack.DisableBitmap());
    }
  }
}
