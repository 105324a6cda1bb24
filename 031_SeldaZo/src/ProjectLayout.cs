/*
 * Blends source pixels onto a destination buffer in place. For each colour channel it keeps the
 * smaller of the two cross-weighted values, a darken-style mix, and it combines the alphas as Sa +
 * Da - Sa*Da/255. Each overload walks previousVersion pixels. A one-byte mask per pixel gates each
 * pixel: zero skips it, and values below 255 scale every source channel before blending. The
 * overloads differ only in pixel layout (packed ARGB ints, four bytes R, G, B, A, three opaque
 * bytes R, G, B, or one grey byte fed by grey-plus-alpha sources) and in whether the source is a
 * per-pixel buffer or one constant colour. All arithmetic is 0–255 integer math that adds 255 and
 * then shifts right by 8.
 */
using System;
using System.Linq;

namespace SeldaZo
{
	/// <summary>
	/// Declares no fields, so calls share no state and can run in any order.
	/// </summary>
	class ProjectLayout : SymbolToken
	{
		public ProjectLayout()
			: base()
		{ }

		/// <summary>
		/// Packed ARGB on both sides: dataPosition from activeNode and firstUserData from
		/// syncObjectHeader are read one int per pixel, with alpha in bits 24–31 and blue in bits
		/// 0–7. The mask parentLock is read one byte per pixel from queryCache, and all three
		/// offsets advance together by bitPos.
		/// </summary>
		internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
		{
			// previousVersion is the pixel count, so zero or a negative value makes the call
			// change nothing.
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				// A zero mask byte leaves this pixel untouched, and neither the source nor the
				// destination is read for it.
				if (parentLock[queryCache + bitPos] != 0)
				{
					byte Sa = (byte)((firstUserData[syncObjectHeader + bitPos] >> 24) & 0xFF);
					byte Sr = (byte)((firstUserData[syncObjectHeader + bitPos] >> 16) & 0xFF);
					byte Sg = (byte)((firstUserData[syncObjectHeader + bitPos] >> 8) & 0xFF);
					byte Sb = (byte)(firstUserData[syncObjectHeader + bitPos] & 0xFF);

					// A mask of 255 means full coverage and skips the scaling. Otherwise each
					// channel becomes (S*m + 255) >> 8, so S = 200 with m = 128 gives (25600 +
					// 255) >> 8 = 100.
					if (parentLock[queryCache + bitPos] < 0xFF)
					{
						// Color is in the mask's scope, so it needs to be affected with its alpha
						Sr = (byte)((Sr * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * parentLock[queryCache + bitPos] + 0xFF) >> 8);
					}

					// Once masked, a zero source alpha contributes nothing, so the destination is
					// left as it was.
					if (Sa != 0)
					{
						byte Da = (byte)((dataPosition[activeNode + bitPos] >> 24) & 0xFF);
						byte Dr = (byte)((dataPosition[activeNode + bitPos] >> 16) & 0xFF);
						byte Dg = (byte)((dataPosition[activeNode + bitPos] >> 8) & 0xFF);
						byte Db = (byte)(dataPosition[activeNode + bitPos] & 0xFF);

						// The complements 255 - Sa and 255 - Da weigh the part of each layer that
						// the other one does not cover.
						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						// Each channel is min(S*Da, D*Sa) plus the uncovered source and
						// destination terms. With both alphas 255, Sr = 200 and Dr = 100 give
						// (min(51000, 25500) + 0 + 0 + 255) >> 8 = 100, so the darker channel
						// wins.
						Dr = (byte)(((Math.Min(Sr * Da, Dr * Sa) + Sr * DaCompement + Dr * SaCompement + 255) >> 8));
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						Db = (byte)(((Math.Min(Sb * Da, Db * Sa) + Sb * DaCompement + Db * SaCompement + 255) >> 8));
						// Alpha union: Sa = Da = 128 gives 128 + 128 - ((16384 + 255) >> 8) = 256
						// - 64 = 192, and either alpha at 255 yields 255.
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						// Repacks in the same bit order that was unpacked, so the stored int keeps
						// the ARGB layout that later reads expect.
						dataPosition[activeNode + bitPos] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
					}
				}
			}
		}
		/// <summary>
		/// Same blend with one constant colour: firstUserData is a packed ARGB value applied to
		/// every pixel, syncObjectHeader is the mask and parentLock is its offset. The colour is
		/// unpacked afresh per pixel because the mask scaling overwrites the local channels.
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
						// Color is in the mask's scope, so it needs to be affected with its alpha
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

						Dr = (byte)(((Math.Min(Sr * Da, Dr * Sa) + Sr * DaCompement + Dr * SaCompement + 255) >> 8));
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						Db = (byte)(((Math.Min(Sb * Da, Db * Sa) + Sb * DaCompement + Db * SaCompement + 255) >> 8));
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						dataPosition[activeNode + bitPos] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form: source and destination hold four bytes per pixel in R, G, B, A order,
		/// hence the 4 * bitPos stride, while the mask keeps one byte per pixel.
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
						// Color is in the mask's scope, so it needs to be affected with its alpha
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

						Dr = (byte)(((Math.Min(Sr * Da, Dr * Sa) + Sr * DaCompement + Dr * SaCompement + 255) >> 8));
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						Db = (byte)(((Math.Min(Sb * Da, Db * Sa) + Sb * DaCompement + Db * SaCompement + 255) >> 8));
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						// The results are written back in the same R, G, B, A byte order they were
						// read in.
						dataPosition[activeNode + 4 * bitPos] = Dr;
						dataPosition[activeNode + 4 * bitPos + 1] = Dg;
						dataPosition[activeNode + 4 * bitPos + 2] = Db;
						dataPosition[activeNode + 4 * bitPos + 3] = Da;
					}
				}
			}
		}
		/// <summary>
		/// A constant packed ARGB colour is unpacked from its bit fields, but the blended result is
		/// stored into the destination's R, G, B, A byte positions.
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
						// Color is in the mask's scope, so it needs to be affected with its alpha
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

						Dr = (byte)(((Math.Min(Sr * Da, Dr * Sa) + Sr * DaCompement + Dr * SaCompement + 255) >> 8));
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						Db = (byte)(((Math.Min(Sb * Da, Db * Sa) + Sb * DaCompement + Db * SaCompement + 255) >> 8));
						Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));

						dataPosition[activeNode + 4 * bitPos] = Dr;
						dataPosition[activeNode + 4 * bitPos + 1] = Dg;
						dataPosition[activeNode + 4 * bitPos + 2] = Db;
						dataPosition[activeNode + 4 * bitPos + 3] = Da;
					}
				}
			}
		}
		/// <summary>
		/// Three-byte destination with no alpha byte: pixels are R, G, B at a 3 * bitPos stride and
		/// are treated as fully opaque, while the source still has four bytes per pixel.
		/// </summary>
		internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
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
						// Color is in the mask's scope, so it needs to be affected with its alpha
						Sr = (byte)((Sr * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * parentLock[queryCache + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						byte Dr = dataPosition[activeNode + 3 * bitPos];
						byte Dg = dataPosition[activeNode + 3 * bitPos + 1];
						byte Db = dataPosition[activeNode + 3 * bitPos + 2];
						// Fixing Da at 255 makes DaCompement zero, so each channel reduces to
						// min(S*255, D*Sa) + D*(255 - Sa). For example, Sr = 100, Sa = 128 and Dr
						// = 200 give (25500 + 25400 + 255) >> 8 = 199.
						byte Da = (byte)0xFF;

						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						Dr = (byte)(((Math.Min(Sr * Da, Dr * Sa) + Sr * DaCompement + Dr * SaCompement + 255) >> 8));
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						Db = (byte)(((Math.Min(Sb * Da, Db * Sa) + Sb * DaCompement + Db * SaCompement + 255) >> 8));

						// No alpha is computed or written, since the destination has no alpha byte
						// to hold it.
						dataPosition[activeNode + 3 * bitPos] = Dr;
						dataPosition[activeNode + 3 * bitPos + 1] = Dg;
						dataPosition[activeNode + 3 * bitPos + 2] = Db;
					}
				}
			}
		}
		/// <summary>
		/// Constant ARGB colour blended into the three-byte opaque destination; only the source of
		/// the colour differs from the overload above.
		/// </summary>
		internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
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
						// Color is in the mask's scope, so it needs to be affected with its alpha
						Sr = (byte)((Sr * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sg = (byte)((Sg * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sb = (byte)((Sb * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						byte Dr = dataPosition[activeNode + 3 * bitPos];
						byte Dg = dataPosition[activeNode + 3 * bitPos + 1];
						byte Db = dataPosition[activeNode + 3 * bitPos + 2];
						byte Da = (byte)0xFF;

						byte SaCompement = (byte)(0xFF - Sa);
						byte DaCompement = (byte)(0xFF - Da);

						Dr = (byte)(((Math.Min(Sr * Da, Dr * Sa) + Sr * DaCompement + Dr * SaCompement + 255) >> 8));
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						Db = (byte)(((Math.Min(Sb * Da, Db * Sa) + Sb * DaCompement + Db * SaCompement + 255) >> 8));

						dataPosition[activeNode + 3 * bitPos] = Dr;
						dataPosition[activeNode + 3 * bitPos + 1] = Dg;
						dataPosition[activeNode + 3 * bitPos + 2] = Db;
					}
				}
			}
		}

		/// <summary>
		/// One grey byte per destination pixel, blended from a source of two bytes per pixel, grey
		/// then alpha. Da is fixed at 255 for the whole call because the destination carries no
		/// alpha.
		/// </summary>
		internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
		{
			var Da = (byte)0xFF;
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				if (parentLock[queryCache + bitPos] != 0)
				{
					// Source pixels are two bytes wide, so the source offset strides by 2 * bitPos
					// while the destination and mask stride by one.
					var Sg = (byte)(firstUserData[syncObjectHeader + 2 * bitPos]);
					var Sa = (byte)(firstUserData[syncObjectHeader + 2 * bitPos + 1]);

					// The source grey value and alpha are both scaled by the mask.
					if (parentLock[queryCache + bitPos] < 255)
					{
						Sg = (byte)((Sg * parentLock[queryCache + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * parentLock[queryCache + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						var Dg = dataPosition[activeNode + bitPos];
						
						var SaCompement = (byte)(0xFF - Sa);
						var DaCompement = (byte)(0xFF - Da);

						// With Da = 255 this is min(Sg*255, Dg*Sa) + Dg*(255 - Sa), the
						// single-channel form of the opaque three-byte case.
						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));

						dataPosition[activeNode + bitPos] = Dg;
					}
				}
			}
		}
		/// <summary>
		/// Constant grey source applied to every pixel, with the mask in syncObjectHeader at offset
		/// parentLock.
		/// </summary>
		internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
		{
			var Da = (byte)0xFF;
			for (int bitPos = 0; bitPos < previousVersion; bitPos++)
			{
				if (syncObjectHeader[parentLock + bitPos] != 0)
				{
					// Alpha comes from bits 8–15 and grey from bits 0–7; higher bits are ignored,
					// unlike the ARGB layout of the colour overloads.
					var Sa = (byte)((firstUserData >> 8) & 0xFF);
					var Sg = (byte)(firstUserData & 0xFF);

					if (syncObjectHeader[parentLock + bitPos] < 255)
					{
						Sg = (byte)((Sg * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
						Sa = (byte)((Sa * syncObjectHeader[parentLock + bitPos] + 0xFF) >> 8);
					}

					if (Sa != 0)
					{
						var Dg = dataPosition[activeNode + bitPos];

						var SaCompement = (byte)(0xFF - Sa);
						var DaCompement = (byte)(0xFF - Da);

						Dg = (byte)(((Math.Min(Sg * Da, Dg * Sa) + Sg * DaCompement + Dg * SaCompement + 255) >> 8));
						dataPosition[activeNode + bitPos] = Dg;
					}
				}
			}
		}
	}
}
