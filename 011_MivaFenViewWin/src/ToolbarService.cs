/*
 * Serves text-markup annotations. Its UnregisterProcess always returns 0. For highlight markups
 * only, UnregisterDomain walks each glyph's native buffer at InsertComponent.DisconnectMemory, row
 * by row, and masks every int in place. A buffer holds LoadOptions rows of DisconnectPartition
 * ints each, and other markup types are left untouched.
 */
using System;
using System.Collections.Generic;
using MivaFen.View.Annotations;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class ToolbarService : XmlFileSerializer
    {
        internal ToolbarService(PdfVisualTextMarkupAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            return 0;
        }

        protected override void UnregisterDomain(IEnumerable<SymbolFactory> glyphs)
        {
            if ((nextNames.Annotation as PdfTextMarkupAnnotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (var glyph in glyphs)
                {
                    // One managed buffer per glyph, sized to a single row and reused for every
                    // row.
                    int[] args = new int[glyph.DisconnectPartition];

                    for (Int32 i = 0; i < glyph.LoadOptions; i++)
                    {
                        // The row offset is i × DisconnectPartition ints in bytes, and each copy moves
                        // DisconnectPartition ints.
                        System.Runtime.InteropServices.Marshal.Copy(IntPtr.Add(glyph.InsertComponent.DisconnectMemory, i * glyph.DisconnectPartition * sizeof(int)), args, 0, glyph.DisconnectPartition);

                        for (int j = 0; j < glyph.DisconnectPartition; j++)
                        {
                            // Only the bits kept by 0x40FFFFFF survive. The row is then written
                            // back to the offset it was read from, so the masking happens in
                            // place.
                            args[j] = args[j] & 0x40FFFFFF;
                        }

                        System.Runtime.InteropServices.Marshal.Copy(args, 0, IntPtr.Add(glyph.InsertComponent.DisconnectMemory, i * glyph.DisconnectPartition * sizeof(int)), glyph.DisconnectPartition);
                    }
                }
            }
        }
    }
}
