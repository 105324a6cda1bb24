/*
 * Rasterises shading dictionaries into pixel bitmaps by writing colour straight into each
 * surface's Bitmap array. The sampled-function, two-point linear and two-circle gradients visit
 * every pixel, map its column and row back into shading space through an inverted matrix, and
 * colour it from the shading function. The two gradients first build a 256-entry colour table, so
 * the function runs 256 times per call rather than once per pixel. The free-form and row-lattice
 * meshes are read as triangles that CheckLine fills row by row, using JoinToolbox to find edge
 * crossings. Each kind has three overloads: int strips, byte strips whose Bitmap is indexed by
 * row, and plain surfaces whose flat array and byte layout are chosen by runtime type.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
	/// <summary>
	/// Manager class for shading types.
	/// </summary>
	internal class ConditionManager
	{
		/// <summary>
		/// Size of the colour lookup tables built by the gradient methods, and the exclusive upper
		/// bound for their quantised index; an index at or above it falls under the end Extend
		/// rule.
		/// </summary>
		internal const int queryEnabled = 256;

		/// <summary>
		/// Calculates shading matrix.
		/// </summary>
		/// <param name="queryEnabled">Shading information.</param>
		/// <param name="optionsInitialized">Current transform matrix (CTM).</param>
		/// <returns>Shading matrix resulting Current transform matrix.</returns>
		private static PdfMatrix CloseCondition(GraphicShading queryEnabled, PdfMatrix optionsInitialized)
		{
			var windowHandle = new PdfMatrix();

			// The as-cast yields null for a missing entry or one that is not an array, so the
			// default-constructed matrix is kept.
			var lockLength = queryEnabled.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (lockLength != null)
			{
				// Elements 0 to 5 are taken in order as the six matrix coefficients.
				windowHandle = new PdfMatrix(lockLength.GetElementAsNumber(0), lockLength.GetElementAsNumber(1), lockLength.GetElementAsNumber(2), lockLength.GetElementAsNumber(3), lockLength.GetElementAsNumber(4), lockLength.GetElementAsNumber(5));
			}

			var filterAvailable = new PdfMatrix(optionsInitialized);
			filterAvailable.Invert();

			var generatorToken = new PdfMatrix(windowHandle);
			generatorToken.Invert();

			// Combining the two inverses lets one TransformPoint call per pixel reach the space
			// where the Domain rectangle is tested and the function is evaluated.
			filterAvailable.Multiply(generatorToken, true);
			return filterAvailable;
		}

		/// <summary>
		/// Finds where the edge from (x0, y0) to (x1, y1) crosses row queryEnabled, with the lower
		/// end inclusive and the upper one not. Horizontal edges and rows outside the edge return
		/// false. Example: the edge (0,0)-(10,10) crosses row 5 at x = 5.
		/// </summary>
		private static bool JoinToolbox(int queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, ref double generatorToken)
		{
			// An edge with equal end y is never counted, which also keeps the division below from
			// having a zero denominator.
			if (windowHandle == filterAvailable)
			{
				return false;
			}
			else if (windowHandle < filterAvailable)
			{
				// The empty branch is deliberate: a row inside the half-open span falls through to
				// the interpolation below.
				if (queryEnabled >= windowHandle && queryEnabled < filterAvailable)
				{
				}
				else
				{
					return false;
				}
			}
			else
			{
				// Same test for an edge stored from high y to low y, so the lower end by y is the
				// inclusive one whichever vertex comes first.
				if (queryEnabled >= filterAvailable && queryEnabled < windowHandle)
				{
				}
				else
				{
					return false;
				}
			}

			// Interpolates x by the row's fraction along the edge. Example: edge (2,4)-(8,10) at
			// row 7 has fraction (7 - 4) / (10 - 4) = 0.5, giving 2 + 6 × 0.5 = 5.
			generatorToken = optionsInitialized + (lockLength - optionsInitialized) * (queryEnabled - windowHandle) / (filterAvailable - windowHandle);

			return true;
		}

		/// <summary>
		/// Fills an int strip from a sampled-function shading. It maps each pixel through
		/// CloseCondition's matrix, skips pixels outside the Domain rectangle and colours the rest
		/// from a two-input CalculateColor call. lockLength becomes the alpha of every written
		/// pixel. filterAvailable is only passed on to ConvertToRgb.
		/// </summary>
		internal static void NavigateView(GraphicShading queryEnabled, PdfStripRenderingSurface<int> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = CloseCondition(queryEnabled, windowHandle);

			if (filterAvailable1 == null)
			{
				return;
			}

			// A missing Domain, or one that is not an array, falls back to the unit square [0 1 0
			// 1].
			var generatorToken = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			// A Domain with fewer than four numbers draws nothing at all.
			if (generatorToken.Length < 4)
			{
				return;
			}

			// Domain order is xmin, xmax, ymin, ymax; the bounds are inclusive in the test below.
			double limitMenu = generatorToken.GetElementAsNumber(0);
			double projectDetail = generatorToken.GetElementAsNumber(1);
			double storageStatus = generatorToken.GetElementAsNumber(2);
			double sessionResult = generatorToken.GetElementAsNumber(3);

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			double identifierResult, systemExpression;
			var gateIndicator = new double[2];
			double[] featureError;

			var folderGrant = new byte[4];
			folderGrant[3] = (byte)lockLength;

			// Bitmap is indexed by row first and then by column, so each row is its own array.
			var providerCache = optionsInitialized.Bitmap;
			for (var pathError = 0; pathError < registryDefinition; pathError++)
			{
				for (var itemReply = 0; itemReply < optionsColor; itemReply++)
				{
					// The integer column and row are used directly as device coordinates, so the
					// matrix passed in must describe this surface's own pixel space.
					systemExpression = itemReply;
					identifierResult = pathError;

					filterAvailable1.TransformPoint(ref systemExpression, ref identifierResult);

					// Pixels outside the Domain are skipped rather than cleared, so whatever the
					// surface already held there stays.
					if ((systemExpression < limitMenu) || (systemExpression > projectDetail) || (identifierResult < storageStatus) || (identifierResult > sessionResult))
					{
						continue;
					}

					gateIndicator[0] = systemExpression;
					gateIndicator[1] = identifierResult;

					// The mapped x and y are the two inputs of the shading function.
					featureError = queryEnabled.CalculateColor(gateIndicator);

					queryEnabled.ColorSpace.ConvertToRgb(featureError, 0, folderGrant, 0, filterAvailable);

					// Packs alpha into bits 24 to 31 and the three converted bytes below it, first
					// one highest. Example: lockLength 255 with bytes 255, 128, 0 gives
					// 0xFFFF8000; an alpha of 128 or more sets the sign bit, which is simply the
					// stored bit pattern.
					providerCache[pathError][itemReply] = (lockLength << 24) + (folderGrant[0] << 16) + (folderGrant[1] << 8) + (folderGrant[2]);
				}
			}
		}

		/// <summary>
		/// Byte-strip twin of the int version, with the same Domain test and colour evaluation, but
		/// each pixel is stored as four separate bytes.
		/// </summary>
		internal static void NavigateView(GraphicShading queryEnabled, PdfStripRenderingSurface<byte> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = CloseCondition(queryEnabled, windowHandle);

			if (filterAvailable1 == null)
			{
				return;
			}

			var generatorToken = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (generatorToken.Length < 4)
			{
				return;
			}

			double limitMenu = generatorToken.GetElementAsNumber(0);
			double projectDetail = generatorToken.GetElementAsNumber(1);
			double storageStatus = generatorToken.GetElementAsNumber(2);
			double sessionResult = generatorToken.GetElementAsNumber(3);

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			double identifierResult, systemExpression;
			var gateIndicator = new double[2];
			double[] featureError;

			var folderGrant = new byte[4];
			// Set once before the loop so every copied pixel carries lockLength as its fourth
			// byte, as long as the conversion leaves byte 3 untouched.
			folderGrant[3] = (byte)lockLength;

			var providerCache = optionsInitialized.Bitmap;
			for (var pathError = 0; pathError < registryDefinition; pathError++)
			{
				for (var itemReply = 0; itemReply < optionsColor; itemReply++)
				{
					systemExpression = itemReply;
					identifierResult = pathError;

					filterAvailable1.TransformPoint(ref systemExpression, ref identifierResult);

					if (systemExpression < limitMenu || (systemExpression > projectDetail) || (identifierResult < storageStatus) || (identifierResult > sessionResult))
					{
						continue;
					}

					gateIndicator[0] = systemExpression;
					gateIndicator[1] = identifierResult;

					featureError = queryEnabled.CalculateColor(gateIndicator);

					queryEnabled.ColorSpace.ConvertToRgb(featureError, 0, folderGrant, 0, filterAvailable);

					// Copies the three converted bytes and then alpha to byte offset column × 4 of
					// this row; column 10, for example, lands in bytes 40 to 43.
					Buffer.BlockCopy(folderGrant, 0, providerCache[pathError], itemReply * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a gradient along the line from (x0, y0) to (x1, y1) given in Coords, where a
		/// pixel's colour depends only on where its projection falls along that line. Colours come
		/// from a 256-entry table sampled once over the Domain range. Pixels before the start or
		/// past the end are drawn only when the matching Extend flag is set.
		/// </summary>
		internal static void JoinImage(GraphicShading queryEnabled, PdfStripRenderingSurface<int> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = queryEnabled.CosShading[PdfNames.Coords] as PdfCosArray;

			if (filterAvailable1 == null)
			{
				return;
			}

			// Fewer than four coordinates draws nothing.
			if (filterAvailable1.Length < 4)
			{
				return;
			}

			// Coords order is x0, y0, x1, y1.
			double bugColumn = filterAvailable1.GetElementAsNumber(0);
			double bugRow = filterAvailable1.GetElementAsNumber(1);
			double linkTaskSourceId = filterAvailable1.GetElementAsNumber(2);
			double projectQueue = filterAvailable1.GetElementAsNumber(3);

			// Parameter range used when Domain is missing or has fewer than two numbers.
			double filterFalse = 0F;
			double filterPending = 1F;

			var filterAvailable2 = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray;

			if (filterAvailable2 != null)
			{
				if (filterAvailable2.Length > 1)
				{
					filterFalse = filterAvailable2.GetElementAsNumber(0);
					filterPending = filterAvailable2.GetElementAsNumber(1);
				}
			}

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			// Axis vector and its squared length; dividing the dot product by the squared length
			// maps the start point to 0 and the end point to 1.
			double assetModel = linkTaskSourceId - bugColumn;
			double indexAmount = projectQueue - bugRow;

			double fieldNotation = assetModel * assetModel + indexAmount * indexAmount;

			// Only the inverse CTM is applied here; this method does not read a shading Matrix
			// entry.
			var filterAvailable3 = new PdfMatrix(windowHandle);
			filterAvailable3.Invert();

			var providerCache = optionsInitialized.Bitmap;

			// Byte positions inside one 4-byte table entry. Converted byte 0 goes to position 2,
			// byte 1 to position 1, byte 2 to position 0 and alpha to position 3. On a
			// little-endian machine the int then reads alpha, first, second and third byte from
			// high to low.
			const int currentStatus = 3;
			const int priorityFilter = 2;
			const int bufferLine = 1;
			const int optionsLimit = 0;

			double[] dragonResult = new double[1];
			double[] folderGrant;

			// Entry i holds the colour for t0 + (t1 - t0) × i / 256. With the default range, entry
			// 128 is 0.5 and entry 255 is about 0.996, so t1 itself is never sampled.
			var credentialsConfiguration = new byte[ConditionManager.queryEnabled * 4];
			var servicePath = new byte[3];
			for (int typeColor = 0; typeColor < ConditionManager.queryEnabled; typeColor++)
			{
				// Domain changes only which function inputs the entries sample; position along the
				// axis still picks entries 0 to 255.
				dragonResult[0] = (filterPending - filterFalse) * typeColor / 256F + filterFalse;

				folderGrant = queryEnabled.CalculateColor(dragonResult);

				queryEnabled.ColorSpace.ConvertToRgb(folderGrant, 0, servicePath, 0, filterAvailable);

				credentialsConfiguration[4 * typeColor + currentStatus] = (byte)lockLength;
				credentialsConfiguration[4 * typeColor + priorityFilter] = servicePath[0];
				credentialsConfiguration[4 * typeColor + bufferLine] = servicePath[1];
				credentialsConfiguration[4 * typeColor + optionsLimit] = servicePath[2];
			}

			double variableStatus, articleGate;
			int environmentResult;

			for (var header = 0; header < registryDefinition; header++)
			{
				for (var pane = 0; pane < optionsColor; pane++)
				{
					variableStatus = pane;
					articleGate = header;

					filterAvailable3.TransformPoint(ref variableStatus, ref articleGate);

					// Projects the pixel onto the axis, scales to 0 to 255 and truncates toward
					// zero. Example: axis (0,0)-(100,0) with a pixel at x = 50 gives 0.5 × 255 =
					// 127.5, so index 127; x = 100 gives exactly 255.
					environmentResult = (int)((((variableStatus - bugColumn) * assetModel + (articleGate - bugRow) * indexAmount) / fieldNotation) * 255);

					// Truncation sends any scaled value above -1 to index 0, so such pixels are
					// drawn even without Extend. With Extend[0] false the pixel is left untouched;
					// otherwise it takes the start colour.
					if (environmentResult < 0)
					{
						if (!queryEnabled.Extend[0])
						{
							continue;
						}

						environmentResult = 0;
					}
					else if (environmentResult >= ConditionManager.queryEnabled)
					{
						if (!(queryEnabled.Extend[1]))
						{
							continue;
						}

						environmentResult = 255;
					}

					// Copies one 4-byte table entry into the pixel; BlockCopy counts bytes, so
					// column × 4 is the byte offset within the int row.
					Buffer.BlockCopy(credentialsConfiguration, environmentResult * 4, providerCache[header], pane * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial gradient as the int-strip version; only the byte order of the table entries
		/// differs.
		/// </summary>
		internal static void JoinImage(GraphicShading queryEnabled, PdfStripRenderingSurface<byte> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = queryEnabled.CosShading[PdfNames.Coords] as PdfCosArray;

			if (filterAvailable1 == null)
			{
				return;
			}

			if (filterAvailable1.Length < 4)
			{
				return;
			}

			double bugColumn = filterAvailable1.GetElementAsNumber(0);
			double bugRow = filterAvailable1.GetElementAsNumber(1);
			double linkTaskSourceId = filterAvailable1.GetElementAsNumber(2);
			double projectQueue = filterAvailable1.GetElementAsNumber(3);

			double filterFalse = 0F;
			double filterPending = 1F;

			var filterAvailable2 = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray;

			if (filterAvailable2 != null)
			{
				if (filterAvailable2.Length > 1)
				{
					filterFalse = filterAvailable2.GetElementAsNumber(0);
					filterPending = filterAvailable2.GetElementAsNumber(1);
				}
			}

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			double assetModel = linkTaskSourceId - bugColumn;
			double indexAmount = projectQueue - bugRow;

			double fieldNotation = assetModel * assetModel + indexAmount * indexAmount;

			var filterAvailable3 = new PdfMatrix(windowHandle);
			filterAvailable3.Invert();

			// For byte targets the converted bytes keep their order 0, 1, 2, and alpha takes
			// position 3.
			const int optionsLimit = 0;
			const int bufferLine = 1;
			const int priorityFilter = 2;
			const int currentStatus = 3;

			var providerCache = optionsInitialized.Bitmap;

			double[] dragonResult = new double[1];
			double[] folderGrant;

			var credentialsConfiguration = new byte[ConditionManager.queryEnabled * 4];
			var servicePath = new byte[3];
			for (int typeColor = 0; typeColor < ConditionManager.queryEnabled; typeColor++)
			{
				dragonResult[0] = (filterPending - filterFalse) * typeColor / 256F + filterFalse;

				folderGrant = queryEnabled.CalculateColor(dragonResult);

				queryEnabled.ColorSpace.ConvertToRgb(folderGrant, 0, servicePath, 0, filterAvailable);

				credentialsConfiguration[4 * typeColor + currentStatus] = (byte)lockLength;
				credentialsConfiguration[4 * typeColor + optionsLimit] = servicePath[0];
				credentialsConfiguration[4 * typeColor + bufferLine] = servicePath[1];
				credentialsConfiguration[4 * typeColor + priorityFilter] = servicePath[2];
			}

			double variableStatus, articleGate;
			int environmentResult;

			for (var header = 0; header < registryDefinition; header++)
			{
				for (var pane = 0; pane < optionsColor; pane++)
				{
					variableStatus = pane;
					articleGate = header;

					filterAvailable3.TransformPoint(ref variableStatus, ref articleGate);

					// Same projection as the int version: 0 at the start point, 255 at the end
					// point, truncated toward zero.
					environmentResult = (int)((((variableStatus - bugColumn) * assetModel + (articleGate - bugRow) * indexAmount) / fieldNotation) * 255);

					if (environmentResult < 0)
					{
						if (!queryEnabled.Extend[0])
						{
							continue;
						}

						environmentResult = 0;
					}
					else if (environmentResult >= ConditionManager.queryEnabled)
					{
						if (!queryEnabled.Extend[1])
						{
							continue;
						}

						environmentResult = 255;
					}

					// Byte offset column × 4 places the 4-byte entry at the pixel's slot in this
					// byte row.
					Buffer.BlockCopy(credentialsConfiguration, environmentResult * 4, providerCache[header], pane * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a gradient between two circles whose centre and radius move linearly from (x0, y0,
		/// r0) at t = 0 to (x1, y1, r1) at t = 1. For each pixel it solves a quadratic for the t
		/// whose circle passes through the pixel. It then quantises that t into a 256-entry table,
		/// as the axial gradient does.
		/// </summary>
		internal static void FormatStream(GraphicShading queryEnabled, PdfStripRenderingSurface<int> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = queryEnabled.CosShading[PdfNames.Coords] as PdfCosArray;

			if (filterAvailable1 == null)
			{
				return;
			}

			// All six Coords numbers are needed.
			if (filterAvailable1.Length < 6)
			{
				return;
			}

			// Coords order is x0, y0, r0, x1, y1, r1, so index 2 is the start radius and index 5
			// the end radius.
			double bugColumn = filterAvailable1.GetElementAsNumber(0);
			double bugRow = filterAvailable1.GetElementAsNumber(1);
			double robotStart = filterAvailable1.GetElementAsNumber(2);
			double robotStop = filterAvailable1.GetElementAsNumber(5);
			double linkTaskSourceId = filterAvailable1.GetElementAsNumber(3);
			double projectQueue = filterAvailable1.GetElementAsNumber(4);

			double filterFalse = 0F;
			double filterPending = 1F;

			var filterAvailable2 = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray;

			if (filterAvailable2 != null)
			{
				if (filterAvailable2.Length > 1)
				{
					filterFalse = filterAvailable2.GetElementAsNumber(0);
					filterPending = filterAvailable2.GetElementAsNumber(1);
				}
			}

			// Setting |p - c(t)|² = r(t)², with c(t) = c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0),
			// gives a t² + b t + c = 0. This is a = |c1 - c0|² - (r1 - r0)², the same for every
			// pixel.
			double identifierQueue = (bugColumn - linkTaskSourceId)
			   * (bugColumn - linkTaskSourceId)
			   + (bugRow - projectQueue) * (bugRow - projectQueue)
			   - (robotStart - robotStop) * (robotStart - robotStop);

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			var filterAvailable3 = new PdfMatrix(windowHandle);
			filterAvailable3.Invert();

			// Set when the start circle is larger and the distance between centres, truncated to
			// an integer, is less than the radius difference, so the end circle lies inside the
			// start circle. Example: equal centres with r0 = 50 and r1 = 10 give 0 < 40. It
			// changes which root is preferred below.
			bool methodEmpty = false;

			if (robotStart > robotStop)
			{
				if ((int)System.Math.Sqrt((bugColumn - linkTaskSourceId)
				   * (bugColumn - linkTaskSourceId) + (bugRow - projectQueue)
				   * (bugRow - projectQueue)) < robotStart - robotStop)
				{
					methodEmpty = true;
				}
			}

			const int optionsLimit = 0;
			const int bufferLine = 1;
			const int priorityFilter = 2;
			const int currentStatus = 3;

			var providerCache = optionsInitialized.Bitmap;

			double[] dragonResult = new double[1];
			double[] folderGrant;

			var credentialsConfiguration = new byte[ConditionManager.queryEnabled * 4];
			var servicePath = new byte[3];
			for (int typeColor = 0; typeColor < ConditionManager.queryEnabled; typeColor++)
			{
				dragonResult[0] = (filterPending - filterFalse) * typeColor / 256F + filterFalse;

				folderGrant = queryEnabled.CalculateColor(dragonResult);

				queryEnabled.ColorSpace.ConvertToRgb(folderGrant, 0, servicePath, 0, filterAvailable);

				credentialsConfiguration[4 * typeColor + currentStatus] = (byte)lockLength;
				credentialsConfiguration[4 * typeColor + priorityFilter] = servicePath[0];
				credentialsConfiguration[4 * typeColor + bufferLine] = servicePath[1];
				credentialsConfiguration[4 * typeColor + optionsLimit] = servicePath[2];
			}

			double dynamicStatus, pageGate, indicatorResult, featureModel, columnResult;
			int sessionCount;

			for (var header = 0; header < registryDefinition; header++)
			{
				for (var pane = 0; pane < optionsColor; pane++)
				{
					dynamicStatus = pane;
					pageGate = header;

					filterAvailable3.TransformPoint(ref dynamicStatus, ref pageGate);

					// b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) for the mapped pixel p.
					indicatorResult = -2F
					   * ((dynamicStatus - bugColumn)
						  * (linkTaskSourceId - bugColumn)
							+ (pageGate - bugRow)
							* (projectQueue - bugRow)
							+ robotStart
							* (robotStop - robotStart));

					// c = |p - c0|² - r0².
					featureModel = (dynamicStatus - bugColumn)
					   * (dynamicStatus - bugColumn) + (pageGate - bugRow)
					   * (pageGate - bugRow) - robotStart
					   * robotStart;

					// When a is exactly zero the equation is linear and t = -c / b; the
					// negative-radius test further down applies only to roots from the quadratic
					// branch.
					if (identifierQueue == 0F)
					{
						columnResult = -featureModel / indicatorResult;
					}
					else
					{
						double identifierAddress = indicatorResult * indicatorResult - 4F
						   * identifierQueue * featureModel;

						// No real root means no circle of the family passes through this pixel, so
						// it is left untouched.
						if (identifierAddress < 0F)
						{
							continue;
						}

						double limitDefinition = System.Math.Sqrt(identifierAddress);

						double loadCondition, expressionSubmit;

						// Dividing by a negative a reverses the order of the two roots, so the
						// branches swap names to keep loadCondition the smaller root and
						// expressionSubmit the larger. Example: c0 = c1 = (0,0), r0 = 0, r1 = 100
						// and pixel (50,0) give a = -10000, b = 0, c = 2500 and roots -0.5 and
						// 0.5.
						if (identifierQueue > 0F)
						{
							loadCondition = (-indicatorResult - limitDefinition)
							   / (2F * identifierQueue);
							expressionSubmit = (-indicatorResult + limitDefinition)
							   / (2F * identifierQueue);
						}
						else
						{
							expressionSubmit = (-indicatorResult - limitDefinition)
							   / (2F * identifierQueue);
							loadCondition = (-indicatorResult + limitDefinition)
							   / (2F * identifierQueue);
						}

						// For a contained end circle the smaller root wins unless it is below 0
						// without Extend[0]. Otherwise the larger root wins unless it is above 1
						// without Extend[1]. In the example the larger root 0.5 is kept.
						if (methodEmpty)
						{
							if (loadCondition < 0F && queryEnabled.Extend[0] == false)
							{
								columnResult = expressionSubmit;
							}
							else
							{
								columnResult = loadCondition;
							}
						}
						else
						{
							if (expressionSubmit > 1F && queryEnabled.Extend[1] == false)
							{
								columnResult = loadCondition;
							}
							else
							{
								columnResult = expressionSubmit;
							}
						}

						// A root whose interpolated radius is negative does not describe a real
						// circle, so the pixel is skipped.
						if (robotStart + columnResult * (robotStop - robotStart) < 0F)
						{
							continue;
						}
					}

					// Quantised like the axial gradient; in the example t = 0.5 gives 127.5,
					// truncated to index 127.
					sessionCount = (int)(columnResult * 255F);

					if (sessionCount < 0)
					{
						if (!queryEnabled.Extend[0])
						{
							continue;
						}
						sessionCount = 0;
					}

					// A separate if rather than else-if, but a value just set to 0 can never reach
					// 256, so the outcome is the same.
					if (sessionCount >= ConditionManager.queryEnabled)
					{
						if (!queryEnabled.Extend[1])
						{
							continue;
						}
						sessionCount = 255;
					}

					// Copies the chosen 4-byte table entry to byte offset column × 4 of the int
					// row.
					Buffer.BlockCopy(credentialsConfiguration, sessionCount * 4, providerCache[header], pane * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-strip twin of the two-circle gradient; the root solving is identical, and the table
		/// stores converted bytes 0, 1, 2 in order with alpha last.
		/// </summary>
		internal static void FormatStream(GraphicShading queryEnabled, PdfStripRenderingSurface<byte> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = queryEnabled.CosShading[PdfNames.Coords] as PdfCosArray;

			if (filterAvailable1 == null)
			{
				return;
			}

			if (filterAvailable1.Length < 6)
			{
				return;
			}

			double bugColumn = filterAvailable1.GetElementAsNumber(0);
			double bugRow = filterAvailable1.GetElementAsNumber(1);
			double robotStart = filterAvailable1.GetElementAsNumber(2);
			// Index 5 is the end radius, read before the end centre at 3 and 4.
			double robotStop = filterAvailable1.GetElementAsNumber(5);
			double linkTaskSourceId = filterAvailable1.GetElementAsNumber(3);
			double projectQueue = filterAvailable1.GetElementAsNumber(4);

			double filterFalse = 0F;
			double filterPending = 1F;

			var filterAvailable2 = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray;

			if (filterAvailable2 != null)
			{
				if (filterAvailable2.Length > 1)
				{
					filterFalse = filterAvailable2.GetElementAsNumber(0);
					filterPending = filterAvailable2.GetElementAsNumber(1);
				}
			}

			// Shared quadratic coefficient a, as in the int version.
			double identifierQueue = (bugColumn - linkTaskSourceId) * (bugColumn - linkTaskSourceId) + (bugRow - projectQueue) * (bugRow - projectQueue) - (robotStart - robotStop) * (robotStart - robotStop);

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			var filterAvailable3 = new PdfMatrix(windowHandle);
			filterAvailable3.Invert();

			// True only for an end circle contained in a larger start circle, using the truncated
			// centre distance.
			bool methodEmpty = false;

			if (robotStart > robotStop)
			{
				if ((int)System.Math.Sqrt((bugColumn - linkTaskSourceId) * (bugColumn - linkTaskSourceId) + (bugRow - projectQueue) * (bugRow - projectQueue)) < robotStart - robotStop)
				{
					methodEmpty = true;
				}
			}

			const int optionsLimit = 0;
			const int bufferLine = 1;
			const int priorityFilter = 2;
			const int currentStatus = 3;

			var providerCache = optionsInitialized.Bitmap;

			double[] dragonResult = new double[1];
			double[] folderGrant;

			var credentialsConfiguration = new byte[ConditionManager.queryEnabled * 4];
			var servicePath = new byte[3];
			for (int typeColor = 0; typeColor < ConditionManager.queryEnabled; typeColor++)
			{
				dragonResult[0] = (filterPending - filterFalse) * typeColor / 256F + filterFalse;

				folderGrant = queryEnabled.CalculateColor(dragonResult);

				queryEnabled.ColorSpace.ConvertToRgb(folderGrant, 0, servicePath, 0, filterAvailable);

				credentialsConfiguration[4 * typeColor + currentStatus] = (byte)lockLength;
				credentialsConfiguration[4 * typeColor + optionsLimit] = servicePath[0];
				credentialsConfiguration[4 * typeColor + bufferLine] = servicePath[1];
				credentialsConfiguration[4 * typeColor + priorityFilter] = servicePath[2];
			}

			double dynamicStatus, pageGate, indicatorResult, featureModel, columnResult;
			int sessionCount;

			for (var header = 0; header < registryDefinition; header++)
			{
				for (var pane = 0; pane < optionsColor; pane++)
				{
					dynamicStatus = pane;
					pageGate = header;

					filterAvailable3.TransformPoint(ref dynamicStatus, ref pageGate);

					// b and c of the per-pixel quadratic for the mapped point.
					indicatorResult = -2F * ((dynamicStatus - bugColumn) * (linkTaskSourceId - bugColumn) + (pageGate - bugRow) * (projectQueue - bugRow) + robotStart * (robotStop - robotStart));
					featureModel = (dynamicStatus - bugColumn) * (dynamicStatus - bugColumn) + (pageGate - bugRow) * (pageGate - bugRow) - robotStart * robotStart;

					if (identifierQueue == 0F)
					{
						columnResult = -featureModel / indicatorResult;
					}
					else
					{
						// A negative discriminant leaves the pixel untouched.
						double identifierAddress = indicatorResult * indicatorResult - 4F * identifierQueue * featureModel;

						if (identifierAddress < 0F)
						{
							continue;
						}

						double limitDefinition = System.Math.Sqrt(identifierAddress);

						double loadCondition, expressionSubmit;

						// Whatever the sign of a, loadCondition ends up the smaller root and
						// expressionSubmit the larger.
						if (identifierQueue > 0F)
						{
							loadCondition = (-indicatorResult - limitDefinition) / (2F * identifierQueue);
							expressionSubmit = (-indicatorResult + limitDefinition) / (2F * identifierQueue);
						}
						else
						{
							expressionSubmit = (-indicatorResult - limitDefinition) / (2F * identifierQueue);
							loadCondition = (-indicatorResult + limitDefinition) / (2F * identifierQueue);
						}

						// Root choice depends on containment and on which end's Extend flag is
						// off.
						if (methodEmpty)
						{
							if (loadCondition < 0F && queryEnabled.Extend[0] == false)
							{
								columnResult = expressionSubmit;
							}
							else
							{
								columnResult = loadCondition;
							}
						}
						else
						{
							if (expressionSubmit > 1F && queryEnabled.Extend[1] == false)
							{
								columnResult = loadCondition;
							}
							else
							{
								columnResult = expressionSubmit;
							}
						}

						// Skips roots whose interpolated radius would be negative.
						if (robotStart + columnResult * (robotStop - robotStart) < 0F)
						{
							continue;
						}
					}

					// Scales t to 0 to 255; out-of-range indices go through the Extend checks
					// below.
					sessionCount = (int)(columnResult * 255F);

					if (sessionCount < 0)
					{
						if (!queryEnabled.Extend[0])
						{
							continue;
						}
						sessionCount = 0;
					}

					if (sessionCount >= ConditionManager.queryEnabled)
					{
						if (!queryEnabled.Extend[1])
						{
							continue;
						}
						sessionCount = 255;
					}

					// Byte offset column × 4 in the byte row receives the 4-byte entry.
					Buffer.BlockCopy(credentialsConfiguration, sessionCount * 4, providerCache[header], pane * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh. MemoryLoader supplies one vertex at a time with a flag,
		/// and each vertex read at the top of the loop completes one triangle that CheckLine fills.
		/// Flag 0 starts a fresh triangle by reading two more vertices, flag 1 keeps the previous
		/// triangle's last two vertices, and any other flag keeps its first and last vertex.
		/// </summary>
		internal static void InsertStream(GraphicShading queryEnabled, PdfStripRenderingSurface<int> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = new MemoryLoader();

			// SplitDomain prepares the loader from the shading; when it returns false nothing is
			// drawn.
			if (!filterAvailable1.SplitDomain(queryEnabled))
			{
				return;
			}

			// The current triangle's three vertices, shifted or refilled as each new vertex
			// arrives.
			var generatorToken = new ProjectAttribute[] { new ProjectAttribute(), new ProjectAttribute(), new ProjectAttribute() };
			// Loops until the loader's NavigateConfig property reports true.
			while (!filterAvailable1.NavigateConfig)
			{
				var filterAvailable2 = new ProjectAttribute();

				// Reads the next vertex into a fresh object, mapping it with windowHandle, and
				// returns its flag.
				int filterAvailable3 = filterAvailable1.JoinPath(filterAvailable2, windowHandle, filterAvailable);

				if (filterAvailable3 == 0)
				{
					generatorToken[0] = filterAvailable2;
					// Slots 1 and 2 are refilled in place with the next two vertices; their own
					// flags are not consulted.
					for (int typeColor = 1; typeColor < 3; typeColor++)
					{
						filterAvailable1.JoinPath(generatorToken[typeColor], windowHandle, filterAvailable);
					}
				}
				else
				{
					// Example: with triangle (A, B, C) and new vertex D, flag 1 gives (B, C, D)
					// and flag 2 gives (A, C, D).
					if (filterAvailable3 == 1)
					{
						generatorToken[0] = generatorToken[1];
					}
					generatorToken[1] = generatorToken[2];
					generatorToken[2] = filterAvailable2;
				}

				// Called once per loop pass, so every vertex read at the top of the loop produces
				// one filled triangle.
				CheckLine(optionsInitialized, lockLength, generatorToken);
			}
		}

		/// <summary>
		/// Byte-strip twin of the free-form mesh reader; only the CheckLine overload differs.
		/// </summary>
		internal static void InsertStream(GraphicShading queryEnabled, PdfStripRenderingSurface<byte> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = new MemoryLoader();

			if (!(filterAvailable1.SplitDomain(queryEnabled)))
			{
				return;
			}

			var generatorToken = new ProjectAttribute[] { new ProjectAttribute(), new ProjectAttribute(), new ProjectAttribute() };
			while (!filterAvailable1.NavigateConfig)
			{
				var filterAvailable2 = new ProjectAttribute();

				// Flag of the new vertex decides how the triangle is rebuilt below.
				int filterAvailable3 = filterAvailable1.JoinPath(filterAvailable2, windowHandle, filterAvailable);

				if (filterAvailable3 == 0)
				{
					// Flag 0: the new vertex starts a triangle completed by the next two vertices.
					generatorToken[0] = filterAvailable2;
					for (int typeColor = 1; typeColor < 3; typeColor++)
					{
						MemoryLoader filterAvailable4 = filterAvailable1;
						int intervalLocation = filterAvailable4.JoinPath(generatorToken[typeColor], windowHandle, filterAvailable);
					}
				}
				else
				{
					// Flag 1 drops the oldest vertex; any other non-zero flag keeps vertex 0 and
					// drops vertex 1.
					if (filterAvailable3 == 1)
					{
						generatorToken[0] = generatorToken[1];
					}
					generatorToken[1] = generatorToken[2];
					generatorToken[2] = filterAvailable2;
				}

				// Fills the triangle now held in the three slots.
				CheckLine(optionsInitialized, lockLength, generatorToken);
			}
		}

		/// <summary>
		/// Draws a lattice mesh whose vertices arrive in rows of VerticesPerRow, with each pair of
		/// consecutive rows cut into two triangles per cell. Only two rows are held at a time, in
		/// one array of 2n vertices whose halves swap roles after each row.
		/// </summary>
		internal static void FreeTextFile(GraphicShading queryEnabled, PdfStripRenderingSurface<int> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			// A missing VerticesPerRow reads as 0 and draws nothing.
			var filterAvailable1 = (int)queryEnabled.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// At least two vertices per row are needed to form a cell; the upper limit keeps n × 2
			// from overflowing int.
			if (filterAvailable1 < 2 || filterAvailable1 > int.MaxValue / 2)
			{
				return;
			}

			var generatorToken = new MemoryLoader();

			if (!generatorToken.SplitDomain(queryEnabled))
			{
				return;
			}

			// The first half holds one row and the second half the other; offsets 0 and n swap
			// between previous and next.
			var chartJob = new ProjectAttribute[filterAvailable1 * 2];
			for (int typeColor = 0; typeColor < chartJob.Length; typeColor++)
			{
				chartJob[typeColor] = new ProjectAttribute();
			}

			// Reads the first row into offset 0; if that fails nothing is drawn.
			if (!(generatorToken.UpdatePath(chartJob, 0, filterAvailable1, windowHandle, filterAvailable)))
			{
				return;
			}

			int filterAvailable2 = 0;

			// Runs until UpdatePath can no longer supply a row, which is the only exit.
			while (true)
			{
				// Offsets of the row already read and of the half that receives the next one. With
				// n = 3 the first pass has the previous row at 0 and the next at 3, and the second
				// pass has them at 3 and 0.
				int resultIdentifierClient = filterAvailable2 * filterAvailable1;
				int cacheLayer = (1 - filterAvailable2) * filterAvailable1;
				if (!generatorToken.UpdatePath(chartJob, cacheLayer, filterAvailable1, windowHandle, filterAvailable))
				{
					return;
				}

				var filterAvailable3 = new ProjectAttribute[3];

				// For cell i the first triangle is previous[i], next[i-1], previous[i-1], and the
				// second swaps its third vertex for next[i]. Both share the diagonal from
				// previous[i] to next[i-1].
				for (var typeColor = 1; typeColor < filterAvailable1; typeColor++)
				{
					filterAvailable3[0] = chartJob[resultIdentifierClient + typeColor];
					filterAvailable3[1] = chartJob[cacheLayer + typeColor - 1];
					filterAvailable3[2] = chartJob[resultIdentifierClient + typeColor - 1];
					CheckLine(optionsInitialized, lockLength, filterAvailable3);

					filterAvailable3[2] = chartJob[cacheLayer + typeColor];
					CheckLine(optionsInitialized, lockLength, filterAvailable3);
				}

				// The row just read becomes the previous row on the next pass.
				filterAvailable2 = 1 - filterAvailable2;
			}
		}

		/// <summary>
		/// Byte-strip twin of the lattice mesh reader, with the same two-row buffer and triangle
		/// split.
		/// </summary>
		internal static void FreeTextFile(GraphicShading queryEnabled, PdfStripRenderingSurface<byte> optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = (int)queryEnabled.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (filterAvailable1 < 2 || filterAvailable1 > int.MaxValue / 2)
			{
				return;
			}

			var generatorToken = new MemoryLoader();

			if (!(generatorToken.SplitDomain(queryEnabled)))
			{
				return;
			}

			// Two rows of n vertices, filled in place by UpdatePath.
			var chartJob = new ProjectAttribute[filterAvailable1 * 2];
			for (int typeColor = 0; typeColor < chartJob.Length; typeColor++)
			{
				chartJob[typeColor] = new ProjectAttribute();
			}

			if (!(generatorToken.UpdatePath(chartJob, 0, filterAvailable1, windowHandle, filterAvailable)))
			{
				return;
			}

			int filterAvailable2 = 0;

			while (true)
			{
				// Previous-row and next-row offsets, alternating between 0 and n.
				int resultIdentifierClient = filterAvailable2 * filterAvailable1, cacheLayer = (1 - filterAvailable2) * filterAvailable1;

				if (!(generatorToken.UpdatePath(chartJob, cacheLayer, filterAvailable1, windowHandle, filterAvailable)))
				{
					return;
				}

				var filterAvailable3 = new ProjectAttribute[3];
				// The triangle array is reused: slots 0 and 1 stay between the two CheckLine calls
				// and only slot 2 changes.
				for (var typeColor = 1; typeColor < filterAvailable1; typeColor++)
				{
					filterAvailable3[0] = chartJob[resultIdentifierClient + typeColor];
					filterAvailable3[1] = chartJob[cacheLayer + typeColor - 1];
					filterAvailable3[2] = chartJob[resultIdentifierClient + typeColor - 1];
					CheckLine(optionsInitialized, lockLength, filterAvailable3);

					filterAvailable3[2] = chartJob[cacheLayer + typeColor];
					CheckLine(optionsInitialized, lockLength, filterAvailable3);
				}

				// Swaps halves so the new row becomes the previous one.
				filterAvailable2 = 1 - filterAvailable2;
			}
		}

		/// <summary>
		/// Fills one triangle into an int strip with smooth colour. It scans each integer row from
		/// the lowest to the highest vertex, finds where the edges cross the row, and interpolates
		/// the three colour components along the edges and then across the span. A vertex's x and y
		/// are its queryEnabled and optionsInitialized fields. windowHandle, lockLength and
		/// filterAvailable are its colour components, which are scaled by 255 into bytes.
		/// </summary>
		private static void CheckLine(PdfStripRenderingSurface<int> queryEnabled, int optionsInitialized, ProjectAttribute[] windowHandle)
		{
			// The vertical extent of the triangle, taken from each vertex's y.
			double systemTicket = windowHandle[0].optionsInitialized;
			double formatInteger = windowHandle[0].optionsInitialized;

			for (int typeColor = 1; typeColor < 3; typeColor++)
			{
				if (systemTicket > windowHandle[typeColor].optionsInitialized)
				{
					systemTicket = windowHandle[typeColor].optionsInitialized;
				}
				if (formatInteger < windowHandle[typeColor].optionsInitialized)
				{
					formatInteger = windowHandle[typeColor].optionsInitialized;
				}
			}

			// A triangle whose vertices all share one y has no height and is skipped.
			if (systemTicket == formatInteger)
			{
				return;
			}

			// Rows run from the floor of the lowest y, raised to 0, to the ceiling of the highest
			// y, lowered to Height - 1.
			int cacheData = (int)System.Math.Floor(systemTicket);
			int isDirectory = (int)System.Math.Ceiling(formatInteger);

			if (cacheData < 0)
			{
				cacheData = 0;
			}

			int isActive = queryEnabled.Width;
			int limitMenu = queryEnabled.Height;

			var quarterGather = new byte[4];

			var jobSummary = new double[3];
			var excerptTolerance = new double[3];
			var groupPosition = new double[3];
			var patternStorage = new double[3];

			const int optionsLimit = 0;
			const int bufferLine = 1;
			const int priorityFilter = 2;
			const int currentStatus = 3;

			var providerCache = queryEnabled.Bitmap;
			// Alpha is the same for the whole triangle, so it is set once.
			quarterGather[currentStatus] = (byte)optionsInitialized;

			if (isDirectory >= limitMenu)
			{
				isDirectory = limitMenu - 1;
			}

			for (int alphaStr = cacheData; alphaStr <= isDirectory; alphaStr++)
			{
				int phoneCounter = 0;
				// Each of the three edges is tested against the row, and the colour at the
				// crossing point is interpolated along that edge. A span is drawn only when
				// exactly two edges report a crossing.
				for (int typeColor = 0; typeColor < 3; typeColor++)
				{
					ProjectAttribute queueParse = windowHandle[typeColor];
					ProjectAttribute zoneCache = windowHandle[(typeColor + 1) % 3];
					if (JoinToolbox(alphaStr, queueParse.queryEnabled, queueParse.optionsInitialized, zoneCache.queryEnabled, zoneCache.optionsInitialized, ref jobSummary[phoneCounter]))
					{
						// Colour components use the same y fraction as the x crossing, so each
						// crossing carries colour linearly between the edge's two vertices.
						excerptTolerance[phoneCounter] = queueParse.windowHandle + (zoneCache.windowHandle - queueParse.windowHandle) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);

						groupPosition[phoneCounter] = queueParse.lockLength + (zoneCache.lockLength - queueParse.lockLength) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);

						patternStorage[phoneCounter] = queueParse.filterAvailable + (zoneCache.filterAvailable - queueParse.filterAvailable) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);
						// The half-open row test counts a middle vertex on only one of its two
						// edges, which keeps an interior row at two crossings.
						phoneCounter++;
					}
				}

				if (phoneCounter == 2)
				{
					int revisionRule, urlPath;
					int receiverReturn, algorithmTimeout;
					// Orders the crossings so receiverReturn indexes the left one; left is floored
					// and right ceiled, so the span covers every column it partly touches.
					if (jobSummary[0] < jobSummary[1])
					{
						revisionRule = (int)System.Math.Floor(jobSummary[0]);
						urlPath = (int)System.Math.Ceiling(jobSummary[1]);
						receiverReturn = 0;
						algorithmTimeout = 1;
					}
					else
					{
						revisionRule = (int)System.Math.Floor(jobSummary[1]);
						urlPath = (int)System.Math.Ceiling(jobSummary[0]);
						receiverReturn = 1;
						algorithmTimeout = 0;
					}

					// Only the drawn columns are clamped; the colour step still uses the unclamped
					// ends, so colours stay on the same line.
					int requestTracker = revisionRule;
					int jsonTransform = urlPath;
					if (requestTracker < 0)
					{
						requestTracker = 0;
					}
					if (jsonTransform > isActive)
					{
						jsonTransform = isActive;
					}

					// Per-column colour step across the span. Example: left x = 10, right x = 20
					// and a component going from 0 to 1 give a step of 0.1.
					double stateClick = (excerptTolerance[algorithmTimeout] - excerptTolerance[receiverReturn]) / (urlPath - revisionRule);

					double messageManager = (groupPosition[algorithmTimeout] - groupPosition[receiverReturn]) / (urlPath - revisionRule);

					double activateEvent = (patternStorage[algorithmTimeout] - patternStorage[receiverReturn]) / (urlPath - revisionRule);

					// Moves the start colour to the first drawn column when the left end was
					// clamped; a left end of -5 clamped to 0 adds five steps.
					double typeMapping = excerptTolerance[receiverReturn] + (requestTracker - revisionRule) * stateClick;

					double bufferTransfer = groupPosition[receiverReturn] + (requestTracker - revisionRule) * messageManager;

					double methodFormat = patternStorage[receiverReturn] + (requestTracker - revisionRule) * activateEvent;

					// Covers columns from the clamped start up to, but not including, the clamped
					// end. The colour steps before each write, so in the example column 10 gets
					// 0.1 and column 19 gets 1.0.
					for (int typeColor = requestTracker; typeColor < jsonTransform; typeColor++)
					{
						typeMapping += stateClick;
						bufferTransfer += messageManager;
						methodFormat += activateEvent;

						// Adding 0.5 before truncation rounds to the nearest byte, so 0.5 × 255 +
						// 0.5 gives 128. With the first component at byte 2 and alpha at byte 3, a
						// little-endian int reads alpha, first, second and third from high to low.
						quarterGather[priorityFilter] = (byte)(typeMapping * 255 + .5);
						quarterGather[bufferLine] = (byte)(bufferTransfer * 255 + .5);
						quarterGather[optionsLimit] = (byte)(methodFormat * 255 + .5);
						Buffer.BlockCopy(quarterGather, 0, providerCache[alphaStr], typeColor * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-strip twin of the triangle fill, with the same scan and interpolation, but
		/// components are written in byte order 0, 1, 2 with alpha at 3.
		/// </summary>
		private static void CheckLine(PdfStripRenderingSurface<byte> queryEnabled, int optionsInitialized, ProjectAttribute[] windowHandle)
		{
			double systemTicket = windowHandle[0].optionsInitialized;
			double formatInteger = windowHandle[0].optionsInitialized;

			for (int typeColor = 1; typeColor < 3; typeColor++)
			{
				if (systemTicket > windowHandle[typeColor].optionsInitialized)
				{
					systemTicket = windowHandle[typeColor].optionsInitialized;
				}
				if (formatInteger < windowHandle[typeColor].optionsInitialized)
				{
					formatInteger = windowHandle[typeColor].optionsInitialized;
				}
			}

			if (systemTicket == formatInteger)
			{
				return;
			}

			// Row range before clamping to the surface.
			int cacheData = (int)System.Math.Floor(systemTicket);
			int isDirectory = (int)System.Math.Ceiling(formatInteger);

			if (cacheData < 0)
			{
				cacheData = 0;
			}

			int isActive = queryEnabled.Width;
			int limitMenu = queryEnabled.Height;

			var quarterGather = new byte[4];

			var jobSummary = new double[3];
			var excerptTolerance = new double[3];
			var groupPosition = new double[3];
			var patternStorage = new double[3];

			// Byte positions for byte targets: first component 0, second 1, third 2, alpha 3.
			const int priorityFilter = 2;
			const int bufferLine = 1;
			const int optionsLimit = 0;
			const int currentStatus = 3;

			var providerCache = queryEnabled.Bitmap;
			quarterGather[currentStatus] = (byte)optionsInitialized;

			// Keeps the last scanned row inside the surface.
			if (isDirectory >= limitMenu)
			{
				isDirectory = limitMenu - 1;
			}

			for (int alphaStr = cacheData; alphaStr <= isDirectory; alphaStr++)
			{
				int phoneCounter = 0;
				// Edge i runs from vertex i to vertex (i + 1) mod 3, so all three edges are
				// tested.
				for (int typeColor = 0; typeColor < 3; typeColor++)
				{
					ProjectAttribute queueParse = windowHandle[typeColor];
					ProjectAttribute zoneCache = windowHandle[(typeColor + 1) % 3];
					if (JoinToolbox(alphaStr, queueParse.queryEnabled, queueParse.optionsInitialized, zoneCache.queryEnabled, zoneCache.optionsInitialized, ref jobSummary[phoneCounter]))
					{
						excerptTolerance[phoneCounter] = queueParse.windowHandle + (zoneCache.windowHandle - queueParse.windowHandle) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);

						groupPosition[phoneCounter] = queueParse.lockLength + (zoneCache.lockLength - queueParse.lockLength) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);

						patternStorage[phoneCounter] = queueParse.filterAvailable + (zoneCache.filterAvailable - queueParse.filterAvailable) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);
						phoneCounter++;
					}
				}

				// A row that touches only the top vertex gets no crossings, because both edges
				// meeting there exclude their upper end, so nothing is drawn for it.
				if (phoneCounter == 2)
				{
					int revisionRule, urlPath;
					int receiverReturn, algorithmTimeout;
					if (jobSummary[0] < jobSummary[1])
					{
						revisionRule = (int)System.Math.Floor(jobSummary[0]);
						urlPath = (int)System.Math.Ceiling(jobSummary[1]);
						receiverReturn = 0;
						algorithmTimeout = 1;
					}
					else
					{
						revisionRule = (int)System.Math.Floor(jobSummary[1]);
						urlPath = (int)System.Math.Ceiling(jobSummary[0]);
						receiverReturn = 1;
						algorithmTimeout = 0;
					}

					int requestTracker = revisionRule;
					int jsonTransform = urlPath;
					if (requestTracker < 0)
					{
						requestTracker = 0;
					}
					if (jsonTransform > isActive)
					{
						jsonTransform = isActive;
					}

					// Colour steps use the unclamped span width, so clamping does not stretch the
					// gradient.
					double stateClick = (excerptTolerance[algorithmTimeout] - excerptTolerance[receiverReturn]) / (urlPath - revisionRule);

					double messageManager = (groupPosition[algorithmTimeout] - groupPosition[receiverReturn]) / (urlPath - revisionRule);

					double activateEvent = (patternStorage[algorithmTimeout] - patternStorage[receiverReturn]) / (urlPath - revisionRule);

					// Start colour advanced to the clamped first column.
					double typeMapping = excerptTolerance[receiverReturn] + (requestTracker - revisionRule) * stateClick;

					double bufferTransfer = groupPosition[receiverReturn] + (requestTracker - revisionRule) * messageManager;

					double methodFormat = patternStorage[receiverReturn] + (requestTracker - revisionRule) * activateEvent;

					// Right end is exclusive; the colour is stepped before each write.
					for (int typeColor = requestTracker; typeColor < jsonTransform; typeColor++)
					{
						typeMapping += stateClick;
						bufferTransfer += messageManager;
						methodFormat += activateEvent;

						// Rounded components go to bytes 0, 1 and 2 and the block lands at byte
						// offset column × 4 of the row.
						quarterGather[optionsLimit] = (byte)(typeMapping * 255 + .5);
						quarterGather[bufferLine] = (byte)(bufferTransfer * 255 + .5);
						quarterGather[priorityFilter] = (byte)(methodFormat * 255 + .5);
						Buffer.BlockCopy(quarterGather, 0, providerCache[alphaStr], typeColor * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface version of the sampled-function shading. It picks the pixel layout from the
		/// surface's runtime type, PdfIntRenderingSurface or PdfByteRenderingSurface; for any other
		/// type nothing is drawn.
		/// </summary>
		internal static void NavigateView(GraphicShading queryEnabled, PdfRenderingSurface optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = CloseCondition(queryEnabled, windowHandle);

			if (filterAvailable1 == null)
			{
				return;
			}

			// Missing or non-array Domain becomes the unit square; fewer than four numbers draws
			// nothing.
			var generatorToken = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (generatorToken.Length < 4)
			{
				return;
			}

			double limitMenu = generatorToken.GetElementAsNumber(0);
			double projectDetail = generatorToken.GetElementAsNumber(1);
			double storageStatus = generatorToken.GetElementAsNumber(2);
			double sessionResult = generatorToken.GetElementAsNumber(3);

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			double identifierResult, systemExpression;
			var gateIndicator = new double[2];
			double[] featureError;

			var folderGrant = new byte[4];
			folderGrant[3] = (byte)lockLength;

			// An int surface stores one packed int per pixel in a single array.
			var renderingSurface = optionsInitialized as PdfIntRenderingSurface;
			if (renderingSurface != null)
			{
				var referenceAssembly = renderingSurface.Bitmap;
				for (var filterField = 0; filterField < registryDefinition; filterField++)
				{
					for (var debugConnection = 0; debugConnection < optionsColor; debugConnection++)
					{
						systemExpression = debugConnection;
						identifierResult = filterField;

						filterAvailable1.TransformPoint(ref systemExpression, ref identifierResult);

						if (systemExpression < limitMenu || (systemExpression > projectDetail) || (identifierResult < storageStatus) || (identifierResult > sessionResult))
						{
							continue;
						}

						gateIndicator[0] = systemExpression;
						gateIndicator[1] = identifierResult;

						featureError = queryEnabled.CalculateColor(gateIndicator);

						queryEnabled.ColorSpace.ConvertToRgb(featureError, 0, folderGrant, 0, filterAvailable);

						// The flat array is indexed row × Width + column; packing matches the
						// int-strip version.
						referenceAssembly[filterField * optionsColor + debugConnection] = (lockLength << 24) + (folderGrant[0] << 16) + (folderGrant[1] << 8) + (folderGrant[2]);
					}
				}
				return;
			}

			// Byte surface: four bytes per pixel in one array.
			var renderingBinary = optionsInitialized as PdfByteRenderingSurface;
			if (renderingBinary != null)
			{
				var stateFactory = renderingBinary.Bitmap;
				for (var configLog = 0; configLog < registryDefinition; configLog++)
				{
					for (var informationFactory = 0; informationFactory < optionsColor; informationFactory++)
					{
						systemExpression = informationFactory;
						identifierResult = configLog;

						filterAvailable1.TransformPoint(ref systemExpression, ref identifierResult);

						if (systemExpression < limitMenu || (systemExpression > projectDetail) || (identifierResult < storageStatus) || (identifierResult > sessionResult))
						{
							continue;
						}

						gateIndicator[0] = systemExpression;
						gateIndicator[1] = identifierResult;

						featureError = queryEnabled.CalculateColor(gateIndicator);

						queryEnabled.ColorSpace.ConvertToRgb(featureError, 0, folderGrant, 0, filterAvailable);

						// Byte offset (row × Width + column) × 4 receives the three converted
						// bytes and alpha.
						Buffer.BlockCopy(folderGrant, 0, stateFactory, (configLog * optionsColor + informationFactory) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface version of the axial gradient, where the surface's runtime type chooses
		/// both the bitmap and the byte positions inside each table entry.
		/// </summary>
		internal static void JoinImage(GraphicShading queryEnabled, PdfRenderingSurface optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = queryEnabled.CosShading[PdfNames.Coords] as PdfCosArray;

			if (filterAvailable1 == null)
			{
				return;
			}

			if (filterAvailable1.Length < 4)
			{
				return;
			}

			double bugColumn = filterAvailable1.GetElementAsNumber(0);
			double bugRow = filterAvailable1.GetElementAsNumber(1);
			double linkTaskSourceId = filterAvailable1.GetElementAsNumber(2);
			double projectQueue = filterAvailable1.GetElementAsNumber(3);

			// Default parameter range when Domain is missing or too short.
			double filterFalse = 0F;
			double filterPending = 1F;

			var filterAvailable2 = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray;

			if (filterAvailable2 != null)
			{
				if (filterAvailable2.Length > 1)
				{
					filterFalse = filterAvailable2.GetElementAsNumber(0);
					filterPending = filterAvailable2.GetElementAsNumber(1);
				}
			}

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			double assetModel = linkTaskSourceId - bugColumn;
			double indexAmount = projectQueue - bugRow;

			double fieldNotation = assetModel * assetModel + indexAmount * indexAmount;

			// Only the inverse CTM maps pixels back to shading space here.
			var filterAvailable3 = new PdfMatrix(windowHandle);
			filterAvailable3.Invert();

			// Stays null for an unrecognised surface type, in which case nothing is drawn.
			Array providerCache = null;

			// Positions of the three converted bytes and alpha within one pixel, set per surface
			// type below.
			int thirdIdentifierOverviewCs = 0, sevenDetailMethodCs = 0, sixStatisticRoomCs = 0, threeBetweenService = 0;

			var renderingSurface = optionsInitialized as PdfIntRenderingSurface;
			if (renderingSurface != null)
			{
				providerCache = renderingSurface.Bitmap;
				// int layout: converted byte 0 at position 2 and byte 2 at position 0, so a
				// little-endian int reads alpha, first, second, third from high to low.
				threeBetweenService = 3;
				thirdIdentifierOverviewCs = 2;
				sevenDetailMethodCs = 1;
				sixStatisticRoomCs = 0;
			}
			else
			{
				var renderingBinary = optionsInitialized as PdfByteRenderingSurface;

				if (renderingBinary != null)
				{
					// byte layout: converted bytes in their own order, alpha last.
					thirdIdentifierOverviewCs = 0;
					sevenDetailMethodCs = 1;
					sixStatisticRoomCs = 2;
					threeBetweenService = 3;
					providerCache = renderingBinary.Bitmap;
				}
			}

			if (providerCache != null)
			{
				double[] dragonResult = new double[1];
				double[] folderGrant;

				var credentialsConfiguration = new byte[ConditionManager.queryEnabled * 4];
				var servicePath = new byte[3];

				for (int typeColor = 0; typeColor < ConditionManager.queryEnabled; typeColor++)
				{
					// Entry i samples t0 + (t1 - t0) × i / 256, as in the strip versions.
					dragonResult[0] = (filterPending - filterFalse) * typeColor / 256F + filterFalse;

					folderGrant = queryEnabled.CalculateColor(dragonResult);

					queryEnabled.ColorSpace.ConvertToRgb(folderGrant, 0, servicePath, 0, filterAvailable);

					credentialsConfiguration[4 * typeColor + threeBetweenService] = (byte)lockLength;
					credentialsConfiguration[4 * typeColor + thirdIdentifierOverviewCs] = servicePath[0];
					credentialsConfiguration[4 * typeColor + sevenDetailMethodCs] = servicePath[1];
					credentialsConfiguration[4 * typeColor + sixStatisticRoomCs] = servicePath[2];
				}

				double variableStatus, articleGate;
				int environmentResult;

				for (var header = 0; header < registryDefinition; header++)
				{
					for (var pane = 0; pane < optionsColor; pane++)
					{
						variableStatus = pane;
						articleGate = header;

						filterAvailable3.TransformPoint(ref variableStatus, ref articleGate);

						// Projection onto the axis scaled to 0 to 255, truncated toward zero.
						environmentResult = (int)((((variableStatus - bugColumn) * assetModel + (articleGate - bugRow) * indexAmount) / fieldNotation) * 255);

						if (environmentResult < 0)
						{
							if (!queryEnabled.Extend[0])
							{
								continue;
							}

							environmentResult = 0;
						}
						else if (environmentResult >= ConditionManager.queryEnabled)
						{
							if (!queryEnabled.Extend[1])
							{
								continue;
							}

							environmentResult = 255;
						}

						// BlockCopy works on bytes for both array kinds, so (row × Width + column)
						// × 4 addresses the pixel whether it is one int or four bytes.
						Buffer.BlockCopy(credentialsConfiguration, environmentResult * 4, providerCache, (header * optionsColor + pane) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface version of the two-circle gradient, choosing bitmap and byte layout from
		/// the surface's runtime type before solving the per-pixel quadratic.
		/// </summary>
		internal static void FormatStream(GraphicShading queryEnabled, PdfRenderingSurface optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = queryEnabled.CosShading[PdfNames.Coords] as PdfCosArray;

			if (filterAvailable1 == null)
			{
				return;
			}

			if (filterAvailable1.Length < 6)
			{
				return;
			}

			double bugColumn = filterAvailable1.GetElementAsNumber(0);
			double bugRow = filterAvailable1.GetElementAsNumber(1);
			double robotStart = filterAvailable1.GetElementAsNumber(2);
			// Index 5 is the end radius; indices 3 and 4 are the end centre.
			double robotStop = filterAvailable1.GetElementAsNumber(5);
			double linkTaskSourceId = filterAvailable1.GetElementAsNumber(3);
			double projectQueue = filterAvailable1.GetElementAsNumber(4);

			double filterFalse = 0F;
			double filterPending = 1F;

			var filterAvailable2 = queryEnabled.CosShading[PdfNames.Domain] as PdfCosArray;

			if (filterAvailable2 != null)
			{
				if (filterAvailable2.Length > 1)
				{
					filterFalse = filterAvailable2.GetElementAsNumber(0);
					filterPending = filterAvailable2.GetElementAsNumber(1);
				}
			}

			// Shared quadratic coefficient a = |c1 - c0|² - (r1 - r0)².
			double identifierQueue = (bugColumn - linkTaskSourceId)
			   * (bugColumn - linkTaskSourceId)
			   + (bugRow - projectQueue) * (bugRow - projectQueue)
			   - (robotStart - robotStop) * (robotStart - robotStop);

			int optionsColor = optionsInitialized.Width;
			int registryDefinition = optionsInitialized.Height;

			var filterAvailable3 = new PdfMatrix(windowHandle);
			filterAvailable3.Invert();

			// Marks an end circle contained in a larger start circle, using the truncated centre
			// distance.
			bool methodEmpty = false;

			if (robotStart > robotStop)
			{
				if ((int)System.Math.Sqrt((bugColumn - linkTaskSourceId)
				   * (bugColumn - linkTaskSourceId) + (bugRow - projectQueue)
				   * (bugRow - projectQueue)) < robotStart - robotStop)
				{
					methodEmpty = true;
				}
			}

			// Stays null for an unrecognised surface type, and then nothing is drawn.
			Array providerCache = null;

			int thirdIdentifierOverviewCs = 0, sevenDetailMethodCs = 0, sixStatisticRoomCs = 0, threeBetweenService = 0;

			var renderingSurface = optionsInitialized as PdfIntRenderingSurface;
			if (renderingSurface != null)
			{
				providerCache = renderingSurface.Bitmap;
				threeBetweenService = 3;
				thirdIdentifierOverviewCs = 2;
				sevenDetailMethodCs = 1;
				sixStatisticRoomCs = 0;
			}
			else
			{
				var renderingBinary = optionsInitialized as PdfByteRenderingSurface;

				if (renderingBinary != null)
				{
					thirdIdentifierOverviewCs = 0;
					sevenDetailMethodCs = 1;
					sixStatisticRoomCs = 2;
					threeBetweenService = 3;
					providerCache = renderingBinary.Bitmap;
				}
			}

			// Everything below runs only when a known surface type supplied a bitmap.
			var renderingTool = providerCache;
			if (renderingTool != null)
			{
				double[] dragonResult = new double[1];
				double[] folderGrant;

				var credentialsConfiguration = new byte[ConditionManager.queryEnabled * 4];
				var servicePath = new byte[3];

				for (int typeColor = 0; typeColor < ConditionManager.queryEnabled; typeColor++)
				{
					dragonResult[0] = (filterPending - filterFalse) * typeColor / 256F + filterFalse;

					folderGrant = queryEnabled.CalculateColor(dragonResult);

					queryEnabled.ColorSpace.ConvertToRgb(folderGrant, 0, servicePath, 0, filterAvailable);

					credentialsConfiguration[4 * typeColor + threeBetweenService] = (byte)lockLength;
					credentialsConfiguration[4 * typeColor + thirdIdentifierOverviewCs] = servicePath[0];
					credentialsConfiguration[4 * typeColor + sevenDetailMethodCs] = servicePath[1];
					credentialsConfiguration[4 * typeColor + sixStatisticRoomCs] = servicePath[2];
				}

				double dynamicStatus, pageGate, indicatorResult, featureModel, columnResult;
				int sessionCount;

				for (var header = 0; header < registryDefinition; header++)
				{
					for (var pane = 0; pane < optionsColor; pane++)
					{
						dynamicStatus = pane;
						pageGate = header;

						filterAvailable3.TransformPoint(ref dynamicStatus, ref pageGate);

						// b and c of the per-pixel quadratic for the mapped point.
						indicatorResult = -2F
						   * ((dynamicStatus - bugColumn)
							  * (linkTaskSourceId - bugColumn)
							 + (pageGate - bugRow)
							  * (projectQueue - bugRow)
							  + robotStart
							  * (robotStop - robotStart));

						featureModel = (dynamicStatus - bugColumn)
						   * (dynamicStatus - bugColumn) + (pageGate - bugRow)
						   * (pageGate - bugRow) - robotStart
						   * robotStart;

						// Linear case when a is exactly zero; otherwise the quadratic is solved.
						if (identifierQueue == 0F)
						{
							columnResult = -featureModel / indicatorResult;
						}
						else
						{
							double identifierAddress = indicatorResult * indicatorResult - 4F
							   * identifierQueue * featureModel;

							if (identifierAddress < 0F)
							{
								continue;
							}

							double limitDefinition = System.Math.Sqrt(identifierAddress);

							double loadCondition, expressionSubmit;

							// Names swap with the sign of a so loadCondition is always the smaller
							// root.
							if (identifierQueue > 0F)
							{
								loadCondition = (-indicatorResult - limitDefinition)
								   / (2F * identifierQueue);
								expressionSubmit = (-indicatorResult + limitDefinition)
								   / (2F * identifierQueue);
							}
							else
							{
								expressionSubmit = (-indicatorResult - limitDefinition)
								   / (2F * identifierQueue);
								loadCondition = (-indicatorResult + limitDefinition)
								   / (2F * identifierQueue);
							}

							// Contained end circle prefers the smaller root; otherwise the larger
							// root is used unless it overshoots 1 without Extend[1].
							if (methodEmpty)
							{
								if (loadCondition < 0F && queryEnabled.Extend[0] == false)
								{
									columnResult = expressionSubmit;
								}
								else
								{
									columnResult = loadCondition;
								}
							}
							else
							{
								if (expressionSubmit > 1F && queryEnabled.Extend[1] == false)
								{
									columnResult = loadCondition;
								}
								else
								{
									columnResult = expressionSubmit;
								}
							}

							// Skips roots whose interpolated radius is negative.
							if (robotStart + columnResult * (robotStop - robotStart) < 0F)
							{
								continue;
							}
						}

						sessionCount = (int)(columnResult * 255F);

						if (sessionCount < 0)
						{
							if (!queryEnabled.Extend[0])
							{
								continue;
							}
							sessionCount = 0;
						}

						if (sessionCount >= ConditionManager.queryEnabled)
						{
							if (!queryEnabled.Extend[1])
							{
								continue;
							}
							sessionCount = 255;
						}

						// Byte offset (row × Width + column) × 4 fits both int and byte arrays.
						Buffer.BlockCopy(credentialsConfiguration, sessionCount * 4, providerCache, (header * optionsColor + pane) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface version of the free-form mesh reader; the same flag rules rebuild the
		/// triangle before each CheckLine call.
		/// </summary>
		internal static void InsertStream(GraphicShading queryEnabled, PdfRenderingSurface optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			// Loader of vertices and flags; SplitDomain must succeed before any vertex is read.
			var filterAvailable1 = new MemoryLoader();

			if (!filterAvailable1.SplitDomain(queryEnabled))
			{
				return;
			}

			var generatorToken = new ProjectAttribute[] { new ProjectAttribute(), new ProjectAttribute(), new ProjectAttribute() };
			while (!filterAvailable1.NavigateConfig)
			{
				var filterAvailable2 = new ProjectAttribute();

				// Flag 0 starts a fresh triangle, 1 keeps the last two vertices, anything else
				// keeps the first and last.
				int filterAvailable3 = filterAvailable1.JoinPath(filterAvailable2, windowHandle, filterAvailable);

				if (filterAvailable3 == 0)
				{
					generatorToken[0] = filterAvailable2;
					for (int typeColor = 1; typeColor < 3; typeColor++)
					{
						MemoryLoader filterAvailable4 = filterAvailable1;
						int intervalLocation = filterAvailable4.JoinPath(generatorToken[typeColor], windowHandle, filterAvailable);
					}
				}
				else
				{
					if (filterAvailable3 == 1)
					{
						generatorToken[0] = generatorToken[1];
					}
					generatorToken[1] = generatorToken[2];
					generatorToken[2] = filterAvailable2;
				}

				// One triangle fill per vertex read at the top of the loop.
				CheckLine(optionsInitialized, lockLength, generatorToken);
			}
		}

		/// <summary>
		/// Flat-surface version of the lattice mesh reader, with two rows of n vertices alternating
		/// between offsets 0 and n.
		/// </summary>
		internal static void FreeTextFile(GraphicShading queryEnabled, PdfRenderingSurface optionsInitialized, PdfMatrix windowHandle, int lockLength, int filterAvailable)
		{
			var filterAvailable1 = (int)queryEnabled.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// Needs at least two vertices per row and a count whose double fits in int.
			if (filterAvailable1 < 2 || filterAvailable1 > int.MaxValue / 2)
			{
				return;
			}

			var generatorToken = new MemoryLoader();

			if (!(generatorToken.SplitDomain(queryEnabled)))
			{
				return;
			}

			var chartJob = new ProjectAttribute[filterAvailable1 * 2];
			for (int typeColor = 0; typeColor < chartJob.Length; typeColor++)
			{
				chartJob[typeColor] = new ProjectAttribute();
			}

			if (!(generatorToken.UpdatePath(chartJob, 0, filterAvailable1, windowHandle, filterAvailable)))
			{
				return;
			}

			int filterAvailable2 = 0;

			while (true)
			{
				// Offsets of the previous row and of the half receiving the next row.
				int resultIdentifierClient = filterAvailable2 * filterAvailable1, cacheLayer = (1 - filterAvailable2) * filterAvailable1;

				if (!(generatorToken.UpdatePath(chartJob, cacheLayer, filterAvailable1, windowHandle, filterAvailable)))
				{
					return;
				}

				var filterAvailable3 = new ProjectAttribute[3];
				// Two triangles per cell sharing the diagonal from previous[i] to next[i-1].
				for (var typeColor = 1; typeColor < filterAvailable1; typeColor++)
				{
					filterAvailable3[0] = chartJob[resultIdentifierClient + typeColor];
					filterAvailable3[1] = chartJob[cacheLayer + typeColor - 1];
					filterAvailable3[2] = chartJob[resultIdentifierClient + typeColor - 1];
					CheckLine(optionsInitialized, lockLength, filterAvailable3);

					filterAvailable3[2] = chartJob[cacheLayer + typeColor];
					CheckLine(optionsInitialized, lockLength, filterAvailable3);
				}

				filterAvailable2 = 1 - filterAvailable2;
			}
		}

		/// <summary>
		/// Flat-surface version of the triangle fill. It selects the array and byte layout from the
		/// surface's runtime type and writes each pixel at byte offset (row × Width + column) × 4.
		/// </summary>
		private static void CheckLine(PdfRenderingSurface queryEnabled, int optionsInitialized, ProjectAttribute[] windowHandle)
		{
			double systemTicket = windowHandle[0].optionsInitialized;
			double formatInteger = windowHandle[0].optionsInitialized;

			for (int typeColor = 1; typeColor < 3; typeColor++)
			{
				if (systemTicket > windowHandle[typeColor].optionsInitialized)
				{
					systemTicket = windowHandle[typeColor].optionsInitialized;
				}
				if (formatInteger < windowHandle[typeColor].optionsInitialized)
				{
					formatInteger = windowHandle[typeColor].optionsInitialized;
				}
			}

			if (systemTicket == formatInteger)
			{
				return;
			}

			int cacheData = (int)System.Math.Floor(systemTicket);
			int isDirectory = (int)System.Math.Ceiling(formatInteger);

			if (cacheData < 0)
			{
				cacheData = 0;
			}

			int isActive = queryEnabled.Width;
			int limitMenu = queryEnabled.Height;

			var quarterGather = new byte[4];

			var jobSummary = new double[3];
			var excerptTolerance = new double[3];
			var groupPosition = new double[3];
			var patternStorage = new double[3];

			// Filled only for an int or byte surface.
			Array providerCache = null;

			// Positions of the three colour components and alpha within one pixel, set per surface
			// type below.
			int thirdIdentifierOverviewCs = 0, sevenDetailMethodCs = 0, sixStatisticRoomCs = 0, threeBetweenService = 0;

			var renderingSurface = queryEnabled as PdfIntRenderingSurface;
			if (renderingSurface != null)
			{
				providerCache = renderingSurface.Bitmap;
				threeBetweenService = 3;
				thirdIdentifierOverviewCs = 2;
				sevenDetailMethodCs = 1;
				sixStatisticRoomCs = 0;
			}
			else
			{
				var renderingBinary = queryEnabled as PdfByteRenderingSurface;
				if (renderingBinary != null)
				{
					thirdIdentifierOverviewCs = 0;
					sevenDetailMethodCs = 1;
					sixStatisticRoomCs = 2;
					threeBetweenService = 3;
					providerCache = renderingBinary.Bitmap;
				}
			}

			// Alpha goes to the position chosen for the surface type, once for the whole triangle.
			quarterGather[threeBetweenService] = (byte)optionsInitialized;

			// Keeps the scanned rows inside the surface.
			if (isDirectory >= limitMenu)
			{
				isDirectory = limitMenu - 1;
			}

			for (int alphaStr = cacheData; alphaStr <= isDirectory; alphaStr++)
			{
				int phoneCounter = 0;
				for (int typeColor = 0; typeColor < 3; typeColor++)
				{
					ProjectAttribute queueParse = windowHandle[typeColor];
					ProjectAttribute zoneCache = windowHandle[(typeColor + 1) % 3];
					if (JoinToolbox(alphaStr, queueParse.queryEnabled, queueParse.optionsInitialized, zoneCache.queryEnabled, zoneCache.optionsInitialized, ref jobSummary[phoneCounter]))
					{
						excerptTolerance[phoneCounter] = queueParse.windowHandle + (zoneCache.windowHandle - queueParse.windowHandle) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);

						groupPosition[phoneCounter] = queueParse.lockLength + (zoneCache.lockLength - queueParse.lockLength) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);

						patternStorage[phoneCounter] = queueParse.filterAvailable + (zoneCache.filterAvailable - queueParse.filterAvailable) * (alphaStr - queueParse.optionsInitialized) / (zoneCache.optionsInitialized - queueParse.optionsInitialized);
						phoneCounter++;
					}
				}

				if (phoneCounter == 2)
				{
					int revisionRule, urlPath;
					int receiverReturn, algorithmTimeout;
					if (jobSummary[0] < jobSummary[1])
					{
						revisionRule = (int)System.Math.Floor(jobSummary[0]);
						urlPath = (int)System.Math.Ceiling(jobSummary[1]);
						receiverReturn = 0;
						algorithmTimeout = 1;
					}
					else
					{
						revisionRule = (int)System.Math.Floor(jobSummary[1]);
						urlPath = (int)System.Math.Ceiling(jobSummary[0]);
						receiverReturn = 1;
						algorithmTimeout = 0;
					}

					int requestTracker = revisionRule;
					int jsonTransform = urlPath;
					if (requestTracker < 0)
					{
						requestTracker = 0;
					}
					if (jsonTransform > isActive)
					{
						jsonTransform = isActive;
					}

					double stateClick = (excerptTolerance[algorithmTimeout] - excerptTolerance[receiverReturn]) / (urlPath - revisionRule);

					double messageManager = (groupPosition[algorithmTimeout] - groupPosition[receiverReturn]) / (urlPath - revisionRule);

					double activateEvent = (patternStorage[algorithmTimeout] - patternStorage[receiverReturn]) / (urlPath - revisionRule);

					double typeMapping = excerptTolerance[receiverReturn] + (requestTracker - revisionRule) * stateClick;

					double bufferTransfer = groupPosition[receiverReturn] + (requestTracker - revisionRule) * messageManager;

					double methodFormat = patternStorage[receiverReturn] + (requestTracker - revisionRule) * activateEvent;

					// Columns from the clamped start up to the exclusive clamped end; colour steps
					// before each write.
					for (int typeColor = requestTracker; typeColor < jsonTransform; typeColor++)
					{
						typeMapping += stateClick;
						bufferTransfer += messageManager;
						methodFormat += activateEvent;

						// Rounded components go to the positions chosen for the surface type.
						quarterGather[thirdIdentifierOverviewCs] = (byte)(typeMapping * 255 + .5);
						quarterGather[sevenDetailMethodCs] = (byte)(bufferTransfer * 255 + .5);
						quarterGather[sixStatisticRoomCs] = (byte)(methodFormat * 255 + .5);
						// BlockCopy counts bytes, so (row × Width + column) × 4 addresses the
						// pixel in either array kind.
						Buffer.BlockCopy(quarterGather, 0, providerCache, (alphaStr * isActive + typeColor) * 4, 4);
					}
				}
			}
		}
	}
}
