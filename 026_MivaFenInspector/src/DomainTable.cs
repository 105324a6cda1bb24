namespace MivaFen.Inspector
{
    /// <summary>
    /// Building with no arguments creates a fresh dictionary, fills the fixed entries, sets the
    /// counter to 0 and removes one entry.
    /// </summary>
    class DomainTable : OutlineOptions
    {
        protected ActionOptions timer;

        internal DomainTable()
            : this(new ActivityAttribute())
        {
            this.DetachControl[SelectionLoader.childContainer] = SelectionLoader.pathInstance;

            this.DetachControl[SelectionLoader.messageDisposed] = SelectionLoader.activeNode;

            NavigateDevice = new ActionOptions();

            FreeCommand = 0;

            this.DetachControl[SelectionLoader.generator] = null;
        }

        internal DomainTable(QueueType firstContainer)
            : base(XmlFileQueue.DisposeWindow, firstContainer)
        {
            // Only a dictionary-typed entry is wrapped; otherwise the field stays null.
            ActivityAttribute previousContainer = firstContainer[SelectionLoader.nodeCount] as ActivityAttribute;

            if (previousContainer != null)
            {
                timer = new ActionOptions(previousContainer);
            }
        }

        internal ActionOptions NavigateDevice
        {
            get { return timer; }
            set
            {
                timer = value;

                if (timer != null)
                {
                    this.DetachControl[SelectionLoader.nodeCount] = timer.HideSolution;
                }
                else
                {
                    this.DetachControl[SelectionLoader.nodeCount] = null;
                }
            }
        }

        internal DeviceFactory SearchConnection
        {
            // No null check: assigning null throws here rather than clearing the entry.
            set { this.DetachControl[SelectionLoader.nameCount] = value.ViewOptions; }
        }

        internal int FreeCommand
        {
            // Reads 0 when the entry is missing.
            get { return DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(97161), 0); }
            set { this.DetachControl[SelectionLoader.pathToken] = new ConnectionLayout(value); }
        }
    }
}
