/*
 * Exposes a typed view of the shared RegisterMenuItem object, plus an enum setting looked up
 * through AddinHelper entries linked by their urlSet slot. The getter starts at the local queue
 * and follows each link until one yields a value other than childVariable. The setter stores the
 * value locally and calls SortRegistry(true) to refresh.
 */
namespace MivaFen.Inspector
{
    public class StubStack : PaneConverter
    {
        public StubStack()
        {
        }
        internal StubStack(AddinHelper lineAvailable, bool managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }
        internal MemoryInfo ReplaceStore => RegisterMenuItem as MemoryInfo;
        public QueueEditor OrderAssistant
        {
            get
            {
                AddinHelper group = BatchBuildQueue[SelectionLoader.urlSet] as AddinHelper;
                int slotIndex = BatchBuildQueue.AttachConnection(SelectionLoader.optionsCount, (int)QueueEditor.childVariable);

                // The walk stops when a value is found, when the link is null, or when a group's
                // urlSet entry points back at itself, which prevents an endless loop.
                while (slotIndex == (int)QueueEditor.childVariable && group != null)
                {
                    slotIndex = group.AttachConnection(SelectionLoader.optionsCount, (int)QueueEditor.childVariable);

                    if (group != group[SelectionLoader.urlSet])
                    {
                        group = group[SelectionLoader.urlSet] as AddinHelper;
                        continue;
                    }

                    break;
                }

                // No entry in the chain set a value, so lineAvailable serves as the default.
                if (slotIndex == (int)QueueEditor.childVariable)
                {
                    slotIndex = (int)QueueEditor.lineAvailable;
                }

                return (QueueEditor)slotIndex;
            }
            set
            {
                // Skipping an unchanged value avoids a needless SortRegistry pass.
                if (value != OrderAssistant)
                {
                    BatchBuildQueue[SelectionLoader.optionsCount] = new Component((int)value);
                    SortRegistry(true);
                }
            }
        }
    }
}
