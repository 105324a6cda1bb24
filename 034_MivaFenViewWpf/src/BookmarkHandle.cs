/*
 * Describes where a page sits in the view and which part of it is visible, and splits a page into
 * square tiles for rendering. DiskSerializer holds the page's view rectangle, converts view points
 * to page coordinates, and records what fraction of the page lies inside a viewport.
 * TeltanexEventArgs names one tile by page index, row and column, and packs these into one integer
 * key. Its ReduceSymbol computes that tile's rectangle in page space for a given rotation.
 * BookmarkDictionary sorts descriptors by categoryHandle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	//compares page descriptors
	internal class BookmarkDictionary : IComparer<DiskSerializer>
	{
		public BookmarkDictionary()
		{
		}

		/// <summary>
		/// Sorts ascending by categoryHandle; equal values return 0, so ties keep no defined order.
		/// </summary>
		public int Compare(DiskSerializer x, DiskSerializer y)
		{
			if (x.categoryHandle < y.categoryHandle)
				return -1;

			if (x.categoryHandle > y.categoryHandle)
				return 1;

			return 0;
		}
	}

	// contains page descriptor
	internal class DiskSerializer
	{
		internal int windowToken;

		internal int childAddress;

		internal int nodeList;

		internal int lockCollection;

		internal int versionAvailable;

		internal int lockHeader;

		internal double pathCount;

		internal int categoryHandle;

		internal PdfVisualPage userDataDisposed;

		internal object messageLength;

		/// <summary>
		/// x and y are the page's top-left corner in view space, and width and height its size
		/// there.
		/// </summary>
		internal DiskSerializer(PdfVisualPage page, int x, int y, int width, int height)
		{
			userDataDisposed = page;
			this.windowToken = x;
			this.childAddress = y;
			this.nodeList = width;
			this.lockCollection = height;
			this.versionAvailable = 0;
			lockHeader = 0;

		}
		//returns rendering point covertered from view
		internal PdfPoint InsertResource(double x, double y)
		{
			// Each axis scales the offset inside the placed rectangle to the page size, e.g.
			// x=150, windowToken=100, nodeList=200, page width 600 gives (50/200)*600=150.
			return new PdfPoint()
			{
				X = (x - this.windowToken) / this.nodeList * userDataDisposed.Page.Width,
				Y = (y - this.childAddress) / this.lockCollection * userDataDisposed.Page.Height
			};
		}

		//set visibility factor
		internal void ToggleDrive(double viewX, double viewY, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0;
			double visibleHeight = 0;

			// If the page starts before the view, the visible width runs from the view edge to the
			// page's far edge, capped at the view width. Otherwise it is the page width, cut where
			// it passes the view's far edge.
			if (this.windowToken < viewX)
			{
				visibleWidth = this.windowToken + this.nodeList - viewX;
				if (visibleWidth > viewWidth)
					visibleWidth = viewWidth;
			}
			else
			{
				visibleWidth = this.nodeList;
				if (this.windowToken - viewX + visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth - (this.windowToken - viewX);
				}
			}

			if (this.childAddress < viewY)
			{
				visibleHeight = this.childAddress + this.lockCollection - viewY;
				if (visibleHeight > viewHeight)
					visibleHeight = viewHeight;
			}
			else
			{
				visibleHeight = this.lockCollection;
				if (this.childAddress - viewY + visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight - (this.childAddress - viewY);
				}
			}

			// Stores the visible area as a fraction of the page area, e.g. a page 100 wide at x=0
			// and a view starting at 50, 200 wide, with full height visible, gives
			// 50*h/(100*h)=0.5.
			pathCount = (visibleWidth * visibleHeight) / (this.nodeList * this.lockCollection);
		}
	}

	//used to hold rendering arguments
	internal class TeltanexEventArgs
	{

		/// <summary>
		/// Tile edge length, in the units of idHandle[2] and idHandle[3] that ReduceSymbol divides
		/// by.
		/// </summary>
		internal const int windowToken = 512;
		/// <summary>
		/// Bit shift that places the page index above the row and column bytes in the key.
		/// </summary>
		internal const int childAddress = 16;

		private DiskSerializer pageDescriptor;
		private int key;
		private int pageIndex;
		private int row;
		private int column;

		internal bool categoryHandle;
		internal int userDataDisposed;
		internal int messageLength;
		internal int categoryInstance;
		internal int handlerAvailable;
		internal int[] idHandle;
		internal PdfStandardRectangle containerHandle;
		internal int generatorSet;
		internal PdfStandardRectangle dataCache;

		internal TeltanexEventArgs(DiskSerializer descriptor, byte tileRow, byte tileColumn)
		{
			this.pageDescriptor = descriptor;
			pageIndex = descriptor.userDataDisposed.AttachEditor;
			row = tileRow;
			column = tileColumn;
			// Row and column are bytes, so each fits in 8 bits; page 3, row 1, column 2 gives
			// 196608+256+2=196866.
			key = (pageIndex << childAddress) + (tileRow << 8) + tileColumn;
		}

		internal DiskSerializer ListAssembly
		{
			get
			{
				return pageDescriptor;
			}
			set
			{
				pageDescriptor = value;
			}
		}

		internal int ExitIcon
		{
			get
			{
				return key;
			}
		}

		internal int CheckDevice
		{
			get
			{
				return pageIndex;
			}
		}

		internal int OrderMenuItem
		{
			get
			{
				return row;
			}
		}

		internal int EditTemplate
		{
			get
			{
				return column;
			}
		}

		internal void ReduceSymbol(int rotation)
		{
			double llx = containerHandle.LLX;
			double lly = containerHandle.LLY;
			double urx = containerHandle.URX;
			double ury = containerHandle.URY;

			// Each column step is 512/idHandle[2] of the container and each row step
			// 512/idHandle[3], clamped to the container. At 0 degrees rows run down from the top
			// edge. 90 and 270 put rows on the x axis, and 180 starts from the right edge. Any
			// other angle leaves the whole container.
			switch (rotation)
			{
				case 360:
				case 0:

					// e.g. idHandle[2]=1024, column 1, LLX 0, width 600: llx=300, urx=600.
					llx = containerHandle.LLX + ((double)(column * windowToken) / idHandle[2]) * containerHandle.Width;

					urx = llx + ((double)windowToken / idHandle[2]) * containerHandle.Width;

					if (urx > containerHandle.URX)
						urx = containerHandle.URX;

					ury = containerHandle.URY - ((double)(row * windowToken) / idHandle[3]) * containerHandle.Height;

					lly = ury - ((double)windowToken / idHandle[3]) * containerHandle.Height;

					if (lly < containerHandle.LLY)
						lly = containerHandle.LLY;

					break;

				case 90:
				case -270:

					llx = containerHandle.LLX + ((double)(row * windowToken) / idHandle[3]) * containerHandle.Width;

					urx = llx + ((double)windowToken / idHandle[3]) * containerHandle.Width;

					if (urx > containerHandle.URX)
						urx = containerHandle.URX;

					lly = containerHandle.LLY + ((double)(column * windowToken) / idHandle[2]) * containerHandle.Height;

					ury = lly + ((double)windowToken / idHandle[2]) * containerHandle.Height;

					if (ury > containerHandle.URY)
						ury = containerHandle.URY;

					break;

				case 180:
				case -180:

					urx = containerHandle.URX - ((double)(column * windowToken) / idHandle[2]) * containerHandle.Width;

					llx = urx - ((double)windowToken / idHandle[2]) * containerHandle.Width;

					if (llx < containerHandle.LLX)
						llx = containerHandle.LLX;

					lly = containerHandle.LLY + ((double)(row * windowToken) / idHandle[3]) * containerHandle.Height;

					ury = lly + ((double)windowToken / idHandle[3]) * containerHandle.Height;

					if (ury > containerHandle.URY)
						ury = containerHandle.URY;

					break;

				case 270:
				case -90:

					ury = containerHandle.URY - ((double)(column * windowToken) / idHandle[2]) * containerHandle.Height;

					lly = ury - ((double)windowToken / idHandle[2]) * containerHandle.Height;

					if (lly < containerHandle.LLY)
						lly = containerHandle.LLY;

					urx = containerHandle.URX - ((double)(row * windowToken) / idHandle[3]) * containerHandle.Width;

					llx = urx - ((double)windowToken / idHandle[3]) * containerHandle.Width;

					if (llx < containerHandle.LLX)
						llx = containerHandle.LLX;

					break;
			}

			dataCache = new PdfStandardRectangle(llx, lly, urx, ury);
		}

		public override string ToString()
		{
			return String.Format(EditorEventArgs.DisposePane(237), pageIndex, row, column);
		}
	}
}
