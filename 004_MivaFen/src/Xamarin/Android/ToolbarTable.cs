/*
 * Holds a pair of ints, set directly, from two arguments, or copied from another instance; the
 * copy constructor reads other, so passing null throws.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ToolbarTable
    {
        internal int keywordsInstance;
        internal int valuesID;

        internal ToolbarTable()
        {
        }

        internal ToolbarTable(int first, int second)
        {
            keywordsInstance = first;
            valuesID = second;
        }

        internal ToolbarTable(ToolbarTable other)
        {
            keywordsInstance = other.keywordsInstance;
            valuesID = other.valuesID;
        }
    }
}
