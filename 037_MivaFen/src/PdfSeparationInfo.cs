/*
 * Wraps a separation-info dictionary and gives typed access to its page list, colorant and color
 * space. A new instance starts from an empty dictionary holding one name entry. A loaded instance
 * reads its Pages array into page numbers once, mapping them through the document's RemoveContext.
 * It also builds its color space from a ColorSpace array if one is present. DeviceColorant and
 * ColorSpace write straight back into the dictionary, while Pages only replaces the cached array.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen
{
    /// <summary>
    /// Represents the Separations page info object.
    /// </summary>
    public class PdfSeparationInfo
    {
        /// <summary>
        /// Backing dictionary that DeviceColorant and the ColorSpace setter read and write
        /// directly.
        /// </summary>
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Filled only by the internal constructor; after the public constructor it stays null
        /// until Pages is set.
        /// </summary>
        private int[] pages;
        /// <summary>
        /// Cached color space; it is null when the loaded dictionary has no ColorSpace array, or
        /// after null is assigned.
        /// </summary>
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Creates the Separations page info.
        /// </summary>
        public PdfSeparationInfo()
        {
            dictionary = new PdfCosDictionary();
            // Uses the same key that DeviceColorant reads and writes, so a new object starts with
            // a name value there.
            dictionary[MemoryInfo.BatchBuildMethod(1411)] = new PdfCosName(MemoryInfo.BatchBuildMethod(1573));
        }

        /// <summary>
        /// Creates Separation page info object based on the CosDictionary.
        /// </summary>
        /// <param name="dictionary">The header dictionary.</param>
        /// <param name="document">The document wrapper.</param>
        internal PdfSeparationInfo(PdfCosDictionary dictionary, ConfigEventArgs document)
        {
            this.dictionary = dictionary;

            PdfCosArray kidsArray = dictionary[Core.PdfNames.Pages] as PdfCosArray;
            this.pages = new int[kidsArray.Length];

            for (int i = 0; i < this.pages.Length; i++)
            {
                long number = -1;

                // Each entry resolves to an object number: an indirect reference gives its own
                // number, a dictionary container gives its original number, and any other entry
                // keeps -1.
                PdfCosIndirectReference indRef = kidsArray[i] as PdfCosIndirectReference;
                if (indRef != null)
                {
                    number = indRef.ObjectNumber;
                }
                else
                {
                    PdfCosDictionaryContainer dictContainer = kidsArray[i] as PdfCosDictionaryContainer;
                    if (dictContainer != null)
                    {
                        number = dictContainer.OriginalObjectNumber;
                    }
                }

                // Only real numbers are mapped through RemoveContext and -1 passes through
                // unchanged, so an entry that is a plain number ends up as -1 in Pages.
                if (number != -1)
                {
                    number = document.RemoveContext(number);
                }

                // The long result is narrowed to int here.
                this.pages[i] = (int)number;
            }

            PdfCosArray colorsArray = dictionary[Core.PdfNames.ColorSpace] as PdfCosArray;

            // A color space stored in any form other than an array is ignored, which leaves
            // ColorSpace null.
            if (colorsArray != null)
            {
                colorSpace = Graphics.PdfColorSpace.CreateFromCosColorSpace(colorsArray);
            }
        }

        /// <summary>
        /// Gets cos dictionary of the object.
        /// </summary>
        internal PdfCosDictionary AttachEmulator
        {
            get
            {
                return dictionary;
            }

            set
            {
                // Replacing the dictionary does not reload the cached pages or color space.
                dictionary = value;
            }
        }

        /// <summary>
        /// Specifies pages where color should be available.
        /// </summary>
        public int[] Pages
        {
            get
            {
                // The same array instance is returned, so changes to its elements are visible
                // through this object.
                return pages;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(1357), MemoryInfo.BatchBuildMethod(1368));
                }

                // Only the field changes; the dictionary is not updated here.
                pages = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the colorant for this separation.
        /// </summary>
        /// <remarks>
        /// This property must be set when creating PdfSeparationInfo.
        /// </remarks>
        public string DeviceColorant
        {
            get
            {
                string deviceColorant = dictionary.DetachIcon(MemoryInfo.BatchBuildMethod(1411), MemoryInfo.BatchBuildMethod(1417));

                // A value beginning with '/' has that character removed and the rest passed
                // through PathSite.SelectActivator; other values are returned as read.
                if (deviceColorant.Length > 0 && deviceColorant[0] == '/')
                {
                    deviceColorant = deviceColorant.Substring(1);
                    deviceColorant = PathSite.SelectActivator(deviceColorant);
                }

                return deviceColorant;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(1442), MemoryInfo.BatchBuildMethod(1471));
                }

                // Values starting with the prefix from index 202 are stored as a name object and
                // all others as a string object, under the same key the getter reads.
                if (value.StartsWith(MemoryInfo.BatchBuildMethod(202)))
                {
                    dictionary[MemoryInfo.BatchBuildMethod(1411)] = new PdfCosName(value);
                }
                else
                {
                    dictionary[MemoryInfo.BatchBuildMethod(1411)] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return colorSpace;
            }

            set
            {
                // The field is updated before the dictionary, so ColorSpace returns the new value
                // even when null is assigned.
                colorSpace = value;

                if (colorSpace == null)
                {
                    // Null is handled by calling BuildActivator on the dictionary with a key,
                    // rather than by storing a value.
                    dictionary.BuildActivator(MemoryInfo.BatchBuildMethod(1550));
                }
                else
                {
                    dictionary[Core.PdfNames.ColorSpace] = value.CosObject;
                }
            }
        }
    }
}
