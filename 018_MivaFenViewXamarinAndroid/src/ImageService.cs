/*
 * Caches rendered page tiles as Android bitmaps and describes where each tile sits on its page. A
 * ToolbarCollection holds one tile's raw ARGB pixel array and builds a Bitmap from it on first
 * access. ImageService keeps these tiles in a dictionary keyed by the OutlineScope key. It stamps
 * each entry with DateTime ticks whenever the entry is stored or read, and evicts the oldest entry
 * once the count exceeds capacity. OutlineScope names a tile by page index, row and column, and
 * maps that grid cell to a rectangle in page coordinates for a given rotation.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;

using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// NavigateRegistry must be set before ExtractDisk is first read, because the bitmap is built
	/// from that array and its size comes from the containerCache bounds.
	/// </summary>
	internal class ToolbarCollection
	{
		private bool swapRedBlue;
		private Bitmap bitmap;
		internal OutlineScope containerCache;
		private int[] pixels;
		/// <summary>
		/// ImageService compares this value with the requested zoom, and treats a tile at any other
		/// zoom as stale.
		/// </summary>
		internal double outputList;

		internal ToolbarCollection(OutlineScope tile)
		{
			this.containerCache = tile;
		}

		internal Bitmap ExtractDisk
		{
			get
			{
				// The bitmap is built once and later reads return that same Bitmap. The pixel
				// array is then set to null, so assigning NavigateRegistry afterwards does not
				// change the image.
				if (bitmap == null)
				{
					var result = pixels;
					if (swapRedBlue)
					{
						result = new int[pixels.Length];
						for (int i = 0; i < pixels.Length; i++)
						{
							// Swaps bytes 0 and 2 and keeps bytes 1 and 3: 0xFF112233 becomes
							// 0xFF332211. The masks drop the sign bits that the arithmetic shift
							// would carry in.
							result[i] = (int) (pixels[i] & 0xff00ff00) | (pixels[i] >> 16 & 0xff) | (pixels[i] << 16 & 0xff0000);
						}
					}

					// width times height must equal the pixel count, or CreateBitmap cannot use
					// the array.
					var width = containerCache.parentValues - containerCache.pathEnabled;
					var height = containerCache.nextOptions - containerCache.lastName;
					bitmap = Bitmap.CreateBitmap(result, width, height, Bitmap.Config.Argb8888);

					pixels = null;
				}

				return bitmap;
			}
		}

		internal void EnableMenu(object[] args)
		{
			// Any non-null first argument turns the swap on, so args needs at least one element.
			this.swapRedBlue = args[0] != null;
		}

		internal void RebuildToolbar()
		{
			// The bitmap is disposed only if ExtractDisk has already built it.
			if (bitmap != null)
			{
				bitmap.Dispose();
			}
		}

		internal int[] NavigateRegistry
		{
			get
			{
				return pixels;
			}
			set
			{
				pixels = value;
			}
		}
	}

	internal class ImageService
	{
		/// <summary>
		/// Default is 32 tiles. Lowering this value evicts nothing until the next new entry is
		/// stored.
		/// </summary>
		private int capacity;
		private Dictionary<int, CacheEntry> entries;

		internal ImageService()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry>();
		}

		internal int NavigateMenuItem
		{
			get
			{
				return capacity;
			}
			set
			{
				capacity = value;
			}
		}

		/// <summary>
		/// An existing key gets its old image disposed and replaced, and its stamp refreshed, with
		/// no eviction. A new key is added first and then the count is checked. With capacity 0 the
		/// only entry, which is the new one, is evicted at once.
		/// </summary>
		internal void OrderMenuItem(ToolbarCollection image)
		{
			if (entries.ContainsKey(image.containerCache.AttachAspect))
			{
				var item = entries[image.containerCache.AttachAspect];

				item.image.RebuildToolbar();
				item.image = image;
				item.lastAccess = DateTime.Now.Ticks;
				return;
			}

			var newItem = new CacheEntry(image);
			newItem.lastAccess = DateTime.Now.Ticks;

			entries[image.containerCache.AttachAspect] = newItem;
			if (entries.Count > capacity)
			{
				// Starting at long.MaxValue makes the first entry the initial candidate. On a tie,
				// the entry enumerated first is the one removed.
				long time = long.MaxValue;
				int remove = 0;

				foreach (var item in entries)
				{
					if (item.Value.lastAccess < time)
					{
						time = item.Value.lastAccess;
						remove = item.Key;
					}
				}

				entries[remove].image.RebuildToolbar();
				entries.Remove(remove);
			}
		}

		/// <summary>
		/// A key that is present and at the same zoom, or any present key when ignoreZoom is set,
		/// is refreshed and returned. A present tile at another zoom is disposed and removed, and
		/// the caller gets null just as on a miss.
		/// </summary>
		internal ToolbarCollection QuoteSolution(int key, double zoom, bool ignoreZoom)
		{
			ToolbarCollection image = null;

			if (entries.ContainsKey(key))
			{
				var item = entries[key];
				if (item.image.outputList == zoom | ignoreZoom)
				{
					item.lastAccess = DateTime.Now.Ticks;
					image = item.image;
				}
				else
				{
					item.image.RebuildToolbar();
					entries.Remove(key);
				}
			}

			return image;
		}

		/// <summary>
		/// This drops the entry without disposing its image, unlike the other removal paths.
		/// </summary>
		internal void ExtractDisk(OutlineScope tile)
		{
			if (entries.ContainsKey(tile.AttachAspect))
			{
				var success = entries.Remove(tile.AttachAspect);
			}
		}

		internal void EnableMenu()
		{
			foreach (var item in entries)
			{
				item.Value.image.RebuildToolbar();
			}
			entries.Clear();
		}

		/// <summary>
		/// Keys are copied first because removing from a Dictionary while enumerating it throws.
		/// </summary>
		internal void RebuildToolbar(double zoom)
		{
			var keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				var item = entries[keys[i]];
				if (item.image.outputList != zoom)
				{
					item.image.RebuildToolbar();
					var result = entries.Remove(keys[i]);
				}
			}
		}

		#region Classes
		private class CacheEntry
		{
			internal ToolbarCollection image;
			internal long lastAccess;

			internal CacheEntry(ToolbarCollection image)
			{
				this.image = image;
			}
		}
		#endregion
	}

	/// <summary>
	/// The key is pageIndex shifted left by 16, plus row shifted left by 8, plus column. Page 2,
	/// row 3, column 5 gives 131072 + 768 + 5 = 131845. Row and column are bytes, so their parts
	/// never overlap.
	/// </summary>
	internal class OutlineScope
	{
		/// <summary>
		/// versionCache is the tile edge, in the same units as nextManager[2] and nextManager[3].
		/// rootContainer is the shift applied to the page index in the key.
		/// </summary>
		internal const int versionCache = 512;
		internal const int rootContainer = 16;

		private MenuItemTable pageArea;
		private int key;
		private int pageIndex;
		private int row;
		private int column;
		internal bool reasonHeader;
		internal int pathEnabled;
		internal int lastName;
		internal int parentValues;

		internal int nextOptions;
		internal int[] nextManager;
		internal PdfStandardRectangle messageCount;
		internal int lastGenerator;
		internal PdfStandardRectangle address;

		internal OutlineScope(MenuItemTable pageArea, byte row, byte column)
		{
			this.pageArea = pageArea;
			// The index is read once here, so the key does not follow later changes to the page's
			// QuoteSolution.
			pageIndex = pageArea.pathEnabled.QuoteSolution;
			this.row = row;
			this.column = column;
			key = (pageIndex << OutlineScope.rootContainer) + (row << 8) + column;
		}

		internal MenuItemTable SearchView
		{
			get
			{
				return pageArea;
			}
			set
			{
				pageArea = value;
			}
		}

		internal int AttachAspect
		{
			get
			{
				return key;
			}
		}

		internal int SplitTeltanex
		{
			get
			{
				return pageIndex;
			}
		}

		internal int PrintCommand
		{
			get
			{
				return row;
			}
		}

		internal int SortCommand
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Each row or column covers versionCache divided by the full rendered size of
		/// messageCount, clamped to its edges. For example, at rotation 0 with nextManager[2] =
		/// 1024 and Width 600, column 1 gives leftX = LLX + 300 and rightX = LLX + 600. Row 0 is at
		/// the top, at URY. At 90 or 270 degrees rows step along x and columns along y. Any
		/// rotation not listed leaves the whole messageCount rectangle.
		/// </summary>
		internal void EditFunction(int rotation)
		{
			double leftX = messageCount.LLX;
			double leftY = messageCount.LLY;
			double rightX = messageCount.URX;
			double rightY = messageCount.URY;

			switch (rotation)
			{
				case 90:
				case -270:
					leftX = messageCount.LLX + (double) (row * OutlineScope.versionCache) / nextManager[3] * messageCount.Width;
					rightX = leftX + ((double) OutlineScope.versionCache) / nextManager[3] * messageCount.Width;
					if (rightX > messageCount.URX)
					{
						rightX = messageCount.URX;
					}
					leftY = messageCount.LLY + (double) (column * OutlineScope.versionCache) / nextManager[2] * messageCount.Height;
					rightY = leftY + ((double) OutlineScope.versionCache) / nextManager[2] * messageCount.Height;
					if (rightY > messageCount.URY)
					{
						rightY = messageCount.URY;
					}
					break;
				case 180:
				case -180:
					rightX = messageCount.URX - (double) (column * OutlineScope.versionCache) / nextManager[2] * messageCount.Width;
					leftX = rightX - ((double) OutlineScope.versionCache) / nextManager[2] * messageCount.Width;
					if (leftX < messageCount.LLX)
					{
						leftX = messageCount.LLX;
					}
					leftY = messageCount.LLY + (double) (row * OutlineScope.versionCache) / nextManager[3] * messageCount.Height;
					rightY = leftY + ((double) OutlineScope.versionCache) / nextManager[3] * messageCount.Height;
					if (rightY > messageCount.URY)
					{
						rightY = messageCount.URY;
					}
					break;
				case 270:
				case -90:
					rightY = messageCount.URY - (double) (column * OutlineScope.versionCache) / nextManager[2] * messageCount.Height;
					leftY = rightY - ((double) OutlineScope.versionCache) / nextManager[2] * messageCount.Height;
					if (leftY < messageCount.LLY)
					{
						leftY = messageCount.LLY;
					}
					rightX = messageCount.URX - (double) (row * OutlineScope.versionCache) / nextManager[3] * messageCount.Width;
					leftX = rightX - ((double) OutlineScope.versionCache) / nextManager[3] * messageCount.Width;
					if (leftX < messageCount.LLX)
					{
						leftX = messageCount.LLX;
					}
					break;
				case 360:
				case 0:
					leftX = messageCount.LLX + (double) (column * OutlineScope.versionCache) / nextManager[2] * messageCount.Width;
					rightX = leftX + ((double) OutlineScope.versionCache) / nextManager[2] * messageCount.Width;
					if (rightX > messageCount.URX)
					{
						rightX = messageCount.URX;
					}
					rightY = messageCount.URY - (double) (row * OutlineScope.versionCache) / nextManager[3] * messageCount.Height;
					leftY = rightY - ((double) OutlineScope.versionCache) / nextManager[3] * messageCount.Height;
					if (leftY < messageCount.LLY)
					{
						leftY = messageCount.LLY;
					}
					break;
			}

			address = new PdfStandardRectangle(leftX, leftY, rightX, rightY);
		}

		public override string ToString()
		{
			// The format string comes from the string table at offset 276.
			return String.Format(NetworkOptions.OpenNode(276), pageIndex, row, column);
		}
	}
}
