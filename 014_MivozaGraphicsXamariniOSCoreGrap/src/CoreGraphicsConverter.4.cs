/*
 * Converts renderer data into CoreGraphics values and provides two byte-buffer helpers. A path
 * stored as parallel operator and point arrays becomes a CGPath, a PDF matrix becomes a
 * CGAffineTransform, a PDF blend mode becomes a CGBlendMode, and double arrays become nfloat
 * arrays. FillBuffer sets every byte of a buffer to one value. TileSurface repeats an RGBA tile
 * across a larger RGBA surface. All members are static and share no state: each reads only its
 * arguments and either returns a new value or writes into a buffer it was given.
 */
using System;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class CoreGraphicsConverter
	{
		/// <summary>
		/// Walks the operator window [OperatorsStart, OperatorsStart + OperatorsCount) while one
		/// cursor moves forward through Points from PointsStart. Operators 0 and 1 consume two
		/// values, 2 consumes six, 3 and 4 consume four, and 5 consumes none. An operator code
		/// outside 0–5 adds nothing and does not move the cursor.
		/// </summary>
		internal static global::CoreGraphics.CGPath ToCGPath(MivaFen.Rendering.Core.GraphicPath graphicPath)
		{
			global::CoreGraphics.CGPath path = new global::CoreGraphics.CGPath();

			// px/py hold the current point, because operator 3 uses it as its first control point;
			// every case that ends at a new point must update them.
			float px = 0;
			float py = 0;
			float x2;
			float y2;
			float x3;
			float y3;
			float x4;
			float y4;

			// Shared cursor into Points; a case only works if it consumes exactly the number of
			// values it reads.
			int pointsIndex = graphicPath.PointsStart;

			for (int i = graphicPath.OperatorsStart; i < graphicPath.OperatorsStart + graphicPath.OperatorsCount; i++)
			{
				switch (graphicPath.Operators[i])
				{
					// Move-to starts a new subpath at (px, py).
					case 0:
						px = (float)graphicPath.Points[pointsIndex++];
						py = (float)graphicPath.Points[pointsIndex++];
						path.MoveToPoint(px, py);
						break;
					case 1:
						px = (float)graphicPath.Points[pointsIndex++];
						py = (float)graphicPath.Points[pointsIndex++];
						path.AddLineToPoint(px, py);
						break;
					// Full cubic segment with first control (x2,y2), second control (x3,y3) and
					// end point (x4,y4).
					case 2:
						x2 = (float)graphicPath.Points[pointsIndex++];
						y2 = (float)graphicPath.Points[pointsIndex++];
						x3 = (float)graphicPath.Points[pointsIndex++];
						y3 = (float)graphicPath.Points[pointsIndex++];
						x4 = (float)graphicPath.Points[pointsIndex++];
						y4 = (float)graphicPath.Points[pointsIndex++];
						path.AddCurveToPoint(x2, y2, x3, y3, x4, y4);
						px = x4;
						py = y4;
						break;
					// The first control point is the current point. From current point (0,0), the
					// values 10,10,20,0 give controls (0,0) and (10,10) with end (20,0).
					case 3:

						x3 = (float)graphicPath.Points[pointsIndex++];
						y3 = (float)graphicPath.Points[pointsIndex++];
						x4 = (float)graphicPath.Points[pointsIndex++];
						y4 = (float)graphicPath.Points[pointsIndex++];

						path.AddCurveToPoint(px, py, x3, y3, x4, y4);
						px = x4;
						py = y4;
						break;
					// The second control point coincides with the end point. From values 5,5,20,0
					// the curve gets controls (5,5) and (20,0) and ends at (20,0).
					case 4:

						x2 = (float)graphicPath.Points[pointsIndex++];
						y2 = (float)graphicPath.Points[pointsIndex++];
						x4 = (float)graphicPath.Points[pointsIndex++];
						y4 = (float)graphicPath.Points[pointsIndex++];

						path.AddCurveToPoint(x2, y2, x4, y4, x4, y4);
						px = x4;
						py = y4;
						break;
					// Closes the current subpath without changing px/py.
					case 5:
						path.CloseSubpath();
						break;
				}
			}
			return path;
		}
		/// <summary>
		/// M11, M12, M21, M22, TX and TY map to A, B, C, D, Tx and Ty. Each value is narrowed to
		/// float before becoming nfloat, so only single precision survives even where nfloat is
		/// 64-bit.
		/// </summary>
		internal static global::CoreGraphics.CGAffineTransform ToCGAffineTransform(MivaFen.Graphics.PdfMatrix matrix)
		{
			global::CoreGraphics.CGAffineTransform transform = new global::CoreGraphics.CGAffineTransform();

			transform.A = (System.nfloat)(float)matrix.M11;
			transform.B = (System.nfloat)(float)matrix.M12;
			transform.C = (System.nfloat)(float)matrix.M21;
			transform.D = (System.nfloat)(float)matrix.M22;
			transform.Tx = (System.nfloat)(float)matrix.TX;
			transform.Ty = (System.nfloat)(float)matrix.TY;

			return transform;
		}
		/// <summary>
		/// First writes the value into the first min(32, length) bytes. It then copies the filled
		/// prefix forward, doubling the chunk each round. For a 100-byte buffer, 32 bytes are set,
		/// 32 are copied to index 32, and then min(64, 36) = 36 bytes are copied to index 64. An
		/// empty buffer is left untouched.
		/// </summary>
		internal static void FillBuffer(byte[] buffer, byte value)
		{
			int count = 32;
			int index = 0;
			int count2 = ((count < buffer.Length) ? count : buffer.Length);
			while (index < count2)
			{
				buffer[index++] = value;
			}
			count2 = buffer.Length;
			while (index < count2)
			{
				// The source always starts at 0. This works because index equals count at every
				// round, so bytes [0, count) are already filled when they are copied.
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(count, count2 - index));
				index += count;
				count *= 2;
			}
		}
		/// <summary>
		/// Converts element by element into a new array of the same length; an empty input gives an
		/// empty array.
		/// </summary>
		internal static System.nfloat[] ToNFloatArray(double[] values)
		{
			System.nfloat[] nfloat = new System.nfloat[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				nfloat[i] = (System.nfloat)values[i];
			}

			return nfloat;
		}
		/// <summary>
		/// Both surfaces are read as 4 bytes per pixel. Target row i takes tile row i % height2,
		/// repeated horizontally every width2 pixels, and the last copy in a row is clipped. For a
		/// target 10 pixels wide and a tile 4 wide, the copies start at pixels 0, 4 and 8 with
		/// widths 4, 4 and 2.
		/// </summary>
		internal static void TileSurface(MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface target, MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface tile)
		{
			byte[] bmp1 = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)target).Bitmap;
			int width1 = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)target).Width;
			int height1 = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)target).Height;

			byte[] bmp2 = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)tile).Bitmap;
			int width2 = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)tile).Width;
			int height2 = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)tile).Height;

			for (int i = 0; i < height1; i++)
			{
				for (int j = 0; j < width1; j += width2)
				{
					// Offsets are pixel offsets times 4: the tile row start in bmp2 and pixel (j,
					// i) in bmp1.
					Buffer.BlockCopy(bmp2, ((i % height2) * width2 * 4), bmp1, ((i * width1) + j) * 4, Math.Min(width2, width1 - j) * 4);
				}
			}
		}
        /// <summary>
        /// Maps each PDF blend mode to the CoreGraphics mode of the same name; any value without a
        /// case, including Normal, returns Normal.
        /// </summary>
        internal static global::CoreGraphics.CGBlendMode ToCGBlendMode(MivaFen.Graphics.PdfBlendMode pdfBlendMode)
        {
            global::CoreGraphics.CGBlendMode blendMode = global::CoreGraphics.CGBlendMode.Normal;
            switch (pdfBlendMode)
            {
                case MivaFen.Graphics.PdfBlendMode.Multiply:
                    blendMode = global::CoreGraphics.CGBlendMode.Multiply;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Screen:
                    blendMode = global::CoreGraphics.CGBlendMode.Screen;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Overlay:
                    blendMode = global::CoreGraphics.CGBlendMode.Overlay;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Darken:
                    blendMode = global::CoreGraphics.CGBlendMode.Darken;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Lighten:
                    blendMode = global::CoreGraphics.CGBlendMode.Lighten;
                    break;
                case MivaFen.Graphics.PdfBlendMode.ColorDodge:
                    blendMode = global::CoreGraphics.CGBlendMode.ColorDodge;
                    break;
                case MivaFen.Graphics.PdfBlendMode.ColorBurn:
                    blendMode = global::CoreGraphics.CGBlendMode.ColorBurn;
                    break;
                case MivaFen.Graphics.PdfBlendMode.HardLight:
                    blendMode = global::CoreGraphics.CGBlendMode.HardLight;
                    break;
                case MivaFen.Graphics.PdfBlendMode.SoftLight:
                    blendMode = global::CoreGraphics.CGBlendMode.SoftLight;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Difference:
                    blendMode = global::CoreGraphics.CGBlendMode.Difference;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Exclusion:
                    blendMode = global::CoreGraphics.CGBlendMode.Exclusion;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Hue:
                    blendMode = global::CoreGraphics.CGBlendMode.Hue;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Saturation:
                    blendMode = global::CoreGraphics.CGBlendMode.Saturation;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Color:
                    blendMode = global::CoreGraphics.CGBlendMode.Color;
                    break;
                case MivaFen.Graphics.PdfBlendMode.Luminosity:
                    blendMode = global::CoreGraphics.CGBlendMode.Luminosity;
                    break;
            }

            return blendMode;
        }
	}
}
