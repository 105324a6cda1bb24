using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Image;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupCollection
	{
		#region Methods

		internal static int FormatTemplate(int alpha)
		{
			// This formula is exact for 0 <= a <= 255, 0<= c <= 255.
			return alpha + (alpha >> 7);
		}

		internal static int AttachToolbar(int value, int alpha)
		{
			// This is only approximate, but it seems to be fast and accurate enough.
			return (value * alpha) >> 8;
		}

		internal static int IncreaseTreeNode(int value1, int alpha1, int value2, int alpha2)
		{
			// This is only approximate, but it seems to be fast and accurate enough.
			return ((value1*alpha1)>>8) + ((value2*alpha2)>>8);
		}

		internal static int UnregisterConfig(int color1, int alpha1, int color2, int alpha2)
		{
			// This is only approximate, but it seems to be fast and accurate enough.
			byte alfa = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + (((color2 >> 24) & 0xFF) * alpha2 >> 8));
			byte red = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + (((color2 >> 16) & 0xFF) * alpha2 >> 8));
			byte green = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + (((color2 >> 8) & 0xFF) * alpha2 >> 8));
			byte blue = (byte)(((color1 & 0xFF) * alpha1 >> 8) + ((color2 & 0xFF) * alpha2 >> 8));

			return (alfa << 24) + (red << 16) + (green << 8) + (blue);
		}

		internal static int FreePane(int color1, int alpha1, int color2, int alpha2)
		{
			return UnregisterConfig(color1, alpha1, color2, alpha2);
		}

		internal static int DeleteNetwork(int source, int destination, int alpha)
		{
			return ((source - destination) * alpha + (destination << 8)) >> 8;
		}

		internal static int ToggleBuilder(int backdrop, int source)
		{
			int result = (backdrop * source + 0x80);
			result = (result + (result >> 8)) >> 8;
			return result;
		}

		internal static int InsertNetwork(int backdrop, int source)
		{
			return backdrop + source - ToggleBuilder(backdrop, source);
		}

		internal static int SearchDeployment(int backdrop, int source)
		{
			// Soft light, low half: doubling the source maps 0..127 onto 0..254 and the mix
			// becomes a multiply.
			if (source <= 127)
				return ToggleBuilder(backdrop, source << 1);
			else
				return InsertNetwork(backdrop, (source << 1) - 0xFF);
		}

		internal static int ClonePackage(int backdrop, int source)
		{
			// Color dodge is computed against the inverted source, so a white source gives 0 and
			// forces 255 below.
			source = 0xFF - source;

			if (backdrop == 0x00)
				return 0x00;
			else if (backdrop >= source)
				return 0xFF;
			else
				return (510*backdrop + source)/(source << 1);
		}

		internal static int DisconnectPartition(int backdrop, int source)
		{
			// Color burn mirrors color dodge by inverting the backdrop instead of the source.
			backdrop = 0xFF - backdrop;

			if (backdrop == 0x00)
				return 0xFF;
			else if (backdrop >= source)
				return 0x00;
			else
				return 0xFF - (510*backdrop + source)/(source << 1);
		}

		internal static int DisposeMenuItem(int backdrop, int source)
		{
			if (source < 128)
				return backdrop - ToggleBuilder( ToggleBuilder(0xFF - (source << 1), backdrop), 0xFF - backdrop );
			else
			{
				int tmp;
				// For dark backdrops a polynomial in b stands in for the square root term; above
				// 63 the root is taken directly.
				if (backdrop < 64)
					tmp = ToggleBuilder( ToggleBuilder( (backdrop << 4) - 12, backdrop) + 4, backdrop);
				else
					tmp = (int)System.Math.Sqrt(255.0*backdrop);
				
				// Adds (2s-255) scaled by the distance from b to the root-like term, so s=128
				// barely moves b.
				return backdrop + ToggleBuilder( (source << 1) - 0xFF, tmp - backdrop);
			}
		}

		internal static void ProcessBookmark(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
		{
			// Hue and colour modes in other order: luminosity takes the luminance of the second
			// colour and the hue of the first, so the arguments are swapped.
			InsertResource(red2, green2, blue2,
				red1, green1, blue1,
				out red, out green, out blue);
		}

		internal static void PublishIcon(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
		{
			int r0, g0, b0;
			// Saturation blend: first the backdrop's luminance applied to the source, then
			// rescaled to the source's saturation range.
			InsertResource(red2, green2, blue2,
				red1, green1, blue1,
				out r0, out g0, out b0);

			SplitVector(r0, g0, b0,
				red1, green1, blue1,
				out red, out green, out blue);
		}

		internal static void InsertResource(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
		{
			// Rec. ITU-R BT.709 Luma coefficients * 256
			int l = ((red2-red1)*77 + (green2-green1)*151 + (blue2-blue1)*28 + 0x80) >> 8;

			// l might be in [-255,0] so this has to be signed..
			int r1 = red1 + l;
			int g1 = green1 + l;
			int b1 = blue1 + l;

			//Test luminance overflows in result, adjust result luminance while intensities are in [0,255]
			if( ((r1 | g1 | b1) & 0x100) > 0 )
			{
				int l0 = (red2*77 + green2*151 + blue2*28 + 0x80) >> 8;

				// compute scale factor
				int scale;
				if( l > 0 ) // at least one channel overflowed
				{
					int Emax = System.Math.Max(r1, System.Math.Max(g1, b1));
					// 16.16 fixed point ratio that pulls the largest channel back to exactly 255
					// around the luminance l0.
					scale =((0xFF - l0) << 16) / (Emax - l0); // fixpoint scale factor
				}
				else // at least one channel underflowed
				{
					int Emin = System.Math.Min(r1, System.Math.Min(g1, b1));
					// Pulls the smallest channel back to exactly 0; l0 - Emin is positive because
					// Emin is negative here.
					scale = (l0 << 16) / (l0-Emin); // fixpoint scale factor
				}

				// compute result by scaling from luminance
				r1 = l0 + (((r1 - l0) * scale + 0x8000) >> 16);
				g1 = l0 + (((g1 - l0) * scale + 0x8000) >> 16);
				b1 = l0 + (((b1 - l0) * scale + 0x8000) >> 16);
			}

			red = r1;
			green = g1;
			blue = b1;
		}

		internal static void SplitVector(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
		{
			// Get min(cmin) and max (cmax) over channels for the result of the operation
			int cmin = System.Math.Min(red1,System.Math.Min(green1,blue1));
			int cmax = System.Math.Max(red1,System.Math.Max(green1,blue1));

			// A grey input has no saturation to scale, so the result stays grey; the green channel
			// is used for all three.
			if (cmin == cmax)
			{
				red = green1;
				green = green1;
				blue = green1;
				return;
			}

			// Get min (smin) and max (smax) over channels for the source
			int smin = System.Math.Min(red2,System.Math.Min(green2,blue2));
			int smax = System.Math.Max(red2,System.Math.Max(green2,blue2));

			int scale;
			// Compute fixpoint (16 fracbits) scale factor to align cmin/cmax with smin/smax
			scale = ((smax - smin) << 16) / (cmax - cmin);

			// Rec. ITU-R BT.709 Luma coefficients * 256
			int l0 = ((red1)*77 + (green1)*151 + (blue1)*28 + 0x80) >> 8;

			int r1_int = l0 + (((red1 - l0) * scale + 0x8000) >> 16);
			int g1_int = l0 + (((green1 - l0) * scale + 0x8000) >> 16);
			int b1_int = l0 + (((blue1 - l0) * scale + 0x8000) >> 16);

			// Test whether result is out of bounds, and adjust scale if necessary.

			if (((r1_int | g1_int | b1_int) & 0x100) > 0)
			{
				int rawmin = System.Math.Min(r1_int, System.Math.Min(g1_int,b1_int));
				int rawmax = System.Math.Max(r1_int, System.Math.Max(g1_int,b1_int));
				int scale1, scale2;

				if (rawmin < 0)
					scale1 = (l0 << 16) / (l0 - rawmin); // fixpoint scale factor
				else
					scale1 = 0x10000;

				if (rawmax > 0xFF)
					scale2 = (0xFF - l0 << 16) / (rawmax - l0); // fixpoint scale factor
				else
					scale2 = 0x10000;

				// The smaller factor satisfies both bounds, so no channel ends up outside 0..255.
				scale = System.Math.Min(scale1, scale2);

				// recompute using new scale

				r1_int = l0 + (((r1_int - l0) * scale + 0x8000) >> 16);
				g1_int = l0 + (((g1_int - l0) * scale + 0x8000) >> 16);
				b1_int = l0 + (((b1_int - l0) * scale + 0x8000) >> 16);
			}

			red = r1_int;
			green = g1_int;
			blue = b1_int;
		}

		#endregion
	}
}
