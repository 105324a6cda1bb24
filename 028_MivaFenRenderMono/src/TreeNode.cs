/*
 * Interprets Type 1 charstring bytecode for one character code and turns it into a scaled
 * GraphicPath inside a GlyphDefinition. SelectPartition resets the per-glyph state, then
 * DisconnectPane walks the bytes. It decodes numbers onto an AssistantSite operand stack and sends
 * each operator to a handler that consumes operands and appends moves, lines and curves to the
 * path. Subroutine calls and seac re-enter DisconnectPane with the same stacks and path, guarded
 * by the _log set and the _fontCount depth counter. Flex points are collected in
 * _forceVersionCurrent between othersubr calls and drawn as two curves, while a second
 * AssistantSite carries othersubr results back through pop.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// An instance keeps state for one glyph at a time; the fields are reset at the start of each
	/// SelectPartition call.
	/// </summary>
	internal class TreeNode
	{
		/// <summary>
		/// Subroutine indices currently running on the callsubr chain; SearchPartition skips an
		/// index already present, so a subroutine that reaches itself again is not re-entered.
		/// </summary>
		Dictionary<int, int> _log = new Dictionary<int, int>();
		/// <summary>
		/// Current seac nesting depth, checked against 8 in SelectToolbar.
		/// </summary>
		int _fontCount = 0;
		byte[] _decode = new byte[32];
		/// <summary>
		/// Storage for put and get: 64 slots, indices 0..63; indices out of that range are ignored.
		/// </summary>
		double[] _var = new double[256 / 4];
		/// <summary>
		/// Supplies charstrings by code, subroutines by index, and the divisor used to scale the
		/// finished path.
		/// </summary>
		PackageFactory _font;
		/// <summary>
		/// True while a flex sequence is being collected; the moveto handlers then record points
		/// instead of moving the path.
		/// </summary>
		bool _forceVersion = false;
		/// <summary>
		/// Seven relative points of a flex sequence (2 + 1 + 3 + 1), filled by the moveto handlers
		/// and read by OrderIcon.
		/// </summary>
		PdfPoint[] _forceVersionCurrent = new PdfPoint[2 + 1 + 3 + 1];
		/// <summary>
		/// Slot in _forceVersionCurrent that the next flex moveto writes; othersubr 2 advances it,
		/// and othersubr 0 draws only when it has reached 7.
		/// </summary>
		int _count = 0;

		internal TreeNode(PackageFactory font)
		{
			this._font = font;
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the code is 256 or above or the font gives no
		/// charstring for it; otherwise the definition holds one path.
		/// </summary>
		internal GlyphDefinition SelectPartition(int closingRefCount)
		{
			GlyphDefinition type3GlyphDefinition = new GlyphDefinition();

			if (closingRefCount < 256)
			{
				byte[] charstring = _font.DisconnectGroup(closingRefCount);

				if (charstring != null)
				{
					// Per-glyph state is reset here so that flex, seac or callsubr state left from
					// an earlier glyph cannot carry over.
					_log.Clear();
					_fontCount = 0;
					_forceVersion = false;
					_count = 0;

					// The path starts with an item of command 1 whose two coordinates are zero;
					// later relative operators build on it.
					GraphicPathItem moveTo = new GraphicPathItem();
					moveTo.ItemCommand = 1;
					moveTo.Points = new double[2];

					GraphicPath path = new GraphicPath(moveTo);

					// The first context is the operand stack; the second holds values pushed by
					// callothersubr for later pop operators.
					AssistantSite type1Context = new AssistantSite();
					AssistantSite type2Context = new AssistantSite();

					DisconnectPane(charstring, 0, type1Context, type2Context, path, _log);

					// Charstring units are divided by SelectMenuItem in both axes; with a value of
					// 1000, a coordinate of 500 becomes 0.5.
					PdfMatrix m = new PdfMatrix(1d / _font.SelectMenuItem, 0, 0, 1d / _font.SelectMenuItem, 0, 0);
					path.AllocatePath(m);

					type3GlyphDefinition.ProcessDrive.Add(path);
				}
			}

			return type3GlyphDefinition;
		}

		/// <summary>
		/// Runs one charstring or subroutine body byte by byte, with numbers pushed onto context
		/// and operators consuming them. It returns only when the bytes run out or a 247..254
		/// operand is truncated, so the return operator does not end a body early.
		/// </summary>
		void DisconnectPane(byte[] charstring, int recursionCount, AssistantSite context, AssistantSite context2, GraphicPath path, Dictionary<int, int> log)
		{
			bool flag = true;
			int b0 = 0;
			double result = 0;

			for (int index = 0; index < charstring.Length; index++)
			{
				b0 = charstring[index];
				// if b0 is a number
                if (b0 >= 32 && b0 <= 246)
				{
					// Single-byte numbers cover -107..107: byte 139 gives 0, byte 32 gives -107,
					// byte 246 gives 107.
					result = b0 - 139;
					context.FormatResource(result);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					if (index + 1 < charstring.Length)
					{
						int b1 = charstring[index + 1];
						// Two-byte positive form covering 108..1131: bytes 247,0 give 108, and
						// 250,255 give 3*256+255+108 = 1131.
						result = (b0 - 247) * 256 + b1 + 108;
						context.FormatResource(result);
						index++;
					}
					else
					{
						// invalid charstring
						context.DisconnectPane();
						return;
					}
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					if (index + 1 < charstring.Length)
					{
						int b1 = charstring[index + 1];
						// Negative mirror of the form above: bytes 251,0 give -108, and 254,255
						// give -1131.
						result = -(b0 - 251) * 256 - b1 - 108;
						context.FormatResource(result);
						index++;
					}
					else
					{
						// invalid charstring
						context.DisconnectPane();
						return;
					}
				}
				else
				{
					switch (b0)
					{
						case 2: // reserved
						case 15:// reserved
						case 16:// reserved
						case 17:// reserved
						case 19:// reserved
						case 20:// reserved
						case 23:// reserved
						case 24:// reserved
						case 25:// reserved
						case 26:// reserved
						case 27:// reserved
						case 29:// reserved
							// ignore reserved commands
							break;
						case 255: // 32-bit signed integer
							// Needs four following bytes, combined big-endian into one int, so a
							// first byte of 128 or more yields a negative value.
							if (index + 4 < charstring.Length)
							{
								result = ((charstring[index + 1] << 24) + (charstring[index + 2] << 16) + (charstring[index + 3] << 8) + charstring[index + 4]);
							}
							else
							{
								// invalid charstring
								context.DisconnectPane();
								// On a truncated value the stack is cleared and decoding resumes
								// with the next byte.
								break;
							}

							context.FormatResource(result);
							index += 4;
							break;
						case 28: // 16-bit signed integer
							if (index + 2 < charstring.Length)
							{
								// The cast to short keeps the sign: bytes 0xFF,0xFE give -2.
								result = (short)((charstring[index + 1] << 8) + charstring[index + 2]);
								context.FormatResource(result);
								index += 2;
							}
							else
							{
								// invalid charstring
								context.DisconnectPane();
							}
							break;
						case 1: // hstem
							InsertDrive(context);
							break;
						case 3: // vstem
							OpenRegistry(context);
							break;
						case 4: // vmoveto
							CleanQueue(context, path, ref flag);
							break;
						case 5: // rlineto
							NavigateProject(context, path);
							break;
						case 6: // hlineto
							ExitEmulator(context, path);
							break;
						case 7: // vlineto
							AllocatePath(context, path);
							break;
						case 8: // rrcurveto
							ToggleDirectory(context, path);
							break;
						case 9: // closepath
							// all args ignored
							AttachSelection(context, path);
							break;
						case 10: // callsubr
							// Runs the subroutine in place with the same stacks and path.
							SearchPartition(recursionCount, context, context2, path, log);
							break;
						case 11: // return
							SortForm();
							break;
						case 12: // escape operator
							// Two-byte operator: the second byte selects it and is skipped
							// afterwards even when no case matches, so an unknown escape consumes
							// both bytes.
							if (index + 1 < charstring.Length)
							{
								switch (charstring[index + 1])
								{
									case 1: // vstem3
										AddActivity(context);
										break;
									case 2: // hstem3
										RemoveLine(context);
										break;
									case 6: // seac
										SelectToolbar(context, context2, path, log);
										break;
									case 7: // sbw
										OrderDatabase(context, path);
										break;
									case 12: // div
										SortDialog(context);
										break;
									case 16: // callothersubr
										OrderIcon(context, context2, path);
										break;
									case 17: // pop
										NavigateBuilder(context, context2);
										break;
									case 33: // setcurrentpoint
										ShowDatabase(context, path);
										break;
								}
								index++;
							}
							else
							{
								// invalid charstring
								context.DisconnectPane();
							}
							break;
						case 13: // hsbw
							OrderEmulator(context, path);
							break;
						case 14:
							ConnectPartition(context, path);
							break;
						case 18:// hstemhm
							InsertDrive(context);
							break;
						case 21:// rmoveto
							ToggleMemory(context, path, ref flag);
							break;
						case 22:// hmoveto
							DetachServer(context, path, ref flag);
							break;
						case 30:// vhcurveto
							LoadConnection(context, path);
							break;
						case 31:// hvcurveto
							QuoteDisk(context, path);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Hint operators only take their operands and clear the stack; no hint data reaches the
		/// path.
		/// </summary>
		void InsertDrive(AssistantSite context)
		{
			context.FindStub();
			double y2 = context.FindStub();// y
			context.DisconnectPane();
		}

		/// <summary>
		/// Takes six operands, as hstem3 supplies, then clears the stack.
		/// </summary>
		void RemoveLine(AssistantSite context)
		{
			double a = context.FindStub();
			context.FindStub();
			double b = context.FindStub();
			context.FindStub();
			context.FindStub();
			double c = context.FindStub();
			context.DisconnectPane();
		}

		void OpenRegistry(AssistantSite context)
		{
			double a = context.FindStub();
			double y1 = context.FindStub();// y
			context.DisconnectPane();
		}

		void AddActivity(AssistantSite context)
		{
			context.FindStub();
			double a = context.FindStub();
			double y1 = context.FindStub();// y
			context.FindStub();
			double y2 = context.FindStub();// y
			context.FindStub();
			context.DisconnectPane();
		}

		/// <summary>
		/// Returns how many groups of eight the count i spans: i = 8 gives 1, i = 9 gives 2, and i
		/// = 0 gives 0. Pending operands first go through OpenRegistry, and the stack is then
		/// cleared.
		/// </summary>
		int RemoveAssembly(AssistantSite context, ref int i, ref bool flag)
		{
			int stackSize = 0;
			if (context.RemoveFunction > 0)
			{
				OpenRegistry(context);
			}

			if (i > 0)
			{
				stackSize = (i - 1) / 8 + 1;
			}
			context.DisconnectPane();
			return stackSize;
		}

		/// <summary>
		/// Same computation as RemoveAssembly: i = 16 gives 2, i = 17 gives 3.
		/// </summary>
		int ResolvePartition(AssistantSite context, ref int i, ref bool flag)
		{
			int stackSize = 0;
			if (context.RemoveFunction > 0)
			{
				OpenRegistry(context);
			}

			if (i > 0)
			{
				stackSize = (i - 1) / 8 + 1;
			}
			context.DisconnectPane();
			return stackSize;
		}

		/// <summary>
		/// setcurrentpoint: both operands are taken and the stack cleared; the path is left
		/// unchanged.
		/// </summary>
		void ShowDatabase(AssistantSite context, GraphicPath path)
		{
			double x = context.FindStub();
			double y = context.FindStub();// y
			context.DisconnectPane();
		}

		/// <summary>
		/// hsbw pushes sbx then wx, so the first value popped is the width and the second the
		/// sidebearing x, which is passed with a zero y.
		/// </summary>
		void OrderEmulator(AssistantSite context, GraphicPath path)
		{
			double y = context.FindStub(); // sidebearing point
			double x = context.FindStub();

			path.ShowDatabase(x, 0.0);
			context.DisconnectPane();
		}

		/// <summary>
		/// sbw pushes sbx sby wx wy; after four pops y holds sbx and x holds sby, so the call
		/// receives (sbx, sby).
		/// </summary>
		void OrderDatabase(AssistantSite context, GraphicPath path)
		{
			double a = context.FindStub();
			double b = context.FindStub();
			double x = context.FindStub();
			double y = context.FindStub();// y

			path.ShowDatabase(y, x);
			context.DisconnectPane();
		}

		/// <summary>
		/// rmoveto: y1 is dx and x is dy, popped in reverse. During flex the offset is stored in
		/// the current slot instead of moving; a slot index outside 0..6 falls back to a normal
		/// move.
		/// </summary>
		void ToggleMemory(AssistantSite context, GraphicPath path, ref bool flag)
		{
			double x = context.FindStub();
			double y1 = context.FindStub();// y

			if (_forceVersion)
			{
				// in subroutine
				if (_count < 7 && _count >= 0)
				{
					_forceVersionCurrent[_count] = new PdfPoint();
					_forceVersionCurrent[_count].X = y1;
					_forceVersionCurrent[_count].Y = x;
				}
				else
				{
					// something wrong
					path.OrderDatabase(y1, x);
				}
			}
			else
			{
				path.OrderDatabase(y1, x);
			}
			context.DisconnectPane();
		}

		/// <summary>
		/// hmoveto: a flex point is stored as (dx, 0), with dx narrowed to float.
		/// </summary>
		void DetachServer(AssistantSite context, GraphicPath path, ref bool flag)
		{
			double x = context.FindStub();
			if (_forceVersion)
			{
				// in subroutine
				if (_count < 7 && _count >= 0)
				{
					_forceVersionCurrent[_count] = new PdfPoint();
					_forceVersionCurrent[_count].X = (float)x;
					_forceVersionCurrent[_count].Y = 0;
				}
				else
				{
					// something wrong
					path.OrderDatabase(x, 0);
				}
			}
			else
			{
				path.OrderDatabase(x, 0);
			}
			context.DisconnectPane();
		}

		/// <summary>
		/// vmoveto: the single operand is a vertical offset, recorded as (0, dy).
		/// </summary>
		void CleanQueue(AssistantSite context, GraphicPath path, ref bool flag)
		{
			double y = context.FindStub();// y

			if (_forceVersion)
			{
				// in subroutine
				if (_count < 7 && _count >= 0)
				{
					_forceVersionCurrent[_count] = new PdfPoint();
					_forceVersionCurrent[_count].X = 0;
					_forceVersionCurrent[_count].Y = y;
				}
				else
				{
					// something wrong
					path.OrderDatabase(0, y);
				}
			}
			else
			{
				path.OrderDatabase(0, y);
			}
			context.DisconnectPane();
		}

		/// <summary>
		/// rlineto: the first value popped is dy, then dx.
		/// </summary>
		void NavigateProject(AssistantSite context, GraphicPath path)
		{
			double y1 = context.FindStub();// y
			double x1 = context.FindStub();

			path.DetachServer(x1, y1);
			context.DisconnectPane();
		}

		void ExitEmulator(AssistantSite context, GraphicPath path)
		{
			double x = context.FindStub();

			path.DetachServer(x, 0);
			context.DisconnectPane();
		}

		void AllocatePath(AssistantSite context, GraphicPath path)
		{
			double y = context.FindStub();// y

			path.DetachServer(0, y);
		}

		/// <summary>
		/// rrcurveto: six operands are popped from the top, so dy3 comes first, and are passed on
		/// as three relative pairs.
		/// </summary>
		void ToggleDirectory(AssistantSite context, GraphicPath path)
		{
			double dy3 = context.FindStub();
			double dx3 = context.FindStub();
			double dy2 = context.FindStub();
			double dx2 = context.FindStub();
			double dy1 = context.FindStub();
			double dx1 = context.FindStub();

			path.NavigateProject(dx1, dy1, dx2, dy2, dx3, dy3);
			context.DisconnectPane();
		}

		/// <summary>
		/// Reads from the front of the stack with SelectPartition instead of popping. While eight
		/// or more operands remain, six make a curve, and the last two make a line. With 14
		/// operands this gives curve, curve, then a line.
		/// </summary>
		void OpenToolbar(AssistantSite context, GraphicPath path)
		{
			while (context.RemoveFunction >= 2 * 4)
			{
				double dx1 = context.SelectPartition();
				double dy1 = context.SelectPartition();
				double dx2 = context.SelectPartition();
				double dy2 = context.SelectPartition();
				double dx3 = context.SelectPartition();
				double dy3 = context.SelectPartition();

				path.NavigateProject(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = context.SelectPartition();
			double dy = context.SelectPartition();

			path.DetachServer(dx, dy);
			context.DisconnectPane();
		}

		/// <summary>
		/// Reverse arrangement: pairs make lines while eight or more operands remain, then six make
		/// a final curve. With 10 operands this gives two lines, then a curve.
		/// </summary>
		void RemoveResource(AssistantSite context, GraphicPath path)
		{
			while (context.RemoveFunction >= 2 * 4)
			{
				double dx = context.SelectPartition();
				double dy = context.SelectPartition();

				path.DetachServer(dx, dy);
			}

			double dx1 = context.SelectPartition();
			double dy1 = context.SelectPartition();
			double dx2 = context.SelectPartition();
			double dy2 = context.SelectPartition();
			double dx3 = context.SelectPartition();
			double dy3 = context.SelectPartition();

			path.NavigateProject(dx1, dy1, dx2, dy2, dx3, dy3);
			context.DisconnectPane();
		}

		/// <summary>
		/// Each group of four values a b c d becomes the curve (c0, a, b, c, 0, d), where c0 is the
		/// odd leading operand for the first group and 0 afterwards. Operands 5 1 2 3 4 give (5, 1,
		/// 2, 3, 0, 4).
		/// </summary>
		void ListDrive(AssistantSite context, GraphicPath path)
		{
			double c = 0.0;
			if (context.RemoveFunction % 2 != 0)
			{
				c = context.SelectPartition();
			}
			while (context.RemoveFunction >= 4)
			{
				double dx1 = context.SelectPartition();
				double dy1 = context.SelectPartition();
				double dx2 = context.SelectPartition();
				double dy2 = context.SelectPartition();
				path.NavigateProject(c, dx1, dy1, dx2, 0, dy2);
				c = 0;// y sequence, x value of last element is 0
			}
			context.DisconnectPane();
		}

		/// <summary>
		/// Mirror of ListDrive: each group a b c d becomes (a, c0, b, c, d, 0). Operands 5 1 2 3 4
		/// give (1, 5, 2, 3, 4, 0).
		/// </summary>
		void BuildConfig(AssistantSite context, GraphicPath path)
		{
			double c = 0.0;
			if (context.RemoveFunction % 2 != 0)
			{
				c = context.SelectPartition();
			}
			while (context.RemoveFunction >= 4)
			{
				double dy1 = context.SelectPartition();
				double dx1 = context.SelectPartition();
				double dy2 = context.SelectPartition();
				double dx2 = context.SelectPartition();
				path.NavigateProject(dy1, c, dx1, dy2, dx2, 0);
				c = 0;// y sequence, y value of last element is 0
			}
			context.DisconnectPane();
		}

		/// <summary>
		/// vhcurveto: the four operands a b c d, popped in reverse, give the curve (0, a, b, c, d,
		/// 0).
		/// </summary>
		void LoadConnection(AssistantSite context, GraphicPath path)
		{
			double dy3 = context.FindStub();
			double dx3 = context.FindStub();
			double dy2 = context.FindStub();
			double dy1 = context.FindStub();
			path.NavigateProject(0, dy1, dy2, dx3, dy3, 0);
			context.DisconnectPane();
		}

		/// <summary>
		/// hvcurveto: operands a b c d give (a, 0, b, c, 0, d).
		/// </summary>
		void QuoteDisk(AssistantSite context, GraphicPath path)
		{
			double dy3 = context.FindStub();
			double dx3 = context.FindStub();
			double dy2 = context.FindStub();
			double dy1 = context.FindStub();
			path.NavigateProject(dy1, 0, dy2, dx3, 0, dy3);
			context.DisconnectPane();
		}

		/// <summary>
		/// Reads twelve operands in order and emits two curves of six, each in read order.
		/// </summary>
		void ShowConnection(AssistantSite context, GraphicPath path)
		{
			double dx4 = context.SelectPartition();
			double dx5 = context.SelectPartition();
			double dy5 = context.SelectPartition();
			double dy4 = context.SelectPartition();
			double dx6 = context.SelectPartition();
			double dy6 = context.SelectPartition();

			path.NavigateProject(dx4, dx5, dy5, dy4, dx6, dy6);
			dx4 = context.SelectPartition();
			dx5 = context.SelectPartition();
			dy5 = context.SelectPartition();
			dy4 = context.SelectPartition();
			dx6 = context.SelectPartition();
			dy6 = context.SelectPartition();

			path.NavigateProject(dx4, dx5, dy5, dy4, dx6, dy6);
			context.DisconnectPane();
		}

		/// <summary>
		/// Reads seven operands a0..a6 and emits (a0, 0, a1, a2, a3, 0), then (a4, 0, a5, 0, a6,
		/// 0).
		/// </summary>
		void DisposeTemplate(AssistantSite context, GraphicPath path)
		{
			double dx7 = context.SelectPartition();
			double dx8 = context.SelectPartition();
			double dy8 = context.SelectPartition();
			double dy7 = context.SelectPartition();
			double dx9 = context.SelectPartition();
			double dy9 = context.SelectPartition();
			double dy10 = context.SelectPartition();

			path.NavigateProject(dx7, 0, dx8, dy8, dy7, 0);
			path.NavigateProject(dx9, 0, dy9, 0, dy10, 0);
			context.DisconnectPane();
		}

		/// <summary>
		/// Reads eleven operands and sums the first five pairs. If the x total is larger in
		/// magnitude than the y total, the eleventh value lands in the fifth argument of the second
		/// curve, otherwise in the sixth. Pairs summing to (10, 3) put it in the fifth.
		/// </summary>
		void CloseBuilder(AssistantSite context, GraphicPath path)
		{
			double dx1 = context.SelectPartition();
			double dy1 = context.SelectPartition();
			double dx2 = context.SelectPartition();
			double dy2 = context.SelectPartition();
			double dx3 = context.SelectPartition();
			double dy3 = context.SelectPartition();
			double dx4 = context.SelectPartition();
			double dy4 = context.SelectPartition();
			double dx5 = context.SelectPartition();
			double dy5 = context.SelectPartition();
			double dx51 = dx1 + dx2 + dx3 + dx4 + dx5;
			double dy51 = dy1 + dy2 + dy3 + dy4 + dy5;
			double dx6 = context.SelectPartition();
			double dy6 = 0;
			double dx = 0;

			if (Math.Abs(dx51) > Math.Abs(dy51))
			{
				dy6 = dx6;
			}
			else
			{
				dx = dx6;
			}

			path.NavigateProject(dx1, dy1, dx2, dy2, dx3, dy3);
			path.NavigateProject(dx4, dy4, dx5, dy5, dy6, dx);
			context.DisconnectPane();
		}

		/// <summary>
		/// Reads nine operands a0..a8 and emits (a0, a1, a2, a3, a4, 0), then (a5, 0, a6, a7, a8,
		/// 0).
		/// </summary>
		void DisconnectStore(AssistantSite context, GraphicPath path)
		{
			double dx1 = context.SelectPartition();
			double dy1 = context.SelectPartition();
			double dx2 = context.SelectPartition();
			double dy2 = context.SelectPartition();
			double dx3 = context.SelectPartition();
			double dy3 = context.SelectPartition();
			double dx4 = context.SelectPartition();
			double dy4 = context.SelectPartition();
			double dx5 = context.SelectPartition();

			path.NavigateProject(dx1, dy1, dx2, dy2, dx3, 0);
			path.NavigateProject(dy3, 0, dx4, dy4, dx5, 0);
			context.DisconnectPane();
		}

		// this function is being used for: closepath
		void AttachSelection(AssistantSite context, GraphicPath path)
		{
			// ignore arguments
			path.RemoveAssembly();
		}

		// this function is being used for: endchar
		void ConnectPartition(AssistantSite context, GraphicPath path)
		{
			// ignore arguments
			path.RemoveAssembly();
		}

		/// <summary>
		/// seac: builds the glyph from two other charstrings that share this path and stack. The
		/// base is drawn, OrderEmulator receives the two offsets, and then the accent is drawn. At
		/// depth 8 the call returns without drawing.
		/// </summary>
		void SelectToolbar(AssistantSite context, AssistantSite context2, GraphicPath path, Dictionary<int, int> log)
		{
			// seac
			_fontCount++;
			if (_fontCount >= 8) // avoid stack overflow
				return;
			byte[] gsubr;
			byte[] subr;
			double result;
			double result2;

			FindDevice(context, out gsubr, out subr, out result, out result2);
			if (gsubr != null && subr != null)
			{
				DisconnectPane(subr, 0, context, context2, path, log);
				path.OrderEmulator(result, result2);
				DisconnectPane(gsubr, 0, context, context2, path, log);
			}
			_fontCount--;
		}

		/// <summary>
		/// With at least four operands, extra ones are discarded from the front so that four
		/// remain. They are read in order into resultX, resultY, the base code y and the accent
		/// code x; for the five seac operands asb adx ady bchar achar, asb is the one dropped. With
		/// fewer than four, both arrays stay null and nothing is drawn.
		/// </summary>
		void FindDevice(AssistantSite context, out byte[] gsubr, out byte[] subr, out double resultX, out double resultY)
		{
			int x = 0;
			int y = 0;

			resultX = resultY = 0;
			subr = null;
			gsubr = null;

			if (context.RemoveFunction >= 2 + 2)
			{
				while (context.RemoveFunction >= 2 + 3)
				{
					context.SelectPartition(); // ignore extra arguments
				}
				// get subr index
				resultX = context.SelectPartition();
				resultY = context.SelectPartition();
				y = (int)context.SelectPartition();
				x = (int)context.SelectPartition();
				subr = _font.DeployForm(y);
				gsubr = _font.DeployForm(x);
			}
		}

		/// <summary>
		/// Nothing to do: a called subroutine ends when DisconnectPane reaches the end of its
		/// bytes.
		/// </summary>
		void SortForm()
		{
			// do nothing
		}

		/// <summary>
		/// callsubr: the popped index is marked active while its body runs and unmarked afterwards.
		/// Sequential calls to one subroutine all run, but in a cycle of 5 calling 7 calling 5 the
		/// inner 5 is skipped. The depth argument is passed on unchanged.
		/// </summary>
		void SearchPartition(int recursionCount, AssistantSite context, AssistantSite context2, GraphicPath path, Dictionary<int, int> log)
		{
			int c = (int)context.FindStub();

			if (log.ContainsKey(c))
				return;

			log[c] = c;

			byte[] subr = _font.PrintAssembly(c);

			if (subr != null)
			{
				DisconnectPane(subr, recursionCount, context, context2, path, log);
			}
			log.Remove(c);
		}

		/// <summary>
		/// callothersubr: pops the othersubr number, then val, the argument count.
		/// </summary>
		void OrderIcon(AssistantSite context, AssistantSite context2, GraphicPath path)
		{
			int othersubr = (int)context.FindStub();
			double val = context.FindStub();

			switch (othersubr)
			{
				case 0:
					// flex
					{
						// Flex end takes three more operands. The first two popped are pushed onto
						// context2 below, so the two pop operators that follow retrieve them, nn
						// first.
						int n = (int)context.FindStub();
						int nn = (int)context.FindStub();
						double xx = context.FindStub();

						// With all seven points present, slots 0 and 1 are summed into the first
						// curve's first offset and slots 2 and 3 follow. Slots 4..6 form the
						// second curve.
						if (_count == 7)
						{
							// make flex
							{
								double x = _forceVersionCurrent[0].X;
								double y = _forceVersionCurrent[0].Y;

								x = x + _forceVersionCurrent[1].X;
								y = y + _forceVersionCurrent[1].Y;

								// control points
								double x2 = _forceVersionCurrent[2].X;
								double y2 = _forceVersionCurrent[2].Y;

								double x3 = _forceVersionCurrent[3].X;
								double y3 = _forceVersionCurrent[3].Y;
								path.NavigateProject(x, y, x2, y2, x3, y3);
							}
							{
								double x = _forceVersionCurrent[4].X;
								double y = _forceVersionCurrent[4].Y;

								// control points
								double x2 = _forceVersionCurrent[5].X;
								double y2 = _forceVersionCurrent[5].Y;

								double x3 = _forceVersionCurrent[6].X;
								double y3 = _forceVersionCurrent[6].Y;
								path.NavigateProject(x, y, x2, y2, x3, y3);
							}
						}
						// clear vector, remove from subr mode
						_forceVersion = false;
						_count = 0;

						context2.FormatResource(n);
						context2.FormatResource(nn);
					}

					break;
				case 1:
					// start flex
					{
						// Start flex: the following movetos record points from slot 0.
						_forceVersion = true;
						_count = 0;
					}
					break;
				// Each othersubr 2 advances to the next slot, so seven moveto-and-2 pairs bring
				// _count to 7.
				case 2:
					// add flex vector
					_count++;
					break;
				case 3:
					// Pushes 3 for the pop that follows this othersubr.
					context2.FormatResource(3D);
					break;
			}
		}

		/// <summary>
		/// pop: moves the top of context2 onto context, or pushes 0 when context2 is empty.
		/// </summary>
		void NavigateBuilder(AssistantSite context, AssistantSite context2)
		{
			if (context2.RemoveFunction > 0)
			{
				double v = context2.FindStub();
				context.FormatResource(v);
			}
			else
			{
				context.FormatResource(0.0);
			}
		}

		/// <summary>
		/// Logical and: pushes 1 if both popped values are nonzero, else 0.
		/// </summary>
		void ReduceNode(AssistantSite context)
		{
			double n2 = context.FindStub();
			double n1 = context.FindStub();
			if (n1 != 0.0 && n2 != 0.0)
			{
				context.FormatResource(1.0);
			}
			else
			{
				context.FormatResource(0.0);
			}
		}

		/// <summary>
		/// Logical or: pushes 1 if either popped value is nonzero.
		/// </summary>
		void FreeBuilder(AssistantSite context)
		{
			double n2 = context.FindStub();
			double n1 = context.FindStub();
			if (n1 != 0.0 || n2 != 0.0)
			{
				context.FormatResource(1.0);
			}
			else
			{
				context.FormatResource(0.0);
			}
		}

		/// <summary>
		/// not: pushes 1 for zero and 0 otherwise.
		/// </summary>
		void ClearDialog(AssistantSite context)
		{
			double n1 = context.FindStub();
			if (n1 != 0)
			{
				context.FormatResource(0.0);
			}
			else
			{
				context.FormatResource(1.0);
			}
		}


		void FindPage(AssistantSite context)
		{
			double n1 = context.FindStub();
			double n2 = context.FindStub();
			if (n2 != n1)
			{
				context.FormatResource(0.0);
			}
			else
			{
				context.FormatResource(1.0);
			}
		}

		/// <summary>
		/// ifelse with s1 s2 v1 v2 pushed in that order. The variable named s2 holds the deepest
		/// value and is pushed when v1 &lt;= v2; otherwise the one named s1 is pushed. Operands 10
		/// 20 1 2 push 10.
		/// </summary>
		void SplitPane(AssistantSite context)
		{
			double v2 = context.FindStub();
			double v1 = context.FindStub();
			double s1 = context.FindStub();
			double s2 = context.FindStub();

			if (v1 <= v2)
			{
				context.FormatResource(s2);
			}
			else
			{
				context.FormatResource(s1);
			}
		}

		/// <summary>
		/// put: pops the index, then the value; an index outside 0..63 drops the value.
		/// </summary>
		void FreeDatabase(AssistantSite context)
		{
			int i = (int)context.FindStub();
			double v = context.FindStub();

			if (i >= 0 && i < _var.Length)
			{
				_var[i] = v;
			}
		}

		/// <summary>
		/// get: pushes the stored value for an index in 0..63; otherwise nothing is pushed.
		/// </summary>
		void RegisterPartition(AssistantSite context)
		{
			int i = (int)context.FindStub();

			if (i >= 0)
			{
				if (i < _var.Length)
				{
					context.FormatResource(_var[i]);
				}
			}
		}

		void FreeStream(AssistantSite context)
		{
			double v = context.FindStub();
			context.FormatResource(Math.Abs(v));
		}

		void UpdateComponent(AssistantSite context)
		{
			double d1 = context.FindStub();
			double d2 = context.FindStub();
			context.FormatResource(d2 + d1);
		}

		/// <summary>
		/// sub: pops the subtrahend first, so 7 3 gives 4.
		/// </summary>
		void TestClient(AssistantSite context)
		{
			double n1 = context.FindStub();
			double n2 = context.FindStub();
			context.FormatResource(n2 - n1);
		}

		/// <summary>
		/// div: 10 4 gives 2.5; a zero divisor pushes 0.
		/// </summary>
		void SortDialog(AssistantSite context)
		{
			double n1 = context.FindStub();
			double n2 = context.FindStub();
			if (n1 == 0)
			{
				context.FormatResource(0);
			}
			else
			{
				context.FormatResource(n2 / n1);
			}
		}

		void ExitDirectory(AssistantSite context)
		{
			double n1 = context.FindStub();
			context.FormatResource(-n1);
		}

		/// <summary>
		/// random: a float-rounded value from NextDouble; 0 is replaced by 1, so the result lies in
		/// (0, 1].
		/// </summary>
		void CheckTreeNode(AssistantSite context)
		{
			double d1 = (float)(new Random()).NextDouble();
			if (d1 == 0)
			{
				d1 = 1;
			}
			context.FormatResource(d1);
		}

		void OpenMenu(AssistantSite context)
		{
			double d1 = context.FindStub();
			double d2 = context.FindStub();
			context.FormatResource(d2 * d1);
		}

		/// <summary>
		/// sqrt: negative inputs are clamped to 0, and the root is rounded to float precision.
		/// </summary>
		void LoadOutline(AssistantSite context)
		{
			double d1 = context.FindStub();
			if (d1 < 0)
			{
				d1 = 0;
			}
			context.FormatResource((float)Math.Sqrt(d1));
		}

		/// <summary>
		/// drop: discards the top operand.
		/// </summary>
		void ExitMethod(AssistantSite context)
		{
			double d1 = context.FindStub();
		}

		/// <summary>
		/// exch: the two top operands swap places.
		/// </summary>
		void UncheckDomain(AssistantSite context)
		{
			double y2 = context.FindStub();
			double y1 = context.FindStub();
			context.FormatResource(y1);
			context.FormatResource(y2);
		}

		/// <summary>
		/// index: an index outside 0..count-1 becomes 0. It reads context at RemoveFunction - i -
		/// 1, so with five operands left and i = 1 it reads position 3.
		/// </summary>
		void DisposeDrive(AssistantSite context)
		{
			int i = (int)context.FindStub();
			if (i < 0 || i >= context.RemoveFunction)
			{
				i = 0;
			}
			context.FormatResource(context[context.RemoveFunction - i - 1]);
		}

		/// <summary>
		/// roll: pops j, then n. Nothing happens when n is zero or negative; otherwise both go to
		/// context.RemoveLine.
		/// </summary>
		void UncheckFunction(AssistantSite context)
		{
			int j = (int)context.FindStub();
			int n = (int)context.FindStub();
			if (n > 0)
			{
				context.RemoveLine(n, j);
			}
		}

		/// <summary>
		/// dup: pushes whatever ShowAddin returns.
		/// </summary>
		void SortBitmap(AssistantSite context)
		{
			context.FormatResource(context.ShowAddin());
		}
	}
}
