/*
 * Composites source pixels onto a destination buffer in place with the overlay blend, choosing a
 * formula per channel with the test 2·dr < da. In that dark half it uses 2·Sc·Dc + Sc·(1−Da) +
 * Dc·(1−Sa), and otherwise Sa·Da − 2·(Da−Dc)·(Sa−Sc) + Sc·(1−Da) + Dc·(1−Sa). Where alpha is
 * stored, it becomes Sa + Da − Sa·Da. The overloads cover packed 32-bit int, four-byte, three-byte
 * and one-byte gray destinations, each fed from a source buffer or a single colour int, with a
 * per-pixel mask byte where 0 skips the pixel. The packed and four-byte forms premultiply both
 * sides inside the loop. The three-byte and gray forms treat the destination as opaque and let the
 * mask scale the source colours as well as alpha.
 */
using System;


namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Has no fields; each call works only on its arguments.
	/// </summary>
	internal class StoreTree : OutlineQueue
	{
		public StoreTree() { }

		/// <summary>
		/// Packed-int overlay. Source and destination ints are alpha-red-green-blue, stepped one
		/// int per pixel from childManager and firstValues, with the mask read from urlPosition one
		/// byte per pixel.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa, sr, sg, sb, psr, psg, psb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (variableDisposed[urlPosition + x] != 0)
				{
					sa = (byte)((nextPath[childManager + x] >> 24) & 0xFF);
					sr = (byte)((nextPath[childManager + x] >> 16) & 0xFF);
					sg = (byte)((nextPath[childManager + x] >> 8) & 0xFF);
					sb = (byte)(nextPath[childManager + x] & 0xFF);

					// A mask below 255 scales only the source alpha here, using (v·m + 255) >> 8.
					if (variableDisposed[urlPosition + x] < 255) sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);

					if (sa != 0)
					{
						psr = (byte)((sr * sa + 255) >> 8);
						psg = (byte)((sg * sa + 255) >> 8);
						psb = (byte)((sb * sa + 255) >> 8);
						// There is no separate case for da 0. Then pdr is 0 and 2·dr < 0 never
						// holds, so the light branch reduces to (psr·255 + 255) >> 8, about psr.
						da = (byte)((previousFilter[firstValues + x] >> 24) & 0xFF);
						dr = (byte)((previousFilter[firstValues + x] >> 16) & 0xFF);
						dg = (byte)((previousFilter[firstValues + x] >> 8) & 0xFF);
						db = (byte)(previousFilter[firstValues + x] & 0xFF);
						pdr = (byte)((dr * da + 255) >> 8);
						pdg = (byte)((dg * da + 255) >> 8);
						pdb = (byte)((db * da + 255) >> 8);

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);

						// The branch is chosen by the destination's straight colour. The light
						// branch is the formula expanded as psr·(255+da) + pdr·(255+sa) −
						// 2·pdr·psr − da·sa, and the dark branch adds no +255, so it rounds down.
						// Example with both sides opaque, pdr 200 and psr 255: 130050 + 102000 −
						// 102000 − 65025 + 255 = 65280, and >> 8 gives 255.
						dr = (byte)((2 * dr < da ?
						2 * psr * pdr + psr * ida + pdr * isa :
						psr * (255 + da) + pdr * (255 + sa) - 2 * pdr * psr - da * sa + 255) >> 8);

						dg = (byte)((2 * dg < da ?
						2 * psg * pdg + psg * ida + pdg * isa :
						psg * (255 + da) + pdg * (255 + sa) - 2 * pdg * psg - da * sa + 255) >> 8);

						db = (byte)((2 * db < da ?
						2 * psb * pdb + psb * ida + pdb * isa :
						psb * (255 + da) + pdb * (255 + sa) - 2 * pdb * psb - da * sa + 255) >> 8);

						// Alpha is the union Sa + Da − Sa·Da.
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						// Opaque results set the sign bit of the packed int; each byte is masked
						// on read, so the value still decodes.
						previousFilter[firstValues + x] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}


		/// <summary>
		/// Single-colour packed overlay: nextPath is the colour, childManager is the mask array and
		/// variableDisposed is its offset. All four colour bytes are re-split on every pixel.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa, sr, sg, sb, psr, psg, psb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 24) & 0xFF);
					sr = (byte)((nextPath >> 16) & 0xFF);
					sg = (byte)((nextPath >> 8) & 0xFF);
					sb = (byte)(nextPath & 0xFF);

					if (childManager[variableDisposed + x] < 255) sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);

					if (sa != 0)
					{
						psr = (byte)((sr * sa + 255) >> 8);
						psg = (byte)((sg * sa + 255) >> 8);
						psb = (byte)((sb * sa + 255) >> 8);
						da = (byte)((previousFilter[firstValues + x] >> 24) & 0xFF);
						dr = (byte)((previousFilter[firstValues + x] >> 16) & 0xFF);
						dg = (byte)((previousFilter[firstValues + x] >> 8) & 0xFF);
						db = (byte)(previousFilter[firstValues + x] & 0xFF);
						pdr = (byte)((dr * da + 255) >> 8);
						pdg = (byte)((dg * da + 255) >> 8);
						pdb = (byte)((db * da + 255) >> 8);

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);

						dr = (byte)((2 * dr < da ?
						2 * psr * pdr + psr * ida + pdr * isa :
						psr * (255 + da) + pdr * (255 + sa) - 2 * pdr * psr - da * sa + 255) >> 8);

						dg = (byte)((2 * dg < da ?
						2 * psg * pdg + psg * ida + pdg * isa :
						psg * (255 + da) + pdg * (255 + sa) - 2 * pdg * psg - da * sa + 255) >> 8);

						db = (byte)((2 * db < da ?
						2 * psb * pdb + psb * ida + pdb * isa :
						psb * (255 + da) + pdb * (255 + sa) - 2 * pdb * psb - da * sa + 255) >> 8);

						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						previousFilter[firstValues + x] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}


		/// <summary>
		/// Four-byte overlay in red-green-blue-alpha order, with pixel x at offset + 4·x on both
		/// sides.
		/// </summary>
		internal override void FormatTemplate(Byte[] previousFilter, int firstValues, int lockHandle, Byte[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa, sr, sg, sb, psr, psg, psb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (variableDisposed[urlPosition + x] != 0)
				{
					sr = nextPath[childManager + 4 * x];
					sg = nextPath[childManager + 4 * x + 1];
					sb = nextPath[childManager + 4 * x + 2];
					sa = nextPath[childManager + 4 * x + 3];

					if (variableDisposed[urlPosition + x] < 255) sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);

					if (sa != 0)
					{
						psr = (byte)((sr * sa + 255) >> 8);
						psg = (byte)((sg * sa + 255) >> 8);
						psb = (byte)((sb * sa + 255) >> 8);
						dr = previousFilter[firstValues + 4 * x];
						dg = previousFilter[firstValues + 4 * x + 1];
						db = previousFilter[firstValues + 4 * x + 2];
						da = previousFilter[firstValues + 4 * x + 3];
						pdr = (byte)((dr * da + 255) >> 8);
						pdg = (byte)((dg * da + 255) >> 8);
						pdb = (byte)((db * da + 255) >> 8);

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);

						dr = (byte)((2 * dr < da ?
						2 * psr * pdr + psr * ida + pdr * isa :
						psr * (255 + da) + pdr * (255 + sa) - 2 * pdr * psr - da * sa + 255) >> 8);

						dg = (byte)((2 * dg < da ?
						2 * psg * pdg + psg * ida + pdg * isa :
						psg * (255 + da) + pdg * (255 + sa) - 2 * pdg * psg - da * sa + 255) >> 8);

						db = (byte)((2 * db < da ?
						2 * psb * pdb + psb * ida + pdb * isa :
						psb * (255 + da) + pdb * (255 + sa) - 2 * pdb * psb - da * sa + 255) >> 8);

						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						previousFilter[firstValues + 4 * x] = dr;
						previousFilter[firstValues + 4 * x + 1] = dg;
						previousFilter[firstValues + 4 * x + 2] = db;
						previousFilter[firstValues + 4 * x + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Single colour onto four-byte pixels. The int is read as alpha-red-green-blue, while the
		/// bytes are written as red-green-blue-alpha.
		/// </summary>
		internal override void FormatTemplate(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa, sr, sg, sb, psr, psg, psb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 24) & 0xFF);
					sr = (byte)((nextPath >> 16) & 0xFF);
					sg = (byte)((nextPath >> 8) & 0xFF);
					sb = (byte)(nextPath & 0xFF);

					if (childManager[variableDisposed + x] < 255) sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);

					if (sa != 0)
					{
						psr = (byte)((sr * sa + 255) >> 8);
						psg = (byte)((sg * sa + 255) >> 8);
						psb = (byte)((sb * sa + 255) >> 8);
						dr = previousFilter[firstValues + 4 * x];
						dg = previousFilter[firstValues + 4 * x + 1];
						db = previousFilter[firstValues + 4 * x + 2];
						da = previousFilter[firstValues + 4 * x + 3];
						pdr = (byte)((dr * da + 255) >> 8);
						pdg = (byte)((dg * da + 255) >> 8);
						pdb = (byte)((db * da + 255) >> 8);

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);

						dr = (byte)((2 * dr < da ?
						2 * psr * pdr + psr * ida + pdr * isa :
						psr * (255 + da) + pdr * (255 + sa) - 2 * pdr * psr - da * sa + 255) >> 8);

						dg = (byte)((2 * dg < da ?
						2 * psg * pdg + psg * ida + pdg * isa :
						psg * (255 + da) + pdg * (255 + sa) - 2 * pdg * psg - da * sa + 255) >> 8);

						db = (byte)((2 * db < da ?
						2 * psb * pdb + psb * ida + pdb * isa :
						psb * (255 + da) + pdb * (255 + sa) - 2 * pdb * psb - da * sa + 255) >> 8);

						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						previousFilter[firstValues + 4 * x] = dr;
						previousFilter[firstValues + 4 * x + 1] = dg;
						previousFilter[firstValues + 4 * x + 2] = db;
						previousFilter[firstValues + 4 * x + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte opaque destination (da = 255) with a four-byte source. The source colours are
		/// premultiplied by sa, and here a partial mask scales the colour bytes as well as alpha.
		/// </summary>
		internal override void UnregisterConfig(Byte[] previousFilter, int firstValues, int lockHandle, Byte[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da = 255;
			byte dr, dg, db, sa, sr, sg, sb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (variableDisposed[urlPosition + x] != 0)
				{
					sr = nextPath[childManager + 4 * x];
					sg = nextPath[childManager + 4 * x + 1];
					sb = nextPath[childManager + 4 * x + 2];
					sa = nextPath[childManager + 4 * x + 3];
					// Colours are premultiplied before the mask is applied, so a partial mask
					// multiplies colour and alpha by the same factor and the two stay consistent.
					sr = (byte)((sr * sa + 255) >> 8);
					sg = (byte)((sg * sa + 255) >> 8);
					sb = (byte)((sb * sa + 255) >> 8);

					if (variableDisposed[urlPosition + x] < 255)
					{
						sr = (byte)((sr * variableDisposed[urlPosition + x] + 255) >> 8);
						sg = (byte)((sg * variableDisposed[urlPosition + x] + 255) >> 8);
						sb = (byte)((sb * variableDisposed[urlPosition + x] + 255) >> 8);
						sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);
					}

					if (sa != 0)
					{
						dr = previousFilter[firstValues + 3 * x];
						dg = previousFilter[firstValues + 3 * x + 1];
						db = previousFilter[firstValues + 3 * x + 2];

						// With da fixed at 255, ida is 0 and the Sc·(1−Da) terms vanish; daa is
						// Sa·Da on the 255² scale.
						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);
						int daa = sa * da;

						// The dark test 2·dr < 255 holds for dr up to 127. Example: dr 50 under
						// opaque sr 128 gives 2·128·50 = 12800, and >> 8 gives 50. For the light
						// branch, dr 200 under sr 255, sa 255 gives 65025 − 0 + 0 + 0 + 255 =
						// 65280, and >> 8 gives 255.
						dr = (byte)((2 * dr < da ?
						2 * sr * dr + sr * ida + dr * isa :
						daa - 2 * (da - dr) * (sa - sr) + sr * ida + dr * isa + 255) >> 8);

						dg = (byte)((2 * dg < da ?
						2 * sg * dg + sg * ida + dg * isa :
						daa - 2 * (da - dg) * (sa - sg) + sg * ida + dg * isa + 255) >> 8);

						db = (byte)((2 * db < da ?
						2 * sb * db + sb * ida + db * isa :
						daa - 2 * (da - db) * (sa - sb) + sb * ida + db * isa + 255) >> 8);

						// Three bytes per destination pixel; no alpha is stored.
						previousFilter[firstValues + 3 * x] = dr;
						previousFilter[firstValues + 3 * x + 1] = dg;
						previousFilter[firstValues + 3 * x + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the three-byte overlay. The colour is unpacked from the int on
		/// every pixel and premultiplied before masking.
		/// </summary>
		internal override void UnregisterConfig(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da = 255;
			byte dr, dg, db, sa, sr, sg, sb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 24) & 0xFF);
					sr = (byte)((nextPath >> 16) & 0xFF);
					sg = (byte)((nextPath >> 8) & 0xFF);
					sb = (byte)(nextPath & 0xFF);
					sr = (byte)((sr * sa + 255) >> 8);
					sg = (byte)((sg * sa + 255) >> 8);
					sb = (byte)((sb * sa + 255) >> 8);

					if (childManager[variableDisposed + x] < 255)
					{
						sr = (byte)((sr * childManager[variableDisposed + x] + 255) >> 8);
						sg = (byte)((sg * childManager[variableDisposed + x] + 255) >> 8);
						sb = (byte)((sb * childManager[variableDisposed + x] + 255) >> 8);
						sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);
					}

					if (sa != 0)
					{
						dr = previousFilter[firstValues + 3 * x];
						dg = previousFilter[firstValues + 3 * x + 1];
						db = previousFilter[firstValues + 3 * x + 2];

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);
						int daa = sa * da;

						dr = (byte)((2 * dr < da ?
						2 * sr * dr + sr * ida + dr * isa :
						daa - 2 * (da - dr) * (sa - sr) + sr * ida + dr * isa + 255) >> 8);

						dg = (byte)((2 * dg < da ?
						2 * sg * dg + sg * ida + dg * isa :
						daa - 2 * (da - dg) * (sa - sg) + sg * ida + dg * isa + 255) >> 8);

						db = (byte)((2 * db < da ?
						2 * sb * db + sb * ida + db * isa :
						daa - 2 * (da - db) * (sa - sb) + sb * ida + db * isa + 255) >> 8);

						previousFilter[firstValues + 3 * x] = dr;
						previousFilter[firstValues + 3 * x + 1] = dg;
						previousFilter[firstValues + 3 * x + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Overlays a two-byte gray-plus-alpha source onto one opaque gray byte per destination
		/// pixel, using the same formula as the three-byte form on a single channel.
		/// </summary>
		internal override void AttachToolbar(Byte[] previousFilter, int firstValues, int lockHandle, Byte[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da = 255;
			byte dg, sa, sg;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (variableDisposed[urlPosition + x] != 0)
				{
					sg = nextPath[childManager + 2 * x];
					sa = nextPath[childManager + 2 * x + 1];
					// Premultiplies first, then lets the mask scale gray and alpha together.
					sg = (byte)((sg * sa + 255) >> 8);

					if (variableDisposed[urlPosition + x] < 255)
					{
						sg = (byte)((sg * variableDisposed[urlPosition + x] + 255) >> 8);
						sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);
					}

					if (sa != 0)
					{
						dg = previousFilter[firstValues + x];

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);
						int daa = sa * da;

						// Example: dg 200 under opaque black (sg 0, sa 255) takes the light
						// branch, 65025 − 2·55·255 + 0 + 0 + 255 = 37230, and >> 8 gives 145.
						dg = (byte)((2 * dg < da ?
						2 * sg * dg + sg * ida + dg * isa :
						daa - 2 * (da - dg) * (sa - sg) + sg * ida + dg * isa + 255) >> 8);

						previousFilter[firstValues + x] = dg;
					}
				}
			}
		}

		/// <summary>
		/// Single gray overlay: gray is in the low byte of nextPath and alpha in the next byte,
		/// with the mask array in childManager at offset variableDisposed.
		/// </summary>
		internal override void AttachToolbar(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da = 255;
			byte dg, sa, sg;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 8) & 0xFF);
					sg = (byte)(nextPath & 0xFF);
					sg = (byte)((sg * sa + 255) >> 8);

					if (childManager[variableDisposed + x] < 255)
					{
						sg = (byte)((sg * childManager[variableDisposed + x] + 255) >> 8);
						sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);
					}

					if (sa != 0)
					{
						dg = previousFilter[firstValues + x];

						byte ida = (byte)(255 - da);
						byte isa = (byte)(255 - sa);
						int daa = sa * da;

						dg = (byte)((2 * dg < da ?
						2 * sg * dg + sg * ida + dg * isa :
						daa - 2 * (da - dg) * (sa - sg) + sg * ida + dg * isa + 255) >> 8);

						previousFilter[firstValues + x] = dg;
					}
				}
			}
		}
	}
}
