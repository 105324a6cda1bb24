/*
 * Composites spans with an integer blend. Before the final >>8, each channel result is a 16-bit
 * value chosen from two formulas by comparing srcChannel·dstAlpha + dstChannel·srcAlpha with
 * srcAlpha·dstAlpha. Every override scales the source alpha by coverage only when coverage is
 * below 255, and skips pixels whose coverage or scaled alpha is zero. Where the destination stores
 * alpha, it becomes s + a − s·a/255. The 3-byte and 1-byte destinations are treated as opaque
 * through a constant alpha of 255, and the 4-byte and packed-int layouts carry alpha alongside
 * three channels.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ServerInvoker : ProcessScope
	{
		public ServerInvoker()
		{
		}

		/// <summary>
		/// Packed ints on both sides: bits 24–31 are alpha, and bits 16, 8 and 0 are channels,
		/// which are written back to the same positions.
		/// </summary>
		internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte a, b, c, d, sa, sb, sc, sd, opacityMask;

				opacityMask = (byte)((windowPosition[managerPosition + i] >> 24) & 0xff);
				sa = (byte)((windowPosition[managerPosition + i] >> 16) & 0xff);
				sb = (byte)((windowPosition[managerPosition + i] >> 8) & 0xff);
				sc = (byte)((windowPosition[managerPosition + i]) & 0xff);

				// Full coverage leaves the alpha as read; otherwise it is scaled with rounding,
				// e.g. alpha 200 with coverage 128 gives (25600 + 255) >> 8 = 100.
				if (nextCaption[containerToken + i] < 255)
					opacityMask = (byte)((int)opacityMask * nextCaption[containerToken + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;

				a = (byte)((wrapperMap[rootLog + i] >> 24) & 0xff);
				b = (byte)((wrapperMap[rootLog + i] >> 16) & 0xff);
				c = (byte)((wrapperMap[rootLog + i] >> 8) & 0xff);
				d = (byte)((wrapperMap[rootLog + i]) & 0xff);

				// ap and ao are the complements of destination and source alpha. o, h and g are
				// destination channels times source alpha, u, k and i15 are source channels times
				// destination alpha, and r is the product of the two alphas, all on a 0..65025
				// scale.
				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = c * opacityMask;
				var g = d * opacityMask;

				var u = sa * a;
				var k = sb * a;
				var i15 = sc * a;

				// With a transparent destination (a = 0) and a destination channel of 0, u, o and
				// r are all 0, so the first branch gives sa·255; sa = 200 yields 51000, and 51000
				// >> 8 = 199.
				var r = opacityMask * a;

				// The first branch is taken when the source-times-target-alpha plus
				// target-times-opacity does not exceed opacity times target alpha. The second
				// branch divides by the source channel. That divisor is only reached when it is
				// nonzero and the left sum exceeds r, and the branch is capped at 0xFFFF.
				var u3 = (ushort)(sa == 0 || u + o <= r ? sa * ap + b * ao : System.Math.Min(opacityMask * (u + o - r) / sa + sa * ap + b * ao + 255, 0xffff));
				var k7 = (ushort)(sb == 0 || k + h <= r ? sb * ap + c * ao : System.Math.Min(opacityMask * (k + h - r) / sb + sb * ap + c * ao + 255, 0xffff));
				var i3 = (ushort)(sc == 0 || i15 + g <= r ? sc * ap + d * ao : System.Math.Min(opacityMask * (i15 + g - r) / sc + sc * ap + d * ao + 255, 0xffff));

				// With source and destination both opaque (ap = ao = 0), channels 200 and 200 give
				// u + o = 102000 > r = 65025, so 255·36975/200 + 255 = 47398, and 47398 >> 8 =
				// 185. Channels 100 and 100 give 51000 ≤ r, so the result is 0.
				b = (byte)(u3 >> 8);
				c = (byte)(k7 >> 8);
				d = (byte)(i3 >> 8);

				// Rounded alpha union; s = a = 128 gives 256 − ((16384 + 255) >> 8) = 192.
				a = (byte)(opacityMask + a - (opacityMask * a + 255 >> 8));
				wrapperMap[rootLog + i] = (a << 24) + (b << 16) + (c << 8) + d;
			}
		}

		/// <summary>
		/// Solid-color form: channels are split once, but the alpha is re-read from bits 24–31
		/// inside the loop because opacityMask is rescaled for each pixel.
		/// </summary>
		internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a, b, c, d, opacityMask;

			var sa = (byte)((windowPosition >> 16) & 0xff);
			var sb = (byte)((windowPosition >> 8) & 0xff);
			var sc = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}
				
				opacityMask = (byte)((windowPosition >> 24) & 0xff);

				if (managerPosition[nextCaption + i] < 255)
					opacityMask = (byte)((int)opacityMask * managerPosition[nextCaption + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;
                    
				a = (byte)((wrapperMap[rootLog + i] >> 24) & 0xff);
				b = (byte)((wrapperMap[rootLog + i] >> 16) & 0xff);
				c = (byte)((wrapperMap[rootLog + i] >> 8) & 0xff);
				d = (byte)((wrapperMap[rootLog + i]) & 0xff);

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = c * opacityMask;
				var g = d * opacityMask;

				var u = sa * a;
				var k = sb * a;
				var i15 = sc * a;

				var r = opacityMask * a;

				var u3 = (ushort)(sa == 0 || u + o <= r ? sa * ap + b * ao : System.Math.Min(opacityMask * (u + o - r) / sa + sa * ap + b * ao + 255, 0xffff));
				var k7 = (ushort)(sb == 0 || k + h <= r ? sb * ap + c * ao : System.Math.Min(opacityMask * (k + h - r) / sb + sb * ap + c * ao + 255, 0xffff));
				var i3 = (ushort)(sc == 0 || i15 + g <= r ? sc * ap + d * ao : System.Math.Min(opacityMask * (i15 + g - r) / sc + sc * ap + d * ao + 255, 0xffff));

				b = (byte)(u3 >> 8);
				c = (byte)(k7 >> 8);
				d = (byte)(i3 >> 8);

				a = (byte)(opacityMask + a - (opacityMask * a + 255 >> 8));
				wrapperMap[rootLog + i] = (a << 24) + (b << 16) + (c << 8) + d;
			}
		}

		/// <summary>
		/// Four bytes per pixel on both sides with alpha at offset 3; bytes 0–2 pair with sa, sb
		/// and sc.
		/// </summary>
		internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte a, b, c, d, sa, sb, sc, sd, opacityMask;

				sa = windowPosition[managerPosition + 4 * i];
				sb = windowPosition[managerPosition + 4 * i + 1];
				sc = windowPosition[managerPosition + 4 * i + 2];
				opacityMask = windowPosition[managerPosition + 4 * i + 3];

				if (nextCaption[containerToken + i] < 255)
					opacityMask = (byte)((int)opacityMask * nextCaption[containerToken + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;

				b = wrapperMap[rootLog + 4 * i];
				c = wrapperMap[rootLog + 4 * i + 1];
				d = wrapperMap[rootLog + 4 * i + 2];
				a = wrapperMap[rootLog + 4 * i + 3];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = c * opacityMask;
				var g = d * opacityMask;

				var u = sa * a;
				var k = sb * a;
				var i15 = sc * a;

				var r = opacityMask * a;

				var u3 = (ushort)(sa == 0 || u + o <= r ? sa * ap + b * ao : System.Math.Min(opacityMask * (u + o - r) / sa + sa * ap + b * ao + 255, 0xffff));
				var k7 = (ushort)(sb == 0 || k + h <= r ? sb * ap + c * ao : System.Math.Min(opacityMask * (k + h - r) / sb + sb * ap + c * ao + 255, 0xffff));
				var i3 = (ushort)(sc == 0 || i15 + g <= r ? sc * ap + d * ao : System.Math.Min(opacityMask * (i15 + g - r) / sc + sc * ap + d * ao + 255, 0xffff));

				wrapperMap[rootLog + 4 * i] = (byte)(u3 >> 8);
				wrapperMap[rootLog + 4 * i + 1] = (byte)(k7 >> 8);
				wrapperMap[rootLog + 4 * i + 2] = (byte)(i3 >> 8);
				// The alpha is computed from the pre-blend destination alpha a, which the channel
				// formulas above also used.
				wrapperMap[rootLog + 4 * i + 3] = (byte)(opacityMask + a - (opacityMask * a + 255 >> 8));
			}
		}

		/// <summary>
		/// Packed color into a 4-byte buffer: bits 16, 8 and 0 feed bytes 0, 1 and 2, and bits
		/// 24–31 give the alpha.
		/// </summary>
		internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a, b, c, d;

			var sa = (byte)((windowPosition >> 16) & 0xff);
			var sb = (byte)((windowPosition >> 8) & 0xff);
			var sc = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}

				// Declared inside the loop, so each pixel starts from the unscaled alpha.
				byte opacityMask = (byte)((windowPosition >> 24) & 0xff);

				if (managerPosition[nextCaption + i] < 255)
					opacityMask = (byte)((int)opacityMask * managerPosition[nextCaption + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;

				b = wrapperMap[rootLog + 4 * i];
				c = wrapperMap[rootLog + 4 * i + 1];
				d = wrapperMap[rootLog + 4 * i + 2];
				a = wrapperMap[rootLog + 4 * i + 3];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = c * opacityMask;
				var g = d * opacityMask;

				var u = sa * a;
				var k = sb * a;
				var i15 = sc * a;

				var r = opacityMask * a;

				var u3 = (ushort)(sa == 0 || u + o <= r ? sa * ap + b * ao : System.Math.Min(opacityMask * (u + o - r) / sa + sa * ap + b * ao + 255, 0xffff));
				var k7 = (ushort)(sb == 0 || k + h <= r ? sb * ap + c * ao : System.Math.Min(opacityMask * (k + h - r) / sb + sb * ap + c * ao + 255, 0xffff));
				var i3 = (ushort)(sc == 0 || i15 + g <= r ? sc * ap + d * ao : System.Math.Min(opacityMask * (i15 + g - r) / sc + sc * ap + d * ao + 255, 0xffff));

				wrapperMap[rootLog + 4 * i] = (byte)(u3 >> 8);
				wrapperMap[rootLog + 4 * i + 1] = (byte)(k7 >> 8);
				wrapperMap[rootLog + 4 * i + 2] = (byte)(i3 >> 8);
				wrapperMap[rootLog + 4 * i + 3] = (byte)(opacityMask + a - (opacityMask * a + 255 >> 8));
			}
		}

		/// <summary>
		/// Opaque 3-byte destination: a is fixed at 255, so ap is 0 and u, k, i15 and r are source
		/// values times 255; no alpha byte is written.
		/// </summary>
		internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			const byte a = 255;

			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte b, c, d, sa, sb, sc, sd, opacityMask;
				sa = windowPosition[managerPosition + 4 * i];
				sb = windowPosition[managerPosition + 4 * i + 1];
				sc = windowPosition[managerPosition + 4 * i + 2];
				opacityMask = windowPosition[managerPosition + 4 * i + 3];

				if (nextCaption[containerToken + i] < 255)
					opacityMask = (byte)((int)opacityMask * nextCaption[containerToken + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;

				b = wrapperMap[rootLog + 3 * i];
				c = wrapperMap[rootLog + 3 * i + 1];
				d = wrapperMap[rootLog + 3 * i + 2];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = c * opacityMask;
				var g = d * opacityMask;

				var u = sa * a;
				var k = sb * a;
				var i15 = sc * a;

				var r = opacityMask * a;

				// With a = 255 the test reduces to srcChannel + dstChannel·s/255 ≤ s; when it
				// fails, the second formula applies.
				var u3 = (ushort)(u + o <= r ? sa * ap + b * ao : opacityMask * (u + o - r) / sa + sa * ap + b * ao + 255);
				var k7 = (ushort)(k + h <= r ? sb * ap + c * ao : opacityMask * (k + h - r) / sb + sb * ap + c * ao + 255);
				var i3 = (ushort)(i15 + g <= r ? sc * ap + d * ao : opacityMask * (i15 + g - r) / sc + sc * ap + d * ao + 255);

				wrapperMap[rootLog + 3 * i] = (byte)(u3 >> 8);
				wrapperMap[rootLog + 3 * i + 1] = (byte)(k7 >> 8);
				wrapperMap[rootLog + 3 * i + 2] = (byte)(i3 >> 8);
			}
		}

		/// <summary>
		/// Solid color into 3 bytes: below full coverage the three channels are scaled along with
		/// the alpha. All four are re-read from the packed color on every pixel, so the scaling
		/// does not compound.
		/// </summary>
		internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			const byte a = 255;

			var sa = (byte)((windowPosition >> 16) & 0xff);
			var sb = (byte)((windowPosition >> 8) & 0xff);
			var sc = (byte)((windowPosition) & 0xff);

			byte b, c, d, opacityMask;

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}
				
				sa = (byte)((windowPosition >> 16) & 0xff);
				sb = (byte)((windowPosition >> 8) & 0xff);
				sc = (byte)((windowPosition) & 0xff);
				opacityMask = (byte)((windowPosition >> 24) & 0xff);
				if (managerPosition[nextCaption + i] < 255)
				{
					sa = (byte)((int)sa * managerPosition[nextCaption + i] + 255 >> 8);
					sb = (byte)((int)sb * managerPosition[nextCaption + i] + 255 >> 8);
					sc = (byte)((int)sc * managerPosition[nextCaption + i] + 255 >> 8);
					opacityMask = (byte)((int)opacityMask * managerPosition[nextCaption + i] + 255 >> 8);
				}

				if (opacityMask == 0)
					continue;

				b = wrapperMap[rootLog + 3 * i];
				c = wrapperMap[rootLog + 3 * i + 1];
				d = wrapperMap[rootLog + 3 * i + 2];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = c * opacityMask;
				var g = d * opacityMask;

				var u = sa * a;
				var k = sb * a;
				var i15 = sc * a;

				var r = opacityMask * a;

				var u3 = (ushort)(u + o <= r ? sa * ap + b * ao : opacityMask * (u + o - r) / sa + sa * ap + b * ao + 255);
				var k7 = (ushort)(k + h <= r ? sb * ap + c * ao : opacityMask * (k + h - r) / sb + sb * ap + c * ao + 255);
				var i3 = (ushort)(i15 + g <= r ? sc * ap + d * ao : opacityMask * (i15 + g - r) / sc + sc * ap + d * ao + 255);

				wrapperMap[rootLog + 3 * i] = (byte)(u3 >> 8);
				wrapperMap[rootLog + 3 * i + 1] = (byte)(k7 >> 8);
				wrapperMap[rootLog + 3 * i + 2] = (byte)(i3 >> 8);
			}
		}

		/// <summary>
		/// One opaque destination byte with a two-byte source (value, alpha); the result replaces
		/// the byte and no alpha is kept.
		/// </summary>
		internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			const byte a = 255;

			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte b, sa, opacityMask;
				sa = windowPosition[managerPosition + 2 * i];
				opacityMask = windowPosition[managerPosition + 2 * i + 1];

				if (nextCaption[containerToken + i] < 255)
					opacityMask = (byte)((int)opacityMask * nextCaption[containerToken + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;

				b = wrapperMap[rootLog + i];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = sa * a;
				var g = opacityMask * a;

				var u3 = (ushort)(h + o <= g ? sa * ap + b * ao : opacityMask * (h + o - g) / sa + sa * ap + b * ao + 255);
				b = (byte)(u3 >> 8);

				wrapperMap[rootLog + i] = b;
			}
		}

		/// <summary>
		/// Here sa is the alpha from bits 8–15, later scaled by coverage, and sb is the value from
		/// bits 0–7.
		/// </summary>
		internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			const byte a = 255;
			byte b;

			byte sa = (byte)((windowPosition >> 8) & 0xff);
			byte sb = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}
				
				// sa is reset from the color on each pixel because the coverage scaling below
				// overwrites it.
				sa = (byte)((windowPosition >> 8) & 0xff);
				if (managerPosition[nextCaption + i] < 255)
				{
					sa = (byte)((int)sa * managerPosition[nextCaption + i] + 255 >> 8);
				}

				if (sa == 0)
					continue;

				b = wrapperMap[rootLog + i];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - sa);
				var o = b * sa;
				var h = sb * a;
				var g = sa * a;

				var u3 = (ushort)(h + o <= g ? sb * ap + b * ao : sa * (h + o - g) / sb + sb * ap + b * ao + 255);
				b = (byte)(u3 >> 8);

				wrapperMap[rootLog + i] = b;
			}
		}

		/// <summary>
		/// Two bytes per pixel on both sides (value, alpha); the value follows the two-formula
		/// blend and the destination alpha takes the rounded union.
		/// </summary>
		internal override void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte b, a, sa, opacityMask;
				sa = windowPosition[managerPosition + 2 * i];
				opacityMask = windowPosition[managerPosition + 2 * i + 1];

				if (nextCaption[containerToken + i] < 255)
					opacityMask = (byte)((int)opacityMask * nextCaption[containerToken + i] + 255 >> 8);

				if (opacityMask == 0)
					continue;

				b = wrapperMap[rootLog + 2 * i];
				a = wrapperMap[rootLog + 2 * i + 1];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - opacityMask);
				var o = b * opacityMask;
				var h = sa * a;
				var g = opacityMask * a;

				var u3 = (ushort)(sa == 0 || h + o <= g ? sa * ap + b * ao : System.Math.Min(opacityMask * (h + o - g) / sa + sa * ap + b * ao + 255, 0xffff));
				b = (byte)(u3 >> 8);
				// The alpha is updated only after the value, because the value formula needs the
				// pre-blend alpha.
				a = (byte)(opacityMask + a - (opacityMask * a + 255 >> 8));
				wrapperMap[rootLog + 2 * i] = b;
				wrapperMap[rootLog + 2 * i + 1] = a;
			}
		}

		/// <summary>
		/// a starts at 255 but is replaced by each pixel's stored alpha before it is used.
		/// </summary>
		internal override void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a = 255;
			byte b;

			byte sa = (byte)((windowPosition >> 8) & 0xff);
			byte sb = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}
				
				sa = (byte)((windowPosition >> 8) & 0xff);
				if (managerPosition[nextCaption + i] < 255)
				{
					sa = (byte)((int)sa * managerPosition[nextCaption + i] + 255 >> 8);
				}

				if (sa == 0)
					continue;

				b = wrapperMap[rootLog + 2 * i];
				a = wrapperMap[rootLog + 2 * i + 1];

				var ap = (byte)(255 - a);
				var ao = (byte)(255 - sa);
				var o = b * sa;
				var h = sb * a;
				var g = sa * a;

				var u3 = (ushort)(sb == 0 || h + o <= g ? sb * ap + b * ao : System.Math.Min(sa * (h + o - g) / sb + sb * ap + b * ao + 255, 0xffff));
				b = (byte)(u3 >> 8);
				// Union of the coverage-scaled source alpha sa and the stored alpha, updated after
				// the value for the same reason as in the array form.
				a = (byte)(sa + a - (sa * a + 255 >> 8));
				wrapperMap[rootLog + 2 * i] = b;
				wrapperMap[rootLog + 2 * i + 1] = a;
			}
		}
	}
}
