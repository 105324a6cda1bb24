/*
 * Builds one handler per entry of the given Network's BuildDrive, choosing the handler type from
 * the entry's ReplaceResource value. It then offers each event to the handlers in array order.
 * SortAddin stops at the first handler that accepts the event and returns true, and returns false
 * when none accepts or the array is empty.
 */
namespace MivaFen.Wpf
{
	internal class PaneProvider : MenuItem
	{
        private PartitionHelper[] logPosition;

		public PaneProvider(Network logPosition)
		{
			this.managerInitialized = logPosition;
            this.logPosition = new PartitionHelper[logPosition.BuildDrive.Length];

            for (int index = 0; index < this.logPosition.Length; index++)
            {
                // Values 1 to 9 each map to one handler, and any other value leaves the slot null.
                // Each cast assumes the entry's runtime type matches its case.
                switch (logPosition.BuildDrive[index].ReplaceResource)
                {
                    case 1:
                        this.logPosition[index] = new FormList((FunctionInfo) logPosition.BuildDrive[index]);
                        break;

                    case 2:
                        this.logPosition[index] = new StreamEventArgs((AssemblyContext) logPosition.BuildDrive[index]);
                        break;

                    case 3:
                        this.logPosition[index] = new MemoryResolver((WindowToken) logPosition.BuildDrive[index]);
                        break;

                    case 4:
                        this.logPosition[index] = new FunctionDesigner((PartitionManager) logPosition.BuildDrive[index]);
                        break;

                    case 5:
                        this.logPosition[index] = new Assistant((SolutionToken) logPosition.BuildDrive[index]);
                        break;

                    case 6:
                        this.logPosition[index] = new DiskOptions((OutlineHelper) logPosition.BuildDrive[index]);
                        break;

                    case 7:
                        this.logPosition[index] = new MethodDictionary((ViewResolver) logPosition.BuildDrive[index]);
                        break;

                    case 8:
                        // Kind 8 comes from the QueueToken.UpdateWindow factory instead of a
                        // constructor.
                        this.logPosition[index] = QueueToken.UpdateWindow((DatabaseHelper) logPosition.BuildDrive[index]);
                        break;

                    case 9:
                        // Kind 9 gets a plain ViewCollection that wraps no entry.
                        this.logPosition[index] = new ViewCollection(FunctionContext.SearchEditor(82191));
                        break;

                    default:
                        break;
                }
            }
		}

		internal override bool SortAddin(RegistryEventArgs logPosition)
		{
			bool regionState = false;
			// Order matters, because a handler that returns true hides the event from all later
			// ones.
			for (int index = 0; index < this.logPosition.Length; index++)
			{
				regionState = this.logPosition[index].ProcessSelection(logPosition);
				if (regionState)
				{
					break;
				}
			}
            return regionState;
		}

		/// <summary>
		/// Forwards to CloneTextFile on the Network stored by the constructor.
		/// </summary>
		internal override bool CopyAddin(int logPosition)
		{
		    return this.managerInitialized.CloneTextFile(logPosition);
		}
	}
}
