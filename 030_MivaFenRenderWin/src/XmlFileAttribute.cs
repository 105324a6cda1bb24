/*
 * Interprets a Type 2 charstring for one glyph and turns it into a vector outline. CleanSelection
 * maps the glyph index, fetches its byte program from the ClientLayout held in containerToken, and
 * hands it, a new DriveToken for operands and the caller's path to ClearAction. ClearAction
 * decodes operand bytes and sends each operator byte to a handler that consumes operands and draws
 * into the ExtensibleGraphicPath. Subroutine calls and the four-operand endchar re-enter
 * ClearAction through ClearNested, which shares the subrDepth counter and the put/get storage
 * across nested runs. A stem count travels by reference so hintmask can skip the right number of
 * mask bytes, and a by-ref flag lets the first width-capable operator drop a leading width.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Per-instance state outlives a single glyph: CleanSelection resets neither the put/get
	/// storage nor anything else, and subrDepth returns to zero only through ClearNested's finally
	/// block.
	/// </summary>
	internal class XmlFileAttribute
	{
		private byte[] previousFont;
		private ClientLayout containerToken;
        /// <summary>
        /// Transient storage for the put and get operators; both ignore any slot outside 0..63.
        /// </summary>
        private double[] reasonSet;
        /// <summary>
        /// Current nesting level of ClearNested, raised on entry and lowered in a finally block, so
        /// it is back at zero after each top-level run even when decoding throws.
        /// </summary>
        private int subrDepth;

        // Type 2 charstrings allow subroutine calls to be nested at most ten levels deep.
        private const int MaxSubrDepth = 10;

        /// <summary>
        /// Keeps the layout used for glyph and subroutine lookups and for matrices, and allocates
        /// the 32-byte buffer and the 64-slot put/get storage.
        /// </summary>
        internal XmlFileAttribute(ClientLayout previousFont)
		{
			this.containerToken = previousFont;
			this.previousFont = new byte[32];
            this.reasonSet = new double[64];
		}

        /// <summary>
        /// Builds glyph previousFont into containerToken and returns a GlyphDefinition; a glyph
        /// that maps to 0, an index at or above SplitActivator, a missing charstring, or an
        /// exception while decoding all return a result with nothing added to ListMethod.
        /// </summary>
        internal GlyphDefinition CleanSelection(int previousFont, ExtensibleGraphicPath containerToken)
		{
			GlyphDefinition result = new GlyphDefinition();

            // When LoadBuilder.nextFont is not ushort.MaxValue and a DisableStore table exists,
            // the index is translated through DisableStore.ClearAction; otherwise it is only
            // range-checked against SplitActivator.
            if (this.containerToken.LoadBuilder.nextFont != ushort.MaxValue && this.containerToken.DisableStore.reasonSet != null)
            {
                // Index 0 passes through untranslated; a nonzero index that translates to 0
                // returns the empty result.
                if (previousFont != 0)
                {
                    previousFont = this.containerToken.DisableStore.ClearAction((ushort)previousFont);

				    if (previousFont == 0)
				    {
					    return result;
                    }
                }
            }
            else if (previousFont >= this.containerToken.SplitActivator)
			{
				return result;
			}

            byte[] text = this.containerToken.CopyActivity(previousFont);

			if (text != null)
			{
                // EditMenu's value becomes ClearAction's int argument and is forwarded unchanged
                // into the local subroutine and endchar lookups.
                int textLength = this.containerToken.EditMenu(previousFont);
				// Counts stems declared so far; passed by reference into every nested run so
				// hintmask and cntrmask know how many mask bytes follow.
				int previousStackIndex = 0;

                DriveToken currentFontData = new DriveToken();
                
                containerToken.BatchBuildAssembly();

                // Any exception from decoding, matrix building or path output is caught and
                // dropped, so the caller gets the result as it stood, with ListMethod still empty
                // if the failure came before SelectMemory's value was added.
                try
                {
                    this.ClearAction(text, textLength, currentFontData, ref previousStackIndex, containerToken);

                    // Starts from the builder's matrix; a first CloneOptions entry with its own
                    // addressSet is either combined with it or used instead, depending on
                    // LoadBuilder.rootUserData.
                    PdfMatrix userMatrix = this.containerToken.LoadBuilder.addressSet;

                    if (this.containerToken.CloneOptions != null)
                    {
                        if (this.containerToken.CloneOptions.Count > 0)
                        {
                            ComponentStack page = this.containerToken.CloneOptions[0];

                            if (page != null)
                            {
                                if (page.addressSet != null)
                                {
                                    if (this.containerToken.LoadBuilder.rootUserData == true)
                                    {
                                        // Multiply is called on a newly constructed PdfMatrix
                                        // rather than on LoadBuilder.addressSet itself.
                                        userMatrix = new PdfMatrix(userMatrix);

                                        userMatrix.Multiply(page.addressSet);
                                    }
                                    else
                                    {
                                        userMatrix = page.addressSet;
                                    }
                                }
                            }
                        }
                    }

                    // A further PdfMatrix is constructed from the chosen one, so CopyTextFile
                    // receives an object distinct from the builder's or page's instance.
                    PdfMatrix matrix = new PdfMatrix(userMatrix);

                    containerToken.CopyTextFile(matrix);

                    // SelectMemory's return value is the only entry this method adds to
                    // ListMethod.
                    result.ListMethod.Add(containerToken.SelectMemory());
                }
                catch
                {
				}                    
			}

			return result;
		}

        /// <summary>
        /// Decodes one charstring in a single forward pass: operand bytes become numbers handed to
        /// reasonSet.DisconnectGroup, and every other byte selects an operator handler;
        /// containerToken and idInitialized are passed on to subroutine and endchar handling, and
        /// sessionSet receives all drawing.
        /// </summary>
        private void ClearAction(byte[] previousFont, int containerToken, DriveToken reasonSet, ref int idInitialized, ExtensibleGraphicPath sessionSet)
        {
            // True until the first width-capable operator has consumed or ruled out a leading
            // width; shared by ref with the stem and move handlers.
            bool firstTopFlexible = true;

			int t, b;

            double dvalue = 0;

			// The for header steps past each operator byte; multi-byte operands and escaped
			// operators add their extra bytes to i inside the body.
			for (int i = 0; i < previousFont.Length; i++)
			{
				t = previousFont[i];

                // Single-byte operand: 32..246 map to -107..107 by subtracting 139, so byte 139
                // gives 0 and byte 246 gives 107.
                if ((t >= 32) && (t <= 246))
                {
                    dvalue = t - 139;

                    reasonSet.DisconnectGroup(dvalue);
                }
                else if ((t >= 247) && (t <= 250))
                {
                    b = previousFont[i + 1];

                    dvalue = ((t - 247) * 256) + b + 108;

                    reasonSet.DisconnectGroup(dvalue);

                    i++;
                }
                else if ((t >= 251) && (t <= 254))
                {
                    b = previousFont[i + 1];

                    dvalue = -((t - 251) * 256) - b - 108;

                    reasonSet.DisconnectGroup(dvalue);

                    i++;
                }
                else
                {
                    switch (t)
                    {
                        case 28:
                            // 16-bit signed operand: the two bytes form 0..65535 and the short
                            // cast wraps the upper half, so 0xFF,0xFE yields -2.
                            dvalue = (short)((previousFont[i + 1] << 8) + previousFont[i + 2]);

                            reasonSet.DisconnectGroup(dvalue);

                            i += 2;
                            break;

                        case 255:
                            // 16.16 fixed-point operand: a signed integer part plus an unsigned
                            // fraction over 65536, so bytes 0x00,0x01,0x80,0x00 give 1 +
                            // 32768/65536 = 1.5; i += 4 skips the four data bytes.
                            short prefix = (short)((previousFont[i + 1] << 8) + previousFont[i + 2]);
                            int postfix = (previousFont[i + 3] << 8) + previousFont[i + 4];

                            dvalue = prefix + postfix / 65536.0f;

                            reasonSet.DisconnectGroup(dvalue);

                            i += 4;
                            break;

                        // hstem and hstemhm go to the same handler, as do vstem and vstemhm; all
                        // of them update the stem count and may drop the width.
                        case 1: // hstem
                            this.DisconnectGroup(reasonSet, ref idInitialized, ref firstTopFlexible);
                            break;

                        case 3: // vstem
                            this.FreeSelection(reasonSet, ref idInitialized, ref firstTopFlexible);
                            break;

                        // Move operators also receive firstTopFlexible, since the first of them
                        // may carry the width.
                        case 4: // vmoveto
                            this.HideDatabase(reasonSet, sessionSet, ref firstTopFlexible);
                            break;

                        case 5: // rlineto
                            this.ChangeContext(reasonSet, sessionSet);
                            break;

                        case 6: // hlineto
                            this.BatchBuildAssembly(reasonSet, sessionSet);
                            break;

                        case 7: // vlineto
                            this.ClearPartition(reasonSet, sessionSet);
                            break;

                        case 8: // rrcurveto
                            this.FormatToolbox(reasonSet, sessionSet);
                            break;

                        // callsubr: the local subroutine number is taken from the operands and run
                        // through SelectMemory.
                        case 10:
                            this.SelectMemory(containerToken, reasonSet, ref idInitialized, sessionSet);
                            break;

                        case 12: // two-byte operators
                            // The second byte selects the escaped operator; an unlisted second
                            // byte does nothing, and the i++ after the switch skips that byte in
                            // every case.
                            switch (previousFont[i + 1])
                            {
                                case 3: // and operator
                                    this.AttachPath(reasonSet);
                                    break;

                                case 4: // or operator
                                    this.EnableEditor(reasonSet);
                                    break;

                                case 5: // not operator
                                    this.UncheckConfig(reasonSet);
                                    break;

                                case 9: // abs operator
                                    this.UpdateVector(reasonSet);
                                    break;

                                case 10: // add operator
                                    this.ReduceForm(reasonSet);
                                    break;

                                case 11: // sub operator
                                    this.UncheckToolbox(reasonSet);
                                    break;

                                case 12: // div operator
                                    this.BatchBuildReference(reasonSet);
                                    break;

                                case 14: // neg operator
                                    this.ExitIcon(reasonSet);
                                    break;

                                case 15: // eq operator
                                    this.JoinActivator(reasonSet);
                                    break;

                                case 18: // drop operator
                                    this.BatchBuildFile(reasonSet);
                                    break;

                                case 20: // put operator
                                    this.ChangePage(reasonSet);
                                    break;

                                case 21: // get operator
                                    this.ClearQueue(reasonSet);
                                    break;

                                case 22: // ifelse operator
                                    this.AttachActivator(reasonSet);
                                    break;

                                case 23: // random
                                    this.DeleteConfig(reasonSet);
                                    break;

                                case 24: // mul
                                    this.ExitAction(reasonSet);
                                    break;

                                case 26: // sqrt
                                    this.EditAddin(reasonSet);
                                    break;

                                case 27: // dup
                                    this.RegisterTreeNode(reasonSet);
                                    break;

                                case 28: // exch
                                    this.ReplaceComponent(reasonSet);
                                    break;

                                case 29: // index
                                    this.RebuildTemplate(reasonSet);
                                    break;

                                case 30: // roll
                                    this.ShowTeltanex(reasonSet);
                                    break;

                                case 34: // hflex
                                    this.SortClient(reasonSet, sessionSet);
                                    break;

                                case 35: // flex
                                    this.ListImage(reasonSet, sessionSet);
                                    break;

                                case 36: // hflex1
                                    this.SearchSelection(reasonSet, sessionSet);
                                    break;

                                case 37: // flex1
                                    this.ListTextFile(reasonSet, sessionSet);
                                    break;
                            }

                            i++;
                            break;

                        // endchar: with four or more operands CloseNode composes two further
                        // charstrings; with fewer, nothing is drawn.
                        case 14:
                            this.CloseNode(containerToken, reasonSet, ref idInitialized, sessionSet);
                            break;

                        case 18: // hstemhm
                            this.DisconnectGroup(reasonSet, ref idInitialized, ref firstTopFlexible);
                            break;

                        // The handler returns the number of mask bytes that follow; adding it to i
                        // makes the loop resume after them.
                        case 19: // hintmask
                            i += this.BuildControl(reasonSet, ref idInitialized, ref firstTopFlexible);
                            break;

                        case 20: // cntrmask
                            i += this.CopyTextFile(reasonSet, ref idInitialized, ref firstTopFlexible);
                            break;

                        case 21: // rmoveto
                            this.SplitSolution(reasonSet, sessionSet, ref firstTopFlexible);
                            break;

                        case 22: // hmoveto
                            this.ProcessFunction(reasonSet, sessionSet, ref firstTopFlexible);
                            break;

                        case 23: // vstemhm
                            this.FreeSelection(reasonSet, ref idInitialized, ref firstTopFlexible);
                            break;

                        case 24: // rcurveline
                            this.SplitClient(reasonSet, sessionSet);
                            break;

                        case 25: // rlinecurve
                            this.LoadActivator(reasonSet, sessionSet);
                            break;

                        case 26: // vvcurveto
                            this.DetachControl(reasonSet, sessionSet);
                            break;

                        case 27: // hhcurveto
                            this.CleanProcess(reasonSet, sessionSet);
                            break;

                        case 29: // callgsubr
                            this.AllocateDevice(containerToken, reasonSet, ref idInitialized, sessionSet);
                            break;

                        case 30: // vhcurveto
                            this.ExitTemplate(reasonSet, sessionSet);
                            break;

                        case 31: // hvcurveto
                            this.ProcessOutline(reasonSet, sessionSet);
                            break;
                    }
                }
			}
        }

        /// <summary>
        /// Horizontal stems: each pair of operands adds one to the stem count. If this is the first
        /// width-capable operator and the count is odd, the leading value is taken first as the
        /// width and the flag cleared; with an even count the flag stays true for a later operator.
        /// Example: five operands give one width and two stems, raising the count by 2.
        /// </summary>
        private void DisconnectGroup(DriveToken previousFont, ref int containerToken, ref bool reasonSet)
        {
            if (reasonSet)
            {
                if (previousFont.ClearAction % 2 == 1)
                {
                    double val = previousFont.CopyTextFile();

                    reasonSet = false;
                }
            }

			while (previousFont.ClearAction > 0)
			{
				containerToken++;

                double y = previousFont.BuildControl();

                double dx = previousFont.BuildControl();
            }
        }

        /// <summary>
        /// Vertical counterpart of DisconnectGroup with the same width and counting rules; hintmask
        /// and cntrmask also call it for stems given just before the mask.
        /// </summary>
        private void FreeSelection(DriveToken previousFont, ref int containerToken, ref bool reasonSet)
        {
            if (reasonSet)
            {
                if (previousFont.ClearAction % 2 == 1)
                {
                    double val = previousFont.CopyTextFile();

                    reasonSet = false;
                }
            }

			while (previousFont.ClearAction > 0)
			{
                containerToken++;

                double y = previousFont.BuildControl();

                double dx = previousFont.BuildControl();
            }
        }

        /// <summary>
        /// hintmask: operands still present are first counted as vertical stems, then the mask
        /// length is one byte per eight stems, rounded up. Example: 9 stems give (9-1)/8+1 = 2
        /// bytes, 8 give 1, and 0 give 0. The operands are then cleared.
        /// </summary>
        private int BuildControl(DriveToken previousFont, ref int containerToken, ref bool reasonSet)
        {
            int num = 0;

            if (previousFont.ClearAction > 0)
            {
                this.FreeSelection(previousFont, ref containerToken, ref reasonSet);
            }

            if (containerToken > 0)
            {
                num = (containerToken - 1) / 8 + 1;
            }

            previousFont.SplitSolution();

            return num;
        }

        /// <summary>
        /// cntrmask, handled exactly like hintmask: pending vertical stems are counted, the mask
        /// byte count is returned for the caller to skip, and the operands are cleared.
        /// </summary>
        private int CopyTextFile(DriveToken previousFont, ref int containerToken, ref bool reasonSet)
        {
            int num = 0;

            if (previousFont.ClearAction > 0)
            {
                this.FreeSelection(previousFont, ref containerToken, ref reasonSet);
            }

            if (containerToken > 0)
            {
                num = (containerToken - 1) / 8 + 1;
            }

            previousFont.SplitSolution();

			return num;
        }

        /// <summary>
        /// rmoveto: on the first width-capable operator an odd count means a leading width, taken
        /// before the dx,dy pair; the pair goes to ExitTemplate and any leftovers are cleared.
        /// </summary>
        private void SplitSolution(DriveToken previousFont, ExtensibleGraphicPath containerToken, ref bool reasonSet)
        {
            if (reasonSet)
            {
                if (previousFont.ClearAction % 2 == 1)
                {
                    double val = previousFont.CopyTextFile();

                    reasonSet = false;
                }
            }

			double x = previousFont.CopyTextFile();
            double y = previousFont.CopyTextFile();

            containerToken.ExitTemplate(x, y);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// hmoveto has one argument, so here an even count such as 2 signals the width; the
        /// remaining value is a move with zero vertical part.
        /// </summary>
        private void ProcessFunction(DriveToken previousFont, ExtensibleGraphicPath containerToken, ref bool reasonSet)
        {
            if (reasonSet)
            {
                if (previousFont.ClearAction % 2 == 0)
                {
                    double val = previousFont.CopyTextFile();

                    reasonSet = false;
                }
            }

			double x = previousFont.CopyTextFile();

            containerToken.ExitTemplate(x, 0);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// vmoveto, the vertical twin of hmoveto: an even count means a width, then a move of (0,
        /// y).
        /// </summary>
        private void HideDatabase(DriveToken previousFont, ExtensibleGraphicPath containerToken, ref bool reasonSet)
        {
            if (reasonSet)
            {
                if (previousFont.ClearAction % 2 == 0)
                {
                    double val = previousFont.CopyTextFile();

                    reasonSet = false;
                }
            }

			double y = previousFont.CopyTextFile();

            containerToken.ExitTemplate(0, y);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// rlineto: each dx,dy pair becomes one relative line via ListImage while at least two
        /// operands remain; a single leftover value is removed by the clear.
        /// </summary>
        private void ChangeContext(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
			while (previousFont.ClearAction >= 2)
			{
				double dx = previousFont.CopyTextFile();
                double dy = previousFont.CopyTextFile();

                containerToken.ListImage(dx, dy);
			}

            previousFont.SplitSolution();
        }

        /// <summary>
        /// hlineto: segments alternate between horizontal and vertical. An odd count starts with
        /// one horizontal segment and then takes vertical/horizontal pairs; an even count takes
        /// horizontal/vertical pairs. Example: operands a,b,c draw (a,0), (0,b), (c,0).
        /// </summary>
        private void BatchBuildAssembly(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            if (previousFont.ClearAction % 2 == 1)
            {
                double dx = previousFont.CopyTextFile();

                containerToken.ListImage(dx, 0);

                while (previousFont.ClearAction > 0)
                {
                    double dy = previousFont.CopyTextFile();

                    containerToken.ListImage(0, dy);

                    dx = previousFont.CopyTextFile();

                    containerToken.ListImage(dx, 0);
                }
            }
            else
            {
                while (previousFont.ClearAction > 0)
                {
                    double dx = previousFont.CopyTextFile();

                    containerToken.ListImage(dx, 0);

                    double dy = previousFont.CopyTextFile();

                    containerToken.ListImage(0, dy);
                }
            }
        }

        /// <summary>
        /// vlineto: mirror of hlineto that starts vertically; each value's axis is set by its
        /// position in the ListImage call, not by its local name. Example: operands a,b draw (0,a)
        /// then (b,0).
        /// </summary>
        private void ClearPartition(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            if (previousFont.ClearAction % 2 == 1)
            {
                double dx = previousFont.CopyTextFile();

                containerToken.ListImage(0, dx);

                while (previousFont.ClearAction > 0)
                {
                    double dy = previousFont.CopyTextFile();

                    containerToken.ListImage(dy, 0);

                    dx = previousFont.CopyTextFile();

                    containerToken.ListImage(0, dx);
                }
            }
            else
            {
                while (previousFont.ClearAction > 0)
                {
                    double dx = previousFont.CopyTextFile();

                    containerToken.ListImage(0, dx);

                    double dy = previousFont.CopyTextFile();

                    containerToken.ListImage(dy, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: each group of six operands is one relative cubic curve, two control offsets
        /// then an end offset; fewer than six leftovers are cleared.
        /// </summary>
        private void FormatToolbox(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            while (previousFont.ClearAction >= 6)
            {
                double dx = previousFont.CopyTextFile();
                double dy = previousFont.CopyTextFile();

                double dx2 = previousFont.CopyTextFile();
                double dy2 = previousFont.CopyTextFile();

                double dx3 = previousFont.CopyTextFile();
                double dy3 = previousFont.CopyTextFile();

                containerToken.CloseNode(dx, dy, dx2, dy2, dx3, dy3);
            }

            previousFont.SplitSolution();
        }

        /// <summary>
        /// rcurveline: curves are taken while at least eight operands remain, which leaves two for
        /// a closing line. Example: 8 operands draw one curve and one line; 14 draw two curves
        /// (14→8→2) and one line.
        /// </summary>
        private void SplitClient(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            while (previousFont.ClearAction >= 8)
            {
                double dx = previousFont.CopyTextFile();
                double dy = previousFont.CopyTextFile();

                double dx2 = previousFont.CopyTextFile();
                double dy2 = previousFont.CopyTextFile();

                double dx3 = previousFont.CopyTextFile();
                double dy3 = previousFont.CopyTextFile();

                containerToken.CloseNode(dx, dy, dx2, dy2, dx3, dy3);
            }

            double x = previousFont.CopyTextFile();

            double y = previousFont.CopyTextFile();

            containerToken.ListImage(x, y);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// rlinecurve: lines are taken two at a time while eight or more remain, which leaves six
        /// for a final curve. Example: 10 operands draw two lines (10→8→6) and then the curve.
        /// </summary>
        private void LoadActivator(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            while (previousFont.ClearAction >= 8)
            {
                double x = previousFont.CopyTextFile();
                double y = previousFont.CopyTextFile();

                containerToken.ListImage(x, y);
            }

            double dx = previousFont.CopyTextFile();
            double dy = previousFont.CopyTextFile();

            double dx2 = previousFont.CopyTextFile();
            double dy2 = previousFont.CopyTextFile();

            double dx3 = previousFont.CopyTextFile();
            double dy3 = previousFont.CopyTextFile();

            containerToken.CloseNode(dx, dy, dx2, dy2, dx3, dy3);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// vvcurveto: an odd count supplies a leading x offset for the first curve only; each group
        /// of four gives dy1, dx2, dy2 and dy3, with the end x offset fixed at 0. Example: operands
        /// a,b,c,d,e draw one curve (a,b,c,d,0,e).
        /// </summary>
        private void DetachControl(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            double x = 0;

            if (previousFont.ClearAction % 2 == 1)
            {
                x = previousFont.CopyTextFile();
            }

            while (previousFont.ClearAction >= 4)
            {
                double dy = previousFont.CopyTextFile();

                double dx2 = previousFont.CopyTextFile();
                double dy2 = previousFont.CopyTextFile();

                double dy3 = previousFont.CopyTextFile();

                containerToken.CloseNode(x, dy, dx2, dy2, 0, dy3);

                // Reset so only the first curve receives the optional leading value.
                x = 0;
            }

            previousFont.SplitSolution();
        }

        /// <summary>
        /// hhcurveto: horizontal counterpart of vvcurveto; an odd count supplies a y offset for the
        /// first curve, each group of four gives dx1, dx2, dy2 and dx3, and the end y offset is 0.
        /// </summary>
        private void CleanProcess(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            double y = 0;

            if (previousFont.ClearAction % 2 == 1)
            {
                y = previousFont.CopyTextFile();
            }

            while (previousFont.ClearAction >= 4)
            {
                double dx = previousFont.CopyTextFile();

                double dx2 = previousFont.CopyTextFile();
                double dy2 = previousFont.CopyTextFile();

                double dx3 = previousFont.CopyTextFile();

                containerToken.CloseNode(dx, y, dx2, dy2, dx3, 0);

                y = 0;
            }

            previousFont.SplitSolution();
        }

        /// <summary>
        /// vhcurveto: curves of four operands alternate between starting vertically and starting
        /// horizontally, with an optional fifth value that ends the last curve off-axis. Counts 4,
        /// 5, 12, 13 and so on draw one vertical-start curve and then horizontal/vertical pairs;
        /// counts 8, 9, 16, 17 and so on run as vertical/horizontal pairs; any other count draws
        /// nothing before the clear.
        /// </summary>
        private void ExitTemplate(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
			int clearActionIndex = previousFont.ClearAction;

            if (((clearActionIndex - 4) % 8 == 0) || ((clearActionIndex - 4) % 8 == 1))
            {
				double dx = 0;

				// Only with exactly five operands does the single first curve take the extra
				// value, and BuildControl takes it before the four CopyTextFile reads.
				if (clearActionIndex == 5)
                {
                    dx = previousFont.BuildControl();
                }

                containerToken.CloseNode(0, 
                                            previousFont.CopyTextFile(), 
                                            previousFont.CopyTextFile(),
                                            previousFont.CopyTextFile(), 
                                            previousFont.CopyTextFile(), 
                                            dx);
                
                while (previousFont.ClearAction >= 8)
				{
                    containerToken.CloseNode(previousFont.CopyTextFile(),
                                                0,
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                0,
                                                previousFont.CopyTextFile());

					// After the horizontal-start curve has taken four operands, exactly five
					// remaining means the next curve is the last and carries the extra value.
					// Example: 13 operands leave 9 after the first curve and 5 after this one.
					dx = (previousFont.ClearAction == 5) ? previousFont.BuildControl() : 0;

                    containerToken.CloseNode(0,
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                dx);
                }
			}
			else if (clearActionIndex % 8 == 0 || clearActionIndex % 8 == 1)
            {
				while (previousFont.ClearAction >= 8)
				{
					containerToken.CloseNode(0, 
                                                previousFont.CopyTextFile(), 
                                                previousFont.CopyTextFile(), 
                                                previousFont.CopyTextFile(), 
                                                previousFont.CopyTextFile(), 
                                                0);
					
					// Same check for the pair pattern. Example: 9 operands leave 5 after the first
					// curve, so the second takes the extra value as its end x offset.
					var dx = (previousFont.ClearAction == 5) ? previousFont.BuildControl() : 0;

                    containerToken.CloseNode(previousFont.CopyTextFile(), 
                                                0, 
                                                previousFont.CopyTextFile(), 
                                                previousFont.CopyTextFile(), 
                                                dx, 
                                                previousFont.CopyTextFile());
				}
			}

            previousFont.SplitSolution();
        }

        /// <summary>
        /// hvcurveto: same counting and extra-value rules as ExitTemplate with the axes swapped, so
        /// the first curve starts horizontally.
        /// </summary>
        private void ProcessOutline(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            int clearActionIndex = previousFont.ClearAction;

			if (((clearActionIndex - 4) % 8 == 0) || ((clearActionIndex - 4) % 8 == 1))
            {
				double dx = 0;

				if (clearActionIndex == 5)
                {
                    dx = previousFont.BuildControl();
                }

                containerToken.CloseNode(previousFont.CopyTextFile(),
                                            0,
                                            previousFont.CopyTextFile(),
                                            previousFont.CopyTextFile(),
                                            dx,
                                            previousFont.CopyTextFile());

				while (previousFont.ClearAction >= 8)
                {
                    containerToken.CloseNode(0,
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                0);
                    
                    dx = (previousFont.ClearAction == 5) ? previousFont.BuildControl() : 0;

                    containerToken.CloseNode(previousFont.CopyTextFile(),
                                                0,
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                dx,
                                                previousFont.CopyTextFile());
				}
			}
            else if (clearActionIndex % 8 == 0 || clearActionIndex % 8 == 1)
            {
				while (previousFont.ClearAction >= 8)
                {
                    containerToken.CloseNode(previousFont.CopyTextFile(),
                                                0,
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                0,
                                                previousFont.CopyTextFile());

					var dx = (previousFont.ClearAction == 5) ? previousFont.BuildControl() : 0;

                    containerToken.CloseNode(0,
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                previousFont.CopyTextFile(),
                                                dx);
				}
			}

            previousFont.SplitSolution();
        }

        /// <summary>
        /// flex: twelve operands become two consecutive relative curves; any operand after the
        /// twelfth, such as the flex depth, is left for the final clear.
        /// </summary>
        private void ListImage(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            double dx = previousFont.CopyTextFile();
            double dy = previousFont.CopyTextFile();

            double dx2 = previousFont.CopyTextFile();
            double dy2 = previousFont.CopyTextFile();

            double dx3 = previousFont.CopyTextFile();
            double dy3 = previousFont.CopyTextFile();

            containerToken.CloseNode(dx, dy, dx2, dy2, dx3, dy3);

            dx = previousFont.CopyTextFile();
            dy = previousFont.CopyTextFile();

            dx2 = previousFont.CopyTextFile();
            dy2 = previousFont.CopyTextFile();

            dx3 = previousFont.CopyTextFile();
            dy3 = previousFont.CopyTextFile();

            containerToken.CloseNode(dx, dy, dx2, dy2, dx3, dy3);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// hflex: seven operands are read as dx1 dx2 dy2 dx3 dx4 dx5 dx6 into the locals in
        /// declaration order. Both curves keep flat ends, and the second uses -dy2 so the figure
        /// finishes at the starting y.
        /// </summary>
        private void SortClient(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            double dx = previousFont.CopyTextFile();

            double dy = previousFont.CopyTextFile();
            double dy2 = previousFont.CopyTextFile();

            double dx2 = previousFont.CopyTextFile();

            double dy3 = previousFont.CopyTextFile();

            double dx3 = previousFont.CopyTextFile();

            double dx4 = previousFont.CopyTextFile();

            containerToken.CloseNode(dx, 0, dy, dy2, dx2, 0);

            containerToken.CloseNode(dy3, 0, dx3, -dy2, dx4, 0);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// flex1: five offset pairs plus one final value d6. The summed offsets decide which axis
        /// d6 applies to, and the other axis is brought back to the starting coordinate.
        /// </summary>
        private void ListTextFile(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            double dx = previousFont.CopyTextFile();
            double dy = previousFont.CopyTextFile();

            double dx2 = previousFont.CopyTextFile();
            double dy2 = previousFont.CopyTextFile();

            double dx3 = previousFont.CopyTextFile();
            double dy3 = previousFont.CopyTextFile();

            double dx4 = previousFont.CopyTextFile();
            double dy4 = previousFont.CopyTextFile();

            double dx5 = previousFont.CopyTextFile();
            double dy5 = previousFont.CopyTextFile();

            double dx6 = dx + dx2 + dx3 + dx4 + dx5;
            double dy6 = dy + dy2 + dy3 + dy4 + dy5;

            double d6 = previousFont.CopyTextFile();

            double dx7 = 0;
            double dy7 = 0;

            // Example: sums dx6 = 100 and dy6 = 10 make the last offset (d6, -10), ending on the
            // starting y; sums 10 and 100 give (-10, d6).
            if (Math.Abs(dx6) > Math.Abs(dy6))
            {
                dx7 = d6;
                dy7 = -dy6;
            }
            else
            {
                dx7 = -dx6;
                dy7 = d6;
            }

            containerToken.CloseNode(dx, dy, dx2, dy2, dx3, dy3);

            containerToken.CloseNode(dx4, dy4, dx5, dy5, dx7, dy7);

            previousFont.SplitSolution();
        }

        /// <summary>
        /// hflex1: nine operands are read as dx1 dy1 dx2 dy2 dx3 dx4 dx5 dy5 dx6 into the locals in
        /// declaration order; the final y offset cancels dy1+dy2+dy5, so the second curve ends at
        /// the starting y.
        /// </summary>
        private void SearchSelection(DriveToken previousFont, ExtensibleGraphicPath containerToken)
        {
            double dx = previousFont.CopyTextFile();
            double dy = previousFont.CopyTextFile();

            double dx2 = previousFont.CopyTextFile();
            double dy2 = previousFont.CopyTextFile();

            double dx3 = previousFont.CopyTextFile();
            double dy3 = previousFont.CopyTextFile();

            double dx4 = previousFont.CopyTextFile();
            double dy4 = previousFont.CopyTextFile();

            double dx5 = previousFont.CopyTextFile();

            containerToken.CloseNode(dx, dy, dx2, dy2, dx3, 0);

            containerToken.CloseNode(dy3, 0, dx4, dy4, dx5, -(dy + dy2 + dy4));

            previousFont.SplitSolution();
        }

        /// <summary>
        /// endchar with extra operands: ClearClient fetches two charstrings and an offset. The
        /// charstring named by the third of the last four operands runs first, then DetachControl
        /// receives the offset, the stem count is reset, and the charstring named by the fourth
        /// runs. Nothing happens unless both lookups return data.
        /// </summary>
        private void CloseNode(int previousFont, DriveToken containerToken, ref int reasonSet, ExtensibleGraphicPath idInitialized)
		{
            byte[] subrstrings;
            byte[] globalsubrstrings;

            double id1;
            double id2;

            this.ClearClient(containerToken, out subrstrings, out globalsubrstrings, out id1, out id2);

            if (subrstrings != null)
			{
                if (globalsubrstrings != null)
				{
					this.ClearNested(globalsubrstrings, previousFont, containerToken, ref reasonSet, idInitialized);

					idInitialized.DetachControl(id1, id2);

					// Reset so the second charstring sizes its hint masks from its own stem
					// declarations, starting at zero.
					reasonSet = 0;

					this.ClearNested(subrstrings, previousFont, containerToken, ref reasonSet, idInitialized);
				}
			}
        }

        /// <summary>
        /// Reads the endchar extras: operands are taken and dropped until four remain, then two
        /// offsets and two codes are read in order. Each code is mapped through ExtractServer and
        /// loaded with CopyActivity, the call CleanSelection uses for the glyph itself. With fewer
        /// than four operands every output stays null or 0.
        /// </summary>
        private void ClearClient(DriveToken previousFont, out byte[] containerToken, out byte[] reasonSet, out double idInitialized, out double sessionSet)
        {
			int subrIndex = 0;
			int globalSubrIndex = 0;

			containerToken = null;
			reasonSet = null;

			idInitialized = 0;
			sessionSet = 0;

			if (previousFont.ClearAction >= 4)
			{
				while (previousFont.ClearAction >= 5)
				{
					previousFont.CopyTextFile();
				}

				idInitialized = previousFont.CopyTextFile();
                sessionSet = previousFont.CopyTextFile();

                globalSubrIndex = (int)previousFont.CopyTextFile();
                subrIndex = (int)previousFont.CopyTextFile();

                subrIndex = this.containerToken.ExtractServer(subrIndex);

				containerToken = this.containerToken.CopyActivity(subrIndex);

                globalSubrIndex = this.containerToken.ExtractServer(globalSubrIndex);

				reasonSet = this.containerToken.CopyActivity(globalSubrIndex);
			}
        }

        /// <summary>
        /// callsubr: the subroutine number is taken with BuildControl and resolved by
        /// BatchBuildCondition together with the int forwarded from CleanSelection; a null lookup
        /// is skipped without error.
        /// </summary>
        private void SelectMemory(int previousFont, DriveToken containerToken, ref int reasonSet, ExtensibleGraphicPath idInitialized)
        {
            int subrIndex = (int)containerToken.BuildControl();

			byte[] localSubrCharStrings = this.containerToken.BatchBuildCondition(previousFont, subrIndex, true);

			if (localSubrCharStrings != null)
			{
				this.ClearNested(localSubrCharStrings, previousFont, containerToken, ref reasonSet, idInitialized);
			}
        }

        /// <summary>
        /// Runs a nested charstring through ClearAction with the same DriveToken, stem count and
        /// path, so operands the subroutine leaves behind remain for the caller. At MaxSubrDepth
        /// levels the call returns without running anything.
        /// </summary>
        private void ClearNested(byte[] previousFont, int containerToken, DriveToken reasonSet, ref int idInitialized, ExtensibleGraphicPath sessionSet)
        {
            if (this.subrDepth >= MaxSubrDepth)
            {
                return;
            }

            this.subrDepth++;

            try
            {
                this.ClearAction(previousFont, containerToken, reasonSet, ref idInitialized, sessionSet);
            }
            finally
            {
                this.subrDepth--;
            }
        }

        /// <summary>
        /// callgsubr: like SelectMemory, but the number is resolved through FormatSymbol, which
        /// does not receive the forwarded int.
        /// </summary>
        private void AllocateDevice(int previousFont, DriveToken containerToken, ref int reasonSet, ExtensibleGraphicPath idInitialized)
        {
            int subrIndex = (int)containerToken.BuildControl();

			byte[] globalSubrCharStrings = this.containerToken.FormatSymbol(subrIndex, true);

			if (globalSubrCharStrings != null)
			{
				this.ClearNested(globalSubrCharStrings, previousFont, containerToken, ref reasonSet, idInitialized);
			}
		}

		// Logical AND: We need to compare both values to see if they're both nonzero.

		private void AttachPath(DriveToken previousFont)
		{
			// Pushes 1 only when both values are nonzero; a NaN counts as nonzero, because NaN !=
			// 0 is true.
			double value1 = previousFont.BuildControl();
            double value2 = previousFont.BuildControl();

            if ((value1 != 0) && (value2 != 0))
            {
                previousFont.DisconnectGroup(1);
            }
            else
            {
                previousFont.DisconnectGroup(0);
            }
		}

		/// <summary>
		/// or: pushes 0 only when both values taken are exactly zero, otherwise 1.
		/// </summary>
		private void EnableEditor(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

			if ((value1 == 0) && (value2 == 0))
			{
				previousFont.DisconnectGroup(0);
			}
			else
			{
				previousFont.DisconnectGroup(1);
			}
		}

		/// <summary>
		/// not: pushes 1 for a zero value and 0 for anything else.
		/// </summary>
		private void UncheckConfig(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();

			if (value1 == 0)
			{
				previousFont.DisconnectGroup(1);
			}
			else
			{
				previousFont.DisconnectGroup(0);
			}
		}

		/// <summary>
		/// eq: uses exact double equality, so values differing only in a tiny fraction push 0.
		/// </summary>
		private void JoinActivator(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

			if (value2 == value1)
			{
				previousFont.DisconnectGroup(1);
			}
			else
			{
				previousFont.DisconnectGroup(0);
			}
		}

		/// <summary>
		/// ifelse: four values are taken in the order value1, value2, test1, test2; test2 is pushed
		/// when value2 &lt;= value1, test1 otherwise. Example: taking 3, 5, 10, 20 pushes 10, since
		/// 5 &gt; 3.
		/// </summary>
		private void AttachActivator(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

			double test1 = previousFont.BuildControl();
            double test2 = previousFont.BuildControl();

			if (value2 <= value1)
			{
				previousFont.DisconnectGroup(test2);
			}
			else
			{
				previousFont.DisconnectGroup(test1);
			}
		}

		/// <summary>
		/// put: the first value taken is the slot, truncated toward zero by the int cast, and the
		/// second is stored there; a slot outside 0..63 is ignored and the value is lost.
		/// </summary>
		private void ChangePage(DriveToken previousFont)
		{
			int index = (int)previousFont.BuildControl();

            double dval = previousFont.BuildControl();

            if (index >= 0 && index < this.reasonSet.Length)
			{
                this.reasonSet[index] = dval;
			}
		}

		/// <summary>
		/// get: pushes the stored value; an out-of-range slot pushes nothing, leaving one fewer
		/// value than the operator normally yields.
		/// </summary>
		private void ClearQueue(DriveToken previousFont)
		{
            int index = (int)previousFont.BuildControl();

            if (index >= 0 && index < this.reasonSet.Length)
			{
                previousFont.DisconnectGroup(this.reasonSet[index]);
			}
		}

		/// <summary>
		/// abs: pushes the magnitude of one value taken.
		/// </summary>
		private void UpdateVector(DriveToken previousFont)
		{
			double value = previousFont.BuildControl();

            previousFont.DisconnectGroup(Math.Abs(value));
		}

		/// <summary>
		/// add: pushes the sum of the two values taken.
		/// </summary>
		private void ReduceForm(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

            previousFont.DisconnectGroup(value2 + value1);
		}

		/// <summary>
		/// sub: pushes the second value taken minus the first, so taking 3 then 10 pushes 7.
		/// </summary>
		private void UncheckToolbox(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

            previousFont.DisconnectGroup(value2 - value1);
		}

		/// <summary>
		/// div: the second value taken divided by the first, with a zero divisor pushing 0 instead
		/// of an infinity. Example: taking 4 then 10 pushes 2.5.
		/// </summary>
		private void BatchBuildReference(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

			if (value1 == 0)
			{
                previousFont.DisconnectGroup(0);
			}
			else
			{
                previousFont.DisconnectGroup(value2 / value1);
			}
		}

		/// <summary>
		/// neg: pushes the negation of one value taken.
		/// </summary>
		private void ExitIcon(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();

            previousFont.DisconnectGroup(-value1);
		}

		/// <summary>
		/// random: draws from a new System.Random on each call, narrows to float and replaces an
		/// exact 0 with 1, so the pushed value lies in (0, 1].
		/// </summary>
		private void DeleteConfig(DriveToken previousFont)
		{
			var random = new System.Random();

			double value = (float)random.NextDouble();

			if (value == 0)
			{
				value = 1;
			}

            previousFont.DisconnectGroup(value);
		}

		/// <summary>
		/// mul: pushes the product of the two values taken.
		/// </summary>
		private void ExitAction(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

            previousFont.DisconnectGroup(value2 * value1);
		}

		/// <summary>
		/// sqrt: a negative input is clamped to 0 before the root, so no NaN is pushed, and the
		/// result is narrowed to float. Example: 2.25 pushes 1.5.
		/// </summary>
		private void EditAddin(DriveToken previousFont)
		{
			double value = previousFont.BuildControl();

            if (value < 0)
            {
                value = 0;
            }

            previousFont.DisconnectGroup((float)Math.Sqrt(value));
		}

		/// <summary>
		/// drop: takes one value and pushes nothing back.
		/// </summary>
		private void BatchBuildFile(DriveToken previousFont)
		{
			double value = previousFont.BuildControl();
		}

		/// <summary>
		/// exch: takes two values and pushes them back in the order they were taken.
		/// </summary>
		private void ReplaceComponent(DriveToken previousFont)
		{
			double value1 = previousFont.BuildControl();
			double value2 = previousFont.BuildControl();

            previousFont.DisconnectGroup(value1);
            previousFont.DisconnectGroup(value2);
		}

		/// <summary>
		/// index: a negative or too-large position falls back to 0; the element read sits at
		/// ClearAction - index - 1, counted after the index itself was taken. Example: with 5
		/// values left, index 1 reads position 3.
		/// </summary>
		private void RebuildTemplate(DriveToken previousFont)
		{
			int index = (int)previousFont.BuildControl();

			if (index < 0 || index >= previousFont.ClearAction)
			{
				index = 0;
			}

            previousFont.DisconnectGroup(previousFont[previousFont.ClearAction - index - 1]);
		}

		/// <summary>
		/// roll: the first value taken is num1 and the second num2; HideDatabase receives them in
		/// swapped order and runs only for a positive num2, so zero or less leaves the remaining
		/// operands as they are.
		/// </summary>
		private void ShowTeltanex(DriveToken previousFont)
		{
			int num1 = (int)previousFont.BuildControl();
			int num2 = (int)previousFont.BuildControl();

			if (num2 > 0)
			{
				previousFont.HideDatabase(num2, num1);
			}
		}

		/// <summary>
		/// dup: takes nothing first and pushes the value FreeSelection returns.
		/// </summary>
		private void RegisterTreeNode(DriveToken previousFont)
		{
            previousFont.DisconnectGroup(previousFont.FreeSelection());
		}
    }
}
