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
	/// This class composites into a 32-bit strip rendering surface.
	/// </summary>
	internal class OutlineDesigner : NodeToken
	{
		#region Private members

		/// <summary>
		/// The reference of surface being managed by this class. It is implemented as a strip rendering surface.
		/// </summary>
		private PdfStripRenderingSurface<byte> containerElement;

		/// <summary>
		/// Continer to all the byte representation of RGBA pixels.
		/// </summary>
		private byte[] controlsElement;

		/// <summary>
		/// Total number of pixels for which composite operation is to be performend in one loop.
		/// </summary>
		private const int earliestValue = 65536;

		#endregion

		#region Constructors


		/// <summary>
		/// Creates new instance of this class by passing the reference of <b>PdfStripRenderingSurface</b>, which is to
		/// be managed by this class.
		/// </summary>
		/// <param name="surface">The surface being managed by this class.</param>
		internal OutlineDesigner(PdfStripRenderingSurface<byte> surface)
		{
			// The surface is stored rather than copied, so pixels written by this class appear
			// directly in the caller's bitmap.
			containerElement = surface;
			// Scratch buffer of four bytes per pixel for 65536 pixels; BuildDialog writes at 4 * i
			// for i below count, so count must stay at or below 65536.
			controlsElement = new byte[4 * earliestValue];
		}


		#endregion

		/// <summary>
		/// Processes the context whose reference is passed in the parameter.
		/// </summary>
		/// <param name="context">Context to be processed.</param>
		internal override void GeneratePackage (DatabaseHelper context)
		{
			// Only one row is touched per call, so the row array is fetched once before the span
			// loop.
			int y = context.DeployClient;
			int count = context.JoinAspect ();
			int i = 1;
			DiskEventArgs span;
			byte[] line;

			// Rows are stored separately; subtracting Bounds.Y1 turns a page row into a strip row
			// index, and a row outside the bounds would index out of range.
			line = containerElement.Bitmap [y - containerElement.Bounds.Y1];

			// Spans are numbered from 1 up to and including count, so a count of zero skips the
			// loop.
			for (; i <= count; i++)
			{
				span = context.windowPosition [i];

				// The byte offset is the span's x relative to Bounds.X1 times four bytes per
				// pixel; for example x 105 with X1 100 gives byte 20.
				activeColor.UncheckActivator (
							line,
							(span.userDataCount - containerElement.Bounds.X1) * 4,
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
				// Alpha from the top byte goes to slot 3 and red, green and blue fill slots 0 to
				// 2, giving the RGBA byte order the blend call reads.
				controlsElement [4 * i + 3] = (byte)((maskDestination [maskdestinationOffset + i] >> 24) & 0xFF);
				controlsElement [4 * i ] = (byte)((maskDestination [maskdestinationOffset + i] >> 16) & 0xFF);
				controlsElement [4 * i + 1] = (byte)((maskDestination [maskdestinationOffset + i] >> 8) & 0xFF);
				controlsElement [4 * i + 2] = (byte)(maskDestination [maskdestinationOffset + i] & 0xFF);
			}

			// The source offset is zero, since the loop above filled the buffer from zero.
			activeColor.UncheckActivator (
						containerElement.Bitmap [initialY - containerElement.Bounds.Y1],
						(initialX - containerElement.Bounds.X1) * 4,
						count,
						controlsElement,
						0,
						contextImage,
						contextImageOffset);
		}

		/// <summary>
		/// Copies a w by h block from dest into this surface, one row per call and scaled by mask
		/// when one is given.
		/// </summary>
		internal override void HideEmulator(PdfRenderingSurface dest, int initialX, int initialY, int w, int h, int x, int y, IMaskRenderingSurface mask, int srcByteOffset)
		{
			byte[][] contextImage;

			contextImage = (dest as PdfStripRenderingSurface<byte>).Bitmap;

			int maskOffset = initialX;

			int maskRowStep = 0;

			byte[][] src;

			// With no mask, one row of 0xFF bytes is made and reused for every row, so everything
			// blends at full coverage.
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
				// With a mask each row reads its own mask row; without one the step of zero keeps
				// reading row 0.
				maskRowStep = 1;
				src = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < h; i++)
			{
				activeColor.UncheckActivator (
							containerElement.Bitmap [i + y - containerElement.Bounds.Y1],
							(x - containerElement.Bounds.X1) * 4,
							w,
							contextImage [i + initialY - dest.Bounds.Y1],
							initialX * 4,
							src [i * maskRowStep],
							maskOffset);
			}
		}
	}
}
