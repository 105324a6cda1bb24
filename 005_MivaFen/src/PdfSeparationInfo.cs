/*
 * Wraps a separation information dictionary and exposes its pages, device colorant and alternate
 * color space as properties. A new instance starts with only a default colorant entry. The
 * internal constructor instead reads an existing dictionary: it turns each page entry into an
 * object number through the given ProcessCollection, and builds the color space from the
 * ColorSpace array when one is present. DeviceColorant and ColorSpace write straight into the
 * dictionary that CosDictionary exposes, while Pages is held only in its own field.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
	/// <summary>
	/// <para>Represents separation information.</para>
	/// <para>Refer to ISO 32000-1:2008 14.11.3 Component-specific separation information for more information.</para>
	/// </summary>
    public class PdfSeparationInfo
    {
        /// <summary>
        /// Backing dictionary shared with CosDictionary; the DeviceColorant and ColorSpace
        /// accessors read and write its entries directly.
        /// </summary>
        private PdfCosDictionary sepDictionary;
        /// <summary>
        /// Object numbers of the pages; stays null for an instance made by the public constructor
        /// until Pages is set.
        /// </summary>
        private int[] pages;
        private PdfColorSpace alternateSpace;

		/// <summary>
		/// <para>Creates a new instance of PdfSeparationInfo.</para>
		/// </summary>
        public PdfSeparationInfo()
		{
            this.sepDictionary = new PdfCosDictionary();
            // Seeds the default colorant entry so DeviceColorant returns a value before anything
            // is assigned.
            this.sepDictionary[PdfNames.Default] = new PdfCosName(ResourceNames.DeviceColorant);
		}

        internal PdfSeparationInfo(PdfCosDictionary sepDictionary, ProcessCollection globalObjectsList)
        {
            this.sepDictionary = sepDictionary;

            // The dictionary is expected to hold a Pages array, and its length fixes the length of
            // pages.
            var pagesPdfArray = this.sepDictionary[PdfNames.Pages] as PdfCosArray;
            pages = new int[pagesPdfArray.Length];

            PdfCosArray csPdfArray;

            for (int i = 0; i < pages.Length; i++)
            {
                // -1 marks an entry that is neither an indirect reference nor a dictionary
                // container; such an entry is stored as -1 without a lookup.
                long objNumber = -1;

                // An indirect reference gives its object number directly, and a dictionary
                // container gives the number it was originally read with.
                var idRef = pagesPdfArray[i] as PdfCosIndirectReference;

                if (idRef != null)
                {
                    objNumber = idRef.ObjectNumber;
                }
                else
                {
                    var idCont = pagesPdfArray[i] as PdfCosDictionaryContainer;

                    if (idCont != null)
                    {
                        objNumber = idCont.OriginalObjectNumber;
                    }
                }

                if (objNumber != -1)
                {
                    // Maps the number from the source file to the number used for the saved
                    // object, so pages holds saved object numbers.
                    objNumber = globalObjectsList.GetCorrespondingObjectNumberForSavedObject(objNumber);
                }

                // Narrowed from long to int for storage.
                pages[i] = (int) objNumber;
            }

            csPdfArray = this.sepDictionary[PdfNames.ColorSpace] as PdfCosArray;

            // A missing or non-array ColorSpace entry leaves alternateSpace null.
            if (csPdfArray != null)
            {
                alternateSpace = PdfColorSpace.CreateFromCosColorSpace(csPdfArray);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return sepDictionary; }
            set { sepDictionary = value; }
        }

		/// <summary>
		/// Gets or sets the the pages to which this separation dictionary applies.
		/// </summary>
        public int[] Pages
        {
            get { return pages; }
            set
            {
                // Null is rejected, but an empty array is accepted.
                if (value == null)
                {
					throw new ArgumentNullException(MivozaResourceProvider.ProvidePdfSeparationInfoPagesPropertyName, MivozaResourceProvider.ProvidePdfSeparationInfoPagesPropertySetWhenNull);
                }

                pages = value;
            }
        }

		/// <summary>
		/// Gets or sets device colorant name, using "/" prefix for name convention.
		/// </summary>
        public string DeviceColorant
        {
            get
            {
                // A missing entry yields an empty string, which is returned unchanged.
                string colorant = sepDictionary.GetString(PdfNames.Default, string.Empty);

                if (colorant.Length > 0)
                {
                    // A leading '/' is dropped and the rest is passed through
                    // PdfDocument.BuildPdfString; for example, "/Cyan" becomes
                    // BuildPdfString("Cyan").
                    if (colorant[0] == '/')
                    {
                        colorant = colorant.Substring(1);
                        colorant = PdfDocument.BuildPdfString(colorant);
                    }
                }

                return colorant;
            }
            set
            {
				// Empty strings are rejected along with null, both with ArgumentNullException.
				if (string.IsNullOrEmpty(value))
                {
					throw new ArgumentNullException(MivozaResourceProvider.ProvidePdfSeparationInfoDeviceColorantPropertyName, MivozaResourceProvider.ProvidePdfSeparationInfoDeviceColorantPropertySetWhenNull);
                }

                // Values that start with ResourceNames.EndLineInGenerator are stored as a name
                // object, and all others as a string object.
                if (value.StartsWith(ResourceNames.EndLineInGenerator))
                {
                    sepDictionary[PdfNames.Default] = new PdfCosName(value);
                }
                else
                {
                    sepDictionary [PdfNames.Default] = new PdfCosString(value);
                }
            }
        }

		/// <summary>
		/// <para>Gets or sets alternate color space.</para>
		/// <para>Only a subset of pdf color spaces can be used as a value, see the pdf specification for more details.</para>
		/// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return alternateSpace; }
            set
            {
                // The field is updated before the dictionary, so the getter returns the new value
                // even when it is null.
                alternateSpace = value;

                if (alternateSpace == null)
                {
					sepDictionary.RemoveItem(ResourceNames.EMPTY_DICION);
                }
                else
                {
                    sepDictionary[PdfNames.ColorSpace] = value.CosObject;
                }
            }
        }
    }
}
