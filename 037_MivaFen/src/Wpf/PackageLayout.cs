/*
 * Form 3 of FormInvoker. Each of the three GroupHelper arrays, CleanResource, LoadResource and
 * AttachDomain, is wrapped in a TemplateConverter, so entry k of a sequence is tested against set
 * k. LoadDisk runs the inherited ToggleAspect and ConnectPath runs SaveQueue. The three overrides
 * hand out a new converter per array on each call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MivaFen.Wpf;

internal class PackageLayout : FormInvoker
{
	private ToolboxType uriMap;

	internal PackageLayout(ToolboxType handlerHeader)
	{
		uriMap = handlerHeader;
	}

	public override bool ConnectPath(ViewEventArgs handlerHeader)
	{
		TemplateConverter timerID = new TemplateConverter(this.uriMap.CleanResource);
		// Slot order is LoadResource, CleanResource, AttachDomain, the same order LoadDisk uses.
		TeltanexScope uriMap = new TeltanexScope(new TemplateConverter(this.uriMap.LoadResource), null, timerID, null, new TemplateConverter(this.uriMap.AttachDomain), null);
		// The LoadResource and AttachDomain lengths are the counts that SaveQueue requires to be
		// zero when SelectAssistant is set.
		return SaveQueue(handlerHeader, this.uriMap.CleanResource.Length - 1, timerID.AttachEmulator, 1, this.uriMap.LoadResource.Length, this.uriMap.AttachDomain.Length, this.uriMap.PrintPane, uriMap);
	}

	public override bool LoadDisk(QueueSettings handlerHeader)
	{
		if (!this.uriMap.OpenTeltanex(handlerHeader.ToggleQueue.BatchBuildDomain().DeletePath))
		{
			return false;
		}
		TemplateConverter timerID = new TemplateConverter(this.uriMap.CleanResource);
		TemplateConverter uriMap = new TemplateConverter(this.uriMap.LoadResource);
		TemplateConverter reasonHeader = new TemplateConverter(this.uriMap.AttachDomain);
		TeltanexScope messageToken = new TeltanexScope(uriMap, null, timerID, null, reasonHeader, null);
		// Input starts at index 1 with count CleanResource.Length - 1, so set 0 is checked only by
		// OpenTeltanex; e.g. 3 sets test sets 1 and 2.
		return ToggleAspect(handlerHeader, this.uriMap.CleanResource.Length - 1, timerID.AttachEmulator, 1, uriMap.AttachEmulator, this.uriMap.LoadResource.Length, reasonHeader.AttachEmulator, this.uriMap.AttachDomain.Length, this.uriMap.PrintPane, messageToken);
	}

	protected override ImageSettings.StoreScope SelectActivator()
	{
		return new TemplateConverter(uriMap.CleanResource);
	}

	protected override ImageSettings.StoreScope CheckBuilder()
	{
		return new TemplateConverter(uriMap.AttachDomain);
	}

	protected override ImageSettings.StoreScope CloseConnection()
	{
		return new TemplateConverter(uriMap.LoadResource);
	}
}
