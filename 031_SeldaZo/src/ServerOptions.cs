/*
 * Resamples a 4-byte-per-pixel image, taken from the first strip of its image stream, into packed
 * 32-bit pixel values. It uses fixed-point weighted averaging over a block of source pixels per
 * step, with a fourth averaged channel that drives the alpha byte. When mixer is set, it first
 * fills a separate buffer for the same span through mixer.OpenMenuItem. After resampling, it
 * replaces each output alpha with that buffer's low byte scaled by windowHandle, keeping the
 * resampled colour.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;

namespace SeldaZo
{
	internal class ServerOptions : PathHelper
	{
		#region Variables

		private AddinInvoker mixer;

		protected byte[] nextLog;

		protected int versionList;
		protected int lockAvailable;
		protected int lockInstance = 14;
		#endregion

		#region Components

		internal ServerOptions(PdfVisualImage previousName, WindowSerializer nextLog, BitmapScope versionList, byte lockAvailable, AddinInvoker lockInstance)
			: base(previousName, nextLog, versionList, lockAvailable)
		{
			nodeMap = 4;
			this.versionList = previousName.Width;
			this.lockAvailable = previousName.Height;
			mixer = lockInstance;
			this.nextLog = (previousName.ImageStream as PdfImageStream).Strips[0];
		}
		#endregion

		#region Methods

		internal override void OpenMenuItem(int[] previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
		{
			fontAvailable.FindStub(versionList + handlerEnabled, lockAvailable + idHandle, lockInstance);

			int[] colors = new int[4] { 0, 0, 0, 0 };
			// index0 keeps the first output slot, because nextLog advances with every pixel while
			// the final alpha pass must start from the beginning.
			int index = 0, index0 = nextLog;
			uint absLengthAndSign = queryInitialized.CopyNetwork;
			int xNextInt = (int)absLengthAndSign << 8;

			int xhalf = ((int)absLengthAndSign * keywordsSet) >> 1;
			int yhalf = ((int)absLengthAndSign * colorEnabled) >> 1;

			short[] blinear = queryInitialized.ReplacePlugin;

			int[] bkdrop = new int[lockInstance];
			// The mixer has to run before the loop, because the loop rewrites versionList and
			// lockAvailable, while bkdrop needs the original start position; bkdrop is sized to
			// the requested count.
			if (mixer != null)
			{
				mixer.OpenMenuItem(bkdrop, 0, versionList, lockAvailable, lockInstance);
			}

			do
			{
				fontAvailable.DeployTextFile(ref versionList, ref lockAvailable);

				versionList += valuesPosition - xhalf;
				lockAvailable += querySet - yhalf;

				colors[0] = colors[1] = colors[2] = colors[3] = 0x2000;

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

						// R8G8B8A8
						index = ((this.lockAvailable - yRes - 1) * this.versionList + xRes) * nodeMap;

						// Rows are stored bottom-up with 4 bytes per pixel, so in a 4-wide,
						// 10-high image, pixel (1,2) starts at byte ((10-2-1)*4+1)*4 = 116. The
						// shift uses the field lockInstance (14), not the parameter, and adding
						// 0x2000 rounds the weight.
						int xWeight0 = ((b00 * blinear[xIndex]) + 0x2000) >> this.lockInstance;

						colors[0] += this.nextLog[index] * xWeight0;
						colors[1] += this.nextLog[index + 1] * xWeight0;
						colors[2] += this.nextLog[index + 2] * xWeight0;
						colors[3] += this.nextLog[index + 3] * xWeight0;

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
				colors[3] /= xWeight;

				if (colors[0] < 0) colors[0] = 0;
				if (colors[1] < 0) colors[1] = 0;
				if (colors[2] < 0) colors[2] = 0;
				if (colors[3] < 0) colors[3] = 0;
				if (colors[3] > 255) colors[3] = 255;
				if (colors[0] > 255) colors[0] = 255;
				if (colors[1] > 255) colors[1] = 255;
				if (colors[2] > 255) colors[2] = 255;

				// Alpha is the averaged fourth channel scaled by windowHandle: a channel value of
				// 200 with windowHandle 255 gives (51000 + 255) >> 8 = 200.
				previousName[nextLog] = ((((colors[3] * windowHandle + 255) >> 8) << 24) + ((colors[0]) << 16) + ((colors[1]) << 8) + (colors[2]));
				nextLog++;

				fontAvailable = WindowSerializer.LoadEditor(fontAvailable);

				lockInstance--;
			}
			while (lockInstance > 0);

			if (mixer != null)
			{
				for (int i = 0; i < bkdrop.Length; i++)
				{
					// Keeps the low 24 colour bits and swaps in the mixer's value as alpha: bkdrop
					// 0x80 with windowHandle 255 gives (32640 + 255) >> 8 = 128.
					previousName[index0 + i] = (previousName[index0 + i] & 0xFFFFFF) + ((((bkdrop[i] & 0xFF) * windowHandle + 255) >> 8) << 24);
				}
			}
		}
		#endregion
	}
}
