/*
 * Keeps a resource, two MenuType values and several stored lists in the base class's
 * PublishReference store, consistent with each other. The resource must be a FormCollection for
 * the menu setters to work. Each menu setter stores the menu, points ProcessMenu at its
 * EditBuilder and copies its FreeView into the form. The internal constructor goes the other way
 * and rebuilds both menus from the form. Two ActionList properties share one stored array of
 * doubles under versionCount, and two bool properties share one SolutionList of StubResolver
 * entries. AttachDrive hands ProcessMenu to the resource once it reaches a looked-up state, then
 * starts a fresh DialogDictionary.
 */
using System;

namespace MivaFen.Inspector
{
	public class ControlScope : AspectCollection
	{
		private ResourceSerializer resource;
		private MenuType firstMenu;
		private MenuType secondMenu;
		public ControlScope()
		{
			PublishReference[SelectionLoader.versionLength] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1399398));
			// The form is built and assigned through ToggleDatabase before the menu setters run,
			// because both setters throw ArgumentException unless ToggleDatabase is a
			// FormCollection.
			FormCollection form = new FormCollection();
			// Only one element of this new array is set; the rest keep the default 0.
			double[] values = new double[PaneManagerContextEditor.SaveLine(1399406)];
			values[PaneManagerContextEditor.SaveLine(1399410)] = PaneManagerContextEditor.AttachDrive(1399414);
			form.ReduceDialog = values;
			form.ExitAssistant = PaneManagerContextEditor.AttachDrive(1399422);
			ToggleDatabase = form;
			ExitAssistant = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1399430), (byte)PaneManagerContextEditor.SaveLine(1399434), (byte)PaneManagerContextEditor.SaveLine(1399438));
			EditSymbol = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1399442), (byte)PaneManagerContextEditor.SaveLine(1399446), (byte)PaneManagerContextEditor.SaveLine(1399450));
			// The versionCount array starts as all zeros. EditConfig and RemoveProcess read and
			// write fixed positions in it, and their setters rely on this entry existing.
			PublishReference[SelectionLoader.versionCount] = (OptionsConverter)new SolutionList(new double[PaneManagerContextEditor.SaveLine(1399454)]);
		}
		internal ControlScope(AddinHelper lineAvailable) : base(lineAvailable)
		{
			AddinHelper helper = (object)lineAvailable[SelectionLoader.previousFont] as AddinHelper;
			if (helper != null)
			{
				resource = ResourceSerializer.CopyLine(helper);
			}
			// When ProcessMenu is null, a looked-up value alone decides the branch; otherwise it
			// runs only if a resource was recovered.
			if ((ProcessMenu == null ? PaneManagerContextEditor.SaveLine(1399458) : (resource != null ? 1 : 0)) != 0)
			{
				FormCollection form = (object)resource as FormCollection;
				if (form != null)
				{
					// Rebuilds both menus from the form's stored values through ProcessMenu, the
					// reverse of the ExitAssistant and EditSymbol setters, which write FreeView
					// into the form.
					firstMenu = ProcessMenu.DisposeGroup(form.RemoveProcess);
					secondMenu = ProcessMenu.DisposeGroup(form.DisposeMethod);
				}
			}
		}
		public ResourceSerializer ToggleDatabase
		{
			get
			{
				return resource;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100789), IconConverterContextEditor.NavigateXmlFile(100806));
				}
				resource = value;
				// Mirrors the resource into previousFont so the internal constructor can recover
				// it.
				PublishReference[SelectionLoader.previousFont] = (OptionsConverter)resource.EditSymbol;
			}
		}
		public ActionList EditConfig
		{
			get
			{
				ActionList point = null;
				SolutionList list = (object)PublishReference[SelectionLoader.versionCount] as SolutionList;
				if (list != null)
				{
					double[] values = list.SavePage();
					// A new ActionList is built from two positions of the versionCount array on
					// each read, so changing the returned object does not change the stored
					// values; the setter must be used instead.
					point = new ActionList(values[PaneManagerContextEditor.SaveLine(1399178)], values[PaneManagerContextEditor.SaveLine(1399182)]);
				}
				return point;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100855));
				}
				SolutionList list = (object)PublishReference[SelectionLoader.versionCount] as SolutionList;
				// Writes SaveLine and RebuildAddin into two list slots as Components;
				// RemoveProcess uses its own pair of slots in the same list.
				list[PaneManagerContextEditor.SaveLine(1399186)] = new Component(value.SaveLine);
				list[PaneManagerContextEditor.SaveLine(1399190)] = new Component(value.RebuildAddin);
			}
		}
		public ActionList RemoveProcess
		{
			get
			{
				ActionList point = null;
				SolutionList list = (object)PublishReference[SelectionLoader.versionCount] as SolutionList;
				if (list != null)
				{
					double[] values = list.SavePage();
					point = new ActionList(values[PaneManagerContextEditor.SaveLine(1399194)], values[PaneManagerContextEditor.SaveLine(1399198)]);
				}
				return point;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100908));
				}
				SolutionList list = (object)PublishReference[SelectionLoader.versionCount] as SolutionList;
				list[PaneManagerContextEditor.SaveLine(1399202)] = new Component(value.SaveLine);
				list[PaneManagerContextEditor.SaveLine(1399206)] = new Component(value.RebuildAddin);
			}
		}
		public double[] DisposeMethod
		{
			get
			{
				double[] values = null;
				SolutionList list = (object)PublishReference[SelectionLoader.syncObjectCollection] as SolutionList;
				if (list != null)
				{
					values = list.SavePage();
				}
				return values;
			}
			set
			{
				if (value != null)
				{
					// Uses the same length gate as the other stored-array setters; here only two
					// elements are range-checked and overwritten in place in the caller's array.
					if ((value.Length == PaneManagerContextEditor.SaveLine(1399210) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399214))
					{
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(100957), IconConverterContextEditor.NavigateXmlFile(100970));
					}
					if (value[PaneManagerContextEditor.SaveLine(1399218)] < PaneManagerContextEditor.AttachDrive(1399222))
					{
						value[PaneManagerContextEditor.SaveLine(1399230)] = PaneManagerContextEditor.AttachDrive(1399234);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399242)] > PaneManagerContextEditor.AttachDrive(1399246))
					{
						value[PaneManagerContextEditor.SaveLine(1399254)] = PaneManagerContextEditor.AttachDrive(1399258);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399266)] < PaneManagerContextEditor.AttachDrive(1399270))
					{
						value[PaneManagerContextEditor.SaveLine(1399278)] = PaneManagerContextEditor.AttachDrive(1399282);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399290)] > PaneManagerContextEditor.AttachDrive(1399294))
					{
						value[PaneManagerContextEditor.SaveLine(1399302)] = PaneManagerContextEditor.AttachDrive(1399306);
					}
					PublishReference[SelectionLoader.syncObjectCollection] = (OptionsConverter)new SolutionList(value);
				}
				else
				{
					PublishReference[SelectionLoader.syncObjectCollection] = null;
				}
			}
		}
		public MenuType ExitAssistant
		{
			get
			{
				return firstMenu;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(101039), IconConverterContextEditor.NavigateXmlFile(101060));
				}
				// firstMenu and ProcessMenu are assigned before the FormCollection check, so they
				// already hold the new menu if ArgumentException is thrown.
				firstMenu = value;
				ProcessMenu = firstMenu.EditBuilder;
				FormCollection form = (object)ToggleDatabase as FormCollection;
				if (form == null)
				{
					throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(101113));
				}
				// Copies the menu's FreeView into the form's RemoveProcess, which the internal
				// constructor later reads back to rebuild firstMenu.
				form.RemoveProcess = firstMenu.FreeView;
			}
		}
		public MenuType EditSymbol
		{
			get
			{
				return secondMenu;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(101291), IconConverterContextEditor.NavigateXmlFile(101308));
				}
				secondMenu = value;
				// As with ExitAssistant, ProcessMenu follows the most recently assigned menu, and
				// the form's DisposeMethod is written last.
				ProcessMenu = secondMenu.EditBuilder;
				FormCollection form = (object)ToggleDatabase as FormCollection;
				if (form == null)
				{
					throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(101357));
				}
				form.DisposeMethod = secondMenu.FreeView;
			}
		}
		public bool AttachNetwork
		{
			get
			{
				bool result = PaneManagerContextEditor.SaveLine(1399314) != 0;
				// The getter finds its list by name through UncheckDirectory, while the setter
				// uses the containerCollection key. The flag is read from a looked-up position
				// only when the list is present and its count passes the looked-up test; otherwise
				// the default stays.
				SolutionList list = PublishReference.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(101531), null);
				if ((list == null ? PaneManagerContextEditor.SaveLine(1399326) : ((list.OpenQueue < PaneManagerContextEditor.SaveLine(1399318) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399322) ? 1 : 0)) != 0)
				{
					StubResolver flag = (object)list[PaneManagerContextEditor.SaveLine(1399330)] as StubResolver;
					if (flag != null)
					{
						result = flag.AddMethod;
					}
				}
				return result;
			}
			set
			{
				SolutionList solutionList = (object)PublishReference[SelectionLoader.containerCollection] as SolutionList;
				// On first use the list is created with two StubResolver entries and stored. A
				// third entry is appended when the count equals a looked-up size, so the indexed
				// assignment below has a slot to replace. ReduceDialog shares this list and logic.
				if (solutionList == null)
				{
					solutionList = new SolutionList();
					solutionList.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1399334) != 0));
					solutionList.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1399338) != 0));
					PublishReference[SelectionLoader.containerCollection] = (OptionsConverter)solutionList;
				}
				if (solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1399342))
				{
					solutionList.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1399346) != 0));
				}
				solutionList[PaneManagerContextEditor.SaveLine(1399350)] = new StubResolver(value);
			}
		}
		public bool ReduceDialog
		{
			get
			{
				bool result = PaneManagerContextEditor.SaveLine(1399354) != 0;
				SolutionList list = (object)PublishReference[SelectionLoader.containerCollection] as SolutionList;
				// Reads from the same containerCollection list the setters build, falling back to
				// the looked-up default when the list is missing or its count test fails.
				if ((list == null ? PaneManagerContextEditor.SaveLine(1399366) : ((list.OpenQueue < PaneManagerContextEditor.SaveLine(1399358) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399362) ? 1 : 0)) != 0)
				{
					StubResolver flag = (object)list[PaneManagerContextEditor.SaveLine(1399370)] as StubResolver;
					if (flag != null)
					{
						result = flag.AddMethod;
					}
				}
				return result;
			}
			set
			{
				SolutionList solutionList = (object)PublishReference[SelectionLoader.containerCollection] as SolutionList;
				if (solutionList == null)
				{
					solutionList = new SolutionList();
					solutionList.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1399374) != 0));
					solutionList.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1399378) != 0));
					PublishReference[SelectionLoader.containerCollection] = (OptionsConverter)solutionList;
				}
				if (solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1399382))
				{
					solutionList.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1399386) != 0));
				}
				solutionList[PaneManagerContextEditor.SaveLine(1399390)] = new StubResolver(value);
			}
		}
		internal override void AttachDrive()
		{
			// When ProcessMenu reaches a looked-up state, it is first handed to the resource's
			// EditConfig and only then replaced by a new DialogDictionary, so the resource
			// receives the filled one.
			PaneLoader state = ProcessMenu.ResolveNetwork;
			if ((int)state == PaneManagerContextEditor.SaveLine(1399394))
			{
				resource.EditConfig(ProcessMenu);
				ProcessMenu = new DialogDictionary();
			}
		}
	}
}
