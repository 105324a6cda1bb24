/*
 * Drives a fill: when the scanner reports something to draw, it sizes the span buffer to the
 * scanner's x range, then each ExitConfig call yields one row of spans that is blended at once.
 * UncheckTeltanex blends a single color per span; EditActivator asks the CommandDictionary for
 * each span's pixels in the shared dataHeader line and blends them with their coverage.
 */
namespace MivaFen.Render.Uwp
{
	internal class DockingPaneDesigner
	{
		internal int[] dataHeader;
		internal DockingPaneDesigner(int[] line)
		{
			this.dataHeader = line;
		}

		internal void UncheckTeltanex(GroupInvoker scanner, DatabaseInvoker spans, EmulatorManager blender, bool fillRule)
		{
			if (scanner.ReduceMethod())
			{
				spans.CloseIcon(scanner.cancelMap.keywordsHeader, scanner.cancelMap.lineInstance, null);
				while (scanner.ExitConfig(spans, fillRule))
				{
					blender.UncheckSelection(spans);
				}
			}
		}

		internal void EditActivator(GroupInvoker scanner, DatabaseInvoker spans, EmulatorManager blender, CommandDictionary source)
		{
			if (scanner.ReduceMethod())
			{
				spans.CloseIcon(scanner.cancelMap.keywordsHeader, scanner.cancelMap.lineInstance, null);
				source.SearchWindow();
				while (scanner.ExitConfig(spans, false))
				{
					UncheckProcess(spans, blender, source);
				}
			}
		}

		internal void UncheckProcess(DatabaseInvoker spans, EmulatorManager blender, CommandDictionary source)
		{
			int y = spans.CopyToolbox;
			int count = spans.FindActivator();
			for (int i = 1; i <= count; i++)
			{
				// dataHeader is reused for every span, so it must hold at least the widest span.
				source.CloneBitmap(this.dataHeader, 0, spans.syncObjectList[i].dataHeader, y, spans.syncObjectList[i].wrapperSet);
				blender.ResolveContext(spans.syncObjectList[i].dataHeader, y, spans.syncObjectList[i].wrapperSet, this.dataHeader, 0, spans.keywordsInitialized, spans.syncObjectList[i].variableHandle);
			}
		}
	}
}
