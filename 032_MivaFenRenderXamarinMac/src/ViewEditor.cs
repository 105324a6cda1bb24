/*
 * Holds one rasterizer cell: pixel x and y, accumulated cover and area, and three links used by
 * different owners. lockHeader links a scanline's x-sorted list, parentManager the pool chain, and
 * logHandle the committed-cell list.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class ViewEditor
	{
        internal int addressInstance;
		internal int queryHeader;
		internal int currentCategory;
		internal int urlHandle;

		internal ViewEditor lockHeader;

        internal ViewEditor parentManager;
		internal ViewEditor logHandle;
			    

		internal ViewEditor(int x, int y, int cover, int area)
		{
			this.addressInstance = x;
			this.queryHeader = y;
			this.urlHandle = area;
			this.currentCategory = cover;
		}

		internal void ConnectActivity(int x, int y, int cover, int area)
		{
			this.addressInstance = x;
			this.queryHeader = y;
			this.urlHandle = area;
			this.currentCategory = cover;

		}

		internal void ProcessLine(int x, int y)
		{
			this.addressInstance = x;
			this.queryHeader = y;
		}
        
		internal void BuildActivity(int cover, int area)
		{
			this.urlHandle = area;
			this.currentCategory = cover;
		}

		/// <summary>
		/// Adds rather than sets, so several segment pieces crossing the same pixel sum their
		/// coverage.
		/// </summary>
		internal void DisconnectCommand(int cover, int area)
		{
			this.urlHandle += area;
			this.currentCategory += cover;
		}
        
	}
}
