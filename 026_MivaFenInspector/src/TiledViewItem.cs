/*
 * Keeps a rectangular item's bounds, an array of tile dictionaries (one per slot, keyed by long)
 * and a RequestedTiles object, and tests rectangles for overlap and containment. The constructor
 * allocates the slot array through the virtual CreateTileSlots. Paint, RepaintTiles, SetZoom,
 * UpdateTiles and ChangeDomain are empty hooks for derived types. ClearSlot hands each tile of one
 * slot back to the View's tile cache before emptying it, so View must be set first. Dispose
 * instead disposes the tiles of every slot directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MivaFen.Inspector;

internal class TiledViewItem : IDisposable
{
	protected bool disposed;

	protected bool currentName;

	protected int zoom;

	protected bool childAddress;

	protected DiskScope view;

	/// <summary>
	/// Only slots that CreateTileSlots filled hold a dictionary, and the base version fills a
	/// single index.
	/// </summary>
	protected Dictionary<long, ViewTile>[] tileSlots;

	/// <summary>
	/// Created in the constructor and told which slot was emptied each time ClearSlot runs.
	/// </summary>
	protected RequestedTiles dataHeader;

	/// <summary>
	/// The item's bounds; tile positions are relative to x and y, as IsTileInView shows.
	/// </summary>
	protected int x;

	protected int y;

	protected int width;

	protected int height;

	protected int imageOriginX;

	protected int imageOriginY;

	protected int version;

	internal bool FindPartition => currentName;

	internal int Zoom => zoom;

	internal bool QuoteToolbox
	{
		get
		{
			return childAddress;
		}
		set
		{
			childAddress = value;
		}
	}

	internal DiskScope View
	{
		get
		{
			return view;
		}
		set
		{
			view = value;
		}
	}

	internal RequestedTiles SaveStub => dataHeader;

	internal bool AttachConnection
	{
		get
		{
			bool result = PaneManagerContextEditor.SaveLine(7840) != 0;
			// CurrentSlot picks the layer. Its slot must have been allocated by CreateTileSlots, or
			// indexing yields null and GetEnumerator throws.
			int index = CurrentSlot();
			using Dictionary<long, ViewTile>.Enumerator enumerator = tileSlots[index].GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<long, ViewTile> current = enumerator.Current;
				// Folds over every tile in the current slot: while result is true it becomes a
				// comparison of the tile's CloneMenuItem with a constant, and otherwise it is
				// reset to a constant.
				result = result ? (current.Value.CloneMenuItem ? 1 : 0) == PaneManagerContextEditor.SaveLine(7844) : PaneManagerContextEditor.SaveLine(7848) != 0;
			}
			return result;
		}
	}

	internal int X
	{
		get
		{
			return x;
		}
		set
		{
			x = value;
		}
	}

	internal int Y
	{
		get
		{
			return y;
		}
		set
		{
			y = value;
		}
	}

	internal int Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	internal int Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	internal int ImageOriginX => imageOriginX;

	internal int ImageOriginY => imageOriginY;

	internal virtual ResourceTree BuildBitmap => null;

	internal virtual int CloneMenuItem => PaneManagerContextEditor.SaveLine(7852);

	internal int Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	internal virtual int ClearResource => PaneManagerContextEditor.SaveLine(7856);

	internal TiledViewItem()
	{
		version = PaneManagerContextEditor.SaveLine(7944);
		currentName = PaneManagerContextEditor.SaveLine(7948) != 0;
		dataHeader = new RequestedTiles();
		childAddress = PaneManagerContextEditor.SaveLine(7952) != 0;
		// CreateTileSlots is virtual and runs here, so a derived override executes before the derived
		// constructor body and must not rely on fields that constructor sets.
		CreateTileSlots();
	}

	/// <summary>
	/// The first four arguments are one rectangle (left, top, width, height) and the last four
	/// another. The right, bottom and top edges are tested together, and only when all three pass
	/// is the left test compared with a constant. For example, a 5x5 tile at 10,10 against a 20x20
	/// rectangle at 0,0 gives 15&gt;=0, 15&gt;=0, 10&lt;20, and then 10&lt;20.
	/// </summary>
	internal static bool Intersects(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable, int messageCollection, int activeManager, int addressAvailable)
	{
		bool result = ((lineAvailable + activeMessage >= childVariable && managerInitialized + lastPropStore >= messageCollection && managerInitialized < messageCollection + addressAvailable) ? (((lineAvailable < childVariable + activeManager ? 1 : 0) == PaneManagerContextEditor.SaveLine(7860)) ? 1 : 0) : PaneManagerContextEditor.SaveLine(7864)) != 0;
		return (result ? 1 : 0) == PaneManagerContextEditor.SaveLine(7868);
	}

	internal virtual bool IsInView(int lineAvailable, int managerInitialized)
	{
		// Tests this scope's bounds (X, Y, Width, Height)
		// against a rectangle whose size is the two arguments.
		return Intersects(x, y, width, height, PaneManagerContextEditor.SaveLine(7872), PaneManagerContextEditor.SaveLine(7876), lineAvailable, managerInitialized);
	}

	internal virtual void Paint(System.Drawing.Graphics graphics)
	{
	}

	internal virtual void RepaintTiles(IEnumerable<ViewTile> lineAvailable, bool managerInitialized, int activeMessage)
	{
	}

	internal void SelectMenu(List<ViewTile> lineAvailable, int managerInitialized)
	{
		// Sets CloneMenuItem on the tiles, stepping by a constant stride, before the ChangeDomain
		// hook receives the same list.
		for (int i = PaneManagerContextEditor.SaveLine(7880); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(7888))
		{
			lineAvailable[i].CloneMenuItem = PaneManagerContextEditor.SaveLine(7884) != 0;
		}
		ChangeDomain(lineAvailable, PaneManagerContextEditor.SaveLine(7892) != 0, managerInitialized);
	}

	protected virtual void CreateTileSlots()
	{
		tileSlots = new Dictionary<long, ViewTile>[PaneManagerContextEditor.SaveLine(7896)];
		tileSlots[PaneManagerContextEditor.SaveLine(7900)] = new Dictionary<long, ViewTile>();
	}

	internal virtual int CurrentSlot()
	{
		return PaneManagerContextEditor.SaveLine(7904);
	}

	internal virtual void SetZoom(int zoom, double scale)
	{
	}

	internal virtual void UpdateTiles(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
	{
	}

	internal virtual void ClearSlot(int slot)
	{
		// Tiles are handed back to the cache before Clear drops the slot's references to them. A
		// null View makes this throw.
		using (Dictionary<long, ViewTile>.Enumerator enumerator = tileSlots[slot].GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<long, ViewTile> current = enumerator.Current;
				view.TileManager.Cache.Return(current.Value);
			}
		}
		tileSlots[slot].Clear();
		dataHeader.AttachDrive(slot);
	}

	internal virtual bool IsTileInView(ViewTile lineAvailable, int managerInitialized, int activeMessage)
	{
		// Adding the item's x and y moves the tile into the same space as the view rectangle,
		// whose size is the last two arguments.
		return Intersects(lineAvailable.X + x, lineAvailable.Y + y, lineAvailable.Width, lineAvailable.Height, PaneManagerContextEditor.SaveLine(7908), PaneManagerContextEditor.SaveLine(7912), managerInitialized, activeMessage);
	}

	internal virtual bool Contains(int pointX, int pointY)
	{
		// The left and top edges are inclusive and the right and bottom exclusive. With x=10 and
		// width=5, pointX 15 fails the test.
		return ((pointX >= x && pointX < x + width && pointY >= y) ? ((pointY < y + height) ? 1 : 0) : PaneManagerContextEditor.SaveLine(7916)) != 0;
	}

	protected virtual void ChangeDomain(IEnumerable<ViewTile> lineAvailable, bool managerInitialized, int activeMessage)
	{
	}

	protected virtual void Dispose(bool disposing)
	{
		// disposed guards against running twice, so Dispose followed by the finalizer, or a
		// repeated Dispose, disposes the cached items only once.
		if ((disposed ? 1 : 0) == PaneManagerContextEditor.SaveLine(7920))
		{
			// Walks every slot, so the tiles in every slot are disposed and not just those of the
			// current one.
			Dictionary<long, ViewTile>[] array = tileSlots;
			for (int i = PaneManagerContextEditor.SaveLine(7924); i < array.Length; i += PaneManagerContextEditor.SaveLine(7928))
			{
				Dictionary<long, ViewTile> dictionary = array[i];
				using (Dictionary<long, ViewTile>.Enumerator enumerator = dictionary.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.Value.Dispose();
					}
				}
				dictionary.Clear();
			}
			disposed = PaneManagerContextEditor.SaveLine(7932) != 0;
		}
	}

	~TiledViewItem()
	{
		Dispose(PaneManagerContextEditor.SaveLine(7936) != 0);
	}

	public void Dispose()
	{
		Dispose(PaneManagerContextEditor.SaveLine(7940) != 0);
		// The finalizer is suppressed because the cleanup above has already run.
		GC.SuppressFinalize(this);
	}
}
