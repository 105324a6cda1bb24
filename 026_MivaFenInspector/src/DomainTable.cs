/*
 * Wraps a dictionary that holds an attached ActionOptions, a connection value and an integer. The
 * parameterless path chains into the dictionary constructor with a fresh ActivityAttribute and
 * then fills in defaults. NavigateDevice and FreeCommand keep their values mirrored in the stored
 * dictionary.
 */
namespace MivaFen.Inspector
{
    class DomainTable : OutlineOptions
    {
        /// <summary>
        /// Backing object for NavigateDevice. It is built only from an ActivityAttribute found
        /// under nodeCount, so it stays null when that entry is missing or has another type.
        /// </summary>
        protected ActionOptions timer;

        /// <summary>
        /// Runs the other constructor first, with a new empty ActivityAttribute, so timer is still
        /// null there. The defaults below then set the markers, attach a new ActionOptions, store 0
        /// and clear generator.
        /// </summary>
        internal DomainTable()
            : this(new ActivityAttribute())
        {
            this.DetachControl[SolutionEventArgs.childContainer] = SolutionEventArgs.pathInstance;

            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.activeNode;

            NavigateDevice = new ActionOptions();

            FreeCommand = 0;

            this.DetachControl[SolutionEventArgs.generator] = null;
        }

        internal DomainTable(QueueType firstContainer)
            : base(XmlFileQueue.DisposeWindow, firstContainer)
        {
            ActivityAttribute previousContainer = firstContainer[SolutionEventArgs.nodeCount] as ActivityAttribute;

            if (previousContainer != null)
            {
                timer = new ActionOptions(previousContainer);
            }
        }

        internal ActionOptions NavigateDevice
        {
            get { return timer; }
            // Keeps the field and the nodeCount entry in step: a non-null value stores its
            // HideSolution, and null removes the entry.
            set
            {
                timer = value;

                if (timer != null)
                {
                    this.DetachControl[SolutionEventArgs.nodeCount] = timer.HideSolution;
                }
                else
                {
                    this.DetachControl[SolutionEventArgs.nodeCount] = null;
                }
            }
        }

        internal DeviceFactory SearchConnection
        {
            // Write-only. The ViewOptions of the assigned value is stored under nameCount, and no
            // field keeps the object itself.
            set { this.DetachControl[SolutionEventArgs.nameCount] = value.ViewOptions; }
        }

        internal int FreeCommand
        {
            get { return DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(97161), 0); }
            // The getter reads through DeleteXmlFile with a fallback of 0, while the setter stores
            // the value as a ConnectionLayout under pathToken.
            set { this.DetachControl[SolutionEventArgs.pathToken] = new ConnectionLayout(value); }
        }
    }
}
