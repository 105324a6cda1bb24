/*
 * Keeps a viewport rectangle and an array of page dictionaries (slots), and provides the hit tests
 * and cleanup that work on them. Join and DisposeContext act as left and top, and ClearQueue and
 * BatchBuildStream as width and height, in OrderPlugin, CloseQueue and the instance ReduceProcess.
 * DeleteCommand builds the slot array, and FindOptions picks the slot that SplitMethod reads; this
 * base builds and uses only slot 0. Most virtual members here are empty hooks or fixed defaults.
 * Dispose and the finalizer both route through CloseMethod, which disposes the stored pages at
 * most once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MivaFen.Graphics;

namespace MivaFen.View.Win;

internal class DeploymentAttribute : global::System.IDisposable
{
	/// <summary>
	/// DeleteCommand runs last, so the slot array exists before any member reads it. In a derived
	/// class, an override runs before that class's own constructor body.
	/// </summary>
	internal DeploymentAttribute()
	{
		this.messageLength = 0;
		this.rootVariable = false;
		this.captionCache = new ControlContext();
		this.nextLog = true;
		this.DeleteCommand();
	}

	internal bool LoadOutline
	{
		get
		{
			return rootVariable;
		}
	}

	internal int ConnectMethod
	{
		get
		{
			return lockEnabled;
		}
	}

	internal bool ExitTeltanex
	{
		get
		{
			return nextLog;
		}
		set
		{
			nextLog = value;
		}
	}

	internal PdfDocumentView ToggleMenuItem
	{
		get
		{
			return childGenerator;
		}
		set
		{
			childGenerator = value;
		}
	}

	internal ControlContext ConnectCondition
	{
		get
		{
			return captionCache;
		}
	}

	/// <summary>
	/// True when no page in the active slot has DisposeQueue set; an empty slot also yields true.
	/// </summary>
	internal bool SplitMethod
	{
		get
		{
			bool flag = true;
			int num = FindOptions();
			using (Dictionary<long, PageOptions>.Enumerator enumerator = this.variableCount[num].GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, PageOptions> current = enumerator.Current;
					flag = flag && !current.Value.DisposeQueue;
				}
			}
			return flag;
		}
	}

	internal int Join
	{
		get
		{
			return firstFont;
		}
		set
		{
			firstFont = value;
		}
	}

	internal int DisposeContext
	{
		get
		{
			return logCollection;
		}
		set
		{
			logCollection = value;
		}
	}

	internal int ClearQueue
	{
		get
		{
			return lineDisposed;
		}
		set
		{
			lineDisposed = value;
		}
	}

	internal int BatchBuildStream
	{
		get
		{
			return lastTimer;
		}
		set
		{
			lastTimer = value;
		}
	}

	internal int RebuildGroup
	{
		get
		{
			return generator;
		}
	}

	internal int ExitStore
	{
		get
		{
			return rootContainer;
		}
	}

	internal virtual PdfStandardRectangle DisposeQueue
	{
		get
		{
			return null;
		}
	}

	internal virtual int FormatImage
	{
		get
		{
			return 0;
		}
	}

	internal int PrintWindow
	{
		get
		{
			return messageLength;
		}
		set
		{
			messageLength = value;
		}
	}

	internal virtual int TestLine
	{
		get
		{
			return 1;
		}
	}

	/// <summary>
	/// Overlap test for two rectangles. The left and top checks use strict &lt;, so edges that only
	/// touch still count: left=0,width=10 against otherLeft=10 gives 10&lt;10 false, and the result
	/// is true. The right and bottom sides exclude touching edges instead: top=10 against
	/// otherTop=0,otherHeight=10 gives 10&gt;=10, and the result is false.
	/// </summary>
	internal static bool ReduceProcess(int left, int top, int width, int height, int otherLeft, int otherTop, int otherWidth, int otherHeight)
	{
		return !(left + width < otherLeft || top + height < otherTop || top >= otherTop + otherHeight || !(left < otherLeft + otherWidth));
	}

	/// <summary>
	/// Tests whether the viewport rectangle overlaps an area of the given size placed at the
	/// origin.
	/// </summary>
	internal virtual bool ReduceProcess(int width, int height)
	{
		return DeploymentAttribute.ReduceProcess(firstFont, logCollection, lineDisposed, lastTimer, 0, 0, width, height);
	}

	internal virtual void ReduceDisk(System.Drawing.Graphics graphics)
	{
	}

	internal virtual void CopyDatabase(IEnumerable<PageOptions> pages, bool flag, int index, object state)
	{
	}

	/// <summary>
	/// Marks every page in the list with DisposeQueue and then hands the list to ReplaceControl,
	/// which is a no-op in this base.
	/// </summary>
	internal void CloneDialog(List<PageOptions> pages, int index)
	{
		int num = 0;
		while (num < pages.Count)
		{
			pages[num].DisposeQueue = true;
			num++;
		}
		ReplaceControl(pages, false, index);
	}

	/// <summary>
	/// Builds one empty slot, which matches FindOptions returning 0.
	/// </summary>
	protected virtual void DeleteCommand()
	{
		variableCount = new Dictionary<long, PageOptions>[1];
		variableCount[0] = new Dictionary<long, PageOptions>();
	}

	internal virtual int FindOptions()
	{
		return 0;
	}

	internal virtual void ProcessBuilder(int index, double value)
	{
	}

	internal virtual void FindControl(int x, int y, int width, int height)
	{
	}

	/// <summary>
	/// Needs ToggleMenuItem to be set first, because each page in the slot is passed through it.
	/// The slot is then cleared, and captionCache is told about the index.
	/// </summary>
	internal virtual void GenerateView(int index)
	{
		using (Dictionary<long, PageOptions>.Enumerator enumerator = this.variableCount[index].GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<long, PageOptions> current = enumerator.Current;
				childGenerator.AllocateProject.HideTreeNode.DisconnectSolution(current.Value);
			}
		}
		this.variableCount[index].Clear();
		captionCache.SaveNetwork(index);
	}

	/// <summary>
	/// Shifts the page's rectangle by the viewport's left and top, then tests it against a
	/// width×height area at the origin.
	/// </summary>
	internal virtual bool CloseQueue(PageOptions page, int width, int height)
	{
		return DeploymentAttribute.ReduceProcess(page.SplitPartition + firstFont, page.UpdateVector + logCollection, page.ViewDeployment, page.BatchBuildAspect, 0, 0, width, height);
	}

	/// <summary>
	/// Half-open test: a point on the left or top edge is inside, and one on the right or bottom
	/// edge is not. With left=5 and width=10, x=14 is inside and x=15 is not.
	/// </summary>
	internal virtual bool OrderPlugin(int x, int y)
	{
		if (x >= firstFont && x < firstFont + lineDisposed)
		{
			if (y >= logCollection)
			{
				return y < logCollection + lastTimer;
			}
		}
		return false;
	}

	protected virtual void ReplaceControl(IEnumerable<PageOptions> pages, bool flag, int index)
	{
	}

	/// <summary>
	/// nodeDisposed guards against a second pass. Every slot's pages are disposed, and then the
	/// slot is emptied.
	/// </summary>
	protected virtual void CloseMethod(bool disposing)
	{
		if (!this.nodeDisposed)
		{
			Dictionary<long, PageOptions>[] array = variableCount;
			foreach (Dictionary<long, PageOptions> dictionary in array)
			{
				using (Dictionary<long, PageOptions>.Enumerator enumerator = dictionary.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.Value.Dispose();
					}
				}
				dictionary.Clear();
			}
			this.nodeDisposed = true;
		}
	}

	~DeploymentAttribute()
	{
		this.CloseMethod(false);
	}

	public void Dispose()
	{
		this.CloseMethod(true);
		GC.SuppressFinalize(this);
	}

	protected bool nodeDisposed;

	protected bool rootVariable;

	protected int lockEnabled;

	protected bool nextLog;

	protected PdfDocumentView childGenerator;

	/// <summary>
	/// One dictionary per slot, each mapping a long key to a page.
	/// </summary>
	protected Dictionary<long, PageOptions>[] variableCount;

	protected ControlContext captionCache;

	protected int firstFont;

	protected int logCollection;

	protected int lineDisposed;

	protected int lastTimer;

	protected int generator;

	protected int rootContainer;

	protected int messageLength;
}
