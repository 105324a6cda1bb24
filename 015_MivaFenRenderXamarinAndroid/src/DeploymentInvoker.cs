/*
 * Renders one page on its own background thread and reports completion through a shared event.
 * SplitMenu starts the thread. The thread renders, records a failure if one occurs, pushes a
 * ParseComplete command through the page's IncreaseDialog, and only then sets the event. After
 * that, BuildAspect holds the error, or null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DeploymentInvoker
	{
		private Thread workerThread;
		private TeltanexDictionary renderer;
		private FormStream page;
		private double zoom;
		private Dictionary<string, string> options;
		private PdfRendererSettings settings;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError renderingError;
		internal DeploymentInvoker(TeltanexDictionary renderer, FormStream page, double zoom, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
		{
			workerThread = new Thread(RenderPage);
			workerThread.Name = OutlineStack.UpdateCondition(30754);
			// A background thread does not keep the process alive if rendering is still running at
			// exit.
			workerThread.IsBackground = true;
			this.renderer = renderer;
			this.page = page;
			this.zoom = zoom;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}
		internal PdfRenderingError BuildAspect {
			get { return renderingError; }
		}
		private void RenderPage()
		{
			try {
				// Scale factors are DPI over 72, so zoom 1 at DpiX 144 gives 2.
				renderer.CleanPackage(page.IncreaseDialog, page, zoom * settings.DpiX / 72d, zoom * settings.DpiY / 72d, settings, options);
			} catch (PdfException w) {
				renderingError = new PdfRenderingError(renderer.ClearPlugin, PdfRenderingErrorType.GenericError, w.Message);
			}
			catch (Exception e) {
				renderingError = new PdfRenderingError(renderer.ClearPlugin, PdfRenderingErrorType.UnhandledException, e.Message);
			}
			// This is sent after success and after a caught failure alike, so the consumer sees
			// the end of the command stream either way.
			PackageSerializer t = new PackageSerializer(PdfRenderCommand.ParseComplete, null, 999);
			page.IncreaseDialog.UnregisterMethod(t, settings);
			// renderingError is assigned before the event is set, so a caller that waits on the
			// event and then reads BuildAspect sees the outcome.
			completedEvent.Set();
		}
		internal void SplitMenu()
		{
			// Thread.Start can be called only once; a second call throws ThreadStateException.
			workerThread.Start();
		}
	}
}
