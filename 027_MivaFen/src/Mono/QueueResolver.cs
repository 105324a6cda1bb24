/*
 * Reads an image dictionary once, at construction, and keeps three values from it: whether its
 * color space passes the ClearBitmap test, its Height entry and the ColorTransform entry of its
 * DecodeParms. FindContext later passes those stored values to a BitmapSerializer built over the
 * caller's stream, then has the serializer write into a PdfStream. The values are not read again,
 * so the constructor's dictionary decides every later decode.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class QueueResolver
    {
        private PdfCosDictionary activeUserData;

        private bool generatorHandle;

        private int filterList;

        private int optionsToken;

        private bool uriMap;

        internal QueueResolver(PdfCosDictionary activeUserData)
        {
            this.activeUserData = activeUserData;
            // Stays -1 when there is no dictionary or no DecodeParms dictionary, the same fallback
            // that is passed to FreeDisk below.
            optionsToken = -1;
            if (this.activeUserData != null)
            {
                this.activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(1384), "");
                generatorHandle = ClearBitmap(this.activeUserData);
                filterList = this.activeUserData.FreeDisk(PdfNames.Height, -1);
                // The as-cast treats a DecodeParms that is not a dictionary, such as an array, the
                // same as a missing one.
                PdfCosDictionary decodeParms = this.activeUserData[PdfNames.DecodeParms] as PdfCosDictionary;
                if (decodeParms != null)
                {
                    optionsToken = decodeParms.FreeDisk(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal bool SearchTemplate
        {
            get
            {
                return uriMap;
            }
            set
            {
                uriMap = value;
            }
        }

        /// <summary>
        /// True in two cases: ColorSpace is a name equal to either of two fixed names, or it is an
        /// array whose first element is a name matching a third one and whose second element is a
        /// stream with N of 4.
        /// </summary>
        private bool ClearBitmap(PdfCosDictionary activeUserData)
        {
            bool result = false;
            PdfCosName colorSpaceName = activeUserData[PdfNames.ColorSpace] as PdfCosName;
            if (colorSpaceName != null)
            {
                result = colorSpaceName.Value == EmulatorEventArgs.EditComponent(15476) || colorSpaceName.Value == EmulatorEventArgs.EditComponent(78066);
            }
            else
            {
                PdfCosArray colorSpaceArray = activeUserData[PdfNames.ColorSpace] as PdfCosArray;
                if (colorSpaceArray != null)
                {
                    if (colorSpaceArray.Length > 0)
                    {
                        colorSpaceName = colorSpaceArray[0] as PdfCosName;
                        if (colorSpaceName != null)
                        {
                            if (colorSpaceName.Value == EmulatorEventArgs.EditComponent(33206))
                            {
                                PdfCosStream profileStream = colorSpaceArray[1] as PdfCosStream;
                                if (profileStream != null)
                                {
                                    // An N of 3 gives false, and a missing N falls back to 0,
                                    // which is also false.
                                    result = profileStream.FreeDisk(PdfNames.N, 0) == 4;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        internal PdfStream FindContext(Stream activeUserData, bool generatorHandle, bool filterList)
        {
            PdfBlockStream blockStream = new PdfBlockStream();
            FindContext(activeUserData, blockStream, generatorHandle, filterList);
            return blockStream;
        }

        /// <summary>
        /// FormatPlugin receives the values stored by the constructor, and it runs before
        /// DisposeSelection writes into the target stream with the caller's flag.
        /// </summary>
        internal void FindContext(Stream activeUserData, PdfStream generatorHandle, bool filterList, bool optionsToken)
        {
            BitmapSerializer serializer = new BitmapSerializer(activeUserData);
            bool formatted = serializer.FormatPlugin(this.generatorHandle, this.filterList, this.optionsToken);
            serializer.DisposeSelection(generatorHandle, filterList);
        }
    }

}
