/*
 * Runs one rendering call on a background thread and reports how it ended. The constructor only
 * prepares the thread, and SortCondition starts it. SavePane makes the call, stores any failure
 * for LoadVector, sends a completion node and then signals the supplied event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class AddinDictionary
	{
		private Thread outputToken;
		private ServerContext idInstance;
		private BookmarkContext valuesEnabled;
		private double rootUrl;
		private Dictionary<string, string> firstPath;
		private PdfRendererSettings variableCount;
		private ManualResetEventSlim idSet;
		private PdfRenderingError captionID;

		internal AddinDictionary(ServerContext outputToken, BookmarkContext idInstance, double valuesEnabled, Rendering.PdfRendererSettings rootUrl,
			Dictionary<string, string> firstPath, ManualResetEventSlim variableCount)
		{
			// As with any Thread, this one can be started only once, so SortCondition must not be
			// called twice.
			this.outputToken = new Thread(SavePane);
			this.outputToken.Name = "background thread";
			this.outputToken.IsBackground = true;
			this.idInstance = outputToken;
			this.valuesEnabled = idInstance;
			this.rootUrl = valuesEnabled;
			this.variableCount = rootUrl;
			this.firstPath = firstPath;
			this.idSet = variableCount;
		}

		internal PdfRenderingError LoadVector
		{
			get { return captionID; }
		}

		void SavePane()
		{
			try
			{
				// The scale is converted from points to pixels on each axis: a scale of 1.5 at 144
				// DPI gives 1.5 * 144 / 72 = 3.
				idInstance.DeployMemory(valuesEnabled.DetachSolution,
					valuesEnabled, rootUrl * variableCount.DpiX / 72, rootUrl * variableCount.DpiY / 72, variableCount, firstPath);
			}
			catch (PdfException e)
			{
				this.captionID = new PdfRenderingError(idInstance.JoinDialog, PdfRenderingErrorType.GenericError, e.Message);
			}
			catch (Exception e)
			{
				this.captionID = new PdfRenderingError(idInstance.JoinDialog, PdfRenderingErrorType.UnhandledException, e.Message);
			}

			// This runs whether or not the call above threw, so the receiver gets a ParseComplete
			// command in every outcome.
			ContextTree node = new ContextTree(PdfRenderCommand.ParseComplete, null, 999);
			this.valuesEnabled.DetachSolution.SortCondition(node, variableCount);

			// The event is set last, after the error field and the completion node, so a waiter
			// that wakes can read LoadVector.
			this.idSet.Set();
		}

		internal void SortCondition()
		{
			this.outputToken.Start();
		}
	}
}
