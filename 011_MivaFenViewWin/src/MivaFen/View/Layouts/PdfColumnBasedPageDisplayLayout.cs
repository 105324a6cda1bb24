/*
 * Arranges a list of rendered pages into a grid with a fixed or automatically chosen column count.
 * SelectDisk must run first to store the available width. AllocatePartition's column search and
 * ReduceGroup's gap spreading compare against that width. ReduceGroup sizes each column to its
 * widest page and each row to its tallest, writes each page's row, column and centred position
 * onto its entry, and returns the total width and height. FindComponent computes a percentage
 * scale that fits one row into a width, and FileEditor hit-tests points against four boxes kept
 * for one page.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.View.Win;

namespace MivaFen.View.Layouts
{
	public class PdfColumnBasedPageDisplayLayout : PdfPageDisplayLayout
	{
		private int lastFont;

		/// <summary>
		/// Initializes a new instance of the PdfColumnBasedPageDisplayLayout class.
		/// </summary>
		public PdfColumnBasedPageDisplayLayout()
			: this(1)
		{

		}
		/// <summary>
		///  Initializes a new instance of the PdfColumnBasedPageDisplayLayout class with specified number of columns.
		/// </summary>
		public PdfColumnBasedPageDisplayLayout(int columns)
		{
			// Negative counts fall back to 1; 0 is kept and selects the automatic column count
			// that FindTemplate reports.
			if (columns < 0)
			{
				columns = 1;
			}
			lastFont = columns;
		}

		internal override bool FindTemplate
		{
			get
			{
				return lastFont == 0;
			}
		}

		private int lastPath;
		private int wrapperCount;
		private int[] propStoreHeader;
		private int[] handlerHandle;

		internal override void SelectDisk(int lastFont, int lastPath)
		{
			this.lastPath = lastFont;
			wrapperCount = lastPath;
		}

		internal override int FindComponent(List<DeviceDesigner> lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle, double wrapperMap)
		{
			// Finds the row holding page lastPath: with 3 columns and page 7 the row spans indexes
			// 6 to 8, cut at the list end; automatic mode treats each page as its own row.
			int rootUrl = System.Math.Min(this.lastFont == 0 ? 1 : this.lastFont, lastFont.Count);
			int urlHandle = lastPath / rootUrl * rootUrl;
			int previousNode = System.Math.Min(lastFont.Count, urlHandle + rootUrl);
			double nextNode = 0;
			int registryHandle = propStoreHeader;

			for (int index = urlHandle; index < previousNode; index++)
			{
				PdfPage registerHandle = lastFont[index].UpdatePane.Page;
				int[] regHandle = PdfPageRenderer.GetImageBoxForVisual(registerHandle.VisibleBox, registerHandle.Rotation, registerHandle.UserUnit * wrapperMap, registerHandle.UserUnit * wrapperMap);
				nextNode += regHandle[2] - regHandle[0];
				registryHandle += handlerHandle + 2;
			}
			// Spacing is propStoreHeader at both ends plus handlerHandle + 2 per page, less one
			// handlerHandle, e.g. 10, 5 and two pages give 10 + 14 + 5 = 29; the result is 100
			// times the leftover width divided by the row's width at scale wrapperMap.
			registryHandle += propStoreHeader - handlerHandle;

			return (int)(100 * (wrapperCount - registryHandle) / nextNode);
		}

		internal override ServerInvoker ReduceGroup(List<DeviceDesigner> lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle, int wrapperMap, RegistryInfo rootUrl)
		{
			int urlHandle = 0;
			int previousNode = 0;

			if (lastFont.Count > 0)
			{
				// The row count below rounds up, e.g. 7 pages in 3 columns give 3 rows.
				actualColumns = AllocatePartition(lastFont, propStoreHeader, wrapperMap);
				actualRows = (lastFont.Count + actualColumns - 1) / actualColumns;
				this.propStoreHeader = new int[actualColumns];
				this.handlerHandle = new int[actualRows];

				int nextNode;
				int registryHandle;

				// Pages fill rows left to right; each column takes its widest page and each row
				// its tallest.
				for (int index = 0; index < lastFont.Count; index++)
				{
					nextNode = index / actualColumns;
					registryHandle = index % actualColumns;
					if (this.propStoreHeader[registryHandle] < lastFont[index].RebuildResource)
					{
						this.propStoreHeader[registryHandle] = lastFont[index].RebuildResource;
					}
					if (this.handlerHandle[nextNode] < lastFont[index].ResolveTextFile)
					{
						this.handlerHandle[nextNode] = lastFont[index].ResolveTextFile;
					}
				}
				for (int index = 0; index < this.propStoreHeader.Length; index ++)
				{
					urlHandle += this.propStoreHeader[index];
				}
				int regHandle = propStoreHeader;
				int regHandle0 = wrapperCount;
				// In automatic mode the free width is split over actualColumns + 1 gaps, rounding
				// up. If that gap is smaller than the edge spacing wrapperCount, the edges keep
				// wrapperCount and the rest is spread over the actualColumns - 1 inner gaps, again
				// rounding up.
				if (this.lastFont == 0 && actualColumns > 1)
				{
					regHandle = (this.lastPath - urlHandle + actualColumns) / (actualColumns + 1);
					regHandle0 = regHandle;
					if (regHandle < wrapperCount)
					{
						regHandle = (this.lastPath - urlHandle - 2 * wrapperCount + actualColumns - 2) / (actualColumns - 1);
						regHandle0 = wrapperCount;
					}
				}
				int regHandle01 = 0;
				int regHandle02 = 0;
				int regHandle03 = 0;
				for (int i = 0; i < lastFont.Count; i++)
				{
					int regHandle1 = i / actualColumns;
					int regHandle2 = i % actualColumns;
					// On entering a new row, the previous row's height joins the running top
					// offset and the in-row x offset resets.
					if (regHandle01 != regHandle1)
					{
						regHandle03 += this.handlerHandle[regHandle01];
						regHandle01 = regHandle1;
						regHandle02 = 0;
					}
					lastFont[i].IncreasePage = regHandle1;
					lastFont[i].UpdateStub = regHandle2;
					// x is the edge spacing plus earlier column widths and gaps plus 1, plus half
					// the column's spare width to centre the page; y is built the same way from
					// handlerHandle, row heights and the row gap wrapperMap.
					lastFont[i].ShowSelection = regHandle0 + regHandle02 + regHandle2 * regHandle + 1 + (this.propStoreHeader[regHandle2] - lastFont[i].RebuildResource) / 2;
					lastFont[i].CloneAction = handlerHandle + regHandle03 + regHandle1 * wrapperMap + 1 + (this.handlerHandle[regHandle1] - lastFont[i].ResolveTextFile) / 2;
					regHandle02 += this.propStoreHeader[regHandle2];
				}
				urlHandle += (actualColumns - 1) * regHandle + 2 * regHandle0;
				for (int i = 0; i < this.handlerHandle.Length; i++)
				{
					previousNode += this.handlerHandle[i];
				}
				previousNode += (actualRows - 1) * wrapperMap + 2 * handlerHandle;
				// These two rootUrl values add one more row gap to the height.
				if (rootUrl == RegistryInfo.lastPath || rootUrl == RegistryInfo.wrapperCount)
				{
					previousNode += wrapperMap;
				}
			}
			return new ServerInvoker(urlHandle, previousNode);
		}

		/// <summary>
		/// Tries 2, 3, ... columns, dealing pages round-robin by index, until the column widths
		/// plus (columns + 1) gaps of lastPath exceed the stored width, then steps back one. E.g.
		/// pages 100 wide, gap 10 and width 350 give 230, 340 and 450 for 2, 3 and 4 columns, so 3.
		/// The result stays between 1 and the page count, and an empty list gives 1.
		/// </summary>
		private int AllocatePartition(List<DeviceDesigner> lastFont, int lastPath, int wrapperCount)
		{
			int propStoreHeader = 1;

			if (this.lastFont >= 1)
			{
				propStoreHeader = System.Math.Min(this.lastFont, lastFont.Count);
			}
			else if (lastFont.Count > 0)
			{
				do
				{
					propStoreHeader++;
					int handlerHandle = 0;
					for (int lockEnabled = 0; lockEnabled < propStoreHeader; lockEnabled++)
					{
						int nameHandle = 0;
						for (int pathSet = lockEnabled; pathSet < lastFont.Count; pathSet += propStoreHeader)
						{
							if (nameHandle < lastFont[pathSet].RebuildResource)
							{
								nameHandle = lastFont[pathSet].RebuildResource;
							}
						}
						handlerHandle += nameHandle;
					}
					handlerHandle += (propStoreHeader + 1) * lastPath;
					if (handlerHandle > this.lastPath)
					{
						break;
					}
				} while (propStoreHeader <= lastFont.Count);
				propStoreHeader--;
			}
			return propStoreHeader;
		}

		public override string ToString()
		{
			if (lastFont == 0)
			{
				return @"Single Column";
			}
			else if (lastFont == 1)
			{
				return @"Single Page";
			}
			else
			{
				return @"Column Based";
			}
		}

		internal class FileEditor
		{
			private DeviceDesigner lastFont;
			private int[][] lastPath;

			internal FileEditor(DeviceDesigner lastFont)
			{
				this.lastFont = lastFont;
				lastPath = new int[][] { new int[4], new int[4], new int[4], new int[4] };
			}

			internal DeviceDesigner RegisterClient
			{
				get { return lastFont; }
			}
			internal int[][] OrderDockingPane
			{
				get { return lastPath; }
			}

			/// <summary>
			/// Returns the index of the first box holding the point, edges included, reading a box
			/// as left, top, right, bottom; -1 when none does.
			/// </summary>
			internal int SelectSolution(int lastFont, int lastPath)
			{
				int wrapperCount = -1;
				for (int propStoreHeader = 0; propStoreHeader < this.lastPath.Length; propStoreHeader++)
				{
					int[] handlerHandle = this.lastPath[propStoreHeader];
					if (lastFont >= handlerHandle[0] && lastFont <= handlerHandle[2] && lastPath >= handlerHandle[1] && lastPath <= handlerHandle[3])
					{
						wrapperCount = propStoreHeader;
						break;
					}
				}
				return wrapperCount;
			}
		}
	}
}
