/*
 * Turns a glyph's Type 2 charstring, fetched from the DriveCollection it is given, into moves,
 * lines and curves on an ExtensibleGraphicPath, and wraps the result in a GlyphDefinition.
 * RebuildSolution resolves the glyph index, fetches the charstring bytes and hands them to
 * ExecuteCharString. That method decodes operands onto a TextFileType stack and dispatches each
 * operator byte to a handler. Path handlers read their operands, emit segments and clear the
 * stack, while arithmetic and storage handlers push results back instead. Subroutine calls,
 * endchar composition and hint counting reenter or steer the same loop, sharing the stack, the ref
 * stem count and the _subrDepth field.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Each instance holds state that lasts across every glyph rebuilt with it: _transientArray is
	/// never reset, and _subrDepth is only raised and lowered around calls.
	/// </summary>
	internal class MenuSettings
	{
		private byte[] _buffer = null;
		private DriveCollection _font = null;
		/// <summary>
		/// Scratch slots for the put and get escape operators. There are 64 of them; Put ignores
		/// indexes outside 0..63, and Get pushes nothing for them.
		/// </summary>
		private double[] _transientArray = null;
		/// <summary>
		/// Current nesting of local and global subroutine calls. Both call handlers skip a call
		/// once this reaches 10, and they lower it in a finally block so an exception does not
		/// leave it raised.
		/// </summary>
		private int _subrDepth = 0;

		/// <summary>
		/// Keeps the font for every later lookup; no charstring work happens until RebuildSolution.
		/// </summary>
		internal MenuSettings(DriveCollection font)
		{
			_font = font;
			_buffer = new byte[32];
			_transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index cannot be resolved, when the charstring
		/// is null, or when interpretation throws. Otherwise the definition gains one entry from
		/// glyphPath.AddRegistry.
		/// </summary>
		internal GlyphDefinition RebuildSolution(int glyphIndex, ExtensibleGraphicPath glyphPath)
		{
			var glyphDefinition = new GlyphDefinition();

            // When uriList differs from 0xFFFF and handlerInitialized is set, a nonzero index is
            // translated through NavigateLine.ReduceActivity, and a result of 0 returns an empty
            // definition. Index 0 passes through untranslated. Otherwise the index must be below
            // InsertCondition.
            if (_font.DisableConfig.uriList != 0xFFFF && _font.NavigateLine.handlerInitialized != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = _font.NavigateLine.ReduceActivity((ushort)glyphIndex);
                    if (glyphIndex == 0) return glyphDefinition;
                }
            }
            else if (glyphIndex >= _font.InsertCondition) return glyphDefinition;

			var charStringData = _font.TestReference(glyphIndex);

			if (charStringData != null)
            {
                // This value travels into ExecuteCharString as fontIndex, and from there to
                // CallSubr, CallGlobalSubr and EndChar; CallSubr passes it as the first argument
                // to ReplaceNetwork.
                var subrOffsetSize = _font.OrderProcess(glyphIndex);

                // Stem-hint count passed by reference through every nested call, subroutines
                // included; HintMask and CounterMask size their mask bytes from it.
                var path = 0;
                // A fresh stack for each glyph, shared by subroutines and by the endchar base and
                // accent passes, so values a subroutine leaves behind stay visible to its caller.
                var stack = new TextFileType();
				// ClearProject runs on the caller's path before any segment is added to it.
				glyphPath.ClearProject();

				// Any exception during interpretation or matrix handling is caught, and the
				// definition is returned without the path entry.
				try
                {
                    ExecuteCharString(charStringData, subrOffsetSize, stack, ref path, glyphPath);

                    // The starting matrix is the font's dataPosition. If the first EnableMethod
                    // entry carries its own matrix, it either is multiplied into a new PdfMatrix
                    // built from the start (when lastValues is true) or replaces it outright.
                    var matrix = _font.DisableConfig.dataPosition;
                    if (_font.EnableMethod != null && _font.EnableMethod.Count > 0)
                    {
                        var composite = _font.EnableMethod[0];

                        if (composite != null && composite.dataPosition != null)
                        {
                            if (_font.DisableConfig.lastValues)
							{
								matrix = new PdfMatrix(matrix);
								matrix.Multiply(composite.dataPosition);
							}
							else matrix = composite.dataPosition;
                        }
                    }

                    var graphicsMatrix = new PdfMatrix(matrix);
                    glyphPath.ListNetwork(graphicsMatrix);

                    glyphDefinition.UnregisterClient.Add(glyphPath.AddRegistry());
                }
                catch
                {
                }
            }

            return glyphDefinition;
		}

		/// <summary>
		/// Walks charStringData one byte at a time. Codes 28 and 32 to 255 encode operands handed
		/// to stack.SelectDevice, and every other code is an operator. Multi-byte forms advance i
		/// past their extra bytes, and the mask handlers return a count that is also added to i.
		/// </summary>
		void ExecuteCharString(byte[] charStringData, int fontIndex, TextFileType stack, ref int path, ExtensibleGraphicPath context)
        {
            // True until a stem or move operator has checked the stack for an extra leading value.
            // The handler that finds one reads it off and clears this flag so later operators skip
            // the check. The flag is local to this call, so each subroutine run starts with it
            // set.
            bool connected = true;
            var code = 0;
            double operand = 0;

            for (var i = 0; i < charStringData.Length; i++)
            {
                code = charStringData[i];

                // One-byte operand equal to code - 139: 139 gives 0, 32 gives -107 and 246 gives
                // 107.
                if (code >= 32 && code <= 246)
                {
                    operand = code - 139;
                    stack.SelectDevice(operand);
                }
                else if (code >= 247 && code <= 250)
                {
                    var b1 = charStringData[i + 1];

					// Two-byte positive operand: 247 followed by 0 gives 108, and 250 followed by
					// 255 gives 3*256+255+108 = 1131.
					operand = ((code - 247) * 256) + b1 + 108;
					stack.SelectDevice(operand);
                    i++;
                }
                else if (code >= 251 && code <= 254)
                {
                    var b1 = charStringData[i + 1];

					// Two-byte negative operand mirroring the positive form: 251,0 gives -108 and
					// 254,255 gives -1131.
					operand = -(code - 251) * 256 - b1 - 108;
					stack.SelectDevice(operand);
                    i++;
                }
                else
                {
                    // Codes not listed fall through this switch with no effect, and operands
                    // already on the stack stay there.
                    switch (code)
                    {
                        case 2:
                            // Reserved.
                            break;
                        case 9:
                            // Reserved.
                            break;
                        case 11:
                            break;
                        case 13:
                            // Reserved.
                            break;
                        case 15:
                            break;
                        case 16:
                            break;
                        case 17:
                            // Reserved.
                            break;
                        case 255:
                            {
                                // A 16.16 fixed value. Bytes 1 and 2 form the signed integer part
                                // and bytes 3 and 4 the fraction, so 00 01 80 00 gives 1 +
                                // 32768/65536 = 1.5; i += 4 then skips those bytes.
                                var high = (short)((charStringData[i + 1] << 8) + charStringData[i + 2]);
                                var low = (charStringData[i + 3] << 8) + charStringData[i + 4];
                                operand = high + ((float)low / 65536.0f);
                                stack.SelectDevice(operand);
                                i += 4;
                            }
                            break;
                        case 28: //ShortInt
                            {
                                // Signed 16-bit integer from the next two bytes; FF FE gives -2.
                                operand = (short)((charStringData[i + 1] << 8) + charStringData[i + 2]);
                                stack.SelectDevice(operand);
                                i += 2;
                            }
                            break;
                        case 1:
                            // Hints.
                            ParseHorizontalStems(stack, ref path, ref connected);
                            break;
                        case 3:
                            // Hints.
                            ParseVerticalStems(stack, ref path, ref connected);
                            break;
                        case 4:
                            VMoveTo(stack, context, ref connected);
                            break;
                        case 5:
                            RLineTo(stack, context);
                            break;
                        case 6:
                            HLineTo(stack, context);
                            break;
                        case 7:
                            VLineTo(stack, context);
                            break;
                        case 8:
                            RRCurveTo(stack, context);
                            break;
                        case 10:
                            CallSubr(fontIndex, stack, ref path, context);
                            break;
                        case 12:
                            // Escape operator: the next byte selects the handler, and the i++
                            // below skips that byte whether or not it matched a case.
                            switch (charStringData[i + 1])
                            {
                                case 3:
                                    And(stack);
                                    break;
                                case 4:
                                    Or(stack);
                                    break;
                                case 5:
                                    Not(stack);
                                    break;
                                case 9:
                                    Abs(stack);
                                    break;
                                case 10:
                                    Add(stack);
                                    break;
                                case 11:
                                    Sub(stack);
                                    break;
                                case 12:
                                    Div(stack);
                                    break;
                                case 14:
                                    Neg(stack);
                                    break;
                                case 15:
                                    Eq(stack);
                                    break;
                                case 18:
                                    Drop(stack);
                                    break;
                                case 20:
                                    Put(stack);
                                    break;
                                case 21:
                                    Get(stack);
                                    break;
                                case 22:
                                    IfElse(stack);
                                    break;
                                case 23:
                                    PushRandom(stack);
                                    break;
                                case 24:
                                    Mul(stack);
                                    break;
                                case 26:
                                    Sqrt(stack);
                                    break;
                                case 27:
                                    Dup(stack);
                                    break;
                                case 28:
                                    Exch(stack);
                                    break;
                                case 29:
                                    Index(stack);
                                    break;
                                case 30:
                                    Roll(stack);
                                    break;
                                case 34:
                                    HFlex(stack, context);
                                    break;
                                case 35:
                                    Flex(stack, context);
                                    break;
                                case 36:
                                    HFlex1(stack, context);
                                    break;
                                case 37:
                                    Flex1(stack, context);
                                    break;
                            }
                            i++;
                            break;
                        case 14:
                            EndChar(fontIndex, stack, ref path, context);
                            break;
                        case 18:
                            ParseHorizontalStems(stack, ref path, ref connected);
                            break;
                        case 19:
                            // Mask operators are followed inline by mask bytes. The returned byte
                            // count moves i past them so they are not decoded as operands.
                            i += HintMask(stack, ref path, ref connected);
                            break;
                        case 20:
                            i += CounterMask(stack, ref path, ref connected);
                            break;
                        case 21:
                            RMoveTo(stack, context, ref connected);
                            break;
                        case 22:
                            HMoveTo(stack, context, ref connected);
                            break;
                        case 23:
                            ParseVerticalStems(stack, ref path, ref connected);
                            break;
                        case 24:
                            RCurveLine(stack, context);
                            break;
                        case 25:
                            RLineCurve(stack, context);
                            break;
                        case 26:
                            VVCurveTo(stack, context);
                            break;
                        case 27:
                            HHCurveTo(stack, context);
                            break;
                        case 29:
                            CallGlobalSubr(fontIndex, stack, ref path, context);
                            break;
                        case 30:
                            VHCurveTo(stack, context);
                            break;
                        case 31:
                            HVCurveTo(stack, context);
                            break;
                    }
                }
            }
        }

		/// <summary>
		/// Counts horizontal stem pairs into path without keeping their coordinates. While
		/// connected is set, an odd count means one extra leading value, which is read with
		/// ListNetwork first. The rest are then read two at a time with FormatSolution, adding one
		/// to path per pair; for example, 5 values give one extra and then 2 pairs.
		/// </summary>
		void ParseHorizontalStems(TextFileType stack, ref int path, ref bool connected)
        {
            if (connected && ((stack.ReduceActivity & 1) == 1))
            {
                stack.ListNetwork();
                connected = false;
            }

            while (stack.ReduceActivity > 0)
            {
                path++;
                var y = stack.FormatSolution();
                var x = stack.FormatSolution();
            }
        }

		/// <summary>
		/// Same counting as ParseHorizontalStems, used for vertical stems and for the implicit
		/// stems that may precede a mask.
		/// </summary>
		void ParseVerticalStems(TextFileType stack, ref int path, ref bool connected)
        {
            if (connected && ((stack.ReduceActivity & 1) == 1))
            {
                var y = stack.ListNetwork();
                connected = false;
            }

            while (stack.ReduceActivity > 0)
            {
                path++;
                stack.FormatSolution();
                var x = stack.FormatSolution();
            }
        }

		/// <summary>
		/// Values still on the stack before a mask are first counted as vertical stems. The mask
		/// holds one bit per stem rounded up to whole bytes: path 8 gives 1, path 9 gives (9-1)/8+1
		/// = 2 and path 0 gives 0. The stack is then cleared, and the byte count is returned for
		/// the caller to skip.
		/// </summary>
		int HintMask(TextFileType stack, ref int path, ref bool connected)
        {
            var mask = 0;

            if (stack.ReduceActivity > 0)
            {
                ParseVerticalStems(stack, ref path, ref connected);
            }

            if (path > 0)
            {
                mask = ((int)path - 1) / 8 + 1;
            }

            stack.SortDevice();

            return mask;
        }

		/// <summary>
		/// Sizes the counter mask exactly as HintMask sizes the hint mask, from the same shared
		/// stem count.
		/// </summary>
		int CounterMask(TextFileType stack, ref int path, ref bool connected)
        {
            var mask = 0;

            if (stack.ReduceActivity > 0)
            {
                ParseVerticalStems(stack, ref path, ref connected);
            }

            if (path > 0)
            {
                mask = ((int)path - 1) / 8 + 1;
            }

            stack.SortDevice();

            return mask;
        }

		/// <summary>
		/// Relative move. While connected is set, an odd count such as 3 means the first value is
		/// extra and is dropped; the next two are the x and y offsets given to ClearToolbar.
		/// </summary>
		void RMoveTo(TextFileType stack, ExtensibleGraphicPath context, ref bool connected)
        {
            if (connected && ((stack.ReduceActivity & 1) == 1))
            {
                var y = stack.ListNetwork();
                connected = false;
            }

            var x = stack.ListNetwork();
            var xyy = stack.ListNetwork();
            context.ClearToolbar(x, xyy);

            stack.SortDevice();
        }

		/// <summary>
		/// A horizontal move takes one value, so here an even count marks an extra leading value.
		/// The y offset is always 0.
		/// </summary>
		void HMoveTo(TextFileType stack, ExtensibleGraphicPath context, ref bool connected)
        {
            if (connected && ((stack.ReduceActivity & 1) == 0))
            {
                var y = stack.ListNetwork();
                connected = false;
            }

            var x = stack.ListNetwork();
            context.ClearToolbar(x, 0);

            stack.SortDevice();
        }

		/// <summary>
		/// Vertical counterpart of HMoveTo, with an x offset of 0.
		/// </summary>
		void VMoveTo(TextFileType stack, ExtensibleGraphicPath context, ref bool connected)
        {
            if (connected && ((stack.ReduceActivity & 1) == 0))
            {
                var x = stack.ListNetwork();
                connected = false;
            }

            var y = stack.ListNetwork();
            context.ClearToolbar(0, y);

            stack.SortDevice();
        }

		/// <summary>
		/// Emits one OrderVector line per pair while at least two values remain; SortDevice removes
		/// a leftover single value.
		/// </summary>
		void RLineTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            while (stack.ReduceActivity >= 2)
            {
                var x = stack.ListNetwork();
                var y = stack.ListNetwork();
                context.OrderVector(x, y);
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Alternating horizontal and vertical lines. With an odd count the first value is
		/// horizontal, then vertical/horizontal pairs follow, so a b c gives x a, y b, x c. With an
		/// even count each pair is horizontal then vertical, so a b gives x a, y b.
		/// </summary>
		void HLineTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            if ((stack.ReduceActivity & 1) == 1)
            {
                var x1 = stack.ListNetwork();
                context.OrderVector(x1, 0);

                while (stack.ReduceActivity > 0)
                {
                    var y1 = stack.ListNetwork();
                    context.OrderVector(0, y1);

                    x1 = stack.ListNetwork();
                    context.OrderVector(x1, 0);
                }
            }
            else
            {
                while (stack.ReduceActivity > 0)
                {
                    var x1 = stack.ListNetwork();
                    context.OrderVector(x1, 0);

                    var y1 = stack.ListNetwork();
                    context.OrderVector(0, y1);
                }
            }
        }

		/// <summary>
		/// Mirror of HLineTo that starts vertical: an odd count a b c gives y a, x b, y c, and an
		/// even count a b gives y a, x b.
		/// </summary>
		void VLineTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            if ((stack.ReduceActivity & 1) == 1)
            {
                var x1 = stack.ListNetwork();
                context.OrderVector(0, x1);

                while (stack.ReduceActivity > 0)
                {
                    var y1 = stack.ListNetwork();
                    context.OrderVector(y1, 0);

                    x1 = stack.ListNetwork();
                    context.OrderVector(0, x1);
                }
            }
            else
            {
                while (stack.ReduceActivity > 0)
                {
                    var y1 = stack.ListNetwork();
                    context.OrderVector(0, y1);

                    var x1 = stack.ListNetwork();
                    context.OrderVector(x1, 0);
                }
            }
        }

		/// <summary>
		/// Each group of six values makes one curve, passed to SortOptions in the order read as
		/// three relative point offsets.
		/// </summary>
		void RRCurveTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            while (stack.ReduceActivity >= 6)
            {
                var _ = stack.ListNetwork();
                var y = stack.ListNetwork();
                var __ = stack.ListNetwork();
                var x = stack.ListNetwork();
                var yy = stack.ListNetwork();
                var xx = stack.ListNetwork();
                context.SortOptions(_, y, __, x, yy, xx);
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Curves take six values each while eight or more remain, which leaves the final two for
		/// one closing line; 8 values give one curve and then one line.
		/// </summary>
		void RCurveLine(TextFileType stack, ExtensibleGraphicPath context)
        {
            while (stack.ReduceActivity >= 8)
            {
                var _ = stack.ListNetwork();
                var y = stack.ListNetwork();
                var __ = stack.ListNetwork();
                var x = stack.ListNetwork();
                var yy = stack.ListNetwork();
                var xx = stack.ListNetwork();
                context.SortOptions(_, y, __, x, yy, xx);
            }

            {
                var y = stack.ListNetwork();
                var x = stack.ListNetwork();
                context.OrderVector(y, x);
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Lines take two values each while eight or more remain, and the last six form one curve.
		/// With 10 values there is a line (8 left), another line (6 left), then the curve.
		/// </summary>
		void RLineCurve(TextFileType stack, ExtensibleGraphicPath context)
        {
            while (stack.ReduceActivity >= 8)
            {
                var x = stack.ListNetwork();
                var y = stack.ListNetwork();
                context.OrderVector(x, y);
            }

            {
                var x1 = stack.ListNetwork();
                var y1 = stack.ListNetwork();
                var x2 = stack.ListNetwork();
                var y2 = stack.ListNetwork();
                var x3 = stack.ListNetwork();
                var y3 = stack.ListNetwork();
                context.SortOptions(x1, y1, x2, y2, x3, y3);
            }

            stack.SortDevice();
        }

		/// <summary>
		/// With an odd count, the first value is an x offset for the first curve's first control
		/// point only. Each following group of four makes a curve whose end moves only vertically.
		/// For example, 5 values give x6 plus one curve, after which x6 is 0 for any later ones.
		/// </summary>
		void VVCurveTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            double x6 = 0;

            if ((stack.ReduceActivity & 1) == 1)
            {
                x6 = stack.ListNetwork();
            }

            while (stack.ReduceActivity >= 4)
            {
                var y1 = stack.ListNetwork();
                var x1 = stack.ListNetwork();
                var y2 = stack.ListNetwork();
                var x2 = stack.ListNetwork();
                context.SortOptions(x6, y1, x1, y2, 0, x2);

                x6 = 0;
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Horizontal counterpart of VVCurveTo. An odd first value is the y offset of the first
		/// curve's first control point, and each group of four makes a curve whose end y offset is
		/// 0.
		/// </summary>
		void HHCurveTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            double y6 = 0;

            if ((stack.ReduceActivity & 1) == 1)
            {
                y6 = stack.ListNetwork();
            }

            while (stack.ReduceActivity >= 4)
            {
                var x1 = stack.ListNetwork();
                var y1 = stack.ListNetwork();
                var x2 = stack.ListNetwork();
                var y2 = stack.ListNetwork();
                context.SortOptions(x1, y6, y1, x2, y2, 0);

                y6 = 0;
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Chooses a pattern from the count on entry. Counts of 4 or 5 modulo 8 start with one
		/// vertical-start curve, then run pairs of horizontal-start and vertical-start curves.
		/// Counts of 0 or 1 modulo 8 run pairs of vertical-start then horizontal-start curves. Any
		/// other count draws nothing and only clears the stack.
		/// </summary>
		void VHCurveTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            var index = (int)stack.ReduceActivity;

            // For example, a count of 12 gives three curves: one here, then one pair in the loop.
            if ((index - 4) % 8 == 0 || (index - 4) % 8 == 1)
            {
                var yb = 0.0;

                // With exactly 5 values, the extra value is read with FormatSolution before the
                // other four and becomes the end point's y offset.
                if (index == 5)
                {
                    yb = stack.FormatSolution();
                }

                {
                    var y1 = stack.ListNetwork();
                    var x2 = stack.ListNetwork();
                    var y2 = stack.ListNetwork();
                    var x3 = stack.ListNetwork();

                    context.SortOptions(0, y1, x2, y2, x3, yb);
                }

                while (stack.ReduceActivity >= 8)
                {
                    var x1 = stack.ListNetwork();
                    var x2 = stack.ListNetwork();
                    var y2 = stack.ListNetwork();
                    var y3 = stack.ListNetwork();

                    context.SortOptions(x1, 0, x2, y2, 0, y3);

                    // When exactly five values remain before the second curve of a pair, the fifth
                    // becomes that curve's end offset. With count 13, 4 are read first, the loop
                    // reads 4 more and leaves 5, so yb takes one and the final curve uses the
                    // other four.
                    if (stack.ReduceActivity == 5)
                    {
                        yb = stack.FormatSolution();
                    }
                    else yb = 0;

                    var y4 = stack.ListNetwork();
                    var x5 = stack.ListNetwork();
                    var y5 = stack.ListNetwork();
                    var x6 = stack.ListNetwork();

                    context.SortOptions(0, y4, x5, y5, x6, yb);
                }
            }
            else if (index % 8 == 0 || index % 8 == 1)
            {
                while (stack.ReduceActivity >= 8)
                {
                    var y1 = stack.ListNetwork();
                    var x2 = stack.ListNetwork();
                    var y2 = stack.ListNetwork();
                    var x3 = stack.ListNetwork();

                    context.SortOptions(0, y1, x2, y2, x3, 0);

                    double xs = 0;
                    // The same trailing-value rule for the 0/1 modulo 8 pattern: with count 9, 4
                    // are read, 5 are left, xs takes one, and the final 4 are read.
                    if (stack.ReduceActivity == 5)
                    {
                        xs = stack.FormatSolution();
                    }

                    var x4 = stack.ListNetwork();
                    var x5 = stack.ListNetwork();
                    var y5 = stack.ListNetwork();
                    var y6 = stack.ListNetwork();

                    context.SortOptions(x4, 0, x5, y5, xs, y6);
                }
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Mirror of VHCurveTo, with the horizontal-start and vertical-start curves swapped, using
		/// the same count cases and trailing-value rule.
		/// </summary>
		void HVCurveTo(TextFileType stack, ExtensibleGraphicPath context)
        {
            var index = (int)stack.ReduceActivity;

            if ((index - 4) % 8 == 0 || (index - 4) % 8 == 1)
            {
                double xb = 0.0;

                if (index == 5)
                {
                    xb = stack.FormatSolution();
                }

                {
                    var x1 = stack.ListNetwork();
                    var x2 = stack.ListNetwork();
                    var y2 = stack.ListNetwork();
                    var y3 = stack.ListNetwork();

                    context.SortOptions(x1, 0, x2, y2, xb, y3);
                }

                while (stack.ReduceActivity >= 8)
                {
                    var y1 = stack.ListNetwork();
                    var x2 = stack.ListNetwork();
                    var y2 = stack.ListNetwork();
                    var x3 = stack.ListNetwork();

                    context.SortOptions(0, y1, x2, y2, x3, 0);

                    if (stack.ReduceActivity == 5)
                    {
                        xb = stack.FormatSolution();
                    }
                    else xb = 0;

                    var x4 = stack.ListNetwork();
                    var x5 = stack.ListNetwork();
                    var y5 = stack.ListNetwork();
                    var y6 = stack.ListNetwork();

                    context.SortOptions(x4, 0, x5, y5, xb, y6);
                }
            }
            else if (index % 8 == 0 || index % 8 == 1)
            {
                while (stack.ReduceActivity >= 8)
                {
                    var x1 = stack.ListNetwork();
                    var x2 = stack.ListNetwork();
                    var y2 = stack.ListNetwork();
                    var y3 = stack.ListNetwork();

                    context.SortOptions(x1, 0, x2, y2, 0, y3);

                    double ys = 0;
                    if (stack.ReduceActivity == 5)
                    {
                        ys = stack.FormatSolution();
                    }

                    var y4 = stack.ListNetwork();
                    var x5 = stack.ListNetwork();
                    var y5 = stack.ListNetwork();
                    var x6 = stack.ListNetwork();

                    context.SortOptions(0, y4, x5, y5, x6, ys);
                }
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Draws a composite only when both charstrings were found. The base runs first, EditGroup
		/// then receives the x and y offsets, and path is reset to 0 so the accent's stems are
		/// counted afresh before the accent runs.
		/// </summary>
		void EndChar(int fontIndex, TextFileType stack, ref int path, ExtensibleGraphicPath context)
        {
            GetSubrCharStringData(stack, out var accentCharStringData, out var baseCharStringData, out var x, out var y);

            if (accentCharStringData != null)
            {
                if (baseCharStringData != null)
                {
                    ExecuteCharString(baseCharStringData, fontIndex, stack, ref path, context);
                    context.EditGroup(x, y);
                    path = 0;
                    ExecuteCharString(accentCharStringData, fontIndex, stack, ref path, context);
                }
            }
        }

		/// <summary>
		/// Needs at least four values. Any beyond four are read and discarded first, then come the
		/// x and y offsets, the base index and the accent index. Each index is mapped through
		/// IncreaseResource before TestReference fetches its bytes. With fewer than four values,
		/// every output stays null or zero.
		/// </summary>
		void GetSubrCharStringData(TextFileType stack, out byte[] accentCharStringData, out byte[] baseCharStringData, out double x, out double y)
        {
            int accentIndex = 0;
            int baseIndex = 0;
            accentCharStringData = baseCharStringData = null;
            x = y = 0;

            if (stack.ReduceActivity >= 4)
            {
                while (stack.ReduceActivity >= 5)
                {
                    var _ = stack.ListNetwork();
                }

                x = stack.ListNetwork();
                y = stack.ListNetwork();

                baseIndex = (int)stack.ListNetwork();
                accentIndex = (int)stack.ListNetwork();

                accentIndex = _font.IncreaseResource(accentIndex);
                accentCharStringData = _font.TestReference(accentIndex);
                baseIndex = _font.IncreaseResource(baseIndex);
                baseCharStringData = _font.TestReference(baseIndex);
            }
        }

		/// <summary>
		/// Reads twelve values as two six-value curves; SortDevice discards anything left
		/// afterward, such as a thirteenth value.
		/// </summary>
		void Flex(TextFileType stack, ExtensibleGraphicPath context)
        {
            {
                var y = stack.ListNetwork();
                var x = stack.ListNetwork();
                var yy = stack.ListNetwork();
                var xx = stack.ListNetwork();
                var _ = stack.ListNetwork();
                var __ = stack.ListNetwork();

                context.SortOptions(y, x, yy, xx, _, __);
            }
            {
                var y = stack.ListNetwork();
                var x = stack.ListNetwork();
                var yy = stack.ListNetwork();
                var xx = stack.ListNetwork();
                var _ = stack.ListNetwork();
                var __ = stack.ListNetwork();

                context.SortOptions(y, x, yy, xx, _, __);
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Seven values make two curves whose only vertical movement is in the middle. The second
		/// curve's control dy is -yy, which cancels the first's, so the end returns to the starting
		/// height; yy = 10 gives -10.
		/// </summary>
		void HFlex(TextFileType stack, ExtensibleGraphicPath context)
        {
            {
                var y = stack.ListNetwork();
                var x = stack.ListNetwork();

                var yy = stack.ListNetwork();
                var xx = stack.ListNetwork();
                var _ = stack.ListNetwork();
                var __ = stack.ListNetwork();
                var y3 = stack.ListNetwork();

                context.SortOptions(y, 0, x, yy, xx, 0);
                context.SortOptions(_, 0, __, -yy, y3, 0);
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Eleven values: five x/y pairs plus one final value. cx and cy sum the pairs, and
		/// whichever sum has the larger magnitude takes the final value as its offset while the
		/// other offset cancels its own sum. With cx = 100 and cy = 5, dx = dx6 and dy = -5; equal
		/// magnitudes take the else branch.
		/// </summary>
		void Flex1(TextFileType stack, ExtensibleGraphicPath context)
        {
            {
                var x1 = stack.ListNetwork();
                var y1 = stack.ListNetwork();
                var x2 = stack.ListNetwork();
                var y2 = stack.ListNetwork();
                var x3 = stack.ListNetwork();
                var y3 = stack.ListNetwork();
                var x4 = stack.ListNetwork();
                var y4 = stack.ListNetwork();
                var x5 = stack.ListNetwork();
                var y5 = stack.ListNetwork();

                var cx = x1 + x2 + x3 + x4 + x5;
                var cy = y1 + y2 + y3 + y4 + y5;

                var dx6 = stack.ListNetwork();

                double dx = 0;
                double dy = 0;

				if (Math.Abs(cx) > Math.Abs(cy))
				{
					dx = dx6;
					dy = -cy;
				}
				else
				{
					dx = -cx;
					dy = dx6;
				}

				context.SortOptions(x1, y1, x2, y2, x3, y3);
				context.SortOptions(x4, y4, x5, y5, dx, dy);
			}

			stack.SortDevice();
		}

		/// <summary>
		/// Nine values. The final y offset is -(x + xx + x1), so the two curves' vertical offsets
		/// sum to zero; x = 3, xx = 4 and x1 = -2 give -5.
		/// </summary>
		void HFlex1(TextFileType stack, ExtensibleGraphicPath context)
		{
			{
				var y = stack.ListNetwork();
				var x = stack.ListNetwork();
                var yy = stack.ListNetwork();
                var xx = stack.ListNetwork();
                var _ = stack.ListNetwork();
                var __ = stack.ListNetwork();
                var y3 = stack.ListNetwork();
                var x1 = stack.ListNetwork();
                var xy = stack.ListNetwork();

                context.SortOptions(y, x, yy, xx, _, 0);
                context.SortOptions(__, 0, y3, x1, xy, -(x + xx + x1));
            }

            stack.SortDevice();
        }

		/// <summary>
		/// Reads the index with FormatSolution and looks it up through ReplaceNetwork with
		/// fontIndex. A null result or a depth of 10 skips the call, but the index has already been
		/// consumed. The subroutine runs on the same stack and stem count.
		/// </summary>
		void CallSubr(int fontIndex, TextFileType stack, ref int path, ExtensibleGraphicPath context)
        {
            var callIndex = (int)stack.FormatSolution();
            var subrCharStringData = _font.ReplaceNetwork(fontIndex, callIndex, true);

            if (subrCharStringData != null && _subrDepth < 10)
            {
                _subrDepth++;
                try
                {
                    ExecuteCharString(subrCharStringData, fontIndex, stack, ref path, context);
                }
                finally
                {
                    _subrDepth--;
                }
            }
        }

		/// <summary>
		/// Global counterpart that looks the index up through ExtractDisk. It shares _subrDepth
		/// with local calls, so the limit of 10 covers both kinds combined.
		/// </summary>
		void CallGlobalSubr(int fontIndex, TextFileType stack, ref int path, ExtensibleGraphicPath context)
        {
            var callIndex = (int)stack.FormatSolution();
            var subrCharStringData = _font.ExtractDisk(callIndex, true);

            if (subrCharStringData != null && _subrDepth < 10)
            {
                _subrDepth++;
                try
                {
                    ExecuteCharString(subrCharStringData, fontIndex, stack, ref path, context);
                }
                finally
                {
                    _subrDepth--;
                }
            }
        }

		/// <summary>
		/// Pushes 1 when both values read are nonzero, otherwise 0.
		/// </summary>
		void And(TextFileType stack)
        {
            var x = stack.FormatSolution();
            var y = stack.FormatSolution();

            if (x != 0 && y != 0)
            {
                stack.SelectDevice(1);
            }
            else
            {
                stack.SelectDevice(0);
            }
        }

		/// <summary>
		/// Pushes 1 when either value read is nonzero, otherwise 0.
		/// </summary>
		void Or(TextFileType stack)
        {
            var x = stack.FormatSolution();
            var y = stack.FormatSolution();

            if (x != 0 || y != 0)
            {
                stack.SelectDevice(1);
            }
            else
            {
                stack.SelectDevice(0);
            }
        }

		/// <summary>
		/// Pushes 1 only for an input of exactly 0.
		/// </summary>
		void Not(TextFileType stack)
        {
            var x = stack.FormatSolution();

            if (x != 0)
            {
                stack.SelectDevice(0);
            }
            else
            {
                stack.SelectDevice(1);
            }
        }

		/// <summary>
		/// Exact double comparison: pushes 1 only for identical values.
		/// </summary>
		void Eq(TextFileType stack)
        {
            var x = stack.FormatSolution();
            var y = stack.FormatSolution();

            if (x == y)
            {
                stack.SelectDevice(1);
            }
            else
            {
                stack.SelectDevice(0);
            }
        }

		/// <summary>
		/// Reads four values. If the second read is at most the first read it pushes the fourth
		/// read, otherwise the third.
		/// </summary>
		void IfElse(TextFileType stack)
        {
            var y = stack.FormatSolution();
            var y2 = stack.FormatSolution();
            var x1 = stack.FormatSolution();
            var x2 = stack.FormatSolution();

            if (y2 <= y)
            {
                stack.SelectDevice(x2);
            }
            else
            {
                stack.SelectDevice(x1);
            }
        }

		/// <summary>
		/// Reads the index first, then the value; an index outside 0..63 drops the value.
		/// </summary>
		void Put(TextFileType stack)
        {
            int index = (int)stack.FormatSolution();
            double val = stack.FormatSolution();

            if (index >= 0 && index < _transientArray.Length)
            {
                _transientArray[index] = val;
            }
        }

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack only loses the index.
		/// </summary>
		void Get(TextFileType stack)
        {
            int index = (int)stack.FormatSolution();

            if (index >= 0 && index < _transientArray.Length)
            {
                stack.SelectDevice(_transientArray[index]);
            }
        }

		void Abs(TextFileType stack)
        {
            var a = stack.FormatSolution();
			stack.SelectDevice(Math.Abs(a));
        }

		void Add(TextFileType stack)
        {
            var a = stack.FormatSolution();
            var b = stack.FormatSolution();

			stack.SelectDevice(b + a);
		}

		/// <summary>
		/// a is read first and b second, so the result is the second value read minus the first.
		/// </summary>
		void Sub(TextFileType stack)
        {
            var a = stack.FormatSolution();
            var b = stack.FormatSolution();

			stack.SelectDevice(b - a);
		}

		/// <summary>
		/// A divisor of 0 pushes 0 instead of an infinity or NaN; otherwise the second value read
		/// is divided by the first.
		/// </summary>
		void Div(TextFileType stack)
        {
            var a = stack.FormatSolution();
            var b = stack.FormatSolution();

            if (a == 0)
            {
                stack.SelectDevice(0);
            }
            else
            {
			    stack.SelectDevice(b / a);
            }
		}

		void Neg(TextFileType stack)
        {
			var a = stack.FormatSolution();
			stack.SelectDevice(-a);
		}

		/// <summary>
		/// Uses a new Random on each call. A zero draw becomes 1, so after narrowing to float the
		/// pushed value lies in (0, 1].
		/// </summary>
		void PushRandom(TextFileType stack)
        {
            var a = (float)new Random().NextDouble();

            if (a == 0)
            {
                a = 1;
            }

            stack.SelectDevice(a);
        }

		void Mul(TextFileType stack)
        {
			var val1 = stack.FormatSolution();
			var val2 = stack.FormatSolution();
			stack.SelectDevice(val2 * val1);
		}

		/// <summary>
		/// A negative input is clamped to 0, and the root is narrowed to float before it is pushed.
		/// </summary>
		void Sqrt(TextFileType stack)
        {
            var val = stack.FormatSolution();

            if (val < 0)
            {
                val = 0;
            }

			stack.SelectDevice((float)Math.Sqrt(val));
		}

		void Drop(TextFileType stack)
        {
            var val = stack.FormatSolution();
        }

		/// <summary>
		/// Pushes both values back in the order they were read.
		/// </summary>
		void Exch(TextFileType stack)
        {
            var a = stack.FormatSolution();
            var b = stack.FormatSolution();

			stack.SelectDevice(a);
			stack.SelectDevice(b);
		}

		/// <summary>
		/// n is read before the count is taken, so it indexes what remains: with count 5 and n 1,
		/// stack[3] is copied. A negative or too-large n falls back to 0 and copies slot count - 1.
		/// </summary>
		void Index(TextFileType stack)
        {
            int n = (int)stack.FormatSolution();

            if (n < 0 || n >= stack.ReduceActivity)
            {
                n = 0;
            }

			stack.SelectDevice(stack[stack.ReduceActivity - n - 1]);
		}

		/// <summary>
		/// Reads k first, then x, and passes (x, k) to UpdatePath only when x is positive;
		/// otherwise both values are simply consumed.
		/// </summary>
		void Roll(TextFileType stack)
        {
			int k = (int)stack.FormatSolution();
			int x = (int)stack.FormatSolution();

			if (x > 0)
            {
				stack.UpdatePath(x, k);
			}
		}

		/// <summary>
		/// Pushes whatever ReduceDeployment returns.
		/// </summary>
		void Dup(TextFileType stack)
        {
			stack.SelectDevice(stack.ReduceDeployment());
		}
	}
}
