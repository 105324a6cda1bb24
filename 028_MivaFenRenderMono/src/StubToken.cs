/*
 * Turns one glyph's charstring bytes into calls on an ExtensibleGraphicPath. TestTeltanex fetches
 * the bytes from the AddinFactory, resets per-glyph state and runs ExecuteCharString.
 * ExecuteCharString hands decoded numbers to RebuildIcon on charStringStack and sends operator
 * bytes to handlers named after charstring operators, which read their operands and call path
 * methods. Subroutines and accented composites re-enter ExecuteCharString with the same two
 * DeploymentSets and path, so values flow across those calls. The result of ExtractNode is what
 * ends up in the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class StubToken
	{
		/// <summary>
		/// Used as a set of subroutine numbers currently executing, with key equal to value;
		/// callsubr refuses to enter any number already present.
		/// </summary>
		private Dictionary<int, int> commandHandlers;
		/// <summary>
		/// Nesting depth of seac calls; TestTeltanex resets it for each glyph.
		/// </summary>
		private int callStackDepth;
		private byte[] lastCachedGlyph;
		private AddinFactory charStringCacheService;
		/// <summary>
		/// Sixty-four slots written by put and read by get. TestTeltanex does not reset them, so
		/// stored values persist across glyphs on one instance.
		/// </summary>
		private double[] transientStack;
		/// <summary>
		/// While true, the moveto handlers store their points in tempCoordinates instead of calling
		/// AttachDomain; callothersubr cases 1 and 0 set and clear it.
		/// </summary>
		private bool processingCommand;
		private PdfPoint[] tempCoordinates;
		/// <summary>
		/// Slot index for the next buffered point, advanced only by callothersubr case 2; case 0
		/// draws only when it equals 7.
		/// </summary>
		private int tempCoordinateCount;

		internal StubToken(AddinFactory charStringCacheService)
		{
			this.charStringCacheService = charStringCacheService;
			this.lastCachedGlyph = new byte[32];
			this.transientStack = new double[64];
			this.tempCoordinates = new PdfPoint[7];
			this.commandHandlers = new Dictionary<int, int>();
		}

		/// <summary>
		/// glyphPath is the working path. QuoteToolbox runs on it before decoding, the scale matrix
		/// is passed to it afterwards, and the result of ExtractNode is what the definition keeps.
		/// </summary>
		internal GlyphDefinition TestTeltanex(int glyphID, ExtensibleGraphicPath glyphPath)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			// Glyph IDs of 256 or more return an empty definition without consulting the cache
			// service.
			if (glyphID >= 256)
			{
				return glyphDefinition;
			}

			byte[] type2Charstrings = charStringCacheService.IncreaseBookmark(glyphID);

			// When IncreaseBookmark yields null, the definition is returned empty as well.
			if (true == (type2Charstrings != null))
			{
				// Resets the per-glyph state so a previous glyph's subroutine guard, seac depth or
				// half-filled flex buffer cannot carry over.
				commandHandlers.Clear();
				callStackDepth = 0;
				processingCommand = false;
				tempCoordinateCount = 0;

				glyphPath.QuoteToolbox();

				// New sets for each glyph, shared by every nested subroutine and seac component of
				// this glyph.
				DeploymentSet charStringStack = new DeploymentSet();
				DeploymentSet postScriptStack = new DeploymentSet();

				ExecuteCharString(type2Charstrings, 0, charStringStack, postScriptStack, glyphPath, commandHandlers);

				// Diagonal entries are 1 / AllocateDevice with no translation; for an
				// AllocateDevice of 1000 both are 0.001.
				PdfMatrix scaleMatrix = new PdfMatrix(1.0 / this.charStringCacheService.AllocateDevice, 0, 0, 1.0 / this.charStringCacheService.AllocateDevice, 0, 0);

				glyphPath.TestTeltanex(scaleMatrix);

				glyphDefinition.AllocateControl.Add(glyphPath.ExtractNode());
			}

			return glyphDefinition;
		}

		/// <summary>
		/// Walks the bytes from index 0, advancing the index past any operand bytes that an
		/// encoding consumes. It returns early only when a 247 to 254 encoding is cut off by the
		/// end of the array.
		/// </summary>
		private void ExecuteCharString(byte[] type2Charstrings, int location, DeploymentSet charStringStack, DeploymentSet postScriptStack, ExtensibleGraphicPath glyphPath, Dictionary<int, int> commandHandlers)
		{
			bool newPath = true;

			int currentByte = 0;
			double number = 0;

			for (int i = 0; i < type2Charstrings.Length; i++)
			{
				currentByte = type2Charstrings[i];

				// Single-byte integers are the byte minus 139, so 32 gives -107, 139 gives 0 and
				// 246 gives 107.
				if (currentByte >= 32 && currentByte <= 246)
				{
					number = currentByte - 139;
					charStringStack.RebuildIcon(number);
				}
				else if (currentByte >= 247 && currentByte <= 250)
				{
					// Positive two-byte form is (byte - 247) * 256 + next + 108, so 247 0 gives
					// 108 and 250 255 gives 1131.
					if ((i + 1) < type2Charstrings.Length)
					{
						int b1 = type2Charstrings[i + 1];

						number = ((currentByte - 247) * 256 + b1 + 108);

						charStringStack.RebuildIcon(number);

						i++;
					}
					else
					{
						// A missing second byte calls JoinNode and ends decoding of this
						// charstring.
						charStringStack.JoinNode();
						return;
					}
				}
				else if (currentByte >= 251 && currentByte <= 254)
				{
					// Negative mirror of the form above: 251 0 gives -108 and 254 255 gives -1131.
					if ((i + 1) < type2Charstrings.Length)
					{
						int b1 = type2Charstrings[i + 1];

						number = -(currentByte - 251) * 256 - b1 - 108;
						charStringStack.RebuildIcon(number);

						i++;
					}
					else
					{
						charStringStack.JoinNode();
						return;
					}
				}
				else
				{
					switch (currentByte)
					{
						case 255:
							// The four following bytes form a big-endian 32-bit int. The shift
							// into the top byte wraps in int arithmetic, so FF FF FF FE gives -2.
							// The value is used as is, with no fractional scaling.
							if ((i + 4) < type2Charstrings.Length)
							{
								int b1 = type2Charstrings[i + 1];
								int b2 = type2Charstrings[i + 2];
								int b3 = type2Charstrings[i + 3];
								int b4 = type2Charstrings[i + 4];

								number = ((b1 << 24) + (b2 << 16) + (b3 << 8) + b4);

								charStringStack.RebuildIcon(number);

								i += 4;
							}
							else
							{
								// With fewer than four bytes left, JoinNode is called and the loop
								// goes on with the next byte instead of returning.
								charStringStack.JoinNode();
								break;
							}
							break;
						case 28:
							// The two following bytes form a signed 16-bit value through the short
							// cast: FF 38 gives -200.
							if ((i + 2) < type2Charstrings.Length)
							{
								int b1 = type2Charstrings[i + 1];
								int b2 = type2Charstrings[i + 2];

								number = (short)((b1 << 8) + b2);

								charStringStack.RebuildIcon(number);

								i += 2;
							}
							else
							{
								charStringStack.JoinNode();
							}
							break;

						case 1:
							hstem(charStringStack);
							break;
						case 3:
							vstem(charStringStack);
							break;
						// Operator 18 is routed to the same handler as operator 1.
						case 18:
							hstem(charStringStack);
							break;

						case 4:
							vmoveto(charStringStack, glyphPath, ref newPath);
							break;
						case 5:
							rlineto(charStringStack, glyphPath);
							break;
						case 6:
							hlineto(charStringStack, glyphPath);
							break;
						case 7:
							vlineto(charStringStack, glyphPath);
							break;
						case 8:
							rrcurveto(charStringStack, glyphPath);
							break;
						case 9:
							closepath(charStringStack, glyphPath);
							break;
						case 10:
							callsubr(location, charStringStack, postScriptStack, glyphPath, commandHandlers);
							break;
						case 11:
							subroutineReturn();
							break;
						case 13:
							hsbw(charStringStack, glyphPath);
							break;
						case 14:
							endchar(charStringStack, glyphPath);
							break;
						case 21:
							rmoveto(charStringStack, glyphPath, ref newPath);
							break;
						case 22:
							hmoveto(charStringStack, glyphPath, ref newPath);
							break;
						case 30:
							vhcurveto(charStringStack, glyphPath);
							break;
						case 31:
							hvcurveto(charStringStack, glyphPath);
							break;
						// These operator bytes are accepted and do nothing. Any byte not listed at
						// all, such as 0, falls through the switch the same way.
						case 2:
							break;
						case 15:
							break;
						case 16:
							break;
						case 17:
							break;
						case 19:
							break;
						case 20:
							break;
						case 23:
							break;
						case 24:
							break;
						case 25:
							break;
						case 26:
							break;
						case 27:
							break;
						case 29:
							break;
						case 12:
							// The second byte selects the operation and is consumed in every case,
							// including unrecognised values, which do nothing.
							if ((i + 1) < type2Charstrings.Length)
							{
								int b = type2Charstrings[i + 1];
								switch (b)
								{
									case 1:
										vstem3(charStringStack);
										break;
									case 2:
										hstem3(charStringStack);
										break;
									case 6:
										seac(charStringStack, postScriptStack, glyphPath, commandHandlers);
										break;
									case 7:
										sbw(charStringStack, glyphPath);
										break;
									case 12:
										div(charStringStack);
										break;
									case 16:
										callothersubr(charStringStack, postScriptStack, glyphPath);
										break;
									case 17:
										pop(charStringStack, postScriptStack);
										break;
									case 33:
										setcurrentpoint(charStringStack, glyphPath);
										break;
								}
								i++;
							}
							else
							{
								charStringStack.JoinNode();
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Reads two operands and calls JoinNode; the stem values never reach the path.
		/// </summary>
		private void hstem(DeploymentSet charStringStack)
		{
			double dy = charStringStack.ExitTreeNode();
			double y = charStringStack.ExitTreeNode();

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Reads six operands for three stems and calls JoinNode; nothing is drawn.
		/// </summary>
		private void hstem3(DeploymentSet charStringStack)
		{
			double dy2 = charStringStack.ExitTreeNode();
			double y2 = charStringStack.ExitTreeNode();
			double dy1 = charStringStack.ExitTreeNode();
			charStringStack.ExitTreeNode();
			charStringStack.ExitTreeNode();
			double y0 = charStringStack.ExitTreeNode();

			charStringStack.JoinNode();
		}

		private void vstem(DeploymentSet charStringStack)
		{
			double dx = charStringStack.ExitTreeNode();
			double x = charStringStack.ExitTreeNode();

			charStringStack.JoinNode();
		}

		private void vstem3(DeploymentSet charStringStack)
		{
			double dx2 = charStringStack.ExitTreeNode();
			double x2 = charStringStack.ExitTreeNode();
			charStringStack.ExitTreeNode();
			double x1 = charStringStack.ExitTreeNode();
			double dx0 = charStringStack.ExitTreeNode();
			double x0 = charStringStack.ExitTreeNode();

			charStringStack.JoinNode();
		}

		/// <summary>
		/// When BatchBuildGroup is positive, the operands are first handled as a vstem. The mask
		/// length is one byte per eight hints, rounded up: 8 hints give 1 byte, 9 give 2, and 0
		/// give 0.
		/// </summary>
		private int hintmask(DeploymentSet charStringStack, ref int hintCount, ref bool hintsRead)
		{
			int maskBytes = 0;

			if (charStringStack.BatchBuildGroup > 0)
			{
				vstem(charStringStack);
			}

			if (hintCount > 0)
			{
				maskBytes = (hintCount - 1) / 8 + 1;
			}

			charStringStack.JoinNode();

			return maskBytes;
		}

		/// <summary>
		/// Same computation as hintmask, so 17 hints give 3 mask bytes.
		/// </summary>
		private int cntrmask(DeploymentSet charStringStack, ref int hintCount, ref bool hintsRead)
		{
			int maskBytes = 0;

			if (charStringStack.BatchBuildGroup > 0)
			{
				vstem(charStringStack);
			}

			if (hintCount > 0)
			{
				maskBytes = (hintCount - 1) / 8 + 1;
			}

			charStringStack.JoinNode();

			return maskBytes;
		}

		/// <summary>
		/// Reads x and y and calls JoinNode without calling any path method.
		/// </summary>
		private void setcurrentpoint(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double y = charStringStack.ExitTreeNode();
			double x = charStringStack.ExitTreeNode();

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Only the side bearing reaches the path, as DeployAssembly(sbx, 0); the width wx is read
		/// and not passed on.
		/// </summary>
		private void hsbw(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double wx = charStringStack.ExitTreeNode();
			double sbx = charStringStack.ExitTreeNode();

			glyphPath.DeployAssembly(sbx, 0);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Two-dimensional form of hsbw: sbx and sby go to DeployAssembly, and neither width is
		/// passed on.
		/// </summary>
		private void sbw(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double wy = charStringStack.ExitTreeNode();
			double wx = charStringStack.ExitTreeNode();
			double sby = charStringStack.ExitTreeNode();
			double sbx = charStringStack.ExitTreeNode();

			glyphPath.DeployAssembly(sbx, sby);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Inside a flex sequence the point goes into the slot at tempCoordinateCount instead of to
		/// the path. This handler never advances the count; callothersubr case 2 does. Outside a
		/// sequence, or once the count is 7, the point goes straight to AttachDomain.
		/// </summary>
		private void rmoveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath, ref bool newPath)
		{
			double dy = charStringStack.ExitTreeNode();
			double dx = charStringStack.ExitTreeNode();

			if ((true == processingCommand) && (tempCoordinateCount >= 0) && (tempCoordinateCount < 7))
			{
				tempCoordinates[tempCoordinateCount] = new PdfPoint();
				tempCoordinates[tempCoordinateCount].X = dx;
				tempCoordinates[tempCoordinateCount].Y = dy;
			}
			else
			{
				glyphPath.AttachDomain(dx, dy);
			}

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Horizontal-only variant; the buffered X passes through a float cast, so it keeps only
		/// single precision.
		/// </summary>
		private void hmoveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath, ref bool newPath)
		{
			double dx = charStringStack.ExitTreeNode();

			if ((true == processingCommand) && (tempCoordinateCount >= 0) && (tempCoordinateCount < 7))
			{
				tempCoordinates[tempCoordinateCount] = new PdfPoint();
				tempCoordinates[tempCoordinateCount].X = (float)dx;
				tempCoordinates[tempCoordinateCount].Y = 0;
			}
			else
			{
				glyphPath.AttachDomain(dx, 0);
			}

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Vertical-only variant that buffers (0, dy) during a flex sequence.
		/// </summary>
		private void vmoveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath, ref bool newPath)
		{
			double dy = charStringStack.ExitTreeNode();

			if ((true == processingCommand) && (tempCoordinateCount >= 0) && (tempCoordinateCount < 7))
			{
				tempCoordinates[tempCoordinateCount] = new PdfPoint();
				tempCoordinates[tempCoordinateCount].X = 0;
				tempCoordinates[tempCoordinateCount].Y = dy;
			}
			else
			{
				glyphPath.AttachDomain(0, dy);
			}

			charStringStack.JoinNode();
		}

		private void rlineto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double y = charStringStack.ExitTreeNode();
			double x = charStringStack.ExitTreeNode();

			glyphPath.EditNode(x, y);

			charStringStack.JoinNode();
		}

		private void hlineto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double value = charStringStack.ExitTreeNode();

			glyphPath.EditNode(value, 0);

			charStringStack.JoinNode();
		}

		private void vlineto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double value = charStringStack.ExitTreeNode();

			glyphPath.EditNode(0, value);
		}

		/// <summary>
		/// The first ExitTreeNode result is taken as dy3 and the sixth as dx1, so the operands are
		/// read last to first before going to DeleteSolution.
		/// </summary>
		private void rrcurveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dy3 = charStringStack.ExitTreeNode();
			double dx3 = charStringStack.ExitTreeNode();
			double dy2 = charStringStack.ExitTreeNode();
			double dx2 = charStringStack.ExitTreeNode();
			double dy1 = charStringStack.ExitTreeNode();
			double dx1 = charStringStack.ExitTreeNode();

			glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, dy3);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Unlike the fixed-arity handlers, reads through TestTeltanex. Emits a curve from six
		/// values while BatchBuildGroup is at least 8, then a line from two more.
		/// </summary>
		private void rcurveline(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			while (charStringStack.BatchBuildGroup >= 8)
			{
				double dx1 = charStringStack.TestTeltanex();
				double dy1 = charStringStack.TestTeltanex();
				double dx2 = charStringStack.TestTeltanex();
				double dy2 = charStringStack.TestTeltanex();
				double dx3 = charStringStack.TestTeltanex();
				double dy3 = charStringStack.TestTeltanex();

				glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double a = charStringStack.TestTeltanex();
			double b = charStringStack.TestTeltanex();

			glyphPath.EditNode(a, b);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Emits a line from two TestTeltanex results while BatchBuildGroup is at least 8, then one
		/// curve from the next six.
		/// </summary>
		private void rlinecurve(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			while (charStringStack.BatchBuildGroup >= 8)
			{
				double a = charStringStack.TestTeltanex();
				double b = charStringStack.TestTeltanex();

				glyphPath.EditNode(a, b);
			}

			double dx1 = charStringStack.TestTeltanex();
			double dy1 = charStringStack.TestTeltanex();
			double dx2 = charStringStack.TestTeltanex();
			double dy2 = charStringStack.TestTeltanex();
			double dx3 = charStringStack.TestTeltanex();
			double dy3 = charStringStack.TestTeltanex();

			glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, dy3);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// An odd BatchBuildGroup supplies dx1 for the first curve only, since dx1 is set back to 0
		/// after each curve. Every curve has zero x on its last offset.
		/// </summary>
		private void vvcurveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dx1 = 0;

			if ((charStringStack.BatchBuildGroup % 2) == 1)
			{
				dx1 = charStringStack.TestTeltanex();
			}

			while (charStringStack.BatchBuildGroup >= 4)
			{
				double dy1 = charStringStack.TestTeltanex();
				double dx2 = charStringStack.TestTeltanex();
				double dy2 = charStringStack.TestTeltanex();
				double dy3 = charStringStack.TestTeltanex();

				glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, 0, dy3);

				dx1 = 0;
			}

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Mirror of vvcurveto: an odd BatchBuildGroup supplies dy1 for the first curve only, and
		/// every curve has zero y on its last offset.
		/// </summary>
		private void hhcurveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dy1 = 0;

			if ((charStringStack.BatchBuildGroup % 2) == 1)
			{
				dy1 = charStringStack.TestTeltanex();
			}

			while (charStringStack.BatchBuildGroup >= 4)
			{
				double dx1 = charStringStack.TestTeltanex();
				double dx2 = charStringStack.TestTeltanex();
				double dy2 = charStringStack.TestTeltanex();
				double dx3 = charStringStack.TestTeltanex();

				glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, 0);

				dy1 = 0;
			}

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Reads four operands, starting with dx3. The curve has zero x on its first offset and
		/// zero y on its last.
		/// </summary>
		private void vhcurveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dx3 = charStringStack.ExitTreeNode();
			double dy2 = charStringStack.ExitTreeNode();
			double dx2 = charStringStack.ExitTreeNode();
			double dy1 = charStringStack.ExitTreeNode();

			glyphPath.DeleteSolution(0, dy1, dx2, dy2, dx3, 0);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Opposite of vhcurveto: zero y on the first offset and zero x on the last.
		/// </summary>
		private void hvcurveto(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dy3 = charStringStack.ExitTreeNode();
			double dy2 = charStringStack.ExitTreeNode();
			double dx2 = charStringStack.ExitTreeNode();
			double dx1 = charStringStack.ExitTreeNode();

			glyphPath.DeleteSolution(dx1, 0, dx2, dy2, 0, dy3);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Two consecutive curves from twelve TestTeltanex results, six per curve in dx, dy order.
		/// </summary>
		private void flex(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dx1 = charStringStack.TestTeltanex();
			double dy1 = charStringStack.TestTeltanex();
			double dx2 = charStringStack.TestTeltanex();
			double dy2 = charStringStack.TestTeltanex();
			double dx3 = charStringStack.TestTeltanex();
			double dy3 = charStringStack.TestTeltanex();

			glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = charStringStack.TestTeltanex();
			dy1 = charStringStack.TestTeltanex();
			dx2 = charStringStack.TestTeltanex();
			dy2 = charStringStack.TestTeltanex();
			dx3 = charStringStack.TestTeltanex();
			dy3 = charStringStack.TestTeltanex();

			glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, dy3);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Seven values give two curves. The first has zero y on its first and last offsets and
		/// carries dy2; the second has zero y on all offsets.
		/// </summary>
		private void hflex(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dx1 = charStringStack.TestTeltanex();
			double dx2 = charStringStack.TestTeltanex();
			double dy2 = charStringStack.TestTeltanex();
			double dx3 = charStringStack.TestTeltanex();
			double dx4 = charStringStack.TestTeltanex();
			double dx5 = charStringStack.TestTeltanex();
			double dx6 = charStringStack.TestTeltanex();

			glyphPath.DeleteSolution(dx1, 0, dx2, dy2, dx3, 0);
			glyphPath.DeleteSolution(dx4, 0, dx5, 0, dx6, 0);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// The final value d6 goes to x when the summed x offsets of the five points exceed the
		/// summed y offsets in absolute size, and to y otherwise. For example, sums of 100 and 20
		/// put it in dx6, while equal sums put it in dy6.
		/// </summary>
		private void flex1(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dx1 = charStringStack.TestTeltanex();
			double dy1 = charStringStack.TestTeltanex();
			double dx2 = charStringStack.TestTeltanex();
			double dy2 = charStringStack.TestTeltanex();
			double dx3 = charStringStack.TestTeltanex();
			double dy3 = charStringStack.TestTeltanex();
			double dx4 = charStringStack.TestTeltanex();
			double dy4 = charStringStack.TestTeltanex();
			double dx5 = charStringStack.TestTeltanex();
			double dy5 = charStringStack.TestTeltanex();

			double dx = dx1 + dx2 + dx3 + dx4 + dx5;
			double dy = dy1 + dy2 + dy3 + dy4 + dy5;

			double d6 = charStringStack.TestTeltanex();

			double dx6 = 0;
			double dy6 = 0;

			if (System.Math.Abs(dx) > System.Math.Abs(dy))
			{
				dx6 = d6;
			}
			else
			{
				dy6 = d6;
			}

			glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, dy3);
			glyphPath.DeleteSolution(dx4, dy4, dx5, dy5, dx6, dy6);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// Nine values. The first curve ends with zero y, and the second starts and ends with zero
		/// y, so dy5 is its only y movement.
		/// </summary>
		private void hflex1(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			double dx1 = charStringStack.TestTeltanex();
			double dy1 = charStringStack.TestTeltanex();
			double dx2 = charStringStack.TestTeltanex();
			double dy2 = charStringStack.TestTeltanex();
			double dx3 = charStringStack.TestTeltanex();
			double dx4 = charStringStack.TestTeltanex();
			double dx5 = charStringStack.TestTeltanex();
			double dy5 = charStringStack.TestTeltanex();
			double dx6 = charStringStack.TestTeltanex();

			glyphPath.DeleteSolution(dx1, dy1, dx2, dy2, dx3, 0);
			glyphPath.DeleteSolution(dx4, 0, dx5, dy5, dx6, 0);

			charStringStack.JoinNode();
		}

		/// <summary>
		/// closepath and endchar both only call UpdateBuilder on the path; neither reads operands.
		/// </summary>
		private void closepath(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			glyphPath.UpdateBuilder();
		}

		private void endchar(DeploymentSet charStringStack, ExtensibleGraphicPath glyphPath)
		{
			glyphPath.UpdateBuilder();
		}

		/// <summary>
		/// Decodes the base charstring, applies TogglePlugin with the computed offsets, then
		/// decodes the accent, all into the same path with the same two DeploymentSets. Once the
		/// incremented depth reaches 8, the call returns before decoding anything. Nothing is drawn
		/// unless both component charstrings were found.
		/// </summary>
		private void seac(DeploymentSet charStringStack, DeploymentSet postScriptStack, ExtensibleGraphicPath glyphPath, Dictionary<int, int> commandHandlers)
		{
			callStackDepth++;

			if (callStackDepth >= 8)
			{
				return;
			}

			byte[] accentCharstring;
			byte[] baseCharstring;
			double offsetX, offsetY;
			GetSeacComponents(charStringStack, out accentCharstring, out baseCharstring, out offsetX, out offsetY);

			if (true == (accentCharstring != null))
			{
				if (true == (baseCharstring != null))
				{
					ExecuteCharString(baseCharstring, 0, charStringStack, postScriptStack, glyphPath, commandHandlers);
					glyphPath.TogglePlugin(offsetX, offsetY);
					ExecuteCharString(accentCharstring, 0, charStringStack, postScriptStack, glyphPath, commandHandlers);
				}
			}

			callStackDepth--;

		}

		private void GetSeacComponents(DeploymentSet charStringStack, out byte[] accentCharstring, out byte[] baseCharstring, out double offsetX, out double offsetY)
		{
			int accentCode = 0;
			int baseCode = 0;

			offsetX = offsetY = 0;

			accentCharstring = baseCharstring = null;

			// Extra operands beyond the last four are taken from the bottom, and the last of them
			// is the accent's side bearing. The remaining order is offset x, offset y, base code,
			// accent code.
			if (charStringStack.BatchBuildGroup >= 4)
			{
				double accentSideBearing = 0;

				while (charStringStack.BatchBuildGroup >= 5)
				{
					accentSideBearing = charStringStack.TestTeltanex();
				}

				// When the loop above does not run, accentSideBearing stays 0 and offsetX is the
				// operand unchanged; otherwise an x operand of 50 with a side bearing of 10 gives
				// 40.
				offsetX = charStringStack.TestTeltanex() - accentSideBearing;
				offsetY = charStringStack.TestTeltanex();

				// The codes are truncated to int before JoinComponent; seac checks both results
				// for null.
				baseCode = (int)charStringStack.TestTeltanex();
				accentCode = (int)charStringStack.TestTeltanex();

				baseCharstring = charStringCacheService.JoinComponent(baseCode);
				accentCharstring = charStringCacheService.JoinComponent(accentCode);
			}
		}

		private void subroutineReturn()
		{
		}

		/// <summary>
		/// A subroutine number already in commandHandlers returns at once, so a subroutine reached
		/// again through itself or others stops there. The number is removed afterwards, so the
		/// same subroutine can be called again later in sequence. The subroutine runs on the
		/// caller's DeploymentSets, so operands and results pass both ways.
		/// </summary>
		private void callsubr(int location, DeploymentSet charStringStack, DeploymentSet postScriptStack, ExtensibleGraphicPath glyphPath, Dictionary<int, int> commandHandlers)
		{
			int subrNumber = (int)charStringStack.ExitTreeNode();

			if (true == commandHandlers.ContainsKey(subrNumber))
			{
				return;
			}

			commandHandlers[subrNumber] = subrNumber;

			byte[] subrCommand = this.charStringCacheService.NavigateToolbar(subrNumber);

			if (true == (subrCommand != null))
			{
				ExecuteCharString(subrCommand, location, charStringStack, postScriptStack, glyphPath, commandHandlers);
			}

			commandHandlers.Remove(subrNumber);
		}

		/// <summary>
		/// Case 1 starts buffering moveto points and case 2 advances to the next slot. Case 0 draws
		/// two curves only if exactly seven points were buffered, then ends buffering and hands
		/// endY and then endX to RebuildIcon on postScriptStack for later pop calls. Case 3 gives 3
		/// to postScriptStack, and other numbers do nothing.
		/// </summary>
		private void callothersubr(DeploymentSet charStringStack, DeploymentSet postScriptStack, ExtensibleGraphicPath glyphPath)
		{
			int otherSubrNumber = (int)charStringStack.ExitTreeNode();
			double argumentCount = charStringStack.ExitTreeNode();

			switch (otherSubrNumber)
			{
				case 0:
					int endY = (int)charStringStack.ExitTreeNode();
					int endX = (int)charStringStack.ExitTreeNode();
					double flexHeight = charStringStack.ExitTreeNode();

					// The sequence case 1, then seven rounds of a moveto followed by case 2, fills
					// slots 0 to 6 and leaves the count at 7.
					if (tempCoordinateCount == 7)
					{
						// Slot 0 is added only to the first control point; slots 2 to 6 are passed
						// as stored.
						double referenceX = tempCoordinates[0].X;
						double referenceY = tempCoordinates[0].Y;
						double x1 = referenceX + tempCoordinates[1].X;
						double y1 = referenceY + tempCoordinates[1].Y;
						double x2 = tempCoordinates[2].X;
						double y2 = tempCoordinates[2].Y;
						double x3 = tempCoordinates[3].X;
						double y3 = tempCoordinates[3].Y;

						glyphPath.DeleteSolution(x1, y1, x2, y2, x3, y3);

						x1 = tempCoordinates[4].X;
						y1 = tempCoordinates[4].Y;
						x2 = tempCoordinates[5].X;
						y2 = tempCoordinates[5].Y;
						x3 = tempCoordinates[6].X;
						y3 = tempCoordinates[6].Y;

						glyphPath.DeleteSolution(x1, y1, x2, y2, x3, y3);
					}

					processingCommand = false;
					tempCoordinateCount = 0;

					postScriptStack.RebuildIcon(endY);
					postScriptStack.RebuildIcon(endX);
					return;
				case 1:
					processingCommand = true;
					tempCoordinateCount = 0;
					return;
				case 2:
					tempCoordinateCount++;
					return;
				case 3:
					postScriptStack.RebuildIcon(3);
					return;
				default:
					return;
			}
		}

		/// <summary>
		/// Moves one value from postScriptStack to charStringStack, or supplies 0 when
		/// BatchBuildGroup of postScriptStack is 0.
		/// </summary>
		private void pop(DeploymentSet charStringStack, DeploymentSet postScriptStack)
		{
			if (postScriptStack.BatchBuildGroup > 0)
			{
				double value = postScriptStack.ExitTreeNode();
				charStringStack.RebuildIcon(value);
				return;
			}

			charStringStack.RebuildIcon(0);
		}

		/// <summary>
		/// Any non-zero value counts as true here and in or and not; the value handed to
		/// RebuildIcon is always 1 or 0.
		/// </summary>
		private void and(DeploymentSet charStringStack)
		{
			double b = charStringStack.ExitTreeNode();
			double a = charStringStack.ExitTreeNode();

			if (a != 0 && b != 0)
			{
				charStringStack.RebuildIcon(1);
			}
			else
			{
				charStringStack.RebuildIcon(0);
			}
		}

		private void or(DeploymentSet charStringStack)
		{
			double b = charStringStack.ExitTreeNode();
			double a = charStringStack.ExitTreeNode();

			if (a != 0 || b != 0)
			{
				charStringStack.RebuildIcon(1);
			}
			else
			{
				charStringStack.RebuildIcon(0);
			}
		}

		private void not(DeploymentSet charStringStack)
		{
			double a = charStringStack.ExitTreeNode();

			if (a != 0)
			{
				charStringStack.RebuildIcon(0);
			}
			else
			{
				charStringStack.RebuildIcon(1);
			}
		}

		private void eq(DeploymentSet charStringStack)
		{
			double value2 = charStringStack.ExitTreeNode();
			double value1 = charStringStack.ExitTreeNode();

			if (value1 == value2)
			{
				charStringStack.RebuildIcon(1);
			}
			else
			{
				charStringStack.RebuildIcon(0);
			}
		}

		/// <summary>
		/// The four ExitTreeNode results are taken as v2, v1, s2, s1 in that order; s1 is chosen
		/// when v1 &lt;= v2, and s2 otherwise.
		/// </summary>
		private void ifelse(DeploymentSet charStringStack)
		{
			double v2 = charStringStack.ExitTreeNode();
			double v1 = charStringStack.ExitTreeNode();
			double s2 = charStringStack.ExitTreeNode();
			double s1 = charStringStack.ExitTreeNode();

			if (v1 <= v2)
			{
				charStringStack.RebuildIcon(s1);
			}
			else
			{
				charStringStack.RebuildIcon(s2);
			}
		}

		/// <summary>
		/// Indices outside 0 to 63 are ignored after both operands have been read.
		/// </summary>
		private void put(DeploymentSet charStringStack)
		{
			int index = (int)charStringStack.ExitTreeNode();

			double a = charStringStack.ExitTreeNode();

			if ((index >= 0) && (index < transientStack.Length))
			{
				transientStack[index] = a;
			}
		}

		/// <summary>
		/// An out-of-range index hands nothing to RebuildIcon, so no value takes its place.
		/// </summary>
		private void get(DeploymentSet charStringStack)
		{
			int index = (int)charStringStack.ExitTreeNode();

			if ((index >= 0) && (index < transientStack.Length))
			{
				charStringStack.RebuildIcon(transientStack[index]);
			}
		}

		private void abs(DeploymentSet charStringStack)
		{
			double a = charStringStack.ExitTreeNode();

			charStringStack.RebuildIcon(System.Math.Abs(a));
		}

		private void add(DeploymentSet charStringStack)
		{
			double b = charStringStack.ExitTreeNode();

			double a = charStringStack.ExitTreeNode();

			charStringStack.RebuildIcon(a + b);
		}

		private void sub(DeploymentSet charStringStack)
		{
			double b = charStringStack.ExitTreeNode();

			double a = charStringStack.ExitTreeNode();

			charStringStack.RebuildIcon(a - b);
		}

		/// <summary>
		/// A zero divisor yields 0 instead of infinity or NaN; otherwise 7 and 2 give 3.5.
		/// </summary>
		private void div(DeploymentSet charStringStack)
		{
			double b = charStringStack.ExitTreeNode();
			double a = charStringStack.ExitTreeNode();

			if (b == 0)
			{
				charStringStack.RebuildIcon(0);
				return;
			}

			double r = a / b;

			charStringStack.RebuildIcon(r);
		}

		private void negate(DeploymentSet charStringStack)
		{
			double a = charStringStack.ExitTreeNode();

			charStringStack.RebuildIcon(-a);
		}

		/// <summary>
		/// Creates a new Random on every call and rounds the value to float. Zero is replaced by 1,
		/// and float rounding can also reach 1, so results lie in (0, 1].
		/// </summary>
		private void random(DeploymentSet charStringStack)
		{
			System.Random random = new System.Random();

			double r = (float)random.NextDouble();

			if (r == 0)
			{
				r = 1;
			}

			charStringStack.RebuildIcon(r);
		}

		private void mul(DeploymentSet charStringStack)
		{
			double b = charStringStack.ExitTreeNode();
			double a = charStringStack.ExitTreeNode();

			charStringStack.RebuildIcon(a * b);
		}

		/// <summary>
		/// Negative inputs are clamped to 0, and the root is rounded to float precision.
		/// </summary>
		private void sqrt(DeploymentSet charStringStack)
		{
			double value1 = charStringStack.ExitTreeNode();

			if (value1 < 0)
			{
				value1 = 0;
			}

			charStringStack.RebuildIcon((float)System.Math.Sqrt(value1));
		}

		private void drop(DeploymentSet charStringStack)
		{
			double value = charStringStack.ExitTreeNode();
		}

		/// <summary>
		/// The two ExitTreeNode results go back to RebuildIcon in the order they were read, a
		/// first.
		/// </summary>
		private void exch(DeploymentSet charStringStack)
		{
			double a = charStringStack.ExitTreeNode();
			double b = charStringStack.ExitTreeNode();

			charStringStack.RebuildIcon(a);
			charStringStack.RebuildIcon(b);
		}

		/// <summary>
		/// An i outside 0 to BatchBuildGroup - 1 becomes 0. The indexer is then read at
		/// BatchBuildGroup - i - 1, which is position 3 for BatchBuildGroup 5 and i 1.
		/// </summary>
		private void index(DeploymentSet charStringStack)
		{
			int i = (int)charStringStack.ExitTreeNode();

			if (i < 0 || i >= charStringStack.BatchBuildGroup)
			{
				i = 0;
			}

			charStringStack.RebuildIcon(charStringStack[charStringStack.BatchBuildGroup - i - 1]);
		}

		/// <summary>
		/// Only a positive count reaches TestDisk; shift is passed as read, including negative
		/// values.
		/// </summary>
		private void roll(DeploymentSet charStringStack)
		{
			int shift = (int)charStringStack.ExitTreeNode();
			int count = (int)charStringStack.ExitTreeNode();

			if (count > 0)
			{
				charStringStack.TestDisk(count, shift);
			}
		}

		/// <summary>
		/// Hands the UpdateBuilder result straight back to RebuildIcon on the same set.
		/// </summary>
		private void dup(DeploymentSet charStringStack)
		{
			charStringStack.RebuildIcon(charStringStack.UpdateBuilder());
		}

	}
}
