/*
 * Parses a page on a named background thread by calling ConnectImage on the reader. It then queues
 * a ParseComplete node to the source's CheckStream, which stops the render workers, and sets
 * doneEvent. A parse failure is kept as a PdfRenderingError instead of escaping the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class ImageProvider
	{
		private readonly Thread thread;

		private readonly ToolboxOptions reader;

		private readonly FileOptions source;

		private readonly double scale;

		private readonly Dictionary<string, string> properties;

		private readonly PdfRendererSettings settings;

		private readonly ManualResetEventSlim doneEvent;

		private PdfRenderingError error;

		internal PdfRenderingError ToggleGroup
		{
			get
			{
				return error;
			}
		}

		internal ImageProvider(ToolboxOptions reader, FileOptions source, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim doneEvent)
		{
			thread = new Thread(Run);
			thread.Name = GroupDictionary.PrintGroup(28932);
			thread.IsBackground = true;
			this.reader = reader;
			this.source = source;
			this.scale = scale;
			this.settings = settings;
			this.properties = properties;
			this.doneEvent = doneEvent;
		}

		private void Run()
		{
			try
			{
				// Converts the scale to pixels per point, at 72 points per inch: scale 1.5 at 96
				// DPI gives 2.0.
				reader.ConnectImage(source.CheckStream, source, scale * (double)settings.DpiX / 72.0, scale * (double)settings.DpiY / 72.0, settings, properties);
			}
			catch (PdfException ex)
			{
				error = new PdfRenderingError(reader.GenerateVector, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex2)
			{
				error = new PdfRenderingError(reader.GenerateVector, PdfRenderingErrorType.UnhandledException, ex2.Message);
			}
			// Sent after an error too. CommandResolver stops on ParseComplete before it calls
			// RegisterAspect, so the null pool is not used there.
			ResourceInvoker resourceInvoker = new ResourceInvoker(PdfRenderCommand.ParseComplete, null, 999);
			source.CheckStream.LoadActivity(resourceInvoker, settings);
			doneEvent.Set();
		}

		internal void AttachPage()
		{
			thread.Start();
		}
	}
}
