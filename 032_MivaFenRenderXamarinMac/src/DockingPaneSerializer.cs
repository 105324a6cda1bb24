/*
 * Holds one OutlineStream cell: column (versionMap), row (uriLength), cover (rootVersion) and area
 * (dataList), plus links that chain cells in creation order (variable) and within a sorted row
 * (captionInstance).
 */
namespace MivaFen.Render.Xamarin.Mac {
	internal class DockingPaneSerializer {
		internal int versionMap;
		internal int uriLength;
		internal int rootVersion;
		internal int dataList;
		internal DockingPaneSerializer captionInstance;
		internal DockingPaneSerializer lastFilter;
		internal DockingPaneSerializer variable;

		internal DockingPaneSerializer(int x, int y, int cover, int area) {
			this.versionMap = x;
			this.uriLength = y;
			this.dataList = area;
			this.rootVersion = cover;
		}

		internal void TestDrive(int x, int y, int cover, int area) {
			this.versionMap = x;
			this.uriLength = y;
			this.dataList = area;
			this.rootVersion = cover;
		}

		internal void HideEmulator(int x, int y) {
			this.versionMap = x;
			this.uriLength = y;
		}

		internal void ListAssistant(int cover, int area) {
			dataList = area;
			rootVersion = cover;
		}

		/// <summary>
		/// Adds instead of replacing, so several edge pieces in one cell accumulate; ListAssistant
		/// overwrites.
		/// </summary>
		internal void UncheckView(int cover, int area) {
			dataList += area;
			rootVersion += cover;
		}
	}
}
