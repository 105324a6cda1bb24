/*
 * Composites a span of source pixels onto a destination buffer under a per-pixel coverage mask,
 * combining colours with the screen formula s + d − s·d in 8-bit fixed point. Every overload runs
 * the same steps for each pixel. It skips a pixel whose mask byte is zero, scales the source
 * channels by the mask byte and premultiplies the source colour by its scaled alpha. It then
 * premultiplies the destination colour by its own alpha (taken as 255 where the destination has
 * none), screens the two and writes the result back in place. SearchFunction handles four-channel
 * pixels packed into ints or laid out as four bytes, PrintStore handles three-byte destinations
 * without alpha, and InsertToolbox handles one-byte destinations; each comes in a form reading a
 * source array and a form taking one packed colour for the whole span.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no fields, so calls share no state and one instance can serve any number of spans.
	/// </summary>
	internal class DockingPaneCollection: BuilderTable
	{
		public 			DockingPaneCollection							(								)
		{
		}

		/// <summary>
		/// Blends pathMap pixels from sessionCollection (from captionList) into optionsDisposed
		/// (from nextOptions), with mask bytes from currentUrl at currentCaption. All three arrays
		/// are indexed by the same step _s, so each needs pathMap entries past its offset.
		/// Otherwise an IndexOutOfRangeException is thrown part-way through, after earlier pixels
		/// have already been written.
		/// </summary>
		internal override void 			SearchFunction								(int[] 				optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, int[] 			sessionCollection
																					, int 				captionList
																					, byte[] 			currentUrl
																					, int 				currentCaption
																					)
		{
			{
				byte 						a
										,	b
										,	c
										,	d
										,	e
										,	f
										,	g
										,	h
										,	i
										,	j
										,	k
										,	l
										,	m
										,	n
										;

				int 						prevOpt
										;

				int 						prevRend
										;

				// With pathMap of zero or less the body never runs and the destination is
				// untouched.
				for (int _s = 0; _s < pathMap; _s++)
				{
					// A zero mask byte means no coverage, so the pixel is skipped before any
					// source or destination read.
					if (currentUrl[currentCaption + _s] != 0)
					{

						{
							prevOpt = sessionCollection[captionList + _s];
							// Ints are packed with alpha in the top byte and three colour bytes
							// below it, the first colour in bits 16–23.
							h = (byte)((prevOpt >> 24) & 0xff);
							i = (byte)((prevOpt >> 16) & 0xff);
							j = (byte)((prevOpt >> 8) & 0xff);
							k = (byte)((prevOpt) & 0xff);

							// (x * m + 255) >> 8 approximates x·m/255: with x = 200 and m = 128,
							// (25600 + 255) >> 8 = 100. A mask byte of 255 returns x exactly,
							// since x * 255 + 255 = 256x + (255 − x), so that case skips the
							// multiplication.
							if (currentUrl[currentCaption + _s] < 255)
							{
								i = (byte)((i * currentUrl[currentCaption + _s] + 255) >> 8);
								j = (byte)((j * currentUrl[currentCaption + _s] + 255) >> 8);
								k = (byte)((k * currentUrl[currentCaption + _s] + 255) >> 8);
								// Alpha is scaled by the mask too, so partial coverage weakens the
								// source's contribution to the alpha union below.
								h = (byte)((h * currentUrl[currentCaption + _s] + 255) >> 8);
							}
							// The +255 rounding keeps any nonzero product at 1 or more, so h is
							// zero here only when the source alpha itself is zero; such pixels
							// leave the destination as it is.
							if (h != 0)
							{
								// The source colour is premultiplied by its scaled alpha, so under
								// a partial mask the colour bytes carry the mask factor twice:
								// once from the scaling above and once through h.
								l = (byte)((i * h + 255) >> 8);
								m = (byte)((j * h + 255) >> 8);
								n = (byte)((k * h + 255) >> 8);

								prevRend = optionsDisposed[nextOptions + _s];
								a = (byte)((prevRend >> 24) & 0xff);
								b = (byte)((prevRend >> 16) & 0xff);
								c = (byte)((prevRend >> 8) & 0xff);
								d = (byte)((prevRend) & 0xff);

								// The destination colour is likewise premultiplied by its own
								// alpha before the screen step.
								e = (byte)((b * a + 255) >> 8);
								f = (byte)((c * a + 255) >> 8);
								g = (byte)((d * a + 255) >> 8);
								// Screen per channel: with l = 200 and e = 100, (20000 + 255) >> 8
								// = 79, giving 200 + 100 − 79 = 221. With both inputs at 255 the
								// result is 255.
								b = (byte)(l + e - ((l * e + 255) >> 8));
								c = (byte)(m + f - ((m * f + 255) >> 8));
								d = (byte)(n + g - ((n * g + 255) >> 8));
								// Alpha uses the same formula, the usual union h + a − h·a.
								a = (byte)(h + a - ((h * a + 255) >> 8));

								// Bytes are reassembled in the unpacking order. An alpha of 128 or
								// more lands in the sign bit, making the int negative, which the
								// >> and & 0xff unpacking reads back correctly.
								optionsDisposed[nextOptions + _s] = (a << 24) + (b << 16) + (c << 8) + d;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but every covered pixel uses the one packed colour in
		/// sessionCollection, and the mask comes from captionList at currentUrl.
		/// </summary>
		internal override void			SearchFunction								(int[] 				optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, int 				sessionCollection
																					, byte[] 			captionList
																					, int 				currentUrl
																					)
		{
			{
				byte						a
										,	b
										,	c
										,	d
										,	e
										,	f
										,	g
										,	h
										,	i
										,	j
										,	k
										,	l
										,	m
										,	n
										;

				int 						prevOpt
										;

				int 						prevRend
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (captionList[currentUrl + _s] != 0)
					{

							// The colour is unpacked again on each iteration because the mask
							// scaling below overwrites h, i, j and k.
							prevOpt = sessionCollection;
							h = (byte)((prevOpt >> 24) & 0xff);
							i = (byte)((prevOpt >> 16) & 0xff);
							j = (byte)((prevOpt >> 8) & 0xff);
							k = (byte)((prevOpt) & 0xff);
							if (captionList[currentUrl + _s] < 255)
							{
								i = (byte)((i * captionList[currentUrl + _s] + 255) >> 8);
								j = (byte)((j * captionList[currentUrl + _s] + 255) >> 8);
								k = (byte)((k * captionList[currentUrl + _s] + 255) >> 8);
								h = (byte)((h * captionList[currentUrl + _s] + 255) >> 8);
							}
							if (h != 0)
							{
								l = (byte)((i * h + 255) >> 8);
								m = (byte)((j * h + 255) >> 8);
								n = (byte)((k * h + 255) >> 8);

								prevRend = optionsDisposed[nextOptions + _s];
								a = (byte)((prevRend >> 24) & 0xff);
								b = (byte)((prevRend >> 16) & 0xff);
								c = (byte)((prevRend >> 8) & 0xff);
								d = (byte)((prevRend) & 0xff);

								e = (byte)((b * a + 255) >> 8);
								f = (byte)((c * a + 255) >> 8);
								g = (byte)((d * a + 255) >> 8);
								b = (byte)(l + e - ((l * e + 255) >> 8));
								c = (byte)(m + f - ((m * f + 255) >> 8));
								d = (byte)(n + g - ((n * g + 255) >> 8));
								a = (byte)(h + a - ((h * a + 255) >> 8));

								optionsDisposed[nextOptions + _s] = (a << 24) + (b << 16) + (c << 8) + d;
							}
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form: source and destination hold four bytes per pixel, colour bytes first
		/// and alpha last, so pixel _s sits at offset + 4 * _s. The mask still advances one byte
		/// per pixel.
		/// </summary>
		internal override void			SearchFunction								(byte[] 			optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, byte[] 			sessionCollection
																					, int 				captionList
																					, byte[] 			currentUrl
																					, int 				currentCaption
																					)
		{
			{
				byte 						a
										,	b
										,	c
										,	d
										,	e
										,	f
										,	g
										,	h
										,	i
										,	j
										,	k
										,	l
										,	m
										,	n
										;

				int 						prevOpt
										;

				int 						prevRend
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (currentUrl[currentCaption + _s] != 0)
					{

							prevOpt = captionList + 4 * _s;
							i = sessionCollection[prevOpt];
							j = sessionCollection[prevOpt + 1];
							k = sessionCollection[prevOpt + 2];
							// Byte 3 is alpha here, unlike the int layout, where alpha is the most
							// significant byte.
							h = sessionCollection[prevOpt + 3];

							if (currentUrl[currentCaption + _s] < 255)
							{
								i = (byte)((i * currentUrl[currentCaption + _s] + 255) >> 8);
								j = (byte)((j * currentUrl[currentCaption + _s] + 255) >> 8);
								k = (byte)((k * currentUrl[currentCaption + _s] + 255) >> 8);
								h = (byte)((h * currentUrl[currentCaption + _s] + 255) >> 8);
							}
							if (h != 0)
							{
								l = (byte)((i * h + 255) >> 8);
								m = (byte)((j * h + 255) >> 8);
								n = (byte)((k * h + 255) >> 8);

								prevRend = nextOptions + 4 * _s;
								b = optionsDisposed[prevRend];
								c = optionsDisposed[prevRend + 1];
								d = optionsDisposed[prevRend + 2];
								a = optionsDisposed[prevRend + 3];

								e = (byte)((b * a + 255) >> 8);
								f = (byte)((c * a + 255) >> 8);
								g = (byte)((d * a + 255) >> 8);
								b = (byte)(l + e - ((l * e + 255) >> 8));
								c = (byte)(m + f - ((m * f + 255) >> 8));
								d = (byte)(n + g - ((n * g + 255) >> 8));
								a = (byte)(h + a - ((h * a + 255) >> 8));

								// Results go back in the byte order they were read, alpha last.
								optionsDisposed[prevRend] = b;
								optionsDisposed[prevRend + 1] = c;
								optionsDisposed[prevRend + 2] = d;
								optionsDisposed[prevRend + 3] = a;
							}
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination blended with one packed int colour. The int is unpacked
		/// alpha-first as in the int overloads, and the result is written in byte layout.
		/// </summary>
		internal override void			SearchFunction								(byte[] 			optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, int 				sessionCollection
																					, byte[] 			captionList
																					, int 				currentUrl
																					)
		{
			{
				byte 						a
										,	b
										,	c
										,	d
										,	e
										,	f
										,	g
										,	h
										,	i
										,	j
										,	k
										,	l
										,	m
										,	n
										;

				int 						prevOpt
										;

				int 						prevRend
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (captionList[currentUrl + _s] != 0)
					{

							prevOpt = sessionCollection;
							h = (byte)((prevOpt >> 24) & 0xff);
							i = (byte)((prevOpt >> 16) & 0xff);
							j = (byte)((prevOpt >> 8) & 0xff);
							k = (byte)((prevOpt) & 0xff);

							if (captionList[currentUrl + _s] < 255)
							{
								i = (byte)((i * captionList[currentUrl + _s] + 255) >> 8);
								j = (byte)((j * captionList[currentUrl + _s] + 255) >> 8);
								k = (byte)((k * captionList[currentUrl + _s] + 255) >> 8);
								h = (byte)((h * captionList[currentUrl + _s] + 255) >> 8);
							}
							if (h != 0)
							{
								l = (byte)((i * h + 255) >> 8);
								m = (byte)((j * h + 255) >> 8);
								n = (byte)((k * h + 255) >> 8);

								prevRend = nextOptions + 4 * _s;
								b = optionsDisposed[prevRend];
								c = optionsDisposed[prevRend + 1];
								d = optionsDisposed[prevRend + 2];
								a = optionsDisposed[prevRend + 3];

								e = (byte)((b * a + 255) >> 8);
								f = (byte)((c * a + 255) >> 8);
								g = (byte)((d * a + 255) >> 8);
								b = (byte)(l + e - ((l * e + 255) >> 8));
								c = (byte)(m + f - ((m * f + 255) >> 8));
								d = (byte)(n + g - ((n * g + 255) >> 8));
								a = (byte)(h + a - ((h * a + 255) >> 8));

								optionsDisposed[prevRend] = b;
								optionsDisposed[prevRend + 1] = c;
								optionsDisposed[prevRend + 2] = d;
								optionsDisposed[prevRend + 3] = a;
							}
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination pixels without alpha: the destination counts as fully opaque,
		/// colours are screened as before, and no alpha byte is read or written.
		/// </summary>
		internal override void			PrintStore									(byte[] 			optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, byte[] 			sessionCollection
																					, int 				captionList
																					, byte[] 			currentUrl
																					, int 				currentCaption
																					)
		{
			// c1 is the fixed destination alpha of 255. Multiplying by it with the rounding
			// formula returns the byte unchanged, (b * 255 + 255) >> 8 = b, so e, f and g equal
			// the destination colours.
			byte 						c1 = 255
										;

			{
				byte 						b
										,	c
										,	d
										,	e
										,	f
										,	g
										,	h
										,	i
										,	j
										,	k
										,	l
										,	m
										,	n
										;

				int 						prevOpt
										;

				int 						prevRend
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (currentUrl[currentCaption + _s] != 0)
					{

							prevOpt = captionList + 4 * _s;
							i = sessionCollection[prevOpt];
							j = sessionCollection[prevOpt + 1];
							k = sessionCollection[prevOpt + 2];
							h = sessionCollection[prevOpt + 3];

							if (currentUrl[currentCaption + _s] < 255)
							{
								i = (byte)((i * currentUrl[currentCaption + _s] + 255) >> 8);
								j = (byte)((j * currentUrl[currentCaption + _s] + 255) >> 8);
								k = (byte)((k * currentUrl[currentCaption + _s] + 255) >> 8);
								h = (byte)((h * currentUrl[currentCaption + _s] + 255) >> 8);
							}
							if (h != 0)
							{
								l = (byte)((i * h + 255) >> 8);
								m = (byte)((j * h + 255) >> 8);
								n = (byte)((k * h + 255) >> 8);

								// Destination pixels advance three bytes while source pixels
								// advance four, so the two offsets move apart along the span.
								prevRend = nextOptions + 3 * _s;
								b = optionsDisposed[prevRend];
								c = optionsDisposed[prevRend + 1];
								d = optionsDisposed[prevRend + 2];

								e = (byte)((b * c1 + 255) >> 8);
								f = (byte)((c * c1 + 255) >> 8);
								g = (byte)((d * c1 + 255) >> 8);
								b = (byte)(l + e - ((l * e + 255) >> 8));
								c = (byte)(m + f - ((m * f + 255) >> 8));
								d = (byte)(n + g - ((n * g + 255) >> 8));

								optionsDisposed[prevRend] = b;
								optionsDisposed[prevRend + 1] = c;
								optionsDisposed[prevRend + 2] = d;
							}
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the three-byte blend. The packed alpha still weights the source
		/// through h, but only the three colour bytes are stored.
		/// </summary>
		internal override void			PrintStore									(byte[] 			optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, int 				sessionCollection
																					, byte[] 			captionList
																					, int 				currentUrl
																					)
		{
			byte 						c1 = 255
										;

			{
				byte 						b
										,	c
										,	d
										,	e
										,	f
										,	g
										,	h
										,	i
										,	j
										,	k
										,	l
										,	m
										,	n
										;

				int 						prevOpt
										;

				int 						prevRend
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (captionList[currentUrl + _s] != 0)
					{

							prevOpt = sessionCollection;
							h = (byte)((prevOpt >> 24) & 0xff);
							i = (byte)((prevOpt >> 16) & 0xff);
							j = (byte)((prevOpt >> 8) & 0xff);
							k = (byte)((prevOpt) & 0xff);

							if (captionList[currentUrl + _s] < 255)
							{
								i = (byte)((i * captionList[currentUrl + _s] + 255) >> 8);
								j = (byte)((j * captionList[currentUrl + _s] + 255) >> 8);
								k = (byte)((k * captionList[currentUrl + _s] + 255) >> 8);
								h = (byte)((h * captionList[currentUrl + _s] + 255) >> 8);
							}
							if (h != 0)
							{
								l = (byte)((i * h + 255) >> 8);
								m = (byte)((j * h + 255) >> 8);
								n = (byte)((k * h + 255) >> 8);

								prevRend = nextOptions + 3 * _s;
								b = optionsDisposed[prevRend];
								c = optionsDisposed[prevRend + 1];
								d = optionsDisposed[prevRend + 2];

								e = (byte)((b * c1 + 255) >> 8);
								f = (byte)((c * c1 + 255) >> 8);
								g = (byte)((d * c1 + 255) >> 8);
								b = (byte)(l + e - ((l * e + 255) >> 8));
								c = (byte)(m + f - ((m * f + 255) >> 8));
								d = (byte)(n + g - ((n * g + 255) >> 8));

								optionsDisposed[prevRend] = b;
								optionsDisposed[prevRend + 1] = c;
								optionsDisposed[prevRend + 2] = d;
							}
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form: the destination holds one byte per pixel and the source holds two,
		/// value then alpha. The mask scaling, premultiply and screen steps run on that one
		/// channel, with the destination taken as opaque.
		/// </summary>
		internal override void			InsertToolbox								(byte[] 			optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, byte[] 			sessionCollection
																					, int 				captionList
																					, byte[] 			currentUrl
																					, int 				currentCaption
																					)
		{
			byte						c1 = 255
										;

			{
				byte 						b
										,	c
										,	d
										,	e
										,	f
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (currentUrl[currentCaption + _s] != 0)
					{

							// e is the value byte and d the alpha byte of the two-byte source
							// pixel at captionList + 2 * _s.
							e = sessionCollection[captionList + 2 * _s];
							d = sessionCollection[captionList + 2 * _s + 1];

							if (currentUrl[currentCaption + _s] < 255)
							{
								e = (byte)((e * currentUrl[currentCaption + _s] + 255) >> 8);
								d = (byte)((d * currentUrl[currentCaption + _s] + 255) >> 8);
							}
							// As in the four-channel forms, d is zero here only when the source
							// alpha byte is zero, and the destination byte is then kept.
							if (d != 0)
							{
								f = (byte)((e * d + 255) >> 8);
								b = optionsDisposed[nextOptions + _s];
								c = (byte)((b * c1 + 255) >> 8);
								// Screen of the premultiplied value f over the destination byte: f
								// = 128 and c = 128 gives 128 + 128 − 64 = 192.
								b = (byte)(f + c - ((f * c + 255) >> 8));

								optionsDisposed[nextOptions + _s] = b;
							}
					}
				}
			}
		}

		/// <summary>
		/// Solid form of the single-channel blend, reading value and alpha from one int for every
		/// covered pixel.
		/// </summary>
		internal override void			InsertToolbox								(byte[] 			optionsDisposed
																					, int 				nextOptions
																					, int 				pathMap
																					, int 				sessionCollection
																					, byte[] 			captionList
																					, int 				currentUrl
																					)
		{
			byte						c1 = 255
										;

			{
				byte 						b
										,	c
										,	d
										,	e
										,	f
										;

				for (int _s = 0; _s < pathMap; _s++)
				{
					if (captionList[currentUrl + _s] != 0)
					{

							// Only the low 16 bits of the int are used, alpha in bits 8–15 and
							// value in bits 0–7, a packing different from the four-channel
							// overloads.
							d = (byte)((sessionCollection >> 8) & 0xff);
							e = (byte)((sessionCollection) & 0xff);

							if (captionList[currentUrl + _s] < 255)
							{
								e = (byte)((e * captionList[currentUrl + _s] + 255) >> 8);
								d = (byte)((d * captionList[currentUrl + _s] + 255) >> 8);
							}
							if (d != 0)
							{
								f = (byte)((e * d + 255) >> 8);
								b = optionsDisposed[nextOptions + _s];
								c = (byte)((b * c1 + 255) >> 8);
								b = (byte)(f + c - ((f * c + 255) >> 8));

								optionsDisposed[nextOptions + _s] = b;
							}
					}
				}
			}
		}
	}
}
