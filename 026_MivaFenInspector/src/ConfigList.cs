/*
 * Keeps a list of FileSet items in EditStub, each with an ExitStub flag and an OrderAction value,
 * and treats them as one selectable value. The public constructor fills the GenerateResource
 * dictionary with fixed entries and nested QueueType dictionaries, then builds SearchAction from
 * it. The internal constructor takes a caller's dictionary instead. Allocate writes a selection
 * into the items' flags, and ClearDomain reads it back as the OrderAction of the first flagged
 * item. SearchConnection and FreeCommand set SaveActivator while CleanPage is switched for a
 * moment.
 */
using System;
using DevExpress.XtraTreeList;

namespace MivaFen.Inspector {
	public class ConfigList : FunctionTable {
		//Конструктор
		public ConfigList(string firstContainer)
			: base(firstContainer) {
			// BuildDialog runs before ListConfig and any dictionary entry is set.
			BuildDialog(firstContainer);
			ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1633639);
			// Each SolutionEventArgs key gets a fixed value; sessionLength and optionsToken both
			// receive propStoreInitialized.
			GenerateResource[SolutionEventArgs.wrapperHandle] = SolutionEventArgs.lastPath;
			GenerateResource[SolutionEventArgs.childContainer] = SolutionEventArgs.uriLength;
			GenerateResource[SolutionEventArgs.pathID] = SolutionEventArgs.userDataCache;
			GenerateResource[SolutionEventArgs.containerPosition] = SolutionEventArgs.lockHeader;
			GenerateResource[SolutionEventArgs.sessionLength] = SolutionEventArgs.propStoreInitialized;
			GenerateResource[SolutionEventArgs.optionsToken] = SolutionEventArgs.propStoreInitialized;
			// The bounds array has a constant length and two constant slots filled, and is stored
			// wrapped in a QueueOptions under timerHandle.
			double[] bounds = new double[PaneScopeAspectDesigner.HideSolution(1633643)];
			bounds[PaneScopeAspectDesigner.HideSolution(1633647)] = PaneScopeAspectDesigner.ReduceAspect(1633651);
			bounds[PaneScopeAspectDesigner.HideSolution(1633659)] = PaneScopeAspectDesigner.ReduceAspect(1633663);
			GenerateResource[SolutionEventArgs.timerHandle] = new QueueOptions(bounds);
			GenerateResource[SolutionEventArgs.uri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1633671));
			GenerateResource[SolutionEventArgs.versionInitialized] = new ControlConverter(firstContainer);
			QueueType nested = new QueueType();
			nested[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageDisposed;
			nested[SolutionEventArgs.queryToken] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1633679));
			GenerateResource[SolutionEventArgs.activeOutput] = nested;
			// This builds two levels of nesting: urlCollection holds outerEntries, which holds
			// innerEntries under firstVariable.
			QueueType innerEntries = new QueueType();
			innerEntries[SolutionEventArgs.generatorToken] = CommandStack.ViewDeployment;
			QueueType outerEntries = new QueueType();
			outerEntries[SolutionEventArgs.firstVariable] = innerEntries;
			GenerateResource[SolutionEventArgs.urlCollection] = outerEntries;
			// SearchAction is built only after every entry above has been stored in
			// GenerateResource.
			SearchAction = LineCollection.SplitBookmark(GenerateResource);
			AttachAspect(PaneScopeAspectDesigner.HideSolution(1633687) != 0);
			// EditStub is indexed only after AttachAspect has run; the entries at these constant
			// positions get their display settings, and two of them are cast to FileSet.
			EditStub[PaneScopeAspectDesigner.HideSolution(1633691)].FormatDisk = new ProcessStream((DeviceInvoker)PaneScopeAspectDesigner.HideSolution(1633695), PaneScopeAspectDesigner.ReduceAspect(1633699));
			EditStub[PaneScopeAspectDesigner.HideSolution(1633707)].DeployDockingPane = new OptionsOptions((byte)PaneScopeAspectDesigner.HideSolution(1633711), (byte)PaneScopeAspectDesigner.HideSolution(1633715), (byte)PaneScopeAspectDesigner.HideSolution(1633719));
			(EditStub[PaneScopeAspectDesigner.HideSolution(1633723)] as FileSet).ViewDeployment = new StoreOptions(PaneScopeAspectDesigner.ReduceAspect(1633727), PaneScopeAspectDesigner.ReduceAspect(1633735));
			(EditStub[PaneScopeAspectDesigner.HideSolution(1633743)] as FileSet).EnableDisk = new StoreOptions(PaneScopeAspectDesigner.ReduceAspect(1633747), PaneScopeAspectDesigner.ReduceAspect(1633755));
		}

		/// <summary>
		/// Skips BuildDialog and uses the caller's dictionary as GenerateResource by reference.
		/// When userDataDisposed is false, timer and SearchAction are left untouched.
		/// </summary>
		internal ConfigList(string firstContainer, QueueType activeAddress, bool userDataDisposed, bool currentNode)
			: base(firstContainer) {
			ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1633763);
			GenerateResource = activeAddress;
			if (userDataDisposed) {
				timer = firstContainer;
				SearchAction = LineCollection.SplitBookmark(GenerateResource);
			}
			AttachAspect(currentNode);
		}

		public bool InsertProject {
			set {
				// Writing the property copies the one value into the ExitStub of each visited
				// FileSet; it has no getter.
				for (int index = PaneScopeAspectDesigner.HideSolution(1633579); index < EditStub.Count; index += PaneScopeAspectDesigner.HideSolution(1633583)) {
					FileSet item = EditStub[index] as FileSet;
					item.ExitStub = value;
				}
			}
		}

		/// <summary>
		/// Returns the OrderAction of the first item whose ExitStub is set, scanning in list order,
		/// or an empty string if none is set.
		/// </summary>
		protected override object ClearDomain() {
			for (int index = PaneScopeAspectDesigner.HideSolution(1633587); index < EditStub.Count; index += PaneScopeAspectDesigner.HideSolution(1633591)) {
				FileSet item = EditStub[index] as FileSet;
				if (item.ExitStub) {
					return item.OrderAction;
				}
			}
			return "";
		}

		/// <summary>
		/// A null value and a bool value both go through InsertProject to every item. Any other
		/// object is compared as text.
		/// </summary>
		protected override void Allocate(object firstContainer) {
			if (firstContainer == null) {
				InsertProject = PaneScopeAspectDesigner.HideSolution(1633595) != 0;
			}
			else if (firstContainer.GetType() == typeof(bool)) {
				InsertProject = (bool)firstContainer;
			}
			else {
				string text = firstContainer.ToString();
				// All items are first given one flag value; then only the first item whose
				// OrderAction equals the text gets the other. Because of the break, later
				// duplicates keep the first value.
				InsertProject = PaneScopeAspectDesigner.HideSolution(1633599) != 0;
				for (int index = PaneScopeAspectDesigner.HideSolution(1633603); index < EditStub.Count; index += PaneScopeAspectDesigner.HideSolution(1633611)) {
					FileSet item = EditStub[index] as FileSet;
					if (item.OrderAction == text) {
						item.ExitStub = PaneScopeAspectDesigner.HideSolution(1633607) != 0;
						break;
					}
				}
			}
		}

		protected override void NavigateDevice(object firstContainer) {
			// The == here compares object references, not text. The result is checked against a
			// constant flag; on a match, the text form (empty for null) is stored as an ImageList
			// under previousName.
			if ((firstContainer == SaveActivator) == (PaneScopeAspectDesigner.HideSolution(1633615) != 0)) {
				string text = firstContainer != null ? firstContainer.ToString() : "";
				GenerateResource[SolutionEventArgs.previousName] = new ImageList(text);
			}
		}

		internal override void SearchConnection(ConditionHelper firstContainer) {
			bool previous = CleanPage;
			CleanPage = PaneScopeAspectDesigner.HideSolution(1633619) != 0;
			if (firstContainer.CleanEditor.Length > PaneScopeAspectDesigner.HideSolution(1633623)) {
				// If CleanEditor starts with the prefix string, more leading characters are
				// skipped before the remainder becomes SaveActivator; an empty CleanEditor leaves
				// SaveActivator as it was.
				int start = firstContainer.CleanEditor.StartsWith(ImageOptionsAspectDesigner.BuildDomain(1671)) ? PaneScopeAspectDesigner.HideSolution(1633631) : PaneScopeAspectDesigner.HideSolution(1633627);
				SaveActivator = firstContainer.CleanEditor.Substring(start);
			}
			// CleanPage is restored before the base call, so the switched value covers only the
			// SaveActivator assignment.
			CleanPage = previous;
			base.SearchConnection(firstContainer);
		}

		/// <summary>
		/// Same CleanPage save, switch and restore as SearchConnection, but SaveActivator comes
		/// from the StreamTable and no base method is called.
		/// </summary>
		internal override void FreeCommand(StreamTable firstContainer) {
			bool previous = CleanPage;
			CleanPage = PaneScopeAspectDesigner.HideSolution(1633635) != 0;
			SaveActivator = firstContainer.ReduceAspect;
			CleanPage = previous;
		}
	}
}
