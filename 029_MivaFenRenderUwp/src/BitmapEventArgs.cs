/*
 * Fills runs of packed 32-bit pixels by bilinear sampling of a palette-indexed image. For each
 * output pixel, JoinDevice reads an 8-bit fixed-point source position from the base class's Node
 * and blends the four surrounding palette entries. It scales the blended alpha by the constant
 * alpha, then replaces the Node with Node.LoadRegistry's result. Subclasses supply palette indices
 * through JoinGroup.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Represents image color values.
	/// </summary>
	internal class BitmapEventArgs : TeltanexStack
	{
		/// <summary>
		/// Four bytes per entry: bytes 4*i to 4*i+2 become output bits 16–23, 8–15 and 0–7, and
		/// byte 4*i+3 becomes the alpha.
		/// </summary>
		private byte[] namesCollection;

		internal BitmapEventArgs(MivaFen.Content.PdfVisualImage image, Node node, byte[] palette, byte alpha) :
			base(image, node, alpha)
		{
            nodeCount = 1;
			namesCollection = palette;
		}

		/// <summary>
		/// Palette index of source pixel (x, y); this version yields 0, so every sample uses entry
		/// 0.
		/// </summary>
		internal virtual int JoinGroup(int x, int y)
		{
			return 0;
		}

		internal override void JoinDevice(int[] pixels, int offset, int startX, int startY,
			int count)
		{
            base.filterCount.RebuildResource(startX + wrapper, startY + parentLock, count);

			int width = nextTimer.Width;
			int height = nextTimer.Height;
			int[] weights = new int[4];
			
			// A do-while, so one pixel is written even when count is zero or negative.
			do
			{
				int index;
				int mapOffset = 0, mapStepping = 0;

                base.filterCount.EditContext(ref mapOffset, ref mapStepping);

                mapOffset -= lastTimer;
                mapStepping -= pathSet;
                // The shift gives the source pixel, and the 255 mask below keeps the 8-bit
                // fraction; 896 gives x = 3 with fraction 128.
                int x = mapOffset >> 8;
				int y = mapStepping >> 8;
				// Starting at 32768, half of 65536, makes the final >> 16 round to nearest.
				weights[0] = weights[1] = weights[2] = weights[3] = 32768;
				mapOffset &= parentSession;
				mapStepping &= parentSession;
				int cx;
				var cursor = x;
				if (cursor < 0)
				{
					cursor = 0;
				}
				if (cursor >= width)
				{
					cursor = width - 1;
				}
				var cy = y;
                if (cy < 0)
                {
                    cy = 0;
                }
				if (cy >= height)
				{
					cy = height - 1;
				}
                // Neighbours are clamped so edge pixels repeat, and the row is flipped before
                // lookup.
                index = JoinGroup(cursor, nextTimer.Height - cy - 1);
                // The four weights sum to 65536; fractions 128 and 64 give 24576, 24576, 8192 and
                // 8192.
                int wIndex = (lockList - mapOffset) * (lockList - mapStepping);
                weights[0] += wIndex * 
                    namesCollection[4 * index];
                weights[1] += wIndex * 
                    namesCollection[4 * index + 1];
                weights[2] += wIndex * 
                    namesCollection[4 * index + 2];
                weights[3] += wIndex * 
                    namesCollection[4 * index + 3];

				cx = x + 1;
				if (cx < 0)
				{
                    cx = 0;
                }
				if (cx >= width)
				{
					cx = width - 1;
				}
                index = this.JoinGroup(cx, this.nextTimer.Height - cy - 1);
                wIndex = mapOffset * (lockList - mapStepping);
                weights[0] += wIndex * 
                    namesCollection[4 * index];
                weights[1] += wIndex * 
                    namesCollection[4 * index + 1];
                weights[2] += wIndex * 
                    namesCollection[4 * index + 2];
                weights[3] += wIndex * 
                    namesCollection[4 * index + 3];

				cx = x;
				if (cx < 0)
				{
                    cx = 0;
                }
				if (cx >= width)
				{
					cx = width - 1;
				}
				cy = y + 1;
				if (cy < 0)
				{
					cy = 0;
				}
				if (cy >= height)
				{
					cy = height - 1;
				}
                index = JoinGroup(cx, nextTimer.Height - cy - 1);
                wIndex = (lockList - mapOffset) * mapStepping;
                weights[0] += wIndex * namesCollection[4 * index];
                weights[1] += wIndex * 
                    namesCollection[4 * index + 1];
                weights[2] += wIndex * 
                    namesCollection[4 * index + 2];
                weights[3] += wIndex * 
                    namesCollection[4 * index + 3];

				cx = x + 1;
				if (cx < 0)
				{
					cx = 0;
				}
				if (cx >= width)
				{
					cx = width - 1;
				}
                index = JoinGroup(cx, nextTimer.Height - cy - 1);
                wIndex = mapOffset * mapStepping;
                weights[0] += wIndex * namesCollection[4 * index];
                weights[1] += wIndex * 
                    namesCollection[4 * index + 1];
                weights[2] += wIndex * 
                    namesCollection[4 * index + 2];
                weights[3] += wIndex * 
                    namesCollection[4 * index + 3];

				// Alpha is (255 + a * alpha) >> 8, so a = 255 with alpha 255 gives 255, and a = 0
				// gives 0.
				pixels[offset] =
					(((parentSession + (weights[3] >> 16) * 
                        optionsToken) >> 8) << 24) + 
                        ((weights[0] >> 16) << 16) + ((weights[1] >> 
                        16) << 8) + (weights[2] >> 16);
				offset++;
                base.filterCount = Node.LoadRegistry(base.filterCount);
                count--;
			}
			while (count > 0);
		}
	}
}
