/*
 * Base for subtables that begin with a ReferenceStack header. CheckDialog reads the header and
 * uses its UnregisterProject value to pick a derived parser for the rest of the subtable, then
 * attaches the header to the result. TestMethod lets callers map an element to a value without
 * knowing the concrete subtype, and the base version returns 0.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class AssemblyContext : OtfTable
    {

        protected ReferenceStack namesCount;
        internal AssemblyContext()
        {
        }

        internal ReferenceStack DeleteAssistant
        {
            get { return namesCount; }
        }

        internal static AssemblyContext CheckDialog(Stream value, uint indexSubtableCount)
        {
            AssemblyContext value1 = null;
            ReferenceStack value2 = ReferenceStack.CheckDialog(value, 0);

            // Only cases 1 and 3 use indexSubtableCount, as their array length. Any value outside
            // 1–5 leaves value1 null, and null is returned.
            switch (value2.UnregisterProject)
            {
                
                case 1:
                    value1 = LineCollection.CheckDialog(value, indexSubtableCount);
                    break;
                    
                case 2:
                    value1 = ConditionSerializer.CheckDialog(value);
                    break;
                    
                case 3:
                    value1 = ToolboxToken.CheckDialog(value, indexSubtableCount);
                    break;
                    
                case 4:
                    value1 = MenuItemInfo.CheckDialog(value);
                    break;
                    
                case 5:
                    value1 = OptionsInvoker.CheckDialog(value);
                    break;
                
            }

            if (value1 != null)
            {
                // The header is attached here because each derived CheckDialog builds its own
                // instance and never receives it.
                value1.namesCount = value2;
            }

            return value1;
        }

        internal virtual uint TestMethod(ushort element, ushort lookup)
        {
            return 0;
        }
    }
}
