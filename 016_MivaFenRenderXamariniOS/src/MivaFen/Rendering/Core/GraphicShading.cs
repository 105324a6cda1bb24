using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Holds the settings of one shading pattern plus the colour lookup used when painting
    /// gradients.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class GraphicShading
    {
        private PdfCosDictionary m_CosShading;
        private int m_Type;
        /// <summary>
        /// This is the length of each row of the function table.
        /// </summary>
        internal const int m_Shadow = 32;
        private double[] m_Bbox;
        private PdfFunction[] m_Functions;
        private PdfColorSpace m_ColorSpace;
        private PdfMatrix m_Matrix;
        private PdfMatrix m_CTM;
        private bool m_UseBackground;
        private double[] m_Background;
        private bool m_UseFunction;
        private double[][] m_Function;
        private bool[] m_Extend;
        private List<double> m_Mesh;


        internal GraphicShading(PdfCosDictionary cosShading)
        {
            m_CosShading = cosShading;
            // This placeholder's first pair exceeds its second (1 against -1). It is replaced only
            // when the dictionary holds a BBox array.
            m_Bbox = new double[] { 1.0, 1.0, -1.0, -1.0 };
            m_UseBackground = false;
            m_Background = new double[256];
            m_UseFunction = false;
            m_Function = new double[256][];
            for (int i = 0; i < m_Function.Length; i++)
            {
                // Each row holds m_Shadow (32) values, so the table is 256 by 32 and is allocated
                // whether or not it is ever filled.
                m_Function[i] = new double[m_Shadow];
            }
            m_Extend = new bool[2];
            m_Type = 2;
            m_Mesh = new List<double>();
        }


        /// <summary>
        /// Gets a value representing the dictionary that defines the shading pattern.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfCosDictionary CosShading
        {
            get
            {
                return m_CosShading;
            }
            set
            {
                m_CosShading = value;
            }
        }

        /// <summary>
        /// Gets a value representing the shading type.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        /// <summary>
        /// Gets a value representing the boundary rectangle.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double[] Bbox
        {
            get
            {
                return m_Bbox;
            }
            set
            {
                m_Bbox = value;
            }
        }

        /// <summary>
        /// Gets a value representing the color space in which color values shall be expressed.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfColorSpace ColorSpace
        {
            get
            {
                return m_ColorSpace;
            }
            set
            {
                m_ColorSpace = value;
            }
        }

        /// <summary>
        /// Gets a value representing the matrix.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfMatrix Matrix
        {
            get
            {
                return m_Matrix;
            }
            set
            {
                m_Matrix = value;
            }
        }

        /// <summary>
        /// Gets a value representing the pattern CTM.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfMatrix CTM
        {
            get
            {
                return m_CTM;
            }
            set
            {
                m_CTM = value;
            }
        }

        /// <summary>
        /// Gets a value representing if the background shall be used.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool UseBackground
        {
            get
            {
                return m_UseBackground;
            }
            set
            {
                m_UseBackground = value;
            }
        }

        /// <summary>
        /// Gets a value representing an array of color components appropriate to the color space.
        /// </summary>
        public double[] Background
        {
            get
            {
                return m_Background;
            }
            set
            {
                m_Background = value;
            }
        }


        /// <summary>
        /// Gets a value representing if the function shall be used.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool UseFunction
        {
            get
            {
                return m_UseFunction;
            }
            set
            {
                m_UseFunction = value;
            }
        }


        /// <summary>
        /// Gets a value representing the 2-in, n-out function or an array of 1-in, 1-out functions.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double[][] Function
        {
            get
            {
                return m_Function;
            }
            set
            {
                m_Function = value;
            }
        }


        /// <summary>
        /// Gets a value representing whether to extend the shading beyond the starting and ending points.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool[] Extend
        {
            get
            {
                return m_Extend;
            }
            set
            {
                m_Extend = value;
            }
        }


        /// <summary>
        /// Gets a value representing the decoded values of mesh.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public List<double> Mesh
        {
            get
            {
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
            }
        }


        /// <summary>
        /// Gets or sets the array of functions used to calculate color.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfFunction[] Functions
        {
            get
            {
                return m_Functions;
            }
            set
            {
                m_Functions = value;
            }
        }


        /// <summary>
        /// Builds a shading from its dictionary. Returns null when ColorSpace is absent or a
        /// Function array has the wrong length, so callers must check for null.
        /// </summary>
        internal static GraphicShading CreateFromCosShading(PdfCosDictionary cosShading, int type)
        {
            List<PdfFunction> functionList = new List<PdfFunction>();
            GraphicShading shading = new GraphicShading(cosShading);
            shading.Type = (int)cosShading.GetKeyValueAsNumber(PdfNames.ShadingType, shading.Type);
            if (cosShading[PdfNames.ColorSpace] == null)
            {
                return null;
            }
            // The type argument reaches only the colour space; Type comes from the ShadingType
            // entry, or keeps the value 2 set in the constructor when that entry is absent.
            shading.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosShading[PdfNames.ColorSpace], type);
            PdfCosArray array = cosShading[PdfNames.Background] as PdfCosArray;
            if (array != null)
            {
                shading.UseBackground = true;
                // The default 256-slot background is swapped for an array sized by the document's
                // Background entry.
                shading.Background = PartitionInfo.NavigateProcess(array);
            }
            PdfCosArray l = cosShading[PdfNames.BBox] as PdfCosArray;
            if (l != null)
            {
                shading.Bbox = PartitionInfo.NavigateProcess(l);
            }
            PdfCosDictionary m = cosShading[PdfNames.Function] as PdfCosDictionary;
            if (m != null)
            {
                PdfFunction function = PdfFunction.CreateFromCosFunction(m);
                functionList.Add(function);
            }
            else
            {
                PdfCosArray cosArray = cosShading[PdfNames.Function] as PdfCosArray;
                if (cosArray != null)
                {
                    // A function array must give one function per colour component, and a mismatch
                    // rejects the whole shading.
                    if (cosArray.Length != shading.ColorSpace.ColorComponentCount)
                    {
                        return null;
                    }
                    for (int i = 0; i < cosArray.Length; i++)
                    {
                        PdfFunction function2 = PdfFunction.CreateFromCosFunction(cosArray[i] as PdfCosDictionary);
                        functionList.Add(function2);
                    }
                }
            }
            // When Function is neither a dictionary nor an array, Functions ends up empty while
            // UseFunction is still set to true.
            shading.Functions = functionList.ToArray();
            shading.UseFunction = true;
            bool flag = false;
            bool flag2 = false;
            PdfCosArray array2 = cosShading[PdfNames.Extend] as PdfCosArray;
            if (array2 != null)
            {
                // Extend is honoured only when it has exactly two entries; any other length leaves
                // both flags false.
                if (array2.Length == 2)
                {
                    flag = array2.GetElementAsBool(0);
                    flag2 = array2.GetElementAsBool(1);
                }
            }
            // These write into the two-element array made in the constructor, so replacing Extend
            // with a shorter array would make them fail.
            shading.Extend[0] = flag;
            shading.Extend[1] = flag2;
            return shading;
        }


        /// <summary>
        /// Method for calculating colors from input values.
        /// </summary>
        /// <param name="input">Array of input values.</param>
        /// <returns>Array of calculated colors.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double[] CalculateColor(double[] input)
        {
            double[] result;
            // A single function yields every colour component in one call, so the output length
            // follows that function rather than the colour space.
            if (m_Functions.Length == 1)
            {
                //all color components are pushed from the single function
                result = m_Functions[0].Calculate(input);
            }
            else
            {
                //shall be exactly one function for each color component
                result = new double[m_ColorSpace.ColorComponentCount];

                // The bound comes from the colour space, not the function array.
                // CreateFromCosShading returns null when a function array's length differs from
                // the component count, so each index has a function. Only the first output of each
                // function is kept; for example, three one-output functions give an RGB triple.
                for (int i = 0; i < result.Length; i++)
                {
                    double[] compResult = m_Functions[i].Calculate(input);
                    result[i] = compResult[0];
                }
            }
            return result;
        }
    }
}
