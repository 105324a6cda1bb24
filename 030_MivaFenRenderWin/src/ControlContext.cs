/*
 * Rasterizes PDF shadings straight into the pixel buffer of a rendering surface, with one static
 * method per kind: a per-pixel function fill, an axial gradient, a radial gradient and two
 * triangle-mesh forms. Each fill inverts the given transform so it can walk every device pixel and
 * map it back into shading space, then computes or looks up a colour and writes four bytes for
 * that pixel. Int surfaces receive packed ARGB values and byte surfaces receive R, G, B, A bytes.
 * Any other surface type is left untouched. The mesh fills hand each triangle they assemble to
 * FillTriangle, which scan-converts it with InterpolateEdge and interpolates the vertex colours
 * across it.
 */
namespace MivaFen.Render.Win
{
	using Core;
	using Core.Cos;
	using Graphics;
	using Rendering;
	using Rendering.Core;
	using Rendering.RenderingSurfaces;
	using System;
	using System.Drawing;

	internal class ControlContext
	{
		/// <summary>
		/// Number of entries in the colour lookup tables built by the axial and radial fills. At
		/// four bytes each this gives the 1024-byte tables, and an index at or past this value
		/// counts as beyond the gradient's end.
		/// </summary>
		internal const int keywordsEnabled = 256;

		/// <summary>
		/// Fills every pixel whose back-mapped point lies inside the Domain rectangle, evaluating
		/// the first shading function at that point and converting the result to RGB, so it costs
		/// one function call per covered pixel. Pixels outside the domain keep whatever the surface
		/// already held.
		/// </summary>
		internal static void InsertSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha)
		{
			// A missing Domain defaults to the unit square [0 1 0 1]. A shorter array gives no
			// usable rectangle, so nothing is drawn.
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var shadingMatrix = new PdfMatrix();
			var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			// Both matrices are inverted and combined so that one TransformPoint call per pixel
			// takes device coordinates all the way back into the function's domain.
			var inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			inverseTransform.Multiply(inverseShadingMatrix, true);

			var width = surface.Width;
			var height = surface.Height;

			var input = new double[2];
			double[] components;
			// The fourth byte is preset to alpha once and only the first three are refilled per
			// pixel, so every copied pixel carries the caller's alpha.
			var rgba = new byte[] { 0, 0, 0, (byte)alpha };

			var intSurface = surface as PdfIntRenderingSurface;
			if (!ReferenceEquals(intSurface, null))
			{
				var bitmap = intSurface.Bitmap;

				for (var y = 0; y < height; y++)
				{
					for (var x = 0; x < width; x++)
					{
						var px = (float)x;
						var py = (float)y;

						inverseTransform.TransformPoint(ref px, ref py);

						// Domain bounds are inclusive: with the default domain, a point that maps
						// to exactly (1, 1) is still shaded.
						if (px < xMin || px > xMax || py < yMin || py > yMax)
						{
							continue;
						}

						input[0] = px;
						input[1] = py;

						components = shading.Functions[0].Calculate(input);

						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0);

						// Packs one ARGB int per pixel; for example, alpha 255 with RGB (255, 0,
						// 0) gives the bits 0xFFFF0000. The int bitmap is indexed by pixel, while
						// the byte bitmap below is indexed by pixel times four.
						bitmap[y * width + x] = (alpha << 24) | (rgba[0] << 16) | (rgba[1] << 8) | rgba[2];
					}
				}
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;
				if (!ReferenceEquals(byteSurface, null))
				{
					var bitmap = byteSurface.Bitmap;

					for (var y = 0; y < height; y++)
					{
						for (var x = 0; x < width; x++)
						{
							var px = (float)x;
							var py = (float)y;

							inverseTransform.TransformPoint(ref px, ref py);

							if (px < xMin || px > xMax || py < yMin || py > yMax)
							{
								continue;
							}

							input[0] = px;
							input[1] = py;

							components = shading.Functions[0].Calculate(input);

							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0);

							// Copies R, G, B and alpha as four consecutive bytes at the pixel's
							// byte offset (y * width + x) * 4.
							Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws an axial gradient between the two Coords points: each pixel is projected onto the
		/// axis from (x0, y0) to (x1, y1), and that projection picks one of 256 precomputed
		/// colours. Fewer than four coordinates means nothing is drawn.
		/// </summary>
		internal static void BatchBuildContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);

			// Domain defaults to [0, 1] and is used only when it has at least two entries. It
			// changes which function inputs feed the colour table, not the geometry.
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;
			// Squared axis length, the divisor that turns the dot product into a fraction of the
			// axis: 0 at the first point and 1 at the second.
			var lengthSquared = (dx * dx) + (dy * dy);

			var inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();

			Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

			var intSurface = surface as PdfIntRenderingSurface;
			if (!ReferenceEquals(intSurface, null))
			{
				bitmap = intSurface.Bitmap;

				// For int surfaces the table is laid out B, G, R, A so that, on little-endian
				// machines, a four-byte block copy into an int produces the same packed ARGB value
				// that InsertSolution writes.
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;
				if (!ReferenceEquals(byteSurface, null))
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					bitmap = byteSurface.Bitmap;
				}

			}

			// A surface that is neither an int nor a byte surface leaves bitmap null, so nothing
			// is drawn.
			if (!ReferenceEquals(bitmap, null))
			{
				var input = new double[1];
				double[] components;
				var colorTable = new byte[1024];
				var rgb = new byte[3];
				for (var i = 0; i < ControlContext.keywordsEnabled; i++)
				{
					// Entry i uses the input domainStart + (domainEnd - domainStart) * i / 256.
					// With domain [0, 1], entry 128 uses 0.5 and the last entry uses 255/256, so
					// domainEnd itself is never sampled.
					input[0] = ((domainEnd - domainStart) * i / 256.0) + domainStart;

					components = shading.Functions[0].Calculate(input);

					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0);

					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (var y = 0; y < height; y++)
				{
					for (var x = 0; x < width; x++)
					{
						float px = x;
						float py = y;

						inverseTransform.TransformPoint(ref px, ref py);

						// Example: with the axis from (0,0) to (100,0), a pixel that maps to (50,
						// 7) gives 50*100/10000 = 0.5, and 0.5 * 255 truncates to index 127. The
						// cast truncates toward zero, so fractions just below 0 still land on
						// index 0.
						var index = (int)(((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared) * 255.0);

						// Before the start point, Extend[0] chooses between clamping to the first
						// colour and leaving the pixel untouched. Past the end, Extend[1] makes
						// the same choice with the last colour.
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= ControlContext.keywordsEnabled)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}

						// Buffer.BlockCopy counts bytes even when the target is an int array, so
						// the same byte offset works for both bitmap kinds.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws a radial gradient between the circle (x0, y0, r0) and the circle (x1, y1, r1). For
		/// each pixel it solves for the parameter t of the interpolated circle that passes through
		/// the point, then looks t up in a 256-entry colour table. Fewer than six coordinates means
		/// nothing is drawn.
		/// </summary>
		internal static void CopyContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);

			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			// Leading coefficient A of the quadratic in t obtained from |p - c(t)|^2 = r(t)^2,
			// where c(t) = p0 + t(p1 - p0) and r(t) = r0 + t(r1 - r0). It is the same for every
			// pixel, so it is computed once.
			var quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			var width = surface.Width;
			var height = surface.Height;

			var inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();

			// True when the start circle is larger and fully encloses the end circle, judged with
			// the centre distance truncated to an integer. This flag changes which root is
			// preferred below.
			var isInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
				{
					isInside = true;
				}
			}

			Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

			var intSurface = surface as PdfIntRenderingSurface;
			if (!ReferenceEquals(intSurface, null))
			{
				bitmap = intSurface.Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;
				if (!ReferenceEquals(byteSurface, null))
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					bitmap = byteSurface.Bitmap;
				}
			}

			if (!ReferenceEquals(bitmap, null))
			{
				var input = new double[1];
				double[] components;
				var colorTable = new byte[1024];
				var rgb = new byte[3];
				for (var i = 0; i < ControlContext.keywordsEnabled; i++)
				{
					input[0] = ((domainEnd - domainStart) * i / 256.0) + domainStart;

					components = shading.Functions[0].Calculate(input);

					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0);

					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (var y = 0; y < height; y++)
				{
					for (var x = 0; x < width; x++)
					{
						float px = x;
						float py = y;

						inverseTransform.TransformPoint(ref px, ref py);

						// Per-pixel coefficients B and C of the same quadratic, where p is the
						// pixel mapped back into shading space.
						var quadB = -2 * (((px - x0) * (x1 - x0)) + ((py - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
						var quadC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

						double t;
						// When A is zero the equation is linear and t = -C / B. This path skips
						// the negative-radius test below.
						if (quadA == 0)
						{
							t = -quadC / quadB;
						}
						else
						{
							var discriminant = quadB * quadB - 4 * quadA * quadC;
							// A negative discriminant means no interpolated circle passes through
							// the point, so the pixel stays as it was.
							if (discriminant < 0)
							{
								continue;
							}

							var root = Math.Sqrt(discriminant);

							double smallRoot, largeRoot;

							// Dividing by a negative 2A reverses the order of the roots, so the
							// branches swap to keep smallRoot <= largeRoot.
							if (quadA > 0)
							{
								smallRoot = (-quadB - root) / (2 * quadA);
								largeRoot = (-quadB + root) / (2 * quadA);
							}
							else
							{
								largeRoot = (-quadB - root) / (2 * quadA);
								smallRoot = (-quadB + root) / (2 * quadA);
							}

							// When the start circle encloses the end circle, the smaller root is
							// taken unless it lies before the start and Extend[0] is off.
							// Otherwise the larger root is taken unless it lies past the end and
							// Extend[1] is off. In either case the fallback is the other root.
							if (isInside)
							{
								t = smallRoot >= 0 || shading.Extend[0] ? smallRoot : largeRoot;
							}
							else
							{
								t = largeRoot <= 1 || shading.Extend[1] ? largeRoot : smallRoot;
							}

							// A circle with a negative interpolated radius does not exist, so such
							// a t leaves the pixel unpainted.
							if (r0 + (t * (r1 - r0)) < 0)
							{
								continue;
							}
						}

						// t is used directly as a fraction of the table and is not remapped
						// through Domain. For example, t = 0.5 gives index 127, and t of 256/255
						// or more falls past the table and is clamped or skipped according to
						// Extend[1].
						var index = (int)(t * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}

						if (index >= ControlContext.keywordsEnabled)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}

						Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws a mesh of triangles whose vertices are read one at a time from the shading's data.
		/// Each vertex's flag decides whether it starts a new triangle or extends the previous one,
		/// and every triangle is filled as soon as it is complete. If PublishPath rejects the
		/// shading, nothing is drawn.
		/// </summary>
		internal static void InsertMenu(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha)
		{
			var reader = new ProjectLayout();
			if (!reader.PublishPath(shading))
			{
				return;
			}

			var triangle = new ClientConverter[] { new ClientConverter(), new ClientConverter(), new ClientConverter() };

			while (!reader.CloseMenu)
			{
				var vertex = new ClientConverter();

				var flag = reader.FindMethod(vertex, transform);

				// Flag 0 starts a fresh triangle made of this vertex and the next two vertices,
				// which are read into the existing slots.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (var i = 1; i < 3; i++)
					{
						reader.FindMethod(triangle[i], transform);
					}
				}
				else
				{
					// Flag 1 keeps the last two vertices and adds the new one, so (a, b, c) is
					// followed by (b, c, v). Any other nonzero flag keeps the first and last
					// vertices, giving (a, c, v).
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a lattice of vertices laid out in rows of VerticesPerRow, reading rows until
		/// BuildAddin fails and splitting each cell between two consecutive rows into two
		/// triangles. Nothing is drawn when there are fewer than two vertices per row, when the
		/// shading is rejected, or when the lattice has only one row.
		/// </summary>
		internal static void LoadTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2)
			{
				return;
			}

			var reader = new ProjectLayout();
			if (!reader.PublishPath(shading))
			{
				return;
			}

			// Holds just two rows. The two halves take turns as the current row and the next row,
			// so memory does not grow with the number of rows.
			var rows = new ClientConverter[verticesPerRow * 2];

			for (var i = 0; i < rows.Length; i++)
			{
				rows[i] = new ClientConverter();
			}

			if (!reader.BuildAddin(rows, 0, verticesPerRow, transform))
			{
				return;
			}

			var current = 0;
			int currentOffset,
				nextOffset;

			while (true)
			{
				currentOffset = current * verticesPerRow;
				nextOffset = (1 - current) * verticesPerRow;

				if (!reader.BuildAddin(rows, nextOffset, verticesPerRow, transform))
				{
					return;
				}

				var triangle = new ClientConverter[3];

				// Cell i spans columns i-1 and i. Example with 3 vertices per row, current at
				// offset 0 and next at offset 3: i = 1 fills (rows[1], rows[3], rows[0]) and then
				// (rows[1], rows[3], rows[4]).
				for (var i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = rows[currentOffset + i];
					triangle[1] = rows[nextOffset + i - 1];
					triangle[2] = rows[currentOffset + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = rows[nextOffset + i];

					FillTriangle(surface, alpha, triangle);
				}

				// The row just read becomes the current row, and the old current half is
				// overwritten by the next read.
				current = 1 - current;
			}
		}

		/// <summary>
		/// Finds where the scanline crosses the edge from (startX, startY) to (endX, endY), writes
		/// that X to x and returns true. Horizontal edges, and scanlines outside the edge's
		/// inclusive Y range, return false and leave x unchanged. Example: the edge (0,0) to
		/// (10,20) at scanline 5 gives x = 2.5.
		/// </summary>
		private static bool InterpolateEdge(int scanline, double startX, double startY, double endX, double endY, ref double x)
		{
			if (startY == endY)
			{
				return false;
			}

			if (startY < endY)
			{
				if (scanline < startY || scanline > endY)
				{
					return false;
				}
			}
			else
			{
				if (scanline < endY || scanline > startY)
				{
					return false;
				}
			}

			x = startX + (endX - startX) * (scanline - startY) / (endY - startY);
			return true;
		}

		/// <summary>
		/// Scan-converts one triangle, taking each vertex's position from keywordsEnabled (X) and
		/// colorAvailable (Y) and its colour from childUserData, outputEnabled and
		/// generatorInstance as fractions of 1. For each row it intersects the edges, interpolates
		/// colour along them, then steps the colour across the span between them.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ClientConverter[] triangle)
		{
			var minY = triangle[0].colorAvailable;
			var maxY = triangle[0].colorAvailable;

			for (var i = 1; i < 3; i++)
			{
				if (minY > triangle[i].colorAvailable)
				{
					minY = triangle[i].colorAvailable;
				}

				if (maxY < triangle[i].colorAvailable)
				{
					maxY = triangle[i].colorAvailable;
				}
			}

			// A triangle with no vertical extent covers no rows, so it is skipped.
			if (minY == maxY)
			{
				return;
			}

			// Rows are widened outward to whole pixels, then clamped to the surface: firstRow to 0
			// and lastRow to height - 1.
			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[] { 0, 0, 0, 0 };
			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			Array bitmap = null;
			int redIndex = 0,
				greenIndex = 0,
				blueIndex = 0,
				alphaIndex = 0;

			var intSurface = surface as PdfIntRenderingSurface;
			if (!ReferenceEquals(intSurface, null))
			{
				bitmap = intSurface.Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;
				if (!ReferenceEquals(byteSurface, null))
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					bitmap = byteSurface.Bitmap;
				}
			}

			// Alpha is the same for every pixel of the triangle, so it is set once and only the
			// colour bytes change per pixel.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (var row = firstRow; row <= lastRow; row++)
			{
				var found = 0;

				for (var i = 0; i < 3; i++)
				{
					var start = triangle[i];
					var end = triangle[(i + 1) % 3];

					if (InterpolateEdge(row, start.keywordsEnabled, start.colorAvailable, end.keywordsEnabled, end.colorAvailable, ref edgeX[found]))
					{
						// Colour on this edge at this row, interpolated with the same Y fraction
						// used for x.
						edgeRed[found] = start.childUserData + (end.childUserData - start.childUserData) * (row - start.colorAvailable) / (end.colorAvailable - start.colorAvailable);
						edgeGreen[found] = start.outputEnabled + (end.outputEnabled - start.outputEnabled) * (row - start.colorAvailable) / (end.colorAvailable - start.colorAvailable);
						edgeBlue[found] = start.generatorInstance + (end.generatorInstance - start.generatorInstance) * (row - start.colorAvailable) / (end.colorAvailable - start.colorAvailable);
						found++;
					}
				}

				// Only rows crossed by exactly two edges are filled.
				if (found != 2)
				{
					continue;
				}

				int spanStart,
					spanEnd;
				int leftEdge,
					rightEdge;

				// Orders the two crossings so the span runs left to right. Floor and ceiling widen
				// it to whole pixels; for example, 3.2 to 7.6 becomes 3 to 8.
				if (edgeX[0] < edgeX[1])
				{
					spanStart = (int)Math.Floor(edgeX[0]);
					spanEnd = (int)Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else
				{
					spanStart = (int)Math.Floor(edgeX[1]);
					spanEnd = (int)Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}

				int startX, endX;

				startX = spanStart;
				endX = spanEnd;
				if (startX < 0)
				{
					startX = 0;
				}

				// endX is exclusive, so clamping it to width keeps the last write inside the row.
				if (endX > width)
				{
					endX = width;
				}

				// Steps are taken over the unclamped span, so a span cut off at the left edge
				// starts from the colour it would have had at startX.
				var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (spanEnd - spanStart);
				var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (spanEnd - spanStart);
				var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (spanEnd - spanStart);
				var red = edgeRed[leftEdge] + ((startX - spanStart) * redStep);
				var green = edgeGreen[leftEdge] + ((startX - spanStart) * greenStep);
				var blue = edgeBlue[leftEdge] + ((startX - spanStart) * blueStep);

				for (var x = startX; x < endX; x++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;

					// Channels are fractions of 1 scaled to bytes with rounding: 0.5 gives 127.5 +
					// 0.5, which is stored as 128.
					pixel[redIndex] = (byte)((red * 255) + 0.5);
					pixel[greenIndex] = (byte)((green * 255) + 0.5);
					pixel[blueIndex] = (byte)((blue * 255) + 0.5);

					Buffer.BlockCopy(pixel, 0, bitmap, (row * width + x) * 4, 4);
				}
			}
		}
	}
}
