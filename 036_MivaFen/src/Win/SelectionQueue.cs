/*
 * Dispatches over an ActivityQueue's sub-entries. The constructor builds a handler for each
 * OpenActivity slot from its ReduceBookmark, and both entry points try the handlers in slot order.
 * SearchQueue checks a DiskService sequence through each handler's InsertOutline. Before that, it
 * rejects an empty sequence and a first element that the queue's CopyFile does not accept. Both
 * entry points stop at the first handler that returns true.
 */
using MivaFen.Content;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    /// <summary>
    /// Builds one handler per subtable in order; SortTeltanex applies the first one that succeeds.
    /// </summary>
    internal class SelectionQueue : Emulator
    {
        /// <summary>
        /// Parallel to OpenActivity; a slot whose ReduceBookmark has no case stays null.
        /// </summary>
        private ConnectionResolver[] arrayTarget;
        public SelectionQueue(ActivityQueue containerAssembly) : base()
        {
            // Kept for CloneStore, which delegates to its CopyFile.
            wrapperSet = containerAssembly;

            arrayTarget = new ConnectionResolver[containerAssembly.OpenActivity.Length];

            for (int index = 0; index < arrayTarget.Length; index++)
            {
                switch (containerAssembly.OpenActivity[index].ReduceBookmark)
                {
                    case 1:
                        {
                            // These direct casts throw InvalidCastException if an entry's runtime
                            // type does not fit its ReduceBookmark.
                            arrayTarget[index] = new AddinStack((PaneQueue)containerAssembly.OpenActivity[index]);
                            break;
                        }

                    case 2:
                        {
                            arrayTarget[index] = new AspectAttribute((ActivatorList)containerAssembly.OpenActivity[index]);
                            break;
                        }

                    case 3:
                        {
                            arrayTarget[index] = new ConnectionOptions((CommandDictionary)containerAssembly.OpenActivity[index]);
                            break;
                        }

                    case 4:
                        {
                            arrayTarget[index] = new AssistantAttribute((ViewTree)containerAssembly.OpenActivity[index]);
                            break;
                        }

                    case 5:
                        {
                            arrayTarget[index] = new SolutionSite((DirectoryToken)containerAssembly.OpenActivity[index]);
                            break;
                        }

                    case 6:
                        {
                            // This can be null for an unknown format, and a null entry is skipped when
                            // the loop in SortTeltanex reaches it.
                            arrayTarget[index] = DriveSite.ExtractConfig((DatabaseContext)containerAssembly.OpenActivity[index]);
                            break;
                        }
                }
            }
        }

        internal override bool SortTeltanex(ActivityStack containerControl)
        {
            bool menuPriority = false;

            for (int index = 0; index < arrayTarget.Length; index++)
            {
                menuPriority = arrayTarget[index] != null && arrayTarget[index].SearchQueue(containerControl);
                if (menuPriority)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }

            return menuPriority;
        }

        internal override bool SearchQueue(DiskService containerControl)
        {
            bool menuPriority = false;

            // An empty sequence matches nothing, and this check also keeps IncreaseStream[0] from
            // being read.
            if (containerControl.DetachPane == 0)
            {
                return false;
            }

            if (!CloneStore(containerControl.IncreaseStream[0]))
            {
                return false;
            }

            for (int index = 0; index < arrayTarget.Length; index++)
            {
                menuPriority = arrayTarget[index] != null && arrayTarget[index].InsertOutline(containerControl);
                if (menuPriority)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }

            return menuPriority;
        }

        internal override bool CloneStore(int containerControl)
        {
            return wrapperSet.CopyFile(containerControl);
        }
    }
}
