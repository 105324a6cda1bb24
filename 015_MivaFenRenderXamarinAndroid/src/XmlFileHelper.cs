/*
 * Renders one page on a background thread and reports the outcome. The thread calls RegisterAddin
 * with a scale for each axis and stores any exception as the error read through SaveView. It then
 * always sends ParseComplete to the renderer's context and sets the event. DisableDisk starts the
 * thread that the constructor created.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.Android
{
	internal class XmlFileHelper
	{
		private Thread mThread;
		private TemplateSite mPage;
		private RegistryManager mPageRenderer;

		private double mScale;
		private Dictionary<string, string> mParams;
		private PdfRendererSettings mSettings;
		private ManualResetEventSlim mMRESet;

		private PdfRenderingError mError;

		internal XmlFileHelper(TemplateSite Page, RegistryManager PageRenderer, double scale, PdfRendererSettings Font, Dictionary<string, string> Keywords, ManualResetEventSlim MRESet)
		{
			mThread = new Thread(this.ReduceAssistant);
			mThread.Name = ToolbarScope.AttachSelection(30754);
			mThread.IsBackground = true;

			mPage = Page;
			mPageRenderer = PageRenderer;
			mScale = scale;
			mSettings = Font;
			mParams = Keywords;
			mMRESet = MRESet;
		}

		internal PdfRenderingError SaveView
		{
			get { return mError; }
		}

		private void ReduceAssistant()
		{
			try
			{
				// Dividing by 72 turns a DPI into pixels per PDF point; scale 1 at DpiX 144 gives
				// 2.
				mPage.RegisterAddin(mPageRenderer.ReplaceContext, mPageRenderer, mScale * mSettings.DpiX / 72.0, mScale * mSettings.DpiY / 72.0, mSettings, mParams);
			}
			catch (PdfException ex)
			{
				mError = new PdfRenderingError(mPage.NavigateImage, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				mError = new PdfRenderingError(mPage.NavigateImage, PdfRenderingErrorType.UnhandledException, ex.Message);
			}

			ResourceLoader arg = new ResourceLoader(PdfRenderCommand.ParseComplete, null, 999);

			mPageRenderer.ReplaceContext.FindControl(arg, mSettings);

			// Set runs last, so a waiter on the event resumes only after mError is assigned and
			// ParseComplete has been sent.
			mMRESet.Set();
		}

		internal void DisableDisk()
		{
			mThread.Start();
		}
}
}
