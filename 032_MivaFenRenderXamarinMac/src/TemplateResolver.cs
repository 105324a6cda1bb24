/*
 * Renders one job on its own background thread. ProcessMemory starts the thread, which calls the
 * service's GenerateComponent and records any exception as a rendering error. It then sends a
 * ParseComplete node to the job's tree node and finally signals the shared event. Callers wait on
 * that event before reading OpenVector, which stays null when rendering raised nothing.
 */
using System;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using Collections = System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TemplateResolver
	{
		private Thread thread;

		private ClientService service;

		private AspectType job;

		private double zoom;

		private Collections.Dictionary<string, string> properties;

		private PdfRendererSettings settings;

		ManualResetEventSlim resetEvent;


		private PdfRenderingError error;


		internal TemplateResolver(ClientService service, AspectType job, double zoom, PdfRendererSettings renderingSettings, Collections.Dictionary<string, string> properties, ManualResetEventSlim resetEvent)
		{
			this.thread = new System.Threading.Thread(new ThreadStart(AllocateToolbox));
			this.thread.Name = DomainSettings.ListControl(30754);
			// A background thread does not keep the process alive if the application exits
			// mid-render.
			this.thread.IsBackground = true;

			this.service = service;
			this.job = job;
			this.zoom = zoom;
			this.settings = renderingSettings;
			this.properties = properties;
			this.resetEvent = resetEvent;
		}


		internal PdfRenderingError OpenVector
		{
			get
			{
				return error;
			}
		}


		private void AllocateToolbox()
		{

			try
			{


				// Scale is zoom times DPI over 72, so zoom 1.5 at 96 DPI gives 2.0 on that axis.
				this.service.GenerateComponent(this.job.ToggleTreeNode, this.job, this.zoom * settings.DpiX / 72.0, this.zoom * settings.DpiY / 72.0, settings, properties);
			}
			catch (PdfException exception)
			{
				// Library exceptions become GenericError and anything else becomes
				// UnhandledException. Either way execution falls through, so the ParseComplete
				// node is still sent and the event still set.
				error = new PdfRenderingError(service.RemoveOutline, PdfRenderingErrorType.GenericError, exception.Message);
			}
			catch (Exception exception)
			{
				error = new PdfRenderingError(service.RemoveOutline, PdfRenderingErrorType.UnhandledException, exception.Message);
			}

			GroupAttribute renderNode = new GroupAttribute(PdfRenderCommand.ParseComplete, null, 999);
			this.job.ToggleTreeNode.DisableMethod(renderNode, settings);


			resetEvent.Set();
		}

		internal void ProcessMemory()
		{
			this.thread.Start();
		}
	}


}
