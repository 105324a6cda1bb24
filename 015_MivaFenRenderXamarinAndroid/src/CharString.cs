/*
 * Interprets Type 2 charstrings, the glyph programs of CFF fonts, and turns one glyph into path
 * commands on an ExtensibleGraphicPath. ReduceOutline maps and checks the glyph index, fetches the
 * glyph's bytes and subroutine selector from the font, and runs ExecuteCharString with a fresh
 * argument stack. It then transforms the path by the font matrix, combined with a graphics-state
 * matrix where one exists, and adds the result to a GlyphDefinition. ExecuteCharString pushes
 * operands and hands each operator to a private method that consumes its arguments and draws. The
 * callsubr, callgsubr and endchar operators re-enter it through ExecuteNested, which shares the
 * stack, hint count and path and caps depth with the instance-wide subrDepth counter.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds the font and the interpreter state shared by every glyph decoded on this instance,
	/// including the transient array and the subroutine depth counter, so one instance should
	/// decode one glyph at a time.
	/// </summary>
	internal class SolutionSettings
	{
		/// <summary>
		/// The font supplies charstrings, subroutines, glyph index mapping and the transform used
		/// by ReduceOutline. The transient array starts zeroed and is never cleared afterwards, so
		/// values stored by put remain for later glyphs.
		/// </summary>
		internal SolutionSettings(ToolboxSettings font)
		{
			this.font = font;
			workBuffer = new byte[32];
			transientArray = new double[64];
		}

		private byte[] workBuffer;
		private ToolboxSettings font;
		/// <summary>
		/// The array has 64 slots; Put and Get ignore any index outside 0..63 rather than throwing.
		/// </summary>
		private double[] transientArray; // storage for the put and get operators
		private const int MaxSubrNesting = 10; // subroutine nesting limit of Type 2 charstrings
		/// <summary>
		/// Counts how deeply ExecuteNested is currently nested; it is incremented before each
		/// nested run and restored in a finally block, so it returns to zero even when a charstring
		/// throws.
		/// </summary>
		private int subrDepth;

		/// <summary>
		/// Returns an empty GlyphDefinition when the glyph index maps to 0 or is out of range, or
		/// when the font has no charstring for it. Otherwise the decoded, transformed path becomes
		/// the definition's single entry in ShowDomain.
		/// </summary>
		internal GlyphDefinition ReduceOutline(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			// When both conditions hold, a nonzero glyph index goes through the font's
			// RebuildNetwork lookup. Otherwise the index is used as given and only checked against
			// JoinPane.
			if (font.CheckContext.previousValues != 65535 && font.RebuildNetwork.activeTimer != null)
			{
				// Index 0 bypasses the lookup and is passed on unchanged.
				if(glyphIndex != 0)
				{
					glyphIndex = font.RebuildNetwork.ChangePage((ushort)glyphIndex);
					// A lookup result of 0 is treated as no glyph, and the empty definition is
					// returned.
					if(glyphIndex == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else
			{
				// Indices at or past JoinPane have no charstring, so the empty definition is
				// returned.
				if (glyphIndex >= font.JoinPane)
				{
					return glyphDefinition;
				}				
			}

			// A null result skips decoding entirely and yields the empty definition.
			byte[] charString = font.DeletePane(glyphIndex);
			if(charString != null)
			{
				// Selects which set of local subroutines callsubr uses for this glyph.
				int fdIndex = font.UpdateControl(glyphIndex);

				// The hint count starts at zero for every glyph; hintmask and cntrmask use it to
				// know how many mask bytes to skip.
				int hintCount = 0;
				// Each glyph gets its own argument stack, so values left over from one glyph never
				// reach the next.
				SolutionEventArgs stack = new SolutionEventArgs();

				// The path is prepared before any drawing command of this glyph reaches it.
				path.RebuildIcon();

				try
				{
					// Exceptions raised while decoding, such as reading past the end of the bytes,
					// skip the transform and publish steps and are swallowed by the catch below.
					ExecuteCharString(charString, fdIndex, stack, ref hintCount, path);

					// The font matrix is the default transform when no graphics state supplies
					// one.
					PdfMatrix currentMatrix = font.CheckContext.currentCategory;
					if (font.RemoveCondition != null && font.RemoveCondition.Count > 0)
					{
						// Only the first entry of RemoveCondition is consulted.
						DeviceProvider lastGraphicsState = font.RemoveCondition[0];

						if (lastGraphicsState != null && lastGraphicsState.currentCategory != null)
						{
							// When the flag is set, the graphics-state matrix is multiplied into a
							// new matrix built from the font matrix, so the font's own matrix
							// object is not the one multiplied. Otherwise the graphics-state
							// matrix replaces the font matrix.
							if (font.CheckContext.previousTimer)
							{
								currentMatrix = new PdfMatrix(currentMatrix);
								currentMatrix.Multiply(lastGraphicsState.currentCategory);
							}
							else
							{
								currentMatrix = lastGraphicsState.currentCategory;
							}
						}
					}

			        // A new matrix is built from the chosen one before it is handed to the path.
			        PdfMatrix offsetTransform = new PdfMatrix(currentMatrix);
			        path.FindCommand(offsetTransform);

			        // The published path is added only after a successful decode and transform.
			        glyphDefinition.ShowDomain.Add(path.PublishActivity());
				}
				catch 
				{
					// a malformed charstring yields the glyph definition as built so far.
				}
			}

			return glyphDefinition;
		}

		/// <summary>
		/// Converts supplied Type 2 charstring to regular render commands.
		/// </summary>
		/// <param name="inputStream">Charstring to convert.</param>
		/// <param name="fdIndex">Selector for the local subroutines.</param>
		/// <param name="input">Argument stack.</param>
		/// <param name="hintCount">Number of stem hints read so far.</param>
		/// <param name="path">Path receiving the outline.</param>
		private void ExecuteCharString(byte[] inputStream, int fdIndex, SolutionEventArgs input, ref int hintCount, ExtensibleGraphicPath path)
        {
	        // Set for each call, so every nested subroutine run begins by looking for a width
	        // again. The first stack-clearing operator with an extra leading argument consumes
	        // that argument as the glyph width and clears the flag.
	        bool checkWidth = true;

	        int arg = 0;
            double accumulator;

            // Operand reads at i+1 through i+4 assume the bytes exist; a truncated charstring
            // throws IndexOutOfRangeException, which ReduceOutline catches.
            for (int i = 0; i < inputStream.Length; i++)
            {
                arg = inputStream[i];
                // Single-byte operand: value = byte - 139, so 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (32 <= arg && arg <= 246)
                {
                    accumulator = arg - 139;
                    input.EditComponent(accumulator);
                }
                else if (247 <= arg && arg <= 250)
                {
                    int b1 = inputStream[i+1];
                    // Two-byte positive operand: 247 with next byte 0 gives 108, and 250 with next
                    // byte 255 gives 3*256+255+108 = 1131.
                    accumulator = (arg - 247) * 256 + b1 + 108;
                    input.EditComponent(accumulator);
                    // Skips the second operand byte already consumed.
                    i++;
                }
                else if (251 <= arg && arg <= 254)
                {
                    int b1 = inputStream[i+1];
                    // Two-byte negative operand: 251 with next byte 0 gives -108, and 254 with
                    // next byte 255 gives -1131.
                    accumulator = -(arg - 251) * 256 - b1 - 108;
                    input.EditComponent(accumulator);
                    i++;
                }
                else
                {
                    switch (arg)
                    {
                        // These operators do nothing here, and any arguments stay on the stack. A
                        // subroutine's return is unneeded because nested execution ends when its
                        // byte array ends.
                        case 0x02:  // Not Handled - reservedX2
                        case 0x09:  // Not Handled - closepath
                        case 0x0B:  // Not Handled - return
                        case 0x0D:  // Not Handled - reservedX13
                        case 0x0F:  // Not Handled - vsindex
                        case 0x10:  // Not Handled - blend
                        case 0x11:  // Not Handled - reservedX17

                            break;
                        case 0xFF:   // 32 bit twos-complement 16.16 fixed point number
                        {
                            int b1 = inputStream[i+1];
                            int b2 = inputStream[i + 2];
                            int b3 = inputStream[i + 3];
                            int b4 = inputStream[i + 4];
                            // The high 16 bits are cast to short to keep the sign, and the low 16
                            // bits form the fraction. For example, bytes 00 01 80 00 give 1 +
                            // 32768/65536 = 1.5.
                            int value = (short)((b1 << 8) + b2);
                            int valueAfter = (b3 << 8) + b4;
                            accumulator = value + valueAfter / 65536.0f;
                            input.EditComponent(accumulator);
                            // Skips the four operand bytes after the 0xFF marker.
                            i += 4; 
                            break;
                        }
                        case 0x1C:  // 16-bit signed integer
                        {
                            int b1 = inputStream[i + 1];
                            int b2 = inputStream[i + 2];
                            // The short cast makes values of 0x8000 and above negative, so bytes
                            // FF FE give -2.
                            accumulator = (short)((b1 << 8) + b2);
                            input.EditComponent(accumulator);
                            // Skips the two operand bytes after the 0x1C marker.
                            i += 2;
                            break;
                        }
                        case 0x01:  // hstem
                            ReadHorizontalHints(input, ref hintCount, ref checkWidth);
                            break;
                        case 0x03:  // vstem
                            ReadVerticalHints(input, ref hintCount, ref checkWidth);
                            break;
                        case 0x04: // vmoveto
                            VMoveTo(input, path, ref checkWidth);
                            break;
                        case 0x05: // rlineto
                            RLineTo(input, path);
                            break;
                        case 0x06: // hlineto
                            HLineTo(input, path);
                            break;
                        case 0x07: // vlineto
                            VLineTo(input, path);
                            break;
                        case 0x08: // rrcurveto
                            RRCurveTo(input, path);
                            break;    
                        case 0x0A: // callsubr
                            // The selector is passed down so that subroutines called from
                            // subroutines keep using the same local set.
                            CallSubr(fdIndex, input, ref hintCount, path);
                            break;
                        case 0x0C: // twobyte ops.
                        {
                            // Escape operator: the following byte selects the operation. Unlisted
                            // second bytes are skipped with no effect on the stack.
                            switch (inputStream[i + 1])
                            {
                                case 0x03:   // and
                                    And(input);
                                    break;
                                case 0x04:  // or
                                    Or(input);
                                    break;
                                case 0x05:  // not
                                    Not(input);
                                    break;
                                case 0x09:  // abs
                                    Abs(input);
                                    break;
                                case 0x0A:  // add
                                    Add(input);
                                    break;
                                case 0x0B:  // sub
                                    Sub(input);
                                    break;
                                case 0x0C:  // div, divide
                                    Div(input);
                                    break;
                                case 0x0E:  // neg
                                    Neg(input);
                                    break;
                                case 0x0F:  // eq
                                    Eq(input);
                                    break;
                                case 0x12:  // drop
                                    Drop(input);
                                    break;
                                case 0x14:  // put, store
                                    Put(input);
                                    break;
                                case 0x15:  // get, load
                                    Get(input);
                                    break;
                                case 0x16:  // ifelse
                                    IfElse(input);
                                    break;
                                case 0x17:  // random
                                    PushRandom(input);
                                    break;
                                case 0x18:  // mul
                                    Mul(input);
                                    break;
                                case 0x1A:  // sqrt
                                    Sqrt(input);
                                    break;
                                case 0x1B:  // dup
                                    Dup(input);
                                    break;
                                case 0x1C:  // exch
                                    Exch(input);
                                    break;
                                case 0x1D:  // index
                                    Index(input);
                                    break;
                                case 0x1E:  // roll
                                    Roll(input);
                                    break;
                                case 0x22:  // hflex
                                    HFlex(input, path);
                                    break;
                                case 0x23:  // flex
                                    Flex(input, path);
                                    break;
                                case 0x24:  // hflex1
                                    HFlex1(input, path);
                                    break;
                                case 0x25:  // flex1
                                    Flex1(input, path);
                                    break;
                            }

                            // Skips the second byte of the escape operator, whether or not it was
                            // recognised.
                            i++;
                            break;
                        }
                        case 0x0E: // endchar
                            EndChar(fdIndex, input, ref hintCount, path);
                            break;
                        case 0x12:  // hstemhm
                            ReadHorizontalHints(input, ref hintCount, ref checkWidth);
                            break;
                        case 0x13: // hintmask
                            // ReadHintMask returns the number of mask bytes following the
                            // operator, and the loop skips them so they are not read as operands.
                            i += ReadHintMask(input, ref hintCount, ref checkWidth);
                            break;
                        case 0x14:  // cntrmask
                            // Counter masks are skipped exactly like hint masks, with one byte per
                            // eight hints.
                            i += ReadCounterMask(input, ref hintCount, ref checkWidth);
                            break;
                        case 0x15:  // rmoveto
                            RMoveTo(input, path, ref checkWidth);
                            break;
                        case 0x16:  // hmoveto
                            HMoveTo(input, path, ref checkWidth);
                            break;
                        case 0x17:  // vstemhm
                            ReadVerticalHints(input, ref hintCount, ref checkWidth);
                            break;
                        case 0x18: // rcurveline
                            RCurveLine(input, path);
                            break;
                        case 0x19: // rlinecurve
                            RLineCurve(input, path);
                            break;
                        case 0x1A: // vvcurveto
                            VVCurveTo(input, path);
                            break;
                        case 0x1B: // hhcurveto
                            HHCurveTo(input, path);
                            break;
                        case 0x1D: // callgsubr
                            CallGSubr(fdIndex, input, ref hintCount, path);
                            break;
                        case 0x1E:  // vhcurveto
                            VHCurveTo(input, path);
                            break;
                        case 0x1F: // hvcurveto
                            HVCurveTo(input, path);
                            break;
                    }
                }  
            }
        }

        #region type 2 charstring operators

        /// <summary>
        /// Counts one hint per pair of remaining arguments and discards the values, clearing the
        /// stack.
        /// </summary>
        private void ReadHorizontalHints(SolutionEventArgs input, ref int hintCount, ref bool checkWidth)
        {
            // hstem: |- y dy {dya dyb}* hstem (1) |-
            // ignores arguments; an odd argument count carries the glyph width in front.

            if (checkWidth)
            {
                // Hint operators take pairs, so an odd count means an extra leading width.
                // FindCommand removes it from the front of the arguments before the pairs are
                // counted.
                if (input.ChangePage%2 != 0)
                {
                    double d1 = input.FindCommand();
                    checkWidth = false;
                }
            }

            // Values are dropped from the top two at a time. Each pair increases hintCount, which
            // later sets the size of hintmask data.
            while (input.ChangePage > 0)
            {
                hintCount++;

                double d1 = input.UpdateQueue(); // position
                double d2 = input.UpdateQueue(); // width
            }
        }

        /// <summary>
        /// Mirrors ReadHorizontalHints: an odd argument count carries a leading width, and every
        /// remaining pair adds one hint to hintCount.
        /// </summary>
        private void ReadVerticalHints(SolutionEventArgs input, ref int hintCount, ref bool checkWidth)
        {
            // vstem: |- x dx {dxa dxb}* vstem (3) |-
            // ignores arguments, hint handling not implemented

            if (checkWidth)
            {
                if (input.ChangePage%2 != 0)
                {
                    double d1 = input.FindCommand();
                    checkWidth = false;
                }
            }

            while (input.ChangePage > 0)
            {
                hintCount++;

                double d1 = input.UpdateQueue(); // position
                double d2 = input.UpdateQueue(); // width
            }
        }

        /// <summary>
        /// Arguments still on the stack before hintmask are implicit vertical stem hints and are
        /// counted first. The mask then takes one byte per eight hints: 1 to 8 hints give 1 byte,
        /// and 9 give (8/8)+1 = 2 bytes. With no hints the length is 0.
        /// </summary>
        private int ReadHintMask(SolutionEventArgs input, ref int hintCount, ref bool checkWidth)
        {
            int maskLength = 0;

            if(input.ChangePage > 0) ReadVerticalHints(input, ref hintCount, ref checkWidth);
            if(hintCount > 0 ) maskLength = ((hintCount-1)/8) + 1;

            // Hintmask is a stack-clearing operator, so anything left is discarded.
            input.PrintImage();

            return maskLength;
        }

        /// <summary>
        /// Same sizing as ReadHintMask: any pending arguments count as vertical hints, then the
        /// mask length is one byte per eight hints, rounded up.
        /// </summary>
        private int ReadCounterMask(SolutionEventArgs input, ref int hintCount, ref bool checkWidth)
        {
            int mask = 0;

            if(input.ChangePage > 0) ReadVerticalHints(input, ref hintCount, ref checkWidth);
            if(hintCount > 0 ) mask = ((hintCount-1)/8) + 1;

            input.PrintImage();
            return mask;
        }

        /// <summary>
        /// rmoveto normally takes 2 arguments, so an odd count (3) means the first is the width.
        /// After removing it, dx and dy are taken in charstring order and the stack is cleared.
        /// </summary>
        private void RMoveTo(SolutionEventArgs input, ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth)
            {
                if (input.ChangePage%2 != 0)
                {
                    double d1 = input.FindCommand();
                    checkWidth = false;
                }
            }

            double dx = input.FindCommand();
            double dy = input.FindCommand();
            
            path.CleanMethod(dx, dy);
            input.PrintImage();
        }

        private void HMoveTo(SolutionEventArgs input, ExtensibleGraphicPath path, ref bool checkWidth)
        {
            // hmoveto takes 1 argument, so an even count (2) carries a leading width, the reverse
            // of the rmoveto test.
            if (checkWidth && input.ChangePage%2 == 0)
            {
                double d1 = input.FindCommand();
                checkWidth = false;
            }

            double dx = input.FindCommand();
            path.CleanMethod(dx, 0);
            input.PrintImage();
        }

        private void VMoveTo(SolutionEventArgs input, ExtensibleGraphicPath path, ref bool checkWidth)
        {
            // vmoveto, like hmoveto, has a width only when the argument count is even.
            if (checkWidth)
            {
                if (input.ChangePage%2 == 0)
                {
                    double d1 = input.FindCommand();
                    checkWidth = false;
                }
            }

            double dy = input.FindCommand();
            path.CleanMethod(0, dy);
            input.PrintImage();
        }

        /// <summary>
        /// Draws one relative line per dx dy pair. A trailing unpaired value is dropped when the
        /// stack is cleared.
        /// </summary>
        private void RLineTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            while (input.ChangePage >= 2)
            {
                double dx = input.FindCommand();
                double dy = input.FindCommand();
                path.ViewLine(dx, dy);
            }
            input.PrintImage();
        }

        private void HLineTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            // An odd count starts with a single horizontal line and then alternates vertical and
            // horizontal; an even count alternates horizontal and vertical from the start. For
            // example, 10 20 30 draws horizontal 10, vertical 20, horizontal 30.
            if (input.ChangePage%2 == 1)
            {
                double dx = input.FindCommand();
                path.ViewLine(dx, 0);
                while (input.ChangePage > 0)
                {
                    double dy = input.FindCommand();
                    path.ViewLine(0, dy);
                    // An odd total pairs up evenly after the first value, so both reads in each
                    // loop pass have a value.
                    dx = input.FindCommand();
                    path.ViewLine(dx, 0);
                }
            }
            else
            {
                // This branch leaves the stack empty by consuming it in pairs, so no clearing call
                // follows.
                while (input.ChangePage > 0)
                {
                    double dx = input.FindCommand();
                    path.ViewLine(dx, 0);
                    double dy = input.FindCommand();
                    path.ViewLine(0, dy);
                }
            }
        }

        private void VLineTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            // Same as HLineTo with the axes swapped: an odd count begins vertical, an even count
            // alternates vertical then horizontal.
            if (input.ChangePage%2 == 1)
            {
                double dy = input.FindCommand();
                path.ViewLine(0, dy);
                while (input.ChangePage > 0)
                {
                    double dx = input.FindCommand();
                    path.ViewLine(dx, 0);
                    dy = input.FindCommand();
                    path.ViewLine(0, dy);
                }
            }
            else
            {
                while (input.ChangePage > 0)
                {
                    double dy = input.FindCommand();
                    path.ViewLine(0, dy);
                    double dx = input.FindCommand();
                    path.ViewLine(dx, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six relative values becomes one cubic curve. Fewer than six leftover
        /// values are discarded by the stack clear.
        /// </summary>
        private void RRCurveTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            while (input.ChangePage >= 6)
            {
                double dxa = input.FindCommand();
                double dya = input.FindCommand();
                double dxb = input.FindCommand();
                double dyb = input.FindCommand();
                double dxc = input.FindCommand();
                double dyc = input.FindCommand();

                path.RegisterWindow(dxa, dya, dxb, dyb, dxc, dyc);
            }
            input.PrintImage();
        }

        /// <summary>
        /// Draws curves while at least eight values remain, so six are left for a curve and two for
        /// the closing line. For example, 8 arguments give one curve followed by one line.
        /// </summary>
        private void RCurveLine(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            while (input.ChangePage >= 8)
            {
                double dxa = input.FindCommand();
                double dya = input.FindCommand();
                double dxb = input.FindCommand();
                double dyb = input.FindCommand();
                double dxc = input.FindCommand();
                double dyc = input.FindCommand();

                path.RegisterWindow(dxa, dya, dxb, dyb, dxc, dyc);
            }
            double dxd = input.FindCommand();
            double dyd = input.FindCommand();

            path.ViewLine(dxd, dyd);
            input.PrintImage();
        }

        /// <summary>
        /// Draws lines while at least eight values remain, leaving exactly six for the final curve.
        /// For example, 10 arguments give lines from the first two pairs and then one curve.
        /// </summary>
        private void RLineCurve(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            while (input.ChangePage >= 8)
            {
                double dx = input.FindCommand();
                double dy = input.FindCommand();
                path.ViewLine(dx, dy); 
            }

            double dxb = input.FindCommand();
            double dyb = input.FindCommand();
            double dxc = input.FindCommand();
            double dyc = input.FindCommand();
            double dxd = input.FindCommand();
            double dyd = input.FindCommand();
            path.RegisterWindow(dxb, dyb, dxc, dyc, dxd, dyd);
            input.PrintImage();
        }

        private void VVCurveTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            // An odd count carries a leading dx for the first curve only; each later curve starts
            // vertically.
            if (input.ChangePage%2 == 1)
            {
                dx1 = input.FindCommand();
            }

            while (input.ChangePage >= 4)
            {
                double dya = input.FindCommand();
                double dxb = input.FindCommand();
                double dyb = input.FindCommand();
                double dyc = input.FindCommand();
                path.RegisterWindow(dx1, dya, dxb, dyb, 0, dyc);
                // The leading dx is reset so it affects only the first curve.
                dx1 = 0;
            }
            input.PrintImage();
        }

        private void HHCurveTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            // An odd count carries a leading dy for the first curve only; each later curve starts
            // horizontally.
            if (input.ChangePage%2 == 1)
            {
                dy1 = input.FindCommand();
            }

            while (input.ChangePage >= 4)
            {
                double dxa = input.FindCommand();
                double dxb = input.FindCommand();
                double dyb = input.FindCommand();
                double dxc = input.FindCommand();
                path.RegisterWindow(dxa, dy1, dxb, dyb, dxc, 0);
                // The leading dy is reset so it affects only the first curve.
                dy1 = 0;
            }
            input.PrintImage();
        }

        /// <summary>
        /// Curves alternate between starting vertically and starting horizontally. The first branch
        /// handles counts of 4 or 5 plus multiples of 8, which begin with a single vertical-start
        /// curve. The second handles multiples of 8, or 8 plus 1, which consist only of pairs. A
        /// fifth leftover value is the final curve's last delta along the other axis.
        /// </summary>
        private void VHCurveTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            int argNum = input.ChangePage;

            // For example, 12 arguments give mod 0, so one curve is drawn and then one pair from
            // the remaining eight.
            int mod = (argNum-4) % 8;
            if ((mod == 0) || (mod == 1))
            {
                double d1 = 0;
                // With exactly 5 arguments the extra final delta is on top, so it is popped with
                // UpdateQueue before the other four are read from the front.
                if (argNum == 5)
                {
                    d1 = input.UpdateQueue();
                }
                path.RegisterWindow(0, input.FindCommand(), input.FindCommand(), input.FindCommand(), input.FindCommand(), d1);

                while (input.ChangePage >= 8)
                {
                    path.RegisterWindow(input.FindCommand(), 0, input.FindCommand(), input.FindCommand(), 0, input.FindCommand());
                    // After the first curve of a pair, 5 remaining values mean the last one is the
                    // extra final delta. For example, 13 arguments leave 9 after the first curve
                    // and 5 after the next.
                    d1 = input.ChangePage == 5 ? input.UpdateQueue() : 0;
                    path.RegisterWindow(0, input.FindCommand(), input.FindCommand(), input.FindCommand(), input.FindCommand(), d1);
                }
            }
            else if ((argNum % 8 == 0) || (argNum % 8 == 1))
            {
                // Each pass draws a vertical-start curve followed by a horizontal-start curve.
                while (input.ChangePage >= 8)
                {
                    path.RegisterWindow(0, input.FindCommand(), input.FindCommand(), input.FindCommand(), input.FindCommand(), 0);
                    
                    // A count of 5 at this point marks the trailing extra delta, which is taken
                    // from the top before the four curve values.
                    double d1 = input.ChangePage == 5 ? input.UpdateQueue() : 0;
                    path.RegisterWindow(input.FindCommand(), 0, input.FindCommand(), input.FindCommand(), d1, input.FindCommand());
                }
            }
            input.PrintImage();
        }

        /// <summary>
        /// Mirror of VHCurveTo: curves alternate starting horizontally and vertically, and the same
        /// argument-count rules decide the single leading curve and the optional final delta.
        /// </summary>
        private void HVCurveTo(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            int argNum = input.ChangePage;

            // For example, 4 arguments give mod 0 and draw one horizontal-start curve.
            int mod = (argNum-4) % 8;
            if ((mod == 0) || (mod == 1))
            {
                double d1 = 0;
                if (argNum == 5)
                {
                    // With exactly 5 arguments the top value is the final curve's closing dy.
                    d1 = input.UpdateQueue();
                }
                path.RegisterWindow(input.FindCommand(), 0, input.FindCommand(), input.FindCommand(), d1, input.FindCommand());

                while (input.ChangePage >= 8)
                {
                    path.RegisterWindow(0, input.FindCommand(), input.FindCommand(), input.FindCommand(), input.FindCommand(), 0);
                    // Five values left after the first curve of a pair means the top one is the
                    // closing delta of the pair's second curve.
                    d1 = input.ChangePage == 5 ? input.UpdateQueue() : 0;
                    path.RegisterWindow(input.FindCommand(), 0, input.FindCommand(), input.FindCommand(), d1, input.FindCommand());
                }
            }
            else if ((argNum % 8 == 0) || (argNum % 8 == 1))
            {
                // Each pass draws a horizontal-start curve then a vertical-start curve.
                while (input.ChangePage >= 8)
                {
                    path.RegisterWindow(input.FindCommand(), 0, input.FindCommand(), input.FindCommand(), 0, input.FindCommand());
                    
                    double d1 = input.ChangePage == 5 ? input.UpdateQueue() : 0;
                    path.RegisterWindow(0, input.FindCommand(), input.FindCommand(), input.FindCommand(), input.FindCommand(), d1);
                }
            }
            input.PrintImage();
        }

        // flex
        private void Flex(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            // Reads twelve values in charstring order and draws them as two ordinary curves; the
            // flex depth argument that would follow is dropped by the stack clear.
            double dx1 = input.FindCommand();
            double dy1 = input.FindCommand();
            double dx2 = input.FindCommand();
            double dy2 = input.FindCommand();
            double dx3 = input.FindCommand();
            double dy3 = input.FindCommand();
            path.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = input.FindCommand();
            dy1 = input.FindCommand();
            dx2 = input.FindCommand();
            dy2 = input.FindCommand();
            dx3 = input.FindCommand();
            dy3 = input.FindCommand();

            path.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            input.PrintImage();
        }

        /// <summary>
        /// hflex takes 7 arguments. The first curve rises by dy2, and the second curve returns to
        /// the starting height by falling dy2.
        /// </summary>
        private void HFlex(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            // two horizontal curves
            double dx1 = input.FindCommand();
            // The two curves share dy2 with opposite signs, so the end point lies at the starting
            // height. For example, dy2 = 15 rises 15 and then falls 15.
            double dx2 = input.FindCommand();
            double dy2 = input.FindCommand();
            double dx3 = input.FindCommand();
            double dx4 = input.FindCommand();
            double dx5 = input.FindCommand();
            double dx6 = input.FindCommand();

            path.RegisterWindow(dx1, 0, dx2, dy2, dx3, 0);
            path.RegisterWindow(dx4, 0, dx5, -dy2, dx6, 0);

            input.PrintImage();
        }

        /// <summary>
        /// flex1 takes 11 arguments. The last one is a single delta whose axis depends on the
        /// larger total displacement. For example, sumX=50 and sumY=10 put d7 on x and end with dy
        /// -10.
        /// </summary>
        private void Flex1(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            // 6 args, two curves
            double dx1 = input.FindCommand();
            // The first five points give the running displacement used to decide which axis the
            // last argument belongs to.
            double dy1 = input.FindCommand();
            double dx2 = input.FindCommand();
            double dy2 = input.FindCommand();
            double dx3 = input.FindCommand();
            double dy3 = input.FindCommand();
            double dx4 = input.FindCommand();
            double dy4 = input.FindCommand();
            double dx5 = input.FindCommand();
            double dy5 = input.FindCommand();

            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

            double d7 = input.FindCommand();
            double d8 = 0;
            double d9 = 0;
            // When the displacements tie, the else branch applies, so d7 becomes the vertical
            // delta and dx returns to the start.
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                d8 = d7;
                d9 = -sumY;
            }
            else
            {
                d8 = -sumX;
                d9 = d7;
            }
            path.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            path.RegisterWindow(dx4, dy4, dx5, dy5, d8, d9);

            input.PrintImage();
        }

        /// <summary>
        /// hflex1 takes 9 arguments. The first curve ends and the second starts horizontally, and
        /// the second curve ends back at the starting height.
        /// </summary>
        private void HFlex1(SolutionEventArgs input, ExtensibleGraphicPath path)
        {
            // Only one curve per side carries a vertical change besides dy2. The final dy undoes
            // all three, for example dy1 = 10, dy2 = 5, dy5 = -3 gives -12.
            double dx1 = input.FindCommand();
            double dy1 = input.FindCommand();
            double dx2 = input.FindCommand();
            double dy2 = input.FindCommand();
            double dx3 = input.FindCommand();
            double dx4 = input.FindCommand();
            double dx5 = input.FindCommand();
            double dy5 = input.FindCommand();
            double dx6 = input.FindCommand();

            path.RegisterWindow(dx1, dy1, dx2, dy2, dx3, 0);
            path.RegisterWindow(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            input.PrintImage();
        }

        /// <summary>
        /// With at least four arguments, endchar draws a composite glyph. The base glyph is drawn
        /// first, then the path is offset by dx dy, the hint count is reset and the accent is
        /// drawn. When fewer than four arguments are present, or either part lacks a charstring,
        /// nothing extra is drawn.
        /// </summary>
        private void EndChar(int fdIndex, SolutionEventArgs input, ref int hintCount, ExtensibleGraphicPath path)
        {
            byte[] subr1;
            byte[] subr2;
            double dx;
            double dy;
            ReadAccentedCharacter(input, out subr1, out subr2, out dx, out dy);

            if ((subr1 != null) && (subr2 != null))
            {
                // Both parts run on the same path, so the composite is a single outline.
                ExecuteNested(subr2, fdIndex, input, ref hintCount, path);
                path.UncheckPane(dx, dy);
                // The accent has its own stem hints, so the base glyph's count must not size the
                // accent's masks.
                hintCount = 0;
                ExecuteNested(subr1, fdIndex, input, ref hintCount, path);
            }
        }

        /// <summary>
        /// Runs subroutine or component code with the caller's stack, hint count and path. Beyond
        /// MaxSubrNesting levels the code is silently skipped, which stops self-calling subroutines
        /// from recursing without limit.
        /// </summary>
        private void ExecuteNested(byte[] code, int fdIndex, SolutionEventArgs input, ref int hintCount, ExtensibleGraphicPath path)
        {
            if (subrDepth >= MaxSubrNesting)
            {
                return;
            }

            subrDepth++;
            try
            {
                ExecuteCharString(code, fdIndex, input, ref hintCount, path);
            }
            finally
            {
                subrDepth--;
            }
        }

        /// <summary>
        /// Looks at the last four arguments: adx, ady, base code and accent code. subr2 receives
        /// the base charstring and subr1 the accent charstring, each looked up after HideProject
        /// maps the code to a glyph index.
        /// </summary>
        private void ReadAccentedCharacter(SolutionEventArgs input, out byte[] subr1, out byte[] subr2, out double dx, out double dy)
        {
            int b2 = 0;
            int b3 = 0;
            subr1 = subr2 = null;
            dx = dy = 0;
            if (input.ChangePage >= 4)
            {
                // Anything below the four component arguments, such as a width, is removed from
                // the front so that exactly four remain.
                while (input.ChangePage >= 5)
                {
                    // handle extraneous values
                    double arg = input.FindCommand();
                }

                dx = input.FindCommand();
                dy = input.FindCommand();
                b3 = (int)input.FindCommand();
                b2 = (int)input.FindCommand();

                b2 = font.HideProject(b2);
                subr1 = font.DeletePane(b2);

                b3 = font.HideProject(b3);
                subr2 = font.DeletePane(b3);
            }
        }

        /// <summary>
        /// The subroutine number is taken from the top of the stack, and the remaining arguments
        /// stay for the subroutine to use. A missing subroutine means the number is consumed and
        /// nothing runs.
        /// </summary>
        private void CallSubr(int fdIndex, SolutionEventArgs input, ref int hintCount, ExtensibleGraphicPath path)
        {

            int b2 = (int)input.UpdateQueue();

            byte[] subr1 = font.AddDeployment(fdIndex, b2, true);
            if (subr1 != null)
            {
                ExecuteNested(subr1, fdIndex, input, ref hintCount, path);
            }
        }

        /// <summary>
        /// Same as CallSubr, but the charstring comes from the global subroutine set; fdIndex is
        /// only passed through for callsubr inside it.
        /// </summary>
        private void CallGSubr(int fdIndex, SolutionEventArgs input, ref int hintCount, ExtensibleGraphicPath path)
        {
            int b2 = (int)input.UpdateQueue();
            byte[] subr = font.ExtractDialog(b2, true);
            if (subr != null)
            {
                ExecuteNested(subr, fdIndex, input, ref hintCount, path);
            }
        }

        private void And(SolutionEventArgs input)
        {
            // and	12 3
            double value2 = input.UpdateQueue();
            // Any nonzero value counts as true, and the result is pushed as 1 or 0.
            double value1 = input.UpdateQueue();
            if (value1 != 0 && value2 != 0)
            {
                input.EditComponent(1);
            }
            else
            {
                input.EditComponent(0);
            }
        }

        private void Or(SolutionEventArgs input)
        {
            // or	12 4
            double b2 = input.UpdateQueue();
            // Pushes 1 when either operand is nonzero, otherwise 0.
            double b1 = input.UpdateQueue();
            if (b1 != 0 || b2 != 0)
            {
                input.EditComponent((1));
            }
            else
            {
                input.EditComponent((0));
            }
        }

        private void Not(SolutionEventArgs input)
        {
            // not	12 5
            double b1 = input.UpdateQueue();
            // Pushes 1 for a zero operand and 0 for anything else.
            if (b1 != 0)
            {
                input.EditComponent(0);
            }
            else
            {
                input.EditComponent(1);
            }
        }

        private void Eq(SolutionEventArgs input)
        {
            // eq	12 15
            double b2 = input.UpdateQueue();
            double b1 = input.UpdateQueue();
            // Exact floating-point equality, pushed as 1 or 0.
            if (b1 == b2)
            {
                input.EditComponent((1));
            }
            else
            {
                input.EditComponent((0));
            }
        }

        private void IfElse(SolutionEventArgs input)
        {
            // ifelse	12 22
            double v2 = input.UpdateQueue();
            // Arguments in charstring order are s1 s2 v1 v2. For example, 10 20 3 5 ifelse pushes
            // 10 because 3 <= 5.
            double v1 = input.UpdateQueue();
            double s2 = input.UpdateQueue();
            double s1 = input.UpdateQueue();
            if (v1 <= v2)
            {
                input.EditComponent(s1);
            }
            else
            {
                input.EditComponent(s2);
            }
        }

        private void Put(SolutionEventArgs input)
        {
            // put	12 20
            int i = (int)input.UpdateQueue();
            // In charstring order the value comes before the index (val i put), so the index is
            // popped first. Storing pushes nothing.
            double val = input.UpdateQueue();
            if ((i >= 0) && (i < transientArray.Length))
            {
                transientArray[i] = val;
            }
        }

        private void Get(SolutionEventArgs input)
        {
            // get	12 21
            int i = (int)input.UpdateQueue();

            // An out-of-range index pushes nothing, leaving the stack one value shorter than a
            // successful get.
            if ((i >= 0) && (i < transientArray.Length))
            {
                input.EditComponent(transientArray[i]);
            }
        }

        private void Abs(SolutionEventArgs input)
        {
            // abs	12 9
            double num = input.UpdateQueue();

            input.EditComponent(Math.Abs(num));
        }

        private void Add(SolutionEventArgs input)
        {
            // add	12 10
            double a = input.UpdateQueue();
            // Addition is symmetric, but the order mirrors the other binary operators, where the
            // top value is the second operand.
            double b = input.UpdateQueue();

            input.EditComponent(b + a);
        }

        private void Sub(SolutionEventArgs input)
        {
            // sub	12 11
            double a = input.UpdateQueue();
            double b = input.UpdateQueue();

            // Computes earlier minus later, so 7 3 sub pushes 4.
            input.EditComponent(b - a);
        }

        private void Div(SolutionEventArgs input)
        {
            // div	12 12
            double a = input.UpdateQueue();
            double b = input.UpdateQueue();
            // The divisor is the top value; dividing by zero pushes 0 instead of infinity or NaN.
            if (a == 0)
            {
                input.EditComponent(0);
                return;
            }
            // For example, 10 4 div pushes 2.5.
            input.EditComponent(b/a);
        }

        private void Neg(SolutionEventArgs input)
        {
            // neg	12 14
            double num = input.UpdateQueue();

            input.EditComponent(-num);
        }

        private void PushRandom(SolutionEventArgs input)
        {
            // random	12 23
            var value = new Random();
            // A new Random is created on each call, and the result is narrowed to float.
            var d = (float) value.NextDouble();
            // Zero is replaced by 1, so the pushed value lies in (0, 1].
            if (Math.Abs(d - 0) < double.Epsilon)
            {
                d = 1;
            }

            input.EditComponent(d);
        }

        private void Mul(SolutionEventArgs input)
        {
            // mul	12 24
            double a = input.UpdateQueue();
            double b = input.UpdateQueue();

            input.EditComponent(b*a);
        }

        private void Sqrt(SolutionEventArgs input)
        {
            // sqrt	12 26
            double num = input.UpdateQueue();
            // Negative inputs are clamped to 0 so the result is never NaN.
            if (num < 0)
            {
                num = 0;
            }
            input.EditComponent((float) (Math.Sqrt(num)));
        }

        private void Drop(SolutionEventArgs input)
        {
            // drop	12 18
            input.UpdateQueue();
        }

        private void Exch(SolutionEventArgs input)
        {
            // exch	12 28
            double b1 = input.UpdateQueue();
            double b2 = input.UpdateQueue();
            // The top value is pushed first and ends up underneath, which swaps the two.
            input.EditComponent(b1);
            input.EditComponent(b2);
        }

        private void Index(SolutionEventArgs input)
        {
            // index	12 29
            int i = (int)input.UpdateQueue();
            // Fixes case caused by malformed font of negative index.
            // While the issue shouldn't occur anyway, we force safety.
            if (i < 0 || i >= input.ChangePage)
            {
                // An out-of-range index falls back to 0, so the top value is duplicated.
                i = 0;
            }
            input.EditComponent(input[input.ChangePage - i - 1]);  // active stack indexes the top value as 0, hence the adjustment.
        }

        private void Roll(SolutionEventArgs input)
        {
            // roll	12 30
            int j = (int)input.UpdateQueue();
            // In charstring order the count comes before the shift (n j roll), so j is popped
            // first. A count of zero or less removes both values and leaves the stack unchanged.
            int n = (int)input.UpdateQueue();

            if (n > 0)
            {
                input.FindDisk(n, j);
            }
        }

        private void Dup(SolutionEventArgs input)
        {
            // dup	12 27
            input.EditComponent(input.PrintDockingPane());
        }
        #endregion
    }


    /// <summary>
    /// Groups numeric arrays, counters and single values as internal fields; it has no behavior of
    /// its own.
    /// </summary>
    internal class ContextInfo
    {
        internal double[] versionCache;

        internal double[] currentHandler;

        internal double[] activeTimer;

        internal double[] optionsCount;

        internal double sessionSet;

        internal int nodeCache;
        internal int lastWrapper;
        internal int lineDisposed;

        internal int containerPosition;

        internal int previousTimer;

        internal int idPosition;

        internal double windowPosition;
        internal int valuesHeader;

        internal uint windowList;

        internal int optionsDisposed;
        internal int pathToken;
        internal double[] messageHandle;
        internal double[] rootCancel;
        internal double rootReason;
        internal double currentCategory;
    }
}
