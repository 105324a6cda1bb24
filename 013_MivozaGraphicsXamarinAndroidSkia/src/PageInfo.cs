/*
 * Converts a whole rendering surface to another colour space, row by row. ResolveClient picks a
 * direct byte routine for each pair among grey, RGB and CMYK. Every other pair goes through
 * QuoteStub, which reaches ARGB through the source colour space and then continues to grey or CMYK
 * when asked. Grey rows hold value and alpha, and ARGB rows hold red, green and blue in bytes 0 to
 * 2 with alpha in byte 3. CMYK rows hold four inks plus alpha. Each routine reads rows with
 * GetSpan into one reused buffer and writes them with SetSpan.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class PageInfo
	{

		internal static PdfRenderingSurface ResolveClient(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfColorSpace variable)
		{
			PdfRenderingSurface result = null;

			// CalGray sources share the grey routines, while targets are matched only against the
			// Device spaces.
			if (fontCache.ColorSpace.Type == PdfColorSpaceType.DeviceGray || fontCache.ColorSpace.Type == PdfColorSpaceType.CalGray)
			{
				if (variable.Type == PdfColorSpaceType.DeviceRgb)
				{
					result = QuoteTreeNode(fontCache, lastHandler, pathList);
				}
				else if (variable.Type == PdfColorSpaceType.DeviceCmyk)
				{
					result = PublishDeployment(fontCache, lastHandler, pathList);
				}
				else
				{
					result = QuoteStub(fontCache, lastHandler, pathList, variable);
				}

			}
			else if (fontCache.ColorSpace.Type == PdfColorSpaceType.DeviceRgb)
			{
				if (variable.Type == PdfColorSpaceType.DeviceGray)
				{
					result = DeployMenuItem(fontCache, lastHandler, pathList);
				}
				else if (variable.Type == PdfColorSpaceType.DeviceCmyk)
				{
					result = RegisterResource(fontCache, lastHandler, pathList);
				}
				else
				{
					result = QuoteStub(fontCache, lastHandler, pathList, variable);
				}
			}
			else if (fontCache.ColorSpace.Type == PdfColorSpaceType.DeviceCmyk)
			{
				if (variable.Type == PdfColorSpaceType.DeviceGray)
				{
					result = ReduceSymbol(fontCache, lastHandler, pathList);
				}
				else if (variable.Type == PdfColorSpaceType.DeviceRgb)
				{
					result = RebuildView(fontCache, lastHandler, pathList);
				}
				else
				{
					result = QuoteStub(fontCache, lastHandler, pathList, variable);
				}
			}
			else
			{
				result = QuoteStub(fontCache, lastHandler, pathList, variable);
			}

			return result;
		}



		private static PdfRenderingSurface QuoteStub(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfColorSpace variable)
		{
			// The first pass writes ARGB. The buffers are sized for one row and reused for every
			// row.
			var surface = new PdfArgbIntRenderingSurface(lastHandler, pathList);
			PdfRenderingSurface result = surface;

			byte[] outData = new byte[lastHandler * 4];
			// dev holds one pixel's components for ConvertToRgb. stride adds one byte because each
			// source pixel ends with its alpha, which goes straight into byte 3.
			double[] dev = new double[fontCache.ColorSpace.ColorComponentCount];
			int stride = fontCache.ColorSpace.ColorComponentCount + 1;
			byte[] data = new byte[stride * lastHandler];

			fontCache.ColorSpace.Init();
			for (int y = 0; y < pathList; y++)
			{
				fontCache.GetSpan(0, y, lastHandler, data, 0);
				for (int x = 0; x < lastHandler; x++)
				{
					AllocateToolbox(fontCache.ColorSpace, data, stride * x, fontCache.ColorSpace.ColorComponentCount, dev, 0);
					fontCache.ColorSpace.ConvertToRgb(dev, 0, outData, 4 * x);
					outData[4 * x + 3] = data[stride * x + stride - 1];
				}
				surface.SetSpan(0, y, lastHandler, outData, 0);
			}

			// Only grey and CMYK targets get a second pass; any other target returns the ARGB
			// surface as built.
			if (variable.Type == PdfColorSpaceType.DeviceGray)
			{
				result = DeployMenuItem(surface, lastHandler, pathList);
			}
			else if (variable.Type == PdfColorSpaceType.DeviceCmyk)
			{
				result = RegisterResource(surface, lastHandler, pathList);
			}

			return result;
		}

		private static void AllocateToolbox(PdfColorSpace fontCache, byte[] lastHandler, int pathList, int variable, double[] versionHandle, int generatorSet)
		{
			// Indexed components pass through as raw byte values, other spaces are scaled to 0..1
			// by dividing by 255, and Lab throws NotImplementedException.
			if (fontCache.Type == PdfColorSpaceType.Lab)
			{
				throw new NotImplementedException();
			}
			else if (fontCache.Type == PdfColorSpaceType.Indexed)
			{
				for (int i = 0; i < variable; i++)
				{
					versionHandle[generatorSet + i] = lastHandler[pathList + i];
				}
			}
			else
			{
				for (int i = 0; i < variable; i++)
				{
					versionHandle[generatorSet + i] = (lastHandler[pathList + i] / 255.0);
				}
			}
		}

		internal static PdfRenderingSurface QuoteTreeNode(PdfRenderingSurface fontCache, int lastHandler, int pathList)
		{
			// Reverse of DeployMenuItem's layout: one grey byte fans out to all three colour
			// bytes.
			var surface = new PdfArgbIntRenderingSurface(lastHandler, pathList);

			byte[] graydata = new byte[lastHandler * 2];
			byte[] argbData = new byte[lastHandler * 4];

			for (int y = 0; y < pathList; y++)
			{
				fontCache.GetSpan(0, y, lastHandler, graydata, 0);
				for (int x = 0; x < lastHandler; x++)
				{
					argbData[4 * x] = argbData[4 * x + 1] = argbData[4 * x + 2] = graydata[2 * x];
					argbData[4 * x + 3] = graydata[2 * x + 1];
				}
				surface.SetSpan(0, y, lastHandler, argbData, 0);
			}

			return surface;
		}

		/// <summary>
		/// Grey becomes K only: C, M and Y are zero, K is 255 minus the grey byte and the fifth
		/// channel carries alpha.
		/// </summary>
		internal static PdfRenderingSurface PublishDeployment(PdfRenderingSurface fontCache, int lastHandler, int pathList)
		{
			var surface = new NChannelRenderingSurface(lastHandler, pathList, 5);

			byte[] cieData = new byte[lastHandler * 2];
			byte[] nchannelData = new byte[lastHandler * 5];
			for (int y = 0; y < pathList; y++)
			{
				fontCache.GetSpan(0, y, lastHandler, cieData, 0);

				for (int x = 0; x < lastHandler; x++)
				{
					nchannelData[5 * x] = nchannelData[5 * x + 1] = nchannelData[5 * x + 2] = 0;
					nchannelData[5 * x + 3] = (byte)(255 - cieData[2 * x]);
					nchannelData[5 * x + 4] = cieData[2 * x + 1];
				}

				surface.SetSpan(0, y, lastHandler, nchannelData, 0);
			}

			return surface;
		}

		internal static PdfRenderingSurface DeployMenuItem(PdfRenderingSurface fontCache, int lastHandler, int pathList)
		{
			// Grey output keeps each pixel's alpha and the CloseDisk luma of its colour bytes.
			var surface = new PdfGrayscaleByteRenderingSurface(lastHandler, pathList);

			byte[] argbData = new byte[lastHandler * 4];

			byte[] graydata = new byte[lastHandler * 2];

			for (int y = 0; y < pathList; y++)
			{
				fontCache.GetSpan(0, y, lastHandler, argbData, 0);

				for (int x = 0; x < lastHandler; x++)
				{
					graydata[2 * x] = CloseDisk(argbData, 4 * x);
					graydata[2 * x + 1] = argbData[4 * x + 3];
				}

				surface.SetSpan(0, y, lastHandler, graydata, 0);
			}

			return surface;
		}

		internal static PdfRenderingSurface RegisterResource(PdfRenderingSurface fontCache, int lastHandler, int pathList)
		{
			var surface = new NChannelRenderingSurface(lastHandler, pathList, 5);

			byte[] argbData = new byte[lastHandler * 4];

			byte[] nchannelData = new byte[lastHandler * 5];
			for (int y = 0; y < pathList; y++)
			{
				fontCache.GetSpan(0, y, lastHandler, argbData, 0);

				for (int x = 0; x < lastHandler; x++)
				{
					// Plain under-colour removal: k is the smallest ink and is taken out of each
					// ink. So 255,128,0 gives 0,127,255,0, and grey 100 gives 0,0,0,155.
					var c = 255 - argbData[4 * x];
					var m = 255 - argbData[4 * x + 1];
					var y1 = 255 - argbData[4 * x + 2];
					var k = System.Math.Min(c, System.Math.Min(m, y1));

					nchannelData[5 * x] = (byte)(c - k);
					nchannelData[5 * x + 1] = (byte)(m - k);
					nchannelData[5 * x + 2] = (byte)(y1 - k);
					nchannelData[5 * x + 3] = (byte)k;

					nchannelData[5 * x + 4] = argbData[4 * x + 3];

				}

				surface.SetSpan(0, y, lastHandler, nchannelData, 0);
			}

			return surface;
		}

		internal static PdfRenderingSurface ReduceSymbol(PdfRenderingSurface fontCache, int lastHandler, int pathList)
		{
			var surface = new PdfGrayscaleByteRenderingSurface(lastHandler, pathList);

			byte[] nchannelData = new byte[lastHandler * 5];

			byte[] graydata = new byte[lastHandler * 2];

			for (int y = 0; y < pathList; y++)
			{
				fontCache.GetSpan(0, y, lastHandler, nchannelData, 0);

				for (int x = 0; x < lastHandler; x++)
				{
					// Ink weights 77, 150 and 28 sum to 255, so full C, M and Y alone reach 255,
					// which is black. K adds on top, and the total is capped at 255 and inverted,
					// so K 100 with no other ink gives grey 155.
					int r = NodeProvider.RegisterResource(nchannelData[5 * x], 77);
					int g = NodeProvider.RegisterResource(nchannelData[5 * x + 1], 150);
					int b = NodeProvider.RegisterResource(nchannelData[5 * x + 2], 28);

					graydata[2 * x] = (byte)(0xff - System.Math.Min((r + g + b + nchannelData[5 * x + 3]), (0xff)));
					graydata[2 * x + 1] = nchannelData[5 * x + 4];
				}

				surface.SetSpan(0, y, lastHandler, graydata, 0);
			}

			return surface;
		}

		internal static PdfRenderingSurface RebuildView(PdfRenderingSurface fontCache, int lastHandler, int pathList)
		{
			var surface = new PdfArgbIntRenderingSurface(lastHandler, pathList);

			byte[] nchannelData = new byte[lastHandler * 5];

			double[] devData = new double[lastHandler * 5];

			byte[] argbData = new byte[lastHandler * 4];

			double r = 0;
			double g = 0;
			double b = 0;

			for (int y = 0; y < pathList; y++)
			{

				fontCache.GetSpan(0, y, lastHandler, nchannelData, 0);

				// The whole row, alpha bytes included, is scaled to 0..1 so that ConvertCmykToRgb
				// can read each pixel's inks at offset 5*x.
				for (int i = 0; i < devData.Length; i++)
				{
					devData[i] = nchannelData[i] / 255.0;
				}

				for (int x = 0; x < lastHandler; x++)
				{
					PdfColorUtility.ConvertCmykToRgb(devData, 5 * x, ref r, ref g, ref b);

					// Adding 0.5 before the byte cast rounds each 0..1 channel to the nearest
					// level.
					argbData[4 * x] = (byte)(r * 0xff + 0.5);
					argbData[4 * x + 1] = (byte)(g * 0xff + 0.5);
					argbData[4 * x + 2] = (byte)(b * 0xff + 0.5);
					argbData[4 * x + 3] = nchannelData[5 * x + 4];
				}

				surface.SetSpan(0, y, lastHandler, argbData, 0);
			}

			return surface;
		}


		/// <summary>
		/// Converts a single colour value, not a surface. RGB to RGB copies three components, and
		/// other sources go through ConvertToRgb bytes and back to 0..1. Grey targets keep only the
		/// CloseDisk luma, and any other target throws.
		/// </summary>
		internal static void DisableDockingPane(PdfColorSpace fontCache, double[] lastHandler, int pathList, PdfColorSpace variable, double[] versionHandle, int generatorSet)
		{

			if (variable.Type == PdfColorSpaceType.DeviceRgb)
			{
				if (fontCache.Type == PdfColorSpaceType.DeviceRgb)
				{
					Array.Copy(lastHandler, pathList, versionHandle, generatorSet, 3);
				}
				else
				{
					byte[] argbData = new byte[3];
					fontCache.ConvertToRgb(lastHandler, pathList, argbData, 0);
					versionHandle[generatorSet] = (argbData[0] / 255.0);
					versionHandle[generatorSet + 1] = (argbData[1] / 255.0);
					versionHandle[generatorSet + 2] = (argbData[2] / 255.0);
				}
			}
			else if (variable.Type == PdfColorSpaceType.DeviceGray)
			{
				byte[] argbData = new byte[3];
				fontCache.ConvertToRgb(lastHandler, pathList, argbData, 0);
				byte gray = CloseDisk(argbData, 0);
				versionHandle[generatorSet] = (gray / 255.0);
			}
			else
			{
				throw new NotImplementedException();
			}
		}

		internal static byte CloseDisk(byte[] fontCache, int lastHandler)
		{
			// Each channel is biased by 1 and the weights sum to 255. So white gives 256*255 >> 8
			// = 255 and black gives 255 >> 8 = 0, keeping both ends exact without dividing.
			byte result = (byte)((((fontCache[lastHandler] + 1) * 77 +
								 (fontCache[lastHandler + 1] + 1) * 150 +
								 (fontCache[lastHandler + 2] + 1) * 28) >> 8));
			return result;
		}


	}
}
