using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class MenuEventArgs
	{
		#region Constants
		internal const int managerMap = 256;
		#endregion

		#region Methods
		/// <summary>
		/// Returns the transform from device pixels into shading space. It first undoes the current
		/// transform, then the shading's own Matrix; without a Matrix entry the identity is used.
		/// Pixel centres are not offset, so pixel (j, row) maps from integer coordinates.
		/// </summary>
		static PdfMatrix FindView(GraphicShading managerMap, PdfMatrix logCache)
		{
			PdfMatrix optionsSet = new PdfMatrix();
			PdfCosArray versionHeader = managerMap.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (versionHeader != null)
				optionsSet = new PdfMatrix(versionHeader.GetElementAsNumber(0),
					versionHeader.GetElementAsNumber(1), versionHeader.GetElementAsNumber(2),
					versionHeader.GetElementAsNumber(3), versionHeader.GetElementAsNumber(4),
					versionHeader.GetElementAsNumber(5));
			PdfMatrix logPosition = new PdfMatrix(logCache);
			logPosition.Invert();
			PdfMatrix variableCollection = new PdfMatrix(optionsSet);
			variableCollection.Invert();
			// The order matters. The device point must first pass through the inverse CTM, then
			// through the inverse shading matrix.
			logPosition.Multiply(variableCollection, true);
			return logPosition;
		}


		/// <summary>
		/// Finds where the edge from (x0,y0) to (x1,y1) crosses the given row and returns that x
		/// through the ref parameter. Horizontal edges (y0 == y1) and rows outside the edge's y
		/// span return false, and the span check includes the lower end only. Example: the edge (0,0)–(10,4)
		/// at row 2 gives x = 5.
		/// </summary>
		static bool DeployCommand(int managerMap, double logCache, double optionsSet, double versionHeader,
			double logPosition, ref double variableCollection)
		{
			if (optionsSet == logPosition)
				return false;
			if (optionsSet < logPosition)
			{
				if (managerMap < optionsSet || managerMap >= logPosition)
					return false;
			}
			else
			{
				if (managerMap < logPosition || managerMap >= optionsSet)
					return false;
			}
			// This is a linear interpolation in y. The y0 == y1 check above keeps the divisor
			// nonzero.
			variableCollection = logCache + (versionHeader - logCache) * (managerMap - optionsSet) /
				(logPosition - optionsSet);
			return true;
		}


		internal static void PublishDatabase(GraphicShading managerMap, PdfStripRenderingSurface<int> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			PdfMatrix variableCollection = FindView(managerMap, optionsSet);
			if (variableCollection == null)
				return;

			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (methodCode.Length < 4)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);

			int keyCode = logCache.Width;
			int debugId = logCache.Height;
			
			double[] code = new double[2];
			double[] eventId;
			byte[] x = new byte[4];

			// The alpha byte is written once, before the loop. The per-pixel conversion must leave
			// byte 3 alone for every pixel to keep this alpha. The unchecked cast keeps only the
			// low 8 bits, so the alpha is expected to be in 0–255.
			x[3] = unchecked((byte)versionHeader);

			int[][] y = logCache.Bitmap;

			for (int versionHeight = 0; versionHeight < debugId; versionHeight++)
			{
				for (int j = 0; j < keyCode; j++)
				{
					double p = j;
					double q = versionHeight;

					variableCollection.TransformPoint(ref p, ref q);

					if (p < tableId || p > tablePosition || q < point || q > index)
						continue;

					code[0] = p;
					code[1] = q;

					eventId = managerMap.CalculateColor(code);

					managerMap.ColorSpace.ConvertToRgb(eventId, 0, x, 0, logPosition);

					// The int pixel is packed as alpha<<24 | R<<16 | G<<8 | B. An alpha above 127
					// makes the int negative, and that is still the intended bit pattern.
					y[versionHeight][j] = (versionHeader << 24) + (x[0] << 16) +
						(x[1] << 8) + x[2];
				}
			}
		}


		internal static void PublishDatabase(GraphicShading managerMap, PdfStripRenderingSurface<byte> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			PdfMatrix variableCollection = FindView(managerMap, optionsSet);
			if (variableCollection == null)
				return;

			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (methodCode.Length < 4)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);
			
			int keyCode = logCache.Width;
			int debugId = logCache.Height;

			double[] code = new double[2];
			double[] eventId;
			byte[] x = new byte[4];

			x[3] = unchecked((byte)versionHeader);

			byte[][] y = logCache.Bitmap;

			for (int versionHeight = 0; versionHeight < debugId; versionHeight++)
			{
				for (int j = 0; j < keyCode; j++)
				{
					double p = j;
					double q = versionHeight;

					variableCollection.TransformPoint(ref p, ref q);

					if (p < tableId || p > tablePosition || q < point || q > index)
						continue;

					code[0] = p;
					code[1] = q;

					eventId = managerMap.CalculateColor(code);

					managerMap.ColorSpace.ConvertToRgb(eventId, 0, x, 0, logPosition);

					// This copies four bytes, R G B A, to byte offset j·4 of the row.
					Buffer.BlockCopy(x, 0, y[versionHeight], j * 4, 4);
				}
			}
		}


		internal static void SaveTextFile(GraphicShading managerMap, PdfStripRenderingSurface<int> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			// Axial shading needs four Coords, x0 y0 x1 y1; with fewer the method draws nothing.
			// Domain defaults to 0 1 when absent or short.
			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Coords] as PdfCosArray;
			if (methodCode == null || methodCode.Length < 4)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);

			double attributeFetched = 0;
			double actionPerformed = 1;

			PdfCosArray eventId = managerMap.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (eventId != null)
			{
				if (eventId.Length > 1)
				{
					attributeFetched = eventId.GetElementAsNumber(0);
					actionPerformed = eventId.GetElementAsNumber(1);
				}
			}

			int variableCollection = logCache.Width;
			int alphaBasedRenderer = logCache.Height;

			double rendererFunction = point - tableId;
			double widthField = index - tablePosition;
			double rendererDevice = rendererFunction * rendererFunction + widthField * widthField;

			PdfMatrix dataElement = new PdfMatrix(optionsSet);
			dataElement.Invert();

			int[][] tableCode = logCache.Bitmap;

			int plane = 3;
			int plugInValue = 2;
			int contourRenderer = 1;
			int versionUID = 0;

			double[] internalSearch = new double[1];
			double[] metadataKey;

			byte[] transactionKey = new byte[1024];
			byte[] defaultValue = new byte[3];

			// This fills a 256-entry, 4-bytes-per-entry table, hence the 1024 bytes. Entry i
			// samples the domain at t0 + (t1 − t0)·i/256, so with the default Domain 0 1 the last
			// entry is t = 255/256 rather than exactly 1.
			for (int i = 0; i < MenuEventArgs.managerMap; i++)
			{
				internalSearch[0] = (actionPerformed - attributeFetched) *
					i / 256.0 + attributeFetched;
				metadataKey = managerMap.CalculateColor(internalSearch);
				managerMap.ColorSpace.ConvertToRgb(metadataKey, 0, defaultValue, 0, logPosition);
				// Int-surface byte order: alpha goes in byte 3, red in 2, green in 1 and blue in
				// 0. After a raw byte copy into an int[] on a little-endian host this reads as
				// 0xAARRGGBB, the same value the function-based path builds with shifts.
				transactionKey[4 * i + plane] = unchecked((byte)versionHeader);
				transactionKey[4 * i + plugInValue] = defaultValue[0];
				transactionKey[4 * i + contourRenderer] = defaultValue[1];
				transactionKey[4 * i + versionUID] = defaultValue[2];
			}

			for (int j = 0; j < alphaBasedRenderer; j++)
			{
				for (int rendererPeakColor = 0; rendererPeakColor < variableCollection; rendererPeakColor++)
				{
					double serviceQueue = rendererPeakColor;
					double versionHeight = j;
					dataElement.TransformPoint(ref serviceQueue, ref versionHeight);
					// The pixel is projected onto the axis from (x0,y0) to (x1,y1), giving t = (P
					// − P0)·d / |d|² scaled by 255. For example, with Coords 0 0 100 0 the pixel
					// at x = 50 gives 0.5 × 255 = 127. Coords where both points are equal make
					// |d|² zero.
					int deletedColorValue = (int)(((serviceQueue - tableId) * rendererFunction +
						(versionHeight - tablePosition) * widthField) / rendererDevice * 255.0);
					// Outside the axis the pixel is painted with the end colour only when that
					// side's Extend flag is set; otherwise it is left untouched.
					if (deletedColorValue < 0)
					{
						if (!managerMap.Extend[0])
							continue;
						deletedColorValue = 0;
					}
					else if (deletedColorValue >= MenuEventArgs.managerMap)
					{
						if (!managerMap.Extend[1])
							continue;
						deletedColorValue = 255;
					}
					// Buffer.BlockCopy counts bytes, not elements, so both the table offset and
					// the pixel offset are multiplied by 4.
					Buffer.BlockCopy(transactionKey, deletedColorValue * 4, tableCode[j], rendererPeakColor *
						4, 4);
				}
			}
		}


		internal static void SaveTextFile(GraphicShading managerMap, PdfStripRenderingSurface<byte> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Coords] as PdfCosArray;
			if (methodCode == null || methodCode.Length < 4)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);

			double attributeFetched = 0;
			double actionPerformed = 1;

			PdfCosArray eventId = managerMap.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (eventId != null)
			{
				if (eventId.Length > 1)
				{
					attributeFetched = eventId.GetElementAsNumber(0);
					actionPerformed = eventId.GetElementAsNumber(1);
				}
			}

			int variableCollection = logCache.Width;
			int alphaBasedRenderer = logCache.Height;

			double rendererFunction = point - tableId;
			double widthField = index - tablePosition;
			double rendererDevice = rendererFunction * rendererFunction + widthField * widthField;

			PdfMatrix dataElement = new PdfMatrix(optionsSet);
			dataElement.Invert();

			int indexColor = 0;
			int greenColor = 1;
			int plugInValue = 2;
			int attributeAlias = 3;

			byte[][] tableCode = logCache.Bitmap;

			double[] internalSearch = new double[1];
			double[] metadataKey;

			byte[] transactionKey = new byte[1024];
			byte[] defaultValue = new byte[3];

			for (int i = 0; i < MenuEventArgs.managerMap; i++)
			{
				internalSearch[0] = (actionPerformed - attributeFetched) *
					i / 256.0 + attributeFetched;
				metadataKey = managerMap.CalculateColor(internalSearch);
				managerMap.ColorSpace.ConvertToRgb(metadataKey, 0, defaultValue, 0, logPosition);
				transactionKey[4 * i + attributeAlias] = unchecked((byte)versionHeader);
				// Byte-surface order is R, G, B, A in consecutive bytes.
				transactionKey[4 * i + indexColor] = defaultValue[0];
				transactionKey[4 * i + greenColor] = defaultValue[1];
				transactionKey[4 * i + plugInValue] = defaultValue[2];
			}

			for (int j = 0; j < alphaBasedRenderer; j++)
			{
				for (int rendererPeakColor = 0; rendererPeakColor < variableCollection; rendererPeakColor++)
				{
					double serviceQueue = rendererPeakColor;
					double versionHeight = j;
					dataElement.TransformPoint(ref serviceQueue, ref versionHeight);
					int deletedColorValue = (int)(((serviceQueue - tableId) * rendererFunction +
						(versionHeight - tablePosition) * widthField) / rendererDevice * 255.0);
					if (deletedColorValue < 0)
					{
						if (!managerMap.Extend[0])
							continue;
						deletedColorValue = 0;
					}
					else if (deletedColorValue >= MenuEventArgs.managerMap)
					{
						if (!managerMap.Extend[1])
							continue;
						deletedColorValue = 255;
					}
					Buffer.BlockCopy(transactionKey, deletedColorValue * 4, tableCode[j], rendererPeakColor *
						4, 4);
				}
			}
		}


		internal static void RebuildStream(GraphicShading managerMap, PdfStripRenderingSurface<int> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			// Radial shading needs six Coords, x0 y0 r0 x1 y1 r1; with fewer the method draws
			// nothing.
			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Coords] as PdfCosArray;
			if (methodCode == null || methodCode.Length < 6)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);
			double attributeFetched = methodCode.GetElementAsNumber(4);
			double actionPerformed = methodCode.GetElementAsNumber(5);

			double dateField = 0;
			double dateProperty = 1;

			PdfCosArray eventId = managerMap.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (eventId != null)
			{
				if (eventId.Length > 1)
				{
					dateField = eventId.GetElementAsNumber(0);
					dateProperty = eventId.GetElementAsNumber(1);
				}
			}

			// This is the quadratic coefficient a = |c1 − c0|² − (r1 − r0)². When it is zero the
			// equation becomes linear, which happens when one circle touches the other from
			// inside. Example: centres (0,0) and (3,0) with radii 5 and 2 give 9 − 9 = 0.
			double variableCollection = (tableId - index) * (tableId - index) +
				(tablePosition - attributeFetched) * (tablePosition - attributeFetched) - (point - actionPerformed) * (point - actionPerformed);

			int keyCode = logCache.Width;
			int debugId = logCache.Height;

			PdfMatrix alphaBasedRenderer = new PdfMatrix(optionsSet);
			alphaBasedRenderer.Invert();

			bool rendererFunction = false;
			// The flag is set when the start circle encloses the end circle. The centre distance
			// is truncated to an int before the comparison, so a distance of 2.9 against a radius
			// difference of 3 counts as enclosed. With the flag set the smaller root is preferred,
			// so the outer start circle wins; otherwise the larger root is preferred.
			if (point > actionPerformed && (int)Math.Sqrt((tableId - index) * (tableId - index) +
				(tablePosition - attributeFetched) * (tablePosition - attributeFetched)) < point - actionPerformed)
				rendererFunction = true;

			int plugInValue = 2;
			int contourRenderer = 1;
			int versionUID = 0;
			int attributeAlias = 3;

			int[][] serviceQueue = logCache.Bitmap;

			double[] versionHeight = new double[1];
			double[] metadataKey;

			byte[] transactionKey = new byte[1024];
			byte[] defaultValue = new byte[3];

			for (int j = 0; j < MenuEventArgs.managerMap; j++)
			{
				versionHeight[0] = (dateProperty - dateField) *
					j / 256.0 + dateField;
				metadataKey = managerMap.CalculateColor(versionHeight);
				managerMap.ColorSpace.ConvertToRgb(metadataKey, 0, defaultValue, 0, logPosition);
				transactionKey[4 * j + attributeAlias] = unchecked((byte)versionHeader);
				transactionKey[4 * j + plugInValue] = defaultValue[0];
				transactionKey[4 * j + contourRenderer] = defaultValue[1];
				transactionKey[4 * j + versionUID] = defaultValue[2];
			}

			for (int rendererPeakColor = 0; rendererPeakColor < debugId; rendererPeakColor++)
			{
				for (int deletedColorValue = 0; deletedColorValue < keyCode; deletedColorValue++)
				{
					double generateStamp = deletedColorValue;
					double descendingValue = rendererPeakColor;
					alphaBasedRenderer.TransformPoint(ref generateStamp, ref descendingValue);
					// This is the standard radial-shading quadratic a·t² + b·t + c = 0 for the
					// circle through the pixel. b is this value, c is the next one and a is
					// variableCollection. A pixel lies on the circle for parameter t when its
					// distance from the interpolated centre equals r0 + t·(r1 − r0).
					double proposedColorValue = -2 * ((generateStamp - tableId) * (index - tableId) + (descendingValue - tablePosition) * (attributeFetched - tablePosition) + point * (actionPerformed - point));
					double itemCollection = (generateStamp - tableId) * (generateStamp - tableId) + (descendingValue - tablePosition) * (descendingValue - tablePosition) - point * point;
					double colorMap;
					if (variableCollection == 0)
					{
						// In the linear case t = −c / b. When b is also zero this yields an
						// infinity or NaN, and the following int cast and range checks decide what
						// happens to the pixel.
						colorMap = -itemCollection / proposedColorValue;
					}
					else
					{
						double peakValue = proposedColorValue * proposedColorValue - 4 * variableCollection * itemCollection;
						if (peakValue < 0)
							continue;
						double x1 = Math.Sqrt(peakValue);
						double x0, x2;
						// The roots are ordered so that x0 is always the smaller t and x2 the
						// larger, whatever the sign of a. When a < 0, dividing by the negative 2a
						// reverses the order, so the assignments swap.
						if (variableCollection > 0)
						{
							x0 = (-proposedColorValue - x1) / (2 * variableCollection);
							x2 = (-proposedColorValue + x1) / (2 * variableCollection);
						}
						else
						{
							x2 = (-proposedColorValue - x1) / (2 * variableCollection);
							x0 = (-proposedColorValue + x1) / (2 * variableCollection);
						}
						if (rendererFunction)
						{
							if (x0 >= 0 || managerMap.Extend[0])
								colorMap = x0;
							else
								colorMap = x2;
						}
						else
						{
							// The larger root is used unless it lies past the end (t > 1) while
							// Extend[1] is off. In that case the smaller root is tried instead.
							if (x2 <= 1 || managerMap.Extend[1])
								colorMap = x2;
							else
								colorMap = x0;
						}

						// A root whose interpolated radius is negative has no circle, so the pixel
						// is left unpainted.
						if (point + colorMap * (actionPerformed - point) < 0)
							continue;
					}
					// Here t is scaled to a colour-table slot. For example t = 0.5 gives 127, and
					// t = 1.0 gives 255, the last slot. Results below 0 or at 256 and above follow
					// the extend flags.
					int deletedColorValue2 = (int)(colorMap * 255.0);
					if (deletedColorValue2 < 0)
					{
						if (!managerMap.Extend[0])
							continue;
						deletedColorValue2 = 0;
					}
					else if (deletedColorValue2 >= MenuEventArgs.managerMap)
					{
						if (!managerMap.Extend[1])
							continue;
						deletedColorValue2 = 255;
					}

					Buffer.BlockCopy(transactionKey, deletedColorValue2 * 4, serviceQueue[rendererPeakColor],
						deletedColorValue * 4, 4);
				}
			}
		}


		internal static void RebuildStream(GraphicShading managerMap, PdfStripRenderingSurface<byte> logCache, PdfMatrix optionsSet,
			int versionHeader, int logPosition)
		{
			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Coords] as PdfCosArray;
			if (methodCode == null || methodCode.Length < 6)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);
			double attributeFetched = methodCode.GetElementAsNumber(4);
			double actionPerformed = methodCode.GetElementAsNumber(5);

			double dateField = 0;
			double dateProperty = 1;

			PdfCosArray eventId = managerMap.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (eventId != null)
			{
				if (eventId.Length > 1)
				{
					dateField = eventId.GetElementAsNumber(0);
					dateProperty = eventId.GetElementAsNumber(1);
				}
			}

			double variableCollection = (tableId - index) * (tableId - index) +
				(tablePosition - attributeFetched) * (tablePosition - attributeFetched) - (point - actionPerformed) * (point - actionPerformed);

			int keyCode = logCache.Width;
			int debugId = logCache.Height;

			PdfMatrix alphaBasedRenderer = new PdfMatrix(optionsSet);
			alphaBasedRenderer.Invert();

			bool rendererFunction = false;
			if (point > actionPerformed)
			{
				if ((int)Math.Sqrt((tableId - index) *
					(tableId - index) + (tablePosition - attributeFetched) *
					(tablePosition - attributeFetched)) < point - actionPerformed)
					rendererFunction = true;
			}

			int indexColor = 0;
			int greenColor = 1;
			int plugInValue = 2;
			int attributeAlias = 3;

			byte[][] tableCode = logCache.Bitmap;

			double[] serviceQueue = new double[1];
			double[] versionHeight;

			byte[] transactionKey = new byte[1024];
			byte[] defaultValue = new byte[3];

			for (int j = 0; j < MenuEventArgs.managerMap; j++)
			{
				serviceQueue[0] = (dateProperty - dateField) *
					j / 256.0 + dateField;
				versionHeight = managerMap.CalculateColor(serviceQueue);
				managerMap.ColorSpace.ConvertToRgb(versionHeight, 0, defaultValue, 0, logPosition);
				transactionKey[4 * j + attributeAlias] = unchecked((byte)versionHeader);
				transactionKey[4 * j + indexColor] = defaultValue[0];
				transactionKey[4 * j + greenColor] = defaultValue[1];
				transactionKey[4 * j + plugInValue] = defaultValue[2];
			}

			for (int rendererPeakColor = 0; rendererPeakColor < debugId; rendererPeakColor++)
			{
				for (int deletedColorValue = 0; deletedColorValue < keyCode; deletedColorValue++)
				{
					double generateStamp = deletedColorValue;
					double descendingValue = rendererPeakColor;
					alphaBasedRenderer.TransformPoint(ref generateStamp, ref descendingValue);
					double proposedColorValue = -2 * ((generateStamp - tableId) * (index - tableId) + (descendingValue - tablePosition) * (attributeFetched - tablePosition) + point * (actionPerformed - point));
					double itemCollection = (generateStamp - tableId) * (generateStamp - tableId) + (descendingValue - tablePosition) * (descendingValue - tablePosition) - point * point;
					double colorMap;
					if (variableCollection == 0)
					{
						colorMap = -itemCollection / proposedColorValue;
					}
					else
					{
						double peakValue = proposedColorValue * proposedColorValue - 4 * variableCollection * itemCollection;
						if (peakValue < 0)
							continue;
						double x1 = Math.Sqrt(peakValue);
						double x0, x2;
						if (variableCollection > 0)
						{
							x0 = (-proposedColorValue - x1) / (2 * variableCollection);
							x2 = (-proposedColorValue + x1) / (2 * variableCollection);
						}
						else
						{
							x2 = (-proposedColorValue - x1) / (2 * variableCollection);
							x0 = (-proposedColorValue + x1) / (2 * variableCollection);
						}
						if (rendererFunction)
						{
							if (x0 >= 0 || managerMap.Extend[0])
								colorMap = x0;
							else
								colorMap = x2;
						}
						else
						{
							if (x2 <= 1 || managerMap.Extend[1])
								colorMap = x2;
							else
								colorMap = x0;
						}
						if (point + colorMap * (actionPerformed - point) < 0)
							continue;
					}
					int deletedColorValue2 = (int)(colorMap * 255.0);
					if (deletedColorValue2 < 0)
					{
						if (!managerMap.Extend[0])
							continue;
						deletedColorValue2 = 0;
					}
					else if (deletedColorValue2 >= MenuEventArgs.managerMap)
					{
						if (!managerMap.Extend[1])
							continue;
						deletedColorValue2 = 255;
					}
					Buffer.BlockCopy(transactionKey, deletedColorValue2 * 4, tableCode[rendererPeakColor],
						deletedColorValue * 4, 4);
				}
			}
		}


		/// <summary>
		/// Free-form triangle mesh. Each vertex read returns an edge flag. Flag 0 starts a fresh
		/// triangle and reads two more vertices. Flag 1 keeps the previous second and third
		/// vertices. Flag 2 keeps the previous first and third vertices. Reading stops when the
		/// reader reports the end.
		/// </summary>
		internal static void DeleteBitmap(GraphicShading managerMap, PdfStripRenderingSurface<int> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			RegistryDictionary tableId = new RegistryDictionary();
			if (tableId.OrderPlugin(managerMap) == false)
				return;
			DialogResolver[] tablePosition = new DialogResolver[] {
				new DialogResolver(), new DialogResolver(), new DialogResolver() };

			while (!tableId.DisconnectMenuItem)
			{
				DialogResolver point = new DialogResolver();
				int index = tableId.SplitMenuItem(point, optionsSet, logPosition);
				if (index == 0)
				{
					tablePosition[0] = point;
					// The flags of the two follow-up vertices are read but not used to change the
					// triangle.
					for (int attributeFetched = 1; attributeFetched < 3; attributeFetched++)
					{
						int actionPerformed = tableId.SplitMenuItem(tablePosition[attributeFetched], optionsSet, logPosition);
					}
				}
				else
				{
					// For flag 1 the old first vertex is dropped by shifting. For flag 2 the first
					// vertex stays. Either way the new vertex becomes the third.
					if (index == 1)
						tablePosition[0] = tablePosition[1];
					tablePosition[1] = tablePosition[2];
					tablePosition[2] = point;
				}

				// Every step, including the one that starts a new strip, draws the current three
				// vertices.
				ChangeTextFile(logCache, versionHeader, tablePosition);
			}
		}


		internal static void DeleteBitmap(GraphicShading managerMap, PdfStripRenderingSurface<byte> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			RegistryDictionary tableId = new RegistryDictionary();
			if (tableId.OrderPlugin(managerMap) == false)
				return;
			DialogResolver[] tablePosition = new DialogResolver[] {
				new DialogResolver(), new DialogResolver(), new DialogResolver() };

			while (!tableId.DisconnectMenuItem)
			{
				DialogResolver point = new DialogResolver();
				int index = tableId.SplitMenuItem(point, optionsSet, logPosition);
				if (index == 0)
				{
					tablePosition[0] = point;
					for (int attributeFetched = 1; attributeFetched < 3; attributeFetched++)
					{
						int actionPerformed = tableId.SplitMenuItem(tablePosition[attributeFetched],
							optionsSet, logPosition);
					}
				}
				else
				{
					if (index == 1)
						tablePosition[0] = tablePosition[1];
					tablePosition[1] = tablePosition[2];
					tablePosition[2] = point;
				}

				ChangeTextFile(logCache, versionHeader, tablePosition);
			}
		}


		/// <summary>
		/// Lattice mesh. Two rows of VerticesPerRow vertices are kept in one array. Fewer than two
		/// vertices per row cannot form a cell, so the method returns early.
		/// </summary>
		internal static void SplitAddin(GraphicShading managerMap, PdfStripRenderingSurface<int> logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			// A missing VerticesPerRow reads as 0, which returns early.
			int verticesPerRow = (int)managerMap.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
				return;

			RegistryDictionary tableId = new RegistryDictionary();
			if (!tableId.OrderPlugin(managerMap))
				return;
			// The buffer holds exactly two rows, so this loop gives every slot a vertex object
			// before the first read.
			DialogResolver[] tablePosition = new DialogResolver[verticesPerRow * 2];
			for (int point = 0; point < tablePosition.Length; point++)
				tablePosition[point] = new DialogResolver();

			if (!tableId.AttachServer(tablePosition, 0, verticesPerRow, optionsSet, logPosition))
				return;
			int index = 0;
			int attributeFetched, actionPerformed;
			while (true)
			{
				// The two halves of the array alternate roles. attributeFetched indexes the
				// previous row and actionPerformed the row about to be read. After each pass they
				// swap, so rows never need copying.
				attributeFetched = index * verticesPerRow;
				actionPerformed = (1 - index) * verticesPerRow;
				// The loop ends only when a row can no longer be read.
				if (!tableId.AttachServer(tablePosition, actionPerformed, verticesPerRow, optionsSet, logPosition))
					return;
				DialogResolver[] attributeValue = new DialogResolver[3];
				// Each cell between columns k−1 and k of the two rows is split into two triangles.
				// Both share the edge from the previous row's column k to the new row's column
				// k−1.
				for (int attractedValue = 1; attractedValue < verticesPerRow; attractedValue++)
				{
					attributeValue[0] = tablePosition[attributeFetched + attractedValue];
					attributeValue[1] = tablePosition[actionPerformed + attractedValue - 1];
					attributeValue[2] = tablePosition[attributeFetched + attractedValue - 1];
					ChangeTextFile(logCache, versionHeader, attributeValue);
					attributeValue[2] = tablePosition[actionPerformed + attractedValue];
					ChangeTextFile(logCache, versionHeader, attributeValue);
				}
				index = 1 - index;
			}
		}


		internal static void SplitAddin(GraphicShading managerMap, PdfStripRenderingSurface<byte> logCache, PdfMatrix optionsSet,
			int versionHeader, int logPosition)
		{
			int verticesPerRow = (int)managerMap.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
				return;

			RegistryDictionary tableId = new RegistryDictionary();
			if (!tableId.OrderPlugin(managerMap))
				return;
			DialogResolver[] tablePosition = new DialogResolver[verticesPerRow * 2];
			for (int point = 0; point < tablePosition.Length; point++)
				tablePosition[point] = new DialogResolver();

			if (!tableId.AttachServer(tablePosition, 0, verticesPerRow, optionsSet,
				logPosition))
				return;
			int index = 0;
			int attributeFetched, actionPerformed;
			while (true)
			{
				attributeFetched = index * verticesPerRow;
				actionPerformed = (1 - index) * verticesPerRow;
				if (!tableId.AttachServer(tablePosition, actionPerformed, verticesPerRow, optionsSet, logPosition))
					return;
				DialogResolver[] attributeValue = new DialogResolver[3];
				for (int attractedValue = 1; attractedValue < verticesPerRow; attractedValue++)
				{
					attributeValue[0] = tablePosition[attributeFetched + attractedValue];
					attributeValue[1] = tablePosition[actionPerformed + attractedValue - 1];
					attributeValue[2] = tablePosition[attributeFetched + attractedValue - 1];
					ChangeTextFile(logCache, versionHeader, attributeValue);
					attributeValue[2] = tablePosition[actionPerformed + attractedValue];
					ChangeTextFile(logCache, versionHeader, attributeValue);
				}
				index = 1 - index;
			}
		}


		/// <summary>
		/// Fills one triangle with Gouraud colour by scanlines. In each vertex, logCache is used as
		/// the row coordinate and managerMap as the column. The other three fields are colour
		/// components in 0–1 that are scaled by 255.
		/// </summary>
		static void ChangeTextFile(PdfStripRenderingSurface<int> managerMap, int logCache, DialogResolver[]
			optionsSet)
		{
			double versionHeader = optionsSet[0].logCache;
			double logPosition = optionsSet[0].logCache;

			for (int variableCollection = 1; variableCollection < 3; variableCollection++)
			{
				if (versionHeader > optionsSet[variableCollection].logCache)
					versionHeader = optionsSet[variableCollection].logCache;
				if (logPosition < optionsSet[variableCollection].logCache)
					logPosition = optionsSet[variableCollection].logCache;
			}
			// A triangle whose vertices all lie on the same row has no interior, so nothing is
			// drawn.
			if (versionHeader == logPosition)
				return;

			int metadataKey = (int)Math.Floor(versionHeader);
			int defaultValue = (int)Math.Ceiling(logPosition);
			if (metadataKey < 0)
				metadataKey = 0;
			int eventDetails = managerMap.Width;
			int hideMenuId = managerMap.Height;

			byte[] searchWidth = new byte[4];

			double[] sitemapContentItem = new double[3];
			double[] colorModel = new double[3];
			double[] contentFamily = new double[3];
			double[] clickParameter = new double[3];

			int plane = 2;
			int plugInValue = 1;
			int contourRenderer = 0;
			int versionUID = 3;
			int[][] stringable = managerMap.Bitmap;

			searchWidth[versionUID] = unchecked((byte)logCache);
			// Rows are clamped to the surface: the top is clamped to 0 and the bottom to Height −
			// 1. Columns are clamped later, per span.
			if (defaultValue >= hideMenuId)
				defaultValue = hideMenuId - 1;

			for (int o = metadataKey; o <= defaultValue; o++)
			{
				int q = 0;
				for (int w = 0; w < 3; w++)
				{
					DialogResolver r = optionsSet[w];
					DialogResolver t = optionsSet[(w + 1) % 3];
					// The colour is interpolated along each crossing edge using the same row
					// fraction used for x.
					if (DeployCommand(o, r.managerMap, r.logCache, t.managerMap, t.logCache,
						ref sitemapContentItem[q]) == false)
						continue;
					colorModel[q] = r.optionsSet +
						(t.optionsSet - r.optionsSet) * (o - r.logCache) / (t.logCache - r.logCache);
					contentFamily[q] = r.versionHeader + (t.versionHeader - r.versionHeader) *
						(o - r.logCache) / (t.logCache - r.logCache);
					clickParameter[q] = r.logPosition + (t.logPosition - r.logPosition) * (o -
						r.logCache) / (t.logCache - r.logCache);
					q++;
				}
				// Only rows crossed by exactly two edges are filled. The edge span check is
				// half-open, so a row through a vertex reports exactly two crossings and is
				// filled.
				if (q != 2)
					continue;
				int hg, il, jk, kj;
				if (sitemapContentItem[0] < sitemapContentItem[1])
				{
					hg = (int)Math.Floor(sitemapContentItem[0]);
					il = (int)Math.Ceiling(sitemapContentItem[1]);
					jk = 0;
					kj = 1;
				}
				else
				{
					hg = (int)Math.Floor(sitemapContentItem[1]);
					il = (int)Math.Ceiling(sitemapContentItem[0]);
					jk = 1;
					kj = 0;
				}
				int mn = hg;
				int op = il;
				if (mn < 0)
					mn = 0;
				if (op > eventDetails)
					op = eventDetails;
				// The colour step per column is taken over the unclipped span il − hg, so clipping
				// the left end only advances the start colour by mn − hg steps. A span where floor
				// and ceiling are equal would make this divisor zero.
				double qr = (colorModel[kj] - colorModel[jk]) / (il - hg);
				double st = (contentFamily[kj] - contentFamily[jk]) / (il - hg);
				double uv = (clickParameter[kj] - clickParameter[jk]) / (il - hg);
				double wx = colorModel[jk] + (mn - hg) * qr;
				double yz = contentFamily[jk] + (mn - hg) * st;
				double ab = clickParameter[jk] + (mn - hg) * uv;
				for (int cd = mn; cd < op; cd++)
				{
					wx += qr;
					yz += st;
					ab += uv;
					// Adding 0.5 before the byte cast rounds to the nearest level. Example:
					// 0.5·255 + 0.5 = 128.
					searchWidth[plane] = unchecked((byte)(wx * 255.0 + 0.5));
					searchWidth[plugInValue] = unchecked((byte)(yz * 255.0 + 0.5));
					searchWidth[contourRenderer] = unchecked((byte)(ab * 255.0 + 0.5));
					Buffer.BlockCopy(searchWidth, 0, stringable[o], cd * 4, 4);
				}
			}
		}


		static void ChangeTextFile(PdfStripRenderingSurface<byte> managerMap, int logCache, DialogResolver[]
			optionsSet)
		{
			double versionHeader = optionsSet[0].logCache;
			double logPosition = optionsSet[0].logCache;

			for (int variableCollection = 1; variableCollection < 3; variableCollection++)
			{
				if (versionHeader > optionsSet[variableCollection].logCache)
					versionHeader = optionsSet[variableCollection].logCache;
				if (logPosition < optionsSet[variableCollection].logCache)
					logPosition = optionsSet[variableCollection].logCache;
			}
			if (versionHeader == logPosition)
				return;

			int metadataKey = (int)Math.Floor(versionHeader);
			int defaultValue = (int)Math.Ceiling(logPosition);
			if (metadataKey < 0)
				metadataKey = 0;
			int eventDetails = managerMap.Width;
			int hideMenuId = managerMap.Height;

			byte[] searchWidth = new byte[4];

			double[] sitemapContentItem = new double[3];
			double[] colorModel = new double[3];
			double[] contentFamily = new double[3];
			double[] clickParameter = new double[3];

			int plane = 0;
			int plugInValue = 1;
			int contourRenderer = 2;
			int versionUID = 3;
			byte[][] stringable = managerMap.Bitmap;

			searchWidth[versionUID] = unchecked((byte)logCache);
			if (defaultValue >= hideMenuId)
				defaultValue = hideMenuId - 1;

			for (int o = metadataKey; o <= defaultValue; o++)
			{
				int q = 0;
				for (int w = 0; w < 3; w++)
				{
					DialogResolver r = optionsSet[w];
					DialogResolver t = optionsSet[(w + 1) % 3];
					if (DeployCommand(o, r.managerMap, r.logCache, t.managerMap, t.logCache,
						ref sitemapContentItem[q]) == false)
						continue;
					colorModel[q] = r.optionsSet +
						(t.optionsSet - r.optionsSet) * (o - r.logCache) / (t.logCache - r.logCache);
					contentFamily[q] = r.versionHeader + (t.versionHeader - r.versionHeader) *
						(o - r.logCache) / (t.logCache - r.logCache);
					clickParameter[q] = r.logPosition + (t.logPosition - r.logPosition) * (o -
						r.logCache) / (t.logCache - r.logCache);
					q++;
				}
				if (q != 2)
					continue;
				int hg, il, jk, kj;
				if (sitemapContentItem[0] < sitemapContentItem[1])
				{
					hg = (int)Math.Floor(sitemapContentItem[0]);
					il = (int)Math.Ceiling(sitemapContentItem[1]);
					jk = 0;
					kj = 1;
				}
				else
				{
					hg = (int)Math.Floor(sitemapContentItem[1]);
					il = (int)Math.Ceiling(sitemapContentItem[0]);
					jk = 1;
					kj = 0;
				}
				int mn = hg;
				int op = il;
				if (mn < 0)
					mn = 0;
				if (op > eventDetails)
					op = eventDetails;
				double qr = (colorModel[kj] - colorModel[jk]) / (il - hg);
				double st = (contentFamily[kj] - contentFamily[jk]) / (il - hg);
				double uv = (clickParameter[kj] - clickParameter[jk]) / (il - hg);
				double wx = colorModel[jk] + (mn - hg) * qr;
				double yz = contentFamily[jk] + (mn - hg) * st;
				double ab = clickParameter[jk] + (mn - hg) * uv;
				for (int cd = mn; cd < op; cd++)
				{
					wx += qr;
					yz += st;
					ab += uv;
					searchWidth[plane] = unchecked((byte)(wx * 255.0 + 0.5));
					searchWidth[plugInValue] = unchecked((byte)(yz * 255.0 + 0.5));
					searchWidth[contourRenderer] = unchecked((byte)(ab * 255.0 + 0.5));
					Buffer.BlockCopy(searchWidth, 0, stringable[o], cd * 4, 4);
				}
			}
		}
		#endregion

		#region Rendering Surface Methods
		internal static void PublishDatabase(GraphicShading managerMap, PdfRenderingSurface logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			PdfMatrix variableCollection = FindView(managerMap, optionsSet);
			if (variableCollection == null)
				return;

			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (methodCode.Length < 4)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			// The function-based Domain holds four numbers, x0 x1 y0 y1, read here as the allowed
			// range of the mapped x and then of the mapped y. Pixels that map outside it are
			// skipped and keep whatever the surface already held.
			double index = methodCode.GetElementAsNumber(3);

			int keyCode = logCache.Width;
			int debugId = logCache.Height;

			double[] code = new double[2];
			double[] eventId;
			byte[] x = new byte[4];

			x[3] = unchecked((byte)versionHeader);

			PdfIntRenderingSurface y = logCache as PdfIntRenderingSurface;
			if (y != null)
			{
				int[] versionHeight = y.Bitmap;
				for (int j = 0; j < debugId; j++)
				{
					for (int p = 0; p < keyCode; p++)
					{
						double q = p;
						double r = j;
						variableCollection.TransformPoint(ref q, ref r);

						if (q < tableId || q > tablePosition || r < point || r > index)
							continue;

						code[0] = q;
						code[1] = r;
						eventId = managerMap.CalculateColor(code);
						managerMap.ColorSpace.ConvertToRgb(eventId, 0, x, 0, logPosition);
						// The flat int bitmap is row-major, so the pixel index is row·Width +
						// column.
						versionHeight[j * keyCode + p] = (versionHeader << 24) +
							(x[0] << 16) + (x[1] << 8) + x[2];
					}
				}
				return;
			}

			PdfByteRenderingSurface alphaBasedRenderer = logCache as PdfByteRenderingSurface;
			if (alphaBasedRenderer != null)
			{
				byte[] rendererFunction = alphaBasedRenderer.Bitmap;

				for (int j = 0; j < debugId; j++)
				{
					for (int p = 0; p < keyCode; p++)
					{
						double q = p;
						double r = j;
						variableCollection.TransformPoint(ref q, ref r);

						if (q < tableId || q > tablePosition || r < point || r > index)
							continue;

						code[0] = q;
						code[1] = r;
						eventId = managerMap.CalculateColor(code);
						managerMap.ColorSpace.ConvertToRgb(eventId, 0, x, 0, logPosition);
						// The flat byte bitmap holds 4 bytes per pixel, so the offset is
						// (row·Width + column)·4.
						Buffer.BlockCopy(x, 0, rendererFunction, (j * keyCode + p) * 4, 4);
					}
				}
			}
		}


		internal static void SaveTextFile(GraphicShading managerMap, PdfRenderingSurface logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Coords] as PdfCosArray;
			if (methodCode == null || methodCode.Length < 4)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);

			double attributeFetched = 0;
			double actionPerformed = 1;

			PdfCosArray eventId = managerMap.CosShading[PdfNames.Domain] as PdfCosArray;
			if (eventId != null)
			{
				if (eventId.Length > 1)
				{
					attributeFetched = eventId.GetElementAsNumber(0);
					actionPerformed = eventId.GetElementAsNumber(1);
				}
			}

			int variableCollection = logCache.Width;
			int alphaBasedRenderer = logCache.Height;

			double rendererFunction = point - tableId;
			double widthField = index - tablePosition;
			double rendererDevice = rendererFunction * rendererFunction + widthField * widthField;

			PdfMatrix dataElement = new PdfMatrix(optionsSet);
			dataElement.Invert();
			Array tableCode = null;

			int plane = 0;
			int plugInValue = 0;
			int contourRenderer = 0;
			int versionUID = 0;

			// The byte order is chosen from the surface type. Int surfaces get B, G, R, A byte
			// slots so that a raw copy forms 0xAARRGGBB; byte surfaces get R, G, B, A. If the
			// surface is neither type, the bitmap stays null and nothing is drawn.
			PdfIntRenderingSurface attributeAlias = logCache as PdfIntRenderingSurface;
			if (attributeAlias != null)
			{
				tableCode = attributeAlias.Bitmap;
				versionUID = 3;
				plane = 2;
				plugInValue = 1;
				contourRenderer = 0;
			}
			else
			{
				PdfByteRenderingSurface ambientProperty = logCache as PdfByteRenderingSurface;
				if (ambientProperty != null)
				{
					plane = 0;
					plugInValue = 1;
					contourRenderer = 2;
					versionUID = 3;
					tableCode = ambientProperty.Bitmap;
				}
			}

			if (tableCode != null)
			{
				double[] internalSearch = new double[1];
				double[] metadataKey;
				byte[] transactionKey = new byte[1024];
				byte[] defaultValue = new byte[3];
				for (int i = 0; i < MenuEventArgs.managerMap; i++)
				{
					internalSearch[0] = (actionPerformed - attributeFetched) * i / 256.0 +
						attributeFetched;
					metadataKey = managerMap.CalculateColor(internalSearch);
					managerMap.ColorSpace.ConvertToRgb(metadataKey, 0, defaultValue, 0, logPosition);
					transactionKey[4 * i + versionUID] = unchecked((byte)versionHeader);
					transactionKey[4 * i + plane] = defaultValue[0];
					transactionKey[4 * i + plugInValue] = defaultValue[1];
					transactionKey[4 * i + contourRenderer] = defaultValue[2];
				}
				for (int j = 0; j < alphaBasedRenderer; j++)
				{
					for (int rendererPeakColor = 0; rendererPeakColor < variableCollection; rendererPeakColor++)
					{
						double serviceQueue = rendererPeakColor;
						double versionHeight = j;
						dataElement.TransformPoint(ref serviceQueue, ref versionHeight);
						int sharedString = (int)(((serviceQueue - tableId) * rendererFunction +
							(versionHeight - tablePosition) * widthField) / rendererDevice * 255.0);
						if (sharedString < 0)
						{
							if (!managerMap.Extend[0])
								continue;
							sharedString = 0;
						}
						else if (sharedString >= MenuEventArgs.managerMap)
						{
							if (!managerMap.Extend[1])
								continue;
							sharedString = 255;
						}
						// The bitmap is passed as an Array, so BlockCopy works on raw bytes for
						// both the int and byte surfaces, with a byte offset of (row·Width +
						// column)·4.
						Buffer.BlockCopy(transactionKey, sharedString * 4, tableCode,
							(j * variableCollection + rendererPeakColor) * 4, 4);
					}
				}
			}
		}


		internal static void RebuildStream(GraphicShading managerMap, PdfRenderingSurface logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			PdfCosArray methodCode = managerMap.CosShading[PdfNames.Coords] as PdfCosArray;
			if (methodCode == null || methodCode.Length < 6)
				return;

			double tableId = methodCode.GetElementAsNumber(0);
			double tablePosition = methodCode.GetElementAsNumber(1);
			double point = methodCode.GetElementAsNumber(2);
			double index = methodCode.GetElementAsNumber(3);
			double attributeFetched = methodCode.GetElementAsNumber(4);
			double actionPerformed = methodCode.GetElementAsNumber(5);

			double dateField = 0;
			double dateProperty = 1;

			PdfCosArray eventId = managerMap.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (eventId != null)
			{
				if (eventId.Length > 1)
				{
					dateField = eventId.GetElementAsNumber(0);
					dateProperty = eventId.GetElementAsNumber(1);
				}
			}

			double variableCollection = (tableId - index) * (tableId - index) +
				(tablePosition - attributeFetched) * (tablePosition - attributeFetched) - (point - actionPerformed) * (point - actionPerformed);

			int keyCode = logCache.Width;
			int debugId = logCache.Height;

			PdfMatrix alphaBasedRenderer = new PdfMatrix(optionsSet);
			alphaBasedRenderer.Invert();

			bool rendererFunction = false;
			if (point > actionPerformed)
			{
				if ((int)Math.Sqrt((tableId - index) * (tableId - index) +
					(tablePosition - attributeFetched) * (tablePosition - attributeFetched)) < point - actionPerformed)
					rendererFunction = true;
			}

			Array serviceQueue = null;

			int plane = 0;
			int plugInValue = 0;
			int contourRenderer = 0;
			int versionUID = 0;

			PdfIntRenderingSurface attributeAlias = logCache as PdfIntRenderingSurface;
			if (attributeAlias != null)
			{
				serviceQueue = attributeAlias.Bitmap;
				versionUID = 3;
				plane = 2;
				plugInValue = 1;
				contourRenderer = 0;
			}
			else
			{
				PdfByteRenderingSurface ambientProperty = logCache as PdfByteRenderingSurface;
				if (ambientProperty != null)
				{
					plane = 0;
					plugInValue = 1;
					contourRenderer = 2;
					versionUID = 3;
					serviceQueue = ambientProperty.Bitmap;
				}
			}

			if (serviceQueue != null)
			{
				double[] versionHeight = new double[1];
				double[] metadataKey;
				byte[] transactionKey = new byte[1024];
				byte[] defaultValue = new byte[3];
				for (int j = 0; j < MenuEventArgs.managerMap; j++)
				{
					versionHeight[0] = (dateProperty - dateField) * j / 256.0 + dateField;
					metadataKey = managerMap.CalculateColor(versionHeight);
					managerMap.ColorSpace.ConvertToRgb(metadataKey, 0, defaultValue, 0, logPosition);
					transactionKey[4 * j + versionUID] = unchecked((byte)versionHeader);
					transactionKey[4 * j + plane] = defaultValue[0];
					transactionKey[4 * j + plugInValue] = defaultValue[1];
					transactionKey[4 * j + contourRenderer] = defaultValue[2];
				}
				for (int rendererPeakColor = 0; rendererPeakColor < debugId; rendererPeakColor++)
				{
					for (int deletedColorValue = 0; deletedColorValue < keyCode; deletedColorValue++)
					{
						double generateStamp = deletedColorValue;
						double descendingValue = rendererPeakColor;
						alphaBasedRenderer.TransformPoint(ref generateStamp, ref descendingValue);
						double proposedColorValue = -2 * ((generateStamp - tableId) * (index - tableId) + (descendingValue - tablePosition) * (attributeFetched - tablePosition) + point * (actionPerformed - point));
						double itemCollection = (generateStamp - tableId) * (generateStamp - tableId) + (descendingValue - tablePosition) * (descendingValue - tablePosition) - point * point;
						double colorMap;
						if (variableCollection == 0)
						{
							colorMap = -itemCollection / proposedColorValue;
						}
						else
						{
							double peakValue = proposedColorValue * proposedColorValue - 4 * variableCollection * itemCollection;
							if (peakValue < 0)
								continue;
							double x1 = Math.Sqrt(peakValue);
							double x0, x2;
							if (variableCollection > 0)
							{
								x0 = (-proposedColorValue - x1) / (2 * variableCollection);
								x2 = (-proposedColorValue + x1) / (2 * variableCollection);
							}
							else
							{
								x2 = (-proposedColorValue - x1) / (2 * variableCollection);
								x0 = (-proposedColorValue + x1) / (2 * variableCollection);
							}
							if (rendererFunction)
							{
								if (x0 >= 0 || managerMap.Extend[0])
									colorMap = x0;
								else
									colorMap = x2;
							}
							else
							{
								if (x2 <= 1 || managerMap.Extend[1])
									colorMap = x2;
								else
									colorMap = x0;
							}

							if (point + colorMap * (actionPerformed - point) < 0)
								continue;
						}
						int deletedColorValue2 = (int)(colorMap * 255.0);
						if (deletedColorValue2 < 0)
						{
							if (!managerMap.Extend[0])
								continue;
							deletedColorValue2 = 0;
						}
						else if (deletedColorValue2 >= MenuEventArgs.managerMap)
						{
							if (!managerMap.Extend[1])
								continue;
							deletedColorValue2 = 255;
						}
						// The bitmap is passed as an Array here too, so the same raw byte offset
						// works for both surface types.
						Buffer.BlockCopy(transactionKey, deletedColorValue2 * 4, serviceQueue,
							(rendererPeakColor * keyCode + deletedColorValue) * 4, 4);
					}
				}
			}
		}


		internal static void DeleteBitmap(GraphicShading managerMap, PdfRenderingSurface logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			RegistryDictionary tableId = new RegistryDictionary();
			if (tableId.OrderPlugin(managerMap) == false)
				return;
			DialogResolver[] tablePosition = new DialogResolver[] {
				new DialogResolver(), new DialogResolver(), new DialogResolver() };

			while (!tableId.DisconnectMenuItem)
			{
				DialogResolver point = new DialogResolver();
				int index = tableId.SplitMenuItem(point, optionsSet, logPosition);
				if (index == 0)
				{
					tablePosition[0] = point;
					for (int attributeFetched = 1; attributeFetched < 3; attributeFetched++)
					{
						int actionPerformed = tableId.SplitMenuItem(tablePosition[attributeFetched], optionsSet, logPosition);
					}
				}
				else
				{
					if (index == 1)
						tablePosition[0] = tablePosition[1];
					tablePosition[1] = tablePosition[2];
					tablePosition[2] = point;
				}

				ChangeTextFile(logCache, versionHeader, tablePosition);
			}
		}


		internal static void SplitAddin(GraphicShading managerMap, PdfRenderingSurface logCache,
			PdfMatrix optionsSet, int versionHeader, int logPosition)
		{
			int verticesPerRow = (int)managerMap.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
				return;

			RegistryDictionary tableId = new RegistryDictionary();
			if (!tableId.OrderPlugin(managerMap))
				return;
			DialogResolver[] tablePosition = new DialogResolver[verticesPerRow * 2];
			for (int point = 0; point < tablePosition.Length; point++)
				tablePosition[point] = new DialogResolver();

			if (!tableId.AttachServer(tablePosition, 0, verticesPerRow, optionsSet, logPosition))
				return;
			int index = 0;
			int attributeFetched, actionPerformed;
			while (true)
			{
				attributeFetched = index * verticesPerRow;
				actionPerformed = (1 - index) * verticesPerRow;
				if (!tableId.AttachServer(tablePosition, actionPerformed, verticesPerRow, optionsSet, logPosition))
					return;
				DialogResolver[] attributeValue = new DialogResolver[3];
				for (int attractedValue = 1; attractedValue < verticesPerRow; attractedValue++)
				{
					attributeValue[0] = tablePosition[attributeFetched + attractedValue];
					attributeValue[1] = tablePosition[actionPerformed + attractedValue - 1];
					attributeValue[2] = tablePosition[attributeFetched +
						attractedValue - 1];
					ChangeTextFile(logCache, versionHeader, attributeValue);
					attributeValue[2] = tablePosition[actionPerformed + attractedValue];
					ChangeTextFile(logCache, versionHeader, attributeValue);
				}
				index = 1 - index;
			}
		}


		static void ChangeTextFile(PdfRenderingSurface managerMap, int logCache, DialogResolver[] optionsSet)
		{
			double versionHeader = optionsSet[0].logCache;
			double logPosition = optionsSet[0].logCache;

			for (int variableCollection = 1; variableCollection < 3; variableCollection++)
			{
				if (versionHeader > optionsSet[variableCollection].logCache)
					versionHeader = optionsSet[variableCollection].logCache;
				if (logPosition < optionsSet[variableCollection].logCache)
					logPosition = optionsSet[variableCollection].logCache;
			}
			if (versionHeader == logPosition)
				return;

			int metadataKey = (int)Math.Floor(versionHeader);
			int defaultValue = (int)Math.Ceiling(logPosition);
			if (metadataKey < 0)
				metadataKey = 0;
			int eventDetails = managerMap.Width;
			int hideMenuId = managerMap.Height;

			byte[] searchWidth = new byte[4];

			double[] sitemapContentItem = new double[3];
			double[] colorModel = new double[3];
			double[] contentFamily = new double[3];
			double[] clickParameter = new double[3];

			Array manageCoins = null;

			int plane = 0;
			int plugInValue = 0;
			int contourRenderer = 0;
			int versionUID = 0;

			// The target layout is chosen from the concrete surface, the same way as in the linear
			// and radial fills.
			PdfIntRenderingSurface stickerID = managerMap as PdfIntRenderingSurface;
			if (stickerID != null)
			{
				manageCoins = stickerID.Bitmap;
				versionUID = 3;
				plane = 2;
				plugInValue = 1;
				contourRenderer = 0;
			}
			else
			{
				PdfByteRenderingSurface stickerContent = managerMap as PdfByteRenderingSurface;
				if (stickerContent != null)
				{
					plane = 0;
					plugInValue = 1;
					contourRenderer = 2;
					versionUID = 3;
					manageCoins = stickerContent.Bitmap;
				}
			}

			// Alpha is fixed for the whole triangle; only the three colour bytes change per pixel.
			searchWidth[versionUID] = unchecked((byte)logCache);

			if (defaultValue >= hideMenuId)
				defaultValue = hideMenuId - 1;

			for (int o = metadataKey; o <= defaultValue; o++)
			{
				int q = 0;
				for (int w = 0; w < 3; w++)
				{
					DialogResolver r = optionsSet[w];
					DialogResolver t = optionsSet[(w + 1) % 3];
					if (DeployCommand(o, r.managerMap, r.logCache, t.managerMap, t.logCache,
						ref sitemapContentItem[q]) == false)
						continue;
					colorModel[q] = r.optionsSet +
						(t.optionsSet - r.optionsSet) * (o - r.logCache) / (t.logCache - r.logCache);
					contentFamily[q] = r.versionHeader + (t.versionHeader - r.versionHeader) *
						(o - r.logCache) / (t.logCache - r.logCache);
					clickParameter[q] = r.logPosition + (t.logPosition - r.logPosition) * (o -
						r.logCache) / (t.logCache - r.logCache);
					q++;
				}
				if (q != 2)
					continue;
				int hg, il, jk, kj;
				if (sitemapContentItem[0] < sitemapContentItem[1])
				{
					hg = (int)Math.Floor(sitemapContentItem[0]);
					il = (int)Math.Ceiling(sitemapContentItem[1]);
					jk = 0;
					kj = 1;
				}
				else
				{
					hg = (int)Math.Floor(sitemapContentItem[1]);
					il = (int)Math.Ceiling(sitemapContentItem[0]);
					jk = 1;
					kj = 0;
				}
				int mn = hg;
				int op = il;

				if (mn < 0)
					mn = 0;
				if (op > eventDetails)
					op = eventDetails;

				double qr = (colorModel[kj] - colorModel[jk]) / (il - hg);
				double st = (contentFamily[kj] - contentFamily[jk]) / (il - hg);
				double uv = (clickParameter[kj] - clickParameter[jk]) / (il - hg);
				double wx = colorModel[jk] + (mn - hg) * qr;
				double yz = contentFamily[jk] + (mn - hg) * st;
				double ab = clickParameter[jk] + (mn - hg) * uv;
				for (int cd = mn; cd < op; cd++)
				{
					wx += qr;
					yz += st;
					ab += uv;
					searchWidth[plane] = unchecked((byte)(wx * 255.0 + 0.5));
					searchWidth[plugInValue] = unchecked((byte)(yz * 255.0 + 0.5));
					searchWidth[contourRenderer] = unchecked((byte)(ab * 255.0 + 0.5));
					// The flat bitmap is row-major with Width pixels per row, 4 bytes each, so the
					// offset is (row·Width + column)·4.
					Buffer.BlockCopy(searchWidth, 0, manageCoins, (o * eventDetails + cd) * 4, 4);
				}
			}
		}
		#endregion
	}
}
