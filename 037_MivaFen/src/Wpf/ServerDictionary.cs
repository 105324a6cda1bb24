/*
 * Pairs the current item with an earlier item accepted by EnableContext and stores the position
 * difference between them. LoadDisk finds the earlier item and gets its SymbolLoader from
 * DeleteEditor. GenerateMenuItem compares the two loaders via EditView and writes the rounded
 * differences into the MemorySettings from JoinStore. The static GenerateMenuItem is the shared
 * last step for DialogType and MemoryContext. ToggleSelection and ChangeEditor on QueueSettings
 * cache the scan between calls.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class ServerDictionary : ActionFactory
{
	private MenuItemStream handlerHeader;

	internal ServerDictionary(MenuItemStream handlerHeader)
		: base(MemoryInfo.BatchBuildMethod(82267))
	{
		this.handlerHeader = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		FormContext timerID = handlerHeader.ToggleQueue;
		int uriMap = this.handlerHeader.BatchBuildAspect.CopyConfig(timerID.BatchBuildDomain().DeletePath);
		if (uriMap < 0)
		{
			return false;
		}
		ActivityContext reasonHeader = handlerHeader.EnableContext;
		// Same EnableContext setting DialogType applies before its scan.
		reasonHeader.CloseConnection(8);
		if (handlerHeader.ToggleSelection > timerID.SelectStore)
		{
			handlerHeader.ToggleSelection = 0;
			handlerHeader.ChangeEditor = -1;
		}
		for (int messageToken = timerID.SelectStore; messageToken > handlerHeader.ToggleSelection; messageToken--)
		{
			ActivityContext.QueueService firstVersion = reasonHeader.OpenDevice(timerID.ToggleSelection[messageToken - 1]);
			// An accepted item is turned into QueueService.uriMap when ShowDockingPane returns
			// false and the item is missing from DeleteTeltanex, so the scan continues past it.
			if (firstVersion == ActivityContext.QueueService.handlerHeader && !ShowDockingPane(timerID, messageToken - 1) && this.handlerHeader.DeleteTeltanex.CopyConfig(timerID.ToggleSelection[messageToken - 1].DeletePath) == -1)
			{
				firstVersion = ActivityContext.QueueService.uriMap;
			}
			if (firstVersion == ActivityContext.QueueService.handlerHeader)
			{
				handlerHeader.ChangeEditor = messageToken - 1;
				break;
			}
		}
		// The cache moves to SelectStore whether or not a match was found.
		handlerHeader.ToggleSelection = timerID.SelectStore;
		if (handlerHeader.ChangeEditor == -1)
		{
			timerID.JoinActivator(0, timerID.SelectStore + 1);
			return false;
		}
		int outputInstance = handlerHeader.ChangeEditor;
		int variableInstance = this.handlerHeader.DeleteTeltanex.CopyConfig(timerID.ToggleSelection[outputInstance].DeletePath);
		if (variableInstance == -1)
		{
			timerID.JoinActivator(outputInstance, timerID.SelectStore + 1);
			return false;
		}
		MemoryType rootLog = this.handlerHeader.OrderPath[uriMap];
		int currentLine = rootLog.ExitToolbox;
		// DeleteEditor picks the loader from the earlier item's index and the current item's
		// ExitToolbox.
		SymbolLoader accessScope = this.handlerHeader.DeleteEditor(variableInstance, currentLine);
		return GenerateMenuItem(handlerHeader, rootLog, accessScope, this.handlerHeader.CloneAssembly, outputInstance);
	}

	/// <summary>
	/// Returns false only in one case. The item's BatchBuildDomain must hold and its ViewCommand be
	/// non-zero, and there must be a previous item. That item must fail DetachDeployment, pass
	/// BatchBuildDomain and share ShowProcess. Last, the ViewCommand must be exactly one more than
	/// the previous; e.g. previous 2 and this 3 gives false, 4 gives true.
	/// </summary>
	private bool ShowDockingPane(FormContext handlerHeader, int timerID)
	{
		SharedService inputWindow = handlerHeader.ToggleSelection[timerID];
		if (inputWindow.BatchBuildDomain())
		{
			int uriMap = inputWindow.ViewCommand();
			if (uriMap != 0)
			{
				if (timerID != 0)
				{
					SharedService isAdmin = handlerHeader.ToggleSelection[timerID - 1];
					if (!isAdmin.DetachDeployment() && isAdmin.BatchBuildDomain() && inputWindow.ShowProcess() == isAdmin.ShowProcess())
					{
						return uriMap != isAdmin.ViewCommand() + 1;
					}
				}
				return true;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Looks up MemoryType and loader from indices itself; a null loader returns false before any
	/// state changes.
	/// </summary>
	private bool GenerateMenuItem(QueueSettings handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
	{
		FormContext firstVersion = handlerHeader.ToggleQueue;
		MemoryType outputInstance = this.handlerHeader.OrderPath[timerID];
		int variableInstance = outputInstance.ExitToolbox;
		SymbolLoader currentLine = outputInstance.CloseProcess;
		SymbolLoader rootLog = this.handlerHeader.DeleteEditor(uriMap, variableInstance);
		if (rootLog == null)
		{
			return false;
		}
		// Marks the range from the earlier item to one past the current item.
		firstVersion.BuildActivator(messageToken, firstVersion.SelectStore + 1);
		double controlInstance;
		double handlerService;
		currentLine.EditView(handlerHeader.CloneDevice, out controlInstance, out handlerService);
		double timerQueue;
		double uriService;
		rootLog.EditView(handlerHeader.CloneDevice, out timerQueue, out uriService);
		MemorySettings reasonService = firstVersion.JoinStore();
		// Difference of the earlier loader from the current one, rounded; e.g. 120.6 - 100.2 gives
		// 20.
		reasonService.ReplaceFile = (int)Math.Round(timerQueue - controlInstance);
		reasonService.ShowDockingPane = (int)Math.Round(uriService - handlerService);
		reasonService.EditToolbar = 1;
		// Stored as a negative distance back; e.g. earlier 3 and SelectStore 5 give -2.
		reasonService.GenerateMenuItem = (short)(messageToken - firstVersion.SelectStore);
		// Sets bit 3 (value 8) on the queue flags.
		firstVersion.firstPath |= 8;
		// SelectStore advances only after all fields are written.
		firstVersion.SelectStore++;
		return true;
	}

	/// <summary>
	/// Same steps as the private overload, but the caller supplies the MemoryType and loader; a
	/// null loader returns false before any change.
	/// </summary>
	internal static bool GenerateMenuItem(QueueSettings handlerHeader, MemoryType timerID, SymbolLoader uriMap, int reasonHeader, int messageToken)
	{
		FormContext firstVersion = handlerHeader.ToggleQueue;
		int outputInstance = timerID.ExitToolbox;
		SymbolLoader variableInstance = timerID.CloseProcess;
		if (uriMap == null)
		{
			return false;
		}
		firstVersion.BuildActivator(messageToken, firstVersion.SelectStore + 1);
		double currentLine;
		double rootLog;
		variableInstance.EditView(handlerHeader.CloneDevice, out currentLine, out rootLog);
		double accessScope;
		double projectPane;
		uriMap.EditView(handlerHeader.CloneDevice, out accessScope, out projectPane);
		MemorySettings context = firstVersion.JoinStore();
		context.ReplaceFile = (int)Math.Round(accessScope - currentLine);
		context.ShowDockingPane = (int)Math.Round(projectPane - rootLog);
		context.EditToolbar = 1;
		context.GenerateMenuItem = (short)(messageToken - firstVersion.SelectStore);
		firstVersion.firstPath |= 8;
		firstVersion.SelectStore++;
		return true;
	}
}
