/*
 * Bundles the inputs and mutable status of one tile job: the synchronization context to report
 * through, the MenuItemToken tile list, an int buffer, the render data, the render list, page
 * identifiers and two double values fixed at construction. Afterwards only the requestId, progress
 * and canceled fields can change, through plain setters with no locking of their own.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal class AssistantHelper
	{
		/// <summary>
		/// References are stored as given, so the caller's list and arrays stay shared with this
		/// object and later changes on either side show on both.
		/// </summary>
		internal AssistantHelper(SynchronizationContext context, List<MenuItemToken> tiles, int[] tileBuffer, double horizontalValue, double verticalValue, ViewAttribute renderData, PdfRenderList renderList, int[] pageIds)
		{
			this.context = context;
			this.tiles = tiles;
			this.tileBuffer = tileBuffer;
			this.horizontalValue = horizontalValue;
			this.verticalValue = verticalValue;
			this.renderData = renderData;
			this.renderList = renderList;
			this.pageIds = pageIds;
		}
		private SynchronizationContext context;
		internal SynchronizationContext SplitView
		{
			get
			{
				return this.context;
			}
		}
		private List<MenuItemToken> tiles;
		internal List<MenuItemToken> GenerateView
		{
			get
			{
				return this.tiles;
			}
		}
		/// <summary>
		/// Starts at zero and changes only through ListPath.
		/// </summary>
		private uint requestId;
		internal uint ListPath
		{
			get
			{
				return this.requestId;
			}
			set
			{
				this.requestId = value;
			}
		}
		private int[] tileBuffer;
		internal int[] InsertMenuItem
		{
			get
			{
				return this.tileBuffer;
			}
		}
		private ViewAttribute renderData;
		internal ViewAttribute ConnectFile
		{
			get
			{
				return this.renderData;
			}
		}
		private PdfRenderList renderList;
		internal PdfRenderList DisconnectAspect
		{
			get
			{
				return this.renderList;
			}
		}
		private int[] pageIds;
		internal int[] AttachQueue
		{
			get
			{
				return this.pageIds;
			}
		}
		private int progress;
		internal int EditAssistant
		{
			get
			{
				return this.progress;
			}
			set
			{
				this.progress = value;
			}
		}
		private bool canceled;
		internal bool RegisterPackage
		{
			get
			{
				return this.canceled;
			}
			set
			{
				this.canceled = value;
			}
		}
		private double horizontalValue;
		internal double NavigateIcon
		{
			get
			{
				return this.horizontalValue;
			}
		}
		private double verticalValue;
		internal double RemoveDevice
		{
			get
			{
				return this.verticalValue;
			}
		}
	}
}
