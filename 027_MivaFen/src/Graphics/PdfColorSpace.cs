using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents base class for all color spaces in PDF document.
    /// </summary>
    public class PdfColorSpace
    {
        /// <summary>
        /// Work buffer for RGB conversion.
        /// </summary>
        protected byte[] workBuffer;

        /// <summary>
        /// Stroke operator.
        /// </summary>
        protected string strokeOperator;

        /// <summary>
        /// Fill operator.
        /// </summary>
        protected string fillOperator;

        private MivaFen.Core.Cos.PdfCosObject cosObject;

        /// <summary>
        /// Color space name.
        /// </summary>
        protected string name;

        /// <summary>
        /// Holds the <see cref="PdfColorSpaceType"/> value.
        /// </summary>
        protected PdfColorSpaceType type;

        /// <summary>
        /// Initializes a new instance of <see cref="PdfColorSpace"/> class.
        /// </summary>
        /// <param name="cosObject">The underlying cos object for this <see cref="PdfColorSpace"/> object.</param>
        internal PdfColorSpace(MivaFen.Core.Cos.PdfCosObject cosObject)
        {
            this.cosObject = cosObject;
            this.type = PdfColorSpaceType.Unknown;
            // Each instance gets a unique generated name from a fresh GUID, so two colour spaces
            // never share a default name.
            this.name = ClientSettings.CloneDirectory(78145) + System.Guid.NewGuid().ToString(ClientSettings.CloneDirectory(71534)).ToUpper();
            this.strokeOperator = ClientSettings.CloneDirectory(68879);
            this.fillOperator = ClientSettings.CloneDirectory(78154);
            // Eight bytes leave room for three RGB bytes at offset 0, which is what CloneReference
            // reads.
            this.workBuffer = new byte[8];
        }

        /// <summary>
        /// Stroke operator.
        /// </summary>
        internal string CloseDockingPane
        {
            get
            {
                return this.strokeOperator;
            }
        }

        /// <summary>
        /// Fill operator.
        /// </summary>
        internal string HideTeltanex
        {
            get
            {
                return this.fillOperator;
            }
        }
        internal MivaFen.Core.Cos.PdfCosObject AllocateMethod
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
        /// Gets the cos object associated with this underlying object.
        /// </summary>
        public MivaFen.Core.Cos.PdfCosObject CosObject
        {
            get
            {
                return this.cosObject;
            }
        }

        /// <summary>
        /// Gets or sets the name of the color space.
        /// </summary>
        internal virtual string ExitActivity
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
        /// Gets the type of the color space instance.
        /// </summary>
        /// <remarks>
        /// <para>The return value indicates the subclass of PdfColorSpace.</para>
        /// </remarks>
        public PdfColorSpaceType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Gets the number of color components.
        /// </summary>
        public virtual int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the color space type for the color converer based on the PDF color space type.
        /// </summary>
        /// <example><example><para>For example, CalGray and DeviceGray color spaces will return PdfColorSpaceType.Gray.</para></example></example>
        internal virtual PdfColorSpaceType FindPlugin
        {
            get
            {
                return PdfColorSpaceType.Gray;
            }
        }

        /// <summary>
        /// Converts color values to the corresponding RGB value.
        /// </summary>
        /// <param name="color"> The color components.</param>
        /// <returns> The RGB color.</returns>
        internal virtual PdfRgbColor CloneReference(double[] color)
        {
            // The shared buffer makes concurrent calls on the same instance overwrite each other.
            // The threadID overload exists for callers that use per-thread buffers.
            this.ConvertToRgb(color, 0, this.workBuffer, 0);
            return new PdfRgbColor(this.workBuffer[0], this.workBuffer[1], this.workBuffer[2]);
        }

        /// <param name="color">The source color.</param>
        /// <param name="colorOffset">The position in the source color buffer.</param>
        /// <param name="rgb">The destination buffer with RGB values.</param>
        /// <param name="rgbOffset">The position in the destination buffer.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // Calls the virtual overload with thread id 0.
            this.ConvertToRgb(color, colorOffset, rgb, rgbOffset, 0);
        }

        /// <param name="color">The source color.</param>
        /// <param name="colorOffset">The position in the source color buffer.</param>
        /// <param name="rgb">The destination buffer with RGB values.</param>
        /// <param name="rgbOffset">The position in the destination buffer.</param>
        /// <param name="threadID">The id of the thread in wich the method has been called.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
        }

        internal virtual void DisableDevice(double[] source, int sourceOffset, double[] destination, int destinationOffset)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Init()
        {
        }
        internal virtual PdfColor NavigateLine(double[] components)
        {
            return null;
        }

        /// <summary>
        /// Creates the appropriate PdfColorSpace subclass based on the PDF color space type.
        /// </summary>
        /// <param name="cosColorSpace">The PDF cos color space.</param>
        /// <returns> A reference to the newly created color space.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfColorSpace CreateFromCosColorSpace(MivaFen.Core.Cos.PdfCosObject cosColorSpace)
        {
            return CreateFromCosColorSpace(cosColorSpace, 1);
        }

        /// <summary>
        /// Creates the appropriate PdfColorSpace subclass based on the PDF color space type.
        /// </summary>
        /// <param name="cosColorSpace">The PDF cos color space.</param>
        /// <returns>A reference to the newly created color space.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfColorSpace CreateFromCosColorSpace(MivaFen.Core.Cos.PdfCosObject cosColorSpace, int threadCount)
        {
            // The cache lasts for one top-level call only. It lets nested lookups share instances,
            // for example an indexed space and its base, and nothing is kept between calls.
            Dictionary<MivaFen.Core.Cos.PdfCosObject, PdfColorSpace> cache = new Dictionary<MivaFen.Core.Cos.PdfCosObject, PdfColorSpace>();
            PdfColorSpace result = CreateFromCosColorSpaceRecursive(cosColorSpace, threadCount, cache);
            cache.Clear();
            return result;
        }

        /// <summary>
        /// Ctreates color space.
        /// </summary>
        /// <param name="cosColorSpace"> The <see cref="MivaFen.Core.Cos.PdfCosObject"/> instance.</param>
        /// <param name="threadCount"> Number of threads.</param>
        /// <param name="cache"> Color space cache.</param>
        /// <returns> The new color space type.</returns>
        protected static PdfColorSpace CreateFromCosColorSpaceRecursive(MivaFen.Core.Cos.PdfCosObject cosColorSpace, int threadCount, Dictionary<MivaFen.Core.Cos.PdfCosObject, PdfColorSpace> cache)
        {
            PdfColorSpace result = null;

            PdfCosName cosColorSpaceName = cosColorSpace as PdfCosName;
            // Bare names map to shared singletons, except Pattern, which gets a fresh instance
            // with no pattern. Any other name returns null.
            if (cosColorSpaceName != null)
            {
                if (cosColorSpaceName.Value == ClientSettings.CloneDirectory(15455) || cosColorSpaceName.Value == ClientSettings.CloneDirectory(78057))
                {
                    result = PdfRgbColorSpace.Instance;
                }
                else if (cosColorSpaceName.Value == ClientSettings.CloneDirectory(15476) || cosColorSpaceName.Value == ClientSettings.CloneDirectory(78066))
                {
                    result = PdfCmykColorSpace.Instance;
                }
                else if (cosColorSpaceName.Value == ClientSettings.CloneDirectory(15432) || cosColorSpaceName.Value == ClientSettings.CloneDirectory(78077))
                {
                    result = PdfGrayColorSpace.Instance;
                }
                else if (cosColorSpaceName.Value == ClientSettings.CloneDirectory(15499))
                {
                    result = new PdfPatternColorSpace((PdfPattern)null);
                }
            }
            else
            {
                PdfCosArray cosColorSpaceArray = cosColorSpace as PdfCosArray;
                if (cosColorSpaceArray != null)
                {
                    // An empty array, or any object that is neither a name nor an array, yields
                    // null.
                    if (cosColorSpaceArray.Length > 0)
                    {
                        string firstElementAsString = cosColorSpaceArray.GetElementAsString(0);
                        if (firstElementAsString != null)
                        {
                            // it has to contain color spaces which have more then one parameter
                            switch (firstElementAsString.Length)
                            {
                                case 10:
                                    if (firstElementAsString == ClientSettings.CloneDirectory(15455))
                                    {
                                        return PdfRgbColorSpace.Instance;
                                    }
                                    break;
                                case 9:
                                    if (firstElementAsString == ClientSettings.CloneDirectory(33206))
                                    {
                                        return PdfIccColorSpace.SortBuilder(cosColorSpaceArray, threadCount, cache);
                                    }
                                    break;
                                case 7:
                                    if (firstElementAsString == ClientSettings.CloneDirectory(78130))
                                    {
                                        return new PdfCalRgbColorSpace(cosColorSpaceArray);
                                    }
                                    break;
                                case 4:
                                    if (firstElementAsString == ClientSettings.CloneDirectory(78121))
                                    {
                                        return new PdfLabColorSpace(cosColorSpaceArray);
                                    }
                                    break;
                                case 2:
                                    if (firstElementAsString == ClientSettings.CloneDirectory(78116))
                                    {
                                        return PdfIndexedColorSpace.SortBuilder(cosColorSpaceArray, threadCount, cache);
                                    }
                                    break;
                                case 11:
                                    // The 11-character names are told apart by their eighth
                                    // character (index 7).
                                    switch (firstElementAsString[7])
                                    {
                                        case 'C':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(15476))
                                            {
                                                return PdfCmykColorSpace.Instance;
                                            }
                                            break;
                                        case 'G':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(15432))
                                            {
                                                return PdfGrayColorSpace.Instance;
                                            }
                                            break;
                                        case 't':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(22416))
                                            {
                                                return PdfSeparationColorSpace.SortBuilder(cosColorSpaceArray, threadCount, cache);
                                            }
                                            break;
                                    }

                                    break;
                                case 8:
                                    // The 8-character names are told apart by their second
                                    // character (index 1).
                                    switch (firstElementAsString[1])
                                    {
                                        case 'I':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(78082))
                                            {
                                                return PdfIndexedColorSpace.SortBuilder(cosColorSpaceArray, threadCount, cache);
                                            }
                                            break;
                                        case 'C':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(78099))
                                            {
                                                return new PdfCalGrayColorSpace(cosColorSpaceArray);
                                            }
                                            break;
                                        case 'D':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(22439))
                                            {
                                                return new PdfDeviceNColorSpace(cosColorSpaceArray, threadCount);
                                            }
                                            break;
                                        case 'P':
                                            if (firstElementAsString == ClientSettings.CloneDirectory(15499))
                                            {
                                                return new PdfPatternColorSpace(cosColorSpaceArray);
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }

                        // An unrecognised array family falls back to a generic colour space of
                        // Unknown type that still holds the array.
                        result = new PdfColorSpace(cosColorSpaceArray);
                    }
                }
            }

            return result;
        }
    }
}
