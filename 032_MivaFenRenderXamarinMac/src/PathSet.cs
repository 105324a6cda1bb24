/*
 * Reusable chain of TextFileResolver nodes linked through generatorCount, with head a blank 0,0,0
 * node. ExtractDomain steps to the next node, allocating only when the chain ends and otherwise
 * overwriting its x, y and p; CloseEditor rewinds to head so a later pass reuses nodes, while
 * EnableActivity drops the chain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class PathSet
	{
		internal PathSet()
		{
			this.EnableActivity();
		}

		internal TextFileResolver ExtractDomain(double x, double y, int p)
		{
			TextFileResolver c = this.current.generatorCount;

			if (c == null)
			{
				c = new TextFileResolver(x, y, p);
				this.current.generatorCount = c;
			}
			else
			{
				c.containerCache = x;
				c.outputAvailable = y;
				c.urlPosition = p;
			}

			this.current = this.current.generatorCount;

			return c;
		}

		internal void CloseEditor()
		{
			this.current = this.head;
		}

		internal void EnableActivity()
		{
			this.head = this.current = new TextFileResolver(0, 0, 0);
		}

		private TextFileResolver head;
		private TextFileResolver current;
	}
}
