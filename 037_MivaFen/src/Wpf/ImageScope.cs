/*
 * Applies an EditorScope to the current item in one of two forms chosen by HideEmulator, once the
 * current item is found in DeleteXmlFile. Form 1 uses one shared EditorScope and form 2 picks one
 * by coverage index. Both pass it to ConfigProvider.ConnectTemplate with the SelectFunction slot
 * at SelectStore, then advance SelectStore by one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class ImageScope : ActionFactory
{
	private ServerStream handlerHeader;

	internal ImageScope(ServerStream handlerHeader)
		: base(MemoryInfo.BatchBuildMethod(82378))
	{
		this.handlerHeader = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		int coverageIndex = this.handlerHeader.DeleteXmlFile.CopyConfig(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath);
		if (coverageIndex == -1)
		{
			return false;
		}
		if (this.handlerHeader.HideEmulator == 1)
		{
			return EditToolbar(handlerHeader);
		}
		if (this.handlerHeader.HideEmulator == 2)
		{
			return DeletePath(handlerHeader, coverageIndex);
		}
		return false;
	}

	private bool EditToolbar(QueueSettings handlerHeader)
	{
		FormContext timerID = handlerHeader.ToggleQueue;
		// The cast assumes the ServerStream is a Memory whenever HideEmulator is 1.
		EditorScope uriMap = ((Memory)(object)this.handlerHeader).ExtractStream;
		ConfigProvider.ConnectTemplate(handlerHeader, uriMap, timerID.SelectFunction[timerID.SelectStore]);
		timerID.SelectStore++;
		return true;
	}

	private bool DeletePath(QueueSettings handlerHeader, int timerID)
	{
		FormContext firstVersion = handlerHeader.ToggleQueue;
		StubContext uriMap = (StubContext)(object)this.handlerHeader;
		// A coverage index outside IncreaseStream fails without changing anything.
		if (timerID >= uriMap.IncreaseStream.Length)
		{
			return false;
		}
		EditorScope reasonHeader = uriMap.IncreaseStream[timerID];
		ConfigProvider.ConnectTemplate(handlerHeader, reasonHeader, firstVersion.SelectFunction[firstVersion.SelectStore]);
		firstVersion.SelectStore++;
		return true;
	}
}
