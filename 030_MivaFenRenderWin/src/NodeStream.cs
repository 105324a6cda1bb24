/*
 * Turns one glyph's byte program into a GraphicPath. SplitRegistry resolves the glyph index and
 * fetches the glyph's bytes from the font object. Execute decodes operands onto a ViewScope stack
 * and hands each operator byte to a handler, and the handlers append moves, lines and cubic curves
 * to the path. Subroutine calls and accented-character composition re-enter Execute with the same
 * stack, path and stem count, within a shared nesting limit of 10. The stem count has to carry
 * across nested calls because it sets how many mask bytes follow a hint-mask or counter-mask
 * operator.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Calls on one instance share nestingDepth and transientArray, so glyphs interpreted through
	/// the same instance see values that earlier glyphs stored with Put.
	/// </summary>
	internal class NodeStream
	{
		/// <summary>
		/// The transient array gets 64 slots, which is the index range Put and Get accept.
		/// </summary>
		internal NodeStream(ProcessEventArgs font)
		{
			this.font = font;
			this.buffer = new byte[32];
			this.transientArray = new double[64];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index cannot be resolved or the font has no
		/// bytes for it, and otherwise one path. When cancelLength is not 65535 and lastFilter
		/// exists, a nonzero index is first mapped through SearchAspect; a mapped result of 0 means
		/// no glyph, and index 0 passes through unmapped. In every other case the index is only
		/// range-checked against PrintDialog.
		/// </summary>
		internal GlyphDefinition SplitRegistry(int glyphIndex)
		{
			GlyphDefinition result = new GlyphDefinition();
			if (this.font.CloneEmulator.cancelLength != 65535U && this.font.TestStream.lastFilter != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = (int)this.font.TestStream.SearchAspect((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return result;
					}
				}
			}
			else if (glyphIndex >= this.font.PrintDialog)
			{
				return result;
			}
			byte[] charString = this.font.UpdateDirectory(glyphIndex);
			if (charString != null)
			{
				int fontIndex = this.font.AttachEmulator(glyphIndex);
				int stemCount = 0;
				// The path is created with one starting item whose two points default to zero.
				GraphicPathItem startItem = new GraphicPathItem();
				startItem.ItemCommand = 1;
				startItem.Points = new double[2];
				GraphicPath path = new GraphicPath(startItem);
				// One stack serves the whole glyph, including any subroutines and accent parts run
				// from it.
				ViewScope stack = new ViewScope();
				try
				{
					this.Execute(charString, fontIndex, stack, ref stemCount, path);
					// Starts from the matrix on CloneEmulator. When the first IncreaseAction entry
					// has its own categoryToken, uriLength chooses the outcome: if true, the
					// entry's matrix is multiplied into a new PdfMatrix built from the base; if
					// false, the entry's matrix is used alone.
					PdfMatrix fontMatrix = this.font.CloneEmulator.categoryToken;
					if (this.font.IncreaseAction != null && this.font.IncreaseAction.Count > 0)
					{
						DiskConverter fontDict = this.font.IncreaseAction[0];
						if (fontDict != null && fontDict.categoryToken != null)
						{
							if (this.font.CloneEmulator.uriLength)
							{
								fontMatrix = new PdfMatrix(fontMatrix);
								fontMatrix.Multiply(fontDict.categoryToken);
							}
							else
							{
								fontMatrix = fontDict.categoryToken;
							}
						}
					}
					// ViewMemory receives a fresh PdfMatrix built from the chosen matrix rather
					// than that matrix object itself.
					PdfMatrix transform = new PdfMatrix(fontMatrix);
					path.ViewMemory(transform);
					// The path is added only after Execute and the transform both finish. An
					// exception from either is swallowed below, and the glyph then comes back with
					// no path.
					result.OrderCondition.Add(path);
				}
				catch
				{
				}
			}
			return result;
		}

		private void Execute(byte[] charString, int fontIndex, ViewScope stack, ref int stemCount, GraphicPath path)
		{
			// Lets the first stem or move operator in this call treat one surplus operand as the
			// advance width. The flag is local, so each nested Execute starts with it set again.
			bool widthPending = true;
			int op = 0;
			double value = 0.0;
			// Each byte either starts an operand, which is decoded and pushed, or is an operator;
			// operand forms advance i past their extra bytes. Bytes that match no branch are
			// skipped.
			for (int i = 0; i < charString.Length; i++)
			{
				op = (int)charString[i];
				if (op >= 32 && op <= 246)
				{
					value = (double)(op - 139);
					stack.HideSymbol(value);
				}
				else if (op >= 247 && op <= 250)
				{
					int next = (int)charString[i + 1];
					value = (double)((op - 247) * 256 + next + 108);
					stack.HideSymbol(value);
					i++;
				}
				else if (op >= 251 && op <= 254)
				{
					int next = (int)charString[i + 1];
					value = (double)(-(op - 251) * 256 - next - 108);
					stack.HideSymbol(value);
					i++;
				}
				else if (op == 255)
				{
					short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
					int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
					value = (double)(integerPart + fractionPart / 65536f);
					stack.HideSymbol(value);
					i += 4;
				}
				else if (op == 28)
				{
					value = (double)(short)((charString[i + 1] << 8) + charString[i + 2]);
					stack.HideSymbol(value);
					i += 2;
				}
				else if (op == 1)
				{
					this.HStem(stack, ref stemCount, ref widthPending);
				}
				else if (op == 3)
				{
					this.VStem(stack, ref stemCount, ref widthPending);
				}
				else if (op == 4)
				{
					this.VMoveTo(stack, path, ref widthPending);
				}
				else if (op == 5)
				{
					this.RLineTo(stack, path);
				}
				else if (op == 6)
				{
					this.HLineTo(stack, path);
				}
				else if (op == 7)
				{
					this.VLineTo(stack, path);
				}
				else if (op == 8)
				{
					this.RRCurveTo(stack, path);
				}
				else if (op == 10)
				{
					this.CallSubr(fontIndex, stack, ref stemCount, path);
				}
				else if (op == 12)
				{
					switch (charString[i + 1])
					{
						case 3:
							this.And(stack);
							break;
						case 4:
							this.Or(stack);
							break;
						case 5:
							this.Not(stack);
							break;
						case 9:
							this.Abs(stack);
							break;
						case 10:
							this.Add(stack);
							break;
						case 11:
							this.Sub(stack);
							break;
						case 12:
							this.Div(stack);
							break;
						case 14:
							this.Neg(stack);
							break;
						case 15:
							this.Eq(stack);
							break;
						case 18:
							this.Drop(stack);
							break;
						case 20:
							this.Put(stack);
							break;
						case 21:
							this.Get(stack);
							break;
						case 22:
							this.IfElse(stack);
							break;
						case 23:
							this.RandomValue(stack);
							break;
						case 24:
							this.Mul(stack);
							break;
						case 26:
							this.Sqrt(stack);
							break;
						case 27:
							this.Dup(stack);
							break;
						case 28:
							this.Exch(stack);
							break;
						case 29:
							this.Index(stack);
							break;
						case 30:
							this.Roll(stack);
							break;
						case 34:
							this.HFlex(stack, path);
							break;
						case 35:
							this.Flex(stack, path);
							break;
						case 36:
							this.HFlex1(stack, path);
							break;
						case 37:
							this.Flex1(stack, path);
							break;
					}
					i++;
				}
				else if (op == 14)
				{
					this.EndChar(fontIndex, stack, ref stemCount, path);
				}
				else if (op == 18)
				{
					this.HStem(stack, ref stemCount, ref widthPending);
				}
				else if (op == 19)
				{
					// HintMask returns how many mask bytes follow the operator; adding that to i
					// skips them so they are not decoded as operands or operators.
					i += this.HintMask(stack, ref stemCount, ref widthPending);
				}
				else if (op == 20)
				{
					i += this.CntrMask(stack, ref stemCount, ref widthPending);
				}
				else if (op == 21)
				{
					this.RMoveTo(stack, path, ref widthPending);
				}
				else if (op == 22)
				{
					this.HMoveTo(stack, path, ref widthPending);
				}
				else if (op == 23)
				{
					this.VStem(stack, ref stemCount, ref widthPending);
				}
				else if (op == 24)
				{
					this.RCurveLine(stack, path);
				}
				else if (op == 25)
				{
					this.RLineCurve(stack, path);
				}
				else if (op == 26)
				{
					this.VVCurveTo(stack, path);
				}
				else if (op == 27)
				{
					this.HHCurveTo(stack, path);
				}
				else if (op == 29)
				{
					this.CallGSubr(fontIndex, stack, ref stemCount, path);
				}
				else if (op == 30)
				{
					this.VHCurveTo(stack, path);
				}
				else if (op == 31)
				{
					this.HVCurveTo(stack, path);
				}
			}
		}

		/// <summary>
		/// Only the number of stems matters here: operand pairs are taken and discarded while
		/// stemCount grows, because that count later sets mask lengths. An odd operand count while
		/// widthPending holds means one extra value, which CleanActivator takes as the width. For
		/// example, five operands give one width and two stems.
		/// </summary>
		private void HStem(ViewScope stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.SearchAspect % 2 == 1)
			{
				double width = stack.CleanActivator();
				widthPending = false;
			}
			while (stack.SearchAspect > 0)
			{
				stemCount++;
				double edge = stack.ViewImage();
				double size = stack.ViewImage();
			}
		}

		/// <summary>
		/// Counts stems the same way as HStem. HintMask and CntrMask also call it for stems that
		/// appear without an explicit stem operator.
		/// </summary>
		private void VStem(ViewScope stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.SearchAspect % 2 == 1)
			{
				stack.CleanActivator();
				widthPending = false;
			}
			while (stack.SearchAspect > 0)
			{
				stemCount++;
				double edge = stack.ViewImage();
				double size = stack.ViewImage();
			}
		}

		/// <summary>
		/// Any operands still on the stack before a mask are counted as vertical stems first. Then
		/// one mask byte covers each eight stems: stemCount 8 gives 7/8+1 = 1 byte, 9 gives 2, and
		/// 0 gives 0, so nothing is skipped.
		/// </summary>
		private int HintMask(ViewScope stack, ref int stemCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.SearchAspect > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}
			stack.ReduceProcess();
			return maskLength;
		}

		/// <summary>
		/// Counts and skips its mask bytes exactly as HintMask does.
		/// </summary>
		private int CntrMask(ViewScope stack, ref int stemCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.SearchAspect > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}
			stack.ReduceProcess();
			return maskLength;
		}

		/// <summary>
		/// Takes two operands as a relative move. A third operand, making the count odd while the
		/// width is pending, is taken as the width first. The width check has to come before the x
		/// and y reads, or the width would be read as x.
		/// </summary>
		private void RMoveTo(ViewScope stack, GraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.SearchAspect % 2 == 1)
			{
				double width = stack.CleanActivator();
				widthPending = false;
			}
			double x = stack.CleanActivator();
			double y = stack.CleanActivator();
			path.BuildPackage(x, y);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Takes one operand, so here an even count (two) means a width is present. The x value
		/// goes to BuildPackage with a zero y.
		/// </summary>
		private void HMoveTo(ViewScope stack, GraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.SearchAspect % 2 == 0)
			{
				double width = stack.CleanActivator();
				widthPending = false;
			}
			double x = stack.CleanActivator();
			path.BuildPackage(x, 0.0);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Mirror of HMoveTo: an even count means a width is present, and the single y goes to
		/// BuildPackage with a zero x.
		/// </summary>
		private void VMoveTo(ViewScope stack, GraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.SearchAspect % 2 == 0)
			{
				double width = stack.CleanActivator();
				widthPending = false;
			}
			double y = stack.CleanActivator();
			path.BuildPackage(0.0, y);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Each pair becomes one relative line; a single operand left over is not drawn.
		/// </summary>
		private void RLineTo(ViewScope stack, GraphicPath path)
		{
			while (stack.SearchAspect >= 2)
			{
				double x = stack.CleanActivator();
				double y = stack.CleanActivator();
				path.SelectAction(x, y);
			}
			stack.ReduceProcess();
		}

		/// <summary>
		/// Lines alternate between horizontal and vertical. An odd count starts with one horizontal
		/// segment and then takes vertical/horizontal pairs, so a b c gives (a,0), (0,b), (c,0). An
		/// even count is taken as horizontal/vertical pairs, so a b gives (a,0), (0,b).
		/// </summary>
		private void HLineTo(ViewScope stack, GraphicPath path)
		{
			if (stack.SearchAspect % 2 == 1)
			{
				double x = stack.CleanActivator();
				path.SelectAction(x, 0.0);
				while (stack.SearchAspect > 0)
				{
					double y = stack.CleanActivator();
					path.SelectAction(0.0, y);
					x = stack.CleanActivator();
					path.SelectAction(x, 0.0);
				}
			}
			while (stack.SearchAspect > 0)
			{
				double x2 = stack.CleanActivator();
				path.SelectAction(x2, 0.0);
				double y2 = stack.CleanActivator();
				path.SelectAction(0.0, y2);
			}
		}

		/// <summary>
		/// Mirror of HLineTo starting vertical: a b c gives (0,a), (b,0), (0,c).
		/// </summary>
		private void VLineTo(ViewScope stack, GraphicPath path)
		{
			if (stack.SearchAspect % 2 == 1)
			{
				double y = stack.CleanActivator();
				path.SelectAction(0.0, y);
				while (stack.SearchAspect > 0)
				{
					double x = stack.CleanActivator();
					path.SelectAction(x, 0.0);
					y = stack.CleanActivator();
					path.SelectAction(0.0, y);
				}
			}
			while (stack.SearchAspect > 0)
			{
				double y2 = stack.CleanActivator();
				path.SelectAction(0.0, y2);
				double x2 = stack.CleanActivator();
				path.SelectAction(x2, 0.0);
			}
		}

		/// <summary>
		/// Each group of six operands is one relative cubic curve; fewer than six left over are not
		/// drawn.
		/// </summary>
		private void RRCurveTo(ViewScope stack, GraphicPath path)
		{
			while (stack.SearchAspect >= 6)
			{
				double x1 = stack.CleanActivator();
				double y = stack.CleanActivator();
				double x2 = stack.CleanActivator();
				double y2 = stack.CleanActivator();
				double x3 = stack.CleanActivator();
				double y3 = stack.CleanActivator();
				path.SortPlugin(x1, y, x2, y2, x3, y3);
			}
			stack.ReduceProcess();
		}

		/// <summary>
		/// Curves take six operands at a time while at least eight remain, which leaves the final
		/// two for one line. For example, 14 operands give two curves and then a line.
		/// </summary>
		private void RCurveLine(ViewScope stack, GraphicPath path)
		{
			while (stack.SearchAspect >= 8)
			{
				double x1 = stack.CleanActivator();
				double y = stack.CleanActivator();
				double x2 = stack.CleanActivator();
				double y2 = stack.CleanActivator();
				double x3 = stack.CleanActivator();
				double y3 = stack.CleanActivator();
				path.SortPlugin(x1, y, x2, y2, x3, y3);
			}
			double x4 = stack.CleanActivator();
			double y4 = stack.CleanActivator();
			path.SelectAction(x4, y4);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Lines take pairs while at least eight operands remain, and the final six form one curve.
		/// For example, 10 operands give two lines and then a curve.
		/// </summary>
		private void RLineCurve(ViewScope stack, GraphicPath path)
		{
			while (stack.SearchAspect >= 8)
			{
				double x = stack.CleanActivator();
				double y = stack.CleanActivator();
				path.SelectAction(x, y);
			}
			double x2 = stack.CleanActivator();
			double y2 = stack.CleanActivator();
			double x3 = stack.CleanActivator();
			double y3 = stack.CleanActivator();
			double x4 = stack.CleanActivator();
			double y4 = stack.CleanActivator();
			path.SortPlugin(x2, y2, x3, y3, x4, y4);
			stack.ReduceProcess();
		}

		/// <summary>
		/// An odd count carries a leading dx that applies to the first curve only; dx1 is reset to
		/// 0 afterwards, so later curves start straight up or down. Each curve takes four operands
		/// and has no x change at its end: the operands d a b c e give the curve (d,a,b,c,0,e).
		/// </summary>
		private void VVCurveTo(ViewScope stack, GraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.SearchAspect % 2 == 1)
			{
				dx1 = stack.CleanActivator();
			}
			while (stack.SearchAspect >= 4)
			{
				double dy1 = stack.CleanActivator();
				double dx2 = stack.CleanActivator();
				double dy2 = stack.CleanActivator();
				double dy3 = stack.CleanActivator();
				path.SortPlugin(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			stack.ReduceProcess();
		}

		/// <summary>
		/// Mirror of VVCurveTo: an odd leading value is the first curve's dy, and each curve has no
		/// y change at its end.
		/// </summary>
		private void HHCurveTo(ViewScope stack, GraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.SearchAspect % 2 == 1)
			{
				dy1 = stack.CleanActivator();
			}
			while (stack.SearchAspect >= 4)
			{
				double dx1 = stack.CleanActivator();
				double dx2 = stack.CleanActivator();
				double dy2 = stack.CleanActivator();
				double dx3 = stack.CleanActivator();
				path.SortPlugin(dx1, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			stack.ReduceProcess();
		}

		/// <summary>
		/// Curves alternate between starting vertical and starting horizontal, four operands each.
		/// A count one above a multiple of four carries an extra final value for the last curve's
		/// otherwise-zero end coordinate. The first branch handles counts 4, 5, 12, 13 and so on;
		/// the second handles 0, 1, 8, 9, 16, 17 and so on; any other count draws nothing.
		/// </summary>
		private void VHCurveTo(ViewScope stack, GraphicPath path)
		{
			int count = stack.SearchAspect;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ViewImage();
				}
				// C# evaluates arguments left to right, so the four CleanActivator calls fill dy1,
				// dx2, dy2 and dx3 in stream order. For count 5, the extra value already read by
				// ViewImage fills the end point's y.
				path.SortPlugin(0.0, stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), last);
				while (stack.SearchAspect >= 8)
				{
					double dx1 = stack.CleanActivator();
					double dx2 = stack.CleanActivator();
					double dy2 = stack.CleanActivator();
					double dy3 = stack.CleanActivator();
					path.SortPlugin(dx1, 0.0, dx2, dy2, 0.0, dy3);
					// last is read only when exactly five operands remain after this curve's four,
					// which means the final curve carries the extra value.
					last = (stack.SearchAspect == 5) ? stack.ViewImage() : 0.0;
					path.SortPlugin(0.0, stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SearchAspect >= 8)
				{
					path.SortPlugin(0.0, stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), 0.0);
					// Same rule as the first branch: the extra value is read only before the final
					// curve, and here it fills that curve's end x.
					double last = (stack.SearchAspect == 5) ? stack.ViewImage() : 0.0;
					path.SortPlugin(stack.CleanActivator(), 0.0, stack.CleanActivator(), stack.CleanActivator(), last, stack.CleanActivator());
				}
			}
			stack.ReduceProcess();
		}

		/// <summary>
		/// Mirror of VHCurveTo in which the first curve starts horizontal; for count 5, the extra
		/// value fills the end point's x instead of y.
		/// </summary>
		private void HVCurveTo(ViewScope stack, GraphicPath path)
		{
			int count = stack.SearchAspect;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ViewImage();
				}
				path.SortPlugin(stack.CleanActivator(), 0.0, stack.CleanActivator(), stack.CleanActivator(), last, stack.CleanActivator());
				while (stack.SearchAspect >= 8)
				{
					path.SortPlugin(0.0, stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), 0.0);
					last = (stack.SearchAspect == 5) ? stack.ViewImage() : 0.0;
					path.SortPlugin(stack.CleanActivator(), 0.0, stack.CleanActivator(), stack.CleanActivator(), last, stack.CleanActivator());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.SearchAspect >= 8)
				{
					path.SortPlugin(stack.CleanActivator(), 0.0, stack.CleanActivator(), stack.CleanActivator(), 0.0, stack.CleanActivator());
					double last = (stack.SearchAspect == 5) ? stack.ViewImage() : 0.0;
					path.SortPlugin(0.0, stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), stack.CleanActivator(), last);
				}
			}
			stack.ReduceProcess();
		}

		/// <summary>
		/// Twelve operands become two consecutive relative curves; any operand beyond these twelve
		/// is not drawn.
		/// </summary>
		private void Flex(ViewScope stack, GraphicPath path)
		{
			double x = stack.CleanActivator();
			double y = stack.CleanActivator();
			double x2 = stack.CleanActivator();
			double y2 = stack.CleanActivator();
			double x3 = stack.CleanActivator();
			double y3 = stack.CleanActivator();
			path.SortPlugin(x, y, x2, y2, x3, y3);
			x = stack.CleanActivator();
			y = stack.CleanActivator();
			x2 = stack.CleanActivator();
			y2 = stack.CleanActivator();
			x3 = stack.CleanActivator();
			y3 = stack.CleanActivator();
			path.SortPlugin(x, y, x2, y2, x3, y3);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Seven operands: six are horizontal steps, and x3 serves as the y step of the first
		/// curve's second control point.
		/// </summary>
		private void HFlex(ViewScope stack, GraphicPath path)
		{
			double x1 = stack.CleanActivator();
			double x2 = stack.CleanActivator();
			double x3 = stack.CleanActivator();
			double x4 = stack.CleanActivator();
			double x5 = stack.CleanActivator();
			double x6 = stack.CleanActivator();
			double x7 = stack.CleanActivator();
			// HFlex keeps both curves flat apart from one y step, x3, which the second
			// curve undoes.
			path.SortPlugin(x1, 0.0, x2, x3, x4, 0.0);
			path.SortPlugin(x5, 0.0, x6, -x3, x7, 0.0);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Eleven operands: five relative points and one last value. last is used on whichever axis
		/// moved farther over the five points, and the other axis of the final point cancels the
		/// running total, so the pair of curves ends level with its start on that axis. For
		/// example, steps summing to x 100 and y 20 give x6 = last and y6 = -20; equal sums put
		/// last on y.
		/// </summary>
		private void Flex1(ViewScope stack, GraphicPath path)
		{
			double x1 = stack.CleanActivator();
			double y1 = stack.CleanActivator();
			double x2 = stack.CleanActivator();
			double y2 = stack.CleanActivator();
			double x3 = stack.CleanActivator();
			double y3 = stack.CleanActivator();
			double x4 = stack.CleanActivator();
			double y4 = stack.CleanActivator();
			double x5 = stack.CleanActivator();
			double y5 = stack.CleanActivator();
			double sumX = x1 + x2 + x3 + x4 + x5;
			double sumY = y1 + y2 + y3 + y4 + y5;
			double last = stack.CleanActivator();
			double x6 = -sumX;
			double y6 = -sumY;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				x6 = last;
			}
			else
			{
				y6 = last;
			}
			path.SortPlugin(x1, y1, x2, y2, x3, y3);
			path.SortPlugin(x4, y4, x5, y5, x6, y6);
			stack.ReduceProcess();
		}

		/// <summary>
		/// Nine operands; the first curve ends with no y step and the second starts with none.
		/// </summary>
		private void HFlex1(ViewScope stack, GraphicPath path)
		{
			double x1 = stack.CleanActivator();
			double y = stack.CleanActivator();
			double x2 = stack.CleanActivator();
			double y2 = stack.CleanActivator();
			double x3 = stack.CleanActivator();
			double x4 = stack.CleanActivator();
			double x5 = stack.CleanActivator();
			double y3 = stack.CleanActivator();
			double x6 = stack.CleanActivator();
			// The last y step of the second curve undoes all earlier y steps, so the outline ends at
			// the start height.
			path.SortPlugin(x1, y, x2, y2, x3, 0.0);
			path.SortPlugin(x4, 0.0, x5, y3, x6, -(y + y2 + y3));
			stack.ReduceProcess();
		}

		/// <summary>
		/// Only the accent form with four operands draws anything: the base glyph runs,
		/// SelectProject receives the offset, and the accent runs into the same path. stemCount is
		/// reset before the accent so its hint masks count only its own stems. Without those
		/// operands nothing happens, and Execute carries on with any later bytes.
		/// </summary>
		private void EndChar(int fontIndex, ViewScope stack, ref int stemCount, GraphicPath path)
		{
			byte[] accentCharString;
			byte[] baseCharString;
			double x;
			double y;
			this.ReadAccent(stack, out accentCharString, out baseCharString, out x, out y);
			if (accentCharString != null && baseCharString != null && this.nestingDepth < MaxNestingDepth)
			{
				this.nestingDepth++;
				try
				{
					this.Execute(baseCharString, fontIndex, stack, ref stemCount, path);
					path.SelectProject(x, y);
					stemCount = 0;
					this.Execute(accentCharString, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.nestingDepth--;
				}
			}
		}

		/// <summary>
		/// With at least four operands, surplus values beyond four are taken and dropped, then the
		/// x offset, y offset, base code and accent code follow in that order. Each code is mapped
		/// through IncreaseActivity before UpdateDirectory fetches its bytes. With fewer than four
		/// operands, both outputs stay null.
		/// </summary>
		private void ReadAccent(ViewScope stack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharString = (baseCharString = null);
			offsetX = (offsetY = 0.0);
			if (stack.SearchAspect >= 4)
			{
				while (stack.SearchAspect >= 5)
				{
					double width = stack.CleanActivator();
				}
				offsetX = stack.CleanActivator();
				offsetY = stack.CleanActivator();
				baseCode = (int)stack.CleanActivator();
				accentCode = (int)stack.CleanActivator();
				accentCode = this.font.IncreaseActivity(accentCode);
				accentCharString = this.font.UpdateDirectory(accentCode);
				baseCode = this.font.IncreaseActivity(baseCode);
				baseCharString = this.font.UpdateDirectory(baseCode);
			}
		}

		/// <summary>
		/// The index from ViewImage selects a subroutine for this fontIndex. Its bytes run in a
		/// nested Execute on the same stack and path, so operands it pushes and segments it draws
		/// carry back to the caller. A null lookup, or nestingDepth already at MaxNestingDepth,
		/// skips the call silently, and the finally keeps nestingDepth balanced if the nested run
		/// throws.
		/// </summary>
		private void CallSubr(int fontIndex, ViewScope stack, ref int stemCount, GraphicPath path)
		{
			int subrIndex = (int)stack.ViewImage();
			byte[] subr = this.font.OrderProcess(fontIndex, subrIndex, true);
			if (subr != null && this.nestingDepth < MaxNestingDepth)
			{
				this.nestingDepth++;
				try
				{
					this.Execute(subr, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.nestingDepth--;
				}
			}
		}

		/// <summary>
		/// Works like CallSubr, except that the GenerateForm lookup takes no font index.
		/// </summary>
		private void CallGSubr(int fontIndex, ViewScope stack, ref int stemCount, GraphicPath path)
		{
			int subrIndex = (int)stack.ViewImage();
			byte[] subr = this.font.GenerateForm(subrIndex, true);
			if (subr != null && this.nestingDepth < MaxNestingDepth)
			{
				this.nestingDepth++;
				try
				{
					this.Execute(subr, fontIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.nestingDepth--;
				}
			}
		}

		/// <summary>
		/// The logical operators treat any nonzero value as true and push 1.0 or 0.0.
		/// </summary>
		private void And(ViewScope stack)
		{
			double first = stack.ViewImage();
			double second = stack.ViewImage();
			if (second != 0.0 && first != 0.0)
			{
				stack.HideSymbol(1.0);
				return;
			}
			stack.HideSymbol(0.0);
		}

		private void Or(ViewScope stack)
		{
			double first = stack.ViewImage();
			double second = stack.ViewImage();
			if (second != 0.0 || first != 0.0)
			{
				stack.HideSymbol(1.0);
				return;
			}
			stack.HideSymbol(0.0);
		}

		private void Not(ViewScope stack)
		{
			double value = stack.ViewImage();
			if (value != 0.0)
			{
				stack.HideSymbol(0.0);
				return;
			}
			stack.HideSymbol(1.0);
		}

		/// <summary>
		/// Pushes 1.0 only when the two values are exactly equal as doubles.
		/// </summary>
		private void Eq(ViewScope stack)
		{
			double first = stack.ViewImage();
			if (stack.ViewImage() != first)
			{
				stack.HideSymbol(0.0);
				return;
			}
			stack.HideSymbol(1.0);
		}

		/// <summary>
		/// Four values are taken in the order v2, v1, s2, s1; s1 is pushed when v1 &lt;= v2,
		/// otherwise s2. For example, values taken as 5, 3, 20, 10 give v1 3 &lt;= v2 5, so 10 is
		/// pushed.
		/// </summary>
		private void IfElse(ViewScope stack)
		{
			double v2 = stack.ViewImage();
			double v1 = stack.ViewImage();
			double s2 = stack.ViewImage();
			double s1 = stack.ViewImage();
			if (v1 <= v2)
			{
				stack.HideSymbol(s1);
				return;
			}
			stack.HideSymbol(s2);
		}

		/// <summary>
		/// An out-of-range index discards the value. The int cast truncates, so an index of 2.7
		/// stores at slot 2.
		/// </summary>
		private void Put(ViewScope stack)
		{
			int index = (int)stack.ViewImage();
			double value = stack.ViewImage();
			if (index >= 0 && index < this.transientArray.Length)
			{
				this.transientArray[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, which leaves the stack one value shorter.
		/// </summary>
		private void Get(ViewScope stack)
		{
			int index = (int)stack.ViewImage();
			if (index >= 0 && index < this.transientArray.Length)
			{
				stack.HideSymbol(this.transientArray[index]);
			}
		}

		private void Abs(ViewScope stack)
		{
			double value = stack.ViewImage();
			stack.HideSymbol(Math.Abs(value));
		}

		private void Add(ViewScope stack)
		{
			double first = stack.ViewImage();
			double second = stack.ViewImage();
			stack.HideSymbol(second + first);
		}

		/// <summary>
		/// Subtracts the first value taken from the second: values taken as 3 then 10 push 7.
		/// </summary>
		private void Sub(ViewScope stack)
		{
			double first = stack.ViewImage();
			double second = stack.ViewImage();
			stack.HideSymbol(second - first);
		}

		/// <summary>
		/// A zero divisor pushes 0 instead of an infinity or NaN.
		/// </summary>
		private void Div(ViewScope stack)
		{
			double divisor = stack.ViewImage();
			double dividend = stack.ViewImage();
			if (divisor == 0.0)
			{
				stack.HideSymbol(0.0);
				return;
			}
			stack.HideSymbol(dividend / divisor);
		}

		private void Neg(ViewScope stack)
		{
			double value = stack.ViewImage();
			stack.HideSymbol(-value);
		}

		/// <summary>
		/// Creates a new Random on each call. The value is rounded to float and a 0 is replaced by
		/// 1, so this never pushes zero.
		/// </summary>
		private void RandomValue(ViewScope stack)
		{
			double value = (double)((float)new Random().NextDouble());
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.HideSymbol(value);
		}

		private void Mul(ViewScope stack)
		{
			double first = stack.ViewImage();
			double second = stack.ViewImage();
			stack.HideSymbol(second * first);
		}

		/// <summary>
		/// Negative inputs are clamped to 0, and the root is rounded through float before it is
		/// pushed.
		/// </summary>
		private void Sqrt(ViewScope stack)
		{
			double value = stack.ViewImage();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.HideSymbol((double)((float)Math.Sqrt(value)));
		}

		private void Drop(ViewScope stack)
		{
			stack.ViewImage();
		}

		private void Exch(ViewScope stack)
		{
			double first = stack.ViewImage();
			double second = stack.ViewImage();
			stack.HideSymbol(first);
			stack.HideSymbol(second);
		}

		/// <summary>
		/// An index below zero, or not below the count, is treated as 0, which pushes
		/// stack[SearchAspect - 1]; index n pushes stack[SearchAspect - 1 - n].
		/// </summary>
		private void Index(ViewScope stack)
		{
			int index = (int)stack.ViewImage();
			if (index < 0 || index >= stack.SearchAspect)
			{
				index = 0;
			}
			stack.HideSymbol(stack[stack.SearchAspect - index - 1]);
		}

		/// <summary>
		/// A count of zero or less does nothing; otherwise the count and shift go to UncheckPane.
		/// </summary>
		private void Roll(ViewScope stack)
		{
			int shift = (int)stack.ViewImage();
			int count = (int)stack.ViewImage();
			if (count > 0)
			{
				stack.UncheckPane(count, shift);
			}
		}

		private void Dup(ViewScope stack)
		{
			stack.HideSymbol(stack.DetachProcess());
		}

		private byte[] buffer;

		/// <summary>
		/// Supplies glyph bytes, subroutines, code mapping and matrices for every glyph this
		/// instance interprets.
		/// </summary>
		private ProcessEventArgs font;

		/// <summary>
		/// Storage for Put and Get. Nothing in this class clears it, so stored values persist
		/// across glyphs.
		/// </summary>
		private double[] transientArray;

		/// <summary>
		/// Limit on combined subroutine and accent nesting; calls deeper than this are skipped
		/// rather than run.
		/// </summary>
		private const int MaxNestingDepth = 10;

		/// <summary>
		/// Current nesting level, raised before each nested Execute and lowered in its finally.
		/// </summary>
		private int nestingDepth;
	}
}
