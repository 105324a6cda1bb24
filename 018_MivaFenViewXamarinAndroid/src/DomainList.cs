/*
 * Converts one PdfPage into a PdfRenderList off the UI thread. The constructor builds a
 * PdfPageRenderer, adding a graphic renderer when a factory is given. ConvertAsync runs the
 * conversion, and Target exposes the result. ConvertAsync posts conversionCompletedCallback to the
 * captured context with itself as state whether it converted, was cancelled or threw. The callback
 * therefore has to check IsCancelled and a null Target.
 */
using System;

using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	class DomainList
	{
		private PdfPage page;

		private System.Threading.SynchronizationContext synchronizationContext;

		private PdfPageRenderer pageToRenderListConverter;

		private PdfRenderList renderList;

		private volatile bool cancelled = false;

		internal System.Threading.SendOrPostCallback conversionCompletedCallback;

		internal DomainList(PdfPage page, System.Threading.SynchronizationContext synchronizationContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory)
		{
			this.page = page;

			this.synchronizationContext = synchronizationContext;

			this.pageToRenderListConverter = new PdfPageRenderer(page);

			if (rendererFactory != null)
			{
				this.pageToRenderListConverter.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfPage Source
		{
			get { return this.page; }
		}

		internal bool IsCancelled
		{
			get { return this.cancelled; }
		}

		internal PdfRenderList Target
		{
			get { return this.renderList; }
		}

		internal void ConvertAsync(object state)
		{
			DateTime t = DateTime.Now;

			if (!this.cancelled)
			{
				try
				{
                    // The settings are flagged as a viewer context for the conversion.
                    MivaFen.Rendering.PdfRendererSettings backgroundSettings = new PdfRendererSettings();
                    backgroundSettings.IsViewerContext = true;
                    this.renderList = this.pageToRenderListConverter.ConvertPageToRenderList(backgroundSettings);
				}
				catch (Exception exc)
				{
                    
				}
			}

			TimeSpan d = DateTime.Now.Subtract(t);

			this.synchronizationContext.Post(this.conversionCompletedCallback, this);
		}

		internal void Cancel()
		{
			// Setting the flag first means a ConvertAsync that has not started yet skips the work.
			// A conversion already running is told to stop through the converter.
			this.cancelled = true;

			this.pageToRenderListConverter.StopPageToRenderListConversion();
		}
	}
}
