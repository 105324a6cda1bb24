/*
 * Works like ServerOptions but uses ToolboxCollection predicates: each run pairs one shared
 * ToolboxCollection with its own object (JoinDisk, ListProject, OrderBookmark). The rule set is
 * chosen by ListProject.QuoteBookmark of the current item, after a PublishQueue test on that item.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class TemplateProvider : DeploymentSite
	{
		private MenuItemService messageCount;

		internal TemplateProvider(MenuItemService activeOptions)
		{
			this.messageCount = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			if (!this.messageCount.PublishQueue(activeOptions.DetachQueue.FreeAddin().ClearBookmark))
			{
				return false;
			}
			DeploymentSite.ToolboxCollection kind = new DeploymentSite.ToolboxCollection();
			DomainSettings data = new DomainSettings(kind, this.messageCount.JoinDisk, kind, this.messageCount.ListProject, kind, this.messageCount.OrderBookmark);
			int index = this.messageCount.ListProject.QuoteBookmark(activeOptions.DetachQueue.FreeAddin().ClearBookmark);
			if (index >= this.messageCount.CheckServer.Length)
			{
				return false;
			}
			DriveConverter[] rules = this.messageCount.CheckServer[index];
			return this.ExtractFile(rules, activeOptions, data);
		}

		private bool ExtractFile(DriveConverter[] activeOptions, SelectionEditor parentFilter, DomainSettings messageCount)
		{
			for (int i = 0; i < activeOptions.Length; i++)
			{
				// Rules are tried in order, and the first that matches ends the loop with true.
				if (this.AddStub(parentFilter, activeOptions[i].FreeVector.Length, activeOptions[i].FreeVector, 0, activeOptions[i].OrderStream, activeOptions[i].OrderStream.Length, activeOptions[i].FreeOutline, activeOptions[i].FreeOutline.Length, activeOptions[i].ToggleDialog, messageCount))
				{
					return true;
				}
			}
			return false;
		}
	}
}
