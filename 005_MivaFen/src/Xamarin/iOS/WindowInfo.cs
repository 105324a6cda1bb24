/*
 * Applies one pair lookup across a layout's glyphs. UncheckTemplate builds a matching context from
 * the mask and lets the matcher find each eligible glyph's partner. It then asks the lookup for
 * the value of that glyph pair, optionally scales it through the font, and writes it into the
 * positions. The constructor's flag chooses between setting one field of the second glyph outright
 * and splitting the value across both glyphs.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class WindowInfo 
    {
        private SelectionSettings lookup;
        private bool adjustPlacement;
        internal WindowInfo(SelectionSettings lookup, bool adjustPlacement)
        {
            this.lookup = lookup;
            this.adjustPlacement = adjustPlacement;
        }
        internal void UncheckTemplate(MivaFen.Graphics.Fonts.Otf.OtfFont font, SymbolLayout layout, int mask, bool scale)
        {
            layout.PublishEditor(0, -1);
            AssistantConverter context = new AssistantConverter(1, font, layout, null);
            context.UpdateAction(mask, true);
            context.JoinDirectory(8);
            MemoryConverter matcher = context.OpenView;
            int leadX, trailX, leadY, trailY;
            bool horizontal = ContextSettings.EnableForm(layout.CopyToolbox.activePath);
            int glyphCount = layout.RebuildSelection;
            SelectionList[] glyphs = layout.BuildSymbol;
            PaneDictionary[] positions = layout.ExitEditor;
            for (int index = 0; index < glyphCount;)
            {
                // Glyphs that share no bit with mask are skipped, so a mask of 0 leaves every
                // position untouched.
                if ((glyphs[index].ResolveReference & mask) == 0)
                {
                    index++;
                    continue;
                }
                matcher.NavigateNode(index);
                int[] matchBuffer = new System.Int32[1];
                // Without a match, the walk moves on by one glyph.
                if (!matcher.ResolveReference(matchBuffer))
                {
                    index++;
                    continue;
                }
                int first = index, second = matcher.LoadDialog;
                short kerning = this.lookup.ReplaceDockingPane(glyphs[first].NavigateEditor, glyphs[second].NavigateEditor);
                if (kerning != 0)
                {
                    if (horizontal)
                    {
                        // When scale is true, horizontal values go through UpdateOutline and
                        // vertical ones go through SortDisk.
                        if (scale) kerning = (short)font.UpdateOutline(kerning);
                        if (this.adjustPlacement)
                        {
                            positions[second].NavigateNode = kerning;
                            // Bit 0x0008 of parentManager is set whenever a value is written as a
                            // placement on the second glyph.
                            layout.parentManager |= 0x0008;
                        }
                        else
                        {
                            // The two parts always sum to kerning: 7 gives leadX 3 and trailX 4,
                            // while -7 gives leadX -4 and trailX -3, because the right shift
                            // rounds toward negative infinity.
                            leadX = kerning >> 1;
                            trailX = kerning - leadX;
                            positions[first].FindClient = (short)(positions[first].FindClient + leadX);
                            positions[second].FindClient = (short)(positions[second].FindClient + trailX);
                            positions[second].EnableForm = (short)(positions[second].EnableForm + trailX);
                        }
                    }
                    else
                    {
                        if (scale) kerning = (short)font.SortDisk(kerning);
                        if (this.adjustPlacement)
                        {
                            positions[second].EnableForm = kerning;
                            layout.parentManager |= 0x0008;
                        }
                        else
                        {
                            leadY = kerning >> 1;
                            trailY = kerning - leadY;
                            positions[first].OpenAddin = (short)(positions[first].OpenAddin + leadY);
                            positions[second].OpenAddin = (short)(positions[second].OpenAddin + trailY);
                            positions[second].NavigateNode = (short)(positions[second].NavigateNode + trailY);
                        }
                    }
                    // Only pairs with a nonzero value reach this call, which covers first through
                    // second inclusive.
                    layout.ConnectAssembly(first, second + 1);
                }
                // The walk resumes at the partner glyph, so that glyph can start the next pair.
                index = matcher.LoadDialog;
            }
        }
    }
}
