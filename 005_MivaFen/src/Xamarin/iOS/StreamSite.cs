/*
 * Handles a PartitionResolver in one of three formats selected by ExitComponent; any other value
 * returns false. Each format picks the rules that apply to the current glyph and builds a
 * MenuItemFactory suited to that format. EmulatorHelper.FreeAddin then matches the rule's input
 * values against the following items, and on success ReferenceScope.FreeAddin runs the rule's
 * actions. sessionLength is a 64-slot position buffer reused by every match in this instance.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class StreamSite : DeploymentFactory
    {
        private PartitionResolver lookup;
        protected int[] sessionLength = new int[64];

        internal StreamSite(PartitionResolver lookup)
        {
            this.lookup = lookup;
        }

        public override bool EditAspect(ComponentCollection context)
        {
            switch (lookup.ExitComponent)
            {
                case 1: return ApplyFormat1(context, (WindowLayout)lookup);
                case 2: return ApplyFormat2(context, (PathEditor)lookup);
                case 3: return ApplyFormat3(context, (QueueAttribute)lookup); default: return false;
            }
        }

        private bool ApplyFormat1(ComponentCollection context, WindowLayout subtable)
        {
            int coverageIndex;
            coverageIndex = subtable.ReplaceCondition.ResolvePath(context.NavigateForm.JoinQueue().ExitGroup);

            if (coverageIndex == -1)
            {
                return false;
            }

            PackageHelper[] rules;
            // In format 1, the rule sets are indexed by the coverage index of the current glyph.
            rules = subtable.CleanDeployment[coverageIndex];
            MenuItemFactory matcher;
            matcher = new MenuItemFactory(null, null, new EmulatorHelper.AssemblyDictionary(), null, null, null);
            return ApplyRuleSet(rules, context, matcher);
        }

        /// <summary>
        /// Rules are tried in order and the first success returns true, so rule order sets
        /// priority. If no rule applies, applied stays false.
        /// </summary>
        private bool ApplyRuleSet(PackageHelper[] rules, ComponentCollection context, MenuItemFactory matcher)
        {
            bool applied;
            applied = false;

            for (var index = 0; index < rules.Length; index++)
            {
                if (ApplyRule(rules[index], context, matcher))
                {
                    return true;
                }
            }

            return applied;
        }

        private bool ApplyRule(PackageHelper rule, ComponentCollection context, MenuItemFactory matcher)
        {
            // Format 1 passes start index 0 and the full input length, whereas format 3 passes
            // start index 1.
            return ApplyMatch(context, rule.SelectPlugin.Length, rule.SelectPlugin, 0, rule.AttachLine, matcher);
        }

        private bool ApplyFormat2(ComponentCollection context, PathEditor subtable)
        {
            if (!lookup.TestSolution(context.NavigateForm.JoinQueue().ExitGroup))
            {
                return false;
            }

            VectorSettings classes;
            classes = subtable.ClearNetwork;
            int classIndex;
            // In format 2, coverage only gates the lookup. The rule set is chosen by the class
            // value that ClearNetwork gives the current glyph, and the same class table is passed
            // to the matcher.
            classIndex = classes.ReplaceActivity(context.NavigateForm.JoinQueue().ExitGroup);
            PackageHelper[] rules;
            rules = subtable.CleanDeployment[classIndex];
            MenuItemFactory matcher;
            matcher = new MenuItemFactory(null, null, new ReferenceScope.QueueContext(), classes, null, null);
            return ApplyRuleSet(rules, context, matcher);
        }

        private bool ApplyFormat3(ComponentCollection context, QueueAttribute subtable)
        {
            // Format 3 checks only the first coverage table against the current glyph. All the
            // tables go to ProjectQueue, and the match count is BuildDrive.Length - 1, starting at
            // index 1.
            if (subtable.BuildDrive[0].ResolvePath(context.NavigateForm.JoinQueue().ExitGroup) == -1)
            {
                return false;
            }

            int[] actions;
            actions = subtable.AttachLine;
            ReferenceScope.ProjectQueue queue;
            queue = new ReferenceScope.ProjectQueue(subtable.BuildDrive);
            MenuItemFactory matcher;
            matcher = new MenuItemFactory(null, null, queue, queue.ResolveServer, null, null);
            return ApplyMatch(context, subtable.BuildDrive.Length - 1, queue.ResolveServer, 1, actions, matcher);
        }

        private bool ApplyMatch(ComponentCollection context, int inputCount, int[] input, int startIndex, int[] actions, MenuItemFactory matcher)
        {
            int matchLength;
            matchLength = 0;
            bool matched;
            matched = EmulatorHelper.FreeAddin(context, inputCount, input, startIndex, matcher.ReplaceFile, matcher.BatchBuildTreeNode, ref matchLength, this.sessionLength, null);

            if (matched)
            {
                // On a match, ResolveAssistant covers the matched range, and then the actions run
                // with inputCount + 1 as the sequence length.
                context.NavigateForm.ResolveAssistant(context.NavigateForm.DetachActivator, matchLength);
                ReferenceScope.FreeAddin(context, inputCount + 1, this.sessionLength, actions, matchLength);
                return true;
            }

            // On failure, DisableConfig receives the matchLength reached, and false lets
            // ApplyRuleSet try the next rule.
            context.NavigateForm.DisableConfig(context.NavigateForm.DetachActivator, matchLength);
            return false;
        }
    }
}
