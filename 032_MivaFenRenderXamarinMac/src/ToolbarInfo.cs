/*
 * Turns one glyph's byte-coded outline program, fetched by code from the font source held in
 * keywordsLength, into path operations on an ExtensibleGraphicPath, and returns them as a
 * GlyphDefinition. UnregisterOptions resets the per-glyph state, runs RemoveActivity over the
 * bytes, then scales the path by 1/UnregisterAssistant. RemoveActivity decodes operand bytes onto
 * one ViewEventArgs stack and sends each operator byte to a small handler that takes its operands
 * and draws, hints or computes. The callsubr and seac operators re-enter RemoveActivity with the
 * same stacks and path, so subroutine and component output lands in one outline. The instance
 * fields hold the recursion guard, the seac depth, the points gathered between callothersubr calls
 * and a 64-slot value store, so one instance must not interpret two glyphs at once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Interpreter for one font's glyph programs; holds mutable state between operators, so calls
	/// for different glyphs must not overlap.
	/// </summary>
	internal class ToolbarInfo
	{
		/// <summary>
		/// Subroutine indices being run right now; ProcessSymbol adds an index before running it
		/// and removes it after, so a subroutine that reaches itself again is skipped instead of
		/// recursing without end.
		/// </summary>
		private readonly Dictionary<int, int> activeContainer;
		/// <summary>
		/// Nesting depth of the seac operator; AttachPlugin raises it on entry, lowers it on exit
		/// and draws nothing once it reaches 8.
		/// </summary>
		private int versionToken;
		private readonly byte[] activeWrapper;
		/// <summary>
		/// Font source: ToggleCommand gives a glyph's program by code, CleanDevice a subroutine by
		/// index, UpdateServer a seac component, and UnregisterAssistant the scale divisor.
		/// </summary>
		private readonly PackageEventArgs keywordsLength;
		/// <summary>
		/// Value store written by UnregisterSelection and read by SaveDrive; indices outside 0..63
		/// are ignored by both.
		/// </summary>
		private readonly double[] colorHandle;
		/// <summary>
		/// Set by callothersubr 1 and cleared by callothersubr 0; while set, the three moveto
		/// handlers record points in childTimer instead of moving the path.
		/// </summary>
		private bool currentContainer;
		/// <summary>
		/// Seven points gathered while currentContainer is set; callothersubr 0 turns them into two
		/// curves.
		/// </summary>
		private readonly PdfPoint[] childTimer;
		/// <summary>
		/// Slot in childTimer for the next recorded point; callothersubr 2 advances it, and points
		/// are stored only while it is 0..6.
		/// </summary>
		private int firstLock;

		internal ToolbarInfo(PackageEventArgs activeContainer)
		{
			keywordsLength = activeContainer;

			activeWrapper = new byte[32];

			colorHandle = new double[64];

			childTimer = new PdfPoint[7];

			this.activeContainer = new Dictionary<int, int>();
		}

		/// <summary>
		/// Builds the definition for one glyph code; codes of 256 or more, and codes the source has
		/// no program for, give an empty definition.
		/// </summary>
		internal GlyphDefinition UnregisterOptions(int activeContainer, ExtensibleGraphicPath versionToken)
		{
			GlyphDefinition description = new GlyphDefinition();

			if (activeContainer >= 256)
			{
				return description;
			}

			byte[] charProc = keywordsLength.ToggleCommand(activeContainer);

			if (charProc == null)
			{
				return description;
			}

			// State from the previous glyph is cleared before the path is rebuilt, so leftover
			// guard entries, seac depth or gathered points cannot affect this glyph.
			this.activeContainer.Clear();
			this.versionToken = 0;
			currentContainer = false;
			firstLock = 0;

			versionToken.RebuildDatabase();

			// The first stack carries operands between operators; the second holds values that
			// callothersubr leaves for the pop operator (escape 17).
			ViewEventArgs controlStack = new ViewEventArgs();
			ViewEventArgs stack = new ViewEventArgs();

			// Passes the field dictionary itself, so every nested subroutine call shares one
			// recursion guard.
			RemoveActivity(charProc, 0, controlStack, stack, versionToken, this.activeContainer);

			// Uniform scale by 1/UnregisterAssistant on both axes: with 1000 a coordinate of 500
			// becomes 0.5.
			PdfMatrix dim = new PdfMatrix(1.0 / keywordsLength.UnregisterAssistant, 0, 0, 1.0 / keywordsLength.UnregisterAssistant, 0, 0);

			versionToken.UnregisterOptions(dim);

			description.HideMenu.Add(versionToken.RemoveCondition());

			return description;
		}

		/// <summary>
		/// Walks the bytes once: bytes 32..255 encode numbers that are pushed on activeWrapper, and
		/// bytes 0..31 are operators whose handlers take their operands from it. The int parameter
		/// is only passed on to callsubr, and the loop always starts at byte 0.
		/// </summary>
		private void RemoveActivity(byte[] activeContainer, int versionToken, ViewEventArgs activeWrapper,
			ViewEventArgs keywordsLength, ExtensibleGraphicPath colorHandle, Dictionary<int, int> currentContainer)
		{
			bool b = true;
			int cmd = 0;
			double d = 0.0;

			for (int i = 0; i < activeContainer.Length; i++)
			{
				cmd = activeContainer[i];

				// One-byte number: value − 139, so 139 gives 0, 32 gives −107 and 246 gives 107.
				if (cmd >= 32 && cmd <= 246)
				{
					d = cmd - 139;
					activeWrapper.UnregisterLine(d);
				}
				else if (cmd >= 247 && cmd <= 250)
				{
					// Two-byte positive number: (cmd − 247) × 256 + next + 108, so 247,0 gives 108
					// and 250,255 gives 1131. A lead byte with no following byte clears the stack
					// and ends this program.
					if ((i + 1) < activeContainer.Length)
					{
						int b1 = activeContainer[i + 1];

						d = (cmd - 247) * 256 + b1 + 108;
						activeWrapper.UnregisterLine(d);
						i++;
					}
					else
					{
						activeWrapper.RemoveActivity();
						return;
					}
				}
				else if (cmd >= 251 && cmd <= 254)
				{
					// Two-byte negative number mirroring the case above: 251,0 gives −108 and
					// 254,255 gives −1131.
					if ((i + 1) < activeContainer.Length)
					{
						int b2 = activeContainer[i + 1];

						d = -(cmd - 251) * 256 - b2 - 108;
						activeWrapper.UnregisterLine(d);
						i++;
					}
					else
					{
						activeWrapper.RemoveActivity();
						return;
					}
				}
				else
				{
					// Byte 255 and bytes below 32 come here; the reserved codes do nothing and
					// codes not listed (such as 0) are passed over with no effect.
					switch (cmd)
					{
						case 2: // reserved.
							break;
						case 15: // reserved.
							break;
						case 16: // reserved.
							break;
						case 17: // reserved.
							break;
						case 19: // reserved.
							break;
						case 20: // reserved.
							break;
						case 23: // reserved.
							break;
						case 24: // reserved.
							break;
						case 25: // reserved.
							break;
						case 26: // reserved.
							break;
						case 27: // reserved.
							break;
						case 29: // reserved.
							break;
						case 255: // 32-bit int.
							// Four big-endian bytes follow; the int shifts make the top bit the
							// sign, so FF FF FF FF gives −1 and 00 00 01 00 gives 256. If fewer
							// bytes remain, the stack is cleared, the break leaves only the switch
							// and the loop reads on.
							if ((i + 4) < activeContainer.Length)
							{
								d = (activeContainer[i + 1] << 24) + (activeContainer[i + 2] << 16) + (activeContainer[i + 3] << 8) + (activeContainer[i + 4]);
							}
							else
							{
								activeWrapper.RemoveActivity();
								break;
							}

							activeWrapper.UnregisterLine(d);
							i += 4;
							break;
						case 28: // 16-bit int.
							if ((i + 2) < activeContainer.Length)
							{
								// Two bytes read as a signed 16-bit value through the short cast:
								// FF FE gives −2 and 01 00 gives 256.
								d = (short)((activeContainer[i + 1] << 8) + (activeContainer[i + 2]));
								activeWrapper.UnregisterLine(d);
								i += 2;
							}
							else
							{
								activeWrapper.RemoveActivity();
							}

							break;
						case 1: // hstem
							// hstem and hstemhm share this handler, which only drops the hint
							// operands and draws nothing.
							CloseDockingPane(activeWrapper);
							break;
						case 3: // vstem
							TestLine(activeWrapper);
							break;
						case 4: // vmoveto
							UpdateStore(activeWrapper, colorHandle, ref b);
							break;
						case 5: // rlineto
							UncheckControl(activeWrapper, colorHandle);
							break;
						case 6: // hlineto
							IncreaseBitmap(activeWrapper, colorHandle);
							break;
						case 7: // vlineto
							GenerateTeltanex(activeWrapper, colorHandle);
							break;
						case 8: // rrcurveto
							RebuildActivity(activeWrapper, colorHandle);
							break;
						case 9: // closepath
							ConnectDevice(activeWrapper, colorHandle);
							break;
						case 10: // callsubr
							// Takes the subroutine index from the stack and runs that subroutine
							// on the same stacks and path, so its operands and drawing mix with
							// this program's.
							ProcessSymbol(versionToken, activeWrapper, keywordsLength, colorHandle, currentContainer);
							break;
						case 11: // return
							// return has no effect; a subroutine ends when RemoveActivity runs out
							// of its bytes.
							JoinAssembly();
							break;
						case 12: // escape
							// The byte after 12 picks the operator and is always skipped by the
							// i++, even when it matches no case; a trailing 12 with nothing after
							// it only clears the stack.
							if ((i + 1) < activeContainer.Length)
							{
								switch (activeContainer[i + 1])
								{
									case 1: // vstem3
										RebuildDatabase(activeWrapper);
										break;
									case 2: // hstem3
										AddForm(activeWrapper);
										break;
									case 6: // seac
										AttachPlugin(activeWrapper, keywordsLength, colorHandle, currentContainer);
										break;
									case 7: // sbw
										RebuildIcon(activeWrapper, colorHandle);
										break;
									case 12: // div
										JoinDialog(activeWrapper);
										break;
									case 16: // callothersubr
										DisposeClient(activeWrapper, keywordsLength, colorHandle);
										break;
									case 17: // pop
										FreeSelection(activeWrapper, keywordsLength);
										break;
									case 33: // setcurrentpoint
										RebuildTreeNode(activeWrapper, colorHandle);
										break;
								}

								i++;
							}
							else
							{
								activeWrapper.RemoveActivity();
							}

							break;
						case 13: // hsbw
							CleanFile(activeWrapper, colorHandle);
							break;
						case 14: // endchar
							// endchar closes the current subpath the same way closepath does.
							AllocateSelection(activeWrapper, colorHandle);
							break;
						case 18: // hstemhm
							CloseDockingPane(activeWrapper);
							break;
						case 21: // rmoveto
							ShowReference(activeWrapper, colorHandle, ref b);
							break;
						case 22: // hmoveto
							SortActivator(activeWrapper, colorHandle, ref b);
							break;
						case 30: // vhcurveto
							FindComponent(activeWrapper, colorHandle);
							break;
						case 31: // hvcurveto
							ViewDeployment(activeWrapper, colorHandle);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Drops two hint operands, then clears whatever else is on the stack.
		/// </summary>
		private void CloseDockingPane(ViewEventArgs activeContainer)
		{
			activeContainer.IncreasePartition();
			activeContainer.IncreasePartition();

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// hstem3 takes six operands, draws nothing and clears the stack.
		/// </summary>
		private void AddForm(ViewEventArgs activeContainer)
		{
			double n1 = activeContainer.IncreasePartition();

			double n2 = activeContainer.IncreasePartition();

			activeContainer.IncreasePartition();

			double n3 = activeContainer.IncreasePartition();

			activeContainer.IncreasePartition();

			double n4 = activeContainer.IncreasePartition();

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Takes two hint operands and clears the stack; CloneRegistry and ExtractAssistant also
		/// use it.
		/// </summary>
		private void TestLine(ViewEventArgs activeContainer)
		{
			double n1 = activeContainer.IncreasePartition();

			double n2 = activeContainer.IncreasePartition();

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// vstem3 takes six operands and clears the stack without drawing.
		/// </summary>
		private void RebuildDatabase(ViewEventArgs activeContainer)
		{
			double n0 = activeContainer.IncreasePartition();

			activeContainer.IncreasePartition();

			double n1 = activeContainer.IncreasePartition();

			double n2 = activeContainer.IncreasePartition();

			double n3 = activeContainer.IncreasePartition();

			activeContainer.IncreasePartition();

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Returns the number of bytes needed for versionToken bits, rounding up: 1..8 give 1, 9
		/// gives 2 and 0 gives 0. Hint operands are dropped first and the stack is cleared.
		/// </summary>
		private int CloneRegistry(ViewEventArgs activeContainer, ref int versionToken, ref bool activeWrapper)
		{
			int n = 0;

			if (activeContainer.RemoveLine > 0)
			{
				TestLine(activeContainer);
			}

			if (versionToken > 0)
			{
				n = ((versionToken - 1) >> 3) + 1;
			}

			activeContainer.RemoveActivity();

			return n;
		}

		/// <summary>
		/// Same computation as CloneRegistry: 16 gives 2 and 17 gives 3, after dropping any hint
		/// operands and clearing the stack.
		/// </summary>
		private int ExtractAssistant(ViewEventArgs activeContainer, ref int versionToken, ref bool activeWrapper)
		{
			int n = 0;

			if (activeContainer.RemoveLine > 0)
			{
				TestLine(activeContainer);
			}

			if (versionToken > 0)
			{
				n = ((versionToken - 1) >> 3) + 1;
			}

			activeContainer.RemoveActivity();

			return n;
		}

		/// <summary>
		/// setcurrentpoint takes its two operands and leaves the path as it is.
		/// </summary>
		private void RebuildTreeNode(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double n0 = activeContainer.IncreasePartition();
			double n1 = activeContainer.IncreasePartition();

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// hsbw: the second value taken, c0, is passed with a y of 0 to the path's CleanFile; the
		/// first value taken is dropped.
		/// </summary>
		private void CleanFile(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double c1 = activeContainer.IncreasePartition();
			double c0 = activeContainer.IncreasePartition();

			versionToken.CleanFile(c0, 0);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// sbw takes four values and passes the fourth and third taken, as (n3, n2), to the path's
		/// CleanFile.
		/// </summary>
		private void RebuildIcon(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double n4 = activeContainer.IncreasePartition();
			double n5 = activeContainer.IncreasePartition();
			double n2 = activeContainer.IncreasePartition();
			double n3 = activeContainer.IncreasePartition();

			versionToken.CleanFile(n3, n2);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// rmoveto: the first value taken is used as y and the second as x, whether the point is
		/// recorded for callothersubr or moves the path.
		/// </summary>
		private void ShowReference(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken, ref bool activeWrapper)
		{
			double p0 = activeContainer.IncreasePartition();
			double p1 = activeContainer.IncreasePartition();

			if (currentContainer && (firstLock >= 0) && (firstLock < 7))
			{
				childTimer[firstLock] = new PdfPoint();
				childTimer[firstLock].X = p1;
				childTimer[firstLock].Y = p0;
			}
			else
			{
				versionToken.SortActivator(p1, p0);
			}

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// hmoveto: one value as x with y 0; the recorded X goes through a float cast, so it is
		/// rounded to single precision.
		/// </summary>
		private void SortActivator(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken, ref bool activeWrapper)
		{
			var n = activeContainer.IncreasePartition();

			if (currentContainer && (firstLock >= 0) && (firstLock < 7))
			{
				childTimer[firstLock] = new PdfPoint();
				childTimer[firstLock].X = (float)n;
				childTimer[firstLock].Y = 0;
			}
			else
			{
				versionToken.SortActivator(n, 0);
			}

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// vmoveto: one value as y with x 0, recorded or moved as in ShowReference.
		/// </summary>
		private void UpdateStore(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken, ref bool activeWrapper)
		{
			double n1 = activeContainer.IncreasePartition();

			if (currentContainer && (firstLock >= 0) && (firstLock < 7))
			{
				childTimer[firstLock] = new PdfPoint();
				childTimer[firstLock].X = 0;
				childTimer[firstLock].Y = n1;
			}
			else
			{
				versionToken.SortActivator(0, n1);
			}

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// rlineto: the first value taken is dy and the second dx, so they are swapped back into
		/// (dx, dy) for the path.
		/// </summary>
		private void UncheckControl(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double dya = activeContainer.IncreasePartition();
			double dxa = activeContainer.IncreasePartition();

			versionToken.UncheckControl(dxa, dya);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// hlineto: one value as dx with dy 0.
		/// </summary>
		private void IncreaseBitmap(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double n1 = activeContainer.IncreasePartition();

			versionToken.UncheckControl(n1, 0);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// vlineto: one value as dy with dx 0.
		/// </summary>
		private void GenerateTeltanex(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double n1 = activeContainer.IncreasePartition();

			versionToken.UncheckControl(0, n1);
		}

		/// <summary>
		/// rrcurveto: six values are taken last-first and passed to the path in pushed order, as
		/// three relative points.
		/// </summary>
		private void RebuildActivity(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double dya3 = activeContainer.IncreasePartition();
			double dxa3 = activeContainer.IncreasePartition();
			double dya2 = activeContainer.IncreasePartition();
			double dxa2 = activeContainer.IncreasePartition();
			double dya1 = activeContainer.IncreasePartition();
			double dxa1 = activeContainer.IncreasePartition();

			versionToken.SaveActivator(dxa1, dya1, dxa2, dya2, dxa3, dya3);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// While at least 8 values are left, takes six for a curve, then two for a final line: 8
		/// values give one curve and a line, 14 give two curves and a line.
		/// </summary>
		private void SaveActivator(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			while (activeContainer.RemoveLine >= 8)
			{
				double dxa1 = activeContainer.UnregisterOptions();
				double dya1 = activeContainer.UnregisterOptions();
				double dxa2 = activeContainer.UnregisterOptions();
				double dya2 = activeContainer.UnregisterOptions();
				double dxa3 = activeContainer.UnregisterOptions();
				double dya3 = activeContainer.UnregisterOptions();

				versionToken.SaveActivator(dxa1, dya1, dxa2, dya2, dxa3, dya3);
			}

			double dxa = activeContainer.UnregisterOptions();
			double dya = activeContainer.UnregisterOptions();

			versionToken.UncheckControl(dxa, dya);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// While at least 8 values are left, takes two for a line, then six for a final curve: 10
		/// values give two lines and one curve.
		/// </summary>
		private void ProcessControl(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			while (activeContainer.RemoveLine >= 8)
			{
				double dxa = activeContainer.UnregisterOptions();
				double dya = activeContainer.UnregisterOptions();

				versionToken.UncheckControl(dxa, dya);
			}

			double dxa1 = activeContainer.UnregisterOptions();
			double dya1 = activeContainer.UnregisterOptions();
			double dxa2 = activeContainer.UnregisterOptions();
			double dya2 = activeContainer.UnregisterOptions();
			double dxa3 = activeContainer.UnregisterOptions();
			double dya3 = activeContainer.UnregisterOptions();

			versionToken.SaveActivator(dxa1, dya1, dxa2, dya2, dxa3, dya3);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// An odd count takes a leading value that becomes the first curve's opening dx; each
		/// further group of four makes one curve, with the leading value zeroed after the first, so
		/// 5 values give one curve starting with that extra dx.
		/// </summary>
		private void RemoveCondition(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double c = 0;

			if (activeContainer.RemoveLine % 2 == 1)
			{
				c = activeContainer.UnregisterOptions();
			}

			while (activeContainer.RemoveLine >= 4)
			{
				double a = c;
				double b = activeContainer.UnregisterOptions();
				double c1 = activeContainer.UnregisterOptions();
				double a1 = activeContainer.UnregisterOptions();
				double b1 = activeContainer.UnregisterOptions();

				versionToken.SaveActivator(a, b, c1, a1, 0, b1);

				c = 0;
			}

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Like RemoveCondition, except the odd leading value goes into the first curve's opening
		/// dy and each curve ends with a dy of 0.
		/// </summary>
		private void FreeGroup(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double b = 0;

			if (activeContainer.RemoveLine % 2 == 1)
			{
				b = activeContainer.UnregisterOptions();
			}

			while (activeContainer.RemoveLine >= 4)
			{
				double a = b;
				double b1 = activeContainer.UnregisterOptions();
				double a1 = activeContainer.UnregisterOptions();
				double b2 = activeContainer.UnregisterOptions();
				double c = activeContainer.UnregisterOptions();

				versionToken.SaveActivator(b1, a, a1, b2, c, 0);

				b = 0;
			}

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// vhcurveto: four values taken c1..c4 become (0, c4, c3, c2, c1, 0), so the curve starts
		/// vertically and ends horizontally.
		/// </summary>
		private void FindComponent(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();
			double c3 = activeContainer.IncreasePartition();
			double c4 = activeContainer.IncreasePartition();

			versionToken.SaveActivator(0, c4, c3, c2, c1, 0);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// hvcurveto: the four values become (c4, 0, c3, c2, 0, c1), starting horizontally and
		/// ending vertically.
		/// </summary>
		private void ViewDeployment(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();
			double c3 = activeContainer.IncreasePartition();
			double c4 = activeContainer.IncreasePartition();

			versionToken.SaveActivator(c4, 0, c3, c2, 0, c1);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Takes twelve values in order and adds two curves of six values each.
		/// </summary>
		private void AddDisk(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double c1 = activeContainer.UnregisterOptions();
			double c2 = activeContainer.UnregisterOptions();
			double c3 = activeContainer.UnregisterOptions();
			double c4 = activeContainer.UnregisterOptions();
			double c5 = activeContainer.UnregisterOptions();
			double c6 = activeContainer.UnregisterOptions();

			versionToken.SaveActivator(c1, c2, c3, c4, c5, c6);

			c1 = activeContainer.UnregisterOptions();
			c2 = activeContainer.UnregisterOptions();
			c3 = activeContainer.UnregisterOptions();
			c4 = activeContainer.UnregisterOptions();
			c5 = activeContainer.UnregisterOptions();
			c6 = activeContainer.UnregisterOptions();

			versionToken.SaveActivator(c1, c2, c3, c4, c5, c6);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Seven values make two curves whose only nonzero dy is c0, the second point of the first
		/// curve.
		/// </summary>
		private void IncreaseNetwork(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double x = activeContainer.UnregisterOptions();
			double c01 = activeContainer.UnregisterOptions();
			double c0 = activeContainer.UnregisterOptions();
			double c1 = activeContainer.UnregisterOptions();
			double c11 = activeContainer.UnregisterOptions();
			double c12 = activeContainer.UnregisterOptions();
			double y = activeContainer.UnregisterOptions();

			versionToken.SaveActivator(x, 0, c01, c0, c1, 0);

			versionToken.SaveActivator(c11, 0, c12, 0, y, 0);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Eleven values make two curves; the last value ends the second curve as a dx when the
		/// summed |dx| of the first five points beats the summed |dy|, else as a dy. With totals of
		/// 100 and 10 the end point is (x, 0).
		/// </summary>
		private void ToggleNetwork(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double xa1 = activeContainer.UnregisterOptions();
			double ya1 = activeContainer.UnregisterOptions();
			double xa2 = activeContainer.UnregisterOptions();
			double ya2 = activeContainer.UnregisterOptions();
			double xa3 = activeContainer.UnregisterOptions();
			double ya3 = activeContainer.UnregisterOptions();

			double xa4 = activeContainer.UnregisterOptions();
			double ya4 = activeContainer.UnregisterOptions();
			double xa5 = activeContainer.UnregisterOptions();
			double ya5 = activeContainer.UnregisterOptions();

			double totalX = xa1 + xa2 + xa3 + xa4 + xa5;
			double totalY = ya1 + ya2 + ya3 + ya4 + ya5;

			double x = activeContainer.UnregisterOptions();
			double ya = 0;
			double xa = 0;

			if (Math.Abs(totalX) > Math.Abs(totalY))
			{
				ya = x;
			}
			else
			{
				xa = x;
			}

			versionToken.SaveActivator(xa1, ya1, xa2, ya2, xa3, ya3);

			versionToken.SaveActivator(xa4, ya4, xa5, ya5, ya, xa);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// Nine values make two curves whose third-point dy and fourth-point dy are fixed at 0.
		/// </summary>
		private void ShowControl(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			double xa1 = activeContainer.UnregisterOptions();
			double ya1 = activeContainer.UnregisterOptions();
			double xa2 = activeContainer.UnregisterOptions();
			double ya2 = activeContainer.UnregisterOptions();
			double xa3 = activeContainer.UnregisterOptions();
			double xa4 = activeContainer.UnregisterOptions();
			double xa5 = activeContainer.UnregisterOptions();
			double ya5 = activeContainer.UnregisterOptions();
			double xa6 = activeContainer.UnregisterOptions();

			versionToken.SaveActivator(xa1, ya1, xa2, ya2, xa3, 0);

			versionToken.SaveActivator(xa4, 0, xa5, ya5, xa6, 0);

			activeContainer.RemoveActivity();
		}

		/// <summary>
		/// closepath closes the subpath and leaves the stack as it is.
		/// </summary>
		private void ConnectDevice(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			versionToken.BatchBuildOutline();
		}

		/// <summary>
		/// endchar closes the subpath the same way; anything after it in the program is still read.
		/// </summary>
		private void AllocateSelection(ViewEventArgs activeContainer, ExtensibleGraphicPath versionToken)
		{
			versionToken.BatchBuildOutline();
		}

		/// <summary>
		/// seac: draws the base component, calls the path's RebuildIcon with the two offsets, then
		/// draws the accent, all into the same path with the same stacks.
		/// </summary>
		private void AttachPlugin(ViewEventArgs activeContainer, ViewEventArgs versionToken, ExtensibleGraphicPath activeWrapper, Dictionary<int, int> keywordsLength)
		{
			this.versionToken++;

			if (this.versionToken >= 8)
			{
				return;
			}

			// a is the accent program, b the base program, a1 and b1 the offsets; if either
			// program is missing, nothing is drawn.
			CopySelection(activeContainer, out byte[] a, out byte[] b, out double a1, out double b1);

			if (a != null && b != null)
			{
				RemoveActivity(b, 0, activeContainer, versionToken, activeWrapper, keywordsLength);

				activeWrapper.RebuildIcon(a1, b1);

				RemoveActivity(a, 0, activeContainer, versionToken, activeWrapper, keywordsLength);
			}

			this.versionToken--;
		}

		/// <summary>
		/// Needs at least four operands: extra ones are dropped from the UnregisterOptions end
		/// until four remain, then come the two offsets, the base code and the accent code. With
		/// fewer than four, both programs come back null.
		/// </summary>
		private void CopySelection(ViewEventArgs activeContainer, out byte[] versionToken, out byte[] activeWrapper, out double keywordsLength, out double colorHandle)
		{
			int c1 = 0;
			int c0 = 0;

			keywordsLength = colorHandle = 0;
			versionToken = activeWrapper = null;

			if (activeContainer.RemoveLine >= 4)
			{
				while (activeContainer.RemoveLine >= 5)
				{
					double c = activeContainer.UnregisterOptions();
				}

				keywordsLength = activeContainer.UnregisterOptions();
				colorHandle = activeContainer.UnregisterOptions();
				c0 = (int)activeContainer.UnregisterOptions();
				c1 = (int)activeContainer.UnregisterOptions();

				activeWrapper = this.keywordsLength.UpdateServer(c0);
				versionToken = this.keywordsLength.UpdateServer(c1);
			}
		}

		private void JoinAssembly()
		{
		}

		/// <summary>
		/// callsubr: takes the index, returns at once if that index is already running, else runs
		/// its program and then clears the index so a later call can run it again. An index with no
		/// program runs nothing.
		/// </summary>
		private void ProcessSymbol(int activeContainer, ViewEventArgs versionToken, ViewEventArgs activeWrapper, ExtensibleGraphicPath keywordsLength, Dictionary<int, int> colorHandle)
		{
			int index = (int)versionToken.IncreasePartition();

			if (colorHandle.ContainsKey(index))
			{
				return;
			}

			colorHandle[index] = index;

			byte[] charProc = this.keywordsLength.CleanDevice(index);

			if (charProc != null)
			{
				RemoveActivity(charProc, activeContainer, versionToken, activeWrapper, keywordsLength, colorHandle);
			}

			bool d = colorHandle.Remove(index);
		}

		/// <summary>
		/// callothersubr: takes the othersubr number and one more operand. 1 starts point
		/// collection, 2 moves to the next slot, 3 leaves 3 for pop, 0 ends collection, and any
		/// other number only drops those two operands.
		/// </summary>
		private void DisposeClient(ViewEventArgs activeContainer, ViewEventArgs versionToken, ExtensibleGraphicPath activeWrapper)
		{
			int c1 = (int)activeContainer.IncreasePartition();

			double c2 = activeContainer.IncreasePartition();

			switch (c1)
			{
				case 0:
				{
					// Othersubr 0 takes three more operands; the first two are later left on the
					// second stack for pop.
					int c3 = (int)activeContainer.IncreasePartition();
					int c4 = (int)activeContainer.IncreasePartition();

					var c5 = activeContainer.IncreasePartition();

					// Only runs once firstLock has reached 7, after seven othersubr 2 calls; the
					// first control point is point 0 plus point 1, and the other five points are
					// used as they are.
					if (firstLock == 7)
					{
						double x1 = childTimer[0].X;
						double y1 = childTimer[0].Y;
						double x2 = x1 + childTimer[1].X;
						double y2 = y1 + childTimer[1].Y;
						double x3 = childTimer[2].X;
						double y3 = childTimer[2].Y;

						double x4 = childTimer[3].X;
						double y4 = childTimer[3].Y;

						activeWrapper.SaveActivator(x2, y2, x3, y3, x4, y4);

						x2 = childTimer[4].X;
						y2 = childTimer[4].Y;
						x3 = childTimer[5].X;
						y3 = childTimer[5].Y;
						x4 = childTimer[6].X;
						y4 = childTimer[6].Y;

						activeWrapper.SaveActivator(x2, y2, x3, y3, x4, y4);
					}

					// Collection ends here whether or not curves were drawn, so later movetos move
					// the path again.
					currentContainer = false;
					firstLock = 0;

					versionToken.UnregisterLine(c3);
					versionToken.UnregisterLine(c4);

					break;
				}
				case 1:
					currentContainer = true;
					firstLock = 0;
					break;
				case 2:
					firstLock++;
					break;
				case 3:
					versionToken.UnregisterLine(3);
					break;
			}
		}

		/// <summary>
		/// pop: moves one value from the othersubr stack to the operand stack, or pushes 0 when
		/// that stack is empty.
		/// </summary>
		private void FreeSelection(ViewEventArgs activeContainer, ViewEventArgs versionToken)
		{
			if (versionToken.RemoveLine > 0)
			{
				double c = versionToken.IncreasePartition();

				activeContainer.UnregisterLine(c);
			}
			else
			{
				activeContainer.UnregisterLine(0.0D);
			}
		}

		/// <summary>
		/// Logical and: pushes 1 only when both values are nonzero, else 0.
		/// </summary>
		private void FormatServer(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();
			double b = activeContainer.IncreasePartition();

			if (b != 0.0D && c != 0.0D)
			{
				activeContainer.UnregisterLine(1.0D);
			}
			else
			{
				activeContainer.UnregisterLine(0.0D);
			}
		}

		/// <summary>
		/// Logical or: pushes 1 when either value is nonzero.
		/// </summary>
		private void DeployProject(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();
			double b = activeContainer.IncreasePartition();

			if (b != 0.0D || c != 0.0D)
			{
				activeContainer.UnregisterLine(1.0D);
			}
			else
			{
				activeContainer.UnregisterLine(0.0D);
			}
		}

		/// <summary>
		/// Logical not: pushes 1 for 0 and 0 for any nonzero value.
		/// </summary>
		private void UpdateAssembly(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();

			if (c != 0.0D)
			{
				activeContainer.UnregisterLine(0.0D);
			}
			else
			{
				activeContainer.UnregisterLine(1.0D);
			}
		}

		/// <summary>
		/// Pushes 1 when the two values are exactly equal as doubles, else 0.
		/// </summary>
		private void ChangeActivity(ViewEventArgs activeContainer)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();

			if (c1 == c2)
			{
				activeContainer.UnregisterLine(1.0D);
			}
			else
			{
				activeContainer.UnregisterLine(0.0D);
			}
		}

		/// <summary>
		/// Takes four values; pushes the fourth taken when the second taken is at most the first,
		/// else the third. With values 5 and 7 taken first and second, 7 &gt; 5 so the third taken
		/// is pushed.
		/// </summary>
		private void RegisterConfig(ViewEventArgs activeContainer)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();

			double c3 = activeContainer.IncreasePartition();
			double c4 = activeContainer.IncreasePartition();

			if (c2 <= c1)
			{
				activeContainer.UnregisterLine(c4);
			}
			else
			{
				activeContainer.UnregisterLine(c3);
			}
		}

		/// <summary>
		/// Takes an index, then a value, and stores the value in colorHandle; an index outside
		/// 0..63 discards the value.
		/// </summary>
		private void UnregisterSelection(ViewEventArgs activeContainer)
		{
			int c = (int)activeContainer.IncreasePartition();

			double k = activeContainer.IncreasePartition();

			if ((c >= 0) && (c < colorHandle.Length))
			{
				colorHandle[c] = k;
			}
		}

		/// <summary>
		/// Pushes the stored value at the taken index; an index outside 0..63 pushes nothing, so
		/// the stack ends one value shorter.
		/// </summary>
		private void SaveDrive(ViewEventArgs activeContainer)
		{
			int c = (int)activeContainer.IncreasePartition();

			if ((c >= 0) && (c < colorHandle.Length))
			{
				activeContainer.UnregisterLine(colorHandle[c]);
			}
		}

		/// <summary>
		/// Pushes the absolute value of one operand.
		/// </summary>
		private void ToggleMethod(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();

			activeContainer.UnregisterLine(Math.Abs(c));
		}

		/// <summary>
		/// Pushes the sum of two operands.
		/// </summary>
		private void QuoteAssembly(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();
			double c1 = activeContainer.IncreasePartition();
			activeContainer.UnregisterLine(c1 + c);
		}

		/// <summary>
		/// Pushes the second value taken minus the first: taking 3 then 10 pushes 7.
		/// </summary>
		private void RegisterIcon(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();
			double c1 = activeContainer.IncreasePartition();
			activeContainer.UnregisterLine(c1 - c);
		}

		/// <summary>
		/// div: pushes the second value taken divided by the first, so taking 2 then 10 pushes 5; a
		/// zero divisor pushes 0 instead.
		/// </summary>
		private void JoinDialog(ViewEventArgs activeContainer)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();

			if (c1 == 0.0D)
			{
				activeContainer.UnregisterLine(0.0D);
				return;
			}

			activeContainer.UnregisterLine(c2 / c1);
		}

		/// <summary>
		/// Pushes the negated operand.
		/// </summary>
		private void SelectView(ViewEventArgs activeContainer)
		{
			double c1 = activeContainer.IncreasePartition();

			activeContainer.UnregisterLine(-c1);
		}

		/// <summary>
		/// Pushes a random value narrowed to float; an exact 0 becomes 1, so the result is in (0,
		/// 1].
		/// </summary>
		private void CopyImage(ViewEventArgs activeContainer)
		{
			double x = (float)(new Random()).NextDouble();

			if (x == 0)
			{
				x = 1;
			}

			activeContainer.UnregisterLine(x);
		}

		/// <summary>
		/// Pushes the product of two operands.
		/// </summary>
		private void UpdateWindow(ViewEventArgs activeContainer)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();
			activeContainer.UnregisterLine(c2 * c1);
		}

		/// <summary>
		/// Pushes the square root narrowed to float; negative operands are raised to 0 first, so −4
		/// gives 0.
		/// </summary>
		private void ResolveXmlFile(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();

			if (c < 0)
			{
				c = 0;
			}

			activeContainer.UnregisterLine((float)Math.Sqrt(c));
		}

		/// <summary>
		/// Drops one operand.
		/// </summary>
		private void CloneOutline(ViewEventArgs activeContainer)
		{
			double c = activeContainer.IncreasePartition();
		}

		/// <summary>
		/// Takes two values and pushes them back in the order they were taken.
		/// </summary>
		private void ClearNode(ViewEventArgs activeContainer)
		{
			double c1 = activeContainer.IncreasePartition();
			double c2 = activeContainer.IncreasePartition();

			activeContainer.UnregisterLine(c1);
			activeContainer.UnregisterLine(c2);
		}

		/// <summary>
		/// Takes an index n and copies the value n places below the top, counted after n is
		/// removed: with 5 values left and n = 1 it copies element 3. An out-of-range n becomes 0,
		/// which copies the top.
		/// </summary>
		private void EditBookmark(ViewEventArgs activeContainer)
		{
			int c1 = (int)activeContainer.IncreasePartition();

			if (c1 < 0 || c1 >= activeContainer.RemoveLine)
			{
				c1 = 0;
			}

			activeContainer.UnregisterLine(activeContainer[activeContainer.RemoveLine - c1 - 1]);
		}

		/// <summary>
		/// Takes two values and passes them to the stack's AddForm as (second, first); a second
		/// value of 0 or less does nothing.
		/// </summary>
		private void FindPartition(ViewEventArgs activeContainer)
		{
			int c1 = (int)activeContainer.IncreasePartition();
			int c2 = (int)activeContainer.IncreasePartition();

			if (c2 > 0)
			{
				activeContainer.AddForm(c2, c1);
			}
		}

		/// <summary>
		/// Pushes back the value returned by the stack's BatchBuildOutline.
		/// </summary>
		private void CloseMethod(ViewEventArgs activeContainer)
		{
			activeContainer.UnregisterLine(activeContainer.BatchBuildOutline());
		}
	}
}
