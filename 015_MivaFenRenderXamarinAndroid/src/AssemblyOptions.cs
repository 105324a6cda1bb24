/*
 * Interprets Type 2 charstrings into outlines, one glyph at a time. FreeBitmap checks and maps the
 * glyph index, fetches the charstring and its font dict index from the font, then hands control to
 * ExecuteCharString. ExecuteCharString decodes operand bytes onto a ProcessContext stack and sends
 * each operator to a handler, which either does stack arithmetic or appends move, line and curve
 * segments to the supplied path. Subroutine calls and accented composites re-enter
 * ExecuteCharString with the same stack, stem count and path, bounded by the shared callDepth
 * counter. After interpretation, the matrix from UnregisterIcon.lockToken, possibly combined with
 * or replaced by the first SplitOptions entry's matrix, is applied to the path and the result is
 * stored in the returned glyph.
 */
using System;

using A2d = Android.Graphics;

using MivaFen.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.GraphicsState;
using MivaFen.Rendering.Core.Images;
using MivaFen.Rendering.Core.Annotations;
using MivaFen.Rendering.Core.Paths;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds state at instance level: the font source, the transient array used by Put and Get, and
	/// the nesting depth. Because callDepth and transientArray live on the instance, every call
	/// made on one instance shares them.
	/// </summary>
	internal class AssemblyOptions
	{
            #region Private Fields

		private byte[] buffer;
		/// <summary>
		/// Source of charstrings, local and global subroutines, glyph index mapping and the
		/// matrices applied after interpretation.
		/// </summary>
		private QueueContext font;
		/// <summary>
		/// Storage for the put and get operators. It has 64 slots, set in the constructor, and both
		/// operators ignore indices outside that range.
		/// </summary>
		private double[] transientArray;

		// Type 2 subroutine nesting limit (10) plus one level for accented composites.
		private const int MaxCallDepth = 11;
		/// <summary>
		/// Current nesting of subroutine and composite calls. It is incremented before each nested
		/// ExecuteCharString and restored in a finally block, so an exception cannot leave it
		/// raised.
		/// </summary>
		private int callDepth;

            #endregion Private Fields

		    #region Constructors

		
		internal AssemblyOptions(QueueContext font)
		{
			this.font = font;

			this.buffer = new byte[32];
			this.transientArray = new double[64];
		}

		    #endregion Constructors

           #region Private Methods

		/// <summary>
		/// Returns the GlyphDefinition without adding to ListMethod when the index is out of range
		/// or maps to 0, when there is no charstring, or when interpretation throws, because the
		/// empty catch swallows the exception. Otherwise exactly one entry is added.
		/// </summary>
		internal GlyphDefinition FreeBitmap(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			// When both conditions hold, glyph indices go through the CheckDatabase mapping first.
			// Glyph 0 is kept as is, and any other index that maps to 0 yields the empty glyph.
			// Otherwise the raw index is bounds-checked against DisposeDatabase.
			if (this.font.UnregisterIcon.filterAvailable != 0xffff && this.font.UncheckClient.uriLength != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = this.font.UncheckClient.CheckDatabase((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= this.font.DisposeDatabase)
			{
				return glyph;
			}
			byte[] charString = this.font.SearchAction(glyphIndex);
			if (charString != null)
			{
				int fontDictIndex = this.font.DisposeOutline(glyphIndex);
				int stemCount = 0;


				// A fresh operand stack for each glyph. Nested subroutine and composite calls
				// share it, so operands left by a subroutine remain visible to the caller.
				ProcessContext stack = new ProcessContext();

				path.FreeXmlFile();          
				try
				{
					// stemCount starts at 0 for each glyph and is passed by reference, so hint
					// operators inside subroutines add to the same count that later sizes the
					// hintmask bytes.
					this.ExecuteCharString(charString, fontDictIndex, stack, ref stemCount, path);


					// Starts from the top-level matrix. When SplitOptions has a first entry with
					// its own lockToken, that entry is either multiplied in (fontMap true) or used
					// instead.
					PdfMatrix matrix = this.font.UnregisterIcon.lockToken;

					if (this.font.SplitOptions != null)
					{
						if (this.font.SplitOptions.Count > 0)
						{
							QueueTable fontDict;
							if ((fontDict = this.font.SplitOptions[0]) != null && fontDict.lockToken != null)
							{
								if (this.font.UnregisterIcon.fontMap)
								{
									// Multiply is called on a new PdfMatrix built from matrix, so
									// it does not act on the object held in
									// UnregisterIcon.lockToken.
									matrix = new PdfMatrix(matrix);
									matrix.Multiply(fontDict.lockToken);
								}
								else
								{
									matrix = fontDict.lockToken;
								}
							}
						}
					}
					// The path receives its own PdfMatrix built from the chosen matrix, not the
					// lockToken object itself.
					PdfMatrix transform = new PdfMatrix(matrix);
					path.CloneDockingPane(transform);

					// Reached only when interpretation and the transform both completed without an
					// exception.
					glyph.ListMethod.Add(path.ChangeMemory());

				} 
				catch { }

			}
			return glyph;

		}

		/// <summary>
		/// Walks the bytes once, left to right: operand bytes push numbers and operator bytes act
		/// on the shared stack. widthPending is local, so each call, including nested subroutine
		/// and composite calls, starts with the width unclaimed. Items longer than one byte read
		/// ahead and advance i past their extra bytes.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int fontDictIndex, ProcessContext stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;


			int op = 0;
			double value = 0;
			for (int i = 0; i < charString.Length; i++)
			{
				op = charString[i];
				if (op >= 32 && op <= 246)
				{
					// One-byte operand: the byte minus 139, so 32 gives -107, 139 gives 0 and 246
					// gives 107.
					value = op - 139;
					stack.DisconnectAssistant(value);
				}
				else if (op >= 247 && op <= 250)
				{
					int next = charString[i + 1];
					// Two-byte positive operand: 247 with next byte 0 gives 108, and 250 with next
					// byte 255 gives 3*256+255+108 = 1131.
					value = (op - 247) * 256 + next + 108;
					stack.DisconnectAssistant(value);
					i++;
				}
				else if (op >= 251 && op <= 254)
				{
					int next = charString[i + 1];
					// Two-byte negative operand, the mirror of the above: 251 with 0 gives -108,
					// and 254 with 255 gives -1131.
					value = -(op - 251) * 256 - next - 108;
					stack.DisconnectAssistant(value);
					i++;
				}
				else
				{
					switch (op)
					{
						// These operator bytes are ignored: nothing is pushed or drawn and the
						// stack keeps its operands.
						case 2:
							continue;
						case 9:
							continue;
						case 11:
							continue;
						case 13:
							continue;
						case 15:
							continue;
						case 16:
							continue;
						case 17:
							continue;
						case 255:
							int fractpart, intpart;

							// Fixed-point operand: the first two bytes form a signed integer part
							// and the next two a fraction over 65536, so bytes 0x00 0x01 0x80 0x00
							// give 1 + 32768/65536 = 1.5. Four extra bytes are skipped.
							intpart = (short)((charString[i + 1] << 8) + charString[i + 2]);
							fractpart = (charString[i + 3] << 8) + charString[i + 4];

							value = intpart + fractpart / 65536.0f;

							stack.DisconnectAssistant(value);

							i += 4;

							continue;
						case 28:

							// Signed 16-bit operand: bytes 0xFF 0xFE give -2 after the short cast.
							// Two extra bytes are skipped.
							value = (short)((charString[i + 1] << 8) + charString[i + 2]);
							stack.DisconnectAssistant(value);
							i += 2;
	
							continue;
						case 1:
							this.HStem(stack, ref stemCount, ref widthPending);
							continue;
						case 3:
							this.VStem(stack, ref stemCount, ref widthPending);
							continue;
						case 4:
							this.VMoveTo(stack, path, ref widthPending);
							continue;
						case 5:
							this.RLineTo(stack, path);
							continue;
						case 6:
							this.HLineTo(stack, path);
							continue;
						case 7:
							this.VLineTo(stack, path);
							continue;
						case 8:
							this.RRCurveTo(stack, path);
							continue;
						case 10:
							this.CallSubr(fontDictIndex, stack, ref stemCount, path);
							continue;
						case 12:
							// Two-byte escape operator: the second byte selects the operation and
							// i++ skips it. Unknown escape codes fall through with no effect.
							int escapeOperator = charString[i + 1];

							switch (escapeOperator)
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
									this.PushRandom(stack);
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


							continue;

						case 14:
							this.EndChar(fontDictIndex, stack, ref stemCount, path);
							continue;
						case 18:
							this.HStem(stack, ref stemCount, ref widthPending);
							continue;
						case 19:
							// The hint mask bytes that follow the operator are not operands, and
							// the returned byte count moves i past them.
							i += this.HintMask(stack, ref stemCount, ref widthPending);
							continue;
						case 20:
							i += this.CntrMask(stack, ref stemCount, ref widthPending);
							continue;
						case 21:
							this.RMoveTo(stack, path, ref widthPending);
							continue;
						case 22:
							this.HMoveTo(stack, path, ref widthPending);
							continue;
						case 23:
							this.VStem(stack, ref stemCount, ref widthPending);
							continue;
						case 24:
							this.RCurveLine(stack, path);
							continue;
						case 25:
							this.RLineCurve(stack, path);
							continue;
						case 26:
							this.VVCurveTo(stack, path);
							continue;
						case 27:
							this.HHCurveTo(stack, path);
							continue;
						case 29:
							this.CallGSubr(fontDictIndex, stack, ref stemCount, path);
							continue;
						case 30:
							this.VHCurveTo(stack, path);
							continue;

						case 31:
							this.HVCurveTo(stack, path);
							continue;
						default:
							continue;

					}
				}

			}
		}





		/// <summary>
		/// Claims the width when widthPending is set and the operand count is odd (pairs plus one
		/// leading width), then counts one stem for each remaining pair. Example: 5 operands take
		/// one width and add 2 to stemCount.
		/// </summary>
		private void HStem(ProcessContext stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.CheckDatabase % 2 == 1)
			{
				// width is analyzed
				stack.CloneDockingPane();
				widthPending = false;
			}
			while (stack.CheckDatabase > 0)
			{
             stemCount++;
				double edge = stack.Replace();
				double delta = stack.Replace();
			}
		}

		/// <summary>
		/// Same counting as HStem but for vertical stems. HintMask and CntrMask also route implicit
		/// stems through here.
		/// </summary>
		private void VStem(ProcessContext stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.CheckDatabase % 2 == 1)
			{
				// width is analyzed
				double width = stack.CloneDockingPane();
				widthPending = false;
			}
			while (stack.CheckDatabase > 0)
			{
				stemCount++;
				double edge = stack.Replace();
				double delta = stack.Replace();
			}
		}

		/// <summary>
		/// Operands before a hintmask are implicit vertical stems and are counted first. The mask
		/// length is one byte per 8 stems, rounded up: 8 stems give 1 byte, 9 give 2 and 0 give 0.
		/// The caller adds this to its index to skip the mask bytes.
		/// </summary>
		private int HintMask(ProcessContext stack, ref int stemCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.CheckDatabase > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}            
			stack.AttachControl();
			return maskLength;
		}

		/// <summary>
		/// Same computation as HintMask; the counter mask bytes are skipped, not applied.
		/// </summary>
		private int CntrMask(ProcessContext stack, ref int stemCount, ref bool widthPending)
		{
			int maskLength = 0;
			if (stack.CheckDatabase > 0)
			{
				this.VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				maskLength = (stemCount - 1) / 8 + 1;
			}            
			stack.AttachControl();
			return maskLength;
		}

		/// <summary>
		/// A width is present only when widthPending is set and the count is odd, since rmoveto
		/// itself takes two values. For example, 3 operands mean width, dx, dy.
		/// </summary>
		private void RMoveTo(ProcessContext stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (stack.CheckDatabase % 2 == 1)
				{
					double width = stack.CloneDockingPane();
					widthPending = false;
				}
			}
			double dx = stack.CloneDockingPane();
			double dy = stack.CloneDockingPane();

			path.ListServer(dx, dy);

			stack.AttachControl();
		}

		/// <summary>
		/// hmoveto takes one value, so an even count signals a leading width: 2 operands mean
		/// width, then dx.
		/// </summary>
		private void HMoveTo(ProcessContext stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (stack.CheckDatabase % 2 == 0)
				{
					double width = stack.CloneDockingPane();
					widthPending = false;
				}
			}
			double dx = stack.CloneDockingPane();

			path.ListServer(dx, 0);

			stack.AttachControl();
		}

		/// <summary>
		/// Same width rule as HMoveTo, but the move is only vertical.
		/// </summary>
		private void VMoveTo(ProcessContext stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending)
			{
				if (stack.CheckDatabase % 2 == 0)
				{
					stack.CloneDockingPane();
					widthPending = false;
				}
			}
			double dy = stack.CloneDockingPane();

			path.ListServer(0, dy);

			stack.AttachControl();
		}

		/// <summary>
		/// Appends one relative line per pair. With an odd count, the last value is still on the
		/// stack when AttachControl is called.
		/// </summary>
		private void RLineTo(ProcessContext stack, ExtensibleGraphicPath path)
		{
			while (stack.CheckDatabase >= 2)
			{
				double dx = stack.CloneDockingPane();
				double dy = stack.CloneDockingPane();

				path.ConnectCommand(dx, dy);
			}
			stack.AttachControl();
		}


		/// <summary>
		/// Alternating lines. With an odd count the first segment is horizontal and the rest follow
		/// in vertical/horizontal pairs, so 3 values give horizontal, vertical, horizontal. With an
		/// even count, each pair is horizontal then vertical.
		/// </summary>
		private void HLineTo(ProcessContext stack, ExtensibleGraphicPath path)
		{
			if (stack.CheckDatabase % 2 == 1)
			{
				double dx = stack.CloneDockingPane();
				path.ConnectCommand(dx, 0.0);
				while (stack.CheckDatabase > 0)
				{
					double dy = stack.CloneDockingPane();

					path.ConnectCommand(0, dy);

					dx = stack.CloneDockingPane();
					path.ConnectCommand(dx, 0);
				}
				return;
			}
			while (stack.CheckDatabase > 0)
			{
				double dx = stack.CloneDockingPane();

				path.ConnectCommand(dx, 0);

				double dy = stack.CloneDockingPane();

				path.ConnectCommand(0, dy);
			}
		}

		/// <summary>
		/// Mirror of HLineTo starting vertically: 3 values give vertical, horizontal, vertical.
		/// </summary>
		private void VLineTo(ProcessContext stack, ExtensibleGraphicPath path)
		{
	
			if (stack.CheckDatabase % 2 == 1)
			{
				double dy = stack.CloneDockingPane();

				path.ConnectCommand(0, dy);

				while (stack.CheckDatabase > 0)
				{
					double dx = stack.CloneDockingPane();

					path.ConnectCommand(dx, 0);

					dy = stack.CloneDockingPane();

					path.ConnectCommand(0, dy);
				}
				return;
			}
			while (stack.CheckDatabase > 0)
			{
				double dy = stack.CloneDockingPane();

				path.ConnectCommand(0, dy);

				double dx = stack.CloneDockingPane();

				path.ConnectCommand(dx, 0);
			}
		}

		/// <summary>
		/// Each group of six relative values appends one cubic curve. Fewer than six leftover
		/// values draw nothing.
		/// </summary>
		private void RRCurveTo(ProcessContext stack, ExtensibleGraphicPath path)
		{

			while (stack.CheckDatabase >= 6)
			{
				double dxa = stack.CloneDockingPane();
				double dya = stack.CloneDockingPane();
				double dxb = stack.CloneDockingPane();
				double dyb = stack.CloneDockingPane();
				double dxc = stack.CloneDockingPane();
				double dyc = stack.CloneDockingPane();

				path.FormatDatabase(dxa, dya, dxb, dyb, dxc, dyc);
			}

			stack.AttachControl();
		}

		/// <summary>
		/// Curves are taken in sixes while at least eight values remain, then two values form the
		/// closing line. For example, 8 values give one curve, then one line.
		/// </summary>
		private void RCurveLine(ProcessContext stack, ExtensibleGraphicPath path)
		{

			
			while (stack.CheckDatabase >= 8)
			{
				double dxa = stack.CloneDockingPane();
				double dya = stack.CloneDockingPane();
				double dxb = stack.CloneDockingPane();
				double dyb = stack.CloneDockingPane();
				double dxc = stack.CloneDockingPane();
				double dyc = stack.CloneDockingPane();

				path.FormatDatabase(dxa, dya, dxb, dyb, dxc, dyc);
			}

			double dx = stack.CloneDockingPane();
			double dy = stack.CloneDockingPane();
			path.ConnectCommand(dx, dy);

			stack.AttachControl();

		}

		/// <summary>
		/// Lines are taken in pairs while at least eight values remain, then six values form the
		/// closing curve. For example, 8 values give one line, then one curve.
		/// </summary>
		private void RLineCurve(ProcessContext stack, ExtensibleGraphicPath path)
		{

			while (stack.CheckDatabase >= 8)
			{
				double dx = stack.CloneDockingPane();
				double dy = stack.CloneDockingPane();

				path.ConnectCommand(dx, dy);
			}
			double dxa = stack.CloneDockingPane();
			double dya = stack.CloneDockingPane();
			double dxb = stack.CloneDockingPane();
			double dyb = stack.CloneDockingPane();
			double dxc = stack.CloneDockingPane();
			double dyc = stack.CloneDockingPane();

			path.FormatDatabase(dxa, dya, dxb, dyb, dxc, dyc);

			stack.AttachControl();
		}

		
		/// <summary>
		/// An odd count carries a leading dx1 that applies only to the first curve. Each curve then
		/// takes four values and has no horizontal end offset. Example: 5 values give one curve
		/// starting with dx1, and 8 values give two curves with dx1 = 0.
		/// </summary>
		private void VVCurveTo(ProcessContext stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.CheckDatabase % 2 == 1)
			{
				dx1 = stack.CloneDockingPane();
			}

			while (stack.CheckDatabase >=  4)
			{
				double dya = stack.CloneDockingPane();
				double dxb = stack.CloneDockingPane();
				double dyb = stack.CloneDockingPane();
				double dyc = stack.CloneDockingPane();

				path.FormatDatabase(dx1, dya, dxb, dyb, 0.0, dyc);

				dx1 = 0.0;
			}                      

			stack.AttachControl();
		}

		/// <summary>
		/// Horizontal counterpart of VVCurveTo: an odd leading value is dy1 for the first curve
		/// only, and each curve ends with no vertical offset.
		/// </summary>
		private void HHCurveTo(ProcessContext stack, ExtensibleGraphicPath path)
		{

			double dy1 = 0.0;
			if (stack.CheckDatabase % 2 == 1)
			{
				dy1 = stack.CloneDockingPane();
			}                        
			while (stack.CheckDatabase >= 4)
			{
				double dxa = stack.CloneDockingPane();
				double dxb = stack.CloneDockingPane();
				double dyb = stack.CloneDockingPane();
				double dxc = stack.CloneDockingPane();

				path.FormatDatabase(dxa, dy1, dxb, dyb, dxc, 0.0);

				dy1 = 0.0;
			}

			stack.AttachControl();
		}

		/// <summary>
		/// Curves alternate between starting vertically and starting horizontally. Counts of 4 or 5
		/// modulo 8 begin with one curve that starts vertically, followed by pairs; counts of 0 or
		/// 1 modulo 8 run in pairs only. A value beyond a full set supplies the final curve's extra
		/// offset. Any other count appends nothing.
		/// </summary>
		private void VHCurveTo(ProcessContext stack, ExtensibleGraphicPath path)
		{
			int count = stack.CheckDatabase;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0;
				// With exactly five values, the fifth is taken first as the end offset of the
				// single curve; with 4 values, that offset stays 0.
				if (count == 5)
				{
					last = stack.Replace();
				}

				path.FormatDatabase(0, stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), last);

				while (stack.CheckDatabase >= 8)
				{
					path.FormatDatabase(stack.CloneDockingPane(), 0, stack.CloneDockingPane(), stack.CloneDockingPane(), 0, stack.CloneDockingPane());
					last = (stack.CheckDatabase == 5) ? stack.Replace() : 0;

					path.FormatDatabase(0, stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), last);
				}

			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.CheckDatabase >= 8)
				{
					path.FormatDatabase(0, stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), 0);
					double last = (stack.CheckDatabase == 5) ? stack.Replace() : 0;
					path.FormatDatabase(stack.CloneDockingPane(), 0, stack.CloneDockingPane(), stack.CloneDockingPane(), last, stack.CloneDockingPane());

				}
			}

			stack.AttachControl();
		}

		/// <summary>
		/// Same structure as VHCurveTo with the axes swapped, so the first curve starts
		/// horizontally.
		/// </summary>
		private void HVCurveTo(ProcessContext stack, ExtensibleGraphicPath path)
		{
			 
			int count = stack.CheckDatabase;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0;
				if (count == 5)
				{
					last = stack.Replace();
				}

				path.FormatDatabase(stack.CloneDockingPane(), 0, stack.CloneDockingPane(), stack.CloneDockingPane(), last, stack.CloneDockingPane());

				while (stack.CheckDatabase >= 8)
				{
					path.FormatDatabase(0, stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), 0);
					last = (stack.CheckDatabase == 5) ? stack.Replace() : 0;

					path.FormatDatabase(stack.CloneDockingPane(), 0, stack.CloneDockingPane(), stack.CloneDockingPane(), last, stack.CloneDockingPane());
				}

			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.CheckDatabase >= 8)
				{
					path.FormatDatabase(stack.CloneDockingPane(), 0, stack.CloneDockingPane(), stack.CloneDockingPane(), 0, stack.CloneDockingPane());
					double last = (stack.CheckDatabase == 5) ? stack.Replace() : 0;
					path.FormatDatabase(0, stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), stack.CloneDockingPane(), last);

				}
			}

			stack.AttachControl();
		}

		/// <summary>
		/// Twelve values become two consecutive curves of six values each, in the order read.
		/// </summary>
		private void Flex(ProcessContext stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.CloneDockingPane();
			double dy1 = stack.CloneDockingPane();
			double dx2 = stack.CloneDockingPane();
			double dy2 = stack.CloneDockingPane();
			double dx3 = stack.CloneDockingPane();
			double dy3 = stack.CloneDockingPane();
			path.FormatDatabase(dx1, dy1, dx2, dy2, dx3, dy3);


			dx1 = stack.CloneDockingPane();
			dy1 = stack.CloneDockingPane();
			dx2 = stack.CloneDockingPane();
			dy2 = stack.CloneDockingPane();
			dx3 = stack.CloneDockingPane();
			dy3 = stack.CloneDockingPane();

			path.FormatDatabase(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.AttachControl();
		}

		/// <summary>
		/// Seven values give two curves; the only vertical offset is dy2, which the second curve
		/// reverses.
		/// </summary>
		private void HFlex(ProcessContext stack, ExtensibleGraphicPath path)
		{

			double dx1 = stack.CloneDockingPane();
			double dx2 = stack.CloneDockingPane();
			double dy2 = stack.CloneDockingPane();
			double dx3 = stack.CloneDockingPane();
			double dx4 = stack.CloneDockingPane();
			double dx5 = stack.CloneDockingPane();
			double dx6 = stack.CloneDockingPane();



			// The two curves return to the starting height: the second curve's vertical offset
			// reverses dy2.
			path.FormatDatabase(dx1, 0.0, dx2, dy2, dx3, 0.0);
			path.FormatDatabase(dx4, 0.0, dx5, -dy2, dx6, 0.0);

			stack.AttachControl();
		}

		/// <summary>
		/// Eleven values: five control offsets plus d6. The axis with the larger total movement
		/// takes d6 as its final offset, and the other axis is closed back to its starting level.
		/// Example: a dx sum of 100 and a dy sum of 20 give dx6 = d6 and dy6 = -20.
		/// </summary>
		private void Flex1(ProcessContext stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.CloneDockingPane();
			double dy1 = stack.CloneDockingPane();
			double dx2 = stack.CloneDockingPane();
			double dy2 = stack.CloneDockingPane();
			double dx3 = stack.CloneDockingPane();
			double dy3 = stack.CloneDockingPane();
			double dx4 = stack.CloneDockingPane();
			double dy4 = stack.CloneDockingPane();
			double dx5 = stack.CloneDockingPane();
			double dy5 = stack.CloneDockingPane();

			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

			double d6 = stack.CloneDockingPane();

			double dx6 = 0;
			double dy6 = 0;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = d6;
				dy6 = -sumY;
			}
			else
			{
				dx6 = -sumX;
				dy6 = d6;
			}

			path.FormatDatabase(dx1, dy1, dx2, dy2, dx3, dy3);
			path.FormatDatabase(dx4, dy4, dx5, dy5, dx6, dy6);

			stack.AttachControl();
		}


		/// <summary>
		/// Nine values. The second curve's final vertical offset cancels dy1 + dy2 + dy5, so the
		/// end lies at the starting height: dy1 = 5, dy2 = 10 and dy5 = -3 give -12.
		/// </summary>
		private void HFlex1(ProcessContext stack, ExtensibleGraphicPath path)
		{

			double dx1 = stack.CloneDockingPane();
			double dy1 = stack.CloneDockingPane();
			double dx2 = stack.CloneDockingPane();
			double dy2 = stack.CloneDockingPane();
			double dx3 = stack.CloneDockingPane();
			double dx4 = stack.CloneDockingPane();
			double dx5 = stack.CloneDockingPane();
			double dy5 = stack.CloneDockingPane();
			double dx6 = stack.CloneDockingPane();
			 
			path.FormatDatabase(dx1, dy1, dx2, dy2, dx3, 0.0);
			path.FormatDatabase(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

			stack.AttachControl();
		}


		/// <summary>
		/// Draws an accented composite when the stack holds the four composite arguments and
		/// nesting allows it. The base glyph runs first, then ShowMenu receives the accent offset,
		/// stemCount is reset, and the accent runs with the same stack and path. Otherwise nothing
		/// is appended.
		/// </summary>
		private void EndChar(int fontDictIndex, ProcessContext stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			this.GetAccentCharStrings(stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady);

			if (accentCharString != null && baseCharString != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					this.ExecuteCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);

					path.ShowMenu(adx, ady);

					stemCount = 0;

					this.ExecuteCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/// <summary>
		/// With fewer than 4 values, both charstrings stay null. Otherwise leading values are
		/// discarded until exactly four remain: adx, ady, base code and accent code, in that order.
		/// Each code passes through ViewEditor before SearchAction fetches its charstring.
		/// </summary>
		private void GetAccentCharStrings(ProcessContext stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
		{
			int accentChar = 0;
			int baseChar = 0;
			accentCharString = baseCharString = null;
			adx = ady = 0;
			if (stack.CheckDatabase >= 4)
			{
				while (stack.CheckDatabase >= 5)
				{
					double width = stack.CloneDockingPane();
				}
				adx = stack.CloneDockingPane();
				ady = stack.CloneDockingPane();
				baseChar = (int)stack.CloneDockingPane();
				accentChar = (int)stack.CloneDockingPane();
				accentChar = this.font.ViewEditor(accentChar);
				accentCharString = this.font.SearchAction(accentChar);
				baseChar = this.font.ViewEditor(baseChar);
				baseCharString = this.font.SearchAction(baseChar);
			}
		}

		/// <summary>
		/// Takes the subroutine index with Replace and resolves it against the glyph's font dict. A
		/// missing subroutine or a depth of MaxCallDepth skips the call without error, and the
		/// index has already been removed from the stack.
		/// </summary>
		private void CallSubr(int fontDictIndex, ProcessContext stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.Replace();

			byte[] subr = this.font.Resolve(fontDictIndex, subrIndex, true);

			if (subr != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					this.ExecuteCharString(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/// <summary>
		/// Same as CallSubr, but the subroutine is resolved through NavigateMenu without the font
		/// dict index.
		/// </summary>
		private void CallGSubr(int fontDictIndex, ProcessContext stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.Replace();

			byte[] subr = this.font.NavigateMenu(subrIndex, true);

			if (subr != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					this.ExecuteCharString(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/// <summary>
		/// Logical operators push 1 or 0, and any nonzero value counts as true.
		/// </summary>
		private void And(ProcessContext stack)
		{
			double num1 = stack.Replace();
			double num2 = stack.Replace();

			if (num2 != 0 && num1 != 0)
			{
				stack.DisconnectAssistant(1);
			}
			else
			{
				stack.DisconnectAssistant(0);
			}
		}

		private void Or(ProcessContext stack)
		{
			double num1 = stack.Replace();
			double num2 = stack.Replace();

			if (num2 != 0 || num1 != 0)
			{
				stack.DisconnectAssistant(1);
			}
			else
			{
				stack.DisconnectAssistant(0);
			}
		}

		private void Not(ProcessContext stack)
		{
			double num = stack.Replace();

			if (num != 0)
			{
				stack.DisconnectAssistant(0);
			}
			else
			{
				stack.DisconnectAssistant(1);
			}
		}

		private void Eq(ProcessContext stack)
		{
			double num1 = stack.Replace();
			double num2 = stack.Replace();

			if (num2 == num1)
			{
				stack.DisconnectAssistant(1);
			}
			else
			{
				stack.DisconnectAssistant(0);
			}
		}

		/// <summary>
		/// Takes four values in the order v2, v1, s2, s1 and pushes s1 when v1 &lt;= v2, otherwise
		/// s2.
		/// </summary>
		private void IfElse(ProcessContext stack)
		{
			double v2 = stack.Replace();
			double v1 = stack.Replace();
			double s2 = stack.Replace();
			double s1 = stack.Replace();

			if (v1 <= v2)
			{
				stack.DisconnectAssistant(s1);
			}
			else
			{
				stack.DisconnectAssistant(s2);
			}
		}

		/// <summary>
		/// The index is taken before the value. An index outside 0..63 drops the value.
		/// </summary>
		private void Put(ProcessContext stack)
		{
			int index = (int)stack.Replace();
			double value = stack.Replace();

			if (index >= 0)
			{
				if (index < this.transientArray.Length)
				{
					this.transientArray[index] = value;
				}
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack ends one entry shorter.
		/// </summary>
		private void Get(ProcessContext stack)
		{
			int index = (int)stack.Replace();

			if (index >= 0)
			{
				if (index < this.transientArray.Length)
				{
					stack.DisconnectAssistant(this.transientArray[index]);
				}
			}

		}

		private void Abs(ProcessContext stack)
		{
			double num = stack.Replace();
			stack.DisconnectAssistant(Math.Abs(num));
		}

		private void Add(ProcessContext stack)
		{
			double num2 = stack.Replace();
			double num1 = stack.Replace();

			stack.DisconnectAssistant(num1 + num2);
		}

		/// <summary>
		/// The value taken first is the subtrahend, so the result is num1 - num2.
		/// </summary>
		private void Sub(ProcessContext stack)
		{
			double num2 = stack.Replace();
			double num1 = stack.Replace();

			stack.DisconnectAssistant(num1 - num2);
		}

		/// <summary>
		/// Division by zero pushes 0.
		/// </summary>
		private void Div(ProcessContext stack)
		{
			double num2 = stack.Replace();
			double num1 = stack.Replace();

			if (num2 == 0)
			{
				stack.DisconnectAssistant(0);
			}
			else
			{
				stack.DisconnectAssistant(num1 / num2);
			}
		}

		private void Neg(ProcessContext stack)
		{
			double num = stack.Replace();
			stack.DisconnectAssistant(-num);
		}

		/// <summary>
		/// Pushes a value in (0, 1]: a zero from NextDouble is replaced with 1. The value is
		/// narrowed to float precision.
		/// </summary>
		private void PushRandom(ProcessContext stack)
		{
			double value = 0;

			Random random = new Random();

			value = (float)random.NextDouble();

			if (value == 0)
			{
				value = 1;
			}

			stack.DisconnectAssistant(value);
		}

		private void Mul(ProcessContext stack)
		{
			double num2 = stack.Replace();
			double num1 = stack.Replace();
			stack.DisconnectAssistant(num1 * num2);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before the root is taken, and the root is narrowed to
		/// float.
		/// </summary>
		private void Sqrt(ProcessContext stack)
		{
			double num = stack.Replace();
			if (num < 0)
			{
				num = 0;
			}

			stack.DisconnectAssistant((float)Math.Sqrt(num));
		}

		private void Drop(ProcessContext stack)
		{
			double num = stack.Replace();
		}

		private void Exch(ProcessContext stack)
		{
			double num2 = stack.Replace();
			double num1 = stack.Replace();

			stack.DisconnectAssistant(num2);
			stack.DisconnectAssistant(num1);

		}

		/// <summary>
		/// An index out of range, including a negative one, is treated as 0, which copies the top
		/// entry stack[CheckDatabase - 1]. Example: with 5 values left after the index is taken,
		/// index 2 pushes stack[2].
		/// </summary>
		private void Index(ProcessContext stack)
		{
			int index = (int)stack.Replace();

			if (index < 0 || index >= stack.CheckDatabase)
			{
				index = 0;
			}
			stack.DisconnectAssistant(stack[stack.CheckDatabase - index - 1]);
		}

		/// <summary>
		/// The count is taken after the shift. A count of 0 or less leaves the stack unchanged;
		/// otherwise both values are passed to FormatAssembly.
		/// </summary>
		private void Roll(ProcessContext stack)
		{
			int shift = (int)stack.Replace();
			int count = (int)stack.Replace();
			if (count > 0)
			{
				stack.FormatAssembly(count, shift);
			}
		}

		private void Dup(ProcessContext stack)
		{
			stack.DisconnectAssistant(stack.CheckComponent());
		}

		#endregion Private Methods

	}
}
