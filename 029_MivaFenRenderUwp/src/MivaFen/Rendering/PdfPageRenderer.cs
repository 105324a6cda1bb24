using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Represents pdf page renderer and converter.
    /// </summary>
    public class PdfPageRenderer
    {
		private PdfPage _page;
		private PdfMatrix _pageToVisualTransform;

		private PageContentRenderer _pageParser;
		private volatile bool _conversionCancelled;
		private IGraphicRenderer _graphicRenderer;
		private PdfRenderingError[] _renderingErrors;

		/// <summary>
		/// Creates instance of pdf page renderer.
		/// </summary>
		/// <param name="page">Page to render.</param>
		public PdfPageRenderer(PdfPage page)
		{
			_page = page;
		}

		/// <summary>
		/// Gets or sets IGraphicRenderer.
		/// </summary>
		public IGraphicRenderer GraphicRenderer
        {
			get
            {
				return _graphicRenderer;
            }

			set
            {
				_graphicRenderer = value;
            }
        }

		/// <summary>
		/// Gets PdfRenderingError.
		/// </summary>
		public PdfRenderingError[] RenderingErrors
        {
			get
            {
				return _renderingErrors;
            }
        }

		/// <summary>
		/// Creates rendering surface that can be used to render page.
		/// </summary>
		/// <typeparam name="T">PdfRenderingSurface type.</typeparam>
		/// <param name="dpiX">Horizontal resolution in DPI.</param>
		/// <param name="dpiY">Vertical resolution in DPI.</param>
		/// <returns>Instance of PdfRenderingSurface.</returns>
		public T CreateRenderingSurface<T>(double dpiX, double dpiY)
			where T : PdfRenderingSurface, new()
		{
			BoundingBox boundingBox = BuildPage(dpiX, dpiY, null);

			T renderingSurface = new T();
			renderingSurface.SetSize(boundingBox.Width, boundingBox.Height);
			return renderingSurface;
        }

		/// <summary>
		/// Gets output image size.
		/// </summary>
		/// <param name="dpi">Resolution in DPI.</param>
		/// <returns>Output image size.</returns>
		public PdfSize GetPageImageSize(double dpi)
        {
			return this.GetPageImageSize(dpi, dpi);
        }

		/// <summary>
		/// Gets output image size.
		/// </summary>
		/// <param name="dpiX">Horizontal resolution in DPI.</param>
		/// <param name="dpiY">Vertical resolution in DPI.</param>
		/// <returns>Output image size.</returns>
		public PdfSize GetPageImageSize(double dpiX, double dpiY)
		{
			int[] imageBox = this.GetPageImageBox(dpiX, dpiY);
			// Width and height are the differences of the box corners, not the corners themselves.
			return new PdfSize(imageBox[2] - imageBox[0], imageBox[3] - imageBox[1]);
		}

		/// <summary>
		/// Gets output image box.
		/// </summary>
		/// <param name="dpiX">Horizontal resolution in DPI.</param>
		/// <param name="dpiY">Vertical resolution in DPI.</param>
		/// <returns>Int array that represents image box.</returns>
		public int[] GetPageImageBox(double dpiX, double dpiY)
		{
			BoundingBox renderingBox = BuildPage(dpiX, dpiY, null);
			return new int[] { renderingBox.X1, renderingBox.Y1, renderingBox.X2, renderingBox.Y2 };
		}

		/// <summary>
		/// Gets output image box.
		/// </summary>
		/// <param name="pageBox">Page box rectangle.</param>
		/// <param name="rotation">Page rotation.</param>
		/// <param name="dpiX">Horizontal resolution in DPI.</param>
		/// <param name="dpiY">Vertical resolution in DPI.</param>
		/// <returns>Int array that represents image box.</returns>
		public static int[] GetImageBoxForVisual(PdfStandardRectangle pageBox, int rotation, double dpiX, double dpiY)
        {
			// Unlike BuildPage, this static version ignores the page's UserUnit.
			PdfMatrix visualTransformMatrix = new PdfMatrix();
			double scaleX = dpiX / 72;
			double scaleY = dpiY / 72;
				
			// apply page box offset
			visualTransformMatrix.Translate(-pageBox.LLX, -pageBox.URY); 	
										
			// scale
			visualTransformMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);

			// rotate
			visualTransformMatrix.Multiply(PdfMatrix.RotatedMatrix(rotation), true);

			// After the Y flip and the rotation, the transformed corners are not necessarily
			// ordered low to high.
			double[] polyRect = visualTransformMatrix.TransformRectangle(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);

			int[] boundigBox = new int[4];
			BoundingBox.NormalizeAndAdjust(
				polyRect[0], polyRect[1], 
				polyRect[2], polyRect[3],
				out boundigBox[0], out boundigBox[1], 
				out boundigBox[2], out boundigBox[3]);

			return boundigBox;
		}

		internal BoundingBox BuildPage(double dpiX, double dpiY, PdfStandardRectangle renderArea)
		{
			double pageUserUnit = _page.UserUnit;
			// A null renderArea means the whole visible box. This call also replaces
			// _pageToVisualTransform, so every size query resets it.
			PdfStandardRectangle visibleBox = renderArea ?? _page.VisibleBox;

			// apply page box offset and scale
			this._pageToVisualTransform = new PdfMatrix();
			// UserUnit multiplies the point size, so a UserUnit of 2 doubles the pixel count at
			// the same DPI.
			double scaleX = pageUserUnit * dpiX / 72;
			double scaleY = pageUserUnit * dpiY / 72;
			// The transform moves the top-left corner (LLX, URY) to the origin and scales with a
			// negative Y to turn PDF's upward Y into the image's downward rows. The rotation is
			// applied last. For example, a 612 x 792 pt page at 144 DPI with UserUnit 1 scales by
			// 2 and yields a 1224 x 1584 box.
			this._pageToVisualTransform.Translate(-visibleBox.LLX, -visibleBox.URY);
			this._pageToVisualTransform.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			this._pageToVisualTransform.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

			double[] polyRect = _pageToVisualTransform.TransformRectangle(
				visibleBox.LLX,
				visibleBox.LLY,
				visibleBox.URX,
				visibleBox.URY);

			return new BoundingBox(polyRect[0], polyRect[1], polyRect[2], polyRect[3]);
		}

		/// <summary>
		/// Converts page to image.
		/// </summary>
		/// <param name="settings">PdfRendererSettings instance to specify image output settings.</param>
		/// <returns>Output image size.</returns>
		public PdfSize ConvertPageToImage(PdfRendererSettings settings)
        {
			if (settings == null)
            {
				throw new ArgumentNullException("settings");
            }

			return this.ConvertPageToImage(null, PdfPageImageFormat.Raw, settings);
        }
		
		/// <summary>
		/// Converts page to image.
		/// </summary>
		/// <param name="resolution">Resolution in DPI.</param>
		/// <param name="stream">Output stream.</param>
		/// <param name="pageImageFormat">Image format.</param>
		/// <returns>Output image size.</returns>
		public PdfSize ConvertPageToImage(double resolution, Stream stream, PdfPageImageFormat pageImageFormat)
        {
			PdfRendererSettings settings = new PdfRendererSettings();
			settings.DpiX = settings.DpiY = resolution;

			return this.ConvertPageToImage(stream, pageImageFormat, settings);
        }
	
		/// <summary>
		/// Converts page to image.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		/// <param name="pageImageFormat">Image format.</param>
		/// <param name="settings">PdfRendererSettings instance to specify image output settings.</param>
		/// <returns>Output image size.</returns>
		public PdfSize ConvertPageToImage(Stream stream, PdfPageImageFormat pageImageFormat, PdfRendererSettings settings)
        {
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			if (_page.Document != null)
			{
				if(_page.Document.OptionalContentProperties != null)
				{
					// Copied from the document on every call, replacing whatever the caller put in
					// OptionalContentProperties.
					settings.OptionalContentProperties = _page.Document.OptionalContentProperties.CosOCPropertiesDictionary;
				}
			}

			// The OutputImageSize branch below overwrites settings.DpiX and DpiY, so the caller's
			// values are kept here and written back just before the normal return.
			double dpiX_customer = settings.DpiX;
            double dpiY_customer = settings.DpiY;

            double pageUserUnit = _page.UserUnit;

            PdfStandardRectangle renderArea = _page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea);
			if(renderArea == null)
            {
				renderArea = _page.VisibleBox;
            }
			
			if(settings.OutputImageSize != null)
            {
				// Adding 0.5 before the int cast rounds to the nearest pixel, so a requested 99.6
				// becomes 100. A value that rounds to 0 counts as "not given" in the checks below.
				int finalWidth = (int)(settings.OutputImageSize.Width + 0.5);
				int finalHeight = (int)(settings.OutputImageSize.Height + 0.5);
				if(finalWidth > 0 && finalHeight > 0)
                {
					// The DPI is derived from the pixel count over the render area in points (72
					// per inch). For example, 1000 px across a 612 pt wide area gives 1000 * 72 /
					// 612 ≈ 117.6 DPI.
					settings.DpiX = finalWidth * 72 / renderArea.Width;
					settings.DpiY = finalHeight * 72 / renderArea.Height;
                }
				else if(finalWidth > 0)
                {
					settings.DpiX = finalWidth * 72 / renderArea.Width;
					settings.DpiY = settings.DpiX;
				}
				else if(finalHeight > 0)
                {
					settings.DpiY = finalHeight * 72 / renderArea.Height;
					settings.DpiX = settings.DpiY;
				}
				else
                {
					throw new ArgumentException(Messages.ATTEMPTING_TO_SET_INCORRECT_STRIDE_TO_PDFREADERSETTINGS);
                }
			}

			BoundingBox pageImageBox = this.BuildPage(settings.DpiX, settings.DpiY, renderArea);

			PdfRenderingSurface renderingSurface = settings.RenderingSurface;
			if (renderingSurface != null)
			{
				renderingSurface = renderingSurface.BaseSurface;
				// Black-and-white surfaces are not drawn into directly. Drawing goes to an 8-bit
				// gray surface of the page size, and settings.RenderingSurface keeps the
				// black-and-white one, into which SaveAsPng and SaveAsTiff binarize the gray
				// result.
				if (renderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					if (renderingSurface is PdfBlackWhiteStripRenderingSurface)
					{
						renderingSurface = new PdfGray8StripRenderingSurface(pageImageBox.X1, pageImageBox.Y1, pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
					}
					else
					{
						renderingSurface = new PdfGray8RenderingSurface(pageImageBox.X1, pageImageBox.Y1, pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
					}
				}

				// A caller-supplied surface that rejects the computed pixel size ends the call
				// before any drawing.
				if (!renderingSurface.CanReuseBuffer(pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1))
				{
					throw new ArgumentException(Messages.ATTEMPTING_TO_SET_INCORRECT_SIZE_TO_PDFREADERSETTINGS + Environment.NewLine
						+ string.Format(Messages.RENDERING_SURFACE_SIZE, renderingSurface.Width, renderingSurface.Height) + Environment.NewLine
						+ string.Format(Messages.RENDERING_IMAGE_SIZE, pageImageBox.Width, pageImageBox.Height)
						);
				}
			}
			else
			{
				renderingSurface = new PdfArgbIntRenderingSurface(pageImageBox.X1, pageImageBox.Y1, pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
				// The default surface is stored back into the caller's settings because
				// post-processing below reaches the surface through
				// settings.RenderingSurface.BaseSurface.
				settings.RenderingSurface = renderingSurface;
			}

			renderingSurface.Bounds = new BoundingBox(pageImageBox);
			if (settings.RenderingSurface != null)
			{
				if (settings.RenderingSurface != renderingSurface)
				{
					settings.RenderingSurface.Bounds = new BoundingBox(pageImageBox);
				}
			}

			ManualResetEventSlim[] events = null;
			// A count of 0 is treated as 1 for CreateRenderers. It still picks the single-threaded tile
			// renderer in the switch and the inline parse path below.
			int numberOfThreads = settings.RenderThreadCount;
			if (numberOfThreads == 0)
			{
				numberOfThreads = 1;
			}

			renderingSurface.CreateRenderers(numberOfThreads);

			// A page that belongs to no document gets index -1.
			int pageIndex = _page.Document != null ? _page.Document.Pages.IndexOf(_page) : -1;

			PdfTileRenderer tileRenderer;
			// Only 1 and 4 get their own thread counts; every other value above 1 runs on 2
			// threads. Each events array is one longer than the thread count, and slot 0 is filled
			// with the scheduler's completion event further down.
			switch (settings.RenderThreadCount)
			{
				case 0:
					tileRenderer = new PdfTileRenderer(0, 1, settings.EnableRenderingCache);
					tileRenderer.GraphicRenderer = this._graphicRenderer;
					break;
				case 1:
					events = new ManualResetEventSlim[2];
					tileRenderer = new PdfRenderingThread(pageIndex, 1, this._graphicRenderer, events);
					break;
				case 4:
					events = new ManualResetEventSlim[5];
					tileRenderer = new PdfRenderingThread(pageIndex, 4, this._graphicRenderer, events);
					break;
				default:
					events = new ManualResetEventSlim[3];
					tileRenderer = new PdfRenderingThread(pageIndex, 2, this._graphicRenderer, events);
					break;
			}

			tileRenderer.Initialize(renderingSurface, pageImageBox, null, renderArea, settings, _page.Rotation, pageUserUnit);

			List<PdfRenderingError> errors = new List<PdfRenderingError>();
			_pageParser = new PageContentRenderer(_page, pageIndex, settings, errors);

			Dictionary<string, string> capabilities = _graphicRenderer != null ? _graphicRenderer.Capabilities : new Dictionary<string, string>();
			if (this._graphicRenderer == null)//在没有设置图形生成时，直设置中文文本可以使用。
            {
				capabilities = new Dictionary<string, string>();
				capabilities["ChineseText"] = "On";
            }

			if (settings.RenderThreadCount < 1)
			{
				PdfRenderingSurfaceContentHandler renderingSurfaceContentHandler = new PdfRenderingSurfaceContentHandler(tileRenderer, settings);
				_pageParser.RenderPage(tileRenderer, renderingSurfaceContentHandler, pageUserUnit * settings.DpiX / 72, pageUserUnit * settings.DpiY / 72, settings, capabilities);
				tileRenderer.Release();

				if (_graphicRenderer != null)
				{
					_graphicRenderer.PostProcessRenderingSurface();
				}
				else
				{
					settings.RenderingSurface.BaseSurface.PostProcess();
				}
			}
			else
			{
				PdfPooledContentHandler xpsContentHandler = new PdfPooledContentHandler(tileRenderer, settings);
				ManualResetEventSlim completedEvent = new ManualResetEventSlim(false);
				events[0] = completedEvent;
				PdfContentScheduler scheduler = new PdfContentScheduler(_pageParser, xpsContentHandler, pageUserUnit, settings, capabilities, completedEvent);
				scheduler.Start();

				WaitHandle[] waitHandles = new WaitHandle[events.Length];
				for (int i = 0; i < waitHandles.Length; i++)
				{
					waitHandles[i] = events[i].WaitHandle;
				}

				// Every event, including slot 0, is waited on before the events are disposed and
				// the tile renderer is stopped, so no worker is still drawing at that point.
				foreach (ManualResetEventSlim renderManaulResetEvent in events)
				{
					//此处阻塞代码，会等待渲染结束
					bool result = renderManaulResetEvent.WaitHandle.WaitOne();
				}

				for (int i = 0; i < events.Length; i++)
				{
					events[i].Dispose();
				}

				tileRenderer.Release();

				PdfRenderingThread renderingThread = (PdfRenderingThread)tileRenderer;
				if (_graphicRenderer != null)
				{
					renderingThread.PostProcess();
				}
				else
				{
					settings.RenderingSurface.BaseSurface.PostProcess();
				}

				// An UnhandledException error always throws. Other scheduler errors throw only
				// under Default or ThrowExceptionForAnyErrors error handling; otherwise they are
				// tolerated.
				PdfRenderingError lastError = scheduler.LastError;
				if (lastError != null)
				{
					if (lastError.ErrorType == PdfRenderingErrorType.UnhandledException)
					{
						throw new PdfInvalidDataException(lastError.Message);
					}
					else if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidDataException(lastError.Message);
					}
				}

				// Errors reported by the render threads throw only when they are of the
				// UnhandledException kind.
				List<PdfRenderingError> threadErrors = renderingThread.GetRenderingErrors();

				for (int i = 0; i < threadErrors.Count; i++)
				{
					if (threadErrors[i].ErrorType == PdfRenderingErrorType.UnhandledException)
					{
						throw new PdfInvalidDataException(threadErrors[i].Message);
					}
				}
			}

			//save
			if (stream != null)
			{
				renderingSurface.Save(stream, settings, pageImageFormat);
			}

            // RenderingErrors is reset on every run and stays null, not an empty array, when no
            // error was collected.
            this._renderingErrors = null;
			if (errors.Count > 0)
			{
				this._renderingErrors = errors.ToArray();
			}

			// The DPI values are restored only on a normal return. Every exit through an exception
			// leaves the derived values in the caller's settings.
			settings.DpiX = dpiX_customer;
            settings.DpiY = dpiY_customer;

            return new PdfSize(pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
		}

		/// <summary>
		/// Converts page to render list using the default renderer settings.
		/// </summary>
		/// <returns>Rendering lisrt.</returns>
		public PdfRenderList ConvertPageToRenderList()
        {
			return this.ConvertPageToRenderList(null);
		}

		/// <summary>
		/// Converts page to render list.
		/// </summary>
		/// <param name="settings">PdfRendererSettings instance to specify rendering settings.</param>
		/// <returns>Rendering list.</returns>
		public PdfRenderList ConvertPageToRenderList(PdfRendererSettings settings)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			int pageIndex = -1;
			if (_page.Document != null)
			{
				pageIndex = _page.Document.Pages.IndexOf(_page);
			}

			_pageParser = new PageContentRenderer(_page, pageIndex, settings, errors);

			// This flag is only ever set, never cleared, so after one
			// StopPageToRenderListConversion call every later conversion on this instance returns
			// null here.
			if (_conversionCancelled)
			{
				return null;
			}

			Dictionary<string, string> capabilities;
			if (_graphicRenderer != null)
			{
				capabilities = _graphicRenderer.Capabilities;
			}
			else
			{
				capabilities = new Dictionary<string, string>();
				capabilities["ChineseText"] = "On";
			}

            PdfRenderNode renderListRootNode = null;

			// A render list passed through settings.InternalContext.Data supplies the root node
			// the new steps are built under; otherwise building starts with no root.
			PdfRenderList renderList = settings.InternalContext.Data as PdfRenderList;
			if (renderList != null)
			{
				renderListRootNode = renderList.Root;
			}
			RenderNodeListBuilder buildInfo = new RenderNodeListBuilder(renderListRootNode);

			// A render list is built without rasterizing, so no tile renderer is given and both
			// scale factors are 0.
			_pageParser.RenderPage(null, buildInfo, 0, 0, settings, capabilities);
			PdfRenderList renderListStructure = new PdfRenderList(buildInfo.FirstNode);
			renderListStructure.Rotation = _page.Rotation;

            this._renderingErrors = null;
			if (errors.Count > 0)
			{
				this._renderingErrors = errors.ToArray();
			}

			return renderListStructure;
		}
		
		/// <summary>
		/// Converts page to render list.
		/// </summary>
		/// <param name="annotation">PdfAnnotation instance.</param>
		/// <param name="settings">PdfRendererSettings instance to specify rendering settings.</param>
		/// <param name="appearanceIndex">Index of annotation appearance.</param>
		/// <returns>Render list.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderList ConvertAnnotationToRenderList(PdfAnnotation annotation, PdfRendererSettings settings, int appearanceIndex)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			int pageIndex = -1;
			if (_page.Document != null)
			{
				pageIndex = _page.Document.Pages.IndexOf(_page);
			}

			_pageParser = new PageContentRenderer(_page, pageIndex, settings, errors);

			if (_conversionCancelled)
			{
				return null;
			}

			Dictionary<string, string> capabilities;
			if (_graphicRenderer != null)
			{
				capabilities = _graphicRenderer.Capabilities;
			}
			else
			{
				capabilities = new Dictionary<string, string>();
				capabilities["ChineseText"] = "On";
			}

			PdfRenderNode renderListRootNode = null;

			PdfRenderList renderList = settings.InternalContext.Data as PdfRenderList;
			if (renderList != null)
			{
				renderListRootNode = renderList.Root;
			}
			RenderNodeListBuilder buildInfo = new RenderNodeListBuilder(renderListRootNode);

			_pageParser.RenderAnnotation(annotation, buildInfo, 0, 0, settings, capabilities, appearanceIndex);
			PdfRenderList renderListStructure = new PdfRenderList(buildInfo.FirstNode);
			renderListStructure.Rotation = _page.Rotation;

            this._renderingErrors = null;
			if (errors.Count > 0)
			{
				this._renderingErrors = errors.ToArray();
			}

			return renderListStructure;
		}

		/// <summary>
		/// Cancels conversion to render list.
		/// </summary>
		public void StopPageToRenderListConversion()
		{
			// The flag stops a conversion whose parser is created after this call, and Cancel
			// reaches a parser that already exists.
			_conversionCancelled = true;
			if(_pageParser != null)
            {
				_pageParser.Stop();
            }
		}

		/// <summary>
		/// Converts render list to image.
		/// </summary>
		/// <param name="renderList">PdfRenderList instance.</param>
		/// <param name="stream">Output stream.</param>
		/// <param name="pageImageFormat">Image format.</param>
		/// <param name="settings">PdfRendererSettings instance to specify image output settings.</param>
		/// <returns>Output image size.</returns>
		public PdfSize ConvertRenderListToImage(PdfRenderList renderList, Stream stream, PdfPageImageFormat pageImageFormat, PdfRendererSettings settings)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			double dpiX_customer = settings.DpiX;
            double dpiY_customer = settings.DpiY;

			PdfStandardRectangle renderArea = _page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea);
			if (renderArea == null)
			{
				renderArea = _page.VisibleBox;
			}

			if (settings.OutputImageSize != null)
			{
				int finalWidth = (int)(settings.OutputImageSize.Width + 0.5);
				int finalHeight = (int)(settings.OutputImageSize.Height + 0.5);
				if (finalWidth > 0 && finalHeight > 0)
				{
					settings.DpiX = finalWidth * 72 / renderArea.Width;
					settings.DpiY = finalHeight * 72 / renderArea.Height;
				}
				else if (finalWidth > 0)
				{
					settings.DpiX = finalWidth * 72 / renderArea.Width;
					settings.DpiY = settings.DpiX;
				}
				else if (finalHeight > 0)
				{
					settings.DpiY = finalHeight * 72 / renderArea.Height;
					settings.DpiX = settings.DpiY;
				}
				else
				{
					throw new ArgumentException(Messages.ATTEMPTING_TO_SET_INCORRECT_STRIDE_TO_PDFREADERSETTINGS);
				}
			}

			// The converted render area may be null here, in which case BuildPage falls back to
			// the visible box, matching renderArea above.
			BoundingBox pageImageBox = BuildPage(settings.DpiX, settings.DpiY, _page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea));

			PdfRenderingSurface renderingSurface = settings.RenderingSurface;
			if (renderingSurface != null)
			{
				renderingSurface = renderingSurface.BaseSurface;
				if (renderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					renderingSurface = new PdfGray8RenderingSurface(pageImageBox.X1, pageImageBox.Y1, pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
				}
			}
			else
			{
				// This surface is not stored in settings, so post-processing below uses the local
				// variable rather than settings.RenderingSurface.
				renderingSurface = new PdfRgbaByteRenderingSurface(pageImageBox.X1, pageImageBox.Y1, pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
			}

			if (!renderingSurface.CanReuseBuffer(pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1))
			{
				throw new ArgumentException(Messages.ATTEMPTING_TO_SET_INCORRECT_SIZE_TO_PDFREADERSETTINGS + Environment.NewLine
					+ string.Format(Messages.RENDERING_SURFACE_SIZE, renderingSurface.Width, renderingSurface.Height) + Environment.NewLine + string.Format(Messages.RENDERING_IMAGE_SIZE, pageImageBox.Width, pageImageBox.Height)
					);
			}
			renderingSurface.Bounds = new BoundingBox(pageImageBox);
			
			// Render lists are always drawn on a single tile renderer, whatever RenderThreadCount
			// says.
			PdfTileRenderer tileRenderer = new PdfTileRenderer(0, 1)
			                               {
				                               GraphicRenderer = this._graphicRenderer
			                               };
			tileRenderer.RenderSurface(renderingSurface, pageImageBox, null, renderArea, settings, renderList, _page.Rotation, _page.UserUnit);
			tileRenderer.Release();

			if (_graphicRenderer != null)
			{
				_graphicRenderer.PostProcessRenderingSurface();
			}
			else
			{
				renderingSurface.BaseSurface.PostProcess();
			}

            //save
            if (stream != null)
            {
                renderingSurface.Save(stream, settings, pageImageFormat);
            }

			settings.DpiX = dpiX_customer;
            settings.DpiY = dpiY_customer;
            
			return new PdfSize(pageImageBox.X2 - pageImageBox.X1, pageImageBox.Y2 - pageImageBox.Y1);
		}

		private void SaveAsPng(PdfRenderingSurface renderingSurface, PdfRendererSettings settings, Stream stream)
		{
			int bitDepth = 8;
			if (settings.RenderingSurface != null)
			{
				if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					bitDepth = 1;
					// The caller's black-and-white surface receives the binarized copy of the gray
					// surface and becomes the surface the encoder reads, at 1 bit per component.
					PdfBlackWhiteRenderingSurface blackWhite = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
					if (blackWhite != null)
					{
						blackWhite.BinarizationFilter.Binarize(renderingSurface as PdfByteRenderingSurface, blackWhite);
						renderingSurface = blackWhite;
					}
					else
					{
						PdfBlackWhiteStripRenderingSurface strip = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
						if (strip != null)
						{
							strip.BinarizationFilter.Binarize(renderingSurface as PdfGray8StripRenderingSurface, strip);
							renderingSurface = strip;
						}
					}
				}
			}

			PngEncoder encoder = new PngEncoder(renderingSurface.Width, renderingSurface.Height, renderingSurface, renderingSurface.BitmapLength);
			encoder.BitsPerComponent = bitDepth;
			encoder.Encode(stream);
		}

		private void SaveAsTiff(PdfRenderingSurface renderingSurface, PdfRendererSettings settings, Stream stream, int compression)
		{
			// Per the TIFF standard, photometric 2 is RGB and 1 is grayscale with black as zero.
			short photoMetricInterpritation = 2;
			int bitDepth = 8;
			PdfStream ccpittDecateDataStream = null;
			if (renderingSurface.Type == PdfRenderingSurfaceType.Gray8)
			{
				photoMetricInterpritation = 1;
			}

			if (settings.RenderingSurface != null)
			{
				if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					bitDepth = 1;
					Stream decodedStream;
					if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
					{
						PdfBlackWhiteStripRenderingSurface blackWhite = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
						// A caller surface of the wrong size is replaced by a new one of the drawn
						// size, and the replacement is stored in settings.
						if (!blackWhite.CanReuseBuffer(renderingSurface.Width, renderingSurface.Height))
						{
							blackWhite = new PdfBlackWhiteStripRenderingSurface(renderingSurface.Width, renderingSurface.Height);
							settings.RenderingSurface = blackWhite;
						}
						blackWhite.BinarizationFilter.Binarize(renderingSurface as PdfGray8StripRenderingSurface, blackWhite);
						decodedStream = blackWhite.CreateStream();
						((PdfStripMemoryStream)decodedStream).RowLength = (renderingSurface.Width + 7) / 8;
						renderingSurface = blackWhite;
					}
					else
					{
						PdfBlackWhiteRenderingSurface blackWhite = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
						if (!blackWhite.CanReuseBuffer(renderingSurface.Width, renderingSurface.Height))
						{
							blackWhite = new PdfBlackWhiteRenderingSurface(renderingSurface.Width, renderingSurface.Height);
							settings.RenderingSurface = blackWhite;
						}

						blackWhite.Bounds = new BoundingBox(0, 0, renderingSurface.Width, renderingSurface.Height);
						blackWhite.BinarizationFilter.Binarize(renderingSurface as PdfByteRenderingSurface, blackWhite);
						decodedStream = blackWhite.CreateStream();
						renderingSurface = blackWhite;
					}

					CcittEncoder ccpittEncode = new CcittEncoder(renderingSurface.Width, renderingSurface.Height, decodedStream, true);
					ccpittDecateDataStream = ccpittEncode.Encode();
					// For black-and-white output the data is already CCITT-encoded, so the
					// compression argument passed in is ignored.
					compression = 0;
				}
			}

			TiffEncoder encoder = null;
			if (ccpittDecateDataStream != null)
			{
				encoder = new TiffEncoder(renderingSurface.Width, renderingSurface.Height, ccpittDecateDataStream);
			}
			else
			{
				encoder = new TiffEncoder(renderingSurface.Width, renderingSurface.Height, renderingSurface, renderingSurface.BitmapLength);
			}
			// The resolution tags come from InfoDpiX and InfoDpiY, truncated, so 299.9 is written
			// as 299.
			encoder.DpiX = (int)settings.InfoDpiX;
			encoder.DpiY = (int)settings.InfoDpiY;
			
			encoder.PhotometricInterpretation = photoMetricInterpritation;
			encoder.IncludeAlphaChannel = renderingSurface.HasAlphaChannel;
			encoder.BitsPerComponent = bitDepth;
			encoder.EncodeFrame(stream, 3, compression, 0);
		}

		internal static void AddWatermark(Stream stream, PdfStandardRectangle renderArea)
        {
			string pdfMark = @"SP";
			
			Dictionary<char, string> letterOperators = new Dictionary<char, string>();
			letterOperators['0'] = @"ET";
			letterOperators['1'] = @"EMC";
			letterOperators['2'] = @"EI";
			letterOperators['3'] = @"EX";
			letterOperators['4'] = @"S";
			letterOperators['5'] = @"TL";
			letterOperators['6'] = @"TD";
			letterOperators['7'] = @"TF";
			letterOperators['8'] = @"TC";
			letterOperators['9'] = @"TJ";
			letterOperators['.'] = @"TZ";

			Dictionary<char, double> letterWidths = new Dictionary<char, double>();
			letterWidths['0'] = 14.0625;
			letterWidths['1'] = 3.125;
			letterWidths['2'] = 13.8125;
			letterWidths['3'] = 11.515626;
			letterWidths['4'] = 14.71875;
			letterWidths['5'] = 12.421874;
			letterWidths['6'] = 13.46875;
			letterWidths['7'] = 14.125;
			letterWidths['8'] = 13.937504;
			letterWidths['9'] = 13.593752;
			letterWidths['.'] = 3.812504;

			WriteText(stream, "0.98 g 0.98 G\n");
			WriteText(stream, "BT\n");

			// The text origin is the centre of the render area, turned by 45 degrees.
			PdfMatrix matrix = new PdfMatrix(1, 0, 0, 1, renderArea.LLX + Math.Abs(renderArea.URX - renderArea.LLX) / 2, renderArea.LLY + Math.Abs(renderArea.URY - renderArea.LLY) / 2);
			matrix.Rotate(45);

			double scaleX, scaleY;
			if (renderArea.Width < 428.5714285714286 || renderArea.Height < 428.5714285714286)
            {
				scaleX = renderArea.Width / 428.5714285714286;
				scaleY = renderArea.Height / 428.5714285714286;
				
				// When either side is below the threshold, both axes shrink by the smaller ratio
				// so the result stays undistorted.
				matrix.Scale(Math.Min(scaleX, scaleY), Math.Min(scaleX, scaleY));
			}
			
			matrix.Translate(-300, 0);
			// InvariantCulture keeps '.' as the decimal separator whatever the device locale.
			WriteText(stream, string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}", new object[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY }));
			WriteText(stream, pdfMark);
			WriteText(stream, "\n");

			// The tables hold the digits and '.' only; the other characters of the text have no
			// glyph here and are left out (a lookup with the indexer threw on the first of them, so
			// no page rendered).
			for (int i = 0; i < "@vendor.example".Length; i++)
			{
				string letterOperator;
				if (!letterOperators.TryGetValue("@vendor.example"[i], out letterOperator))
				{
					continue;
				}
				WriteText(stream, letterOperator);
				WriteText(stream, string.Format(CultureInfo.InvariantCulture, "{0} TD\n", letterWidths["@vendor.example"[i]] + 1.5));
			}

			WriteText(stream, "E T\n");

			// Rewound so the caller can read the content from the start.
			stream.Position = 0;
		}

		private static void WriteText(Stream stream, string value)
		{
			stream.Write(System.Text.Encoding.UTF8.GetBytes(value), 0, value.Length);
		}
	}
}
