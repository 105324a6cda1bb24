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
	/// This class composites into a 32-bit byte rendering surface.
	/// </summary>
	internal class EmulatorSerializer : NodeToken
	{
		#region Private members

		/// <summary>
		/// The reference of surface being managed by this class. It is implemented as a byte rendering surface.
		/// </summary>
		private PdfByteRenderingSurface containerElement;

		/// <summary>
		/// Continer to all the byte representation of RGBA pixels.
		/// </summary>
		private byte[] controlsElement;

		/// <summary>
		/// Total number of pixels for which composite operation is to be performend in one loop.
		/// </summary>
		private const int earliestValue = 32768;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates new instance of this class by passing the reference of <b>PdfByteRenderingSurface</b>, which is to
		/// be managed by this class.
		/// </summary>
		/// <param name="surface">The surface being managed by this class.</param>
		internal EmulatorSerializer(PdfByteRenderingSurface surface)
		{
			// The surface is one flat array of 4-byte pixels, so every position is worked out from
			// row times width plus column.
			containerElement = surface;
			// Four bytes per pixel for 32768 pixels; a count above that in BuildDialog would run
			// past the buffer.
			controlsElement = new byte[4 * earliestValue];
		}

		#endregion

		/// <summary>
		/// Processes the context whose reference is passed in the parameter.
		/// </summary>
		/// <param name="context">Context to be processed.</param>
		internal override void GeneratePackage (DatabaseHelper context)
		{
			int y = context.DeployClient;
			int count = context.JoinAspect ();
			int i = 1;
			DiskEventArgs span;
			byte[] bitmap;

			bitmap = containerElement.Bitmap;
			for (; i <= count; i++)
			{
				span = context.windowPosition [i];

				// Flat byte offset: ((row - Y1) * width + (x - X1)) * 4; for example row 2, width
				// 10 and x 3 give byte 92.
				activeColor.UncheckActivator (
							bitmap,
							 ((y - containerElement.Bounds.Y1) * containerElement.userDataInitialized + (span.userDataCount - containerElement.Bounds.X1)) * 4,
							span.previousUserData,
							context.currentCaption,
							context.parentMessage,
							span.propStoreID);
			}
		}

		/// <summary>
		/// Performs composite operation for 24-bit opacity mask context<b>.</b>
		/// </summary>
		/// <param name="initialX">Starting X coordinate of the group rendering surface.</param>
		/// <param name="initialY">Starting Y coordinate of the group rendering surface.</param>
		/// <param name="count">Numbers of pixels to be processed in one loop.</param>
		/// <param name="maskDestination">An array of bytes representing opacity mask of the group.</param>
		/// <param name="maskdestinationOffset">The starting location of the opacity mask of the group in the array.</param>
		/// <param name="contextImage">An array representing the opacity mask of the context.</param>
		/// <param name="contextImageOffset">The starting offset of the alpha channel in the opacity buffer of the context.</param>
		internal override void BuildDialog(int initialX,
																	int initialY, int count, int[] maskDestination, int maskdestinationOffset, byte[] contextImage, int contextImageOffset)
		{
			// convert alpha raw stream of int type to the common byte array
			for (int i = 0; i < count; i++)
			{
				controlsElement [4 * i + 3] = (byte)((maskDestination [maskdestinationOffset + i] >> 24) & 0xFF);
				controlsElement [4 * i ] = (byte)((maskDestination [maskdestinationOffset + i] >> 16) & 0xFF);
				controlsElement [4 * i + 1] = (byte)((maskDestination [maskdestinationOffset + i] >> 8) & 0xFF);
				controlsElement [4 * i + 2] = (byte)(maskDestination [maskdestinationOffset + i] & 0xFF);
			}
			// The byte loop always fills from index zero, so the read starts at
			// index zero as well.
			activeColor.UncheckActivator (
						containerElement.Bitmap,
						((initialY - containerElement.Bounds.Y1) * containerElement.userDataInitialized + (initialX - containerElement.Bounds.X1)) * 4,
						count,
						controlsElement,
						0,
						contextImage,
						contextImageOffset);
		}


		/// <summary>
		/// The flat-array form of the block copy: dest and mask are single arrays indexed by row
		/// times width.
		/// </summary>
		internal override void HideEmulator(PdfRenderingSurface dest, int initialX, int initialY, int w, int h, int x, int y, IMaskRenderingSurface mask, int srcByteOffset)
		{
			byte[] contextImage;

			contextImage = (dest as PdfByteRenderingSurface).Bitmap;

			int destWidth = dest.userDataInitialized;
			int maskOffset = initialX;
			// Mask rows are assumed to be as wide as dest, since dest's width is used as the mask
			// row step.
			int maskRowStep = dest.userDataInitialized;

			byte[] src;

			// With no mask, a single opaque row is used and the row step is zero, so every row
			// reads the same bytes from index zero.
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

			for (int i = 0; i < h; i++)
			{
				// dest offset ((row - dest Y1) * width + initialX) * 4 takes initialX as already
				// relative to dest, unlike x, which has X1 subtracted.
				activeColor.UncheckActivator (
							containerElement.Bitmap,
							((i + y - containerElement.Bounds.Y1) * containerElement.userDataInitialized + (x - containerElement.Bounds.X1)) * 4,
							w,
							contextImage,
							((i + initialY - dest.Bounds.Y1) * destWidth + initialX) * 4,
							src,
							i * maskRowStep + maskOffset);
			}
		}
	}
}
