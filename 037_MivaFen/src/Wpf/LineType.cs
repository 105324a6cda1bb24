/*
 * Form 1 of FormInvoker: the current item's coverage index picks a PageList rule set, and each
 * rule is tried in order through the inherited ToggleAspect until one applies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class LineType : FormInvoker
{
	private IconAttribute uriMap;

	internal LineType(IconAttribute handlerHeader)
	{
		uriMap = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		int coverageIndex = this.uriMap.DeleteXmlFile.CopyConfig(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath);
		if (coverageIndex == -1)
		{
			return false;
		}
		ImageSettings.BookmarkCollection source = new ImageSettings.BookmarkCollection();
		// One BookmarkCollection fills all three match slots and no extra data is given.
		TeltanexScope uriMap = new TeltanexScope(source, null, source, null, source, null);
		if (coverageIndex >= this.uriMap.CheckTreeNode.Length)
		{
			return false;
		}
		PageList[] reasonHeader = this.uriMap.CheckTreeNode[coverageIndex];
		return ToggleQueue(reasonHeader, handlerHeader, uriMap);
	}

	private bool ToggleQueue(PageList[] handlerHeader, QueueSettings timerID, TeltanexScope uriMap)
	{
		for (int i = 0; i < handlerHeader.Length; i++)
		{
			// Input matching starts at index 0 of CopyActivator; the first rule that matches ends
			// the loop.
			if (ToggleAspect(timerID, handlerHeader[i].CopyActivator.Length, handlerHeader[i].CopyActivator, 0, handlerHeader[i].DisableStore, handlerHeader[i].DisableStore.Length, handlerHeader[i].UnregisterMethod, handlerHeader[i].UnregisterMethod.Length, handlerHeader[i].PrintPane, uriMap))
			{
				return true;
			}
		}
		return false;
	}
}
