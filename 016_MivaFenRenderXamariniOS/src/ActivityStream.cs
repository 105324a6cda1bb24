/*
 * Blends a source colour into destination pixel buffers in place, per channel taking the larger of
 * source-times-destination-alpha and destination-times-source-alpha, plus each side's share left
 * uncovered by the other (the premultiplied lighten formula). Each method walks valuesID pixels
 * from a start offset in the destination. It reads one coverage byte per pixel from a separate
 * mask and uses it to scale the source alpha. The overloads differ in buffer layout: packed 32-bit
 * ARGB ints, four-byte RGBA, three-byte RGB with a fixed opaque destination, and one- or two-byte
 * gray. They also differ in whether the source is a per-pixel span or one packed colour. No state
 * is kept between calls, and each call writes only its own destination span.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Stateless overrides of the DriveInfo blend hooks, so one instance can serve any number of
	/// calls.
	/// </summary>
	internal class ActivityStream : DriveInfo
	{

		public ActivityStream ()
		{
		}


		/// <summary>
		/// Per-pixel source over packed ARGB ints: versionAvailable/previousCancel is the
		/// destination, addressAvailable/currentCaption the source, handlerHandle/queryHeader the
		/// coverage mask, all indexed by the same pixel i.
		/// </summary>
		internal override void EnableStore (int[] versionAvailable, int previousCancel, int valuesID, int[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte alpha, alpha0, red0, green0, blue0, red1, green1, blue1, alpha2;

			for (int i = 0; i < valuesID; i++) {
				// A zero coverage byte leaves the destination pixel untouched; this early skip is
				// shared by every overload.
				if (handlerHandle [queryHeader + i] == 0)
					continue;

				// Unpacks the source int with alpha in bits 24–31, then red, green and blue in the
				// lower bytes.
				alpha2 = (byte)((addressAvailable [currentCaption + i] >> 24) & 0xff);
				red1 = (byte)((addressAvailable [currentCaption + i] >> 16) & 0xff);
				green1 = (byte)((addressAvailable [currentCaption + i] >> 8) & 0xff);
				blue1 = (byte)(addressAvailable [currentCaption + i] & 0xff);

				// Coverage 255 keeps the source alpha as is; partial coverage scales it, e.g.
				// alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
				if (handlerHandle [queryHeader + i] < 255)
					alpha2 = (byte)((alpha2 * handlerHandle [queryHeader + i] + 0xff) >> 8);

				// Once coverage has reduced the source alpha to zero, nothing would change, and
				// skipping here also keeps the later division away from a zero alpha.
				if (alpha2 == 0)
				  continue;

				// Premultiplies the source colour; (x * a + 255) >> 8 approximates x * a / 255, so
				// 255 * 255 stays 255 and 128 * 255 gives 128.
				red1 = (byte)((red1 * alpha2 + 0xff) >> 8);
				green1 = (byte)((green1 * alpha2 + 0xff) >> 8);
				blue1 = (byte)((blue1 * alpha2 + 0xff) >> 8);

				alpha = (byte)((versionAvailable [previousCancel + i] >> 24) & 0xff);
				red0 = (byte)((versionAvailable [previousCancel + i] >> 16) & 0xff);
				green0 = (byte)((versionAvailable [previousCancel + i] >> 8) & 0xff);
				blue0 = (byte)(versionAvailable [previousCancel + i] & 0xff);

				// alpha0 takes red0 premultiplied by the destination alpha, while green0 and blue0
				// are premultiplied in place; the blend lines below read alpha0 for red.
				alpha0 = (byte)((red0 * alpha + 0xff) >> 8);
				green0 = (byte)((green0 * alpha + 0xff) >> 8);
				blue0 = (byte)((blue0 * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - alpha2);

				// Lighten rule in premultiplied form; e.g. both opaque, source red 100 and
				// destination red 200: max(25500, 51000) + 0 + 0 + 255 = 51255, >> 8 gives 200, so
				// the brighter channel wins.
				red0 = (byte)((Math.Max (red1 * alpha, alpha0 * alpha2) + red1 * notAlpha + alpha0 * notAlpha2 + 0xff) >> 8);
				green0 = (byte)((Math.Max (green1 * alpha, green0 * alpha2) + green1 * notAlpha + green0 * notAlpha2 + 0xff) >> 8);
				blue0 = (byte)((Math.Max (blue1 * alpha, blue0 * alpha2) + blue1 * notAlpha + blue0 * notAlpha2 + 0xff) >> 8);
				// Union of the two alphas, a2 + a − a2·a/255; e.g. 128 and 128 give 256 − 64 =
				// 192. The result is at least alpha2, so it is never zero here.
				alpha = (byte)(alpha2 + alpha - ((alpha2 * alpha + 0xff) >> 8));
				// Un-premultiplies with rounding by adding half the divisor, clamped to 255; e.g.
				// premultiplied 64 at alpha 128 becomes (16320 + 64) / 128 = 128.
				red0 = (byte)System.Math.Min(0xff, (red0 * 0xff + alpha / 2) / alpha);
				green0 = (byte)System.Math.Min(0xff, (green0 * 0xff + alpha / 2) / alpha);
				blue0 = (byte)System.Math.Min(0xff, (blue0 * 0xff + alpha / 2) / alpha);

				// Repacks as ARGB with the new alpha in the top byte, overwriting the destination
				// pixel.
				versionAvailable [previousCancel + i] = (alpha << 24) + (red0 << 16) + (green0 << 8) + blue0;
			}
		}


		/// <summary>
		/// Same blend as the span overload above, but the source is a single packed ARGB colour
		/// applied to every pixel, and the mask is currentCaption from handlerHandle.
		/// </summary>
		internal override void EnableStore (int[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte alpha, alpha0, red0, green0, blue0, red1, green1, blue1, alpha2;
			// Colour channels of the solid source are constant, so they are unpacked once before
			// the loop.
			byte red = (byte)((addressAvailable >> 16) & 0xff);
			byte green = (byte)((addressAvailable >> 8) & 0xff);
			byte blue = (byte)(addressAvailable & 0xff);

			for (int i = 0; i < valuesID; i++) {
				if (currentCaption [handlerHandle + i] == 0)
					continue;

				// Source alpha is re-read on each pixel because the coverage scaling below
				// overwrites alpha2.
				alpha2 = (byte)((addressAvailable >> 24) & 0xff);

				if (currentCaption [handlerHandle + i] < 255)
					alpha2 = (byte)((alpha2 * currentCaption [handlerHandle + i] + 0xff) >> 8);

				if (alpha2 == 0)
				  continue;

				red1 = (byte)((red * alpha2 + 0xff) >> 8);
				green1 = (byte)((green * alpha2 + 0xff) >> 8);
				blue1 = (byte)((blue * alpha2 + 0xff) >> 8);

				alpha = (byte)((versionAvailable [previousCancel + i] >> 24) & 0xff);
				red0 = (byte)((versionAvailable [previousCancel + i] >> 16) & 0xff);
				green0 = (byte)((versionAvailable [previousCancel + i] >> 8) & 0xff);
				blue0 = (byte)(versionAvailable [previousCancel + i] & 0xff);

				alpha0 = (byte)((red0 * alpha + 0xff) >> 8);
				green0 = (byte)((green0 * alpha + 0xff) >> 8);
				blue0 = (byte)((blue0 * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - alpha2);

				red0 = (byte)((Math.Max (red1 * alpha, alpha0 * alpha2) + red1 * notAlpha + alpha0 * notAlpha2 + 0xff) >> 8);
				green0 = (byte)((Math.Max (green1 * alpha, green0 * alpha2) + green1 * notAlpha + green0 * notAlpha2 + 0xff) >> 8);
				blue0 = (byte)((Math.Max (blue1 * alpha, blue0 * alpha2) + blue1 * notAlpha + blue0 * notAlpha2 + 0xff) >> 8);
				alpha = (byte)(alpha2 + alpha - ((alpha2 * alpha + 0xff) >> 8));
				red0 = (byte)System.Math.Min(0xff, (red0 * 0xff + alpha / 2) / alpha);
				green0 = (byte)System.Math.Min(0xff, (green0 * 0xff + alpha / 2) / alpha);
				blue0 = (byte)System.Math.Min(0xff, (blue0 * 0xff + alpha / 2) / alpha);

				versionAvailable [previousCancel + i] = (alpha << 24) + (red0 << 16) + (green0 << 8) + blue0;
			}
		}


		/// <summary>
		/// Four-byte RGBA buffers: pixel i occupies bytes 4i to 4i+3 from each start offset, while
		/// the mask stays one byte per pixel.
		/// </summary>
		internal override void EnableStore (byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte alpha, alpha0, red0, green0, blue0, red1, green1, blue1, alpha2;

			for (int i = 0; i < valuesID; i++) {
				if (handlerHandle [queryHeader + i] == 0)
					continue;

				// Source bytes are read in red, green, blue order, with alpha in the fourth byte.
				red1 = addressAvailable [currentCaption + 4 * i];
				green1 = addressAvailable [currentCaption + 4 * i + 1];
				blue1 = addressAvailable [currentCaption + 4 * i + 2];

				alpha2 = addressAvailable [currentCaption + 4 * i + 3];

				if (handlerHandle [queryHeader + i] < 255)
					alpha2 = (byte)((alpha2 * handlerHandle [queryHeader + i] + 0xff) >> 8);

				if (alpha2 == 0)
				  continue;

				red1 = (byte)((red1 * alpha2 + 0xff) >> 8);
				green1 = (byte)((green1 * alpha2 + 0xff) >> 8);
				blue1 = (byte)((blue1 * alpha2 + 0xff) >> 8);

				// Destination is read in the same RGBA order, with its alpha at offset 3.
				red0 = versionAvailable [previousCancel + 4 * i];
				green0 = versionAvailable [previousCancel + 4 * i + 1];
				blue0 = versionAvailable [previousCancel + 4 * i + 2];
				alpha = versionAvailable [previousCancel + 4 * i + 3];

				alpha0 = (byte)((red0 * alpha + 0xff) >> 8);
				green0 = (byte)((green0 * alpha + 0xff) >> 8);
				blue0 = (byte)((blue0 * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - alpha2);

				red0 = (byte)((Math.Max (red1 * alpha, alpha0 * alpha2) + red1 * notAlpha + alpha0 * notAlpha2 + 0xff) >> 8);
				green0 = (byte)((Math.Max (green1 * alpha, green0 * alpha2) + green1 * notAlpha + green0 * notAlpha2 + 0xff) >> 8);
				blue0 = (byte)((Math.Max (blue1 * alpha, blue0 * alpha2) + blue1 * notAlpha + blue0 * notAlpha2 + 0xff) >> 8);
				// The combined alpha is computed as in the int overloads, but the colour bytes
				// below are stored as the premultiplied sums, without the divide-by-alpha step.
				alpha = (byte)(alpha2 + alpha - ((alpha2 * alpha + 0xff) >> 8));

				// Writes all four bytes back in place, in RGBA order.
				versionAvailable [previousCancel + 4 * i] = red0;
				versionAvailable [previousCancel + 4 * i + 1] = green0;
				versionAvailable [previousCancel + 4 * i + 2] = blue0;
				versionAvailable [previousCancel + 4 * i + 3] = alpha;
			}
		}


		/// <summary>
		/// Solid packed ARGB colour blended into a four-byte RGBA destination; mask bytes come from
		/// currentCaption at handlerHandle.
		/// </summary>
		internal override void EnableStore (byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte alpha, alpha0, red0, green0, blue0, red1, green1, blue1, alpha2;
			byte red = (byte)((addressAvailable >> 16) & 0xff);
			byte green = (byte)((addressAvailable >> 8) & 0xff);
			byte blue = (byte)(addressAvailable & 0xff);

			for (int i = 0; i < valuesID; i++) {
				if (currentCaption [handlerHandle + i] == 0)
					continue;

				// Re-read per pixel so each pixel's coverage scales the original source alpha.
				alpha2 = (byte)((addressAvailable >> 24) & 0xff);

				if (currentCaption [handlerHandle + i] < 255)
					alpha2 = (byte)((alpha2 * currentCaption [handlerHandle + i] + 0xff) >> 8);

				if (alpha2 == 0)
				  continue;

				red1 = (byte)((red * alpha2 + 0xff) >> 8);
				green1 = (byte)((green * alpha2 + 0xff) >> 8);
				blue1 = (byte)((blue * alpha2 + 0xff) >> 8);

				red0 = versionAvailable [previousCancel + 4 * i];
				green0 = versionAvailable [previousCancel + 4 * i + 1];
				blue0 = versionAvailable [previousCancel + 4 * i + 2];
				alpha = versionAvailable [previousCancel + 4 * i + 3];

				alpha0 = (byte)((red0 * alpha + 0xff) >> 8);
				green0 = (byte)((green0 * alpha + 0xff) >> 8);
				blue0 = (byte)((blue0 * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - alpha2);

				red0 = (byte)((Math.Max (red1 * alpha, alpha0 * alpha2) + red1 * notAlpha + alpha0 * notAlpha2 + 0xff) >> 8);
				green0 = (byte)((Math.Max (green1 * alpha, green0 * alpha2) + green1 * notAlpha + green0 * notAlpha2 + 0xff) >> 8);
				blue0 = (byte)((Math.Max (blue1 * alpha, blue0 * alpha2) + blue1 * notAlpha + blue0 * notAlpha2 + 0xff) >> 8);
				alpha = (byte)(alpha2 + alpha - ((alpha2 * alpha + 0xff) >> 8));

				versionAvailable [previousCancel + 4 * i] = red0;
				versionAvailable [previousCancel + 4 * i + 1] = green0;
				versionAvailable [previousCancel + 4 * i + 2] = blue0;
				versionAvailable [previousCancel + 4 * i + 3] = alpha;
			}
		}


		/// <summary>
		/// Four-byte RGBA source over a three-byte RGB destination that has no alpha channel; pixel
		/// i sits at 3i in the destination and 4i in the source.
		/// </summary>
		internal override void SaveMenu (byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			// The destination is treated as fully opaque, so notAlpha is 0 and the blend reduces
			// to max(src·255, dst·a2) + dst·(255 − a2).
			byte alpha = 255;
			byte red0, green0, blue0, red1, green1, blue1, alpha1, red2, green2, blue2, alpha2;

			for (int i = 0; i < valuesID; i++) {
				if (handlerHandle [queryHeader + i] == 0)
					continue;

				red2 = addressAvailable [currentCaption + 4 * i];
				green2 = addressAvailable [currentCaption + 4 * i + 1];
				blue2 = addressAvailable [currentCaption + 4 * i + 2];

				alpha2 = addressAvailable [currentCaption + 4 * i + 3];

				if (handlerHandle [queryHeader + i] < 255)
					alpha2 = (byte)((alpha2 * handlerHandle [queryHeader + i] + 0xff) >> 8);

				if (alpha2 == 0)
				  continue;

				red2 = (byte)((red2 * alpha2 + 0xff) >> 8);
				green2 = (byte)((green2 * alpha2 + 0xff) >> 8);
				blue2 = (byte)((blue2 * alpha2 + 0xff) >> 8);

				// alpha1 takes red1 premultiplied by the fixed alpha 255, while green1 and blue1
				// are scaled in place; the red blend reads alpha1.
				red1 = versionAvailable [previousCancel + 3 * i];
				green1 = versionAvailable [previousCancel + 3 * i + 1];
				blue1 = versionAvailable [previousCancel + 3 * i + 2];

				alpha1 = (byte)((red1 * alpha + 0xff) >> 8);
				green1 = (byte)((green1 * alpha + 0xff) >> 8);
				blue1 = (byte)((blue1 * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - alpha2);

				// With an opaque destination, e.g. source red 50 at alpha2 128 (premultiplied 25)
				// over red 200: max(6375, 25600) + 200·127 + 255 = 51255, >> 8 gives 200.
				red0 = (byte)((Math.Max (red2 * alpha, alpha1 * alpha2) + red2 * notAlpha + alpha1 * notAlpha2 + 0xff) >> 8);
				green0 = (byte)((Math.Max (green2 * alpha, green1 * alpha2) + green2 * notAlpha + green1 * notAlpha2 + 0xff) >> 8);
				blue0 = (byte)((Math.Max (blue2 * alpha, blue1 * alpha2) + blue2 * notAlpha + blue1 * notAlpha2 + 0xff) >> 8);

				// Only three colour bytes are written, since the destination keeps no alpha.
				versionAvailable [previousCancel + 3 * i] = red0;
				versionAvailable [previousCancel + 3 * i + 1] = green0;
				versionAvailable [previousCancel + 3 * i + 2] = blue0;
			}
		}


		/// <summary>
		/// Solid packed ARGB colour over a three-byte RGB destination, again treated as opaque.
		/// </summary>
		internal override void SaveMenu (byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			// Same fixed alpha of 255 as the span overload, so the destination's uncovered share
			// drops out.
			byte alpha = 255;
			byte red0, green0, blue0, alpha0, red1, green1, blue1, alpha2;
			byte red = (byte)((addressAvailable >> 16) & 0xff);
			byte green = (byte)((addressAvailable >> 8) & 0xff);
			byte blue = (byte)(addressAvailable & 0xff);

			for (int i = 0; i < valuesID; i++) {
				if (currentCaption [handlerHandle + i] == 0)
					continue;

				alpha2 = (byte)((addressAvailable >> 24) & 0xff);

				if (currentCaption [handlerHandle + i] < 255)
					alpha2 = (byte)((alpha2 * currentCaption [handlerHandle + i] + 0xff) >> 8);

				if (alpha2 == 0)
				  continue;

				red1 = (byte)((red * alpha2 + 0xff) >> 8);
				green1 = (byte)((green * alpha2 + 0xff) >> 8);
				blue1 = (byte)((blue * alpha2 + 0xff) >> 8);

				red0 = versionAvailable [previousCancel + 3 * i];
				green0 = versionAvailable [previousCancel + 3 * i + 1];
				blue0 = versionAvailable [previousCancel + 3 * i + 2];

				alpha0 = (byte)((red0 * alpha + 0xff) >> 8);
				green0 = (byte)((green0 * alpha + 0xff) >> 8);
				blue0 = (byte)((blue0 * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - alpha2);

				red0 = (byte)((Math.Max (red1 * alpha, alpha0 * alpha2) + red1 * notAlpha + alpha0 * notAlpha2 + 0xff) >> 8);
				green0 = (byte)((Math.Max (green1 * alpha, green0 * alpha2) + green1 * notAlpha + green0 * notAlpha2 + 0xff) >> 8);
				blue0 = (byte)((Math.Max (blue1 * alpha, blue0 * alpha2) + blue1 * notAlpha + blue0 * notAlpha2 + 0xff) >> 8);

				versionAvailable [previousCancel + 3 * i] = red0;
				versionAvailable [previousCancel + 3 * i + 1] = green0;
				versionAvailable [previousCancel + 3 * i + 2] = blue0;
			}
		}


		/// <summary>
		/// Single-channel destination, one byte per pixel and treated as opaque, blended from a
		/// two-byte-per-pixel source.
		/// </summary>
		internal override void TestAction (byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte alpha = 255;

			for (int i = 0; i < valuesID; i++) {
				if (handlerHandle [queryHeader + i] == 0)
					continue;

				// The first source byte is the value to blend; the second acts as its alpha, and
				// the mask scales that alpha.
				byte alpha2 = addressAvailable [currentCaption + 2 * i];
				byte shape = addressAvailable [currentCaption + 2 * i + 1];

				if (handlerHandle [queryHeader + i] < 255)
					shape = (byte)((shape * handlerHandle [queryHeader + i] + 0xff) >> 8);

				if (shape == 0)
				  continue;

				// Premultiplies the source value by its coverage-scaled alpha before the blend.
				alpha2 = (byte)((alpha2 * shape + 0xff) >> 8);

				// The destination byte is premultiplied by the fixed alpha 255, which leaves it
				// nearly unchanged.
				byte src = versionAvailable [previousCancel + i];
				byte alpha1 = (byte)((src * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - shape);

				// Same lighten rule on one channel; with notAlpha 0, an opaque source keeps
				// max(value, destination).
				src = (byte)((Math.Max (alpha2 * alpha, alpha1 * shape) + alpha2 * notAlpha + alpha1 * notAlpha2 + 0xff) >> 8);
				versionAvailable [previousCancel + i] = src;
			}
		}


		/// <summary>
		/// Solid source for the single-byte destination: the low byte of addressAvailable is the
		/// value and the next byte its alpha.
		/// </summary>
		internal override void TestAction (byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte alpha = 255;
			// The gray value is constant for the call, so it is extracted once before the loop.
			byte gray = (byte)(addressAvailable & 0xff);

			for (int i = 0; i < valuesID; i++) {
				if (currentCaption [handlerHandle + i] == 0)
					continue;

				// The source alpha is read fresh for each pixel before the mask scales it.
				byte shape = (byte)((addressAvailable >> 8) & 0xff);

				if (currentCaption [handlerHandle + i] < 255)
					shape = (byte)((shape * currentCaption [handlerHandle + i] + 0xff) >> 8);

				if (shape == 0)
				  continue;

				byte alpha2 = (byte)((gray * shape + 0xff) >> 8);

				byte src = versionAvailable [previousCancel + i];
				byte alpha1 = (byte)((src * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - shape);

				src = (byte)((Math.Max (alpha2 * alpha, alpha1 * shape) + alpha2 * notAlpha + alpha1 * notAlpha2 + 0xff) >> 8);
				versionAvailable [previousCancel + i] = src;
			}
		}


		/// <summary>
		/// Two-byte gray-plus-alpha destination (value at 2i, alpha at 2i+1) blended from a
		/// two-byte source of the same layout.
		/// </summary>
		internal override void EnableDialog (byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			for (int i = 0; i < valuesID; i++) {
				if (handlerHandle [queryHeader + i] == 0)
					continue;

				byte alpha2 = addressAvailable [currentCaption + 2 * i];
				byte shape = addressAvailable [currentCaption + 2 * i + 1];

				if (handlerHandle [queryHeader + i] < 255)
					shape = (byte)((shape * handlerHandle [queryHeader + i] + 0xff) >> 8);

				if (shape == 0)
				  continue;

				alpha2 = (byte)((alpha2 * shape + 0xff) >> 8);

				// Unlike the single-byte case, the destination carries its own alpha, which
				// weights both the blend and the new alpha.
				byte src = versionAvailable [previousCancel + 2 * i];
				byte alpha = versionAvailable [previousCancel + 2 * i + 1];
				byte alpha1 = (byte)((src * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - shape);

				src = (byte)((Math.Max (alpha2 * alpha, alpha1 * shape) + alpha2 * notAlpha + alpha1 * notAlpha2 + 0xff) >> 8);

				// Union of source and destination alpha, the same formula as the colour overloads;
				// the value byte is stored premultiplied, not divided back.
				alpha = (byte)(shape + alpha - ((shape * alpha + 0xff) >> 8));

				versionAvailable [previousCancel + 2 * i] = src;
				versionAvailable [previousCancel + 2 * i + 1] = alpha;
			}
		}


		/// <summary>
		/// Solid gray source (low byte the value, next byte its alpha) blended into a two-byte
		/// gray-plus-alpha destination.
		/// </summary>
		internal override void EnableDialog (byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte gray = (byte)(addressAvailable & 0xff);

			for (int i = 0; i < valuesID; i++) {
				if (currentCaption [handlerHandle + i] == 0)
					continue;

				byte shape = (byte)((addressAvailable >> 8) & 0xff);

				if (currentCaption [handlerHandle + i] < 255)
					shape = (byte)((shape * currentCaption [handlerHandle + i] + 0xff) >> 8);

				if (shape == 0)
				  continue;

				// Premultiplies the constant gray by this pixel's coverage-scaled alpha.
				byte alpha2 = (byte)((gray * shape + 0xff) >> 8);

				byte src = versionAvailable [previousCancel + 2 * i];
				byte alpha = versionAvailable [previousCancel + 2 * i + 1];
				byte alpha1 = (byte)((src * alpha + 0xff) >> 8);

				byte notAlpha, notAlpha2;

				notAlpha = (byte)(0xff - alpha);
				notAlpha2 = (byte)(0xff - shape);

				src = (byte)((Math.Max (alpha2 * alpha, alpha1 * shape) + alpha2 * notAlpha + alpha1 * notAlpha2 + 0xff) >> 8);

				alpha = (byte)(shape + alpha - ((shape * alpha + 0xff) >> 8));

				versionAvailable [previousCancel + 2 * i] = src;
				versionAvailable [previousCancel + 2 * i + 1] = alpha;
			}
		}
	}
}
