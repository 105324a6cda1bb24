/*
 * A DomainLayout rule set backed by three tables of an AssistantDesigner: ListTeltanex,
 * UpdateAssistant and UncheckWindow, each wrapped in a LineSettings reader. Both entry points
 * build a ConfigContext with the same slot order and pass the table lengths to inherited matchers:
 * ConnectFile for tokens and HideWindow for queue entries. The three protected overrides return a
 * new reader over one table on each call.
 */
namespace MivaFen.Wpf
{
	internal class ToolbarEditor : DomainLayout
	{
		internal ToolbarEditor(AssistantDesigner generator)
		{
			this.parentAddress = generator;
		}

		public override bool OpenAssistant(AssistantToken generator)
		{
			DomainLayout.LineSettings serializer = new DomainLayout.LineSettings(this.parentAddress.ListTeltanex);
			ConfigContext context = new ConfigContext(new DomainLayout.LineSettings(this.parentAddress.UpdateAssistant), null, serializer, null, new DomainLayout.LineSettings(this.parentAddress.UncheckWindow), null);
			// The first count is one less than the ListTeltanex length, and the shared reader's
			// SortImage is passed with it.
			return this.ConnectFile(generator, this.parentAddress.ListTeltanex.Length - 1, serializer.SortImage, 1, this.parentAddress.UpdateAssistant.Length, this.parentAddress.UncheckWindow.Length, this.parentAddress.AllocateStream, context);
		}

		public override bool FindVector(RegistryQueue generator)
		{
			// An entry whose CleanServer fails JoinAspect is rejected before any reader is built.
			if (!this.parentAddress.JoinAspect(generator.ReduceControl.BuildDialog().CleanServer))
			{
				return false;
			}
			DomainLayout.LineSettings serializer = new DomainLayout.LineSettings(this.parentAddress.ListTeltanex);
			DomainLayout.LineSettings serializer2 = new DomainLayout.LineSettings(this.parentAddress.UpdateAssistant);
			DomainLayout.LineSettings serializer3 = new DomainLayout.LineSettings(this.parentAddress.UncheckWindow);
			ConfigContext context = new ConfigContext(serializer2, null, serializer, null, serializer3, null);
			return this.HideWindow(generator, this.parentAddress.ListTeltanex.Length - 1, serializer.SortImage, 1, serializer2.SortImage, this.parentAddress.UpdateAssistant.Length, serializer3.SortImage, this.parentAddress.UncheckWindow.Length, this.parentAddress.AllocateStream, context);
		}

		protected override DialogSerializer.TextFileLayout RegisterSymbol()
		{
			return new DomainLayout.LineSettings(this.parentAddress.ListTeltanex);
		}

		protected override DialogSerializer.TextFileLayout RemoveStream()
		{
			return new DomainLayout.LineSettings(this.parentAddress.UncheckWindow);
		}

		protected override DialogSerializer.TextFileLayout SearchGroup()
		{
			return new DomainLayout.LineSettings(this.parentAddress.UpdateAssistant);
		}

		private AssistantDesigner parentAddress;
	}
}
