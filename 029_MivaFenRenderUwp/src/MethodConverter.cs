/*
 * Runs page parsing on its own background thread and reports the outcome. DisableToolbox starts
 * the thread. Parse feeds render commands to the context's target and records any exception as a
 * PdfRenderingError. It then always sends a ParseComplete node and sets the completion event, so
 * LoadRegistry should be read only after that event is signaled.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;

using MivaFen;
using MivaFen.Core;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	class MethodConverter
	{
		#region private variables

		private Thread parserThread;
		private ActivatorSettings parser;
		private PackageAttribute context;
		private Double zoom;
		private Dictionary<String, String> options;
		private PdfRendererSettings settings;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error; //exception whether occurred (even in worker threads)

		#endregion

		#region public methods / variables

		internal MethodConverter(ActivatorSettings parser, PackageAttribute context, Double zoom, PdfRendererSettings settings, Dictionary<String, String> options, ManualResetEventSlim completedEvent)
		{
			this.parserThread = new Thread(Parse);
			this.parserThread.Name = "Parser";
			this.parserThread.IsBackground = true;

			this.parser = parser;
			this.context = context;
			this.zoom = zoom;
			this.settings = settings;
			this.options = options;

			this.completedEvent = completedEvent;
		}

		internal PdfRenderingError LoadRegistry
		{
			get { return error; }
		}

		#endregion // public methods / variables

		#region private methods

		private void Parse() //method for parser thread
		{
			try
			{
				// The scale factors turn zoom and DPI into pixels per PDF unit of 1/72 inch. For
				// example, zoom 1.5 at 96 DPI gives 1.5 * 96 / 72 = 2.
				parser.HideControl(context.DisconnectConnection, context, zoom * settings.DpiX / 72, zoom * settings.DpiY / 72, settings, options);
			}
			catch (MivaFen.Core.Exceptions.PdfException pdfEx)
			{
				error = new PdfRenderingError(parser.BatchBuildComponent, PdfRenderingErrorType.GenericError, pdfEx.Message);
			}
			catch (Exception ex)
			{
				error = new PdfRenderingError(parser.BatchBuildComponent, PdfRenderingErrorType.UnhandledException, ex.Message); //caught unhandled ex.
			}

			// Sent even after a failure. StoreSet observers leave their loops only on
			// ParseComplete, so when the target is a BitmapFactory, skipping this node would keep
			// their threads looping.
			BuilderSite done = new BuilderSite(PdfRenderCommand.ParseComplete, null, 999);
			context.DisconnectConnection.JoinTextFile(done, settings); //let observer know commands are done

			completedEvent.Set(); //notify that thread completed work
		}

		#endregion // private methods

		#region internal methods

		internal void DisableToolbox()
		{
			parserThread.Start();
		}

		#endregion // internal methods
	}
}
