/*
 * Drives tile rendering. A request first checks the DialogProvider cache. On a miss or a stale
 * zoom, it builds a FileManager with an empty pixel buffer, wraps it in a QueueContext and queues
 * RenderTile on the thread pool. Each finished render is posted back through the view's
 * SynchronizationContext to CI_RenderTileCompleted, which caches or discards the result and
 * notifies the view. When the last pending render completes, cached blocks at other zooms are
 * pruned.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PaneSite
	{
		private PdfCoreView _pdfView;
		private DialogProvider _imageBlockCacheManager;
		/// <summary>
		/// Holds one pending render per block identifier. Entries leave only in
		/// CI_RenderTileCompleted or when replaced for a new zoom.
		/// </summary>
		private Dictionary<int, QueueContext> _pendingDrawingActions;
		private IGraphicRendererFactory _graphicRendererFactory;
		internal PaneSite(PdfCoreView pdfViewer)
		{	
			_pdfView = pdfViewer;
			_imageBlockCacheManager = new DialogProvider();
			_pendingDrawingActions = new Dictionary<int, QueueContext>();
		}

		internal DialogProvider DialogProvider
		{
			get { return _imageBlockCacheManager; }
		}
		internal IGraphicRendererFactory GraphicRendererFactory
		{
			get { return _graphicRendererFactory; }
			set { _graphicRendererFactory = value; }
		}

		/// <summary>
		/// Cancels pending renders for blocks absent from the given set. They stay in the
		/// dictionary until their completion is posted.
		/// </summary>
		internal void RemovePendingPaneDrawingActions(Dictionary<int, ViewType> blocks)
		{
			foreach (KeyValuePair<int, QueueContext> kvp in _pendingDrawingActions)
			{
				if (!blocks.ContainsKey(kvp.Key))
				{
					kvp.Value.CancelCI_RenderTile();
				}
			}
		}

		internal FileManager GetBlockImage(ViewType imageBlock, double renderIdentifier)
		{
			return GetBlockImage(imageBlock, renderIdentifier, true, true);
		}

		internal FileManager GetBlockImage(ViewType imageBlock, double renderIdentifier, bool createDrawingAction, bool highResolution)
		{
			FileManager imageBlockManager = _imageBlockCacheManager.GetBlockFromCache(imageBlock.BlockIdentifier, renderIdentifier, highResolution);
			if (createDrawingAction)
			{
				// A render is scheduled on a miss or when the cached image was drawn at another
				// zoom. With highResolution, the stale image is still returned for display
				// meanwhile. A null render list schedules nothing.
				if ((imageBlockManager == null || imageBlockManager.renderIdentifier != _pdfView.SelectMethod))
				{
					PdfRenderList renderList = _pdfView.Document.NavigateBitmap(_pdfView, imageBlock.FunctionBlockOption.visualPage.Page);
					if (renderList != null)
					{
						CreatePendingActionForImageBlockImageCreation(imageBlock, renderList);
					}
				}
			}

			return imageBlockManager;
		}

		internal void CreatePendingActionForImageBlockImageCreation(ViewType imageBlock, PdfRenderList renderList)
		{
			double pageZoom = _pdfView.SelectMethod;

			FileManager imageBlockManager = _imageBlockCacheManager.GetBlockFromCache(imageBlock.BlockIdentifier, pageZoom, true);

			if (imageBlockManager == null || imageBlockManager.renderIdentifier != pageZoom)
			{
				// A pending render at another zoom is cancelled and replaced. One at the current
				// zoom is left running.
				if (_pendingDrawingActions.ContainsKey(imageBlock.BlockIdentifier))
				{
					QueueContext drawingAction = _pendingDrawingActions[imageBlock.BlockIdentifier];
					if (drawingAction.DrawingActionData.renderIdentifier != pageZoom)
					{
						drawingAction.CancelCI_RenderTile();
						bool success = _pendingDrawingActions.Remove(imageBlock.BlockIdentifier);
					}
				}

				if (!_pendingDrawingActions.ContainsKey(imageBlock.BlockIdentifier))
				{
					object[] stateData = new object[] { _graphicRendererFactory };
					imageBlockManager = new FileManager(imageBlock); 
					imageBlockManager.Pixels = new Int32[(imageBlock.blockLineSizeLastPixel - imageBlock.blockLineSizeFirstPixel) * (imageBlock.blockColumnSizeLastPixel - imageBlock.blockColumnSizeFirstPixel)];
					imageBlockManager.renderIdentifier = pageZoom;
					imageBlockManager.HandleParameters(stateData);

					// Scale is zoom times DPI over 72, and QueueContext divides that by 100: zoom
					// 100 at 144 DPI gives 200 and a tile scale of 2.
					QueueContext drawingAction = new QueueContext(imageBlockManager, (pageZoom * _pdfView.Dpi) / 72, _pdfView.ViewControl, _pdfView.CleanPane);
					if (_graphicRendererFactory != null)
					{
						drawingAction.GraphicsRenderer = _graphicRendererFactory.CreateRenderer();
					}

					_pendingDrawingActions[imageBlock.BlockIdentifier] = drawingAction;

					// The handler is attached before the work item is queued, so the posted
					// completion always reaches it.
					drawingAction.PostCallback += new SendOrPostCallback(CI_RenderTileCompleted);

					bool added = ThreadPool.QueueUserWorkItem(new WaitCallback(drawingAction.RenderTile), renderList);
				}
			}
		}
		private void CI_RenderTileCompleted(object state)
		{
			QueueContext drawingAction = (QueueContext)state;

			drawingAction.PostCallback -= new SendOrPostCallback(CI_RenderTileCompleted);
			int blockIdentifier = drawingAction.DrawingActionData.blockInfo.BlockIdentifier;
			QueueContext currentAction;
			// The entry is removed only if it still maps to this action, so a replacement queued
			// for the same block is kept.
			bool removed = _pendingDrawingActions.TryGetValue(blockIdentifier, out currentAction) && ReferenceEquals(currentAction, drawingAction) && _pendingDrawingActions.Remove(blockIdentifier);

			if (!drawingAction.CancelRendering)
			{
				_imageBlockCacheManager.AddImageBlockForCacheManagement(drawingAction.DrawingActionData);
				_pdfView.ToggleAspect(drawingAction.DrawingActionData);
			}
			else
			{
				drawingAction.DrawingActionData.DisposeImage();
			}

			drawingAction.DrawingActionData = null;
			// Once nothing is pending, the view is notified and cached blocks at other zooms are
			// disposed.
			if (_pendingDrawingActions.Count == 0)
			{
				_pdfView.QuoteWindow();
				_imageBlockCacheManager.ClearOtherLowResolutionBlocks(_pdfView.SelectMethod);
			}
		}
		/// <summary>
		/// Only cancels. Entries are removed when each cancelled render posts its completion.
		/// </summary>
		internal void UpdateVectorDrawingVectorLayer(int blockPower)
		{
			foreach (KeyValuePair<int, QueueContext> kvp in _pendingDrawingActions)
			{
				if (kvp.Value.DrawingActionData.blockInfo.BlockPower == blockPower)
				{
					kvp.Value.CancelCI_RenderTile();
				}
			}
		}

		internal void UpdateLowResolutionImageFunction()
		{
			foreach (QueueContext drawingAction in _pendingDrawingActions.Values)
			{
				drawingAction.CancelCI_RenderTile();
			}
		}
		internal void ClearCachedLayer(ViewType imageBlock)
		{
			_imageBlockCacheManager.RemoveBlockFromCache(imageBlock);
		}
		internal void ClearCachedLayer()
		{
			_imageBlockCacheManager.ClearCache();
		}
	}
}
