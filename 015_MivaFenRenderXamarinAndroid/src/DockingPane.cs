/*
 * Blends source pixels into a destination buffer in place with a two-branch per-channel formula in
 * 0–255 integer arithmetic, over the same destination layouts and source forms as DiskEventArgs.
 * The source alpha Sa is first scaled by a mask byte. With S and D as channel values and Da as
 * destination alpha, S·(255−Da) + D·(255−Sa) is used when S·Da + D·Sa ≤ Sa·Da. Otherwise Sa·(S·Da
 * + D·Sa − Sa·Da)/S plus 255 is added to that sum, and the total is shifted right by 8. Alpha
 * becomes Sa + Da − Sa·Da/255 where kept; one- and three-byte destinations use a fixed Da of 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds no fields; every override works only on the arrays and offsets it is given.
	/// </summary>
	internal class DockingPane : ActivityService
	{
		public DockingPane()
		{
		}

		/// <summary>
		/// Packed ARGB ints in both buffers, one per pixel; the mask byte at nodePosition + j
		/// scales the source alpha of pixel j.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss, ss_r, ss_g, ss_b, dd, dd_r, dd_g, dd_b;

			int da, d_p, dr_s, dg_s, db_s, sr_d, sg_d, sb_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss = (byte)((pathToken[messagePosition + j] >> 24) & 0xFF);
				ss_r = (byte)((pathToken[messagePosition + j] >> 16) & 0xFF);
				ss_g = (byte)((pathToken[messagePosition + j] >> 8) & 0xFF);
				ss_b = (byte)(pathToken[messagePosition + j] & 0xFF);
				// Skipping the scale at full coverage changes nothing, since (a·255 + 255) >> 8
				// equals a for every byte a; a = 200 with coverage 128 gives (25600 + 255) >> 8 =
				// 100.
				if (variableCollection[nodePosition + j] < 255)
				{
					ss = (byte)((ss * variableCollection[nodePosition + j] + 0xFF) >> 8);
				}

				if (ss == 0)
					continue;

				dd = (byte)((timerPosition[parentContainer + j] >> 24) & 0xFF);
				dd_r = (byte)((timerPosition[parentContainer + j] >> 16) & 0xFF);
				dd_g = (byte)((timerPosition[parentContainer + j] >> 8) & 0xFF);
				dd_b = (byte)(timerPosition[parentContainer + j] & 0xFF);

				// da and d_p are the complements 255 − Da and 255 − Sa. Every product below is on
				// the same 0–65025 scale, so the branch test compares like with like.
				da = 255 - dd;
				d_p = 255 - ss;
				dr_s = dd_r * ss;
				dg_s = dd_g * ss;
				db_s = dd_b * ss;
				sr_d = ss_r * dd;
				sg_d = ss_g * dd;
				sb_d = ss_b * dd;
				sp = ss * dd;
				// Both opaque: source 200 over destination 100 gives 51000 + 25500 = 76500 >
				// 65025, so 255·11475/200 = 14630, plus 255, shifted by 8 gives 58. Source 200
				// over 40 totals 61200 ≤ 65025 and gives 0. The ss_b == 0 test keeps the division
				// from running with a zero divisor, and Min caps the second branch at 0xFFFF
				// before the shift.
				dd_b = (byte)(((ss_b == 0 || sb_d + db_s <= sp) ? ss_b * da + dd_b * d_p : System.Math.Min(ss * (sb_d + db_s - sp) / ss_b + ss_b * da + dd_b * d_p + 0xFF, 0xffff)) >> 8);
				dd_g = (byte)(((ss_g == 0 || sg_d + dg_s <= sp) ? ss_g * da + dd_g * d_p : System.Math.Min(ss * (sg_d + dg_s - sp) / ss_g + ss_g * da + dd_g * d_p + 0xFF, 0xffff)) >> 8);
				dd_r = (byte)(((ss_r == 0 || sr_d + dr_s <= sp) ? ss_r * da + dd_r * d_p : System.Math.Min(ss * (sr_d + dr_s - sp) / ss_r + ss_r * da + dd_r * d_p + 0xFF, 0xffff)) >> 8);
				// Alpha union with the same rounding: 128 over 128 gives 256 − ((16384 + 255) >>
				// 8) = 256 − 64 = 192.
				dd = (byte)(ss + dd - ((ss * dd + 0xFF) >> 8));
				timerPosition[parentContainer + j] = (dd << 24) + (dd_r << 16) + (dd_g << 8) + dd_b;
			}
		}

		/// <summary>
		/// One ARGB colour for every pixel, with the mask in messagePosition starting at
		/// variableCollection; the colour channels are unpacked once before the loop.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss;
			byte dd, dd_r, dd_g, dd_b;
			byte ss_r = (byte)((pathToken >> 16) & 0xFF);
			byte ss_g = (byte)((pathToken >> 8) & 0xFF);
			byte ss_b = (byte)(pathToken & 0xFF);

			int da, d_p, dr_s, dg_s, db_s, sr_d, sg_d, sb_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0)
					continue;

				// The colour's alpha is read again for each pixel because the scaling below
				// overwrites ss.
				ss = (byte)((pathToken >> 24) & 0xFF);
				if (messagePosition[variableCollection + j] < 255)
				{
					ss = (byte)((ss * messagePosition[variableCollection + j] + 0xFF) >> 8);
				}

				if (ss == 0)
					continue;

				dd = (byte)((timerPosition[parentContainer + j] >> 24) & 0xFF);
				dd_r = (byte)((timerPosition[parentContainer + j] >> 16) & 0xFF);
				dd_g = (byte)((timerPosition[parentContainer + j] >> 8) & 0xFF);
				dd_b = (byte)(timerPosition[parentContainer + j] & 0xFF);

				da = 255 - dd;
				d_p = 255 - ss;
				dr_s = dd_r * ss;
				dg_s = dd_g * ss;
				db_s = dd_b * ss;
				sr_d = ss_r * dd;
				sg_d = ss_g * dd;
				sb_d = ss_b * dd;
				sp = ss * dd;
				dd_b = (byte)(((ss_b == 0 || sb_d + db_s <= sp) ? ss_b * da + dd_b * d_p : System.Math.Min(ss * (sb_d + db_s - sp) / ss_b + ss_b * da + dd_b * d_p + 0xFF, 0xffff)) >> 8);
				dd_g = (byte)(((ss_g == 0 || sg_d + dg_s <= sp) ? ss_g * da + dd_g * d_p : System.Math.Min(ss * (sg_d + dg_s - sp) / ss_g + ss_g * da + dd_g * d_p + 0xFF, 0xffff)) >> 8);
				dd_r = (byte)(((ss_r == 0 || sr_d + dr_s <= sp) ? ss_r * da + dd_r * d_p : System.Math.Min(ss * (sr_d + dr_s - sp) / ss_r + ss_r * da + dd_r * d_p + 0xFF, 0xffff)) >> 8);
				// The new alpha is written only after all three channels have used the old one
				// through da, sp and the products.
				dd = (byte)(ss + dd - ((ss * dd + 0xFF) >> 8));
				timerPosition[parentContainer + j] = (dd << 24) + (dd_r << 16) + (dd_g << 8) + dd_b;
			}
		}

		/// <summary>
		/// Four bytes per pixel, R, G, B, A at offset + 4·j, in both buffers; alpha comes from byte
		/// 3 and the formula is the same as for packed ints.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss, ss_r, ss_g, ss_b, dd, dd_r, dd_g, dd_b;

			int da, d_p, dr_s, dg_s, db_s, sr_d, sg_d, sb_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss_r = pathToken[messagePosition + 4 * j];
				ss_g = pathToken[messagePosition + 4 * j + 1];
				ss_b = pathToken[messagePosition + 4 * j + 2];
				ss = pathToken[messagePosition + 4 * j + 3];
				if (variableCollection[nodePosition + j] < 255)
				{
					ss = (byte)((ss * variableCollection[nodePosition + j] + 0xFF) >> 8);
				}

				if (ss == 0)
					continue;

				dd = timerPosition[parentContainer + 4 * j + 3];
				dd_r = timerPosition[parentContainer + 4 * j];
				dd_g = timerPosition[parentContainer + 4 * j + 1];
				dd_b = timerPosition[parentContainer + 4 * j + 2];

				da = 255 - dd;
				d_p = 255 - ss;
				dr_s = dd_r * ss;
				dg_s = dd_g * ss;
				db_s = dd_b * ss;
				sr_d = ss_r * dd;
				sg_d = ss_g * dd;
				sb_d = ss_b * dd;
				sp = ss * dd;
				dd_b = (byte)(((ss_b == 0 || sb_d + db_s <= sp) ? ss_b * da + dd_b * d_p : System.Math.Min(ss * (sb_d + db_s - sp) / ss_b + ss_b * da + dd_b * d_p + 0xFF, 0xffff)) >> 8);
				dd_g = (byte)(((ss_g == 0 || sg_d + dg_s <= sp) ? ss_g * da + dd_g * d_p : System.Math.Min(ss * (sg_d + dg_s - sp) / ss_g + ss_g * da + dd_g * d_p + 0xFF, 0xffff)) >> 8);
				dd_r = (byte)(((ss_r == 0 || sr_d + dr_s <= sp) ? ss_r * da + dd_r * d_p : System.Math.Min(ss * (sr_d + dr_s - sp) / ss_r + ss_r * da + dd_r * d_p + 0xFF, 0xffff)) >> 8);
				dd = (byte)(ss + dd - ((ss * dd + 0xFF) >> 8));
				timerPosition[parentContainer + 4 * j] = dd_r;
				timerPosition[parentContainer + 4 * j + 1] = dd_g;
				timerPosition[parentContainer + 4 * j + 2] = dd_b;
				timerPosition[parentContainer + 4 * j + 3] = dd;
			}
		}

		/// <summary>
		/// Four-byte destination with one ARGB colour: bits 16–23 go to byte 0, bits 8–15 to byte 1
		/// and bits 0–7 to byte 2, the order in which the source-array overload reads.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss;
			byte dd, dd_r, dd_g, dd_b;
			byte ss_r = (byte)((pathToken >> 16) & 0xFF);
			byte ss_g = (byte)((pathToken >> 8) & 0xFF);
			byte ss_b = (byte)(pathToken & 0xFF);

			int da, d_p, dr_s, dg_s, db_s, sr_d, sg_d, sb_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0)
					continue;

				ss = (byte)((pathToken >> 24) & 0xFF);
				if (messagePosition[variableCollection + j] < 255)
				{
					ss = (byte)((ss * messagePosition[variableCollection + j] + 0xFF) >> 8);
				}

				if (ss == 0)
					continue;

				// Destination alpha is byte 3 of the pixel, read before the colour bytes.
				dd = timerPosition[parentContainer + 4 * j + 3];
				dd_r = timerPosition[parentContainer + 4 * j];
				dd_g = timerPosition[parentContainer + 4 * j + 1];
				dd_b = timerPosition[parentContainer + 4 * j + 2];

				da = 255 - dd;
				d_p = 255 - ss;
				dr_s = dd_r * ss;
				dg_s = dd_g * ss;
				db_s = dd_b * ss;
				sr_d = ss_r * dd;
				sg_d = ss_g * dd;
				sb_d = ss_b * dd;
				sp = ss * dd;
				dd_b = (byte)(((ss_b == 0 || sb_d + db_s <= sp) ? ss_b * da + dd_b * d_p : System.Math.Min(ss * (sb_d + db_s - sp) / ss_b + ss_b * da + dd_b * d_p + 0xFF, 0xffff)) >> 8);
				dd_g = (byte)(((ss_g == 0 || sg_d + dg_s <= sp) ? ss_g * da + dd_g * d_p : System.Math.Min(ss * (sg_d + dg_s - sp) / ss_g + ss_g * da + dd_g * d_p + 0xFF, 0xffff)) >> 8);
				dd_r = (byte)(((ss_r == 0 || sr_d + dr_s <= sp) ? ss_r * da + dd_r * d_p : System.Math.Min(ss * (sr_d + dr_s - sp) / ss_r + ss_r * da + dd_r * d_p + 0xFF, 0xffff)) >> 8);
				dd = (byte)(ss + dd - ((ss * dd + 0xFF) >> 8));
				timerPosition[parentContainer + 4 * j] = dd_r;
				timerPosition[parentContainer + 4 * j + 1] = dd_g;
				timerPosition[parentContainer + 4 * j + 2] = dd_b;
				timerPosition[parentContainer + 4 * j + 3] = dd;
			}
		}

		/// <summary>
		/// Three-byte destination with no alpha: ss_a is fixed at 255 and used as the destination
		/// alpha, so da is 0, and S·255 + D·Sa against Sa·255 alone decides the branch.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss_a = 0xFF;
			byte ss_r, ss_g, ss_b, ss, dd_r, dd_g, dd_b;

			int da, d_p, dr_s, dg_s, db_s, sr_d, sg_d, sb_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss_r = pathToken[messagePosition + 4 * j];
				ss_g = pathToken[messagePosition + 4 * j + 1];
				ss_b = pathToken[messagePosition + 4 * j + 2];
				ss = pathToken[messagePosition + 4 * j + 3];
				if (variableCollection[nodePosition + j] < 255)
				{
					ss = (byte)((ss * variableCollection[nodePosition + j] + 0xFF) >> 8);
				}
				// The alpha test comes after scaling, so a low coverage can round a small alpha
				// down to 0 and skip the pixel; alpha 1 with coverage 100 gives (100 + 255) >> 8 =
				// 1, not 0.
				if (ss == 0)
					continue;

				dd_r = timerPosition[parentContainer + 3 * j];
				dd_g = timerPosition[parentContainer + 3 * j + 1];
				dd_b = timerPosition[parentContainer + 3 * j + 2];

				da = 255 - ss_a;
				d_p = 255 - ss;
				dr_s = dd_r * ss;
				dg_s = dd_g * ss;
				db_s = dd_b * ss;
				sr_d = ss_r * ss_a;
				sg_d = ss_g * ss_a;
				sb_d = ss_b * ss_a;
				sp = ss * ss_a;
				// No zero test is needed for the divisor: with ss_a at 255, a zero source channel
				// turns the test into D·Sa ≤ Sa·255, which holds for every byte D, so the division
				// branch never runs with S = 0.
				dd_b = (byte)(((sb_d + db_s <= sp) ? ss_b * da + dd_b * d_p : ss * (sb_d + db_s - sp) / ss_b + ss_b * da + dd_b * d_p + 0xFF) >> 8);
				dd_g = (byte)(((sg_d + dg_s <= sp) ? ss_g * da + dd_g * d_p : ss * (sg_d + dg_s - sp) / ss_g + ss_g * da + dd_g * d_p + 0xFF) >> 8);
				dd_r = (byte)(((sr_d + dr_s <= sp) ? ss_r * da + dd_r * d_p : ss * (sr_d + dr_s - sp) / ss_r + ss_r * da + dd_r * d_p + 0xFF) >> 8);
				timerPosition[parentContainer + 3 * j] = dd_r;
				timerPosition[parentContainer + 3 * j + 1] = dd_g;
				timerPosition[parentContainer + 3 * j + 2] = dd_b;
			}
		}

		/// <summary>
		/// One ARGB colour onto three-byte pixels. Here the coverage byte scales the three colour
		/// bytes as well as the alpha, so partial coverage lowers the colour values before
		/// blending.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss_a = 0xFF;
			byte ss, ss_r, ss_g, ss_b, dd_r, dd_g, dd_b;

			int da, d_p, dr_s, dg_s, db_s, sr_d, sg_d, sb_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0)
					continue;

				ss = (byte)((pathToken >> 24) & 0xFF);
				ss_r = (byte)((pathToken >> 16) & 0xFF);
				ss_g = (byte)((pathToken >> 8) & 0xFF);
				ss_b = (byte)(pathToken & 0xFF);
				if (messagePosition[variableCollection + j] < 255)
				{
					ss_r = (byte)((ss_r * messagePosition[variableCollection + j] + 0xFF) >> 8);
					ss_g = (byte)((ss_g * messagePosition[variableCollection + j] + 0xFF) >> 8);
					ss_b = (byte)((ss_b * messagePosition[variableCollection + j] + 0xFF) >> 8);
					ss = (byte)((ss * messagePosition[variableCollection + j] + 0xFF) >> 8);
				}
				if (ss == 0)
					continue;

				dd_r = timerPosition[parentContainer + 3 * j];
				dd_g = timerPosition[parentContainer + 3 * j + 1];
				dd_b = timerPosition[parentContainer + 3 * j + 2];

				// da is always 0 here, which removes the S·(255 − Da) term from both branches.
				da = 255 - ss_a;
				d_p = 255 - ss;
				dr_s = dd_r * ss;
				dg_s = dd_g * ss;
				db_s = dd_b * ss;
				sr_d = ss_r * ss_a;
				sg_d = ss_g * ss_a;
				sb_d = ss_b * ss_a;
				sp = ss * ss_a;
				dd_b = (byte)(((sb_d + db_s <= sp) ? ss_b * da + dd_b * d_p : ss * (sb_d + db_s - sp) / ss_b + ss_b * da + dd_b * d_p + 0xFF) >> 8);
				dd_g = (byte)(((sg_d + dg_s <= sp) ? ss_g * da + dd_g * d_p : ss * (sg_d + dg_s - sp) / ss_g + ss_g * da + dd_g * d_p + 0xFF) >> 8);
				dd_r = (byte)(((sr_d + dr_s <= sp) ? ss_r * da + dd_r * d_p : ss * (sr_d + dr_s - sp) / ss_r + ss_r * da + dd_r * d_p + 0xFF) >> 8);
				timerPosition[parentContainer + 3 * j] = dd_r;
				timerPosition[parentContainer + 3 * j + 1] = dd_g;
				timerPosition[parentContainer + 3 * j + 2] = dd_b;
			}
		}

		/// <summary>
		/// One byte per destination pixel against a two-byte source, value then alpha. ss_a at 255
		/// is used as the destination alpha, so only the scaled source alpha and the destination
		/// byte enter the formula.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss_a = 0xFF;
			byte ss, ss_r, dd;
			int da, d_p, dd_s, ss_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss_r = pathToken[messagePosition + 2 * j];
				ss = pathToken[messagePosition + 2 * j + 1];
				if (variableCollection[nodePosition + j] < 255)
				{
					ss = (byte)((ss * variableCollection[nodePosition + j] + 0xFF) >> 8);
				}

				if (ss == 0)
					continue;

				dd = timerPosition[parentContainer + j];

				da = 255 - ss_a;
				d_p = 255 - ss;
				dd_s = dd * ss;
				ss_d = ss_r * ss_a;
				sp = ss * ss_a;

				// When ss_r is 0, ss_d is 0 and dd·ss ≤ ss·255 always holds, so the division by
				// ss_r is never reached.
				dd = (byte)(((ss_d + dd_s <= sp) ? ss_r * da + dd * d_p : ss * (ss_d + dd_s - sp) / ss_r + ss_r * da + dd * d_p + 0xFF) >> 8);
				timerPosition[parentContainer + j] = dd;
			}
		}

		/// <summary>
		/// The colour int holds alpha in bits 8–15 (ss) and the value in bits 0–7 (ss_r).
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss_a = 0xFF;
			byte dd, sa;
			byte ss = (byte)((pathToken >> 8) & 0xFF);
			byte ss_r = (byte)(pathToken & 0xFF);
			int da, d_p, dd_s, ss_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0)
					continue;

				// sa takes the per-pixel scaled alpha, so ss keeps the colour's own alpha for the
				// next pixel.
				sa = ss;
				if (messagePosition[variableCollection + j] < 255)
				{
					sa = (byte)((sa * messagePosition[variableCollection + j] + 0xFF) >> 8);
				}

				if (sa == 0)
					continue;

				dd = timerPosition[parentContainer + j];

				da = 255 - ss_a;
				d_p = 255 - sa;
				dd_s = dd * sa;
				ss_d = ss_r * ss_a;
				sp = sa * ss_a;

				// The same zero-divisor reasoning holds: a zero ss_r makes ss_d zero, and dd·sa
				// never exceeds sa·255.
				dd = (byte)(((ss_d + dd_s <= sp) ? ss_r * da + dd * d_p : sa * (ss_d + dd_s - sp) / ss_r + ss_r * da + dd * d_p + 0xFF) >> 8);
				timerPosition[parentContainer + j] = dd;
			}
		}

		/// <summary>
		/// Two bytes per pixel, value then alpha, in both buffers. The real destination alpha now
		/// enters the formula.
		/// </summary>
		internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss, ss_a, dd, dd_a;

			int da, d_p, dd_s, ss_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss = pathToken[messagePosition + 2 * j];
				ss_a = pathToken[messagePosition + 2 * j + 1];
				if (variableCollection[nodePosition + j] < 255)
				{
					ss_a = (byte)((ss_a * variableCollection[nodePosition + j] + 0xFF) >> 8);
				}
				if (ss_a == 0)
					continue;

				dd = timerPosition[parentContainer + 2 * j];
				dd_a = timerPosition[parentContainer + 2 * j + 1];

				// Here a zero source value no longer forces the first branch, since dd·ss_a can
				// exceed ss_a·dd_a when dd > dd_a, so the ss == 0 test and Min return below.
				da = 255 - dd_a;
				d_p = 255 - ss_a;
				dd_s = dd * ss_a;
				ss_d = ss * dd_a;
				sp = ss_a * dd_a;

				dd = (byte)(((ss == 0 || ss_d + dd_s <= sp) ? ss * da + dd * d_p : System.Math.Min(ss_a * (ss_d + dd_s - sp) / ss + ss * da + dd * d_p + 0xFF, 0xffff)) >> 8);
				// Union as in the packed overloads; 255 over any alpha a gives 255 + a − a = 255,
				// since (255a + 255) >> 8 equals a.
				dd_a = (byte)(ss_a + dd_a - ((ss_a * dd_a + 0xFF) >> 8));
				timerPosition[parentContainer + 2 * j] = dd;
				timerPosition[parentContainer + 2 * j + 1] = dd_a;
			}
		}

		/// <summary>
		/// The colour int holds alpha in bits 8–15 (ss_a) and the value in bits 0–7 (ss), the
		/// reverse of the names in GenerateWindow's colour overload; sa takes the per-pixel scaled
		/// alpha.
		/// </summary>
		internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte dd, dd_a, sa;
			byte ss_a = (byte)((pathToken >> 8) & 0xFF);
			byte ss = (byte)(pathToken & 0xFF);
			int da, d_p, dd_s, ss_d, sp;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0)
					continue;

				sa = ss_a;
				if (messagePosition[variableCollection + j] < 255)
				{
					sa = (byte)((sa * messagePosition[variableCollection + j] + 0xFF) >> 8);
				}
				if (sa == 0)
					continue;

				dd = timerPosition[parentContainer + 2 * j];
				dd_a = timerPosition[parentContainer + 2 * j + 1];

				da = 255 - dd_a;
				d_p = 255 - sa;
				dd_s = dd * sa;
				ss_d = ss * dd_a;
				sp = sa * dd_a;

				// The ss == 0 test keeps the division off a zero divisor; Min caps the second
				// branch at 0xFFFF so the shifted result fits a byte.
				dd = (byte)(((ss == 0 || ss_d + dd_s <= sp) ? ss * da + dd * d_p : System.Math.Min(sa * (ss_d + dd_s - sp) / ss + ss * da + dd * d_p + 0xFF, 0xffff)) >> 8);
				dd_a = (byte)(sa + dd_a - ((sa * dd_a + 0xFF) >> 8));
				timerPosition[parentContainer + 2 * j] = dd;
				timerPosition[parentContainer + 2 * j + 1] = dd_a;
			}
		}
	}
}
