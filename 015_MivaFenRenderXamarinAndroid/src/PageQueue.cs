/*
 * Turns a glyph's Type 2 charstring into outline segments on an ExtensibleGraphicPath.
 * ExitTreeNode resolves the glyph index, fetches the charstring bytes from the AssemblyEditor
 * font, runs Execute, then applies a font matrix to the path and copies the outline into a
 * GlyphDefinition. Execute decodes operand bytes onto a DatabaseDesigner stack and dispatches each
 * operator to a handler that consumes its operands and feeds moves, lines and curves to the path,
 * or computes and pushes arithmetic results. Subroutine calls and the four-operand endchar form
 * re-enter Execute through ExecuteNested, sharing the same stack, stem count and path, with depth
 * capped by nestingDepth.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	///     Represents a Type 2 Charstring.
	/// </summary>
	internal class PageQueue
	{
		// Type 2 charstrings allow at most ten levels of subroutine nesting.
		private const int MaxNestingDepth = 10;

		private byte[] workBuffer;
		private AssemblyEditor font;
		private double[] transientArray;
		/// <summary>
		/// Count of ExecuteNested levels now running; ExecuteNested lowers it in a finally block,
		/// so it is back to zero after each top-level run even when a handler throws.
		/// </summary>
		private int nestingDepth;

		internal PageQueue(AssemblyEditor font)
		{
			this.font = font;
			workBuffer = new byte[32];
			// Put/Get storage with slots 0 to 63; it is never cleared, so a value stored while
			// interpreting one glyph is still there for later glyphs on this instance.
			transientArray = new double[64];
		}

		/// <summary>
		///     Executes the type 2 char string.
		/// </summary>
		internal GlyphDefinition ExitTreeNode(int glyphIndex, ExtensibleGraphicPath path)
		{
			// Returned as is, with no outline added, on every early exit and whenever
			// interpretation throws.
			var descr = new GlyphDefinition();

			// When InsertSymbol.reasonEnabled is not 0xFFFF and ConnectNode.previousReason is set,
			// a nonzero glyph index is first mapped through ConnectNode.ProcessVector while glyph
			// 0 passes unmapped; otherwise the index is only range-checked against UnregisterPage.
			if (font.InsertSymbol.reasonEnabled != 0xFFFF && font.ConnectNode.previousReason != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = font.ConnectNode.ProcessVector((ushort) glyphIndex);

					// A nonzero index that maps to 0 yields an empty glyph rather than the outline
					// of glyph 0.
					if (glyphIndex == 0)
					{
						return descr;
					}
				}
			}
			else if (glyphIndex >= font.UnregisterPage)
			{
				return descr;
			}

			// A null charstring skips interpretation and returns the empty definition.
			var charString = font.AttachMemory(glyphIndex);

			if (charString != null)
			{
				// This per-glyph value travels as Execute's fdIndex and reaches AllocatePartition
				// in CallSubr as its first argument.
				var offset = font.UncheckDockingPane(glyphIndex);
				// Starts the stem count at zero; Execute and its nested calls update it by
				// reference, and HintMask and CntrMask size their mask bytes from it.
				var dataOffset = 0;
				// The operand stack as the handlers use it: RemoveVector pushes, SearchImage takes
				// from the top, OpenImage takes operands in push order, ProcessVector is the count
				// and CheckBookmark empties it.
				var buffer = new DatabaseDesigner();

				path.SelectCondition();
				// Any exception during interpretation, such as a read past the end of a truncated
				// charstring, is swallowed by the empty catch below, and descr comes back without
				// an outline.
				try
				{
					// Segments arrive in charstring units; the font matrix reaches the path only
					// afterwards, through path.OpenImage.
					Execute(charString, offset, buffer, ref dataOffset, path);

					// The matrix starts as InsertSymbol.versionSet; when FreeStore has a non-null
					// first entry with its own versionSet, that matrix is multiplied in if
					// InsertSymbol.handlerAvailable is true and otherwise replaces it outright.
					var matrix = font.InsertSymbol.versionSet;

					// Casting to object makes these reference comparisons with null, so any
					// overloaded == on these types is bypassed.
					if ((object) font.FreeStore != null)
					{
						if (font.FreeStore.Count > 0)
						{
							var metadata = font.FreeStore[0];
							if (metadata != null && (object) metadata.versionSet != null)
							{
								if (font.InsertSymbol.handlerAvailable)
								{
									matrix = new PdfMatrix(matrix);
									matrix.Multiply(metadata.versionSet);
								}
								else
								{
									matrix = metadata.versionSet;
								}
							}
						}
					}

					var gmatrix = new PdfMatrix(matrix);

					path.OpenImage(gmatrix);
					descr.EditDockingPane.Add(path.CopyOutline());
				}
				catch
				{
				}
			}

			return descr;
		}

		/// <summary>
		/// Interprets one charstring from its first byte to its end: operand bytes are decoded and
		/// pushed, operator bytes call handlers that consume the stack, and fdIndex is only
		/// forwarded to subroutine lookups.
		/// </summary>
		private void Execute(byte[] charString, int fdIndex, DatabaseDesigner stack, ref int stemCount,
		                     ExtensibleGraphicPath path)
		{
			// Width flag for this call only: every nested Execute, including each subroutine,
			// starts with it true, and the first stem or moveto handler that finds the extra
			// leading operand clears it.
			var firstReturn = true;
			var val1 = 0;
			double val2 = 0;

			for (var i = 0; i < charString.Length; i++)
			{
				val1 = charString[i];

				// One-byte operand: value = b - 139, covering -107..107, so byte 139 gives 0 and
				// byte 32 gives -107.
				if (val1 >= 32 && val1 <= 246) // 32..246
				{
					val2 = val1 - 139;
					stack.RemoveVector(val2);
				}
				else if (val1 >= 247 && val1 <= 250) // 247..250
				{
					// Two-byte positive operand: (b0 - 247) * 256 + b1 + 108, covering 108..1131;
					// 250 followed by 255 gives 3*256 + 255 + 108 = 1131, and i++ skips the second
					// byte.
					var val3 = charString[i + 1];
					val2 = (val1 - 247) * 256 + val3 + 108;
					stack.RemoveVector(val2);
					i++;
				}
				else if (val1 >= 251 && val1 <= 254) // 251..254
				{
					// Mirror of the previous case: -(b0 - 251) * 256 - b1 - 108, covering
					// -108..-1131; 251 followed by 0 gives -108.
					var val3 = charString[i + 1];
					val2 = -(val1 - 251) * 256 - val3 - 108;
					stack.RemoveVector(val2);
					i++;
				}
				else
				{
					switch (val1)
					{
						// These operators, and any byte not listed in this switch, consume no
						// operands and leave the stack untouched; return does not stop the loop,
						// so a subroutine ends when its bytes run out.
						case 2: // Reserved.
						case 9: // closepath
						case 11: // return
						case 13: // no operator.
						case 15: // no operator.
						case 16: // no operator.
						case 17: // no operator.
							break;
						case 28: // shortint
							// Big-endian 16-bit operand; the cast to short makes it signed, so
							// bytes 0xFF 0xFE give -2, and both bytes are then skipped.
							val2 = (short) ((charString[i + 1] << 8) + charString[i + 2]);
							stack.RemoveVector(val2);
							i += 2;
							break;
						case 255: // 16+16.16 format integer number
							{
								// 16.16 fixed-point operand: the signed high word plus the low
								// word over 65536, so 00 01 80 00 gives 1 + 32768/65536 = 1.5; the
								// fraction is computed in float before widening to double.
								var intPart = (short) ((charString[i + 1] << 8) + charString[i + 2]);
								var fracPart = (charString[i + 3] << 8) + charString[i + 4];
								val2 = intPart + fracPart/65536f;
								stack.RemoveVector(val2);
							}
							i += 4;
							break;
						case 1: // hstem
							// Stem operators only count stems and discard the values; hstemhm and
							// vstemhm below share these handlers.
							HStem(stack, ref stemCount, ref firstReturn);
							break;
						case 3: // vstem
							VStem(stack, ref stemCount, ref firstReturn);
							break;
						case 4: // vmoveto
							VMoveTo(stack, path, ref firstReturn);
							break;
						case 5: // rlineto
							RLineTo(stack, path);
							break;
						case 6: // hlineto
							HLineTo(stack, path);
							break;
						case 7: // vlineto
							VLineTo(stack, path);
							break;
						case 8: // rrcurveto
							RRCurveTo(stack, path);
							break;
						case 10: // callsubr
							// The subroutine runs on the same stack, so it reads operands pushed
							// by the caller, and whatever it leaves is there for the operators
							// that follow.
							CallSubr(fdIndex, stack, ref stemCount, path);
							break;
						// Escape byte: the next byte selects the operator, unknown values do
						// nothing, and the i++ below skips that byte in every case.
						case 12:
							switch (charString[i + 1])
							{
								case 3: // and
									And(stack);
									break;
								case 4: // or
									Or(stack);
									break;
								case 5: // not
									Not(stack);
									break;
								case 9: // abs
									Abs(stack);
									break;
								case 10: // add
									Add(stack);
									break;
								case 11: // sub
									Sub(stack);
									break;
								case 12: // div
									Div(stack);
									break;
								case 14: // neg
									Neg(stack);
									break;
								case 15: // eq
									Eq(stack);
									break;
								case 18: // drop
									Drop(stack);
									break;
								case 20: // put
									Put(stack);
									break;
								case 21: // get
									Get(stack);
									break;
								case 22: // ifelse
									IfElse(stack);
									break;
								case 23: // random
									PushRandom(stack);
									break;
								case 24: // mul
									Mul(stack);
									break;
								case 26: // sqrt
									Sqrt(stack);
									break;
								case 27: // dup
									Dup(stack);
									break;
								case 28: // exch
									Exch(stack);
									break;
								case 29: // index
									Index(stack);
									break;
								case 30: // roll
									Roll(stack);
									break;
								case 34: // hflex
									HFlex(stack, path);
									break;
								case 35: // flex
									Flex(stack, path);
									break;
								case 36: // hflex1
									HFlex1(stack, path);
									break;
								case 37: // flex1
									Flex1(stack, path);
									break;
							}
							i++;
							break;
						case 14: // endchar
							EndChar(fdIndex, stack, ref stemCount, path);
							break;
						case 18: // hstemhm
							HStem(stack, ref stemCount, ref firstReturn);
							break;
						case 19: // hintmask
							// HintMask returns how many mask bytes follow the operator; adding
							// them to i skips those bytes, since the masks themselves are not
							// applied.
							i += HintMask(stack, ref stemCount, ref firstReturn);
							break;
						case 20: // cntrmask
							i += CntrMask(stack, ref stemCount, ref firstReturn);
							break;
						case 21: // rmoveto
							RMoveTo(stack, path, ref firstReturn);
							break;
						case 22: // hmoveto
							HMoveTo(stack, path, ref firstReturn);
							break;
						case 23: // vstemhm
							VStem(stack, ref stemCount, ref firstReturn);
							break;
						case 24: // rcurveline
							RCurveLine(stack, path);
							break;
						case 25: // rlinecurve
							RLineCurve(stack, path);
							break;
						case 26: // vvcurveto
							VVCurveTo(stack, path);
							break;
						case 27: // hhcurveto
							HHCurveTo(stack, path);
							break;
						case 29: // callgsubr
							CallGSubr(fdIndex, stack, ref stemCount, path);
							break;
						case 30: // vhcurveto
							VHCurveTo(stack, path);
							break;
						case 31: // hvcurveto
							HVCurveTo(stack, path);
							break;
					}
				}
			}
		}

		#region Operators 

		/// <summary>
		/// Pairs are taken from the top with SearchImage, one stem per pair, and thrown away, so
		/// only stemCount and the width flag change; an odd count with the width pending means the
		/// first operand is the width.
		/// </summary>
		private void HStem(DatabaseDesigner stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.ProcessVector % 2 == 1)
			{
				var widthParsedDouble = stack.OpenImage();

				widthPending = false;
			}

			// With 5 operands and the width pending, the width is removed and the two remaining
			// pairs raise stemCount by 2.
			for (; stack.ProcessVector > 0; stemCount++)
			{
				var val1 = stack.SearchImage();
				var val2 = stack.SearchImage();
			}
		}

		/// <summary>
		/// Same stem counting as HStem, used for vstem, vstemhm and the implicit stems before
		/// hintmask and cntrmask.
		/// </summary>
		private void VStem(DatabaseDesigner stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.ProcessVector % 2 == 1)
			{
				var widthParsedDouble = stack.OpenImage();

				widthPending = false;
			}

			for (; stack.ProcessVector > 0; stemCount++)
			{
				stack.SearchImage();
				stack.SearchImage();
			}
		}

		/// <summary>
		/// Operands still on the stack count as vertical stems first, so they add to the mask size.
		/// The mask holds one bit per stem rounded up to whole bytes: stemCount 9 gives (9 - 1)/8 +
		/// 1 = 2; with no stems it returns 0 and nothing is skipped.
		/// </summary>
		private int HintMask(DatabaseDesigner stack, ref int stemCount, ref bool widthPending)
		{
			var hintsLenght = 0;

			if (stack.ProcessVector > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}

			if (stemCount > 0)
			{
				hintsLenght = (stemCount - 1)/8 + 1;
			}

			stack.CheckBookmark();

			return hintsLenght;
		}

		/// <summary>
		/// Sized exactly like HintMask, and Execute skips the returned number of bytes the same
		/// way.
		/// </summary>
		private int CntrMask(DatabaseDesigner stack, ref int stemCount, ref bool widthPending)
		{
			var hintsLenght = 0;

			if (stack.ProcessVector > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}

			if (stemCount > 0)
			{
				hintsLenght = (stemCount - 1)/8 + 1;
			}

			stack.CheckBookmark();
			return hintsLenght;
		}

		/// <summary>
		/// rmoveto takes two operands, so an odd count with the width pending means a leading
		/// width, which is read and dropped; the two remaining offsets go to path.FreeDomain and
		/// the stack is then cleared.
		/// </summary>
		private void RMoveTo(DatabaseDesigner stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.ProcessVector % 2 == 1)
			{
				var width = stack.OpenImage();
				widthPending = false;
			}

			var valX = stack.OpenImage();
			var valY = stack.OpenImage();

			path.FreeDomain(valX, valY);

			stack.CheckBookmark();
		}

		private void HMoveTo(DatabaseDesigner stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// hmoveto takes one operand, so here an even count signals the width: with 50 and 30
			// on the stack, 50 is dropped and the move is (30, 0).
			if (widthPending && stack.ProcessVector % 2 == 0)
			{
				stack.OpenImage();
				widthPending = false;
			}

			var val = stack.OpenImage();

			path.FreeDomain(val, 0);

			stack.CheckBookmark();
		}

		private void VMoveTo(DatabaseDesigner stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			// Same width rule as HMoveTo, but the single offset is vertical, giving a move of (0,
			// dy).
			if (widthPending && stack.ProcessVector % 2 == 0)
			{
				var width = stack.OpenImage();
				widthPending = false;
			}

			var val1 = stack.OpenImage();
			path.FreeDomain(0, val1);

			stack.CheckBookmark();
		}

		/// <summary>
		/// Each pair becomes one line through path.CheckForm; a leftover single operand goes when
		/// the stack is cleared.
		/// </summary>
		private void RLineTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			for (; stack.ProcessVector >= 2; )
			{
				var val1 = stack.OpenImage();
				var val2 = stack.OpenImage();

				path.CheckForm(val1, val2);
			}

			stack.CheckBookmark();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal. An odd count takes the
		/// lone first value, then vertical/horizontal pairs, so 10, 20, 30 gives h10, v20, h30; an
		/// even count is read as horizontal/vertical pairs. The loops use up the stack instead of
		/// clearing it.
		/// </summary>
		private void HLineTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var val = 0.0D;

			if (stack.ProcessVector % 2 == 1)
			{
				val = stack.OpenImage();
				path.CheckForm(val, 0);

				for (; stack.ProcessVector > 0; )
				{
					var val2 = stack.OpenImage();
					path.CheckForm(0, val2);

					val = stack.OpenImage();
					path.CheckForm(val, 0);
				}
			}
			else
			{
				for (; stack.ProcessVector > 0; )
				{
					val = stack.OpenImage();
					path.CheckForm(val, 0);

					var val2 = stack.OpenImage();
					path.CheckForm(0, val2);
				}
			}
		}

		/// <summary>
		/// Same alternation as HLineTo but starting vertical: 10, 20, 30 gives v10, h20, v30.
		/// </summary>
		private void VLineTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var val = 0.0D;

			if (stack.ProcessVector % 2 == 1)
			{
				val = stack.OpenImage();
				path.CheckForm(0, val);

				for (; stack.ProcessVector > 0; )
				{
					var val2 = stack.OpenImage();
					path.CheckForm(val2, 0);

					val = stack.OpenImage();
					path.CheckForm(0, val);
				}
			}
			else
			{
				for (; stack.ProcessVector > 0; )
				{
					val = stack.OpenImage();
					path.CheckForm(0, val);

					var val2 = stack.OpenImage();
					path.CheckForm(val2, 0);
				}
			}
		}

		/// <summary>
		/// Each group of six operands is one cubic for path.BatchBuildProject, so 12 operands draw
		/// two curves; fewer than six left over are cleared.
		/// </summary>
		private void RRCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			for (; stack.ProcessVector >= 6; )
			{
				var val1 = stack.OpenImage();
				var val2 = stack.OpenImage();
				var val3 = stack.OpenImage();
				var val4 = stack.OpenImage();
				var val5 = stack.OpenImage();
				var val6 = stack.OpenImage();

				path.BatchBuildProject(val1, val2, val3, val4, val5, val6);
			}

			stack.CheckBookmark();
		}

		/// <summary>
		/// Curves are drawn while at least eight operands remain, which saves the last two for the
		/// closing line: 14 operands give two curves (14 to 8 to 2) and then one line.
		/// </summary>
		private void RCurveLine(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			for (; stack.ProcessVector >= 8; )
			{
				var val1 = stack.OpenImage();
				var val2 = stack.OpenImage();
				var val3 = stack.OpenImage();
				var val4 = stack.OpenImage();
				var val5 = stack.OpenImage();
				var val6 = stack.OpenImage();

				path.BatchBuildProject(val1, val2, val3, val4, val5, val6);
			}

			var posValX = stack.OpenImage();
			var posValY = stack.OpenImage();

			path.CheckForm(posValX, posValY);

			stack.CheckBookmark();
		}

		/// <summary>
		/// Lines are drawn while at least eight operands remain, which saves six for the final
		/// curve: 10 operands give two lines and one curve.
		/// </summary>
		private void RLineCurve(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			for (; stack.ProcessVector >= 8; )
			{
				var val1 = stack.OpenImage();
				var val2 = stack.OpenImage();

				path.CheckForm(val1, val2);
			}

			var val3 = stack.OpenImage();
			var val4 = stack.OpenImage();
			var val5 = stack.OpenImage();
			var val6 = stack.OpenImage();
			var val7 = stack.OpenImage();
			var val8 = stack.OpenImage();

			path.BatchBuildProject(val3, val4, val5, val6, val7, val8);

			stack.CheckBookmark();
		}

		/// <summary>
		/// Curves start and end vertical, so the final dx is 0. An odd count supplies a dx for the
		/// first curve only, and x is then reset; 5, 10, 20, 30, 40 gives one curve with offsets
		/// (5, 10, 20, 30, 0, 40).
		/// </summary>
		private void VVCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var x = 0.0D;

			if (stack.ProcessVector % 2 == 1)
			{
				x = stack.OpenImage();
			}

			for (; stack.ProcessVector >= 4; )
			{
				var val1 = stack.OpenImage();
				var val2 = stack.OpenImage();
				var val3 = stack.OpenImage();
				var val4 = stack.OpenImage();

				path.BatchBuildProject(x, val1, val2, val3, 0, val4);
				x = 0;
			}

			stack.CheckBookmark();
		}

		/// <summary>
		/// Mirror of VVCurveTo: curves start and end horizontal, and an odd count gives a dy for
		/// the first curve only.
		/// </summary>
		private void HHCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			double y = 0;

			if (stack.ProcessVector % 2 == 1)
			{
				y = stack.OpenImage();
			}

			for (; stack.ProcessVector >= 4; )
			{
				var val1 = stack.OpenImage();
				var val2 = stack.OpenImage();
				var val3 = stack.OpenImage();
				var val4 = stack.OpenImage();

				path.BatchBuildProject(val1, y, val2, val3, val4, 0);
				y = 0;
			}

			stack.CheckBookmark();
		}

		/// <summary>
		/// Curves alternate vertical-start and horizontal-start. The count modulo 8 picks the
		/// pattern: 4 or 5 puts a lone vertical-start curve first, and 0 or 1 means pairs only. Any
		/// other remainder draws nothing and only clears the stack.
		/// </summary>
		private void VHCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var count = stack.ProcessVector;
			var last = count%8;

			if (last == 4 || last == 5)
			{
				double y = 0;

				// With exactly five operands the last is the curve's extra final offset; taking it
				// from the top with SearchImage leaves the other four to be read in order.
				if (count == 5)
				{
					y = stack.SearchImage();
				}

				path.BatchBuildProject(0, stack.OpenImage(), stack.OpenImage(),
				                       stack.OpenImage(), stack.OpenImage(), y);

				for (; stack.ProcessVector >= 8; )
				{
					path.BatchBuildProject(stack.OpenImage(), 0, stack.OpenImage(),
					                       stack.OpenImage(), 0, stack.OpenImage());

					// Exactly five operands left after the horizontal curve means the top one
					// belongs to the closing curve: with 13 operands, 4 feed the first curve, 4
					// the horizontal one, and the fifth of the last five becomes y.
					y = stack.ProcessVector == 5 ? stack.SearchImage() : 0f;

					path.BatchBuildProject(0, stack.OpenImage(), stack.OpenImage(),
					                       stack.OpenImage(), stack.OpenImage(), y);
				}
			}
			else if (last == 0 || last == 1)
			{
				for (; stack.ProcessVector >= 8; )
				{
					path.BatchBuildProject(0, stack.OpenImage(), stack.OpenImage(),
					                       stack.OpenImage(), stack.OpenImage(), 0);

					double y = stack.ProcessVector == 5 ? stack.SearchImage() : 0f;

					path.BatchBuildProject(stack.OpenImage(), 0, stack.OpenImage(),
					                       stack.OpenImage(), y, stack.OpenImage());
				}
			}

			stack.CheckBookmark();
		}

		/// <summary>
		/// Mirror of VHCurveTo with a horizontal-start curve first; the same remainder rules apply.
		/// </summary>
		private void HVCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var count = stack.ProcessVector;
			var last = count%8;

			if (last == 4 || last == 5)
			{
				double y = 0;

				if (count == 5)
				{
					y = stack.SearchImage();
				}

				path.BatchBuildProject(stack.OpenImage(), 0, stack.OpenImage(), stack.OpenImage(),
				                       y, stack.OpenImage());

				for (; stack.ProcessVector >= 8; )
				{
					path.BatchBuildProject(0, stack.OpenImage(), stack.OpenImage(),
					                       stack.OpenImage(), stack.OpenImage(), 0);

					y = stack.ProcessVector == 5 ? stack.SearchImage() : 0f;

					path.BatchBuildProject(stack.OpenImage(), 0, stack.OpenImage(),
					                       stack.OpenImage(), y, stack.OpenImage());
				}
			}
			else if (last == 0 || last == 1)
			{
				for (; stack.ProcessVector >= 8; )
				{
					path.BatchBuildProject(stack.OpenImage(), 0, stack.OpenImage(),
					                       stack.OpenImage(), 0, stack.OpenImage());

					double y = stack.ProcessVector == 5 ? stack.SearchImage() : 0f;

					path.BatchBuildProject(0, stack.OpenImage(), stack.OpenImage(),
					                       stack.OpenImage(), stack.OpenImage(), y);
				}
			}

			stack.CheckBookmark();
		}

		/// <summary>
		/// Twelve operands make two curves; a thirteenth flex-depth operand, if present, is never
		/// read and goes when the stack is cleared.
		/// </summary>
		private void Flex(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var val1 = stack.OpenImage();
			var val2 = stack.OpenImage();
			var val3 = stack.OpenImage();
			var val4 = stack.OpenImage();
			var val5 = stack.OpenImage();
			var val6 = stack.OpenImage();

			path.BatchBuildProject(val1, val2, val3, val4, val5, val6);

			val1 = stack.OpenImage();
			val2 = stack.OpenImage();
			val3 = stack.OpenImage();
			val4 = stack.OpenImage();
			val5 = stack.OpenImage();
			val6 = stack.OpenImage();

			path.BatchBuildProject(val1, val2, val3, val4, val5, val6);

			stack.CheckBookmark();
		}

		/// <summary>
		/// Seven operands; both curves end with dy 0 and the second curve's middle dy is -dy2, so
		/// the path returns to its starting height: a dy2 of 15 gives -15.
		/// </summary>
		private void HFlex(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var val1 = stack.OpenImage();
			var val2 = stack.OpenImage();
			var val3 = stack.OpenImage();
			var val4 = stack.OpenImage();
			var val5 = stack.OpenImage();
			var val6 = stack.OpenImage();
			var val7 = stack.OpenImage();

			path.BatchBuildProject(val1, 0, val2, val3, val4, 0);
			path.BatchBuildProject(val5, 0, val6, -val3, val7, 0);

			stack.CheckBookmark();
		}

		private void Flex1(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var val1 = stack.OpenImage();
			var val2 = stack.OpenImage();
			var val3 = stack.OpenImage();
			var val4 = stack.OpenImage();
			var val5 = stack.OpenImage();
			var val6 = stack.OpenImage();
			var val7 = stack.OpenImage();
			var val8 = stack.OpenImage();
			var val9 = stack.OpenImage();
			var val10 = stack.OpenImage();

			// The summed dx and dy of the first five points decide what the eleventh operand is:
			// if |sum dx| > |sum dy| it becomes dx6 with dy6 0, otherwise dy6 with dx6 0. Sums of
			// 100 and 20 make it dx6.
			var valX = val1 + val3 + val5 + val7 + val9;
			var valY = val2 + val4 + val6 + val8 + val10;

			var val11 = stack.OpenImage();
			double x6 = 0, y6 = 0;

			if (Math.Abs(valX) > Math.Abs(valY))
			{
				x6 = val11;
			}
			else
			{
				y6 = val11;
			}

			path.BatchBuildProject(val1, val2, val3, val4, val5, val6);
			path.BatchBuildProject(val7, val8, val9, val10, x6, y6);

			stack.CheckBookmark();
		}

		/// <summary>
		/// Nine operands; the final dy is -(dy1 + dy2 + dy5), so dy1 5, dy2 10 and dy5 -3 end with
		/// -12, bringing the curve back to its starting height.
		/// </summary>
		private void HFlex1(DatabaseDesigner stack, ExtensibleGraphicPath path)
		{
			var val1 = stack.OpenImage();
			var val2 = stack.OpenImage();
			var val3 = stack.OpenImage();
			var val4 = stack.OpenImage();
			var val5 = stack.OpenImage();
			var val6 = stack.OpenImage();
			var val7 = stack.OpenImage();
			var val8 = stack.OpenImage();
			var val9 = stack.OpenImage();

			path.BatchBuildProject(val1, val2, val3, val4, val5, 0);
			path.BatchBuildProject(val6, 0, val7, val8, val9, -(val2 + val4 + val8));

			stack.CheckBookmark();
		}

		//Endchar
		private void EndChar(int fdIndex, DatabaseDesigner stack, ref int stemCount,
		                     ExtensibleGraphicPath path)
		{
			byte[] accentCharString, baseCharString;
			double originX, originY;

			// With four or more operands this reads a base glyph and an accent; with fewer nothing
			// is drawn and the stack keeps its contents.
			ReadAccentArgs(stack, out accentCharString, out baseCharString, out originX, out originY);

			if (accentCharString != null)
			{
				if (baseCharString != null)
				{
					// Both charstrings must exist. The base runs first, then path.GenerateDevice
					// receives the origin values, and stemCount is reset to 0 so the accent's hint
					// masks are sized from its own stems.
					ExecuteNested(baseCharString, fdIndex, stack, ref stemCount, path);
					path.GenerateDevice(originX, originY);
					stemCount = 0;
					ExecuteNested(accentCharString, fdIndex, stack, ref stemCount, path);
				}
			}
		}

		/// <summary>
		/// At depth 10 the nested charstring is skipped silently and the caller carries on with the
		/// stack as it is; the decrement in finally keeps the depth right when the nested run
		/// throws.
		/// </summary>
		private void ExecuteNested(byte[] charString, int fdIndex, DatabaseDesigner stack, ref int stemCount,
		                           ExtensibleGraphicPath path)
		{
			if (nestingDepth >= MaxNestingDepth)
			{
				return;
			}

			nestingDepth++;
			try
			{
				Execute(charString, fdIndex, stack, ref stemCount, path);
			}
			finally
			{
				nestingDepth--;
			}
		}

		/// <summary>
		/// Operands are taken in push order. Leading extras beyond four, such as a width, are
		/// discarded, then originX, originY, base code and accent code follow: 600, 10, 20, 65, 192
		/// drops 600 and gives origin (10, 20), base 65 and accent 192. Each code passes through
		/// font.ReplaceMethod before AttachMemory.
		/// </summary>
		private void ReadAccentArgs(DatabaseDesigner stack, out byte[] accentCharString, out byte[] baseCharString, out double originX,
		                            out double originY)
		{
			var accentIndex = 0;
			var baseIndex = 0;

			accentCharString = baseCharString = null;
			originX = originY = 0;

			if (stack.ProcessVector >= 4)
			{
				for (; stack.ProcessVector >= 5; )
				{
					var val1 = stack.OpenImage();
				}

				originX = stack.OpenImage();
				originY = stack.OpenImage();
				baseIndex = (int) stack.OpenImage();
				accentIndex = (int) stack.OpenImage();
				accentIndex = font.ReplaceMethod(accentIndex);
				accentCharString = font.AttachMemory(accentIndex);
				baseIndex = font.ReplaceMethod(baseIndex);
				baseCharString = font.AttachMemory(baseIndex);
			}
		}

		//Callsubr
		private void CallSubr(int fdIndex, DatabaseDesigner stack, ref int stemCount,
		                      ExtensibleGraphicPath path)
		{
			// The subroutine number is the top operand, truncated to int and passed with fdIndex
			// to AllocatePartition; a null result means nothing runs.
			var val = (int) stack.SearchImage();

			var charString = font.AllocatePartition(fdIndex, val, true);

			if (charString != null)
			{
				ExecuteNested(charString, fdIndex, stack, ref stemCount, path);
			}
		}

		//Callgsubr
		private void CallGSubr(int fdIndex, DatabaseDesigner stack, ref int stemCount,
		                       ExtensibleGraphicPath path)
		{
			// Global subroutines are looked up by number alone through UnregisterMenu; fdIndex
			// plays no part in the lookup and is only forwarded to the nested run.
			var val = (int) stack.SearchImage();

			var charString = font.UnregisterMenu(val, true);

			if (charString != null)
			{
				ExecuteNested(charString, fdIndex, stack, ref stemCount, path);
			}
		}

		private void And(DatabaseDesigner stack)
		{
			// The operator "and" pops argument2 and argument1, computes argument1 && argument2,
			// returns 1 if both argument1 and argument2 are non-zero; it returns 0 otherwise.

			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();

			// Values are compared as doubles, so only an exact 0 counts as false.
			if (x2 == 0 || x1 == 0)
			{
				stack.RemoveVector(0);
			}
			else
			{
				stack.RemoveVector(1);
			}
		}

		private void Or(DatabaseDesigner stack)
		{
			// The operator "or" pops argument2 and argument1, computes argument1 || argument2,
			// returns 1 if either argument1 or argument2 is non-zero; it returns 0 otherwise.

			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();

			if (x2 == 0 && x1 == 0)
			{
				stack.RemoveVector(0);
			}
			else
			{
				stack.RemoveVector(1);
			}
		}

		private void Not(DatabaseDesigner stack)
		{
			// The operator "not" returns 0 if argument is non-zero; it returns 1 otherwise.
			var x = stack.SearchImage();

			if (x == 0)
			{
				stack.RemoveVector(1);
			}
			else
			{
				stack.RemoveVector(0);
			}
		}

		private void Eq(DatabaseDesigner stack)
		{
			// The operator "eq" pops argument2 and argument1, determines if they are equal, 
			// returns 1 if equal; it returns 0 otherwise.

			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();

			if (x2 == x1)
			{
				stack.RemoveVector(1);
			}
			else
			{
				stack.RemoveVector(0);
			}
		}

		private void IfElse(DatabaseDesigner stack)
		{
			// The operator "ifelse" pops argument4, argument3, argument2 and argument1, tests
			// whether argument3 <= argument4 and returns argument1 if the test succeeds (is true)
			// or argument2 if it fails (if the test is false).

			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();
			var x3 = stack.SearchImage();
			var x4 = stack.SearchImage();

			// Popping from the top puts argument4 in x1, argument3 in x2, argument2 in x3 and
			// argument1 in x4, so this test is argument3 <= argument4.
			if (x2 <= x1)
			{
				stack.RemoveVector(x4);
			}
			else
			{
				stack.RemoveVector(x3);
			}
		}

		private void Put(DatabaseDesigner stack)
		{
			// The operator "put" pops the first two numbers before it (argument2 and argument1),
			// stores argument1 in the i-th temporary storage area specified by argument2, where i
			// is the integral part of argument2.

			var x1 = (int) stack.SearchImage(); // index
			var x2 = stack.SearchImage(); // to insert

			// An index outside 0..63 is ignored, though both operands are already popped; the int
			// cast truncates toward zero, so 2.7 stores at slot 2.
			if (x1 >= 0 && x1 < transientArray.Length)
			{
				transientArray[x1] = x2;
			}
		}

		private void Get(DatabaseDesigner stack)
		{
			var x1 = (int) stack.SearchImage();

			// An out-of-range index is popped and nothing is pushed in its place.
			if (x1 >= 0 && x1 < transientArray.Length)
			{
				stack.RemoveVector(transientArray[x1]);
			}
		}

		private void Abs(DatabaseDesigner stack)
		{
			var x1 = stack.SearchImage();
			stack.RemoveVector(Math.Abs(x1));
		}

		private void Add(DatabaseDesigner stack)
		{
			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();
			stack.RemoveVector(x2 + x1);
		}

		private void Sub(DatabaseDesigner stack)
		{
			// x1 is the top operand, so pushing 10 then 3 yields 10 - 3 = 7; Add and Mul read the
			// same way.
			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();
			stack.RemoveVector(x2 - x1);
		}

		private void Div(DatabaseDesigner stack)
		{
			// The operator "div" pops argument2 and argument1, returns the result of dividing
			// argument1 by argument2; no check for overflow is performed. If argument2 is 0,
			// the result is equal to 0.

			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();

			// x1, the top operand, is the divisor: pushing 10 then 4 yields 2.5.
			if (x1 == 0)
			{
				stack.RemoveVector(0);
			}
			else
			{
				stack.RemoveVector(x2/x1);
			}
		}

		private void Neg(DatabaseDesigner stack)
		{
			// The operator "neg" pops the top number, computes -argument, and returns the result;
			// no check for overflow is performed.

			var x = stack.SearchImage();
			stack.RemoveVector(-x);
		}

		private void PushRandom(DatabaseDesigner stack)
		{
			// The operator "random" returns a pseudo random number; the range is (0;1]
			// (excluding 0 to prevent playing with division by zero).
			var rand = new Random();
			// A new Random is created on every call; its [0, 1) result is narrowed to float, and 0
			// is turned into 1.
			var next = (float) rand.NextDouble();
			if (next == 0)
			{
				next = 1;
			}

			stack.RemoveVector(next);
		}

		private void Mul(DatabaseDesigner stack)
		{
			var x1 = stack.SearchImage();
			var x2 = stack.SearchImage();
			stack.RemoveVector(x2*x1);
		}

		private void Sqrt(DatabaseDesigner stack)
		{
			// The operator "sqrt" pops argument, computes the square root of argument and returns
			// the result; a negative argument is treated as 0.

			var x = stack.SearchImage();
			if (x < 0)
			{
				x = 0;
			}

			// The root is narrowed to float before being pushed.
			stack.RemoveVector((float) Math.Sqrt(x));
		}

		private void Drop(DatabaseDesigner stack)
		{
			// The operator "drop" pops a number argument off the operand stack and discards it.
			// Its affect is to reverse the operation of operator "dup".

			var x = stack.SearchImage();
		}

		private void Exch(DatabaseDesigner stack)
		{
			// The operator "exch" pops argument2 and argument1, exchanges their position and
			// pushes them back on the stack.

			var x2 = stack.SearchImage();
			var x1 = stack.SearchImage();
			// x2, the former top, is pushed first, so x1 ends on top: a, b becomes b, a.
			stack.RemoveVector(x2);
			stack.RemoveVector(x1);
		}

		private void Index(DatabaseDesigner stack)
		{
			// The operator "index" pops N; N is the number of the element to return on the top
			// of the stack after the pop. The index numbering starts with the element on the top
			// of the stack being numbered zero.

			var x = (int) stack.SearchImage();

			// When index < 0 then we duplicate the top element.
			if (x < 0 || x >= stack.ProcessVector)
			{
				// An N that reaches past the elements left after popping it also falls back to 0.
				x = 0;
			}

			// The indexer counts from the bottom, so for a, b, c with N = 1 this reads stack[3 - 1
			// - 1], which is b.
			stack.RemoveVector(stack[stack.ProcessVector - x - 1]);
		}

		private void Roll(DatabaseDesigner stack)
		{
			// The operator "roll" pops J and N and performs a circular shift of the top N
			// elements of the stack by J positions.

			var roll = (int) stack.SearchImage();
			// J is popped first as the top operand, then N; when N is zero or less both are simply
			// removed and no elements move.
			var numberOfObjects = (int) stack.SearchImage();

			if (numberOfObjects > 0)
			{
				stack.DisposeStub(numberOfObjects, roll);
			}
		}

		private void Dup(DatabaseDesigner stack)
		{
			// ViewServer serves here as a look at the top value, so pushing it again leaves that
			// value twice: a, b becomes a, b, b.
			stack.RemoveVector(stack.ViewServer());
		}

		#endregion
	}
}
