/*
 * Holds an int jagged array and a double jagged array, plus a static int exposed through
 * RebuildConfig that is never assigned, so it stays 0.
 */
namespace MivaFen.Xamarin.Android
{
    internal class DirectoryAttribute
    {
        internal static readonly int keywordsInstance;
        internal int[][] valuesID;
        internal double[][] userDataHandle;

        public DirectoryAttribute()
        {
        }

        internal int RebuildConfig
        {
            get { return keywordsInstance; }
        }
    }
}
