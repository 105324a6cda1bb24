/*
 * Parses a PDF shading dictionary into a single object and computes a color from it.
 * AllocatePartition reads the shading type, color space, Background, BBox, Function and Extend
 * entries into a new instance. It returns null instead when the ColorSpace entry is missing, or
 * when a Function array's length differs from the color's component count. CalculateColor later
 * works only from the Functions array and the color space that AllocatePartition filled in. The
 * Matrix, CTM, Mesh and 256-row Function table are only stored and exposed; this class never fills
 * them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicShading
    {
        private PdfCosDictionary lastFont;
        private int lastPath;
        /// <summary>
        /// Column count for each row of the 256-row table that the constructor allocates for the
        /// Function property.
        /// </summary>
        internal const int wrapperCount = 32;
        private double[] propStoreHeader;
        private PdfColorSpace handlerHandle;
        private PdfMatrix wrapperMap;
        private PdfMatrix rootUrl;
        private bool urlHandle;
        private double[] previousNode;
        private bool handlerInstance;
        private double[][] nameHandle;
        private bool[] pathSet;
        private List<double> lockEnabled;
        private PdfFunction[] versionEnabled;

        internal GraphicShading(PdfCosDictionary lastFont)
        {
            this.lastFont = lastFont;
            // The first two values exceed the last two, so the default box is inverted. It stays
            // that way until AllocatePartition copies in a BBox entry.
            propStoreHeader = new double[4] { 1.0, 1.0, -1.0, -1.0 };
            urlHandle = false;
            // Preallocated to 256 entries. AllocatePartition replaces the whole array when the
            // dictionary has a Background array.
            previousNode = new double[256];
            handlerInstance = false;
            nameHandle = new double[256][];
            for (int i = 0; i < nameHandle.Length; i++)
            {
                nameHandle[i] = new double[wrapperCount];
            }
            // Index 0 holds the start flag and index 1 the end flag. AllocatePartition always
            // writes both.
            pathSet = new bool[2];
            // Type starts at 2; AllocatePartition then sets it from the dictionary's ShadingType.
            lastPath = 2;
            lockEnabled = new List<double>();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary CosShading
        {
            get
            {
                return lastFont;
            }
            set
            {
                lastFont = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Type
        {
            get
            {
                return lastPath;
            }
            set
            {
                lastPath = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Bbox
        {
            get
            {
                return propStoreHeader;
            }
            set
            {
                propStoreHeader = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpace ColorSpace
        {
            get
            {
                return handlerHandle;
            }
            set
            {
                handlerHandle = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix Matrix
        {
            get
            {
                return wrapperMap;
            }
            set
            {
                wrapperMap = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix CTM
        {
            get
            {
                return rootUrl;
            }
            set
            {
                rootUrl = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseBackground
        {
            get
            {
                return urlHandle;
            }
            set
            {
                urlHandle = value;
            }
        }

        public double[] Background
        {
            get
            {
                return previousNode;
            }
            set
            {
                previousNode = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseFunction
        {
            get
            {
                return handlerInstance;
            }
            set
            {
                handlerInstance = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[][] Function
        {
            get
            {
                return nameHandle;
            }
            set
            {
                nameHandle = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool[] Extend
        {
            get
            {
                return pathSet;
            }
            set
            {
                pathSet = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<double> Mesh
        {
            get
            {
                return lockEnabled;
            }
            set
            {
                lockEnabled = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFunction[] Functions
        {
            get
            {
                return versionEnabled;
            }
            set
            {
                versionEnabled = value;
            }
        }

        /// <summary>
        /// lastPath is used only when the color space is built. Shading entries of the wrong type
        /// are ignored rather than rejected, because each one is read with an "as" cast.
        /// </summary>
        internal static GraphicShading AllocatePartition(PdfCosDictionary lastFont, int lastPath)
        {
            List<PdfFunction> functions = new List<PdfFunction>();
            GraphicShading sh = new GraphicShading(lastFont);
            // A dictionary without ShadingType yields the default -1.0, so Type becomes -1 rather
            // than keeping the constructor's 2.
            double shadingtype = lastFont.GetKeyValueAsNumber(PdfNames.ShadingType, -1.0);
            sh.Type = (int)shadingtype;

            if (lastFont[PdfNames.ColorSpace] == null)
                return null;

            // The ColorSpace must be set before the Function array check below, because that check
            // reads its component count.
            sh.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(lastFont[PdfNames.ColorSpace], lastPath);

            PdfCosArray cosbg = lastFont[PdfNames.Background] as PdfCosArray;
            // A Background entry that is not an array leaves UseBackground false and keeps the
            // preallocated 256-entry buffer.
            if (cosbg != null)
            {
                sh.UseBackground = true;
                sh.Background = ContextStack.ConnectActivity(cosbg);
            }

            PdfCosArray cosbbox = lastFont[PdfNames.BBox] as PdfCosArray;
            if (cosbbox != null)
            {
                sh.Bbox = ContextStack.ConnectActivity(cosbbox);
            }
            // Function may be a single dictionary, giving one function for the whole color, or an
            // array giving one function per color component.
            PdfCosDictionary cosfunct = lastFont[PdfNames.Function] as PdfCosDictionary;
            if (cosfunct != null)
            {
                PdfFunction fc = PdfFunction.CreateFromCosFunction(cosfunct);
                functions.Add(fc);
            }
            else
            {
                PdfCosArray cosarr = lastFont[PdfNames.Function] as PdfCosArray;
                if (cosarr != null)
                {
                    // Example: a three-component color space requires exactly three functions. An
                    // array of two or four makes the whole shading null, not just the functions.
                    if (cosarr.Length != sh.ColorSpace.ColorComponentCount)
                    {
                        return null;
                    }

                    for (int i = 0; i < cosarr.Length; i++)
                    {
                        PdfFunction fc = PdfFunction.CreateFromCosFunction(cosarr[i] as PdfCosDictionary);
                        functions.Add(fc);
                    }
                }
            }
            // With no Function entry the array ends up empty, and UseFunction is then left false.
            sh.Functions = functions.ToArray();

            sh.UseFunction = functions.Count > 0;

            bool extend_s = false;
            bool extend_e = false;
            // Extend is honored only when it has exactly two entries. Any other length, or no
            // entry at all, leaves both ends false.
            PdfCosArray cosarr2 = lastFont[PdfNames.Extend] as PdfCosArray;
            if (cosarr2 != null)
            {
                if (cosarr2.Length == 2)
                {
                    extend_s = cosarr2.GetElementAsBool(0);
                    extend_e = cosarr2.GetElementAsBool(1);
                }
            }
            sh.Extend[0] = extend_s;
            sh.Extend[1] = extend_e;

            return sh;
        }

        /// <summary>
        /// Takes the result shape from the Functions array. With exactly one function, that
        /// function's whole output is the color. Otherwise there must be at least
        /// ColorComponentCount functions, and each one contributes only the first value of its
        /// output. Example: three functions and input [0.5] give [f0(0.5)[0], f1(0.5)[0],
        /// f2(0.5)[0]].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] CalculateColor(double[] input)
        {
            double[] result;

            if (versionEnabled.Length == 1)
            {
                result = versionEnabled[0].Calculate(input);
            }
            else
            {
                // The result length comes from the color space, not from the functions. Any extra
                // functions beyond the component count are not called.
                result = new double[handlerHandle.ColorComponentCount];

                for (int cc = 0; cc < result.Length; cc++)
                {
                    double[] value = versionEnabled[cc].Calculate(input);

                    result[cc] = value[0];
                }
            }
            return result;
        }
    }
}
