/*
 * Pairs the current item with the item EnableContext steps back to from SelectStore. That item
 * must pass DetachDeployment, a ShowProcess/ViewCommand test and an IncreaseMenuItem lookup, and
 * then ServerDictionary.GenerateMenuItem records the offset. Once the first lookup succeeds, every
 * failure calls JoinActivator from the reached item to one past SelectStore.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class MemoryContext : ActionFactory
{
	private ProcessSettings handlerHeader;

	internal MemoryContext(ProcessSettings handlerHeader)
		: base(MemoryInfo.BatchBuildMethod(82308))
	{
		this.handlerHeader = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		FormContext timerID = handlerHeader.ToggleQueue;
		int uriMap = this.handlerHeader.CopyMenuItem.CopyConfig(timerID.BatchBuildDomain().DeletePath);
		if (uriMap == -1)
		{
			return false;
		}
		ActivityContext reasonHeader = handlerHeader.EnableContext;
		reasonHeader.GenerateMenuItem(timerID.SelectStore);
		// -15 clears bits 1 to 3 of ResolveSolution; e.g. 0x1F becomes 0x11.
		reasonHeader.CloseConnection(handlerHeader.ResolveSolution & -15);
		int[] messageToken = new int[1];
		if (!reasonHeader.SaveQueue(messageToken))
		{
			timerID.JoinActivator(messageToken[0], timerID.SelectStore + 1);
			return false;
		}
		if (!timerID.ToggleSelection[reasonHeader.CheckBuilder].DetachDeployment())
		{
			timerID.JoinActivator(reasonHeader.CheckBuilder, timerID.SelectStore + 1);
			return false;
		}
		int firstVersion = reasonHeader.CheckBuilder;
		int outputInstance = timerID.BatchBuildDomain().ShowProcess();
		int variableInstance = timerID.ToggleSelection[firstVersion].ShowProcess();
		int currentLine = timerID.BatchBuildDomain().ViewCommand();
		int rootLog = timerID.ToggleSelection[firstVersion].ViewCommand();
		bool accessScope = false;
		// Accepted when ShowProcess values are equal and zero, equal with equal ViewCommand, or
		// unequal with either side positive and its ViewCommand zero; e.g. 2/2 with ViewCommand
		// 1/3 fails.
		if (outputInstance == variableInstance)
		{
			if (outputInstance == 0)
			{
				accessScope = true;
			}
			else if (currentLine == rootLog)
			{
				accessScope = true;
			}
		}
		else if ((outputInstance > 0 && currentLine == 0) || (variableInstance > 0 && rootLog == 0))
		{
			accessScope = true;
		}
		if (!accessScope)
		{
			timerID.JoinActivator(reasonHeader.CheckBuilder, timerID.SelectStore + 1);
			return false;
		}
		int projectPane = this.handlerHeader.IncreaseMenuItem.CopyConfig(timerID.ToggleSelection[firstVersion].DeletePath);
		if (projectPane == -1)
		{
			timerID.JoinActivator(reasonHeader.CheckBuilder, timerID.SelectStore + 1);
			return false;
		}
		MemoryType isAdmin = this.handlerHeader.OrderBookmark[uriMap];
		int inputWindow = isAdmin.ExitToolbox;
		SymbolLoader replaceLogEvent = this.handlerHeader.ExtractAspect(projectPane, inputWindow);
		// The length of the first DeployMemory entry is passed as the count.
		return ServerDictionary.GenerateMenuItem(handlerHeader, isAdmin, replaceLogEvent, this.handlerHeader.DeployMemory[0].Length, firstVersion);
	}
}
