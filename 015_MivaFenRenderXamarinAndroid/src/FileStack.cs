/*
 * Integer colour arithmetic on 0..255 channels, with blend factors where 256 is full weight. The
 * separable blend modes build on RebuildForm, a rounded product divided by 255. The RGB routines
 * pair ListDisk, which moves a colour to another's luminosity, with GenerateSolution, which
 * rescales its spread to another's.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
	class FileStack
	{
		/// <summary>
		/// Widens an alpha to a factor: 255 becomes 256, 128 becomes 129, and 0 stays 0.
		/// </summary>
		internal static int RebuildResource(int value)
		{
			return value+(value>>7);
		}
		/// <summary>
		/// For example, 200 with factor 128 gives 100.
		/// </summary>
		internal static int GenerateWindow(int value, int factor)
		{
			return value * factor >> 8;
		}
		internal static int EnablePartition(int first, int firstFactor, int second, int secondFactor)
		{
			return (first * firstFactor >> 8) + (second * secondFactor >>8);
		}
			
		/// <summary>
		/// Mixes each ARGB channel scaled by factor/256; the byte cast keeps only the low eight
		/// bits of a channel sum above 255.
		/// </summary>
		internal static int DetachCondition(int firstColor, int firstFactor, int secondColor, int secondFactor)
		{
			byte a = (byte)( ( ( ( firstColor >> 24 )& 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor >> 24 ) & 0xFF ) * secondFactor >> 8 ) );
			byte b = (byte)( ( ( ( firstColor >> 16 ) & 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor >> 16 ) & 0xFF ) * secondFactor >> 8 ) );
			byte c = (byte)( ( ( ( firstColor >> 8 ) & 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor >> 8 ) & 0xFF ) * secondFactor >> 8 ) );
			byte d = (byte)( ( ( ( firstColor ) & 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor ) & 0xFF ) * secondFactor >> 8 ) );
			return ( (a << 24 ) + ( b << 16 ) + ( c << 8 ) + d );
		}
		internal static int BuildCommand(int firstColor, int firstFactor, int secondColor, int secondFactor)
		{
			byte a = (byte)( ( ( ( firstColor >> 24 )& 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor >> 24 ) & 0xFF ) * secondFactor >> 8 ) );
			byte b = (byte)( ( ( ( firstColor >> 16 ) & 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor >> 16 ) & 0xFF ) * secondFactor >> 8 ) );
			byte c = (byte)( ( ( ( firstColor >> 8 ) & 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor >> 8 ) & 0xFF ) * secondFactor >> 8 ) );
			byte d = (byte)( ( ( ( firstColor ) & 0xFF ) * firstFactor >> 8 ) + ( ( ( secondColor ) & 0xFF ) * secondFactor >> 8 ) );
			return ( (a << 24 ) + ( b << 16 ) + ( c << 8 ) + d );
		}
		/// <summary>
		/// Source 200, backdrop 100 and alpha 128 give (12800+25600)&gt;&gt;8 = 150.
		/// </summary>
		internal static int ResolveProject(int source, int backdrop, int alpha)
		{
			return ( (source-backdrop) * alpha + (backdrop << 8) ) >> 8;
		}
		internal static int RebuildForm(int first, int second)
		{
			// Rounded product over 255 without division: 255*255 gives 65153, then 65407, then
			// 255.
			int a = first * second + 128;
			a += a >> 8;
			return a >> 8;
		}
		internal static int SortPlugin(int first, int second)
		{ 
			return first+second-RebuildForm(first,second);
		}
		/// <summary>
		/// Hard light: multiply by twice the source when it is dark, screen with twice the source
		/// minus 255 when it is light.
		/// </summary>
		internal static int AttachNetwork(int backdrop, int source)
		{
			int ph = source << 1;
			if(source <= 127)
				return RebuildForm(backdrop,ph);
			else
				return SortPlugin(backdrop,ph - 255);
			
		}
		internal static int InsertDevice(int backdrop, int source)
		{
			
			// A source of 255 inverts to 0, which the two checks below catch before the division
			// when backdrop is non-negative.
			source = 255 - source;
			
			if (backdrop == 0)
				return 0;
		
			if (backdrop >= source)
					return 255;
			
			// Rounded backdrop*255/source: backdrop 100 and source 55 give 51200/400 = 128.
			return (510 * backdrop + source)/(source << 1);
		}
		
		internal static int DeployDevice(int backdrop, int source)
		{
			backdrop = 255-backdrop;
					
			// Backdrop 255 gives 255, and a source not above the inverted backdrop, including 0,
			// gives 0 before any division.
			if (backdrop == 0)
				return 255;
		
			if (backdrop >= source)
					return 0;
				
			
			// Backdrop 200 and source 110 give 28160/220 = 128, so the result is 127.
			return 255 - (510 * backdrop + source)/(source << 1);
			
		}
		internal static int ReduceToolbox(int backdrop, int source) 
		{

			// Dark sources give backdrop minus backdrop*(255-2*source)*(255-backdrop)/255^2.
			if (source < 128) {
				return backdrop - RebuildForm(RebuildForm(255 - (source << 1), backdrop), 255 - backdrop);
			}
		
			int factor = 0;
			
			// Light sources move towards a cubic in backdrop below 64, else towards
			// sqrt(255*backdrop), by (2*source-255)/255 of the way.
			if ( backdrop < 64)
				factor = RebuildForm(RebuildForm((backdrop << 4) - 12 * 255,backdrop)+4 * 255,backdrop );
			else 
				factor = (int)System.Math.Sqrt(255.0 * backdrop);
			
			return backdrop + RebuildForm((source << 1) - 255,factor-backdrop);
		}
		
		/// <summary>
		/// Source colour carrying the backdrop luminosity: the colour blend in this argument order,
		/// and the luminosity blend when a caller passes the two colours the other way round.
		/// </summary>
		internal static void  Publish(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue) 
		{
			
			ListDisk(sourceRed,sourceGreen,sourceBlue,backdropRed,backdropGreen,backdropBlue,out resultRed,out resultGreen, out resultBlue);
			
		}
		
		
		internal static void  PrintToolbar(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue) 
		{
			
			int r, g, b;
			
			// Moves the source to the backdrop luminosity, then matches the backdrop's
			// max-minus-min spread.
			ListDisk(sourceRed,sourceGreen,sourceBlue,backdropRed,backdropGreen,backdropBlue,out r,out g, out b);
			GenerateSolution(r,g,b, backdropRed,backdropGreen,backdropBlue,out resultRed, out resultGreen, out resultBlue);
			
		}
		
		internal static void ListDisk(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)  
		{
			
			// The weights 77, 151 and 28 sum to 256, and adding 128 rounds.
			int Y = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue)*28 + 128) >> 8;
			
			int scale;
 
			int r = red + Y, g = green + Y, b = blue + Y;
			
			// For 0..255 inputs the channels now lie in -255..510, so bit 8 is set exactly when
			// one has left 0..255.
			if (((r | g | b) & 256) != 0) 
			{
				int Y0;
				
				Y0 = ( (lumRed) * 77 + (lumGreen) * 151 + (lumBlue)*28 + 128) >> 8;
 
				// Rescales around Y0 in 16.16 fixed point so the largest channel lands on 255 when
				// Y raised the colour, or the smallest lands on 0 when Y lowered it.
				if (Y > 0) {
					int max =  System.Math.Max(r, System.Math.Max(g, b));
					scale = ((255 - Y0) << 16) / (max - Y0);
				} else {
					int min =  System.Math.Min(r, System.Math.Min(g, b));
					scale = ((Y0) << 16) / (Y0 - min);
				}
 
				r = Y0 + (((r - Y0)  * scale + 32768) >> 16);
				g = Y0 + (((g - Y0)  * scale + 32768) >> 16);
				b = Y0 + (((b - Y0)  * scale + 32768) >> 16);
			}
		
			resultRed = r;
			resultGreen = g;
			resultBlue = b;
			
			
		}
		
		internal static void GenerateSolution(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue) 
		{
			
			int w = System.Math.Min(red, System.Math.Min(green, blue));
			int W = System.Math.Max(red, System.Math.Max(green, blue));
			
			// Equal channels would make W-w zero, so the grey level is returned.
			if(w==W)
			{
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
				return;
			}
			
			int r = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));
			int R = System.Math.Max(satRed, System.Math.Max(satGreen, satBlue));
			
			// Ratio of the two spreads in 16.16 fixed point.
			int s = ((R - r) << 16) / (W - w);
			
			int Y = (((red ) * 77 + (green)*151 + (blue)*28 + 128) >> 8);
			int r0 = Y + (((red - Y) * s + 32768) >> 16);
			int g0 = Y + (((green - Y) * s + 32768) >> 16);
			int b0 = Y + (((blue - Y) * s + 32768) >> 16);
			
			// A channel outside 0..255 triggers a second scaling around Y, using the smaller
			// factor that brings the minimum to 0 or the maximum to 255.
			if (((r0 | g0 | b0) & 256) != 0) {
				int sScale, eScale;
 
				int rMin = System.Math.Min(r0, System.Math.Min(g0, b0));
				int rMax = System.Math.Max(r0, System.Math.Max(g0, b0));
				
				if (rMin < 0) 
					sScale = ((Y) << 16) / (Y - rMin);
				
				else 
					sScale = 65536;
 
				if (rMax > 255) 
					eScale = ((255 - Y) << 16) / (rMax - Y);
				
				else 
					eScale = 65536;
 
				s = System.Math.Min(sScale, eScale);
 
				r0 = Y + (((r0 - Y)  * s + 32768) >> 16);
				g0 = Y + (((g0 - Y)  * s + 32768) >> 16);
				b0 = Y + (((b0 - Y)  * s + 32768) >> 16);
			}
			
			resultRed = r0;
			resultGreen = g0;
			resultBlue = b0;
			
			
		}

		
	}
}
