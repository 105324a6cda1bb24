/*
 * Blends a source into a destination pixel buffer in place, one pixel per loop step. Each pixel is
 * weighted by a byte coverage mask, and each colour channel is mixed with an overlay-style formula
 * whose branch depends on the destination channel. Every method comes in two forms: one steps
 * through a source array alongside the destination, and the other repeats a single packed colour
 * for every pixel. DisconnectGroup handles four-channel destinations, as packed ARGB ints or RGBA
 * bytes, and stores straight colour by dividing by the new alpha. UncheckEmulator and ShowControl
 * handle opaque three-byte and one-byte destinations, and a pixel whose coverage or scaled source
 * alpha is zero keeps its old value.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class GroupSettings : ConditionLayout
	{
		public GroupSettings()
		{
		}

		/// <summary>
		/// Array form for packed ARGB ints. Pixel i takes its source from
		/// previousGenerator[firstHandler + i], its coverage from
		/// syncObjectAvailable[syncObjectToken + i] and its destination from queryPosition[lastFont
		/// + i]. activeSyncObject is the pixel count, so zero or a negative value leaves the buffer
		/// untouched. Each offset plus that count must stay inside its array, or indexing throws.
		/// </summary>
		internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			// The unchecked block keeps the narrowing casts to byte from throwing when the project
			// builds with overflow checking on.
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					// A zero coverage byte skips the pixel, so its destination keeps its old
					// value.
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						// Packed ints hold alpha in the top byte, then red, green and blue, and
						// the destination is read and written in the same layout.
						byte sa = (byte)((previousGenerator[firstHandler + i] >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator[firstHandler + i] >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator[firstHandler + i] >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator[firstHandler + i] & 0xFF));

						// Only alpha is scaled by coverage here; the colours pick up the coverage
						// when they are premultiplied by this scaled alpha below. A full 0xFF mask
						// skips the multiply, so an opaque source keeps its exact alpha.
						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							// (x * y + 255) >> 8 approximates x * y / 255 for the single products
							// in this file, keeping 255 * 255 at 255 and any product with 0 at 0.
							// Example: sa 200 with coverage 128 gives (25600 + 255) >> 8 = 100.
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						// A zero alpha after coverage means no contribution, so the pixel is
						// skipped. Because the new alpha computed below is never smaller than sa,
						// this check also keeps the later division away from zero.
						if (sa != 0)
						{
							// Source colours are premultiplied by the coverage-scaled alpha so
							// they enter the blend on the same footing as the premultiplied
							// destination.
							byte r1 = (byte)((sr * sa + 255) >> 8);
							byte g1 = (byte)((sg * sa + 255) >> 8);
							byte b1 = (byte)((sb * sa + 255) >> 8);

							// The destination int is unpacked in the same ARGB layout as the
							// source.
							byte da = (byte)((queryPosition[lastFont + i] >> 24) & 0xFF);
							byte dr = (byte)((queryPosition[lastFont + i] >> 16) & 0xFF);
							byte dg = (byte)((queryPosition[lastFont + i] >> 8) & 0xFF);
							byte db = (byte)((queryPosition[lastFont + i] & 0xFF));

							// The destination is premultiplied by its own alpha before mixing.
							byte r2 = (byte)((dr * da + 255) >> 8);
							byte g2 = (byte)((dg * da + 255) >> 8);
							byte b2 = (byte)((db * da + 255) >> 8);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);
							// The branch compares the premultiplied destination channel with half
							// its alpha, all terms at a scale of 255². Darker destinations take
							// 2·S·D plus each side's colour over the other's uncovered part;
							// brighter ones take S(1+Da) + D(1+Sa) − 2·S·D − Sa·Da. Example over
							// an opaque destination: dr 255 gives r2 255 and the second branch,
							// which sums to 65280 for any r1 and sa, so white stays 255. dr 0
							// gives r2 0 and the first branch, which sums to 0, so black stays
							// black.
							dr = (byte)((2 * r2 < da ? 2 * r1 * r2 + r1 * invda + r2 * invsa : r1 * (255 + da) + r2 * (255 + sa) - 2 * r2 * r1 - da * sa + 255) >> 8);
							dg = (byte)((2 * g2 < da ? 2 * g1 * g2 + g1 * invda + g2 * invsa : g1 * (255 + da) + g2 * (255 + sa) - 2 * g2 * g1 - da * sa + 255) >> 8);
							db = (byte)((2 * b2 < da ? 2 * b1 * b2 + b1 * invda + b2 * invsa : b1 * (255 + da) + b2 * (255 + sa) - 2 * b2 * b1 - da * sa + 255) >> 8);
							// The new alpha is the union sa + da − sa·da/255, computed after the
							// colours because they need the old da. Example: 128 and 128 give 256
							// − 64 = 192. The subtracted term never exceeds da, so the result is
							// at least sa and cannot be zero here.
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							// Divides the premultiplied result by the new alpha to store straight
							// colour, adding da / 2 to round to nearest; Math.Min caps any
							// overshoot at 255. Example: dr 96 with da 192 gives (24480 + 96) /
							// 192 = 128.
							dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
							dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
							db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);

							// Repacks in ARGB order; an alpha of 128 or more lands in the sign bit
							// of the int.
							queryPosition[lastFont + i] = ((da << 24) | (dr << 16) | (dg << 8) | db);
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form. previousGenerator is one packed ARGB colour used for every pixel,
		/// firstHandler is now the coverage array and syncObjectAvailable the offset into it; the
		/// blend steps match the array form above.
		/// </summary>
		internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						// The colour is unpacked again on every pixel because the coverage step
						// overwrites sa.
						byte sa = (byte)((previousGenerator >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator & 0xFF));

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte r1 = (byte)((sr * sa + 255) >> 8);
							byte g1 = (byte)((sg * sa + 255) >> 8);
							byte b1 = (byte)((sb * sa + 255) >> 8);

							byte da = (byte)((queryPosition[lastFont + i] >> 24) & 0xFF);
							byte dr = (byte)((queryPosition[lastFont + i] >> 16) & 0xFF);
							byte dg = (byte)((queryPosition[lastFont + i] >> 8) & 0xFF);
							byte db = (byte)((queryPosition[lastFont + i] & 0xFF));

							byte r2 = (byte)((dr * da + 255) >> 8);
							byte g2 = (byte)((dg * da + 255) >> 8);
							byte b2 = (byte)((db * da + 255) >> 8);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);
							dr = (byte)((2 * r2 < da ? 2 * r1 * r2 + r1 * invda + r2 * invsa : r1 * (255 + da) + r2 * (255 + sa) - 2 * r2 * r1 - da * sa + 255) >> 8);
							dg = (byte)((2 * g2 < da ? 2 * g1 * g2 + g1 * invda + g2 * invsa : g1 * (255 + da) + g2 * (255 + sa) - 2 * g2 * g1 - da * sa + 255) >> 8);
							db = (byte)((2 * b2 < da ? 2 * b1 * b2 + b1 * invda + b2 * invsa : b1 * (255 + da) + b2 * (255 + sa) - 2 * b2 * b1 - da * sa + 255) >> 8);
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
							dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
							db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);

							queryPosition[lastFont + i] = ((da << 24) | (dr << 16) | (dg << 8) | db);
						}
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte form. Each pixel spans four bytes, so i &lt;&lt; 2 turns the pixel index into
		/// a byte offset added to lastFont and firstHandler, while the coverage array still holds
		/// one byte per pixel at syncObjectToken + i.
		/// </summary>
		internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						// Bytes run red, green, blue, alpha, so alpha sits at offset 3, where the
						// packed int keeps it in the top byte.
						byte sr = previousGenerator[firstHandler + (i << 2)];
						byte sg = previousGenerator[firstHandler + (i << 2) + 1];
						byte sb = previousGenerator[firstHandler + (i << 2) + 2];
						byte sa = previousGenerator[firstHandler + (i << 2) + 3];

						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte r1 = (byte)((sr * sa + 255) >> 8);
							byte g1 = (byte)((sg * sa + 255) >> 8);
							byte b1 = (byte)((sb * sa + 255) >> 8);

							// Destination bytes follow the same RGBA order as the source.
							byte dr = (byte)(queryPosition[lastFont + (i << 2)]);
							byte dg = (byte)(queryPosition[lastFont + (i << 2) + 1]);
							byte db = (byte)(queryPosition[lastFont + (i << 2) + 2]);
							byte da = (byte)(queryPosition[lastFont + (i << 2) + 3]);

							byte r2 = (byte)((dr * da + 255) >> 8);
							byte g2 = (byte)((dg * da + 255) >> 8);
							byte b2 = (byte)((db * da + 255) >> 8);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);
							dr = (byte)((2 * r2 < da ? 2 * r1 * r2 + r1 * invda + r2 * invsa : r1 * (255 + da) + r2 * (255 + sa) - 2 * r2 * r1 - da * sa + 255) >> 8);
							dg = (byte)((2 * g2 < da ? 2 * g1 * g2 + g1 * invda + g2 * invsa : g1 * (255 + da) + g2 * (255 + sa) - 2 * g2 * g1 - da * sa + 255) >> 8);
							db = (byte)((2 * b2 < da ? 2 * b1 * b2 + b1 * invda + b2 * invsa : b1 * (255 + da) + b2 * (255 + sa) - 2 * b2 * b1 - da * sa + 255) >> 8);
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
							dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
							db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);

							// Written back in the same RGBA order as read, as straight colour like
							// the packed form.
							queryPosition[lastFont + (i << 2)] = dr;
							queryPosition[lastFont + (i << 2) + 1] = dg;
							queryPosition[lastFont + (i << 2) + 2] = db;
							queryPosition[lastFont + (i << 2) + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB colour over RGBA bytes: the colour is unpacked in int order but the
		/// result is stored in byte order. firstHandler is the coverage array and
		/// syncObjectAvailable its offset.
		/// </summary>
		internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						byte sa = (byte)((previousGenerator >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator & 0xFF));

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte r1 = (byte)((sr * sa + 255) >> 8);
							byte g1 = (byte)((sg * sa + 255) >> 8);
							byte b1 = (byte)((sb * sa + 255) >> 8);

							byte dr = (byte)(queryPosition[lastFont + (i << 2)]);
							byte dg = (byte)(queryPosition[lastFont + (i << 2) + 1]);
							byte db = (byte)(queryPosition[lastFont + (i << 2) + 2]);
							byte da = (byte)(queryPosition[lastFont + (i << 2) + 3]);

							byte r2 = (byte)((dr * da + 255) >> 8);
							byte g2 = (byte)((dg * da + 255) >> 8);
							byte b2 = (byte)((db * da + 255) >> 8);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);
							dr = (byte)((2 * r2 < da ? 2 * r1 * r2 + r1 * invda + r2 * invsa : r1 * (255 + da) + r2 * (255 + sa) - 2 * r2 * r1 - da * sa + 255) >> 8);
							dg = (byte)((2 * g2 < da ? 2 * g1 * g2 + g1 * invda + g2 * invsa : g1 * (255 + da) + g2 * (255 + sa) - 2 * g2 * g1 - da * sa + 255) >> 8);
							db = (byte)((2 * b2 < da ? 2 * b1 * b2 + b1 * invda + b2 * invsa : b1 * (255 + da) + b2 * (255 + sa) - 2 * b2 * b1 - da * sa + 255) >> 8);
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
							dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
							db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);

							queryPosition[lastFont + (i << 2)] = dr;
							queryPosition[lastFont + (i << 2) + 1] = dg;
							queryPosition[lastFont + (i << 2) + 2] = db;
							queryPosition[lastFont + (i << 2) + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is three-byte RGB with no alpha and is treated as opaque. The source is
		/// four-byte RGBA, premultiplied by its alpha before coverage is applied.
		/// </summary>
		internal override void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				// da is fixed at 255, so invda is 0 and the source-over-uncovered-destination term
				// drops out. No alpha is read, written or divided out, and the stored colour is
				// the blend against an opaque backdrop.
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						byte sr = previousGenerator[firstHandler + (i << 2)];
						byte sg = previousGenerator[firstHandler + (i << 2) + 1];
						byte sb = previousGenerator[firstHandler + (i << 2) + 2];
						byte sa = previousGenerator[firstHandler + (i << 2) + 3];
						// Here the colours, not just alpha, are premultiplied before coverage.
						// Coverage then scales all four channels together, so each colour stays at
						// or below alpha.
						sr = (byte)(((sr * sa) + 255) >> 8);
						sg = (byte)(((sg * sa) + 255) >> 8);
						sb = (byte)(((sb * sa) + 255) >> 8);

						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sr = (byte)(((sr * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sg = (byte)(((sg * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sb = (byte)(((sb * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							// Three bytes per pixel, so the offset is 3 * i, and the destination
							// has no alpha byte.
							byte dr = (byte)(queryPosition[lastFont + (3 * i)]);
							byte dg = (byte)(queryPosition[lastFont + (3 * i) + 1]);
							byte db = (byte)(queryPosition[lastFont + (3 * i) + 2]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							// The branch tests the raw destination channel, which equals the
							// premultiplied one since da is 255. The second branch is written as
							// Sa·Da − 2(Da − D)(Sa − S) plus the uncovered parts, which is
							// algebraically the same bright-side term as in DisconnectGroup.
							// Example: dr 200 under opaque white (sr 255, sa 255) gives 65025 − 0
							// + 0 + 0 + 255 = 65280, and >> 8 yields 255.
							dr = (byte)(((2 * dr) < da ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * dg) < da ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * db) < da ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							queryPosition[lastFont + (3 * i)] = dr;
							queryPosition[lastFont + (3 * i) + 1] = dg;
							queryPosition[lastFont + (3 * i) + 2] = db;
						}
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB colour over three-byte RGB, with firstHandler as the coverage array
		/// and syncObjectAvailable as the offset into it; the steps match the array form.
		/// </summary>
		internal override void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						byte sa = (byte)((previousGenerator >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator & 0xFF));
						// Premultiplying happens inside the loop because the coverage step below
						// rewrites these values per pixel.
						sr = (byte)(((sr * sa) + 255) >> 8);
						sg = (byte)(((sg * sa) + 255) >> 8);
						sb = (byte)(((sb * sa) + 255) >> 8);

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sr = (byte)(((sr * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sg = (byte)(((sg * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sb = (byte)(((sb * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + (3 * i)]);
							byte dg = (byte)(queryPosition[lastFont + (3 * i) + 1]);
							byte db = (byte)(queryPosition[lastFont + (3 * i) + 2]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * dr) < da ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * dg) < da ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * db) < da ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							queryPosition[lastFont + (3 * i)] = dr;
							queryPosition[lastFont + (3 * i) + 1] = dg;
							queryPosition[lastFont + (3 * i) + 2] = db;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-channel form. The source has two bytes per pixel, grey then alpha, hence i &lt;&lt;
		/// 1, and the destination has one byte per pixel, treated as opaque like UncheckEmulator.
		/// </summary>
		internal override void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						byte sr = previousGenerator[firstHandler + (i << 1)];
						byte sa = previousGenerator[firstHandler + (i << 1) + 1];
						// Grey is premultiplied by its alpha before coverage scales grey and alpha
						// together.
						sr = (byte)(((sr * sa) + 255) >> 8);

						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sr = (byte)(((sr * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + i]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							// Same single-channel formula as UncheckEmulator. Example: opaque
							// white over dr 100 takes the first branch, 2 · 255 · 100 = 51000, and
							// >> 8 gives 199, roughly doubling the dark destination.
							dr = (byte)(((2 * dr) < da ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);

							queryPosition[lastFont + i] = dr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Packed form: grey comes from the low byte and alpha from bits 8 to 15, and higher bits
		/// are ignored. firstHandler is the coverage array and syncObjectAvailable its offset.
		/// </summary>
		internal override void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						byte sa = (byte)((previousGenerator >> 8) & 0xFF);
						byte sr = (byte)((previousGenerator & 0xFF));
						sr = (byte)(((sr * sa) + 255) >> 8);

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sr = (byte)(((sr * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + i]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * dr) < da ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);

							queryPosition[lastFont + i] = dr;
						}
					}
				}
			}
		}
	}
}
