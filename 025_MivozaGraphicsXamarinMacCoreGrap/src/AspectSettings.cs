/*
 * Static, stateless helpers that bridge the library's PDF-side types to CoreGraphics. Paths,
 * matrices, number arrays and blend modes are converted to their native counterparts. Two routines
 * work directly on byte buffers: one fills a buffer with a single value, and one tiles a
 * 4-byte-per-pixel pattern bitmap over a surface bitmap.
 */
using System;
using System.Linq;

using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class AspectSettings
	{
		public AspectSettings()
		{
		}
		internal static CGPath AttachStore(GraphicPath path)
		{
			CGPath nativePath = new CGPath();
            // Tracks the current point, which CurveTo2 needs because its first control point is
            // the previous end point.
            float x = 0, y = 0;
			// Points are consumed in step with the operators, starting at PointsStart. MoveTo and
			// LineTo take 2 values, CurveTo takes 6, CurveTo2 and CurveTo3 take 4, and Close takes
			// none. Any other operator is skipped without consuming points.
			int pointsIndex = path.PointsStart;

			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				switch (path.Operators[i])
				{
					case PdfPathOperator.MoveTo:
                        x = (float)path.Points[pointsIndex++];
                        y = (float)path.Points[pointsIndex++];
                        nativePath.MoveToPoint(x, y);
						break;
					case PdfPathOperator.LineTo:
                        x = (float)path.Points[pointsIndex++];
                        y = (float)path.Points[pointsIndex++];
						nativePath.AddLineToPoint(x, y);
						break;
					case PdfPathOperator.CurveTo:
                        float x1 = (float)path.Points[pointsIndex++];
                        float y1 = (float)path.Points[pointsIndex++];
                        float x2 = (float)path.Points[pointsIndex++];
                        float y2 = (float)path.Points[pointsIndex++];
                        float x3 = (float)path.Points[pointsIndex++];
                        float y3 = (float)path.Points[pointsIndex++];
                        nativePath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
						break;
                    case PdfPathOperator.CurveTo2:
                        x2 = (float)path.Points[pointsIndex++];
                        y2 = (float)path.Points[pointsIndex++];
                        x3 = (float)path.Points[pointsIndex++];
                        y3 = (float)path.Points[pointsIndex++];
                        nativePath.AddCurveToPoint(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    case PdfPathOperator.CurveTo3:
                        x1 = (float)path.Points[pointsIndex++];
                        y1 = (float)path.Points[pointsIndex++];
                        x3 = (float)path.Points[pointsIndex++];
                        y3 = (float)path.Points[pointsIndex++];
                        // CurveTo3 reuses its end point as the second control point.
                        nativePath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;
					case PdfPathOperator.Close:
						nativePath.CloseSubpath();
						break;
				}
			}
			return nativePath;
		}
		internal static CGAffineTransform ListControl(PdfMatrix matrix)
		{
		    // Maps M11, M12, M21, M22, TX and TY onto A, B, C, D, Tx and Ty in order, narrowed to
		    // float.
		    CGAffineTransform cGAffineTransform = new CGAffineTransform
		    {
		        A  = (float)matrix.M11,
		        B  = (float)matrix.M12,
		        C  = (float)matrix.M21,
		        D  = (float)matrix.M22,
		        Tx = (float)matrix.TX,
		        Ty = (float)matrix.TY
		    };
		    return cGAffineTransform;
		}


        internal static void RemoveCondition(byte[] buffer, byte value)
        {
            const int initialBlockSize = 32;

            int remaining = initialBlockSize;

            int index = 0;

            // Seeds up to the first 32 bytes one by one; a shorter buffer is filled entirely here,
            // and the copy loop is skipped.
            int end = remaining < buffer.Length ? remaining : buffer.Length;

            while (index < end)
            {
                buffer[index++] = value;
            }

            end = buffer.Length;

            // Each pass copies the filled prefix forward, doubling the filled length. For 100
            // bytes: 32 bytes are seeded, 32 are copied to index 32, then min(64, 36) = 36 bytes
            // are copied to index 64, and the loop ends at 128.
            while (index < end)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(remaining, end - index));
                index += remaining;
                remaining = remaining * 2;
            }
        }

        internal static nfloat[] UpdateDomain(double[] values)
		{
			// Converts element by element; the result has the same length as the input.
			nfloat[] casted = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				casted[i] = (nfloat)values[i];
			}
			return casted;
		}
		internal static void ProcessControl(PdfRgbaByteRenderingSurface surface, PdfRgbaByteRenderingSurface pattern)
		{
			byte[] source = surface.Bitmap;
			int sourceWidth = surface.Width;
			int sourceHeight = surface.Height;
			byte[] blend = pattern.Bitmap;
			int blendWidth = pattern.Width;
			int blendHeight = pattern.Height;
			// Each surface row is filled with copies of pattern row y % blendHeight laid side by
			// side at 4 bytes per pixel. The last copy is clipped: for example, a width of 10 over
			// a pattern width of 4 copies 4, then 4, then 2 pixels.
			for (int y = 0; y < sourceHeight; y++)
			{
				for (int x = 0; x < sourceWidth; x += blendWidth)
				{
					Buffer.BlockCopy(blend, (y % blendHeight) * blendWidth * 4, source, (y * sourceWidth + x) * 4, Math.Min(blendWidth, sourceWidth - x) * 4);
				}
			}
		}
		internal static CGBlendMode UpdateSymbol(PdfBlendMode blendMode)
		{
			// Any blend mode not matched below falls back to Normal.
			CGBlendMode nativeMode = CGBlendMode.Normal;
			switch(blendMode)
			{
				case PdfBlendMode.Color:
					nativeMode = CGBlendMode.Color;
					break;
				case PdfBlendMode.ColorBurn:
					nativeMode = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.ColorDodge:
					nativeMode = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.Darken:
					nativeMode = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Difference:
					nativeMode = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					nativeMode = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.HardLight:
					nativeMode = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.Hue:
					nativeMode = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Lighten:
					nativeMode = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.Luminosity:
					nativeMode = CGBlendMode.Luminosity;
					break;
				case PdfBlendMode.Multiply:
					nativeMode = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Normal:
					nativeMode = CGBlendMode.Normal;
					break;
				case PdfBlendMode.Overlay:
					nativeMode = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Saturation:
					nativeMode = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Screen:
					nativeMode = CGBlendMode.Screen;
					break;
				case PdfBlendMode.SoftLight:
					nativeMode = CGBlendMode.SoftLight;
					break;
			}
			return nativeMode;
		}
	}
}
