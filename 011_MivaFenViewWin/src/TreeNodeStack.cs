/*
 * Carries one render request to the render thread: the posting SynchronizationContext, layout,
 * pages, viewport, scales, pixel buffer, state and render list. ActionType reads it on that thread
 * and clears ListFile and ResolveConfig after rendering. The page list and arrays are stored by
 * reference, not copied.
 */
using MivaFen.Rendering;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Win
{
	internal class TreeNodeStack
	{
		private readonly FileType fileType;
		private readonly LineTable layout;
		private readonly SynchronizationContext syncContext;
		private readonly List<ProjectContext> pages;
		private uint requestId;
		private readonly int[] viewport;
		private ProjectSerializer state;
		private PdfRenderList renderList;
		private int[] buffer;
		private int counter;
		private bool flag;
		private readonly double scaleX;
		private readonly double scaleY;

		internal TreeNodeStack(SynchronizationContext syncContext, LineTable layout, List<ProjectContext> pages, int[] viewport, double scaleX, double scaleY, ProjectSerializer state, PdfRenderList renderList, int[] buffer)
		{
			this.syncContext = syncContext;
			this.layout = layout;
			this.pages = pages;
			this.viewport = viewport;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.state = state;
			this.renderList = renderList;
			this.buffer = buffer;
			// Reads the layout's ConnectClient, so it must be set before a request is built.
			this.fileType = (FileType)layout.ConnectClient.Logger;
		}

		internal FileType DisconnectView
		{
			get
			{
				return fileType;
			}
		}

		internal LineTable DisconnectClient
		{
			get
			{
				return layout;
			}
		}

		internal SynchronizationContext ExtractConfig
		{
			get
			{
				return syncContext;
			}
		}

		internal List<ProjectContext> NavigateMemory
		{
			get
			{
				return pages;
			}
		}

		internal uint IncreaseControl
		{
			get
			{
				return requestId;
			}
			set
			{
				requestId = value;
			}
		}

		/// <summary>
		/// Laid out as [left, top, right, bottom], so width is [2] minus [0].
		/// </summary>
		internal int[] OrderOptions
		{
			get
			{
				return viewport;
			}
		}

		internal ProjectSerializer ListFile
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		internal PdfRenderList ResolveConfig
		{
			get
			{
				return renderList;
			}
			set
			{
				renderList = value;
			}
		}

		internal int[] FormatDisk
		{
			get
			{
				return buffer;
			}
		}

		internal int ListClient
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

		internal bool ResolveTeltanex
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

		internal double CleanDialog
		{
			get
			{
				return scaleX;
			}
		}

		internal double ProcessDockingPane
		{
			get
			{
				return scaleY;
			}
		}

		/// <summary>
		/// Clears the caller's list itself, so every holder of that list sees it empty.
		/// </summary>
		internal void DeleteMenu()
		{
			pages.Clear();
		}
	}
}
