/*
 * Resamples a 3-byte-per-pixel image, taken from the first strip of its image stream, into packed
 * 32-bit pixel values, one value per step. For each step, fontAvailable supplies a source position
 * in 8.8 fixed point. The code then walks a block of source pixels around that position and
 * weights each one by the product of two blinear table entries. It averages the weighted channels,
 * clamps them to 0–255 and packs them with an alpha byte scaled by windowHandle. After each pixel,
 * fontAvailable is replaced through WindowSerializer.LoadEditor.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;

namespace SeldaZo
{
	internal class ComponentOptions : PathHelper
	{
		#region Variables

		protected byte[] nextLog;

		protected int versionList;
		protected int lockAvailable;
		protected int lockInstance = 14;
		#endregion

		#region Components

		internal ComponentOptions(PdfVisualImage previousName, WindowSerializer nextLog, BitmapScope versionList, byte lockAvailable)
			: base(previousName, nextLog, versionList, lockAvailable)
		{
			nodeMap = 3;
			this.versionList = previousName.Width;
			this.lockAvailable = previousName.Height;
			this.nextLog = (previousName.ImageStream as PdfImageStream).Strips[0];
		}
		#endregion

		#region Methods

		internal override void OpenMenuItem(int[] previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
		{
			fontAvailable.FindStub(versionList + handlerEnabled, lockAvailable + idHandle, lockInstance);

			int[] colors = new int[3] { 0, 0, 0 };
			int index = 0;
			uint absLengthAndSign = queryInitialized.CopyNetwork;
			int xNextInt = (int)absLengthAndSign << 8;

			int xhalf = ((int)absLengthAndSign * keywordsSet) >> 1;
			int yhalf = ((int)absLengthAndSign * colorEnabled) >> 1;

			short[] blinear = queryInitialized.ReplacePlugin;

			do
			{
				fontAvailable.DeployTextFile(ref versionList, ref lockAvailable);

				versionList += valuesPosition - xhalf;
				lockAvailable += querySet - yhalf;

				// Each channel sum starts at 0x2000, which stays in the total that is later
				// divided by xWeight.
				colors[0] = colors[1] = colors[2] = 0x2000;

				// The high bits pick the source row and the inverted low byte, scaled by idList,
				// picks the first table entry; for example, y = 0x0340 gives row 3 and yFloat =
				// (255 - 0x40) * idList >> 8.
				int yInt = (lockAvailable >> 8);
				int yFloat = ((255 - (lockAvailable & 0xFF)) * idList) >> 8;
				int xWeight = 0;

				int xInt = (versionList >> 8);
				int xFloat = ((255 - (versionList & 255)) * currentNode >> 8);
				int xIndex = xFloat;
				int x = xInt, y = yInt;
				int xRes, yRes;

				while (true)
				{
					yRes = y;
					if (yRes < 0)
					{
						yRes = 0;
					}
					else if (yRes >= this.lockAvailable)
					{
						yRes = this.lockAvailable - 1;
					}

					int b00 = blinear[yFloat];
					xIndex = xFloat;

					while (true)
					{
						xRes = x;
						if (xRes < 0)
						{
							xRes = 0;
						}
						else if (xRes >= this.versionList)
						{
							xRes = this.versionList - 1;
						}

						// R8G8B8
						index = ((this.lockAvailable - yRes - 1) * this.versionList + xRes) * nodeMap;

						// Rows are stored bottom-up, so with height 10 and width 4, pixel (1,2)
						// starts at byte ((10-2-1)*4+1)*3 = 87. The shift uses the field
						// lockInstance (14), not the parameter of the same name; adding 0x2000,
						// half of 1 << 14, rounds the weight to nearest.
						int xWeight0 = ((b00 * blinear[xIndex]) + 0x2000) >> this.lockInstance;

						colors[0] += this.nextLog[index] * xWeight0;
						colors[1] += this.nextLog[index + 1] * xWeight0;
						colors[2] += this.nextLog[index + 2] * xWeight0;

						xWeight += xWeight0;

						xIndex += currentNode;
						if (xIndex >= xNextInt)
						{
							break;
						}

						x++;
					}

					yFloat += idList;
					if (yFloat >= xNextInt)
					{
						break;
					}

					x = xInt;
					y++;
				}
				colors[0] /= xWeight;
				colors[1] /= xWeight;
				colors[2] /= xWeight;

				if (colors[0] < 0) colors[0] = 0;
				if (colors[1] < 0) colors[1] = 0;
				if (colors[2] < 0) colors[2] = 0;
				if (colors[0] > 255) colors[0] = 255;
				if (colors[1] > 255) colors[1] = 255;
				if (colors[2] > 255) colors[2] = 255;

				// Alpha is 255 scaled by windowHandle: with windowHandle 128, (255*128 + 255) >> 8
				// = 128.
				previousName[nextLog] = ((((255 * windowHandle + 255) >> 8) << 24) + ((colors[0]) << 16) + ((colors[1]) << 8) + (colors[2]));
				nextLog++;

				fontAvailable = WindowSerializer.LoadEditor(fontAvailable);

				// Because this is a do-while loop, at least one pixel is written even when the
				// count passed in is zero or less.
				lockInstance--;
			}
			while (lockInstance > 0);
		}
		#endregion
	}
}
