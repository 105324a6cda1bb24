/*
 * Stores four colour channels as doubles in a packed struct. The struct is passed by value to
 * native code when NativeBrush and NativePen are created. ToPackedColor turns the channels into
 * one 32-bit value for NativeCanvas.FillGradient.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ColorValue
	{
		/// <summary>
		/// Sequential layout with Pack = 1 fixes the field order and removes padding, because the
		/// struct is handed to native calls as raw memory.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct Channels
		{
			internal double channel1;

			internal double channel2;

			internal double channel3;

			internal double channel4;
		}

		internal Channels channels;

		internal ColorValue(double channel1, double channel2, double channel3, double channel4)
		{
			this.channels = default(Channels);
			this.channels.channel1 = channel1;
			this.channels.channel2 = channel2;
			this.channels.channel3 = channel3;
			this.channels.channel4 = channel4;
		}

		internal uint ToPackedColor()
		{
			// Each channel is scaled by 255, rounded by adding 0.5 and truncating, then shifted so
			// channel1 lands in the top byte. For example, channels 1.0, 0.5, 0, 1.0 give 255,
			// 128, 0, 255, which packs to 0xFF8000FF.
			return ((uint)(channels.channel1 * 255.0 + 0.5) << 24) + ((uint)(channels.channel2 * 255.0 + 0.5) << 16) + ((uint)(channels.channel3 * 255.0 + 0.5) << 8) + (uint)(channels.channel4 * 255.0 + 0.5);
		}
	}
}
