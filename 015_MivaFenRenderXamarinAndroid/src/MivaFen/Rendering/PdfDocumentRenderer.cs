using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents object used to render PDF document to various output formats.
	/// </summary>
	public class PdfDocumentRenderer
	{
		private PdfFixedDocument document;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderingError[] renderingErrors;

		/// <summary>
		/// Occurs when rendering of the specific page is completed. User code can cancel rendering process using 
		/// 'Cancel' property of the event data.
		/// </summary>
		public event EventHandler<PdfPageRenderingCompletedEventArgs> PageRenderingCompleted;

		/// <summary>
		/// Initializes a new instance of the PdfDocumentRenderer object.
		/// </summary>
		/// <param name="document">Source document to render.</param>
		public PdfDocumentRenderer(PdfFixedDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			this.document = document;
		}

		/// <summary>
		/// Gets or sets graphic renderer used to render graphics. Implementation must inherit IGraphicRenderer interface. 
		/// Set this property to 'null' to disable graphics rendering.
		/// </summary>
		public IGraphicRenderer GraphicRenderer
		{
			get { return this.graphicRenderer; }
			set { this.graphicRenderer = value; }
		}

		/// <summary>
		/// This property is a collection of errors that occured in the rendering process.
		/// </summary>
		public PdfRenderingError[] RenderingErrors
		{
			get { return this.renderingErrors; }
		}

		/// <summary>
		/// Performs conversion of the specified source document to the single multi-page image (TIFF format) using specific rendering settings.
		/// </summary>
		/// <param name="settings">Specifies the rendering settings.</param>
		/// <param name="output">Specifies the stream to write to.</param>
		public void ConvertToMultipageImage(PdfRendererSettings settings, Stream output)
		{
			// With zero pages this builds "0--1", which the page range parser skips, so no page is
			// written.
			string pages = "0-" + (this.document.Pages.Count - 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

			this.ConvertToMultipageImage(pages, settings, output);
		}

		/// <summary>
		/// Performs conversion of the specified source document to the single multi-page image (TIFF format) using specific rendering settings.
		/// </summary>
		/// <param name="pageRange">Specifies the range of pages to convert to TIFF. Example of the valid page range: '0,2,4-6', where commas position is used to separate individual pages or page ranges, 
		/// dash (minus) position is used to define page range. The numbering of pages in range starts with 0.</param>
		/// <param name="settings">Specifies the rendering settings.</param>
		/// <param name="output">Specifies the stream to write to.</param>
		public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, Stream output)
		{
			this.ConvertToMultipageImage(pageRange, settings, PdfPageImageFormat.TiffZipCompressed, output);
		}

		/// <summary>
		/// Performs conversion of the specified source document to the single multi-page image (TIFF format) using specific rendering settings.
		/// </summary>
		/// <param name="pageRange">Specifies the range of pages to convert to TIFF. Example of the valid page range: '0,2,4-6', where commas position is used to separate individual pages or page ranges, 
		/// dash (minus) position is used to define page range. The numbering of pages in range starts with 0.</param>
		/// <param name="settings">Specifies the rendering settings.</param>
		/// <param name="imageFormat">Specifies the image format to use for output image.</param>
		/// <param name="output">Specifies the stream to write to.</param>
		public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, PdfPageImageFormat imageFormat, Stream output)
		{
			if (string.IsNullOrEmpty(pageRange))
			{
				throw new ArgumentNullException("pageRange");
			}
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			if (output == null)
			{
				throw new ArgumentNullException("output");
			}
			// Only the three TIFF formats are accepted; any other image format throws before a
			// page is rendered.
			if (imageFormat != PdfPageImageFormat.Tiff && imageFormat != PdfPageImageFormat.TiffZipCompressed && imageFormat != PdfPageImageFormat.TiffLzwCompressed)
			{
				throw new ArgumentOutOfRangeException("imageFormat", "imageFormat supports values: PdfPageImageFormat.Tiff, PdfPageImageFormat.TiffZipCompressed and PdfPageImageFormat.TiffLzwCompressed");
			}
			int[] pages = this.GetPageIndexes(pageRange);
			// These start as an 8-bit colour setup and are changed only when the surface in
			// settings asks for alpha, gray or black-and-white.
			short PhotometricInterpretationFinal = 2;
			int BitsPerComponentFinal = 8;
			bool bwToEncode = false;
			int RenderingSurfaceComponents = 0;
			// This is a multiplier in bytes per pixel for the 2GB size check, despite its name: 3
			// for RGB, 4 with alpha, 1 for gray or black-and-white.
			int bitsPerPixel = 3;
			PdfBinarizationFilter filter = null;

			if (settings.RenderingSurface != null)
			{
				if (settings.RenderingSurface.HasAlphaChannel)
				{
					RenderingSurfaceComponents = 1;
					bitsPerPixel = 4;
				}
				// Gray and black-and-white both use component mode 2, so a gray surface is
				// rendered first and black-and-white is made from it later.
				if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.Gray8)
				{
					PhotometricInterpretationFinal = 1;
					RenderingSurfaceComponents = 2;
					bitsPerPixel = 1;
				}
				if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
				{
					PhotometricInterpretationFinal = 1;
					BitsPerComponentFinal = 1;
					bwToEncode = true;
					RenderingSurfaceComponents = 2;
					bitsPerPixel = 1;
					// Any black-and-white surface that is not the strip kind is cast to the
					// full-page kind; a different type here makes the cast null.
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
			int imageFormatMode = (int)imageFormat;

			PdfRenderingSurface tempRenderingSurface = null;
			// The caller's surface is kept so that later pages can reuse it as the black-and-white
			// target after settings has been changed.
			PdfRenderingSurface origRenderingSurface = settings.RenderingSurface;
			PdfStream dctStream = null;

			int finalFlags = 0;
			List<PdfRenderingError> docRenderingErrList = new List<PdfRenderingError>();

			for (int i = 0; i < pages.Length; i++)
			{
				PdfPageRenderer pageRenderer = new PdfPageRenderer(this.document.Pages[pages[i]]);
				PdfSize pageSize = pageRenderer.GetPageImageSize(settings.DpiX, settings.DpiY);
				bool isStrip = false;
				// This is true only on the first page when the caller gave no surface, because the
				// surface built here is put into settings and seen by later pages.
				if (settings.RenderingSurface == null)
				{
					// Example: 2550 by 3300 pixels at 3 bytes gives 25,245,000, well under the
					// limit; pages at or over int.MaxValue throw.
					long size = (long)(pageSize.Width * pageSize.Height * bitsPerPixel);
				
					if (size >= int.MaxValue)
					{
						throw new ArgumentOutOfRangeException(string.Format("The image page: {0} is too large as DPI: {1}. Required memory is larger than 2GB", i, settings.DpiX));
					}
					switch (RenderingSurfaceComponents)
					{
						case 0:
							tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
							break;
						case 1:
							tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
							break;
						case 2:
							tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
							break;
					}
					settings.RenderingSurface = tempRenderingSurface;
				}
				else
				{
					tempRenderingSurface = settings.RenderingSurface;
					if (tempRenderingSurface is PdfStripRenderingSurface<byte> || tempRenderingSurface is PdfStripRenderingSurface<int>)
					{
						isStrip = true;
						// A strip surface smaller than the page in either dimension is replaced by
						// a new surface sized for this page.
						if (pageSize.Width > settings.RenderingSurface.Width || pageSize.Height > settings.RenderingSurface.Height)
						{
							switch (RenderingSurfaceComponents)
							{
								case 0:
									tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfRgbStripRenderingSurface>(settings.DpiX, settings.DpiY);
									break;
								case 1:
									tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfRgbaStripRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
									break;
								case 2:
									tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
									break;
							}
						}
						else if (bwToEncode)
						{
							tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
						}
						settings.RenderingSurface = tempRenderingSurface;
					}
					else
					{
						long size = (long)(pageSize.Width * pageSize.Height * bitsPerPixel);
				
						if (size >= int.MaxValue)
						{
							throw new ArgumentOutOfRangeException(string.Format("The image page: {0} is too large as DPI: {1}. Required memory is larger than 2GB", i, settings.DpiX));
						}
						// Here the total byte count is compared, not width and height alone, so a
						// surface with a different shape but enough bytes is kept.
						long rSsize = (long)settings.RenderingSurface.Width * (long)settings.RenderingSurface.Height * bitsPerPixel;
						if (size > rSsize)
						{
							switch (RenderingSurfaceComponents)
							{
								case 0:
									tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
									break;
								case 1:
									tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
									break;
								case 2:
									tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
									break;
							}
						}
						else if (bwToEncode)
						{
							tempRenderingSurface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
						}
						settings.RenderingSurface = tempRenderingSurface;
					}
				}
				// The graphic renderer is attached only for surfaces reporting config 4, and never
				// for strip surfaces.
				if (settings.RenderingSurface.FreeConfig == 4 && isStrip == false)
				{
					pageRenderer.GraphicRenderer = this.graphicRenderer;
				}
				PdfSize size1 = pageRenderer.ConvertPageToImage(settings);

				// A surface with no bounds gets bounds covering the whole page, so that later
				// steps read a defined area.
				if (settings.RenderingSurface.Bounds == null)
				{
					settings.RenderingSurface.Bounds = new BoundingBox(0, 0, pageSize.Width, pageSize.Height);
				}
				// Errors from each page are added to one list, which becomes RenderingErrors only
				// after all pages are done.
				if (pageRenderer.RenderingErrors != null)
				{
					docRenderingErrList.AddRange(pageRenderer.RenderingErrors);
				}
				if (bwToEncode)
				{
					Stream finalstream;
					CcittEncoder encoder;
					if (isStrip)
					{
						PdfBlackWhiteStripRenderingSurface sSurface = null;
						// The caller's black-and-white strip surface is reused when it is large
						// enough; it is cleared first so the last page's pixels do not remain.
						if (origRenderingSurface.Width >= tempRenderingSurface.Width && origRenderingSurface.Height >= tempRenderingSurface.Height)
						{
							sSurface = origRenderingSurface as PdfBlackWhiteStripRenderingSurface;
							sSurface.Bounds = new BoundingBox(0, 0, tempRenderingSurface.Width, tempRenderingSurface.Height);
							sSurface.Clear(0, 0, 0, 0);
						}
						else
						{
							sSurface = new PdfBlackWhiteStripRenderingSurface(tempRenderingSurface.Width, tempRenderingSurface.Height);
						}
						filter.ExtractDisk(tempRenderingSurface as PdfGray8StripRenderingSurface, sSurface);
						tempRenderingSurface = sSurface;
						// The row stride is the page width rounded up to whole bytes: 1700 pixels
						// give (1700 + 7) / 8 = 213 bytes.
						finalstream = tempRenderingSurface.PrintCommand();
						(finalstream as VectorSettings).AttachPartition = ((int)pageSize.Width + 7) / 8;
					}
					else
					{
						PdfBlackWhiteRenderingSurface surface = null;
						if (origRenderingSurface.SearchView(tempRenderingSurface.Width, tempRenderingSurface.Height))
						{
							surface = origRenderingSurface as PdfBlackWhiteRenderingSurface;
							surface.Bounds = new BoundingBox(0, 0, tempRenderingSurface.Width, tempRenderingSurface.Height);
							surface.Clear(0, 0, 0, 0);
						}
						else
						{
							surface = new PdfBlackWhiteRenderingSurface(tempRenderingSurface.Width, tempRenderingSurface.Height);
						}
						filter.ExtractDisk(tempRenderingSurface as PdfByteRenderingSurface, surface);
						tempRenderingSurface = surface;
						finalstream = tempRenderingSurface.PrintCommand();
					}
					// The CCITT data replaces the raw pixels, so the frame is written in the plain
					// TIFF mode instead of the caller's compression.
					encoder = new CcittEncoder((int)pageSize.Width, (int)pageSize.Height, finalstream, true);
					dctStream = encoder.Encode();
					imageFormatMode = (int)PdfPageImageFormat.Tiff;
				}
				TiffEncoder encoder2;
				// After the first black-and-white page, this encoded stream is always set, so
				// every later frame uses the encoded path.
				if (dctStream != null)
				{
					encoder2 = new TiffEncoder(0, 0, dctStream);
				}
				else
				{
					encoder2 = new TiffEncoder(0, 0, tempRenderingSurface, tempRenderingSurface.NavigateDrive);
				}
				encoder2.Width = (int)pageSize.Width;
				encoder2.Height = (int)pageSize.Height;
				// Resolution tags come from the info DPI settings, which can differ from the DPI
				// used for rendering.
				encoder2.DpiX = (int)settings.InfoDpiX;
				encoder2.DpiY = (int)settings.InfoDpiY;
				encoder2.PhotometricInterpretation = PhotometricInterpretationFinal;
				encoder2.IncludeAlphaChannel = tempRenderingSurface.HasAlphaChannel;
				encoder2.BitsPerComponent = BitsPerComponentFinal;
				PdfPageRenderingCompletedEventArgs e = new PdfPageRenderingCompletedEventArgs(pages[i]);
				// The event is raised before the frame is written, so cancelling still writes this
				// page and marks it as the last one.
				if (this.PageRenderingCompleted != null)
				{
					this.PageRenderingCompleted(this, e);
				}
				// Flags are reset for each frame: 2 marks the first frame and 1 the last, and a
				// single page gets both.
				finalFlags &= 0;
				if (i == 0)
				{
					finalFlags |= 2;
				}
				if (i == pages.Length - 1 || e.Cancel == true)
				{
					finalFlags |= 1;
				}
				encoder2.EncodeFrame(output, finalFlags, imageFormatMode, i);
				if (e.Cancel)
				{
					//stop here.
					i = pages.Length;
				}
			}
			output.Flush();
			if (bwToEncode)
			{
				settings.RenderingSurface = origRenderingSurface;
			}
			// Errors from an earlier conversion are cleared, so a run with no errors leaves this
			// null, not an empty array.
			this.renderingErrors = null;

			if (docRenderingErrList.Count > 0)
			{
				this.renderingErrors = docRenderingErrList.ToArray();
			}
		}

		/// <summary>
		/// Get pages list from the specified page range.
		/// </summary>
		/// <param name="pageRange">The range of pages to convert.</param>
		/// <returns>Array containing specific page indexes</returns>
		private int[] GetPageIndexes(string pageRange)
		{
			List<int> pageList = new List<int>();
			int index = 0, start, end;

			// Pages are kept in the given order and repeats are not removed, so "1,1" writes page
			// 1 twice.
			string[] pages = pageRange.Split(',');

			for (int i = 0; i < pages.Length; i++)
			{
				int pos = pages[i].IndexOf('-');
				// A dash at position 0 is not a range, so "-3" goes to the single-page path,
				// parses as negative and is dropped.
				if (pos > 0)
				{
					if (int.TryParse(pages[i].Substring(0, pos), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out start))
					{
						if (int.TryParse(pages[i].Substring(pos + 1), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out end))
						{
							// Ranges with a negative start or with start greater than end are
							// skipped; "4-6" gives 4, 5, 6. Indexes past the last page are not
							// checked here.
							if (start >= 0 && start <= end)
							{
								for (int j = start; j <= end; j++)
								{
									pageList.Add(j);
								}
							}
						}
					}
				}
				else
				{
					if (int.TryParse(pages[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out index))
					{
						if (index >= 0)
						{
							pageList.Add(index);
						}
					}
				}
			}
			return pageList.ToArray();
		}
	}
}
