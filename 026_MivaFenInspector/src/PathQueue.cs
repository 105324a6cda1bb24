/*
 * Holds an AspectStack tagged with its category and kind, plus an AspectCollection whose
 * PublishReference value is mirrored under firstPropStore. MenuItemTree.ReplaceComponent reads
 * that entry back.
 */
namespace MivaFen.Inspector
{
	public class PathQueue : MenuItemTree
	{
		#region | Variables |
		/// <summary>
		/// Stack returned by RebuildAddin; created in the parameterless constructor.
		/// </summary>
		AspectStack lineAvailable;
		AspectCollection managerInitialized;
		#endregion

		#region | Constructors |

		/// <summary>
		/// Initializes a new instance of PathQueue class.
		/// </summary>
		public PathQueue()
		{
			// The stack must exist before the AttachDrive setter writes into it, which is why the
			// other constructor chains to this one first.
			lineAvailable = new AspectStack();

			lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.versionHeader;
			lineAvailable[SelectionLoader.outputEnabled] = new Component(PaneManagerContextEditor.AttachDrive(1393582));
		}

		/// <summary>
		/// Initializes a new instance of PathQueue class with specified resource.
		/// </summary>
		public PathQueue(AspectCollection lineAvailable) : this()
		{
			// Goes through the property setter so that the firstPropStore entry is filled at
			// construction.
			AttachDrive = lineAvailable;
		}
		#endregion

		#region | Properties |

		internal override AspectStack RebuildAddin
		{
			get { return lineAvailable; }
		}

		public AspectCollection AttachDrive
		{
			get { return managerInitialized; }

			// Keeps the stack entry in step with the field; a null collection stores null under
			// firstPropStore.
			set
			{
				managerInitialized = value;

				if (managerInitialized != null)
					lineAvailable[SelectionLoader.firstPropStore] = managerInitialized.PublishReference;
				else
					lineAvailable[SelectionLoader.firstPropStore] = null;
			}
		}

		public ActionEventArgs ToggleDatabase
		{
			get
			{
				ActionEventArgs properties = null;
				// Returns null when the entry is missing or is not a SolutionList; otherwise it
				// builds a new ActionEventArgs from SavePage on each read.
				SolutionList properties2 = lineAvailable[SelectionLoader.cancelEnabled] as SolutionList;

				if (properties2 != null)
				{
					double[] layout = properties2.SavePage();
					properties = new ActionEventArgs(layout);
				}

				return properties;
			}

			set
			{
				SolutionList properties = null;

				if (value != null)
				{
					// The array length and the six positions come from looked-up integers; the
					// same layout is used in DeviceType.
					double[] layout = new double[PaneManagerContextEditor.SaveLine(1393554)];
					layout[PaneManagerContextEditor.SaveLine(1393558)] = value.ToggleDatabase;
					layout[PaneManagerContextEditor.SaveLine(1393562)] = value.EditConfig;
					layout[PaneManagerContextEditor.SaveLine(1393566)] = value.RemoveProcess;
					layout[PaneManagerContextEditor.SaveLine(1393570)] = value.DisposeMethod;
					layout[PaneManagerContextEditor.SaveLine(1393574)] = value.ExitAssistant;
					layout[PaneManagerContextEditor.SaveLine(1393578)] = value.EditSymbol;
					properties = new SolutionList(layout);
				}

				lineAvailable[SelectionLoader.cancelEnabled] = properties;
			}
		}
		#endregion
	}
}
