/*
 * Runs one page render on a background thread. PublishPlugin starts the thread. The thread calls
 * renderSource.EditProcess and turns any exception into a rendering error. It then always posts a
 * ParseComplete message to the context's sink and sets completedEvent. Callers should wait on the
 * event before reading FreeWindow, which is written by the render thread.
 */
#region References

using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Mono
{
    internal class ReferenceTable
	{
		#region Fields

		private Thread renderThread;
		private PaneType renderSource;
		private ConfigFactory renderContext;
		private double scale;
		private System.Collections.Generic.Dictionary<string, string> options;
		private PdfRendererSettings settings;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError renderingError;

        #endregion

		#region Constructors

		internal ReferenceTable(PaneType renderSource, ConfigFactory renderContext, double scale, PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> options, ManualResetEventSlim completedEvent)
		{
			this.renderThread = new Thread(EditReference);
			this.renderThread.Name = PathEditor.TestAddin(28879);
			// As a background thread it does not keep the process running.
			this.renderThread.IsBackground = true;
			this.renderSource = renderSource;
			this.renderContext = renderContext;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}

        #endregion

		#region Properties

		/// <summary>
		/// Null unless rendering threw; it is set on the render thread.
		/// </summary>
		internal PdfRenderingError FreeWindow
		{
			get
			{
				return renderingError;
			}
		}

        #endregion

		#region Methods

		private void EditReference()
		{
			try
			{
				// Scale × DPI / 72 turns points into pixels; for example scale 1 at 144 DPI gives
				// 2.0 on each axis.
				renderSource.EditProcess(renderContext.RegisterNode, renderContext, (scale * settings.DpiX / 72.0), (scale * settings.DpiY / 72.0), settings, options);
			}
			catch (PdfException e)
			{
				renderingError = new PdfRenderingError(renderSource.DisableLine, PdfRenderingErrorType.GenericError, e.Message);
			}
			catch (System.Exception e)
			{
				renderingError = new PdfRenderingError(renderSource.DisableLine, PdfRenderingErrorType.UnhandledException, e.Message);
			}

			// Runs after success or failure, so the sink always gets ParseComplete and waiters are
			// released.
			XmlFileOptions notifyPageSinkMessage = new XmlFileOptions(PdfRenderCommand.ParseComplete, null, 999);
			renderContext.RegisterNode.OrderPane(notifyPageSinkMessage, settings);
			completedEvent.Set();
		}

		internal void PublishPlugin()
		{
			renderThread.Start();
		}

		#endregion
	}
}
