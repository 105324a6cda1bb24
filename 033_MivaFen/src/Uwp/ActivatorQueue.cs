/*
 * Reads decoding settings from a PDF stream dictionary once, at construction, and passes them to a
 * DatabaseService that reads the input stream and writes to a PdfStream. The constructor caches a
 * CMYK flag, /Height and the /ColorTransform entry of /DecodeParms, using -1 for absent values.
 * Each ShowCommand call then hands these to ResolveXmlFile before PublishEditor writes the output,
 * so the dictionary is not read again per call.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;

namespace MivaFen.Uwp
{
    internal class ActivatorQueue
    {
        private PdfCosDictionary dictionary;
        private bool isCmyk;
        private int height;
        private int colorTransform;
        private bool exitAssembly;

        internal ActivatorQueue(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // Stays -1 when the dictionary is null or /DecodeParms holds no dictionary.
            this.colorTransform = -1;

            if (this.dictionary != null)
            {
                string text1 = this.dictionary.DeployWindow("/ColorSpace", "");

                this.isCmyk = this.IsCmykColorSpace(this.dictionary);

                this.height = this.dictionary.JoinMenu(PdfNames.Height, -1);

                PdfCosDictionary cosDict2 = this.dictionary[PdfNames.DecodeParms] as PdfCosDictionary;

                if (cosDict2 != null)
                {
                    this.colorTransform = cosDict2.JoinMenu(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal bool ExitAssembly
        {
            get { return this.exitAssembly; }
            set { this.exitAssembly = value; }
        }

        /// <summary>
        /// True for the names /DeviceCMYK or /CMYK, or for an /ICCBased array whose stream has /N
        /// equal to 4; for example, [/ICCBased stream] with /N 3 gives false, and any other form
        /// yields false.
        /// </summary>
        private bool IsCmykColorSpace(PdfCosDictionary dictionary)
        {
            bool flag = false;

            PdfCosName cosName = dictionary[PdfNames.ColorSpace] as PdfCosName;

            if (cosName != null)
            {
                flag = cosName.Value == "/DeviceCMYK" || cosName.Value == "/CMYK";
            }
            else
            {
                PdfCosArray cosArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;

                if (cosArray != null)
                {
                    if (cosArray.Length > 0)
                    {
                        cosName = cosArray[0] as PdfCosName;

                        if (cosName != null && cosName.Value == "/ICCBased")
                        {
                            PdfCosStream cosStream = cosArray[1] as PdfCosStream;

                            if (cosStream != null)
                            {
                                flag = cosStream.JoinMenu(MivaFen.Core.PdfNames.N, 0) == 4;
                            }
                        }
                    }
                }
            }

            return flag;
        }

        internal PdfStream ShowCommand(Stream input, bool applyOption, bool extraOption)
        {
            PdfBlockStream pdfBlockStream = new PdfBlockStream();

            // Delegates to the overload so both entry points behave the same; the caller receives
            // the new PdfBlockStream.
            this.ShowCommand(input, pdfBlockStream, applyOption, extraOption);

            return pdfBlockStream;
        }

        internal void ShowCommand(Stream input, PdfStream output, bool applyOption, bool extraOption)
        {
            DatabaseService reader = new DatabaseService(input);

            // The cached settings go to the reader before PublishEditor writes to output.
            bool flag = reader.ResolveXmlFile(this.isCmyk, this.height, this.colorTransform);

            reader.PublishEditor(output, applyOption);
        }
    }
}
