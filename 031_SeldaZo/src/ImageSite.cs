/*
 * Interprets a glyph's charstring bytes, decoded with the Type 1 charstring number encoding, into
 * calls on an ExtensibleGraphicPath. LoadEditor fetches the bytes from the XmlFileOptions given at
 * construction, resets per-glyph state and runs DeployTextFile. It then scales the path by
 * 1/DeleteDialog and stores the result in a GlyphDefinition. DeployTextFile passes decoded numbers
 * to the ViewInfo stack and sends each operator byte to a handler, which reads its operands and
 * calls path methods with them. Subroutine calls and composite glyphs re-enter DeployTextFile with
 * the same stacks, path and subroutine set, and the flex-recording fields carry state between
 * handlers within one glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace SeldaZo
{
	class ImageSite
	{
		/// <summary>
		/// Indexes of the subroutines being run right now. CleanDeployment adds an index before
		/// running it and removes it afterwards, so a subroutine that reaches itself again is
		/// skipped instead of recursing without end.
		/// </summary>
		Dictionary<int, int> activeSubrs;

		/// <summary>
		/// Nesting depth of IncreaseVector; from 8 upward further nested compositions are refused.
		/// Reset to 0 for each glyph.
		/// </summary>
		int nextLog;

		byte[] versionList;

		/// <summary>
		/// Supplies glyph bytes (ReplaceSolution), subroutine bytes (RegisterPackage),
		/// composite-part bytes (NavigateMenuItem) and the DeleteDialog divisor used to scale the
		/// finished path.
		/// </summary>
		XmlFileOptions lockAvailable;

		/// <summary>
		/// 64 slots, written by ReplaceAssistant and read by ConnectOutline; both ignore indexes
		/// outside 0..63.
		/// </summary>
		double[] lockInstance;

		/// <summary>
		/// Set by AttachIcon selector 1 and cleared by selector 0. While it is set, the three move
		/// handlers record their deltas in outputLength instead of calling the path.
		/// </summary>
		bool rootValues;

		/// <summary>
		/// Seven points recorded while rootValues is set. AttachIcon selector 0 turns them into two
		/// six-value segments, and only when exactly seven were counted.
		/// </summary>
		PdfPoint[] outputLength;

		/// <summary>
		/// Slot in outputLength for the next recorded point. AttachIcon selectors 0 and 1 reset it
		/// and selector 2 advances it; writes outside 0..6 are dropped.
		/// </summary>
		int wrapperMap;

		internal ImageSite(XmlFileOptions font)
		{
			this.lockAvailable=font;

			this.versionList = new byte[128/4];
			this.lockInstance = new double[256/4];
			this.outputLength = new PdfPoint[7];
			this.activeSubrs=new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns an empty GlyphDefinition for indexes of 256 or more, or when no bytes are found.
		/// Otherwise it interprets the bytes and adds the scaled path result. Example: with
		/// DeleteDialog 1000 the matrix is (0.001,0,0,0.001,0,0), so a coordinate of 500 ends up as
		/// 0.5.
		/// </summary>
		internal GlyphDefinition LoadEditor(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			if (glyphIndex >= 256) return glyph;

			byte[] charString = lockAvailable.ReplaceSolution(glyphIndex);

			if (charString != null)
			{
				// Resetting here keeps a previous glyph's subroutine set, composition depth and
				// recorded points from leaking into this glyph.
				activeSubrs.Clear();
				this.nextLog = 0;
				this.rootValues = false;
				this.wrapperMap = 0;

				path.ShowConnection();

				// psStack is kept apart from the operand stack: AttachIcon pushes values onto it
				// and SearchConfig moves them back.
				ViewInfo operandStack = new ViewInfo();
			
				ViewInfo psStack = new ViewInfo();
			
				// Starts at level 0. Passing activeSubrs down lets the recursion guard cover every
				// nested subroutine call.
				DeployTextFile(charString, 0, operandStack, psStack, path, activeSubrs);

				var scale = new PdfMatrix(1d/lockAvailable.DeleteDialog, 0, 0, 1d/lockAvailable.DeleteDialog, 0, 0);

				path.LoadEditor(scale);

				glyph.CopyFunction.Add(path.RemoveRegistry());
			}

			return glyph;
		}


		/// <summary>
		/// Walks the bytes once, left to right. Bytes 32–246, the 247–254 pairs, and the 255 and 28
		/// forms become numbers passed to TestCondition. Every other byte is an operator, and byte
		/// 12 introduces a two-byte operator. When a multi-byte number is cut off by the end of the
		/// array, the stack's DeployTextFile is called and decoding of that number stops. Operator
		/// bytes with no case are ignored.
		/// </summary>
		void DeployTextFile(byte[] code, int level, ViewInfo stack, ViewInfo psStack, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
		{
			bool isFirst = true;

			int op = 0;

			double value = 0;

			for (int i = 0; i < code.Length; i++)
			{
				op = code[i];

				if (op >= 32 && op <= 246)
				{
					// Single-byte number: 139 gives 0, 32 gives -107 and 246 gives 107.
					value = op - 139;
					stack.TestCondition(value);
				}
				else if (op >= 247 && op <= 250)
				{
					if (i + 1 < code.Length)
					{
						int next = code[i + 1];
						// Positive two-byte form covering 108..1131. Example: op 247 with next 0
						// gives 108; op 250 with next 255 gives 3*256+255+108 = 1131.
						value = (op - 247) * 256 + next + 108;
						stack.TestCondition(value);
						i++;
					}
					else
					{
						stack.DeployTextFile();
						return;
					}
				}
				else if (op >= 251 && op <= 254)
				{
					if (i + 1 < code.Length)
					{
						int next = code[i + 1];
						// Negative mirror of the form above: op 251 with next 0 gives -108; op 254
						// with next 255 gives -1131.
						value = -(op - 251) * 256 - next - 108;
						stack.TestCondition(value);
						i++;
					}
					else
					{
						stack.DeployTextFile();
						return;
					}
				}
				else
				{
					switch (op)
					{
						case 255:

							if (i + 4 < code.Length)
							{
								// The four following bytes form a big-endian 32-bit value. A top
								// byte of 128 or more wraps it negative through int shifting, so
								// FF FF FF FE gives -2.
								value = (code[i + 1] << 24) + 
								(code[i + 2] << 16) + (code[i + 3] << 8) + 
								code[i + 4];
							}
							else
							{
								stack.DeployTextFile();
								break;
							}

							stack.TestCondition(value);
							// Skips the four consumed bytes; the loop's own increment then steps
							// past the 255.
							i += 4;

							break;

						case 28:

							if (i + 2 < code.Length)
							{
								// The two following bytes form a signed 16-bit value: 0x01 0x00
								// gives 256 and 0x80 0x00 gives -32768.
								value = (short)((code[i + 1] << 8) + code[i + 2]);
								stack.TestCondition(value);
								i += 2;
							}
							else
							{
								stack.DeployTextFile();
							}
							break;

						case 1:

							// Operators 1 and 18 share InsertPartition, which reads two values and
							// makes no path call.
							InsertPartition(stack);
							break;


						case 3:

							ReplacePlugin(stack);
							break;

						case 4:

							AllocateBitmap(stack, path, ref isFirst);
							break;

						case 5:

							TestVector(stack, path);
							break;

						case 6:

							ResolveTemplate(stack, path);
							break;

						case 7:

							EditStore(stack, path);
							break;

						case 8:

							CloneStore(stack, path);
							break;

						case 9:

							CheckFile(stack, path);
							break;

						case 10:

							// Runs the subroutine whose index is taken from the stack, at the same
							// level and with the same stacks.
							CleanDeployment(level, stack, psStack, path, subrs);
							break;

						case 11:

							RemoveStore();
							break;

						case 12:

							// The second byte selects the handler. The i++ below consumes it even
							// when no case matches.
							if (i + 1 < code.Length)
							{
								switch (code[i + 1])
								{
									case 1:
										ShowConnection(stack);
										break;

									case 2:
										CopyNetwork(stack);
										break;

									case 6:
										// Builds this glyph out of two other glyphs' charstrings;
										// see IncreaseVector.
										IncreaseVector(stack, psStack, path, subrs);
										break;

									case 7:
										SaveSolution(stack, path);
										break;

									case 12:
										DeployDrive(stack);
										break;

									case 16:
										AttachIcon(stack, psStack, path);
										break;

									case 17:
										SearchConfig(stack, psStack);
										break;

									case 33:
										SortStub(stack, path);
										break;
								}

								i++;
							}
							else
							{
								stack.DeployTextFile();
							}

							break;

						case 13:

							ChangePage(stack, path);
							break;

						case 14:

							InsertStub(stack, path);
							break;

						case 18:

							InsertPartition(stack);
							break;

						case 21:

							OpenXmlFile(stack, path, ref isFirst);
							break;

						case 22:

							LoadXmlFile(stack, path, ref isFirst);
							break;


						case 30:

							AttachNode(stack, path);
							break;

						case 31:

							OpenMenuItem(stack, path);
							break;

					}
				}
			}

		}

		/// <summary>
		/// Takes two values and calls the stack's DeployTextFile, the same closing step most
		/// handlers use after reading their operands.
		/// </summary>
		void InsertPartition(ViewInfo stack)
		{
			stack.PublishConnection();
			stack.PublishConnection();

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes six values and makes no path call.
		/// </summary>
		void CopyNetwork(ViewInfo stack)
		{
			double first = stack.PublishConnection();
			stack.PublishConnection();
			stack.PublishConnection();
			double fourth = stack.PublishConnection();
			double fifth = stack.PublishConnection();
			double sixth = stack.PublishConnection();

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes two values without using them. SortMenuItem and ShowOptions call it when ViewIcon
		/// is above 0.
		/// </summary>
		void ReplacePlugin(ViewInfo stack)
		{
			stack.PublishConnection();
			double position = stack.PublishConnection();

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes six values and makes no path call.
		/// </summary>
		void ShowConnection(ViewInfo stack)
		{
			double first = stack.PublishConnection();
			stack.PublishConnection();
			double third = stack.PublishConnection();
			double fourth = stack.PublishConnection();
			double fifth = stack.PublishConnection();
			double sixth = stack.PublishConnection();

			stack.DeployTextFile();
		}

		/// <summary>
		/// Returns how many bytes hold hintCount bits at 8 per byte: 0 gives 0, 1 to 8 give 1, and
		/// 9 gives 2.
		/// </summary>
		int SortMenuItem(ViewInfo stack, ref int hintCount, ref bool isFirst)
		{
			int v = 0;

			if (stack.ViewIcon > 0)
			{
				ReplacePlugin(stack);
			}

			if (hintCount > 0)
			{
				v = (hintCount - 1)/8 + 1;
			}

			stack.DeployTextFile();

			return v;
		}

		/// <summary>
		/// Same computation as SortMenuItem: (hintCount-1)/8+1 for positive counts, otherwise 0.
		/// </summary>
		int ShowOptions(ViewInfo stack, ref int hintCount, ref bool isFirst)
		{
			int v = 0;

			if (stack.ViewIcon > 0)
			{
				ReplacePlugin(stack);
			}

			if (hintCount > 0)
			{
				v = (hintCount - 1)/8 + 1;
			}

			stack.DeployTextFile();

			return v;
		}

		/// <summary>
		/// Takes two values and makes no path call.
		/// </summary>
		void SortStub(ViewInfo stack, ExtensibleGraphicPath path)
		{
			stack.PublishConnection();

			double x = stack.PublishConnection();

			stack.DeployTextFile();
		}

		/// <summary>
		/// Of the two values taken, only the second goes to path.ChangePage, as x with y 0.
		/// </summary>
		void ChangePage(ViewInfo stack, ExtensibleGraphicPath path)
		{
			stack.PublishConnection();

			double sideBearing = stack.PublishConnection();

			path.ChangePage(sideBearing, 0);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Of four values, the first two taken are dropped. The third taken becomes y and the
		/// fourth x, so values taken later fill earlier arguments.
		/// </summary>
		void SaveSolution(ViewInfo stack, ExtensibleGraphicPath path)
		{
			stack.PublishConnection();

			stack.PublishConnection();

			double sideBearingY = stack.PublishConnection();

			double sideBearingX = stack.PublishConnection();

			path.ChangePage(sideBearingX, sideBearingY);

			stack.DeployTextFile();
		}

		/// <summary>
		/// The first value taken is dy and the second dx. While rootValues is set, the pair is
		/// stored at slot wrapperMap rather than sent to the path.
		/// </summary>
		void OpenXmlFile(ViewInfo stack, ExtensibleGraphicPath path, ref bool isFirst)
		{
			double dy = stack.PublishConnection();

			double dx = stack.PublishConnection();

			// The else below has no braces, so it covers only path.LoadXmlFile; the stack call
			// after it runs in both branches.
			if (rootValues && wrapperMap >= 0 && wrapperMap < 7)
			{
				outputLength[wrapperMap] = new PdfPoint();

				outputLength[wrapperMap].X = dx;
				outputLength[wrapperMap].Y = dy;
			}

			else

			path.LoadXmlFile(dx, dy);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Horizontal-only form of OpenXmlFile with dy fixed at 0. The recorded X passes through
		/// float, so it keeps only single precision.
		/// </summary>
		void LoadXmlFile(ViewInfo stack, ExtensibleGraphicPath path, ref bool isFirst)
		{
			double dx = stack.PublishConnection();

			if (rootValues)
			{
				if (wrapperMap >= 0 && wrapperMap < 7)
				{
					outputLength[wrapperMap] = new PdfPoint();

					outputLength[wrapperMap].X = (float)dx;
					outputLength[wrapperMap].Y = 0;
				}
			}

			else

			path.LoadXmlFile(dx, 0);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Vertical-only form of OpenXmlFile with dx fixed at 0.
		/// </summary>
		void AllocateBitmap(ViewInfo stack, ExtensibleGraphicPath path, ref bool isFirst)
		{
			double dy = stack.PublishConnection();

			if (rootValues)
			{
				if (wrapperMap >= 0 && wrapperMap < 7)
				{
					outputLength[wrapperMap] = new PdfPoint();

					outputLength[wrapperMap].X = 0;
					outputLength[wrapperMap].Y = dy;
				}
			}

			else

			path.LoadXmlFile(0, dy);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes dy first, then dx, and passes them as (dx, dy).
		/// </summary>
		void TestVector(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dy = stack.PublishConnection(), 
				dx = stack.PublishConnection();

			path.TestVector(dx, dy);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Horizontal-only form of TestVector with dy 0.
		/// </summary>
		void ResolveTemplate(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx = stack.PublishConnection();

			path.TestVector(dx, 0);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Vertical-only form of TestVector with dx 0.
		/// </summary>
		void EditStore(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dy = stack.PublishConnection();

			path.TestVector(0, dy);
		}

		/// <summary>
		/// Takes six values in reverse, dy3 first and dx1 last, and passes them to
		/// path.ChangeActivity in forward order.
		/// </summary>
		void CloneStore(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.PublishConnection();

			double dx3 = stack.PublishConnection();

			double dy2 = stack.PublishConnection();

			double dx2 = stack.PublishConnection();

			double dy1 = stack.PublishConnection();

			double dx1 = stack.PublishConnection();

			path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Reads through LoadEditor rather than PublishConnection, in forward order. It makes
		/// six-value segments while 8 or more values remain, then one final pair for
		/// path.TestVector. Example: 14 values give two segments (14→8→2) and then the pair.
		/// </summary>
		void ChangeActivity(ViewInfo stack, ExtensibleGraphicPath path)
		{
			while (stack.ViewIcon >= 8)
			{
				double dx1 = stack.LoadEditor();
				double dy1 = stack.LoadEditor();
				double dx2 = stack.LoadEditor();
				double dy2 = stack.LoadEditor();
				double dx3 = stack.LoadEditor();
				double dy3 = stack.LoadEditor();

				path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			{
				double dx = stack.LoadEditor();
				double dy = stack.LoadEditor();

				path.TestVector(dx, dy);
			}

			stack.DeployTextFile();
		}

		/// <summary>
		/// Mirror of ChangeActivity: it makes pairs while 8 or more values remain, then one
		/// six-value segment. Example: 10 values give pairs at 10 and 8, and the six remaining form
		/// the segment.
		/// </summary>
		void BuildProject(ViewInfo stack, ExtensibleGraphicPath path)
		{
			while (stack.ViewIcon >= 8)
			{
				double dx = stack.LoadEditor();
				double dy = stack.LoadEditor();

				path.TestVector(dx, dy);
			}

			{
				double dx1 = stack.LoadEditor();
				double dy1 = stack.LoadEditor();
				double dx2 = stack.LoadEditor();
				double dy2 = stack.LoadEditor();
				double dx3 = stack.LoadEditor();
				double dy3 = stack.LoadEditor();

				path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			stack.DeployTextFile();
		}

		/// <summary>
		/// An odd count supplies a leading dx1 for the first segment only. Each following group of
		/// four fills dy1, dx2, dy2 and dy3, with dx3 fixed at 0. Example: 5 values give one
		/// leading value and one group.
		/// </summary>
		void RemoveRegistry(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0;

			if (stack.ViewIcon%2 == 1) dx1 = stack.LoadEditor();

			while (stack.ViewIcon >= 8/2)
			{
				double dy1 = stack.LoadEditor();
				double dx2 = stack.LoadEditor();
				double dy2 = stack.LoadEditor();

				double dy3 = stack.LoadEditor();

				path.ChangeActivity(dx1, dy1, dx2, dy2, 0, dy3);

				dx1 = 0;
			}

			stack.DeployTextFile();
		}

		/// <summary>
		/// Mirror of RemoveRegistry: an optional leading dy1, then groups of dx1, dx2, dy2 and dx3
		/// with dy3 fixed at 0.
		/// </summary>
		void PublishAssembly(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0;

			if (stack.ViewIcon%2 == 1) dy1 = stack.LoadEditor();

			while (stack.ViewIcon >= 8/2)
			{
				double dx1 = stack.LoadEditor();
				double dx2 = stack.LoadEditor();
				double dy2 = stack.LoadEditor();
				double dx3 = stack.LoadEditor();

				path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0;
			}

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes four values in reverse, dx3 first; dx1 and dy3 are 0.
		/// </summary>
		void AttachNode(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx3 = stack.PublishConnection();
			double dy2 = stack.PublishConnection();
			double dx2 = stack.PublishConnection();
			double dy1 = stack.PublishConnection();

			path.ChangeActivity(0, dy1, dx2, dy2, dx3, 0);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes four values in reverse, dy3 first; dy1 and dx3 are 0.
		/// </summary>
		void OpenMenuItem(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dy3 = stack.PublishConnection();
			double dy2 = stack.PublishConnection();
			double dx2 = stack.PublishConnection();

			double dx1 = stack.PublishConnection();

			path.ChangeActivity(dx1, 0, dx2, dy2, 0, dy3);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Reads twelve values forward as two consecutive six-value segments.
		/// </summary>
		void UncheckTeltanex(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.LoadEditor();
			double dy1 = stack.LoadEditor();
			double dx2 = stack.LoadEditor();
			double dy2 = stack.LoadEditor();
			double dx3 = stack.LoadEditor();
			double dy3 = stack.LoadEditor();

			path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = stack.LoadEditor();
			dy1 = stack.LoadEditor();
			dx2 = stack.LoadEditor();
			dy2 = stack.LoadEditor();
			dx3 = stack.LoadEditor();
			dy3 = stack.LoadEditor();

			path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Seven values make two segments. Only the middle point of the first carries a y value,
		/// and every other y is 0.
		/// </summary>
		void CloneNetwork(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.LoadEditor();
			double dx2 = stack.LoadEditor();
			double dy2 = stack.LoadEditor();

			double dx3 = stack.LoadEditor();
			double dx4 = stack.LoadEditor();
			double dx5 = stack.LoadEditor();

			double dx6 = stack.LoadEditor();

			path.ChangeActivity(dx1, 0, dx2, dy2, dx3, 0);

			path.ChangeActivity(dx4, 0, dx5, 0, dx6, 0);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Takes eleven values: five full pairs, then one last value. The last value's axis is
		/// chosen by comparing the absolute sums of the five dx and the five dy values. Example: a
		/// dx sum of 30 and a dy sum of -10 make it dx6; equal sums make it dy6.
		/// </summary>
		void PrintDeployment(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.LoadEditor();
			double dy1 = stack.LoadEditor();
			double dx2 = stack.LoadEditor();
			double dy2 = stack.LoadEditor();
			double dx3 = stack.LoadEditor();
			double dy3 = stack.LoadEditor();
			double dx4 = stack.LoadEditor();
			double dy4 = stack.LoadEditor();
			double dx5 = stack.LoadEditor();
			double dy5 = stack.LoadEditor();

			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;

			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

			double last = stack.LoadEditor();

			double dx6 = 0;
			double dy6 = 0;

			if (Math.Abs(sumX) > Math.Abs(sumY)) dx6 = last;
			else dy6 = last;

			path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);
			path.ChangeActivity(dx4, dy4, dx5, dy5, dx6, dy6);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Nine values make two segments; dy3, dy4 and dy6 are 0.
		/// </summary>
		void ExitReference(ViewInfo stack, ExtensibleGraphicPath path)
		{
			double dx1 = stack.LoadEditor();
			double dy1 = stack.LoadEditor();
			double dx2 = stack.LoadEditor();
			double dy2 = stack.LoadEditor();
			double dx3 = stack.LoadEditor();
			double dx4 = stack.LoadEditor();
			double dx5 = stack.LoadEditor();
			double dy5 = stack.LoadEditor();
			double dx6 = stack.LoadEditor();

			path.ChangeActivity(dx1, dy1, dx2, dy2, dx3, 0);
			path.ChangeActivity(dx4, 0, dx5, dy5, dx6, 0);

			stack.DeployTextFile();
		}

		/// <summary>
		/// Calls path.FindStub without reading any values; operator 14 does the same through
		/// InsertStub.
		/// </summary>
		void CheckFile(ViewInfo stack, ExtensibleGraphicPath path)
		{
			path.FindStub();
		}

		void InsertStub(ViewInfo stack, ExtensibleGraphicPath path)
		{
			path.FindStub();
		}


		/// <summary>
		/// nextLog counts nesting, and from 8 upward the call returns at once. The base charstring
		/// runs first, then path.SaveSolution with the offsets, then the accent charstring, all at
		/// level 0. If either part is missing, nothing is drawn.
		/// </summary>
		void IncreaseVector(ViewInfo stack, ViewInfo psStack, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
		{
			nextLog++;

			if (nextLog >= 8) return;

			byte[] accentCode, baseCode;

			double offsetX, offsetY;

			ListPackage(stack, out accentCode, out baseCode, out offsetX, out offsetY);

			if (accentCode != null && baseCode != null)
			{
				DeployTextFile(baseCode, 0, stack, psStack, path, subrs);

				path.SaveSolution(offsetX, offsetY);

				DeployTextFile(accentCode, 0, stack, psStack, path, subrs);
			}

			nextLog--;
		}

		/// <summary>
		/// Needs at least four values. Values beyond four are taken and dropped first, and the last
		/// four give offsetX, offsetY, the base index and the accent index. With fewer than four
		/// values, both byte arrays stay null and the offsets stay 0.
		/// </summary>
		void ListPackage(ViewInfo stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
		{
			int accentChar = 0;

			int baseChar = 0;

			offsetX = offsetY = 0;

			accentCode = baseCode = null;

			if (stack.ViewIcon >= 8 / 2)
			{
				while (stack.ViewIcon >= 5)
				{
					double skipped = stack.LoadEditor();
				}

				offsetX = stack.LoadEditor();
				offsetY = stack.LoadEditor();

				baseChar = (int)stack.LoadEditor();
				accentChar = (int)stack.LoadEditor();

				baseCode = lockAvailable.NavigateMenuItem(baseChar);
				accentCode = lockAvailable.NavigateMenuItem(accentChar);
			}
		}

		void RemoveStore()
		{

		}

		/// <summary>
		/// Example: if subroutine 5 calls 5 again, the inner call finds 5 in subrs and returns, so
		/// only one copy runs. The index is removed afterwards, so later calls from elsewhere still
		/// run.
		/// </summary>
		void CleanDeployment(int level, ViewInfo stack, ViewInfo psStack, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
		{
			int index = (int)stack.PublishConnection();

			if (subrs.ContainsKey(index))
			{
				return;
			}
			else
			{
				subrs[index] = index;
			}

			byte[] subrCode = lockAvailable.RegisterPackage(index);

			if (subrCode != null)
			{
				DeployTextFile(subrCode, level, stack, psStack, path, subrs);
			}

			bool removed = subrs.Remove(index);
		}

		/// <summary>
		/// Takes a selector and one more value. Selector 0 takes three more values, emits the
		/// recorded segments, ends recording and pushes y and x onto psStack. Selector 1 starts
		/// recording at slot 0, 2 advances the slot, and 3 pushes 3 onto psStack. Other selectors
		/// do nothing further.
		/// </summary>
		void AttachIcon(ViewInfo stack, ViewInfo psStack, ExtensibleGraphicPath path)
		{
			int otherSubr = (int)stack.PublishConnection();
			stack.PublishConnection();

			switch (otherSubr)
			{
				case 0:

					int y, x;

					y = (int)stack.PublishConnection();
					x = (int)stack.PublishConnection();

					double flexHeight = stack.PublishConnection();

					if (wrapperMap == 7)
					{
						// Slot 0 is added only to slot 1, and slots 2 to 6 pass through unchanged.
						// Example: start (10,0) and slot 1 (5,2) give a first point of (15,2).
						double startX = outputLength[0].X;
						double startY = outputLength[0].Y;
						double x1 = startX + outputLength[1].X;
						double y1 = startY + outputLength[1].Y;
						double x2 = outputLength[2].X;
						double y2 = outputLength[2].Y;
						double x3 = outputLength[3].X;
						double y3 = outputLength[3].Y;

						path.ChangeActivity(x1, y1, x2, y2, x3, y3);

						x1 = outputLength[4].X;
						y1 = outputLength[4].Y;
						x2 = outputLength[5].X;
						y2 = outputLength[5].Y;
						x3 = outputLength[6].X;
						y3 = outputLength[6].Y;

						path.ChangeActivity(x1, y1, x2, y2, x3, y3);
					}

					rootValues = false;
					wrapperMap = 0;

					// Pushes y before x; SearchConfig later returns them one per call.
					psStack.TestCondition(y);
					psStack.TestCondition(x);

					break;

				case 1:

					rootValues = true;
					wrapperMap = 0;

					break;

				case 2:

					wrapperMap++;

					break;

				case 3:

					psStack.TestCondition(3);

					break;
			}
		}

		/// <summary>
		/// Moves one value from psStack to the operand stack, or pushes 0 when psStack is empty.
		/// </summary>
		void SearchConfig(ViewInfo stack, ViewInfo psStack)
		{
			if (psStack.ViewIcon > 0)
			{
				double value = psStack.PublishConnection();

				stack.TestCondition(value);
			}

			else stack.TestCondition(0);
		}

		/// <summary>
		/// Pushes 1 only when both values are nonzero, otherwise 0.
		/// </summary>
		void SortTextFile(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			if (stack.PublishConnection() != 0 && first != 0) stack.TestCondition(1);

			else stack.TestCondition(0);
		}

		/// <summary>
		/// Pushes 1 when either value is nonzero, otherwise 0.
		/// </summary>
		void ClearAssembly(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			if (stack.PublishConnection() != 0 || first != 0) stack.TestCondition(1);

			else stack.TestCondition(0);
		}

		/// <summary>
		/// Pushes 1 for a zero value and 0 for any other.
		/// </summary>
		void ToggleDialog(ViewInfo stack)
		{
			if (stack.PublishConnection() != 0) stack.TestCondition(0);

			else stack.TestCondition(1);
		}

		/// <summary>
		/// Pushes 1 when the two values are equal, otherwise 0.
		/// </summary>
		void AddStream(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			if (stack.PublishConnection() == first) stack.TestCondition(1);

			else stack.TestCondition(0);
		}

		/// <summary>
		/// Takes limit, value, second and first in that order, then pushes first when value &lt;=
		/// limit and second otherwise. Example: limit 5 and value 3 push first.
		/// </summary>
		void InsertComponent(ViewInfo stack)
		{
			double limit = stack.PublishConnection();

			double value = stack.PublishConnection(), second = stack.PublishConnection(), first = stack.PublishConnection();

			if (value <= limit) stack.TestCondition(first);

			else stack.TestCondition(second);
		}

		void ReplaceAssistant(ViewInfo stack)
		{
			int index = (int)stack.PublishConnection();

			double value = stack.PublishConnection();

			if (index >= 0 && index < lockInstance.Length)
			{
				lockInstance[index] = value;
			}
		}

		void ConnectOutline(ViewInfo stack)
		{
			int index = (int)stack.PublishConnection();

			// Pushes nothing when the index is out of range.
			if (index >= 0 && index < lockInstance.Length) stack.TestCondition(lockInstance[index]);
		}

		void ExtractConnection(ViewInfo stack)
		{
			double value = stack.PublishConnection();

			stack.TestCondition(Math.Abs(value));
		}

		void FormatTextFile(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			double second = stack.PublishConnection();

			stack.TestCondition(second + first);
		}

		/// <summary>
		/// Subtracts the first value taken from the second.
		/// </summary>
		void DisconnectProject(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			double second = stack.PublishConnection();

			stack.TestCondition(second - first);
		}

		/// <summary>
		/// Divides the second value taken by the first. A zero divisor pushes 0 instead. Example:
		/// dividend 10 and divisor 4 push 2.5.
		/// </summary>
		void DeployDrive(ViewInfo stack)
		{
			double divisor = stack.PublishConnection();

			double dividend = stack.PublishConnection();

			if (Math.Abs(divisor) <= 0) stack.TestCondition(0);

			else stack.TestCondition(dividend/divisor);
		}

		void GenerateAspect(ViewInfo stack)
		{
			double value = stack.PublishConnection();

			stack.TestCondition(-value);
		}

		/// <summary>
		/// NextDouble can return 0, which is replaced by 1; after the float cast the pushed value
		/// lies in (0,1].
		/// </summary>
		void FormatDatabase(ViewInfo stack)
		{
			double value = (float)(new Random()).NextDouble();

			if (Math.Abs(value) <= 0) value = 1;

			stack.TestCondition(value);
		}

		void TestNode(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			double second = stack.PublishConnection();

			stack.TestCondition(second * first);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before the square root, and the result is rounded to
		/// float precision.
		/// </summary>
		void PublishProject(ViewInfo stack)
		{
			double value = stack.PublishConnection();

			if (value < 0) value = 0;

			stack.TestCondition((float)Math.Sqrt(value));
		}

		void RemoveAction(ViewInfo stack)
		{
			double value = stack.PublishConnection();
		}

		/// <summary>
		/// Takes two values and pushes them back in the order they were taken.
		/// </summary>
		void DisposeResource(ViewInfo stack)
		{
			double first = stack.PublishConnection();

			double second = stack.PublishConnection();

			stack.TestCondition(first);
			stack.TestCondition(second);
		}

		/// <summary>
		/// Pushes a copy of stack[ViewIcon - index - 1]; an index outside 0..ViewIcon-1 falls back
		/// to 0. Example: with ViewIcon 5 and index 2, it copies stack[2].
		/// </summary>
		void ExtractDevice(ViewInfo stack)
		{
			int index = (int)stack.PublishConnection();

			if (index < 0 || index >= stack.ViewIcon) index = 0;

			stack.TestCondition(stack[stack.ViewIcon - index - 1]);
		}

		/// <summary>
		/// Passes count and shift to the stack's CopyNetwork only when count is positive.
		/// </summary>
		void EditPage(ViewInfo stack)
		{
			int shift = (int)stack.PublishConnection(),

			count = (int)stack.PublishConnection();

			if (count > 0) stack.CopyNetwork(count, shift);
		}

		void HidePage(ViewInfo stack)
		{
			stack.TestCondition(stack.FindStub());
		}

	}
}
