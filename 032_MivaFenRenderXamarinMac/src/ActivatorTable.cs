/*
 * Presents a black-and-white strip surface as a read-only stream of packed rows at one bit per
 * pixel. The stream position is mapped onto the surface's strip arrays, each of which is
 * SearchOutline bytes long.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorTable: DeviceTree
	{
		private int blockSize;

		internal ActivatorTable(PdfBlackWhiteStripRenderingSurface surface): base(surface)
		{
			// Each row is padded to whole bytes: width 10 and height 3 give 2 * 3 = 6 bytes.
			streamLength		= ((surface.Width + 7) / 8) * surface.Height;
		}

		internal int SearchOutline
		{
			get { return blockSize; }
			set { blockSize = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (streamLength == 0 || streamPosition == streamLength)
			{
				return 0;
			}

			int length	= (int) Math.Min(streamLength - streamPosition, count);

			byte[][] data	= ((PdfBlackWhiteStripRenderingSurface) surface).Bitmap;

			// SearchOutline must be set before reading. With a block size of 100, position 250
			// maps to block 2, offset 50.
			int blockIndex		= (int) (streamPosition / blockSize);
			int blockOffset		= (int) (streamPosition % blockSize);

			streamPosition		+= length;

			int l;
			int groupSize;

			groupSize		= length;

            while (groupSize > 0)
			{
				// A read can span several strips; after the first strip, each copy starts at
				// offset 0.
				l = Math.Min(groupSize, blockSize - blockOffset);
				Array.Copy(data[blockIndex], blockOffset, buffer, offset, l);
				groupSize -= blockSize - blockOffset;
				blockIndex++;
                blockOffset = 0;
				offset += l;
			}

			return length;
		}
	}
}
