/*
 * Composites source pixels into a destination buffer in place by linear interpolation, but at half
 * the source opacity. Every overload halves the effective source alpha with integer division, so
 * 255 becomes 127 and 1 becomes 0, which skips the pixel. The weight becomes a double fraction Tn.
 * Where the destination has alpha, the new alpha is Da + Tn − Da·Tn and Tn is divided by it, so
 * the color receives the source's share of the result. Channels are then set to old·(1 − Tn) +
 * new·Tn and truncated by the byte cast, using the same buffer layouts as DockingPaneFactory.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the same OutlineList entry points as DockingPaneFactory, replacing the
	/// brighter-wins formula with a half-strength linear mix.
	/// </summary>
	internal class DriveType : OutlineList
	{
		public DriveType() { }
		/// <summary>
		/// This overload has no early mask check, because a zero mask makes the scaled alpha 0 and
		/// the pixel is then skipped by the test below.
		/// </summary>
		internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte a, r, g, b, newMaxValue, oldR, oldG, oldB;
			double An, Tn;
			for (int i = 0; i < activeTimer; ++i)
			{
				// Scales the source alpha by the mask with the (x·y + 255) >> 8 approximation,
				// then halves it. For example, alpha 255 with mask 255 gives 255, which halves to
				// 127.
				newMaxValue = (byte)((((optionsCount[sessionSet + i] >> 24) & 255)
					* nodeCache[lastWrapper + i] + 255) >> 8);

				newMaxValue /= 2;

				if (newMaxValue != 0)
				{
					if (newMaxValue == 255)
					{
						versionCache[currentHandler + i] = optionsCount[sessionSet + i];
					}
					else
					{
						r = (byte)(optionsCount[sessionSet + i] >> 16);
						g = (byte)(optionsCount[sessionSet + i] >> 8);
						b = (byte)(optionsCount[sessionSet + i]);

						a = (byte)(versionCache[currentHandler + i] >> 24);
						oldR = (byte)(versionCache[currentHandler + i] >> 16);
						oldG = (byte)(versionCache[currentHandler + i] >> 8);
						oldB = (byte)(versionCache[currentHandler + i]);

						Tn = newMaxValue / 255d;

						// An opaque destination stays opaque and keeps Tn unchanged. Otherwise
						// alpha grows toward the source and Tn becomes the source's fraction of
						// the new alpha. On a fully transparent destination An equals Tn, so Tn
						// becomes 1 and the color is taken entirely from the source.
						if (a != 255)
						{
							An = a / 255d;
							An = An + Tn - An * Tn;
							a = (byte)(An * 255);
							Tn /= An;
						}

						double iTn = 1 - Tn;

						// Mixes each channel linearly; the byte cast truncates toward zero rather
						// than rounding.
						oldB = (byte)(oldB * iTn + b * Tn);
						oldG = (byte)(oldG * iTn + g * Tn);
						oldR = (byte)(oldR * iTn + r * Tn);

						versionCache[currentHandler + i] = (a << 24)
							+ (oldR << 16) + (oldG << 8) + (oldB);
					}
				}
			}
		}

		/// <summary>
		/// For a solid ARGB color over ARGB ints, the color is unpacked once and the mask scales
		/// the color's alpha for each pixel before halving.
		/// </summary>
		internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte a, r, g, b, newMaxValue;
			byte optionR = (byte)(optionsCount >> 16);
			byte optionG = (byte)(optionsCount >> 8);
			byte optionB = (byte)(optionsCount);
			byte optionA = (byte)(optionsCount >> 24);

			for (int i = 0; i < activeTimer; ++i)
			{
				newMaxValue = (byte)(optionA * sessionSet[nodeCache + i] + 255 >> 8);

				newMaxValue /= 2;

				if (newMaxValue != 0)
				{
					if (newMaxValue == 255)
					{
						versionCache[currentHandler + i] = optionsCount;
					}
					else
					{
						a = (byte)(versionCache[currentHandler + i] >> 24);
						r = (byte)(versionCache[currentHandler + i] >> 16);
						g = (byte)(versionCache[currentHandler + i] >> 8);
						b = (byte)(versionCache[currentHandler + i]);
						double Tn = newMaxValue / 255d;

						if (a != 255)
						{
							double An = a / 255d;
							An = An + Tn - An * Tn;
							a = (byte)(An * 255);
							Tn /= An;
						}

						double invTn = 1 - Tn;

						b = (byte)(b * invTn + optionB * Tn);
						g = (byte)(g * invTn + optionG * Tn);
						r = (byte)(r * invTn + optionR * Tn);

						versionCache[currentHandler + i] = (a << 24)
								   + (r << 16) + (g << 8) + (b);
					}
				}
			}
		}

		/// <summary>
		/// For RGBA bytes, the source alpha is halved first and the mask enters the double
		/// computation as Tn = mask · halfAlpha / 255 / 255, so no integer rounding happens between
		/// the two factors.
		/// </summary>
		internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte a, r, g, b, newMaxValue, oldR, oldG, oldB;
			double An, Tn, invTn;

			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					newMaxValue = optionsCount[sessionSet + 4 * i + 3];

					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						r = optionsCount[sessionSet + 4 * i];
						g = optionsCount[sessionSet + 4 * i + 1];
						b = optionsCount[sessionSet + 4 * i + 2];

						oldR = versionCache[currentHandler + 4 * i];
						oldG = versionCache[currentHandler + 4 * i + 1];
						oldB = versionCache[currentHandler + 4 * i + 2];
						a = versionCache[currentHandler + 4 * i + 3];

						// The int product mask · newMaxValue is at most 255 · 127 before the
						// conversion to double, so it cannot overflow.
						Tn = (nodeCache[lastWrapper + i] * newMaxValue / 255d) / 255d;

						if (a != 255)
						{
							An = a / 255d;

							An = An + Tn - An * Tn;

							a = (byte)(An * 255);
							Tn /= An;
						}

						invTn = 1 - Tn;

						oldB = (byte)(oldB * invTn + b * Tn);
						oldG = (byte)(oldG * invTn + g * Tn);
						oldR = (byte)(oldR * invTn + r * Tn);

						versionCache[currentHandler + 4 * i] = oldR;
						versionCache[currentHandler + 4 * i + 1] = oldG;
						versionCache[currentHandler + 4 * i + 2] = oldB;
						versionCache[currentHandler + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// This solid-color RGBA form halves the alpha before scaling it by the mask, the reverse
		/// of the order used in the solid ARGB int form.
		/// </summary>
		internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte a, r, g, b, newMaxValue;
			byte optionR = (byte)(optionsCount >> 16);
			byte optionG = (byte)(optionsCount >> 8);
			byte optionB = (byte)(optionsCount);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					newMaxValue = (byte)(optionsCount >> 24);
					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						// Both factors are nonzero here, and (x·y + 255) >> 8 is at least 1 for
						// any such pair (1·1 + 255 = 256 gives 1), so Tn below is never 0.
						newMaxValue = (byte)(newMaxValue * sessionSet[nodeCache + i] + 255 >> 8);
						if (newMaxValue == 255)
						{
							versionCache[currentHandler + 4 * i] = optionR;
							versionCache[currentHandler + 4 * i + 1] = optionG;
							versionCache[currentHandler + 4 * i + 2] = optionB;
							versionCache[currentHandler + 4 * i + 3] = newMaxValue;
						}
						else
						{
							r = versionCache[currentHandler + 4 * i];
							g = versionCache[currentHandler + 4 * i + 1];
							b = versionCache[currentHandler + 4 * i + 2];
							a = versionCache[currentHandler + 4 * i + 3];

							double Tn = newMaxValue / 255d;

							if (a != 255)
							{
								double An = a / 255d;

								An = An + Tn - An * Tn;

								a = (byte)(An * 255);
								Tn /= An;
							}

							double invTn = 1 - Tn;

							b = (byte)(b * invTn + optionB * Tn);
							g = (byte)(g * invTn + optionG * Tn);
							r = (byte)(r * invTn + optionR * Tn);

							versionCache[currentHandler + 4 * i] = r;
							versionCache[currentHandler + 4 * i + 1] = g;
							versionCache[currentHandler + 4 * i + 2] = b;
							versionCache[currentHandler + 4 * i + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is a single byte per pixel with value/weight source pairs. The second
		/// byte is the weight, which is halved; the first byte is the value mixed in. There is no
		/// alpha to update.
		/// </summary>
		internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte a, newMaxValue, stepG;

			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					newMaxValue = optionsCount[sessionSet + 2 * i + 1];

					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						stepG = optionsCount[sessionSet + 2 * i];
						a = versionCache[currentHandler + i];
						double Tn = nodeCache[lastWrapper + i] * newMaxValue / 255d / 255d;
						double iTn = 1 - Tn;

						a = (byte)(a * iTn + stepG * Tn);

						versionCache[currentHandler + i] = a;
					}
				}
			}
		}

		/// <summary>
		/// In this solid form, bits 8–15 hold the weight and the low byte holds the value, in the
		/// same order as the source pairs.
		/// </summary>
		internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte a, newMaxValue;
			byte optionG = (byte)(optionsCount >> 8);
			byte optionA = (byte)(optionsCount);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					newMaxValue = optionG;
					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						a = versionCache[currentHandler + i];
						double Tn = sessionSet[nodeCache + i] * newMaxValue / 255d / 255d;
						double iTn = 1 - Tn;

						a = (byte)(a * iTn + optionA * Tn);

						versionCache[currentHandler + i] = a;
					}
				}
			}
		}

		/// <summary>
		/// For value/alpha destination pairs, the value is mixed like a color channel and the alpha
		/// is merged with the same union-and-renormalize step used for RGBA pixels.
		/// </summary>
		internal override void JoinImage(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte newMaxValue, stepG, oldR, oldA;

			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					newMaxValue = optionsCount[sessionSet + 2 * i + 1];
					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						stepG = optionsCount[sessionSet + 2 * i];

						oldR = versionCache[currentHandler + 2 * i];
						oldA = versionCache[currentHandler + 2 * i + 1];

						double Tn = nodeCache[lastWrapper + i] * newMaxValue / 255d / 255d;

						// Tn2 plays the same role here that An plays in the color overloads: it is
						// the merged alpha fraction that Tn is divided by.
						if (oldA != 255)
						{
							double Tn2 = oldA / 255d;

							Tn2 = Tn2 + Tn - Tn2 * Tn;

							oldA = (byte)(Tn2 * 255);
							Tn /= Tn2;
						}

						double iTn = 1 - Tn;

						oldR = (byte)(oldR * iTn + stepG * Tn);

						versionCache[currentHandler + 2 * i] = oldR;
						versionCache[currentHandler + 2 * i + 1] = oldA;
					}
				}
			}
		}

		/// <summary>
		/// In this solid form for value/alpha pairs, the weight and value come from the low two
		/// bytes of optionsCount.
		/// </summary>
		internal override void JoinImage(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte a, newMaxValue, oldR;
			byte optionG = (byte)(optionsCount >> 8);
			byte optionA = (byte)(optionsCount);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					newMaxValue = optionG;
					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						oldR = versionCache[currentHandler + 2 * i];
						a = versionCache[currentHandler + 2 * i + 1];

						double Tn = sessionSet[nodeCache + i] * newMaxValue / 255d / 255d;

						if (a != 255)
						{
							double Tn2 = a / 255d;

							Tn2 = Tn2 + Tn - Tn2 * Tn;

							a = (byte)(Tn2 * 255);
							Tn /= Tn2;
						}

						double iTn = 1 - Tn;

						oldR = (byte)(oldR * iTn + optionA * Tn);

						versionCache[currentHandler + 2 * i] = oldR;
						versionCache[currentHandler + 2 * i + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// The destination is RGB with 3 bytes per pixel. With no destination alpha, Tn is used
		/// directly and is never renormalized.
		/// </summary>
		internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte b, g, r, originAlpha, stepR, stepG, stepB;

			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					originAlpha = optionsCount[sessionSet + 4 * i + 3];
					originAlpha /= 2;

					if (originAlpha != 0)
					{
						stepR = optionsCount[sessionSet + 4 * i];
						stepG = optionsCount[sessionSet + 4 * i + 1];
						stepB = optionsCount[sessionSet + 4 * i + 2];

						r = versionCache[currentHandler + 3 * i];
						g = versionCache[currentHandler + 3 * i + 1];
						b = versionCache[currentHandler + 3 * i + 2];

						// For example, source alpha 200 halves to 100, and with a full mask Tn =
						// 255·100/255/255 ≈ 0.39, so about 39% of the source color is mixed in.
						double Tn = nodeCache[lastWrapper + i] * originAlpha / 255d / 255d;

						double invTn = 1 - Tn;

						b = (byte)(b * invTn + stepB * Tn);
						g = (byte)(g * invTn + stepG * Tn);
						r = (byte)(r * invTn + stepR * Tn);

						versionCache[currentHandler + 3 * i] = r;
						versionCache[currentHandler + 3 * i + 1] = g;
						versionCache[currentHandler + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// In the solid-color form for RGB bytes, color and alpha are unpacked once, and the
		/// halving is repeated per pixel from the stored alpha.
		/// </summary>
		internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte b, g, r, newMaxValue;
			byte originAlpha = (byte)(optionsCount >> 24);
			byte stepR = (byte)(optionsCount >> 16);
			byte stepG = (byte)(optionsCount >> 8);
			byte stepB = (byte)(optionsCount);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					newMaxValue = originAlpha;
					newMaxValue /= 2;

					if (newMaxValue != 0)
					{
						r = versionCache[currentHandler + 3 * i];
						g = versionCache[currentHandler + 3 * i + 1];
						b = versionCache[currentHandler + 3 * i + 2];

						double Tn = sessionSet[nodeCache + i] * newMaxValue / 255d / 255d;

						double invTn = 1 - Tn;

						b = (byte)(b * invTn + stepB * Tn);
						g = (byte)(g * invTn + stepG * Tn);
						r = (byte)(r * invTn + stepR * Tn);

						versionCache[currentHandler + 3 * i] = r;
						versionCache[currentHandler + 3 * i + 1] = g;
						versionCache[currentHandler + 3 * i + 2] = b;
					}
				}
			}
		}
	}
}
