/*
 * Interprets Type 1 font charstrings into outlines on an ExtensibleGraphicPath. CloneDockingPane
 * gets a glyph's bytes from the owning DirectoryList and resets the per-glyph fields. It then
 * hands the bytes to AttachControl, which decodes numbers into the first ProcessContext and sends
 * each operator byte to a helper; the helper reads its arguments and adds moves, lines or curves
 * to the path. callsubr and seac re-enter AttachControl with the same contexts, path and
 * subroutine map, while flex is spread over several callothersubr calls through fistPointHeld,
 * glyphState and cachedGlyphPoints. Because this state lives in fields, an instance interprets one
 * glyph at a time, and the finished path is scaled by 1/RebuildImage into a GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Interpreter state shared by every helper below; each instance is bound to one DirectoryList.
	/// </summary>
	class StreamDesigner
	{
		/// <summary>
		/// Subroutine numbers on the current call path; AllocateBookmark adds a number before
		/// running that subroutine and removes it afterwards, so a subroutine that reaches itself
		/// again is skipped. Cleared at the start of every glyph.
		/// </summary>
		private Dictionary<int, int> s_InCalc = new Dictionary<int, int>();
		/// <summary>
		/// Nesting depth of seac (12 6) within the current glyph; ConnectMenu stops at 8 and
		/// CloneDockingPane resets it to 0.
		/// </summary>
		private int s_InProc;
		private byte[] stack;
		private DirectoryList owner;
		/// <summary>
		/// Storage slots written by JoinDeployment (put) and read by NavigateToolbox (get); indexes
		/// outside 0 to 63 are ignored, and the slots are not reset between glyphs.
		/// </summary>
		private double[] BorderStates;
		/// <summary>
		/// Set by othersubr 1 (start flex) and cleared by othersubr 0 (end flex); while set, the
		/// move operators store their offsets in cachedGlyphPoints instead of moving the path.
		/// </summary>
		private bool fistPointHeld;
		/// <summary>
		/// The seven flex offsets: slot 0 is added to slot 1 before drawing, slots 1 to 3 form the
		/// first curve and slots 4 to 6 the second.
		/// </summary>
		private PdfPoint[] cachedGlyphPoints;
		/// <summary>
		/// Slot the next flex move writes; othersubr 2 advances it after each move, so seven moves
		/// leave it at 7, the value ReplaceDirectory requires before drawing.
		/// </summary>
		private int glyphState;

		/// <summary>
		/// The owner supplies glyph, subroutine and seac component bytes and the RebuildImage
		/// divisor; the arrays are sized once and reused for every glyph.
		/// </summary>
		internal StreamDesigner(DirectoryList parent)
		{
			owner = parent;
			stack = new byte[32];
			BorderStates = new double[64];
			cachedGlyphPoints = new PdfPoint[7];
		}

		/// <summary>
		/// Returns an empty GlyphDefinition for offsets of 256 and above or when SearchAction
		/// yields no bytes. Otherwise it interprets the glyph into path and adds the result of
		/// path.ChangeMemory to ListMethod; path is reused between glyphs and is emptied with
		/// FreeXmlFile first.
		/// </summary>
		internal GlyphDefinition CloneDockingPane(int offset, ExtensibleGraphicPath path)
		{
			GlyphDefinition defData = new GlyphDefinition();

			if (offset >= 256)
				return defData;

			byte[] glyph = owner.SearchAction(offset);

			if (glyph != null)
			{
				// Leftover subroutine marks would skip this glyph's calls, and a flex left open by
				// an earlier glyph would divert this glyph's moves into cachedGlyphPoints.
				s_InCalc.Clear();
				s_InProc = 0;
				fistPointHeld = false;
				glyphState = 0;

				path.FreeXmlFile();

				// The first context carries the charstring's operands; the second receives
				// callothersubr results until pop (12 17) moves them back to the first.
				ProcessContext T_TheProcess = new ProcessContext();
				ProcessContext T1_ThePackage = new ProcessContext();

				AttachControl(glyph, 0, T_TheProcess, T1_ThePackage, path, s_InCalc);

				// Converts font units to the path's scale: with RebuildImage 1000, a point at 500
				// becomes 0.5.
				PdfMatrix matrix = new PdfMatrix(1d / owner.RebuildImage, 0, 0, 1d / owner.RebuildImage, 0, 0);
				path.CloneDockingPane(matrix);

				defData.ListMethod.Add(path.ChangeMemory());
			}

			return defData;
		}

		/// <summary>
		/// Walks a charstring byte by byte. Byte 28 and bytes 32 to 255 start numbers handed to
		/// DisconnectAssistant, and multi-byte forms advance i past their extra bytes; the other
		/// bytes are operators. callsubr and seac call back into this method with the same
		/// contexts, path and subroutine map, so operands and points flow through nested calls.
		/// calcInProc is only passed on to AllocateBookmark.
		/// </summary>
		private void AttachControl(byte[] chars, int calcInProc, ProcessContext stackmanagerContext, ProcessContext stackmanagerContext1, ExtensibleGraphicPath pathextend, Dictionary<int, int> subrused)
		{
			bool widthParsed = true;
			int code = 0;
			double double1 = 0;
			for (int i = 0; i < chars.Length; i++)
			{
				code = chars[i];

				if ((code >= 32) && (code <= 246))
				{
					// Single-byte number: 139 gives 0, 32 gives -107 and 246 gives 107.
					double1 = code - 139;
					stackmanagerContext.DisconnectAssistant(double1);
				}
				else if ((code >= 247) && (code <= 250))
				{
					//σ1 (w-247) × 256 + σ2 + 108
					if ((i + 1) < chars.Length)
					{
						int code1 = chars[i + 1];
						// Two-byte positive number: 247 followed by 0 gives 108; 250 followed by
						// 255 gives 3*256+255+108 = 1131.
						double1 = ((code - 247) * 256) + code1 + 108;
						stackmanagerContext.DisconnectAssistant(double1);
						i++;
					}
					else
					{
						// A two-byte number cut off at the end of the data ends this charstring,
						// after AttachControl() on the operand context.
						stackmanagerContext.AttachControl();
						//error
						return;
					}
				}
				else if ((code >= 251) && (code <= 254))
				{
					//-(v - 251) × 256– σ2– 108
					if ((i + 1) < chars.Length)
					{
						int code1 = chars[i + 1];
						// Negative mirror of the previous form: 251 followed by 0 gives -108; 254
						// followed by 255 gives -1131.
						double1 = -((code - 251) * 256) - code1 - 108;
						stackmanagerContext.DisconnectAssistant(double1);
						i++;
					}
					else
					{
						stackmanagerContext.AttachControl();
						//error
						return;
					}
				}
				else if (code == 28)
				{
					// The two following bytes are read big-endian and cast to short, so 28 0xFF
					// 0xFE yields -2 rather than 65534.
					if ((i + 2) < chars.Length)
					{
						// interpreted as the number in (σ1 << 8) | σ2
						double1 = (short)((chars[i + 1] << 8) + chars[i + 2]);
						stackmanagerContext.DisconnectAssistant(double1);
						i += 2;
					}
					else
					{
						// Here a cut-off value continues the loop instead of returning, so any
						// byte after the 28 is still decoded.
						stackmanagerContext.AttachControl();
						//error
						continue;
					}
				}
				else if (code == 255)
				{
					// Four bytes big-endian into a 32-bit int; a first byte of 128 or more lands
					// in the sign bit, so 255 followed by 0xFF 0xFF 0xFF 0xFF yields -1.
					if ((i + 4) < chars.Length)
					{
						//32-bit signed number
						double1 = (((chars[i + 1] << 24) + (chars[i + 2] << 16) + (chars[i + 3] << 8) + chars[i + 4]));
						stackmanagerContext.DisconnectAssistant(double1);
						i += 4;
					}
					else
					{
						stackmanagerContext.AttachControl();
						//error
						continue;
					}
				}
				else
				{
					// Codes 0 to 31 other than 28 are operators. Code 2 has no case, and cases
					// that only continue (hintmask, cntrmask, vstemhm, the Type 2 curve forms,
					// callgsubr) skip the byte without touching the stack or the path.
					switch (code)
					{
						case 0://Reserved
							continue;
						case 1://hstem
							ShowControl(stackmanagerContext);
							continue;
						case 3://vstem
							ReduceTreeNode(stackmanagerContext);
							continue;
						case 4://vmoveto
							CloneLine(stackmanagerContext, pathextend, ref widthParsed);
							continue;
						case 5://rlineto
							ConnectCommand(stackmanagerContext, pathextend);
							continue;
						case 6://hlineto
							ResolveImage(stackmanagerContext, pathextend);
							continue;
						case 7://vlineto
							BatchBuildSelection(stackmanagerContext, pathextend);
							continue;
						case 8://rrcurveto
							InsertProcess(stackmanagerContext, pathextend);
							continue;
						case 9://closepath
							HideVector(stackmanagerContext, pathextend);
							continue;
						// The subroutine runs with the same contexts and path, so operands it
						// leaves behind are seen by the operators that follow the call.
						case 10://callsubr
							AllocateBookmark(calcInProc, stackmanagerContext, stackmanagerContext1, pathextend, subrused);
							continue;
						case 11://return
							QuoteClient();
							continue;
						// Escape: the next byte selects the operator. An unknown second byte is
						// ignored, but i++ still steps over it.
						case 12:
							if ((i + 1) < chars.Length)
							{
								int code1 = chars[i + 1];
								switch (code1)
								{
									case  1: //vstem3
										FreeXmlFile(stackmanagerContext);
										break;
									case 2: //hstem3
										FormatAssembly(stackmanagerContext);
										break;
									case 6: //seac
										ConnectMenu(stackmanagerContext, stackmanagerContext1, pathextend, subrused);
										break;
									case 7: //sbw
										ShowMenu(stackmanagerContext, pathextend);
										break;
									case 12: //div
										EnableBitmap(stackmanagerContext);
										break;
									case 16: //callothersubr
										ReplaceDirectory(stackmanagerContext, stackmanagerContext1, pathextend);
										break;
									case 17: //pop
										PrintConfig(stackmanagerContext, stackmanagerContext1);
										break;
									case 33: //setcurrentpoint
										ClearMenuItem(stackmanagerContext, pathextend);
										break;
								}
								i++;
							}
							else
							{
								stackmanagerContext.AttachControl();
								//error
								continue;
							}
							continue;
						case 13: //hsbw
							AddAspect(stackmanagerContext, pathextend);
							continue;
						case 14: //endchar
							BuildDrive(stackmanagerContext, pathextend);
							continue;
						case 15://Reserved
							continue;
						case 16://Reserved
							continue;
						case 17://Reserved
							continue;
						// hstemhm takes two values like hstem.
						case 18://hstemhm
							ShowControl(stackmanagerContext);
							continue;
						case 19://hintmask
							continue;
						case 20://cntrmask
							continue;
						case 21://rmoveto
							EditNetwork(stackmanagerContext, pathextend, ref widthParsed);
							continue;
						case 22://hmoveto
							ListServer(stackmanagerContext, pathextend, ref widthParsed);
							continue;
						case 23:// vstemhm
							continue;
						case 24:// rcurveline
							continue;
						case 25:// rlinecurve
							continue;
						case 26:// vvcurveto
							continue;
						case 27:// hhcurveto
							continue;
						case 29: // callgsubr
							continue;
						case 30:// vhcurveto
							FindMethod(stackmanagerContext, pathextend); 
							continue;
						case 31: //hvcurveto
							FindCommand(stackmanagerContext, pathextend);
							continue;
					}
				}
			}
		}

		/// <summary>
		/// hstem: hints are not applied; the two arguments are read and discarded.
		/// </summary>
		private void ShowControl(ProcessContext stackmanagerContext)
		{
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// hstem3: six hint values read and discarded.
		/// </summary>
		private void FormatAssembly(ProcessContext stackmanagerContext)
		{
			double double6 = stackmanagerContext.Replace();
			double double5 = stackmanagerContext.Replace();
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// vstem: both values read and discarded; DeleteEditor and CloseEditor also use it to drop
		/// pending stem arguments.
		/// </summary>
		private void ReduceTreeNode(ProcessContext stackmanagerContext)
		{
            // vertical stem
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// vstem3: six hint values read and discarded.
		/// </summary>
		private void FreeXmlFile(ProcessContext stackmanagerContext)
		{
			double double6 = stackmanagerContext.Replace();
			double double5 = stackmanagerContext.Replace();
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// Returns the byte length of a hint mask for morestem stems, one byte per 8 stems rounded
		/// up: 0 stems gives 0, 8 gives 1, 9 gives 2. Pending operands are first dropped as a stem
		/// pair.
		/// </summary>
		private int DeleteEditor(ProcessContext stackmanagerContext, ref int morestem, ref bool parseWidth)
		{
			int result = 0;

			if (stackmanagerContext.CheckDatabase > 0)
			{
				// stem hints
				ReduceTreeNode(stackmanagerContext);
			}

			if (morestem > 0)
			{
				result = ((morestem - 1) / 8) + 1;
			}
				
			stackmanagerContext.AttachControl();
			return result;
		}

		/// <summary>
		/// Same computation as DeleteEditor: 17 stems gives ((17-1)/8)+1 = 3 bytes.
		/// </summary>
		private int CloseEditor(ProcessContext stackmanagerContext, ref int morestem, ref bool parseWidth)
		{
			int result = 0;

			if (stackmanagerContext.CheckDatabase > 0)
			{
				// stem hints
				ReduceTreeNode(stackmanagerContext);
			}
			if (morestem > 0)
			{
				result = ((morestem - 1) / 8) + 1;
			}
			stackmanagerContext.AttachControl();
			return result;
		}

		/// <summary>
		/// setcurrentpoint: the x and y that the flex pops return are read and discarded; the path
		/// is not touched.
		/// </summary>
		private void ClearMenuItem(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// hsbw: double1 is the first argument, the side bearing, and becomes the x of AddAspect
		/// with y 0; the advance width in double2 is discarded.
		/// </summary>
		private void AddAspect(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// sbx wx hsbw 
			// sbx = left side bearing
			// wx = advance width.
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			pathextend.AddAspect(double1, 0);
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// sbw: the side-bearing pair sbx sby goes to AddAspect and the width pair is discarded.
		/// </summary>
		private void ShowMenu(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			pathextend.AddAspect(double1, double2);
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// rmoveto: double1 is dx and double2 dy. During flex the pair fills the current
		/// cachedGlyphPoints slot instead of moving the path; once glyphState reaches 7 the move
		/// goes to the path.
		/// </summary>
		private void EditNetwork(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend, ref bool isFirst)
		{
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			if (fistPointHeld && glyphState >= 0)
			{
				if (glyphState < cachedGlyphPoints.Length)
				{
                    // collect the flex points
					cachedGlyphPoints[glyphState] = new PdfPoint();
					cachedGlyphPoints[glyphState].X = double1;
					cachedGlyphPoints[glyphState].Y = double2;
				}
				else
				{
					pathextend.ListServer(double1, double2);
				}
			}
			else
				pathextend.ListServer(double1, double2);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// hmoveto: as rmoveto with dy 0; a stored flex x passes through float.
		/// </summary>
		private void ListServer(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend, ref bool isFirst)
		{
			double double1 = stackmanagerContext.Replace();

			if (fistPointHeld && glyphState >= 0 && glyphState < cachedGlyphPoints.Length)
			{
				cachedGlyphPoints[glyphState] = new PdfPoint();
				cachedGlyphPoints[glyphState].X = (float)double1;
				cachedGlyphPoints[glyphState].Y = 0;  
			}
			else
				pathextend.ListServer(double1, 0);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// vmoveto: as rmoveto with dx 0.
		/// </summary>
		private void CloneLine(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend, ref bool isFirst)
		{
			double double1 = stackmanagerContext.Replace();
			if (fistPointHeld && glyphState >= 0 && glyphState < cachedGlyphPoints.Length)
			{
				cachedGlyphPoints[glyphState] = new PdfPoint();
				cachedGlyphPoints[glyphState].X = 0;
				cachedGlyphPoints[glyphState].Y = double1;
			}
			else
				pathextend.ListServer(0, double1);
			stackmanagerContext.AttachControl();
		}

		private void ConnectCommand(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// dxa dya rlineto  
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			pathextend.ConnectCommand(double1, double2);
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// Horizontal line: dy is 0.
		/// </summary>
		private void ResolveImage(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// dx1 hlineto 
			double double1 = stackmanagerContext.Replace();

			pathextend.ConnectCommand(double1, 0);
			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// Vertical line: dx is 0.
		/// </summary>
		private void BatchBuildSelection(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// dy1 vlineto 
			double double1 = stackmanagerContext.Replace();

			pathextend.ConnectCommand(0, double1);
		}

		/// <summary>
		/// rrcurveto: reading last-argument-first puts dx1 dy1 dx2 dy2 dx3 dy3 into double1 to
		/// double6 in order.
		/// </summary>
		private void InsertProcess(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			double double6 = stackmanagerContext.Replace();
			double double5 = stackmanagerContext.Replace();
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			pathextend.FormatDatabase(double1, double2, double3, double4, double5, double6);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// rcurveline layout, with arguments taken first-to-last by CloneDockingPane: while 8 or
		/// more values remain, six form a curve, then the final two form a line. Fourteen values
		/// give two curves and one line.
		/// </summary>
		private void FormatDatabase(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			while (stackmanagerContext.CheckDatabase >= 8)
			{
				double double1 = stackmanagerContext.CloneDockingPane();
				double double2 = stackmanagerContext.CloneDockingPane();
				double double3 = stackmanagerContext.CloneDockingPane();
				double double4 = stackmanagerContext.CloneDockingPane();
				double double5 = stackmanagerContext.CloneDockingPane();
				double double6 = stackmanagerContext.CloneDockingPane();

				pathextend.FormatDatabase(double1, double2, double3, double4, double5, double6);
			}

			double double7 = stackmanagerContext.CloneDockingPane();
			double double8 = stackmanagerContext.CloneDockingPane();

			pathextend.ConnectCommand(double7, double8);

			stackmanagerContext.AttachControl();

		}

		/// <summary>
		/// rlinecurve layout: pairs become lines while 8 or more values remain, then the last six
		/// form a curve; ten values give two lines and a curve.
		/// </summary>
		private void BatchBuildConfig(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			while (stackmanagerContext.CheckDatabase >= 8)
			{
				double double1 = stackmanagerContext.CloneDockingPane();
				double double2 = stackmanagerContext.CloneDockingPane();

				pathextend.ConnectCommand(double1, double2);
			}

			double double3 = stackmanagerContext.CloneDockingPane();
			double double4 = stackmanagerContext.CloneDockingPane();
			double double5 = stackmanagerContext.CloneDockingPane();
			double double6 = stackmanagerContext.CloneDockingPane();
			double double7 = stackmanagerContext.CloneDockingPane();
			double double8 = stackmanagerContext.CloneDockingPane();

			pathextend.FormatDatabase(double3, double4, double5, double6, double7, double8);

			stackmanagerContext.AttachControl();

		}

		/// <summary>
		/// vvcurveto layout: each group of four becomes dy1 dx2 dy2 dy3 with dx3 0, and the odd
		/// leading value is dx1 of the first curve only. Five values a b c d e give the curve (a,
		/// b, c, d, 0, e); four values give (0, a, b, c, 0, d).
		/// </summary>
		private void ChangeMemory(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			double double1 = 0;

			//If the arguments count is odd, the first argument is an additional offset
			if ((stackmanagerContext.CheckDatabase % 2) == 1)
				double1 = stackmanagerContext.CloneDockingPane();

			while (stackmanagerContext.CheckDatabase >= 4)
			{
				double double2 = stackmanagerContext.CloneDockingPane();
				double double3 = stackmanagerContext.CloneDockingPane();
				double double4 = stackmanagerContext.CloneDockingPane();
				double double5 = stackmanagerContext.CloneDockingPane();

				pathextend.FormatDatabase(double1, double2, double3, double4, 0, double5);

				double1 = 0;
			}

			stackmanagerContext.AttachControl();
		}
		/// <summary>
		/// hhcurveto layout: each group of four becomes dx1 dx2 dy2 dx3 with dy3 0, and the odd
		/// leading value is dy1 of the first curve only. Five values a b c d e give the curve (b,
		/// a, c, d, e, 0).
		/// </summary>
		private void CloseTemplate(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			double double1 = 0;

            //If the arguments count is odd, the first argument is an additional offset
			if ((stackmanagerContext.CheckDatabase % 2) == 1)
				double1 = stackmanagerContext.CloneDockingPane();

			while (stackmanagerContext.CheckDatabase >= 4)
			{
				double double2 = stackmanagerContext.CloneDockingPane();
				double double3 = stackmanagerContext.CloneDockingPane();
				double double4 = stackmanagerContext.CloneDockingPane();
				double double5 = stackmanagerContext.CloneDockingPane();

				pathextend.FormatDatabase(double2, double1, double3, double4, double5, 0);

				double1 = 0;
			}

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// vhcurveto: starts vertical and ends horizontal, so dx1 and dy3 are 0.
		/// </summary>
		private void FindMethod(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
            // dy1  dx2  dy2  dx3 vhcurveto
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			pathextend.FormatDatabase(0, double1, double2, double3, double4, 0);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// hvcurveto: starts horizontal and ends vertical, so dy1 and dx3 are 0.
		/// </summary>
		private void FindCommand(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// dx1  dx2  dy2  dy3 hvcurveto
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			pathextend.FormatDatabase(double1, 0, double2, double3, 0, double4);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// flex: twelve values taken in order make two consecutive curves.
		/// </summary>
		private void ShowMemory(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
            double double1 = stackmanagerContext.CloneDockingPane();
            double double2 = stackmanagerContext.CloneDockingPane();
            double double3 = stackmanagerContext.CloneDockingPane();
            double double4 = stackmanagerContext.CloneDockingPane();
            double double5 = stackmanagerContext.CloneDockingPane();
            double double6 = stackmanagerContext.CloneDockingPane();
            pathextend.FormatDatabase(double1, double2, double3, double4, double5, double6);

            double1 = stackmanagerContext.CloneDockingPane();
            double2 = stackmanagerContext.CloneDockingPane();
            double3 = stackmanagerContext.CloneDockingPane();
            double4 = stackmanagerContext.CloneDockingPane();
            double5 = stackmanagerContext.CloneDockingPane();
            double6 = stackmanagerContext.CloneDockingPane();
            pathextend.FormatDatabase(double1, double2, double3, double4, double5, double6);

            stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// hflex: seven values make two curves; double3 is the only vertical offset, in the first
		/// curve.
		/// </summary>
		private void DisconnectDockingPane(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
            double double1 = stackmanagerContext.CloneDockingPane();
            double double2 = stackmanagerContext.CloneDockingPane();
            double double3 = stackmanagerContext.CloneDockingPane();
            double double4 = stackmanagerContext.CloneDockingPane();
            double double5 = stackmanagerContext.CloneDockingPane();
            double double6 = stackmanagerContext.CloneDockingPane();
            double double7 = stackmanagerContext.CloneDockingPane();
            pathextend.FormatDatabase(double1, 0, double2, double3, double4, 0);
            pathextend.FormatDatabase(double5, 0, double6, 0, double7, 0);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// flex1: the eleventh value d6 goes to dx when the summed x offsets of the first five
		/// points outweigh the summed y offsets, otherwise to dy. Sums of 100 and -20 make the last
		/// offset (d6, 0).
		/// </summary>
		private void CheckMenuItem(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
            // dx1 dy1 dx2 dy2 dx3 dy3 dx4 dy4 dx5 dy5 d6 flex1

            double double1 = stackmanagerContext.CloneDockingPane();
            double double2 = stackmanagerContext.CloneDockingPane();
            double double3 = stackmanagerContext.CloneDockingPane();
            double double4 = stackmanagerContext.CloneDockingPane();
            double double5 = stackmanagerContext.CloneDockingPane();
            double double6 = stackmanagerContext.CloneDockingPane();
            double double7 = stackmanagerContext.CloneDockingPane();
            double double8 = stackmanagerContext.CloneDockingPane();
            double double9 = stackmanagerContext.CloneDockingPane();
            double double10 = stackmanagerContext.CloneDockingPane();
            double dx6 = double1 + double3 + double5 + double7 + double9;
            double dy6 = double2 + double4 + double6 + double8 + double10 ;

            double double11 = stackmanagerContext.CloneDockingPane();

            double dx = 0;
            double dy = 0;
            if(Math.Abs(dx6) > Math.Abs(dy6))
                dx = double11;
            else
                dy = double11;


            pathextend.FormatDatabase(double1, double2, double3, double4, double5, double6);
            pathextend.FormatDatabase(double7, double8, double9, double10, dx, dy);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// hflex1: nine values; the first curve keeps dy1 and dy2, and the second keeps only dy5
		/// (double8).
		/// </summary>
		private void PublishVector(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
            double double1 = stackmanagerContext.CloneDockingPane();
            double double2 = stackmanagerContext.CloneDockingPane();
            double double3 = stackmanagerContext.CloneDockingPane();
            double double4 = stackmanagerContext.CloneDockingPane();
            double double5 = stackmanagerContext.CloneDockingPane();
            double double6 = stackmanagerContext.CloneDockingPane();
            double double7 = stackmanagerContext.CloneDockingPane();
            double double8 = stackmanagerContext.CloneDockingPane();
            double double9 = stackmanagerContext.CloneDockingPane();

            pathextend.FormatDatabase(double1, double2, double3, double4, double5, 0);
            pathextend.FormatDatabase(double6, 0, double7, double8, double9, 0);

			stackmanagerContext.AttachControl();
		}

		/// <summary>
		/// closepath and endchar both call CheckComponent on the path and read no operands.
		/// </summary>
		private void HideVector(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// closepath (9)  
			pathextend.CheckComponent();
		}

		private void BuildDrive(ProcessContext stackmanagerContext, ExtensibleGraphicPath pathextend)
		{
			// endchar (14)  
			pathextend.CheckComponent();
		}

		// seac: accented character built from a base character and an accent character
		private void ConnectMenu(ProcessContext stackmanagerContext, ProcessContext stackmanagerContext1, ExtensibleGraphicPath pathextend, Dictionary<int, int> subrused)
		{
			// increment the scriptdepth
			s_InProc++;
			// The counter rises before this check and the early return skips the decrement, so
			// once depth 8 is reached no later seac in this glyph runs.
			if (s_InProc >= 8)
				return;

			byte[] command;
			byte[] callOther;
			double double1, double2;
			// If either component charstring is missing, nothing is drawn, but the depth is still
			// restored.
			ReplaceAssistant(stackmanagerContext, out command, out callOther, out double1, out double2);

			if ((command != null) && (callOther != null))
			{
				// The base character runs first, then pathextend.ShowMenu applies the accent
				// offset (adx, ady), then the accent runs. Both share the outer glyph's contexts
				// and subroutine marks.
				AttachControl(callOther, 0, stackmanagerContext, stackmanagerContext1, pathextend, subrused);

				pathextend.ShowMenu(double1, double2);

				AttachControl(command, 0, stackmanagerContext, stackmanagerContext1, pathextend, subrused);
			}
			// remove 1 from the scriptdepth.
			s_InProc--;
		}

		/// <summary>
		/// seac takes asb adx ady bchar achar. Values are read first-to-last and any beyond four
		/// are dropped from the front, so asb is discarded. With fewer than four values both
		/// outputs stay null and the offsets 0. owner.ToggleConfig maps each component code to its
		/// charstring.
		/// </summary>
		private void ReplaceAssistant(ProcessContext stackmanagerContext, out byte[] command, out byte[] callOther, out double double1, out double double2)
		{
			int command_number;
			int other_number;
			double1 = double2 = 0;

			command = callOther = null;

			// check we have at least four arguments left on the stack
			if (stackmanagerContext.CheckDatabase >= 4)
			{
				while (stackmanagerContext.CheckDatabase >= 5)
				{
					double double3 = stackmanagerContext.CloneDockingPane();
				}

				double1 = stackmanagerContext.CloneDockingPane();
				double2 = stackmanagerContext.CloneDockingPane();
				other_number = (int)stackmanagerContext.CloneDockingPane();
				command_number = (int)stackmanagerContext.CloneDockingPane();

				callOther = owner.ToggleConfig(other_number);
				command = owner.ToggleConfig(command_number);
			}
		}

		private void QuoteClient()
		{
			// return   
			// subroutines run in a nested call, so nothing to do here
		}


		/// <summary>
		/// A number already in subrused is on the current call path, so a repeat call returns at
		/// once: subroutine 5 calling 5 does nothing. The mark is removed after the nested run, so
		/// later sibling calls can run the same subroutine again.
		/// </summary>
		private void AllocateBookmark(int scriptDepth, ProcessContext stackmanagerContext, ProcessContext stackmanagerContext1, ExtensibleGraphicPath pathextend, Dictionary<int, int> subrused)
		{
			int number = (int)stackmanagerContext.Replace();

			if (subrused.ContainsKey(number))
				return;

			subrused[number] = number;

			// A null result from UpdateTreeNode runs nothing, but the mark is still removed.
			byte[] subr = owner.UpdateTreeNode(number);

			if (subr != null)
			{
				AttachControl(subr, scriptDepth, stackmanagerContext, stackmanagerContext1, pathextend, subrused);
			}
			bool result = subrused.Remove(number);
		}

		/// <summary>
		/// callothersubr: other_subr is read first and then the argument count, which is discarded;
		/// each case reads its own fixed set of values. Cases 0 to 3 drive flex and hint
		/// replacement, and any other number does nothing.
		/// </summary>
		private void ReplaceDirectory(ProcessContext stackmanagerContext, ProcessContext stackmanagerContext1, ExtensibleGraphicPath pathextend)
		{
			// call othersubr
			// arg1 arg2 argNumargs other_subr_num  callothersubr (16)
			int other_subr = (int)stackmanagerContext.Replace();
			stackmanagerContext.Replace();
			switch (other_subr)
			{
				default:
					break;
				case 0: // end flex
					{
						// Three more values are read. The third (double4) is unused, and the other
						// two go to the second context so the two pop operators that follow return
						// them.
						int argumentsNumber = (int)stackmanagerContext.Replace();
						int number = (int)stackmanagerContext.Replace();
						double double4 = stackmanagerContext.Replace();

						// Curves are drawn only when exactly seven points were stored; otherwise
						// the collected flex is dropped.
						if (glyphState == 7) // all flex points collected
						{
							double double3 = cachedGlyphPoints[0].X;
							double double2 = cachedGlyphPoints[0].Y;

							// Slot 0 is added to slot 1, so the first control offset is their sum:
							// (10, 0) and (5, 20) give (15, 20).
							double double1 = double3 + cachedGlyphPoints[1].X;
							double double10 = double2 + cachedGlyphPoints[1].Y;

							double dx2 = cachedGlyphPoints[2].X;
							double dy2 = cachedGlyphPoints[2].Y;

							double dx3 = cachedGlyphPoints[3].X;
							double dy3 = cachedGlyphPoints[3].Y;

                            pathextend.FormatDatabase(double1, double10, dx2, dy2, dx3, dy3);

							double1 = cachedGlyphPoints[4].X;
							double10 = cachedGlyphPoints[4].Y;

							dx2 = cachedGlyphPoints[5].X;
							dy2 = cachedGlyphPoints[5].Y;

							dx3 = cachedGlyphPoints[6].X;
							dy3 = cachedGlyphPoints[6].Y;
							pathextend.FormatDatabase(double1, double10, dx2, dy2, dx3, dy3);

						}

						// Flex state is reset whether or not the curves were drawn.
						fistPointHeld = false;
						glyphState = 0;

						stackmanagerContext1.DisconnectAssistant(argumentsNumber);
						stackmanagerContext1.DisconnectAssistant(number);
					}
					break;
				case 1: // start flex
					fistPointHeld = true;
					glyphState = 0;
					break;
				// Each define-point call moves to the next slot after the preceding move has
				// filled the current one.
				case 2: // define point
					glyphState++;
					break;
				// A following pop returns 3, which the callsubr after it uses as the subroutine
				// number.
				case 3: // hint replacement
					stackmanagerContext1.DisconnectAssistant(3);
					break;
			}
		}

		/// <summary>
		/// pop (12 17): moves one value from the second context to the first. When the second is
		/// empty, 0 is passed instead, so the next operator still finds an argument.
		/// </summary>
		private void PrintConfig(ProcessContext stackmanagerContext, ProcessContext stackmanagerContext1)
		{
			if (stackmanagerContext1.CheckDatabase > 0)
			{
				//index 
				double double1 = stackmanagerContext1.Replace();
				stackmanagerContext.DisconnectAssistant(double1);
			}
			else
			{
				//invalid index, push 0 on the stack
				stackmanagerContext.DisconnectAssistant(0);
			}
		}

		/// <summary>
		/// and: any non-zero value counts as true; the result is 1 or 0.
		/// </summary>
		private void CheckAspect(ProcessContext stackmanagerContext)
		{
			//a b and
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			if ((double1 != 0) && (double2 != 0))
				stackmanagerContext.DisconnectAssistant(1);
			else
				stackmanagerContext.DisconnectAssistant(0);
		}

		/// <summary>
		/// or: 0 and 5 give 1, 0 and 0 give 0.
		/// </summary>
		private void RegisterClient(ProcessContext stackmanagerContext)
		{
			// a b or 
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			if ((double1 != 0) || (double2 != 0))
				stackmanagerContext.DisconnectAssistant(1);
			else
				stackmanagerContext.DisconnectAssistant(0);
		}

		/// <summary>
		/// not: 0 gives 1, and any other value gives 0.
		/// </summary>
		private void AddAction(ProcessContext stackmanagerContext)
		{
			// a not
			double double1 = stackmanagerContext.Replace();

			if (double1 != 0)
				stackmanagerContext.DisconnectAssistant(0);
			else
				stackmanagerContext.DisconnectAssistant(1);
		}

		/// <summary>
		/// eq: exact double comparison; the result is 1 or 0.
		/// </summary>
		private void InsertToolbox(ProcessContext stackmanagerContext)
		{
			// a b eq
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			if (double1 == double2)
				stackmanagerContext.DisconnectAssistant(1);
			else
				stackmanagerContext.DisconnectAssistant(0);
		}

		/// <summary>
		/// ifelse: 1 2 3 4 gives 1, and 1 2 5 4 gives 2.
		/// </summary>
		private void ShowCondition(ProcessContext stackmanagerContext)
		{
			// v1 v2 v3 v4 ifelse - return v1 if v3 <= v4 and return v2 otherwise.
			double double4 = stackmanagerContext.Replace();
			double double3 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			if (double3 <= double4)
				stackmanagerContext.DisconnectAssistant(double1);
			else
				stackmanagerContext.DisconnectAssistant(double2);
		}

		/// <summary>
		/// put: an index outside 0 to 63 drops the value.
		/// </summary>
		private void JoinDeployment(ProcessContext stackmanagerContext)
		{
			// value index put
			int number = (int)stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			if (number >= 0 && number < BorderStates.Length)
				BorderStates[number] = double1;
		}

		/// <summary>
		/// get: an out-of-range index passes nothing back.
		/// </summary>
		private void NavigateToolbox(ProcessContext stackmanagerContext)
		{
			// value index get
			int number = (int)stackmanagerContext.Replace();

			if (number >= 0 && number < BorderStates.Length)
				stackmanagerContext.DisconnectAssistant(BorderStates[number]);
		}

		private void CleanControl(ProcessContext stackmanagerContext)
		{
			// value abs
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.DisconnectAssistant(Math.Abs(double1));
		}

		private void EnableRegistry(ProcessContext stackmanagerContext)
		{
			// value1 value2 add
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.DisconnectAssistant(double1 + double2);
		}

		/// <summary>
		/// sub: 7 3 gives 4, since the first value read is the subtrahend.
		/// </summary>
		private void ReplaceSelection(ProcessContext stackmanagerContext)
		{
			// value1 value2 sub
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.DisconnectAssistant(double1 - double2);
		}

		/// <summary>
		/// div: a zero divisor yields 0 instead of infinity. 7 0 gives 0, and 7 2 gives 3.5.
		/// </summary>
		private void EnableBitmap(ProcessContext stackmanagerContext)
		{
			// value1 value2 div

			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();

			if (double2 == 0)
				stackmanagerContext.DisconnectAssistant(0);
			else
				stackmanagerContext.DisconnectAssistant(double1 / double2);
		}

		private void UncheckDisk(ProcessContext stackmanagerContext)
		{
			// value neg
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.DisconnectAssistant(-double1);
		}

		/// <summary>
		/// NextDouble lies in [0, 1); 0 is replaced by 1, so the value passed on lies in (0, 1].
		/// </summary>
		private void ClosePackage(ProcessContext stackmanagerContext)
		{
			// random
			// arbitrary number greater than 0 less than or equal to 1
			Random random = new Random();
			double double1 = (float)random.NextDouble();
			if (double1 == 0)
				double1 = 1;

			stackmanagerContext.DisconnectAssistant(double1);
		}

		private void HideFile(ProcessContext stackmanagerContext)
		{
			// value1 value2 mul
			double double2 = stackmanagerContext.Replace();
			double double1 = stackmanagerContext.Replace();
			stackmanagerContext.DisconnectAssistant(double1 * double2);
		}

		/// <summary>
		/// Negative input is clamped to 0, and the result passes through float: 2 gives about
		/// 1.4142135.
		/// </summary>
		private void BatchBuildClient(ProcessContext stackmanagerContext)
		{
			// value sqrt
			double double1 = stackmanagerContext.Replace();
			if (double1 < 0)
				double1 = 0;

			stackmanagerContext.DisconnectAssistant((float)Math.Sqrt(double1));
		}

		private void ExitAssistant(ProcessContext stackmanagerContext)
		{
			// pop one value
			double double1 = stackmanagerContext.Replace();
		}

		/// <summary>
		/// The first Replace yields value2, and handing it back first swaps the pair: 1 2 exch
		/// gives 2 1.
		/// </summary>
		private void SaveStore(ProcessContext stackmanagerContext)
		{
			// value1 value2 exch
			double double1 = stackmanagerContext.Replace();
			double double2 = stackmanagerContext.Replace();
			// reverse order as they come in on the ps-stack
			stackmanagerContext.DisconnectAssistant(double1);
			stackmanagerContext.DisconnectAssistant(double2);
		}

		/// <summary>
		/// Position CheckDatabase - index - 1 is copied, so index 0 copies the last value; with
		/// four values left, index 1 copies position 2. An index outside 0 to CheckDatabase - 1
		/// falls back to 0.
		/// </summary>
		private void ExtractTreeNode(ProcessContext stackmanagerContext)
		{
			// get the index of the element
			int index = (int)stackmanagerContext.Replace();

			if ((index < 0) || (index >= stackmanagerContext.CheckDatabase))
				index = 0;

			stackmanagerContext.DisconnectAssistant(stackmanagerContext[stackmanagerContext.CheckDatabase - (index) - 1]);
		}

		/// <summary>
		/// A count of zero or less leaves the stack as it is; otherwise the count and shift go to
		/// ProcessContext.FormatAssembly.
		/// </summary>
		private void PublishStream(ProcessContext stackmanagerContext)
		{
			// retrieve the number of time to roll the elements
			int indexShift = (int)stackmanagerContext.Replace();
			// retrieve the number of elements to roll
			int number = (int)stackmanagerContext.Replace();

			if (number > 0)
				stackmanagerContext.FormatAssembly(number, indexShift);
		}

		/// <summary>
		/// Passes the value returned by the context's CheckComponent back onto the same context.
		/// </summary>
		private void RemoveToolbar(ProcessContext stackmanagerContext)
		{
			stackmanagerContext.DisconnectAssistant(stackmanagerContext.CheckComponent());
		}
	}
}
