/*
 * Carries one tile-rendering request from the UI thread to the render thread. It holds the target
 * partition and tiles, the pixel bounds and scales, the buffer to render into, the cancellation
 * object and render list, and the synchronization context that results are posted back to.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal class PaneLoader
	{
		private PartitionType partition;

		private SynchronizationContext context;

		private List<DockingPaneSettings> tiles;

		private uint sequence;

		/// <summary>
		/// Holds left, top, right and bottom of the region to render. Width and height are taken as
		/// differences.
		/// </summary>
		private int[] bounds;

		private TextFileContext cancellation;

		private PdfRenderList renderList;

		private int[] buffer;

		private int index;

		private bool processed;

		private double scaleX;

		private double scaleY;

		internal PartitionType EditRegistry
		{
			get
			{
				return partition;
			}
		}

		internal SynchronizationContext FormatRegistry
		{
			get
			{
				return context;
			}
		}

		internal List<DockingPaneSettings> EnablePath
		{
			get
			{
				return tiles;
			}
		}

		internal uint CloseActivity
		{
			get
			{
				return sequence;
			}
			set
			{
				sequence = value;
			}
		}

		internal int[] NavigateActivity
		{
			get
			{
				return bounds;
			}
		}

		internal TextFileContext PrintDeployment
		{
			get
			{
				return cancellation;
			}
			set
			{
				cancellation = value;
			}
		}

		internal PdfRenderList ToggleSelection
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

		internal int[] BatchBuildServer
		{
			get
			{
				return buffer;
			}
		}

		internal int JoinConfig
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		internal bool ProcessNetwork
		{
			get
			{
				return processed;
			}
			set
			{
				processed = value;
			}
		}

		internal double ResolveMemory => scaleX;

		internal double ExtractPath => scaleY;

		internal PaneLoader(SynchronizationContext context, PartitionType partition, List<DockingPaneSettings> tiles, int[] bounds, double scaleX, double scaleY, TextFileContext cancellation, PdfRenderList renderList, int[] buffer)
		{
			this.context = context;
			this.partition = partition;
			this.tiles = tiles;
			this.bounds = bounds;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.cancellation = cancellation;
			this.renderList = renderList;
			this.buffer = buffer;
		}

		internal void OpenWindow()
		{
			// Clears the tile list shared with whoever passed it in, since only the reference is
			// stored.
			tiles.Clear();
		}
	}
}
