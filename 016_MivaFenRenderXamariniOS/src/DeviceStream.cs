/*
 * Writes a run of packed 32-bit pixels by sampling a byte array that holds four bytes per pixel.
 * Each step reads coordinates from idCount, clamps them to lineHandle, maps them through
 * ReplaceVector, packs the bytes and then advances idCount.
 */
using CoreGraphics;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DeviceStream : ReferenceScope
	{
		private byte[] nextFont;

		internal DeviceStream(PdfVisualImage wrapperHeader, AddinFactory syncObjectCollection, byte[] urlCount, byte rootQuery)
			: base(wrapperHeader, syncObjectCollection, rootQuery)
		{
			firstUserData = 1;
			nextFont = urlCount;
		}

		/// <summary>
		/// This version returns 0, so every sample reads the first four bytes unless a subclass
		/// overrides the mapping.
		/// </summary>
		internal virtual int ReplaceVector(int wrapperHeader, int syncObjectCollection)
		{
			return 0;
		}

		internal override void SaveSelection(int[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, int address)
		{
			idCount.TestPage(urlCount + activeReason, rootQuery + variableInstance, address);
			int width = lineHandle.Width;
			int height = lineHandle.Height;

			// The do-while writes at least one pixel, even when address is zero.
			do
			{
				int index;
				int x;
				int y;

				int i = 0;
				int j = 0;

				idCount.ClearDockingPane(ref i, ref j);

				// i and j carry eight fractional bits, so shifting drops them; for example, 640
				// becomes pixel 2.
				x = i >> 8;
				y = j >> 8;

				if (x < 0)
				{
					x = 0;
				}

				if (x >= width)
				{
					x = width - 1;
				}

				if (y < 0)
				{
					y = 0;
				}

				if (y >= height)
				{
					y = height - 1;
				}

				// Rows are flipped: with height 100, y 0 reads row 99.
				index = ReplaceVector(x, lineHandle.Height - y - 1);

				// Packs the four bytes at index into one int as byte 3, scaled by the opacity, in
				// the top bits, then bytes 0, 1 and 2; e.g. bytes 10,20,30,40 at full opacity give
				// 0x280A141E.
				wrapperHeader[syncObjectCollection] = (nextFont[(4 * index) + 3] * nameDisposed / 255 << 24) | (nextFont[4 * index + 0] << 16) | (nextFont[(4 * index) + 1] << 8) | (nextFont[(4 * index) + 2]);
				++syncObjectCollection;

				idCount = AddinFactory.AddMemory(idCount);

				--address;
			}
			while (address > 0);
		}
	}
}
