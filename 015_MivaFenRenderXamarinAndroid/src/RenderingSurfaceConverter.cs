/*
 * Converts a rendering surface to another colour space row by row, writing into a new surface in
 * the target's pixel layout. ConvertSurface picks a direct routine for each pairing of DeviceGray,
 * DeviceRGB and DeviceCMYK. Every other pairing, including a request for the source's own space,
 * goes through ConvertThroughRgb. That method builds an ARGB surface using the source colour
 * space's own conversion, then reuses RgbToGray or RgbToCmyk when the target needs it. The row
 * buffers assume 2 bytes per gray pixel, 4 per RGB pixel and 5 per CMYK pixel, and the last byte
 * of each pixel is copied unchanged. ConvertColor does the same job for a single colour given as
 * doubles.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class RenderingSurfaceConverter
	{
		public RenderingSurfaceConverter()
		{
		}

		internal static PdfRenderingSurface ConvertSurface(PdfRenderingSurface source, int width, int height, PdfColorSpace targetColorSpace)
		{
			PdfRenderingSurface surface = null;

			if (source.ColorSpace.Type == PdfColorSpaceType.DeviceGray)
			{
				if (targetColorSpace.Type == PdfColorSpaceType.DeviceRGB)
				{
					surface = GrayToRgb(source, width, height);
				}
				else if (targetColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
				{
					surface = GrayToCmyk(source, width, height);
				}
				else
				{
					// Gray to Gray also lands here, so it is converted through RGB.
					surface = ConvertThroughRgb(source, width, height, targetColorSpace);
				}
			}
			else if (source.ColorSpace.Type == PdfColorSpaceType.DeviceRGB)
			{
				if (targetColorSpace.Type == PdfColorSpaceType.DeviceGray)
				{
					surface = RgbToGray(source, width, height);
				}
				else if (targetColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
				{
					surface = RgbToCmyk(source, width, height);
				}
				else
				{
					surface = ConvertThroughRgb(source, width, height, targetColorSpace);
				}
			}
			else if (source.ColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
			{
				if (targetColorSpace.Type == PdfColorSpaceType.DeviceGray)
				{
					surface = CmykToGray(source, width, height);
				}
				else if (targetColorSpace.Type == PdfColorSpaceType.DeviceRGB)
				{
					surface = CmykToRgb(source, width, height);
				}
				else
				{
					surface = ConvertThroughRgb(source, width, height, targetColorSpace);
				}
			}
			else
			{
				// A source in any other colour space goes through its own ConvertToRgb, whatever
				// the target.
				surface = ConvertThroughRgb(source, width, height, targetColorSpace);
			}

			return surface;
		}

		private static PdfRenderingSurface ConvertThroughRgb(PdfRenderingSurface source, int width, int height, PdfColorSpace targetColorSpace)
		{
			// The ARGB surface is always built first. For an RGB target, or any target other than
			// Gray or CMYK, it is itself the result.
			PdfArgbIntRenderingSurface argbTarget = new PdfArgbIntRenderingSurface(width, height);
			PdfRenderingSurface targetSurface = argbTarget;

			byte[] targetPixels = new byte[width * 4];

			double[] convertSample = new double[source.ColorSpace.ColorComponentCount];
			// Each pixel has one extra byte after its colour components, so a 3-component space
			// reads 4 bytes per pixel.
			int sourcePixelSize = source.ColorSpace.ColorComponentCount + 1;
			byte[] sourceLine = new byte[sourcePixelSize * width];

			// Init runs once, before any ConvertToRgb call in the loop.
			source.ColorSpace.Init();

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);
				for (int x = 0; x < width; x++)
				{
					GetColorComponents(source.ColorSpace, sourceLine, sourcePixelSize * x, source.ColorSpace.ColorComponentCount, convertSample, 0);
					source.ColorSpace.ConvertToRgb(convertSample, 0, targetPixels, 4 * x);
					// This byte is written after ConvertToRgb, so slot 3 always holds the source
					// pixel's trailing byte, whatever the conversion left there.
					targetPixels[4 * x + 3] = sourceLine[sourcePixelSize * x + sourcePixelSize - 1];
				}
				argbTarget.SetSpan(0, y, width, targetPixels, 0);
			}

			if (targetColorSpace.Type == PdfColorSpaceType.DeviceGray)
			{
				targetSurface = RgbToGray(argbTarget, width, height);
			}
			else if (targetColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
			{
				targetSurface = RgbToCmyk(argbTarget, width, height);
			}

			return targetSurface;
		}

		private static void GetColorComponents(PdfColorSpace colorSpace, byte[] source, int sourceOffset, int componentCount, double[] target, int targetOffset)
		{
			// Lab sources throw NotImplementedException, so ConvertThroughRgb fails for Lab
			// surfaces.
			if (colorSpace.Type == PdfColorSpaceType.Lab)
			{
				throw new NotImplementedException();
			}
			else if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				// Indexed values stay as raw byte values rather than fractions, so 200 becomes
				// 200.0.
				for (int i = 0; i < componentCount; i++)
				{
					target[targetOffset + i] = (source[sourceOffset + i]);
				}
			}
			else
			{
				for (int i = 0; i < componentCount; i++)
				{
					// All other spaces are scaled to the range 0 to 1: 255 gives 1.0 and 51 gives
					// 0.2.
					target[targetOffset + i] = (source[sourceOffset + i]) / 255.0;
				}
			}
		}

		internal static PdfRenderingSurface GrayToRgb(PdfRenderingSurface source, int width, int height)
		{
			PdfArgbIntRenderingSurface argbTarget = new PdfArgbIntRenderingSurface(width, height);

			byte[] sourceLine = new byte[width * 2];
			byte[] targetPixels = new byte[width * 4];

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);

				for (int x = 0; x < width; x++)
				{
					// The gray value fills all three colour bytes, so gray 200 becomes 200, 200,
					// 200.
					targetPixels[4 * x] = targetPixels[4 * x + 1] = targetPixels[4 * x + 2] = sourceLine[2 * x];
					targetPixels[4 * x + 3] = sourceLine[2 * x + 1];
				}

				argbTarget.SetSpan(0, y, width, targetPixels, 0);
			}

			return argbTarget;
		}

		internal static PdfRenderingSurface GrayToCmyk(PdfRenderingSurface source, int width, int height)
		{
			NChannelRenderingSurface target = new NChannelRenderingSurface(width, height, 5);

			byte[] sourceLine = new byte[width * 2];
			byte[] targetPixels = new byte[width * 5];

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);

				for (int x = 0; x < width; x++)
				{
					// Gray is expressed through K alone: C, M and Y are 0, and gray 200 gives K
					// 55.
					targetPixels[5 * x] = targetPixels[5 * x + 1] = targetPixels[5 * x + 2] = 0;
					targetPixels[5 * x + 3] = (byte)(255 - sourceLine[2 * x]);
					targetPixels[5 * x + 4] = sourceLine[2 * x + 1];
				}

				target.SetSpan(0, y, width, targetPixels, 0);
			}

			return target;
		}

		internal static PdfRenderingSurface RgbToGray(PdfRenderingSurface source, int width, int height)
		{
			PdfGrayscaleByteRenderingSurface target = new PdfGrayscaleByteRenderingSurface(width, height);

			byte[] sourceLine = new byte[width * 4];
			byte[] targetPixels = new byte[width * 2];

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);

				for (int x = 0; x < width; x++)
				{
					targetPixels[2 * x] = ComputeGray(sourceLine, 4 * x);
					targetPixels[2 * x + 1] = sourceLine[4 * x + 3];
				}

				target.SetSpan(0, y, width, targetPixels, 0);
			}

			return target;
		}

		internal static PdfRenderingSurface RgbToCmyk(PdfRenderingSurface source, int width, int height)
		{
			NChannelRenderingSurface target = new NChannelRenderingSurface(width, height, 5);

			byte[] sourceLine = new byte[width * 4];
			byte[] targetPixels = new byte[width * 5];

			int r, g, b, k;

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);

				for (int x = 0; x < width; x++)
				{
					// Each channel is inverted, the shared part becomes K, and K is subtracted
					// from C, M and Y. RGB 255, 128, 0 gives C 0, M 127, Y 255, K 0, while 100,
					// 100, 100 gives C, M and Y of 0 and K 155. Every result stays within 0 to
					// 255, so the byte casts never wrap.
					r = 255 - sourceLine[4 * x];
					g = 255 - sourceLine[4 * x + 1];
					b = 255 - sourceLine[4 * x + 2];

					k = Math.Min(r, Math.Min(g, b));

					targetPixels[5 * x] = (byte)(r - k);
					targetPixels[5 * x + 1] = (byte)(g - k);
					targetPixels[5 * x + 2] = (byte)(b - k);

					targetPixels[5 * x + 3] = (byte)k;
					targetPixels[5 * x + 4] = sourceLine[4 * x + 3];
				}

				target.SetSpan(0, y, width, targetPixels, 0);
			}

			return target;
		}

		internal static PdfRenderingSurface CmykToGray(PdfRenderingSurface source, int width, int height)
		{
			PdfGrayscaleByteRenderingSurface target = new PdfGrayscaleByteRenderingSurface(width, height);

			byte[] sourceLine = new byte[width * 5];
			byte[] targetPixels = new byte[width * 2];

			int r, g, b;

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);

				for (int x = 0; x < width; x++)
				{
					// Uses the same weights, 77, 150 and 28, as ComputeGray.
					r = Toolbox.ConnectEditor(sourceLine[5 * x], 77);
					g = Toolbox.ConnectEditor(sourceLine[5 * x + 1], 150);
					b = Toolbox.ConnectEditor(sourceLine[5 * x + 2], 28);

					// K is added and the total is capped at 255 before the inversion, so the
					// result stays within 0 to 255. Any total of 255 or more gives gray 0.
					targetPixels[2 * x] = (byte)(255 - Math.Min(r + g + b + sourceLine[5 * x + 3], 255));
					targetPixels[2 * x + 1] = sourceLine[5 * x + 4];
				}

				target.SetSpan(0, y, width, targetPixels, 0);
			}

			return target;
		}

		internal static PdfRenderingSurface CmykToRgb(PdfRenderingSurface source, int width, int height)
		{
			PdfArgbIntRenderingSurface target = new PdfArgbIntRenderingSurface(width, height);

			byte[] sourceLine = new byte[width * 5];
			double[] convertSample = new double[width * 5];
			byte[] targetPixels = new byte[width * 4];

			double r = 0, g = 0, b = 0;

			for (int y = 0; y < height; y++)
			{
				source.GetSpan(0, y, width, sourceLine, 0);

				// The whole row is scaled to 0 to 1, including each pixel's trailing byte. The
				// conversion then reads 5 values starting at offset 5 * x.
				for (int i = 0; i < convertSample.Length; i++)
				{
					convertSample[i] = sourceLine[i] / 255.0;
				}

				for (int x = 0; x < width; x++)
				{
					PdfColorUtility.ConvertCmykToRgb(convertSample, 5 * x, ref r, ref g, ref b);

					// Adding 0.5 before the cast rounds to the nearest value: 0.5 gives 127.5 +
					// 0.5 = 128.
					targetPixels[4 * x] = (byte)(r * 255.0 + 0.5);
					targetPixels[4 * x + 1] = (byte)(g * 255.0 + 0.5);
					targetPixels[4 * x + 2] = (byte)(b * 255.0 + 0.5);

					// The trailing byte comes from the raw row, not from the scaled copy.
					targetPixels[4 * x + 3] = sourceLine[5 * x + 4];
				}

				target.SetSpan(0, y, width, targetPixels, 0);
			}

			return target;
		}

		/// <summary>
		/// Converts one colour given as doubles. Only RGB and Gray targets are handled; any other
		/// target throws NotImplementedException.
		/// </summary>
		internal static void ConvertColor(PdfColorSpace sourceColorSpace, double[] sourceColor, int sourceOffset, PdfColorSpace targetColorSpace, double[] targetColor, int targetOffset)
		{
			if (targetColorSpace.Type == PdfColorSpaceType.DeviceRGB)
			{
				if (sourceColorSpace.Type == PdfColorSpaceType.DeviceRGB)
				{
					// When source and target are both RGB, the three doubles are copied without
					// rescaling.
					Array.Copy(sourceColor, sourceOffset, targetColor, targetOffset, 3);
				}
				else
				{
					byte[] rgb = new byte[3];
					// Other sources pass through 8-bit RGB, so the results are quantised to steps
					// of 1/255.
					sourceColorSpace.ConvertToRgb(sourceColor, sourceOffset, rgb, 0);

					targetColor[targetOffset] = rgb[0] / 255.0;
					targetColor[targetOffset + 1] = rgb[1] / 255.0;
					targetColor[targetOffset + 2] = rgb[2] / 255.0;
				}
			}
			else if (targetColorSpace.Type == PdfColorSpaceType.DeviceGray)
			{
				byte[] rgb = new byte[3];
				sourceColorSpace.ConvertToRgb(sourceColor, sourceOffset, rgb, 0);
				// A Gray target also goes through RGB, even when the source is already gray.
				byte gray = ComputeGray(rgb, 0);
				targetColor[targetOffset] = gray / 255.0;
			}
			else
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The weights 77, 150 and 28 sum to 255, and each channel is offset by 1 before the shift
		/// by 8. Black therefore gives 255 &gt;&gt; 8 = 0 and white gives 256 * 255 &gt;&gt; 8 =
		/// 255. The sum never exceeds 65280, so the byte cast cannot wrap.
		/// </summary>
		internal static byte ComputeGray(byte[] rgb, int offset)
		{
			byte gray = (byte)(((rgb[offset] + 1) * 77 + (rgb[offset + 1] + 1) * 150 + (rgb[offset + 2] + 1) * 28) >> 8);
			return gray;
		}
	}
}
