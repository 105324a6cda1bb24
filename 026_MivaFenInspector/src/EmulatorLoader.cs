/*
 * Wraps an AspectStack and exposes some of its entries as properties. Strings are written as
 * BuilderResolver values and read back through CleanPackage with an empty-string fallback. An
 * attached QueueQueue is mirrored into the stack through its SaveLine. The constructor seeds a
 * fresh stack with a marker under userDataPosition and a nested AddinHelper under addressDisposed,
 * so each new instance starts with that two-level structure.
 */
namespace MivaFen.Inspector
{

    internal class EmulatorLoader
    {
        private AspectStack dictionary;
        private QueueQueue queue;

        internal EmulatorLoader()
        {
            this.dictionary = new AspectStack();
            this.dictionary[SelectionLoader.userDataPosition] = SelectionLoader.currentReason;
            AddinHelper v = new AddinHelper();
            // The nested helper gets one BuilderResolver made from a looked-up string and is
            // attached to the stack only after it is filled.
            v[SelectionLoader.nodeInitialized] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(49670));
            this.dictionary[SelectionLoader.addressDisposed] = v;
        }

        internal AspectStack SaveLine
        {
            get
            {
                return this.dictionary;
            }
            set
            {
                this.dictionary = value;
            }
        }

        internal string RebuildAddin
        {
            get
            {
                return this.dictionary.CleanPackage(IconConverterContextEditor.NavigateXmlFile(22737), "");
            }
            set
            {
                this.dictionary[SelectionLoader.parentSyncObject] = new BuilderResolver(value);
            }
        }

        public string ReplaceComponent
        {
            get
            {
                return this.dictionary.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49663), "");
            }
            set
            {
                this.dictionary[SelectionLoader.variableToken] = new BuilderResolver(value);
            }
        }

        internal QueueQueue AttachDrive
        {
            get
            {
                return this.queue;
            }
            set
            {
                this.queue = value;
                // Keeps the outputLength entry in step with the field: a null queue clears the
                // entry, so the stack does not keep the data of a detached queue.
                if (this.queue != null)
                {
                    this.dictionary[SelectionLoader.outputLength] = this.queue.SaveLine;
                }
                else
                {
                    this.dictionary[SelectionLoader.outputLength] = null;
                }
            }
        }
    }
}
