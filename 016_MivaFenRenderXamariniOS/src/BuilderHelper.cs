/*
 * Runs one tile render on a dedicated background thread: CreateTile forwards the stored processor,
 * tile, settings and string map to RenderTile, records any failure in Error instead of throwing,
 * then sends a ParseComplete node and signals the wait handle, so waiters should read Error only
 * after the handle is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BuilderHelper
	{
		private Thread m_Thread;
		private SelectionLoader m_RenderProcessor;
		private PageSet m_TileRendererImpl;
		private double m_Scale;
		private Dictionary<string, string> m_XamActivitySettingsFileContent;

		private PdfRendererSettings m_PdfRendererSettings;
		private ManualResetEventSlim m_WaitHandle;

		private PdfRenderingError m_Error;

		internal BuilderHelper (SelectionLoader renderProcessor, PageSet tileRenderer, double scale, PdfRendererSettings settings, Dictionary<string, string> a_XamActivitySettingsFileContent, ManualResetEventSlim waitHandle)
		{
			// Start may be called only once, since a second Thread.Start throws.
			m_Thread = new Thread (CreateTile);
			m_Thread.Name = "TileRendererThread_";
			m_Thread.IsBackground = true;
			m_RenderProcessor = renderProcessor;
			m_TileRendererImpl = tileRenderer;
			m_Scale = scale;
			m_PdfRendererSettings = settings;
			m_XamActivitySettingsFileContent = a_XamActivitySettingsFileContent;
			m_WaitHandle = waitHandle;
		}

		internal PdfRenderingError Error {
			get {
				return m_Error;
			}
		}

		private void CreateTile ()
		{
			try {
				// Converts the scale from 72-per-inch points to device pixels: scale 1.5 at 144
				// dpi gives 3.
				m_RenderProcessor.RenderTile (m_TileRendererImpl.DrawTile, m_TileRendererImpl, m_Scale * m_PdfRendererSettings.DpiX / 72, m_Scale * m_PdfRendererSettings.DpiY / 72, m_PdfRendererSettings, m_XamActivitySettingsFileContent);
			} catch (PdfException ex) {
				m_Error = new PdfRenderingError (m_RenderProcessor.PageInsex, PdfRenderingErrorType.GenericError, ex.Message);
			} catch (Exception ex) {
				m_Error = new PdfRenderingError (m_RenderProcessor.PageInsex, PdfRenderingErrorType.UnhandledException, ex.Message);
			}

			// Reached after success or either catch, so the tile consumer gets the end command in
			// every case.
			var l_EndCommand = new ReferenceList (PdfRenderCommand.ParseComplete, null, 999);
			m_TileRendererImpl.DrawTile.HandleRenderNode (l_EndCommand, m_PdfRendererSettings);

			m_WaitHandle.Set ();
		}

		internal void Start ()
		{
			m_Thread.Start ();
		}
	}
}
