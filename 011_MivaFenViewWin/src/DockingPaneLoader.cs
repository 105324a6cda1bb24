/*
 * Bundles what a page-rendering job needs: a SynchronizationContext, the pages, two index arrays,
 * two scale-like doubles, the configuration and a render list. Constructor arguments map directly
 * to read-only properties. A token, a counter and a flag stay writable so the job's state can be
 * updated as it proceeds. No logic runs here; consumers read the fields.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Win;

/// <summary>
/// Carries the inputs of one page rendering request. CheckContext, TestDeployment and RemoveTeltanex
/// are the only members that can change after construction.
/// </summary>
internal class DockingPaneLoader
{
	/// <summary>
	/// Stores the references as given, so the page list and both arrays stay shared with the
	/// caller.
	/// </summary>
	internal DockingPaneLoader(global::System.Threading.SynchronizationContext threadPool, List<PageOptions> pageQueue, int[] lastFlag, double deviceIndex, double profilerHash, ConfigOptions cacheBuilder, global::MivaFen.Rendering.PdfRenderList requestMaker, int[] setSize)
	{
		context = threadPool;
		pages = pageQueue;
		firstIndices = lastFlag;
		firstFactor = deviceIndex;
		secondFactor = profilerHash;
		config = cacheBuilder;
		renderList = requestMaker;
		secondIndices = setSize;
	}

	/// <summary>
	/// Context that was captured for posting results back to its originating thread.
	/// </summary>
	internal global::System.Threading.SynchronizationContext ReplaceStub
	{
		get
		{
			return context;
		}
	}

	internal List<PageOptions> NavigateToolbox
	{
		get
		{
			return pages;
		}
	}

	/// <summary>
	/// Token writable after construction; CheckContext exposes it.
	/// </summary>
	internal uint CheckContext
	{
		get
		{
			return token;
		}
		set
		{
			token = value;
		}
	}

	internal int[] RemoveComponent
	{
		get
		{
			return firstIndices;
		}
	}

	internal ConfigOptions FindDirectory
	{
		get
		{
			return config;
		}
	}

	internal global::MivaFen.Rendering.PdfRenderList ConnectActivator
	{
		get
		{
			return renderList;
		}
	}

	internal int[] SavePage
	{
		get
		{
			return secondIndices;
		}
	}

	/// <summary>
	/// Counter updated during processing; TestDeployment exposes it.
	/// </summary>
	internal int TestDeployment
	{
		get
		{
			return counter;
		}
		set
		{
			counter = value;
		}
	}

	internal bool RemoveTeltanex
	{
		get
		{
			return flag;
		}
		set
		{
			flag = value;
		}
	}

	internal double DetachCondition
	{
		get
		{
			return firstFactor;
		}
	}

	internal double UnregisterEditor
	{
		get
		{
			return secondFactor;
		}
	}

	private global::System.Threading.SynchronizationContext context;

	private List<PageOptions> pages;

	private uint token;

	private int[] firstIndices;

	private ConfigOptions config;

	private global::MivaFen.Rendering.PdfRenderList renderList;

	private int[] secondIndices;

	private int counter;

	private bool flag;

	private double firstFactor;

	private double secondFactor;
}
