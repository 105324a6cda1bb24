/*
 * Applies a two-item pattern once the current item's index comes from NavigateImage. Form 1 steps
 * EnableContext to the next accepted item and finds the GroupSettings whose AddPane equals that
 * item's DeletePath. Its UpdateControl is applied to the current slot and ConnectActivity to the
 * second slot via ConfigProvider.ConnectTemplate. Form 2 always returns false.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class ToolbarHelper : ActionFactory
{
	private QueueCollection handlerHeader;

	internal ToolbarHelper(QueueCollection handlerHeader)
		: base(MemoryInfo.BatchBuildMethod(82349))
	{
		this.handlerHeader = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		int coverageIndex = this.handlerHeader.NavigateImage(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath);
		if (coverageIndex == -1)
		{
			return false;
		}
		if (this.handlerHeader.HideEmulator == 1)
		{
			return EditToolbar(handlerHeader, coverageIndex);
		}
		if (this.handlerHeader.HideEmulator == 2)
		{
			return DeletePath(handlerHeader, coverageIndex);
		}
		return false;
	}

	private bool EditToolbar(QueueSettings handlerHeader, int timerID)
	{
		FormContext firstVersion = handlerHeader.ToggleQueue;
		ActivityContext control = handlerHeader.EnableContext;
		control.GenerateMenuItem(firstVersion.SelectStore);
		int[] actionQueue = new int[1];
		// A failed step reports its position to ViewProcess.
		if (!control.OpenToolbar(actionQueue))
		{
			firstVersion.ViewProcess(firstVersion.SelectStore, actionQueue[0]);
			return false;
		}
		int currentLine = control.CheckBuilder;
		// The cast assumes the QueueCollection is a PathTable whenever HideEmulator is 1.
		GroupSettings[] handlerService = ((PathTable)(object)this.handlerHeader).ClonePlugin[timerID];
		GroupSettings rootLog = null;
		for (int accessScope = 0; accessScope < handlerService.Length; accessScope++)
		{
			if (handlerService[accessScope].AddPane == firstVersion.ToggleSelection[currentLine].DeletePath)
			{
				rootLog = handlerService[accessScope];
				break;
			}
		}
		if (rootLog != null)
		{
			// Both applications run independently, and ViewProcess covers the pair only if either
			// one changed something.
			bool firstApplied = rootLog.UpdateControl != null && ConfigProvider.ConnectTemplate(handlerHeader, rootLog.UpdateControl, firstVersion.SelectFunction[firstVersion.SelectStore]);
			bool secondApplied = rootLog.ConnectActivity != null && ConfigProvider.ConnectTemplate(handlerHeader, rootLog.ConnectActivity, firstVersion.SelectFunction[currentLine]);
			if (firstApplied || secondApplied)
			{
				firstVersion.ViewProcess(firstVersion.SelectStore, currentLine + 1);
			}
			// With a second action, SelectStore moves past the second item; e.g. current 4 and
			// next 5 make it 6, otherwise it becomes 5.
			if (rootLog.ConnectActivity != null)
			{
				currentLine++;
				firstVersion.BuildActivator(firstVersion.SelectStore, currentLine + 1);
			}
			firstVersion.SelectStore = currentLine;
			return true;
		}
		// No GroupSettings matched the second item.
		firstVersion.ViewProcess(firstVersion.SelectStore, currentLine + 1);
		return false;
	}

	private bool DeletePath(QueueSettings handlerHeader, int timerID)
	{
		return false;
	}
}
