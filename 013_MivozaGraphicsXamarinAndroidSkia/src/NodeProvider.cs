/*
 * Integer colour arithmetic on 0..255 channel values and packed 32-bit pixels: fixed-point
 * products, interpolation, blend formulas and luminance-based mixing of RGB triples.
 * RegisterResource, the rounded a*b/255, is the building block for ReduceSymbol, RebuildView and
 * RemoveStore. ConnectBuilder and QuoteDialog shift or stretch a triple around a luma weighted 77,
 * 151 and 28. They pull any channel outside 0..255 back by scaling toward a luma in 16.16 fixed
 * point. SaveRegistry and FormatDisk only reorder arguments into those two.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class NodeProvider
	{
		/// <summary>
		/// Stretches 0..255 to 0..256 so that a later &gt;&gt;8 is exact at the top: 255 gives 256,
		/// while 127 stays 127.
		/// </summary>
		internal static int ResolveClient(int fontCache) => fontCache + (fontCache >> 7);

		internal static int QuoteStub(int fontCache, int lastHandler) => (fontCache * lastHandler) >> 8;

		internal static int AllocateToolbox(int fontCache, int lastHandler, int pathList, int variable) => ((fontCache * lastHandler) >> 8) + ((pathList * variable) >> 8);

		/// <summary>
		/// Scales each byte of two packed pixels by weights out of 256 and adds the results. The
		/// byte cast keeps only the low 8 bits of each channel, so weights summing to at most 256
		/// keep channels in range. PublishDeployment is identical.
		/// </summary>
		internal static int QuoteTreeNode(int fontCache, int lastHandler, int pathList, int variable)
		{
			byte aa = (byte)(((((fontCache >> 24) & 255) * lastHandler) >> 8) + ((((pathList >> 24) & 255) * variable) >> 8));
			byte rr = (byte)(((((fontCache >> 16) & 255) * lastHandler) >> 8) + ((((pathList >> 16) & 255) * variable) >> 8));
			byte gg = (byte)(((((fontCache >> 8) & 255) * lastHandler) >> 8) + ((((pathList >> 8) & 255) * variable) >> 8));
			byte bb = (byte)(((((fontCache & 255) * lastHandler) >> 8) + (((pathList & 255) * variable) >> 8)));

			return (aa << 24) + (rr << 16) + (gg << 8) + (bb);
		}

		internal static int PublishDeployment(int fontCache, int lastHandler, int pathList, int variable)
		{
			byte aa = (byte)(((((fontCache >> 24) & 255) * lastHandler) >> 8) + ((((pathList >> 24) & 255) * variable) >> 8));
			byte rr = (byte)(((((fontCache >> 16) & 255) * lastHandler) >> 8) + ((((pathList >> 16) & 255) * variable) >> 8));
			byte gg = (byte)(((((fontCache >> 8) & 255) * lastHandler) >> 8) + ((((pathList >> 8) & 255) * variable) >> 8));
			byte bb = (byte)(((((fontCache & 255) * lastHandler) >> 8) + (((pathList & 255) * variable) >> 8)));

			return (aa << 24) + (rr << 16) + (gg << 8) + (bb);
		}

		/// <summary>
		/// Blends from lastHandler to fontCache by pathList/256: 200, 100 and 128 give (12800 +
		/// 25600) &gt;&gt; 8 = 150.
		/// </summary>
		internal static int DeployMenuItem(int fontCache, int lastHandler, int pathList) => ((((fontCache - lastHandler) * pathList) + (lastHandler << 8)) >> 8);

		/// <summary>
		/// Computes a rounded product over 255 without dividing, by adding 128, then the value's
		/// own high byte, then shifting. For example, 255*255 gives 255 and 128*128 gives 64.
		/// </summary>
		internal static int RegisterResource(int fontCache, int lastHandler)
		{
			var ms = ((fontCache * lastHandler) + 128);
			ms += ms >> 8;

			return ms >> 8;
		}

		internal static int ReduceSymbol(int fontCache, int lastHandler) => (fontCache + lastHandler - RegisterResource(fontCache, lastHandler));

		/// <summary>
		/// Hard-light style: the second value is doubled, then below 128 the first is multiplied
		/// and from 128 screened with the doubled value minus 255, so 128 screens with 1.
		/// </summary>
		internal static int RebuildView(int fontCache, int lastHandler)
		{
			int product = lastHandler * 2;
			if (lastHandler <= 127)
			{
				return RegisterResource(fontCache, product);
			}
			else
			{
				return ReduceSymbol(fontCache, product - 255);
			}
		}

		internal static int DisableDockingPane(int fontCache, int lastHandler)
		{
			// Divides by the complement of lastHandler with rounding: 50 with 155 gives (25500 +
			// 100) / 200 = 128. Zero returns early, and the last branch runs only when the
			// complement exceeds fontCache, so its divisor is at least 2.
			lastHandler = 255 - lastHandler;
			if (fontCache == 0)
			{
				return 0;
			}
			else if (fontCache >= lastHandler)
			{
				return 255;
			}
			else
			{
				return (((fontCache * 2 * 255) + lastHandler) / (lastHandler * 2));
			}
		}
		internal static int CloseDisk(int fontCache, int lastHandler)
		{
			// Mirror of DisableDockingPane on the complemented fontCache. A zero lastHandler lands
			// in the 0 branch, because the complement is at least 1 there.
			fontCache = 255 - fontCache;
			if (fontCache == 0)
			{
				return 255;
			}
			else if (fontCache >= lastHandler)
			{
				return 0;
			}
			else
			{
				return 255 - (((fontCache * 2 * 255) + lastHandler) / (lastHandler * 2));
			}
		}
		internal static int RemoveStore(int fontCache, int lastHandler)
		{
			// Below 128, fontCache is lowered by a(255-2b)/255·(255-a)/255. From 128 up it moves
			// toward mb by (2b-255)/255. Here mb is ((16x-12)x+4)x·255 with x = a/255 for inputs
			// under 64, and sqrt(255·a) otherwise.
			if (lastHandler < 128)
			{
				return fontCache - RegisterResource(RegisterResource(255 - (lastHandler * 2), fontCache), 255 - fontCache);
			}
			else
			{
				int mb;
				if (fontCache < 64)
				{
					mb = RegisterResource(RegisterResource((fontCache << 4) - (12 * 255), fontCache) + (4 * 255), fontCache);
				}
				else
				{
					mb = (int)System.Math.Sqrt(255d * fontCache);
				}
				return fontCache + RegisterResource((lastHandler * 2) - 255, mb - fontCache);
			}
		}

		internal static void SaveRegistry(int fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet, out int outputAvailable, out int reasonSet, out int lockHeader)
		{
			// The second triple is the colour whose channels are shifted, and the first supplies
			// the target luma, so the result takes its luminance from the first triple.
			ConnectBuilder(variable, versionHandle, generatorSet, fontCache, lastHandler, pathList, out outputAvailable, out reasonSet, out lockHeader);
		}
		internal static void FormatDisk(int fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet, out int outputAvailable, out int reasonSet, out int lockHeader)
		{
			// First moves the second triple to the first triple's luma. QuoteDialog then rescales
			// that result's channel spread to the first triple's max minus min.
			ConnectBuilder(variable, versionHandle, generatorSet, fontCache, lastHandler, pathList, out int z, out int xx, out int cc);
			QuoteDialog(z, xx, cc, fontCache, lastHandler, pathList, out outputAvailable, out reasonSet, out lockHeader);
		}

		internal static void ConnectBuilder(int fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet, out int outputAvailable, out int reasonSet, out int lockHeader)
		{

			int lum = ((((variable - fontCache) * 77) + ((versionHandle - lastHandler) * 151) + ((generatorSet - pathList) * 28) + 128) >> 8);

			int scale;

			int pr = fontCache + lum;
			int pg = lastHandler + lum;
			int pb = pathList + lum;

			// With inputs in 0..255, each sum lies in -255..510, where bit 8 is set exactly when
			// the value is outside 0..255.
			if (((pr | pg | pb) & 0b1_0000_0000) != 0)
			{
				int nLum = ((variable * 77) + (versionHandle * 151) + (generatorSet * 28) + 128) >> 8;
				if (lum > 0)
				{
					int max = System.Math.Max(pr, System.Math.Max(pg, pb));
					// Shift binds looser than minus, so this is (255 - nLum) << 16. It is a 16.16
					// factor that brings the largest channel to 255 while nLum stays fixed.
					scale = (255 - nLum << 16) / (max - nLum);
				}
				else
				{
					int min = System.Math.Min(pr, System.Math.Min(pg, pb));
					scale = (nLum << 16) / (nLum - min);
				}

				pr = nLum + ((((pr - nLum) * scale) + (1 << 15)) >> 16);
				pg = nLum + ((((pg - nLum) * scale) + (1 << 15)) >> 16);
				pb = nLum + ((((pb - nLum) * scale) + (1 << 15)) >> 16);
			}

			outputAvailable = pr;
			reasonSet = pg;
			lockHeader = pb;
		}

		internal static void QuoteDialog(int fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet, out int outputAvailable, out int reasonSet, out int lockHeader)
		{
			int minColour = System.Math.Min(fontCache, System.Math.Min(lastHandler, pathList));
			int maxColour = System.Math.Max(fontCache, System.Math.Max(lastHandler, pathList));

			// A grey triple has no spread to scale, and the ratio below would divide by zero, so
			// all three outputs take its single level.
			if (minColour == maxColour)
			{
				outputAvailable = lastHandler;
				reasonSet = lastHandler;
				lockHeader = lastHandler;
				return;
			}
			int minLum = System.Math.Min(variable, System.Math.Min(versionHandle, generatorSet));
			int maxLum = System.Math.Max(variable, System.Math.Max(versionHandle, generatorSet));

			int nLum;

			// A 16.16 ratio of the second triple's spread to the first's. For example, spreads 100
			// and 50 give 2 << 16, which doubles each channel's distance from the first triple's
			// luma.
			int scale = ((maxLum - minLum) << 16) / (maxColour - minColour);

			nLum = ((fontCache * 77) + (lastHandler * 151) + (pathList * 28) + 128) >> 8;

			int pr = nLum + ((((fontCache - nLum) * scale) + (1 << 15)) >> 16);
			int pg = nLum + ((((lastHandler - nLum) * scale) + (1 << 15)) >> 16);
			int pb = nLum + ((((pathList - nLum) * scale) + (1 << 15)) >> 16);

			if (((pr | pg | pb) & 0b1_0000_0000) != 0)
			{
				int lum = ((variable * 77) + (versionHandle * 151) + (generatorSet * 28) + 128) >> 8;

				int minOut = System.Math.Min(pr, System.Math.Min(pg, pb));
				int maxOut = System.Math.Max(pr, System.Math.Max(pg, pb));


				int minClipScale;
				int maxClipScale;

				// Clipping pivots on the second triple's luma and takes the smaller factor, so
				// both ends land inside 0..255. A side already in range keeps factor 1 << 16.
				if (minOut < 0)
				{
					minClipScale = (lum << 16) / (lum - minOut);
				}
				else
				{
					minClipScale = 1 << 16;
				}
				if (maxOut > 0xff)
				{
					maxClipScale = ((0xff - lum) << 16) / (maxOut - lum);
				}
				else
				{
					maxClipScale = 1 << 16;
				}

				scale = System.Math.Min(minClipScale, maxClipScale);

				pr = lum + ((((pr - lum) * scale) + (1 << 15)) >> 16);
				pg = lum + ((((pg - lum) * scale) + (1 << 15)) >> 16);
				pb = lum + ((((pb - lum) * scale) + (1 << 15)) >> 16);
			}

			outputAvailable = pr;
			reasonSet = pg;
			lockHeader = pb;
		}
		
	}
}
