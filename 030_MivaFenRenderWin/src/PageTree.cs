/*
 * Interprets Type 1 glyph charstrings into drawing calls on an ExtensibleGraphicPath. CheckLine
 * fetches a glyph's bytes from the ToolbarService, resets per-glyph state and hands the bytes to
 * PublishAspect. PublishAspect decodes number bytes onto a FileHelper and sends each operator byte
 * to a handler, which takes its operands from that helper and calls the path. Subroutine calls and
 * accented-character composition re-enter PublishAspect with the same two FileHelper instances and
 * the same calledSubroutines set, so operands and flex state carry across nested calls. Flex hints
 * are gathered through othersubrs 1 and 2 into flexPoints and drawn as two curves by othersubr 0;
 * the finished path is then scaled and added to the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Keeps interpreter state in fields (subroutine set, depth counter, flex points, put/get
	/// storage), so one instance interprets one glyph at a time; CheckLine resets the subroutine
	/// and flex parts before each run, while postScriptStack keeps its values across glyphs.
	/// </summary>
	class PageTree
	{
		/// <summary>
		/// Subroutine numbers on the current callsubr chain; ClearReference adds a number before
		/// running it and removes it afterwards, so only a recursive call is refused.
		/// </summary>
		private Dictionary<int, int> calledSubroutines;
		/// <summary>
		/// Nesting depth of seac composition, checked against 8 in SaveDialog.
		/// </summary>
		int subrCount;
		private byte[] argStack;
		private ToolbarService fontDict;
		/// <summary>
		/// Storage for the put and get handlers; indices outside 0..63 are ignored.
		/// </summary>
		private double[] postScriptStack;
		private bool flexMode;
		/// <summary>
		/// Seven points collected between othersubr 1 and othersubr 0: a reference point followed
		/// by the control and end points of two curves.
		/// </summary>
		private PdfPoint[] flexPoints;
		/// <summary>
		/// Index of the next flex point to fill; othersubr 2 advances it, and othersubr 0 draws
		/// only when it has reached 7.
		/// </summary>
		private int flexStarted;

		internal PageTree(ToolbarService fontDict)
		{
			this.fontDict = fontDict;
			this.argStack = new byte[32];
			this.postScriptStack = new double[64];

			this.flexPoints = new PdfPoint[7];

			this.calledSubroutines = new Dictionary<int, int>();
		}

		//steps through all symbols in the Type1 string and executes all Opcodes
		internal GlyphDefinition CheckLine(int name, ExtensibleGraphicPath gp)
		{
			// Returned empty when the code is 256 or more or when no glyph bytes are found.
			GlyphDefinition gd = new GlyphDefinition();

			if (name >= 256)
			{
				//not supported
				return gd;
			}

			byte[] glyphData = this.fontDict.HidePath(name);
			if (glyphData != null)
			{
				// Cleared here because ClearReference and SaveDialog leave these fields in use
				// during a run, and a glyph must not inherit them from the previous one.
				this.calledSubroutines.Clear();
				this.subrCount = 0;

				this.flexMode = false;
				this.flexStarted = 0;

				gp.SplitDockingPane();
				// fh is the operand stack; lh receives values that othersubrs hand back, which the
				// pop operator moves onto fh.
				FileHelper fh = new FileHelper();
				FileHelper lh = new FileHelper();
				this.PublishAspect(glyphData, 0, fh, lh, gp, calledSubroutines);

				//scale path
				PdfMatrix pm = new PdfMatrix(1.0 / fontDict.ConnectOutline, 0, 0, 1.0/fontDict.ConnectOutline, 0, 0);
				gp.CheckLine(pm);

				gd.CloseCondition.Add(gp.FindOutline());
			}

			return gd;
		}

		/// <summary>
		/// Walks data byte by byte: bytes below 32, 255 and 28 are operators or special number
		/// forms, and the rest are compact numbers, pushed onto fileHelper as doubles; the pc
		/// argument is only passed on to nested calls.
		/// </summary>
		private void PublishAspect(byte[] data, int pc, FileHelper fileHelper, FileHelper localSubrsHelper, ExtensibleGraphicPath gp, Dictionary<int, int> calledSubroutines)
		{
			bool first = true;
			int b0;
			double value = 0;
			for (int j = 0; j < data.Length; j++)
			{
				b0 = data[j];
				// One-byte form: 32..246 maps to -107..107, so 139 gives 0 and 246 gives 107.
				if (b0 >= 32 & b0 <= 246)
				{
					value = b0 - 139;

					fileHelper.FormatStream(value);
				}
				else if ((b0 == 247) | (b0 == 248) | (b0 == 249) | (b0 == 250))
				{
					//+256...+1131
					if (j + 1 < data.Length)
					{
						int b1 = data[j + 1];
						// Two-byte positive form: 247 followed by 0 gives 108, and 250 followed by
						// 255 gives 3*256+255+108 = 1131.
						value = ((b0 - 247) * 256 + b1 + 108);
						fileHelper.FormatStream(value);
						//read 1 extra
						j++;
					}
					else
					{
						// A two-byte number cut off at the end of the data clears the operands and
						// ends this charstring.
						fileHelper.PublishAspect();
						return;
					}
				}
				else if ((b0 == 251) | (b0 == 252) | (b0 == 253) | (b0 == 254))
				{
					//-1... -256
					if (j + 1 < data.Length)
					{
						int b1 = data[j + 1];

						// Two-byte negative form: 251 followed by 0 gives -108, and 254 followed
						// by 255 gives -1131.
						value = (-(b0 - 251) * 256 - b1 - 108);
						fileHelper.FormatStream(value);
						//read 1 extra
						j++;
					}
					else
					{
						fileHelper.PublishAspect();
						return;
					}
				}
				else
				{
					switch (b0)
					{
						// These operator bytes are accepted and ignored, leaving the operands
						// where they are.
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
						case 255:
							// Four following bytes form a big-endian 32-bit integer; when the top
							// byte has its high bit set, the int arithmetic makes the result
							// negative.
							if (j + 4 < data.Length)
							{
								value = (data[j + 1] << 24) +
										(data[j + 2] << 16) +
										(data[j + 3] << 8) +
										(data[j + 4]);
							}
							else
							{
								fileHelper.PublishAspect();
								// On a truncated number the operands are cleared and the loop
								// moves on to the next byte, which is then read as an operator or
								// number.
								continue;
							}

							fileHelper.FormatStream(value);
							j += 4;
							break;
						case 28:
							if (j + 2 < data.Length)
							{
								// Casting to short makes the 16-bit value signed, so bytes 0xFF
								// 0xFE give -2.
								value = (short)((data[j + 1] << 8) + data[j + 2]);
								fileHelper.FormatStream(value);
								j += 2;
							}
							else
							{
								fileHelper.PublishAspect();
								continue;
							}

							break;

						case 0x01: // hstem
							ChangeFile(fileHelper);
							break;

						case 0x03: // vstem
							DetachDockingPane(fileHelper);
							break;

						case 0x04: // vmoveto
							UpdatePath(fileHelper, gp, ref first);
							break;

						case 0x05: // rlineto
							CleanReference(fileHelper, gp);
							break;

						case 0x06: // hlineto
							SplitBookmark(fileHelper, gp);
							break;

						case 0x07: // vlineto
							CloseProcess(fileHelper, gp);
							break;

						case 0x08: // rrcurveto
							ReplaceSymbol(fileHelper, gp);
							break;

						case 0x09: // closepath
							NavigateAssistant(fileHelper, gp);
							break;

						case 0x0A: // callsubr
							{
								// Runs the subroutine in place with the same operand stacks, so
								// values it leaves behind stay visible to the caller.
								this.ClearReference(pc, fileHelper, localSubrsHelper, gp, calledSubroutines);
							}

							break;

						case 0x0B: // return
							{
								SelectDeployment();
							}

							break;

						case 0x0C: // escape
							// An escape needs a second byte naming the operator; unknown second
							// bytes are ignored, but the byte is still skipped.
							if (j + 1 < data.Length)
							{
								switch (data[j + 1])
								{
									case 0x01: // vstem3
										this.SplitDockingPane(fileHelper);
										break;
									case 0x02: // hstem3
										AttachMemory(fileHelper);
										break;
									case 0x06: // seac
										SaveDialog(fileHelper, localSubrsHelper, gp, calledSubroutines);
										break;
									case 0x07: // sbw
										BatchBuildServer(fileHelper, gp);
										break;
									case 0x0C: // div
										ClearMemory(fileHelper);
										break;
									case 0x10: // callothersubr
										ReplaceAction(fileHelper, localSubrsHelper, gp);
										break;
									case 0x11: // pop
										SortComponent(fileHelper, localSubrsHelper);
										break;
									case 0x21: // setcurrentpoint
										SplitDomain(fileHelper, gp);
										break;
								}

								j++; // Skip next byte
							}
							else
							{
								//error. invalid bytes
								fileHelper.PublishAspect();
							}

							break;
						case 0x0D: // hsbw
							DisposeDisk(fileHelper, gp);
							break;
						case 0x0E: // endchar
							ToggleOutline(fileHelper, gp);
							break;

						case 0x12: // hstemhm
							ChangeFile(fileHelper);
							break;

						case 0x15: // rmoveto
							RebuildImage(fileHelper, gp, ref first);
							break;

						case 0x16: // hmoveto
							JoinPath(fileHelper, gp, ref first);
							break;

						case 0x1E: // vhcurveto
							OrderXmlFile(fileHelper, gp);
							break;

						case 0x1F: // hvcurveto
							AddPane(fileHelper, gp);
							break;

						default:
							//unrecognised
							break;
					}
				}
			}
		}

		//Hstem 1 - Horizontal Stem
		void ChangeFile(FileHelper fh)
		{
			// Stem hints are not applied: the two operands are taken and discarded, then the stack
			// is cleared.
			double y = fh.FreeTextFile();
			double _ = fh.FreeTextFile();

			fh.PublishAspect();
		}

		//Horizontal Stem 3 hstem3
		void AttachMemory(FileHelper fh)
		{
			double dxa = fh.FreeTextFile();
			double dya = fh.FreeTextFile();
			double dxb = fh.FreeTextFile();
			double dyb = fh.FreeTextFile();
			double dxc = fh.FreeTextFile();
			double dyc = fh.FreeTextFile();

			fh.PublishAspect();
		}

		//Vertical Stem vstem
		void DetachDockingPane(FileHelper fh)
		{
			double _ = fh.FreeTextFile();
			double _1 = fh.FreeTextFile();
			fh.PublishAspect();
		}

		//Vertical Stem 3 vstem3
		void SplitDockingPane(FileHelper fh)
		{
			double _ = fh.FreeTextFile();
			double _1 = fh.FreeTextFile();
			double _2 = fh.FreeTextFile();
			double _3 = fh.FreeTextFile();
			double _4 = fh.FreeTextFile();
			double _5 = fh.FreeTextFile();
			fh.PublishAspect();
		}

		/// <summary>
		/// Gives the number of mask bytes for stemCount stems at eight per byte, e.g. 9 stems give
		/// (9-1)/8+1 = 2; any operands present are first treated as a vstem.
		/// </summary>
		int CloneNetwork(FileHelper fh, ref int stemCount, ref bool first)
		{
			int stems = 0;

			if (fh.JoinImage > 0)
			{
				DetachDockingPane(fh);
			}

			if (stemCount > 0)
			{
				stems = (stemCount - 1) / 8 + 1;
			}


			fh.PublishAspect();

			return stems;
		}

		int NavigateConfig(FileHelper fh, ref int stemCount, ref bool first)
		{
			int stems = 0;

			if (fh.JoinImage > 0)
			{
				DetachDockingPane(fh);
			}

			if (stemCount > 0)
			{
				stems = (stemCount - 1) / 8 + 1;
			}


			fh.PublishAspect();

			return stems;
		}

		//Setcurrentpoint 33 setcurrentpoint
		void SplitDomain(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double y = fh.FreeTextFile();
			double _ = fh.FreeTextFile();

			fh.PublishAspect();
		}

		//Hsbw 13 hsbw
		void DisposeDisk(FileHelper fh, ExtensibleGraphicPath gp)
		{
			// Only the second value taken reaches the path, as the first argument of DisposeDisk
			// with 0 as the second.
			double _ = fh.FreeTextFile();
			double y = fh.FreeTextFile();

			gp.DisposeDisk(y, 0);

			fh.PublishAspect();
		}

		//Sbw 12 7 sbw
		void BatchBuildServer(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double _ = fh.FreeTextFile();
			double _1 = fh.FreeTextFile();
			double _0 = fh.FreeTextFile();
			double _2 = fh.FreeTextFile();

			// Passes the fourth and third values taken, in that order.
			gp.DisposeDisk(_2, _0);

			fh.PublishAspect();
		}

		//Rmoveto 21 rmoveto
		void RebuildImage(FileHelper fh, ExtensibleGraphicPath gp, ref bool first)
		{
			double xV1 = fh.FreeTextFile();
			double y0 = fh.FreeTextFile();

			// Between othersubr 1 and othersubr 0 the move is only recorded as a flex point, so no
			// pen movement reaches the path until the flex is drawn.
			if (this.flexMode &&
				this.flexStarted >= 0 && this.flexStarted < 7)
			{
				this.flexPoints[this.flexStarted] = new PdfPoint();
				//logic is flipped
				this.flexPoints[this.flexStarted].X = y0;
				this.flexPoints[this.flexStarted].Y = xV1;
			}
			else
			{
				gp.JoinPath(y0, xV1);
			}

			fh.PublishAspect();
			return;
		}

		//Hmoveto 22 hmoveto
		void JoinPath(FileHelper fh, ExtensibleGraphicPath gp, ref bool first)
		{
			double xV1 = fh.FreeTextFile();

			if (this.flexMode &&
				this.flexStarted >= 0 && this.flexStarted < 7)
			{
				this.flexPoints[this.flexStarted] = new PdfPoint();
				//logic is flipped
				this.flexPoints[this.flexStarted].X = (float)xV1;
				this.flexPoints[this.flexStarted].Y = 0;
			}
			else
			{

				gp.JoinPath(xV1, 0);
			}

			fh.PublishAspect();
			return;
		}

		//Vmoveto 4 vmoveto
		void UpdatePath(FileHelper fh, ExtensibleGraphicPath gp, ref bool first)
		{
			double dY = fh.FreeTextFile();

			if (this.flexMode &&
				this.flexStarted >= 0 && this.flexStarted < 7)
			{
				this.flexPoints[this.flexStarted] = new PdfPoint();
				//logic is flipped
				this.flexPoints[this.flexStarted].X = 0;
				this.flexPoints[this.flexStarted].Y = dY;
			}
			else
			{
				gp.JoinPath(0, dY);
			}

			fh.PublishAspect();
			return;
		}

		//Rlineto 5 rlineto
		void CleanReference(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double yV1 = fh.FreeTextFile();
			double xV1 = fh.FreeTextFile();

			// The second value taken is the x offset, so operands are passed in reverse of the
			// order they were taken.
			gp.CleanReference(xV1, yV1);

			fh.PublishAspect();
			return;
		}

		//Hlineto 6 hlineto
		void SplitBookmark(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double xV1 = fh.FreeTextFile();

			gp.CleanReference(xV1, 0);

			fh.PublishAspect();
			return;
		}

		//Vlineto 7 vlineto
		void CloseProcess(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double yV1 = fh.FreeTextFile();
			// Draws a vertical line from the single operand; unlike the other line handlers, it
			// leaves the remaining operands in place.
			gp.CleanReference(0, yV1);
		}

		//Rrcurveto 8 rrcurveto
		void ReplaceSymbol(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double yV3 = fh.FreeTextFile();
			double xV3 = fh.FreeTextFile();
			double yV2 = fh.FreeTextFile();
			double xV2 = fh.FreeTextFile();
			double yV1 = fh.FreeTextFile();
			double xV1 = fh.FreeTextFile();
			// Operands are taken last-to-first and passed first-to-last as three x,y pairs.
			gp.ProcessWindow(xV1, yV1, xV2, yV2, xV3, yV3);

			fh.PublishAspect();
			return;
		}

		//Rcurveline 24 rcurveline
		void ProcessWindow(FileHelper fh, ExtensibleGraphicPath gp)
		{
			// Draws a curve for each group while at least eight operands remain, then uses the
			// last two for a closing line.
			while (fh.JoinImage >= 8)
			{
				double y1 = fh.CheckLine();
				double x1 = fh.CheckLine();
				double x2 = fh.CheckLine();
				double y2 = fh.CheckLine();
				double x3 = fh.CheckLine();
				double y3 = fh.CheckLine();

				gp.ProcessWindow(y1, x1, x2, y2, x3, y3);
			}

			double y = fh.CheckLine();
			double x = fh.CheckLine();
			gp.CleanReference(y, x);

			fh.PublishAspect();
			return;
		}

		//Rlinecurve 25 rlinecurve
		void ResolveXmlFile(FileHelper fh, ExtensibleGraphicPath gp)
		{
			// Takes line pairs while eight or more operands remain, leaving six for the final
			// curve.
			while (fh.JoinImage >= 8)
			{
				double x1 = fh.CheckLine();
				double y1 = fh.CheckLine();
				gp.CleanReference(x1, y1);
			}

			double x = fh.CheckLine();
			double y = fh.CheckLine();
			double z = fh.CheckLine();
			double w = fh.CheckLine();
			double v = fh.CheckLine();
			double u = fh.CheckLine();
			gp.ProcessWindow(x, y, z, w, v, u);

			fh.PublishAspect();
			return;
		}

		//Vvcurveto 26 vvcurveto
		void FindOutline(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double x2 = 0;
			// An odd count means a leading value, used only by the first curve; x2 is reset to 0
			// after that curve.
			if (fh.JoinImage % 2 == 1)
			{
				x2 = fh.CheckLine();
			}

			while (fh.JoinImage >= 4)
			{
				double aX1 = fh.CheckLine();
				double aX2 = fh.CheckLine();
				double bFirst = fh.CheckLine();
				double bX2 = fh.CheckLine();
				gp.ProcessWindow(x2, aX1, aX2,
					bFirst, 0, bX2);

				x2 = 0;
			}

			fh.PublishAspect();
			return;
		}

		//Hhcurveto 27 hhcurveto
		void UpdateConnection(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double y1 = 0;
			// As with the vertical form, an odd operand count supplies a leading value that only
			// the first curve uses.
			if (fh.JoinImage % 2 == 1)
			{
				y1 = fh.CheckLine();
			}

			while (fh.JoinImage >= 4)
			{
				double bFirst = fh.CheckLine();
				double aY1 = fh.CheckLine();
				double aY2 = fh.CheckLine();
				double aX2 = fh.CheckLine();
				gp.ProcessWindow(bFirst, y1, aY1,
					aY2, aX2, 0);

				y1 = 0;
			}

			fh.PublishAspect();
			return;
		}

		/// <summary>
		/// Vhcurveto 30 vhcurveto
		/// </summary>
		void OrderXmlFile(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double dya = fh.FreeTextFile();
			double dxa = fh.FreeTextFile();
			double dxb = fh.FreeTextFile();
			double dyb = fh.FreeTextFile();

			// The curve starts vertically and ends horizontally: zeros fill the first x offset and
			// the last y offset.
			gp.ProcessWindow(0, dyb, dxb, dxa, dya, 0);

			fh.PublishAspect();
			return;
		}

		//Hvcurveto 31 hvcurveto
		void AddPane(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double xV1 = fh.FreeTextFile();
			double yV1 = fh.FreeTextFile();
			double x2 = fh.FreeTextFile();
			double y2 = fh.FreeTextFile();

			// The curve starts horizontally and ends vertically, placing zeros in the positions
			// opposite to OrderXmlFile.
			gp.ProcessWindow(y2, 0, x2, yV1, 0, xV1);

			fh.PublishAspect();
			return;
		}

		// Flex 35 Flex
		void CleanLine(FileHelper fh, ExtensibleGraphicPath gp)
		{
			// Reads twelve values and draws two curves from them, six values each.
			double x1 = fh.CheckLine();
			double y1 = fh.CheckLine();
			double x2 = fh.CheckLine();
			double y2 = fh.CheckLine();
			double x3 = fh.CheckLine();
			double y3 = fh.CheckLine();
			gp.ProcessWindow(x1, y1, x2, y2, x3, y3);

			x1 = fh.CheckLine();
			y1 = fh.CheckLine();
			x2 = fh.CheckLine();
			y2 = fh.CheckLine();
			x3 = fh.CheckLine();
			y3 = fh.CheckLine();
			gp.ProcessWindow(x1, y1, x2, y2, x3, y3);

			fh.PublishAspect();
			return;
		}

		//   Hflex 34 Hflex
		void AddPlugin(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double x1 = fh.CheckLine();
			double y1 = fh.CheckLine();
			double x2 = fh.CheckLine();
			double y2 = fh.CheckLine();
			double x3 = fh.CheckLine();
			double x4 = fh.CheckLine();
			double x5 = fh.CheckLine();

			// Both curves stay on one horizontal line apart from the inner control points, so y is
			// 0 wherever no value is given.
			gp.ProcessWindow(x1, 0, y1, x2, y2, 0);
			gp.ProcessWindow(x3, 0, x4, 0, x5, 0);

			fh.PublishAspect();
			return;
		}

		//   Flex1 37 Flex1
		void DisconnectDockingPane(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double x1 = fh.CheckLine();
			double y1 = fh.CheckLine();
			double x2 = fh.CheckLine();
			double y2 = fh.CheckLine();
			double x3 = fh.CheckLine();
			double y3 = fh.CheckLine();
			double x4 = fh.CheckLine();
			double y4 = fh.CheckLine();
			double x5 = fh.CheckLine();
			double y5 = fh.CheckLine();
			double d6 = fh.CheckLine();
			// The last value becomes dx6 or dy6 depending on which total offset is larger; with dx
			// totals 50 and dy totals 10, d6 is used as dx6.
			double z = x1 + x2 + x3 + x4 + x5;
			double w = y1 + y2 + y3 + y4 + y5;
			double dx6 = 0;
			double dy6 = 0;
			if (Math.Abs(z) > Math.Abs(w))
			{
				dx6 = d6;
			}
			else
			{
				dy6 = d6;
			}

			gp.ProcessWindow(x1, y1, x2, y2, x3, y3);
			gp.ProcessWindow(x4, y4, x5, y5, dx6, dy6);

			fh.PublishAspect();
			return;
		}

		//   Hflex1 36 Hflex1
		void RemoveSymbol(FileHelper fh, ExtensibleGraphicPath gp)
		{
			double x1 = fh.CheckLine();
			double y1 = fh.CheckLine();
			double x2 = fh.CheckLine();
			double y2 = fh.CheckLine();
			double x3 = fh.CheckLine();
			double y3 = fh.CheckLine();
			// Nine values give two curves; the sixth value becomes the first x of the second
			// curve.
			gp.ProcessWindow(x1, y1, x2, y2, x3, 0);

			double x4 = fh.CheckLine();
			double y4 = fh.CheckLine();
			double x5 = fh.CheckLine();
			gp.ProcessWindow(y3, 0, x4, y4, x5, 0);

			fh.PublishAspect();
			return;
		}

		//   Closepath 9 closepath
		void NavigateAssistant(FileHelper fh, ExtensibleGraphicPath gp)
		{
			// Closes the subpath and leaves the operand stack as it is; endchar does the same.
			gp.InsertStream();
		}

		//   Endchar 14 endchar
		void ToggleOutline(FileHelper fh, ExtensibleGraphicPath gp)
		{
			gp.InsertStream();
		}

		//   Seac 12 6 seac
		void SaveDialog(FileHelper fh, FileHelper localSubrsHelper, ExtensibleGraphicPath gp, Dictionary<int, int> calledSubroutines)
		{
			// Counts seac nesting; at 8 or more, the composition is skipped.
			this.subrCount++;

			//don't allow it to go recursive infinitly, so arbitrarly limit to 8 depth
			if (this.subrCount >= 8)
			{
				return;
			}

			byte[] glyphData = null;
			byte[] outDeferred = null;

			double incrementMap = 0;
			double ascent = 0;

			BuildTreeNode(fh, out glyphData, out outDeferred, out incrementMap, out ascent);

			if (glyphData != null && outDeferred != null)
			{
				// Draws the glyph named by the third operand, applies the two offsets to the path,
				// then draws the glyph named by the fourth, sharing the operand stacks and
				// subroutine set.
				PublishAspect(outDeferred, 0, fh, localSubrsHelper, gp, calledSubroutines);
				gp.BatchBuildServer(incrementMap, ascent);
				PublishAspect(glyphData, 0, fh, localSubrsHelper, gp, calledSubroutines);
			}

			this.subrCount--;
		}

		void BuildTreeNode(FileHelper fh, out byte[] glyphData, out byte[] charStringData, out double incrementMap, out double ascent)
		{
			int gid = 0;
			int gid2 = 0;

			glyphData = charStringData = null;
			incrementMap = ascent = 0;

			// Works only with at least four operands; extra values are dropped until four remain,
			// which are then read as two offsets and two glyph numbers.
			if (fh.JoinImage >= 4)
			{
				while (fh.JoinImage >= 5)
				{
					fh.CheckLine();
				}

				incrementMap = fh.CheckLine();
				ascent = fh.CheckLine();
				gid2 = (int)fh.CheckLine();
				gid = (int)fh.CheckLine();

				charStringData = this.fontDict.DetachImage(gid2);

				glyphData = this.fontDict.DetachImage(gid);
			}
		}



		void SelectDeployment()
		{
			//return is not supported
		}

		/// <summary>
		/// 10 callsubr
		/// </summary>
		void ClearReference(int pc, FileHelper fileHelper, FileHelper localSubrsHelper, ExtensibleGraphicPath gp, Dictionary<int, int> calledSubroutines)
		{
			//some fonts use infinite recursion to mess up the "calledSubroutines" lists
			int calledFrom = (int)fileHelper.FreeTextFile();

			var want = calledSubroutines.ContainsKey(calledFrom);

			if (want)
			{
				//infinite recursion. go no further
				return;
			}

			calledSubroutines[calledFrom] = calledFrom;

			byte[] calledData = this.fontDict.CloneDrive(calledFrom);
			if (calledData != null)
			{
				this.PublishAspect(calledData, pc, fileHelper, localSubrsHelper, gp, calledSubroutines);
			}

			// Removing the number after the call lets the same subroutine be called again later,
			// outside its own call chain.
			bool b = calledSubroutines.Remove(calledFrom);
		}

		void ReplaceAction(FileHelper fh, FileHelper localSubrsHelper, ExtensibleGraphicPath gp)
		{
			//othersubrs 0, 1 and 2 handle flex
			int othersubrsNumber = (int)fh.FreeTextFile();
			// The argument count is taken but not used; each case takes its own fixed number of
			// values.
			double argumentCount = fh.FreeTextFile();

			int operator1;
			int count;
			double optype;

			switch (othersubrsNumber)
			{
				// case 0: finish flex
				case 0:
					operator1 = (int)fh.FreeTextFile();
					count = (int)fh.FreeTextFile();
					optype = fh.FreeTextFile();

					if (this.flexStarted == 7)
					{
						//the first point is relative to the second point of the same curve
						var pt = this.flexPoints[0];
						var pt1 = this.flexPoints[1];
						var pt2 = this.flexPoints[2];
						var pt3 = this.flexPoints[3];

						// The first control point adds the reference point to the first curve's
						// first offset; the other points are used as stored.
						gp.ProcessWindow((pt.X + pt1.X), (pt.Y + pt1.Y), pt2.X, pt2.Y, pt3.X, pt3.Y);

						pt = this.flexPoints[4];
						pt1 = this.flexPoints[5];
						pt2 = this.flexPoints[6];
						gp.ProcessWindow(pt.X, pt.Y, pt1.X, pt1.Y, pt2.X, pt2.Y);
					}

					this.flexMode = false;
					this.flexStarted = 0;

					// These values go onto localSubrsHelper, where later pop operators read them
					// back onto the main stack.
					localSubrsHelper.FormatStream(operator1);
					localSubrsHelper.FormatStream(count);

					break;
				// case 1: allow flex to collect points
				case 1:
					this.flexMode = true;
					this.flexStarted = 0;

					break;
				// case 2: add to flex points
				case 2:
					// Called after each recorded move inside a flex, so seven moves move this
					// index from 0 to 7.
					this.flexStarted += 1;
					break;
				case 3:
					// Leaves 3 for a following pop to read back.
					localSubrsHelper.FormatStream(3);

					break;
				default:
					break;
			}

			return;
		}

		/// <summary>
		/// 12 17 pop
		/// </summary>
		void SortComponent(FileHelper fhMe, FileHelper otherSubrsHelper)
		{
			// When nothing is waiting on the othersubr stack, 0 is pushed so that a later reader
			// still finds an operand.
			if (otherSubrsHelper.JoinImage > 0)
			{
				double val = otherSubrsHelper.FreeTextFile();
				fhMe.FormatStream(val);
			}
			else
			{
				fhMe.FormatStream(0);
			}
		}

		void RegisterMemory(FileHelper fh)
		{
			//and
			double x = fh.FreeTextFile();
			double y = fh.FreeTextFile();

			// Any nonzero value counts as true, and the result is 1 or 0.
			if (x != 0 & y != 0)
			{
				fh.FormatStream(1);
			}
			else
			{
				fh.FormatStream(0);
			}
		}

		void DisposeBitmap(FileHelper fh)
		{
			//or
			double x = fh.FreeTextFile();
			double y = fh.FreeTextFile();
			if (x != 0 | y != 0)
			{
				fh.FormatStream(1);
			}
			else
			{
				fh.FormatStream(0);
			}
		}

		void AllocateAspect(FileHelper fh)
		{
			//boolean if !0 return 0 if 0 return 1
			var a = fh.FreeTextFile();
			if (a != 0)
			{
				fh.FormatStream(0);
			}
			else
			{
				fh.FormatStream(1);
			}
		}

		void DisableFile(FileHelper fh)
		{
			//eqauls. if a equals b return 1 (true) else 0 (false)
			double a = fh.FreeTextFile();
			double b = fh.FreeTextFile();

			if (a == b)
			{
				fh.FormatStream(1);
			}
			else
			{
				fh.FormatStream(0);
			}
		}

		void EnableTeltanex(FileHelper fh)
		{
			//ifelse.
			double val1 = fh.FreeTextFile(); //double
			double val2 = fh.FreeTextFile();
			double wayTrue = fh.FreeTextFile();
			double wayFalse = fh.FreeTextFile();

			// Pushes the fourth value taken when the second taken is at most the first; otherwise
			// pushes the third.
			if (val2 <= val1)
			{
				fh.FormatStream(wayFalse);
			}
			else
			{
				fh.FormatStream(wayTrue);
			}
		}

		void SplitPartition(FileHelper fh)
		{
			//put
			int setIndex = (int)fh.FreeTextFile();
			double val = fh.FreeTextFile();

			// The index is taken before the value; indices outside the storage are dropped along
			// with the value.
			if (setIndex >= 0)
			{
				if (setIndex < this.postScriptStack.Length)
				{
					this.postScriptStack[setIndex] = val;
				}
			}
		}

		void UpdateStub(FileHelper fh)
		{
			//get
			int getIndex = (int)fh.FreeTextFile();
			// An index outside the storage pushes nothing, leaving the stack one value shorter.
			if (getIndex >= 0)
			{
				if (getIndex < this.postScriptStack.Length)
				{
					fh.FormatStream(this.postScriptStack[getIndex]);
				}
			}
		}

		void NavigateCondition(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double
			fh.FormatStream(Math.Abs(val));
		}

		void AttachAddin(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double
			double val1 = fh.FreeTextFile();
			fh.FormatStream(val1 + val);
		}

		void CopyFile(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double
			double val1 = fh.FreeTextFile();
			fh.FormatStream(val1 - val);
		}

		void ClearMemory(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double
			double val1 = fh.FreeTextFile();
			// Divides by the value taken first; a zero divisor pushes 0 instead of dividing.
			if (val == 0)
			{
				fh.FormatStream(0);
			}
			else
			{
				fh.FormatStream(val1 / val);
			}
		}

		void ExitCommand(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double
			fh.FormatStream(-val);
		}

		void FormatIcon(FileHelper fh)
		{
			//rand. pushes a number 0 < retVal <= 1 on the stack
			var retVal = (float)new Random().NextDouble();

			// NextDouble can return 0 but never 1, so mapping 0 to 1 gives a result in (0, 1].
			if (retVal == 0)
			{
				retVal = 1;
			}

			fh.FormatStream(retVal);
		}

		void CopyDomain(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double
			double val1 = fh.FreeTextFile();

			fh.FormatStream(val1 * val);
		}

		void CheckTextFile(FileHelper fh)
		{
			double val = fh.FreeTextFile(); //double

			// Negative input is clamped to 0, so the pushed root is never NaN.
			if (val < 0)
			{
				val = 0;
			}

			fh.FormatStream((float)Math.Sqrt(val));
		}

		void QuoteDirectory(FileHelper fh)
		{
			//currently not supported
			fh.FreeTextFile(); //double
		}

		void LoadMemory(FileHelper fh)
		{
			double val1 = fh.FreeTextFile(); //double
			double val2 = fh.FreeTextFile();

			// Pushes both values back in the order they were taken.
			fh.FormatStream(val1);
			fh.FormatStream(val2);
		}

		void DeployForm(FileHelper fh)
		{
			int offset = (int)fh.FreeTextFile();

			// The offset is checked against the operands still left after it was taken; any offset
			// out of range becomes 0.
			if (offset < 0 || offset >= fh.JoinImage)
			{
				offset = 0;
			}

			// Counts back from the top: with five operands and offset 1, element 3 is copied and
			// pushed.
			fh.FormatStream(fh[fh.JoinImage - offset - 1]);
		}

		void HideDockingPane(FileHelper fh)
		{
			int val = (int)fh.FreeTextFile();
			int popIndex = (int)fh.FreeTextFile();

			// The call is made only for a positive popIndex.
			if (popIndex > 0)
			{
				fh.AttachMemory(popIndex, val);
			}
		}

		void LoadProcess(FileHelper fh)
		{
			// Pushes back whatever fh.InsertStream returns.
			fh.FormatStream(fh.InsertStream());
		}
	}
}
