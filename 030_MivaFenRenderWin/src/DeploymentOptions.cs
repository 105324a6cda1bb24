/*
 * Samples an image stored as three bytes per pixel with bilinear interpolation and writes a run of
 * packed 32-bit pixels. The constructor fixes that three-byte stride. UpdateAddin first positions
 * the shared propStoreInitialized source at the start of the run. For each output pixel it then
 * reads a fixed-point source coordinate from that source, blends the four neighbouring pixels and
 * advances the source through OptionsScope.ConnectToolbox.
 */
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
	internal class DeploymentOptions : StreamInvoker
	{
		/// <summary>
		/// Initializes new instance of the DeploymentOptions class.
		/// </summary>
		/// <param name="activeMessage"></param>
		/// <param name="nextReason"></param>
		/// <param name="activeLock"></param>
		internal DeploymentOptions(MivaFen.Content.PdfVisualImage activeMessage, OptionsScope nextReason, byte activeLock) : base(activeMessage, nextReason, activeLock)
		{
			// Bytes per source pixel; every buffer index below is multiplied by it.
			queryToken = 3;
		}

		internal override void UpdateAddin(int[] activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
		{
			// Moves the coordinate source to the first pixel of the run, offset by parentUri and
			// rootMessage; it must run before the loop reads any coordinates.
			propStoreInitialized.FindFunction(activeLock + parentUri, caption + rootMessage, colorAvailable);

			byte[] pixels = (previousColor.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int m_Width = previousColor.Width;
			int m_Height = previousColor.Height;
			int[] rgb = new int[3];

			// A do-while writes at least one pixel, even when colorAvailable is zero or negative.
			do
			{
				int colorReset = 0;
				int logSupport = 0;

				propStoreInitialized.DisconnectControl(ref colorReset, ref logSupport);

				colorReset -= idCache;
				logSupport -= uriCount;

				// Coordinates carry 8 fraction bits: 0x1234 gives an integer part of 18 here and a
				// fraction of 52 after the masks below.
				int baseX = colorReset >> 8;
				int baseY = logSupport >> 8;
				int m_X;
				int m_Y;
				int index;
				int weight;

				// Starting each channel at 32768 makes the final >> 16 round to nearest instead of
				// truncating.
				rgb[0] = rgb[1] = rgb[2] = 32768;

				colorReset &= 255;
				logSupport &= 255;

				//(m_X, m_Y)
				m_X = baseX;
				// A neighbour outside the image is clamped to the nearest edge pixel, so border
				// pixels repeat.
				if (m_X < 0)
				{
					m_X = 0;
				}
				if (m_X >= m_Width)
				{
					m_X = m_Width - 1;
				}

				m_Y = baseY;
				if (m_Y < 0)
				{
					m_Y = 0;
				}
				if (m_Y >= m_Height)
				{
					m_Y = m_Height - 1;
				}

				// Rows are stored bottom-up, so y = 0 reads the last row of the buffer.
				index = ((previousColor.Height - m_Y - 1) * m_Width + m_X) * queryToken;

				// Each neighbour's weight is the product of its x and y distances, in dataCount
				// units, from the opposite corner.
				weight = (dataCount - colorReset) * (dataCount - logSupport);

				rgb[0] += weight * pixels[index++];
				rgb[1] += weight * pixels[index++];
				rgb[2] += weight * pixels[index];

				//(m_X + 1, m_Y)
				m_X = baseX + 1;
				if (m_X < 0)
				{
					m_X = 0;
				}
				if (m_X >= m_Width)
				{
					m_X = m_Width - 1;
				}

				index = ((previousColor.Height - m_Y - 1) * m_Width + m_X) * queryToken;

				weight = colorReset * (dataCount - logSupport);

				rgb[0] += weight * pixels[index++];
				rgb[1] += weight * pixels[index++];
				rgb[2] += weight * pixels[index];

				//(m_X, m_Y + 1)
				m_X = baseX;
				if (m_X < 0)
				{
					m_X = 0;
				}
				if (m_X >= m_Width)
				{
					m_X = m_Width - 1;
				}

				m_Y = baseY + 1;
				if (m_Y < 0)
				{
					m_Y = 0;
				}
				if (m_Y >= m_Height)
				{
					m_Y = m_Height - 1;
				}

				if (m_Y >= m_Height)
				{
					m_Y = m_Height - 1;
				}

				index = ((previousColor.Height - m_Y - 1) * m_Width + m_X) * queryToken;

				weight = (dataCount - colorReset) * logSupport;

				rgb[0] += weight * pixels[index++];
				rgb[1] += weight * pixels[index++];
				rgb[2] += weight * pixels[index];

				//(m_X + 1, m_Y + 1)
				m_X = baseX + 1;
				if (m_X < 0)
				{
					m_X = 0;
				}
				if (m_X >= m_Width)
				{
					m_X = m_Width - 1;
				}

				index = ((previousColor.Height - m_Y - 1) * m_Width + m_X) * queryToken;

				weight = colorReset * logSupport;

				rgb[0] += weight * pixels[index++];
				rgb[1] += weight * pixels[index++];
				rgb[2] += weight * pixels[index];

				// Puts logMap in the top byte and the first, second and third stored bytes in bits
				// 16–23, 8–15 and 0–7.
				activeMessage[nextReason] = (logMap << 24) + ((rgb[0] >> 16) << 16) + ((rgb[1] >> 16) << 8) + (rgb[2] >> 16);

				nextReason++;

				// Steps the coordinate source on to the next output pixel.
				propStoreInitialized = OptionsScope.ConnectToolbox(propStoreInitialized);

				colorAvailable--;
			}
			while (colorAvailable > 0);
		}
	}
}
