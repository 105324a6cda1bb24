/*
 * Models a PDF color space. It wraps the cos object it came from, gives each instance a distinct
 * resource name and operator strings, and offers virtual hooks whose base versions report one
 * component and a Gray internal type and do no conversion. The static CreateFromCosColorSpace
 * entry points turn a cos name or cos array into a concrete color space, choosing the subclass by
 * the name or by the array's first element. A cache dictionary is created for each top-level call,
 * handed to the builders that take it, and cleared once the result is built. ConvertToRgbColor
 * goes through the five-argument ConvertToRgb into the shared workBuffer and reads an RGB color
 * back out of it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Core = MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a color space.
    /// </summary>
    public class PdfColorSpace
    {
        #region Members

        /// <summary>
        /// Scratch space reused by every ConvertToRgbColor call on this instance; each call
        /// overwrites it, and only the first three of its eight bytes are read back.
        /// </summary>
        protected byte[] workBuffer;
        protected string strokeOperator;
        protected string fillOperator;
        private PdfCosObject cosObject; 
        protected string name;
        protected PdfColorSpaceType type;

        #endregion //Members

        #region Methods

        #region Constructors

        /// <summary>
        /// Type starts as Unknown and nothing in this class changes it, so a base instance built
        /// for an unrecognized array reports Unknown.
        /// </summary>
        internal PdfColorSpace(PdfCosObject cosObject)
        {
            this.cosObject = cosObject;
            this.type = PdfColorSpaceType.Unknown;            
            // The name joins a fixed prefix with a newly generated GUID, formatted with the
            // looked-up format string and upper-cased, so two instances get different names even
            // when built from the same cos object.
            this.name = FileCollection.DetachQueue(78259) + Guid.NewGuid().ToString(FileCollection.DetachQueue(71931)).ToUpper();            
            this.strokeOperator = FileCollection.DetachQueue(69010);
            this.fillOperator = FileCollection.DetachQueue(78268);
            this.workBuffer = new byte[8];
        }
        
        #endregion //Constructors

        #region Properties

        internal string StrokeOperator
        {
            get
            {
                return this.strokeOperator;
            }
        }

        internal string FillOperator
        {
            get
            {
                return this.fillOperator;
            }
        }

        /// <summary>
        /// The internal setter replaces the wrapped cos object after construction; the public
        /// CosObject getter reads the same field, so it reflects such a replacement.
        /// </summary>
        internal PdfCosObject InternalCosObject
        {
            get
            {
                return this.cosObject;
            }
            set
            {
                this.cosObject = value;
            }
        }
        
        /// <summary>
        /// Gets the cos object corresponding to the current color space.
        /// </summary>
        public PdfCosObject CosObject
        {
            get
            {
                return this.cosObject;
            }
        }

        /// <summary>
        /// Virtual and settable, so callers or subclasses can replace the generated GUID-based
        /// name.
        /// </summary>
        internal virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        
        /// <summary>
        /// Gets the color space type.
        /// </summary>
        public PdfColorSpaceType Type
        {
            get
            {
                return this.type;
            }
        }        

        /// <summary>
        /// Gets number of color components in this color space.
        /// </summary>
        public virtual int ColorComponentCount
        {
            get
            {
                // Base default of one component; PdfColor.Components sizes its array from this
                // count, so a space with more channels has to override it.
                return 1;
            }
        }

        internal virtual PdfColorSpaceType InternalType
        {
            get
            {
                // Independent of Type: the base reports Gray here while Type reports Unknown.
                return PdfColorSpaceType.Gray;
            }
        }
        
        #endregion //Properties

        #region Operators

        #endregion //Operators
                
        #region Internal Methods

        internal virtual PdfRgbColor ConvertToRgbColor(double[] components)
        {
            // Writes the converted color into workBuffer from offset 0; the base five-argument
            // overload writes nothing, so the result depends on an override filling bytes 0 to 2.
            this.ConvertToRgb(components, 0, this.workBuffer, 0);
            // Reads the red, green and blue bytes straight after the conversion, before a later
            // call on the same instance can overwrite the shared buffer.
            return new PdfRgbColor(this.workBuffer[0], this.workBuffer[1], this.workBuffer[2]);
        }

        #endregion //Internal Methods

      #region Public Methods

        /// <summary>
        /// Converts specified color to RGB color space.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <param name="colorOffset">The color offset.</param>
        /// <param name="rgb">The rgb color.</param>
        /// <param name="rgbOffset">The rgb color offset.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // Delegates with thread identifier 0.
            this.ConvertToRgb(color, colorOffset, rgb, rgbOffset, 0);
        }

        /// <summary>
        /// Converts specified color to RGB color space.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <param name="colorOffset">The color offset.</param>
        /// <param name="rgb">The rgb color.</param>
        /// <param name="rgbOffset">The rgb color offset.</param>
        /// <param name="threadID">The thread identifier.</param>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
        }

        internal virtual void ConvertComponents(double[] source, int sourceOffset, double[] destination, int destinationOffset)
        {
        }

        /// <summary>
        /// Intializes this instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Init() 
        {
        }

        internal virtual PdfColor CreateColor(double[] components)
        {
            return null;
        }
        
        /// <summary>
        /// Creates a generic color space from cos color space.
        /// </summary>
        /// <param name="cosColorSpace">The cos color space.</param>
        /// <returns>The color space.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace)
		{
            // Same as passing a thread count of 1.
            return CreateFromCosColorSpace(cosColorSpace, 1);
		}		

		/// <summary>
        /// Creates a generic color space from cos color space.
		/// </summary>
		/// <param name="cosColorSpace">The cos color space.</param>
        /// <param name="threadCount">The number of threads.</param>
		/// <returns>The color space.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace, int threadCount)
		{
            // A fresh cache for each top-level call, so entries never carry over between separate
            // conversions; the builders below share it for the length of this one.
            Dictionary<PdfCosObject, PdfColorSpace> cache = new Dictionary<PdfCosObject, PdfColorSpace>();
            PdfColorSpace result = CreateFromCosColorSpaceRecursive(cosColorSpace, threadCount, cache);
            // Emptied once the result is built, so nothing cached during this call stays in it.
            cache.Clear();
            return result;
		}

        /// <summary>
        /// Dispatches on the shape of the cos object: a name, an array, or anything else. A null
        /// input, or an object that is neither a name nor an array, passes both casts as null and
        /// yields null.
        /// </summary>
        protected static PdfColorSpace CreateFromCosColorSpaceRecursive(PdfCosObject cosColorSpace, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> cache)
        {
            PdfColorSpace result = null;
            
            PdfCosName name = cosColorSpace as PdfCosName;
            
            if (name != null)
            {
                // Each of the three device families accepts two spellings of its name here and
                // maps to a shared singleton instance rather than a new object.
                if (name.Value == FileCollection.DetachQueue(15597) || name.Value == FileCollection.DetachQueue(78171)) 
                {
                    result = PdfRgbColorSpace.Instance;
                }
                else if (name.Value == FileCollection.DetachQueue(15618) || name.Value == FileCollection.DetachQueue(78180))
                {
                    result = PdfCmykColorSpace.Instance;
                }
                else if (name.Value == FileCollection.DetachQueue(15574) || name.Value == FileCollection.DetachQueue(78191) )
                {
                    result = PdfGrayColorSpace.Instance;
                }
                else if (name.Value == FileCollection.DetachQueue(15641))
                {
                    // A bare pattern name carries no pattern, so the pattern space is built with a
                    // null pattern; any other unmatched name leaves the result null.
                    result = new PdfPatternColorSpace((PdfPattern)null);
                }
            }
            else
            {
                PdfCosArray array = cosColorSpace as PdfCosArray;

                if (array != null)
                {
                    // An empty array has no family name to dispatch on and yields null.
                    if (array.Length > 0)
                    {
                        // Only the first element picks the subclass; the whole array is then
                        // passed to the chosen constructor or builder.
                        string arrayName = array.GetElementAsString(0);

                        // Unlike the name branch, the array branch compares each device family
                        // against only one spelling.
                        if (arrayName == FileCollection.DetachQueue(15597))
                        {
                            result = PdfRgbColorSpace.Instance;
                        }
                        else if (arrayName == FileCollection.DetachQueue(15618))
                        {
                            result = PdfCmykColorSpace.Instance;
                        }
                        else if (arrayName == FileCollection.DetachQueue(15574))
                        {
                            result = PdfGrayColorSpace.Instance;
                        }
                        else if (arrayName == FileCollection.DetachQueue(33337))
                        {
                            // The ICC, indexed and separation builders are the only ones that
                            // receive the shared cache along with the thread count.
                            result = PdfIccColorSpace.ReplaceMenuItem(array, threadCount, cache);
                        }
                        else if (arrayName == FileCollection.DetachQueue(78196) || arrayName == FileCollection.DetachQueue(78213))
                        {
                            result = PdfIndexedColorSpace.ReplaceMenuItem(array, threadCount, cache);
                        }
                        else if (arrayName == FileCollection.DetachQueue(22558))
                        {
                            result = PdfSeparationColorSpace.ReplaceMenuItem(array, threadCount, cache);
                        }
                        else if (arrayName == FileCollection.DetachQueue(78218))
                        {
                            // Lab, CalGray and CalRgb spaces are built straight from the array,
                            // with no thread count or cache.
                            result = new PdfLabColorSpace(array);
                        }
                        else if (arrayName == FileCollection.DetachQueue(78227))
                        {
                            result = new PdfCalGrayColorSpace(array);
                        }
                        else if (arrayName == FileCollection.DetachQueue(78244))
                        {
                            result = new PdfCalRgbColorSpace(array);
                        }
                        else if (arrayName == FileCollection.DetachQueue(22581))
                        {
                            // DeviceN takes the thread count but not the cache.
                            result = new PdfDeviceNColorSpace(array, threadCount);
                        }
                        else if (arrayName == FileCollection.DetachQueue(15641))
                        {
                            result = new PdfPatternColorSpace(array);
                        }
                        else
                        {
                            // An unrecognized family still yields an object: a base PdfColorSpace
                            // wrapping the array, whose Type stays Unknown and whose conversion
                            // writes nothing.
                            result = new PdfColorSpace(array);
                        }
                    }
                }
            }
            
            // Null unless one of the branches above matched.
            return result;
        }

        #endregion //Public Methods

        #region Private Methods

        #endregion //Private Methods

        #region Protected Methods

        #endregion //Protected Methods
        
        #endregion //Methods         
    }        
}
