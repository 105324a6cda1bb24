/*
 * Form 2 of FormInvoker: the current item's class value from OpenGroup picks a ConfigScope rule
 * set, and the rules are tried in order through the inherited ToggleAspect until one applies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class XmlFileEditor : FormInvoker
{
	private Assistant uriMap;

	internal XmlFileEditor(Assistant handlerHeader)
	{
		uriMap = handlerHeader;
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		if (!this.uriMap.OpenTeltanex(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath))
		{
			return false;
		}
		OutlineHelper source = new OutlineHelper();
		// One OutlineHelper fills every slot, each paired with its own class table, so entries are
		// compared as class values.
		TeltanexScope uriMap = new TeltanexScope(source, this.uriMap.SaveOutline, source, this.uriMap.OpenGroup, source, this.uriMap.LoadDockingPane);
		int classIndex = this.uriMap.OpenGroup.BuildAction(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath);
		// A class value beyond AddContext has no rule set and fails.
		if (classIndex >= this.uriMap.AddContext.Length)
		{
			return false;
		}
		ConfigScope[] reasonHeader = this.uriMap.AddContext[classIndex];
		return ToggleQueue(reasonHeader, handlerHeader, uriMap);
	}

	private bool ToggleQueue(ConfigScope[] handlerHeader, QueueSettings timerID, TeltanexScope uriMap)
	{
		for (int i = 0; i < handlerHeader.Length; i++)
		{
			// Input matching starts at index 0; the first rule that matches ends the loop.
			if (ToggleAspect(timerID, handlerHeader[i].CopyActivator.Length, handlerHeader[i].CopyActivator, 0, handlerHeader[i].DisableStore, handlerHeader[i].DisableStore.Length, handlerHeader[i].UnregisterMethod, handlerHeader[i].UnregisterMethod.Length, handlerHeader[i].PrintPane, uriMap))
			{
				return true;
			}
		}
		return false;
	}
}
