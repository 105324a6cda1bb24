using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines ICC color.
    /// </summary>
    public class PdfIccColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfIccColorSpace" /> class with specified array object.
        /// </summary>
        /// <param name="cosArray"></param>
        private PdfIccColorSpace(PdfCosArray cosArray)
            :
                base(cosArray)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfIccColorSpace" /> class.
        /// </summary>
        public PdfIccColorSpace()
            : base(new PdfCosArray())
        {
            // The array holds the name at index 0 and the profile stream at index 1; the members
            // below rely on that layout.
            ReduceDisk.Add(new PdfCosName(MemoryInfo.BatchBuildMethod(35162)));
            PdfCosStream cosStreamObject = new PdfCosStream();
            ReduceDisk.Add(cosStreamObject);
            // RGB is set as the alternate to match the default of three components set next.
            AlternateColorSpace = PdfRgbColorSpace.Instance;
            ColorComponents = 3;
            type = PdfColorSpaceType.IccBased;
            strokeOperator = MemoryInfo.BatchBuildMethod(35842);
            fillOperator = MemoryInfo.BatchBuildMethod(35849);
        }

        /// <summary>
        /// Gets the underlying array.
        /// </summary>
        /// <value>The underlying array.</value>
        internal PdfCosArray ReduceDisk
        {
            get
            {
                return ChangeEditor as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets or sets the ICC profile bytes.
        /// </summary>
        public byte[] IccProfile
        {
            get
            {
                return ((PdfCosStream)ReduceDisk[1]).Stream;
            }
            set
            {
                ((PdfCosStream)ReduceDisk[1]).Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets the alternate colorspace for drawing operations if the profile in the ICC cannot be parsed properly.
        /// </summary>
        public PdfColorSpace AlternateColorSpace
        {
            get
            {
                return alternateColorSpace;
            }
            set
            {
                PdfCosStream stream = (PdfCosStream)ReduceDisk[1];
                if (value == null)
                {
                    // A null alternate removes the entry from the profile stream.
                    stream[PdfNames.Alternate] = null;
                }
                alternateColorSpace = value;
                if (alternateColorSpace != null)
                {
                    stream[PdfNames.Alternate] = alternateColorSpace.ChangeEditor;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of color components.
        /// </summary>
        public int ColorComponents
        {
            get
            {
                // A missing N entry reads as 0, which no color can match.
                return ((PdfCosStream)ReduceDisk[1]).AddQueue(MemoryInfo.BatchBuildMethod(15867), 0);
            }
            set
            {
                // Only 1, 3 and 4 components are accepted.
                switch (value)
                {
                    case 1:
                    case 3:
                    case 4:
                        ((PdfCosStream)ReduceDisk[1])[PdfNames.N] = new PdfCosNumber(value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(35266), MemoryInfo.BatchBuildMethod(36138));
                }
            }
        }

        /// <summary>
        /// Gets or sets colour values representing the range of legal lookup table values for pdf colorspace.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] result = null;
                PdfCosArray range = ((PdfCosStream)ReduceDisk[1])[PdfNames.Range] as PdfCosArray;
                if (range != null)
                {
                    result = range.CloneView();
                }
                return result;
            }
            set
            {
                PdfCosStream stream = (PdfCosStream)ReduceDisk[1];
                if (value != null)
                {
                    // The range is stored as a new array, so later edits to value are not
                    // reflected.
                    stream[PdfNames.Range] = new PdfCosArray(value);
                    return;
                }
                stream[PdfNames.Range] = null;
            }
        }

        /// <summary>
        /// Gets the number of color components in colorspace.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return ColorComponents;
            }
        }

        /// <summary>
        /// Gets the PdfColorSpaceType.
        /// </summary>
        internal override PdfColorSpaceType SaveQueue
        {
            get
            {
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
            // Conversion always goes through the alternate space; the profile bytes are not used
            // here, and threadID is not passed on.
            alternateColorSpace.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">Array to write color values into.</param>
        /// <param name="offset">Offset from which write should start.</param>
        internal override void ToggleAspect(double[] buffer, int offset, double[] data, int localOffset)
        {
            alternateColorSpace.ToggleAspect(buffer, offset, data, localOffset);
        }

        /// <summary>
        /// Creates PdfColor from double array.
        /// </summary>
        /// <param name="value">Color component.</param>
        /// <returns>PdfColor.</returns>
        internal override PdfColor HideDialog(double[] value)
        {
            PdfIccColor color = new PdfIccColor(this);
            color.ColorComponents = new double[this.ColorComponents];
            Array.Copy(value, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }

        /// <summary>
        /// Creates an ICC color space from its array, resolving the alternate color space.
        /// </summary>
        /// <param name="cosArray">The color space array.</param>
        /// <param name="threadCount">The number of conversion threads.</param>
        /// <param name="resolvedColorSpaces">The color spaces resolved so far.</param>
        /// <returns>The ICC color space.</returns>
        internal static PdfIccColorSpace ResolveSolution(PdfCosArray cosArray, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> resolvedColorSpaces)
        {
            // The cache entry is added before the alternate is resolved, so an alternate that
            // refers back to this array finds it instead of recursing without end.
            PdfIccColorSpace colorSpace = new PdfIccColorSpace(null);
            colorSpace.ChangeEditor = cosArray;
            resolvedColorSpaces[cosArray] = colorSpace;
            PdfCosStream iccProfile = (PdfCosStream) colorSpace.ReduceDisk[1];
            PdfCosObject alternate = iccProfile[PdfNames.Alternate];
            if (alternate != null)
            {
                if (resolvedColorSpaces.ContainsKey(alternate))
                {
                    colorSpace.alternateColorSpace = resolvedColorSpaces[alternate];
                    // A space that names itself as its alternate would loop, so it is dropped and
                    // the default below is chosen.
                    if(colorSpace.alternateColorSpace == colorSpace)
                    {
                        colorSpace.alternateColorSpace = null;
                    }

                }
                else
                {
                    colorSpace.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(alternate, threadCount, resolvedColorSpaces);
                }
            }
            if (colorSpace.alternateColorSpace == null)
            {
                // Without a usable alternate, the component count picks the device space; any
                // other count leaves the alternate null.
                switch (iccProfile.AddQueue(MemoryInfo.BatchBuildMethod(15867), 0))
                {
                    case 1:
                        colorSpace.alternateColorSpace = PdfGrayColorSpace.Instance;
                        break;
                    case 3:
                        colorSpace.alternateColorSpace = PdfRgbColorSpace.Instance;
                        break;
                    case 4:
                        colorSpace.alternateColorSpace = PdfCmykColorSpace.Instance;
                        break;
                }
            }
            colorSpace.type = PdfColorSpaceType.IccBased;
            colorSpace.strokeOperator = MemoryInfo.BatchBuildMethod(35842);
            colorSpace.fillOperator = MemoryInfo.BatchBuildMethod(35849);
            return colorSpace;
        }

        /// <summary>
        /// Contains the alternate color space.
        /// </summary>
        private PdfColorSpace alternateColorSpace;
    }
}
