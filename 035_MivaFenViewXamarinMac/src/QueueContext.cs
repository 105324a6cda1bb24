using System;
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class QueueContext
	{
		private Dictionary<object, object> customData;
		private Dictionary<object, object> state;
		private PdfTileRenderer _pdfPageTileRenderer;
		private double _blockSize;
		internal volatile bool CancelRendering;
		private SynchronizationContext _synchronizationContext;
		private FileManager _drawingActionData;
		internal SendOrPostCallback PostCallback;
		private IGraphicRenderer _graphicSRenderer;
		private PdfRenderList _renderList;
		private PdfRendererSettings _rendererSettings;
		internal QueueContext(FileManager info, double zoom, SynchronizationContext synchronizationContext, Dictionary<object, object> state)
		{
			_blockSize = zoom / 100;
			_drawingActionData = info;
			_synchronizationContext = synchronizationContext;
			this.state = state;
			customData = new Dictionary<object, object>();
			_rendererSettings = new PdfRendererSettings();
		}
		internal FileManager DrawingActionData
		{
			get { return _drawingActionData; }
			set { _drawingActionData = value; }
		}
		internal IGraphicRenderer GraphicsRenderer
		{
			get { return _graphicSRenderer; }
			set { _graphicSRenderer = value; }
		}
		internal PdfRenderList RenderList
		{
			get { return _renderList; }
			set { _renderList = value; }
		}

		internal PdfRendererSettings RendererSettings
		{
			get { return _rendererSettings; }
			set { _rendererSettings = value; }
		}

		internal void CancelCI_RenderTile()
		{
			CancelRendering = true;
			if (_pdfPageTileRenderer != null)
			{
				_pdfPageTileRenderer.CancelRendering();
			}
		}
		internal void RenderTile(object state)
		{
			PdfRenderList renderList = (PdfRenderList)state;
			ViewType block = _drawingActionData.blockInfo;

			#if DIAGNOSE_PERFORMANCE
				DateTime time = DateTime.Now;
			#endif

			_pdfPageTileRenderer = new PdfTileRenderer(0, 1);
			_pdfPageTileRenderer.GraphicRenderer = _graphicSRenderer;

			try
			{
				_rendererSettings.BackgroundColor = unchecked((int)0xffffffff);

				_pdfPageTileRenderer.RenderTile(_drawingActionData.blockInfo.BlockIdentifier, _drawingActionData.Pixels,
				new MivaFen.Rendering.Core.BoundingBox(block.blockSizeInPixelsArray[0], block.blockSizeInPixelsArray[1], block.blockSizeInPixelsArray[0] + block.blockSizeInPixelsArray[2], block.blockSizeInPixelsArray[1] + block.blockSizeInPixelsArray[3]),
				block.pageBox, block.pageRotation, block.blockLineSizeFirstPixel, block.blockColumnSizeFirstPixel,
				block.blockLineSizeLastPixel - block.blockLineSizeFirstPixel, block.blockColumnSizeLastPixel - block.blockColumnSizeFirstPixel,
				_blockSize, _blockSize, renderList, _rendererSettings);
			}
			catch
			{

			}

			#if DIAGNOSE_PERFORMANCE
						System.Diagnostics.Debug.WriteLine(DateTime.Now.Subtract(time).ToString());
			#endif


			_synchronizationContext.Post(PostCallback, this);
		}

		internal void Renderblock(object state)
		{
			RenderTile(this._renderList);
		}
	}
}
