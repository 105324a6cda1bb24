/*
 * Matches item sequences in three forms chosen by HideEmulator. Form 1 picks rules by coverage
 * index, form 2 by the class value from ViewFunction, and form 3 tests a fixed series of
 * GroupHelper sets. All three end in EnableContext, which runs ImageSettings.HideDialog and, on
 * success, applies nested actions through FormInvoker.CopyDevice. No spans around the match are
 * checked, unlike FormInvoker.ToggleAspect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class NetworkResolver : DialogService
{
	private WindowOptions uriMap;

	/// <summary>
	/// Position buffer reused by every call; HideDialog fills it and CopyDevice rewrites it.
	/// </summary>
	protected int[] reasonHeader = new int[64];

	internal NetworkResolver(WindowOptions handlerHeader)
	{
		uriMap = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		return uriMap.HideEmulator switch
		{
			1 => EditToolbar(handlerHeader, (ReferenceContext)(object)uriMap), 
			2 => DeletePath(handlerHeader, (ProcessSerializer)(object)uriMap), 
			3 => BuildPartition(handlerHeader, (Method)(object)uriMap), 
			_ => false, 
		};
	}

	private bool EditToolbar(QueueSettings handlerHeader, ReferenceContext timerID)
	{
		int coverageIndex = timerID.DeleteXmlFile.CopyConfig(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath);
		if (coverageIndex == -1)
		{
			return false;
		}
		ProjectSite[] uriMap = timerID.OpenDialog[coverageIndex];
		// Only the middle slot has a matcher; the other slots are null.
		TeltanexScope reasonHeader = new TeltanexScope(null, null, new ImageSettings.BookmarkCollection(), null, null, null);
		return ToggleQueue(uriMap, handlerHeader, reasonHeader);
	}

	private bool ToggleQueue(ProjectSite[] handlerHeader, QueueSettings timerID, TeltanexScope uriMap)
	{
		bool result = false;
		for (int i = 0; i < handlerHeader.Length; i++)
		{
			if (CloneDevice(handlerHeader[i], timerID, uriMap))
			{
				return true;
			}
		}
		return result;
	}

	private bool CloneDevice(ProjectSite handlerHeader, QueueSettings timerID, TeltanexScope uriMap)
	{
		return EnableContext(timerID, handlerHeader.CopyActivator.Length, handlerHeader.CopyActivator, 0, handlerHeader.PrintPane, uriMap);
	}

	private bool DeletePath(QueueSettings handlerHeader, ProcessSerializer timerID)
	{
		// OpenTeltanex only gates the step; the rule set comes from the class value below.
		if (!this.uriMap.OpenTeltanex(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath))
		{
			return false;
		}
		PluginContext uriMap = timerID.ViewFunction;
		int classIndex = uriMap.BuildAction(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath);
		ProjectSite[] reasonHeader = timerID.OpenDialog[classIndex];
		// Entries are compared as class values through the same PluginContext.
		TeltanexScope messageToken = new TeltanexScope(null, null, new FormInvoker.OutlineHelper(), uriMap, null, null);
		return ToggleQueue(reasonHeader, handlerHeader, messageToken);
	}

	private bool BuildPartition(QueueSettings handlerHeader, Method timerID)
	{
		// The first GroupHelper set gates the current item. The input count is Length - 1 starting
		// at index 1; e.g. 3 sets test sets 1 and 2.
		if (timerID.FormatBuilder[0].CopyConfig(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath) == -1)
		{
			return false;
		}
		int[] printPane = timerID.PrintPane;
		FormInvoker.TemplateConverter uriMap = new FormInvoker.TemplateConverter(timerID.FormatBuilder);
		TeltanexScope reasonHeader = new TeltanexScope(null, null, uriMap, uriMap.AttachEmulator, null, null);
		return EnableContext(handlerHeader, timerID.FormatBuilder.Length - 1, uriMap.AttachEmulator, 1, printPane, reasonHeader);
	}

	private bool EnableContext(QueueSettings handlerHeader, int timerID, int[] uriMap, int reasonHeader, int[] messageToken, TeltanexScope firstVersion)
	{
		int itemService = 0;
		// On success BuildActivator covers SelectStore to the match end, and CopyDevice gets
		// timerID + 1 positions: the current item plus the inputs.
		if (ImageSettings.HideDialog(handlerHeader, timerID, uriMap, reasonHeader, firstVersion.CloseConnection, firstVersion.SelectAssistant, ref itemService, this.reasonHeader, null))
		{
			handlerHeader.ToggleQueue.BuildActivator(handlerHeader.ToggleQueue.SelectStore, itemService);
			FormInvoker.CopyDevice(handlerHeader, timerID + 1, this.reasonHeader, messageToken, itemService);
			return true;
		}
		// itemService here is the failure position reported by HideDialog.
		handlerHeader.ToggleQueue.ViewProcess(handlerHeader.ToggleQueue.SelectStore, itemService);
		return false;
	}
}
