/*
 * Same pattern as FunctionSet with base fields 1 and true: each indexed ServerHelper entry is cast
 * to ReferenceEditor and wrapped in a ResourceProvider.
 */
namespace MivaFen.Win
{
	internal class PluginInvoker : VectorCollection
	{
		private ServerHelper lastFont;
		internal PluginInvoker(ServerHelper lastFont)
		{
			base.propStoreHeader = 1;
			this.lastFont = lastFont;
			base.wrapperCount = true;
		}
		internal override MemoryInvoker SelectSolution(int lastFont)
		{
			return new ResourceProvider((ReferenceEditor)((object)this.lastFont.EnableTeltanex.IncreaseForm[lastFont]));
		}
	}
}
