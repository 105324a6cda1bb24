/*
 * Holds a jagged integer array and a jagged double array per instance, plus one static integer
 * shared by all instances and exposed through FreeConfig.
 */
namespace MivaFen.Xamarin.Android
{
	internal class BuilderTree
    {
        internal static readonly int firstWindow;
        internal int[][] currentSession;
        internal double[][] valuesMap;

        /// <summary>
        /// Constructs BuilderTree.
        /// </summary>
		public BuilderTree()
        {
        }

		internal int FreeConfig
        {
            get
            {
                return firstWindow;
            }
        }
    }
}
