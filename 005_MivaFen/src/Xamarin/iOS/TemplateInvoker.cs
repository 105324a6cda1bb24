/*
 * Applies a rule lookup at the context's current glyph. The glyph must pass the table's coverage
 * test, its class from PublishIcon picks a rule array, and the first rule whose sequences match
 * wins.
 */
namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Graphics.Fonts.Otf;

    internal class TemplateInvoker : DeploymentInvoker
    {
        private SelectionQueue table;
        internal TemplateInvoker(SelectionQueue table)
        {
            this.table = table;
        }

        public override bool CloneClient(PathDesigner context)
        {
            if (!this.table.LoadDisk(context.DetachTemplate.SearchDrive().FormatBookmark))
            {
                return false;
            }

            DeploymentInvoker.FunctionScope scope = new DeploymentInvoker.FunctionScope();
            ReferenceSet buffer = new ReferenceSet(scope, this.table.AddMemory, scope, this.table.PublishIcon, scope, this.table.RemovePartition);

            int indexSubtable = this.table.PublishIcon.ConnectGroup(context.DetachTemplate.SearchDrive().FormatBookmark);
            // Only indices past the end of AddAssistant are rejected here.
            if (indexSubtable >= this.table.AddAssistant.Length)
            {
                return false;
            }

            var subtable = this.table.AddAssistant[indexSubtable];
            return this.UpdateIcon(subtable, context, buffer);
        }

        /// <summary>
        /// Rules are tried in order, and the first one for which FindQueue succeeds ends the
        /// search; false means no rule matched.
        /// </summary>
        private bool UpdateIcon(ReferenceDesigner[] rules, PathDesigner context, ReferenceSet sources)
        {
            for (int i = 0; i < rules.Length; ++i)
            {
                if (this.FindQueue(context, rules[i].ReplaceNetwork.Length, rules[i].ReplaceNetwork, 0, rules[i].FreeReference, rules[i].FreeReference.Length, rules[i].UpdateOptions, rules[i].UpdateOptions.Length, rules[i].SplitRegistry, sources))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
