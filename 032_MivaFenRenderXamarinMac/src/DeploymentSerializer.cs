using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents pdf inline math helper internal
	/// </summary>
	internal class DeploymentSerializer
	{
		#region Methods: Internal

		internal static int BatchBuildMenu(int value)
		{
			// Maps 0..255 onto 0..256, so 255 becomes 256 and 128 becomes 129; this lets a later
			// >> 8 keep full intensity.
			return value + (value >> 7);
		}

		/// <summary>
		/// Represents replace view internal
		/// </summary>
		internal static int ReplaceView(int value, int alpha)
		{
			// Scales by alpha / 256; 200 at alpha 128 gives 100.
			return (value * alpha) >> 8;
		}

		/// <summary>
		/// Represents split addin internal
		/// </summary>
		internal static int SplitAddin(int value1, int alpha1, int value2, int alpha2)
		{
			return ReplaceView(value1, alpha1) + ReplaceView(value2, alpha2);
		}

		/// <summary>
		/// Represents dispose assistant internal
		/// </summary>
		internal static int DisposeAssistant(int color1, int alpha1, int color2, int alpha2)
		{
			// Each channel sum is cut to 8 bits by the byte cast, so sums above 255 wrap around
			// instead of saturating.
			int alpha = (byte)(ReplaceView(((color1 >> 24) & 0xff), alpha1) + ReplaceView(((color2 >> 24) & 0xff), alpha2));
			int red = (byte)(ReplaceView(((color1 >> 16) & 0xff), alpha1) + ReplaceView(((color2 >> 16) & 0xff), alpha2));
			int green = (byte)(ReplaceView(((color1 >> 8) & 0xff), alpha1) + ReplaceView(((color2 >> 8) & 0xff), alpha2));
			int blue = (byte)(ReplaceView(((color1 & 0xff)), alpha1) + ReplaceView(((color2 & 0xff)), alpha2));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		/// <summary>
		/// Represents toggle server internal
		/// </summary>
		internal static int ToggleServer(int color1, int alpha1, int color2, int alpha2)
		{
			int alpha = (byte)(ReplaceView(((color1 >> 24) & 0xff), alpha1) + ReplaceView(((color2 >> 24) & 0xff), alpha2));
			int red = (byte)(ReplaceView(((color1 >> 16) & 0xff), alpha1) + ReplaceView(((color2 >> 16) & 0xff), alpha2));
			int green = (byte)(ReplaceView(((color1 >> 8) & 0xff), alpha1) + ReplaceView(((color2 >> 8) & 0xff), alpha2));
			int blue = (byte)(ReplaceView(((color1 & 0xff)), alpha1) + ReplaceView(((color2 & 0xff)), alpha2));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		/// <summary>
		/// Represents quote disk internal
		/// </summary>
		internal static int QuoteDisk(int source, int destination, int alpha)
		{
			// Linear interpolation from destination toward source; source 255, destination 0,
			// alpha 128 gives 127.
			return ((source - destination) * alpha + (destination << 8)) >> 8;
		}

		/// <summary>
		/// Represents show disk internal
		/// </summary>
		internal static int ShowDisk(int value1, int value2)
		{
			// Rounded multiply of two 0..255 values divided by 255; 255 * 255 gives 255 and 128 *
			// 128 gives 64.
			int result = value1 * value2 + 0x80;
			return (result + (result >> 8)) >> 8;
		}

		/// <summary>
		/// Represents delete view internal
		/// </summary>
		internal static int DeleteView(int value1, int value2)
		{
			// Equals a + b - a*b/255, so any value combined with 0 comes back unchanged.
			return ((value1 + value2) - ShowDisk(value1, value2));
		}

		/// <summary>
		/// Represents uncheck partition internal
		/// </summary>
		internal static int UncheckPartition(int backdrop, int source)
		{
			int alpha = source << 1;

			// The branch uses multiply for source up to 127 and the complementary formula above
			// that, with source doubled, less 255 in the upper case.
			if (source <= 0x7F)
			{
				return ShowDisk(backdrop, alpha);
			}
			else
			{
				return DeleteView(backdrop, alpha - 0xFF);
			}
		}

		/// <summary>
		/// Represents view internal
		/// </summary>
		internal static int UnregisterView(int backdrop, int source)
		{
			source = 0xFF - source;

			if (backdrop == 0)
			{
				return 0;
			}
			else if (backdrop >= source)
			{
				return 0xFF;
			}
			else
			{
				// Rounded backdrop * 255 / (255 - source); reaching this branch needs backdrop <
				// 255 - source, so the divisor cannot be zero.
				return (0x1FE * backdrop + source) / (source << 1);
			}
		}

		/// <summary>
		/// Represents connect registry internal
		/// </summary>
		internal static int ConnectRegistry(int backdrop, int source)
		{
			backdrop = 0xFF - backdrop;

			if (backdrop == 0)
			{
				return 0xFF;
			}
			else if (backdrop >= source)
			{
				return 0;
			}
			else
			{
				return 0xFF - (0x1FE * backdrop + source) / (source << 1);
			}
		}

		/// <summary>
		/// Represents batch build template internal
		/// </summary>
		internal static int BatchBuildTemplate(int backdrop, int source)
		{
			const int maxValue = 0xFF;

			// Below 128 the backdrop is darkened; otherwise it is moved toward an approximate
			// sqrt(255 * backdrop).
			if (source < 128)
			{
				return backdrop - ShowDisk(ShowDisk(maxValue - (source << 1), backdrop), maxValue - backdrop);
			}
			else
			{
				int root;
				if (backdrop < 64)
				{
					// Polynomial approximation used instead of the square root when backdrop is
					// below 64.
					root = ShowDisk(ShowDisk(backdrop * 16 - 12 * 0xFF, backdrop) + 4 * 0xFF, backdrop);
				}
				else
				{
					root = (int)Math.Sqrt(255.0 * backdrop);
				}

				return backdrop + ShowDisk((source << 1) - 255, root - backdrop);
			}
		}

		/// <summary>
		/// Represents select component internal
		/// </summary>
		internal static void SelectComponent(int lumRed, int lumGreen, int lumBlue, int red, int green, int blue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// The arguments are swapped, so the luminance is taken from the first triple and the
			// colour from the second.
			PublishBookmark(red, green, blue, lumRed, lumGreen, lumBlue, out resultRed, out resultGreen, out resultBlue);
		}

		/// <summary>
		/// Represents exit domain internal
		/// </summary>
		internal static void ExitDomain(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int intensity, intensity2, intensity3;
			// Applies the saturation of the first colour to the second, then the luminance of the
			// first colour to that result.
			PublishBookmark(red2, green2, blue2, red1, green1, blue1, out intensity, out intensity2, out intensity3);
			ViewTreeNode(intensity, intensity2, intensity3, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}

		/// <summary>
		/// Represents luminosity method internal
		/// </summary>
		internal static void PublishBookmark(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// PdfIntensityBW grayscale conversion
			int intensity = (((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28) + 0x80) >> 8;
			int red2 = red + intensity;
			int green2 = green + intensity;
			int blue2 = blue + intensity;
			int factor;

			// Check that all of the channels are within the legal range, if not - fix them
			if (((red2 | green2 | blue2) & 0x100) != 0)
			{
				// Intensity that preserves the original intensity but minimizes the highest value
				int intensityConservative = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 0x80) >> 8;

				// Stretch the distance between min / max of 3 channels and intensity

				if (intensity > 0)
				{
					int max = Math.Max(red2, Math.Max(green2, blue2));
					// 16.16 fixed-point scale that pulls the largest channel back to 255 while
					// keeping intensity fixed.
					factor = ((255 - intensityConservative) << 16) / (max - intensityConservative);
				}
				else
				{
					int min = Math.Min(red2, Math.Min(green2, blue2));
					factor = (intensityConservative << 16) / (intensityConservative - min);
				}

				red2 = intensityConservative + (((red2 - intensityConservative) * factor + 0x8000) >> 16);
				green2 = intensityConservative + (((green2 - intensityConservative) * factor + 0x8000) >> 16);
				blue2 = intensityConservative + (((blue2 - intensityConservative) * factor + 0x8000) >> 16);
			}

			resultRed = red2;
			resultGreen = green2;
			resultBlue = blue2;
		}

		/// <summary>
		/// Represents saturation method internal
		/// </summary>
		internal static void ViewTreeNode(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// Find the minimum and the maximum values between all of the points
			int minValue = Math.Min(red, Math.Min(green, blue));
			int maxValue = Math.Max(red, Math.Max(green, blue));

			// A gray input has no saturation to scale, so every channel is returned as the green
			// value.
			if (minValue == maxValue)
			{
				// If all of the points are equal the intensity is equal for all of the channels
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
			}
			else
			{
				// Try to compute intensity which preserves the difference between the points
				int minValue2 = Math.Min(satRed, Math.Min(satGreen, satBlue));
				int factor = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - minValue2) << 16) / (maxValue - minValue);

				// Calculate different intensity
				int intensity = (red * 77 + green * 151 + blue * 28 + 0x80) >> 8;

				// Apply this intensity to the points
				int redColor = intensity + (((red - intensity) * factor + 0x8000) >> 16);
				int greenColor = intensity + (((green - intensity) * factor + 0x8000) >> 16);
				int blueColor = intensity + (((blue - intensity) * factor + 0x8000) >> 16);

				// If at least one channel of color lays outside [0, 255], try to adjust it
				if (((redColor | greenColor | blueColor) & 0x100) != 0)
				{
					int coef1, coef2;
					int min = Math.Min(redColor, Math.Min(greenColor, blueColor));
					int max = Math.Max(redColor, Math.Max(greenColor, blueColor));

					if (min < 0)
					{
						coef1 = (intensity << 16) / (intensity - min);
					}
					else
					{
						coef1 = 0x10000;
					}

					if (max>255)
					{
						coef2 = ((255 - intensity) << 16) / (max - intensity);
					}
					else
					{
						coef2 = 0x10000;
					}

					// The smaller factor is taken so that both ends fit within 0..255.
					factor = Math.Min(coef1, coef2);

					// Apply this intensity to the points
					redColor = intensity + (((redColor - intensity) * factor + 0x8000) >> 16);
					greenColor = intensity + (((greenColor - intensity) * factor + 0x8000) >> 16);
					blueColor = intensity + (((blueColor - intensity) * factor + 0x8000) >> 16);
				}

				resultRed = redColor;
				resultGreen = greenColor;
				resultBlue = blueColor;
			}
		}

		#endregion
	}
}
