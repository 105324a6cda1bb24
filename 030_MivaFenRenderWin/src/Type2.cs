/*
 * Turns a glyph's Type 2 charstring into path commands. CheckPath resolves the glyph index,
 * fetches the charstring and a font-dictionary index from the font, and passes them to Interpret.
 * Interpret decodes operand bytes onto a ViewSet stack and hands each operator to a helper, which
 * consumes those operands and calls the path. Subroutine calls and accented endchar re-enter
 * Interpret with the same stack, hint count and path, bounded by the instance fields subrDepth and
 * seacActive. After a successful run, CheckPath applies the chosen font matrix to the path and
 * stores the built result in the returned glyph.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Keeps the state that outlives one Interpret call: the font source, the put/get scratch
	/// array, and the nesting guards for subroutines and composites. Because these live on the
	/// instance, concurrent CheckPath calls on one instance would share them.
	/// </summary>
	internal class NetworkLayout
	{
		private byte[] workBuffer;
		private ConditionLoader font;
		/// <summary>
		/// Sixty-four scratch slots for the put and get operators. Only Put writes them and nothing
		/// in this class clears them, so values persist from one glyph to the next.
		/// </summary>
		private double[] transientArray;
		/// <summary>
		/// Caps how deep CallSubr and CallGSubr may nest. A call made at depth 10 is skipped rather
		/// than run.
		/// </summary>
		private const int MaxSubrNesting = 10;
		private int subrDepth;
		/// <summary>
		/// True while an accented composite is being drawn, so that an endchar inside the base or
		/// accent charstring does not start a second composite.
		/// </summary>
		private bool seacActive;
		internal NetworkLayout(ConditionLoader font)
		{
			this.font = font;
			workBuffer = new byte[32];
			transientArray = new double[64];
		}
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition CheckPath(int glyphIndex, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
			// Index mapping through JoinXmlFile applies unless parentUri is 65535 or activeLock is
			// null. Glyph 0 is never passed through the mapping.
			if (font.ResolvePlugin.parentUri != 65535 && font.JoinXmlFile.activeLock != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = font.JoinXmlFile.GeneratePane((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						// A nonzero index that maps to 0 yields the empty glyph without any
						// interpretation.
						return glyph;
					}
				}
			}
			else if (glyphIndex >= font.IncreaseAddin)
			{
				// Without mapping, any index at or beyond IncreaseAddin yields the empty glyph.
				return glyph;
			}
			byte[] charstring = font.HideXmlFile(glyphIndex);
			if (charstring != null)
			{
				int fontDictIndex = font.EditDeployment(glyphIndex);
				// Starts at zero for each glyph and is passed by ref through every nested call, so
				// mask lengths count all stems declared so far, including those declared in
				// subroutines.
				int hintCount = 0;
				ViewSet stack = new ViewSet();
				path.ProcessTeltanex();
				// Any exception thrown during decoding, such as an operand read past the end of
				// the charstring, lands in the empty catch. The glyph is then returned without a
				// path because the Add below is skipped.
				try
				{
					Interpret(charstring, fontDictIndex, stack, ref hintCount, path);
					// The default matrix comes from ResolvePlugin. When the first QuoteMemory
					// entry carries a matrix, lastReason decides whether that matrix is combined
					// with the default or replaces it.
					MivaFen.Graphics.PdfMatrix pdfMatrix = font.ResolvePlugin.userDataID;
					if (font.QuoteMemory != null && font.QuoteMemory.Count > 0)
					{
						PageResolver pageResolver = font.QuoteMemory[0];
						if (pageResolver != null && (object)pageResolver.userDataID != null)
						{
							if (font.ResolvePlugin.lastReason)
							{
								// Multiply runs on a newly built matrix, so the object held by
								// ResolvePlugin is not the one multiplied.
								pdfMatrix = new MivaFen.Graphics.PdfMatrix(pdfMatrix);
								pdfMatrix.Multiply(pageResolver.userDataID);
							}
							else
							{
								pdfMatrix = pageResolver.userDataID;
							}
						}
					}
					MivaFen.Graphics.PdfMatrix geometricTransform = new MivaFen.Graphics.PdfMatrix(pdfMatrix);
					path.ConnectToolbox(geometricTransform);
					// Reached only when interpretation and the transform both finished without
					// throwing.
					glyph.HideConnection.Add(path.BatchBuildAction());
				}
				catch
				{
				}
			}
			return glyph;
		}
		private void Interpret(byte[] charstring, int fontDictIndex, ViewSet stack, ref int hintCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// A local flag, so every nested Interpret call for a subroutine or seac part starts
			// with a width still allowed.
			bool widthPending = true;
			for (int i = 0; i < charstring.Length; i++)
			{
				int op = charstring[i];
				double value;
				if (op >= 32 && op <= 246)
				{
					// Single-byte integers cover -107..107. For example, byte 139 gives 0 and byte
					// 32 gives -107.
					value = op - 139.0;
					stack.RemoveFunction(value);
					continue;
				}
				if (op >= 247 && op <= 250)
				{
					int next = charstring[i + 1];
					// Two-byte positive integers cover 108..1131. For example, 247,0 gives 108 and
					// 250,255 gives 3*256+255+108 = 1131.
					value = (op - 247) * 256 + next + 108;
					stack.RemoveFunction(value);
					i++;
					continue;
				}
				if (op >= 251 && op <= 254)
				{
					int next = charstring[i + 1];
					// Mirror of the positive range. For example, 254,255 gives -(3*256)-255-108 =
					// -1131.
					value = -(op - 251) * 256 - next - 108;
					stack.RemoveFunction(value);
					i++;
					continue;
				}
				switch (op)
				{
				case 1:
				{
					HStem(stack, ref hintCount, ref widthPending);
					continue;
				}
				// These operator bytes are accepted and skipped, and their operands stay on the
				// stack.
				case 2:
				case 9:
				case 11:
				case 13:
				case 15:
				case 16:
				case 17:
				{
					continue;
				}
				case 3:
				{
					VStem(stack, ref hintCount, ref widthPending);
					continue;
				}
				case 4:
				{
					VMoveTo(stack, path, ref widthPending);
					continue;
				}
				case 5:
				{
					RLineTo(stack, path);
					continue;
				}
				case 6:
				{
					HLineTo(stack, path);
					continue;
				}
				case 7:
				{
					VLineTo(stack, path);
					continue;
				}
				case 8:
				{
					RRCurveTo(stack, path);
					continue;
				}
				case 10:
				{
					CallSubr(fontDictIndex, stack, ref hintCount, path);
					continue;
				}
				// Escape operator: the following byte selects the operation. A second byte that is
				// not listed does nothing, and i++ skips that byte in either case.
				case 12:
				{
					switch (charstring[i + 1])
					{
					case 3:
					{
						And(stack);
						break;
					}
					case 4:
					{
						Or(stack);
						break;
					}
					case 5:
					{
						Not(stack);
						break;
					}
					case 9:
					{
						Abs(stack);
						break;
					}
					case 10:
					{
						Add(stack);
						break;
					}
					case 11:
					{
						Sub(stack);
						break;
					}
					case 12:
					{
						Div(stack);
						break;
					}
					case 14:
					{
						Neg(stack);
						break;
					}
					case 15:
					{
						Eq(stack);
						break;
					}
					case 18:
					{
						Drop(stack);
						break;
					}
					case 20:
					{
						Put(stack);
						break;
					}
					case 21:
					{
						Get(stack);
						break;
					}
					case 22:
					{
						IfElse(stack);
						break;
					}
					case 23:
					{
						PushRandom(stack);
						break;
					}
					case 24:
					{
						Mul(stack);
						break;
					}
					case 26:
					{
						Sqrt(stack);
						break;
					}
					case 27:
					{
						Dup(stack);
						break;
					}
					case 28:
					{
						Exch(stack);
						break;
					}
					case 29:
					{
						Index(stack);
						break;
					}
					case 30:
					{
						Roll(stack);
						break;
					}
					case 34:
					{
						HFlex(stack, path);
						break;
					}
					case 35:
					{
						Flex(stack, path);
						break;
					}
					case 36:
					{
						HFlex1(stack, path);
						break;
					}
					case 37:
					{
						Flex1(stack, path);
						break;
					}
					}
					i++;
					continue;
				}
				case 14:
				{
					// The loop keeps going after endchar. A composite is drawn only when
					// ReadSeacArguments finds enough operands.
					EndCharSeac(fontDictIndex, stack, ref hintCount, path);
					continue;
				}
				case 18:
				{
					HStem(stack, ref hintCount, ref widthPending);
					continue;
				}
				case 19:
				{
					// The helper returns the number of mask bytes, and adding it to i skips them.
					// For example, 9 hints give (9-1)/8+1 = 2 bytes.
					i += HintMask(stack, ref hintCount, ref widthPending);
					continue;
				}
				case 20:
				{
					i += CntrMask(stack, ref hintCount, ref widthPending);
					continue;
				}
				case 21:
				{
					RMoveTo(stack, path, ref widthPending);
					continue;
				}
				case 22:
				{
					HMoveTo(stack, path, ref widthPending);
					continue;
				}
				case 23:
				{
					VStem(stack, ref hintCount, ref widthPending);
					continue;
				}
				case 24:
				{
					RCurveLine(stack, path);
					continue;
				}
				case 25:
				{
					RLineCurve(stack, path);
					continue;
				}
				case 26:
				{
					VVCurveTo(stack, path);
					continue;
				}
				case 27:
				{
					HHCurveTo(stack, path);
					continue;
				}
				case 29:
				{
					CallGSubr(fontDictIndex, stack, ref hintCount, path);
					continue;
				}
				case 30:
				{
					VHCurveTo(stack, path);
					continue;
				}
				case 31:
				{
					// Byte 31 is the only case that breaks out of the switch instead of
					// continuing, so it alone reaches the HVCurveTo call after the switch.
					break;
				}
				case 28:
				{
					// A 16-bit signed big-endian value. For example, 0xFF,0xFE gives -2.
					value = (short)((charstring[i + 1] << 8) + charstring[i + 2]);
					stack.RemoveFunction(value);
					i += 2;
					continue;
				}
				case 255:
				{
					short integerPart = (short)((charstring[i + 1] << 8) + charstring[i + 2]);
					int fractionPart = (charstring[i + 3] << 8) + charstring[i + 4];
					// A 16.16 fixed-point value: a signed integer part plus the fraction over
					// 65536. For example, 0x0001 and 0x8000 give 1.5.
					value = integerPart + fractionPart / 65536f;
					stack.RemoveFunction(value);
					i += 4;
					continue;
				}
				default:
				{
					// Any other operator byte is ignored.
					continue;
				}
				}
				HVCurveTo(stack, path);
			}
		}
		/// <summary>
		/// An odd operand count means the first value is the glyph width, removed once through
		/// ConnectToolbox. Each remaining pair then counts as one hint. The stem values are read
		/// and dropped because only the count is used, for mask lengths.
		/// </summary>
		private void HStem(ViewSet stack, ref int hintCount, ref bool widthPending)
		{
			if (widthPending && stack.GeneratePane % 2 == 1)
			{
				stack.ConnectToolbox();
				widthPending = false;
			}
			while (stack.GeneratePane > 0)
			{
				hintCount++;
				double x = stack.ExtractOutline();
				stack.ExtractOutline();
			}
		}
		private void VStem(ViewSet stack, ref int hintCount, ref bool widthPending)
		{
			if (widthPending && stack.GeneratePane % 2 == 1)
			{
				stack.ConnectToolbox();
				widthPending = false;
			}
			while (stack.GeneratePane > 0)
			{
				hintCount++;
				double edge = stack.ExtractOutline();
				double delta = stack.ExtractOutline();
			}
		}
		/// <summary>
		/// Operands still pending before hintmask are treated as implicit vertical stems and added
		/// to hintCount before the mask length is computed. With no hints at all, the length is 0
		/// and no bytes are skipped.
		/// </summary>
		private int HintMask(ViewSet stack, ref int hintCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.GeneratePane > 0)
			{
				VStem(stack, ref hintCount, ref widthPending);
			}
			if (hintCount > 0)
			{
				// Each mask byte covers eight hints. For example, 8 hints need 1 byte and 17 hints
				// need 3.
				maskLength = (hintCount - 1) / 8 + 1;
			}
			stack.DisconnectControl();
			return maskLength;
		}
		/// <summary>
		/// Same hint counting and byte skipping as HintMask, applied to the counter-mask operator.
		/// </summary>
		private int CntrMask(ViewSet stack, ref int hintCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.GeneratePane > 0)
			{
				VStem(stack, ref hintCount, ref widthPending);
			}
			if (hintCount > 0)
			{
				maskLength = (hintCount - 1) / 8 + 1;
			}
			stack.DisconnectControl();
			return maskLength;
		}
		private void RMoveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool widthPending)
		{
			// rmoveto takes two operands, so an odd count means a width is present. For example, 3
			// operands give width, dx, dy.
			if (widthPending && stack.GeneratePane % 2 == 1)
			{
				stack.ConnectToolbox();
				widthPending = false;
			}
			double dx = stack.ConnectToolbox();
			double dy = stack.ConnectToolbox();
			path.DisconnectIcon(dx, dy);
			stack.DisconnectControl();
		}
		private void HMoveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool widthPending)
		{
			// hmoveto and vmoveto take one operand, so here an even count signals the width. For
			// example, 2 operands give width, dx.
			if (widthPending && stack.GeneratePane % 2 == 0)
			{
				stack.ConnectToolbox();
				widthPending = false;
			}
			double dx = stack.ConnectToolbox();
			path.DisconnectIcon(dx, 0.0);
			stack.DisconnectControl();
		}
		private void VMoveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.GeneratePane % 2 == 0)
			{
				stack.ConnectToolbox();
				widthPending = false;
			}
			double dy = stack.ConnectToolbox();
			path.DisconnectIcon(0.0, dy);
			stack.DisconnectControl();
		}
		private void RLineTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// Draws one relative line per pair of operands. A single leftover value draws nothing.
			while (stack.GeneratePane >= 2)
			{
				double dx = stack.ConnectToolbox();
				double dy = stack.ConnectToolbox();
				path.AttachForm(dx, dy);
			}
			stack.DisconnectControl();
		}
		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal for both parities. For
		/// example, operands 10,20,30 draw h10, v20, h30.
		/// </summary>
		private void HLineTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			if (stack.GeneratePane % 2 == 1)
			{
				double dx = stack.ConnectToolbox();
				path.AttachForm(dx, 0.0);
				while (stack.GeneratePane > 0)
				{
					double dy = stack.ConnectToolbox();
					path.AttachForm(0.0, dy);
					dx = stack.ConnectToolbox();
					path.AttachForm(dx, 0.0);
				}
			}
			else
			{
				while (stack.GeneratePane > 0)
				{
					double dx = stack.ConnectToolbox();
					path.AttachForm(dx, 0.0);
					double dy = stack.ConnectToolbox();
					path.AttachForm(0.0, dy);
				}
			}
		}
		/// <summary>
		/// Same alternation as HLineTo, starting vertical. For example, 10,20 draw v10 and then
		/// h20.
		/// </summary>
		private void VLineTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			if (stack.GeneratePane % 2 == 1)
			{
				double dy = stack.ConnectToolbox();
				path.AttachForm(0.0, dy);
				while (stack.GeneratePane > 0)
				{
					double dx = stack.ConnectToolbox();
					path.AttachForm(dx, 0.0);
					dy = stack.ConnectToolbox();
					path.AttachForm(0.0, dy);
				}
			}
			else
			{
				while (stack.GeneratePane > 0)
				{
					double dy = stack.ConnectToolbox();
					path.AttachForm(0.0, dy);
					double dx = stack.ConnectToolbox();
					path.AttachForm(dx, 0.0);
				}
			}
		}
		private void RRCurveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// Six operands per curve: two relative control points and the relative end point.
			while (stack.GeneratePane >= 6)
			{
				double x = stack.ConnectToolbox();
				double y = stack.ConnectToolbox();
				double x2 = stack.ConnectToolbox();
				double y2 = stack.ConnectToolbox();
				double x3 = stack.ConnectToolbox();
				double y3 = stack.ConnectToolbox();
				path.OrderConnection(x, y, x2, y2, x3, y3);
			}
			stack.DisconnectControl();
		}
		private void RCurveLine(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// Curves are drawn while at least eight operands remain, which keeps the final two for
			// the closing line. For example, 14 operands give two curves and one line.
			while (stack.GeneratePane >= 8)
			{
				double x = stack.ConnectToolbox();
				double y = stack.ConnectToolbox();
				double x2 = stack.ConnectToolbox();
				double y2 = stack.ConnectToolbox();
				double x3 = stack.ConnectToolbox();
				double y3 = stack.ConnectToolbox();
				path.OrderConnection(x, y, x2, y2, x3, y3);
			}
			double dx = stack.ConnectToolbox();
			double dy = stack.ConnectToolbox();
			path.AttachForm(dx, dy);
			stack.DisconnectControl();
		}
		private void RLineCurve(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// Lines are drawn while eight or more operands remain, leaving six for the final
			// curve. For example, 10 operands give two lines and one curve.
			while (stack.GeneratePane >= 8)
			{
				double dx = stack.ConnectToolbox();
				double dy = stack.ConnectToolbox();
				path.AttachForm(dx, dy);
			}
			double x = stack.ConnectToolbox();
			double y = stack.ConnectToolbox();
			double x2 = stack.ConnectToolbox();
			double y2 = stack.ConnectToolbox();
			double x3 = stack.ConnectToolbox();
			double y3 = stack.ConnectToolbox();
			path.OrderConnection(x, y, x2, y2, x3, y3);
			stack.DisconnectControl();
		}
		private void VVCurveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			// An odd count carries a leading dx for the first curve only, after which it resets to
			// 0. For example, 9 operands give dx1 plus two curves of four.
			if (stack.GeneratePane % 2 == 1)
			{
				dx1 = stack.ConnectToolbox();
			}
			while (stack.GeneratePane >= 4)
			{
				double dya = stack.ConnectToolbox();
				double dxb = stack.ConnectToolbox();
				double dyb = stack.ConnectToolbox();
				double dyc = stack.ConnectToolbox();
				path.OrderConnection(dx1, dya, dxb, dyb, 0.0, dyc);
				dx1 = 0.0;
			}
			stack.DisconnectControl();
		}
		private void HHCurveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			// Mirror of VVCurveTo: an odd count supplies a leading dy for the first curve, and
			// every curve ends horizontally.
			if (stack.GeneratePane % 2 == 1)
			{
				dy1 = stack.ConnectToolbox();
			}
			while (stack.GeneratePane >= 4)
			{
				double dxa = stack.ConnectToolbox();
				double dxb = stack.ConnectToolbox();
				double dyb = stack.ConnectToolbox();
				double dxc = stack.ConnectToolbox();
				path.OrderConnection(dxa, dy1, dxb, dyb, dxc, 0.0);
				dy1 = 0.0;
			}
			stack.DisconnectControl();
		}
		private void VHCurveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			int count = stack.GeneratePane;
			// Counts of 4 or 5 plus multiples of 8 start with a vertical-start curve and then
			// alternate in pairs. Counts of 8 or 9 plus multiples of 8 go straight to pairs. When
			// exactly five operands are left, the top value is popped as the extra end coordinate
			// of the last curve. For example, 5 operands give one curve ending at (last, dy3).
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ExtractOutline();
				}
				path.OrderConnection(0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), last);
				while (stack.GeneratePane >= 8)
				{
					path.OrderConnection(stack.ConnectToolbox(), 0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), 0.0, stack.ConnectToolbox());
					last = ((stack.GeneratePane == 5) ? stack.ExtractOutline() : 0.0);
					path.OrderConnection(0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.GeneratePane >= 8)
				{
					path.OrderConnection(0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), 0.0);
					double last = ((stack.GeneratePane == 5) ? stack.ExtractOutline() : 0.0);
					path.OrderConnection(stack.ConnectToolbox(), 0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), last, stack.ConnectToolbox());
				}
			}
			stack.DisconnectControl();
		}
		private void HVCurveTo(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			int count = stack.GeneratePane;
			// Same grouping as VHCurveTo with the roles swapped: the first curve starts
			// horizontally and ends vertically, and the extra fifth value becomes its end y.
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ExtractOutline();
				}
				path.OrderConnection(stack.ConnectToolbox(), 0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), last, stack.ConnectToolbox());
				while (stack.GeneratePane >= 8)
				{
					path.OrderConnection(0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), 0.0);
					last = ((stack.GeneratePane == 5) ? stack.ExtractOutline() : 0.0);
					path.OrderConnection(stack.ConnectToolbox(), 0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), last, stack.ConnectToolbox());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.GeneratePane >= 8)
				{
					path.OrderConnection(stack.ConnectToolbox(), 0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), 0.0, stack.ConnectToolbox());
					double last = ((stack.GeneratePane == 5) ? stack.ExtractOutline() : 0.0);
					path.OrderConnection(0.0, stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), stack.ConnectToolbox(), last);
				}
			}
			stack.DisconnectControl();
		}
		private void Flex(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// Reads twelve operands, drawing the first six as one curve and the next six as a
			// second.
			double x = stack.ConnectToolbox();
			double y = stack.ConnectToolbox();
			double x2 = stack.ConnectToolbox();
			double y2 = stack.ConnectToolbox();
			double x3 = stack.ConnectToolbox();
			double y3 = stack.ConnectToolbox();
			path.OrderConnection(x, y, x2, y2, x3, y3);
			x = stack.ConnectToolbox();
			y = stack.ConnectToolbox();
			x2 = stack.ConnectToolbox();
			y2 = stack.ConnectToolbox();
			x3 = stack.ConnectToolbox();
			y3 = stack.ConnectToolbox();
			path.OrderConnection(x, y, x2, y2, x3, y3);
			stack.DisconnectControl();
		}
		/// <summary>
		/// Two curves whose ends stay on the starting y. The first curve's second control point
		/// moves by dy2 in y and the second curve's takes it back.
		/// </summary>
		private void HFlex(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x = stack.ConnectToolbox();
			double x2 = stack.ConnectToolbox();
			double y2 = stack.ConnectToolbox();
			double x3 = stack.ConnectToolbox();
			double x4 = stack.ConnectToolbox();
			double x5 = stack.ConnectToolbox();
			double x6 = stack.ConnectToolbox();
			path.OrderConnection(x, 0.0, x2, y2, x3, 0.0);
			path.OrderConnection(x4, 0.0, x5, -y2, x6, 0.0);
			stack.DisconnectControl();
		}
		private void Flex1(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			double x = stack.ConnectToolbox();
			double y = stack.ConnectToolbox();
			double x2 = stack.ConnectToolbox();
			double y2 = stack.ConnectToolbox();
			double x3 = stack.ConnectToolbox();
			double y3 = stack.ConnectToolbox();
			double x4 = stack.ConnectToolbox();
			double y4 = stack.ConnectToolbox();
			double x5 = stack.ConnectToolbox();
			double y5 = stack.ConnectToolbox();
			// The final value goes on the axis with the larger total travel. For example, summed
			// dx of 100 and dy of 20 make it x6, and y6 cancels the summed dy.
			double sumX = x + x2 + x3 + x4 + x5;
			double sumY = y + y2 + y3 + y4 + y5;
			double last = stack.ConnectToolbox();
			double x6 = -sumX;
			double y6 = -sumY;
			if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
			{
				x6 = last;
			}
			else
			{
				y6 = last;
			}
			path.OrderConnection(x, y, x2, y2, x3, y3);
			path.OrderConnection(x4, y4, x5, y5, x6, y6);
			stack.DisconnectControl();
		}
		private void HFlex1(ViewSet stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// The second curve ends back on the starting y. For example, y=10, y2=5 and y5=-3 give
			// a final dy of -12.
			double x = stack.ConnectToolbox();
			double y = stack.ConnectToolbox();
			double x2 = stack.ConnectToolbox();
			double y2 = stack.ConnectToolbox();
			double x3 = stack.ConnectToolbox();
			double x4 = stack.ConnectToolbox();
			double x5 = stack.ConnectToolbox();
			double y5 = stack.ConnectToolbox();
			double x6 = stack.ConnectToolbox();
			path.OrderConnection(x, y, x2, y2, x3, 0.0);
			path.OrderConnection(x4, 0.0, x5, y5, x6, -(y + y2 + y5));
			stack.DisconnectControl();
		}
		private void EndCharSeac(int fontDictIndex, ViewSet stack, ref int hintCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// Draws a composite. The base charstring is run first, then the path is offset by
			// (adx, ady) through DisposeAddin, and then the accent is run. Nothing happens when
			// either charstring is missing or a composite is already in progress.
			ReadSeacArguments(stack, out var accentCharstring, out var baseCharstring, out var adx, out var ady);
			if (accentCharstring != null && baseCharstring != null && !seacActive)
			{
				// Depth is saved here and restored in finally, so a throw inside either part still
				// leaves the caller's nesting count and the seac flag as they were.
				int savedDepth = subrDepth;
				seacActive = true;
				subrDepth = 0;
				try
				{
					Interpret(baseCharstring, fontDictIndex, stack, ref hintCount, path);
					path.DisposeAddin(adx, ady);
					// The accent declares its own stems, so its mask lengths must not include the
					// base's hints.
					hintCount = 0;
					subrDepth = 0;
					Interpret(accentCharstring, fontDictIndex, stack, ref hintCount, path);
				}
				finally
				{
					seacActive = false;
					subrDepth = savedDepth;
				}
			}
		}
		private void ReadSeacArguments(ViewSet stack, out byte[] accentCharstring, out byte[] baseCharstring, out double adx, out double ady)
		{
			int accentCode = 0;
			int baseCode = 0;
			accentCharstring = (baseCharstring = null);
			adx = (ady = 0.0);
			// With fewer than four operands, both charstrings stay null and EndCharSeac draws
			// nothing. Any extra leading values, such as a width, are discarded until four remain.
			if (stack.GeneratePane >= 4)
			{
				while (stack.GeneratePane >= 5)
				{
					double x = stack.ConnectToolbox();
				}
				adx = stack.ConnectToolbox();
				ady = stack.ConnectToolbox();
				baseCode = (int)stack.ConnectToolbox();
				accentCode = (int)stack.ConnectToolbox();
				// Both codes pass through SortCondition before HideXmlFile fetches their
				// charstrings.
				accentCode = font.SortCondition(accentCode);
				accentCharstring = font.HideXmlFile(accentCode);
				baseCode = font.SortCondition(baseCode);
				baseCharstring = font.HideXmlFile(baseCode);
			}
		}
		private void CallSubr(int fontDictIndex, ViewSet stack, ref int hintCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			// The subroutine index comes off the top of the stack. It is consumed even when the
			// subroutine is null or the depth cap skips the call.
			int subrIndex = (int)stack.ExtractOutline();
			byte[] charstring = font.JoinDatabase(fontDictIndex, subrIndex, true);
			if (charstring != null && subrDepth < MaxSubrNesting)
			{
				subrDepth++;
				try
				{
					Interpret(charstring, fontDictIndex, stack, ref hintCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}
		private void CallGSubr(int fontDictIndex, ViewSet stack, ref int hintCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.ExtractOutline();
			// Global subroutines are looked up without the font-dictionary index, unlike CallSubr.
			byte[] charstring = font.ListProcess(subrIndex, true);
			if (charstring != null && subrDepth < MaxSubrNesting)
			{
				subrDepth++;
				try
				{
					Interpret(charstring, fontDictIndex, stack, ref hintCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}
		/// <summary>
		/// The logic operators push 1.0 or 0.0 and treat any nonzero operand as true.
		/// </summary>
		private void And(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			if (first == 0.0 || second == 0.0)
			{
				stack.RemoveFunction(0.0);
			}
			else
			{
				stack.RemoveFunction(1.0);
			}
		}
		private void Or(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			if (first == 0.0 && second == 0.0)
			{
				stack.RemoveFunction(0.0);
			}
			else
			{
				stack.RemoveFunction(1.0);
			}
		}
		private void Not(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			if (value == 0.0)
			{
				stack.RemoveFunction(1.0);
			}
			else
			{
				stack.RemoveFunction(0.0);
			}
		}
		private void Eq(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			if (first == second)
			{
				stack.RemoveFunction(1.0);
			}
			else
			{
				stack.RemoveFunction(0.0);
			}
		}
		private void IfElse(ViewSet stack)
		{
			// Operands are s1 s2 v1 v2, with v2 on top. For example, 7 9 3 5 pushes 7 because 3 <=
			// 5.
			double v2 = stack.ExtractOutline();
			double v1 = stack.ExtractOutline();
			double s2 = stack.ExtractOutline();
			double s1 = stack.ExtractOutline();
			if (v1 <= v2)
			{
				stack.RemoveFunction(s1);
			}
			else
			{
				stack.RemoveFunction(s2);
			}
		}
		private void Put(ViewSet stack)
		{
			// The index is on top and the value below it. An index outside 0..63 drops both
			// without storing.
			int index = (int)stack.ExtractOutline();
			double value = stack.ExtractOutline();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}
		private void Get(ViewSet stack)
		{
			int index = (int)stack.ExtractOutline();
			// An index outside 0..63 is consumed and nothing is pushed.
			if (index >= 0 && index < transientArray.Length)
			{
				double value = transientArray[index];
				stack.RemoveFunction(value);
			}
		}
		private void Abs(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			stack.RemoveFunction(System.Math.Abs(value));
		}
		private void Add(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			stack.RemoveFunction(first + second);
		}
		private void Sub(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			stack.RemoveFunction(first - second);
		}
		private void Div(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			// Division by zero pushes 0 instead of an infinity or NaN.
			if (second == 0.0)
			{
				stack.RemoveFunction(0.0);
			}
			else
			{
				stack.RemoveFunction(first / second);
			}
		}
		private void Neg(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			stack.RemoveFunction(0.0 - value);
		}
		private void PushRandom(ViewSet stack)
		{
			// The value is narrowed to float, and 0 is replaced by 1, so the pushed value lies in
			// (0, 1].
			double value = (float)new System.Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.RemoveFunction(value);
		}
		private void Mul(ViewSet stack)
		{
			double second = stack.ExtractOutline();
			double first = stack.ExtractOutline();
			stack.RemoveFunction(first * second);
		}
		private void Sqrt(ViewSet stack)
		{
			double value = stack.ExtractOutline();
			// Negative input is clamped to 0, and the root is narrowed to float precision.
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.RemoveFunction((float)System.Math.Sqrt(value));
		}
		private void Drop(ViewSet stack)
		{
			double value = stack.ExtractOutline();
		}
		private void Exch(ViewSet stack)
		{
			double top = stack.ExtractOutline();
			double below = stack.ExtractOutline();
			stack.RemoveFunction(top);
			stack.RemoveFunction(below);
		}
		private void Index(ViewSet stack)
		{
			// After the index is popped, position Count-index-1 counts down from the top. For
			// example, with a,b,c left, index 1 pushes b. An index that is out of range becomes 0,
			// which copies the top.
			int index = (int)stack.ExtractOutline();
			if (index < 0 || index >= stack.GeneratePane)
			{
				index = 0;
			}
			stack.RemoveFunction(stack[stack.GeneratePane - index - 1]);
		}
		private void Roll(ViewSet stack)
		{
			// The shift is on top with the count below it. A count of zero or less leaves the
			// stack unchanged apart from these two pops.
			int shift = (int)stack.ExtractOutline();
			int count = (int)stack.ExtractOutline();
			if (count > 0)
			{
				stack.ExitStub(count, shift);
			}
		}
		private void Dup(ViewSet stack)
		{
			stack.RemoveFunction(stack.FindFunction());
		}
	}
	/// <summary>
	/// A plain holder of fields with an empty constructor. NetworkLayout does not reference it.
	/// </summary>
	internal class OutlineEventArgs
	{
		internal double[] activeMessage;
		internal double[] nextReason;
		internal double[] activeLock;
		internal double[] caption;
		internal double colorAvailable;
		internal int @lock;
		internal int parentReason;
		internal int currentMessage;
		internal int activeColor;
		internal double[] childFont;
		internal double[] containerAvailable;
		internal double nodeDisposed;
		internal double userDataID;
		internal int lastReason;
		internal int pathMap;
		internal double fontMap;
		internal int urlHandle;
		internal uint wrapperDisposed;
		internal int lockHeader;
		internal int dataCount;
		internal OutlineEventArgs()
		{
		}
	}
}
