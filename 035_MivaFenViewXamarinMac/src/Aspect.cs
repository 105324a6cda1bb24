/*
 * Converts one PdfPage into a PdfRenderList on a worker thread, then posts DeleteTemplate to the
 * synchronization context with itself as the state argument. The handler reads the result through
 * AddDockingPane and the cancellation flag through ToggleFile. DisconnectAspect may run on another
 * thread to stop the conversion, which is why isDisposed is volatile.
 */
using System;
using AppKit;
using MivaFen;
using MivaFen.Effects;
using MivaFen.Graphics;
using MivaFen.Operators;
using MivaFen.Forms;
using MivaFen.Functions;
using MivaFen.Advanced;
using MivaFen.Advanced.WebCapture;
using MivaFen.Advanced.DigitalSignatures;
using MivaFen.Advanced.OptionalContents;
using MivaFen.Advanced.MarkedContent;
using MivaFen.Advanced.RichMedia;
using MivaFen.Advanced.ActionInitiation;
using MivaFen.Objects;
using MivaFen.Actions;
using MivaFen.Advanced.Navigation;
using MivaFen.Advanced.ViewerPreferences;
using MivaFen.Attachments;
using MivaFen.Contents;
using MivaFen.Contents.PostScript;
using MivaFen.Contents.ColorSpaces;
using MivaFen.Popups;
using MivaFen.Annotations;
using MivaFen.IO;
using MivaFen.Security;
using MivaFen.Fonts;
using MivaFen.Barcodes;
using MivaFen.Barcodes.QR;
using MivaFen.Parsing;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.PageLabels;
using MivaFen.Structure.Tagging;

namespace MivaFen.View.Xamarin.Mac
{
	class Aspect
	{
		private PdfPage sourcePage;
		private SynchronizationContext synchronizationContext;
		private PdfPageRenderer pdfPageRenderer;
		private volatile bool isDisposed;

		private PdfRenderList pdfPageRenderList;
		internal SendOrPostCallback DeleteTemplate;

		/// <summary>
		/// A graphic renderer is attached only when a factory is supplied; otherwise none is set
		/// here.
		/// </summary>
		internal Aspect(PdfPage sourcePage, SynchronizationContext synchronizationContext, IGraphicRendererFactory factory)
		{
			this.sourcePage = sourcePage;
			this.synchronizationContext = synchronizationContext;
			pdfPageRenderer = new PdfPageRenderer(sourcePage);
			if (factory != null)
			{
				pdfPageRenderer.GraphicRenderer = factory.CreateRenderer();
			}
		}

		internal PdfPage EnablePage
		{
			get
			{
				return sourcePage;
			}
		}

		internal bool ToggleFile
		{
			get
			{
				return isDisposed;
			}
		}

		internal PdfRenderList AddDockingPane
		{
			get
			{
				return pdfPageRenderList;
			}
		}

		/// <summary>
		/// When the instance is already disposed, conversion is skipped and the render list keeps
		/// its earlier value, null at first. Exceptions are swallowed, so the callback is always
		/// posted, and the handler must allow for a null AddDockingPane.
		/// </summary>
		internal void DetachStub(object state)
		{
			DateTime renderingStart = DateTime.Now;
			if (!isDisposed)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;
					pdfPageRenderList = pdfPageRenderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
				}
			}
			TimeSpan renderingTime = DateTime.Now.Subtract(renderingStart);
			synchronizationContext.Post(DeleteTemplate, this);
		}

		/// <summary>
		/// The flag is set before stopping, so a conversion that has not yet begun is skipped as
		/// well.
		/// </summary>
		internal void DisconnectAspect()
		{
			isDisposed = true;
			pdfPageRenderer.StopPageToRenderListConversion();
		}
	}
}
