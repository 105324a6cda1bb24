/*
 * A plain pair of integers set once by the constructor and exposed as assembly-visible fields.
 */
using MivaFen.Rendering;
using MivaFen;
namespace MivaFen.View.Xamarin.Android
{
    class GroupSerializer
    {
        internal int keywordsInitialized;
        internal int firstHandler;
        internal GroupSerializer(int first, int second)
        {
            this.keywordsInitialized = first;
            this.firstHandler = second;
        }
    }
}
