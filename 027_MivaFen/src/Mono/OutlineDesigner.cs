/*
 * Extends the base character mapping so that a code can map to several characters.
 * Single-character values go to the base, and longer values go to a private dictionary, which
 * lookups check first.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class OutlineDesigner : AddinStream
    {
        private Dictionary<int, char[]> multiCharMappings;

        internal OutlineDesigner()
        {
            multiCharMappings = new Dictionary<int, char[]>();

            name = OutlineCollection.CleanVector(621046);
        }

        internal override void BuildEditor(int code, string value)
        {
            if (value.Length == 1)
            {
                base.BuildEditor(code, value);
                return;
            }

            // Also takes empty strings; a repeat assignment for the same code replaces the earlier
            // array.
            multiCharMappings[code] = value.ToCharArray();
        }

        internal override char[] OrderContext(int code)
        {
            // Checking here first means a multi-character entry shadows any base mapping for the
            // same code.
            if (multiCharMappings.ContainsKey(code))
            {
                return multiCharMappings[code];
            }

            return base.OrderContext(code);
        }
    }
}
