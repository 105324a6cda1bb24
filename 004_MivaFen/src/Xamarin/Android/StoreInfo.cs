/*
 * Reads image settings from a PDF dictionary and writes an image's samples into a PdfStream. The
 * constructor records a colour flag from GenerateResource, the Height entry, and the
 * ColorTransform value from DecodeParms, each with a default when absent. TogglePane takes one of
 * two paths. With the flag clear, it decodes the input with Android's BitmapFactory and writes
 * three bytes per pixel. With the flag set, it passes the input, flag, height and transform to a
 * NodeStream.
 */
using B = Android.Graphics.Bitmap;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class StoreInfo
    {
        private PdfCosDictionary firstWindow;
        private bool currentSession;
        /// <summary>
        /// Height entry, or -1 when the entry is missing. It stays 0 when no dictionary was given.
        /// </summary>
        private int valuesMap;
        /// <summary>
        /// ColorTransform value, or -1 unless a DecodeParms dictionary supplies one.
        /// </summary>
        private int valuesToken;
        private bool queryInitialized;

        /// <summary>
        /// Constructs StoreInfo.
        /// </summary>
        /// <param name="firstWindow">PdfCosDictionary.</param>
		internal StoreInfo(PdfCosDictionary firstWindow)
        {
            this.firstWindow = firstWindow;
            // Set before the null check so that a null dictionary still leaves -1. In that case
            // the flag stays false and TogglePane takes the bitmap path.
            valuesToken = -1;

            if (this.firstWindow != null)
            {
                string typeValue = this.firstWindow.ShowFile(ReferenceTable.OpenDisk(1384), "");
                currentSession = GenerateResource(this.firstWindow);
                valuesMap = this.firstWindow.SelectPackage(PdfNames.Height, -1);

                PdfCosDictionary decodeParms = this.firstWindow[PdfNames.DecodeParms] as PdfCosDictionary;

                if (decodeParms != null)
                    valuesToken = decodeParms.SelectPackage(PdfNames.ColorTransform, -1);
            }
        }

        internal bool OpenPath
        {
            get
            {
                return queryInitialized;
            }
            set
            {
                queryInitialized = value;
            }
        }

        /// <summary>
        /// True when ColorSpace is a name equal to one of two table entries. It is also true when
        /// ColorSpace is an array whose first element is a name equal to a third entry and whose
        /// second element is a stream with N equal to 4. Any other form of ColorSpace, or none,
        /// gives false.
        /// </summary>
        bool GenerateResource(PdfCosDictionary firstWindow)
        {
            bool result = false;

            PdfCosName colorSpaceName = firstWindow[PdfNames.ColorSpace] as PdfCosName;

            if (colorSpaceName != null)
            {
                result = colorSpaceName.Value == ReferenceTable.OpenDisk(14634) || colorSpaceName.Value == ReferenceTable.OpenDisk(78844);
            }
            else
            {
                PdfCosArray colorSpaceArray = firstWindow[PdfNames.ColorSpace] as PdfCosArray;

                if (colorSpaceArray != null)
                {
                    if (colorSpaceArray.Length > 0)
                    {
                        colorSpaceName = colorSpaceArray[0] as PdfCosName;
                        if (colorSpaceName != null)
                        {
                            if (colorSpaceName.Value == ReferenceTable.OpenDisk(33021))
                            {
                                PdfCosStream colorSpaceStream = colorSpaceArray[1] as PdfCosStream;
                                if (colorSpaceStream != null)
                                    result = colorSpaceStream.SelectPackage(PdfNames.N, 0) == 4;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a PdfBlockStream, fills it through the four-argument overload, and returns it.
        /// </summary>
        internal PdfStream TogglePane(System.IO.Stream firstWindow, bool currentSession, bool valuesMap)
        {
            PdfBlockStream stream = new PdfBlockStream();
            TogglePane(firstWindow, stream, currentSession, valuesMap);
            return stream;
        }

        internal void TogglePane(System.IO.Stream firstWindow, PdfStream currentSession, bool valuesMap, bool valuesToken)
        {
            // Four bytes are allocated, but only the first three are written for each pixel.
            byte[] pixelBytes = new byte[4];

            if (!this.currentSession)
            {
                // Android colour ints pack ARGB into 32 bits, so shifts of 16, 8 and 0 extract
                // red, green and blue, and alpha is dropped. Pixels are read one row at a time
                // into a width-sized buffer and written in row-major order. The bitmap is disposed
                // when the block ends.
                using (B bitmap = global::Android.Graphics.BitmapFactory.DecodeStream(firstWindow))
                {
                    int[] row = new int[bitmap.Width];

                    for (int height = bitmap.Height, width = bitmap.Width, y = 0; y < height; y++)
                    {
                        bitmap.GetPixels(row, 0, width, 0, y, width, 1);
                        for (int x = 0; x < row.Length; x++)
                        {
                            pixelBytes[0] = (byte)((row[x] >> 16) & 0xff);
                            pixelBytes[1] = (byte)((row[x] >> 8) & 0xff);
                            pixelBytes[2] = (byte)((row[x] >> 0) & 0xff);
                            currentSession.Write(pixelBytes, 0, 3);
                        }
                    }
                }
            }
            else
            {
                // With the flag set, decoding is handed to NodeStream using the flag, Height and
                // ColorTransform. NodeStream then writes into the target stream with valuesMap
                // passed unchanged.
                NodeStream nodeStream = new NodeStream(firstWindow);
                bool result = nodeStream.BatchBuildBuilder(this.currentSession, this.valuesMap, this.valuesToken);
                nodeStream.NavigateDialog(currentSession, valuesMap);
            }
        }
    }
}
