/*
 * Drives the DeploymentSite matcher with three BitmapManager arrays from an AssemblySet, each
 * wrapped in a ResourceConverter: RemoveDockingPane for the middle run, QuoteDatabase for the
 * preceding run and DetachConnection for the following run. CheckNode first tests the current item
 * with PublishQueue. Both entry points then match RemoveDockingPane.Length - 1 entries starting at
 * index 1, skipping slot 0.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class EmulatorEventArgs : DeploymentSite
	{
		private AssemblySet messageCount;

		internal EmulatorEventArgs(AssemblySet activeOptions)
		{
			this.messageCount = activeOptions;
		}

		public override bool OrderMenuItem(AssemblySettings activeOptions)
		{
			DeploymentSite.ResourceConverter input = new DeploymentSite.ResourceConverter(this.messageCount.RemoveDockingPane);
			DomainSettings settings = new DomainSettings(new DeploymentSite.ResourceConverter(this.messageCount.QuoteDatabase), null, input, null, new DeploymentSite.ResourceConverter(this.messageCount.DetachConnection), null);
			return this.ClearMenu(activeOptions, this.messageCount.RemoveDockingPane.Length - 1, input.IncreaseDevice, 1, this.messageCount.QuoteDatabase.Length, this.messageCount.DetachConnection.Length, this.messageCount.ToggleDialog, settings);
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			if (!this.messageCount.PublishQueue(activeOptions.DetachQueue.FreeAddin().ClearBookmark))
			{
				return false;
			}
			DeploymentSite.ResourceConverter inputConverter = new DeploymentSite.ResourceConverter(this.messageCount.RemoveDockingPane);
			DeploymentSite.ResourceConverter backtrackConverter = new DeploymentSite.ResourceConverter(this.messageCount.QuoteDatabase);
			DeploymentSite.ResourceConverter lookaheadConverter = new DeploymentSite.ResourceConverter(this.messageCount.DetachConnection);
			// Each object slot stays null because ResourceConverter ignores its third argument.
			DomainSettings data = new DomainSettings(backtrackConverter, null, inputConverter, null, lookaheadConverter, null);
			return this.AddStub(activeOptions, this.messageCount.RemoveDockingPane.Length - 1, inputConverter.IncreaseDevice, 1, backtrackConverter.IncreaseDevice, this.messageCount.QuoteDatabase.Length, lookaheadConverter.IncreaseDevice, this.messageCount.DetachConnection.Length, this.messageCount.ToggleDialog, data);
		}

		/// <summary>
		/// Each override builds a new converter on every call.
		/// </summary>
		protected override DomainList.ContextEventArgs BuildAspect()
		{
			return new DeploymentSite.ResourceConverter(this.messageCount.RemoveDockingPane);
		}

		protected override DomainList.ContextEventArgs CheckVector()
		{
			return new DeploymentSite.ResourceConverter(this.messageCount.DetachConnection);
		}

		protected override DomainList.ContextEventArgs NavigateGroup()
		{
			return new DeploymentSite.ResourceConverter(this.messageCount.QuoteDatabase);
		}
	}
}
