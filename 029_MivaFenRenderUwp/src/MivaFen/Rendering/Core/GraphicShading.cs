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
			// A box with lower corner above upper corner stands for no bounding box until one is
			// read.
			bbox = new double[4] { 1.0, 1.0, -1.0, -1.0 };
			useBackground = false;
			// Background and function tables are preallocated at fixed sizes, 256 entries each,
			// and every function row holds 32 values.
			background = new double[256];
			useFunction = false;
			function = new double[256][];
			for (int i = 0; i < function.Length; i++)
			{
				function[i] = new double[MaxColorComponents];
			}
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

		/// <summary>
		/// Returns null when the dictionary has no colour space or when a function array does not
		/// have one entry per colour component.
		/// </summary>
		internal static GraphicShading CreateFromCosShading(PdfCosDictionary cosShading, int colorSpaceOptions)
		{
			List<PdfFunction> list = new List<PdfFunction>();
			GraphicShading graphicShading = new GraphicShading(cosShading);
			graphicShading.Type = (int)cosShading.GetKeyValueAsNumber(PdfNames.ShadingType, graphicShading.Type);
			if (cosShading[PdfNames.ColorSpace] == null)
			{
				return null;
			}
			graphicShading.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosShading[PdfNames.ColorSpace], colorSpaceOptions);
			PdfCosArray pdfCosArray = cosShading[PdfNames.Background] as PdfCosArray;
			if (pdfCosArray != null)
			{
				graphicShading.UseBackground = true;
				graphicShading.Background = CosArrayConverter.ToDoubleArray(pdfCosArray);
			}
			PdfCosArray pdfCosArray2 = cosShading[PdfNames.BBox] as PdfCosArray;
			if (pdfCosArray2 != null)
			{
				graphicShading.Bbox = CosArrayConverter.ToDoubleArray(pdfCosArray2);
			}
			// A single function dictionary yields one function producing all components; an array
			// yields one function per component.
			PdfCosDictionary pdfCosDictionary = cosShading[PdfNames.Function] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				PdfFunction item = PdfFunction.CreateFromCosFunction(pdfCosDictionary);
				list.Add(item);
			}
			else
			{
				PdfCosArray pdfCosArray3 = cosShading[PdfNames.Function] as PdfCosArray;
				if (pdfCosArray3 != null)
				{
					if (pdfCosArray3.Length != graphicShading.ColorSpace.ColorComponentCount)
					{
						return null;
					}
					for (int i = 0; i < pdfCosArray3.Length; i++)
					{
						PdfFunction item2 = PdfFunction.CreateFromCosFunction(pdfCosArray3[i] as PdfCosDictionary);
						list.Add(item2);
					}
				}
			}
			// UseFunction is set even when no function was found, leaving Functions empty.
			graphicShading.Functions = list.ToArray();
			graphicShading.UseFunction = true;
			bool elementAsBool = false;
			bool elementAsBool2 = false;
			PdfCosArray pdfCosArray4 = cosShading[PdfNames.Extend] as PdfCosArray;
			// Extend is read only when it has exactly two entries, otherwise both ends stay false.
			if (pdfCosArray4 != null && pdfCosArray4.Length == 2)
			{
				elementAsBool = pdfCosArray4.GetElementAsBool(0);
				elementAsBool2 = pdfCosArray4.GetElementAsBool(1);
			}
			graphicShading.Extend[0] = elementAsBool;
			graphicShading.Extend[1] = elementAsBool2;
			return graphicShading;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public double[] CalculateColor(double[] input)
		{
			double[] array;
			// With one function the result is its whole output; otherwise component i comes from
			// the first output of function i, so the function count must reach the colour
			// component count.
			if (functions.Length == 1)
			{
				array = functions[0].Calculate(input);
			}
			else
			{
				array = new double[colorSpace.ColorComponentCount];
				for (int i = 0; i < array.Length; i++)
				{
					double[] array2 = functions[i].Calculate(input);
					array[i] = array2[0];
				}
			}
			return array;
		}
	}
}
