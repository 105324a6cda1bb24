/*
 * Mutable node holding x, y, width and height plus three links to other nodes. Height lives in
 * generatorCount and width in outputAvailable; SplitPath moves, IncreaseAssembly resizes, and
 * CheckStub adds deltas, so CheckStub(2, 3) on width 10, height 4 gives 12 and 7.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProjectSite
	{
		internal int urlPosition;
		internal int containerCache;
		internal int outputAvailable;
		internal int generatorCount;

		internal ProjectSite idID;
		internal ProjectSite handlerList;
		internal ProjectSite previousNames;

		internal ProjectSite(int x, int y, int width, int height)
		{
			this.urlPosition = x;
			this.containerCache = y;
			this.generatorCount = height;
			this.outputAvailable = width;
		}

		internal void GenerateCommand(int x, int y, int width, int height)
		{
			this.urlPosition = x;
			this.containerCache = y;
			this.generatorCount = height;
			this.outputAvailable = width;
		}

		internal void SplitPath(int x, int y)
		{
			this.urlPosition = x;
			this.containerCache = y;
		}

		internal void IncreaseAssembly(int width, int height)
		{
			this.generatorCount = height;
			this.outputAvailable = width;
		}

		internal void CheckStub(int width, int height)
		{
			this.generatorCount += height;
			this.outputAvailable += width;
		}
	}
}
