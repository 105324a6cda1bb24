/*
 * Adapts a text-markup annotation to StoreScope. ShowDirectory always gives 0, regardless of the
 * lock state. For highlight annotations, ReduceTextFile also rewrites cached 32-bit pixel rows in
 * unmanaged memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class DirectoryDesigner : StoreScope
    {
        internal DirectoryDesigner(PdfVisualTextMarkupAnnotation dataSet, OutlineSet keywordsList)
            : base(dataSet, keywordsList)
        {
        }

        protected override int ShowDirectory()
        {
            return 0;
        }

        /// <summary>
        /// Leaves every other markup type untouched. For each OutlineInfo it reads ConnectSymbol
        /// rows of NavigateEditor 32-bit pixels, masks them and writes them back.
        /// </summary>
        protected override void ReduceTextFile(IEnumerable<OutlineInfo> dataSet)
        {
            if ((this.childUri.Annotation as PdfTextMarkupAnnotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                using (IEnumerator<OutlineInfo> enumerator = dataSet.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        OutlineInfo outlineInfo = enumerator.Current;
                        // Holds one row, so only one row is copied to managed memory at a time.
                        int[] pixels = new int[outlineInfo.NavigateEditor];
                        int row = 0;
                        while (row < outlineInfo.ConnectSymbol)
                        {
                            // Assumes rows are packed with no padding: the byte offset is row ×
                            // width × 4, for example row 3 of a 100-pixel-wide buffer starts 1200
                            // bytes in.
                            Marshal.Copy(IntPtr.Add(outlineInfo.ReduceBookmark.AllocateRegistry, row * outlineInfo.NavigateEditor * 4), pixels, 0, outlineInfo.NavigateEditor);
                            for (int i = 0; i < outlineInfo.NavigateEditor; i++)
                            {
                                // The low 24 bits are kept, and the top byte can only end up as
                                // 0x40 or 0. For example, 0xFF123456 becomes 0x40123456 and
                                // 0x80123456 becomes 0x00123456.
                                pixels[i] = (pixels[i] & 0x40FFFFFF);
                            }
                            // Writes the masked row back to the same offset it was read from, so
                            // the buffer is changed in place.
                            Marshal.Copy(pixels, 0, IntPtr.Add(outlineInfo.ReduceBookmark.AllocateRegistry, row * outlineInfo.NavigateEditor * 4), outlineInfo.NavigateEditor);
                            row++;
                        }
                    }
                }
            }
        }
    }
}
