/*
 * Declares members with empty bodies only: each method does nothing, and AllocateAssistant leaves
 * x and y unchanged and returns 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FormManager
    {
        public FormManager()
        {
        }

        internal void FreePackage()
        {
        }

        internal void ResolveQueue(double m1, double m2, int matrixLocation)
        {
        }

        private void PrintPartition()
        {
        }

        private void SortConnection(int index)
        {
        }

        internal int AllocateAssistant(ref double x, ref double y)
        {
            return 0;
        }
    }
}
