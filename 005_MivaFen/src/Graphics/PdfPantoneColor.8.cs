#if PORTABLE || NETFX_CORE || XAMARIN
#endif


using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	#region Pantone colors

	public partial class PdfPantoneColor : PdfSeparationColor
	{
		///<summary>Returns instance of a PANTONE340 color.</summary>
		public static PdfPantoneColor PANTONE340
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.6600000262260437, 0.09000000357627869 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46268);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE341 color.</summary>
		public static PdfPantoneColor PANTONE341
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.6700000166893005, 0.28999999165534973 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46295);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE342 color.</summary>
		public static PdfPantoneColor PANTONE342
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.7099999785423279, 0.4300000071525574 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46322);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE343 color.</summary>
		public static PdfPantoneColor PANTONE343
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.9800000190734863, 0, 0.7200000286102295, 0.6100000143051147 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46349);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3375 color.</summary>
		public static PdfPantoneColor PANTONE3375
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.3499999940395355, 0, 0.25, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46376);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3385 color.</summary>
		public static PdfPantoneColor PANTONE3385
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.44999998807907104, 0, 0.33000001311302185, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46405);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3395 color.</summary>
		public static PdfPantoneColor PANTONE3395
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.6100000143051147, 0, 0.44999998807907104, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46434);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3405 color.</summary>
		public static PdfPantoneColor PANTONE3405
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.8500000238418579, 0, 0.6499999761581421, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46463);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3415 color.</summary>
		public static PdfPantoneColor PANTONE3415
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.7699999809265137, 0.2199999988079071 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46492);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3425 color.</summary>
		public static PdfPantoneColor PANTONE3425
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.7799999713897705, 0.41999998688697815 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46521);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE3435 color.</summary>
		public static PdfPantoneColor PANTONE3435
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.8100000023841858, 0.6600000262260437 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46550);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE344 color.</summary>
		public static PdfPantoneColor PANTONE344
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.27000001072883606, 0, 0.23000000417232513, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46579);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE345 color.</summary>
		public static PdfPantoneColor PANTONE345
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.3799999952316284, 0, 0.3199999928474426, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46606);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE346 color.</summary>
		public static PdfPantoneColor PANTONE346
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.550000011920929, 0, 0.4699999988079071, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46633);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE347 color.</summary>
		public static PdfPantoneColor PANTONE347
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.8600000143051147, 0.029999999329447746 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46660);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE348 color.</summary>
		public static PdfPantoneColor PANTONE348
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.8500000238418579, 0.23999999463558197 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46687);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE349 color.</summary>
		public static PdfPantoneColor PANTONE349
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 1, 0, 0.9100000262260437, 0.41999998688697815 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46714);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE350 color.</summary>
		public static PdfPantoneColor PANTONE350
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.7900000214576721, 0, 1, 0.75 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46741);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE351 color.</summary>
		public static PdfPantoneColor PANTONE351
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.17000000178813934, 0, 0.1599999964237213, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46768);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE352 color.</summary>
		public static PdfPantoneColor PANTONE352
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.27000001072883606, 0, 0.25, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46795);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE353 color.</summary>
		public static PdfPantoneColor PANTONE353
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.3799999952316284, 0, 0.36000001430511475, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46822);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE354 color.</summary>
		public static PdfPantoneColor PANTONE354
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.800000011920929, 0, 0.8999999761581421, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46849);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE355 color.</summary>
		public static PdfPantoneColor PANTONE355
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.9399999976158142, 0, 1, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46876);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE356 color.</summary>
		public static PdfPantoneColor PANTONE356
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.949999988079071, 0, 1, 0.27000001072883606 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46903);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE357 color.</summary>
		public static PdfPantoneColor PANTONE357
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.800000011920929, 0, 1, 0.5600000023841858 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46930);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE358 color.</summary>
		public static PdfPantoneColor PANTONE358
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.27000001072883606, 0, 0.3799999952316284, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46957);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE359 color.</summary>
		public static PdfPantoneColor PANTONE359
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.3600000143051147, 0, 0.49000000953674316, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(46984);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE360 color.</summary>
		public static PdfPantoneColor PANTONE360
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.5799999833106995, 0, 0.800000011920929, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47011);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE361 color.</summary>
		public static PdfPantoneColor PANTONE361
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.6899999976158142, 0, 1, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47038);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE362 color.</summary>
		public static PdfPantoneColor PANTONE362
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.699999988079071, 0, 1, 0.09000000357627869 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47065);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE363 color.</summary>
		public static PdfPantoneColor PANTONE363
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.6800000071525574, 0, 1, 0.23999999463558197 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47092);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE364 color.</summary>
		public static PdfPantoneColor PANTONE364
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.6499999761581421, 0, 1, 0.41999998688697815 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47119);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE365 color.</summary>
		public static PdfPantoneColor PANTONE365
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.11999999731779099, 0, 0.28999999165534973, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47146);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE366 color.</summary>
		public static PdfPantoneColor PANTONE366
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.20000000298023224, 0, 0.4399999976158142, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47173);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE367 color.</summary>
		public static PdfPantoneColor PANTONE367
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.3199999928474426, 0, 0.5899999737739563, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47200);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE368 color.</summary>
		public static PdfPantoneColor PANTONE368
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.5699999928474426, 0, 1, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47227);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE369 color.</summary>
		public static PdfPantoneColor PANTONE369
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.5899999737739563, 0, 1, 0.07000000029802322 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47254);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE370 color.</summary>
		public static PdfPantoneColor PANTONE370
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.5600000023841858, 0, 1, 0.27000001072883606 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47281);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE371 color.</summary>
		public static PdfPantoneColor PANTONE371
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.4300000071525574, 0, 1, 0.5600000023841858 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47308);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE372 color.</summary>
		public static PdfPantoneColor PANTONE372
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.10000000149011612, 0, 0.33000001311302185, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47335);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE373 color.</summary>
		public static PdfPantoneColor PANTONE373
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.1599999964237213, 0, 0.46000000834465027, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47362);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE374 color.</summary>
		public static PdfPantoneColor PANTONE374
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.23999999463558197, 0, 0.5699999928474426, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47389);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE375 color.</summary>
		public static PdfPantoneColor PANTONE375
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.4099999964237213, 0, 0.7799999713897705, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47416);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE376 color.</summary>
		public static PdfPantoneColor PANTONE376
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.5, 0, 1, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47443);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE377 color.</summary>
		public static PdfPantoneColor PANTONE377
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.44999998807907104, 0, 1, 0.23999999463558197 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47470);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE378 color.</summary>
		public static PdfPantoneColor PANTONE378
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.3400000035762787, 0, 1, 0.6000000238418579 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47497);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE379 color.</summary>
		public static PdfPantoneColor PANTONE379
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.09000000357627869, 0, 0.5799999833106995, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47524);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE380 color.</summary>
		public static PdfPantoneColor PANTONE380
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.12999999523162842, 0, 0.7200000286102295, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47551);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE381 color.</summary>
		public static PdfPantoneColor PANTONE381
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.20000000298023224, 0, 0.9100000262260437, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47578);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE382 color.</summary>
		public static PdfPantoneColor PANTONE382
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.28999999165534973, 0, 1, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47605);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE383 color.</summary>
		public static PdfPantoneColor PANTONE383
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.20000000298023224, 0, 1, 0.1899999976158142 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47632);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE384 color.</summary>
		public static PdfPantoneColor PANTONE384
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.18000000715255737, 0, 1, 0.3100000023841858 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47659);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE385 color.</summary>
		public static PdfPantoneColor PANTONE385
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.029999999329447746, 0, 1, 0.5799999833106995 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47686);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE386 color.</summary>
		public static PdfPantoneColor PANTONE386
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.05999999865889549, 0, 0.5600000023841858, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47713);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE387 color.</summary>
		public static PdfPantoneColor PANTONE387
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.10000000149011612, 0, 0.7400000095367432, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47740);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE388 color.</summary>
		public static PdfPantoneColor PANTONE388
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.14000000059604645, 0, 0.7900000214576721, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47767);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE389 color.</summary>
		public static PdfPantoneColor PANTONE389
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.20000000298023224, 0, 0.8500000238418579, 0 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47794);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE390 color.</summary>
		public static PdfPantoneColor PANTONE390
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.2199999988079071, 0, 1, 0.07999999821186066 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47821);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE391 color.</summary>
		public static PdfPantoneColor PANTONE391
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.12999999523162842, 0, 1, 0.33000001311302185 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47848);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}

		///<summary>Returns instance of a PANTONE392 color.</summary>
		public static PdfPantoneColor PANTONE392
		{
			get
			{
				PdfExponentialFunction exponential = new PdfExponentialFunction(true);
				exponential.C1 = new double[] { 0.07000000029802322, 0, 1, 0.49000000953674316 };

				PdfSeparationColorSpace colorspace = new PdfSeparationColorSpace();
				colorspace.Colorant = SelectionResolver.NavigateProcess(47875);
				colorspace.TintTransform = exponential;

				PdfPantoneColor color = new PdfPantoneColor(colorspace);

				return color;
			}
		}
	}

	#endregion

}
