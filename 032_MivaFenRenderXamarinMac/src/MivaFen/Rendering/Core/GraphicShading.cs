/*
 * Holds the parameters of a shading read from a COS dictionary: type, color space, background,
 * bounding box, extend flags and the functions that turn an input value into a color. TestStub
 * builds an instance from the dictionary and returns null when a required entry is missing or the
 * function count does not match the color space. CalculateColor then evaluates the stored
 * functions to get one color.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.Mac;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicShading
	{
		private PdfCosDictionary addressInstance;
		private int queryHeader;
		internal const int currentCategory = 32;
		private double[] urlHandle;
		private PdfColorSpace lockHeader;
		private PdfMatrix parentManager;
		private PdfMatrix logHandle;
		private bool activeUrl;
		private double[] namesCount;
		private bool nextWindow;
		private double[][] variableCount;
		private bool[] timerSet;
		private List<double> queryList;
		private PdfFunction[] uriToken;

		internal GraphicShading(PdfCosDictionary addressInstance)
		{
			this.addressInstance = addressInstance;
			// The default box has its lower-left corner (1,1) above and to the right of its
			// upper-right corner (-1,-1).
			urlHandle = new double[] { 1.0, 1.0, -1.0, -1.0 };
			activeUrl = false;
			// Background has 256 entries, and Function is a table of 256 rows of currentCategory
			// (32) values each.
			namesCount = new double[256];
			nextWindow = false;
			variableCount = new double[256][];

			for (int a = 0; a < variableCount.Length; a = a + 1)
			{
				variableCount[a] = new double[currentCategory];
			}

			timerSet = new bool[2];
			// Type starts at 2; TestStub replaces it with the ShadingType value when one is
			// present.
			queryHeader = 2;
			queryList = new List<double>();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfCosDictionary CosShading { get { return addressInstance; } set { addressInstance = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int Type { get { return queryHeader; } set { queryHeader = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[] Bbox { get { return urlHandle; } set { urlHandle = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfColorSpace ColorSpace { get { return lockHeader; } set { lockHeader = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfMatrix Matrix { get { return parentManager; } set { parentManager = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfMatrix CTM { get { return logHandle; } set { logHandle = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool UseBackground { get { return activeUrl; } set { activeUrl = value; } }

		public double[] Background { get { return namesCount; } set { namesCount = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool UseFunction { get { return nextWindow; } set { nextWindow = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[][] Function { get { return variableCount; } set { variableCount = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool[] Extend { get { return timerSet; } set { timerSet = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public List<double> Mesh { get { return queryList; } set { queryList = value; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfFunction[] Functions { get { return uriToken; } set { uriToken = value; } }

		internal static GraphicShading TestStub(PdfCosDictionary addressInstance, int queryHeader)
		{
			List<PdfFunction> a = new List<PdfFunction>();
			GraphicShading b = new GraphicShading(addressInstance);
			// -1 means the key is absent, and then the constructor's Type of 2 stays.
			double m = addressInstance.GetKeyValueAsNumber(PdfNames.ShadingType, -1);
			if (m != -1)
			{
				b.Type = (int)m;
			}
			// mandatory parameter
			if (addressInstance[PdfNames.ColorSpace] == null)
			{
				// Without a ColorSpace there is no shading; the caller gets null rather than a
				// partial object.
				return null;
			}

			// mandatory paramter
			b.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(addressInstance[PdfNames.ColorSpace], queryHeader);

			// optional parameter
			PdfCosArray c = addressInstance[PdfNames.Background] as PdfCosArray;
			// UseBackground is set only when Background is an array; any other value leaves the
			// defaults.
			if (c != null)
			{
				b.UseBackground = true;
				b.Background = PaneAttribute.DetachQueue(c);
			}

			// optional parameter
			PdfCosArray d = addressInstance[PdfNames.BBox] as PdfCosArray;
			if (d != null)
			{
				b.Bbox = PaneAttribute.DetachQueue(d);
			}

			// mandatory parameter
			PdfCosDictionary e = addressInstance[PdfNames.Function] as PdfCosDictionary;
			// Function may be a single dictionary, which yields one function, or an array that
			// yields one function per color component.
			if (e != null)
			{
				PdfFunction i = PdfFunction.CreateFromCosFunction(e);
				a.Add(i);
			}
			else
			{
				PdfCosArray j = addressInstance[PdfNames.Function] as PdfCosArray;

				if (j != null)
				{
					// An array of functions must match the color space's component count. For RGB
					// that is three; any other length rejects the shading.
					if (j.Length != b.ColorSpace.ColorComponentCount)
					{
						return null;
					}

					for (int k = 0; k < j.Length; k = k + 1)
					{
						PdfFunction l = PdfFunction.CreateFromCosFunction(j[k] as PdfCosDictionary);
						a.Add(l);
					}
				}
			}

			// With no usable Function entry, Functions ends up as an empty array, yet UseFunction
			// is still set to true.
			b.Functions = a.ToArray();
			b.UseFunction = true;

			// optional paramter
			bool f = false;
			bool g = false;
			PdfCosArray h = addressInstance[PdfNames.Extend] as PdfCosArray;

			if (h != null)
			{
				// Extend is used only when it holds exactly two values; otherwise both ends stay
				// false.
				if (h.Length == 2)
				{
					f = h.GetElementAsBool(0);
					g = h.GetElementAsBool(1);
				}
			}

			b.Extend[0] = f;
			b.Extend[1] = g;

			return b;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[] CalculateColor(double[] input)
		{
			double[] a;

			// based on number of components
			if (uriToken.Length == 1)
			{
				// A single function yields the whole color vector in one call.
				a = uriToken[0].Calculate(input);
			}
			else
			{
				a = new double[lockHeader.ColorComponentCount];

				for (int b = 0; b < a.Length; b = b + 1)
				{
					double[] d = uriToken[b].Calculate(input);
					// With one function per component, only the first output of each function is
					// used, so component b comes from function b.
					a[b] = d[0];
				}
			}

			return a;
		}
	}
}
