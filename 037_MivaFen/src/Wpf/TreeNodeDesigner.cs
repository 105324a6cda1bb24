/*
 * Wraps a TemplateDictionary lookup, building one applier per subtable chosen by its
 * ProcessMenuItem type. Types 1 to 5 map to fixed classes, and type 6 goes through
 * OptionsFactory.RemoveTemplate. HideAddin tries the appliers in subtable order and stops at the
 * first that applies. NavigateServer first requires a non-empty input whose first glyph the lookup
 * covers.
 */
namespace MivaFen.Wpf
{
    internal class TreeNodeDesigner : SelectionStream
    {
        private BitmapTree[] mSubtables;

        public TreeNodeDesigner(TemplateDictionary lookup)
        {
            base.categoryMap = lookup;
            this.mSubtables = new BitmapTree[lookup.FindResource.Length];
            for (int i = 0; i < this.mSubtables.Length; i++)
            {
                // An unknown type leaves a null slot, which both loops skip.
                switch (lookup.FindResource[i].ProcessMenuItem)
                {
                    case 1:
                        this.mSubtables[i] = new PaneTable((FormSite)lookup.FindResource[i]);
                        break;
                    case 2:
                        this.mSubtables[i] = new AspectSite((OptionsResolver)lookup.FindResource[i]);
                        break;
                    case 3:
                        this.mSubtables[i] = new IconHelper((ProjectInvoker)lookup.FindResource[i]);
                        break;
                    case 4:
                        this.mSubtables[i] = new StoreAttribute((IconToken)lookup.FindResource[i]);
                        break;
                    case 5:
                        this.mSubtables[i] = new PaneSet((PartitionEditor)lookup.FindResource[i]);
                        break;
                    case 6:
                        this.mSubtables[i] = OptionsFactory.RemoveTemplate((AspectEditor)lookup.FindResource[i]);
                        break;
                }
            }
        }

        internal override bool HideAddin(PartitionSet context)
        {
            bool applied = false;
            for (int i = 0; i < this.mSubtables.Length; i++)
            {
                // Subtable order sets priority: once one applies, the later ones are never tried.
                applied = this.mSubtables[i] != null && this.mSubtables[i].NavigateServer(context);
                if (applied)
                    break;
                else
                    continue;
            }
            return applied;
        }

        internal override bool NavigateServer(MethodInfo context)
        {
            bool applied = false;
            if (context.TestGroup == 0)
                return false;
            // Rejects the context early unless the lookup covers its first glyph, before any
            // applier runs.
            if (!PublishStub(context.NavigateDialog[0]))
                return false;
            for (int i = 0; i < this.mSubtables.Length; i++)
            {
                applied = this.mSubtables[i] != null && this.mSubtables[i].CheckProcess(context);
                if (applied)
                    break;
            }
            return applied;
        }

        internal override bool PublishStub(int glyph)
        {
            return categoryMap.ListPlugin(glyph);
        }
    }
}
