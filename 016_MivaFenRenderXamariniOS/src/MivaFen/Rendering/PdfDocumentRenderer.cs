/*
 * Renders selected pages of a PdfFixedDocument into a single multi-frame TIFF stream. A page-range
 * string is parsed into page indices. Each page is drawn by its own PdfPageRenderer onto a
 * rendering surface that is reused or created to fit. Black-and-white output is binarized and
 * CCITT encoded, and every page becomes one frame written by a TiffEncoder. The surface is carried
 * from page to page through settings.RenderingSurface. PageRenderingCompleted handlers run once
 * per page before its frame is written and can stop the run, and errors from all pages are
 * gathered into RenderingErrors.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.ContentStreams;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Imaging;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Event data carrying the page index just rendered and a Cancel flag that a handler can set.
	/// </summary>
	public class PdfPageRenderingCompletedEventArgs : EventArgs
	{
		int pageNumber;

		/// <summary>
		/// Starts false; a handler setting it true makes the current frame the last one written and
		/// ends the conversion.
		/// </summary>
		bool cancel;

		internal PdfPageRenderingCompletedEventArgs(int pageNumber)
		{
			this.pageNumber = pageNumber;

			cancel = false;
		}

		public int PageNumber
		{
			get { return pageNumber; }
		}

		public bool Cancel
		{
			get { return cancel; }

			set { cancel = value; }
		}
	}
}

namespace MivaFen.Rendering
{
	public class PdfDocumentRenderer
	{
		PdfFixedDocument document;

		/// <summary>
		/// Optional; it is handed to a page renderer only when the surface's DisposeServer is 4 and
		/// the surface is not a strip surface.
		/// </summary>
		MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;

		/// <summary>
		/// Reset at the end of each completed conversion, then set only if some page reported
		/// errors, so it stays null when none did.
		/// </summary>
		PdfRenderingError[] renderingErrors;

		EventHandler<PdfPageRenderingCompletedEventArgs> pageRenderingCompleted;


		public PdfDocumentRenderer(PdfFixedDocument document)
		{
			// Only null is rejected here; every later call assumes a document is present.
			if (document == null)
				throw new ArgumentNullException(ToolbarService.NavigateProcess(2182));

			this.document = document;
		}

		public MivaFen.Rendering.Core.IGraphicRenderer GraphicRenderer
		{
			get { return graphicRenderer; }

			set { graphicRenderer = value; }
		}

		public PdfRenderingError[] RenderingErrors
		{
			get { return renderingErrors; }
		}

		public event EventHandler<PdfPageRenderingCompletedEventArgs> PageRenderingCompleted
		{
			add
			{
				// Lock-free add: combine with the current list and swap it in only if the field is
				// unchanged, retrying when another thread changed it in between.
				EventHandler<PdfPageRenderingCompletedEventArgs> oldHandler = pageRenderingCompleted;

				EventHandler<PdfPageRenderingCompletedEventArgs> currHandler;

				do
				{
					currHandler = oldHandler;

					EventHandler<PdfPageRenderingCompletedEventArgs> newHandler = (EventHandler<PdfPageRenderingCompletedEventArgs>)Delegate.Combine(currHandler, value);

					oldHandler = System.Threading.Interlocked.CompareExchange(ref pageRenderingCompleted, newHandler, currHandler);
				}
				while ((object)oldHandler != (object)currHandler);
			}
			remove
			{
				// Same retry loop as add, but removing the handler from the list.
				EventHandler<PdfPageRenderingCompletedEventArgs> oldHandler = pageRenderingCompleted;

				EventHandler<PdfPageRenderingCompletedEventArgs> currHandler;

				do
				{
					currHandler = oldHandler;

					EventHandler<PdfPageRenderingCompletedEventArgs> newHandler = (EventHandler<PdfPageRenderingCompletedEventArgs>)Delegate.Remove(currHandler, value);

					oldHandler = System.Threading.Interlocked.CompareExchange(ref pageRenderingCompleted, newHandler, currHandler);
				}
				while ((object)oldHandler != (object)currHandler);
			}
		}

		public void ConvertToMultipageImage(PdfRendererSettings settings, Stream output)
		{
			// Appends the last zero-based page index (12 pages give 11) to a prefix string, and
			// uses the result as the page range.
			string lastPage = ToolbarService.NavigateProcess(1823) + (document.Pages.Count - 1).ToString(CultureInfo.InvariantCulture);

			ConvertToMultipageImage(lastPage, settings, output);
		}

		public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, Stream output)
		{
			// Defaults to TiffZipCompressed output.
			ConvertToMultipageImage(pageRange, settings, PdfPageImageFormat.TiffZipCompressed, output);
		}

		public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, PdfPageImageFormat imageFormat, Stream output)
		{
			if (string.IsNullOrEmpty(pageRange))
				throw new ArgumentNullException(ToolbarService.NavigateProcess(1828));

			if (settings == null)
				throw new ArgumentNullException(ToolbarService.NavigateProcess(1847));

			if (output == null)
				throw new ArgumentNullException(ToolbarService.NavigateProcess(1864));

			// Only the three TIFF formats are accepted.
			if (imageFormat != PdfPageImageFormat.Tiff && imageFormat != PdfPageImageFormat.TiffZipCompressed && imageFormat != PdfPageImageFormat.TiffLzwCompressed)
				throw new ArgumentOutOfRangeException(ToolbarService.NavigateProcess(1877), ToolbarService.NavigateProcess(1900));

			// Indices keep the order written and may repeat, so a page can be rendered twice.
			int[] selectedPages = EditAspect(pageRange);

			// These defaults describe an RGB surface without alpha; the checks below change them
			// for other surface kinds.
			short photometricInterpretation = 2;

			int bitsPerComponent = 8;

			bool blackWhiteImage = false;

			int renderingSurfaceType = 0;

			int bitsPerPixelPowerOfTwo = 3;

			PdfBinarizationFilter filter = null;



			// Later checks override earlier ones, so a Gray8 or BlackWhite surface ends as type 2
			// even if it reports an alpha channel.
			if (settings.RenderingSurface != null)
			{
				if (settings.RenderingSurface.HasAlphaChannel)
				{
					renderingSurfaceType = 1;

					bitsPerPixelPowerOfTwo = 4;
				}

				if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.Gray8)
				{
					photometricInterpretation = 1;

					renderingSurfaceType = 2;

					bitsPerPixelPowerOfTwo = 1;
				}

				if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					photometricInterpretation = 1;

					bitsPerComponent = 1;

					blackWhiteImage = true;

					renderingSurfaceType = 2;

					bitsPerPixelPowerOfTwo = 1;

					// The binarization filter is taken from the caller's black-white surface, in
					// either its strip or its plain variant.
					if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
					{
						filter = (settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface).BinarizationFilter;
					}
					else
					{
						filter = (settings.RenderingSurface as PdfBlackWhiteRenderingSurface).BinarizationFilter;
					}
				}
			}


			// The requested format's enum value is passed to every frame unless CCITT encoding
			// below replaces it with 0.
			int compressionType = (int)imageFormat; //Available only TIFF




			PdfRenderingSurface rs = null;

			// Keeps the caller's own surface, because settings.RenderingSurface is overwritten
			// with each page's surface below.
			PdfRenderingSurface settingsRS = settings.RenderingSurface;

			PdfStream compressedStream = null;

			int partition = 0;

			List<PdfRenderingError> renderingErrorList = new List<PdfRenderingError>();




			for (int i = 0; i < selectedPages.Length; i++)
			{
				PdfPageRenderer renderer = new PdfPageRenderer(document.Pages[selectedPages[i]]);

				PdfSize imageSize = renderer.GetPageImageSize(settings.DpiX, settings.DpiY);


				bool tilingRS = false;



				// Runs only when no surface was ever set; the created surface is stored in
				// settings, so later pages take the else branch and reuse it while it is large
				// enough.
				if (settings.RenderingSurface == null) //autocreate rendering surface if not set by user
				{
					// Size guard example: a 10000 x 10000 page with multiplier 3 gives 300,000,000
					// and passes, while 30000 x 30000 gives 2,700,000,000 and throws.
					if ((long)(imageSize.Width * imageSize.Height * bitsPerPixelPowerOfTwo) >= (long)Int32.MaxValue)
						throw new ArgumentOutOfRangeException(String.Format(ToolbarService.NavigateProcess(2048), i, settings.DpiX));

					switch (renderingSurfaceType)
					{
						case 0:
							rs = renderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
							break;
						case 1:
							rs = renderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
							break;
						case 2:
							rs = renderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
							break;
					}
					settings.RenderingSurface = rs;
				}
				else
				{
					rs = settings.RenderingSurface;

					// Strip surfaces are compared per dimension, and a new strip surface of the
					// same kind is made when the page is wider or taller.
					if (rs is PdfStripRenderingSurface<byte> || rs is PdfStripRenderingSurface<int>)
					{
						tilingRS = true;

						if (imageSize.Width > settings.RenderingSurface.Width || imageSize.Height > settings.RenderingSurface.Height)
						{
							switch (renderingSurfaceType)
							{
								case 0:
									rs = renderer.CreateRenderingSurface<PdfRgbStripRenderingSurface>(settings.DpiX, settings.DpiY);
									break;
								case 1:
									rs = renderer.CreateRenderingSurface<PdfRgbaStripRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
									break;
								case 2:
									rs = renderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
									break;
							}
						}
						else if (blackWhiteImage)
						{
							// Black-white pages are first rendered into a Gray8 strip surface and
							// binarized afterwards.
							rs = renderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
						}

						settings.RenderingSurface = rs;
					}
					else
					{
						// Non-strip surfaces are compared by total width * height * multiplier, so
						// a surface of another shape but enough area is kept.
						long sspp = (long)(imageSize.Width * imageSize.Height * bitsPerPixelPowerOfTwo);

						if (sspp >= (long)Int32.MaxValue)
							throw new ArgumentOutOfRangeException(String.Format(ToolbarService.NavigateProcess(2048), i, settings.DpiX));

						long rsspp = settings.RenderingSurface.Width * settings.RenderingSurface.Height * bitsPerPixelPowerOfTwo;

						if (sspp > (long)rsspp)
						{
							switch (renderingSurfaceType)
							{
								case 0:
									rs = renderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
									break;
								case 1:
									rs = renderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
									break;
								case 2:
									rs = renderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
									break;
							}
						}
						else if (blackWhiteImage)
						{
							rs = renderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
						}

						settings.RenderingSurface = rs;
					}
				}

				// The custom graphic renderer is used only on this path.
				if (settings.RenderingSurface.DisposeServer == 4 && !tilingRS)
				{
					renderer.GraphicRenderer = graphicRenderer;
				}

				renderer.ConvertPageToImage(settings);

				// A surface without bounds gets the full page box.
				if (settings.RenderingSurface.Bounds == null)
					settings.RenderingSurface.Bounds = new BoundingBox(0, 0, imageSize.Width, imageSize.Height);

				if (renderer.RenderingErrors != null)
					renderingErrorList.AddRange(renderer.RenderingErrors);

				// The Gray8 render is binarized by the filter into a black-white surface, whose
				// data is then CCITT encoded.
				if (blackWhiteImage)
				{
					Stream sourceStream;
					if (tilingRS)
					{
						PdfBlackWhiteStripRenderingSurface bwrs = null;

						// The caller's surface is reused if it is at least as large in each
						// dimension, and it is cleared and its bounds reset before filling.
						if (settingsRS.Width >= rs.Width && settingsRS.Height >= rs.Height)
						{
							bwrs = settingsRS as PdfBlackWhiteStripRenderingSurface;
							bwrs.Bounds = new BoundingBox(0, 0, rs.Width, rs.Height);
							bwrs.Clear(0, 0, 0, 0);
						}
						else
						{
							bwrs = new PdfBlackWhiteStripRenderingSurface(rs.Width, rs.Height);
						}

						filter.DeleteAddin(rs as PdfGray8StripRenderingSurface, bwrs);

						rs = bwrs;

						sourceStream = rs.ConnectDeployment();

						(sourceStream as PluginTree).DetachActivator = ((int)imageSize.Width + 7) / 8;

						compressedStream = new CcittEncoder((int)imageSize.Width, (int)imageSize.Height, sourceStream, true).Encode();

						compressionType = 0;
					}
					else
					{
						PdfBlackWhiteRenderingSurface bwrs = null;

						if (settingsRS.OrderForm(rs.Width, rs.Height))
						{
							bwrs = settingsRS as PdfBlackWhiteRenderingSurface;
							bwrs.Bounds = new BoundingBox(0, 0, rs.Width, rs.Height);
							bwrs.Clear(0, 0, 0, 0);
						}
						else
						{
							bwrs = new PdfBlackWhiteRenderingSurface(rs.Width, rs.Height);
						}

						filter.DeleteAddin(rs as PdfByteRenderingSurface, bwrs);

						rs = bwrs;

						sourceStream = rs.ConnectDeployment();

						compressedStream = new CcittEncoder((int)imageSize.Width, (int)imageSize.Height, sourceStream, true).Encode();

						compressionType = 0;
					}
				}

				TiffEncoder encoder = null;

				// With CCITT data the encoder takes the compressed stream; otherwise it pulls
				// pixels from the surface through CopyPartition.
				if (compressedStream != null)
				{
					encoder = new TiffEncoder(0, 0, compressedStream);
				}
				else
				{
					encoder = new TiffEncoder(0, 0, rs, rs.CopyPartition);
				}


				encoder.Width = (int)imageSize.Width;

				encoder.Height = (int)imageSize.Height;

				// The resolution written into the frame comes from InfoDpiX/InfoDpiY, which can
				// differ from the DpiX/DpiY used for rendering.
				encoder.DpiX = (int)settings.InfoDpiX;

				encoder.DpiY = (int)settings.InfoDpiY;

				encoder.PhotometricInterpretation = photometricInterpretation;

				encoder.IncludeAlphaChannel = rs.HasAlphaChannel;

				encoder.BitsPerComponent = bitsPerComponent;



				PdfPageRenderingCompletedEventArgs args = new PdfPageRenderingCompletedEventArgs(selectedPages[i]);

				// A local copy keeps the null check and the call on the same delegate even if a
				// handler is removed in between.
				EventHandler<PdfPageRenderingCompletedEventArgs> thePageRenderingCompleted = pageRenderingCompleted;

				if (thePageRenderingCompleted != null)
					thePageRenderingCompleted(this, args);


				// Flag 2 marks the first frame and flag 1 the last: three pages give 2, 0, 1, and
				// a single page gives 3.
				partition = 0;

				if (i == 0)
					partition |= 2;

				if (i == selectedPages.Length - 1 || args.Cancel)
					partition |= 1;

				encoder.EncodeFrame(output, partition, compressionType, i);

				// Setting i to Length ends the loop after this frame, which was already flagged as
				// last.
				if (args.Cancel)
				{
					i = selectedPages.Length; //cancel selection
				}
			}

			output.Flush();

			renderingErrors = null;

			if (renderingErrorList.Count > 0)
				renderingErrors = renderingErrorList.ToArray();
		}

		/// <summary>
		/// Parses comma-separated single indices and from-to ranges into a list, e.g. "0-2,5" gives
		/// 0,1,2,5; negative numbers, reversed ranges and unparsable parts are skipped silently.
		/// </summary>
		int[] EditAspect(string pageRange)
		{
			List<int> pages = new List<int>();

			int pageNumber = 0, from, to;

			string[] ranges = pageRange.Split(',');

			for (int i = 0; i < ranges.Length; i++)
			{
				int iDash = ranges[i].IndexOf('-');

				// The dash must follow at least one character, so "-3" is parsed as the single
				// number -3 and dropped.
				if (iDash > 0)
				{
					// NumberStyles.Integer allows surrounding spaces, so " 1 - 3" is read as 1 to
					// 3.
					if (Int32.TryParse(ranges[i].Substring(0, iDash), NumberStyles.Integer, CultureInfo.InvariantCulture, out from))
					{
						if (Int32.TryParse(ranges[i].Substring(iDash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out to))
						{
							//validate range
							if (!(from < 0 || from > to))
							{
								for (int page = from; page <= to; page++)
								{
									pages.Add(page);
								}
							}
						}
					}
				}
				else if (Int32.TryParse(ranges[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out pageNumber))
				{
					if (!(pageNumber < 0))
						pages.Add(pageNumber); //page number is valid
				}
			}

			return pages.ToArray();
		}
	}
}
