/*
 * Composites into a strip surface of ints, one array per row and one int per pixel, so columns are
 * x - Bounds.X1 with no scaling. All three drawing methods call RebuildXmlFile on the inherited
 * previousVersion. Since no repacking is needed, ListActivity passes its int array and start index
 * through unchanged, and the class keeps no scratch buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class OutlineLayout : OutlineCollection
	{
		private PdfStripRenderingSurface<int> managerHeader;

		internal OutlineLayout(PdfStripRenderingSurface<int> wrapper)
		{
			managerHeader = wrapper;
		}

		// draws solid color
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerEmulator = wrapper.AttachDialog;
			for (int previousSession = wrapper.SplitLine(), i = 1; i <= previousSession; i++)
			{
				FormAttribute managerLayout = wrapper.versionAvailable[i];
				// With Bounds.X1 = 10, a span at x = 15 starts at element 5 of row AttachDialog -
				// Bounds.Y1.
				previousVersion.RebuildXmlFile(managerHeader.Bitmap[managerEmulator - managerHeader.Bounds.Y1], managerLayout.wrapper - managerHeader.Bounds.X1, managerLayout.pathEnabled, wrapper.userDataID, wrapper.firstQuery, managerLayout.sessionSet);
			}
		}

		// draws uniform paths
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			this.previousVersion.RebuildXmlFile(this.managerHeader.Bitmap[pathEnabled - this.managerHeader.Bounds.Y1], wrapper - this.managerHeader.Bounds.X1, sessionSet, managerHeader, previousSession, previousVersion, urlList);
		}

		// draws transparent and masked colors
		internal override void SelectToolbox(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList, IMaskRenderingSurface nodeToken, int lineInitialized)
		{
			int[][] managerEmulator = ((PdfStripRenderingSurface<int>)wrapper).Bitmap;
			int pathCollectionn = pathEnabled;
			int tokenList = 0;
			byte[][] tableType;
			if (nodeToken == null)
			{
				lineInitialized = 0;
				pathCollectionn = 0;
				tableType = new byte[1][];
				tableType[0] = new byte[wrapper.Width];
				for (int i = 0; i < tableType[0].Length; i++)
				{
					tableType[0][i] = 0xFF;
				}
			}
			else
			{
				// tokenList 1 pairs source row i with mask row i; with no mask it stays 0, and
				// every row reads the all-0xFF row from index 0.
				tokenList = 1;
				tableType = ((PdfGray8StripRenderingSurface)nodeToken).Bitmap;
			}

			for (int i = 0; i < previousSession; i++)
			{
				// The source is also an int strip surface, so column pathEnabled serves directly
				// as an element index.
				this.previousVersion.RebuildXmlFile(this.managerHeader.Bitmap[i + urlList - this.managerHeader.Bounds.Y1], previousVersion - this.managerHeader.Bounds.X1, managerHeader, managerEmulator[i + sessionSet - wrapper.Bounds.Y1], pathEnabled, tableType[i * tokenList], pathCollectionn);
			}
		}
	}
}
