/*
 * Runs one rendering pass on its own background thread and signals completion. DetachBitmap starts
 * the thread. Render calls the editor with the scale converted from 72-per-inch units to device
 * DPI, and records an exception as a rendering error so it does not escape the thread. It then
 * sends a parse-complete command to the context's renderer and sets the done event, after which
 * FormatStub holds any error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Exceptions;
using System.Windows;

namespace SeldaZo
{
	class ImageToken
	{
		private Thread thread;
		private DeploymentEditor editor;
		private IconContext context;
		private double scale;
		private Dictionary<string, string> options;
		private PdfRendererSettings settings;
		private ManualResetEventSlim doneEvent;
		private PdfRenderingError error;

		internal ImageToken(DeploymentEditor editor, IconContext context, double scale, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim doneEvent)
		{
			this.thread = new Thread(Render);
			this.thread.Name = VectorAttribute.SearchPackage(31723);
			this.thread.IsBackground = true;

			this.editor = editor;
			this.context = context;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.doneEvent = doneEvent;
		}

		internal PdfRenderingError FormatStub
		{
			get
			{
				return this.error;
			}
		}

		private void Render()
		{
			try
			{
				// Scale 1 at 150 DPI gives 150/72, about 2.08 device pixels per unit.
				editor.PublishCommand(context.ChangeAddin, context, scale * settings.DpiX / 72.0, scale * settings.DpiY / 72.0, settings, options);
			}
			catch (PdfException ex)
			{
				error = new PdfRenderingError(editor.ReduceControl, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				error = new PdfRenderingError(editor.ReduceControl, PdfRenderingErrorType.UnhandledException, ex.Message);
			}
			// Reached after success or a caught exception, so waiters on doneEvent are released in
			// both cases.
			ViewAttribute rcmd = new ViewAttribute(PdfRenderCommand.ParseComplete, null, 999);
			
				this.context.ChangeAddin.BatchBuildActivator(rcmd, this.settings);
			
			this.doneEvent.Set();
		}

		internal void DetachBitmap()
		{
			this.thread.Start();
		}
	}
}
