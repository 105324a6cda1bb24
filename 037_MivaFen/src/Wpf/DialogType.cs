/*
 * Pairs the current item of handlerHeader.ToggleQueue with an earlier item and records an offset
 * between them. The current item is first looked up in BatchBuildAspect. EnableContext then scans
 * backwards for an item it accepts, and that item must resolve in CopyStore and have a non-empty
 * DisableToolbar entry. The chosen MemoryType and SymbolLoader go to
 * ServerDictionary.GenerateMenuItem. ToggleSelection and ChangeEditor on QueueSettings carry the
 * last scan position between calls.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class DialogType : ActionFactory
{
	private PluginOptions handlerHeader;

	internal DialogType(PluginOptions handlerHeader)
		: base(MemoryInfo.BatchBuildMethod(82411))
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
		reasonHeader.CloseConnection(8);
		// A cached scan start beyond the current position is reset, so the backward scan starts
		// from scratch and never reads past SelectStore.
		if (handlerHeader.ToggleSelection > timerID.SelectStore)
		{
			handlerHeader.ToggleSelection = 0;
			handlerHeader.ChangeEditor = -1;
		}
		// Only indices above the cached start are checked; e.g. SelectStore 5 and cache 2 checks
		// indices 4, 3 and 2.
		for (int messageToken = timerID.SelectStore; messageToken > handlerHeader.ToggleSelection; messageToken--)
		{
			if (reasonHeader.OpenDevice(timerID.ToggleSelection[messageToken - 1]) == ActivityContext.QueueService.handlerHeader)
			{
				handlerHeader.ChangeEditor = messageToken - 1;
				break;
			}
		}
		handlerHeader.ToggleSelection = timerID.SelectStore;
		// No accepted earlier item: the range from 0 to one past SelectStore goes to JoinActivator
		// and the step fails.
		if (handlerHeader.ChangeEditor == -1)
		{
			timerID.JoinActivator(0, timerID.SelectStore + 1);
			return false;
		}
		int firstVersion = handlerHeader.ChangeEditor;
		int outputInstance = this.handlerHeader.CopyStore.CopyConfig(timerID.ToggleSelection[firstVersion].DeletePath);
		if (outputInstance == -1)
		{
			timerID.JoinActivator(firstVersion, timerID.SelectStore + 1);
			return false;
		}
		int variableInstance = this.handlerHeader.DisableToolbar[outputInstance].Length;
		if (variableInstance == 0)
		{
			timerID.JoinActivator(firstVersion, timerID.SelectStore + 1);
			return false;
		}
		int currentLine = timerID.ToggleSelection[firstVersion].ShowProcess();
		int rootLog = timerID.BatchBuildDomain().ShowProcess();
		int accessScope = timerID.BatchBuildDomain().ViewCommand();
		int projectPane;
		// When both items share a non-zero ShowProcess and the current item's ViewCommand is
		// positive, the index is capped by that ViewCommand; e.g. length 4 and ViewCommand 2 gives
		// 1, otherwise the last index 3.
		if (currentLine != 0 && currentLine == rootLog && accessScope > 0)
		{
			projectPane = Math.Min(variableInstance, timerID.BatchBuildDomain().ViewCommand()) - 1;
		}
		else
		{
			projectPane = variableInstance - 1;
		}
		MemoryType replaceLogEvent = this.handlerHeader.OrderPath[uriMap];
		int context = replaceLogEvent.ExitToolbox;
		SymbolLoader inputWindow = this.handlerHeader.ResolveStream(outputInstance, projectPane, context);
		return ServerDictionary.GenerateMenuItem(handlerHeader, replaceLogEvent, inputWindow, this.handlerHeader.CloneAssembly, firstVersion);
	}
}
