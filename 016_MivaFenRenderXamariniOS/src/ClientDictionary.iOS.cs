/*
 * Turns one glyph's Type 1 charstring into a scaled outline path. CopyMethod fetches the glyph
 * bytes from the font, resets the per-glyph state and hands the bytes to InterpretCharString.
 * InterpretCharString decodes numbers onto processStack and sends each operator byte to a handler
 * that consumes operands and adds moves, lines or curves to the shared GraphicPath. Subroutine
 * calls and seac recurse back into InterpretCharString with the same stacks, path and
 * active-subroutine set, so operand state carries across nested charstrings. Flex points are
 * gathered in m_flexArray between CallOtherSubr selectors 1 and 0, and the finished path is scaled
 * by the inverse of the font's ListDirectory.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	class ClientDictionary
	{
		/// <summary>
		/// Subroutine indexes currently being run on the call chain; key and value are both the
		/// index, and an entry is removed when its call returns.
		/// </summary>
		Dictionary<int, int> m_localSubrsUsed;
		/// <summary>
		/// Nesting depth of seac calls, reset to zero for each glyph and capped at 8 in Seac.
		/// </summary>
		int m_ndv;
		byte[] m_paintMap;
		SolutionToken m_font;
		/// <summary>
		/// 64 slots read and written by Put and Get; indexes outside 0..63 are ignored.
		/// </summary>
		double[] m_transientStack;
		/// <summary>
		/// Set by CallOtherSubr selector 1 and cleared by selector 0; while set, the moveto
		/// handlers record points instead of moving.
		/// </summary>
		bool m_flex;
		/// <summary>
		/// Seven flex points, filled at m_flexIndex by the moveto handlers and turned into two
		/// curves by CallOtherSubr selector 0.
		/// </summary>
		PdfPoint[] m_flexArray;
		/// <summary>
		/// Advanced by CallOtherSubr selector 2; the moveto handlers only store while it is in
		/// 0..6.
		/// </summary>
		int m_flexIndex;

		internal ClientDictionary(SolutionToken font)
		{
			m_font = font;

			m_paintMap = new byte[32];
			m_transientStack = new double[64];
			m_flexArray = new PdfPoint[7];
			m_localSubrsUsed = new Dictionary<int, int>();

		}

		// 'glyphIndex' parameters value must be between 0 and 255 range.
		internal GlyphDefinition CopyMethod(int glyphIndex)
		{
			// An empty definition is returned when the index is out of range or the font has no
			// charstring for it.
			GlyphDefinition result = new GlyphDefinition();

			if (glyphIndex >= 256)
				return result;

			byte[] glyphInfo = m_font.FormatTeltanex(glyphIndex);

			if (glyphInfo != null)
			{
				// Per-glyph state must be reset here because the same instance is reused for every
				// glyph and an earlier glyph may have left flex or seac state behind.
				m_localSubrsUsed.Clear();
				m_ndv = 0;
				m_flex = false;
				m_flexIndex = 0;

				// The path opens with a move to (0, 0), so the first relative moveto or
				// side-bearing offset is measured from the origin.
				GraphicPathItem startPoint = new GraphicPathItem();
				startPoint.ItemCommand = GraphicPathCommand.Move;
				startPoint.Points = new double[2];

				GraphicPath contours = new GraphicPath(startPoint);

				// Both stacks are shared by every nested charstring of this glyph, so values
				// pushed inside a subroutine stay visible to the caller.
				DirectoryService processStack = new DirectoryService();
				DirectoryService transientStack = new DirectoryService();

				InterpretCharString(glyphInfo, 0, processStack, transientStack, contours, m_localSubrsUsed);

				// Converts font units to a unit em; with ListDirectory 1000 a coordinate of 500
				// becomes 0.5.
				PdfMatrix matrix = new PdfMatrix(1d / m_font.ListDirectory, 0d, 0d, 1d / m_font.ListDirectory, 0d, 0d);

				contours.DeleteOutline(matrix);

				result.ResolveQueue.Add(contours);

			}

			return result;

		}

		/// <summary>
		/// Walks the bytes once, pushing numbers and dispatching operators; subrsBias is only
		/// passed on to Callsubr, and the method returns when the bytes run out, which ends a
		/// subroutine call.
		/// </summary>
		void InterpretCharString(byte[] charString, int subrsBias, DirectoryService processStack, DirectoryService transientStack, GraphicPath contours, Dictionary<int, int> localSubrsUsed)
		{
			// Passed by reference to the moveto handlers.
			bool firstStack = true;
			int v = 0;
			double temp = 0;

			for (int k = 0; k < charString.Length; ++k)
			{
				v = charString[k];

				// Single-byte numbers cover -107..107: byte 32 gives -107 and byte 139 gives 0.
				if (v >= 32 && v <= 246)
				{
					temp = v - 139;
					processStack.PublishXmlFile(temp);
				}
				else if (v >= 247 && v <= 250)
				{
					// A two-byte number needs its second byte; if the buffer ends early, the stack
					// is cleared and decoding stops.
					if (k + 1 < charString.Length)
					{
						int subValue = charString[k + 1];

						// Positive two-byte numbers cover 108..1131; bytes 248 and 10 give 1*256 +
						// 10 + 108 = 374.
						temp = (v - 247) * 256 + subValue + 108;
						processStack.PublishXmlFile(temp);
						k++;
					}
					else
					{
						processStack.SortActivator();
						return;
					}
				}
				else if (v >= 251 && v <= 254)
				{
					if (k + 1 < charString.Length)
					{
						int subValue = charString[k + 1];

						// Negative two-byte numbers cover -1131..-108; bytes 251 and 0 give -108.
						temp = -((v - 251) * 256) - subValue - 108;
						processStack.PublishXmlFile(temp);
						k++;
					}
					else
					{
						processStack.SortActivator();
						return;
					}
				}
				// If the command is an operator
				else
				{
					switch (v)
					{
						case 255: // Escape value for 32-bit values
							if (k + 4 < charString.Length)
							{
								// Four following bytes are combined big-endian; bytes 0, 0, 1, 0
								// give 256.
								temp = ((charString[k + 1]) << 24) + ((charString[k + 2]) << 16) + ((charString[k + 3]) << 8) + charString[k + 4];
								processStack.PublishXmlFile(temp);
								k += 4;
							}
							else
							{
								// Unlike the two-byte forms, a truncated value only clears the
								// stack and the loop keeps reading the remaining bytes.
								processStack.SortActivator();
							}
							break;
						case 28:
							if (k + 2 < charString.Length)
							{
								// The short cast keeps the sign of the 16-bit value, so bytes 0xFF
								// and 0xFE give -2.
								temp = (short)((charString[k + 1] << 8) + charString[k + 2]);
								processStack.PublishXmlFile(temp);
								k += 2;
							}
							else
							{
								processStack.SortActivator();
							}
							break;
						case 1:
							Hstem(processStack);
							break;
						case 3:
							Vstem(processStack);
							break;
						case 4:
							Vmoveto(processStack, contours, ref firstStack);
							break;
						case 5:
							Rlineto(processStack, contours);
							break;
						case 6:
							Hlineto(processStack, contours);
							break;
						case 7:
							Vlineto(processStack, contours);
							break;
						case 8:
							Rrcurveto(processStack, contours);
							break;
						case 9:
							Closepath(processStack, contours);
							break;
						case 10:
							Callsubr(subrsBias, processStack, transientStack, contours, localSubrsUsed);
							break;
						case 11:
							Return();
							break;
						case 12:
							// Byte 12 is an escape: the next byte selects the two-byte operator,
							// and k++ skips it whether or not it matches a case, so unknown
							// escapes are silently ignored.
							if (k + 1 < charString.Length)
							{
								switch (charString[k + 1])
								{
									case 1:
										Vstem3(processStack);
										break;

									case 2:
										Hstem3(processStack);
										break;

									case 6:
										Seac(processStack, transientStack, contours, localSubrsUsed);
										break;

									case 7:
										Sbw(processStack, contours);
										break;

									case 12:
										Div(processStack);
										break;

									case 16:
										CallOtherSubr(processStack, transientStack, contours);
										break;

									case 17:
										PopFromTransient(processStack, transientStack);
										break;

									case 33:
										SetCurrentPoint(processStack, contours);
										break;
								}
								k++;
							}
							else
							{
								processStack.SortActivator();
							}
							break;
						case 13:
							Hsbw(processStack, contours);
							break;
						case 14:
							Endchar(processStack, contours);
							break;
						// Byte 18 is handled the same way as byte 1.
						case 18:
							Hstem(processStack);
							break;
						case 21:
							Rmoveto(processStack, contours, ref firstStack);
							break;
						case 22:
							Hmoveto(processStack, contours, ref firstStack);
							break;
						case 30:
							Vhcurveto(processStack, contours);
							break;
						case 31:
							Hvcurveto(processStack, contours);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Takes two operands and clears the stack; no hint data is recorded.
		/// </summary>
		void Hstem(DirectoryService processStack)
		{
			processStack.GeneratePage();
			processStack.GeneratePage();

			processStack.SortActivator();
		}

		/// <summary>
		/// Discards six operands and clears the stack.
		/// </summary>
		void Hstem3(DirectoryService processStack)
		{
			for (int i = 0; i < 6; i++)
				processStack.GeneratePage();

			processStack.SortActivator();
		}

		void Vstem(DirectoryService processStack)
		{
			processStack.GeneratePage();
			processStack.GeneratePage();

			processStack.SortActivator();
		}

		void Vstem3(DirectoryService processStack)
		{
			for (int i = 0; i < 6; i++)
				processStack.GeneratePage();

			processStack.SortActivator();
		}

		/// <summary>
		/// Mask bytes round the hint count up to whole bytes: 8 hints need 1 byte, 9 need 2.
		/// </summary>
		int Hstemhm(DirectoryService processStack, ref int hintCount, ref bool first)
		{
			int maskBytes = 0;

			if (processStack.AllocateAssistant > 0)
				Vstem(processStack);

			if (hintCount > 0)
				maskBytes = (hintCount - 1) / 8 + 1;

			processStack.SortActivator();

			return maskBytes;
		}

		int Vstemhm(DirectoryService processStack, ref int hintCount, ref bool first)
		{
			int maskBytes = 0;

			if (processStack.AllocateAssistant > 0)
				Vstem(processStack);

			if (hintCount > 0)
				maskBytes = (hintCount - 1) / 8 + 1;

			processStack.SortActivator();

			return maskBytes;
		}

		void SetCurrentPoint(DirectoryService processStack, GraphicPath contours)
		{
			processStack.GeneratePage();
			processStack.GeneratePage();

			processStack.SortActivator();
		}

		/// <summary>
		/// Operands come off the stack in reverse push order, so the width is taken before the side
		/// bearing; the side bearing becomes the current point with y at 0.
		/// </summary>
		void Hsbw(DirectoryService processStack, GraphicPath contours)
		{
			double wx = processStack.GeneratePage();
			double sbx = processStack.GeneratePage();

			contours.CheckDrive(sbx, 0d);

			processStack.SortActivator();
		}

		/// <summary>
		/// Four operands are taken, the first being discarded; the x and y side bearings set the
		/// current point.
		/// </summary>
		void Sbw(DirectoryService processStack, GraphicPath contours)
		{
			processStack.GeneratePage();
			double wx = processStack.GeneratePage();
			double sby = processStack.GeneratePage();
			double sbx = processStack.GeneratePage();

			contours.CheckDrive(sbx, sby);

			processStack.SortActivator();
		}

		/// <summary>
		/// dy is taken before dx because it was pushed last.
		/// </summary>
		void Rmoveto(DirectoryService processStack, GraphicPath contours, ref bool first)
		{
			double dy = processStack.GeneratePage();
			double dx = processStack.GeneratePage();

			// Inside a flex sequence the offset is stored as the next flex point instead of moving
			// the path; the range check stops writes past the seven slots.
			if (m_flex && m_flexIndex >= 0 && m_flexIndex < 7)
			{
				m_flexArray[m_flexIndex] = new PdfPoint();
				m_flexArray[m_flexIndex].X = dx;
				m_flexArray[m_flexIndex].Y = dy;
			}
			else
			{
				contours.RemoveDatabase(dx, dy);
			}

			processStack.SortActivator();
		}

		void Hmoveto(DirectoryService processStack, GraphicPath contours, ref bool first)
		{
			double dx = processStack.GeneratePage();

			if (m_flex && m_flexIndex >= 0 && m_flexIndex < 7)
			{
				m_flexArray[m_flexIndex] = new PdfPoint();
				// The x value is narrowed to float before it is stored.
				m_flexArray[m_flexIndex].X = (float)dx;
				m_flexArray[m_flexIndex].Y = 0d;
			}
			else
			{
				contours.RemoveDatabase(dx, 0d);
			}

			processStack.SortActivator();
		}

		void Vmoveto(DirectoryService processStack, GraphicPath contours, ref bool first)
		{
			double dy = processStack.GeneratePage();

			if (m_flex && m_flexIndex >= 0 && m_flexIndex < 7)
			{
				m_flexArray[m_flexIndex] = new PdfPoint();
				m_flexArray[m_flexIndex].X = 0d;
				m_flexArray[m_flexIndex].Y = dy;
			}
			else
			{
				contours.RemoveDatabase(0d, dy);
			}

			processStack.SortActivator();
		}

		void Rlineto(DirectoryService processStack, GraphicPath contours)
		{
			double dy = processStack.GeneratePage();
			double dx = processStack.GeneratePage();

			contours.HideServer(dx, dy);

			processStack.SortActivator();
		}

		void Hlineto(DirectoryService processStack, GraphicPath contours)
		{
			double dx = processStack.GeneratePage();

			contours.HideServer(dx, 0);

			processStack.SortActivator();
		}

		void Vlineto(DirectoryService processStack, GraphicPath contours)
		{
			double dy = processStack.GeneratePage();

			contours.HideServer(0, dy);
		}

		/// <summary>
		/// Six operands come off in reverse, so dx1 was the earliest pushed and dy3 the last.
		/// </summary>
		void Rrcurveto(DirectoryService processStack, GraphicPath contours)
		{
			double dy3 = processStack.GeneratePage();
			double dx3 = processStack.GeneratePage();
			double dy2 = processStack.GeneratePage();
			double dx2 = processStack.GeneratePage();
			double dy1 = processStack.GeneratePage();
			double dx1 = processStack.GeneratePage();

			contours.LoadStub(dx1, dy1, dx2, dy2, dx3, dy3);

			processStack.SortActivator();
		}

		/// <summary>
		/// Operands are read with CopyMethod, in push order: full curves of six while eight or more
		/// remain, then a final line of two.
		/// </summary>
		void Rcurveline(DirectoryService processStack, GraphicPath contours)
		{
			while (processStack.AllocateAssistant >= 8)
			{
				double dxa = processStack.CopyMethod();
				double dya = processStack.CopyMethod();
				double dxb = processStack.CopyMethod();
				double dyb = processStack.CopyMethod();
				double dxc = processStack.CopyMethod();
				double dyc = processStack.CopyMethod();

				contours.LoadStub(dxa, dya, dxb, dyb, dxc, dyc);
			}

			double dx = processStack.CopyMethod();
			double dy = processStack.CopyMethod();

			contours.HideServer(dx, dy);

			processStack.SortActivator();
		}

		/// <summary>
		/// Lines of two values are drawn while eight or more remain, leaving the last six for one
		/// curve.
		/// </summary>
		void Rlinecurve(DirectoryService processStack, GraphicPath contours)
		{
			while (processStack.AllocateAssistant >= 8)
			{
				double dx = processStack.CopyMethod();
				double dy = processStack.CopyMethod();

				contours.HideServer(dx, dy);
			}

			double dxa = processStack.CopyMethod();
			double dya = processStack.CopyMethod();
			double dxb = processStack.CopyMethod();
			double dyb = processStack.CopyMethod();
			double dxc = processStack.CopyMethod();
			double dyc = processStack.CopyMethod();

			contours.LoadStub(dxa, dya, dxb, dyb, dxc, dyc);

			processStack.SortActivator();
		}

		/// <summary>
		/// With an odd operand count the leading value is the first curve's dx1; it is reset to 0
		/// so only the first curve uses it. Five operands give one curve with dx1 set.
		/// </summary>
		void Vvcurveto(DirectoryService processStack, GraphicPath contours)
		{
			double dx1 = 0;

			if (processStack.AllocateAssistant % 2 == 1)
				dx1 = processStack.CopyMethod();

			while (processStack.AllocateAssistant >= 4)
			{
				double dya = processStack.CopyMethod();
				double dxb = processStack.CopyMethod();
				double dyb = processStack.CopyMethod();
				double dyc = processStack.CopyMethod();

				contours.LoadStub(dx1, dya, dxb, dyb, 0, dyc);

				dx1 = 0;

			}

			processStack.SortActivator();
		}

		/// <summary>
		/// As Vvcurveto with axes swapped: an odd count supplies dy1 for the first curve only.
		/// </summary>
		void Hhcurveto(DirectoryService processStack, GraphicPath contours)
		{
			double dy1 = 0;

			if (processStack.AllocateAssistant % 2 == 1)
				dy1 = processStack.CopyMethod();

			while (processStack.AllocateAssistant >= 4)
			{
				double dxa = processStack.CopyMethod();
				double dxb = processStack.CopyMethod();
				double dyb = processStack.CopyMethod();
				double dxc = processStack.CopyMethod();

				contours.LoadStub(dxa, dy1, dxb, dyb, dxc, 0);

				dy1 = 0;

			}

			processStack.SortActivator();
		}

		/// <summary>
		/// The curve starts vertical and ends horizontal, so the first dx and last dy are fixed at
		/// 0.
		/// </summary>
		void Vhcurveto(DirectoryService processStack, GraphicPath contours)
		{
			double dx3 = processStack.GeneratePage();
			double dy2 = processStack.GeneratePage();
			double dx2 = processStack.GeneratePage();
			double dy1 = processStack.GeneratePage();

			contours.LoadStub(0, dy1, dx2, dy2, dx3, 0);

			processStack.SortActivator();
		}

		/// <summary>
		/// The curve starts horizontal and ends vertical, so the first dy and last dx are fixed at
		/// 0.
		/// </summary>
		void Hvcurveto(DirectoryService processStack, GraphicPath contours)
		{
			double dy3 = processStack.GeneratePage();
			double dy2 = processStack.GeneratePage();
			double dx2 = processStack.GeneratePage();
			double dx1 = processStack.GeneratePage();

			contours.LoadStub(dx1, 0, dx2, dy2, 0, dy3);

			processStack.SortActivator();
		}

		/// <summary>
		/// Twelve operands in push order make two consecutive curves.
		/// </summary>
		void Flex(DirectoryService processStack, GraphicPath contours)
		{
			double dx1 = processStack.CopyMethod();
			double dy1 = processStack.CopyMethod();
			double dx2 = processStack.CopyMethod();
			double dy2 = processStack.CopyMethod();
			double dx3 = processStack.CopyMethod();
			double dy3 = processStack.CopyMethod();

			contours.LoadStub(dx1, dy1, dx2, dy2, dx3, dy3);

			double dx4 = processStack.CopyMethod();
			double dy4 = processStack.CopyMethod();
			double dx5 = processStack.CopyMethod();
			double dy5 = processStack.CopyMethod();
			double dx6 = processStack.CopyMethod();
			double dy6 = processStack.CopyMethod();

			contours.LoadStub(dx4, dy4, dx5, dy5, dx6, dy6);
			processStack.SortActivator();
		}

		/// <summary>
		/// Seven operands make two curves that start and end on the same y; only dy2 leaves the
		/// baseline and the second curve carries no vertical move.
		/// </summary>
		void HFlex(DirectoryService processStack, GraphicPath contours)
		{
			double dx1 = processStack.CopyMethod();
			double dx2 = processStack.CopyMethod();
			double dy2 = processStack.CopyMethod();
			double dx3 = processStack.CopyMethod();
			double dx4 = processStack.CopyMethod();
			double dx5 = processStack.CopyMethod();
			double dx6 = processStack.CopyMethod();

			contours.LoadStub(dx1, 0d, dx2, dy2, dx3, 0d);
			contours.LoadStub(dx4, 0d, dx5, 0d, dx6, 0d);

			processStack.SortActivator();
		}

		/// <summary>
		/// The sixth point's free value goes on the axis with the larger total travel, and the
		/// other axis returns to the start. If dx sums to 40 and dy to 3, dx61 takes d6 and dy61 is
		/// -3.
		/// </summary>
		void Flex1(DirectoryService processStack, GraphicPath contours)
		{
			double dx1 = processStack.CopyMethod();
			double dy1 = processStack.CopyMethod();
			double dx2 = processStack.CopyMethod();
			double dy2 = processStack.CopyMethod();
			double dx3 = processStack.CopyMethod();
			double dy3 = processStack.CopyMethod();
			double dx4 = processStack.CopyMethod();
			double dy4 = processStack.CopyMethod();
			double dx5 = processStack.CopyMethod();
			double dy5 = processStack.CopyMethod();

			double dx = dx1 + dx2 + dx3 + dx4 + dx5;
			double dy = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = processStack.CopyMethod();
			double dx61 = -dx;
			double dy61 = -dy;

			if (Math.Abs(dx) > Math.Abs(dy))
				dx61 = d6;
			else
				dy61 = d6;

			contours.LoadStub(dx1, dy1, dx2, dy2, dx3, dy3);
			contours.LoadStub(dx4, dy4, dx5, dy5, dx61, dy61);

			processStack.SortActivator();
		}

		/// <summary>
		/// The first curve moves by dy1 and dy2 and the second by dy5; neither curve moves
		/// vertically at its end.
		/// </summary>
		void HFlex1(DirectoryService processStack, GraphicPath contours)
		{
			double dx1 = processStack.CopyMethod();
			double dy1 = processStack.CopyMethod();
			double dx2 = processStack.CopyMethod();
			double dy2 = processStack.CopyMethod();
			double dx3 = processStack.CopyMethod();
			double dx4 = processStack.CopyMethod();
			double dx5 = processStack.CopyMethod();
			double dy5 = processStack.CopyMethod();
			double dx6 = processStack.CopyMethod();

			contours.LoadStub(dx1, dy1, dx2, dy2, dx3, 0d); ;
			contours.LoadStub(dx4, 0d, dx5, dy5, dx6, 0d);

			processStack.SortActivator();
		}

		/// <summary>
		/// Close path and end character both close the current contour in the same way.
		/// </summary>
		void Closepath(DirectoryService processStack, GraphicPath contours)
		{
			contours.PrintRegistry();
		}

		void Endchar(DirectoryService processStack, GraphicPath contours)
		{
			contours.PrintRegistry();
		}

		/// <summary>
		/// Draws the base glyph, shifts by the accent offset, then draws the accent into the same
		/// path. Once the depth counter reaches 8 the call draws nothing, which stops runaway
		/// nesting of seac inside the glyphs it draws.
		/// </summary>
		void Seac(DirectoryService processStack, DirectoryService transientStack, GraphicPath contours, Dictionary<int, int> localSubrsUsed)
		{
			m_ndv++;

			if (m_ndv >= 8)
				return;

			byte[] accentCharString;
			byte[] baseCharString;
			double accentX;
			double accentY;

			ReadSeacArguments(processStack, out accentCharString, out baseCharString, out accentX, out accentY);

			if (accentCharString != null && baseCharString != null)
			{
				InterpretCharString(baseCharString, 0, processStack, transientStack, contours, localSubrsUsed);

				contours.SelectContext(accentX, accentY);

				InterpretCharString(accentCharString, 0, processStack, transientStack, contours, localSubrsUsed);
			}

			m_ndv--;
		}

		/// <summary>
		/// All outputs default to zero or null, so with fewer than four operands Seac draws
		/// nothing.
		/// </summary>
		void ReadSeacArguments(DirectoryService processStack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
			accentX = accentY = 0d;
			accentCharString = baseCharString = null;

			if (processStack.AllocateAssistant >= 4)
			{
				// Leading extra operands are dropped with CopyMethod until AllocateAssistant falls
				// below 5, leaving the four values read next in push order.
				while (processStack.AllocateAssistant >= 5)
					processStack.CopyMethod();

				accentX = processStack.CopyMethod();
				accentY = processStack.CopyMethod();

				int baseChar = (int)processStack.CopyMethod();
				int accentChar = (int)processStack.CopyMethod();

				// Character codes are looked up with NavigateFunction, not with the lookup
				// CopyMethod uses for the glyph itself.
				baseCharString = m_font.NavigateFunction(baseChar);
				accentCharString = m_font.NavigateFunction(accentChar);
			}
		}

		/// <summary>
		/// Has no effect; a subroutine returns to its caller when its own byte loop finishes.
		/// </summary>
		void Return()
		{
		}

		void Callsubr(int localBias, DirectoryService processStack, DirectoryService transientStack, GraphicPath contours, Dictionary<int, int> localSubrsUsed)
		{
			int index = (int)processStack.GeneratePage();

			// An index already active on the call chain is skipped, so a subroutine that calls
			// itself, directly or through others, ends instead of recursing without end.
			if (localSubrsUsed.ContainsKey(index))
				return;

			localSubrsUsed[index] = index;

			byte[] charStringBuffer = m_font.UncheckBitmap(index);

			if (charStringBuffer != null)
			{
				InterpretCharString(charStringBuffer, localBias, processStack, transientStack, contours, localSubrsUsed);
			}

			// Removing the index after the call lets a later, non-nested call to the same
			// subroutine run again.
			localSubrsUsed.Remove(index);
		}

		void CallOtherSubr(DirectoryService processStack, DirectoryService transientStack, GraphicPath contours)
		{
			// The selector is on top, followed by the argument count, which is taken but not used
			// to decide how many values to read.
			int operatorSelector = (int)processStack.GeneratePage();

			double i = processStack.GeneratePage();

			switch (operatorSelector)
			{
				case 0:
					// Selector 0 ends a flex; it takes three more operands and keeps the first two
					// for PopFromTransient.
					int firstValue = (int)processStack.GeneratePage();
					int secondValue = (int)processStack.GeneratePage();
					processStack.GeneratePage();

					// Curves are drawn only when seven points were collected. Point 0 is a
					// reference offset added to point 1 to form the first control point: with (10,
					// 0) and (5, 2) it is (15, 2).
					if (m_flexIndex == 7)
					{
						double dx1 = m_flexArray[0].X;
						double dy1 = m_flexArray[0].Y;

						double dx2 = dx1 + m_flexArray[1].X;
						double dy2 = dy1 + m_flexArray[1].Y;

						double dx3 = m_flexArray[2].X;
						double dy3 = m_flexArray[2].Y;

						double dx4 = m_flexArray[3].X;
						double dy4 = m_flexArray[3].Y;

						contours.LoadStub(dx2, dy2, dx3, dy3, dx4, dy4);

						dx2 = m_flexArray[4].X;
						dy2 = m_flexArray[4].Y;

						dx3 = m_flexArray[5].X;
						dy3 = m_flexArray[5].Y;

						dx4 = m_flexArray[6].X;
						dy4 = m_flexArray[6].Y;

						contours.LoadStub(dx2, dy2, dx3, dy3, dx4, dy4);

					}

					// Flex state is reset even when fewer than seven points arrived, so the next
					// flex starts clean.
					m_flex = false;
					m_flexIndex = 0;

					transientStack.PublishXmlFile(firstValue);
					transientStack.PublishXmlFile(secondValue);

					break;
				case 1:
					m_flex = true;
					m_flexIndex = 0;
					break;
				case 2:
					m_flexIndex++;
					break;
				case 3:
					// Selector 3 leaves the value 3 for the following PopFromTransient to return.
					transientStack.PublishXmlFile(3);
					break;

			}
		}

		/// <summary>
		/// Moves one value from the transient stack to the operand stack, or pushes 0 when the
		/// transient stack is empty, so the charstring always gets an operand.
		/// </summary>
		void PopFromTransient(DirectoryService processStack, DirectoryService transientStack)
		{
			if (transientStack.AllocateAssistant > 0)
			{
				double value = transientStack.GeneratePage();
				processStack.PublishXmlFile(value);
			}
			else
				processStack.PublishXmlFile(0);
		}

		/// <summary>
		/// Logical operators push 1 for true and 0 for false, treating any nonzero value as true.
		/// </summary>
		void And(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			if (b != 0 && a != 0)
				processStack.PublishXmlFile(1);
			else
				processStack.PublishXmlFile(0);
		}

		void Or(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			if (b != 0 || a != 0)
				processStack.PublishXmlFile(1);
			else
				processStack.PublishXmlFile(0);
		}

		void Not(DirectoryService processStack)
		{
			if (processStack.GeneratePage() != 0)
				processStack.PublishXmlFile(0);
			else
				processStack.PublishXmlFile(1);
		}

		void Eq(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			if (b == a)
				processStack.PublishXmlFile(1);
			else
				processStack.PublishXmlFile(0);
		}

		/// <summary>
		/// The first pushed of the four values, s1, is pushed back when v1 &lt;= v2, otherwise s2.
		/// </summary>
		void IfElse(DirectoryService processStack)
		{
			double v2 = processStack.GeneratePage();
			double v1 = processStack.GeneratePage();
			double s2 = processStack.GeneratePage();
			double s1 = processStack.GeneratePage();

			if (v1 <= v2)
				processStack.PublishXmlFile(s1);
			else
				processStack.PublishXmlFile(s2);
		}

		void Put(DirectoryService processStack)
		{
			int i = (int)processStack.GeneratePage();
			double w = processStack.GeneratePage();

			// Out-of-range indexes leave the slot array unchanged.
			if (i >= 0 && i < m_transientStack.Length)
			{
				m_transientStack[i] = w;
			}
		}

		void Get(DirectoryService processStack)
		{
			int i = (int)processStack.GeneratePage();

			// An out-of-range index pushes nothing, so the stack is one value shorter than the
			// charstring may expect.
			if (i >= 0 && i < m_transientStack.Length)
			{
				processStack.PublishXmlFile(m_transientStack[i]);
			}
		}

		void Abs(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();

			processStack.PublishXmlFile(Math.Abs(a));
		}

		void Add(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			processStack.PublishXmlFile(b + a);
		}

		/// <summary>
		/// The top value is subtracted from the one below: with 10 then 3 pushed, the result is 7.
		/// </summary>
		void Sub(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			processStack.PublishXmlFile(b - a);
		}

		/// <summary>
		/// Divides the lower value by the top: 10 then 2 pushed gives 5. Division by zero pushes 0
		/// instead of an infinity.
		/// </summary>
		void Div(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			if (a == 0)
				processStack.PublishXmlFile(0);
			else
				processStack.PublishXmlFile(b / a);
		}

		void Neg(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();

			processStack.PublishXmlFile(-a);
		}

		void Random(DirectoryService processStack)
		{
			// The result lies in (0, 1]: a draw of exactly 0 is replaced with 1.
			double value = (float)new Random().NextDouble();

			if (value == 0)
				value = 1;

			processStack.PublishXmlFile(value);
		}

		void Mul(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			processStack.PublishXmlFile(b * a);
		}

		void Sqrt(DirectoryService processStack)
		{
			double i = processStack.GeneratePage();

			// Negative input is clamped to 0 so the square root is never NaN.
			if (i < 0)
				i = 0;

			processStack.PublishXmlFile((float)Math.Sqrt(i));
		}

		void Drop(DirectoryService processStack)
		{
			double i = processStack.GeneratePage();

		}

		/// <summary>
		/// The top two values are pushed back in the order they were taken, which swaps them.
		/// </summary>
		void Exch(DirectoryService processStack)
		{
			double a = processStack.GeneratePage();
			double b = processStack.GeneratePage();

			processStack.PublishXmlFile(a);
			processStack.PublishXmlFile(b);
		}

		void Index(DirectoryService processStack)
		{
			int n = (int)processStack.GeneratePage();

			// An out-of-range depth is treated as 0, which copies the top value. With five values
			// and n 2, entry 2 counted from the bottom is copied.
			if (n < 0 || n >= processStack.AllocateAssistant)
				n = 0;

			processStack.PublishXmlFile(processStack[processStack.AllocateAssistant - n - 1]);
		}

		void Roll(DirectoryService processStack)
		{
			int j = (int)processStack.GeneratePage();
			int n = (int)processStack.GeneratePage();

			// The roll is done only for a positive count; the shift amount is passed on as given.
			if (n > 0)
				processStack.SortDomain(n, j);
		}

		void Dup(DirectoryService processStack)
		{
			processStack.PublishXmlFile(processStack.OpenBitmap());
		}

	}
}
