/*
 * Finds an index for the path of the incoming state, then publishes one menu item for it through
 * EmulatorResolver, choosing the item by the owner's ClearStream mode. In mode 1 the owner is
 * treated as a PluginLayout and its single ReduceReference item is used. In mode 2 the owner is
 * treated as a LineProvider and the item at the found index is used. Each successful publish
 * consumes the next ShowServer entry by advancing RegisterTeltanex.
 */
namespace MivaFen.Xamarin.Android
{
    class ActionProvider : DatabaseDesigner 
    {
        
        /* Fields */
        private ProcessLoader owner;

        
        /* Constructors */
        internal ActionProvider(ProcessLoader owner) : base(PathLayout.UnregisterTextFile(81712))
        {
            this.owner = owner;
        }

        
        /* Methods */
        public override bool PrintQueue(DiskCollection args)
        {
            DomainSettings state = args.RemoveDisk;
            // An index of -1 means no match, so nothing is published.
            int index = owner.LoadCommand.UpdateTreeNode(state.ProcessPath().ShowControl);
            if ( index == -1) {
                return false;
            }
            if (owner.ClearStream == 1) {
                return OnImageExtracted1(args);
            }
            else if (owner.ClearStream == 2) {
                return OnImageExtracted2(args, index);
            }
            // Any ClearStream value other than 1 or 2 publishes nothing.
            return false;
        }
        private bool OnImageExtracted1(DiskCollection args)
        {
            DomainSettings state = args.RemoveDisk;
            // The cast throws InvalidCastException unless an owner in mode 1 is a PluginLayout.
            PluginLayout layout = (PluginLayout) owner;
            MenuItem item = layout.ReduceReference;
            EmulatorResolver.PublishEditor(args, item, state.ShowServer[state.RegisterTeltanex]);
            // The counter is advanced only after publishing, so the next call uses the following
            // ShowServer entry.
            state.RegisterTeltanex++;
            return true;
        }
        private bool OnImageExtracted2(DiskCollection args, int index)
        {
            DomainSettings state = args.RemoveDisk;
            LineProvider provider = (LineProvider) owner;
            // An index past the end of GeneratePackage returns false without consuming a
            // ShowServer entry.
            if ( index >= provider.GeneratePackage.Length) {
                return false;
            }
            MenuItem item = provider.GeneratePackage[index];
            EmulatorResolver.PublishEditor(args, item, state.ShowServer[state.RegisterTeltanex]);
            state.RegisterTeltanex++;
            return true;
        }
    }
}
