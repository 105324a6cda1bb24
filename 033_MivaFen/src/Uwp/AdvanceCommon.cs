/*
 * Three ToolboxEventArgs subclasses, each built with a fixed name string and a table object,
 * override HideRegistry to act on the item that versionID.CleanServer.IncreaseAssistant() returns.
 * Each first looks up that item's UnregisterStub in one of its table's indexes through ExitIcon,
 * treating -1 as absent, and returns false at once when it is missing. AssemblyLayout and
 * NetworkInfo then locate a second item in CleanServer.PublishReference, derive an anchor through
 * SortView or EnableBookmark and hand both to BuilderTree.SelectLine; failures after the first
 * lookup call AddConfig(index, SortWindow + 1) before returning false. StoreResolver instead calls
 * DockingPaneService.ConnectDatabase and advances SortWindow.
 */
using System;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Pairs the current item with a partner found through EnableXmlFile and attaches it only if
	/// their JoinResource and UncheckToolbox values agree.
	/// </summary>
	internal class AssemblyLayout : ToolboxEventArgs
	{
		private TeltanexScope versionID;

		internal AssemblyLayout(TeltanexScope versionID) : base("MarkToMarkAttachment")
		{
			this.versionID = versionID;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			ActivityScope cleanServer = versionID.CleanServer;
			// A missing item is the only early exit that returns without calling AddConfig.
			int elementIndex = this.versionID.RebuildServer.ExitIcon(cleanServer.IncreaseAssistant().UnregisterStub);
			if (elementIndex == -1)
			{
				return false;
			}
			DirectoryDesigner editXmlCore = versionID.EnableXmlFile;
			editXmlCore.SelectLine(cleanServer.SortWindow);
			// -15 has every bit set except those worth 2, 4 and 8, so only those three bits of
			// Deploy are cleared before the value is passed on.
			editXmlCore.Allocate(versionID.Deploy & -15);
			// One-element buffer through which UncheckAssembly reports an index on failure; that
			// index becomes the first AddConfig argument.
			int[] tempControlIndex = new int[1];
			if (!editXmlCore.UncheckAssembly(tempControlIndex))
			{
				cleanServer.AddConfig(tempControlIndex[0], cleanServer.SortWindow + 1);
				return false;
			}
			if (!cleanServer.PublishReference[editXmlCore.ExtractResource].CloneIcon())
			{
				cleanServer.AddConfig(editXmlCore.ExtractResource, cleanServer.SortWindow + 1);
				return false;
			}
			int tempTransform = editXmlCore.ExtractResource;
			int tempSetting = cleanServer.IncreaseAssistant().JoinResource();
			int markAttachment = cleanServer.PublishReference[tempTransform].JoinResource();
			int attachmentAssistant = cleanServer.IncreaseAssistant().UncheckToolbox();
			int settingCalculated = cleanServer.PublishReference[tempTransform].UncheckToolbox();
			// needSetCache is true when both JoinResource values are 0, when they match and the
			// UncheckToolbox values match too, or when they differ and one side has a positive
			// JoinResource with UncheckToolbox 0; e.g. current 3/0 against partner 5/2 passes,
			// while 3/1 against 5/2 fails.
			bool needSetCache = false;
			if (tempSetting == markAttachment)
			{
				if (tempSetting == 0)
				{
					needSetCache = true;
				}
				else if (attachmentAssistant == settingCalculated)
				{
					needSetCache = true;
				}
			}
			else if ( (tempSetting > 0 && attachmentAssistant == 0) || (markAttachment > 0 && settingCalculated == 0) )
			{
				needSetCache = true;
			}
			if (!needSetCache)
			{
				cleanServer.AddConfig(editXmlCore.ExtractResource, cleanServer.SortWindow + 1);
				return false;
			}
			int outputIndex = this.versionID.AddDisk.ExitIcon(cleanServer.PublishReference[tempTransform].UnregisterStub);
			if (outputIndex == -1)
			{
				cleanServer.AddConfig(editXmlCore.ExtractResource, cleanServer.SortWindow + 1);
				return false;
			}
			// The elementIndex found at the start selects the ResolveEmulator entry and
			// outputIndex the AddDisk row, so both lookups must succeed before SortView is called.
			PageSet bufferDrawer = this.versionID.ResolveEmulator[elementIndex];
			int currentPosition = bufferDrawer.ProcessTeltanex;
			Toolbox bufferPane = this.versionID.SortView(outputIndex, currentPosition);
			return BuilderTree.SelectLine(versionID, bufferDrawer, bufferPane, this.versionID.PrintWindow[0].Length, tempTransform);
		}
	}

	/// <summary>
	/// Chooses one of two branches by GenerateFunction; any other value returns false even after
	/// the item was found.
	/// </summary>
	internal class StoreResolver : ToolboxEventArgs
	{
		private NodeTree versionID;

		internal StoreResolver(NodeTree versionID) : base("SingleAdjustment")
		{
			this.versionID = versionID;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			ActivityScope cleanServer = versionID.CleanServer;
			int styleBinding = this.versionID.ListDeployment.ExitIcon(cleanServer.IncreaseAssistant().UnregisterStub);
			if (styleBinding == -1)
			{
				return false;
			}
			if (this.versionID.GenerateFunction == 1)
			{
				return BatchBuildDrive(versionID);
			}
			if (this.versionID.GenerateFunction == 2)
			{
				return UnregisterStub(versionID, styleBinding);
			}
			return false;
		}

		private bool BatchBuildDrive(ConnectionLayout versionID)
		{
			ActivityScope cleanServer = versionID.CleanServer;
			// The cast throws InvalidCastException if the held object is not an AssistantLoader;
			// this branch uses one PrintNetwork value for every matched item.
			AspectType searchFile = ((AssistantLoader)this.versionID).PrintNetwork;
			DockingPaneService.ConnectDatabase(versionID, searchFile, cleanServer.SplitAssistant[cleanServer.SortWindow]);
			// SortWindow indexes SplitAssistant, and both branches advance it by one only after
			// ConnectDatabase has run.
			cleanServer.SortWindow = cleanServer.SortWindow + 1;
			return true;
		}

		private bool UnregisterStub(ConnectionLayout versionID, int lastData)
		{
			ActivityScope cleanServer = versionID.CleanServer;
			ServerStack editUWPControl = (ServerStack)this.versionID;
			// The index from ListDeployment also selects a CleanDockingPane entry; an index past
			// the table returns false without touching SortWindow.
			if (lastData >= editUWPControl.CleanDockingPane.Length)
			{
				return false;
			}
			AspectType searchFile = editUWPControl.CleanDockingPane[lastData];
			DockingPaneService.ConnectDatabase(versionID, searchFile, cleanServer.SplitAssistant[cleanServer.SortWindow]);
			cleanServer.SortWindow = cleanServer.SortWindow + 1;
			return true;
		}
	}

	/// <summary>
	/// Attaches the current item to one component of an earlier item, chosen by scanning back
	/// through PublishReference.
	/// </summary>
	internal class NetworkInfo : ToolboxEventArgs
	{
		private BuilderInvoker versionID;

		internal NetworkInfo(BuilderInvoker versionID) : base("MarkToLigatureAttachment")
		{
			this.versionID = versionID;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			ActivityScope cleanServer = versionID.CleanServer;
			int markIndex = this.versionID.SortLine.ExitIcon(cleanServer.IncreaseAssistant().UnregisterStub);
			if (markIndex < 0)
			{
				return false;
			}
			DirectoryDesigner editXmlCore = versionID.EnableXmlFile;
			editXmlCore.Allocate(8);
			// versionID.PublishReference and DisconnectBookmark persist on the ConnectionLayout
			// between calls as the last scan end and the index it found; an end past SortWindow is
			// stale, so both are reset.
			if (versionID.PublishReference > cleanServer.SortWindow)
			{
				versionID.PublishReference = 0;
				versionID.DisconnectBookmark = -1;
			}
			// Only entries between the previous scan end and SortWindow are tested, newest first;
			// e.g. with a previous end of 2 and SortWindow 5, indexes 4, 3 and 2 are checked, and
			// with no hit the earlier DisconnectBookmark is kept.
			for (int position = cleanServer.SortWindow; position > versionID.PublishReference; position--)
			{
				if (editXmlCore.ReduceComponent(cleanServer.PublishReference[position - 1]) == 0)
				{
					versionID.DisconnectBookmark = position - 1;
					break;
				}
			}
			versionID.PublishReference = cleanServer.SortWindow;
			if (versionID.DisconnectBookmark == -1)
			{
				cleanServer.AddConfig(0, cleanServer.SortWindow + 1);
				return false;
			}
			int ligatureIndex = versionID.DisconnectBookmark;
			int ligatureCoverage = this.versionID.HideDockingPane.ExitIcon(cleanServer.PublishReference[ligatureIndex].UnregisterStub);
			if (ligatureCoverage == -1)
			{
				cleanServer.AddConfig(ligatureIndex, cleanServer.SortWindow + 1);
				return false;
			}
			int componentCount = this.versionID.ExitReference[ligatureCoverage].Length;
			if (componentCount == 0)
			{
				cleanServer.AddConfig(ligatureIndex, cleanServer.SortWindow + 1);
				return false;
			}
			int componentIndex;
			int ligatureId = cleanServer.PublishReference[ligatureIndex].JoinResource();
			int markId = cleanServer.IncreaseAssistant().JoinResource();
			int markComponent = cleanServer.IncreaseAssistant().UncheckToolbox();
			// The current item's own component value is used only when both items share a nonzero
			// JoinResource, clamped to componentCount: with 3 components a value of 5 gives index
			// 2 and a value of 2 gives 1; otherwise the last component is taken.
			if (ligatureId != 0 && ligatureId == markId && markComponent > 0)
			{
				componentIndex = Math.Min(componentCount, cleanServer.IncreaseAssistant().UncheckToolbox()) - 1;
			}
			else
			{
				componentIndex = componentCount - 1;
			}
			PageSet bufferDrawer = this.versionID.LoadDatabase[markIndex];
			int currentPosition = bufferDrawer.ProcessTeltanex;
			Toolbox bufferPane = this.versionID.EnableBookmark(ligatureCoverage, componentIndex, currentPosition);
			return BuilderTree.SelectLine(versionID, bufferDrawer, bufferPane, this.versionID.FindQueue, ligatureIndex);
		}
	}
}
