/*
 * Composites a run of source pixels onto a destination buffer in place with the multiply blend,
 * Sc·Dc + Sc·(1−Da) + Dc·(1−Sa), and combines alpha as Sa + Da − Sa·Da, all in 0–255 integer
 * arithmetic. Each pair of overloads handles one destination layout: packed 32-bit ints with alpha
 * in the top byte, four bytes per pixel with alpha last, three bytes with no alpha, one gray byte,
 * and gray plus alpha. In each pair, one overload reads a source buffer pixel by pixel and the
 * other repeats a single colour given as an int. One mask byte per pixel gates the work: 0 skips
 * the pixel, and any value below 255 first scales the source alpha.
 */
using System;


namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Has no fields, so every result depends only on the arguments of the call; each method
	/// overrides a member declared in the base class.
	/// </summary>
	internal class FileLoader : OutlineQueue
	{
		public FileLoader() { }

		/// <summary>
		/// Packed-int destination and source. The destination steps one int per pixel from
		/// firstValues and the source from childManager, while the mask steps one byte per pixel
		/// from urlPosition, for lockHandle pixels. Each int is read as alpha in bits 24–31, then
		/// red, green and blue.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa, sr, sg, sb, psr, psg, psb;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				// A zero mask byte leaves the destination pixel untouched, and the source is not
				// even read.
				if (variableDisposed[urlPosition + x] != 0)
				{
					sa = (byte)((nextPath[childManager + x] >> 24) & 0xFF);
					sr = (byte)((nextPath[childManager + x] >> 16) & 0xFF);
					sg = (byte)((nextPath[childManager + x] >> 8) & 0xFF);
					sb = (byte)(nextPath[childManager + x] & 0xFF);

					// (v·m + 255) >> 8 is the rounding used throughout for v·m/255; it keeps 0 at
					// 0 and 255·255 at 255. Example: sa 200 under mask 128 gives (25600 + 255) >>
					// 8 = 100.
					if (variableDisposed[urlPosition + x] < 255) sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);

					// If the source is fully transparent after masking, the pixel is skipped, so
					// the destination stays unchanged.
					if (sa != 0)
					{
						// Source colours are premultiplied by alpha here because the blend formula
						// below combines premultiplied values.
						psr = (byte)((sr * sa + 255) >> 8);
						psg = (byte)((sg * sa + 255) >> 8);
						psb = (byte)((sb * sa + 255) >> 8);
						da = (byte)((previousFilter[firstValues + x] >> 24) & 0xFF);
						dr = (byte)((previousFilter[firstValues + x] >> 16) & 0xFF);
						dg = (byte)((previousFilter[firstValues + x] >> 8) & 0xFF);
						db = (byte)(previousFilter[firstValues + x] & 0xFF);

						// Only a destination with some alpha goes through the blend. A fully
						// transparent destination takes the source's straight colours and alpha in
						// the else branch.
						if (da != 0)
						{
							pdr = (byte)((dr * da + 255) >> 8);
							pdg = (byte)((dg * da + 255) >> 8);
							pdb = (byte)((db * da + 255) >> 8);

							// isa and ida are 1 − Sa and 1 − Da on the 0–255 scale.
							byte isa = (byte)(255 - sa);
							byte ida = (byte)(255 - da);

							// Multiply blend: the product of both premultiplied colours, plus each
							// colour weighted by the other side's transparency. Example: opaque
							// destination (ida 0), opaque white source (psr 255, isa 0) and pdr
							// 100 give (25500 + 255) >> 8 = 100, so white leaves the colour as it
							// was.
							dr = (byte)((psr * pdr + psr * ida + pdr * isa + 255) >> 8);
							dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
							db = (byte)((psb * pdb + psb * ida + pdb * isa + 255) >> 8);
							// Union alpha. Example: sa 128 and da 128 give 256 − ((16384 + 255) >>
							// 8) = 256 − 64 = 192.
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
						}
						else
						{
							dr = sr; dg = sg; db = sb; da = sa;
						}
						// Repacks the pixel as alpha, red, green, blue. Any da above 127 sets the
						// sign bit, so opaque pixels are stored as negative ints; the
						// shift-and-mask reads above still recover each byte.
						previousFilter[firstValues + x] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the packed overload above, but the source is one colour. nextPath holds it
		/// as an alpha-red-green-blue int, childManager is the mask array and variableDisposed is
		/// the mask offset. The colour bytes are split once before the loop.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa;
			byte sr = (byte)((nextPath >> 16) & 0xFF);
			byte sg = (byte)((nextPath >> 8) & 0xFF);
			byte sb = (byte)(nextPath & 0xFF);
			byte psr, psg, psb;

			for (int x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					// sa is reloaded from the colour on every pixel, so mask scaling applied to
					// one pixel does not carry over into the next.
					sa = (byte)((nextPath >> 24) & 0xFF);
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

						if (da != 0)
						{
							pdr = (byte)((dr * da + 255) >> 8);
							pdg = (byte)((dg * da + 255) >> 8);
							pdb = (byte)((db * da + 255) >> 8);

							byte isa = (byte)(255 - sa);
							byte ida = (byte)(255 - da);

							dr = (byte)((psr * pdr + psr * ida + pdr * isa + 255) >> 8);
							dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
							db = (byte)((psb * pdb + psb * ida + pdb * isa + 255) >> 8);
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
						}
						else
						{
							dr = sr; dg = sg; db = sb; da = sa;
						}
						previousFilter[firstValues + x] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer version of the same blend with four bytes per pixel in red, green, blue,
		/// alpha order. Pixel x sits at offset + 4·x in both destination and source, while the mask
		/// still steps one byte per pixel.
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

						if (da != 0)
						{
							pdr = (byte)((dr * da + 255) >> 8);
							pdg = (byte)((dg * da + 255) >> 8);
							pdb = (byte)((db * da + 255) >> 8);

							byte isa = (byte)(255 - sa);
							byte ida = (byte)(255 - da);

							dr = (byte)((psr * pdr + psr * ida + pdr * isa + 255) >> 8);
							dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
							db = (byte)((psb * pdb + psb * ida + pdb * isa + 255) >> 8);
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
						}
						else
						{
							dr = sr; dg = sg; db = sb; da = sa;
						}
						previousFilter[firstValues + 4 * x] = dr;
						previousFilter[firstValues + 4 * x + 1] = dg;
						previousFilter[firstValues + 4 * x + 2] = db;
						previousFilter[firstValues + 4 * x + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination with a single colour. The colour int is unpacked as
		/// alpha-red-green-blue, while the bytes are written in red-green-blue-alpha order.
		/// </summary>
		internal override void FormatTemplate(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da, dr, dg, db, pdr, pdg, pdb, sa;
			byte sr = (byte)((nextPath >> 16) & 0xFF);
			byte sg = (byte)((nextPath >> 8) & 0xFF);
			byte sb = (byte)(nextPath & 0xFF);
			byte psr, psg, psb;

			for (int x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 24) & 0xFF);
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

						if (da != 0)
						{
							pdr = (byte)((dr * da + 255) >> 8);
							pdg = (byte)((dg * da + 255) >> 8);
							pdb = (byte)((db * da + 255) >> 8);

							byte isa = (byte)(255 - sa);
							byte ida = (byte)(255 - da);

							dr = (byte)((psr * pdr + psr * ida + pdr * isa + 255) >> 8);
							dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
							db = (byte)((psb * pdb + psb * ida + pdb * isa + 255) >> 8);
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
						}
						else
						{
							dr = sr; dg = sg; db = sb; da = sa;
						}
						previousFilter[firstValues + 4 * x] = dr;
						previousFilter[firstValues + 4 * x + 1] = dg;
						previousFilter[firstValues + 4 * x + 2] = db;
						previousFilter[firstValues + 4 * x + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination with no alpha channel, blended from a four-byte source. Because
		/// da is fixed at 255, ida is 0 and the destination needs no premultiplying, so each
		/// channel reduces to (psr·dr + dr·isa + 255) &gt;&gt; 8. No alpha byte is written.
		/// </summary>
		internal override void UnregisterConfig(Byte[] previousFilter, int firstValues, int lockHandle, Byte[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da = 255;
			byte dr, dg, db, pdr, pdg, pdb, sa, sr, sg, sb, psr, psg, psb;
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
						// Destination pixel x starts at offset + 3·x while the source uses 4·x;
						// the two offsets are set independently.
						dr = previousFilter[firstValues + 3 * x];
						dg = previousFilter[firstValues + 3 * x + 1];
						db = previousFilter[firstValues + 3 * x + 2];
						pdr = dr;
						pdg = dg;
						pdb = db;

						byte isa = (byte)(255 - sa);
						byte ida = (byte)(255 - da);

						dr = (byte)((psr * pdr + psr * ida + pdr * isa + 255) >> 8);
						dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
						db = (byte)((psb * pdb + psb * ida + pdb * isa + 255) >> 8);
						previousFilter[firstValues + 3 * x] = dr;
						previousFilter[firstValues + 3 * x + 1] = dg;
						previousFilter[firstValues + 3 * x + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the three-byte blend, with the mask array in childManager and its
		/// offset in variableDisposed.
		/// </summary>
		internal override void UnregisterConfig(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da = 255;
			byte dr, dg, db, pdr, pdg, pdb, sa;
			byte sr = (byte)((nextPath >> 16) & 0xFF);
			byte sg = (byte)((nextPath >> 8) & 0xFF);
			byte sb = (byte)(nextPath & 0xFF);
			byte psr, psg, psb;

			for (int x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 24) & 0xFF);
					if (childManager[variableDisposed + x] < 255) sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);

					if (sa != 0)
					{
						psr = (byte)((sr * sa + 255) >> 8);
						psg = (byte)((sg * sa + 255) >> 8);
						psb = (byte)((sb * sa + 255) >> 8);
						dr = previousFilter[firstValues + 3 * x];
						dg = previousFilter[firstValues + 3 * x + 1];
						db = previousFilter[firstValues + 3 * x + 2];
						pdr = dr;
						pdg = dg;
						pdb = db;

						byte isa = (byte)(255 - sa);
						byte ida = (byte)(255 - da);

						dr = (byte)((psr * pdr + psr * ida + pdr * isa + 255) >> 8);
						dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
						db = (byte)((psb * pdb + psb * ida + pdb * isa + 255) >> 8);
						previousFilter[firstValues + 3 * x] = dr;
						previousFilter[firstValues + 3 * x + 1] = dg;
						previousFilter[firstValues + 3 * x + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Blends a two-byte gray-plus-alpha source onto a destination of one gray byte per pixel,
		/// treated as opaque. Example: sg 0 and sa 255 (opaque black) give psg 0 and isa 0, so
		/// every gray value becomes (0 + 255) &gt;&gt; 8 = 0.
		/// </summary>
		internal override void AttachToolbar(Byte[] previousFilter, int firstValues, int lockHandle, Byte[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da = 255;
			byte dg, pdg, sa, sg, psg;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (variableDisposed[urlPosition + x] != 0)
				{
					sg = nextPath[childManager + 2 * x];
					sa = nextPath[childManager + 2 * x + 1];

					if (variableDisposed[urlPosition + x] < 255) sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);

					if (sa != 0)
					{
						psg = (byte)((sg * sa + 255) >> 8);
						dg = previousFilter[firstValues + x];
						pdg = dg;

						byte isa = (byte)(255 - sa);
						byte ida = (byte)(255 - da);

						dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
						previousFilter[firstValues + x] = dg;
					}
				}
			}
		}

		/// <summary>
		/// Single gray colour: the int carries gray in its low byte and alpha in the next byte, and
		/// the higher bits are not read.
		/// </summary>
		internal override void AttachToolbar(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da = 255;
			byte dg, pdg, sa;
			byte sg = (byte)(nextPath & 0xFF);
			byte psg;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 8) & 0xFF);
					if (childManager[variableDisposed + x] < 255) sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);

					if (sa != 0)
					{
						psg = (byte)((sg * sa + 255) >> 8);
						dg = previousFilter[firstValues + x];
						pdg = dg;

						byte isa = (byte)(255 - sa);
						byte ida = (byte)(255 - da);

						dg = (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8);
						previousFilter[firstValues + x] = dg;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray-plus-alpha destination and source, with gray first. Here pdg is computed
		/// before the alpha test. When da is 0 the gray becomes the source's straight sg, otherwise
		/// the multiply formula applies; in both cases alpha is combined by the union rule.
		/// </summary>
		internal override void IncreaseTreeNode(Byte[] previousFilter, int firstValues, int lockHandle, Byte[] nextPath, int childManager, Byte[] variableDisposed, int urlPosition)
		{
			byte da, dg, pdg, sa, sg, psg;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (variableDisposed[urlPosition + x] != 0)
				{
					sg = nextPath[childManager + 2 * x];
					sa = nextPath[childManager + 2 * x + 1];

					if (variableDisposed[urlPosition + x] < 255) sa = (byte)((sa * variableDisposed[urlPosition + x] + 255) >> 8);

					if (sa != 0)
					{
						psg = (byte)((sg * sa + 255) >> 8);
						dg = previousFilter[firstValues + 2 * x];
						da = previousFilter[firstValues + 2 * x + 1];
						pdg = (byte)((dg * da + 255) >> 8);

						byte isa = (byte)(255 - sa);
						byte ida = (byte)(255 - da);

						dg = da != 0 ? (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8) : sg;
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						previousFilter[firstValues + 2 * x] = dg;
						previousFilter[firstValues + 2 * x + 1] = da;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the gray-plus-alpha blend, with gray in the low byte of nextPath
		/// and alpha in the next byte.
		/// </summary>
		internal override void IncreaseTreeNode(Byte[] previousFilter, int firstValues, int lockHandle, int nextPath, Byte[] childManager, int variableDisposed)
		{
			byte da, dg, pdg, sa;
			byte sg = (byte)(nextPath & 0xFF);
			byte psg;
			int x;

			for (x = 0; x < lockHandle; x++)
			{
				if (childManager[variableDisposed + x] != 0)
				{
					sa = (byte)((nextPath >> 8) & 0xFF);
					if (childManager[variableDisposed + x] < 255) sa = (byte)((sa * childManager[variableDisposed + x] + 255) >> 8);

					if (sa != 0)
					{
						psg = (byte)((sg * sa + 255) >> 8);
						dg = previousFilter[firstValues + 2 * x];
						da = previousFilter[firstValues + 2 * x + 1];
						pdg = (byte)((dg * da + 255) >> 8);

						byte isa = (byte)(255 - sa);
						byte ida = (byte)(255 - da);

						dg = da != 0 ? (byte)((psg * pdg + psg * ida + pdg * isa + 255) >> 8) : sg;
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						previousFilter[firstValues + 2 * x] = dg;
						previousFilter[firstValues + 2 * x + 1] = da;
					}
				}
			}
		}
	}
}
