/*
 * For highlight text-markup annotations, DeleteProcess walks each given page's buffer of ints row
 * by row and ANDs every value with a fixed mask, which clears any bit the mask lacks. Other markup
 * types leave the pages untouched, and ViewDialog returns 0 in every case.
 */
using MivaFen.Annotations;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;

namespace MivaFen.View.Win
{
    internal class AspectResolver: MenuInvoker
    {
        internal AspectResolver(MivaFen.View.Annotations.PdfVisualTextMarkupAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            return 0;
        }
        
        protected override void DeleteProcess(IEnumerable<PageOptions> pages)
        {
            // The cast and type check run once, before any page is visited, so a non-highlight
            // type skips the loop entirely.
            if (((PdfTextMarkupAnnotation)previousGenerator.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                using (IEnumerator<PageOptions> enumerator = pages.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PageOptions page = enumerator.Current;
                        // One row buffer is reused for every row of a page and is sized to that
                        // page's ViewDeployment count of ints per row.
                        int[] row = new int[page.ViewDeployment];
                        int y = 0;
                        while (y < page.BatchBuildAspect)
                        {
                            // Row y starts y * ViewDeployment * 4 bytes past SaveNetwork. For
                            // example, with ViewDeployment 100, row 3 starts at byte offset 1200.
                            Marshal.Copy(IntPtr.Add(page.CopyDatabase.SaveNetwork, y * page.ViewDeployment * sizeof(int)), row, 0, page.ViewDeployment);
                            int x = 0;
                            while (x < page.ViewDeployment)
                            {
                                // Only the bits that are set in the mask survive.
                                row[x] = row[x] & 1090519039;
                                x++;
                            }
                            // The masked row goes back to the same offset it was read from, so the
                            // change lands in the page's native buffer.
                            Marshal.Copy(row, 0, IntPtr.Add(page.CopyDatabase.SaveNetwork, y * page.ViewDeployment * sizeof(int)), page.ViewDeployment);
                            y++;
                        }
                    }
                }
            }
        }
    }
}
