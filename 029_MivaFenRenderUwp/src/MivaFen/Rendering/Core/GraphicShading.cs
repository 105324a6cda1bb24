/*
 * Turns a PDF shading dictionary into a GraphicShading record and evaluates its colors.
 * CreateFromCosShading reads the shading type, color space, Background, BBox, Function and Extend
 * entries into the properties. It returns null when the color space is missing or a function array
 * has the wrong length. CalculateColor then maps an input through the stored PdfFunction objects
 * to one color. Every property has a public getter and setter, so later code can read or replace
 * any field after creation.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Render.Uwp;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class GraphicShading
	{
		private PdfCosDictionary cosShading;

		private int type;

		/// <summary>
		/// Sets the inner length of each preallocated function row; the constructor makes every row
		/// this long.
		/// </summary>
		internal const int MaxColorComponents = 32;

		private double[] bbox;

		private PdfColorSpace colorSpace;

		private PdfMatrix matrix;

		private PdfMatrix ctm;

		private bool useBackground;

		private double[] background;

		private bool useFunction;

		private double[][] function;

		private bool[] extend;

		private List<double> mesh;

		private PdfFunction[] functions;

		internal GraphicShading(PdfCosDictionary cosShading)
		{
			this.cosShading = cosShading;
			// Bbox starts with its lower-left corner (1, 1) above and to the right of its
			// upper-right corner (-1, -1); CreateFromCosShading keeps these values when the
			// dictionary has no BBox array.
			bbox = new double[4] { 1.0, 1.0, -1.0, -1.0 };
			useBackground = false;
			// Background and Function are preallocated: 256 entries, and 256 rows of
			// MaxColorComponents each. CreateFromCosShading never writes into Function, and it
			// replaces Background with a new array only when a Background entry exists.
			background = new double[256];
			useFunction = false;
			function = new double[256][];
			for (int i = 0; i < function.Length; i++)
			{
				function[i] = new double[MaxColorComponents];
			}
			// Holds the start and end flags; CreateFromCosShading writes into this same
			// two-element array rather than replacing it.
			extend = new bool[2];
			type = 2;
			mesh = new List<double>();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfCosDictionary CosShading
		{
			get
			{
				return cosShading;
			}
			set
			{
				cosShading = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[] Bbox
		{
			get
			{
				return bbox;
			}
			set
			{
				bbox = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}
			set
			{
				colorSpace = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfMatrix Matrix
		{
			get
			{
				return matrix;
			}
			set
			{
				matrix = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfMatrix CTM
		{
			get
			{
				return ctm;
			}
			set
			{
				ctm = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool UseBackground
		{
			get
			{
				return useBackground;
			}
			set
			{
				useBackground = value;
			}
		}

		public double[] Background
		{
			get
			{
				return background;
			}
			set
			{
				background = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool UseFunction
		{
			get
			{
				return useFunction;
			}
			set
			{
				useFunction = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[][] Function
		{
			get
			{
				return function;
			}
			set
			{
				function = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool[] Extend
		{
			get
			{
				return extend;
			}
			set
			{
				extend = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public List<double> Mesh
		{
			get
			{
				return mesh;
			}
			set
			{
				mesh = value;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfFunction[] Functions
		{
			get
			{
				return functions;
			}
			set
			{
				functions = value;
			}
		}

		internal static GraphicShading CreateFromCosShading(PdfCosDictionary cosShading, int colorSpaceOptions)
		{
			List<PdfFunction> funcList = new List<PdfFunction>();
			GraphicShading graphicShading = new GraphicShading(cosShading);
			// The constructor's Type of 2 is passed along with the ShadingType key, and the number
			// read back is truncated to int.
			graphicShading.Type = (int)cosShading.GetKeyValueAsNumber(PdfNames.ShadingType, graphicShading.Type);
			// Without a ColorSpace the shading is rejected with null before any other entry is
			// read. The color space must be set before the Function entry is read, because the
			// function array check uses its component count.
			if (cosShading[PdfNames.ColorSpace] == null)
			{
				return null;
			}
			graphicShading.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosShading[PdfNames.ColorSpace], colorSpaceOptions);
			PdfCosArray backgroundArray = cosShading[PdfNames.Background] as PdfCosArray;
			if (backgroundArray != null)
			{
				graphicShading.UseBackground = true;
				graphicShading.Background = CosArrayConverter.ToDoubleArray(backgroundArray);
			}
			PdfCosArray bboxArray = cosShading[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				graphicShading.Bbox = CosArrayConverter.ToDoubleArray(bboxArray);
			}
			// Function may be a single dictionary, giving one function that returns the whole
			// color. It may instead be an array, which needs one function per color component: for
			// a three-component space, a two-entry array returns null. With neither form,
			// Functions ends up empty.
			PdfCosDictionary funcDict = cosShading[PdfNames.Function] as PdfCosDictionary;
			if (funcDict != null)
			{
				funcList.Add(PdfFunction.CreateFromCosFunction(funcDict));
			}
			else
			{
				PdfCosArray funcArray = cosShading[PdfNames.Function] as PdfCosArray;
				if (funcArray != null)
				{
					if (funcArray.Length != graphicShading.ColorSpace.ColorComponentCount)
					{
						return null;
					}
					for (int i = 0; i < funcArray.Length; i++)
					{
						funcList.Add(PdfFunction.CreateFromCosFunction(funcArray[i] as PdfCosDictionary));
					}
				}
			}
			graphicShading.Functions = funcList.ToArray();
			// UseFunction is set to true whether or not any function was found.
			graphicShading.UseFunction = true;
			bool startExtend = false;
			bool endExtend = false;
			// Extend is read only when the array has exactly two entries; any other length or a
			// missing entry leaves both flags false.
			PdfCosArray funcExtend = cosShading[PdfNames.Extend] as PdfCosArray;
			if (funcExtend != null && funcExtend.Length == 2)
			{
				startExtend = funcExtend.GetElementAsBool(0);
				endExtend = funcExtend.GetElementAsBool(1);
			}
			graphicShading.Extend[0] = startExtend;
			graphicShading.Extend[1] = endExtend;
			return graphicShading;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[] CalculateColor(double[] input)
		{
			double[] retValue;
			// With one function, its whole output vector is the color. Otherwise function i gives
			// component i from the first value of its output: for a three-component space and
			// input {0.5}, the color is {f0(0.5)[0], f1(0.5)[0], f2(0.5)[0]}.
			if (functions.Length == 1)
			{
				retValue = functions[0].Calculate(input);
			}
			else
			{
				retValue = new double[colorSpace.ColorComponentCount];
				for (int i = 0; i < retValue.Length; i++)
				{
					retValue[i] = functions[i].Calculate(input)[0];
				}
			}
			return retValue;
		}
	}
}
