/*
 * Fades the pixels of highlight text-markup annotations in place. For each supplied bitmap buffer
 * it copies one row at a time into a reused managed array, masks every pixel, and writes the row
 * back to the same address. Annotations of any other markup type leave the buffers untouched.
 */
using System;
using MivaFen.View.Annotations;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class ImageQueue : MenuTree
    {
        #region Constructors
        internal ImageQueue(PdfVisualTextMarkupAnnotation annotation, SymbolLayout view)
            : base(annotation, view)
        {
        }
        #endregion

        #region MenuTree
        protected override int ExtractDialog()
        {
            return 0;
        }
        #endregion

        protected override void CloneDevice(System.Collections.Generic.IEnumerable<FileType> pages)
        {
            if (((PdfTextMarkupAnnotation)this.cancelID.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (var bmpData in pages)
                {
                    int[] pixels = new int[bmpData.NavigateBuilder];

                    for (int y = 0; y < bmpData.RemoveAssistant; y++)
                    {
                        // Row y starts y * NavigateBuilder * 4 bytes past ViewForm, so rows are
                        // read as tightly packed 32-bit pixels with no padding between them.
                        System.Runtime.InteropServices.Marshal.Copy(System.IntPtr.Add(bmpData.FreeContext.ViewForm, y * bmpData.NavigateBuilder * sizeof(int)), pixels, 0, bmpData.NavigateBuilder);

                        for (int x = 0; x < bmpData.NavigateBuilder; x++)
                        {
                            //A = 64, R = 255, G = 255, B = 255
                            pixels[x] = pixels[x] & (64 << 24 | 255 << 16 | 255 << 8 | 255 << 0);
                        }

                        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, System.IntPtr.Add(bmpData.FreeContext.ViewForm, y * bmpData.NavigateBuilder * sizeof(int)), bmpData.NavigateBuilder);
                    }
                }
            }
        }
    }
}
