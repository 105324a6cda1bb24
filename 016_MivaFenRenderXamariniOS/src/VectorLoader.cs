/*
 * Runs a document parse on a background thread that feeds a tile renderer queue. The constructor
 * only builds the thread, and FreeDisk starts it. RegisterAssembly parses, records any failure,
 * posts a ParseComplete node and then sets the shared event, so code waiting on that event can
 * read RebuildTextFile afterwards.
 */
using System;
using System.Threading;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Documents;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class VectorLoader
	{
		#region Fields

		Thread asyncParseThread;
		XmlFileOptions document;
		StreamQueue pdfTileRenderer;
		double scale;
		Dictionary<string, string> acroFormFieldValues;
		PdfRendererSettings renderSettings;
		ManualResetEventSlim parseCompleteEvent;
		PdfRenderingError renderingError;

		#endregion

		#region Constructors

		internal VectorLoader(XmlFileOptions previousOutput, StreamQueue activeLock, double lastNames, PdfRendererSettings firstColor, Dictionary<string, string> rootSession, ManualResetEventSlim nextCategory)
		{
			// Background thread, so it does not keep the process alive.
			asyncParseThread = new Thread(RegisterAssembly);
			asyncParseThread.Name = Strings.AsyncParseThreadName;
			asyncParseThread.IsBackground = true;
			this.document = previousOutput;
			this.pdfTileRenderer = activeLock;
			this.scale = lastNames;
			this.renderSettings = firstColor;
			this.acroFormFieldValues = rootSession;
			parseCompleteEvent = nextCategory;
		}
		#endregion

		#region Properties

		internal PdfRenderingError RebuildTextFile
		{
			get
			{
				// Null unless parsing threw.
				return renderingError;
			}
		}
		#endregion

		#region Private Methods

		private void RegisterAssembly()
		{
			try
			{
				// Scale is converted from 72 units per inch to device pixels on each axis; scale 1
				// at DpiX 144 gives 2.
				document.CopyDevice(pdfTileRenderer.NavigateDrive, pdfTileRenderer, scale* renderSettings.DpiX / 72,
						scale* renderSettings.DpiY / 72, renderSettings, acroFormFieldValues);
			}
			catch (PdfException ex)
			{
				// Failures are recorded instead of rethrown, so the end node and the event below
				// still follow.
				renderingError = new PdfRenderingError(document.LoadNetwork, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				renderingError = new PdfRenderingError(document.LoadNetwork, PdfRenderingErrorType.UnhandledException, ex.Message);
			}

			// The end node belongs to no pool.
			AspectInvoker endNode = new AspectInvoker(PdfRenderCommand.ParseComplete, null, 999);
			pdfTileRenderer.NavigateDrive.BatchBuildMethod(endNode, renderSettings);
			// Set last, after renderingError is written, so waiters see the final error value.
			parseCompleteEvent.Set();
		}

		#endregion

		#region Internal Methods

		internal void FreeDisk()
		{
			// A Thread can be started only once, so a second call throws ThreadStateException.
			asyncParseThread.Start();
		}

		#endregion
	}
}
