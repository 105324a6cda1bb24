/*
 * Runs one Plugin.CloseDirectory call on a named background thread started by CloneResource. A
 * PdfException is kept as GenericError and any other exception as UnhandledException. Afterwards a
 * ParseComplete command is always sent through childVariable.SelectReference and the event is set,
 * so a waiter is released even after an error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class StoreDictionary
	{
		private Thread parentData;

		private Plugin messageInstance;

		private ToolbarResolver childVariable;

		private double rootWindow;

		private Dictionary<string, string> activeVersion;

		private PdfRendererSettings syncObjectID;

		private ManualResetEventSlim urlDisposed;

		private PdfRenderingError childContainer;

		internal PdfRenderingError ReduceAssistant
		{
			get
			{
				return childContainer;
			}
		}

		private void EnableCommand()
		{
			try
			{
				// Converts from PDF units of 1/72 inch to pixels; for example, rootWindow 1.5 at
				// 96 DPI gives 1.5 * 96 / 72 = 2.0.
				messageInstance.CloseDirectory(childVariable.SelectReference, childVariable, rootWindow * syncObjectID.DpiX / 72.0, rootWindow * syncObjectID.DpiY / 72.0, syncObjectID, activeVersion);
			}
			catch (PdfException ex)
			{
				childContainer = new PdfRenderingError(messageInstance.InsertBuilder, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex2)
			{
				childContainer = new PdfRenderingError(messageInstance.InsertBuilder, PdfRenderingErrorType.UnhandledException, ex2.Message);
			}
			ProcessSerializer processSerializer = new ProcessSerializer(PdfRenderCommand.ParseComplete, null, 999);
			childVariable.SelectReference.HideDevice(processSerializer, syncObjectID);
			urlDisposed.Set();
		}

		internal void CloneResource()
		{
			parentData.Start();
		}

		internal StoreDictionary(Plugin parentData, ToolbarResolver messageInstance, double childVariable, PdfRendererSettings rootWindow, Dictionary<string, string> activeVersion, ManualResetEventSlim syncObjectID)
		{
			this.parentData = new Thread(EnableCommand);
			this.parentData.Name = TreeNodeInfo.FindDirectory(28879);
			this.parentData.IsBackground = true;
			this.messageInstance = parentData;
			this.childVariable = messageInstance;
			this.rootWindow = childVariable;
			this.syncObjectID = rootWindow;
			this.activeVersion = activeVersion;
			urlDisposed = syncObjectID;
		}
	}
}
