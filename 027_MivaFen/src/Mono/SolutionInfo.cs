/*
 * Walks a glyph run and looks up a value for each pair of glyphs from the subtable, then applies
 * it to the positions.
 */
namespace MivaFen.Mono
{
	internal class SolutionInfo
	{
		private ViewDictionary subtable;
		private bool overrideValues;
		
		internal SolutionInfo (ViewDictionary subtable, bool overrideValues)
		{
			this.subtable = subtable;
			this.overrideValues = overrideValues;
		}
		internal void Register (MivaFen.Graphics.Fonts.Otf.OtfFont font, TeltanexTree glyphRun, int mask, bool scale)
		{
			glyphRun.QuoteNode (0, -1);
			SolutionDesigner context = new SolutionDesigner (1, font, glyphRun, null);
			context.GenerateImage (mask, true);
			context.ConnectIcon (8);
			ContextQueue iterator = context.NavigatePage;
			bool horizontal = PackageConverter.DeleteNode (glyphRun.AllocateMethod.firstNode);
			int count = glyphRun.AttachConfig;
			QueueProvider[] glyphs = glyphRun.ClearServer;
			DialogQueue[] positions = glyphRun.ResolveAspect;
			// Only glyphs whose FindPlugin bits overlap mask start a pair, and the iterator finds
			// the partner glyph. If no partner is found, the loop moves on by one.
			for (int index = 0; index < count;) {
				if ((glyphs[index].FindPlugin & mask) != 0)  {
					iterator.CloneTextFile (index);
					int[] skipped = new int[1];
					if (!iterator.DisableDevice (skipped)) {
						index++;
						continue;
					}
					int first = index;
					int second = iterator.DisposeMethod;
					short kerning = this.subtable.OrderGroup (glyphs[first].ResolveActivity, glyphs[second].ResolveActivity);
					if (kerning != 0)  {
						if (horizontal) {
							if (scale)
								kerning = (short) font.ClearControl (kerning);
							if (this.overrideValues) {
								positions[second].DeleteNode = kerning;
								glyphRun.activeColor |= 8;
							} else {
								// The arithmetic shift rounds down, so kerning -7 gives half -4
								// and rest -3. The first glyph gets -4 and the second glyph gets
								// -3 twice, once in each field.
								int half = kerning >> 1;
								int rest = kerning - half;
								positions[first].DisposeMethod += half;
								positions[second].DisposeMethod += rest;
								positions[second].UncheckNode += rest;
							}
						} else {
							if (scale)
								kerning = (short) font.InsertEmulator (kerning);
							if (this.overrideValues) {
								positions[second].UncheckNode = kerning;
								glyphRun.activeColor |= 8;
							} else {
								int half = kerning >> 1;
								int rest = kerning - half;
								positions[first].SelectTreeNode += half;
								positions[second].SelectTreeNode += rest;
								positions[second].DeleteNode += rest;
							}
						}
						// Passes the range from first through second, which is why it uses second
						// + 1.
						glyphRun.FindDeployment (first, second + 1);
					}
					// Jumps to the partner glyph, so that glyph can start the next pair.
					index = iterator.DisposeMethod;
				}
				else index++;
			}
		}
	}
}
