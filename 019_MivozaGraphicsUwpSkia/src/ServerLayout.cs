/*
 * Rasterizes PDF shadings into four-byte pixels on three kinds of surface: strip surfaces whose
 * Bitmap is an array of int rows, strip surfaces of byte rows, and flat surfaces holding a single
 * int[] or byte[] for the whole image. Each shading kind has one overload per surface kind.
 * DisableProject evaluates a function over a two-dimensional Domain, CopyTemplate projects onto an
 * axis given by four Coords, and BuildXmlFile solves for the circle through each pixel given six
 * Coords. IncreaseTreeNode and ProcessPath pull triangles from a TreeNodeInvoker vertex reader and
 * pass them to ListDisk, which scan-converts each one with OrderDevice. The per-pixel paths invert
 * transform to carry device pixels back into shading space, and they leave uncovered pixels as
 * they were. Int pixels hold alpha, red, green and blue from the high byte down, while byte pixels
 * hold red, green, blue and alpha in memory order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// Holds no instance state: every rasterizer is static and allocates its own scratch buffers
	/// and lookup tables on each call, so separate calls share no data.
	/// </summary>
	internal class ServerLayout
	{
		#region Fields

		/// <summary>
		/// Number of entries in the color lookup tables built by the axial and radial rasterizers.
		/// Each entry is four bytes, so a table takes pathCollection &lt;&lt; 2 = 1024 bytes and
		/// valid indices run 0 to 255. A pixel index at or above this value counts as past the end
		/// of the shading.
		/// </summary>
		internal const int pathCollection =
			256;

		#endregion

		#region Constructors

		public ServerLayout(
			)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the device-to-domain mapping for the function-based rasterizers. It inverts
		/// transform and the shading's own Matrix entry and multiplies the two results, so
		/// TransformPoint on the product takes a pixel coordinate to a point that can be tested
		/// against Domain. When Matrix is absent, the default-constructed PdfMatrix stands in for
		/// it.
		/// </summary>
		private static PdfMatrix CopyDrive(
			GraphicShading
				shading,
			PdfMatrix
				transform)
		{
			PdfMatrix
				shader =
				new PdfMatrix();

			// Only an array value replaces the default matrix; any other entry type fails the
			// as-cast and is ignored. The six numbers are read in order into the PdfMatrix
			// constructor.
			PdfCosArray
				previousNode =
				shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (previousNode != null)
			{
				shader =
					new PdfMatrix(
						previousNode.GetElementAsNumber(0),
						previousNode.GetElementAsNumber(1),
						previousNode.GetElementAsNumber(2),
						previousNode.GetElementAsNumber(3),
						previousNode.GetElementAsNumber(4),
						previousNode.GetElementAsNumber(5));
			}

			// Both matrices are inverted before they are combined because pixels are mapped
			// backwards, from device space into the shading's domain, rather than domain points
			// forwards.
			PdfMatrix
				result =
				new PdfMatrix(
					transform);

			result.Invert();

			PdfMatrix
				selectionList =
				new PdfMatrix(
					shader);

			selectionList.Invert();

			result.Multiply(
				selectionList,
				true);

			return
				result;
		}

		/// <summary>
		/// Finds where the horizontal scanline y crosses the edge (x0,y0)-(x1,y1). The end row of
		/// smaller y counts as crossing, the other does not. Example: edge (0,0)-(10,20) at y=5
		/// gives x=2.5.
		/// </summary>
		private static bool OrderDevice(
			int y,
			double x0,
			double y0,
			double x1,
			double y1,
			ref double x)
		{
			// Horizontal edges never cross a scanline here, and returning early also keeps the
			// division by y1 - y0 below from being a division by zero.
			if (y0 ==
				y1)
				return
					false;

			// Each edge direction tests y against the half-open range from its smaller end y to
			// its larger. The test is written out per case so the end points never need swapping.
			if (y0 <
				y1)
			{
				if (y <
					y0 || y >=
					y1)
					return
						false;
			}
			else if (y <
				y1 ||
				y >=
				y0)
				return
					false;

			// Linear interpolation by the fraction (y - y0) / (y1 - y0). ListDisk applies the same
			// fraction to the three channel values, so position and color stay in step along the
			// edge.
			x =
				x0 +
				(x1 - x0) *
					(y - y0) /
					(y1 - y0);

			return
				true;
		}

		/// <summary>
		/// Fills an int-row strip surface with a function-based shading. Every pixel is mapped
		/// through CopyDrive's result, and only points inside the Domain rectangle get a color from
		/// CalculateColor, converted to RGB and packed into one int. There is one function
		/// evaluation per pixel and no lookup table, because the color depends on two coordinates.
		/// </summary>
		internal static void DisableProject(
			GraphicShading
				shading,
			PdfStripRenderingSurface<int>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfMatrix
				matrix =
				CopyDrive(
					shading,
					transform);

			if (matrix
				== null)
				return;

			// Domain defaults to [0 1 0 1], read as xmin, xmax, ymin, ymax. A Domain with fewer
			// than four numbers draws nothing.
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (addressLength.Length < 4)
				return;

			double
				inlineOrder =
				addressLength.GetElementAsNumber(0);

			double
				loadAssembly =
				addressLength.GetElementAsNumber(1);

			double
				taskOutlet =
				addressLength.GetElementAsNumber(2);

			double
				handlerIndex =
				addressLength.GetElementAsNumber(3);

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			double[]
				extentLoss =
				new double[2];

			double[]
				basement;

			byte[]
				colorServer =
				new byte[4];

			// Byte 3 holds alpha. This overload packs alpha from the parameter directly, while the
			// byte overloads carry this byte along with the color.
			colorServer[3] =
				(byte) alpha;

			int[][]
				formTimeout =
				surface.Bitmap;

			// Rows form the outer loop, so the bitmap is walked row by row. Each pixel is sampled
			// at its integer coordinate (column, row), not at its centre.
			for (int nodePath = 0; nodePath < transmittedSession; nodePath++)
			{
				for (int requestPlace = 0; requestPlace < threadServer; requestPlace++)
				{
					double
						linkConfig =
						requestPlace;

					double
						onDisk =
						nodePath;

					// Both coordinates are passed by ref and come back as the mapped domain-space
					// point, which the tests below read.
					matrix.TransformPoint(
						ref linkConfig,
						ref onDisk);

					// Points outside the Domain rectangle are skipped and keep whatever the
					// surface already holds. The bounds are inclusive, so a point exactly on xmax
					// is still shaded.
					if (linkConfig <
						inlineOrder ||
						linkConfig >
						loadAssembly ||
						onDisk <
						taskOutlet ||
						onDisk >
						handlerIndex)
						continue;

					// The two-element input buffer is reused for every pixel: slot 0 gets the
					// mapped x and slot 1 the mapped y.
					extentLoss[0] =
						linkConfig;

					extentLoss[1] =
						onDisk;

					basement =
						shading.CalculateColor(
							extentLoss);

					shading.ColorSpace.ConvertToRgb(
						basement,
						0,
						colorServer,
						0,
						conversionMode);

					// Example: alpha 255 with RGB bytes 10, 20, 30 packs to 0xFF0A141E.
					formTimeout[nodePath][requestPlace] =
						(alpha << 24) +
						(colorServer[0] << 16) +
						(colorServer[1] << 8) +
						colorServer[2];
				}
			}
		}

		/// <summary>
		/// Uses the same mapping and Domain test as the int-row overload. Each pixel is four
		/// consecutive bytes in its row: red, green and blue from ConvertToRgb, then the alpha byte
		/// set before the loop.
		/// </summary>
		internal static void DisableProject(
			GraphicShading
				shading,
			PdfStripRenderingSurface<byte>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfMatrix
				matrix =
				CopyDrive(
					shading,
					transform);

			if (matrix
				== null)
				return;

			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (addressLength.Length < 4)
				return;

			double
				inlineOrder =
				addressLength.GetElementAsNumber(0);

			double
				loadAssembly =
				addressLength.GetElementAsNumber(1);

			double
				taskOutlet =
				addressLength.GetElementAsNumber(2);

			double
				handlerIndex =
				addressLength.GetElementAsNumber(3);

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			double[]
				extentLoss =
				new double[2];

			double[]
				basement;

			byte[]
				colorServer =
				new byte[4];

			// Written once and carried into every pixel by the four-byte copy below.
			colorServer[3] =
				(byte) alpha;

			byte[][]
				formTimeout =
				surface.Bitmap;

			for (int nodePath = 0; nodePath < transmittedSession; nodePath++)
			{
				for (int requestPlace = 0; requestPlace < threadServer; requestPlace++)
				{
					double
						linkConfig =
						requestPlace;

					double
						onDisk =
						nodePath;

					matrix.TransformPoint(
						ref linkConfig,
						ref onDisk);

					if (linkConfig <
						inlineOrder ||
						linkConfig >
						loadAssembly ||
						onDisk <
						taskOutlet ||
						onDisk >
						handlerIndex)
						continue;

					extentLoss[0] =
						linkConfig;

					extentLoss[1] =
						onDisk;

					basement =
						shading.CalculateColor(
							extentLoss);

					shading.ColorSpace.ConvertToRgb(
						basement,
						0,
						colorServer,
						0,
						conversionMode);

					// The destination offset is column × 4 because each pixel takes four bytes of
					// the row; column 10 starts at byte 40.
					System.Buffer.BlockCopy(
						colorServer,
						0,
						formTimeout[nodePath],
						requestPlace << 2,
						4);
				}
			}
		}

		/// <summary>
		/// Fills an int-row surface with an axial shading. It samples the shading's function 256
		/// times across Domain into a lookup table. For each pixel it then projects the
		/// shading-space point onto the axis from (x0, y0) to (x1, y1) and copies the table entry
		/// for that position. Pixels before the start or past the end get the first or last entry
		/// only when the matching Extend flag is set; otherwise they are left untouched.
		/// </summary>
		internal static void CopyTemplate(
			GraphicShading
				shading,
			PdfStripRenderingSurface<int>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Coords must hold at least x0, y0, x1 and y1; otherwise nothing is drawn.
			if (addressLength
				== null ||
				addressLength.Length < 4)
				return;

			double
				contextShell =
				addressLength.GetElementAsNumber(0);

			double
				fireFence =
				addressLength.GetElementAsNumber(1);

			double
				queueHeader =
				addressLength.GetElementAsNumber(2);

			double
				sizeTray =
				addressLength.GetElementAsNumber(3);

			double
				inlineOrder =
				0.0;

			double
				loadAssembly =
				1.0;

			// Domain gives the function parameter at the start and end of the axis, defaulting to
			// [0 1]. An array with fewer than two numbers keeps the default.
			PdfCosArray
				reply =
				shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (reply
				!= null)
				if (reply.Length >
					1)
				{
					inlineOrder =
						reply.GetElementAsNumber(0);

					loadAssembly =
						reply.GetElementAsNumber(1);
				}

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			// log and dir form the axis vector and extentGain is its squared length, so the
			// projection below gives 0 at the start point and 1 at the end point. Example: coords
			// (0,0)-(100,0) give log 100, dir 0 and extentGain 10000.
			double
				log =
				queueHeader -
				contextShell;

			double
				dir =
				sizeTray -
				fireFence;

			double
				extentGain =
				log *
				log +
				dir *
				dir;

			// Only transform is inverted here; the shading's Matrix entry is not applied on this
			// path.
			PdfMatrix
				matrix =
				new PdfMatrix(
					transform);

			matrix.Invert();

			int[][]
				form =
				surface.Bitmap;

			// Byte offsets within a four-byte table entry: alpha at 3, red at 2, green at 1 and
			// blue at 0. On a little-endian machine this is the memory order of alpha << 24 | r <<
			// 16 | g << 8 | b, so BlockCopy of an entry into an int row yields that packed value.
			int
				offlineServer =
				3;

			int
				inlineView =
				2;

			int
				reportClient =
				1;

			int
				rootConsole =
				0;

			double[]
				extentLoss =
				new double[1];

			double[]
				basement;

			// The table is built once per call, so the function and color conversion run 256 times
			// instead of once per pixel.
			byte[]
				currentAddress =
				new byte[ServerLayout.pathCollection << 2];

			byte[]
				pendingHandler =
				new byte[3];

			for (int policyAccount = 0; policyAccount < ServerLayout.pathCollection; policyAccount++)
			{
				// Entry i samples t0 + (t1 - t0) × i / 256. With Domain [0 1], entry 0 is 0 and
				// entry 255 is 0.99609375; the divisor here is 256, while the pixel index below
				// scales by 255.
				extentLoss[0] =
					(loadAssembly -
						inlineOrder) *
					policyAccount /
					256.0 +
					inlineOrder;

				basement =
					shading.CalculateColor(
						extentLoss);

				shading.ColorSpace.ConvertToRgb(
					basement,
					0,
					pendingHandler,
					0,
					conversionMode);

				currentAddress[4 * policyAccount + offlineServer] =
					(byte) alpha;

				currentAddress[4 * policyAccount + inlineView] =
					pendingHandler[0];

				currentAddress[4 * policyAccount + reportClient] =
					pendingHandler[1];

				currentAddress[4 * policyAccount + rootConsole] =
					pendingHandler[2];
			}

			for (int policyDelta = 0; policyDelta < transmittedSession; policyDelta++)
			{
				for (int policyDefault = 0; policyDefault < threadServer; policyDefault++)
				{
					double
						linkConfig =
						policyDefault;

					double
						onDisk =
						policyDelta;

					matrix.TransformPoint(
						ref linkConfig,
						ref onDisk);

					// Projects the point onto the axis as s = ((x - x0)·dx + (y - y0)·dy) / |d|²,
					// then turns it into an index with s × 255 truncated toward zero. Example:
					// axis (0,0)-(100,0) and point (50,7) give s = 0.5 and index 127. An s between
					// -1/255 and 0 also truncates to 0 and so counts as inside.
					int
						addressReply =
						(int) (((linkConfig - contextShell) * log +
								(onDisk - fireFence) * dir) /
							extentGain * 255.0);

					// Before the start, Extend[0] clamps the index to the first entry; otherwise
					// the pixel is skipped.
					if (addressReply <
						0)
					{
						if (!shading.Extend[0])
							continue;

						addressReply =
							0;
					}
					else if (addressReply >=
						ServerLayout.pathCollection)
					{
						// Past the end, an index of 256 or more is clamped to 255 only when
						// Extend[1] is set.
						if (!shading.Extend[1])
							continue;

						addressReply =
							255;
					}

					// Copies one four-byte entry. The source offset index × 4 and the destination
					// offset column × 4 are both byte offsets, so on an int row the copy writes
					// exactly one int.
					System.Buffer.BlockCopy(
						currentAddress,
						addressReply << 2,
						form[policyDelta],
						policyDefault << 2,
						4);
				}
			}
		}

		/// <summary>
		/// Uses the same axial projection, lookup and Extend handling as the int-row overload. Only
		/// the entry layout differs: red, green and blue at bytes 0, 1 and 2, alpha at 3, matching
		/// the byte-row pixel order.
		/// </summary>
		internal static void CopyTemplate(
			GraphicShading
				shading,
			PdfStripRenderingSurface<byte>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (addressLength
				== null ||
				addressLength.Length < 4)
				return;

			double
				contextShell =
				addressLength.GetElementAsNumber(0);

			double
				fireFence =
				addressLength.GetElementAsNumber(1);

			double
				queueHeader =
				addressLength.GetElementAsNumber(2);

			double
				sizeTray =
				addressLength.GetElementAsNumber(3);

			double
				inlineOrder =
				0.0;

			double
				loadAssembly =
				1.0;

			PdfCosArray
				reply =
				shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (reply
				!= null)
				if (reply.Length >
					1)
				{
					inlineOrder =
						reply.GetElementAsNumber(0);

					loadAssembly =
						reply.GetElementAsNumber(1);
				}

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			double
				log =
				queueHeader -
				contextShell;

			double
				dir =
				sizeTray -
				fireFence;

			double
				extentGain =
				log *
				log +
				dir *
				dir;

			PdfMatrix
				matrix =
				new PdfMatrix(
					transform);

			matrix.Invert();

			// Byte-row entry offsets: red 0, green 1, blue 2, alpha 3.
			int
				rootConsole =
				0;

			int
				reportClient =
				1;

			int
				inlineView =
				2;

			int
				offlineServer =
				3;

			byte[][]
				form =
				surface.Bitmap;

			double[]
				extentLoss =
				new double[1];

			double[]
				basement;

			byte[]
				currentAddress =
				new byte[ServerLayout.pathCollection << 2];

			byte[]
				pendingHandler =
				new byte[3];

			for (int policyAccount = 0; policyAccount < ServerLayout.pathCollection; policyAccount++)
			{
				extentLoss[0] =
					(loadAssembly -
						inlineOrder) *
					policyAccount /
					256.0 +
					inlineOrder;

				basement =
					shading.CalculateColor(
						extentLoss);

				shading.ColorSpace.ConvertToRgb(
					basement,
					0,
					pendingHandler,
					0,
					conversionMode);

				currentAddress[4 * policyAccount + offlineServer] =
					(byte) alpha;

				currentAddress[4 * policyAccount + rootConsole] =
					pendingHandler[0];

				currentAddress[4 * policyAccount + reportClient] =
					pendingHandler[1];

				currentAddress[4 * policyAccount + inlineView] =
					pendingHandler[2];
			}

			for (int policyDelta = 0; policyDelta < transmittedSession; policyDelta++)
			{
				for (int policyDefault = 0; policyDefault < threadServer; policyDefault++)
				{
					double
						linkConfig =
						policyDefault;

					double
						onDisk =
						policyDelta;

					matrix.TransformPoint(
						ref linkConfig,
						ref onDisk);

					int
						addressReply =
						(int) (((linkConfig - contextShell) * log +
								(onDisk - fireFence) * dir) /
							extentGain * 255.0);

					if (addressReply <
						0)
					{
						if (!shading.Extend[0])
							continue;

						addressReply =
							0;
					}
					else if (addressReply >=
						ServerLayout.pathCollection)
					{
						if (!shading.Extend[1])
							continue;

						addressReply =
							255;
					}

					// Table entry and pixel are both four bytes, so the offsets are index × 4 and
					// column × 4.
					System.Buffer.BlockCopy(
						currentAddress,
						addressReply << 2,
						form[policyDelta],
						policyDefault << 2,
						4);
				}
			}
		}

		/// <summary>
		/// Fills an int-row surface with a radial shading between a start circle (x0, y0, r0) and
		/// an end circle (x1, y1, r1). For each pixel it solves a t² + b t + c = 0 for the t at
		/// which the circle with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0) passes through
		/// the mapped point. It picks one root by containment and the Extend flags, then copies the
		/// matching entry of a 256-entry table. Pixels with no real root, a negative radius, or an
		/// index outside the table without the matching Extend flag are left untouched.
		/// </summary>
		internal static void BuildXmlFile(
			GraphicShading
				shading,
			PdfStripRenderingSurface<int>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Coords must hold x0, y0, r0, x1, y1 and r1; with fewer than six numbers nothing is
			// drawn.
			if (addressLength
				== null ||
				addressLength.Length < 6)
				return;

			double
				protocolOrigin =
				addressLength.GetElementAsNumber(0);

			double
				snapshotOutput =
				addressLength.GetElementAsNumber(1);

			double
				frontendOrigin =
				addressLength.GetElementAsNumber(2);

			double
				fileOrigin =
				addressLength.GetElementAsNumber(3);

			double
				invokeGranted =
				addressLength.GetElementAsNumber(4);

			double
				handoffSize =
				addressLength.GetElementAsNumber(5);

			double
				inlineOrder =
				0.0;

			double
				loadAssembly =
				1.0;

			PdfCosArray
				reply =
				shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (reply
				!= null)
				if (reply.Length >
					1)
				{
					inlineOrder =
						reply.GetElementAsNumber(0);

					loadAssembly =
						reply.GetElementAsNumber(1);
				}

			// This is the quadratic's a = |c1 - c0|² - (r1 - r0)², which is the same for every
			// pixel and so computed once. Example: centres (0,0) and (5,0) with radii 0 and 5 give
			// a = 25 - 25 = 0, and the equation becomes linear.
			double
				extentAgent =
				(protocolOrigin -
					fileOrigin) *
				(protocolOrigin -
					fileOrigin) +
				(snapshotOutput -
					invokeGranted) *
				(snapshotOutput -
					invokeGranted) -
				(frontendOrigin -
					handoffSize) *
				(frontendOrigin -
					handoffSize);

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			PdfMatrix
				matrix =
				new PdfMatrix(
					transform);

			matrix.Invert();

			bool
				stackOwner =
				false;

			// This flag is set when the start circle is larger and strictly contains the end
			// circle. In that case the smaller root is preferred below.
			if (frontendOrigin >
				handoffSize)
			{
				// Example: centres 1 apart with radii 10 and 2 give 1 < 8, so the flag is set.
				// With radii 10 and 9 the test 1 < 1 fails.
				double
					responseExtent =
					Math.Sqrt(
						(protocolOrigin -
							fileOrigin) *
						(protocolOrigin -
							fileOrigin) +
						(snapshotOutput -
							invokeGranted) *
						(snapshotOutput -
							invokeGranted));

				if (responseExtent <
					frontendOrigin - handoffSize)
					stackOwner =
						true;
			}

			// Table entry byte offsets for int rows: alpha 3, red 2, green 1, blue 0.
			int
				offlineServer =
				3;

			int
				inlineView =
				2;

			int
				reportClient =
				1;

			int
				rootConsole =
				0;

			int[][]
				form =
				surface.Bitmap;

			double[]
				extentLoss =
				new double[1];

			double[]
				basement;

			// The color table is built exactly as in CopyTemplate, with 256 samples across Domain.
			byte[]
				currentAddress =
				new byte[ServerLayout.pathCollection << 2];

			byte[]
				pendingHandler =
				new byte[3];

			for (int policyAccount = 0; policyAccount < ServerLayout.pathCollection; policyAccount++)
			{
				extentLoss[0] =
					(loadAssembly -
						inlineOrder) *
					policyAccount /
					256.0 +
					inlineOrder;

				basement =
					shading.CalculateColor(
						extentLoss);

				shading.ColorSpace.ConvertToRgb(
					basement,
					0,
					pendingHandler,
					0,
					conversionMode);

				currentAddress[4 * policyAccount + offlineServer] =
					(byte) alpha;

				currentAddress[4 * policyAccount + inlineView] =
					pendingHandler[0];

				currentAddress[4 * policyAccount + reportClient] =
					pendingHandler[1];

				currentAddress[4 * policyAccount + rootConsole] =
					pendingHandler[2];
			}

			for (int policyDelta = 0; policyDelta < transmittedSession; policyDelta++)
			{
				for (int policyDefault = 0; policyDefault < threadServer; policyDefault++)
				{
					double
						linkConfig =
						policyDefault;

					double
						onDisk =
						policyDelta;

					matrix.TransformPoint(
						ref linkConfig,
						ref onDisk);

					// b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)), from expanding |p - c(t)|² =
					// r(t)². Unlike a, it depends on the pixel.
					double
						scriptAppend =
						-2.0f *
						((linkConfig - protocolOrigin) *
							(fileOrigin - protocolOrigin) +
							(onDisk -
								snapshotOutput) *
							(invokeGranted -
								snapshotOutput) +
							frontendOrigin *
							(handoffSize -
								frontendOrigin));

					// c = |p - c0|² - r0², which is negative when the point lies inside the start
					// circle.
					double
						resultChunk =
						(linkConfig -
							protocolOrigin) *
						(linkConfig -
							protocolOrigin) +
						(onDisk -
							snapshotOutput) *
						(onDisk -
							snapshotOutput) -
						frontendOrigin *
						frontendOrigin;

					double
						addressReply;

					// With a exactly zero the equation is b t + c = 0, solved directly as t = -c /
					// b. The negative-radius test further down belongs only to the quadratic
					// branch.
					if (extentAgent ==
						0.0f)
					{
						addressReply =
							-resultChunk /
							scriptAppend;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// point, so the pixel is skipped.
						double
							scriptResults =
							scriptAppend *
							scriptAppend -
							4.0f *
							extentAgent *
							resultChunk;

						if (scriptResults <
							0.0f)
							continue;

						double
							backendSuccess =
							Math.Sqrt(
								scriptResults);

						double
							dentToken,
							ratioShadow;

						// The roots are ordered so dentToken is always the smaller and ratioShadow
						// the larger; dividing by a negative 2a reverses which sign of the root is
						// smaller. Example: concentric circles at (0,0) with r0 0, r1 10 and point
						// (5,0) give a = -100, b = 0, c = 25 and a root of 100. That yields
						// ratioShadow 0.5 and dentToken -0.5.
						if (extentAgent >
							0.0f)
						{
							dentToken =
								(-scriptAppend -
									backendSuccess) /
								(2.0f *
									extentAgent);

							ratioShadow =
								(-scriptAppend +
									backendSuccess) /
								(2.0f *
									extentAgent);
						}
						else
						{
							ratioShadow =
								(-scriptAppend -
									backendSuccess) /
								(2.0f *
									extentAgent);

							dentToken =
								(-scriptAppend +
									backendSuccess) /
								(2.0f *
									extentAgent);
						}

						// Under containment, the smaller root is kept if it is at or past the
						// start or Extend[0] is set; otherwise the larger root is used. In every
						// other case the larger root wins while it is at most 1 or Extend[1] is
						// set, else the smaller one. In the example above, t = 0.5 is chosen.
						if (stackOwner)
						{
							if (dentToken >=
								0.0f ||
								shading.Extend[0])
								addressReply =
									dentToken;

							else
								addressReply =
									ratioShadow;
						}
						else
						{
							if (ratioShadow <=
								1.0f ||
								shading.Extend[1])
								addressReply =
									ratioShadow;

							else
								addressReply =
									dentToken;
						}

						// A negative interpolated radius r0 + t(r1 - r0) at the chosen t means
						// there is no real circle there, so the pixel is skipped.
						if (frontendOrigin +
							addressReply *
							(handoffSize -
								frontendOrigin) <
							0.0f) continue;
					}

					// t becomes a table index by × 255 truncated toward zero: t 0.5 gives 127 and
					// t 1 gives 255.
					int
						extentSelect =
						(int) (addressReply *
							255.0f);

					// Clamping mirrors CopyTemplate: below 0 needs Extend[0], and 256 or more
					// needs Extend[1]. The tests are separate ifs, and an index already clamped to
					// 0 cannot trigger the second.
					if (extentSelect <
						0)
					{
						if (!shading.Extend[0])
							continue;

						extentSelect =
							0;
					}

					if (extentSelect >=
						ServerLayout.pathCollection)
					{
						if (!shading.Extend[1])
							continue;

						extentSelect =
							255;
					}

					// Copies a four-byte entry to byte offset column × 4 of the row, which on an
					// int row is one packed pixel.
					System.Buffer.BlockCopy(
						currentAddress,
						extentSelect << 2,
						form[policyDelta],
						policyDefault << 2,
						4);
				}
			}
		}

		/// <summary>
		/// Radial shading for byte-row surfaces, with the same quadratic, root choice and clamping
		/// as the int-row overload. Table entries are laid out red, green, blue, alpha to match the
		/// bytes of a pixel.
		/// </summary>
		internal static void BuildXmlFile(
			GraphicShading
				shading,
			PdfStripRenderingSurface<byte>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (addressLength
				== null ||
				addressLength.Length < 6)
				return;

			double
				protocolOrigin =
				addressLength.GetElementAsNumber(0);

			double
				snapshotOutput =
				addressLength.GetElementAsNumber(1);

			double
				frontendOrigin =
				addressLength.GetElementAsNumber(2);

			double
				fileOrigin =
				addressLength.GetElementAsNumber(3);

			double
				invokeGranted =
				addressLength.GetElementAsNumber(4);

			double
				handoffSize =
				addressLength.GetElementAsNumber(5);

			double
				inlineOrder =
				0.0;

			double
				loadAssembly =
				1.0;

			PdfCosArray
				reply =
				shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (reply
				!= null)
				if (reply.Length >
					1)
				{
					inlineOrder =
						reply.GetElementAsNumber(0);

					loadAssembly =
						reply.GetElementAsNumber(1);
				}

			double
				extentAgent =
				(protocolOrigin -
					fileOrigin) *
				(protocolOrigin -
					fileOrigin) +
				(snapshotOutput -
					invokeGranted) *
				(snapshotOutput -
					invokeGranted) -
				(frontendOrigin -
					handoffSize) *
				(frontendOrigin -
					handoffSize);

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			PdfMatrix
				matrix =
				new PdfMatrix(
					transform);

			matrix.Invert();

			bool
				stackOwner =
				false;

			// The same containment test as the int-row overload, written as one nested condition.
			if (frontendOrigin >
				handoffSize)
				if (Math.Sqrt(
						(protocolOrigin -
							fileOrigin) *
						(protocolOrigin -
							fileOrigin) +
						(snapshotOutput -
							invokeGranted) *
						(snapshotOutput -
							invokeGranted)) <
					frontendOrigin - handoffSize)
					stackOwner =
						true;

			// Byte-row entry offsets: red 0, green 1, blue 2, alpha 3.
			int
				rootConsole =
				0;

			int
				reportClient =
				1;

			int
				inlineView =
				2;

			int
				offlineServer =
				3;

			byte[][]
				form =
				surface.Bitmap;

			double[]
				extentLoss =
				new double[1];

			double[]
				basement;

			byte[]
				currentAddress =
				new byte[ServerLayout.pathCollection << 2];

			byte[]
				pendingHandler =
				new byte[3];

			for (int policyAccount = 0; policyAccount < ServerLayout.pathCollection; policyAccount++)
			{
				extentLoss[0] =
					(loadAssembly -
						inlineOrder) *
					policyAccount /
					256.0 +
					inlineOrder;

				basement =
					shading.CalculateColor(
						extentLoss);

				shading.ColorSpace.ConvertToRgb(
					basement,
					0,
					pendingHandler,
					0,
					conversionMode);

				currentAddress[4 * policyAccount + offlineServer] =
					(byte) alpha;

				currentAddress[4 * policyAccount + rootConsole] =
					pendingHandler[0];

				currentAddress[4 * policyAccount + reportClient] =
					pendingHandler[1];

				currentAddress[4 * policyAccount + inlineView] =
					pendingHandler[2];
			}

			for (int policyDelta = 0; policyDelta < transmittedSession; policyDelta++)
			{
				for (int policyDefault = 0; policyDefault < threadServer; policyDefault++)
				{
					double
						linkConfig =
						policyDefault;

					double
						onDisk =
						policyDelta;

					matrix.TransformPoint(
						ref linkConfig,
						ref onDisk);

					double
						scriptAppend =
						-2.0f *
						((linkConfig - protocolOrigin) *
							(fileOrigin - protocolOrigin) +
							(onDisk -
								snapshotOutput) *
							(invokeGranted -
								snapshotOutput) +
							frontendOrigin *
							(handoffSize -
								frontendOrigin));

					double
						resultChunk =
						(linkConfig -
							protocolOrigin) *
						(linkConfig -
							protocolOrigin) +
						(onDisk -
							snapshotOutput) *
						(onDisk -
							snapshotOutput) -
						frontendOrigin *
						frontendOrigin;

					double
						addressReply;

					// An exact-zero a switches to the linear solution t = -c / b.
					if (extentAgent ==
						0.0f)
					{
						addressReply =
							-resultChunk /
							scriptAppend;
					}
					else
					{
						double
							scriptResults =
							scriptAppend *
							scriptAppend -
							4.0f *
							extentAgent *
							resultChunk;

						// No real root, so the pixel keeps its current value.
						if (scriptResults <
							0.0f) continue;

						double
							backendSuccess =
							Math.Sqrt(
								scriptResults);

						double
							dentToken,
							ratioShadow;

						if (extentAgent >
							0.0f)
						{
							dentToken =
								(-scriptAppend -
									backendSuccess) /
								(2.0f *
									extentAgent);

							ratioShadow =
								(-scriptAppend +
									backendSuccess) /
								(2.0f *
									extentAgent);
						}
						else
						{
							ratioShadow =
								(-scriptAppend -
									backendSuccess) /
								(2.0f *
									extentAgent);

							dentToken =
								(-scriptAppend +
									backendSuccess) /
								(2.0f *
									extentAgent);
						}

						// Root choice and the negative-radius rejection follow the int-row
						// overload step for step.
						if (stackOwner)
						{
							if (dentToken >=
								0.0f ||
								shading.Extend[0])
								addressReply =
									dentToken;

							else
								addressReply =
									ratioShadow;
						}
						else
						{
							if (ratioShadow <=
								1.0f ||
								shading.Extend[1])
								addressReply =
									ratioShadow;

							else
								addressReply =
									dentToken;
						}

						if (frontendOrigin +
							addressReply *
							(handoffSize -
								frontendOrigin) <
							0.0f) continue;
					}

					int
						extentSelect =
						(int) (addressReply *
							255.0f);

					if (extentSelect <
						0)
					{
						if (!shading.Extend[0])
							continue;

						extentSelect =
							0;
					}

					if (extentSelect >=
						ServerLayout.pathCollection)
					{
						if (!shading.Extend[1])
							continue;

						extentSelect =
							255;
					}

					// Entry and pixel are four bytes each, so column 10 starts at byte 40 of the
					// row.
					System.Buffer.BlockCopy(
						currentAddress,
						extentSelect << 2,
						form[policyDelta],
						policyDefault << 2,
						4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh on an int-row surface. Until ResolveDirectory is true,
		/// each JoinProcess call fills one vertex and returns a flag that decides how the vertex
		/// joins the previous triangle. Every step ends by filling the current three-vertex window
		/// with ListDisk. ListDisk uses vertex x and y directly as device pixel positions, so
		/// JoinProcess, which receives transform and conversionMode, must deliver them in device
		/// space.
		/// </summary>
		internal static void IncreaseTreeNode(
			GraphicShading
				shading,
			PdfStripRenderingSurface<int>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			TreeNodeInvoker
				matchItem =
				new TreeNodeInvoker();

			// When UnregisterDeployment returns false for this shading, nothing is drawn.
			if (!matchItem.UnregisterDeployment(
				shading))
				return;

			ComponentSet[]
				compilerWidget =
				new ComponentSet[3]
				{
					new ComponentSet(),
					new ComponentSet(),
					new ComponentSet()
				};

			while (!matchItem.ResolveDirectory)
			{
				// A fresh ComponentSet is created for every vertex because, after a nonzero flag,
				// it stays in the window and must not be overwritten by the next read.
				ComponentSet
					previousStack =
					new ComponentSet();

				int
					uploadUsage =
					matchItem.JoinProcess(
						previousStack,
						transform,
						conversionMode);

				// Flag 0 starts a new triangle: this vertex becomes slot 0, and two more are read
				// into the objects in slots 1 and 2.
				if (uploadUsage ==
					0)
				{
					compilerWidget[0] =
						previousStack;

					for (int scanMatch = 1; scanMatch < 3; scanMatch++)
						matchItem.JoinProcess(
							compilerWidget[scanMatch],
							transform,
							conversionMode);
				}
				else
				{
					// Flag 1 keeps old slots 1 and 2 and adds the new vertex; any other nonzero
					// flag keeps slot 0 and old slot 2. Example: with window A, B, C and new
					// vertex D, flag 1 gives B, C, D and flag 2 gives A, C, D.
					if (uploadUsage ==
						1)
						compilerWidget[0] =
							compilerWidget[1];

					compilerWidget[1] =
						compilerWidget[2];

					compilerWidget[2] =
						previousStack;
				}

				// Draws one triangle per loop step, so n vertices read after a flag-0 start
				// produce n - 2 triangles.
				ListDisk(
					surface,
					alpha,
					compilerWidget);
			}
		}

		/// <summary>
		/// Uses the same triangle-window logic as the int-row overload. Only the ListDisk overload
		/// differs, writing four-byte red, green, blue, alpha pixels.
		/// </summary>
		internal static void IncreaseTreeNode(
			GraphicShading
				shading,
			PdfStripRenderingSurface<byte>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			TreeNodeInvoker
				matchItem =
				new TreeNodeInvoker();

			if (!matchItem.UnregisterDeployment(
				shading))
				return;

			ComponentSet[]
				compilerWidget =
				new ComponentSet[3]
				{
					new ComponentSet(),
					new ComponentSet(),
					new ComponentSet()
				};

			while (!matchItem.ResolveDirectory)
			{
				ComponentSet
					previousStack =
					new ComponentSet();

				int
					uploadUsage =
					matchItem.JoinProcess(
						previousStack,
						transform,
						conversionMode);

				if (uploadUsage ==
					0)
				{
					compilerWidget[0] =
						previousStack;

					for (int scanMatch = 1; scanMatch < 3; scanMatch++)
						matchItem.JoinProcess(
							compilerWidget[scanMatch],
							transform,
							conversionMode);
				}
				else
				{
					if (uploadUsage ==
						1)
						compilerWidget[0] =
							compilerWidget[1];

					compilerWidget[1] =
						compilerWidget[2];

					compilerWidget[2] =
						previousStack;
				}

				ListDisk(
					surface,
					alpha,
					compilerWidget);
			}
		}

		/// <summary>
		/// Draws a lattice mesh on an int-row surface. FormatDialog reads vertices in rows of
		/// VerticesPerRow into one half of a two-row buffer. Each new row is paired with the
		/// previous one, and every cell between adjacent columns is split into two triangles for
		/// ListDisk. The halves swap roles after each row, and drawing stops as soon as
		/// FormatDialog cannot fill a row.
		/// </summary>
		internal static void ProcessPath(
			GraphicShading
				shading,
			PdfStripRenderingSurface<int>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			// VerticesPerRow defaults to 0 and is truncated to an int. Fewer than two vertices per
			// row leaves no cells, so nothing is drawn.
			int
				policyMetrics =
				(int) shading.CosShading.GetKeyValueAsNumber(
					PdfNames.VerticesPerRow,
					0.0);

			if (policyMetrics <
				2) return;

			TreeNodeInvoker
				matchItem =
				new TreeNodeInvoker();

			if (!matchItem.UnregisterDeployment(
				shading))
				return;

			// Two rows of slots, allocated once and passed to FormatDialog for every row of the
			// mesh.
			ComponentSet[]
				transactionScript =
				new ComponentSet[policyMetrics << 1];

			for (int onPath = 0; onPath < transactionScript.Length; onPath++)
				transactionScript[onPath] =
					new ComponentSet();

			// Fills the first row to start. If the data is too short for that, nothing is drawn.
			if (!matchItem.FormatDialog(
				transactionScript,
				0,
				policyMetrics,
				transform,
				conversionMode))
				return;

			// usageWork selects which half holds the previous row: 0 means slots 0..n-1 and 1
			// means slots n..2n-1.
			int
				usageWork =
				0;

			while (true)
			{
				// schedBundle is the start of the previous row and planForm the start of the half
				// being refilled. Example with n = 3 and usageWork 0: the previous row sits in
				// slots 0-2 and the next row is read into slots 3-5.
				int
					schedBundle =
					usageWork *
					policyMetrics;

				int
					planForm =
					(1 - usageWork) *
					policyMetrics;

				// This is the loop's only exit: a failed row read ends the method after all
				// complete cells have been drawn.
				if (!matchItem.FormatDialog(
					transactionScript,
					planForm,
					policyMetrics,
					transform,
					conversionMode))
					return;

				ComponentSet[]
					compileRule =
					new ComponentSet[3];

				// For the cell between columns i - 1 and i, the first triangle is (prev i, next i
				// - 1, prev i - 1). The second keeps the first two vertices and adds next i, so
				// both triangles share the diagonal from prev i to next i - 1. Each pair of rows
				// yields 2(n - 1) triangles.
				for (int peerSize = 1; peerSize < policyMetrics; peerSize++)
				{
					compileRule[0] =
						transactionScript[
							schedBundle +
							peerSize];

					compileRule[1] =
						transactionScript[
							planForm +
							peerSize -
							1];

					compileRule[2] =
						transactionScript[
							schedBundle +
							peerSize -
							1];

					ListDisk(
						surface,
						alpha,
						compileRule);

					compileRule[2] =
						transactionScript[
							planForm +
							peerSize];

					ListDisk(
						surface,
						alpha,
						compileRule);
				}

				// Swaps halves so the row just read becomes the previous row and the older row's
				// slots are refilled next.
				usageWork =
					1 - usageWork;
			}
		}

		/// <summary>
		/// Lattice mesh for byte-row surfaces, stepping rows and splitting cells exactly as the
		/// int-row overload does.
		/// </summary>
		internal static void ProcessPath(
			GraphicShading
				shading,
			PdfStripRenderingSurface<byte>
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			int
				policyMetrics =
				(int) shading.CosShading.GetKeyValueAsNumber(
					PdfNames.VerticesPerRow,
					0.0);

			if (policyMetrics <
				2) return;

			TreeNodeInvoker
				matchItem =
				new TreeNodeInvoker();

			if (!matchItem.UnregisterDeployment(
				shading))
				return;

			ComponentSet[]
				transactionScript =
				new ComponentSet[policyMetrics << 1];

			for (int onPath = 0; onPath < transactionScript.Length; onPath++)
				transactionScript[onPath] =
					new ComponentSet();

			if (!matchItem.FormatDialog(
				transactionScript,
				0,
				policyMetrics,
				transform,
				conversionMode))
				return;

			int
				usageWork =
				0;

			while (true)
			{
				int
					schedBundle =
					usageWork *
					policyMetrics;

				int
					planForm =
					(1 - usageWork) *
					policyMetrics;

				if (!matchItem.FormatDialog(
					transactionScript,
					planForm,
					policyMetrics,
					transform,
					conversionMode))
					return;

				ComponentSet[]
					compileRule =
					new ComponentSet[3];

				for (int peerSize = 1; peerSize < policyMetrics; peerSize++)
				{
					compileRule[0] =
						transactionScript[
							schedBundle +
							peerSize];

					compileRule[1] =
						transactionScript[
							planForm +
							peerSize -
							1];

					compileRule[2] =
						transactionScript[
							schedBundle +
							peerSize -
							1];

					ListDisk(
						surface,
						alpha,
						compileRule);

					compileRule[2] =
						transactionScript[
							planForm +
							peerSize];

					ListDisk(
						surface,
						alpha,
						compileRule);
				}

				usageWork =
					1 - usageWork;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into an int-row surface with linear color interpolation. For
		/// each covered row it finds the edge crossings, interpolates the three channel values
		/// along those edges, then steps the values linearly across the span between the two
		/// crossings. Channel values are treated as 0..1 and turned into bytes by × 255 with
		/// rounding.
		/// </summary>
		private static void ListDisk(
			PdfStripRenderingSurface<int>
				surface,
			int
				alpha,
			ComponentSet[]
				vertices)
		{
			// midError and trampoline end as the smallest and largest vertex y. If they are equal,
			// the triangle has zero height and there are no rows to fill.
			double
				midError =
				vertices[0].generatorEnabled;

			double
				trampoline =
				vertices[0].generatorEnabled;

			for (int counterLock = 1; counterLock < 3; counterLock++)
			{
				if (midError >
					vertices[counterLock].generatorEnabled)
					midError =
						vertices[counterLock].generatorEnabled;

				if (trampoline <
					vertices[counterLock].generatorEnabled)
					trampoline =
						vertices[counterLock].generatorEnabled;
			}

			if (midError ==
				trampoline)
				return;

			// The row range runs from floor(min y) to ceil(max y), clipped to 0 here and to Height
			// - 1 below. Example: vertex y values 1.5, 4.2 and 8 give rows 1 to 8, and row 1,
			// lying above the triangle, finds no crossings.
			int
				graphicExtent =
				(int) Math.Floor(
					midError);

			int
				functionWrapper =
				(int) Math.Ceiling(
					trampoline);

			if (graphicExtent <
				0)
				graphicExtent =
					0;

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			byte[]
				colorServer =
				new byte[4];

			double[]
				extentLoss =
				new double[3];

			double[]
				onCell =
				new double[3];

			double[]
				intentOutput =
				new double[3];

			double[]
				responseRow =
				new double[3];

			int[][]
				form =
				surface.Bitmap;

			// Int-row byte offsets: alpha 3, first channel 2, second 1, third 0. A little-endian
			// int therefore reads alpha << 24 | c1 << 16 | c2 << 8 | c3.
			int
				offlineServer =
				3,
				inlineView =
				2,
				reportClient =
				1,
				rootConsole =
				0;

			colorServer[offlineServer] =
				(byte) alpha;

			if (functionWrapper >=
				transmittedSession)
				functionWrapper =
					transmittedSession -
					1;

			for (int headerNext = graphicExtent; headerNext <= functionWrapper; headerNext++)
			{
				int
					formList =
					0;

				// Walks the edges 0→1, 1→2 and 2→0. Each crossing appends its x and its channel
				// values at this y, and formList counts the crossings.
				for (int onGroup = 0; onGroup < 3; onGroup++)
				{
					ComponentSet
						defaultClient =
						vertices[onGroup];

					ComponentSet
						loadEscape =
						vertices[
							(onGroup + 1) %
							3];

					if (OrderDevice(
						headerNext,
						defaultClient.pathCollection,
						defaultClient.generatorEnabled,
						loadEscape.pathCollection,
						loadEscape.generatorEnabled,
						ref extentLoss[formList]))
					{
						// Interpolates with the same fraction OrderDevice used for x. OrderDevice
						// returns true only when the two end y values differ, so the divisor is
						// nonzero.
						onCell[formList] =
							defaultClient.sessionLength +
							(loadEscape.sessionLength -
								defaultClient.sessionLength) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						intentOutput[formList] =
							defaultClient.currentFilter +
							(loadEscape.currentFilter -
								defaultClient.currentFilter) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						responseRow[formList] =
							defaultClient.rootOutput +
							(loadEscape.rootOutput -
								defaultClient.rootOutput) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						formList++;
					}
				}

				// Only rows crossed by exactly two edges are filled. A row through a vertex is
				// counted once, as each edge leaves out its end row of larger y.
				if (formList ==
					2)
				{
					int
						rolePacket,
						sessionUpdate,
						logAdapter,
						policyOwner;

					// Orders the two crossings so logAdapter indexes the left one and policyOwner
					// the right. Example: crossings at 6.7 and 2.3 give logAdapter 1 and a span
					// from 2 to 7 exclusive, which covers columns 2 to 6.
					if (extentLoss[0] <
						extentLoss[1])
					{
						rolePacket =
							(int) Math.Floor(
								extentLoss[0]);

						sessionUpdate =
							(int) Math.Ceiling(
								extentLoss[1]);

						logAdapter =
							0;

						policyOwner =
							1;
					}
					else
					{
						rolePacket =
							(int) Math.Floor(
								extentLoss[1]);

						sessionUpdate =
							(int) Math.Ceiling(
								extentLoss[0]);

						logAdapter =
							1;

						policyOwner =
							0;
					}

					int
						midFence =
						rolePacket;

					int
						dispatchTarget =
						sessionUpdate;

					// Clips the span to [0, Width). The starting channel values are advanced by
					// the clipped-off columns, so colors land where they would without clipping.
					if (midFence <
						0)
						midFence =
							0;

					if (dispatchTarget >
						threadServer)
						dispatchTarget =
							threadServer;

					// Each channel's per-column step is the left-to-right difference divided by
					// the unclipped span width. When both crossings round to the same integer the
					// width is zero, but the loop then runs no times, so the step is never used.
					double
						extentsHandler =
						(onCell[policyOwner] -
							onCell[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						firmwareArray =
						(intentOutput[policyOwner] -
							intentOutput[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						selectorSerial =
						(responseRow[policyOwner] -
							responseRow[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						extentsServer =
						onCell[logAdapter] +
						(midFence -
							rolePacket) *
						extentsHandler;

					double
						codingHeader =
						intentOutput[logAdapter] +
						(midFence -
							rolePacket) *
						firmwareArray;

					double
						triggerFactor =
						responseRow[logAdapter] +
						(midFence -
							rolePacket) *
						selectorSerial;

					// The accumulators advance before each write, so column rolePacket + k
					// receives the left value plus k + 1 steps.
					for (int policyNumber = midFence; policyNumber < dispatchTarget; policyNumber++)
					{
						extentsServer +=
							extentsHandler;

						codingHeader +=
							firmwareArray;

						triggerFactor +=
							selectorSerial;

						// Adding 0.5 before the byte cast rounds to nearest: a value of 0.5 gives
						// 128.
						colorServer[inlineView] =
							(byte) (extentsServer *
								255.0f +
								0.5f);

						colorServer[reportClient] =
							(byte) (codingHeader *
								255.0f +
								0.5f);

						colorServer[rootConsole] =
							(byte) (triggerFactor *
								255.0f +
								0.5f);

						// Writes one four-byte pixel at byte offset column × 4 of row headerNext.
						System.Buffer.BlockCopy(
							colorServer,
							0,
							form[headerNext],
							policyNumber << 2,
							4);
					}
				}
			}
		}

		/// <summary>
		/// Same triangle scan conversion as the int-row overload. The three channels go to bytes 0,
		/// 1 and 2 and alpha to byte 3 of each four-byte pixel.
		/// </summary>
		private static void ListDisk(
			PdfStripRenderingSurface<byte>
				surface,
			int
				alpha,
			ComponentSet[]
				vertices)
		{
			double
				midError =
				vertices[0].generatorEnabled;

			double
				trampoline =
				vertices[0].generatorEnabled;

			for (int counterLock = 1; counterLock < 3; counterLock++)
			{
				if (midError >
					vertices[counterLock].generatorEnabled)
					midError =
						vertices[counterLock].generatorEnabled;

				if (trampoline <
					vertices[counterLock].generatorEnabled)
					trampoline =
						vertices[counterLock].generatorEnabled;
			}

			if (midError ==
				trampoline)
				return;

			int
				graphicExtent =
				(int) Math.Floor(
					midError);

			int
				functionWrapper =
				(int) Math.Ceiling(
					trampoline);

			if (graphicExtent <
				0)
				graphicExtent =
					0;

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			byte[]
				colorServer =
				new byte[4];

			double[]
				extentLoss =
				new double[3];

			double[]
				onCell =
				new double[3];

			double[]
				intentOutput =
				new double[3];

			double[]
				responseRow =
				new double[3];

			// Byte-row offsets: first channel 0, second 1, third 2, alpha 3.
			int
				rootConsole =
				2,
				reportClient =
				1,
				inlineView =
				0,
				offlineServer =
				3;

			byte[][]
				form =
				surface.Bitmap;

			colorServer[offlineServer] =
				(byte) alpha;

			// Clips the last row to Height - 1 so headerNext always indexes an existing row.
			if (functionWrapper >=
				transmittedSession)
				functionWrapper =
					transmittedSession -
					1;

			for (int headerNext = graphicExtent; headerNext <= functionWrapper; headerNext++)
			{
				int
					formList =
					0;

				for (int onGroup = 0; onGroup < 3; onGroup++)
				{
					ComponentSet
						defaultClient =
						vertices[onGroup];

					ComponentSet
						loadEscape =
						vertices[
							(onGroup + 1) %
							3];

					if (OrderDevice(
						headerNext,
						defaultClient.pathCollection,
						defaultClient.generatorEnabled,
						loadEscape.pathCollection,
						loadEscape.generatorEnabled,
						ref extentLoss[formList]))
					{
						onCell[formList] =
							defaultClient.sessionLength +
							(loadEscape.sessionLength -
								defaultClient.sessionLength) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						intentOutput[formList] =
							defaultClient.currentFilter +
							(loadEscape.currentFilter -
								defaultClient.currentFilter) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						responseRow[formList] =
							defaultClient.rootOutput +
							(loadEscape.rootOutput -
								defaultClient.rootOutput) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						formList++;
					}
				}

				if (formList ==
					2)
				{
					int
						rolePacket,
						sessionUpdate,
						logAdapter,
						policyOwner;

					if (extentLoss[0] <
						extentLoss[1])
					{
						rolePacket =
							(int) Math.Floor(
								extentLoss[0]);

						sessionUpdate =
							(int) Math.Ceiling(
								extentLoss[1]);

						logAdapter =
							0;

						policyOwner =
							1;
					}
					else
					{
						rolePacket =
							(int) Math.Floor(
								extentLoss[1]);

						sessionUpdate =
							(int) Math.Ceiling(
								extentLoss[0]);

						logAdapter =
							1;

						policyOwner =
							0;
					}

					int
						midFence =
						rolePacket;

					int
						dispatchTarget =
						sessionUpdate;

					if (midFence <
						0)
						midFence =
							0;

					if (dispatchTarget >
						threadServer)
						dispatchTarget =
							threadServer;

					double
						extentsHandler =
						(onCell[policyOwner] -
							onCell[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						firmwareArray =
						(intentOutput[policyOwner] -
							intentOutput[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						selectorSerial =
						(responseRow[policyOwner] -
							responseRow[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						extentsServer =
						onCell[logAdapter] +
						(midFence -
							rolePacket) *
						extentsHandler;

					double
						codingHeader =
						intentOutput[logAdapter] +
						(midFence -
							rolePacket) *
						firmwareArray;

					double
						triggerFactor =
						responseRow[logAdapter] +
						(midFence -
							rolePacket) *
						selectorSerial;

					for (int policyNumber = midFence; policyNumber < dispatchTarget; policyNumber++)
					{
						extentsServer +=
							extentsHandler;

						codingHeader +=
							firmwareArray;

						triggerFactor +=
							selectorSerial;

						colorServer[inlineView] =
							(byte) (extentsServer *
								255.0f +
								0.5f);

						colorServer[reportClient] =
							(byte) (codingHeader *
								255.0f +
								0.5f);

						colorServer[rootConsole] =
							(byte) (triggerFactor *
								255.0f +
								0.5f);

						System.Buffer.BlockCopy(
							colorServer,
							0,
							form[headerNext],
							policyNumber << 2,
							4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a surface whose Bitmap is one flat array.
		/// PdfIntRenderingSurface holds one int per pixel and PdfByteRenderingSurface four bytes
		/// per pixel, both indexed by row × Width + column. Mapping, Domain test and color
		/// conversion match the strip overloads, and a surface of neither type is left unchanged.
		/// </summary>
		internal static void DisableProject(
			GraphicShading
				shading,
			PdfRenderingSurface
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfMatrix
				matrix =
				CopyDrive(
					shading,
					transform);

			if (matrix
				== null)
				return;

			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (addressLength.Length < 4)
				return;

			double
				inlineOrder =
				addressLength.GetElementAsNumber(0);

			double
				loadAssembly =
				addressLength.GetElementAsNumber(1);

			double
				taskOutlet =
				addressLength.GetElementAsNumber(2);

			double
				handlerIndex =
				addressLength.GetElementAsNumber(3);

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			double[]
				extentLoss =
				new double[2];

			double[]
				basement;

			byte[]
				colorServer =
				new byte[4];

			colorServer[3] =
				(byte) alpha;

			PdfIntRenderingSurface
				formTimeout =
				surface as PdfIntRenderingSurface;

			if (formTimeout
				!= null)
			{
				int[]
					formCounter =
					formTimeout.Bitmap;

				for (int nodePath = 0; nodePath < transmittedSession; nodePath++)
				{
					for (int requestPlace = 0; requestPlace < threadServer; requestPlace++)
					{
						double
							xScale =
							requestPlace;

						double
							kerningConfig =
							nodePath;

						matrix.TransformPoint(
							ref xScale,
							ref kerningConfig);

						if (xScale <
							inlineOrder ||
							xScale >
							loadAssembly ||
							kerningConfig <
							taskOutlet ||
							kerningConfig >
							handlerIndex)
							continue;

						extentLoss[0] =
							xScale;

						extentLoss[1] =
							kerningConfig;

						basement =
							shading.CalculateColor(
								extentLoss);

						shading.ColorSpace.ConvertToRgb(
							basement,
							0,
							colorServer,
							0,
							conversionMode);

						// The flat index is row × Width + column; for example Width 100, row 2 and
						// column 5 give 205.
						formCounter[nodePath * threadServer +
							requestPlace] = (alpha << 24) +
							(colorServer[0] << 16) +
							(colorServer[1] << 8) +
							colorServer[2];
					}
				}
			}
			else
			{
				PdfByteRenderingSurface
					timeoutItem =
					surface as PdfByteRenderingSurface;

				if (timeoutItem
					!= null)
				{
					byte[]
						extentDecision =
						timeoutItem.Bitmap;

					for (int requestCurrent = 0; requestCurrent < transmittedSession; requestCurrent++)
					{
						for (int requestMount = 0; requestMount < threadServer; requestMount++)
						{
							double
								shadingRange =
								requestMount;

							double
								shadingPlot =
								requestCurrent;

							matrix.TransformPoint(
								ref shadingRange,
								ref shadingPlot);

							if (shadingRange <
								inlineOrder ||
								shadingRange >
								loadAssembly ||
								shadingPlot <
								taskOutlet ||
								shadingPlot >
								handlerIndex)
								continue;

							extentLoss[0] =
								shadingRange;

							extentLoss[1] =
								shadingPlot;

							basement =
								shading.CalculateColor(
									extentLoss);

							shading.ColorSpace.ConvertToRgb(
								basement,
								0,
								colorServer,
								0,
								conversionMode);

							// The pixel's byte offset is (row × Width + column) × 4.
							System.Buffer.BlockCopy(
								colorServer,
								0,
								extentDecision,
								(requestCurrent * threadServer + requestMount)
								<< 2,
								4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading for a flat surface. The lookup table and projection match the strip
		/// overloads, and the concrete surface type decides both the byte order of table entries
		/// and which Bitmap array receives the copies.
		/// </summary>
		internal static void CopyTemplate(
			GraphicShading
				shading,
			PdfRenderingSurface
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (addressLength
				== null ||
				addressLength.Length < 4)
				return;

			double
				contextShell =
				addressLength.GetElementAsNumber(0);

			double
				fireFence =
				addressLength.GetElementAsNumber(1);

			double
				queueHeader =
				addressLength.GetElementAsNumber(2);

			double
				sizeTray =
				addressLength.GetElementAsNumber(3);

			double
				inlineOrder =
				0.0;

			double
				loadAssembly =
				1.0;

			PdfCosArray
				reply =
				shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (reply
				!= null)
				if (reply.Length >
					1)
				{
					inlineOrder =
						reply.GetElementAsNumber(0);

					loadAssembly =
						reply.GetElementAsNumber(1);
				}

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			double
				log =
				queueHeader -
				contextShell;

			double
				dir =
				sizeTray -
				fireFence;

			double
				extentGain =
				log *
				log +
				dir *
				dir;

			PdfMatrix
				matrix =
				new PdfMatrix(
					transform);

			matrix.Invert();

			// Held as Array so a single BlockCopy call serves both int[] and byte[] bitmaps. It
			// stays null, and nothing is drawn, when the surface is of neither flat type.
			Array
				rootSnapshot =
				null;
			// Entry byte offsets, set below to match the bitmap's pixel layout.
			int
				rootConsole =
				0, reportClient =
				0, inlineView =
				0, offlineServer =
				0;

			PdfIntRenderingSurface
				extentRole =
				surface as PdfIntRenderingSurface;

			if (extentRole
				!= null)
			{
				rootSnapshot =
					extentRole.Bitmap;

				offlineServer =
				3;
				inlineView =
				2;
				reportClient =
				1;
				rootConsole =
				0;
			}
			else
			{
				PdfByteRenderingSurface
					queueJustify =
					surface as PdfByteRenderingSurface;

				if (queueJustify
					!= null)
				{
					inlineView =
					0;
					reportClient =
					1;
					rootConsole =
					2;
					offlineServer =
					3;

					rootSnapshot =
						queueJustify.Bitmap;
				}
			}

			if (rootSnapshot
				!= null)
			{
				double[]
					extentLoss =
					new double[1];

				double[]
					basement;

				byte[]
					currentAddress =
					new byte[ServerLayout.pathCollection << 2];

				byte[]
					pendingHandler =
					new byte[3];

				for (int policyAccount = 0; policyAccount < ServerLayout.pathCollection; policyAccount++)
				{
					extentLoss[0] =
						(loadAssembly -
							inlineOrder) *
						policyAccount /
						256.0 +
						inlineOrder;

					basement =
						shading.CalculateColor(
							extentLoss);

					shading.ColorSpace.ConvertToRgb(
						basement,
						0,
						pendingHandler,
						0,
						conversionMode);

					currentAddress[4 * policyAccount + offlineServer] =
						(byte) alpha;

					currentAddress[4 * policyAccount + inlineView] =
						pendingHandler[0];

					currentAddress[4 * policyAccount + reportClient] =
						pendingHandler[1];

					currentAddress[4 * policyAccount + rootConsole] =
						pendingHandler[2];
				}

				for (int policyDelta = 0; policyDelta < transmittedSession; policyDelta++)
				{
					for (int policyDefault = 0; policyDefault < threadServer; policyDefault++)
					{
						double
							linkConfig =
							policyDefault;

						double
							onDisk =
							policyDelta;

						matrix.TransformPoint(
							ref linkConfig,
							ref onDisk);

						int
							addressReply =
							(int) (((linkConfig - contextShell) * log +
									(onDisk - fireFence) * dir) /
								extentGain *
								255.0);

						if (addressReply <
							0)
						{
							if (!shading.Extend[0])
								continue;

							addressReply =
								0;
						}
						else if (addressReply >=
							ServerLayout.pathCollection)
						{
							if (!shading.Extend[1])
								continue;

							addressReply =
								255;
						}

						// (row × Width + column) × 4 is a byte offset, correct for both bitmaps
						// because an int pixel and a byte pixel each take four bytes.
						System.Buffer.BlockCopy(
							currentAddress,
							addressReply <<
							2,
							rootSnapshot,
							(policyDelta * threadServer + policyDefault) << 2,
							4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for a flat surface. It combines the quadratic and root choice of the
		/// strip overloads with the bitmap selection and byte offsets of the flat CopyTemplate.
		/// </summary>
		internal static void BuildXmlFile(
			GraphicShading
				shading,
			PdfRenderingSurface
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			PdfCosArray
				addressLength =
				shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (addressLength
				== null ||
				addressLength.Length < 6)
				return;

			double
				protocolOrigin =
				addressLength.GetElementAsNumber(0);

			double
				snapshotOutput =
				addressLength.GetElementAsNumber(1);

			double
				frontendOrigin =
				addressLength.GetElementAsNumber(2);

			double
				fileOrigin =
				addressLength.GetElementAsNumber(3);

			double
				invokeGranted =
				addressLength.GetElementAsNumber(4);

			double
				handoffSize =
				addressLength.GetElementAsNumber(5);

			double
				inlineOrder =
				0.0;

			double
				loadAssembly =
				1.0;

			PdfCosArray
				reply =
				shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (reply
				!= null &&
				reply.Length >
				1)
			{
				inlineOrder =
					reply.GetElementAsNumber(0);

				loadAssembly =
					reply.GetElementAsNumber(1);
			}

			double
				extentAgent =
				(protocolOrigin -
					fileOrigin) *
				(protocolOrigin -
					fileOrigin) +
				(snapshotOutput -
					invokeGranted) *
				(snapshotOutput -
					invokeGranted) -
				(frontendOrigin -
					handoffSize) *
				(frontendOrigin -
					handoffSize);

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			PdfMatrix
				matrix =
				new PdfMatrix(
					transform);

			matrix.Invert();

			bool
				stackOwner =
				false;

			if (frontendOrigin >
				handoffSize)
			{
				double
					responseExtent =
					Math.Sqrt(
						(protocolOrigin -
							fileOrigin) *
						(protocolOrigin -
							fileOrigin) +
						(snapshotOutput -
							invokeGranted) *
						(snapshotOutput -
							invokeGranted));

				if (responseExtent <
					frontendOrigin - handoffSize)
					stackOwner =
						true;
			}

			// Stays null unless the surface is one of the two flat types; in that case the table
			// is never built.
			Array
				snapshotServer =
				null;

			int
				rootConsole =
				0, reportClient =
				0, inlineView =
				0, offlineServer =
				0;

			PdfIntRenderingSurface
				renderServer =
				surface as PdfIntRenderingSurface;

			if (renderServer
				!= null)
			{
				snapshotServer =
					renderServer.Bitmap;

				offlineServer =
				3;
				inlineView =
				2;
				reportClient =
				1;
				rootConsole =
				0;
			}
			else
			{
				PdfByteRenderingSurface
					counterRate =
					surface as PdfByteRenderingSurface;

				if (counterRate
					!= null)
				{
					inlineView =
					0;
					reportClient =
					1;
					rootConsole =
					2;
					offlineServer =
					3;

					snapshotServer =
						counterRate.Bitmap;
				}
			}

			if (snapshotServer
				!= null)
			{
				double[]
					extentLoss =
					new double[1];

				double[]
					basement;

				byte[]
					currentAddress =
					new byte[ServerLayout.pathCollection << 2];

				byte[]
					pendingHandler =
					new byte[3];

				for (int policyAccount = 0; policyAccount < ServerLayout.pathCollection; policyAccount++)
				{
					extentLoss[0] =
						(loadAssembly -
							inlineOrder) *
						policyAccount /
						256.0 +
						inlineOrder;

					basement =
						shading.CalculateColor(
							extentLoss);

					shading.ColorSpace.ConvertToRgb(
						basement,
						0,
						pendingHandler,
						0,
						conversionMode);

					currentAddress[4 * policyAccount + offlineServer] =
						(byte) alpha;

					currentAddress[4 * policyAccount + inlineView] =
						pendingHandler[0];

					currentAddress[4 * policyAccount + reportClient] =
						pendingHandler[1];

					currentAddress[4 * policyAccount + rootConsole] =
						pendingHandler[2];
				}

				for (int policyDelta = 0; policyDelta < transmittedSession; policyDelta++)
				{
					for (int policyDefault = 0; policyDefault < threadServer; policyDefault++)
					{
						double
							linkConfig =
							policyDefault;

						double
							onDisk =
							policyDelta;

						matrix.TransformPoint(
							ref linkConfig,
							ref onDisk);

						double
							scriptAppend =
							-2.0f *
							((linkConfig - protocolOrigin) *
								(fileOrigin - protocolOrigin) +
								(onDisk -
									snapshotOutput) *
								(invokeGranted -
									snapshotOutput) +
								frontendOrigin *
								(handoffSize -
									frontendOrigin));

						double
							resultChunk =
							(linkConfig -
								protocolOrigin) *
							(linkConfig -
								protocolOrigin) +
							(onDisk -
								snapshotOutput) *
							(onDisk -
								snapshotOutput) -
							frontendOrigin *
							frontendOrigin;

						double
							addressReply;

						// An exact-zero a is the linear case, t = -c / b.
						if (extentAgent ==
							0.0f)
						{
							addressReply =
								-resultChunk /
								scriptAppend;
						}
						else
						{
							double
								scriptResults =
								scriptAppend *
								scriptAppend -
								4.0f *
								extentAgent *
								resultChunk;

							if (scriptResults <
								0.0f)
								continue;

							double
								backendSuccess =
								Math.Sqrt(
									scriptResults);

							double
								dentToken,
								ratioShadow;

							if (extentAgent >
								0.0f)
							{
								dentToken =
									(-scriptAppend -
										backendSuccess) /
									(2.0f *
										extentAgent);

								ratioShadow =
									(-scriptAppend +
										backendSuccess) /
									(2.0f *
										extentAgent);
							}
							else
							{
								ratioShadow =
									(-scriptAppend -
										backendSuccess) /
									(2.0f *
										extentAgent);

								dentToken =
									(-scriptAppend +
										backendSuccess) /
									(2.0f *
										extentAgent);
							}

							// Chooses the root by containment and the Extend flags, then rejects a
							// negative radius, as in the strip overloads.
							if (stackOwner)
							{
								if (dentToken >=
									0.0f ||
									shading.Extend[0])
									addressReply =
										dentToken;

								else
									addressReply =
										ratioShadow;
							}
							else
							{
								if (ratioShadow <=
									1.0f ||
									shading.Extend[1])
									addressReply =
										ratioShadow;

								else
									addressReply =
										dentToken;
							}

							if (frontendOrigin +
								addressReply *
								(handoffSize -
									frontendOrigin) <
								0.0f)
								continue;
						}

						int
							extentSelect =
							(int) (addressReply *
								255.0f);

						if (extentSelect <
							0)
						{
							if (!shading.Extend[0])
								continue;

							extentSelect =
								0;
						}

						if (extentSelect >=
							ServerLayout.pathCollection)
						{
							if (!shading.Extend[1])
								continue;

							extentSelect =
								255;
						}

						// Byte offset (row × Width + column) × 4, valid for either bitmap type.
						System.Buffer.BlockCopy(
							currentAddress,
							extentSelect <<
							2,
							snapshotServer,
							(policyDelta * threadServer + policyDefault) << 2,
							4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh for a flat surface. The vertex window and flag handling match
		/// the strip overloads, and the flat ListDisk overload does the filling.
		/// </summary>
		internal static void IncreaseTreeNode(
			GraphicShading
				shading,
			PdfRenderingSurface
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			TreeNodeInvoker
				matchItem =
				new TreeNodeInvoker();

			if (!matchItem.UnregisterDeployment(
				shading))
				return;

			ComponentSet[]
				compilerWidget =
				new ComponentSet[3]
				{
					new ComponentSet(),
					new ComponentSet(),
					new ComponentSet()
				};

			while (!matchItem.ResolveDirectory)
			{
				ComponentSet
					previousStack =
					new ComponentSet();

				int
					uploadUsage =
					matchItem.JoinProcess(
						previousStack,
						transform,
						conversionMode);

				if (uploadUsage ==
					0)
				{
					compilerWidget[0] =
						previousStack;

					for (int scanMatch = 1; scanMatch < 3; scanMatch++)
						matchItem.JoinProcess(
							compilerWidget[scanMatch],
							transform,
							conversionMode);
				}
				else
				{
					if (uploadUsage ==
						1)
						compilerWidget[0] =
							compilerWidget[1];

					compilerWidget[1] =
						compilerWidget[2];

					compilerWidget[2] =
						previousStack;
				}

				ListDisk(
					surface,
					alpha,
					compilerWidget);
			}
		}

		/// <summary>
		/// Lattice mesh for a flat surface, with the same two-row buffer, halves swapping and cell
		/// splitting as the strip overloads.
		/// </summary>
		internal static void ProcessPath(
			GraphicShading
				shading,
			PdfRenderingSurface
				surface,
			PdfMatrix
				transform,
			int
				alpha,
			int
				conversionMode)
		{
			int
				policyMetrics =
				(int) shading.CosShading.GetKeyValueAsNumber(
					PdfNames.VerticesPerRow,
					0.0);

			if (policyMetrics <
				2) return;

			TreeNodeInvoker
				matchItem =
				new TreeNodeInvoker();

			if (!matchItem.UnregisterDeployment(
				shading))
				return;

			ComponentSet[]
				transactionScript =
				new ComponentSet[policyMetrics << 1];

			for (int onPath = 0; onPath < transactionScript.Length; onPath++)
				transactionScript[onPath] =
					new ComponentSet();

			if (!matchItem.FormatDialog(
				transactionScript,
				0,
				policyMetrics,
				transform,
				conversionMode))
				return;

			int
				usageWork =
				0;

			while (true)
			{
				int
					schedBundle =
					usageWork *
					policyMetrics;

				int
					planForm =
					(1 - usageWork) *
					policyMetrics;

				if (!matchItem.FormatDialog(
					transactionScript,
					planForm,
					policyMetrics,
					transform,
					conversionMode))
					return;

				ComponentSet[]
					compileRule =
					new ComponentSet[3];

				for (int peerSize = 1; peerSize < policyMetrics; peerSize++)
				{
					compileRule[0] =
						transactionScript[
							schedBundle +
							peerSize];

					compileRule[1] =
						transactionScript[
							planForm +
							peerSize -
							1];

					compileRule[2] =
						transactionScript[
							schedBundle +
							peerSize -
							1];

					ListDisk(
						surface,
						alpha,
						compileRule);

					compileRule[2] =
						transactionScript[
							planForm +
							peerSize];

					ListDisk(
						surface,
						alpha,
						compileRule);
				}

				usageWork =
					1 - usageWork;
			}
		}

		/// <summary>
		/// Triangle fill for a flat surface. Rows, crossings and channel stepping follow the strip
		/// overloads, while the surface type picks the channel byte offsets and the target array.
		/// </summary>
		private static void ListDisk(
			PdfRenderingSurface
				surface,
			int
				alpha,
			ComponentSet[]
				vertices)
		{
			double
				midError =
				vertices[0].generatorEnabled;

			double
				trampoline =
				vertices[0].generatorEnabled;

			for (int counterLock = 1; counterLock < 3; counterLock++)
			{
				if (midError >
					vertices[counterLock].generatorEnabled)
					midError =
						vertices[counterLock].generatorEnabled;

				if (trampoline <
					vertices[counterLock].generatorEnabled)
					trampoline =
						vertices[counterLock].generatorEnabled;
			}

			if (midError ==
				trampoline)
				return;

			int
				graphicExtent =
				(int) Math.Floor(
					midError);

			int
				functionWrapper =
				(int) Math.Ceiling(
					trampoline);

			if (graphicExtent <
				0)
				graphicExtent =
					0;

			int
				threadServer =
				surface.Width;

			int
				transmittedSession =
				surface.Height;

			byte[]
				colorServer =
				new byte[4];

			double[]
				extentLoss =
				new double[3];

			double[]
				onCell =
				new double[3];

			double[]
				intentOutput =
				new double[3];

			double[]
				responseRow =
				new double[3];

			// Target bitmap held as Array so one BlockCopy call works on either int[] or byte[].
			// It is assigned only for the two flat surface types.
			Array
				bandClient =
				null;

			int
				rootConsole =
				0,
				reportClient =
				0,
				inlineView =
				0,
				offlineServer =
				0;

			PdfIntRenderingSurface
				formExt =
				surface as PdfIntRenderingSurface;

			if (formExt
				!= null)
			{
				bandClient =
					formExt.Bitmap;
				offlineServer =
				3;
				inlineView =
				2;
				reportClient =
				1;
				rootConsole =
				0;
			}
			else
			{
				PdfByteRenderingSurface
					extentCoding =
					surface as PdfByteRenderingSurface;

				if (extentCoding
					!= null)
				{
					inlineView =
					0;
					reportClient =
					1;
					rootConsole =
					2;
					offlineServer =
					3;

					bandClient =
						extentCoding.Bitmap;
				}
			}

			// Alpha goes into whichever byte the surface type assigned to it: 3 in both layouts.
			colorServer[offlineServer] =
				(byte) alpha;

			if (functionWrapper >=
				transmittedSession)
				functionWrapper =
					transmittedSession -
					1;

			for (int headerNext = graphicExtent; headerNext <= functionWrapper; headerNext++)
			{
				int
					formList =
					0;

				for (int onGroup = 0; onGroup < 3; onGroup++)
				{
					ComponentSet
						defaultClient =
						vertices[onGroup];

					ComponentSet
						loadEscape =
						vertices[
							(onGroup + 1) %
							3];

					if (OrderDevice(
						headerNext,
						defaultClient.pathCollection,
						defaultClient.generatorEnabled,
						loadEscape.pathCollection,
						loadEscape.generatorEnabled,
						ref extentLoss[formList]))
					{
						onCell[formList] =
							defaultClient.sessionLength +
							(loadEscape.sessionLength -
								defaultClient.sessionLength) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						intentOutput[formList] =
							defaultClient.currentFilter +
							(loadEscape.currentFilter -
								defaultClient.currentFilter) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						responseRow[formList] =
							defaultClient.rootOutput +
							(loadEscape.rootOutput -
								defaultClient.rootOutput) *
							(headerNext -
								defaultClient.generatorEnabled) /
							(loadEscape.generatorEnabled -
								defaultClient.generatorEnabled);

						formList++;
					}
				}

				if (formList ==
					2)
				{
					int
						rolePacket,
						sessionUpdate,
						logAdapter,
						policyOwner;

					if (extentLoss[0] <
						extentLoss[1])
					{
						rolePacket =
							(int) Math.Floor(
								extentLoss[0]);

						sessionUpdate =
							(int) Math.Ceiling(
								extentLoss[1]);

						logAdapter =
							0;

						policyOwner =
							1;
					}
					else
					{
						rolePacket =
							(int) Math.Floor(
								extentLoss[1]);

						sessionUpdate =
							(int) Math.Ceiling(
								extentLoss[0]);

						logAdapter =
							1;

						policyOwner =
							0;
					}

					int
						midFence =
						rolePacket;

					int
						dispatchTarget =
						sessionUpdate;

					if (midFence <
						0)
						midFence =
							0;

					if (dispatchTarget >
						threadServer)
						dispatchTarget =
							threadServer;

					double
						extentsHandler =
						(onCell[policyOwner] -
							onCell[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						firmwareArray =
						(intentOutput[policyOwner] -
							intentOutput[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						selectorSerial =
						(responseRow[policyOwner] -
							responseRow[logAdapter]) /
						(sessionUpdate -
							rolePacket);

					double
						extentsServer =
						onCell[logAdapter] +
						(midFence -
							rolePacket) *
						extentsHandler;

					double
						codingHeader =
						intentOutput[logAdapter] +
						(midFence -
							rolePacket) *
						firmwareArray;

					double
						triggerFactor =
						responseRow[logAdapter] +
						(midFence -
							rolePacket) *
						selectorSerial;

					for (int policyNumber = midFence; policyNumber < dispatchTarget; policyNumber++)
					{
						extentsServer +=
							extentsHandler;

						codingHeader +=
							firmwareArray;

						triggerFactor +=
							selectorSerial;

						colorServer[inlineView] =
							(byte) (extentsServer *
								255.0f +
								0.5f);

						colorServer[reportClient] =
							(byte) (codingHeader *
								255.0f +
								0.5f);

						colorServer[rootConsole] =
							(byte) (triggerFactor *
								255.0f +
								0.5f);

						// Byte offset (column + row × Width) × 4 into the flat bitmap, so each
						// write covers one whole pixel.
						System.Buffer.BlockCopy(
							colorServer,
							0,
							bandClient,
							(policyNumber + headerNext * threadServer) << 2,
							4);
					}
				}
			}
		}

		#endregion
	}
}
