using System;
using System.Linq;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Collections;
using MivaFen.Core.FileStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering;
using System.Drawing.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Colors;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// This class represents the samplers specific to an indexed color image source PDF image, for which bits per
	/// component value must be greater than 1.
	/// </summary>
	/// <remarks>The sampler is to be used only for image source for which bits per component value
	/// is greater than 1. It is called by <b>FetchNoSimpleScanLine</b> method of the <b>PdfImageRenderingContext</b> class.</remarks>
	internal class TextFileDesigner : ContextResolver
	{
		/// <summary>
		/// Holds the color palette for the indexed color space of the source image.
		/// </summary>
		private byte[] windowPosition;

		/// <summary>
		/// Creates new instance of the sampler bound to the input image source and specified input parameters. The image
		/// source must be indexed color presentation, for which bits per component value must be greater than 1.
		/// </summary>
		/// <param name="image">Source PDF image object.</param>
		/// <param name="matrix">Transformation matrix between PDF user space and device space.</param>
		/// <param name="p">The color palette for the indexed color space of the image.</param>
		/// <param name="interpolate">If set to <b>true</b>, interpolation operation would be enabled.</param>
		internal TextFileDesigner(MivaFen.Content.PdfVisualImage image, SolutionStack matrix, byte[] p, byte interpolate) : base(image, matrix, interpolate)
		{
			// Keeps the palette as given; every index must have four entries, or the lookup
			// overruns.
			valuesEnabled = 1;
			windowPosition = p;
		}


		/// <summary>
		/// Gets the color index value associated with the specified coordinates.
		/// </summary>
		/// <param name="x">X coordinate of the image.</param>
		/// <param name="y">Y coordinate of the image.</param>
		/// <returns>Single color index value.</returns>
		internal virtual int RegisterMenu (int x, int y)
		{
			// The base returns 0, so without an override every pixel takes the first palette
			// entry.
			return 0;
		}

		/// <summary>
		/// Gets the colors for a run of pixels starting at the specified coordinates from the source image, interprets them
		/// in RGBA format from the indexed color space of the image, and puts them in the <b>outColor</b> array.
		/// </summary>
		/// <param name="outColor">Reference to the resulting RGBA pixels.</param>
		/// <param name="outColorOffset">Index of the array where the first RGBA pixel would be placed.</param>
		/// <param name="x">X coordinate of the image.</param>
		/// <param name="y">Y coordinate of the image.</param>
		/// <param name="count">Number of pixels to be sampled.</param>
		internal override void PublishAssistant(int[] outColor, int outColorOffset,
																		int x, int y, int count)
		{
			// Moves the sampler to the run start, including the offsets held in generatorToken and
			// namesDisposed, before stepping count times.
			uriHandle.GeneratePackage (x + generatorToken, y + namesDisposed, count);
			int width = currentMessage.Width;
			int height = currentMessage.Height;
			
			// Runs at least once, so a count of zero or less still writes one pixel.
			do
			{
				int logColorIndex;
					
					int fixedX = 0;
					int fixedY = 0;

					uriHandle.FormatPath (ref fixedX, ref fixedY);
					// Coordinates are fixed point with 8 fraction bits; for example 0x0280 gives
					// column 2.
					int column = fixedX >> 8;
					int row = fixedY >> 8;
				// take into account wrap modes
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}

				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// Rows are flipped, so a row 0 result reads the image's last row; for example
				// height 10 and row 0 read row 9.
				logColorIndex = RegisterMenu (column, currentMessage.Height - row - 1);
			
				// Palette entries are four bytes, R, G, B and then A; A becomes the top byte, so
				// the output is packed ARGB.
				outColor [outColorOffset] = windowPosition[4 * logColorIndex + 3] << 24 | (windowPosition[4 * logColorIndex] << 16) | (windowPosition[4 * logColorIndex + 1] << 8) | windowPosition[4 * logColorIndex + 2];

				outColorOffset++;

				// Steps to the next sample position; the next loop pass reads it through
				// FormatPath.
				uriHandle = SolutionStack.HideEmulator (uriHandle);
				count--;
			}while(count > 0);
		}
	}
}
