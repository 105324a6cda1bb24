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
using System.Drawing;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// This class composites into a 16-bit (gray and alpha) byte rendering surface.
	/// </summary>
	internal class ActivatorFactory : NodeToken
	{
		/// <summary>
		/// The reference of surface being managed by this class.
		/// </summary>
		private PdfByteRenderingSurface containerElement;
		/// <summary>
		/// Continers to all the 8-bit gray scale representation of alpha values as stored in alpha plane.
		/// </summary>
		private byte[] controlsElement;

		/// <summary>
		/// Total number of alpha values for which composite operation is to be performend in one loop.
		/// </summary>
		private const int earliestValue = 16384;

		/// <summary>
		/// Creates new instance of this class by passing the reference of <b>PdfByteRenderingSurface</b>, which is to
		/// be managed by this class.
		/// </summary>
		/// <param name="surface">The surface being managed by this class.</param>
		internal ActivatorFactory(PdfByteRenderingSurface surface)
		{
			// Offsets here count pixels rather than bytes; ConnectConfig receives them as pixel
			// indices.
			containerElement = surface;
			// Two bytes per pixel for 16384 pixels, so destWidth in BuildDialog must stay within
			// 16384.
			controlsElement = new byte[2 * earliestValue];
		}

		/// <summary>
		/// Converts 24-bit RGBA pixel represented by an integer value to monochrome palette.
		/// </summary>
		/// <param name="val">24-bit RGBA pixel presentation.</param>
		internal override int FormatPath(int val)
		{
			// convert 24-bit color to corresponding Gray
			byte a = (byte)((val >> 24) & 0xFF); // factor
			byte r = (byte)((val >> 16) & 0xFF);
			byte g = (byte)((val >> 8) & 0xFF);
			byte b = (byte)(val & 0xFF);
			// Integer average, so grey rounds down; for example 1, 1 and 2 give 1.
			byte m = (byte)((r + g + b) / 3);

			return ((a << 8) | m);
		}


		internal override void GeneratePackage (DatabaseHelper context)
		{
				int y = context.DeployClient;
				int count = context.JoinAspect ();
				int i = 1;
				DiskEventArgs span;

				// process linearly each pixel
				for (; i <= count; i++)
				{

					span = context.windowPosition [i];

					// The offset is not scaled: (row - Y1) * width + x - X1 is a pixel index,
					// which differs from the 32-bit classes that multiply by 4.
					activeColor.ConnectConfig (
								containerElement.Bitmap,
								(y - containerElement.Bounds.Y1) * containerElement.userDataInitialized + span.userDataCount - containerElement.Bounds.X1,
								span.previousUserData,
								context.currentCaption,
								context.parentMessage,
								span.propStoreID);
				}
		}

		/// <summary>
		/// Performs composite operation for 8-bit opacity mask context<b>.</b>
		/// </summary>
		/// <param name="destinationX">Starting X coordinate of the currently composited isolated group.</param>
		/// <param name="initialY">Starting Y coordinate of the currently composited isolated group.</param>
		/// <param name="destWidth">Width
		/// of the currently composited isolated group.</param>
		/// <param name="maskBuffer">Entire alpha plane of the isolated group. It is processed in scan line basis.</param>
		/// <param name="maskBufferOffset">Starting offset of the current scan line in the current mask buffer.</param>
		/// <param name="contextImage">The current context image.</param>
		/// <param name="contextImageOffset">Starting offset of the current scan line in the context image.</param>
		internal override void BuildDialog(int destinationX,
																	int initialY, int destWidth, int[] maskBuffer, int maskBufferOffset, byte[] contextImage, int contextImageOffset)
		{
			byte b;
			byte r, g, a;
			int x;
			for (x = 0; x < destWidth; x++)
			{
				a = (byte)((maskBuffer [maskBufferOffset + x] >> 24) & 0xFF);
				r = (byte)((maskBuffer [maskBufferOffset + x] >> 16) & 0xFF);
				g = (byte)((maskBuffer [maskBufferOffset + x] >> 8) & 0xFF);
				b = (byte)(maskBuffer [maskBufferOffset + x] & 0xFF);
				controlsElement [2 * x] = (byte)((r + g + b) / 3);
				controlsElement [2 * x + 1] = a;
			}

			// The destination offset is in pixels, but the buffer offset is maskBufferOffset * 2
			// bytes.
			activeColor.ConnectConfig (
						containerElement.Bitmap,
						(initialY - containerElement.Bounds.Y1) * containerElement.userDataInitialized + (destinationX - containerElement.Bounds.X1),
						destWidth,
						controlsElement,
						maskBufferOffset * 2,
						contextImage,
						contextImageOffset);
		}


		internal override void HideEmulator(PdfRenderingSurface dest, int initialX, int initialY, int w, int h, int x2, int y2, IMaskRenderingSurface mask, int srcByteOffset)
		{
			byte[] contextImage;

			contextImage = (dest as PdfByteRenderingSurface).Bitmap;
			int destWidth = dest.userDataInitialized;
			// maskOffset is initialX when a mask exists, so a mask row lines up with the dest
			// column and not with the target column x2.
			int maskOffset = initialX;
			int maskRowStep = dest.userDataInitialized;

			byte[] src;
			if (mask == null)
			{
				srcByteOffset = 0;
				maskOffset = 0;
				maskRowStep = 0;
				src = new byte[dest.userDataInitialized];
				for (int i = 0; i < dest.userDataInitialized; i++)
				{
					src [i] = 0xFF;
				}
			}
			else
			{
				src = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			// process linearly each pixel
			for (int i = 0; i < h; i++)
			{
				// The dest offset is scaled by 2 here, while the target offset above is left in
				// pixels.
				activeColor.ConnectConfig (
							containerElement.Bitmap,
							(i + y2 - containerElement.Bounds.Y1) * containerElement.userDataInitialized + (x2 - containerElement.Bounds.X1),
							w,
							contextImage,
							((i + initialY - dest.Bounds.Y1) * destWidth + initialX) * 2,
							src,
							maskRowStep * i + maskOffset);
			}
		}
	}
}
