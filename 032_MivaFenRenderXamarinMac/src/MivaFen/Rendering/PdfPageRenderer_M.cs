/*
 * Turns a PDF page into pixels, or into a render list that can be drawn to pixels later.
 * CalculateBoundingBox builds the page-to-pixel matrix: it moves the area's top-left corner to the
 * origin, scales by UserUnit*dpi/72 with y flipped, then rotates by the page rotation. Every size
 * query and converter takes the image dimensions from that matrix. ConvertPageToImage works out
 * DPI, picks or allocates a surface, renders either through a render queue or through a fetch
 * queue that it waits on, saves to a stream if one is given, and restores the caller's DPI.
 * m_matrix, m_context and m_renderingErrors are overwritten by each call, so they hold only the
 * latest call's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides functions to convert PDF page to raster image.
	/// </summary>
	public partial class PdfPageRenderer
	{
		/// <summary>
		/// Page that every conversion reads geometry, rotation, UserUnit and document from; it is
		/// set once by the constructor.
		/// </summary>
		PdfPage m_page;

		/// <summary>
		/// Page-to-pixel transform, rebuilt by every CalculateBoundingBox call, including calls
		/// made by the size queries.
		/// </summary>
		PdfMatrix m_matrix;

		/// <summary>
		/// Context of the most recent conversion; StopPageToRenderListConversion closes whichever
		/// context is stored here at that moment.
		/// </summary>
		PdfPageRendererThreadContext m_context;

		/// <summary>
		/// Volatile so that a stop set on another thread is seen by the render-list conversions;
		/// once it is true, those conversions return null right after creating their context.
		/// </summary>
		volatile bool m_stopped = false;

		/// <summary>
		/// Optional external renderer. When it is null, conversions use a capability set of RGB and
		/// grayscale and disconnect the surface plugin instead of post-processing.
		/// </summary>
		IGraphicRenderer m_graphicRenderer;

		/// <summary>
		/// Errors from the last ConvertPageToImage or render-list conversion, or null when that
		/// call recorded none; ConvertRenderListToImage does not change it.
		/// </summary>
		PdfRenderingError[] m_renderingErrors;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPageRenderer"/> class.
		/// </summary>
		/// <param name="page">The page.</param>
		public PdfPageRenderer(PdfPage page)
		{
			m_page = page;
		}

		/// <summary>
		/// Gets or sets graph renderer.
		/// </summary>
		public IGraphicRenderer GraphicRenderer
		{
			get
			{
				return m_graphicRenderer;
			}
			set
			{
				m_graphicRenderer = value;
			}
		}

		/// <summary>
		/// Gets errors occurred during rendering.
		/// <para />
		/// Availability of this collection depends on rendering settings.
		/// </summary>
		public PdfRenderingError[] RenderingErrors
		{
			get
			{
				return m_renderingErrors;
			}
		}

		#region ConvertPageToImage
		/// <summary>
		/// Creates new PDF rendering surface.
		/// Size of rendering surface depends on output resolution and page size.
		/// </summary>
		/// <typeparam name="T">Rendering surface type.</typeparam>
		/// <param name="dpiX">Horizontal output resolution.</param>
		/// <param name="dpiY">Vertical output resolution.</param>
		/// <returns>Rendering surface.</returns>
		public T CreateRenderingSurface<T>(double dpiX, double dpiY) where T : PdfRenderingSurface, new()
		{
			// Sizes the surface from the visible box at the given resolution, rotation included;
			// for example, a 612x792 pt page with UserUnit 1 at 144 dpi and no rotation gives
			// about 1224x1584. This call also replaces m_matrix.
			BoundingBox bbox = CalculateBoundingBox(dpiX, dpiY, null);

			T surface = new T();

			surface.SetSize(bbox.Width, bbox.Height);

			return surface;
		}

		/// <summary>
		/// Gets calculated size of converted image of the page.
		/// </summary>
		/// <param name="dpi">Resolution.</param>
		/// <returns>Size of converted image of the page.</returns>
		public PdfSize GetPageImageSize(double dpi)
		{
			return GetPageImageSize(dpi, dpi);
		}

		/// <summary>
		/// Gets calculated size of converted image of the page.
		/// </summary>
		/// <param name="dpiX">Horizontal resolution.</param>
		/// <param name="dpiY">Vertical resolution.</param>
		/// <returns>Size of converted image of the page.</returns>
		public PdfSize GetPageImageSize(double dpiX, double dpiY)
		{
			int[] imageBox = GetPageImageBox(dpiX, dpiY);

			// imageBox holds X1, Y1, X2, Y2, so width is [2]-[0] and height is [3]-[1].
			return new PdfSize(imageBox[2] - imageBox[0], imageBox[3] - imageBox[1]);
		}

		/// <summary>
		/// Calculates converted image bounding box.
		/// </summary>
		/// <param name="dpiX">Horizontal resolution.</param>
		/// <param name="dpiY">Vertical resolution.</param>
		/// <returns>Converted page image bounding box.</returns>
		public int[] GetPageImageBox(double dpiX, double dpiY)
		{
			BoundingBox bbox = CalculateBoundingBox(dpiX, dpiY, null);

			return new int[] { bbox.X1, bbox.Y1, bbox.X2, bbox.Y2 };
		}

		/// <summary>
		/// Calculates image size based on page rectangle, rotation and resolution.
		/// </summary>
		/// <param name="pageBox">Page rectangle.</param>
		/// <param name="rotation">Rotation of page in degrees clockwise. Rotation can be 0, 90, 180 or 270.</param>
		/// <param name="dpiX">Horizontal image resolution.</param>
		/// <param name="dpiY">Vertical image resolution.</param>
		/// <returns>Size of rastered page image.</returns>
		public static int[] GetImageBoxForVisual(PdfStandardRectangle pageBox, int rotation, double dpiX, double dpiY)
		{
			PdfMatrix matrix = new PdfMatrix();

			// This static version ignores UserUnit, takes the rotation from the caller and leaves
			// m_matrix untouched; dpi/72 turns points into pixels, so 144 dpi gives 2 pixels per
			// point.
			double resX = dpiX / 72;
			double resY = dpiY / 72;

			// Moving the top-left corner (LLX, URY) to the origin and then scaling y by a negative
			// factor sends the top edge to pixel row 0, with rows growing downward.
			matrix.Translate(-pageBox.LLX, -pageBox.URY);
			matrix.Multiply(PdfMatrix.ScaledMatrix(resX, -resY), true);
			// Rotation is applied last, so at 90 or 270 the transformed box has width and height
			// swapped and may have non-zero or negative corners; this is why the result is
			// normalized instead of assumed to start at zero.
			matrix.Multiply(PdfMatrix.RotatedMatrix(rotation), true);

			double[] matrixResult = matrix.TransformRectangle(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);

			int[] imageBox = new int[4];

			// Orders the transformed corners into integer X1, Y1, X2, Y2.
			BoundingBox.NormalizeAndAdjust(matrixResult[0],
													matrixResult[1],
													matrixResult[2],
													matrixResult[3],
													out imageBox[0],
													out imageBox[1],
													out imageBox[2],
													out imageBox[3]);
			return imageBox;
		}

		/// <summary>
		/// Falls back to the visible box when renderArea is null. UserUnit multiplies the scale, so
		/// UserUnit 2 at 72 dpi gives 2 pixels per unit. The matrix it builds is stored in m_matrix
		/// as a side effect.
		/// </summary>
		internal BoundingBox CalculateBoundingBox(double dpiX, double dpiY, PdfStandardRectangle renderArea)
		{
			double userUnit = m_page.UserUnit;

			PdfStandardRectangle rectArea = renderArea;

			if (rectArea == null)
			{
				rectArea = m_page.VisibleBox;
			}

			m_matrix = new PdfMatrix();

			double resX = userUnit * dpiX / 72;
			double resY = userUnit * dpiY / 72;

			m_matrix.Translate(-rectArea.LLX, -rectArea.URY);
			m_matrix.Multiply(PdfMatrix.ScaledMatrix(resX, -resY), true);
			m_matrix.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);

			double[] matrixResult = m_matrix.TransformRectangle(rectArea.LLX, rectArea.LLY, rectArea.URX, rectArea.URY);

			return new BoundingBox(matrixResult[0],
				matrixResult[1],
				matrixResult[2],
				matrixResult[3]);
		}

		/// <summary>
		/// Converts PDF page to image accordingly with specified rendering settings.
		/// </summary>
		/// <param name="settings">Rendering settings. Cannot be a null referece.</param>
		/// <returns>Size of rendered and converted page.</returns>
		public PdfSize ConvertPageToImage(PdfRendererSettings settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			// With a null stream nothing is saved and the Raw format is not used; the pixels stay
			// in settings.RenderingSurface, which is created when none is set.
			return ConvertPageToImage(null, PdfPageImageFormat.Raw, settings);
		}

		/// <summary>
		/// Converts PDF page to image and writes it to a stream.
		/// </summary>
		/// <param name="resolution">Resolution.</param>
		/// <param name="stream">Stream to write image data.</param>
		/// <param name="pageImageFormat">Format of output image.</param>
		/// <returns>Size of rendered image.</returns>
		public PdfSize ConvertPageToImage(double resolution, Stream stream, PdfPageImageFormat pageImageFormat)
		{
			// Only DPI is set on new default settings, so RenderArea, OutputImageSize and surface
			// keep their defaults.
			PdfRendererSettings settings = new PdfRendererSettings();
			settings.DpiX = settings.DpiY = resolution;

			return ConvertPageToImage(stream, pageImageFormat, settings);
		}


		/// <summary>
		/// Converts PDF page to image accordingly with specified rendering settings.
		/// </summary>
		/// <param name="stream">Stream to write image data.</param>
		/// <param name="pageImageFormat">Format of output image.</param>
		/// <param name="settings">Rendering settings.</param>
		/// <returns>Size of rendered and converted page.</returns>
		public PdfSize ConvertPageToImage(Stream stream, PdfPageImageFormat pageImageFormat, PdfRendererSettings settings)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			// Optional-content properties of the document are written into the caller's settings
			// object and remain there after the call.
			if (m_page.Document != null)
			{
				if (m_page.Document.OptionalContentProperties != null)
				{
					settings.ReplaceMenuItem = m_page.Document.OptionalContentProperties.CosOptionalContentCProperties;
				}
			}

			// Saved because OutputImageSize overwrites settings.DpiX and DpiY below; they are
			// written back before returning.
			double oldDpiX = settings.DpiX;
			double oldDpiY = settings.DpiY;

			double userUnit = m_page.UserUnit;

			// RenderArea is given in visual (rotated) coordinates and converted to page
			// coordinates; when it converts to null, the visible box is used.
			PdfStandardRectangle rectArea = m_page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea);

			if (rectArea == null)
			{
				rectArea = m_page.VisibleBox;
			}

			if (settings.OutputImageSize != null)
			{
				// Adding 0.5 before truncation rounds positive sizes to the nearest pixel: 99.6
				// becomes 100, 99.4 becomes 99.
				int outWidth = (int)(settings.OutputImageSize.Width + 0.5);
				int outHeight = (int)(settings.OutputImageSize.Height + 0.5);

				if (outWidth > 0 && outHeight > 0)
				{
					// A target pixel size overrides DPI. For a 612 pt wide area and an
					// OutputImageSize of 1224x0, only the width is positive, so DpiX = 1224*72/612
					// = 144 and DpiY copies it, which keeps the aspect ratio.
					settings.DpiX = (outWidth * 72) / rectArea.Width;

					settings.DpiY = (outHeight * 72) / rectArea.Height;
				}
				else if (outWidth > 0)
				{
					settings.DpiX = (outWidth * 72) / rectArea.Width;

					settings.DpiY = settings.DpiX;
				}
				else if (outHeight > 0)
				{
					settings.DpiY = (outHeight * 72) / rectArea.Height;

					settings.DpiX = settings.DpiY;
				}
				else
				{
					// Reached when neither dimension rounds to a positive value, for example 0.3 x
					// 0.4.
					throw new ArgumentException(Resources.InvalidRenderingArea);
				}
			}

			BoundingBox bbox = CalculateBoundingBox(settings.DpiX, settings.DpiY, rectArea);

			PdfRenderingSurface surface = settings.RenderingSurface;

			if (surface != null)
			{
				// Rendering uses the base surface. A BlackWhite base is replaced by a new Gray8
				// surface of the image size (the strip variant for strip surfaces), so pixels go
				// to that replacement and not to the caller's surface.
				surface = surface.BaseSurface;

				if (surface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					//Use Gray8 rendering surface instead of BlackWhite surface.
					if (surface is PdfBlackWhiteStripRenderingSurface)
					{
						surface = new PdfGray8StripRenderingSurface(bbox.X1, bbox.Y1, bbox.X2 - bbox.X1, bbox.Y2 - bbox.Y1);
					}
					else
					{
						surface = new PdfGray8RenderingSurface(bbox.X1, bbox.Y1, bbox.X2 - bbox.X1, bbox.Y2 - bbox.Y1);
					}
				}

				// A false result from allocation becomes an ArgumentException that reports the
				// surface's current size and the requested size.
				if (surface.AllocateResource(bbox.X2 - bbox.X1, bbox.Y2 - bbox.Y1) == false)
				{
					throw new ArgumentException(Resources.NotEnoughMemory + Environment.NewLine + String.Format(Resources.RenderingSurfaceSize, surface.Width, surface.Height)
						+ Environment.NewLine + String.Format(Resources.CurrentRequest, bbox.Width, bbox.Height));
				}

			}
			else
			{
				// With no surface given, an ARGB surface of the image size is created and stored
				// in settings, so the caller can read its pixels after the call.
				surface = new PdfArgbIntRenderingSurface(bbox.X1, bbox.Y1, bbox.X2 - bbox.X1, bbox.Y2 - bbox.Y1);
				settings.RenderingSurface = surface;
			}


			surface.Bounds = new BoundingBox(bbox);

			if (settings.RenderingSurface != null)
			{
                // When the surface rendered to is not the one in settings (a base or Gray8
                // replacement), the settings surface still receives the same bounds.
                if(settings.RenderingSurface != surface)
                {
                    settings.RenderingSurface.Bounds = new BoundingBox(bbox);
                }

                
			}

			ManualResetEventSlim[] renderCompletedHandles = null;

			int threadCount = settings.RenderThreadCount;

			// A count of 0 still sets up one render thread on the surface.
			if (threadCount == 0)
			{
				threadCount = 1;
			}

			surface.SetupRenderThreads(threadCount);


			// -1 marks a page that has no document.
			int pageIndex = m_page.Document != null ? m_page.Document.Pages.IndexOf(m_page) : -1;

			PdfTileRenderer renderer;

			// Switches on the original setting. 0 uses a plain tile renderer with caching as
			// configured; 1 and 4 use a single-thread tile renderer with that count; any other
			// value, negatives included, uses 2. Each handle array has one slot more than the
			// count passed.
			switch (settings.RenderThreadCount)
			{
				case 0:
					{
						renderer = new PdfTileRenderer(0, 1, settings.EnableRenderingCache);
						renderer.GraphicRenderer = m_graphicRenderer;
					}
					break;

				case 1:
					{
						renderCompletedHandles = new ManualResetEventSlim[2];
						renderer = new PdfSingleThreadTileRenderer(pageIndex, 1, m_graphicRenderer, renderCompletedHandles);
					}
					break;

				case 4:
					{
						renderCompletedHandles = new ManualResetEventSlim[5];
						renderer = new PdfSingleThreadTileRenderer(pageIndex, 4, m_graphicRenderer, renderCompletedHandles);
					}
					break;

				default:
					{
						renderCompletedHandles = new ManualResetEventSlim[3];
						renderer = new PdfSingleThreadTileRenderer(pageIndex, 2, m_graphicRenderer, renderCompletedHandles);
					}
					break;
			}

			renderer.SetupRenderJob(surface,
				bbox,
				null,
				rectArea,
				settings,
				m_page.Rotation,
				userUnit);

			// The context receives this list; whatever it holds at the end becomes
			// RenderingErrors.
			List<PdfRenderingError> renderingErrors = new List<PdfRenderingError>();

			m_context = new PdfPageRendererThreadContext(m_page, pageIndex, settings, renderingErrors);

			Dictionary<string, string> capabilities = m_graphicRenderer != null ? m_graphicRenderer.Capabilities : new Dictionary<string, string>();

			// Whenever no graphic renderer is set, capabilities are replaced by a fresh
			// RGB-and-grayscale set.
			if (!(m_graphicRenderer != null))
			{
				capabilities = new Dictionary<string, string>();
				capabilities[PdfGraphicRendererCapabilities.SupportedColorSpaces] = PdfGraphicRendererColorSpaces.RgbAndGrayscale;
			}



			// Counts below 1 build the template through a render queue. The scale factors are
			// pixels per unit, so UserUnit 1 at 144 dpi gives 2.
			if (settings.RenderThreadCount < 1)
			{
				PdfRenderQueue queue = new PdfRenderQueue(renderer, settings);

				m_context.BatchBuildTemplate(renderer, queue, userUnit * settings.DpiX / 72, userUnit * settings.DpiY / 72, settings, capabilities);

				// The renderer is disconnected before the graphic renderer post-processes or the
				// surface plugin is disconnected.
				renderer.DisconnectCommand();

				if (m_graphicRenderer != null)
				{
					m_graphicRenderer.PostProcessRenderingSurface();
				} 
				else
				{
					// Goes through settings.RenderingSurface, which may be a different object from
					// the surface rendered to.
					settings.RenderingSurface.BaseSurface.DisconnectPlugin();
				}
			}
			else
			{
				PdfFetchQueue queue = new PdfFetchQueue(renderer, settings);

				// Only slot 0 is created here, for the processor; the renderer received this same
				// array when it was constructed.
				renderCompletedHandles[0] = new ManualResetEventSlim(false);

				PdfManagedRendererProcessor rendererProcessor = new PdfManagedRendererProcessor(m_context,
					queue,
					userUnit,
					settings,
					capabilities,
					renderCompletedHandles[0]);

				rendererProcessor.DisconnectCommand();

				WaitHandle[] waitHandles = new WaitHandle[renderCompletedHandles.Length];

				for (int i = 0; i < waitHandles.Length; i++)
				{
					waitHandles[i] = renderCompletedHandles[i].WaitHandle;
				}

				// Blocks with no timeout until every handle in the array is set, in array order.
				foreach (ManualResetEventSlim handle in renderCompletedHandles)
				{
					bool res = handle.WaitHandle.WaitOne();
				}

				// Handles are disposed only after all of them have been waited on.
				for (int i = 0; i < renderCompletedHandles.Length; i++)
				{
					renderCompletedHandles[i].Dispose();
				}

				renderer.DisconnectCommand();

				PdfSingleThreadTileRenderer singleThreadRenderer = (PdfSingleThreadTileRenderer)renderer;

				if (m_graphicRenderer != null)
				{
					singleThreadRenderer.DisconnectGraphicRenderer();
				}
				else
				{
					settings.RenderingSurface.BaseSurface.DisconnectPlugin();
				}

				// An unhandled-exception error always throws. Any other processor error throws
				// only when ErrorHandling is its default value or ThrowExceptionForAnyErrors.
				PdfRenderingError err = rendererProcessor.RenderingError;

				if (err != null)
				{
					if (err.ErrorType == PdfRenderingErrorType.UnhandledException)
					{
						throw new PdfInvalidDataException(err.Message);
					}

					if (settings.ErrorHandling == default(PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidDataException(err.Message);
					}
				}

				// The renderer's own errors are checked only for unhandled exceptions; the
				// remaining entries are not added to RenderingErrors.
				List<PdfRenderingError> renderingErrors2 = singleThreadRenderer.DisconnectPrintException();

				for (int i = 0; i < renderingErrors2.Count; i++)
				{
					if (renderingErrors2[i].ErrorType == PdfRenderingErrorType.UnhandledException)
					{
						throw new PdfInvalidDataException(renderingErrors2[i].Message);
					}
				}
			}

			if (stream != null)
			{
				// When the Gray8 replacement was used, the Gray8 pixels are what gets saved.
				surface.Save(stream, settings, pageImageFormat);
			}

			m_renderingErrors = null;

			if (renderingErrors.Count > 0)
			{
				m_renderingErrors = renderingErrors.ToArray();
			}

			// The caller's DPI is restored, so the settings can be reused with their original
			// resolution.
			settings.DpiX = oldDpiX;
			settings.DpiY = oldDpiY;

			// The returned size comes from the bounding box, not from OutputImageSize.
			return new PdfSize(bbox.X2 - bbox.X1, bbox.Y2 - bbox.Y1);
		}
		#endregion

		#region Convert To RenderList

		/// <summary>
		/// Converts page to render list with rendering settings to default.
		/// </summary>
		/// <returns>Render list.</returns>
		public PdfRenderList ConvertPageToRenderList()
		{
			return ConvertPageToRenderList(null);
		}

		/// <summary>
		/// Converts page to render list with specified rendering settings.
		/// </summary>
		/// <param name="settings">Renderer settings. </param>
		/// <returns>Render list.</returns>
		public PdfRenderList ConvertPageToRenderList(PdfRendererSettings settings)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			List<PdfRenderingError> renderingErrors = new List<PdfRenderingError>();

			int pageIndex = -1;

			if (m_page.Document != null)
			{
				pageIndex = m_page.Document.Pages.IndexOf(m_page);
			}
			
			// The context is created before the stop check, so a StopPageToRenderListConversion
			// call made later can close it.
			m_context = new PdfPageRendererThreadContext(m_page, pageIndex, settings, renderingErrors);

			if (m_stopped)
			{
				// A stop requested before this point returns null without recording anything.
				return null;
			}

			Dictionary<string, string> capabilities;

			if (m_graphicRenderer != null)
			{
				capabilities = m_graphicRenderer.Capabilities;
			}
			else
			{
				capabilities = new Dictionary<string, string>();
				capabilities[PdfGraphicRendererCapabilities.SupportedColorSpaces] = PdfGraphicRendererColorSpaces.RgbAndGrayscale;
			}


			PdfRenderNode node = null;

			// If settings.InternalContext.Data holds a render list, its root node seeds the
			// builder; otherwise the builder starts from null.
			PdfRenderList renderList = settings.InternalContext.Data as PdfRenderList;

			if (renderList != null)
			{
				node = renderList.Root;
			}
			PdfListBuilder listBuilder = new PdfListBuilder(node);

			// Passing no tile renderer and zero scale factors records the content into the list
			// builder instead of drawing it.
			m_context.BatchBuildTemplate(null, listBuilder, 0, 0, settings, capabilities);

			PdfRenderList resultList = new PdfRenderList(listBuilder.ImageBuilder);

			// The list carries the page rotation it was built with.
			resultList.m_rotation = m_page.Rotation;

			m_renderingErrors = null;

			if (renderingErrors.Count > 0)
			{
				m_renderingErrors = renderingErrors.ToArray();
			}

			return resultList;
		}

		/// <summary>
		/// Converts an annotation to a render list.
		/// </summary>
		/// <param name="annotation">Annotation to render.</param>
		/// <param name="settings">Rendering settings.</param>
		/// <param name="appearanceIndex">Index of annotation appearance to render.
		/// Use AppearanceIndex constants to specify values for normal, rollover or pressed states appearance.</param>
		/// <returns>Render list.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderList ConvertAnnotationToRenderList(PdfAnnotation annotation, PdfRendererSettings settings, int appearanceIndex)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			List<PdfRenderingError> renderingErrors = new List<PdfRenderingError>();

			int pageIndex = -1;

			if (m_page.Document != null)
			{
				pageIndex = m_page.Document.Pages.IndexOf(m_page);
			}

			m_context = new PdfPageRendererThreadContext(m_page, pageIndex, settings, renderingErrors);

			if (m_stopped)
			{
				return null;
			}

			Dictionary<string, string> capabilities;

			if (m_graphicRenderer != null)
			{
				capabilities = m_graphicRenderer.Capabilities;
			}
			else
			{
				capabilities = new Dictionary<string, string>();
				capabilities[PdfGraphicRendererCapabilities.SupportedColorSpaces] = PdfGraphicRendererColorSpaces.RgbAndGrayscale;
			}


			PdfRenderNode node = null;

			PdfRenderList renderList = settings.InternalContext.Data as PdfRenderList;

			if (renderList != null)
			{
				node = renderList.Root;
			}

			PdfListBuilder listBuilder = new PdfListBuilder(node);

			// Same flow as ConvertPageToRenderList, except the context records the given
			// annotation using the appearance selected by appearanceIndex.
			m_context.ConvertAnnotationToRenderList(annotation, listBuilder, 0, 0, settings, capabilities, appearanceIndex);

			PdfRenderList resultList = new PdfRenderList(listBuilder.ImageBuilder);

			resultList.m_rotation = m_page.Rotation;

			m_renderingErrors = null;

			if (renderingErrors.Count > 0)
			{
				m_renderingErrors = renderingErrors.ToArray();
			}

			return resultList;
		}


		/// <summary>
		/// Stops asynchronous conversion of page to render list.
		/// </summary>
		public void StopPageToRenderListConversion()
		{
			// The flag is set first and the current context is then closed; a conversion that is
			// already past its stop check continues using the context closed here.
			m_stopped = true;
			if (m_context != null)
			{
				m_context.CloseResource();
			}
		}

		/// <summary>
		/// Converts render list to image.
		/// </summary>
		/// <param name="renderList">Render list.</param>
		/// <param name="stream">Stream where image will be writen.</param>
		/// <param name="pageImageFormat">Image format.</param>
		/// <param name="settings">Render settings.</param>
		/// <returns>Size of image.</returns>
		public PdfSize ConvertRenderListToImage(PdfRenderList renderList, Stream stream, PdfPageImageFormat pageImageFormat, PdfRendererSettings settings)
		{
			if (settings == null)
			{
				settings = new PdfRendererSettings();
			}

			double oldDpiX = settings.DpiX;
			double oldDpiY = settings.DpiY;

			// Same RenderArea and OutputImageSize handling as ConvertPageToImage, including the
			// temporary DPI change that is undone at the end.
			PdfStandardRectangle rectArea = m_page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea);
			if (rectArea == null)
			{
				rectArea = m_page.VisibleBox;
			}

			if (settings.OutputImageSize != null)
			{
				int outWidth = (int)(settings.OutputImageSize.Width + 0.5);
				int outHeight = (int)(settings.OutputImageSize.Height + 0.5);

				if (outWidth > 0 && outHeight > 0)
				{
					settings.DpiX = (outWidth * 72) / rectArea.Width;

					settings.DpiY = (outHeight * 72) / rectArea.Height;
				}
				else if (outWidth > 0)
				{
					settings.DpiX = (outWidth * 72) / rectArea.Width;

					settings.DpiY = settings.DpiX;
				}
				else if (outHeight > 0)
				{
					settings.DpiY = (outHeight * 72) / rectArea.Height;

					settings.DpiX = settings.DpiY;
				}
				else
				{
					throw new ArgumentException(Resources.InvalidRenderingArea);
				}
			}

			// RenderArea is converted again here; a null result makes CalculateBoundingBox fall
			// back to the visible box, as rectArea does.
			BoundingBox bboxImage = CalculateBoundingBox(settings.DpiX, settings.DpiY, m_page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea));

			PdfRenderingSurface surface = settings.RenderingSurface;

			if (surface != null)
			{
				surface = surface.BaseSurface;

				// Unlike ConvertPageToImage, the BlackWhite replacement is always a non-strip
				// Gray8 surface. The default surface is an RGBA byte surface that is not stored in
				// settings, so its pixels reach the caller only through the stream.
				if (surface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					//Use Gray8 rendering surface instead of BlackWhite surface.
					surface = new PdfGray8RenderingSurface(bboxImage.X1, bboxImage.Y1, bboxImage.X2 - bboxImage.X1, bboxImage.Y2 - bboxImage.Y1);
				}
			}
			else
			{
				surface = new PdfRgbaByteRenderingSurface(bboxImage.X1, bboxImage.Y1, bboxImage.X2 - bboxImage.X1, bboxImage.Y2 - bboxImage.Y1);
			}

			// Allocation is checked for every surface here, including newly created ones.
			if (surface.AllocateResource(bboxImage.X2 - bboxImage.X1, bboxImage.Y2 - bboxImage.Y1) == false)
			{
				throw new ArgumentException(Resources.NotEnoughMemory + Environment.NewLine + String.Format(Resources.RenderingSurfaceSize, surface.Width, surface.Height)
					+ Environment.NewLine + String.Format(Resources.CurrentRequest, bboxImage.Width, bboxImage.Height));
			}

			surface.Bounds = new BoundingBox(bboxImage);

			PdfTileRenderer renderer = new PdfTileRenderer(0, 1);

			renderer.GraphicRenderer = m_graphicRenderer;
			// Draws the recorded list using the page's current rotation and UserUnit, not the
			// rotation stored on the list.
			renderer.RenderSurface(surface, bboxImage, null, rectArea, settings, renderList, m_page.Rotation, m_page.UserUnit);

			renderer.DisconnectCommand();

			if (m_graphicRenderer != null)
			{
				m_graphicRenderer.PostProcessRenderingSurface();
			}
			else
			{
				surface.BaseSurface.DisconnectPlugin();
			}

			if (stream != null)
			{
				surface.Save(stream, settings, pageImageFormat);
			}

			settings.DpiX = oldDpiX;
			settings.DpiY = oldDpiY;

			return new PdfSize(bboxImage.X2 - bboxImage.X1, bboxImage.Y2 - bboxImage.Y1);
		}


		#endregion
	}
}
