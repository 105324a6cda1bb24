/*
 * Runs a page parse on a background thread. PdfException and other exceptions are caught and
 * stored in error, which is exposed through DisableToolbar, instead of propagating. Whether or not
 * the parse succeeds, a ParseComplete node is then queued and the completion event is set. This
 * lets consumers and waiters finish even after a failure. NavigatePlugin starts the thread.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class TeltanexList
	{
		private Thread thread;
		private File parser;
		private RegistryQueue queue;
		private double skipPageCount;
		private Dictionary<string, string> button;
		private PdfRendererSettings skipLine;
		private ManualResetEventSlim ss_string;
		private PdfRenderingError error;

		internal TeltanexList(File parser, RegistryQueue queue, double skipPageCount, PdfRendererSettings skipLine,
			Dictionary<string, string> button, ManualResetEventSlim renderComplete)
		{
			thread = new Thread(RenderFunc);
			thread.Name = OutlineManager.ReduceCondition(28932);
			thread.IsBackground = true;
			this.parser = parser;
			this.queue = queue;
			this.skipPageCount = skipPageCount;
			this.skipLine = skipLine;
			this.button = button;
			ss_string = renderComplete;
		}

		internal PdfRenderingError DisableToolbar => error;

		private void RenderFunc()
		{
			try
			{
				// The scale is zoom times DPI over 72 points per inch. For example, zoom 1 at 144
				// DPI gives 2.
				parser.RebuildOutline(queue.ViewEditor, queue, skipPageCount * skipLine.DpiX / 72d, skipPageCount * skipLine.DpiY / 72d, skipLine, button);
			}
			catch (PdfException exc)
			{
				error = new PdfRenderingError(parser.EditOutline, PdfRenderingErrorType.GenericError, exc.Message);
			}
			catch (System.Exception ex)
			{
				error = new PdfRenderingError(parser.EditOutline, PdfRenderingErrorType.UnhandledException, ex.Message);
			}


			// The completion node has a count of 999 and no pool, so it is never returned for
			// reuse here.
			var completeNode = new PathToken(PdfRenderCommand.ParseComplete, null, 999);

			queue.ViewEditor.RebuildView(completeNode, skipLine);
			// The event is set only after the completion node has been queued.
			ss_string.Set();
		}

		internal void NavigatePlugin()
		{
			// A Thread can be started only once, so a second call throws.
			thread.Start();
		}
	}
}
