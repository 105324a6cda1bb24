/*
 * An abstract base for PDF functions whose state lives entirely in a COS dictionary. Domain and
 * Range are converted to and from arrays under their keys, and InputCount and OutputCount are half
 * their lengths. CreateFromCosFunction reads /FunctionType and wraps the same dictionary in the
 * matching subclass. Calculate throws unless a subclass overrides it, so evaluating a function
 * depends on which subclass was created.
 */
using System;
using MivaFen.Core.Cos;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    ///     Represents a base PDF function.
    /// </summary>
    public abstract class PdfFunction
    {
        /// <summary>
        /// Every property reads and writes through this dictionary, so replacing it changes what
        /// all of them return.
        /// </summary>
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Wraps the given dictionary without copying it, so changes made through properties land
        /// in that same dictionary.
        /// </summary>
        internal PdfFunction(PdfCosDictionary value)
        {
            this.cosDictionary = value;
        }

        /// <summary>
        ///     Creates PdfFunction instance.
        /// </summary>
        public PdfFunction()
        {
            // Starts with an empty dictionary container; subclass constructors then add their
            // /FunctionType.
            cosDictionary = new PdfCosDictionaryContainer();
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                cosDictionary = value;
            }
        }

        /// <summary>
        /// Counts Domain pairs: [0,1,0,2] gives 2 and a missing Domain gives 0. Integer division
        /// drops an odd trailing value, so a length of 3 gives 1.
        /// </summary>
        internal int InputCount
        {
            get
            {
                if (Domain == null)
                {
                    return 0;
                }
                return Domain.Length / 2;
            }
        }

        /// <summary>
        /// Virtual so subclasses can fall back when Range is absent; the exponential function uses
        /// its C0 or C1 length.
        /// </summary>
        internal virtual int OutputCount
        {
            get
            {
                if (Range == null)
                {
                    return 0;
                }
                return Range.Length / 2;
            }
        }

        /// <summary>
        ///     Gets or sets domain collection.
        /// </summary>
        public double[] Domain
        {
            get
            {
                double[] result = null;
                PdfCosArray array = CosDictionary[PdfNames.Domain] as PdfCosArray;
                if (array != null)
                {
                    result = array.ToDoubleArray();
                }
                return result;
            }
            // Domain rejects null, unlike Range, whose setter stores null under its key.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Domain");
                }
                CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
            }
        }

        /// <summary>
        ///     Gets or sets the range collection.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] result = null;
                PdfCosArray array = CosDictionary[PdfNames.Range] as PdfCosArray;

                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        ///     Creates PdfFunction instance from Cos object.
        /// </summary>
        /// <param name="cosFunction">
        /// Value.
        /// </param>
        /// <returns>
        /// Result function.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
        {
            PdfFunction function = null;
            // A missing /FunctionType reads as -1. That, and any type other than 0, 2, 3 or 4,
            // falls to the default case, and null is returned, so callers must check for null.
            int type = cosFunction.GetKeyValueAsInteger("/FunctionType", -1);
            switch (type)
            {
                case 0:
                    function = new PdfSampleFunction(cosFunction);
                    break;
                case 2:
                    function = new PdfExponentialFunction(cosFunction);
                    break;
                case 3:
                    function = new PdfStitchingFunction(cosFunction);
                    break;
                case 4:
                    function = new PdfPostScriptFunction(cosFunction);
                    break;
                default:
                    break;
            }
            return function;
        }

        /// <summary>
        /// Does nothing here; a virtual hook for subclasses.
        /// </summary>
        internal virtual void ConvertToGray(PdfColorSpace colorSpace)
        {
        }

        /// <summary>
        ///     Performs calculation using a function.
        /// </summary>
        /// <param name="input">
        /// An input array.
        /// </param>
		/// <exception cref="System.NotSupportedException"> For unsupported function type.</exception>
        /// <returns>
        /// Result array.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual double[] Calculate(double[] input)
        {
            // The base has no formula, so only subclasses that override Calculate, such as the
            // exponential function, produce results.
            throw new NotSupportedException();
        }
    }
}
