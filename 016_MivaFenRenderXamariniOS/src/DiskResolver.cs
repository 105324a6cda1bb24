/*
 * Turns one glyph's charstring bytes into a scaled outline. SortProcess fetches the bytes for a
 * glyph index below 256, resets per-glyph state, runs ExecuteCharString, scales the path by
 * 1/ConnectPackage and adds the path's ResolveAction result to a new GlyphDefinition.
 * ExecuteCharString decodes Type 1-style numbers and operators, passes numbers to the operand
 * FileTable and sends each operator to a handler that reads its values and drives the
 * ExtensibleGraphicPath. Subroutine calls and seac composites re-enter ExecuteCharString with the
 * same stacks and path. SortProcess resets the subroutine set, seac depth and flex state for each
 * glyph, but values in the transient array carry over.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DiskResolver
	{
		#region Ctor

		internal DiskResolver(DatabaseCollection fontData)
		{
			this.fontData = fontData;
			workBuffer = new byte[32];
			transientArray = new double[64];
			flexPoints = new PdfPoint[7];
			visitedSubrs = new Dictionary<int, int>();
		}

		#endregion

		#region Methods

		#region Public methods

		/// <summary>
		/// Returns an empty GlyphDefinition when the index is 256 or more or EditWindow yields
		/// null. Otherwise NavigateView is called on the caller's path before decoding, and the
		/// glyph gets one entry built from that path after scaling.
		/// </summary>
		internal GlyphDefinition SortProcess(int glyphIndex, ExtensibleGraphicPath path)
		{
			var glyph = new GlyphDefinition();

			if (glyphIndex >= 256)
				return glyph;

			byte[] charString = fontData.EditWindow(glyphIndex);

			if (charString != null)
			{
				// These resets keep subroutine guards, seac nesting and a half-finished flex
				// sequence from an earlier glyph from affecting this one.
				visitedSubrs.Clear();
				seacDepth = 0;
				flexActive = false;
				flexIndex = 0;
				path.NavigateView();

				var operandStack = new FileTable();
				var postScriptStack = new FileTable();

				ExecuteCharString(charString, 0, operandStack, postScriptStack, path, visitedSubrs);

				// Coordinates are divided by ConnectPackage. With ConnectPackage 1000 the scale is
				// 0.001, so 500 becomes 0.5. The matrix scales x and y equally and adds no offset.
				double scale = 1d / fontData.ConnectPackage;

				var matrix = new PdfMatrix(scale, 0, 0, scale, 0, 0);

				path.SortProcess(matrix);

				glyph.AddConnection.Add(path.ResolveAction());
			}

			return glyph;
		}

		#endregion

		#region Non-Public methods

		/// <summary>
		/// Decodes the bytes in one pass. The stacks, path and activeSubrs come from the caller, so
		/// subroutines and seac components share them with the outer charstring.
		/// </summary>
		void ExecuteCharString(byte[] charString, int depth, FileTable operandStack, FileTable postScriptStack,
			ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs)
		{
			bool firstMove = true;
			int code = 0;
			double number = 0;

			for (int i = 0; i < charString.Length; i++)
			{
				code = charString[i];

				// A single-byte number is the code minus 139, so byte 32 gives -107, 139 gives 0
				// and 246 gives 107.
				if (code >= 32 && code <= 246)
				{
					number = code - 139;
					operandStack.ToggleServer(number);
				}
				else if (code >= 247 && code <= 250)
				{
					// A two-byte positive number is (code-247)*256 + next + 108. For example,
					// 247,0 gives 108 and 250,255 gives 768+255+108 = 1131.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						number = ((code - 247) << 8) + next + 108;
						operandStack.ToggleServer(number);
						++i;
					}
					else
					{
						// If the second byte is missing, ExitOptions is called and this charstring
						// ends.
						operandStack.ExitOptions();
						return;
					}
				}
				else if (code >= 251 && code <= 254)
				{
					// The negative counterpart: 251,0 gives -108 and 254,255 gives -1131.
					if (i + 1 < charString.Length)
					{
						int next = charString[i + 1];
						number = -((code - 251) << 8) - next - 108;
						operandStack.ToggleServer(number);
						++i;
					}
					else
					{
						operandStack.ExitOptions();
						return;
					}
				}
				else
				{
					switch (code)
					{
						// These codes are accepted and ignored, so any operands placed before them
						// stay on the operand stack.
						case 0x02:
							break;
						case 0x0f:
							break;
						case 0x10:
							break;
						case 0x11:
							break;
						case 0x13:
							break;
						case 0x14:
							break;
						case 0x17:
							break;
						case 0x18:
							break;
						case 0x19:
							break;
						case 0x1a:
							break;
						case 0x1b:
							break;
						case 0x1d:
							break;
						case 0xff:
							{
								// The four following bytes are combined big-endian into a 32-bit
								// value. If fewer than four bytes remain, only ExitOptions is
								// called and the loop goes on.
								if (i + 4 < charString.Length)
								{
									number = ((charString[i + 1] << 24)
										 + (charString[i + 2] << 16)
										 + (charString[i + 3] << 8)
										 + charString[i + 4]);
								}
								else
								{
									operandStack.ExitOptions();
									break;
								}
								operandStack.ToggleServer(number);
								i += 4;
								break;
							}
						case 0x1c:
							{
								if (i + 2 < charString.Length)
								{
									// The two following bytes are read as a signed 16-bit value,
									// so 0xFF,0xFE gives -2 and 0x01,0x00 gives 256.
									number = (short)((charString[i + 1] << 8) + charString[i + 2]);
									operandStack.ToggleServer(number);
									i += 2;
								}
								else
									operandStack.ExitOptions();
								break;
							}
						case 0x01:
							{
								ProcessHStem(operandStack);
								break;
							}
						case 0x03:
							{
								ProcessVStem(operandStack);
								break;
							}
						case 0x04:
							{
								VMoveTo(operandStack, path, ref firstMove);
								break;
							}
						case 0x05:
							{
								RLineTo(operandStack, path);
								break;
							}
						case 0x06:
							{
								HLineTo(operandStack, path);
								break;
							}
						case 0x07:
							{
								VLineTo(operandStack, path);
								break;
							}
						case 0x08:
							{
								RRCurveTo(operandStack, path);
								break;
							}
						case 0x09:
							{
								ClosePath(operandStack, path);
								break;
							}
						case 0x0a:
							{
								// 0x0b does nothing, so the subroutine runs to the end of its own
								// bytes. Decoding then resumes here with whatever the subroutine
								// left on the stacks.
								CallSubroutine(depth, operandStack, postScriptStack, path, activeSubrs);
								break;
							}
						case 0x0b:
							{
								ReturnFromSubroutine();
								break;
							}
						case 0x0c:
							{
								// The escape's next byte selects the operator. ++i consumes that
								// byte even when no case matches it.
								if (i + 1 < charString.Length)
								{
									switch (charString[i + 1])
									{
										case 0x01:
											ProcessVStem3(operandStack);
											break;
										case 0x02:
											ProcessHStem3(operandStack);
											break;
										case 0x06:
											ProcessSeac(operandStack, postScriptStack, path, activeSubrs);
											break;
										case 0x07:
											ProcessSbw(operandStack, path);
											break;
										case 0x0c:
											Divide(operandStack);
											break;
										case 0x10:
											CallOtherSubroutine(operandStack, postScriptStack, path);
											break;
										case 0x11:
											PopFromPostScript(operandStack, postScriptStack);
											break;
										case 0x21:
											SetCurrentPoint(operandStack, path);
											break;
									}
									++i;
								}
								else
								{
									operandStack.ExitOptions();
									break;
								}
								break;
							}
						case 0x0d:
							{
								ProcessHsbw(operandStack, path);
								break;
							}
						case 0x0e:
							{
								EndChar(operandStack, path);
								break;
							}
						case 0x12:
							{
								ProcessHStem(operandStack);
								break;
							}
						case 0x15:
							{
								RMoveTo(operandStack, path, ref firstMove);
								break;
							}
						case 0x16:
							{
								HMoveTo(operandStack, path, ref firstMove);
								break;
							}
						case 0x1e:
							{
								VHCurveTo(operandStack, path);
								break;
							}
						case 0x1f:
							{
								HVCurveTo(operandStack, path);
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Reads and discards two values, then calls ExitOptions; stem hints do not change the
		/// outline.
		/// </summary>
		void ProcessHStem(FileTable stack)
		{
			stack.LoadComponent();

			stack.LoadComponent();

			stack.ExitOptions();
		}

		void ProcessHStem3(FileTable stack)
		{
			double dy2 = stack.LoadComponent();

			double y2 = stack.LoadComponent();

			double dy1 = stack.LoadComponent();

			double y1 = stack.LoadComponent();

			double dy0 = stack.LoadComponent();

			double y0 = stack.LoadComponent();

			stack.ExitOptions();
		}

		void ProcessVStem(FileTable stack)
		{
			stack.LoadComponent();

			stack.LoadComponent();

			stack.ExitOptions();
		}

		void ProcessVStem3(FileTable stack)
		{
			stack.LoadComponent();

			stack.LoadComponent();

			stack.LoadComponent();

			stack.LoadComponent();

			stack.LoadComponent();

			stack.LoadComponent();

			stack.ExitOptions();
		}

		/// <summary>
		/// Returns one mask byte per eight hints, rounded up. For example, 8 hints give
		/// (7&gt;&gt;3)+1 = 1 byte, 9 give 2 and 0 give 0. Any values left on the stack are first
		/// handled as a vertical stem.
		/// </summary>
		int CountHintMaskBytes(FileTable stack, ref int hintCount, ref bool hintsPending)
		{
			int result = 0;

			if (stack.UnregisterActivator > 0)
				ProcessVStem(stack);

			if (hintCount > 0)
				result = ((hintCount - 1) >> 3) + 1;

			stack.ExitOptions();

			return result;
		}

		int CountCounterMaskBytes(FileTable stack, ref int hintCount, ref bool hintsPending)
		{
			int result = 0;

			if (stack.UnregisterActivator > 0)
				ProcessVStem(stack);

			if (hintCount > 0)
				result = ((hintCount - 1) >> 3) + 1;

			stack.ExitOptions();

			return result;
		}

		void SetCurrentPoint(FileTable stack, ExtensibleGraphicPath path)
		{
			double y = stack.LoadComponent();

			double x = stack.LoadComponent();

			stack.ExitOptions();
		}

		void ProcessHsbw(FileTable stack, ExtensibleGraphicPath path)
		{
			double oX = stack.LoadComponent();
			double oY = stack.LoadComponent();

			path.ConnectCondition(oY, 0);

			stack.ExitOptions();
		}

		void ProcessSbw(FileTable stack, ExtensibleGraphicPath path)
		{
			double d = stack.LoadComponent();
			double c = stack.LoadComponent();
			double oY = stack.LoadComponent();
			double oX = stack.LoadComponent();

			path.ConnectCondition(oX, oY);

			stack.ExitOptions();
		}

		/// <summary>
		/// While flex is active, the move is stored at flexPoints[flexIndex] instead of drawn. An
		/// index outside 0 to 6 falls through to OrderAction.
		/// </summary>
		void RMoveTo(FileTable stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double oY = stack.LoadComponent();
			double oX = stack.LoadComponent();

			if (flexActive && (flexIndex >= 0) && (flexIndex < 7))
			{
				flexPoints[flexIndex] = new PdfPoint();
				flexPoints[flexIndex].X = oX;
				flexPoints[flexIndex].Y = oY;
			}
			else
				path.OrderAction(oX, oY);

			stack.ExitOptions();
		}

		void HMoveTo(FileTable stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double v = stack.LoadComponent();

			if (flexActive && (flexIndex >= 0) && (flexIndex < 7))
			{
				flexPoints[flexIndex] = new PdfPoint();
				flexPoints[flexIndex].X = (float)v;
				flexPoints[flexIndex].Y = 0;
			}
			else
				path.OrderAction(v, 0);

			stack.ExitOptions();
		}

		void VMoveTo(FileTable stack, ExtensibleGraphicPath path, ref bool firstMove)
		{
			double oY = stack.LoadComponent();

			if (flexActive && (flexIndex >= 0) && (flexIndex < 7))
			{
				flexPoints[flexIndex] = new PdfPoint();
				flexPoints[flexIndex].X = 0;
				flexPoints[flexIndex].Y = oY;
			}
			else
				path.OrderAction(0, oY);

			stack.ExitOptions();
		}

		void RLineTo(FileTable stack, ExtensibleGraphicPath path)
		{
			double dy = stack.LoadComponent();
			double dx = stack.LoadComponent();

			path.NavigateForm(dx, dy);

			stack.ExitOptions();
		}

		void HLineTo(FileTable stack, ExtensibleGraphicPath path)
		{
			double arg0 = stack.LoadComponent();

			path.NavigateForm(arg0, 0);

			stack.ExitOptions();
		}

		void VLineTo(FileTable stack, ExtensibleGraphicPath path)
		{
			double dy = stack.LoadComponent();

			path.NavigateForm(0, dy);
		}

		void RRCurveTo(FileTable stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.LoadComponent();
			double dx3 = stack.LoadComponent();
			double dy2 = stack.LoadComponent();
			double dx2 = stack.LoadComponent();
			double dy1 = stack.LoadComponent();
			double dx1 = stack.LoadComponent();

			path.CloseMemory(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.ExitOptions();
		}

		/// <summary>
		/// Takes six-value curves while at least eight values remain, then one line from the last
		/// two. With 8 values that is one curve and a line; with 14 it is two curves and a line.
		/// </summary>
		void RCurveLine(FileTable stack, ExtensibleGraphicPath path)
		{
			while (stack.UnregisterActivator >= 8)
			{
				double dx1 = stack.SortProcess();
				double dy1 = stack.SortProcess();
				double dx2 = stack.SortProcess();
				double dy2 = stack.SortProcess();
				double dx3 = stack.SortProcess();
				double dy3 = stack.SortProcess();
				path.CloseMemory(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = stack.SortProcess();
			double dy = stack.SortProcess();
			path.NavigateForm(dx, dy);

			stack.ExitOptions();
		}

		/// <summary>
		/// The mirror of RCurveLine. With 10 values, the count goes 10 → 8 → 6, giving two lines
		/// and then one curve.
		/// </summary>
		void RLineCurve(FileTable stack, ExtensibleGraphicPath path)
		{
			while (stack.UnregisterActivator >= 8)
			{
				double dx = stack.SortProcess();
				double dy = stack.SortProcess();
				path.NavigateForm(dx, dy);
			}

			double dx1 = stack.SortProcess();
			double dy1 = stack.SortProcess();
			double dx2 = stack.SortProcess();
			double dy2 = stack.SortProcess();
			double dx3 = stack.SortProcess();
			double dy3 = stack.SortProcess();
			path.CloseMemory(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.ExitOptions();
		}

		void VVCurveTo(FileTable stack, ExtensibleGraphicPath path)
		{
			// An odd count makes the first value the x offset of the first curve only, and f0 is
			// reset to 0 after it. With 5 values, one curve (f0, f1, f2, f3, 0, f4) is drawn.
			double f0 = 0;

			if (stack.UnregisterActivator % 2 == 1)
				f0 = stack.SortProcess();

			while (stack.UnregisterActivator >= 4)
			{
				double f1 = stack.SortProcess();
				double f2 = stack.SortProcess();
				double f3 = stack.SortProcess();
				double f4 = stack.SortProcess();
				path.CloseMemory(f0, f1, f2, f3, 0, f4);
				f0 = 0;
			}

			stack.ExitOptions();
		}

		void HHCurveTo(FileTable stack, ExtensibleGraphicPath path)
		{
			// Like VVCurveTo with the axes swapped: the odd leading value becomes the first
			// curve's y offset, and each curve ends with a zero y offset.
			double f0 = 0;

			if (stack.UnregisterActivator % 2 == 1)
				f0 = stack.SortProcess();

			while (stack.UnregisterActivator >= 4)
			{
				double f1 = stack.SortProcess();
				double f2 = stack.SortProcess();
				double f3 = stack.SortProcess();
				double f4 = stack.SortProcess();
				path.CloseMemory(f1, f0, f2, f3, f4, 0);
				f0 = 0;
			}

			stack.ExitOptions();
		}

		/// <summary>
		/// With dx1 and dy3 set to 0, the curve leaves vertically and arrives horizontally.
		/// </summary>
		void VHCurveTo(FileTable stack, ExtensibleGraphicPath path)
		{
			double f2 = stack.LoadComponent();
			double f3 = stack.LoadComponent();
			double f4 = stack.LoadComponent();
			double f5 = stack.LoadComponent();

			path.CloseMemory(0, f5, f4, f3, f2, 0);

			stack.ExitOptions();
		}

		void HVCurveTo(FileTable stack, ExtensibleGraphicPath path)
		{
			double f1 = stack.LoadComponent();
			double f3 = stack.LoadComponent();
			double f4 = stack.LoadComponent();
			double f5 = stack.LoadComponent();

			path.CloseMemory(f5, 0, f4, f3, 0, f1);

			stack.ExitOptions();
		}

		void Flex(FileTable stack, ExtensibleGraphicPath path)
		{
			double f0 = stack.SortProcess();
			double f1 = stack.SortProcess();
			double f2 = stack.SortProcess();
			double f3 = stack.SortProcess();
			double f4 = stack.SortProcess();
			double f5 = stack.SortProcess();

			path.CloseMemory(f0, f1, f2, f3, f4, f5);

			f0 = stack.SortProcess();
			f1 = stack.SortProcess();
			f2 = stack.SortProcess();
			f3 = stack.SortProcess();
			f4 = stack.SortProcess();
			f5 = stack.SortProcess();

			path.CloseMemory(f0, f1, f2, f3, f4, f5);

			stack.ExitOptions();
		}

		/// <summary>
		/// The y offsets are all 0 except f2 and -f2, so the end point returns to the starting
		/// height.
		/// </summary>
		void HFlex(FileTable stack, ExtensibleGraphicPath path)
		{
			double f0 = stack.SortProcess();
			double f1 = stack.SortProcess();
			double f2 = stack.SortProcess();
			double f3 = stack.SortProcess();
			double f4 = stack.SortProcess();
			double f5 = stack.SortProcess();
			double f6 = stack.SortProcess();

			path.CloseMemory(f0, 0, f1, f2, f3, 0);
			path.CloseMemory(f4, 0, f5, -f2, f6, 0);

			stack.ExitOptions();
		}

		void Flex1(FileTable stack, ExtensibleGraphicPath path)
		{
			double f0 = stack.SortProcess();
			double f1 = stack.SortProcess();
			double f2 = stack.SortProcess();
			double f3 = stack.SortProcess();
			double f4 = stack.SortProcess();
			double f5 = stack.SortProcess();
			double f6 = stack.SortProcess();
			double f7 = stack.SortProcess();
			double f8 = stack.SortProcess();
			double f9 = stack.SortProcess();
			// f10 and f11 total the x and y offsets of the first five points. The last value goes
			// to the axis with the larger total, and the other axis cancels its own total. For
			// example, totals 100 and 5 give a final (f12, -5), bringing y back to its start.
			double f10 = f0 + f2 + f4 + f6 + f8;
			double f11 = f1 + f3 + f5 + f7 + f9;
			double f12 = stack.SortProcess();
			double f13 = -f10;
			double f14 = -f11;

			if (Math.Abs(f10) > Math.Abs(f11))
				f13 = f12;
			else
				f14 = f12;

			path.CloseMemory(f0, f1, f2, f3, f4, f5);
			path.CloseMemory(f6, f7, f8, f9, f13, f14);

			stack.ExitOptions();
		}

		void HFlex1(FileTable stack, ExtensibleGraphicPath path)
		{
			double f0 = stack.SortProcess();
			double f1 = stack.SortProcess();
			double f2 = stack.SortProcess();
			double f3 = stack.SortProcess();
			double f4 = stack.SortProcess();
			double f5 = stack.SortProcess();
			double f6 = stack.SortProcess();
			double f7 = stack.SortProcess();
			double f8 = stack.SortProcess();

			path.CloseMemory(f0, f1, f2, f3, f4, 0);
			// The final dy of -(f1 + f3 + f7) undoes the earlier y changes, so the curve ends at
			// its starting height.
			path.CloseMemory(f5, 0, f6, f7, f8, -(f1 + f3 + f7));

			stack.ExitOptions();
		}

		/// <summary>
		/// Both closing and ending a glyph only call BatchBuildTreeNode; the operand stack is not
		/// touched.
		/// </summary>
		void ClosePath(FileTable stack, ExtensibleGraphicPath path)
		{
			path.BatchBuildTreeNode();
		}

		void EndChar(FileTable stack, ExtensibleGraphicPath path)
		{
			path.BatchBuildTreeNode();
		}

		/// <summary>
		/// Draws the base character, then calls InsertPartition with the accent offset, then draws
		/// the accent, all into the same path with shared stacks. seacDepth stops nesting at eight
		/// levels.
		/// </summary>
		void ProcessSeac(FileTable stack, FileTable postScriptStack, ExtensibleGraphicPath path,
			Dictionary<int, int> activeSubrs)
		{
			++seacDepth;

			if (seacDepth >= 8)
				return;

			byte[] accentCharString, baseCharString;
			double accentX, accentY;

			ReadSeacArguments(stack, out accentCharString, out baseCharString, out accentX, out accentY);

			if ((accentCharString != null) && (baseCharString != null))
			{
				ExecuteCharString(baseCharString, 0, stack, postScriptStack, path, activeSubrs);
				path.InsertPartition(accentX, accentY);
				ExecuteCharString(accentCharString, 0, stack, postScriptStack, path, activeSubrs);
			}
			--seacDepth;
		}

		/// <summary>
		/// Needs at least four values. Extra values are dropped through SortProcess until four
		/// remain, then accentX, accentY, the base code and the accent code are taken in that
		/// order. The codes are resolved with RebuildMenu, and fewer than four values leave both
		/// strings null.
		/// </summary>
		void ReadSeacArguments(FileTable stack, out byte[] accentCharString, out byte[] baseCharString,
			out double accentX, out double accentY)
		{
			accentX = accentY = 0;
			accentCharString = baseCharString = null;

			if (stack.UnregisterActivator >= 4)
			{
				while (stack.UnregisterActivator >= 5)
				{
					stack.SortProcess();
				}

				accentX = stack.SortProcess();
				accentY = stack.SortProcess();

				int baseChar = (int)stack.SortProcess();
				int accentChar = (int)stack.SortProcess();

				baseCharString = fontData.RebuildMenu(baseChar);
				accentCharString = fontData.RebuildMenu(accentChar);
			}
		}

		void ReturnFromSubroutine() { }

		/// <summary>
		/// A subroutine already on the current call chain is skipped, so self-recursion cannot loop
		/// forever. Its entry is removed afterwards, so it can be called again later in sequence.
		/// </summary>
		void CallSubroutine(int depth, FileTable operandStack, FileTable postScriptStack,
			ExtensibleGraphicPath path, Dictionary<int, int> activeSubrs)
		{
			var subrNumber = (int)operandStack.LoadComponent();

			if (activeSubrs.ContainsKey(subrNumber))
				return;

			activeSubrs[subrNumber] = subrNumber;

			byte[] subrCharString = fontData.SplitStream(subrNumber);

			if (subrCharString != null)
				ExecuteCharString(subrCharString, depth, operandStack, postScriptStack, path, activeSubrs);

			activeSubrs.Remove(subrNumber);
		}

		/// <summary>
		/// One more value is read and discarded before the switch. Number 1 starts flex collection,
		/// 2 advances to the next slot, 0 ends the sequence and 3 pushes 3 onto the PostScript
		/// stack.
		/// </summary>
		void CallOtherSubroutine(FileTable operandStack, FileTable postScriptStack, ExtensibleGraphicPath path)
		{
			var otherSubr = (int)operandStack.LoadComponent();

			operandStack.LoadComponent();

			switch (otherSubr)
			{
				case 0x00:
					var flexArg1 = (int)operandStack.LoadComponent();
					var flexArg2 = (int)operandStack.LoadComponent();

					operandStack.LoadComponent();

					// Curves are drawn only if all seven slots were reached. The first control
					// offset adds points 0 and 1, folding the first stored move into the first
					// curve.
					if (flexIndex == 7)
					{
						path.CloseMemory(flexPoints[0].X + flexPoints[1].X,
							flexPoints[0].Y + flexPoints[1].Y, flexPoints[2].X, flexPoints[2].Y, flexPoints[3].X,
							flexPoints[3].Y);
						path.CloseMemory(flexPoints[4].X, flexPoints[4].Y, flexPoints[5].X, flexPoints[5].Y,
							flexPoints[6].X, flexPoints[6].Y);
					}

					flexActive = false;
					flexIndex = 0;

					// These values stay on the PostScript stack for later 0x0c 0x11 operators to
					// pull back.
					postScriptStack.ToggleServer(flexArg1);
					postScriptStack.ToggleServer(flexArg2);
					break;
				case 0x01:
					flexActive = true;
					flexIndex = 0;
					break;
				case 0x02:
					++flexIndex;
					break;
				case 0x03:
					postScriptStack.ToggleServer(3);
					break;
			}
		}

		/// <summary>
		/// If the PostScript stack is empty, 0 is pushed instead, so the operand count still grows
		/// by one.
		/// </summary>
		void PopFromPostScript(FileTable operandStack, FileTable postScriptStack)
		{
			if (postScriptStack.UnregisterActivator > 0)
			{
				double value = postScriptStack.LoadComponent();

				operandStack.ToggleServer(value);
			}
			else
				operandStack.ToggleServer(0);
		}

		void And(FileTable stack)
		{
			double first = stack.LoadComponent();
			double second = stack.LoadComponent();

			stack.ToggleServer((second != 0) && (first != 0) ? 1 : 0);
		}

		void Or(FileTable stack)
		{
			double first = stack.LoadComponent();
			double second = stack.LoadComponent();

			stack.ToggleServer((second != 0) || (first != 0) ? 1 : 0);
		}

		void Not(FileTable stack)
		{
			double value = stack.LoadComponent();

			stack.ToggleServer(value != 0 ? 0 : 1);
		}

		void Equal(FileTable stack)
		{
			double first = stack.LoadComponent();
			double second = stack.LoadComponent();

			stack.ToggleServer(second == first ? 1 : 0);
		}

		/// <summary>
		/// Reads v2, v1, s2 and s1, then pushes s1 when v1 &lt;= v2 and s2 otherwise. For example,
		/// s1=10, s2=20, v1=3, v2=5 pushes 10.
		/// </summary>
		void IfElse(FileTable stack)
		{
			double v2 = stack.LoadComponent();
			double v1 = stack.LoadComponent();
			double s2 = stack.LoadComponent();
			double s1 = stack.LoadComponent();

			stack.ToggleServer(v1 <= v2 ? s1 : s2);
		}

		/// <summary>
		/// An index outside 0 to 63 stores nothing, and for Get it pushes nothing.
		/// </summary>
		void Put(FileTable stack)
		{
			var i = (int)stack.LoadComponent();
			var d = stack.LoadComponent();

			if ((i >= 0) && (i < transientArray.Length))
				transientArray[i] = d;
		}

		void Get(FileTable stack)
		{
			var i = (int)stack.LoadComponent();

			if ((i >= 0) && (i < transientArray.Length))
				stack.ToggleServer(transientArray[i]);
		}

		void Abs(FileTable stack)
		{
			double d = stack.LoadComponent();

			stack.ToggleServer(Math.Abs(d));
		}

		void Add(FileTable stack)
		{
			double an1 = stack.LoadComponent();
			double an2 = stack.LoadComponent();

			stack.ToggleServer(an2 + an1);
		}

		void Subtract(FileTable stack)
		{
			double an1 = stack.LoadComponent();
			double an2 = stack.LoadComponent();

			stack.ToggleServer(an2 - an1);
		}

		/// <summary>
		/// A zero divisor pushes 0, so both 7 / 0 and 0 / 0 give 0 instead of infinity or NaN.
		/// </summary>
		void Divide(FileTable stack)
		{
			double an1 = stack.LoadComponent();
			double an2 = stack.LoadComponent();

			if (an1 == 0)
				stack.ToggleServer(0);
			else
				stack.ToggleServer(an2 / an1);
		}

		void Negate(FileTable stack)
		{
			double d = stack.LoadComponent();

			stack.ToggleServer(-d);
		}

		/// <summary>
		/// A zero from NextDouble is replaced by 1, so the pushed value is above 0 and at most 1.
		/// </summary>
		void PushRandom(FileTable stack)
		{
			double d = (float)new Random().NextDouble();

			if (d == 0)
				d = 1;

			stack.ToggleServer(d);
		}

		void Multiply(FileTable stack)
		{
			double an1 = stack.LoadComponent();
			double an2 = stack.LoadComponent();

			stack.ToggleServer(an2 * an1);
		}

		void Sqrt(FileTable stack)
		{
			double d = stack.LoadComponent();

			if (d < 0)
				d = 0;

			stack.ToggleServer((float)Math.Sqrt(d));
		}

		void Drop(FileTable stack)
		{
			double d = stack.LoadComponent();
		}

		void Exchange(FileTable stack)
		{
			double d = stack.LoadComponent();
			double d1 = stack.LoadComponent();

			stack.ToggleServer(d);
			stack.ToggleServer(d1);
		}

		/// <summary>
		/// Copies the element d places below the last position. With 5 values and d = 1, position 3
		/// is pushed; an out-of-range d is treated as 0.
		/// </summary>
		void Index(FileTable stack)
		{
			var d = (int)stack.LoadComponent();

			if ((d < 0) || (d >= stack.UnregisterActivator))
				d = 0;

			stack.ToggleServer(stack[stack.UnregisterActivator - d - 1]);
		}

		void Roll(FileTable stack)
		{
			var shift = (int)stack.LoadComponent();
			var count = (int)stack.LoadComponent();

			if (count > 0)
				stack.SaveMenu(count, shift);
		}

		void Duplicate(FileTable stack)
		{
			stack.ToggleServer(stack.BatchBuildTreeNode());
		}

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// Holds the subroutine numbers on the current call chain, used as a set with each key
		/// mapped to itself.
		/// </summary>
		readonly Dictionary<int, int> visitedSubrs;
		int seacDepth;
		readonly byte[] workBuffer;
		readonly DatabaseCollection fontData;
		readonly double[] transientArray;
		/// <summary>
		/// flexActive diverts moves into flexPoints, and flexIndex is the slot the next move fills.
		/// </summary>
		bool flexActive;
		readonly PdfPoint[] flexPoints;
		int flexIndex;

		#endregion
	}
}
