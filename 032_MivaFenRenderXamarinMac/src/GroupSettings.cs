/*
 * Composites pixels onto a destination buffer with a soft light formula, weighting each source
 * pixel by a per-pixel coverage byte in mask. The four AttachStore overloads differ only in
 * layout: the destination is either packed ints or four bytes per pixel, and the source is either
 * a buffer or one packed color. UpdateDomain writes into a three-byte destination that has no
 * alpha. Pixels whose mask is 0 or whose scaled source alpha is 0 are left untouched; the rest get
 * their color channels rewritten by a three-branch formula and their alpha replaced by a union of
 * both alphas.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no fields, so the blend depends only on the arguments passed to each call.
	/// </summary>
	internal  class GroupSettings : MenuItemInfo
	{
		public GroupSettings() { }
		/// <summary>
		/// Source and destination are packed ints with alpha in the top byte and three channels in
		/// the bytes below. Count pixels are read from source and written in place to destination,
		/// starting at the given offsets, with coverage read from mask at maskOffset.
		/// </summary>
		internal override void AttachStore(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
		unchecked 
		{
			for (int i = 0; i < count; ++i)
			{
				// Zero coverage leaves the destination pixel untouched and skips all the
				// floating-point work.
				if (mask[maskOffset + i] == 0)
					continue;

				byte Q = (byte)(((source[sourceOffset + i] >> 24) & 0xff));

				byte cb = (byte)(((source[sourceOffset + i] >> 16) & 0xff));
				byte cg = (byte)(((source[sourceOffset + i] >> 8) & 0xff));
				byte cr = (byte)(source[sourceOffset + i] & 0xff);

				// Each source channel and the alpha become fractions scaled by coverage: cb=200
				// with mask 255 gives 200*255/65025 ≈ 0.784, and with mask 128 about 0.394.
				double ca = (double) cb*mask[maskOffset + i]/(255.0*255.0);
				double cc = (double) cg*mask[maskOffset + i]/(255.0*255.0);
				double ce = (double) cr*mask[maskOffset + i]/(255.0*255.0);
				double D = (double) Q *mask[maskOffset + i]/(255.0*255.0);
				// Soft light blend of each color channel.
				

				if (D > 0)
				{
					byte b;
					byte g;
					byte r;
					byte a;

					// The destination's top byte is its alpha, kept in b; the lower three bytes go
					// to g, r and a, matching the source layout.
					b = (byte)(((destination[destinationOffset + i] >> 24) & 0xff));
				
					g = (byte)(((destination[destinationOffset + i] >> 16) & 0xff));
					r = (byte)(((destination[destinationOffset + i] >> 8) & 0xff));
					a = (byte)(destination[destinationOffset + i] & 0xff);

					double da = (double) g/255;
					double db = (double) r/255;
					double dc = (double) a/255;
					// dd is destination alpha as a fraction; an alpha of 0 is treated as 1, giving
					// 1/255, so the da/dd divisions below stay finite.
					double dd = (double) ((b > 0) ? b : 1)/255;

					// Q is scaled by coverage only now, after D was taken from the unscaled Q, so
					// it affects just the result alpha; Q=255 with mask=128 gives (32640+255)>>8 =
					// 128. Q is reloaded for every pixel, so changing it here does not carry over.
					if (mask[maskOffset + i] < 255)
					{
						Q = (byte)((Q*mask[maskOffset + i] + 255) >> 8);
					}
					// There are three cases per channel, chosen by the source and by da/dd, the
					// channel relative to destination alpha. Worked example: da=0.5, dd=1, ca=0.2,
					// D=0.5 takes the first branch since 0.4 < 0.5, giving 0.5*(0.5+0.5*(-0.1)) +
					// 0 + 0.25 = 0.475, stored as 121 below. The second branch covers dark
					// destinations (8*da <= dd), and the third uses a square root. The ca*(1-dd)
					// and da*(1-D) terms add source where the destination is transparent and keep
					// destination where the source is.
					if (2*ca < D)
						da = da*(D + (1 - da/dd)*(2*ca - D)) + ca*(1 - dd) + da*(1 - D);
					else if (8*da <= dd)
						da = da*(D + (1- da/dd)*(2*ca - D) * (3 - 8*da/dd)) + ca*(1 - dd) + da*(1 - D);
					else
						da = da*D + (Math.Sqrt(da/dd)*dd - da)*(2*ca - D) + ca*(1 - dd) + da*(1 - D);

					// Same three-case formula for the middle channel.
					if (2*cc < D)
						db = db*(D + (1 - db/dd)*(2*cc - D)) + cc*(1 - dd) + db*(1 - D);
					else if (8*db <= dd)
						db = db*(D + (1- db/dd)*(2*cc - D) * (3 - 8*db/dd)) + cc*(1 - dd) + db*(1 - D);
					else
						db = db*D + (Math.Sqrt(db/dd)*dd - db)*(2*cc - D) + cc*(1 - dd) + db*(1 - D);

					if (2*ce < D)
						dc = dc*(D + (1 - dc/dd)*(2*ce - D)) + ce*(1 - dd) + dc*(1 - D);
					else if (8*dc <= dd)
						dc = dc*(D + (1- dc/dd)*(2*ce - D) * (3 - 8*dc/dd)) + ce*(1 - dd) + dc*(1 - D);
					else
						dc = dc*D + (Math.Sqrt(dc/dd)*dd - dc)*(2*ce - D) + ce*(1 - dd) + dc*(1 - D);

					// Converts back to bytes, rounding to nearest by adding 0.5 before the
					// truncating cast: 0.475*255+0.5 = 121.625 becomes 121.
					g = (byte)(da*255 + 0.5);
					r = (byte)(db*255 + 0.5);
					a = (byte)(dc*255 + 0.5);

					// Result alpha is Q + b - Q*b/255, with the product term rounded up: Q=128,
					// b=128 gives 256 - 64 = 192, and Q=255 or b=255 gives 255.
					b = (byte)(Q + b - ((Q*b + 255) >> 8));

					// Repacked in the order it was read, so alpha stays in the top byte.
					destination[destinationOffset + i] = (b << 24) + (g << 16) + (r << 8) + a;
				}
			}
		}
		}

		/// <summary>
		/// Same blend with one packed color as the source for every pixel, so its channels are
		/// unpacked once, before the loop.
		/// </summary>
		internal override void AttachStore(int[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			unchecked 
			{
				byte b;
				byte g;
				byte r;
				byte a;
				byte Q = (byte)(((color >> 24) & 0xff));

				byte cb = (byte)(((color >> 16) & 0xff));
				byte cg = (byte)(((color >> 8) & 0xff));
				byte cr = (byte)(color & 0xff);

				for (int i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] == 0)
						continue;

					double ca = (double) cb*mask[maskOffset + i]/(255.0*255.0);
					double cc = (double) cg*mask[maskOffset + i]/(255.0*255.0);
					double ce = (double) cr*mask[maskOffset + i]/(255.0*255.0);
					double D = (double) Q *mask[maskOffset + i]/(255.0*255.0);

					// Soft light blend of each color channel.
					if (D > 0)
					{
						b = (byte)(((destination[destinationOffset + i] >> 24) & 0xff));
						g = (byte)(((destination[destinationOffset + i] >> 16) & 0xff));
						r = (byte)(((destination[destinationOffset + i] >> 8) & 0xff));
						a = (byte)(destination[destinationOffset + i] & 0xff);

						double da = (double) g/255;
						double db = (double) r/255;
						double dc = (double) a/255;
						double dd = (double) ((b > 0) ? b : 1)/255;

						// A per-pixel copy is needed because Q is shared across iterations;
						// scaling Q itself would compound one pixel's coverage into the next.
						byte sa = Q;
						if (mask[maskOffset + i] < 255)
						{
							sa = (byte)((sa*mask[maskOffset + i] + 255) >> 8);
						}
						if (2*ca < D)
							da = da*(D + (1 - da/dd)*(2*ca - D)) + ca*(1 - dd) + da*(1 - D);
						else if (8*da <= dd)
							da = da*(D + (1- da/dd)*(2*ca - D) * (3 - 8*da/dd)) + ca*(1 - dd) + da*(1 - D);
						else
							da = da*D + (Math.Sqrt(da/dd)*dd - da)*(2*ca - D) + ca*(1 - dd) + da*(1 - D);

						if (2*cc < D)
							db = db*(D + (1 - db/dd)*(2*cc - D)) + cc*(1 - dd) + db*(1 - D);
						else if (8*db <= dd)
							db = db*(D + (1- db/dd)*(2*cc - D) * (3 - 8*db/dd)) + cc*(1 - dd) + db*(1 - D);
						else
							db = db*D + (Math.Sqrt(db/dd)*dd - db)*(2*cc - D) + cc*(1 - dd) + db*(1 - D);

						if (2*ce < D)
							dc = dc*(D + (1 - dc/dd)*(2*ce - D)) + ce*(1 - dd) + dc*(1 - D);
						else if (8*dc <= dd)
							dc = dc*(D + (1- dc/dd)*(2*ce - D) * (3 - 8*dc/dd)) + ce*(1 - dd) + dc*(1 - D);
						else
							dc = dc*D + (Math.Sqrt(dc/dd)*dd - dc)*(2*ce - D) + ce*(1 - dd) + dc*(1 - D);

						g = (byte)(da*255 + 0.5);
						r = (byte)(db*255 + 0.5);
						a = (byte)(dc*255 + 0.5);
						b = (byte)(sa + b - ((sa*b + 255) >> 8));

						destination[destinationOffset + i] = (b << 24) + (g << 16) + (r << 8) + a;
					}
				}
			}

		}

		/// <summary>
		/// Byte-array form with four bytes per pixel at offset + 4*i; the mask is still read once
		/// per pixel, at maskOffset + i.
		/// </summary>
		internal override void AttachStore(byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{

			unchecked 
			{
				byte b;
				byte g;
				byte r;
				byte a;
				byte Q;

				byte cb;
				byte cg;
				byte cr;

				for (int i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] == 0)
						continue;

					// Source bytes hold the three channels first and alpha in the fourth byte.
					cb = source[sourceOffset + 4*i];
					cg = source[sourceOffset + 4*i + 1];
					cr = source[sourceOffset + 4*i + 2];
					Q = source[sourceOffset + 4*i + 3];
					double ca = (double) cb*mask[maskOffset + i]/(255.0*255.0);
					double cc = (double) cg*mask[maskOffset + i]/(255.0*255.0);
					double ce = (double) cr*mask[maskOffset + i]/(255.0*255.0);
					double D = (double) Q *mask[maskOffset + i]/(255.0*255.0);

					// Soft light blend of each color channel.
					if (D > 0)
					{
						// Destination byte order matches the source: three channels, then alpha at
						// offset + 3, written back to the same slots.
						g = destination[destinationOffset + 4*i];
						r = destination[destinationOffset + 4*i + 1];
						a = destination[destinationOffset + 4*i + 2];
						b = destination[destinationOffset + 4*i + 3];

						double da = (double) g/255;
						double db = (double) r/255;
						double dc = (double) a/255;
						double dd = (double) ((b > 0) ? b : 1)/255;

						if (mask[maskOffset + i] < 255)
						{
							Q = (byte)((Q*mask[maskOffset + i] + 255) >> 8);
						}
						if (2*ca < D)
							da = da*(D + (1 - da/dd)*(2*ca - D)) + ca*(1 - dd) + da*(1 - D);
						else if (8*da <= dd)
							da = da*(D + (1- da/dd)*(2*ca - D) * (3 - 8*da/dd)) + ca*(1 - dd) + da*(1 - D);
						else
							da = da*D + (Math.Sqrt(da/dd)*dd - da)*(2*ca - D) + ca*(1 - dd) + da*(1 - D);

						if (2*cc < D)
							db = db*(D + (1 - db/dd)*(2*cc - D)) + cc*(1 - dd) + db*(1 - D);
						else if (8*db <= dd)
							db = db*(D + (1- db/dd)*(2*cc - D) * (3 - 8*db/dd)) + cc*(1 - dd) + db*(1 - D);
						else
							db = db*D + (Math.Sqrt(db/dd)*dd - db)*(2*cc - D) + cc*(1 - dd) + db*(1 - D);

						if (2*ce < D)
							dc = dc*(D + (1 - dc/dd)*(2*ce - D)) + ce*(1 - dd) + dc*(1 - D);
						else if (8*dc <= dd)
							dc = dc*(D + (1- dc/dd)*(2*ce - D) * (3 - 8*dc/dd)) + ce*(1 - dd) + dc*(1 - D);
						else
							dc = dc*D + (Math.Sqrt(dc/dd)*dd - dc)*(2*ce - D) + ce*(1 - dd) + dc*(1 - D);

						g = (byte)(da*255 + 0.5);
						r = (byte)(db*255 + 0.5);
						a = (byte)(dc*255 + 0.5);
						b = (byte)(Q + b - ((Q*b + 255) >> 8));

						destination[destinationOffset + 4*i] = g;
						destination[destinationOffset + 4*i + 1] = r;
						destination[destinationOffset + 4*i + 2] = a;
						destination[destinationOffset + 4*i + 3] = b;
					}
				}
			}

		}

		/// <summary>
		/// Blends a single packed color into a four-byte-per-pixel buffer; the color's alpha comes
		/// from its top byte, while destination alpha comes from the fourth byte of each pixel.
		/// </summary>
		internal override void AttachStore(byte[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			unchecked 
			{
				byte b;
				byte g;
				byte r;
				byte a;
				byte Q;
				Q = (byte)(((color >> 24) & 0xff));

				byte cb = (byte)(((color >> 16) & 0xff));
				byte cg = (byte)(((color >> 8) & 0xff));
				byte cr = (byte)(color & 0xff);

				for (int i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] == 0)
						continue;

					double ca = (double) cb*mask[maskOffset + i]/(255.0*255.0);
					double cc = (double) cg*mask[maskOffset + i]/(255.0*255.0);
					double ce = (double) cr*mask[maskOffset + i]/(255.0*255.0);
					double D = (double) Q *mask[maskOffset + i]/(255.0*255.0);

					// Soft light blend of each color channel.
					if (D > 0)
					{
						g = destination[destinationOffset + 4*i];
						r = destination[destinationOffset + 4*i + 1];
						a = destination[destinationOffset + 4*i + 2];
						b = destination[destinationOffset + 4*i + 3];

						double da = (double) g/255;
						double db = (double) r/255;
						double dc = (double) a/255;
						double dd = (double) ((b > 0) ? b : 1)/255;

						// Copied per pixel for the same reason as in the int-color overload: Q
						// must stay unscaled for later pixels.
						byte sa = Q;
						if (mask[maskOffset + i] < 255)
						{
							sa = (byte)((sa*mask[maskOffset + i] + 255) >> 8);
						}
						if (2*ca < D)
							da = da*(D + (1 - da/dd)*(2*ca - D)) + ca*(1 - dd) + da*(1 - D);
						else if (8*da <= dd)
							da = da*(D + (1- da/dd)*(2*ca - D) * (3 - 8*da/dd)) + ca*(1 - dd) + da*(1 - D);
						else
							da = da*D + (Math.Sqrt(da/dd)*dd - da)*(2*ca - D) + ca*(1 - dd) + da*(1 - D);

						if (2*cc < D)
							db = db*(D + (1 - db/dd)*(2*cc - D)) + cc*(1 - dd) + db*(1 - D);
						else if (8*db <= dd)
							db = db*(D + (1- db/dd)*(2*cc - D) * (3 - 8*db/dd)) + cc*(1 - dd) + db*(1 - D);
						else
							db = db*D + (Math.Sqrt(db/dd)*dd - db)*(2*cc - D) + cc*(1 - dd) + db*(1 - D);

						if (2*ce < D)
							dc = dc*(D + (1 - dc/dd)*(2*ce - D)) + ce*(1 - dd) + dc*(1 - D);
						else if (8*dc <= dd)
							dc = dc*(D + (1- dc/dd)*(2*ce - D) * (3 - 8*dc/dd)) + ce*(1 - dd) + dc*(1 - D);
						else
							dc = dc*D + (Math.Sqrt(dc/dd)*dd - dc)*(2*ce - D) + ce*(1 - dd) + dc*(1 - D);

						g = (byte)(da*255 + 0.5);
						r = (byte)(db*255 + 0.5);
						a = (byte)(dc*255 + 0.5);
						b = (byte)(sa + b - ((sa*b + 255) >> 8));

						destination[destinationOffset + 4*i] = g;
						destination[destinationOffset + 4*i + 1] = r;
						destination[destinationOffset + 4*i + 2] = a;
						destination[destinationOffset + 4*i + 3] = b;
					}
				}
			}

		}

		/// <summary>
		/// Blends a four-byte-per-pixel source into a three-byte-per-pixel destination that has no
		/// alpha channel, indexed at destinationOffset + 3*i.
		/// </summary>
		internal override void UpdateDomain(byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{

			unchecked 
			{
				byte b;
				byte g;
				byte r;
				byte a;
				byte Q;

				byte cb;
				byte cg;
				byte cr;

				for (int i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] == 0)
						continue;

					cb = source[sourceOffset + 4*i];
					cg = source[sourceOffset + 4*i + 1];
					cr = source[sourceOffset + 4*i + 2];
					Q = source[sourceOffset + 4*i + 3];
					double ca = (double) cb*mask[maskOffset + i]/(255.0*255.0);
					double cc = (double) cg*mask[maskOffset + i]/(255.0*255.0);
					double ce = (double) cr*mask[maskOffset + i]/(255.0*255.0);
					double D = (double) Q *mask[maskOffset + i]/(255.0*255.0);

					// Soft light blend of each color channel.
					if (D > 0)
					{
						g = destination[destinationOffset + 3*i];
						r = destination[destinationOffset + 3*i + 1];
						a = destination[destinationOffset + 3*i + 2];
						// With b fixed at 255, dd is 1, so da/dd equals da and every ca*(1 - dd)
						// term drops out; the result depends only on the destination color and the
						// coverage-scaled source.
						b = 255; // destination is opaque

						double da = (double) g/255;
						double db = (double) r/255;
						double dc = (double) a/255;
						double dd = (double) ((b > 0) ? b : 1)/255;

						if (2*ca < D)
							da = da*(D + (1 - da/dd)*(2*ca - D)) + ca*(1 - dd) + da*(1 - D);
						else if (8*da <= dd)
							da = da*(D + (1- da/dd)*(2*ca - D) * (3 - 8*da/dd)) + ca*(1 - dd) + da*(1 - D);
						else
							da = da*D + (Math.Sqrt(da/dd)*dd - da)*(2*ca - D) + ca*(1 - dd) + da*(1 - D);

						if (2*cc < D)
							db = db*(D + (1 - db/dd)*(2*cc - D)) + cc*(1 - dd) + db*(1 - D);
						else if (8*db <= dd)
							db = db*(D + (1- db/dd)*(2*cc - D) * (3 - 8*db/dd)) + cc*(1 - dd) + db*(1 - D);
						else
							db = db*D + (Math.Sqrt(db/dd)*dd - db)*(2*cc - D) + cc*(1 - dd) + db*(1 - D);

						if (2*ce < D)
							dc = dc*(D + (1 - dc/dd)*(2*ce - D)) + ce*(1 - dd) + dc*(1 - D);
						else if (8*dc <= dd)
							dc = dc*(D + (1- dc/dd)*(2*ce - D) * (3 - 8*dc/dd)) + ce*(1 - dd) + dc*(1 - D);
						else
							dc = dc*D + (Math.Sqrt(dc/dd)*dd - dc)*(2*ce - D) + ce*(1 - dd) + dc*(1 - D);

						g = (byte)(da*255 + 0.5);
						r = (byte)(db*255 + 0.5);
						a = (byte)(dc*255 + 0.5);

						// Only the three channels are written; the source alpha D shapes the
						// color, but no result alpha is computed or stored.
						destination[destinationOffset + 3*i] = g;
						destination[destinationOffset + 3*i + 1] = r;
						destination[destinationOffset + 3*i + 2] = a;
					}
				}
			}

		}
	}
}
