using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Wpf;
using System.ComponentModel;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines PDF device N colorspace.
    /// </summary>
    public class PdfDeviceNColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDeviceNColorSpace" /> class with the specified array.
        /// </summary>
        internal PdfDeviceNColorSpace(PdfCosArray cosArray, int threadCount)
            : base(cosArray)
        {
            // The array is read by position: index 1 colorant names, 2 alternate space, 3 tint
            // transform, 4 optional attributes.
            PdfCosArray namesArray = ToggleSelection[1] as PdfCosArray;
            colorantNames = new PdfDeviceNColorantNameCollection(namesArray);
            PdfCosObject cosAlternate = ToggleSelection.OrderTeltanex(2);
            alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosAlternate);
            PdfCosDictionary func = ToggleSelection[3] as PdfCosDictionary;
            // With no function dictionary the tint transform stays null, and any conversion
            // through it then fails.
            if (func != null)
            {
                tintTransform = PdfFunction.CreateFromCosFunction(func);
            }
            if (ToggleSelection.Length > 4)
            {
                PdfCosDictionary attributesDictionary = ToggleSelection[4] as PdfCosDictionary;
                if (attributesDictionary != null)
                {
                    attributes = new PdfDeviceNAttributes(attributesDictionary);
                }
            }
            type = PdfColorSpaceType.DeviceN;
            strokeOperator = MemoryInfo.BatchBuildMethod(35842);
            fillOperator = MemoryInfo.BatchBuildMethod(35849);
            // One cache per conversion thread, so a threadID passed to ConvertToRgb must be below
            // threadCount.
            optimizationDictionaries = new Dictionary<double, byte[]>[threadCount];
            for (int i = 0; i < threadCount; ++i)
            {
                optimizationDictionaries[i] = new Dictionary<double, byte[]>();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDeviceNColorSpace" /> class.
        /// </summary>
        public PdfDeviceNColorSpace()
            : base(new PdfCosArray())
        {
            ToggleSelection.Add(new PdfCosName(MemoryInfo.BatchBuildMethod(21928)));
            PdfCosArray names = new PdfCosArray();
            ToggleSelection.Add(names);
            colorantNames = new PdfDeviceNColorantNameCollection(names);
            // A new space starts with a CMYK alternate and a one-input, four-output tint
            // transform, matching the four ranges below.
            alternateColorSpace = PdfCmykColorSpace.Instance;
            ToggleSelection.Add(alternateColorSpace.ChangeEditor);
            tintTransform = new PdfPostScriptFunction();
            tintTransform.Domain = new double[] { 0d, 1d};
            tintTransform.Range = new double[] { 0d, 1d, 0d, 1d, 0d, 1d, 0d, 1d};
            ((PdfPostScriptFunction)tintTransform).PostScript = new byte[] { 123, 100, 117, 112, 32, 100, 117, 112, 32, 100, 117, 112, 125};
            ToggleSelection.Add(tintTransform.SelectActivator);
            type = PdfColorSpaceType.DeviceN;
            strokeOperator = MemoryInfo.BatchBuildMethod(35842);
            fillOperator = MemoryInfo.BatchBuildMethod(35849);
            // Built by hand there is a single cache, so only threadID 0 may be used.
            optimizationDictionaries = new Dictionary<double, byte[]>[1];
            optimizationDictionaries[0] = new Dictionary<double, byte[]>();
        }

        /// <summary>
        /// Gets the underlying array.
        /// </summary>
        /// <value>The underlying array.</value>
        internal PdfCosArray ToggleSelection
        {
            get
            {
                return ChangeEditor as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets or sets the tint transform.
        /// </summary>
        /// <value>The tint transform.</value>
        public PdfFunction TintTransform
        {
            get
            {
                return tintTransform;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35567), MemoryInfo.BatchBuildMethod(35594));
                }
                tintTransform = value;
                // The function object replaces entry 3 so the stored array matches the property.
                ToggleSelection[3] = tintTransform.SelectActivator;
            }
        }

        /// <summary>
        /// Gets the colorant names.
        /// </summary>
        /// <value>The colorant names.</value>
        public PdfDeviceNColorantNameCollection ColorantNames
        {
            get
            {
                return colorantNames;
            }
        }

        /// <summary>
        /// Gets or sets the alternate color space.
        /// </summary>
        /// <value>The alternate color space.</value>
        public PdfColorSpace AlternateColorSpace
        {
            get
            {
                return alternateColorSpace;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35651), MemoryInfo.BatchBuildMethod(35690));
                }
                alternateColorSpace = value;
                ToggleSelection[2] = alternateColorSpace.ChangeEditor;
            }
        }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public PdfDeviceNAttributes Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                if (value == null)
                {
                    // Entry 4 is removed only when present; setting null on an array of four
                    // entries leaves it unchanged.
                    if (ToggleSelection.Length == 5)
                    {
                        ToggleSelection.RemoveAt(4);
                    }
                }
                attributes = value;
                if (attributes != null)
                {
                    // Entry 4 is replaced when present and appended after the four entries otherwise.
                    if (ToggleSelection.Length > 4)
                    {
                        ToggleSelection[4] = attributes.BatchBuildMethod;
                    }
                    else
                    {
                        ToggleSelection.Add(attributes.BatchBuildMethod);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of color components in colorspace.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return colorantNames.Count;
            }
        }

        /// <summary>
        /// Gets the PdfColorSpaceType.
        /// </summary>
        internal override PdfColorSpaceType SaveQueue
        {
            get
            {
                // The reported type follows the alternate space, since that is where colors are
                // finally converted.
                return alternateColorSpace.SaveQueue;
            }
        }

        /// <summary>
        /// Converts provided color to rgb.
        /// </summary>
        /// <param name="color">Source color.</param>
        /// <param name="colorOffset">Offset of color components in source color.</param>
        /// <param name="rgb">Color in rgb color space.</param>
        /// <param name="rgbOffset">Offset of color components in resulting color array.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double[] values;
            // Only single-component colors are cached; multi-component colors are recalculated
            // every time.
            if (color.Length > 1)
            {
                // The whole array goes to the tint transform and colorOffset is ignored, so the
                // array must hold exactly this color.
                values = tintTransform.Calculate(color);
                alternateColorSpace.ConvertToRgb(values, 0, rgb, rgbOffset);
            }
            else
            {
                byte[] rgbValues;
                int componentIndex;
                // The cache is keyed on the exact tint value, so each distinct double becomes its
                // own entry and the cache is never trimmed.
                if (optimizationDictionaries[threadID].ContainsKey(color[0]))
                {
                    rgbValues = optimizationDictionaries[threadID][color[0]];
                    for (componentIndex = 0; componentIndex < 3; ++componentIndex)
                    {
                        rgb[rgbOffset + componentIndex] = rgbValues[componentIndex];
                    }
                    return;
                }
                values = tintTransform.Calculate(color);
                alternateColorSpace.ConvertToRgb(values, 0, rgb, rgbOffset);
                // A new array is stored so the cached bytes are not tied to the caller's rgb
                // buffer.
                rgbValues = new byte[3];
                for (int rgbOffsetIndex = 0; rgbOffsetIndex < 3; ++rgbOffsetIndex)
                {
                    rgbValues[rgbOffsetIndex] = rgb[rgbOffset + rgbOffsetIndex];
                }
                optimizationDictionaries[threadID][color[0]] = rgbValues;
            }
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">Array to write color values into.</param>
        /// <param name="offset">Offset from which write should start.</param>
        internal override void ToggleAspect(double[] buffer, int offset, double[] data, int localOffset)
        {
            double[] values = tintTransform.Calculate(buffer);
            alternateColorSpace.ToggleAspect(values, 0, data, localOffset);
        }

        /// <summary>
        /// Creates PdfColor from double array.
        /// </summary>
        /// <param name="value">Color components.</param>
        /// <returns>PdfColor.</returns>
        internal override PdfColor HideDialog(double[] value)
        {
            PdfDeviceNColor color = new PdfDeviceNColor(this);
            color.ColorComponents = new double[this.ColorComponentCount];
            Array.Copy(value, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }

        /// <summary>
        /// Prepares color space for color conversions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrepareForImageColorConversion()
        {
            // Must be called before ConvertImageSamplesToRgb; otherwise its cache and buffer are
            // null.
            this.imageColorSpaceOptimizationDictionary = new Dictionary<long, byte[]>();
            // Eight slots match the eight-component limit, since the 64-bit key holds one byte per
            // component.
            this.imageColorSpaceTempColorComponents = new double[8];
        }

        /// <summary>
        /// Converts provided image sample values to rgb.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ConvertImageSamplesToRgb(byte[] color, int colorOffset, int ccc, byte[] rgb, int rgbOffset)
        {
            if(ccc > 8)
            {
                throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(35759));
            }
            long encoded = 0;
            // Each sample byte is shifted into the key, so samples 1, 2 encode as 0x0102; the key
            // is exact for up to eight components.
            for(int colorIndex = 0; colorIndex < ccc; ++colorIndex)
            {
                imageColorSpaceTempColorComponents[colorIndex] = color[colorIndex + colorOffset] / 255d;
                encoded <<= 8;
                encoded |= color[colorIndex + colorOffset];
            }

            byte[] rgbValues;
            if(this.imageColorSpaceOptimizationDictionary.ContainsKey(encoded))
            {
                rgbValues = this.imageColorSpaceOptimizationDictionary[encoded];
                rgb[rgbOffset] = rgbValues[0];
                rgb[rgbOffset + 1] = rgbValues[1];
                rgb[rgbOffset + 2] = rgbValues[2];
                return;
            }
            // The whole eight-slot buffer is passed, so with fewer components the trailing slots
            // keep values from earlier calls.
            double[] values = tintTransform.Calculate(imageColorSpaceTempColorComponents);
            alternateColorSpace.ConvertToRgb(values, 0, rgb, rgbOffset);
            rgbValues = new byte[3];
            rgbValues[0] = rgb[rgbOffset];
            rgbValues[1] = rgb[rgbOffset + 1];
            rgbValues[2] = rgb[rgbOffset + 2];
            imageColorSpaceOptimizationDictionary[encoded] = rgbValues;
        }

        #region private members

        /// <summary>
        /// Dictionary for color space conversion optimization.
        /// </summary>
        private Dictionary<double, byte[]>[] optimizationDictionaries;

        /// <summary>
        /// Dictionary for color space conversion optimization for full size images.
        /// </summary>
        private Dictionary<long, byte[]> imageColorSpaceOptimizationDictionary;

        /// <summary>
        /// Array used for image color space conversions optimization.
        /// </summary>
        private double[] imageColorSpaceTempColorComponents;

        /// <summary>
        /// Contains tint transform.
        /// </summary>
        private PdfFunction tintTransform;

        /// <summary>
        /// Contains colorant names.
        /// </summary>
        private PdfDeviceNColorantNameCollection colorantNames;

        /// <summary>
        /// Contains alternate color space.
        /// </summary>
        private PdfColorSpace alternateColorSpace;

        /// <summary>
        /// Contains attributes.
        /// </summary>
        private PdfDeviceNAttributes attributes;
        #endregion
    }
}
