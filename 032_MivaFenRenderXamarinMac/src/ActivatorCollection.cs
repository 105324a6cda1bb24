/*
 * Decodes a font charstring, the Type 1 operator set named in the case comments, into an outline
 * on an ExtensibleGraphicPath for one glyph id. ExtractStore fetches the glyph bytes from the
 * DatabaseFactory and resets the per-glyph state. InsertPlugin then walks the bytes, adding
 * numbers to a PageSet operand stack and sending each operator to a handler that reads that stack
 * and draws on the path. Subroutine calls and seac composites re-enter InsertPlugin with the same
 * stacks and path. Flex and seac handling share state through instance fields, so a single
 * instance should decode one glyph at a time.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds per-glyph interpreter state, so one instance cannot decode two glyphs at once.
	/// </summary>
	internal class ActivatorCollection
	{
		/// <summary>
		/// Subroutine numbers on the current call path, used by SortToolbar to stop a subroutine
		/// from calling itself again.
		/// </summary>
		private Dictionary<int, int> contextDisposed;
		/// <summary>
		/// Nesting depth of seac composites, checked against 8 in TestAssembly.
		/// </summary>
		private int siteRegistry;

		/// <summary>
		/// Slots written by SortDeployment and read by PrintAssistant; indexes outside 0..63 are
		/// ignored.
		/// </summary>
		private double[] keyStore;
		/// <summary>
		/// Holds the seven relative points gathered while flex is active (begin flex sets it on,
		/// rmoveto fills it), which end flex turns into two curves.
		/// </summary>
		private PdfPoint[] cancelProcess;

		/// <summary>
		/// True between begin flex and end flex; while it is set, the moveto handlers store points
		/// instead of moving.
		/// </summary>
		private bool openSidebar;

		byte[] undoBatch;
		DatabaseFactory sessionCollection;

		/// <summary>
		/// Index of the next flex slot in cancelProcess; next flex adds one, and end flex draws
		/// only when it has reached 7.
		/// </summary>
		int beforeDetail;

		/// <summary>
		/// Only stores the font source and allocates fixed buffers; the per-glyph fields are reset
		/// in ExtractStore.
		/// </summary>
		internal ActivatorCollection(DatabaseFactory backupRegistry)
		{
			this.sessionCollection = backupRegistry;
			this.undoBatch = new byte[32];

			this.keyStore = new double[64];
			this.cancelProcess = new PdfPoint[7];

			this.contextDisposed = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when gid is 256 or higher or when no charstring exists
		/// for it.
		/// </summary>
		internal GlyphDefinition ExtractStore(int gid, ExtensibleGraphicPath graphics)
		{
			GlyphDefinition res = new GlyphDefinition();

			if (gid >= 256) return res;

			byte[] charString = this.sessionCollection.RemoveCommand(gid);
			if (charString != null)
			{
				// The flex, seac and recursion state must be cleared here, or leftovers from the
				// last glyph would change this glyph's outline.
				this.contextDisposed.Clear();
				this.siteRegistry = 0;
				this.openSidebar = false;
				this.beforeDetail = 0;

				graphics.CheckServer();

				PageSet stack = new PageSet();
				PageSet transientStack = new PageSet();

				// A fresh operand stack and a separate stack for othersubr results are used for
				// each glyph; callsubr and seac share them.
				this.InsertPlugin(charString, 0, stack, transientStack, graphics, this.contextDisposed);

				// Scales both axes by 1/QuoteActivator to turn font units into glyph space; with
				// 1000 a coordinate of 500 becomes 0.5.
				PdfMatrix mtx = new PdfMatrix(1.0 / this.sessionCollection.QuoteActivator, 0, 0, 1.0 / this.sessionCollection.QuoteActivator, 0, 0);

				graphics.ExtractStore(mtx);

				res.InsertToolbox.Add(graphics.EnablePath());
			}

			return res;
		}

		/// <summary>
		/// Walks the bytes once, feeding numbers to stash and operators to handlers; withContext
		/// and mode are passed through to subroutine calls unchanged.
		/// </summary>
		private void InsertPlugin(byte[] encodings, int withContext, PageSet stash, PageSet hideProcess, ExtensibleGraphicPath placeholderItem, Dictionary<int, int> mode)
		{
			bool cancelQueue = true;
			int encoding = 0;
			double number = 0.0;

			for (int i = 0; i < encodings.Length; i++)
			{
				encoding = encodings[i];

				// number

				if (encoding >= 32 && encoding <= 246)
				{
					// A single byte from 32 to 246 encodes byte minus 139, so 32 gives -107, 139
					// gives 0 and 246 gives 107.
					number = encoding - 139;
					stash.UpdateOptions(number);
				}
				else if (encoding >= 247 && encoding <= 250)
				{
					// A two-byte number missing its second byte clears the stack and ends decoding
					// of this charstring.
					if (i + 1 < encodings.Length)
					{
						int encodingNumberB = encodings[i + 1];
						// Bytes 247 to 250 plus one more byte give 108 to 1131; for example 250,
						// 255 gives 3*256+255+108 = 1131.
						number = (encoding - 247) * 256 + encodingNumberB + 108;
						stash.UpdateOptions(number);
						i++;
					}
					else
					{
						stash.InsertPlugin(); // syntax error
						break;
					}
				}
				else if (encoding >= 251 && encoding <= 254)
				{
					if (i + 1 < encodings.Length)
					{
						int encodingNumberB = encodings[i + 1];

						// The negative mirror of the case above: 251, 0 gives -108 and 254, 255
						// gives -1131.
						number = -(encoding - 251) * 256 - encodingNumberB - 108;
						stash.UpdateOptions(number);
						i++;
					}
					else
					{
						stash.InsertPlugin(); // syntax error
						break;
					}
				}
				else
				{
					switch (encoding)
					{
						// reserved
						case 2:
						// These bytes are skipped without touching the stack.
						case 15:
						case 16:
						case 17:
						case 19:
						case 20:
						case 23:
						case 24:
						case 25:
						case 26:
						case 27:
						case 29:
							continue;

						// number

						case 28:
							if (i + 2 < encodings.Length)
							{
								// Two following bytes form a big-endian 16-bit signed value; 0xFF,
								// 0xFE gives -2. If they are missing the stack is cleared and
								// decoding goes on with the next byte.
								number = (short)((encodings[i + 1] << 8) + encodings[i + 2]);
								stash.UpdateOptions(number);
								i += 2;
							}
							else
							{
								stash.InsertPlugin(); // syntax error
							}
							break;

						case 255:
							if (i + 4 < encodings.Length)
							{
								// Four following bytes form a big-endian 32-bit int in int
								// arithmetic, so 0x00, 0x01, 0x00, 0x00 gives 65536 and a first
								// byte of 0x80 or more gives a negative value.
								number = ((encodings[i + 1] << 24) + (encodings[i + 2] << 16) + (encodings[i + 3] << 8) + encodings[i + 4]);
							}
							else
							{
								stash.InsertPlugin(); // syntax error
								break;
							}

							stash.UpdateOptions(number);
							i += 4;
							break;

						// operator

						case 3: // vstem
							// The stem hint handlers only consume operands; no hints are applied
							// to the path.
							this.RebuildDirectory(stash);
							continue;

						case 1: // hstem
							this.ProcessPackage(stash);
							continue;

						case 18: // hstemhm
							this.ProcessPackage(stash);
							continue;

						case 4: // vmoveto
							this.HideServer(stash, placeholderItem, ref cancelQueue);
							continue;

						case 5: // rlineto
							this.FormatImage(stash, placeholderItem);
							continue;

						case 6: // hlineto
							this.UpdatePane(stash, placeholderItem);
							continue;

						case 7: // vlineto
							this.CopyMenu(stash, placeholderItem);
							continue;

						case 8: // rrcurveto
							this.CloneQueue(stash, placeholderItem);
							continue;

						case 9: // closepath
							this.OpenMenuItem(stash, placeholderItem);
							continue;

						case 10: // callsubr
							// The subroutine runs in a nested InsertPlugin call that returns when
							// its bytes run out.
							this.SortToolbar(withContext, stash, hideProcess, placeholderItem, mode);
							continue;

						case 11: // return
							// Does nothing, because a subroutine ends when the nested InsertPlugin
							// reaches the end of its bytes.
							this.IncreaseProcess();
							continue;

						case 12: // escape

							// Every escape consumes its second byte, including codes with no case,
							// which are skipped.
							if (i + 1 < encodings.Length)
							{
								switch (encodings[i + 1])
								{
									case 1: // vstem3
										this.CheckServer(stash);
										break;

									case 2: // hstem3
										this.DetachContext(stash);
										break;

									case 6: // seac
										this.TestAssembly(stash, hideProcess, placeholderItem, mode);
										break;

									case 7: // sbw
										this.QuoteFile(stash, placeholderItem);
										break;

									case 12: // div
										this.DetachBuilder(stash);
										break;

									case 16: // callothersubr
										this.AttachView(stash, hideProcess, placeholderItem);
										break;

									case 17: // pop
										this.CheckDomain(stash, hideProcess);
										break;

									case 33: // setcurrentpoint
										this.ExitTeltanex(stash, placeholderItem);
										break;
								}
								i++;
							}
							else
							{
								stash.InsertPlugin(); // syntax error
							}

							continue;

						case 13: // hsbw
							this.AddSelection(stash, placeholderItem);
							continue;

						case 14: // endchar
							this.DeleteFile(stash, placeholderItem);
							continue;

						case 21: // rmoveto
							this.PublishDomain(stash, placeholderItem, ref cancelQueue);
							continue;

						case 22: // hmoveto
							this.UnregisterAction(stash, placeholderItem, ref cancelQueue);
							continue;

						case 30: // vhcurveto
							this.RemoveIcon(stash, placeholderItem);
							continue;

						case 31: // hvcurveto
							this.CloneTeltanex(stash, placeholderItem);
							continue;

						default: // unknown operator
							continue;
					}
				}
			}
		}

		/// <summary>
		/// Takes two operands and clears the stack without drawing.
		/// </summary>
		private void ProcessPackage(PageSet s)
		{
			// dy1 y

			double y = s.SplitAspect();
			double dy1 = s.SplitAspect();

			s.InsertPlugin();
		}

		/// <summary>
		/// Takes six operands and clears the stack without drawing.
		/// </summary>
		private void DetachContext(PageSet stack)
		{
			// y0 dy0 y1 dy1 y2 dy2

			double dy2 = stack.SplitAspect();
			double y2 = stack.SplitAspect();
			double dy1 = stack.SplitAspect();
			double y1 = stack.SplitAspect();
			double dy0 = stack.SplitAspect();
			stack.SplitAspect();

			stack.InsertPlugin();
		}

		/// <summary>
		/// Takes two operands and clears the stack; UpdateEditor and UncheckAddin reuse it to
		/// consume stem pairs.
		/// </summary>
		private void RebuildDirectory(PageSet stack)
		{
			// x dx

			double dx = stack.SplitAspect();
			double x = stack.SplitAspect();

			stack.InsertPlugin();
		}

		/// <summary>
		/// Takes six operands and clears the stack without drawing.
		/// </summary>
		private void CheckServer(PageSet stack)
		{
			// x0 dx0 x1 dx1 x2 dx2

			stack.SplitAspect();
			double x2 = stack.SplitAspect();
			double dx1 = stack.SplitAspect();
			double x1 = stack.SplitAspect();
			double dx0 = stack.SplitAspect();
			double x0 = stack.SplitAspect();

			stack.InsertPlugin();
		}

		/// <summary>
		/// Counts the bytes a hint mask needs for optionShow stems as ceiling of n/8: 0 gives 0, 8
		/// gives 1, 9 gives 2.
		/// </summary>
		private int UpdateEditor(PageSet stack, ref int optionShow, ref bool willBreak)
		{
			int hstems = 0;

			if (stack.Attach > 0)
			{
				this.RebuildDirectory(stack);
			}

			if (optionShow > 0)
			{
				hstems = (optionShow - 1) / 8 + 1;
			}

			stack.InsertPlugin();

			return hstems;
		}

		/// <summary>
		/// Same count as UpdateEditor for locationSelected stems; for example 17 gives (16/8)+1 =
		/// 3.
		/// </summary>
		private int UncheckAddin(PageSet stack, ref int locationSelected, ref bool willBreak)
		{
			int vstems = 0;

			if (stack.Attach > 0)
			{
				this.RebuildDirectory(stack);
			}

			if (locationSelected > 0)
			{
				vstems = (locationSelected - 1) / 8 + 1;
			}

			stack.InsertPlugin();

			return vstems;
		}

		/// <summary>
		/// Takes the point and clears the stack; the path's current point is left as it is.
		/// </summary>
		private void ExitTeltanex(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double y = stack.SplitAspect();
			double x = stack.SplitAspect();

			stack.InsertPlugin();
		}

		/// <summary>
		/// The value taken first is dropped and the second becomes the side bearing x, with y fixed
		/// at 0.
		/// </summary>
		private void AddSelection(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			// sbx (wx)

			stack.SplitAspect();
			double sbx = stack.SplitAspect();

			placeholderItem.AddSelection(sbx, 0);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Four operands are taken, but only the side bearing pair reaches the path; the width pair
		/// is dropped.
		/// </summary>
		private void QuoteFile(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			// sbx sby wx wy

			double wy = stack.SplitAspect();
			double wx = stack.SplitAspect();
			double sby = stack.SplitAspect();
			double sbx = stack.SplitAspect();

			placeholderItem.AddSelection(sbx, sby);

			stack.InsertPlugin();
		}

		/// <summary>
		/// While flex is active, the offset goes into slot beforeDetail instead of moving the pen;
		/// past slot 6 it moves as usual.
		/// </summary>
		private void PublishDomain(PageSet stack, ExtensibleGraphicPath placeholderItem, ref bool willBreak)
		{
			double dy = stack.SplitAspect();
			double dx = stack.SplitAspect();

			if (this.openSidebar == true && this.beforeDetail >= 0)
			{
				if (this.beforeDetail < 7)
				{
					this.cancelProcess[this.beforeDetail] = new PdfPoint();
					this.cancelProcess[this.beforeDetail].X = dx;
					this.cancelProcess[this.beforeDetail].Y = dy;
				}
				else
				{
					placeholderItem.UnregisterAction(dx, dy);
				}
			}
			else
			{
				placeholderItem.UnregisterAction(dx, dy);
			}

			stack.InsertPlugin();
		}

		/// <summary>
		/// Horizontal form of the moveto handling above; the stored X is narrowed to float first.
		/// </summary>
		private void UnregisterAction(PageSet stack, ExtensibleGraphicPath placeholderItem, ref bool willBreak)
		{
			double dx = stack.SplitAspect();

			if (this.openSidebar == true)
			{
				if (this.beforeDetail >= 0 && this.beforeDetail < 7)
				{
					this.cancelProcess[this.beforeDetail] = new PdfPoint();
					this.cancelProcess[this.beforeDetail].X = (float)dx;
					this.cancelProcess[this.beforeDetail].Y = 0;
				}
				else
				{
					placeholderItem.UnregisterAction(dx, 0);
				}
			}
			else
			{
				placeholderItem.UnregisterAction(dx, 0);
			}

			stack.InsertPlugin();
		}

		/// <summary>
		/// Vertical form of the moveto handling, with X fixed at 0.
		/// </summary>
		private void HideServer(PageSet stack, ExtensibleGraphicPath placeholderItem, ref bool willBreak)
		{
			// dy1

			double dy = stack.SplitAspect();

			if (this.openSidebar == true && this.beforeDetail >= 0 && this.beforeDetail < 7)
			{
				this.cancelProcess[this.beforeDetail] = new PdfPoint();
				this.cancelProcess[this.beforeDetail].X = 0;
				this.cancelProcess[this.beforeDetail].Y = dy;
			}
			else
			{
				placeholderItem.UnregisterAction(0, dy);
			}

			stack.InsertPlugin();
		}

		/// <summary>
		/// Draws a relative line from the last two operands and clears the stack.
		/// </summary>
		private void FormatImage(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dy = stack.SplitAspect();
			double dx = stack.SplitAspect();

			placeholderItem.FormatImage(dx, dy);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Horizontal line: dy is 0.
		/// </summary>
		private void UpdatePane(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dx = stack.SplitAspect();

			placeholderItem.FormatImage(dx, 0);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Vertical line: dx is 0.
		/// </summary>
		private void CopyMenu(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dy = stack.SplitAspect();

			placeholderItem.FormatImage(0, dy);
		}

		/// <summary>
		/// The six operands are taken last-first into locals so they reach the path in dx1..dy3
		/// order.
		/// </summary>
		private void CloneQueue(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dy3 = stack.SplitAspect();
			double dx3 = stack.SplitAspect();
			double dy2 = stack.SplitAspect();
			double dx2 = stack.SplitAspect();
			double dy1 = stack.SplitAspect();
			double dx1 = stack.SplitAspect();

			placeholderItem.OrderGroup(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Draws curves from six values while at least 8 remain, then a line from the final two;
		/// for example 14 values give two curves and one line.
		/// </summary>
		private void OrderGroup(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			while (stack.Attach >= 8)
			{
				double dx1 = stack.ExtractStore();
				double dy1 = stack.ExtractStore();
				double dx2 = stack.ExtractStore();
				double dy2 = stack.ExtractStore();
				double dx3 = stack.ExtractStore();
				double dy3 = stack.ExtractStore();

				placeholderItem.OrderGroup(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			double dx = stack.ExtractStore();
			double dy = stack.ExtractStore();

			placeholderItem.FormatImage(dx, dy);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Draws lines while 8 or more values remain, then one curve; for example 10 values give
		/// two lines and a curve.
		/// </summary>
		private void TestEditor(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			while (stack.Attach >= 8)
			{
				double dx = stack.ExtractStore();
				double dy = stack.ExtractStore();

				placeholderItem.FormatImage(dx, dy);
			}

			double dx1 = stack.ExtractStore();
			double dy1 = stack.ExtractStore();
			double dx2 = stack.ExtractStore();
			double dy2 = stack.ExtractStore();
			double dx3 = stack.ExtractStore();
			double dy3 = stack.ExtractStore();

			placeholderItem.OrderGroup(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.InsertPlugin();
		}

		/// <summary>
		/// An odd count puts the first value into dx1 of the first curve only; then each group of
		/// four makes a curve with dx3 at 0. For example 5 values give one curve (v1, v2, v3, v4,
		/// 0, v5).
		/// </summary>
		private void EnablePath(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double item = 0;

			if (stack.Attach % 2 == 1)
			{
				item = stack.ExtractStore();
			}

			while (stack.Attach >= 4)
			{
				double dy1 = stack.ExtractStore();
				double dx2 = stack.ExtractStore();
				double dy2 = stack.ExtractStore();
				double dy3 = stack.ExtractStore();

				placeholderItem.OrderGroup(item, dy1, dx2, dy2, 0, dy3);
				item = 0;
			}

			stack.InsertPlugin();
		}

		/// <summary>
		/// Horizontal form of EnablePath: an odd leading value becomes dy1 of the first curve, and
		/// each group of four ends with dy3 at 0.
		/// </summary>
		private void ExtractRegistry(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dy = 0;

			if (stack.Attach % 2 == 1)
			{
				dy = stack.ExtractStore();
			}

			while (stack.Attach >= 4)
			{
				double dx1 = stack.ExtractStore();
				double dx2 = stack.ExtractStore();
				double dy2 = stack.ExtractStore();
				double dx3 = stack.ExtractStore();

				placeholderItem.OrderGroup(dx1, dy, dx2, dy2, dx3, 0);
				dy = 0;
			}

			stack.InsertPlugin();
		}

		/// <summary>
		/// Curve that starts vertical and ends horizontal: dx1 and dy3 are 0.
		/// </summary>
		private void RemoveIcon(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dx3 = stack.SplitAspect();
			double dy2 = stack.SplitAspect();
			double dx2 = stack.SplitAspect();
			double dy1 = stack.SplitAspect();

			placeholderItem.OrderGroup(0, dy1, dx2, dy2, dx3, 0);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Curve that starts horizontal and ends vertical: dy1 and dx3 are 0.
		/// </summary>
		private void CloneTeltanex(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dy3 = stack.SplitAspect();
			double dy2 = stack.SplitAspect();
			double dx2 = stack.SplitAspect();
			double dx1 = stack.SplitAspect();

			placeholderItem.OrderGroup(dx1, 0, dx2, dy2, 0, dy3);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Draws two curves from twelve values taken in the order ExtractStore gives them.
		/// </summary>
		private void ReduceAction(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dx1 = stack.ExtractStore();
			double dy1 = stack.ExtractStore();
			double dx2 = stack.ExtractStore();
			double dy2 = stack.ExtractStore();
			double dx3 = stack.ExtractStore();
			double dy3 = stack.ExtractStore();

			placeholderItem.OrderGroup(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = stack.ExtractStore();
			dy1 = stack.ExtractStore();
			dx2 = stack.ExtractStore();
			dy2 = stack.ExtractStore();
			dx3 = stack.ExtractStore();
			dy3 = stack.ExtractStore();

			placeholderItem.OrderGroup(dx1, dy1, dx2, dy2, dx3, dy3);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Draws two curves from seven values, filling the rest of the coordinates with 0.
		/// </summary>
		private void ShowCommand(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dxc = stack.ExtractStore();
			double dx5 = stack.ExtractStore();
			double dx4 = stack.ExtractStore();
			double dx3 = stack.ExtractStore();
			double dx2 = stack.ExtractStore();
			double dx1 = stack.ExtractStore();
			double dy6 = stack.ExtractStore();

			placeholderItem.OrderGroup(dxc, 0, dx5, dx4, dx3, 0);
			placeholderItem.OrderGroup(dx2, 0, dx1, 0, dy6, 0);

			stack.InsertPlugin();
		}

		/// <summary>
		/// The last value is a horizontal offset if the summed dx is larger in size than the summed
		/// dy, else vertical; for example sums 100 and 20 make it dx6.
		/// </summary>
		private void NavigatePage(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dxa = stack.ExtractStore();
			double dyb = stack.ExtractStore();
			double dxb = stack.ExtractStore();
			double dyc = stack.ExtractStore();
			double dxc = stack.ExtractStore();
			double dyd = stack.ExtractStore();
			double dxd = stack.ExtractStore();
			double dye = stack.ExtractStore();
			double dxe = stack.ExtractStore();
			double dyf = stack.ExtractStore();

			var dx = dxa + dxb + dxc + dxd + dxe;
			var dy = dyb + dyc + dyd + dye + dyf;

			var fd = stack.ExtractStore();
			double dx6 = 0;
			double dy6 = 0;

			if (Math.Abs(dx) > Math.Abs(dy))
			{
				dx6 = fd;
			}
			else
			{
				dy6 = fd;
			}

			placeholderItem.OrderGroup(dxa, dyb, dxb, dyc, dxc, dyd);
			placeholderItem.OrderGroup(dxd, dye, dxe, dyf, dx6, dy6);

			stack.InsertPlugin();
		}

		/// <summary>
		/// Draws two curves from nine values, filling the rest with 0.
		/// </summary>
		private void TestAssistant(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			double dx1 = stack.ExtractStore();
			double dx2 = stack.ExtractStore();
			double dy2 = stack.ExtractStore();
			double dx3 = stack.ExtractStore();
			double dx4 = stack.ExtractStore();
			double dx5 = stack.ExtractStore();
			double dy5 = stack.ExtractStore();
			double dy4 = stack.ExtractStore();
			double dy3 = stack.ExtractStore();

			placeholderItem.OrderGroup(dx1, dx2, dy2, dx3, dx4, 0);
			placeholderItem.OrderGroup(dx5, 0, dy5, dy4, dy3, 0);

			stack.InsertPlugin();
		}

		/// <summary>
		/// closepath and endchar both close the current subpath through SelectProcess.
		/// </summary>
		private void OpenMenuItem(PageSet stack, ExtensibleGraphicPath placeholderItem)
		{
			placeholderItem.SelectProcess();
		}

		private void DeleteFile(PageSet stack, ExtensibleGraphicPath graphics)
		{
			graphics.SelectProcess();
		}

		/// <summary>
		/// The depth counter is raised before the check, so composites nested 8 deep are skipped.
		/// </summary>
		private void TestAssembly(PageSet stack, PageSet transientStack, ExtensibleGraphicPath graphics, Dictionary<int, int> seacMode)
		{
			this.siteRegistry++;

			if (this.siteRegistry >= 8)
			{
				return; // prevent stack overflow
			}

			byte[] bchar;
			byte[] achar;
			double adx;
			double ady;

			// The base glyph is drawn first, then the path is moved by adx, ady, and then the
			// accent is drawn.
			this.HideRegistry(stack, out achar, out bchar, out adx, out ady);

			if (bchar != null && achar != null)
			{
				this.InsertPlugin(bchar, 0, stack, transientStack, graphics, seacMode);
				graphics.QuoteFile(adx, ady);
				this.InsertPlugin(achar, 0, stack, transientStack, graphics, seacMode);
			}

			this.siteRegistry--;
		}

		/// <summary>
		/// Needs at least four values; with fewer, both outputs stay null and TestAssembly draws
		/// nothing.
		/// </summary>
		private void HideRegistry(PageSet stack, out byte[] achar, out byte[] bchar, out double adx, out double ady)
		{
			int bchar_code = 0, achar_code = 0;

			adx = ady = 0;
			bchar = achar = null;

			if (stack.Attach >= 4)
			{
				// Values beyond the last four are removed first, leaving adx, ady and the two
				// character codes.
				while (stack.Attach >= 5)
				{
					double asb = stack.ExtractStore(); // asb is ignored
				}

				adx = stack.ExtractStore();
				ady = stack.ExtractStore();
				bchar_code = (int)stack.ExtractStore();
				achar_code = (int)stack.ExtractStore();

				bchar = this.sessionCollection.NavigateDockingPane(bchar_code);
				achar = this.sessionCollection.NavigateDockingPane(achar_code);
			}
		}

		private void IncreaseProcess()
		{
			return;
		}

		/// <summary>
		/// The subroutine number is taken from the stack even when the call is skipped.
		/// </summary>
		private void SortToolbar(int withContext, PageSet stack, PageSet hideContext, ExtensibleGraphicPath placeholderItem, Dictionary<int, int> mode)
		{
			int subrNumber = (int)stack.SplitAspect();

			if (mode.ContainsKey(subrNumber))
				return; // exit recursion

			// The number stays in mode only for the length of the nested call and is removed
			// afterwards, so a later call from a different path still runs.
			mode[subrNumber] = subrNumber;

			byte[] subr = this.sessionCollection.AddPackage(subrNumber);

			if (subr != null)
			{
				this.InsertPlugin(subr, withContext, stack, hideContext, placeholderItem, mode);
			}

			bool removed = mode.Remove(subrNumber);
		}

		/// <summary>
		/// The othersubr number is taken first and the next value is dropped.
		/// </summary>
		private void AttachView(PageSet stack, PageSet transientStack, ExtensibleGraphicPath placeholderItem)
		{
			// iarg1 iarg2 flex

			int index = (int)stack.SplitAspect();
			stack.SplitAspect();

			switch (index)
			{
				// end flex

				case 0:

					// End flex takes three more values and pushes the first two onto
					// transientStack for the following pop operators.
					int index1 = (int)stack.SplitAspect();
					int index2 = (int)stack.SplitAspect();
					double repN = stack.SplitAspect();

					// create a Curveto and a Lineto
					if (this.beforeDetail == 7)
					{
						// The first control offset is the sum of slots 0 and 1; slots 2 to 6 are
						// used as stored.
						double dx1 = this.cancelProcess[0].X;
						double dy1 = this.cancelProcess[0].Y;
						double dx2 = dx1 + this.cancelProcess[1].X;
						double dy2 = dy1 + this.cancelProcess[1].Y;
						double dx3 = this.cancelProcess[2].X;
						double dy3 = this.cancelProcess[2].Y;
						double dx4 = this.cancelProcess[3].X;
						double dy4 = this.cancelProcess[3].Y;

						placeholderItem.OrderGroup(dx2, dy2, dx3, dy3, dx4, dy4);

						dx2 = this.cancelProcess[4].X;
						dy2 = this.cancelProcess[4].Y;
						dx3 = this.cancelProcess[5].X;
						dy3 = this.cancelProcess[5].Y;
						dx4 = this.cancelProcess[6].X;
						dy4 = this.cancelProcess[6].Y;

						placeholderItem.OrderGroup(dx2, dy2, dx3, dy3, dx4, dy4);
					}

					// Flex ends whether or not all seven points arrived; with fewer than 7,
					// nothing is drawn.
					this.openSidebar = false;
					this.beforeDetail = 0;

					transientStack.UpdateOptions(index1);
					transientStack.UpdateOptions(index2);
					break;

				// begin flex
				case 1:

					// Begin flex: later rmoveto, hmoveto and vmoveto calls fill cancelProcess
					// starting at slot 0.
					this.openSidebar = true;
					this.beforeDetail = 0;
					break;

				// next flex

				case 2:

					// Moves to the next flex slot.
					this.beforeDetail++;
					break;

				// next index

				case 3:

					// Pushes 3 so the next pop returns it.
					transientStack.UpdateOptions(3);
					break;
			}
		}

		/// <summary>
		/// Moves one othersubr result onto the operand stack, or 0 if none are left.
		/// </summary>
		private void CheckDomain(PageSet stack, PageSet transientStack)
		{
			if (transientStack.Attach > 0)
			{
				double num = transientStack.SplitAspect();
				stack.UpdateOptions(num);
			}
			else
				stack.UpdateOptions(0);
		}

		/// <summary>
		/// Pushes 1 when both values are nonzero, otherwise 0.
		/// </summary>
		private void SortStub(PageSet stack)
		{
			// num1 num2 and

			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			if (num1 != 0 && num2 != 0)
			{
				stack.UpdateOptions(1);
			}
			else
			{
				stack.UpdateOptions(0);
			}
		}

		/// <summary>
		/// Pushes 1 when either value is nonzero, otherwise 0.
		/// </summary>
		private void DisconnectRegistry(PageSet stack)
		{
			// num1 num2 or

			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			if (num1 != 0 || num2 != 0)
			{
				stack.UpdateOptions(1);
			}
			else
			{
				stack.UpdateOptions(0);
			}
		}

		/// <summary>
		/// Pushes 1 only for zero.
		/// </summary>
		private void ExitRegistry(PageSet stack)
		{
			// num1 not

			double num = stack.SplitAspect();

			if (num != 0)
			{
				stack.UpdateOptions(0);
			}
			else // zero, false
			{
				stack.UpdateOptions(1);
			}
		}

		/// <summary>
		/// Pushes 1 when the two values are exactly equal, otherwise 0.
		/// </summary>
		private void UpdateTeltanex(PageSet stack)
		{
			// num1 num2 eq

			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			if (num1 == num2)
			{
				stack.UpdateOptions(1);
			}
			else
			{
				stack.UpdateOptions(0);
			}

		}

		private void ExtractTreeNode(PageSet stack)
		{
			// num1 num2 num3 num4 ifelse

			double num4 = stack.SplitAspect();
			double num3 = stack.SplitAspect();
			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			// For operands 5 7 1 2, 1 <= 2, so 5 is pushed; with 5 7 3 2 the result is 7.
			if (num3 <= num4)
			{
				stack.UpdateOptions(num1);
			}
			else
			{
				stack.UpdateOptions(num2);
			}
		}

		/// <summary>
		/// Takes the key first and then the value.
		/// </summary>
		private void SortDeployment(PageSet stack)
		{
			// value key put

			int index = (int)stack.SplitAspect();
			double num = stack.SplitAspect();

			if (index >= 0 && index < this.keyStore.Length)
			{
				this.keyStore[index] = num;
			}
		}

		private void PrintAssistant(PageSet stack)
		{
			// key get

			int index = (int)stack.SplitAspect();

			// An out-of-range key pushes nothing, so the stack has one fewer value.
			if (index >= 0 && index < this.keyStore.Length)
			{
				stack.UpdateOptions(this.keyStore[index]);
			}
		}

		/// <summary>
		/// Replaces the top value with its absolute value.
		/// </summary>
		private void SaveDeployment(PageSet stack)
		{
			double num1 = stack.SplitAspect();

			stack.UpdateOptions(Math.Abs(num1));
		}

		/// <summary>
		/// Pushes the sum of the two values.
		/// </summary>
		private void DisconnectFile(PageSet stack)
		{
			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			stack.UpdateOptions(num1 + num2);
		}

		/// <summary>
		/// num1 is the deeper operand: 10 3 gives 7.
		/// </summary>
		private void RebuildForm(PageSet stack)
		{
			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			stack.UpdateOptions(num1 - num2);
		}

		private void DetachBuilder(PageSet stack)
		{
			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			// Dividing by zero pushes 0 instead of raising an error; 10 4 gives 2.5.
			if (num2 == 0)
			{
				stack.UpdateOptions(0);
			}
			else
			{
				stack.UpdateOptions(num1 / num2);
			}
		}

		/// <summary>
		/// Negates the top value.
		/// </summary>
		private void ChangeStore(PageSet stack)
		{
			double num = stack.SplitAspect();

			stack.UpdateOptions(-num);
		}

		private void EnableDrive(PageSet stack)
		{
			Random random = new Random();
			// Narrowing to float can round a tiny value to 0, which is then replaced by 1, so the
			// result lies in (0, 1].
			double num = (float)random.NextDouble();

			// random value cannot be zero
			if (num == 0) num = 1;

			stack.UpdateOptions(num);
		}

		/// <summary>
		/// Pushes the product of the two values.
		/// </summary>
		private void CheckReference(PageSet stack)
		{
			double num2 = stack.SplitAspect();
			double num1 = stack.SplitAspect();

			stack.UpdateOptions(num1 * num2);
		}

		private void ReducePackage(PageSet stack)
		{
			double num = stack.SplitAspect();
			// A negative input is treated as 0, so the square root is always defined.
			if (num < 0) num = 0;
			stack.UpdateOptions((float)Math.Sqrt(num));
		}

		/// <summary>
		/// Drops one value.
		/// </summary>
		private void BatchBuildPartition(PageSet stack)
		{
			stack.SplitAspect();
		}

		/// <summary>
		/// Adds the two values back in the order they were taken, which swaps them if the stack is
		/// last in, first out.
		/// </summary>
		private void EnableIcon(PageSet stack)
		{
			double num1 = stack.SplitAspect();
			double num2 = stack.SplitAspect();
			stack.UpdateOptions(num1);
			stack.UpdateOptions(num2);
		}

		private void ResolveImage(PageSet stack)
		{
			var index = (int)stack.SplitAspect();

			// An out-of-range index falls back to 0.
			if (index < 0 || index >= stack.Attach)
				index = 0;

			// Index 0 reads the last element; for example with 4 values left and index 1, element
			// 2 is copied.
			stack.UpdateOptions(stack[stack.Attach - index - 1]);
		}

		private void ExtractEmulator(PageSet stack)
		{
			var num = (int)stack.SplitAspect();
			var j = (int)stack.SplitAspect();

			// A count of 0 or less leaves the stack as it is.
			if (j > 0)
			{
				stack.DetachContext(j, num);
			}
		}

		/// <summary>
		/// Pushes the value returned by SelectProcess on the stack.
		/// </summary>
		private void ReduceStub(PageSet stack)
		{
			stack.UpdateOptions(stack.SelectProcess());
		}
	}
}
