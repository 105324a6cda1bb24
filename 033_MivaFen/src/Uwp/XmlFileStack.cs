namespace MivaFen.Uwp {
    /// <summary>
    /// Matches context rules against the glyph buffer and runs their nested lookups when a rule
    /// matches. RegisterMemory picks one of three formats from the subtable's ViewAssembly. Format
    /// 1 selects rules by coverage index, format 2 by the current glyph's class, and format 3 by a
    /// coverage table for each position. All formats end in MatchAndApply, which calls the shared
    /// ToolboxService.CleanXmlFile matcher and then RegistryHelper.CleanXmlFile to run the lookup
    /// records.
    /// </summary>
    internal class XmlFileStack : BitmapProvider {

        #region Members

        private ControlManager subtable;
        /// <summary>
        /// Reused by every MatchAndApply call to receive match positions, and overwritten on each
        /// attempt. It has room for 64 positions.
        /// </summary>
        protected int[] filterSet = new int[64];

        #endregion Members

        #region Constructor

        internal XmlFileStack(ControlManager subtable) {

            this.subtable = subtable;

        }

        #endregion Constructor

        #region Methods

        public override bool RegisterMemory(DockingPaneEditor context) {

            // Each case casts the same subtable through object to its concrete type. If
            // ViewAssembly and the actual type disagree, the cast throws InvalidCastException.
            switch (subtable.ViewAssembly) {

                case 1:
                    return ApplyFormat1(context, (OutlineTree)(object)subtable);

                case 2:

                    return ApplyFormat2(context, (CommandProvider)(object)subtable);

                case 3:

                    return ApplyFormat3(context, (OutlineLayout)(object)subtable);

                default:
                    return false;

            }

        }



        private bool ApplyFormat1(DockingPaneEditor context, OutlineTree table) {

            int coverageIndex = table.SortStream.CopyFile(context.GenerateAddin.ChangeBuilder().BatchBuildBitmap);

            if (coverageIndex == -1) return false;

            RegistryList[] ruleSet = table.ExitProcess[coverageIndex];

            // The ImageToken matcher is used with no class definition, so format 1 rules compare
            // glyphs directly.
            BuilderInvoker matchContext = new BuilderInvoker(null, null, new ToolboxService.ImageToken(), null, null, null);

            return ApplyRuleSet(ruleSet, context, matchContext);

        }

        private bool ApplyRuleSet(RegistryList[] ruleSet, DockingPaneEditor context, BuilderInvoker matchContext) {

            bool applied = false;

            // The first rule that matches wins. An empty rule set, or one with no match, returns
            // false.
            for (int i = 0; i < ruleSet.Length; i++) {

                if (ApplyRule(ruleSet[i], context, matchContext)) return true;

            }

            return applied;

        }

        private bool ApplyRule(RegistryList rule, DockingPaneEditor context, BuilderInvoker matchContext) {

            // FindNetwork lists the inputs after the first glyph, which coverage has already
            // matched, so matching starts at index 0 with count FindNetwork.Length.
            return MatchAndApply(context, rule.FindNetwork.Length, rule.FindNetwork, 0, rule.ReduceXmlFile, matchContext);

        }



        private bool ApplyFormat2(DockingPaneEditor context, CommandProvider table) {

            // The current glyph must pass ExtractView before its class selects a rule set from
            // ExitProcess.
            if (!subtable.ExtractView(context.GenerateAddin.ChangeBuilder().BatchBuildBitmap)) return false;

            PartitionLayout classDefinition = table.DisablePackage;

            int glyphClass = classDefinition.AllocatePane(context.GenerateAddin.ChangeBuilder().BatchBuildBitmap);

            RegistryList[] ruleSet = table.ExitProcess[glyphClass];

            // The class definition goes into the match context with the EmulatorResolver matcher,
            // so rule inputs are compared as classes rather than glyphs.
            BuilderInvoker matchContext = new BuilderInvoker(null, null, new RegistryHelper.EmulatorResolver(), classDefinition, null, null);

            return ApplyRuleSet(ruleSet, context, matchContext);

        }



        private bool ApplyFormat3(DockingPaneEditor context, OutlineLayout table) {

            // Only the first coverage table is checked here. The rest are matched by MethodSite.
            if (table.DetachDisk[0].CopyFile(context.GenerateAddin.ChangeBuilder().BatchBuildBitmap) == -1) return false;

            int[] lookupRecords = table.ReduceXmlFile;

            RegistryHelper.MethodSite coverageMatcher = new RegistryHelper.MethodSite(table.DetachDisk);

            BuilderInvoker matchContext = new BuilderInvoker(null, null, coverageMatcher, coverageMatcher.QuotePlugin, null, null);

            // Entry 0 is already matched, so count is Length - 1 and matching starts at index 1.
            // With three coverage tables, two more positions are matched.
            return MatchAndApply(context, table.DetachDisk.Length - 1, coverageMatcher.QuotePlugin, 1, lookupRecords, matchContext);

        }



        private bool MatchAndApply(DockingPaneEditor context, int inputCount, int[] input, int startIndex, int[] lookupRecords, BuilderInvoker matchContext) {

            int matchEnd = 0;

            if (ToolboxService.CleanXmlFile(context, inputCount, input, startIndex, matchContext.DetachActivator, matchContext.IncreaseStub, ref matchEnd, this.filterSet, null)) {

                // On success, NavigateComponent is called over the matched span before the lookups
                // run. The lookups get inputCount + 1 positions, so the first glyph is included.
                context.GenerateAddin.NavigateComponent(context.GenerateAddin.ListVector, matchEnd);

                RegistryHelper.CleanXmlFile(context, inputCount + 1, this.filterSet, lookupRecords, matchEnd);

                return true;

            }

            // On failure, the range the matcher reached is passed to DisconnectSymbol and nothing
            // is applied.
            context.GenerateAddin.DisconnectSymbol(context.GenerateAddin.ListVector, matchEnd);

            return false;

        }



        #endregion Methods

    }

}
