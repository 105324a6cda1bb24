using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Base for the per-mode blenders, with one entry point per destination layout and per single
	/// colour or source image. Every overload but the 24 bit single colour one throws
	/// NotSupportedException, so a blender must override each layout it is handed.
	/// </summary>
	class StoreSettings
	{
		public StoreSettings()
		{
		}

		/// <summary>
		/// Blends 32 bit ARGB source pixels into a 32 bit ARGB destination through an 8 bit mask.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination pixel.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="source">The source pixels.</param>
		/// <param name="sourceIndex">The index of the first source pixel.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void DisableClient(int[] dest, int destIndex, int length, int[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			// Rule for all overloads: length counts pixels, not bytes, and the mask holds one byte
			// per pixel starting at maskIndex, so the mask must have at least maskIndex + length
			// entries.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends a single 32 bit ARGB color into a 32 bit ARGB destination through an 8 bit mask.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination pixel.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="color">The 32 bit ARGB color.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void DisableClient(int[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends 4 channel (4x8 bits) source pixels into a 4 channel destination through an 8 bit mask.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="source">The source pixels.</param>
		/// <param name="sourceIndex">The index of the first source byte.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void DisableClient(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends a single 32 bit ARGB color into a 4 channel (byte[4]) 32 bit destination through an 8 bit mask.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="color">The 32 bit ARGB color.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void DisableClient(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			// Byte layouts are read in R, G, B, A order; only the packed int layouts use ARGB with
			// alpha in the top byte.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends 2 channel (value, alpha) source pixels into a 1 channel destination with no alpha channel.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="source">The source pixels.</param>
		/// <param name="sourceIndex">The index of the first source byte.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void OpenDisk(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			// The source here has two bytes per pixel, so sourceIndex advances by 2 for each pixel
			// while destIndex advances by 1.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends a single color (value in bits 0-7, alpha in bits 8-15) into a 1 channel destination with no alpha channel.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="color">The color.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void OpenDisk(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends 2 channel (value, alpha) source pixels into a 2 channel (byte[2]) 16 bit destination.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="source">The source pixels.</param>
		/// <param name="sourceIndex">The index of the first source byte.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void SplitDirectory(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends a single color (value in bits 0-7, alpha in bits 8-15) into a 2 channel (byte[2]) 16 bit destination.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="color">The color.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void SplitDirectory(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends 4 channel source pixels into a 3 channel (byte[3]) 24 bit destination with no alpha channel.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="source">The source pixels.</param>
		/// <param name="sourceIndex">The index of the first source byte.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void FreeConfig(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			// The source has four bytes per pixel and the destination three, so the two indices
			// advance at different rates.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Blends a single 32 bit ARGB color into a 3 channel (byte[3]) 24 bit destination with no alpha channel.
		/// </summary>
		/// <param name="dest">The destination image.</param>
		/// <param name="destIndex">The index of the first destination byte.</param>
		/// <param name="length">The number of pixels to blend.</param>
		/// <param name="color">The 32 bit ARGB color.</param>
		/// <param name="mask">The 8 bit pixel representation mask.</param>
		/// <param name="maskIndex">The index of the first pixel in the mask to use.</param>
		internal virtual void FreeConfig(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
		}
	}
}
