using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF DeviceN color space.
    /// </summary>
    public class PdfDeviceNColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Storage for <see cref="PdfDeviceNColorSpace.TintTransform"/> property.
        /// </summary>
        private PdfFunction tintTransform;

        /// <summary>
        /// Storage for <see cref="PdfDeviceNColorSpace.ColorantNames"/> property.
        /// </summary>
        private PdfDeviceNColorantNameCollection colorantNames;

        /// <summary>
        /// Storage for <see cref="PdfDeviceNColorSpace.AlternateColorSpace"/> property.
        /// </summary>
        private PdfColorSpace alternateColorSpace;

        /// <summary>
        /// Storage for <see cref="PdfDeviceNColorSpace.Attributes"/> property.
        /// </summary>
        private PdfDeviceNAttributes attributes;

        /// <summary>
        /// Storage for color component conversion results.
        /// </summary>
        private System.Collections.Generic.Dictionary<double, byte[]> rgbCache;

        /// <summary>
        /// Initializes instance from native COS array object.
        /// </summary>
        /// <param name="array">Native COS array.</param>
        internal PdfDeviceNColorSpace(PdfCosArray array) : base(array)
        {
            // Element 1 of the COS array holds the colorant names, and the collection wraps that
            // same array, so a change to the names is a change to the document object.
            PdfCosArray colorantNameArray = this.CosArray[1] as PdfCosArray;
            colorantNames = new PdfDeviceNColorantNameCollection(colorantNameArray);

            // Element 2 is read through GetElement rather than the indexer, so the
            // alternate color space is built from whatever object that call returns for that slot.
            PdfCosObject alternateCS = this.CosArray.GetElement(2);
            alternateColorSpace = CreateFromCosColorSpace(alternateCS);

            // The tint transform is read only when element 3 is a dictionary; otherwise
            // tintTransform stays null and any conversion through it will throw.
            PdfCosDictionary tintTransformDict = this.CosArray[3] as PdfCosDictionary;
            if (tintTransformDict != null)
            {
                tintTransform = PdfFunction.CreateFromCosFunction(tintTransformDict);
            }

            // The attributes dictionary is optional and may be the fifth element, so the array
            // length is checked before it is indexed.
            if (this.CosArray.Length > 4)
            {
                PdfCosDictionary attributesDict = this.CosArray[4] as PdfCosDictionary;
                if (attributesDict != null)
                {
                    attributes = new PdfDeviceNAttributes(attributesDict);
                }
            }

            type = PdfColorSpaceType.DeviceN;
            strokeOperator = "SCN";
            fillOperator = "scn"; 
            // The cache is keyed by a single tint value, so it is only used for one-component
            // colors.
            rgbCache = new System.Collections.Generic.Dictionary<double, byte[]>();
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        public PdfDeviceNColorSpace() : base(new PdfCosArray())
        {
            // The element order matters: name, colorant names, alternate space, tint transform.
            // The indexers and setters below address slots 1 to 3 by position.
            this.CosArray.Add(new PdfCosName("/DeviceN"));

            PdfCosArray deviceNamesArray = new PdfCosArray();
            this.CosArray.Add(deviceNamesArray);
            this.colorantNames = new PdfDeviceNColorantNameCollection(deviceNamesArray);

            this.alternateColorSpace = new PdfCmykColorSpace();
            this.CosArray.Add(alternateColorSpace.InternalCosObject);

            // The domain is one input in 0..1 and the range is four outputs in 0..1, one pair per
            // CMYK component of the default alternate space.
            this.tintTransform = new PdfPostScriptFunction();
            this.tintTransform.Domain = new double[] { 0, 1 };
            this.tintTransform.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };

            // default "{dup dup dup}" which copies the tint to all four CMYK components
            PdfPostScriptFunction postScriptFunction = this.tintTransform as PdfPostScriptFunction;
            postScriptFunction.PostScript = new byte[] { (byte)'{', (byte)'d', (byte)'u', (byte)'p', (byte)' ', (byte)'d', (byte)'u', (byte)'p', (byte)' ', (byte)'d', (byte)'u', (byte)'p', (byte)'}' };
            this.CosArray.Add(tintTransform.CosDictionary);

            type = PdfColorSpaceType.DeviceN;
            strokeOperator = "SCN";
            fillOperator = "scn";
            rgbCache = new System.Collections.Generic.Dictionary<double, byte[]>();
        }

        /// <summary>
        /// Gets the COS color space object.
        /// </summary>
        internal PdfCosArray CosArray
        {
            get
            {
                return this.InternalCosObject as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets reference to the tint transform function.
        /// </summary>
        public PdfFunction TintTransform
        {
            get
            {
                return this.tintTransform;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("TintTransform", "TintTransform cannot be null");
                }

                this.tintTransform = value;
                // Slot 3 is replaced in place, so the function object and the document array stay
                // in sync.
                this.CosArray[3] = this.tintTransform.CosDictionary;
            }
        }

        /// <summary>
        /// Gets reference to colorant name collection.
        /// </summary>
        public PdfDeviceNColorantNameCollection ColorantNames
        {
            get
            {
                return this.colorantNames;
            }
        }

        /// <summary>
        /// Gets or sets alternate color space.
        /// </summary>
        public PdfColorSpace AlternateColorSpace
        {
            get
            {
                return this.alternateColorSpace;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("AlternateColorSpace", "AlternateColorSpace cannot be null");
                }

                this.alternateColorSpace = value;
                // Slot 2 of the document array follows the new alternate space, so the object
                // model and the property stay in sync.
                this.CosArray[2] = this.alternateColorSpace.InternalCosObject;
            }
        }

        /// <summary>
        /// Gets reference to the DeviceN color space attributes object.
        /// </summary>
        public PdfDeviceNAttributes Attributes
        {
            get
            {
                return this.attributes;
            }
            set
            {
                if (value == null)
                {
                    // A null value drops slot 4 only when it exists, so an array without
                    // attributes keeps its four elements.
                    if (this.CosArray.Length == 5)
                    {
                        this.CosArray.RemoveAt(4);
                    }
                }

                this.attributes = value;

                if (this.attributes != null)
                {
                    // A four-element array gets the attributes appended as its fifth entry.
                    if (this.CosArray.Length > 4)
                    {
                        this.CosArray[4] = this.attributes.CosDictionary;
                    }
                    else
                    {
                        this.CosArray.Add(this.attributes.CosDictionary);
                    }
                }
            }
        }

        /// <summary>
        /// Returns number of color components in this color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return this.colorantNames.Count;
            }
        }

        /// <summary>
        /// Gets the actual native color space type of the color space.
        /// </summary>
        internal override PdfColorSpaceType InternalType
        {
            get
            {
                // DeviceN reports the native type of its alternate space, for example Cmyk for the
                // default instance.
                return this.alternateColorSpace.InternalType;
            }
        }

        /// <summary>
        /// Converts specific color in this color space to RGB.
        /// </summary>
        /// <param name="color">Color components.</param>
        /// <param name="colorOffset">Color components starting position.</param>
        /// <param name="rgb">Result RGB value.</param>
        /// <param name="rgbOffset">RGB value starting position.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            double[] alternateColor;

            if (colorOffset != 0)
            {
                double[] components = new double[this.ColorComponentCount];
                System.Array.Copy(color, colorOffset, components, 0, components.Length);
                color = components;
            }

            // Colors with several components are always recomputed through the tint transform.
            // Only single-tint colors reach the cache below.
            if (color.Length > 1)
            {
                alternateColor = this.tintTransform.Calculate(color);
                this.alternateColorSpace.ConvertToRgb(alternateColor, 0, rgb, rgbOffset);
                return;
            }

            byte[] rgbValues;
            int i;
            // The cache is keyed by the exact double tint, so 0.5 and 0.5000001 are separate
            // entries. The number of entries grows with the distinct tints seen.
            if (rgbCache.ContainsKey(color[0]))
            {
                 rgbValues= rgbCache[color[0]];
                for (i = 0; i < 3; i++)
                {
                    rgb[rgbOffset + i] = (byte)rgbValues[i];
                }

                return;
            }

            alternateColor = this.tintTransform.Calculate(color);
            this.alternateColorSpace.ConvertToRgb(alternateColor, 0, rgb, rgbOffset);

            // A copy of the RGB triple is kept, because the caller's rgb buffer may be reused.
            rgbValues= new byte[3];
            for (i = 0; i < 3; i++)
            { 
                rgbValues[i] = (byte)rgb[rgbOffset + i];
            }

            rgbCache[color[0]] = rgbValues;
        }

        /// <summary>
        /// Converts color to alternate color space color components.
        /// </summary>
        /// <param name="color">Source color components.</param>
        /// <param name="colorOffset">Color components starting offset.</param>
        /// <param name="alternateColor">Alternate color space color components.</param>
        /// <param name="alternateColorOffset">Alternate color components starting offset.</param>
        internal override void ConvertComponents(double[] color, int colorOffset, double[] alternateColor, int alternateColorOffset)
        {
            double[] alternateColorComponents = this.tintTransform.Calculate(color);
            this.alternateColorSpace.ConvertComponents(alternateColorComponents, 0, alternateColor, alternateColorOffset);
        }

        /// <summary>
        /// Converts color components to color.
        /// </summary>
        /// <param name="colorComponents">Color components.</param>
        internal override PdfColor CreateColor(double[] colorComponents)
        {
            PdfDeviceNColor color = new PdfDeviceNColor(this);
            color.ColorComponents = new double[this.ColorComponentCount];
            // Exactly ColorComponentCount values are copied, so a shorter input array throws and
            // extra trailing values are ignored.
            System.Array.Copy(colorComponents, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }
    }
}
