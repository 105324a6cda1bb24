/*
 * Blends source pixels onto a destination in place with an exclusion-style formula. Each channel
 * is S*Da + D*Sa - 2*S*D + S*(255 - Da) + D*(255 - Sa), plus 255 and shifted right by 8, and
 * alphas combine as Sa + Da - Sa*Da/255. The four overloads pair packed ARGB ints or four-byte R,
 * G, B, A buffers with either a per-pixel source or one constant packed colour. Each pixel is
 * gated by a one-byte mask: zero skips it, values under 255 scale all source channels first, and a
 * masked source alpha of zero leaves the destination unchanged.
 */
using System.Windows;

namespace SeldaZo
{
	class TextFileTable : SymbolToken
	{
		public TextFileTable()
            : base()
		{ }

		/// <summary>
		/// Packed ARGB pixels are one int each and the mask is one byte per pixel; all three
		/// buffers advance by bitPos from their own offsets.
		/// </summary>
		internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
		{
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				if (parentLock[queryCache + bitPos] != 0)
				{
					byte Sa = (byte)((firstUserData[syncObjectHeader + bitPos] >> 24) & 0xFF);
					byte Sr = (byte)((firstUserData[syncObjectHeader + bitPos] >> 16) & 0xFF);
					byte Sg = (byte)((firstUserData[syncObjectHeader + bitPos] >> 8) & 0xFF);
					byte Sb = (byte)(firstUserData[syncObjectHeader + bitPos] & 0xFF);

					// Mask bytes under 255 scale every source channel by (S*m + 255) >> 8, so S =
					// 255 with m = 100 gives (25500 + 255) >> 8 = 100.
					if (parentLock[queryCache + bitPos] < 0xFF)
					{
						Sr = (byte)((Sr * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * parentLock[queryCache + bitPos] + 0xFF) >> 8);
					}

					// A masked alpha of zero skips the read and write of this destination pixel.
					if (Sa != 0)
					{
						byte Da = (byte)((dataPosition[activeNode + bitPos] >> 24) & 0xFF);
						byte Dr = (byte)((dataPosition[activeNode + bitPos] >> 16) & 0xFF);
						byte Dg = (byte)((dataPosition[activeNode + bitPos] >> 8) & 0xFF);
						byte Db = (byte)(dataPosition[activeNode + bitPos] & 0xFF);

						// The complements weigh the part of each layer that the other does not
						// cover and feed the last two terms of each channel.
						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						// With both alphas 255, Sr = 200 and Dr = 100 give (51000 + 25500 - 40000
						// + 0 + 0 + 255) >> 8 = 143, close to 200 + 100 - 2*200*100/255. A source
						// channel of 0 keeps the destination channel as it was.
						Dr = (byte)((Sr * Da + Dr * Sa - 2 * Sr * Dr + Sr * DaCompement + Dr * SaCompement + 255) >> 8);
						Dg = (byte)((Sg * Da + Dg * Sa - 2 * Sg * Dg + Sg * DaCompement + Dg * SaCompement + 255) >> 8);
						Db = (byte)((Sb * Da + Db * Sa - 2 * Sb * Db + Sb * DaCompement + Db * SaCompement + 255) >> 8);
						// Alpha union: Sa = Da = 128 gives 256 - ((16384 + 255) >> 8) = 192.
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						// Repacks with alpha in the top byte, matching the layout that was
						// unpacked.
						dataPosition[activeNode + bitPos] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
					}
				}
			}
		}
		/// <summary>
		/// A constant packed ARGB colour in firstUserData is blended through the mask
		/// syncObjectHeader at offset parentLock. It is unpacked inside the loop because masking
		/// rewrites the local channels per pixel.
		/// </summary>
		internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
		{
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				if (syncObjectHeader[parentLock + bitPos] != 0)
				{
					byte Sa = (byte)((firstUserData >> 24) & 0xFF);
					byte Sr = (byte)((firstUserData >> 16) & 0xFF);
					byte Sg = (byte)((firstUserData >> 8) & 0xFF);
					byte Sb = (byte)(firstUserData & 0xFF);

					if (syncObjectHeader[parentLock + bitPos] < 0xFF)
					{
						Sr = (byte)((Sr * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						byte Da = (byte)((dataPosition[activeNode + bitPos] >> 24) & 0xFF);
						byte Dr = (byte)((dataPosition[activeNode + bitPos] >> 16) & 0xFF);
						byte Dg = (byte)((dataPosition[activeNode + bitPos] >> 8) & 0xFF);
						byte Db = (byte)(dataPosition[activeNode + bitPos] & 0xFF);

						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						Dr = (byte)((Sr * Da + Dr * Sa - 2 * Sr * Dr + Sr * DaCompement + Dr * SaCompement + 255) >> 8);
						Dg = (byte)((Sg * Da + Dg * Sa - 2 * Sg * Dg + Sg * DaCompement + Dg * SaCompement + 255) >> 8);
						Db = (byte)((Sb * Da + Db * Sa - 2 * Sb * Db + Sb * DaCompement + Db * SaCompement + 255) >> 8);
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						dataPosition[activeNode + bitPos] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A buffers at a 4 * bitPos stride for both source and destination; the
		/// mask stays one byte per pixel.
		/// </summary>
		internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
		{
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				if (parentLock[queryCache + bitPos] != 0)
				{
					byte Sr = (byte)(firstUserData[syncObjectHeader + 4 * bitPos]);
					byte Sg = (byte)(firstUserData[syncObjectHeader + 4 * bitPos + 1]);
					byte Sb = (byte)(firstUserData[syncObjectHeader + 4 * bitPos + 2]);
					byte Sa = (byte)(firstUserData[syncObjectHeader + 4 * bitPos + 3]);

					if (parentLock[queryCache + bitPos] < 0xFF)
					{
						Sr = (byte)((Sr * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * parentLock[queryCache + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						byte Dr = dataPosition[activeNode + 4 * bitPos];
						byte Dg = dataPosition[activeNode + 4 * bitPos + 1];
						byte Db = dataPosition[activeNode + 4 * bitPos + 2];
						byte Da = dataPosition[activeNode + 4 * bitPos + 3];

						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						Dr = (byte)((Sr * Da + Dr * Sa - 2 * Sr * Dr + Sr * DaCompement + Dr * SaCompement + 255) >> 8);
						Dg = (byte)((Sg * Da + Dg * Sa - 2 * Sg * Dg + Sg * DaCompement + Dg * SaCompement + 255) >> 8);
						Db = (byte)((Sb * Da + Db * Sa - 2 * Sb * Db + Sb * DaCompement + Db * SaCompement + 255) >> 8);
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						// The results are stored in the same byte order they were read in, alpha
						// last.
						dataPosition[activeNode + 4 * bitPos] = Dr;
						dataPosition[activeNode + 4 * bitPos + 1] = Dg;
						dataPosition[activeNode + 4 * bitPos + 2] = Db;
						dataPosition[activeNode + 4 * bitPos + 3] = Da;
					}
				}
			}
		}
		/// <summary>
		/// A constant ARGB colour is unpacked from its bit fields, but the result goes into a
		/// destination whose pixels are R, G, B, A bytes.
		/// </summary>
		internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
		{
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				if (syncObjectHeader[parentLock + bitPos] != 0)
				{
					byte Sa = (byte)((firstUserData >> 24) & 0xFF);
					byte Sr = (byte)((firstUserData >> 16) & 0xFF);
					byte Sg = (byte)((firstUserData >> 8) & 0xFF);
					byte Sb = (byte)(firstUserData & 0xFF);

					if (syncObjectHeader[parentLock + bitPos] < 0xFF)
					{
						Sr = (byte)((Sr * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						byte Dr = dataPosition[activeNode + 4 * bitPos];
						byte Dg = dataPosition[activeNode + 4 * bitPos + 1];
						byte Db = dataPosition[activeNode + 4 * bitPos + 2];
						byte Da = dataPosition[activeNode + 4 * bitPos + 3];

						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						Dr = (byte)((Sr * Da + Dr * Sa - 2 * Sr * Dr + Sr * DaCompement + Dr * SaCompement + 255) >> 8);
						Dg = (byte)((Sg * Da + Dg * Sa - 2 * Sg * Dg + Sg * DaCompement + Dg * SaCompement + 255) >> 8);
						Db = (byte)((Sb * Da + Db * Sa - 2 * Sb * Db + Sb * DaCompement + Db * SaCompement + 255) >> 8);
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						dataPosition[activeNode + 4 * bitPos] = Dr;
						dataPosition[activeNode + 4 * bitPos + 1] = Dg;
						dataPosition[activeNode + 4 * bitPos + 2] = Db;
						dataPosition[activeNode + 4 * bitPos + 3] = Da;
					}
				}
			}
		}
	}
}
