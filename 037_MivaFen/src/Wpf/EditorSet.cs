/*
 * An ActivityStack with firstWindow 0 and pathHeader false; an index lookup casts the factory's
 * entry to FunctionQueue and wraps it in a BookmarkTree.
 */
namespace MivaFen.Wpf
{
	internal class EditorSet : ActivityStack
	{
		private readonly ToolboxFactory factory;
		internal EditorSet(ToolboxFactory factory)
		{
			firstWindow = 0;
			this.factory = factory;
			pathHeader = false;
		}
		internal override MenuItem ProcessSelection(int index)
		{
			return ProcessSelection((FunctionQueue) factory.ResolveAssistant.QuoteNode[index]);
		}
		internal MenuItem ProcessSelection(FunctionQueue lookup)
		{
			return new BookmarkTree(lookup);
		}
	}
}
