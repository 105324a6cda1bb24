/*
 * Holds the parsed settings of a PDF shading dictionary and evaluates its color functions.
 * OpenReference reads ShadingType, ColorSpace, Background, BBox, Function and Extend in that
 * order. It returns null when the color space is absent or a function array's length differs from
 * the component count. CalculateColor then maps input values to a color, using either one function
 * for all components or one function per component. Matrix, CTM and Mesh are only held here
 * through their properties.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicShading
    {
        private PdfCosDictionary cosShading;
        private int type;
        /// <summary>
        /// Row width of the preallocated function table, which has 256 rows of 32 doubles each.
        /// </summary>
        internal const int MaxFunctionComponents = 32;
        private double[] bbox;
        private PdfColorSpace colorSpace;
        private PdfMatrix matrix;
        private PdfMatrix ctm;
        private bool useBackground;
        private double[] background;
        private bool useFunction;
        private double[][] function;
        private bool[] extend;
        private System.Collections.Generic.List<double> mesh;
        private PdfFunction[] functions;

        internal GraphicShading(PdfCosDictionary parser)
        {
            this.cosShading = parser;
            // Until a BBox entry replaces it, the first two values exceed the last two.
            this.bbox = new double[4] { 1.0, 1.0, -1.0, -1.0 };
            this.useBackground = false;
            this.background = new double[256];
            this.useFunction = false;
            this.function = new double[256][];
            for (int i = 0; i < this.function.Length; i++)
            {
                this.function[i] = new double[MaxFunctionComponents];
            }
            this.extend = new bool[2];
            // Type 2 is what OpenReference keeps when the dictionary has no ShadingType entry.
            this.type = 2;
            this.mesh = new System.Collections.Generic.List<double>();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary CosShading { set { this.cosShading = value; } get { return this.cosShading; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Type { set { type = value; } get { return type; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Bbox { set { bbox = value; } get { return bbox; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpace ColorSpace { set { colorSpace = value; } get { return colorSpace; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix Matrix { set { matrix = value; } get { return matrix; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix CTM { set { ctm = value; } get { return ctm; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseBackground { set { useBackground = value; } get { return useBackground; } }
        public double[] Background { set { this.background = value; } get { return this.background; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseFunction { get { return useFunction; } set { useFunction = value; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[][] Function { set { function = value; } get { return function; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool[] Extend { set { extend = value; } get { return extend; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.Generic.List<double> Mesh { set { mesh = value; } get { return mesh; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFunction[] Functions { set { functions = value; } get { return functions; } }

        internal static GraphicShading OpenReference(PdfCosDictionary pd, int rootContainer)
        {
            System.Collections.Generic.List<PdfFunction> list = new System.Collections.Generic.List<PdfFunction>();
            GraphicShading gs = new GraphicShading(pd);
            // Read into the shading's Type; without a ShadingType entry Type keeps the
            // constructor's 2.
            int shadingType = (int)pd.GetKeyValueAsNumber(PdfNames.ShadingType, gs.Type);
            gs.Type = shadingType;

            // A missing ColorSpace ends parsing with null before any later entry is read. The
            // braced block after it is not conditional and always runs.
            if (pd[PdfNames.ColorSpace] == null) return null;
            {
                gs.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(pd[PdfNames.ColorSpace], rootContainer);
            }

            // Background and BBox replace the constructor's arrays only when they are present as
            // arrays. Any other object type becomes null through the as cast and is ignored.
            PdfCosArray cosBackground = pd[PdfNames.Background] as PdfCosArray;
            if (cosBackground != null)
            {
                gs.UseBackground = true;
                gs.Background = MethodType.OpenNode(cosBackground);
            }

            PdfCosArray cosArray = pd[PdfNames.BBox] as PdfCosArray;
            if (cosArray != null)
            {
                gs.Bbox = MethodType.OpenNode(cosArray);
            }

            // Function may be one dictionary, applied to every component, or an array with exactly
            // one function per color component. An array of any other length makes the method
            // return null.
            PdfCosDictionary pdfCosFunctionDict = pd[PdfNames.Function] as PdfCosDictionary;
            if (pdfCosFunctionDict != null)
            {
                PdfFunction function = PdfFunction.CreateFromCosFunction(pdfCosFunctionDict);
                list.Add(function);
            }
            else
            {
                PdfCosArray pdfFunctionArray = pd[PdfNames.Function] as PdfCosArray;
                if (pdfFunctionArray != null)
                {
                    int functionCount = pdfFunctionArray.Length;
                    int cosFunctionsCount = gs.ColorSpace.ColorComponentCount;
                    if (functionCount != cosFunctionsCount)
                    {
                        return null;
                    }

                    for (int i = 0; i < functionCount; i++)
                    {
                        PdfFunction function = PdfFunction.CreateFromCosFunction(pdfFunctionArray[i] as PdfCosDictionary);
                        list.Add(function);
                    }
                }
            }
            // Functions is assigned and UseFunction set to true even when no Function entry was
            // found, which leaves an empty array.
            gs.Functions = list.ToArray();
            gs.UseFunction = true;

            bool startExtend = false;
            bool endExtend = false;

            PdfCosArray cosArrayExtend = pd[PdfNames.Extend] as PdfCosArray;

            if (cosArrayExtend != null)
            {
                // Extend is read only when it has exactly two elements; a missing or differently
                // sized array leaves both flags false.
                if (cosArrayExtend.Length == 2)
                {
                    startExtend = cosArrayExtend.GetElementAsBool(0);
                    endExtend = cosArrayExtend.GetElementAsBool(1);
                }
            }
            gs.Extend[0] = startExtend;
            gs.Extend[1] = endExtend;

            return gs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] CalculateColor(double[] input)
        {
            double[] color;
            // A single function yields the whole color. Otherwise function i supplies component i
            // from the first value of its output; for example, three functions for an RGB space
            // give one channel each. The loop needs at least ColorComponentCount functions, which
            // OpenReference checks for the array form.
            if (this.functions.Length == 1)
            {
                color = this.functions[0].Calculate(input);
            }
            else
            {
                color = new double[this.colorSpace.ColorComponentCount];
                for (int i = 0; i < color.Length; i++)
                {
                    double[] output = this.functions[i].Calculate(input);
                    color[i] = output[0];
                }
            }
            return color;
        }
    }
}
