/*
 * Converts one PDF page into a render list on a worker thread, then posts renderComplteted with
 * this instance to the captured synchronization context. stopProcessing may be called from another
 * thread to skip or halt the conversion.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Markup;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using System.Threading;

namespace MivaFen.View.Wpf {
	internal class PackageOptions {
		internal PackageOptions(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory graphicRendererFactory) {
			this.page = page;
			this.context = syncContext;
			this.pageRenderer = new PdfPageRenderer(page);
			if (graphicRendererFactory != null) {
				this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
			}
		}

		internal PdfPage Page {
			get {
				return this.page;
			}
		}

		internal bool IsCancelled {
			get {
				return this.cancelling;
			}
		}

		internal PdfRenderList RenderList {
			get {
				return this.renderList;
			}
		}

		internal void Convert(object state) {
			DateTime now = DateTime.Now;
			// A cancelled or failed conversion still reaches the Post below, leaving RenderList as
			// it was, which is null on a first run.
			if (!this.cancelling) {
				try {
					PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
					pdfRendererSettings.IsViewerContext = true;
					this.renderList = this.pageRenderer.ConvertPageToRenderList();
				} catch (Exception) {
				}
			}
			TimeSpan timeSpan = DateTime.Now.Subtract(now);
			this.context.Post(this.renderComplteted, this);
		}

		internal void stopProcessing() {
			// The flag is set first so that a Convert that has not started yet skips the work.
			this.cancelling = true;
			this.pageRenderer.StopPageToRenderListConversion();
		}

		private PdfPage page;

		private SynchronizationContext context;

		private PdfPageRenderer pageRenderer;

		private volatile bool cancelling;

		private PdfRenderList renderList;

		internal SendOrPostCallback renderComplteted;
	}
}
