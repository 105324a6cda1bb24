/*
 * Converts one PDF page into a render list and hands the loader back through a synchronization
 * context. The _callBack handler, posted by Load, reads List and Canceled on that context, and
 * Cancel can stop a conversion in progress.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android {

	internal class CommandLoader {
		private PdfPage _page;
		private SynchronizationContext _syncContext;
		private PdfPageRenderer _renderer;
		private volatile bool _canceled;
		private PdfRenderList _list;

		internal SendOrPostCallback _callBack;

		internal CommandLoader(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory) {
			_page = page;
			_syncContext = syncContext;
			_renderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
				_renderer.GraphicRenderer = rendererFactory.CreateRenderer();
		}

		internal PdfPage Page { get { return _page; } }

		internal bool Canceled { get { return _canceled; } }

		internal PdfRenderList List { get { return _list; } }

		internal void Load(object state) {

			if (!_canceled) {
				try {
					_list = _renderer.ConvertPageToRenderList();
				}
				catch (Exception) {
				}
			}
			// Posted even when canceled or when conversion threw; List then keeps its earlier
			// value, which is null on a first run.
			_syncContext.Post(_callBack, this);
		}

		internal void Cancel() {
			_canceled = true;
			_renderer.StopPageToRenderListConversion();
		}	
	}
}
