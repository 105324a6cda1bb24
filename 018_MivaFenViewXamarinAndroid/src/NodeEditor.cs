/*
 * Orders FileStack objects ascending by childColor, returning -1, 0 or 1 from direct comparisons
 * rather than from a subtraction that could overflow.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System.Collections.Generic;

    internal class NodeEditor : IComparer<FileStack>
    {
        public NodeEditor()
        {
        }

        public int Compare(FileStack x, FileStack y)
        {
            if (x.childColor < y.childColor)
            {
                return -1;
            }
            else if (x.childColor > y.childColor)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
