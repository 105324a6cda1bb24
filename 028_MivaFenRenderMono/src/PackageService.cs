/*
 * Cell record for the rasteriser: x and y, a cover value in namesID, an area value in outputMap,
 * and links to other cells. DisconnectDockingPane follows activeKeywords as the next cell in a row
 * and sums cover and area for cells with the same x.
 */
namespace MivaFen.Render.Mono
{
	internal class PackageService
	{
		internal int namesAvailable;
		internal int captionCache;
		internal int namesID;
		internal int outputMap;
		internal PackageService activeKeywords;
		internal PackageService activeHandler;
		internal PackageService parentColor;

		/// <summary>
		/// Parameter order is x, y, cover, area.
		/// </summary>
		internal PackageService (int namesAvailable, int captionCache, int namesID, int outputMap)
		{
			this.namesAvailable = namesAvailable;
			this.captionCache = captionCache;
			this.outputMap = outputMap;
			this.namesID = namesID;
		}

		internal void Delete (int namesAvailable, int captionCache, int namesID, int outputMap)
		{
			this.namesAvailable = namesAvailable;
			this.captionCache = captionCache;
			this.outputMap = outputMap;
			this.namesID = namesID;
		}

		internal void RebuildTextFile (int namesAvailable, int captionCache)
		{
			this.namesAvailable = namesAvailable;
			this.captionCache = captionCache;
		}

		internal void BatchBuildActivity (int namesAvailable, int captionCache)
		{
			this.outputMap = captionCache;
			this.namesID = namesAvailable;
		}

		/// <summary>
		/// Adds to cover and area instead of replacing them.
		/// </summary>
		internal void GenerateComponent (int namesAvailable, int captionCache)
		{
			this.outputMap += captionCache;
			this.namesID += namesAvailable;
		}
	}
}
