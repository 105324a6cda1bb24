/*
 * Gathers three properties of a PDF image from its dictionary: whether its colour space counts as
 * CMYK, its /Height, and the /ColorTransform entry of /DecodeParms. It hands these to a StoreSite,
 * which writes the image to an output stream. The constructor reads everything once, and
 * CopyMemory only passes the stored values on.
 */
namespace MivaFen.Uwp
{
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class ComponentSet
    {
        private PdfCosDictionary imageDictionary;

        private bool isCmyk;

        private int height;

        private int colorTransform;

        private bool flagValue;

        /**
         * @param imageDictionary
         */
        internal ComponentSet(PdfCosDictionary imageDictionary)
        {
            this.imageDictionary = imageDictionary;

            // -1 marks ColorTransform as absent, and it stays so when the dictionary is null or
            // has no /DecodeParms dictionary. With a null dictionary, isCmyk is also false and
            // height stays 0.
            this.colorTransform = -1;

            if (this.imageDictionary != null)
            {
                string colorSpaceString = this.imageDictionary.UnregisterBuilder("/ColorSpace", String.Empty);

                this.isCmyk = this.IncreaseCommand(this.imageDictionary);
                // Passes -1 as the fallback value for /Height.
                this.height = this.imageDictionary.LoadBookmark(PdfNames.Height, -1);

                PdfCosDictionary decodeParms = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;
                if (decodeParms != null)
                {
                    this.colorTransform = decodeParms.LoadBookmark(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal bool ReplaceProject
        {
            get
            {
                return this.flagValue;
            }

            set
            {
                this.flagValue = value;
            }
        }

        /**
         * @param imageDictionary
         * 
         * @return
         */
        private bool IncreaseCommand(PdfCosDictionary imageDictionary)
        {
            bool ret = false;

            PdfCosName imageColorSpace = imageDictionary[PdfNames.ColorSpace] as PdfCosName;
            if (imageColorSpace != null)
            {
                // A plain name counts as CMYK only for these two spellings; any other name, such
                // as /DeviceRGB, gives false.
                ret = (imageColorSpace.Value == "/DeviceCMYK" || imageColorSpace.Value == "/CMYK");
            }
            else
            {
                // if the colorspace is like an array, ex: [/ICCBased 42 0 R]
                PdfCosArray imageArray = imageDictionary[PdfNames.ColorSpace] as PdfCosArray;
                if (imageArray != null)
                {
                    if (imageArray.Length > 0)
                    {
                        imageColorSpace = imageArray[0] as PdfCosName;
                        if (imageColorSpace != null)
                        {
                            // an ICCBased space with 4 components is treated like CMYK
                            if (imageColorSpace.Value == "/ICCBased")
                            {
                                PdfCosStream iccBased = imageArray[1] as PdfCosStream;     
                                if (iccBased != null)
                                {
                                    // A stream without /N yields 0 and so false; only exactly four
                                    // components count.
                                    ret = (iccBased.LoadBookmark(PdfNames.N, 0) == 4);
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /**
         * @param os
         * @param encryptStrings
         * @param applyFilters
         * 
         * @return
         */
        internal PdfStream CopyMemory(Stream os, bool encryptStrings, bool applyFilters)
        {
            // Returns a fresh PdfBlockStream that the overload below fills.
            PdfBlockStream stream = new PdfBlockStream();
            this.CopyMemory(os, stream, encryptStrings, applyFilters);
            return stream;
        }

        /**
         * @param os
         * @param stream
         * @param encryptStrings
         * @param applyFilters
         */
        internal void CopyMemory(Stream os, PdfStream stream, bool encryptStrings, bool applyFilters)
        {
            StoreSite output = new StoreSite(os);
            // Hands the colour and size values to the writer before SaveNetwork writes the stream.
            output.ListBuilder(this.isCmyk, this.height, this.colorTransform);

            output.SaveNetwork(stream, encryptStrings);
        }
    }
}
