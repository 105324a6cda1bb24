/*
 * Renders a chosen set of pages from a PdfFixedDocument into one multipage TIFF written to a
 * caller's stream. The page range string becomes a list of page indexes, and the settings' surface
 * type picks the pixel layout (RGB, RGBA or gray) used for all pages. Each page is rendered by its
 * own PdfPageRenderer into a surface that is reused when big enough or replaced, and the surface
 * in use is stored back into settings.RenderingSurface, so the caller's settings are changed by
 * the call. Black-white pages are rendered to gray, binarized and CCITT-encoded before being
 * written as TIFF frames. PageRenderingCompleted fires after each page and can stop the run, and
 * page errors are gathered into RenderingErrors.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MivaFen.Rendering
{
	/// <summary>
	/// RenderingErrors describes only the most recent conversion call, and the document is fixed at
	/// construction.
	/// </summary>
	public class PdfDocumentRenderer
	{
		/// <summary>
		/// Bit flags combined for TiffEncoder.EncodeFrame; a one-page conversion sets both, giving
		/// 3.
		/// </summary>
		private const Int32 LastFrameFlag = 1;
		private const Int32 FirstFrameFlag = 2;

		private PdfFixedDocument document;
		private IGraphicRenderer graphicRenderer;
		/// <summary>
		/// Null after a conversion in which no page reported errors.
		/// </summary>
		private PdfRenderingError[] renderingErrors;
		public PdfDocumentRenderer(PdfFixedDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
    		
			this.document = document;
		}
	
		public IGraphicRenderer GraphicRenderer
		{
			get => graphicRenderer;
			set => graphicRenderer = value;
		}

		public PdfRenderingError[] RenderingErrors
		{
			get => renderingErrors;
		}

		/// <summary>
		/// Raised after a page is rendered and before its frame is written; setting Cancel makes
		/// that frame the last one.
		/// </summary>
		public event EventHandler<PdfPageRenderingCompletedEventArgs> PageRenderingCompleted;

		public void ConvertToMultipageImage(PdfRendererSettings settings, Stream output)
		{
			// Builds "0-(Count-1)", for example "0-4" for five pages; with no pages the range is
			// "0--1", which parses to no indexes, so no frame is encoded.
			string str = "0-";
			Int32 count = document.Pages.Count - 1;
			ConvertToMultipageImage(String.Concat(str, count.ToString(CultureInfo.InvariantCulture)), settings, output);
		}

		public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, Stream output)
		{
			// Zip-compressed TIFF is the default frame format.
			ConvertToMultipageImage(pageRange, settings, PdfPageImageFormat.TiffZipCompressed, output);
		}

		public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, PdfPageImageFormat imageFormat, Stream output)
		{
			Int32 i;
			if (String.IsNullOrEmpty(pageRange))
			{
				throw new ArgumentNullException("pageRange");
			}
			else if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			else if (output == null)
			{
				throw new ArgumentNullException("output");
			}
			else if (imageFormat != 0 && imageFormat != PdfPageImageFormat.TiffZipCompressed && imageFormat != PdfPageImageFormat.TiffLzwCompressed)
			{
				throw new ArgumentOutOfRangeException("imageFormat", "Imaging format is supported.");
			}
			else
			{
				// The indexes are not checked against the page count here; each one is used
				// directly to index document.Pages.
				Int32[] pageIndexes = ParsePageRange(pageRange);
				// Defaults describe 8-bit RGB at 3 bytes per pixel; surfaceKind 0 is RGB, 1 is
				// RGBA and 2 is gray. The checks run in order, so a Gray8 or BlackWhite type
				// overrides what the alpha check set.
				short photometricInterpretation = 2;
				Int32 bitsPerComponent = 8;
				Boolean isBlackWhite = false;
				Int32 surfaceKind = 0;
				Int32 bytesPerPixel = 3;
				PdfBinarizationFilter binarizationFilter = null;
				if (settings.RenderingSurface != null)
				{
					if (settings.RenderingSurface.HasAlphaChannel)
					{
						surfaceKind = 1;
						bytesPerPixel = 4;
					}
					if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.Gray8)
					{
						photometricInterpretation = 1;
						surfaceKind = 2;
						bytesPerPixel = 1;
					}
					if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
					{
						photometricInterpretation = 1;
						bitsPerComponent = 1;
						isBlackWhite = true;
						surfaceKind = 2;
						bytesPerPixel = 1;
						// The binarization filter comes from whichever black-white surface class
						// the caller supplied.
						if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
						{
							binarizationFilter = (settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface).BinarizationFilter;
						}
						else
						{
							binarizationFilter = (settings.RenderingSurface as PdfBlackWhiteRenderingSurface).BinarizationFilter;
						}
					}
				}
				Int32 frameFormat = (Int32)imageFormat;
				PdfRenderingSurface surface = null;
				// Keeps the caller's original surface, because settings.RenderingSurface is
				// overwritten on every page; the black-white path later tries to reuse it as the
				// binarization target.
				PdfRenderingSurface renderingSurface = settings.RenderingSurface;
				PdfStream pdfStream = null;
				Int32 frameFlags = 0;
				List<PdfRenderingError> pdfRenderingErrors = new List<PdfRenderingError>();
				for (i = 0; i < pageIndexes.Length; i++)
				{
					PdfPageRenderer pdfPageRenderer = new PdfPageRenderer(document.Pages[pageIndexes[i]]);
					PdfSize pageImageSize = pdfPageRenderer.GetPageImageSize(settings.DpiX, settings.DpiY);
					Boolean isStripSurface = false;
					// With no surface supplied, the first page creates a full-page surface and
					// stores it in settings, so every later page takes the reuse branch below.
					if (settings.RenderingSurface == null)
					{
						// The limit is the largest Int32. For example, a letter page at 600 dpi is
						// 5100 x 6600 x 3 = 100,980,000 bytes, which passes.
						if ((Int64)(pageImageSize.Width * pageImageSize.Height * bytesPerPixel) >= (Int64)2147483647)
						{
							throw new ArgumentOutOfRangeException(String.Format("(pageIndex, {0}: Surface is too large. Use CreateMultipageTiff(PdfPageRenderingSettings, Stream) to convert selected multipage pages to multipage TIFF in page by page manner. PageIndex {0}.", i, settings.DpiX));
						}
						if (surfaceKind == 0)
						{
							surface = pdfPageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
						}
						else if (surfaceKind == 1)
						{
							surface = pdfPageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<Byte>>(settings.DpiX, settings.DpiY);
						}
						else if (surfaceKind == 2)
						{
							surface = pdfPageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
						}
						settings.RenderingSurface = surface;
					}
					else
					{
						surface = settings.RenderingSurface;
						// A strip surface is replaced when the page exceeds its width or height.
						// Black-white output always renders into a new gray strip surface so that
						// binarization can follow.
						if (surface is PdfStripRenderingSurface<Byte> || surface is PdfStripRenderingSurface<Int32>)
						{
							isStripSurface = true;
							if (pageImageSize.Width > settings.RenderingSurface.Width || pageImageSize.Height > settings.RenderingSurface.Height)
							{
								if (surfaceKind == 0)
								{
									surface = pdfPageRenderer.CreateRenderingSurface<PdfRgbStripRenderingSurface>(settings.DpiX, settings.DpiY);
								}
								else if (surfaceKind == 1)
								{
									surface = pdfPageRenderer.CreateRenderingSurface<PdfRgbaStripRenderingSurface<Byte>>(settings.DpiX, settings.DpiY);
								}
								else if (surfaceKind == 2)
								{
									surface = pdfPageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
								}
							}
							else if (isBlackWhite)
							{
								surface = pdfPageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
							}
							settings.RenderingSurface = surface;
						}
						else
						{
							// The check compares byte totals rather than dimensions, so a
							// 1000x2000 surface is reused for a 2000x1000 page.
							Int64 requiredSize = (Int64)(pageImageSize.Width * pageImageSize.Height * bytesPerPixel);
							if (requiredSize >= (Int64)2147483647)
							{
								throw new ArgumentOutOfRangeException(String.Format("(pageIndex, {0}: Surface is too large. Use CreateMultipageTiff(PdfPageRenderingSettings, Stream) to convert selected multipage pages to multipage TIFF in page by page manner. PageIndex {0}.", i, settings.DpiX));
							}
							Int64 availableSize = (Int64)(settings.RenderingSurface.Width * settings.RenderingSurface.Height * bytesPerPixel);
							if (requiredSize > availableSize)
							{
								if (surfaceKind == 0)
								{
									surface = pdfPageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
								}
								else if (surfaceKind == 1)
								{
									surface = pdfPageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<Byte>>(settings.DpiX, settings.DpiY);
								}
								else if (surfaceKind == 2)
								{
									surface = pdfPageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
								}
							}
							else if (isBlackWhite)
							{
								surface = pdfPageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
							}
							settings.RenderingSurface = surface;
						}
					}
					// The graphic renderer is passed to the page renderer only in this case.
					if (settings.RenderingSurface.CleanSolution == 4 && !isStripSurface)
					{
						pdfPageRenderer.GraphicRenderer = graphicRenderer;
					}
					PdfSize pdfSize = pdfPageRenderer.ConvertPageToImage(settings);
					// A surface left without bounds after rendering gets bounds covering the whole
					// page.
					if (settings.RenderingSurface.Bounds == null)
					{
						settings.RenderingSurface.Bounds = new BoundingBox(0d, 0d, pageImageSize.Width, pageImageSize.Height);
					}
					if (pdfPageRenderer.RenderingErrors != null)
					{
						pdfRenderingErrors.AddRange(pdfPageRenderer.RenderingErrors);
					}
					// The gray render is binarized into a black-white surface, which is then
					// CCITT-encoded in place of raw pixels.
					if (isBlackWhite)
					{
						Stream stream;
						if (isStripSurface)
						{
							PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface = null;
							// The caller's strip surface is reused, and cleared first, only when
							// it covers the rendered surface in both dimensions; otherwise a new
							// one is made.
							if (renderingSurface.Width >= surface.Width && renderingSurface.Height >= surface.Height)
							{
								pdfBlackWhiteStripRenderingSurface = renderingSurface as PdfBlackWhiteStripRenderingSurface;
								pdfBlackWhiteStripRenderingSurface.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
								pdfBlackWhiteStripRenderingSurface.Clear(0, 0, 0, 0);
							}
							else
							{
								pdfBlackWhiteStripRenderingSurface = new PdfBlackWhiteStripRenderingSurface(surface.Width, surface.Height);
							}
							binarizationFilter.ListPage(surface as PdfGray8StripRenderingSurface, pdfBlackWhiteStripRenderingSurface);
							surface = pdfBlackWhiteStripRenderingSurface;
							stream = surface.ExitActivity();
							(stream as MivaFen.Render.Mono.PartitionFactory).ConnectSymbol = ((Int32)pageImageSize.Width + 7) / 8;
						}
						else
						{
							PdfBlackWhiteRenderingSurface pdfBlackWhiteRenderingSurface = null;
							// For the non-strip case, reuse is decided by FindPlugin on the
							// original surface instead of a dimension comparison.
							if (renderingSurface.FindPlugin(surface.Width, surface.Height))
							{
								pdfBlackWhiteRenderingSurface = renderingSurface as PdfBlackWhiteRenderingSurface;
								pdfBlackWhiteRenderingSurface.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
								pdfBlackWhiteRenderingSurface.Clear(0, 0, 0, 0);
							}
							else
							{
								pdfBlackWhiteRenderingSurface = new PdfBlackWhiteRenderingSurface(surface.Width, surface.Height);
							}
							binarizationFilter.ListPage(surface as PdfByteRenderingSurface, pdfBlackWhiteRenderingSurface);
							surface = pdfBlackWhiteRenderingSurface;
							stream = surface.ExitActivity();
						}
						pdfStream = (new CcittEncoder((Int32)pageImageSize.Width, (Int32)pageImageSize.Height, stream, true)).Encode();
						// The CCITT stream is written with frame format 0 in place of the
						// requested compression.
						frameFormat = 0;
					}
					TiffEncoder tiffEncoder = null;
					// Without a CCITT stream, the encoder pulls pixels from the surface itself.
					tiffEncoder = (pdfStream == null ? new TiffEncoder(0, 0, (IImageDataProvider)surface, surface.NavigatePage) : new TiffEncoder(0, 0, pdfStream));
					tiffEncoder.Width = (Int32)pageImageSize.Width;
					tiffEncoder.Height = (Int32)pageImageSize.Height;
					// Resolution written into the TIFF comes from the InfoDpi values, which can
					// differ from the DPI used to render.
					tiffEncoder.DpiX = (Int32)settings.InfoDpiX;
					tiffEncoder.DpiY = (Int32)settings.InfoDpiY;
					tiffEncoder.PhotometricInterpretation = photometricInterpretation;
					tiffEncoder.IncludeAlphaChannel = surface.HasAlphaChannel;
					tiffEncoder.BitsPerComponent = bitsPerComponent;
					// The event reports the document page index, not the position within the
					// range.
					PdfPageRenderingCompletedEventArgs completedArgs = new PdfPageRenderingCompletedEventArgs(pageIndexes[i]);
					EventHandler<PdfPageRenderingCompletedEventArgs> handler = PageRenderingCompleted;
					if (handler != null)
					{
						handler(this, completedArgs);
					}
					frameFlags = 0;
					if (i == 0)
					{
						frameFlags = frameFlags | FirstFrameFlag;
					}
					// When cancelled, the current frame is flagged last before the loop stops.
					if (i == pageIndexes.Length - 1 || completedArgs.Cancel)
					{
						frameFlags = frameFlags | LastFrameFlag;
					}
					tiffEncoder.EncodeFrame(output, frameFlags, frameFormat, i);
					if (completedArgs.Cancel)
					{
						// Pushing i to the end ends the loop after this frame.
						i = pageIndexes.Length;
					}
				}
				output.Flush();
				// Reset on each call so that errors from an earlier conversion do not remain.
				renderingErrors = null;
				if (pdfRenderingErrors.Count > 0)
				{
					renderingErrors = pdfRenderingErrors.ToArray();
				}
			}
		}

		/// <summary>
		/// Splits the range on commas. For example, "0,2-4,x,-1" gives [0,2,3,4]: unparsable or
		/// negative parts are skipped, while order and duplicates are kept, so "3,1,1" gives
		/// [3,1,1]. NumberStyles.Integer allows surrounding spaces, so "1, 3" works.
		/// </summary>
		private Int32[] ParsePageRange(string pageRange)
		{
			Int32 pageIndex;
			Int32 rangeStart;
			Int32 rangeEnd;
			List<Int32> nums = new List<Int32>();
			String[] parts = pageRange.Split(new Char[] { ',' });
			for (Int32 i = 0; i < parts.Length; i++)
			{
				Int32 dashIndex = parts[i].IndexOf('-');
				// A dash at position 0 is treated as a plain number; "-2" parses as negative and
				// is dropped.
				if (dashIndex <= 0)
				{
					if (!Int32.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out pageIndex) || pageIndex < 0)
					{
						continue;
					}
					nums.Add(pageIndex);
				}
				else
				{
					String startText = parts[i].Substring(0, dashIndex);
					if (!Int32.TryParse(startText, NumberStyles.Integer, CultureInfo.InvariantCulture, out rangeStart))
					{
						continue;
					}
					String endText = parts[i].Substring(dashIndex + 1);
					if (!Int32.TryParse(endText, NumberStyles.Integer, CultureInfo.InvariantCulture, out rangeEnd) || rangeStart > rangeEnd || rangeStart < 0)
					{
						continue;
					}
					// Each range is expanded in full, so a range of a million pages adds a million
					// entries.
					for (Int32 j = rangeStart; j <= rangeEnd; j++)
					{
						nums.Add(j);
					}
				}
			}
			return nums.ToArray();
		}
	}
}
