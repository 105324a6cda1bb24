/*
 * Blends source pixels onto a destination in place with a difference-style formula: each colour
 * channel becomes S + D - 2*min(S*Da, D*Sa)/255, and alphas combine as Sa + Da - Sa*Da/255. Four
 * overloads cover packed ARGB ints and four-byte R, G, B, A buffers, each fed either by a
 * per-pixel source or by one constant packed colour. Every overload gates each pixel on a one-byte
 * mask, scales the source when the mask is below 255, and skips pixels whose masked alpha is zero.
 */
using System;
using System.Windows;

namespace SeldaZo
{
	class ResourceType : SymbolToken
	{
		public ResourceType()
			: base()
		{ }

		/// <summary>
		/// Packed ARGB on both sides: dataPosition, firstUserData and parentLock each advance one
		/// element per pixel from their own offsets activeNode, syncObjectHeader and queryCache.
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

					// Masks under 255 scale all four source channels by (S*m + 255) >> 8, so m =
					// 128 halves them, while mask 255 leaves them as read.
					if (parentLock[queryCache + bitPos] < 0xFF)
					{
						Sr = (byte)((Sr * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * parentLock[queryCache + bitPos] + 0xFF) >> 8);
					}

					// A masked alpha of zero skips the pixel, leaving the destination int
					// unchanged.
					if (Sa != 0)
					{
						byte Da = (byte)((dataPosition[activeNode + bitPos] >> 24) & 0xFF);
						byte Dr = (byte)((dataPosition[activeNode + bitPos] >> 16) & 0xFF);
						byte Dg = (byte)((dataPosition[activeNode + bitPos] >> 8) & 0xFF);
						byte Db = (byte)(dataPosition[activeNode + bitPos] & 0xFF);

						// Addition binds tighter than the shift, so the subtracted term is (2*min
						// + 255) >> 8. With both alphas 255, Sr = 200 and Dr = 100 give 200 + 100
						// - ((51000 + 255) >> 8) = 300 - 200 = 100, the gap between the two
						// channels.
						Dr = (byte)(Sr + Dr - (2 * Math.Min(Sr * Da, Dr * Sa) + 255 >> 8));
						Dg = (byte)(Sg + Dg - (2 * Math.Min(Sg * Da, Dg * Sa) + 255 >> 8));
						Db = (byte)(Sb + Db - (2 * Math.Min(Sb * Da, Db * Sa) + 255 >> 8));
						// Alpha uses the same union as the colour blends, so the result never
						// falls below either input alpha.
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						dataPosition[activeNode + bitPos] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
					}
				}
			}
		}
		/// <summary>
		/// A constant packed ARGB colour in firstUserData is applied with the mask in
		/// syncObjectHeader at offset parentLock. The colour is unpacked afresh per pixel because
		/// masking changes the local channels.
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

						Dr = (byte)(Sr + Dr - (2 * Math.Min(Sr * Da, Dr * Sa) + 255 >> 8));
						Dg = (byte)(Sg + Dg - (2 * Math.Min(Sg * Da, Dg * Sa) + 255 >> 8));
						Db = (byte)(Sb + Db - (2 * Math.Min(Sb * Da, Db * Sa) + 255 >> 8));
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						dataPosition[activeNode + bitPos] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A buffers at a 4 * bitPos stride, with the mask still one byte per
		/// pixel.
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

						Dr = (byte)(Sr + Dr - (2 * Math.Min(Sr * Da, Dr * Sa) + 255 >> 8));
						Dg = (byte)(Sg + Dg - (2 * Math.Min(Sg * Da, Dg * Sa) + 255 >> 8));
						Db = (byte)(Sb + Db - (2 * Math.Min(Sb * Da, Db * Sa) + 255 >> 8));
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						// Channels are written back to the positions they were read from, alpha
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
		/// A constant ARGB colour is unpacked from its bit fields but written into a destination
		/// laid out as R, G, B, A bytes.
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

						Dr = (byte)(Sr + Dr - (2 * Math.Min(Sr * Da, Dr * Sa) + 255 >> 8));
						Dg = (byte)(Sg + Dg - (2 * Math.Min(Sg * Da, Dg * Sa) + 255 >> 8));
						Db = (byte)(Sb + Db - (2 * Math.Min(Sb * Da, Db * Sa) + 255 >> 8));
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
