/*
 * Builds and holds numeric buffers, flags and ResourceSerializer objects read from an AddinHelper
 * keyed container, then uses those serializers to map an input array of doubles to an output
 * array. ExitToolbar is the entry point: it runs the constructor for default sizes and flags,
 * fills the fields from entries keyed by SelectionLoader constants, and returns null when a
 * required entry is absent or a list check fails. EditBuilder reads OrderComponent and
 * DetachStore, so it needs both to be set first, as ExitToolbar does. Most sizes, loop bounds,
 * indexes and default flags come from PaneManagerContextEditor.SaveLine calls with fixed
 * arguments.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Actions;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ActionDictionary
	{
		private AddinHelper lineAvailable;

		private int managerInitialized;

		internal const int activeMessage = 32;

		private double[] lastPropStore;

		private SolutionOptions childVariable;

		private ActionEventArgs messageCollection;

		private ActionEventArgs activeManager;

		private bool addressAvailable;

		private double[] lockMap;

		private bool rootUri;

		private double[][] currentName;

		private bool[] categoryEnabled;

		private List<double> childAddress;

		private ResourceSerializer[] logHeader;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public AddinHelper CopyLine
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ReplaceTextFile
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] HidePartition
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolutionOptions DetachStore
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ActionEventArgs PublishReference
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ActionEventArgs ProcessMenu
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SelectMenuItem
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
			}
		}

		public double[] DisableAssistant
		{
			get
			{
				return lockMap;
			}
			set
			{
				lockMap = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AddAssembly
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[][] CopyMethod
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool[] DisposeGroup
		{
			get
			{
				return categoryEnabled;
			}
			set
			{
				categoryEnabled = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<double> SaveAspect
		{
			get
			{
				return childAddress;
			}
			set
			{
				childAddress = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ResourceSerializer[] OrderComponent
		{
			get
			{
				return logHeader;
			}
			set
			{
				logHeader = value;
			}
		}

		/// <summary>
		/// Sets defaults only. lastPropStore is allocated and then filled by ToggleDatabase. Every
		/// row of currentName is allocated up front, so CopyMethod never holds null rows after
		/// construction. categoryEnabled must be allocated here because ExitToolbar writes into
		/// DisposeGroup without creating it.
		/// </summary>
		internal ActionDictionary(AddinHelper lineAvailable)
		{
			this.lineAvailable = lineAvailable;
			double[] propStore = new double[PaneManagerContextEditor.SaveLine(54625)];
			PaneManagerContextEditor.ToggleDatabase(propStore, 54629);
			lastPropStore = propStore;
			addressAvailable = PaneManagerContextEditor.SaveLine(54662) != 0;
			lockMap = new double[PaneManagerContextEditor.SaveLine(54666)];
			rootUri = PaneManagerContextEditor.SaveLine(54670) != 0;
			currentName = new double[PaneManagerContextEditor.SaveLine(54674)][];
			for (int i = PaneManagerContextEditor.SaveLine(54678); i < currentName.Length; i += PaneManagerContextEditor.SaveLine(54686))
			{
				currentName[i] = new double[PaneManagerContextEditor.SaveLine(54682)];
			}
			categoryEnabled = new bool[PaneManagerContextEditor.SaveLine(54690)];
			managerInitialized = PaneManagerContextEditor.SaveLine(54694);
			childAddress = new List<double>();
		}

		/// <summary>
		/// The managerInitialized argument is passed only to SolutionOptions.ViewVector. The field
		/// of the same name keeps the constructor's SaveLine value.
		/// </summary>
		internal static ActionDictionary ExitToolbar(AddinHelper lineAvailable, int managerInitialized)
		{
			List<ResourceSerializer> list = new List<ResourceSerializer>();
			ActionDictionary actionDictionary = new ActionDictionary(lineAvailable);
			// SaveStub writes to the container before the firstMessage check, so this change stays
			// on lineAvailable even when the method then returns null.
			lineAvailable.SaveStub(SelectionLoader.versionLength, PaneManagerContextEditor.AttachDrive(54545));
			if (lineAvailable[SelectionLoader.firstMessage] == null)
			{
				return null;
			}
			// DetachStore is needed below: its SelectMenuItem is compared with the list count, and
			// EditBuilder uses it to size its output.
			actionDictionary.DetachStore = SolutionOptions.ViewVector(lineAvailable[SelectionLoader.firstMessage], managerInitialized);
			// SelectMenuItem and DisableAssistant change only when this entry is a SolutionList.
			// Otherwise they keep the constructor's values.
			if (lineAvailable[SelectionLoader.urlLength] is SolutionList solutionList)
			{
				actionDictionary.SelectMenuItem = PaneManagerContextEditor.SaveLine(54553) != 0;
				actionDictionary.DisableAssistant = PackageManager.NavigateXmlFile(solutionList);
			}
			if (lineAvailable[SelectionLoader.namesCache] is SolutionList solutionList2)
			{
				actionDictionary.HidePartition = PackageManager.NavigateXmlFile(solutionList2);
			}
			// previousFont may hold one AddinHelper, which gives one serializer, or a
			// SolutionList, which gives one serializer per element. With neither, OrderComponent
			// ends up as an empty array.
			if (lineAvailable[SelectionLoader.previousFont] is AddinHelper srcLine)
			{
				ResourceSerializer item = ResourceSerializer.CopyLine(srcLine);
				list.Add(item);
			}
			else if (lineAvailable[SelectionLoader.previousFont] is SolutionList solutionList3)
			{
				// The result of comparing the list count with DetachStore.SelectMenuItem is turned
				// into 1 or 0 and checked against a SaveLine value. On a match, the whole build is
				// dropped and null is returned.
				if ((solutionList3.OpenQueue == actionDictionary.DetachStore.SelectMenuItem ? 1 : 0) == PaneManagerContextEditor.SaveLine(54557))
				{
					return null;
				}
				for (int i = PaneManagerContextEditor.SaveLine(54561); i < solutionList3.OpenQueue; i += PaneManagerContextEditor.SaveLine(54565))
				{
					ResourceSerializer item2 = ResourceSerializer.CopyLine(solutionList3[i] as AddinHelper);
					list.Add(item2);
				}
			}
			actionDictionary.OrderComponent = list.ToArray();
			actionDictionary.AddAssembly = PaneManagerContextEditor.SaveLine(54569) != 0;
			// These two flags start from SaveLine defaults and are replaced only by the block
			// below.
			bool addTypeEnabled = PaneManagerContextEditor.SaveLine(54573) != 0;
			bool dropdowndblclickEnabled = PaneManagerContextEditor.SaveLine(54577) != 0;
			// The container entry overrides the defaults only when it is a SolutionList whose
			// count equals the expected SaveLine value. A list of any other length is ignored.
			if (lineAvailable[SelectionLoader.containerCollection] is SolutionList solutionList4 && solutionList4.OpenQueue == PaneManagerContextEditor.SaveLine(54581))
			{
				addTypeEnabled = solutionList4.ViewPane(PaneManagerContextEditor.SaveLine(54589));
				dropdowndblclickEnabled = solutionList4.ViewPane(PaneManagerContextEditor.SaveLine(54593));
			}
			// These writes depend on the constructor having sized categoryEnabled to cover both
			// SaveLine indexes.
			actionDictionary.DisposeGroup[PaneManagerContextEditor.SaveLine(54597)] = addTypeEnabled;
			actionDictionary.DisposeGroup[PaneManagerContextEditor.SaveLine(54601)] = dropdowndblclickEnabled;
			return actionDictionary;
		}

		/// <summary>
		/// Returns either one serializer's whole output or an array built from one element of each
		/// serializer's output. Which path runs depends on how many serializers OrderComponent
		/// holds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] EditBuilder(double[] lineAvailable)
		{
			double[] array;
			// With the single-serializer count, that serializer's ToggleDatabase result is
			// returned directly as the output.
			if (logHeader.Length == PaneManagerContextEditor.SaveLine(54605))
			{
				array = logHeader[PaneManagerContextEditor.SaveLine(54609)].ToggleDatabase(lineAvailable);
			}
			else
			{
				// Otherwise the output length is DetachStore.SelectMenuItem, and slot i comes from
				// serializer i. So logHeader needs at least that many entries, or indexing it
				// throws IndexOutOfRangeException.
				array = new double[childVariable.SelectMenuItem];
				for (int i = PaneManagerContextEditor.SaveLine(54613); i < array.Length; i += PaneManagerContextEditor.SaveLine(54621))
				{
					double[] array2 = logHeader[i].ToggleDatabase(lineAvailable);
					array[i] = array2[PaneManagerContextEditor.SaveLine(54617)];
				}
			}
			return array;
		}
	}
}
