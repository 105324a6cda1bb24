using System;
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
	/// This class composites into a 16-bit (gray and alpha) strip rendering surface.
	/// </summary>
	internal class QueueList : NodeToken
	{
		/// <summary>
		/// The reference of surface being managed by this class for double byte resolution. It is implemented as a pixels rendering surface.
		/// </summary>
		private PartitionSerializer containerElement;

		/// <summary>
		/// Continer to all the 8-bit gray scale representation of alpha values as stored in alpha plane.
		/// </summary>
		private byte[] controlsElement;

		/// <summary>
		/// Total number of alpha values for which composite operation is to be performend in one loop.
		/// </summary>
		private const int earliestValue = 65536;

		/// <summary>
		/// Creates new instance of this class by passing the reference of <b>PdfBitone16RenderingSurface</b> intended for double 
		/// byte masking, which is to be managed by this class.
		/// </summary>
		/// <param name="surface">The surface being managed by this class.</param>
		internal QueueList(PartitionSerializer surface)
		{
			// Two bytes per pixel, grey and then alpha, so every x position is doubled to get a
			// byte offset.
			containerElement = surface;
			// Grey and alpha pairs for 65536 pixels; destWidth in BuildDialog must not go above
			// that.
			controlsElement = new byte[2 * earliestValue];
		}

		/// <summary>
		/// Converts 24-bit RGBA pixel represented by an integer value to 16-bit presentation in monochrome palette.
		/// </summary>
		/// <param name="val">24-bit color to be converted.</param>
		/// <returns>Int32 presentation of the converted value<b>.</b></returns>
		internal override int FormatPath(int val)
		{
			// convert 24-bit color to corresponding Gray
			byte a = (byte)((val >> 24) & 0xFF); // factor
			// Grey is the plain average of red, green and blue; for example 30, 60 and 90 give 60.
			byte r = (byte)((val >> 16) & 0xFF);
			byte g = (byte)((val >> 8) & 0xFF);
			byte b = (byte)(val & 0xFF);
			byte m = (byte)((r + g + b) / 3);

			// Alpha goes in the high byte and grey in the low byte; for example alpha 255 with
			// grey 60 gives 0xFF3C.
			return (a << 8) | m;
		}
			

		internal override void GeneratePackage (DatabaseHelper context)
		{
			int y = context.DeployClient;
			int count = context.JoinAspect ();
			int i = 1;
			DiskEventArgs span;
			byte[][] bitmap;

			bitmap = containerElement.Bitmap;
			// process left to right
			for (; i <= count; i++)
			{
				span = context.windowPosition [i];

				// The byte offset is (x - X1) * 2 for two bytes per pixel; for example x 7 with X1
				// 4 gives byte 6.
				activeColor.InsertToolbox (
							bitmap [y - containerElement.Bounds.Y1],
							(span.userDataCount - containerElement.Bounds.X1) * 2,
							span.previousUserData,
							context.currentCaption,
							context.parentMessage,
							span.propStoreID);
			}
		}

		/// <summary>
		/// Performs composite operation for 16-bit opacity mask context<b>.</b>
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
			byte val, r, g, b, a;
			int x;
			for (x = 0; x < destWidth; x++)
			{
				// Each packed ARGB mask value becomes one grey byte followed by its alpha, in the
				// same order FormatPath uses.
				a = (byte)((maskBuffer [maskBufferOffset + x] >> 24) & 0xFF);
				r = (byte)((maskBuffer [maskBufferOffset + x] >> 16) & 0xFF);
				g = (byte)((maskBuffer [maskBufferOffset + x] >> 8) & 0xFF);
				b = (byte)(maskBuffer [maskBufferOffset + x] & 0xFF);
				val = (byte)((r + g + b) / 3);
				controlsElement [2 * x ] = val;
				controlsElement [2 * x + 1] = a;
			}

			// assign the buffer to the destination rendering surface
			byte[][] bitmap = containerElement.Bitmap;
			// process surface scan line by scan line
			activeColor.InsertToolbox (bitmap [initialY - containerElement.Bounds.Y1], (destinationX - containerElement.Bounds.X1) * 2, destWidth, controlsElement, 0, contextImage, contextImageOffset);
		}


		/// <summary>
		/// Blends a w by h block from dest into this strip surface; without a mask, one opaque row
		/// is reused.
		/// </summary>
		internal override void HideEmulator(PdfRenderingSurface dest, int initialX, int initialY, int w, int h, int x, int y, IMaskRenderingSurface mask, int srcByteOffset)
		{
			byte[][] contextImage;

			contextImage = (dest as PartitionSerializer).Bitmap;

			int maskOffset = initialX;
			int maskRowStep = 0;

			byte[][] src;
			if (mask == null)
			{
				srcByteOffset = 0;
				maskOffset = 0;
				src = new byte[1][];
				src [0] = new byte[dest.userDataInitialized];
				for (int i = 0; i < dest.userDataInitialized; i++)
				{
					src [0] [i] = 0xFF;
				}
			}
			else
			{
				maskRowStep = 1;
				src = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			// assign the buffer to the destination rendering surface
			byte[][] bitmap = containerElement.Bitmap;
			// process surface scan line by scan line
			for (int i = 0; i < h; i++)
			{
				// The mask offset is in bytes and is not doubled, since the mask is one byte per
				// pixel while dest is two.
				activeColor.InsertToolbox (
							bitmap [i + y - containerElement.Bounds.Y1],
							(x - containerElement.Bounds.X1) * 2,
							w,
							contextImage [i + initialY - dest.Bounds.Y1],
							initialX * 2,
							src [i * maskRowStep],
							maskOffset);
			}
		}
	}
}
