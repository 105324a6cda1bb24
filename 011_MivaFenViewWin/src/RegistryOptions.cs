/*
 * Base class for a page layout region with a position (OpenView, CopyForm), a size
 * (ToggleResource, ViewAssistant) and an array of tile dictionaries keyed by long. Several virtual
 * members are empty or return fixed values for subclasses to override. The base supplies overlap
 * and hit tests, hands cached tiles back to the tile manager's cache, and disposes every cached
 * tile once.
 */
using System.Collections.Generic;
using System.Drawing;
using MivaFen.Graphics;

namespace MivaFen.View.Win;

internal class RegistryOptions : System.IDisposable
{
	protected bool nextWrapper;

	protected bool lockList;

	protected int optionsHandle;

	protected bool wrapperDisposed;

	protected XmlFileLayout currentAddress;

	protected Dictionary<long, ConditionProvider>[] keywordsCache;

	protected AssemblyProvider filterHeader;

	protected int previousGenerator;

	protected int filterToken;

	protected int wrapperID;

	protected int cancelID;

	protected int urlToken;

	protected int messageID;

	protected int propStore;

	internal bool CloneOutline => lockList;

	internal int Delete => optionsHandle;

	internal bool RemoveSymbol
	{
		get
		{
			return wrapperDisposed;
		}
		set
		{
			wrapperDisposed = value;
		}
	}

	internal XmlFileLayout UnregisterClient
	{
		get
		{
			return currentAddress;
		}
		set
		{
			currentAddress = value;
		}
	}

	internal AssemblyProvider ReplaceDockingPane => filterHeader;

	/// <summary>
	/// True only when no tile in the dictionary at index RebuildDomain() has DeleteRegistry set; an
	/// empty dictionary gives true, and one stale tile makes the whole result false.
	/// </summary>
	internal bool HideAspect
	{
		get
		{
			bool allCurrent = true;
			int index = RebuildDomain();
			foreach (KeyValuePair<long, ConditionProvider> item in keywordsCache[index])
			{
				bool current;
				if (allCurrent)
				{
					current = !item.Value.DeleteRegistry;
				}
				else
				{
					current = false;
				}
				allCurrent = current;
			}
			return allCurrent;
		}
	}

	internal int OpenView
	{
		get
		{
			return previousGenerator;
		}
		set
		{
			previousGenerator = value;
		}
	}

	internal int CopyForm
	{
		get
		{
			return filterToken;
		}
		set
		{
			filterToken = value;
		}
	}

	internal int ToggleResource
	{
		get
		{
			return wrapperID;
		}
		set
		{
			wrapperID = value;
		}
	}

	internal int ViewAssistant
	{
		get
		{
			return cancelID;
		}
		set
		{
			cancelID = value;
		}
	}

	internal int EditDirectory => urlToken;

	internal int PrintProcess => messageID;

	internal virtual PdfStandardRectangle ResolveClient => null;

	internal virtual int RemoveLine => 0;

	internal int OrderMethod
	{
		get
		{
			return propStore;
		}
		set
		{
			propStore = value;
		}
	}

	internal virtual int DeleteRegistry => 1;

	internal RegistryOptions()
	{
		propStore = 0;
		lockList = false;
		filterHeader = new AssemblyProvider();
		wrapperDisposed = true;
		// JoinWindow is virtual, so a subclass override runs here, before that subclass's own
		// constructor body.
		JoinWindow();
	}

	/// <summary>
	/// Rejects a rectangle that ends left of or above the area, or that starts at or below its
	/// bottom. It accepts one that starts left of the area's right edge. Example: x=90, width=20
	/// against an area spanning 0 to 100 gives true. Touching edges count, so x+width equal to
	/// areaX still overlaps.
	/// </summary>
	internal static bool SplitActivator(int x, int y, int width, int height, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		if (x + width < areaX || y + height < areaY || y >= areaY + areaHeight)
		{
			return false;
		}
		if (x < areaX + areaWidth)
		{
			return true;
		}
		return false;
	}

	internal virtual bool SplitActivator(int areaWidth, int areaHeight)
	{
		return SplitActivator(previousGenerator, filterToken, wrapperID, cancelID, 0, 0, areaWidth, areaHeight);
	}

	internal virtual void DetachAssistant(System.Drawing.Graphics graphics)
	{
	}

	internal virtual void RebuildDrive(IEnumerable<ConditionProvider> tiles, bool redraw, int pageIndex, object state)
	{
	}

	/// <summary>
	/// Marks every tile as stale before passing the list to DisposeDirectory with redraw false.
	/// </summary>
	internal void JoinServer(List<ConditionProvider> tiles, int pageIndex)
	{
		for (int i = 0; i < tiles.Count; i++)
		{
			tiles[i].DeleteRegistry = true;
		}
		DisposeDirectory(tiles, false, pageIndex);
	}

	protected virtual void JoinWindow()
	{
		keywordsCache = new Dictionary<long, ConditionProvider>[1];
		keywordsCache[0] = new Dictionary<long, ConditionProvider>();
	}

	internal virtual int RebuildDomain()
	{
		return 0;
	}

	internal virtual void DeleteProcess(int pageIndex, double zoom)
	{
	}

	internal virtual void DisposeSolution(int left, int top, int width, int height)
	{
	}

	/// <summary>
	/// Hands every tile in the slot to the tile manager's cache, which may evict older tiles, then
	/// empties the slot and tells filterHeader about the index.
	/// </summary>
	internal virtual void AllocateEditor(int index)
	{
		foreach (KeyValuePair<long, ConditionProvider> item in keywordsCache[index])
		{
			((StubQueue)currentAddress.TileManager).DeploySelection.GenerateConfig(item.Value);
		}
		keywordsCache[index].Clear();
		filterHeader.EditResource(index);
	}

	/// <summary>
	/// The tile's offsets are relative to the region, so the region origin is added before the test
	/// against an area that starts at zero.
	/// </summary>
	internal virtual bool RebuildView(ConditionProvider tile, int areaWidth, int areaHeight)
	{
		return SplitActivator(tile.CleanToolbox + previousGenerator, tile.SplitNode + filterToken, tile.ResolveClient, tile.RemoveLine, 0, 0, areaWidth, areaHeight);
	}

	/// <summary>
	/// Left and top edges are inclusive, right and bottom exclusive: a region at x=10 with width 5
	/// accepts x from 10 to 14.
	/// </summary>
	internal virtual bool DetachImage(int x, int y)
	{
		if (x >= previousGenerator && x < previousGenerator + wrapperID && y >= filterToken)
		{
			return y < filterToken + cancelID;
		}
		return false;
	}

	protected virtual void DisposeDirectory(IEnumerable<ConditionProvider> tiles, bool redraw, int pageIndex)
	{
	}

	protected virtual void DisposeDrive(bool disposing)
	{
		// The nextWrapper flag makes disposal run once, whether it is reached from Dispose or from
		// the finalizer.
		if (this.nextWrapper)
		{
			return;
		}
		Dictionary<long, ConditionProvider>[] array = keywordsCache;
		foreach (Dictionary<long, ConditionProvider> dictionary in array)
		{
			Dictionary<long, ConditionProvider>.Enumerator enumerator = dictionary.GetEnumerator();
			while (enumerator.MoveNext())
			{
				enumerator.Current.Value.Dispose();
			}
			dictionary.Clear();
		}
		this.nextWrapper = true;
	}

	~RegistryOptions()
	{
		DisposeDrive(disposing: false);
	}

	public void Dispose()
	{
		DisposeDrive(disposing: true);
		System.GC.SuppressFinalize(this);
	}
}
