using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents a stitching function.
    /// </summary>
    /// <remarks>A stitching function is defined by a set of 1-input functions and a set of boundaries into the domain interval of this function.
    /// When this function is called with a value X from its domain, the subset function for the domain subinterval within which X falls is called.
    /// For example, this function might consist of an exponential interpolation function and a sampled function,
    /// where the sampled function presents a higher domain of input values.</remarks>
    public class PdfStitchingFunction : PdfFunction
    {
        /// <summary>
        /// The functions.
        /// </summary>
        protected PdfFunctionCollection functions;

        internal PdfStitchingFunction(PdfCosDictionary baseDictionary)
            : base(baseDictionary)
        {
            // A missing Functions entry is replaced by an empty array stored in the dictionary, so
            // functions is never null.
            PdfCosArray functionsArray = m_baseDictionary[PdfNames.Functions] as PdfCosArray;

            if (functionsArray == null)
            {
                functionsArray = new PdfCosArray ();
                m_baseDictionary[PdfNames.Functions] = functionsArray;
            }

            functions = new PdfFunctionCollection (functionsArray);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStitchingFunction"/> class.
        /// </summary>
        public PdfStitchingFunction ()
        {
            PdfCosArray functionsArray = new PdfCosArray();
            m_baseDictionary[PdfNames.Functions] = functionsArray;
            functions = new PdfFunctionCollection(functionsArray);
            // Type 3 marks a stitching function.
            m_baseDictionary[PdfNames.FunctionType] = new PdfCosNumber(3);
        }

        /// <summary>
        /// Gets the functions collection.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get
            {
                return functions;
            }
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] bounds = null;
                PdfCosArray boundsArray = m_baseDictionary[PdfNames.Bounds] as PdfCosArray;

                if (boundsArray != null)
                    bounds = boundsArray.ToArray();

                return bounds;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Bounds");

                m_baseDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the encode.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] encode = null;
                PdfCosArray encodeArray = m_baseDictionary[PdfNames.Encode] as PdfCosArray;

                if (encodeArray != null)
                    encode = encodeArray.ToArray();

                return encode;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException ("Encode");

                m_baseDictionary [PdfNames.Encode] = new PdfCosArray (value);
            }
        }

        /// <summary>
        /// Calculates the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int functionsCount = functions.Count;
            double[] bounds = Bounds;
            double[] domain = Domain;
            double[] encode = Encode;

            int i;

            // Without Encode, every subfunction gets the pair 0, 1.
            if (encode == null)
            {
                encode = new double[2 * functionsCount];

                for (i = 0; i < functionsCount; ++i)
                {
                    encode [2 * i] = 0;
                    encode [2 * i + 1] = 1;
                }
            }

            // The caller's input array is clipped and remapped in place, then passed on to the
            // chosen subfunction.
            input [0] = input [0] > domain [1] ? domain [1] : input [0] < domain [0] ? domain [0] : input [0];

            // Picks the first subinterval whose bound lies above the input, or the last one. A
            // value equal to a bound belongs to the upper side: with Bounds [0.3, 0.7], 0.3
            // selects function 1 and 0.8 selects function 2.
            for (i = 0; i < functionsCount - 1; ++i)
            {
                if (input [0] < bounds [i])
                    break;
            }

            double rangeMin;
            double rangeMax;

            // A single function covers the whole domain. Otherwise the first and last subintervals
            // are closed by the domain ends, and each of the others lies between two neighbouring
            // bounds.
            if (i == 0 && functionsCount == 1)
            {
                rangeMin = domain [0];
                rangeMax = domain [1];
            }
            else if (i == 0)
            {
                rangeMin = domain [0];
                rangeMax = bounds [0];
            }
            else if (i == functionsCount - 1)
            {
                rangeMin = bounds [functionsCount - 2];
                rangeMax = domain [1];
            }
            else
            {
                rangeMin = bounds [i - 1];
                rangeMax = bounds [i];
            }

            // The subinterval is mapped onto this function's Encode pair before the call.
            input [0] = PdfNumericHelper.ToNumberInRange (input [0], rangeMin, rangeMax, encode [2 * i], encode [2 * i + 1]);

            return functions [i].Calculate (input);
        }

        /// <summary>
        /// A three-output RGB Range becomes one gray pair using the luma weights. Every subfunction
        /// is converted as well, so their outputs match the new range.
        /// </summary>
        internal override void ConvertToGray(PdfColorSpace colorSpace)
        {
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;
                if (range.Length == 6)
                {
                    double[] rangeNew = new double[2];
                    rangeNew[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    rangeNew[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];

                    Range = rangeNew;
                }
            }

            for (int i = 0; i < functions.Count; i++)
            {
                functions[i].ConvertToGray(colorSpace);
            }
        }
    }
}
