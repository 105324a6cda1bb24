/*
 * Supplies VectorCollection items by casting the indexed IncreaseForm entry of the LineToken to
 * TextFileStream and wrapping it in a ToolbarDictionary, with base fields 0 and false.
 */
namespace MivaFen.Win
{
	internal class FunctionSet : VectorCollection
	{
		private LineToken lastPath;
		internal FunctionSet(LineToken lastFont)
		{
			base.propStoreHeader = 0;
			this.lastPath = lastFont;
			base.wrapperCount = false;
		}
		internal override MemoryInvoker SelectSolution(int lastFont)
		{
			return this.SelectSolution((TextFileStream)((object)this.lastPath.EnableTeltanex.IncreaseForm[lastFont]));
		}
		internal MemoryInvoker SelectSolution(TextFileStream lastFont)
		{
			return new ToolbarDictionary(lastFont);
		}
	}
}
