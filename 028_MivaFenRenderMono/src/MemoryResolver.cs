/*
 * Keeps a reusable chain of IconResolver nodes linked through messagePosition behind a sentinel
 * head: ViewAction overwrites the node after the cursor, creating one only at the chain's end, and
 * BatchBuildServer rewinds the cursor so later calls refill existing nodes.
 */
namespace MivaFen.Render.Mono
{
	internal class MemoryResolver
	{
		internal MemoryResolver()
		{
			this.CleanProject();
		}

		internal IconResolver ViewAction(double x, double y, int code)
		{
			IconResolver iconResolver = this.nextData.messagePosition;
			if (iconResolver == null)
			{
				iconResolver = new IconResolver(x, y, code);
				this.nextData.messagePosition = iconResolver;
			}
			else
			{
				iconResolver.nextData = x;
				iconResolver.propStoreInitialized = y;
				iconResolver.variableList = code;
			}
			this.nextData = this.nextData.messagePosition;
			return iconResolver;
		}

		internal void BatchBuildServer()
		{
			this.nextData = this.dataSet;
		}

		internal void CleanProject()
		{
			// Both fields point to one new sentinel, so the previous chain is dropped.
			this.dataSet = (this.nextData = new IconResolver(0.0, 0.0, 0));
		}

		private IconResolver dataSet;

		private IconResolver nextData;
	}
}
