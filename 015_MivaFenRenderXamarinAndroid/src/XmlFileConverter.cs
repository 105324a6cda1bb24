/*
 * Holds one raster cell: its integer position in handlerID and wrapperHandle, signed cover in
 * previousReason, area in fontHeader, and links that DirectorySite uses.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class XmlFileConverter
	{
		internal int handlerID, wrapperHandle, previousReason, fontHeader;
		/// <summary>
		/// activeOptions links cells in the order they were added, and pathCount links cells within
		/// one sorted row.
		/// </summary>
		internal XmlFileConverter pathCount, idPosition, activeOptions;

		internal XmlFileConverter(int x, int y, int cover, int area)
		{
			this.handlerID      = x;
			this.wrapperHandle  = y;
			this.fontHeader     = area;
			this.previousReason = cover;
		}

		internal void SearchImage(int x, int y, int cover, int area)
		{
			this.handlerID      = x;
			this.wrapperHandle  = y;
			this.fontHeader     = area;
			this.previousReason = cover;
		}

		internal void OpenImage(int x, int y)
		{
			this.handlerID      = x;
			this.wrapperHandle  = y;
		}

		internal void CheckBookmark(int cover, int area)
		{
			this.fontHeader     = area;
			this.previousReason = cover;
		}

		/// <summary>
		/// Adds to the running totals, whereas CheckBookmark overwrites them.
		/// </summary>
		internal void ExtractSelection(int cover, int area)
		{
			this.fontHeader    += area;
			this.previousReason += cover;
		}
	}
}
