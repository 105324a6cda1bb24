/*
 * Runs one parse on a background thread started by UpdatePlugin. The thread calls TestResource
 * with scales taken from the DPI over 72. It turns any exception into a PdfRenderingError, exposed
 * through ReplaceWindow. Whatever the outcome, it then sends a ParseComplete node to the owner's
 * renderer and sets workerHandle. ReplaceWindow is therefore final once that handle is set.
 */
using System;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal class EmulatorAttribute
	{
		private Thread tworker;
		private TemplateList instance;
		private FormLayout owner;
		private double pageScale;
		private Dictionary<string, string> parameters;
		private PdfRendererSettings parameter;
		private ManualResetEventSlim workerHandle;
		private PdfRenderingError erd;

		internal EmulatorAttribute (TemplateList instance, FormLayout owner, double pageScale, PdfRendererSettings parameter, Dictionary<string, string> parameters, ManualResetEventSlim workerHandle)
		{
			tworker = new Thread (LoadSelection);
			tworker.Name = "PdfFileRenderer";
			tworker.IsBackground = true;
			this.instance = instance;
			this.owner = owner;
			this.pageScale = pageScale;
			this.parameter = parameter;
			this.parameters = parameters;
			this.workerHandle = workerHandle;
		}

		internal PdfRenderingError ReplaceWindow {
			get {
				return (erd);
			}
		}

		private void LoadSelection ()
		{
			PaneDesigner pool;

			try {
				// PDF units are 1/72 inch, so pageScale 1 at 144 DPI gives a scale of 2.0.
				instance.TestResource (owner.ConnectComponent, owner, pageScale * parameter.DpiX / 72.0d, pageScale * parameter.DpiY / 72.0d, parameter, parameters);
			} catch (PdfException re) {
				erd = new PdfRenderingError (instance.JoinConfig, PdfRenderingErrorType.GenericError, re.Message);
			} catch (Exception ex) {
				erd = new PdfRenderingError (instance.JoinConfig, PdfRenderingErrorType.UnhandledException, ex.Message);
			}

			// Sent after either outcome, so downstream processing always learns that parsing
			// ended, even after an error.
			pool = new PaneDesigner (PdfRenderCommand.ParseComplete, null, 999);
			owner.ConnectComponent.ProcessWindow (pool, parameter);
			workerHandle.Set ();
		}

		internal void UpdatePlugin ()
		{
			tworker.Start ();
		}
	}
}
