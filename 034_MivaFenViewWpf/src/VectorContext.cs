/*
 * Binds a text markup annotation and a StoreLayout to the ConnectionScope base; ProcessBookmark
 * returns 0, and ReduceDevice masks the integer arrays of the supplied items.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents a text markup annotation event argument.
    /// </summary>
    internal class VectorContext : ConnectionScope
    {
        internal VectorContext(PdfVisualTextMarkupAnnotation valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        internal override int ProcessBookmark()
        {
            return 0;
        }

        protected override void ReduceDevice(IEnumerable<VectorDictionary> valuesEnabled)
        {
            // Only highlight markup is changed; every other markup type leaves the items as they
            // are.
            if (((PdfTextMarkupAnnotation)(object)parentCancel.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (VectorDictionary quad in valuesEnabled)
                {
                    int x = quad.ProcessBookmark;
                    int[] pos = quad.FreeMemory.ChangeGroup;
                    for (int i = 0; i < pos.Length; ++i)
                    {
                        // The AND keeps the low 24 bits and bit 30 of each entry and clears all
                        // the others, writing back into the array that ChangeGroup returned; for
                        // example, 0x7FFFFFFF becomes 0x40FFFFFF.
                        pos[i] = pos[i] & 0x40FFFFFF;
                    }
                }
            }
        }
    }
}
