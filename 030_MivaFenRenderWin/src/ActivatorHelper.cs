/*
 * Interprets a glyph's Type 1 style charstring bytes and replays them onto an
 * ExtensibleGraphicPath. DetachPane fetches the bytes for a code from the ReferenceTree, resets
 * per-glyph state, runs ExecuteCharString, and then scales the finished path by 1 /
 * font.BuildView. ExecuteCharString decodes numbers onto one DeviceHelper, used as the operand
 * stack, and sends each operator byte to a drawing, hint or subroutine handler; these read their
 * operands from that stack and usually clear it. CallSubr and Seac re-enter ExecuteCharString with
 * the same stacks and path, so nested charstrings all draw into one outline. The move handlers and
 * CallOtherSubr share the flex state (inFlex, flexPoints, flexPointIndex), and a second
 * DeviceHelper carries values from CallOtherSubr to Pop.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Generic;

    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    using MivaFen.Core.Cos;

	internal class ActivatorHelper
	{
        /// <summary>
        /// Indexes of the subrs now on the call chain, kept as a set (key equals value). CallSubr
        /// uses it to skip a subr that would call itself, and DetachPane clears it before each
        /// glyph.
        /// </summary>
        private Dictionary<int,int> visitedSubrs;

        /// <summary>
        /// Nesting count for Seac. DetachPane resets it to 0 for each glyph, and Seac stops nesting
        /// at 8.
        /// </summary>
        private int seacDepth;
		
        private byte[] hintMask;
		
        private ReferenceTree font;
		
        /// <summary>
        /// Sixty-four slots that Put writes and Get reads; indexes outside 0..63 are ignored by
        /// both.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// True from othersubr 1 until othersubr 0. While it is set, the move handlers store their
        /// deltas in flexPoints instead of moving the path.
        /// </summary>
        private bool inFlex;

        /// <summary>
        /// The seven relative points collected during a flex, which CallOtherSubr type 0 turns into
        /// two curves.
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// Slot for the next flex point. Only othersubr 2 advances it, so a complete flex ends with
        /// it at 7.
        /// </summary>
        private int flexPointIndex;

		internal ActivatorHelper(ReferenceTree font)
		{
            this.font = font;

            this.hintMask = new byte[32];
            this.transientArray = new double[64];
            this.flexPoints = new PdfPoint[7];

            this.visitedSubrs = new Dictionary<int, int>();
		}

		/// <summary>
		/// Builds the outline for one code. Codes of 256 or more, and codes for which
		/// font.DisposeDrive returns null, give an empty GlyphDefinition with nothing added to
		/// JoinLine.
		/// </summary>
		internal GlyphDefinition DetachPane(int code, ExtensibleGraphicPath path)
		{
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            if (code >= 256)
            {
                return glyphDefinition;
            }

            byte[] charStrings = font.DisposeDrive(code);

			if (charStrings != null)
			{
                // The helper is reused from glyph to glyph, so this state is reset here. Otherwise
                // a subr left in visitedSubrs or a flex left open by an earlier glyph would
                // suppress calls or swallow moves in this one.
                this.visitedSubrs.Clear();
				this.seacDepth = 0;

                inFlex = false;
                flexPointIndex = 0;

                path.ShowStore();

                // Two separate stacks are used: the first holds charstring operands, and the
                // second receives values pushed by CallOtherSubr until Pop moves them across. With
                // one shared stack those results would mix with the pending operands.
                DeviceHelper operatorInterpreter1 = new DeviceHelper();
                DeviceHelper operatorInterpreter2 = new DeviceHelper();

				// Starts at depth 0 with the shared visitedSubrs set; subrs and seac components
				// re-enter this method recursively and draw into the same path.
				ExecuteCharString(charStrings, 0, operatorInterpreter1, operatorInterpreter2, path, this.visitedSubrs);

                // Charstring coordinates are in font units, and this matrix divides x and y by
                // font.BuildView. With BuildView 1000, a point at (500, 250) becomes (0.5, 0.25).
                PdfMatrix matrix = new PdfMatrix(1d / font.BuildView, 0, 0, 1d / font.BuildView, 0, 0);

				path.DetachPane(matrix);

                // One path is added per glyph, after every nested charstring has drawn into it.
                glyphDefinition.JoinLine.Add(path.GeneratePackage());
            }

            return glyphDefinition;
		}

		/// <summary>
		/// Walks the bytes once from the start. Number encodings become operands on the operands
		/// stack, and each operator byte runs as soon as it is seen. It returns when the bytes run
		/// out or when a two-byte number is cut short. depth and subrsInUse are passed through
		/// unchanged to CallSubr.
		/// </summary>
		private void ExecuteCharString(byte[] charString, int depth, DeviceHelper operands, DeviceHelper otherSubrResults, ExtensibleGraphicPath path, Dictionary<int,int> subrsInUse)
		{
            bool expectWidthPresent = true;
            int b = 0;
            double operand = 0;

            for (int i = 0; i < charString.Length; i++)
			{
				b = charString[i];

				// Single-byte numbers have the value b - 139, so 32 gives -107, 139 gives 0 and
				// 246 gives 107.
				if (b >= 32 && b <= 246)
				{
					operand = (double)(b - 139);

					operands.InsertOutline(operand);

                    continue;
				}
				else if (b >= 247 && b <= 250)
				{
					// Positive two-byte numbers, from 108 to 1131, are (b - 247) * 256 + b1 + 108.
					// For example, 248 followed by 10 gives 256 + 10 + 108 = 374.
					if ((i + 1) < charString.Length)
					{						
						int b1 = charString[i + 1];

						operand = ((b - 247) * 256) + b1 + 108;

						operands.InsertOutline(operand);

						// Skips the second byte so it isn't read again as a code of its own.
						i++;

						continue;
					}
					else
					{
						// A number whose second byte is missing clears the stack and ends only
						// this charstring; a calling CallSubr or Seac carries on with its own
						// bytes.
						operands.ReplaceEmulator();

                        return;
                    }
				}
				else if (b >= 251 && b <= 254)
				{
					// Negative two-byte numbers, from -108 to -1131. For example, 252 followed by
					// 10 gives -256 - 10 - 108 = -374.
					if ((i + 1) < charString.Length)
					{
						int b1 = charString[i + 1];

						operand = (-((b - 251) * 256)) - b1 - 108;

						operands.InsertOutline(operand);

						i++;

						continue;
					}
					else
					{
                        operands.ReplaceEmulator();

                        return;
                    }
				}
                else
                {
                    switch (b)
                    {
                        // These codes are accepted and ignored; any operands already on the stack
                        // stay there for the next operator.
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
						{
							// Five-byte number: the four following bytes form a big-endian signed
							// 32-bit integer, so 255 00 00 01 F4 gives 500 and 255 FF FF FF FF
							// gives -1.
							if ((i + 4) < charString.Length)
							{
								operand = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
							}
							else
							{
								// When fewer than four bytes follow, the stack is cleared and the
								// loop goes on with the next byte instead of returning.
								operands.ReplaceEmulator();

								continue;
							}

							operands.InsertOutline(operand);

							i += 4;

							continue;
						}

                        case 28:
						{
							if ((i + 2) < charString.Length)
							{
								// Three-byte number: the next two bytes are read as a signed
								// 16-bit value, so 28 FF FE gives -2 and 28 01 00 gives 256.
								operand = (short)((charString[i + 1] << 8) + charString[i + 2]);
								
								operands.InsertOutline(operand);
								
								i += 2;
								
								continue;
							}
							else
							{
								operands.ReplaceEmulator();
								
								continue;
							}
						}
                        case 1:
                            HStem(operands);
                            break;
                        case 3:
                            VStem(operands);
                            break;
                        case 4:
                            VMoveTo(operands, path, ref expectWidthPresent);
                            break;
                        case 5:
                            RLineTo(operands, path);
                            break;
                        case 6:
                            HLineTo(operands, path);
                            break;
                        case 7:
                            VLineTo(operands, path);
                            break;
                        case 8:
                            RRCurveTo(operands, path);
                            break;
                        case 9:
                            ClosePath(operands, path);
                            break;
                        case 10:
                            // depth is passed on unchanged; recursion is bounded by subrsInUse,
                            // not by depth.
                            CallSubr(depth, operands, otherSubrResults, path, subrsInUse);
                            break;
                        case 11:
                            // ReturnFromSubr does nothing. A subr's ExecuteCharString call ends
                            // when its bytes are used up, and the caller's loop then resumes after
                            // its own callsubr byte.
                            ReturnFromSubr();
                            break;
                        case 12:
                            // Escape code: the next byte picks the operator. That byte is always
                            // skipped afterwards, and an unknown second byte does nothing.
                            if ((i + 1) < charString.Length)
                            {
                                switch (charString[i + 1])
                                {
                                    case 0x01:
                                        VStem3(operands);
                                        break;
                                    case 0x02:
                                        HStem3(operands);
                                        break;
                                    case 0x06:
                                        Seac(operands, otherSubrResults, path, subrsInUse);
                                        break;
                                    case 0x07:
                                        Sbw(operands, path);
                                        break;
                                    case 0x0C:
                                        Div(operands);
                                        break;
                                    case 0x10:
                                        CallOtherSubr(operands, otherSubrResults, path);
                                        break;
                                    case 0x11:
                                        Pop(operands, otherSubrResults);
                                        break;
                                    case 0x21:
                                        SetCurrentPoint(operands, path);
                                        break;
                                }

                                i++;

                                continue;
                            }
                            else
                            {
                                operands.ReplaceEmulator();

                                continue;
                            }
                        case 13:
                            Hsbw(operands, path);
                            break;
                        case 14:
                            EndChar(operands, path);
                            break;
                        // Code 18 is handled the same way as code 1.
                        case 18:
                            HStem(operands);
                            break;
                        case 21:
                            RMoveTo(operands, path, ref expectWidthPresent);
                            break;
                        case 22:
                            HMoveTo(operands, path, ref expectWidthPresent);
                            break;
                        case 30:
                            VHCurveTo(operands, path);
                            break;
                        case 31:
                            HVCurveTo(operands, path);
                            break;
                    }
                }
			}
		}

		/// <summary>
		/// Hints don't change the outline: the two stem values are read and dropped, and the stack
		/// is cleared.
		/// </summary>
		private void HStem(DeviceHelper operands)
		{
            double dy = operands.ProcessResource();
            double y = operands.ProcessResource();

			operands.ReplaceEmulator();
		}

		private void HStem3(DeviceHelper operands)
		{
            double dy3 = operands.ProcessResource();
            double y3 = operands.ProcessResource();
            double dy2 = operands.ProcessResource();
            double y2 = operands.ProcessResource();
            double dy1 = operands.ProcessResource();
            double y1 = operands.ProcessResource();

            operands.ReplaceEmulator();
		}

        private void VStem(DeviceHelper operands)
        {
            double dx = operands.ProcessResource();
            double x = operands.ProcessResource();

            operands.ReplaceEmulator();
		}

		private void VStem3(DeviceHelper operands)
		{
            double dx3 = operands.ProcessResource();
            double x3 = operands.ProcessResource();
            double dx2 = operands.ProcessResource();
            double x2 = operands.ProcessResource();
            double dx1 = operands.ProcessResource();
            double x1 = operands.ProcessResource();

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Any operands left on the stack first go through VStem. The result is the number of 8-bit
		/// mask bytes needed for stemCount stems, (stemCount - 1) / 8 + 1: 8 stems need 1 byte, 9
		/// need 2, and 0 gives 0.
		/// </summary>
		private int CountHStemHints(DeviceHelper operands, ref int stemCount, ref bool expectWidth)
		{
			int hstem = 0;

			if (operands.SearchQueue > 0)
			{
                VStem(operands);
			}
			
		    if (stemCount > 0)	
			{
				hstem = (stemCount - 1) / 8 + 1;
			}

			operands.ReplaceEmulator();

			return hstem;
		}

		/// <summary>
		/// Same mask-byte count as CountHStemHints: with stemCount 17, (17 - 1) / 8 + 1 = 3.
		/// </summary>
		private int CountVStemHints(DeviceHelper operands, ref int stemCount, ref bool expectWidth)
		{
			int vstem = 0;

			if (operands.SearchQueue > 0)
			{
                VStem(operands);
            }

			if (stemCount > 0)
			{
				vstem = (stemCount - 1) / 8 + 1;
			}

			operands.ReplaceEmulator();

			return vstem;
		}

		/// <summary>
		/// The y and x values are read and dropped, and the path is not changed here.
		/// </summary>
		private void SetCurrentPoint(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double y = operands.ProcessResource();
            double x = operands.ProcessResource();

            operands.ReplaceEmulator();
		}

		/// <summary>
		/// Reads the width and then the side bearing, and hands (sbx, 0) to path.NavigateMemory;
		/// the width isn't used.
		/// </summary>
		private void Hsbw(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double wx = operands.ProcessResource();
            double sbx = operands.ProcessResource();

            path.NavigateMemory(sbx, 0);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Like Hsbw but with a vertical side bearing: the two widths are read and unused, and
		/// (sbx, sby) goes to path.NavigateMemory.
		/// </summary>
		private void Sbw(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double wy = operands.ProcessResource();
            double wx = operands.ProcessResource();
            double sby = operands.ProcessResource();
            double sbx = operands.ProcessResource();

            path.NavigateMemory(sbx, sby);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Inside a flex with a free slot, the delta is stored as the next flex point and the path
		/// doesn't move. flexPointIndex isn't advanced here; othersubr 2 advances it.
		/// </summary>
		private void RMoveTo(DeviceHelper operands, ExtensibleGraphicPath path, ref bool expectWidth)
		{
            double dy = operands.ProcessResource();
            double dx = operands.ProcessResource(); 
            
			if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint();
				flexPoints[flexPointIndex].X = dx;
				flexPoints[flexPointIndex].Y = dy;
			}
			else
			{
				path.ListFile(dx, dy);
			}
            
			operands.ReplaceEmulator();
		}

        /// <summary>
        /// Same flex handling as RMoveTo with a zero y delta. The stored x passes through float, so
        /// it keeps only single precision.
        /// </summary>
        private void HMoveTo(DeviceHelper operands, ExtensibleGraphicPath path, ref bool expectWidth)
        {
            double dx = operands.ProcessResource();
			
			if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint();
				flexPoints[flexPointIndex].X = (float)dx;
				flexPoints[flexPointIndex].Y = 0;
			}
			else
			{
				path.ListFile(dx, 0);
			}

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Same as HMoveTo with the roles of x and y swapped, and without the float narrowing.
		/// </summary>
		private void VMoveTo(DeviceHelper operands, ExtensibleGraphicPath path, ref bool expectWidth)
		{
            double dy = operands.ProcessResource();

			if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
			{
				flexPoints[flexPointIndex] = new PdfPoint();
				flexPoints[flexPointIndex].X = 0;
				flexPoints[flexPointIndex].Y = dy;
			}
			else
			{
                path.ListFile(0, dy);
			}

            operands.ReplaceEmulator();
		}

		/// <summary>
		/// Draws a line by the relative offset (dx, dy); dy is read before dx.
		/// </summary>
		private void RLineTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			double dy = operands.ProcessResource();
			double dx = operands.ProcessResource();

			path.FormatDisk(dx, dy);
            
			operands.ReplaceEmulator();
		}

		private void HLineTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double dx = operands.ProcessResource();

			path.FormatDisk(dx, 0);
           
			operands.ReplaceEmulator();
		}

		private void VLineTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			double dy = operands.ProcessResource();

			path.FormatDisk(0, dy);
		}

		/// <summary>
		/// The six values are read from the last (dy3) back to the first (dx1) and passed on in
		/// forward order as three relative control offsets.
		/// </summary>
		private void RRCurveTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			double dy3 = operands.ProcessResource();
			double dx3 = operands.ProcessResource();
			double dy2 = operands.ProcessResource();
			double dx2 = operands.ProcessResource();
			double dy1 = operands.ProcessResource();
			double dx1 = operands.ProcessResource();
            
            path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
            
			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Reads from the front with DetachPane. While at least eight values remain, each six make
		/// a curve, and the final two make a line: 8 values give one curve and one line, and 14
		/// give two curves and one line.
		/// </summary>
		private void RCurveLine(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			while (operands.SearchQueue >= 8)
			{
                double dx1 = operands.DetachPane();
                double dy1 = operands.DetachPane();
                double dx2 = operands.DetachPane();
                double dy2 = operands.DetachPane();
                double dx3 = operands.DetachPane();
                double dy3 = operands.DetachPane();

                path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			}

            double dx = operands.DetachPane();
            double dy = operands.DetachPane();

			path.FormatDisk(dx, dy);

			operands.ReplaceEmulator();
		}
		
		/// <summary>
		/// While at least eight values remain, each pair makes a line, and the last six make a
		/// curve: 8 values give one line and a curve, and 10 give two lines and a curve.
		/// </summary>
		private void RLineCurve(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			while (operands.SearchQueue >= 8)
			{
				double dx = operands.DetachPane();
				double dy = operands.DetachPane();
				
				path.FormatDisk(dx, dy);
			}

			double dx1 = operands.DetachPane();
			double dy1 = operands.DetachPane();
			double dx2 = operands.DetachPane();
			double dy2 = operands.DetachPane();
			double dx3 = operands.DetachPane();
			double dy3 = operands.DetachPane();

			path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// An odd count means the first value is an x offset for the first curve only. Each group
		/// of four then gives a curve whose last offset is vertical: 5 values give one curve
		/// starting with (dx1, dya), and 8 give two curves.
		/// </summary>
		private void VVCurveTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			double dx1 = 0;
            
			if (operands.SearchQueue % 2 == 1)
			{
				dx1 = operands.DetachPane();
			}
			
			while (operands.SearchQueue >= 4)
			{
				double dya = operands.DetachPane();
				double dxb = operands.DetachPane();
				double dyb = operands.DetachPane();
				double dyc = operands.DetachPane();
				
				path.ProcessDockingPane(dx1, dya, dxb, dyb, 0, dyc);

                dx1 = 0;
            }

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Mirror of VVCurveTo: an odd count supplies a y offset for the first curve only, and each
		/// curve's last offset is horizontal.
		/// </summary>
		private void HHCurveTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{ 
			double dy1 = 0;

			if (operands.SearchQueue % 2 == 1)
			{
				dy1 = operands.DetachPane();
			}

			while (operands.SearchQueue >= 4)
			{
				double dxa = operands.DetachPane();
				double dxb = operands.DetachPane();
				double dyb = operands.DetachPane();
				double dxc = operands.DetachPane();

                path.ProcessDockingPane(dxa, dy1, dxb, dyb, dxc, 0);

                dy1 = 0;
            }

            operands.ReplaceEmulator();
		}

		/// <summary>
		/// A curve that leaves vertically (first offset 0, dy1) and arrives horizontally (last
		/// offset dx3, 0).
		/// </summary>
		private void VHCurveTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			double dx3 = operands.ProcessResource();
			double dy2 = operands.ProcessResource();
			double dx2 = operands.ProcessResource();
			double dy1 = operands.ProcessResource();

			path.ProcessDockingPane(0, dy1, dx2, dy2, dx3, 0);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// A curve that leaves horizontally (dx1, 0) and arrives vertically (0, dy3).
		/// </summary>
		private void HVCurveTo(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			double dy3 = operands.ProcessResource();
			double dy2 = operands.ProcessResource();
			double dx2 = operands.ProcessResource();
			double dx1 = operands.ProcessResource();

			path.ProcessDockingPane(dx1, 0, dx2, dy2, 0, dy3);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Takes twelve values from the front and draws them as two consecutive six-value curves.
		/// </summary>
		private void Flex(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double dx1 = operands.DetachPane();
            double dy1 = operands.DetachPane();
            double dx2 = operands.DetachPane();
            double dy2 = operands.DetachPane();
            double dx3 = operands.DetachPane();
            double dy3 = operands.DetachPane();

            path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = operands.DetachPane();
			dy1 = operands.DetachPane();
			dx2 = operands.DetachPane();
			dy2 = operands.DetachPane();
			dx3 = operands.DetachPane();
			dy3 = operands.DetachPane();

			path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Seven values make two curves in which only dy2 moves vertically; every other control
		/// offset is horizontal.
		/// </summary>
		private void HFlex(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double dx1 = operands.DetachPane();
            double dx2 = operands.DetachPane();
            double dy2 = operands.DetachPane();
            double dx3 = operands.DetachPane();
            double dx4 = operands.DetachPane();
            double dx5 = operands.DetachPane();
            double dx6 = operands.DetachPane();

            path.ProcessDockingPane(dx1, 0, dx2, dy2, dx3, 0);
			path.ProcessDockingPane(dx4, 0, dx5, 0, dx6, 0);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Eleven values: the first ten make five offsets, and the last value completes the second
		/// curve along a single axis.
		/// </summary>
		private void Flex1(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double dx1 = operands.DetachPane();
            double dy1 = operands.DetachPane();
            double dx2 = operands.DetachPane();
            double dy2 = operands.DetachPane();
            double dx3 = operands.DetachPane();
            double dy3 = operands.DetachPane();
            double dx4 = operands.DetachPane();
            double dy4 = operands.DetachPane();
            double dx5 = operands.DetachPane();
            double dy5 = operands.DetachPane();
			
			double dx = dx1 + dx2 + dx3 + dx4 + dx5;
			double dy = dy1 + dy2 + dy3 + dy4 + dy5;
			
			double d6 = operands.DetachPane();
            double dxMax = 0;
            double dyMax = 0;
			
			// The last value goes on the axis along which the first five offsets moved farther.
			// With summed dx 400 and dy 30 it becomes the x offset; with dx 30 and dy 400 it
			// becomes the y offset; ties go to y.
			if (System.Math.Abs(dx) > System.Math.Abs(dy))
			{
				dxMax = d6;
			}
			else
			{
				dyMax = d6;
			}

			path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);

			path.ProcessDockingPane(dx4, dy4, dx5, dy5, dxMax, dyMax);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Nine values: the first curve ends horizontally (dx3, 0), and the second starts and ends
		/// horizontally with dy5 as its only vertical move.
		/// </summary>
		private void HFlex1(DeviceHelper operands, ExtensibleGraphicPath path)
		{
            double dx1 = operands.DetachPane();
            double dy1 = operands.DetachPane();
            double dx2 = operands.DetachPane();
            double dy2 = operands.DetachPane();
            double dx3 = operands.DetachPane();
            double dx4 = operands.DetachPane();
            double dx5 = operands.DetachPane();
            double dy5 = operands.DetachPane();
            double dx6 = operands.DetachPane();

			path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, 0);
            path.ProcessDockingPane(dx4, 0, dx5, dy5, dx6, 0);

			operands.ReplaceEmulator();
		}

		/// <summary>
		/// Both call path.IncreaseStream and leave the operand stack untouched.
		/// </summary>
		private void ClosePath(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			path.IncreaseStream();
		}

		private void EndChar(DeviceHelper operands, ExtensibleGraphicPath path)
		{
			path.IncreaseStream();
		}

		/// <summary>
		/// Draws an accented glyph from two other charstrings: first the base, then
		/// path.IncreaseControl with the accent offset, then the accent, all on the shared stacks
		/// and path. When seacDepth reaches 8 the call returns without drawing.
		/// </summary>
		private void Seac(DeviceHelper operands, DeviceHelper otherSubrResults, ExtensibleGraphicPath path, Dictionary<int,int> subrsInUse)
		{
			this.seacDepth++;

			if (this.seacDepth >= 8)
			{
				return;
			}

            byte[] accentCharString;
			byte[] baseCharString;
            double accentX;
            double accentY;

			ReadSeacComponents(operands, out accentCharString, out baseCharString, out accentX, out accentY);

			if (accentCharString != null && baseCharString != null)
			{
				// Each component starts at depth 0 but shares subrsInUse, so a subr still active
				// in the caller is skipped inside the component too.
				ExecuteCharString(baseCharString, 0, operands, otherSubrResults, path, subrsInUse);

				path.IncreaseControl(accentX, accentY);

				ExecuteCharString(accentCharString, 0, operands, otherSubrResults, path, subrsInUse);
			}

			this.seacDepth--;
		}

		/// <summary>
		/// Example: stack 0 10 300 50 97 194 has six values, so the loop takes 0 and then 10, and
		/// accentX = 300 - 10 = 290, accentY = 50, baseCode 97, accentCode 194. With fewer than
		/// four values, both charstrings stay null.
		/// </summary>
		private void ReadSeacComponents(DeviceHelper operands, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
		{
            int accentCode = 0, baseCode = 0;

			accentX = accentY = 0;

			accentCharString = baseCharString = null;

            if (operands.SearchQueue >= 4)
			{
				// Extra operands below the top four are thrown away except the one just below them,
				// the accent side bearing; the last four pushed are always the offset and the two
				// codes.
				double accentSideBearing = 0;

				while (operands.SearchQueue >= 5)
				{
					accentSideBearing = operands.DetachPane();
				}

				accentX = operands.DetachPane() - accentSideBearing;
				accentY = operands.DetachPane();
				baseCode = (int)operands.DetachPane();
				accentCode = (int)operands.DetachPane();

                // Both codes are looked up through font.IncreaseCommand; if either lookup gives
                // null, Seac draws neither part.
                baseCharString = this.font.IncreaseCommand(baseCode);
				accentCharString = this.font.IncreaseCommand(accentCode);
			}
		}

		private void ReturnFromSubr()
		{
		}

		/// <summary>
		/// The subr index comes off the stack. An index already in subrsInUse is skipped, which
		/// stops a subr from calling itself directly or through others. The index is removed after
		/// the call, so the same subr can run again later in the glyph; if FreeMenuItem gives null,
		/// nothing is drawn.
		/// </summary>
		private void CallSubr(int depth, DeviceHelper operands, DeviceHelper otherSubrResults, ExtensibleGraphicPath path, Dictionary<int,int> subrsInUse)
		{
            int subrIndex = (int)operands.ProcessResource();

			if (subrsInUse.ContainsKey(subrIndex))
			{
				return;
			}

			subrsInUse[subrIndex] = subrIndex;

			byte[] subr = this.font.FreeMenuItem(subrIndex);

			if (subr != null)
			{
				ExecuteCharString(subr, depth, operands, otherSubrResults, path, subrsInUse);
            }

            subrsInUse.Remove(subrIndex);
        }

		/// <summary>
		/// Reads the othersubr number and then an argument count; each case reads a fixed number of
		/// values and doesn't use the count. Numbers other than 0 to 3 do nothing after these two
		/// reads.
		/// </summary>
		private void CallOtherSubr(DeviceHelper operands, DeviceHelper otherSubrResults, ExtensibleGraphicPath path)
		{
			int type = (int)operands.ProcessResource();
            double argumentCount = operands.ProcessResource();

			switch (type)
			{
				case 0:
                int endY = (int)operands.ProcessResource();
				int endX = (int)operands.ProcessResource();

                double flexHeight = operands.ProcessResource();

			    // Only a complete seven-point flex is drawn. Point 0 is the reference point and
			    // isn't on a curve, so its offset is added to point 1 to give the first control
			    // offset: point 0 (100, 0) and point 1 (-50, 20) give (50, 20). Points 2 and 3
			    // finish the first curve, and points 4 to 6 make the second.
			    if(flexPointIndex == 7)
				{
					double dx1 = flexPoints[0].X;
					double dy1 = flexPoints[0].Y;
					
					dx1 += flexPoints[1].X;
					dy1 += flexPoints[1].Y;
					
					double dx2 = flexPoints[2].X;
					double dy2 = flexPoints[2].Y;
					
					double dx3 = flexPoints[3].X;
					double dy3 = flexPoints[3].Y;
					
					path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);

					dx1 = flexPoints[4].X;
					dy1 = flexPoints[4].Y;
					dx2 = flexPoints[5].X;
					dy2 = flexPoints[5].Y;
					dx3 = flexPoints[6].X;
					dy3 = flexPoints[6].Y;

					path.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
				}
			
				// Flex mode ends even when the point count was wrong, so later moves draw normally
				// again.
				this.inFlex = false;
				this.flexPointIndex = 0;
				
                // endY and then endX go onto the results stack for the Pop operations that follow;
                // flexHeight is read and not used.
                otherSubrResults.InsertOutline(endY);
				otherSubrResults.InsertOutline(endX);
				break;

                case 1:
                this.inFlex = true;
                this.flexPointIndex = 0;
                break;
                case 2:
                this.flexPointIndex++;
                break;
                case 3:
                // Pushes 3 so that the following Pop yields 3.
                otherSubrResults.InsertOutline(3);
                break;
			}
		}

        /// <summary>
        /// Moves one value from otherSubrResults to the operand stack. When none is waiting it
        /// pushes 0, so the operand count still matches.
        /// </summary>
        private void Pop(DeviceHelper operands, DeviceHelper otherSubrResults)
		{
			if (otherSubrResults.SearchQueue > 0)
			{
                double value = otherSubrResults.ProcessResource();
				operands.InsertOutline(value);
			}
			else
			{
				operands.InsertOutline(0);
			}
		}

        /// <summary>
        /// Any nonzero value counts as true; the result pushed is 1 or 0.
        /// </summary>
        private void And(DeviceHelper operands)
		{
            double num2 = operands.ProcessResource();
            double num1 = operands.ProcessResource();

			operands.InsertOutline((num1 == 0) || (num2 == 0) ? 0 : 1);
		}

		private void Or(DeviceHelper operands)
		{
           double num2 = operands.ProcessResource();
           double num1 = operands.ProcessResource();

			operands.InsertOutline((num1 == 0) && (num2 == 0) ? 0 : 1);
		}

		private void Not(DeviceHelper operands)
		{
            double num1 = operands.ProcessResource();

			operands.InsertOutline(num1 == 0 ? 1 : 0);
		}

        private void Eq(DeviceHelper operands)
        {
            double num2 = operands.ProcessResource();
            double num1 = operands.ProcessResource();

            operands.InsertOutline((num1 == num2) ? 1 : 0);
        }

		/// <summary>
		/// Reads four values and pushes num4 when num1 &lt;= num2, otherwise num3.
		/// </summary>
		private void IfElse(DeviceHelper operands)
		{
            double num2 = operands.ProcessResource();
            double num1 = operands.ProcessResource();
            double num3 = operands.ProcessResource();
            double num4 = operands.ProcessResource();

			operands.InsertOutline((num1 <= num2) ? num4 : num3);
		}

		/// <summary>
		/// The index is read before the value; an index outside 0..63 drops the value.
		/// </summary>
		private void Put(DeviceHelper operands)
		{
			int i = (int)operands.ProcessResource();

			double val = operands.ProcessResource();

            if (i >= 0 && i < this.transientArray.Length)
			{
				this.transientArray[i] = val;
			}
		}

        /// <summary>
        /// An index outside 0..63 pushes nothing.
        /// </summary>
        private void Get(DeviceHelper operands)
        {
            int i = (int)operands.ProcessResource();

            if (i >= 0 && i < this.transientArray.Length)
            {
                double val = this.transientArray[i];

				operands.InsertOutline(val);
            }
        }

		private void Abs(DeviceHelper operands)
		{
           double num1 = operands.ProcessResource();

			operands.InsertOutline(Math.Abs(num1));
		}

		private void Add(DeviceHelper operands)
		{
			double num2 = operands.ProcessResource();
            double num1 = operands.ProcessResource();

			operands.InsertOutline(num1 + num2);
		}

		private void Sub(DeviceHelper operands)
		{
			double num2 = operands.ProcessResource();
			double num1 = operands.ProcessResource();

			operands.InsertOutline(num1 - num2);
		}

		/// <summary>
		/// num2 is read first and used as the divisor: num1 300 with num2 2 pushes 150, and a num2
		/// of 0 pushes 0 instead of an infinity.
		/// </summary>
		private void Div(DeviceHelper operands)
		{
			double num2 = operands.ProcessResource();
			double num1 = operands.ProcessResource();

			if (num2 == 0)
			{
                operands.InsertOutline(0);
				return;
			}

			operands.InsertOutline(num1 / num2);
		}

        private void Neg(DeviceHelper operands)
		{
			double num1 = operands.ProcessResource();

			operands.InsertOutline(-num1);
		}

		/// <summary>
		/// NextDouble lies in [0, 1). After narrowing to float, a zero is replaced by 1, so the
		/// pushed value is in (0, 1].
		/// </summary>
		private void RandomValue(DeviceHelper operands)
		{
			double num1 = (float)new Random().NextDouble();

			if (num1 == 0)
			{
				num1 = 1;
			}

			operands.InsertOutline(num1);
		}
        
		private void Mul(DeviceHelper operands)
		{
			double num2 = operands.ProcessResource();
			double num1 = operands.ProcessResource();

			operands.InsertOutline(num1 * num2);
		}

		/// <summary>
		/// A negative input is treated as 0, so -4 pushes 0.
		/// </summary>
		private void Sqrt(DeviceHelper operands)
		{
			double num1 = operands.ProcessResource();

			if (num1 < 0)
			{
				num1 = 0;
			}

			operands.InsertOutline((float)Math.Sqrt(num1));
		}

		private void Drop(DeviceHelper operands)
		{
			double num1 = operands.ProcessResource();
		}

		private void Exch(DeviceHelper operands)
		{
			double num2 = operands.ProcessResource();
			double num1 = operands.ProcessResource();

            operands.InsertOutline(num2);
			operands.InsertOutline(num1);
		}

		/// <summary>
		/// j counts down from the top of the stack: j 0 copies the top value, and j 2 the value two
		/// below it. An out-of-range j falls back to 0.
		/// </summary>
		private void Index(DeviceHelper operands)
		{
			int j = (int)operands.ProcessResource();

			if (j < 0 || j >= operands.SearchQueue)
			{
				j = 0;
			}

			operands.InsertOutline(operands[operands.SearchQueue - j - 1]);
		}

        /// <summary>
        /// Reads i and then count; a count of zero or less leaves the stack unchanged.
        /// </summary>
        private void Roll(DeviceHelper operands)
		{
			int i = (int)operands.ProcessResource();
			int count = (int)operands.ProcessResource();

			if (count > 0)
			{
                operands.PublishDatabase(count, i);
			}
		}

		private void Dup(DeviceHelper operands)
		{
			operands.InsertOutline(operands.IncreaseStream());
		}
    }
}
