/*
 * Runs a feature's lookups over a glyph layout, but only when the feature has at least one lookup
 * and the first has format 0. Each lookup whose CloseNode flag matches the layout's direction may
 * reset every position once. It is wrapped in a pair of ShowPackage calls when it must run
 * reversed, and is then dispatched by its format. Format 0 becomes a pair adjustment carried out
 * by WindowInfo.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal partial class ViewCollection
    {
        private ConfigTable config;
        private MivaFen.Graphics.Fonts.Otf.OtfFont font;
        private SymbolLayout layout;
        /// <summary>
        /// Counts the lookups visited in the current run, including skipped ones, and is reset to 0
        /// at the start of each run.
        /// </summary>
        private int lookupIndex;
		public ViewCollection(ConfigTable config, MivaFen.Graphics.Fonts.Otf.OtfFont font, SymbolLayout layout)
        {
			this.config = config;
			this.font = font;
            this.layout = layout;
            lookupIndex = 0;
        }
        internal void EnableToolbar(SolutionConverter feature)
        {
            if (feature.LoadOptions.Length > 0 && feature.LoadOptions[0].PrintDatabase == 0)
            {
                ApplyLookups(feature);
            }
        }
        private bool ApplyLookups(SolutionConverter feature)
        {
            layout.PublishEditor(0, -1);
            bool applied = false;
            bool positionsReset = false;
            lookupIndex = 0;
            // Every lookup is tested against its own CloseNode flag.
            for (int count = feature.LoadOptions.Length, index = 0; index < count; index++)
            {
                SelectionSettings lookup = feature.LoadOptions[index];
                if (ContextSettings.EnableForm(layout.CopyToolbox.activePath) == lookup.CloseNode)
                {
                    // For example, a lookup with EnableFile false on a layout whose activePath is
                    // filterInitialized runs reversed, while the same layout with EnableFile true
                    // does not.
                    bool reverse = (lookup.EnableFile != (layout.CopyToolbox.activePath == ContextList.filterInitialized || layout.CopyToolbox.activePath == ContextList.optionsCollection));
                    // Positions are reset at most once per run, by the first matching lookup that
                    // has CheckTemplate set.
                    if (!positionsReset)
                    {
                        if (lookup.CheckTemplate)
                        {
                            positionsReset = true;
                            PaneDictionary[] positions = layout.ExitEditor;
                            for (int glyphCount = layout.RebuildSelection, glyph = 0; glyph < glyphCount; glyph++)
                            {
                                positions[glyph].ReduceMenu = 2;
                                // CheckActivator becomes -1 for the activePath and parentQuery
                                // directions and 1 for all others.
                                positions[glyph].CheckActivator = (short)((layout.CopyToolbox.activePath == ContextList.activePath || layout.CopyToolbox.activePath == ContextList.parentQuery) ? -1 : 1);
                            }
                        }
                    }
                    if (reverse)
                        layout.ShowPackage();
                    // The OR keeps the result true once any lookup reports that it applied.
                    applied |= ApplyLookup(lookup);
                    if (reverse)
                        layout.ShowPackage();
                }
                lookupIndex++;
            }
            return applied;
        }
        private bool ApplyLookup(SelectionSettings lookup)
        {
            switch (lookup.PrintDatabase)
            {
                case 0:
                    return ApplyPairLookup(lookup);
                case 2:
                    return LoadDialog(lookup);
                default:
                    return false;
            }
        }
        private bool ApplyPairLookup(SelectionSettings lookup)
        {
            // Either guard returns false before the layout is touched.
            if (!this.config.UpdateAction)
                return false;
            if (lookup.EnableFile)
                return false;
            var pairAdjuster = new WindowInfo(lookup, lookup.CheckTemplate);
            pairAdjuster.UncheckTemplate(font, layout, this.config.CopyToolbox, true);
            return true;
        }
    }
}
