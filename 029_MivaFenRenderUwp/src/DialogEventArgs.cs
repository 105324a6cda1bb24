/*
 * Runs one parse and render call on a background thread and signals completion through a shared
 * ManualResetEventSlim. RemoveImage starts the thread, AddProcess does the work, and ExtractDrive
 * exposes any error recorded. Read ExtractDrive only after the event is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class DialogEventArgs
	{
		private Thread TextureFile;
		private WindowSet dlg;
		private TeltanexEventArgs ParseCommand;
		private double VisibilityGroup;
		private Dictionary<string, string> UsageViewType;
		private PdfRendererSettings childFilter;
		private ManualResetEventSlim windowInstance;
		private PdfRenderingError activeName;

		internal DialogEventArgs(WindowSet lockInstance, TeltanexEventArgs firstCancel, double childSession, PdfRendererSettings versionList, Dictionary<string, string> parentColor, ManualResetEventSlim childFilter)
		{
			this.TextureFile = new Thread(new ThreadStart(AddProcess));
			this.TextureFile.Name = "Parser";
			// A background thread does not keep the process alive on exit.
			this.TextureFile.IsBackground = true;
			this.dlg = lockInstance;
			this.ParseCommand = firstCancel;
			this.VisibilityGroup = childSession;
			this.childFilter = versionList;
			this.UsageViewType = parentColor;
			this.windowInstance = childFilter;
		}

		internal PdfRenderingError ExtractDrive
		{
			get
			{
				return this.activeName;
			}
		}

		private void AddProcess()
		{
			try
			{
				// Scale factors convert 72-units-per-inch space to device dpi. VisibilityGroup 1.5
				// with DpiX 96 gives 2.0.
				this.dlg.BuildDockingPane(ParseCommand.SortCommand, ParseCommand, VisibilityGroup * (double)childFilter.DpiX / 72.0, VisibilityGroup * (double)childFilter.DpiY / 72.0, childFilter, UsageViewType);
			}
			catch (PdfException ex)
			{
				// Failures are stored as the result instead of escaping the thread.
				activeName = new PdfRenderingError(dlg.SelectFile, PdfRenderingErrorType.GenericError, ((Exception)(object)ex).Message);
			}
			catch (Exception ex2)
			{
				activeName = new PdfRenderingError(dlg.SelectFile, PdfRenderingErrorType.UnhandledException, ex2.Message);
			}
			// The completion command and the event are also issued after a caught error, so
			// waiters are released.
			PathService path = new PathService(PdfRenderCommand.ParseComplete, null, 999);
			this.ParseCommand.SortCommand.QuoteBookmark(path, this.childFilter);
			this.windowInstance.Set();
		}

		internal void RemoveImage()
		{
			// Thread.Start throws if called a second time, so this works once per instance.
			this.TextureFile.Start();
		}
	}
}
