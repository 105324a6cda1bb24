/*
 * Builds one handler for each subtable of a lookup, choosing the handler class from the subtable's
 * type number 1 to 6, and then dispatches calls to those handlers. NavigateForm and SortBookmark
 * both try the handlers in array order, stop at the first one that reports it applied, and return
 * false if none did. SortBookmark first rejects an empty context and a first glyph that the stored
 * lookup's GenerateNode test does not accept.
 */
namespace MivaFen.Wpf
{
    internal class FunctionCollection : DomainProvider
    {
        private TemplateToken[] subtables;

        public FunctionCollection(DatabaseLayout lookup)
        {
            this.colorHeader = lookup;
            this.subtables = new TemplateToken[lookup.SplitDeployment.Length];
            for (int i = 0; i < this.subtables.Length; i++)
            {
                // A type outside 1 to 6 leaves its slot null, yet both dispatch loops call through
                // every slot they reach.
                switch (lookup.SplitDeployment[i].UpdateActivator)
                {
                    case (ushort)1:
                        this.subtables[i] = new WindowManager((ActivatorSerializer)(object)lookup.SplitDeployment[i]);
                        break;
                    case (ushort)2:
                        this.subtables[i] = new MemorySerializer((GroupEventArgs)(object)lookup.SplitDeployment[i]);
                        break;
                    case (ushort)3:
                        this.subtables[i] = new TeltanexEventArgs((TextFileTree)(object)lookup.SplitDeployment[i]);
                        break;
                    case (ushort)4:
                        this.subtables[i] = new AddinEventArgs((ImageToken)(object)lookup.SplitDeployment[i]);
                        break;
                    case (ushort)5:
                        this.subtables[i] = new PageStream((ClientContext)(object)lookup.SplitDeployment[i]);
                        break;
                    case (ushort)6:
                        // Type 6 goes through the PluginSettings.CloseActivity factory rather than
                        // a constructor, so that factory decides the concrete handler.
                        this.subtables[i] = PluginSettings.CloseActivity((MethodOptions)(object)lookup.SplitDeployment[i]);
                        break;
                }
            }

        }

        internal override bool NavigateForm(PaneTree context)
        {
            bool applied = false;

            for (int i = 0; i < this.subtables.Length; i++)
            {
                applied = this.subtables[i].SortBookmark(context);
                if (applied == true)
                    break;
            }

            return applied;
        }

        internal override bool SortBookmark(EmulatorContext context)
        {
            bool applied = false;

            // AllocateStub is checked for zero before SearchAspect[0] is read, so an empty context
            // returns false without indexing into it.
            if (context.AllocateStub == 0)
                return false;

            if (!ConnectOptions(context.SearchAspect[0]))
                return false;

            var i = 0;
            while (i < this.subtables.Length)
            {
                applied = this.subtables[i].ListBitmap(context);
                if (applied == true)
                    break;
                i++;
            }

            return applied;
        }

        internal override bool ConnectOptions(int glyph)
        {
            return colorHeader.GenerateNode(glyph);
        }
    }
}
