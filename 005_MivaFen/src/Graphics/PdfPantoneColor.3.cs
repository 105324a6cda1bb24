/*
 * Builds a batch of named spot colors as static read-only properties of PdfPantoneColor, and each
 * one is rebuilt from scratch on every read. A getter creates a PdfExponentialFunction and sets
 * its C1 array to four numbers. It pairs that function, as the tint transform, with a colorant
 * from SelectionResolver.NavigateProcess for an integer specific to the property, then wraps the
 * resulting PdfSeparationColorSpace in a new PdfPantoneColor. No state is shared between
 * properties or kept between reads, so any call order works and each caller owns what it receives.
 * Under the PDF type 2 (exponential) function rules, C1 is the output at tint 1, so these arrays
 * fix what a full-strength tint maps to.
 */
namespace MivaFen.Graphics
{
	using MivaFen.PdfFunctions;
	using MivaFen.Xamarin.iOS;

	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// The getter runs again on every read, so two reads give two distinct PdfPantoneColor
		/// objects, each with its own function and color space; caching the result is left to the
		/// caller.
		/// </summary>
		public static PdfPantoneColor PANTONE1635
		{
			get
			{
				// The function is finished before the color space is created because the object
				// initializer below takes it as the tint transform. The meaning of the true
				// argument lies in the PdfExponentialFunction constructor.
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// The four entries make the tint transform produce four components, and at tint 1
				// the output equals C1. The long decimals are single-precision values widened to
				// double: 0.38999998569488525 stands for 0.39 and 0.47999998927116394 for 0.48, so
				// full tint gives about {0, 0.39, 0.48, 0}.
				function.C1 = new double[] { 0, 0.38999998569488525, 0.47999998927116394, 0 };

				// The colorant comes from NavigateProcess with this property's own integer, and
				// the tint function comes from the lines above; the two are set independently, so
				// editing one does not change the other.
				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(37910),
					TintTransform = function
				};

				// This color space instance goes only to the returned object; no other property or
				// later read shares it.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Built the same way as PANTONE1635; only the C1 numbers and the NavigateProcess integer
		/// differ.
		/// </summary>
		public static PdfPantoneColor PANTONE1645
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// Full tint gives about {0, 0.49, 0.66, 0}, higher than PANTONE1635 in the second
				// and third places.
				function.C1 = new double[] { 0, 0.49000000953674316, 0.6600000262260437, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(37939),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1655
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.63, 0.91, 0}; the first entry is 0 here as in every property in this
				// file.
				function.C1 = new double[] { 0, 0.6299999952316284, 0.9100000262260437, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(37968),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1665
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// The third entry is written as 1 with no widening noise because 1.0 is exact in
				// both float and double, so full tint gives {0, 0.68, 1, 0}.
				function.C1 = new double[] { 0, 0.6800000071525574, 1, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(37997),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1675
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// This is the first property whose fourth entry is non-zero: full tint gives about
				// {0, 0.67, 1, 0.28}.
				function.C1 = new double[] { 0, 0.6700000166893005, 1, 0.2800000011920929 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38026),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1685
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// The second and third places match PANTONE1665 (about 0.68 and 1), but the fourth
				// entry rises to about 0.44.
				function.C1 = new double[] { 0, 0.6800000071525574, 1, 0.4399999976158142 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38055),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// The property order here does not follow the numeric order of the names. Member order has
		/// no effect on lookups, because each property is reached by name.
		/// </summary>
		public static PdfPantoneColor PANTONE169
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// Both middle entries are the same widened value, 0.20000000298023224, which is
				// about 0.2, so full tint gives {0, 0.2, 0.2, 0}.
				function.C1 = new double[] { 0, 0.20000000298023224, 0.20000000298023224, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38084),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE170
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// 0.4000000059604645 is 0.4 and 0.4399999976158142 is 0.44 after widening.
				function.C1 = new double[] { 0, 0.4000000059604645, 0.4399999976158142, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38111),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE171
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.53, 0.68, 0} at full tint.
				function.C1 = new double[] { 0, 0.5299999713897705, 0.6800000071525574, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38138),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE172
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.66, 0.88, 0}; every entry in this file lies between 0 and 1
				// inclusive.
				function.C1 = new double[] { 0, 0.6600000262260437, 0.8799999952316284, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38165),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE173
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// 0.03999999910593033 is 0.04, so full tint gives about {0, 0.69, 1, 0.04}.
				function.C1 = new double[] { 0, 0.6899999976158142, 1, 0.03999999910593033 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38192),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE174
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.70, 1, 0.36}; 0.699999988079071 is the widened form of 0.7.
				function.C1 = new double[] { 0, 0.699999988079071, 1, 0.36000001430511475 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38219),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE175
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.65, 1, 0.60}. Compared with PANTONE174, the second entry is lower
				// and the fourth higher.
				function.C1 = new double[] { 0, 0.6499999761581421, 1, 0.6000000238418579 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38246),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE176
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// 0.25 is exact in float, so it needs no long decimal; full tint gives about {0,
				// 0.25, 0.18, 0}.
				function.C1 = new double[] { 0, 0.25, 0.18000000715255737, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38273),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE177
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.45, 0.40, 0}; 0.44999998807907104 is 0.45 widened.
				function.C1 = new double[] { 0, 0.44999998807907104, 0.4000000059604645, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38300),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE178
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.59, 0.56, 0} at full tint.
				function.C1 = new double[] { 0, 0.5899999737739563, 0.5600000023841858, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38327),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE179
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.79, 1, 0}; PANTONE180 keeps these first three entries and adds a
				// fourth.
				function.C1 = new double[] { 0, 0.7900000214576721, 1, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38354),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE180
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.79, 1, 0.11}; 0.10999999940395355 is 0.11 widened.
				function.C1 = new double[] { 0, 0.7900000214576721, 1, 0.10999999940395355 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38381),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE181
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.74, 1, 0.47} at full tint.
				function.C1 = new double[] { 0, 0.7400000095367432, 1, 0.4699999988079071 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38408),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// The NavigateProcess integers rise from here in steps of 29, as in the first group, where
		/// the group starting at PANTONE169 used steps of 27. Each property still gets its own
		/// value.
		/// </summary>
		public static PdfPantoneColor PANTONE1765
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.38, 0.21, 0}.
				function.C1 = new double[] { 0, 0.3799999952316284, 0.20999999344348907, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38435),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1775
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.47, 0.29, 0}; 0.28999999165534973 is 0.29 widened.
				function.C1 = new double[] { 0, 0.4699999988079071, 0.28999999165534973, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38464),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1785
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// 0.5 is exact in float, so full tint gives about {0, 0.67, 0.5, 0}.
				function.C1 = new double[] { 0, 0.6700000166893005, 0.5, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38493),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1788
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.84, 0.88, 0} at full tint.
				function.C1 = new double[] { 0, 0.8399999737739563, 0.8799999952316284, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38522),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1795
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.94, 1, 0}.
				function.C1 = new double[] { 0, 0.9399999976158142, 1, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38551),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1805
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.91, 1, 0.23}; 0.23000000417232513 is 0.23 widened.
				function.C1 = new double[] { 0, 0.9100000262260437, 1, 0.23000000417232513 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38580),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1815
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.90, 1, 0.51}; 0.8999999761581421 is 0.9 widened.
				function.C1 = new double[] { 0, 0.8999999761581421, 1, 0.5099999904632568 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38609),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1767
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.27, 0.12, 0}; 0.11999999731779099 is 0.12 widened.
				function.C1 = new double[] { 0, 0.27000001072883606, 0.11999999731779099, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38638),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1777
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.58, 0.36, 0} at full tint.
				function.C1 = new double[] { 0, 0.5799999833106995, 0.36000001430511475, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38667),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1787
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.76, 0.60, 0}.
				function.C1 = new double[] { 0, 0.7599999904632568, 0.6000000238418579, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38696),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1797
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// Here the second entry is exactly 1 and the third is about 0.99, so full tint
				// gives about {0, 1, 0.99, 0.04}.
				function.C1 = new double[] { 0, 1, 0.9900000095367432, 0.03999999910593033 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38725),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1807
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.96, 0.28}.
				function.C1 = new double[] { 0, 1, 0.9599999785423279, 0.2800000011920929 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38754),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1817
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.90, 1, 0.66}; the 1 moves back to the third place.
				function.C1 = new double[] { 0, 0.8999999761581421, 1, 0.6600000262260437 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38783),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE182
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.26, 0.10, 0}; 0.10000000149011612 is 0.1 widened.
				function.C1 = new double[] { 0, 0.25999999046325684, 0.10000000149011612, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38812),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE183
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.46, 0.21, 0}.
				function.C1 = new double[] { 0, 0.46000000834465027, 0.20999999344348907, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38839),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE184
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.68, 0.41, 0} at full tint.
				function.C1 = new double[] { 0, 0.6800000071525574, 0.4099999964237213, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38866),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE185
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.91, 0.76, 0}.
				function.C1 = new double[] { 0, 0.9100000262260437, 0.7599999904632568, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38893),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE186
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.81, 0.04}.
				function.C1 = new double[] { 0, 1, 0.8100000023841858, 0.03999999910593033 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38920),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE187
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.79, 0.20}.
				function.C1 = new double[] { 0, 1, 0.7900000214576721, 0.20000000298023224 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38947),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE188
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// 0.5 is exact, so the fourth entry at full tint is exactly 0.5: {0, 0.97, 1, 0.5}
				// approximately.
				function.C1 = new double[] { 0, 0.9700000286102295, 1, 0.5 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(38974),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE189
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.37, 0.10, 0}.
				function.C1 = new double[] { 0, 0.3700000047683716, 0.10000000149011612, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39001),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE190
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.55, 0.22, 0}; 0.550000011920929 is 0.55 widened.
				function.C1 = new double[] { 0, 0.550000011920929, 0.2199999988079071, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39028),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE191
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.76, 0.38, 0}.
				function.C1 = new double[] { 0, 0.7599999904632568, 0.3799999952316284, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39055),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE192
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.68, 0}; PANTONE193 to PANTONE195 keep the leading 0 and 1 and
				// raise the fourth entry.
				function.C1 = new double[] { 0, 1, 0.6800000071525574, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39082),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE193
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.66, 0.13}.
				function.C1 = new double[] { 0, 1, 0.6600000262260437, 0.12999999523162842 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39109),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE194
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.64, 0.33}; 0.33000001311302185 is 0.33 widened.
				function.C1 = new double[] { 0, 1, 0.6399999856948853, 0.33000001311302185 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39136),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE195
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.60, 0.55}.
				function.C1 = new double[] { 0, 1, 0.6000000238418579, 0.550000011920929 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39163),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1895
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.28, 0.07, 0}; 0.07000000029802322 is 0.07 widened.
				function.C1 = new double[] { 0, 0.2800000011920929, 0.07000000029802322, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39190),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1905
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.41, 0.09, 0}.
				function.C1 = new double[] { 0, 0.4099999964237213, 0.09000000357627869, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39219),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1915
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.71, 0.20, 0}.
				function.C1 = new double[] { 0, 0.7099999785423279, 0.20000000298023224, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39248),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1925
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.55, 0}.
				function.C1 = new double[] { 0, 1, 0.550000011920929, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39277),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1935
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.57, 0.05}; 0.05000000074505806 is 0.05 widened.
				function.C1 = new double[] { 0, 1, 0.5699999928474426, 0.05000000074505806 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39306),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1945
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.56, 0.19}.
				function.C1 = new double[] { 0, 1, 0.5600000023841858, 0.1899999976158142 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39335),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE1955
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.60, 0.37}.
				function.C1 = new double[] { 0, 1, 0.6000000238418579, 0.3700000047683716 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39364),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE196
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.25, 0.04, 0}; both 0.25 and 0 are exact.
				function.C1 = new double[] { 0, 0.25, 0.03999999910593033, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39393),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE197
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.45, 0.10, 0}.
				function.C1 = new double[] { 0, 0.44999998807907104, 0.10000000149011612, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39420),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE198
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 0.78, 0.33, 0}.
				function.C1 = new double[] { 0, 0.7799999713897705, 0.33000001311302185, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39447),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE199
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.62, 0}; PANTONE200 to PANTONE202 keep the leading 0 and 1 and add
				// a growing fourth entry.
				function.C1 = new double[] { 0, 1, 0.6200000047683716, 0 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39474),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE200
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.63, 0.12}.
				function.C1 = new double[] { 0, 1, 0.6299999952316284, 0.11999999731779099 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39501),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		public static PdfPantoneColor PANTONE201
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.63, 0.29}; only the fourth entry differs from PANTONE200.
				function.C1 = new double[] { 0, 1, 0.6299999952316284, 0.28999999165534973 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39528),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// This is the last property in the batch. Like every other one, it allocates three new
		/// objects per read, so reading it in a tight loop creates a new function, color space and
		/// color each time.
		/// </summary>
		public static PdfPantoneColor PANTONE202
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);

				// About {0, 1, 0.61, 0.43}; 0.4300000071525574 is 0.43 widened.
				function.C1 = new double[] { 0, 1, 0.6100000143051147, 0.4300000071525574 };

				var colorSpace = new PdfSeparationColorSpace
				{
					Colorant = SelectionResolver.NavigateProcess(39555),
					TintTransform = function
				};

				return new PdfPantoneColor(colorSpace);
			}
		}
	}
}
